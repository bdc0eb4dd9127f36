using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GarlaNo;
using Xunit;

namespace DorleRix.Tests
{
    /// <summary>
    /// Connector as its caller joins it, on the SLCAN stand-in whose bus is the files SLCAN_RX and SLCAN_TX.
    /// Connector keeps its state in static Globals, so these tests stay in one class and run one after another.
    /// </summary>
    public class ConnectorTests : IDisposable
    {
        /// <summary>
        /// A quitance for command 0x20: STX, 0x00, 0x01, 0x00, the acknowledged command 0x20, and
        /// the XOR 0x02^0x01^0x20 = 0x23.
        /// </summary>
        private const string Ack20 = "EXT ID:00256488 ,DLC:6, DATA: 02 00 01 00 20 23";
        /// <summary>
        /// Full paths, so that the environment variables name the same files whatever directory the
        /// connector reads them from.
        /// </summary>
        private static readonly string RxFile = Path.GetFullPath("slcan_rx.txt");
        private static readonly string TxFile = Path.GetFullPath("slcan_tx.txt");

        private readonly IConnector connector = new Connector();
        private readonly List<string> calls = new List<string>();
        private bool opened;

        /// <summary>
        /// The static constructor runs before the instance field creates the Connector, so the
        /// connector sees both variables from the first test on.
        /// </summary>
        static ConnectorTests()
        {
            Environment.SetEnvironmentVariable("SLCAN_RX", RxFile);
            Environment.SetEnvironmentVariable("SLCAN_TX", TxFile);
        }

        public ConnectorTests()
        {
            // Emptying both files keeps earlier frames out of the next test's counts.
            File.WriteAllText(RxFile, "");
            File.WriteAllText(TxFile, "");
        }

        private void Open()
        {
            Connector events = (Connector)connector;
            connector.SetOnLcdLineHandler((line, text) => Record("LCD " + line + ": " + text));
            connector.SetOnButtonLightsHandler(state => Record("Lights: " + state));
            connector.SetOnRebootHandler(() => Record("Reboot"));
            // The events are subscribed beside the handlers, so each test can check both paths;
            // the "event " prefix keeps them apart in the list.
            events.HandleLcdEvent += (line, text) => Record("event LCD " + line + ": " + text);
            events.HandleButtonLightsEvent += state => Record("event Lights: " + state);
            events.HandleRebootEvent += () => Record("event Reboot");
            connector.Initialize();
            Assert.True(connector.Open());
            opened = true;
        }

        private void Record(string call)
        {
            lock (calls)
            {
                calls.Add(call);
            }
        }

        /// <summary>
        /// Matching uses StartsWith, so the prefix "LCD" counts handler calls only and never the
        /// "event LCD" entries.
        /// </summary>
        private List<string> Calls(string prefix)
        {
            lock (calls)
            {
                return calls.Where(c => c.StartsWith(prefix)).ToList();
            }
        }

        private static void Send(IEnumerable<string> frames)
        {
            File.AppendAllLines(RxFile, frames);
        }

        private static IEnumerable<string> SentFrames()
        {
            return File.ReadAllLines(TxFile);
        }

        /// <summary>
        /// This polls every 10 ms and fails after about 500 polls; waited counts the sleeps, not
        /// the time the condition takes.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int waited = 0; !condition(); waited += 10)
            {
                Assert.True(waited < 5000, "timed out");
                Thread.Sleep(10);
            }
        }

        private static void WaitForFrames(params string[] frames)
        {
            WaitFor(() => frames.All(SentFrames().Contains));
        }

        public void Dispose()
        {
            if (opened)
            {
                Assert.True(connector.Close());
                // Close answers before the reader thread has finished, so the pause lets it write
                // its last trace before DeInitialize.
                Thread.Sleep(200); // the reader thread ends its last trace
                connector.DeInitialize();
            }
        }

        [Fact]
        public void OpenNeedsInitializeAndCloseAnswersTrue()
        {
            // Open before Initialize must answer false.
            Assert.False(connector.Open());
            Open();
            Assert.True(connector.Close());
            opened = false;
            connector.DeInitialize();
        }

        [Fact]
        public void LcdLineReachesHandlerAndEventAndIsAcknowledged()
        {
            Open();
            Send(PowerBoardFrames.LcdLine(0x01, 2, "Hello"));

            WaitFor(() => Calls("event LCD").Count == 1);
            Assert.Equal(new[] { "LCD 2: Hello" }, Calls("LCD"));
            Assert.Equal(new[] { "event LCD 2: Hello" }, Calls("event LCD"));
            // The LCD line here has flags 0x01, and besides the quitance the connector must send
            // command 0x3A with no data (checksum 0x02^0x3A = 0x38).
            WaitForFrames(Ack20, "EXT ID:00256488 ,DLC:6, DATA: 02 00 3A 00 00 38");
        }

        [Fact]
        public void ShortDataTransferIsAcknowledgedWithoutLcdEvent()
        {
            Open();
            // A DataTransfer with only 4 data bytes carries no LCD text; it must still be
            // acknowledged, which gives two Ack20 frames with the LCD line that follows.
            Send(PowerBoardFrames.Lines(0x20, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00));
            Send(PowerBoardFrames.LcdLine(0x00, 3, "After"));

            WaitFor(() => Calls("LCD").Count == 1);
            Assert.Equal(new[] { "LCD 3: After" }, Calls("LCD"));
            WaitFor(() => SentFrames().Count(f => f == Ack20) == 2);
            // Neither transfer has flags 0x01, so no 0x3A frame may appear.
            Assert.DoesNotContain("EXT ID:00256488 ,DLC:6, DATA: 02 00 3A 00 00 38", SentFrames());
        }

        [Fact]
        public void ButtonLightsAreHandedOnOncePerState()
        {
            Open();
            Send(PowerBoardFrames.Lines(0x35, 0x00, 0x00, 0x00, 0x00, 0x11));
            Send(PowerBoardFrames.Lines(0x35, 0x00, 0x00, 0x00, 0x00, 0x11));
            // The second frame repeats the first state and must not reach the handler again, so
            // two calls are expected for three frames.
            Send(PowerBoardFrames.Lines(0x35, 0x00, 0x00, 0x00, 0x3F, 0xFF));

            WaitFor(() => Calls("event Lights").Count == 2);
            Assert.Equal(new[] { "Lights: LeftButton_01, RightButton_01", "Lights: None" }, Calls("Lights"));
            Assert.Contains("event Lights: None", Calls("event Lights"));
        }

        [Fact]
        public void SoftwareVersionReleasesTheButtonsAndReboots()
        {
            Open();
            // Command 0x00 with data 01 08 must make the connector acknowledge command 0x00, send
            // the released buttons (command 0x36 split over IDs 0x256488 and 0x656488), and call
            // the reboot handler.
            Send(PowerBoardFrames.Lines(0x00, 0x01, 0x08));

            WaitFor(() => Calls("event Reboot").Count == 1);
            Assert.Equal(new[] { "Reboot" }, Calls("Reboot"));
            WaitForFrames("EXT ID:00256488 ,DLC:6, DATA: 02 00 01 00 00 03",
                "EXT ID:00256488 ,DLC:8, DATA: 02 00 36 00 07 00 00 00", "EXT ID:00656488 ,DLC:5, DATA: 00 00 00 20 13");
        }

        [Fact]
        public void ButtonPressSendsThePressedButtonsThenTheRelease()
        {
            Open();
            connector.DoButtonPress(TorlanoButtons.Main.LeftButton_01, TorlanoButtons.Service.Button_01);

            WaitForFrames("EXT ID:00656488 ,DLC:5, DATA: 00 00 00 20 13");
            // The press and the release differ only in data bytes 3 (01 against 00) and 6 (21
            // against 20); those two changes cancel in the XOR, so both end with checksum 0x13.
            Assert.Equal(new[]
            {
                "EXT ID:00256488 ,DLC:8, DATA: 02 00 36 00 07 00 00 00", "EXT ID:00656488 ,DLC:5, DATA: 01 00 00 21 13",
                "EXT ID:00256488 ,DLC:8, DATA: 02 00 36 00 07 00 00 00", "EXT ID:00656488 ,DLC:5, DATA: 00 00 00 20 13",
            }, SentFrames());
        }

        [Fact]
        public void ReceivedFramesAreTracedOnTheConsole()
        {
            TextWriter console = Console.Out;
            StringWriter trace = new StringWriter();
            // Synchronized, because the reader thread writes to the console while the test reads
            // it.
            Console.SetOut(TextWriter.Synchronized(trace));
            try
            {
                Open();
                Send(PowerBoardFrames.LcdLine(0x00, 1, "Trace"));
                WaitFor(() => Calls("LCD").Count == 1);
                // "Trace" makes 20 data bytes and 26 in all, that is frames of 8, 8, 8 and 2
                // bytes; the fourth frame's ID is 0x2444AC + 3 * 0x400000 = 0xE444AC, so once it
                // is traced, every frame is.
                WaitFor(() => trace.ToString().Contains(",CAN_0 , EXT ID:00E444AC ,DLC:2"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("RX,", trace.ToString());
            Assert.Contains(",CAN_0 , " + PowerBoardFrames.LcdLine(0x00, 1, "Trace")[0], trace.ToString());
        }

        [Fact]
        public void LogFilesHoldTheDecodedCommandsAndTheFrames()
        {
            Open();
            List<string> lcd = PowerBoardFrames.LcdLine(0x00, 1, "Logged");
            Send(lcd);
            WaitForFrames(Ack20);
            WaitFor(() => Calls("event LCD").Count == 1);
            // Closing first lets the log files be read in full; opened is cleared so that the
            // xUnit Dispose call does nothing more.
            Dispose();
            opened = false;

            string[] log = File.ReadAllLines("DorleRix.log");
            string[] powerBoard = File.ReadAllLines("DorleRix.log.powerboard.txt");
            Assert.Contains(log, line => line.StartsWith("(20) LCD ="));
            Assert.Contains(powerBoard, line => line.StartsWith("RX,") && line.EndsWith(lcd[0]));
            Assert.Contains(powerBoard, line => line.StartsWith("TX,") && line.EndsWith(Ack20));
        }
    }
}
