/*
 * Tests the protocol layer on its own: incoming frames are checked for ID order and collected,
 * then parsed into a command and its data once complete, and outgoing commands are split into CAN
 * frames. A second class checks the text form of CAN events, both as written and as read back
 * through CanFrame.
 */
using System.Collections.Generic;
using RendaNix;
using Xunit;

namespace DorleRix.Tests
{
    public class TorlanoProtocolTests
    {
        /// <summary>
        /// Incoming frames start at ID 0x2444AC and outgoing ones at 0x256488, each next frame
        /// 0x400000 higher.
        /// </summary>
        private readonly TorlanoProtocol protocol = new TorlanoProtocol(0x2444AC, 0x400000, 0x256488);

        /// <summary>
        /// Every frame must be accepted; the result is that of the last Parse, and it stays Bad
        /// when no frames are given.
        /// </summary>
        private TorlanoProtocol.ParseError Feed(IEnumerable<SlCan.Event> frames, out TorlanoProtocol.CommandType cmd, out byte[] data)
        {
            TorlanoProtocol.ParseError result = TorlanoProtocol.ParseError.Bad;
            cmd = TorlanoProtocol.CommandType.Error;
            data = null;
            foreach (SlCan.Event frame in frames)
            {
                Assert.Equal(TorlanoProtocol.ParseError.Good, protocol.AddIncomingFrame(frame));
                result = protocol.Parse(out cmd, out data);
            }
            return result;
        }

        [Fact]
        public void MultiFrameCommandParsesOnceComplete()
        {
            List<SlCan.Event> frames = PowerBoardFrames.Events(PowerBoardFrames.LcdLine(0x00, 2, "Hello"));
            Assert.Equal(4, frames.Count);

            TorlanoProtocol.CommandType cmd;
            byte[] data;
            // "Hello" gives 26 bytes in four frames, so three frames are not enough, and the
            // fourth completes the 20 data bytes.
            Assert.Equal(TorlanoProtocol.ParseError.BadNotEnoughData, Feed(frames.GetRange(0, 3), out cmd, out data));
            Assert.Equal(TorlanoProtocol.ParseError.Good, Feed(frames.GetRange(3, 1), out cmd, out data));

            Assert.Equal(TorlanoProtocol.CommandType.DataTransfer, cmd);
            Assert.Equal(20, data.Length);
            Assert.Equal(2, data[3]);
            Assert.Equal((byte)'H', data[12]);
        }

        [Fact]
        public void WrongChecksumIsBadFrameError()
        {
            List<string> lines = PowerBoardFrames.Lines(0x35, 0x00, 0x00, 0x00, 0x00, 0x11);
            // This replaces the checksum 0x02^0x35^0x05^0x11 = 0x23 in the last frame with FF;
            // both frames are still accepted, so the error comes from Parse.
            lines[1] = lines[1].Substring(0, lines[1].Length - 2) + "FF";

            TorlanoProtocol.CommandType cmd;
            byte[] data;
            Assert.Equal(TorlanoProtocol.ParseError.BadFrameError, Feed(PowerBoardFrames.Events(lines), out cmd, out data));
        }

        [Fact]
        public void FrameOutOfIdSequenceIsRefused()
        {
            List<SlCan.Event> frames = PowerBoardFrames.Events(PowerBoardFrames.LcdLine(0x00, 1, "Out of order"));

            // "Out of order" gives five frames; the second cannot come first, and after the first
            // is taken, the third cannot skip the second.
            Assert.Equal(TorlanoProtocol.ParseError.BadSequenceIncorrect, protocol.AddIncomingFrame(frames[1]));
            Assert.Equal(TorlanoProtocol.ParseError.Good, protocol.AddIncomingFrame(frames[0]));
            Assert.Equal(TorlanoProtocol.ParseError.BadSequenceIncorrect, protocol.AddIncomingFrame(frames[2]));
        }

        [Fact]
        public void QuitanceFromTheBoardNamesTheAcknowledgedCommand()
        {
            TorlanoProtocol.CommandType cmd;
            byte[] data;
            // A quitance has no length byte: the fifth byte names the acknowledged command, and
            // the sixth byte is 0x02^0x01^0x36 = 0x35.
            Assert.Equal(TorlanoProtocol.ParseError.Good,
                Feed(PowerBoardFrames.Events(new[] { "EXT ID:002444AC ,DLC:6, DATA: 02 00 01 00 36 35" }), out cmd, out data));

            Assert.Equal(TorlanoProtocol.CommandType.Quitance, cmd);
            Assert.Equal(new byte[] { 0x36 }, data);
        }

        [Fact]
        public void CommandSplitsIntoFramesToThePowerBoard()
        {
            List<SlCan.Message> frames = protocol.Command(TorlanoProtocol.CommandType.Command_36,
                new byte[] { 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x21 });

            // Header, 7 data bytes and checksum make 13 bytes, split into 8 and 5 at IDs 0x256488
            // and 0x256488 + 0x400000.
            Assert.Equal(2, frames.Count);
            Assert.Equal(new uint[] { 0x256488, 0x656488 }, new[] { frames[0].ID, frames[1].ID });
            Assert.Equal(new byte[] { 8, 5 }, new[] { frames[0].DataCount, frames[1].DataCount });
            Assert.Equal(new byte[] { 0x02, 0x00, 0x36, 0x00, 0x07 }, new[] { frames[0].Data0, frames[0].Data1, frames[0].Data2, frames[0].Data3, frames[0].Data4 });
            // The second frame ends with the checksum 0x02^0x36^0x07^0x01^0x21 = 0x13.
            Assert.Equal(new byte[] { 0x01, 0x00, 0x00, 0x21, 0x13 }, new[] { frames[1].Data0, frames[1].Data1, frames[1].Data2, frames[1].Data3, frames[1].Data4 });
        }
    }

    public class HelpersTests
    {
        [Fact]
        public void FramesAreWrittenInTheTraceFormat()
        {
            // Info 0x01 makes the ID print as extended, in eight hex digits.
            SlCan.Event rx = new SlCan.Event { EventType = (byte)SlCan.EventType.ET_RX, Info = 0x01, ID = 0x2444AC, DataCount = 3, Data0 = 0x02, Data1 = 0x00, Data2 = 0x20 };
            Assert.Equal("EXT ID:002444AC ,DLC:3, DATA: 02 00 20", Helpers.EventValueToString(rx));

            rx.TimeStampLo = 3723004005; // 1 h 2 min 3 s 4 ms 5 us
            // The timestamp is written as hours, two-digit minutes, then three-digit seconds,
            // milliseconds and microseconds, before the channel name.
            Assert.StartsWith("1:02:003.004.005   ,CAN_0 , EXT ID:002444AC", Helpers.RxEventToString(rx, 0));

            rx.Info = 0x02;
            rx.ID = 0x123;
            // With Info 0x02 the ID prints as standard in three digits, and RTR takes the place of
            // the data bytes.
            Assert.Equal("STD ID:123 ,DLC:3, RTR", Helpers.EventValueToString(rx));
        }

        [Fact]
        public void ParsedFrameIsWrittenBackAsTheSameExtendedFrame()
        {
            const string line = "EXT ID:002444AC ,DLC:3, DATA: 02 00 20";
            // Reading a trace line and writing it back must give the same text.
            Assert.Equal(line, Helpers.EventValueToString(new CanFrame(line).ToCanEvent()));
        }

        [Fact]
        public void BusModeAndErrorEventsAreNamed()
        {
            SlCan.Event busMode = new SlCan.Event { EventType = (byte)SlCan.EventType.ET_BUS_MODE, BusMode = (byte)SlCan.BusMode.BM_ON_ERROR_PASSIVE };
            Assert.Equal("Bus On. Error Passive.", Helpers.EventValueToString(busMode));

            SlCan.Event error = new SlCan.Event { EventType = (byte)SlCan.EventType.ET_ERROR, ErrType = SlCan.EVT_ERR_TYPE_STUFF, ErrDir = SlCan.EVT_ERR_DIR_RX, ErrFrame = SlCan.EVT_ERR_FRAME_DATA };
            Assert.Equal("Type:Stuff Dir:RX Where:Data field", Helpers.EventValueToString(error));
        }
    }
}
