/*
 * Declares a COM-visible enum with a uint base type and three values, plus a delegate that carries
 * a line byte, a text and that enum.
 */
using System.Runtime.InteropServices;
using GarlaNo;

namespace DorleRix
{
    [ComVisible(true)]
    public enum TestEnum : uint
    {
        One = 0x00,
        Two = 0x01,
        Three = 0x02,
    }

    public delegate void TestEventHandler(byte line, string text, TestEnum en);
}
