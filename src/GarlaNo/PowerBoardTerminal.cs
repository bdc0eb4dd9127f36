/*
 * Handles the receiving side of a CAN link for one board and answers it. ProcessIncomingFrames
 * feeds each received event into a TorlanoProtocol instance, acknowledges each decoded command,
 * and turns LCD text, button light and restart commands into calls to handlers registered through
 * the Set methods. Outgoing frames (acknowledgements, button presses and replies) are added to the
 * inherited _outCanFrames list under a lock on that list. After each incoming batch, TraceRx
 * writes every event to the console and the power board log, and TraceTx does the same for
 * outgoing batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RendaNix;
using System.Threading;
using System.Diagnostics;


namespace GarlaNo
{
    internal class PowerBoardTerminal : Board, ICanThread
    {
        public delegate void LogHandler(string text);
        public delegate void LcdHandler(byte line, string text);
        public delegate void RebootHandler();
        public delegate void ButtonLightsHandler(TorlanoButtons.Main state);

        /// <summary>
        /// The protocol object keeps the partial-message buffer between calls, so one instance must
        /// see all incoming frames in order. Its arguments are the expected ID of a message's first
        /// incoming frame, the ID step between consecutive frames and the ID used for sending.
        /// </summary>
        private TorlanoProtocol torlanoProtocol = new TorlanoProtocol(0x2444AC, 0x400000, 0x256488);

        private List<byte[]> dataToSend = new List<byte[]>();

        /// <summary>
        /// Command most recently acknowledged by the other side, written under lock(this) when a
        /// Quitance arrives; null until the first one.
        /// </summary>
        private TorlanoProtocol.CommandType? cmdQuit;

        private LogHandler _logHandler;
        private LcdHandler _lcdHandler;
        /// <summary>
        /// Last lights state passed to the handler, used to drop repeated identical reports; null
        /// means the next report is always forwarded.
        /// </summary>
        private TorlanoButtons.Main? _buttonLightsLastState;
        private ButtonLightsHandler _buttonLightsHandler;
        private RebootHandler _rebootHandler;

        Stopwatch sw = new Stopwatch();

        public PowerBoardTerminal()
            : base(Consts.PowerBoardId)
        {
            sw.Reset();
            sw.Start();
        }

        /// <summary>
        /// For each RX event, the frame is appended to the protocol buffer and one parse is
        /// attempted. Until a multi-frame message is complete, the parse returns BadNotEnoughData
        /// and nothing is handled. Add and parse results are kept per event so TraceRx can log them
        /// after the loop.
        /// </summary>
        public void ProcessIncomingFrames(SlCan.Event[] evt, uint count)
        {
            TorlanoProtocol.ParseError[] addErrors = new TorlanoProtocol.ParseError[count];
            TorlanoProtocol.ParseError[] parseErrors = new TorlanoProtocol.ParseError[count];

            for (uint i = 0; i < count; i++)
            {
                // A timestamp-increment event stores the adapter time for this board in the shared
                // Globals table. It is then treated like any other non-RX event.
                if (evt[i].EventType == SlCan.EVT_STAMP_INC)
                {
                    Globals.TimeStamps[id] = evt[i].TimeStamp;
                }

                TorlanoProtocol.CommandType cmd;
                byte[] data;

                // Non-RX events are marked Good in both arrays, so TraceRx logs them without an
                // error prefix.
                if (evt[i].EventType != SlCan.EVT_TYPE_RX)
                {
                    parseErrors[i] = addErrors[i] = TorlanoProtocol.ParseError.Good;
                    continue;
                }

                // A sequence error leaves the buffer untouched, but Parse still runs on what it
                // already holds.
                addErrors[i] = torlanoProtocol.AddIncomingFrame(evt[i]);

                parseErrors[i] = torlanoProtocol.Parse(out cmd, out data);

                if (parseErrors[i] == TorlanoProtocol.ParseError.Good)
                {
                    switch (cmd)
                    {
                        case TorlanoProtocol.CommandType.Error: continue;                        
                        // An acknowledgement is recorded, not answered; its data[0] is the code of
                        // the command being acknowledged.
                        case TorlanoProtocol.CommandType.Quitance:
                            lock (this)
                            {
                                cmdQuit = (TorlanoProtocol.CommandType)data[0];
                            }
                            continue;
                    }

                    // Every other decoded command is acknowledged first, so the ACK is queued
                    // ahead of any reply queued while handling it.
                    SlCan.Message msg = torlanoProtocol.ACKCommand(cmd);

                    lock (_outCanFrames)
                    {
                        _outCanFrames.Add(msg);
                    }

                    switch (cmd)
                    {
                       
                        case TorlanoProtocol.CommandType.Command_00:
                            // Command_00 resets the session. After a one-second pause, which also
                            // delays the rest of this batch, it reports no buttons pressed and
                            // invokes the reboot handler. It then clears the remembered lights
                            // state so the next lights report is forwarded.
                            LogString("(00) SoftVersion = ", data);
                            Thread.Sleep(1000);


                            SendButtonPressed(TorlanoButtons.Main.None, TorlanoButtons.Service.None);

                            HandleReboot();
                            _buttonLightsLastState = null;
                            break;
                        // As used here, in the LCD payload data[1] bit 0 requests a Command3A
                        // reply, data[3] is the line number, and bytes from index 12 on are the
                        // text. Payloads shorter than 12 bytes are logged and skipped without
                        // reaching the handler.
                        case TorlanoProtocol.CommandType.DataTransfer:
                            if (data.Length < 4)
                            {
                                LogString("(20) LCD = (warning size small)", data);                                
                                continue;

                            }

                            byte line = data[3];
                            

                            if (data.Length < 12)
                            {
                                LogString("(20) LCD = (warning size small)", data);
                                continue;
                            }


                            // A payload of exactly 12 bytes gives an empty text array, which is
                            // still translated and passed to the handler.
                            byte[] textBytes = new byte[data.Length - 12];
                            if (textBytes.Length == 0)
                            {
                                LogString("(20) LCD = (warning , empty data", data);                                
                            }
                            else
                            {                                
                                LogString("(20) LCD =", data);
                            }

                            Array.Copy(data, 12, textBytes, 0, textBytes.Length);

                            // Text is converted through TorlanoFont.TranslateBytes, not a standard
                            // text encoding.
                            string text = TorlanoUIInterractTerminal.TorlanoFont.TranslateBytes(textBytes);
                            if (text.Length == 0)
                            {
                                LogString("(20) LCD = (warning , empty string", data);
                            }
                            
                            HandleLCDLine(line, text);



                            // For example, data[1] = 0x03 has bit 0 set and triggers
                            // SendCommand3A; 0x02 does not.
                            if ((data[1] & 0x01) != 0)
                                SendCommand3A();

                            break;
                       
                        
                        
                        case TorlanoProtocol.CommandType.Command_35:
                            LogString("(35) ButtonsLights = ", data);

                            if (data.Length < 5)
                            {
                                LogString("(35) ButtonsLights = (warning size small)", data);
                                continue;
                            }

                            
                            // The pair 0x3F, 0xFF in bytes 3 and 4 is mapped to None and forwarded
                            // once, until a different state arrives.
                            if ((data[3] == 0x3F) && (data[4] == 0xFF))
                            {
                                if (_buttonLightsLastState == TorlanoButtons.Main.None)
                                {
                                    continue;
                                }
                                HandleButtonLights(TorlanoButtons.Main.None);

                                _buttonLightsLastState = TorlanoButtons.Main.None;

                                continue;
                            }

                            // Otherwise data[4] is taken as the Main bit mask; for example, 0x11
                            // is LeftButton_01 | RightButton_01. It is forwarded only when it
                            // differs from the last state.
                            if (_buttonLightsLastState == (TorlanoButtons.Main)data[4])
                            {
                                continue;
                            }

                            HandleButtonLights((TorlanoButtons.Main)data[4]);

                            _buttonLightsLastState = (TorlanoButtons.Main)data[4];

                            break;

    

                        case TorlanoProtocol.CommandType.Command_3B:
                            {
                                LogString("(3B) PowerOn complete = ", data);
                            }
                            break;
                        default:
                            {
                                // Any other decoded command is acknowledged and only logged, under
                                // its enum name or its number if it has no name.
                                LogString("(" + cmd.ToString() + ") data = ", data);
                            }

                            break;
                    }
                }

                

            }
            // Tracing runs after the whole batch, so the log lines for it come after all handler
            // calls.
            TraceRx(evt, count, addErrors, parseErrors);
        }

        public override void TimeTick()
        {
           
        }

        /// <summary>
        /// Restarts the stopwatch under the same lock used for outgoing frames.
        /// </summary>
        public void StateChanged()
        {
            lock (_outCanFrames)
            {
                sw.Reset();
                sw.Start();
            }
        }


        /// <summary>
        /// Each setter assigns its handler under lock(this). The matching Handle method, and
        /// LogString for the log handler, read the field without that lock and do nothing when it
        /// is null.
        /// </summary>
        public void SetLogHandler(LogHandler logHandler)
        {
            lock (this)
            {
                _logHandler = logHandler;
            }
        }

        /// <summary>
        /// Data is formatted as two-digit uppercase hex bytes, each followed by a space, after the
        /// label and one space. For example, {0x02, 0xA0} becomes "02 A0 ". A null array logs only
        /// the label.
        /// </summary>
        private void LogString(string text, byte[] data)
        {
            if (_logHandler != null)
            {
                StringBuilder str = new StringBuilder();
                if (data != null)
                {
                    foreach (byte c in data)
                    {
                        str.Append(c.ToString("X2") + " ");
                    }
                }

                _logHandler.Invoke(text + " " + str.ToString());
            }
        }

        public void SetLcdHandler(LcdHandler lcdHandler)
        {
            lock (this)
            {
                _lcdHandler = lcdHandler;
            }
        }

        public void HandleLCDLine(byte line, string str)
        {
            if (_lcdHandler != null)
            {
                _lcdHandler.Invoke(line, str);
            }
        }

        public void SetRebootHandler(RebootHandler rebootHandler)
        {
            lock (this)
            {
                _rebootHandler = rebootHandler;
            }
        }

        public void HandleReboot()
        {
            if (_rebootHandler != null)
            {
                _rebootHandler.Invoke();
            }
        }

        public void SetButtonLightsHandler(ButtonLightsHandler buttonLightsHandler)
        {
            lock (this)
            {
                _buttonLightsHandler = buttonLightsHandler;
            }
        }

        public void HandleButtonLights(TorlanoButtons.Main state)
        {
            if (_buttonLightsHandler != null)
            {
                _buttonLightsHandler.Invoke(state);
            }
        }

        /// <summary>
        /// Each outgoing message is converted to an event and formatted like a received frame, with
        /// the prefix TX, so both directions read alike in the power board log.
        /// </summary>
        public override void TraceTx(SlCan.Message[] msg, uint count)
        {
            for (uint i = 0; i < count; i++)
            {
                Logger.WriteLinePowerBoard("TX," + Helpers.RxEventToString(Helpers.MessageToEvent(msg[i]), id));
            }
        }

        /// <summary>
        /// An add error takes precedence over a parse error. Among parse results only BadFrameError
        /// gets a prefix, so BadNotEnoughData while a message is still arriving is logged as a
        /// plain line.
        /// </summary>
        private void TraceRx(SlCan.Event[] evt, uint count, TorlanoProtocol.ParseError[] addErrors, TorlanoProtocol.ParseError[] parseErrors)
        {
            for (uint i = 0; i < count; i++)
            {
                string line = "";
                if (evt[i].EventType == SlCan.EVT_TYPE_RX)
                {
                    line = "RX," + Helpers.RxEventToString(evt[i], id);
                }
                else
                {
                    line = Helpers.AnyEventToString(evt[i], id);
                }

                Console.WriteLine(line);

                if (addErrors[i] != TorlanoProtocol.ParseError.Good)
                {
                    Logger.WriteLinePowerBoard("Add Error=" + addErrors[i].ToString() + ", " + line);
                }
                else if (parseErrors[i] == TorlanoProtocol.ParseError.BadFrameError)
                {
                    Logger.WriteLinePowerBoard("Parse Error=" + parseErrors[i].ToString() + ", " + line);
                }
                else
                {
                    Logger.WriteLinePowerBoard(line);
                }
            }
        }

        /// <summary>
        /// Queues a Command_36 message with a 7-byte payload: the main button mask at index 3, the
        /// service code at index 6 and zeros elsewhere. With the 6 framing bytes that is 13 bytes,
        /// which TorlanoProtocol.Command splits into CAN frames.
        /// </summary>
        internal void SendButtonPressed(TorlanoButtons.Main mainButton, TorlanoButtons.Service serviceButton)
        {
            lock (_outCanFrames)
            {
                _outCanFrames.AddRange(torlanoProtocol.Command(TorlanoProtocol.CommandType.Command_36,
                    new byte[] { 0x00, 0x00, 0x00, (byte)mainButton, 0x00, 0x00, (byte)serviceButton }));
            }
        }

        /// <summary>
        /// Queues a Command_00 message with the two payload bytes 0x01, 0x08.
        /// </summary>
        internal void SendSoftwareVersion()
        {
            lock (_outCanFrames)
            {
                _outCanFrames.AddRange(torlanoProtocol.Command(TorlanoProtocol.CommandType.Command_00,
                    new byte[] { 0x01, 0x08 }));
            }
        }

        /// <summary>
        /// Queues the single six-byte Command_3A frame, used as the reply when an LCD payload has
        /// data[1] bit 0 set.
        /// </summary>
        internal void SendCommand3A()
        {
            lock (_outCanFrames)
            {
                SlCan.Message msg = torlanoProtocol.Command3A();
                _outCanFrames.Add(msg);
            }
        }
    }
}
