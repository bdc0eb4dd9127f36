/*
 * Button codes carried in the button-press message: Main is a bit mask with one bit per button,
 * left buttons in the low four bits and right buttons in the high four, while Service holds single
 * codes, not bits.
 */
using System;

namespace GarlaNo
{
    [System.Runtime.InteropServices.ComVisible(true)]
    
    public class TorlanoButtons
    {
        [System.Runtime.InteropServices.ComVisible(true)]        
        [Flags]
        public enum Main : UInt32
        {
            None = 0x00,
            LeftButton_01 = 0x01,
            LeftButton_02 = 0x02,
            LeftButton_03 = 0x04,
            LeftButton_04 = 0x08,

            RightButton_01 = 0x10,
            RightButton_02 = 0x20,
            RightButton_03 = 0x40,
            RightButton_04 = 0x80,

        }

        [System.Runtime.InteropServices.ComVisible(true)]        
        public enum Service : UInt32
        {
            /// <summary>
            /// Service values are distinct codes and cannot be combined; the button codes are not
            /// in numeric order.
            /// </summary>
            None = 0x20,
            Button_01 = 0x21,
            Button_02 = 0x24,
            Button_03 = 0x22,
        }
    }
}
