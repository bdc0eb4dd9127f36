/*
 * Exposes the power board CAN link to COM clients through the Connector class, plus two Test types
 * that only echo values and replay callbacks. Initialize loads the SlCan library with static
 * callbacks. The arrival callback stores the handle of a device whose type string contains "(1)"
 * in the power board slot of Globals.hDevices. Open then configures that device, creates a
 * PowerBoardTerminal worker, starts a pool thread that feeds it received events, and sets the
 * state to IdlePause. Board notifications return through HandleReboot, HandleLcdLine and
 * HandleButtonLights, which call the static client callback directly and raise the matching COM
 * event on a pool thread.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using RendaNix;
using System.Threading;

namespace DorleRix
{
    /// <summary>
    /// Connector class
    /// </summary>
    [ProgId("DorleRix.Connector")]
    [Guid("0D53A3E8-E512-49C7-944E-A72A2064F937")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ConnectorEvents))]
    public class Connector : IConnector
    {
        #region Public events
        public event RebootHandler HandleRebootEvent;
        public event LcdHandler HandleLcdEvent;
        public event ButtonLightsHandler HandleButtonLightsEvent;
        #endregion

        #region Delegates, privates
        /// <summary>
        /// Static fields keep the delegates handed to native code reachable, so they are not
        /// collected while the library can still call them.
        /// </summary>
        private static SlCan.DeviceCallBack dCallBack = DeviceCallBack;
        private static SlCan.DeviceListCallBack dListCallBack = DeviceListCallBack;
        /// <summary>
        /// The client callbacks are static, so all Connector instances share them and the last Set
        /// call wins.
        /// </summary>
        private static RebootHandler _onReboot = null;
        private static LcdHandler _onLcdLine = null;
        private static ButtonLightsHandler _onButtonLights = null;
        #endregion


        /// <summary>
        /// Initialize SlCan stuff.
        /// </summary>
        public void Initialize()
        {
            // The traffic stopwatch must exist before Open starts ReadEventsPowerBoard, which
            // locks on it.
            Globals.SwCanTraffic[Consts.PowerBoardId] = new System.Diagnostics.Stopwatch();
            Logger.Start("DorleRix.log");
            SlCan.Load(dCallBack, dListCallBack);
        }

        /// <summary>
        /// Free SlCan resources.
        /// </summary>
        public void DeInitialize()
        {
            SlCan.Free(false);
            Logger.Stop();
        }

        /// <summary>
        /// Set client callback for reboot events.
        /// </summary>
        /// <param name="handler">The callback.</param>
        public void SetOnRebootHandler(RebootHandler handler)
        {
            _onReboot = handler;
        }

        /// <summary>
        /// Set client callback for display line events.
        /// </summary>
        /// <param name="handler">The callback.</param>
        public void SetOnLcdLineHandler(LcdHandler handler)
        {
            _onLcdLine = handler;
        }

        /// <summary>
        /// Set client callback for button light events.
        /// </summary>
        /// <param name="handler">The callback.</param>
        public void SetOnButtonLightsHandler(ButtonLightsHandler handler)
        {
            _onButtonLights = handler;
        }

        /// <summary>
        /// Canbus callback.
        /// </summary>
        /// <param name="hDevice">Device handler.</param>
        /// <param name="dwIndex">Device index.</param>
        /// <param name="dwOperation">Operation code <see cref="DeviceOperation"/></param>
        /// <param name="pContext">User context data.</param>
        /// <param name="dwContextSize"></param>
        private static void DeviceCallBack(IntPtr hDevice, uint dwIndex, uint dwOperation, IntPtr pContext, uint dwContextSize)
        {
            switch (dwOperation)
            {
                case (uint)SlCan.DeviceCallBackOperation.CBO_DEVICE_ARRIVAL:
                    String sDevType = SlCan.DeviceGetProperty(hDevice, (uint)SlCan.DeviceProperty.DP_INFO_TYPE);

                    // Only a device whose type string contains "(1)" is taken as the power board;
                    // any other arrival is ignored.
                    if (sDevType.IndexOf("(1)") >= 0)
                    {
                        Globals.hDevices[Consts.PowerBoardId] = hDevice;
                    }
                    break;

                case (uint)SlCan.DeviceCallBackOperation.CBO_CONNECTION_LOST:
                case (uint)SlCan.DeviceCallBackOperation.CBO_CONNECTION_RESTORED:
                case (uint)SlCan.DeviceCallBackOperation.CBO_DEVICE_INTERNAL_ERROR:
                case (uint)SlCan.DeviceCallBackOperation.CBO_DEVICE_HARDWARE_ERROR:
                    break;

                case (uint)SlCan.DeviceCallBackOperation.CBO_DEVICE_REMOVAL:
                    // Any removal clears the power board handle, whichever device was removed.
                    Globals.hDevices[Consts.PowerBoardId] = IntPtr.Zero;
                    break;
            }
        }

        /// <summary>
        /// Devicelist callback.
        /// </summary>
        /// <param name="hDevice">Device handler.</param>
        /// <param name="dwIndex">Device index.</param>
        /// <param name="pContext">User context data.</param>
        /// <param name="dwContextSize"></param>
        private static void DeviceListCallBack(IntPtr hDevice, uint dwIndex, IntPtr pContext, uint dwContextSize)
        {
        }

        /// <summary>
        /// Reboot event handler.
        /// </summary>
        private void HandleReboot()
        {
            // The direct callback runs on the caller's thread, before the COM event is queued.
            if (_onReboot != null)
            {
                _onReboot();
            }

            // Raises the COM event on a pool thread, so the caller does not wait for subscribers.
            // Copying the event to a local first means a subscriber detaching between the check
            // and the call cannot cause a null invoke.
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                var evt = HandleRebootEvent;
                if (evt != null)
                {
                    evt();
                }
            });
        }

        /// <summary>
        /// LCD message event handler.
        /// </summary>
        /// <param name="line">LCD line number.</param>
        /// <param name="text">LCD text.</param>
        private void HandleLcdLine(byte line, string text)
        {
            if (_onLcdLine != null)
            {
                _onLcdLine(line, text);
            }

            // Same pattern as HandleReboot; the closure captures line and text for the pool
            // thread.
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                var evt = HandleLcdEvent;
                if (evt != null)
                {
                    evt(line, text);
                }
            });
        }

        /// <summary>
        /// Button light event handler.
        /// </summary>
        /// <param name="state">Button light change.</param>
        private void HandleButtonLights(GarlaNo.TorlanoButtons.Main state)
        {
            if (_onButtonLights != null)
            {
                _onButtonLights(state);
            }

            // Same pattern as HandleReboot, with the button state captured by the closure.
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                var evt = HandleButtonLightsEvent;
                if (evt != null)
                {
                    evt(state);
                }
            });
        }

        /// <summary>
        /// Opens a CAN device.
        /// </summary>
        /// <returns>True if the device was opened.</returns>
        public bool Open()
        {
            try
            {
                // Setup runs only after DeviceOpen succeeds on the handle that DeviceCallBack
                // stored. Any exception below closes the device and returns false.
                if (SlCan.DeviceOpen(Globals.hDevices[Consts.PowerBoardId]))
                {
                    SlCan.Capability capability;
                    SlCan.DeviceGetCapabilities(Globals.hDevices[Consts.PowerBoardId], out capability);

                    SlCan.BitRate bitRate = new SlCan.BitRate();
                    bitRate.BRP = SlCan.BR_CIA_500K;
                    SlCan.DeviceSetBitRate(Globals.hDevices[Consts.PowerBoardId], ref bitRate);

                    // Set TX timeout.
                    SlCan.DeviceSetEventLevel(Globals.hDevices[Consts.PowerBoardId], capability.bMaxEventLevel);
                    SlCan.DeviceSetTXTimeOut(Globals.hDevices[Consts.PowerBoardId], 100);

                    // Set device in starting mode.
                    if (!SlCan.DeviceSetMode(Globals.hDevices[Consts.PowerBoardId], (uint)SlCan.DeviceMode.DM_STARTED))
                    {
                        // The throw leads to the catch block, which closes the device before
                        // returning false.
                        throw new Exception("DeviceSetMode error");
                    }
                    GarlaNo.PowerBoardTerminal powerBoard = new GarlaNo.PowerBoardTerminal();
                    Globals.CanThreads[Consts.PowerBoardId] = powerBoard;

                    // Handlers are attached before the reader and worker start, so the first
                    // incoming frames already reach them.
                    powerBoard.SetLcdHandler(HandleLcdLine);
                    powerBoard.SetRebootHandler(HandleReboot);
                    powerBoard.SetButtonLightsHandler(HandleButtonLights);
                    powerBoard.SetLogHandler(Logger.WriteLine);

                    System.Threading.ThreadPool.QueueUserWorkItem(ReadEventsPowerBoard);

                    // Start thread
                    Globals.CanThreads[Consts.PowerBoardId].StartThread();

                    // Set last, so that Board.ThreadMain starts flushing queued messages only
                    // after both the worker and the reader are running.
                    Globals.State = MachineState.IdlePause;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                SlCan.DeviceClose(Globals.hDevices[Consts.PowerBoardId]);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Close opened device.
        /// </summary>
        /// <returns>True on success.</returns>
        public bool Close()
        {
            try
            {
                if (Globals.CanThreads[Consts.PowerBoardId] != null)
                {
                    // The worker is stopped and joined before the mode change and close, so no
                    // write runs against a closing device.
                    Globals.CanThreads[Consts.PowerBoardId].TerminateThread();
                }

                SlCan.DeviceSetMode(Globals.hDevices[Consts.PowerBoardId], (uint)SlCan.DeviceMode.DM_WAITED);
                SlCan.DeviceClose(Globals.hDevices[Consts.PowerBoardId]);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Simulate a button press.
        /// </summary>
        /// <param name="mainButton">Main button to press.</param>
        /// <param name="serviceButton">Service button to press.</param>
        public void DoButtonPress(GarlaNo.TorlanoButtons.Main mainButton, GarlaNo.TorlanoButtons.Service serviceButton)
        {
            ((GarlaNo.PowerBoardTerminal)Globals.CanThreads[Consts.PowerBoardId]).SendButtonPressed(mainButton, serviceButton);
            // Holds the button for 150 ms, then releases it by sending None for both buttons; the
            // calling thread blocks for that time. Needs a successful Open, because the slot is
            // cast to PowerBoardTerminal.
            System.Threading.Thread.Sleep(150);
            ((GarlaNo.PowerBoardTerminal)Globals.CanThreads[Consts.PowerBoardId]).SendButtonPressed(GarlaNo.TorlanoButtons.Main.None, GarlaNo.TorlanoButtons.Service.None);
        }

        private static void ReadEventsPowerBoard(object stateinfo)
        {
            // One buffer of 1000 events is reused for every read; only the first NumEvent entries
            // are valid each time.
            SlCan.Event[] Evt = new SlCan.Event[1000];
            uint NumEvent;

            // The loop, and this pool work item, end when DeviceReadEvents returns false.
            while (SlCan.DeviceReadEvents(Globals.hDevices[Consts.PowerBoardId], 50, Evt, (uint)Evt.Length, out NumEvent))
            {
                if (NumEvent > 0)
                {
                    // Restarts on every non-empty batch, so the stopwatch measures time since the
                    // last received traffic. The lock keeps other users of the same object from
                    // seeing it half reset.
                    lock (Globals.SwCanTraffic[Consts.PowerBoardId])
                    {
                        Globals.SwCanTraffic[Consts.PowerBoardId].Reset();
                        Globals.SwCanTraffic[Consts.PowerBoardId].Start();
                    }
                    Globals.CanThreads[Consts.PowerBoardId].ProcessIncomingFrames(Evt, NumEvent);
                }
            }
        }
    }


    public static class Test
    {
        public delegate void TestDelegate(string arg1, uint arg2);

        /// <summary>
        /// Static state shared by all callers; Test4_TestCallback replays whatever
        /// Test4_SetCallback stored last.
        /// </summary>
        static TestDelegate _test4Handler = null;
        static string _test4Arg1 = null;
        static uint _test4Arg2 = 0;

        public static void Test1()
        {
        }

        public static bool Test2(bool returnArgument)
        {
            return returnArgument;
        }

        public static string Test3(string returnArgument)
        {
            return returnArgument;
        }

        public static void Test4_SetCallback(TestDelegate handler, string arg1, uint arg2)
        {
            _test4Handler = handler;
            _test4Arg1 = arg1;
            _test4Arg2 = arg2;
        }

        public static void Test4_TestCallback()
        {
            // With no stored handler the call does nothing.
            if (_test4Handler != null)
            {
                _test4Handler(_test4Arg1, _test4Arg2);
            }
        }
    }

    /// <summary>
    /// Test class
    /// </summary>
    [ProgId("DorleRix.Test22")]
    [Guid("0D53A3E8-E51A-49C7-944E-E72A2064F937")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ComClass1Events))]
    public class Test22 : ITest22
    {
        public delegate void TestDelegate(string arg1, uint arg2);
        public event TestEventHandler HandleTestEvent;

        #region Delegates, privates
        /// <summary>
        /// Per-instance counterpart of the static callback state in Test.
        /// </summary>
        private Test.TestDelegate _test4Handler = null;
        private string _test4Arg1 = null;
        private uint _test4Arg2 = 0;

        private byte _test5_ArgLine = 0;
        private string _test5_ArgText = null;
        private TestEnum _test5_ArgEn;
        #endregion Delegates, privates

        public Test22()
        {
        }

        public void Test1()
        {
        }

        public bool Test2(bool returnArgument)
        {
            return returnArgument;
        }

        public string Test3(string returnArgument)
        {
            return returnArgument;
        }

        public void Test4_SetCallback(Test.TestDelegate handler, string arg1, uint arg2)
        {
            _test4Handler = handler;
            _test4Arg1 = arg1;
            _test4Arg2 = arg2;
        }

        public void Test4_TestCallback()
        {
            if (_test4Handler != null)
            {
                _test4Handler(_test4Arg1, _test4Arg2);
            }
        }

        public void Test5_EventArgs(byte line, string text, TestEnum en)
        {
            _test5_ArgLine = line;
            _test5_ArgText = text;
            _test5_ArgEn = en;
        }

        public void Test5_RunThreadEvent()
        {
            // The fields are read when the pool thread runs, so a Test5_EventArgs call made in
            // between changes the values that are delivered.
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                var evt = HandleTestEvent;
                if (evt != null)
                {
                    evt(_test5_ArgLine, _test5_ArgText, _test5_ArgEn);
                }
            });
        }
    }
}
