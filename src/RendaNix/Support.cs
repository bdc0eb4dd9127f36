/*
 * Converts CAN frames between three forms: the text that EventValueToString produces, the CanFrame
 * class parsed from that text, and the SlCan.Event and SlCan.Message records used by the device
 * library. CanFrame's constructor reads a line such as "EXT ID:0000012A ,DLC:2, DATA: 01 FF" back
 * into an ID, a length and a payload. FindCanEvent compares parsed frames with received events,
 * and a frame without a DLC matches any payload. Globals holds per-board handles, time stamp
 * bases, stopwatches, worker threads and the shared machine state, and each two-element array is
 * indexed by the board ids in Consts. The remaining helpers copy fields between record types and
 * render events, error codes and time stamps as log text.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics;

namespace RendaNix
{
    /// <summary>
    /// Provides methods to parse CanFrame from string.
    /// </summary>
    class CanFrame
    {     
        /// <summary>
        /// CAN identifier, parsed as hexadecimal from the text that follows the EXT ID: marker.
        /// </summary>
        public UInt32 ID;
        /// <summary>
        /// Every parsed frame is flagged as extended, because the constructor only reads the EXT
        /// ID: form.
        /// </summary>
        public Byte Info = SlCan.MES_INFO_EXT;
        /// <summary>
        /// Null when the text has no DLC: marker; FindCanEvent then matches on ID alone, but
        /// ToCanEvent needs a value here.
        /// </summary>
        public Byte? DataCount = null;
        /// <summary>
        /// Always eight bytes; entries past the last parsed byte stay zero.
        /// </summary>
        public Byte[] Data = new Byte[Consts.CANFramePayloadLength];

        /// <summary>
        /// Extended Frame marker
        /// </summary>
        private const string ext_id = "EXT ID:";

        /// <summary>
        /// Data length marker.
        /// </summary>
        private const string dlc = "DLC:";

        /// <summary>
        /// Frame data marker.
        /// </summary>
        private const string data = "DATA:";

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="str">Parses string to CanFrame.</param>
        public CanFrame(string str)
        {
            // One index moves forward through the markers in the order EXT ID:, DLC:, DATA:. Each
            // search starts where the previous value ended, so the markers must appear in that
            // order.
            int index = 0;

            // Get CAN identifier
            index = str.IndexOf(ext_id, index);
            index += ext_id.Length;
            // StrDataEnd returns a length, not an end position: it counts the leading spaces plus
            // the token up to the next space or comma, and HexNumber parsing accepts the leading
            // white space. For "EXT ID:0000012A ,DLC:2," the substring is "0000012A".
            ID = UInt32.Parse(str.Substring(index, StrDataEnd(str, index)), System.Globalization.NumberStyles.HexNumber);

            // Get Data length
            index = str.IndexOf(dlc, index);

            // Text without DLC: gives a frame that matches by ID alone, and Data stays all zero.
            if (index < 0)
            {
                DataCount = null;
                return;
            }

            index += dlc.Length;
            // The length is read as decimal, not hex; in " ,DLC:2, DATA:" the token stops at the
            // comma and yields 2.
            DataCount = Byte.Parse(str.Substring(index, StrDataEnd(str, index)));

            // Get Data
            index = str.IndexOf(data, index);

            index += data.Length;

            // Reads up to eight hex bytes separated by spaces. The loop ignores DataCount and
            // stops early only when the string runs out.
            for (int i = 0; i < Consts.CANFramePayloadLength; i++)
            {
                while (index < str.Length && str[index] == ' ')
                {
                    index++;
                }

                // Text that ends after fewer than eight bytes leaves the rest of Data at zero: "
                // DATA: 01 FF" sets only Data[0]=0x01 and Data[1]=0xFF.
                if (index >= str.Length)
                    return;

                Data[i] = Byte.Parse(str.Substring(index, StrDataEnd(str, index)), System.Globalization.NumberStyles.HexNumber);

                // Steps past exactly two characters, so each byte must be written as two hex
                // digits; the next pass skips the separating space.
                index += 2; // sizeof byte value in hex
            }
        }

        /// <summary>
        /// Returns the end position of current data frame.
        /// </summary>
        /// <param name="str">CanFrame as a string.</param>
        /// <param name="pos">Data start index.</param>
        /// <returns>Data end index.</returns>
        private int StrDataEnd(String str, int pos)
        {
            // Example: for "DLC: 8," with pos just after the colon, the space and the 8 are
            // counted and the comma stops the scan, so the result is 2.
            int end = pos;

            while (str.Length > end && str[end] == ' ') end++;

            while (str.Length > end && str[end] != ' ' && str[end] != ',') end++;

            return end - pos;
        }

        /// <summary>
        /// Converts a CanFrame to CanEvent.
        /// </summary>
        /// <returns>Converted event.</returns>
        public SlCan.Event ToCanEvent()
        {
            // Builds a receive event from the parsed fields; the time stamp and error fields keep
            // their defaults.
            SlCan.Event res = new SlCan.Event();

            res.ID = ID;
            res.Info = Info;
            res.EventType = SlCan.EVT_TYPE_RX;
            // Casting the nullable length throws InvalidOperationException when the frame was
            // parsed without a DLC: marker.
            res.DataCount = (byte)DataCount;

            // Each case copies one byte and jumps to the next lower case, so a length of n copies
            // Data[n-1] down to Data[0]. A length of 0, or one above 8, copies nothing.
            switch (res.DataCount)
            {
                case 8:
                    res.Data7 = Data[7];
                    goto case 7;
                case 7:
                    res.Data6 = Data[6];
                    goto case 6;
                case 6:
                    res.Data5 = Data[5];
                    goto case 5;
                case 5:
                    res.Data4 = Data[4];
                    goto case 4;
                case 4:
                    res.Data3 = Data[3];
                    goto case 3;
                case 3:
                    res.Data2 = Data[2];
                    goto case 2;
                case 2:
                    res.Data1 = Data[1];
                    goto case 1;
                case 1:
                    res.Data0 = Data[0];
                    break;
                default:
                    break;
            }

            return res;
        }
    }

    /// <summary>
    /// Global Constants
    /// </summary>
    class Consts
    {
        /// <summary>
        /// Unique identifier for the Power Board Message frames.
        /// </summary>
        public const Byte PowerBoardId = 0;

        /// <summary>
        /// Unique identifier for the UI Board Message frames.
        /// </summary>
        public const Byte UIBoardId = 1;

        /// <summary>
        /// Maximum length of data. 
        /// </summary>
        public const Byte CANFramePayloadLength = 8;
    }

    /// <summary>
    /// Global Variables.
    /// </summary>
    static class Globals
    {
        /// <summary>
        /// Device handles for the Power and UI board.
        /// Element [0] is the device handle for the Power board.
        /// Element [1] is the device handle for the UI board.
        /// </summary>
        internal static IntPtr[] hDevices = new IntPtr[2];

        /// <summary>
        /// Time stamps.
        /// Element [0] is used for Power board.
        /// Element [1] is used for UI board.
        /// </summary>
        internal static UInt64[] TimeStamps = new UInt64[2];

        /// <summary>
        /// StopWatch (optional).
        /// Element [0] is used for Power board, in SlCan demo as traffic stopwatch.
        /// Element [1] not used.
        /// </summary>
        internal static Stopwatch[] SwCanTraffic = new Stopwatch[2];

        /// <summary>
        /// Initializes CanThreads.
        /// Element [0] is for Power board.
        /// Element [1] is for UI board.
        /// </summary>
        internal static ICanThread[] CanThreads = new ICanThread[2];

        /// <summary>
        /// Current state of the system.
        /// </summary>
        internal static MachineState State = MachineState.Unknown;
    }

    /// <summary>
    /// CAN Helper Methods.
    /// </summary>
    class Helpers
    {
        /// <summary>
        /// Searches for a given event in a CanFrame list.
        /// </summary>
        /// <param name="list">CanFrame list.</param>
        /// <param name="evt">CanEvent.</param>
        /// <returns>Returns with the index of the CanFrame. -1 if failure</returns>
        internal static int FindCanEvent(List<CanFrame> list, SlCan.Event evt)
        {
            // Returns the first match in list order, so earlier entries win when several frames
            // could match the same event.
            for (int index = 0; index < list.Count; index++)
            {
                CanFrame ce = list[index];

                if (ce.ID == evt.ID)
                {
                    if (ce.DataCount == null)
                    {
                        // A frame with no DLC matches every event that has the same ID.
                        return index;
                    }

                    if (ce.DataCount == evt.DataCount)
                    {
                        // Compares bytes from the highest used index down to 0 through the goto
                        // chain. A continue inside the switch moves the outer for loop on to the
                        // next frame, so the return below is skipped.
                        switch (ce.DataCount)
                        {
                            case 8:
                                if (ce.Data[7] != evt.Data7) continue;
                                goto case 7;
                            case 7:
                                if (ce.Data[6] != evt.Data6) continue;
                                goto case 6;
                            case 6:
                                if (ce.Data[5] != evt.Data5) continue;
                                goto case 5;
                            case 5:
                                if (ce.Data[4] != evt.Data4) continue;
                                goto case 4;
                            case 4:
                                if (ce.Data[3] != evt.Data3) continue;
                                goto case 3;
                            case 3:
                                if (ce.Data[2] != evt.Data2) continue;
                                goto case 2;
                            case 2:
                                if (ce.Data[1] != evt.Data1) continue;
                                goto case 1;
                            case 1:
                                if (ce.Data[0] != evt.Data0) continue;
                                break;
                        }

                        // Reached when every compared byte matched. For a length of 0, or a length
                        // with no case, no bytes are compared, and the ID and length alone decide.
                        return index;
                    }
                }
            }

            return -1;
        }

        internal static SlCan.Message GetNewCanMessage()
        {
            // Only the extended-frame flag is set; the caller fills in the ID, length and data.
            return new SlCan.Message()
            {
                Info = SlCan.MES_INFO_EXT
            };
        }

        /// <summary>
        /// Copies count bytes starting at data[index] into Data0 upward, using the same descending
        /// goto chain as ToCanEvent. The ID is not set here, and a count above 8 sets DataCount but
        /// copies no bytes. The array needs at least index + count elements.
        /// </summary>
        internal static SlCan.Message GetNewCanMessage(byte[] data, int index, byte count)
        {
            SlCan.Message r = Helpers.GetNewCanMessage();

            r.DataCount = count;

            switch (count)
            {
                case 8:
                    r.Data7 = data[index + 7];
                    goto case 7;
                case 7:
                    r.Data6 = data[index + 6];
                    goto case 6;
                case 6:
                    r.Data5 = data[index + 5];
                    goto case 5;
                case 5:
                    r.Data4 = data[index + 4];
                    goto case 4;
                case 4:
                    r.Data3 = data[index + 3];
                    goto case 3;
                case 3:
                    r.Data2 = data[index + 2];
                    goto case 2;
                case 2:
                    r.Data1 = data[index + 1];
                    goto case 1;
                case 1:
                    r.Data0 = data[index + 0];
                    break;
            }

            return r;
        }

        /// <summary>
        /// Convert SlCan.Event to SlCan.Message.
        /// </summary>
        /// <param name="evt">SlCan.Event.</param>
        /// <returns>Fully loaded SlCan.Message.</returns>
        internal static SlCan.Message RxEventToMsg(SlCan.Event evt)
        {
            // Copies the identifier, flags, length and all eight data fields unchanged, so unused
            // bytes carry over exactly as they were in the event.
            return new SlCan.Message()
            {
                ID = evt.ID,
                Info = evt.Info,
                DataCount = evt.DataCount,
                Data0 = evt.Data0,
                Data1 = evt.Data1,
                Data2 = evt.Data2,
                Data3 = evt.Data3,
                Data4 = evt.Data4,
                Data5 = evt.Data5,
                Data6 = evt.Data6,
                Data7 = evt.Data7
            };
        }

        /// <summary>
        /// Converts an SlCan.Message to SlCan.Event.
        /// </summary>
        /// <param name="msg">SlCan.Message.</param>
        /// <returns>SlCan.Event</returns>
        internal static SlCan.Event MessageToEvent(SlCan.Message msg)
        {
            // Marks the copy as a finished transmission, a type that EventValueToString formats
            // the same way as a received frame.
            return new SlCan.Event()
            {
                EventType = (byte)SlCan.EventType.ET_TX_END,
                ID = msg.ID,
                Info = msg.Info,
                DataCount = msg.DataCount,
                Data0 = msg.Data0,
                Data1 = msg.Data1,
                Data2 = msg.Data2,
                Data3 = msg.Data3,
                Data4 = msg.Data4,
                Data5 = msg.Data5,
                Data6 = msg.Data6,
                Data7 = msg.Data7
            };
        }

        /// <summary>
        /// Returns with the string representation of the value of the CanEvent.
        /// </summary>
        /// <param name="evt">Any CanEvent.</param>
        /// <returns>String representation of the value.</returns>
        internal static string EventValueToString(SlCan.Event evt)
        {
            string str = "";
            // The four frame event types produce the text that the CanFrame constructor parses
            // back; the other types produce status text.
            switch (evt.EventType)
            {
                case (byte)SlCan.EventType.ET_TX_BEGIN:
                case (byte)SlCan.EventType.ET_TX_END:
                case (byte)SlCan.EventType.ET_RX:
                case (byte)SlCan.EventType.ET_TX_ABORT:

                    if ((evt.Info & SlCan.MES_INFO_EXT) > 0)
                    {
                        // Extended IDs print as eight hex digits and standard ones as three.
                        str = string.Format("EXT ID:{0:X8}", evt.ID); // Extended frame
                    }
                    else
                    {
                        str = string.Format("STD ID:{0:X3}", evt.ID); // Standard frame
                    }

                    // Yields e.g. "EXT ID:0000012A ,DLC:2,"; the comma after the length is where
                    // StrDataEnd stops when parsing.
                    str = string.Format("{0:s} ,DLC:{1:d1},", str, evt.DataCount); // DLC and RTR flag

                    if ((evt.Info & SlCan.MES_INFO_RTR) > 0)
                    {
                        // Remote frames carry no payload, so only the RTR marker is added, and
                        // this text has no DATA: marker for the parser.
                        str = string.Format("{0:s} RTR", str);
                    }
                    else
                    {
                        // Each byte below DataCount is appended as " XX", e.g. " DATA: 01 FF" for
                        // a length of 2. A length above 8 still prints only eight bytes.
                        str = string.Format("{0:s} DATA:", str); // DATA

                        if (evt.DataCount > 0)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data0);
                        }

                        if (evt.DataCount > 1)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data1);
                        }

                        if (evt.DataCount > 2)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data2);
                        }

                        if (evt.DataCount > 3)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data3);
                        }

                        if (evt.DataCount > 4)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data4);
                        }

                        if (evt.DataCount > 5)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data5);
                        }

                        if (evt.DataCount > 6)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data6);
                        }

                        if (evt.DataCount > 7)
                        {
                            str = string.Format("{0:s} {1:X2}", str, evt.Data7);
                        }
                    }
                    break;
                case (byte)SlCan.EventType.ET_ERROR_COUNTERS:
                    // Receive and transmit error counters, two hex digits each.
                    str = string.Format("RX:{0:X2} TX:{1:X2}", evt.ErrCountRx, evt.ErrCountTx);
                    break;
                case (byte)SlCan.EventType.ET_BUS_MODE:
                    switch (evt.BusMode)
                    {
                        case (byte)SlCan.BusMode.BM_ON_ERROR_ACTIVE:
                            str = "Bus On. Error Active.";
                            break;
                        case (byte)SlCan.BusMode.BM_ON_ERROR_ACTIVE_WARN:
                            str = "Bus On. Error Active. Warning.";
                            break;
                        case (byte)SlCan.BusMode.BM_ON_ERROR_PASSIVE:
                            str = "Bus On. Error Passive.";
                            break;
                        case (byte)SlCan.BusMode.BM_OFF:
                            str = "Bus Off.";
                            break;
                        default:
                            str = "Unknown.";
                            break;
                    }
                    break;
                case (byte)SlCan.EventType.ET_ERROR:
                    // Combines three decoded fields; any value that is not listed prints as
                    // Unknown.
                    str = string.Format("Type:{0:s} Dir:{1:s} Where:{2:s}",
                        ErrorTypeToString(evt.ErrType),
                        ErrorDirToString(evt.ErrDir),
                        ErrorFrameToString(evt.ErrFrame));
                    break;
                case (byte)SlCan.EventType.ET_ARBITRATION:
                    // The arbitration bit position is printed in decimal.
                    str = string.Format("Bit:{0:d}", evt.ErrArbitration);
                    break;
            }

            // Event types not handled above give an empty string.
            return str;
        }

        /// <summary>
        /// Convert error type into string.
        /// </summary>
        /// <param name="t">Type</param>
        /// <returns>Type string</returns>
        internal static string ErrorTypeToString(byte t)
        {
            switch (t)
            {
                case (byte)SlCan.ErrorType.ET_BIT_ERROR:
                    return "Bit";
                case (byte)SlCan.ErrorType.ET_FORM_ERROR:
                    return "Form";
                case (byte)SlCan.ErrorType.ET_STUFF_ERROR:
                    return "Stuff";
                case (byte)SlCan.ErrorType.ET_CRC_OR_ACK_ERROR:
                    return "Crc or Acknowledgment";
            }

            // Any code other than the four listed error types ends here.
            return "Unknown";
        }

        internal static string EventTypeToString(byte t)
        {
            // Names are listed in code order, so a code indexes the array directly; codes above
            // ET_ARBITRATION are reported as numbers instead.
            string[] arr = new string[]{ "RX","Start TX", "End TX", "Abort TX",
                "Bus Mode Change", "Err. Count Change", "Bus Error", "Arbitration" };

            if (t > (int)SlCan.EventType.ET_ARBITRATION)
            {
                return "Unknown(" + t.ToString() + ")";
            }

            return arr[t];
        }

        internal static string ErrorDirToString(byte t)
        {
            // Any nonzero direction byte means receive; only zero means transmit.
            if (t > 0)
            {
                return "RX";
            }
            else
            {
                return "TX";
            }
        }

        internal static string ErrorFrameToString(byte t)
        {
            switch (t)
            {
                case (byte)SlCan.ErrorFrame.EF_SOFB:
                    return "Start of Frame";
                case (byte)SlCan.ErrorFrame.EF_I28_I21B:
                    return "ID28..ID21";
                case (byte)SlCan.ErrorFrame.EF_I20_I18B:
                    return "ID20..ID18";
                case (byte)SlCan.ErrorFrame.EF_SRB:
                    return "SRTR bit";
                case (byte)SlCan.ErrorFrame.EF_IDEB:
                    return "IDE bit";
                case (byte)SlCan.ErrorFrame.EF_I17_I13:
                    return "ID17..ID13";
                case (byte)SlCan.ErrorFrame.EF_I12_I05:
                    return "ID12..ID5";
                case (byte)SlCan.ErrorFrame.EF_I04_I00:
                    return "ID4..ID0";
                case (byte)SlCan.ErrorFrame.EF_RTRB:
                    return "RTR bit";
                case (byte)SlCan.ErrorFrame.EF_R1B:
                    return "Reserved Bit 1";
                case (byte)SlCan.ErrorFrame.EF_R0B:
                    return "Reserved Bit 0";
                case (byte)SlCan.ErrorFrame.EF_DLCF:
                    return "DLC field";
                case (byte)SlCan.ErrorFrame.EF_DATF:
                    return "Data field";
                case (byte)SlCan.ErrorFrame.EF_CRCS:
                    return "Crc sequence";
                case (byte)SlCan.ErrorFrame.EF_CRCB:
                    return "Crc Delimiter";
                case (byte)SlCan.ErrorFrame.EF_ACKS:
                    return "Acknowledge slot";
                case (byte)SlCan.ErrorFrame.EF_ACKB:
                    return "Acknowledge delimiter";
                case (byte)SlCan.ErrorFrame.EF_EOFB:
                    return "End Of frame";
                case (byte)SlCan.ErrorFrame.EF_ITMB:
                    return "Intermission";
                case (byte)SlCan.ErrorFrame.EF_EAFB:
                    return "Active Error Flag";
                case (byte)SlCan.ErrorFrame.EF_EPFB:
                    return "Passive Error Flag";
                case (byte)SlCan.ErrorFrame.EF_EDLB:
                    return "Tolerate Dominant Bits";
                case (byte)SlCan.ErrorFrame.EF_EDB:
                    return "Error Delimiter";
                case (byte)SlCan.ErrorFrame.EF_OFB:
                    return "Overload flag";
            }

            // Frame-position codes not listed above map to Unknown.
            return "Unknown";
        }

        internal static string TimeStampToString(UInt64 t)
        {
            // Splits t from the right into groups of 1000, 1000 and 60 printed with three digits,
            // then 60 with two digits, and puts the remainder in front. For 3723004005 the groups
            // are 005, 004, 003 and 02 with 1 left, giving "1:02:003.004.005".
            string str = string.Format("{0:d3}", t % 1000);
            t /= 1000;
            str = string.Format("{0:d3}.{1:s}", t % 1000, str);
            t /= 1000;
            str = string.Format("{0:d3}.{1:s}", t % 60, str);
            t /= 60;
            str = string.Format("{0:d2}:{1:s}", t % 60, str);
            t /= 60;
            str = string.Format("{0:d}:{1:s}", t, str);

            return str;
        }

        internal static string RxEventToString(SlCan.Event evt, int canId)
        {
            // Adds the board's base time stamp from Globals to the event's low time stamp before
            // formatting. canId selects that Globals slot and is also shown in the CAN_ label.
            return TimeStampToString(Globals.TimeStamps[canId] + evt.TimeStampLo) +
                "   " + ",CAN_" + canId.ToString() + " , " + EventValueToString(evt);
        }

        internal static string AnyEventToString(SlCan.Event evt, int canId)
        {
            // Same layout as RxEventToString, but prefixed with the event type name so that
            // non-receive events can be told apart.
            return EventTypeToString(evt.EventType) + " " +
                TimeStampToString(Globals.TimeStamps[canId] + evt.TimeStampLo) +
                "   " + ",CAN_" + canId.ToString() + " , " + EventValueToString(evt);
        }
    }
}
