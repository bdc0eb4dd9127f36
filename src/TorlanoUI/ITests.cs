/*
 * Declares a COM-visible test interface and an IDispatch event interface whose single event has
 * the same parameters as TestEventHandler.
 */
using System;
using System.Runtime.InteropServices;

namespace DorleRix
{
    /// <summary>
    /// The fixed GUID is how COM clients identify this interface, and the default dual layout binds
    /// early-bound clients to member order, so changing either breaks registered clients.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("EAA4976A-45C3-4BC5-BC0B-E474F4C3C83E")]
    public interface ITest22
    {       
        void Test1();
        bool Test2(bool returnArgument);
        string Test3(string returnArgument);
        void Test4_SetCallback(Test.TestDelegate handler, string arg1, UInt32 arg2);
        void Test4_TestCallback();
        void Test5_EventArgs(byte line, string text, TestEnum en);
        void Test5_RunThreadEvent();
    }

    [Guid("7BD20046-DF8C-44A6-8F6B-687FAA26FA72")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ComClass1Events
    {
        /// <summary>
        /// Late-bound sinks dispatch by this number, so it must stay stable.
        /// </summary>
        [DispId(100)]
        void HandleTestEvent(byte line, string text, TestEnum en);
    }
    
}
