using System.Collections.Generic;
using System.Linq;
using RendaNix;

namespace DorleRix.Tests
{
    /// <summary>
    /// Frames as the power board sends them: STX 0x02, 0x00, command, 0x00, data length, data and
    /// the XOR of all before it, split into CAN frames of at most 8 bytes with IDs 0x2444AC, then +0x400000 each.
    /// </summary>
    internal static class PowerBoardFrames
    {
        /// <summary>The frames of a command, one trace line each, as SLCAN_RX holds them.</summary>
        internal static List<string> Lines(byte command, params byte[] data)
        {
            // For Lines(0x35, 0x00, 0x00, 0x00, 0x00, 0x11) the 11 bytes split into frames of 8
            // and 3.
            List<byte> bytes = new List<byte> { 0x02, 0x00, command, 0x00, (byte)data.Length };
            bytes.AddRange(data);
            // XOR over every byte before the checksum, starting from 0.
            bytes.Add(bytes.Aggregate((byte)0, (x, b) => (byte)(x ^ b)));

            List<string> lines = new List<string>();
            for (int offset = 0; offset < bytes.Count; offset += 8)
            {
                IEnumerable<byte> frame = bytes.Skip(offset).Take(8);
                // Frame n gets ID 0x2444AC + n * 0x400000, so the third is 0x00A444AC.
                lines.Add(string.Format("EXT ID:{0:X8} ,DLC:{1}, DATA: {2}", 0x2444AC + offset / 8 * 0x400000,
                    frame.Count(), string.Join(" ", frame.Select(b => b.ToString("X2")))));
            }
            return lines;
        }

        /// <summary>The same frames as received CAN events.</summary>
        internal static List<SlCan.Event> Events(IEnumerable<string> lines)
        {
            return lines.Select(line => new CanFrame(line).ToCanEvent()).ToList();
        }

        /// <summary>An LCD line (DataTransfer): line number in data[3], the text from data[12] on, padded with zeros.</summary>
        internal static List<string> LcdLine(byte flags, byte line, string text)
        {
            // 12 header bytes, the text and 3 zero bytes; for "Hello" that is 20 data bytes.
            byte[] data = new byte[12 + text.Length + 3];
            data[1] = flags;
            data[3] = line;
            for (int i = 0; i < text.Length; i++)
            {
                // Only the low byte of each char is kept.
                data[12 + i] = (byte)text[i];
            }
            return Lines(0x20, data);
        }
    }
}
