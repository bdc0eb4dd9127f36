/*
 * Frames commands for a CAN link and reassembles received ones. A message is STX, 0x00, the
 * command byte, a byte sent as zero, a size byte, that many data bytes, and an XOR checksum of
 * everything before it. An acknowledgement (Quitance) instead carries the acknowledged command in
 * the size position and has no data. AddIncomingFrame appends received frames to one shared buffer
 * in ID order, and Parse then removes one complete message from its front. Outgoing messages are
 * split into frames whose IDs start at the destination ID and rise by the ID step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RendaNix
{
    internal class TorlanoProtocol
    {
        /// <summary>
        /// This is the smallest complete message: five header bytes plus the checksum. It is also
        /// the whole length of a Quitance or of a message with no data.
        /// </summary>
        private const int MIN_FRAME_SIZE = 6;
        private const byte STX = 0x02;

        private uint _initialID;
        private uint _idStep;
        /// <summary>
        /// ID of the last accepted frame; null until the first frame of a message arrives, so
        /// follow-on frames before that are rejected.
        /// </summary>
        private uint? _lastId;
        private uint _destinationID;
        private List<byte> _buffer = new List<byte>();

        public TorlanoProtocol(uint initialID, uint idStep, uint destinationID)
        {
            _initialID = initialID;
            _idStep = idStep;              
            _destinationID = destinationID;
        }

        /// <summary>
        /// A frame with the initial ID starts a new message and discards any partial buffer. Any
        /// other ID must equal the previous ID plus the step; with the terminal's values that gives
        /// 0x2444AC, then 0x6444AC, then 0xA444AC. If not, BadSequenceIncorrect is returned and
        /// neither the buffer nor the last ID changes.
        /// </summary>
        public ParseError AddIncomingFrame(SlCan.Event evt)
        {
            if (evt.EventType != SlCan.EVT_TYPE_RX)
            {
                return ParseError.Bad;
            }
            if (evt.ID == _initialID)
            {
                _lastId = null;
                _buffer.Clear();
            }
            else
            {
                if (_lastId == null)
                {
                    return ParseError.BadSequenceIncorrect;
                }
                if (_lastId + _idStep != evt.ID)
                {
                    return ParseError.BadSequenceIncorrect;
                }
            }

            
            byte[] frameData = new byte[evt.DataCount];

            if (evt.DataCount <= Consts.CANFramePayloadLength)
            {
                // Only the first DataCount of the eight data fields are copied.
                if (evt.DataCount > 7) frameData[7] = evt.Data7;
                if (evt.DataCount > 6) frameData[6] = evt.Data6;
                if (evt.DataCount > 5) frameData[5] = evt.Data5;
                if (evt.DataCount > 4) frameData[4] = evt.Data4;
                if (evt.DataCount > 3) frameData[3] = evt.Data3;
                if (evt.DataCount > 2) frameData[2] = evt.Data2;
                if (evt.DataCount > 1) frameData[1] = evt.Data1;
                if (evt.DataCount > 0) frameData[0] = evt.Data0;
            }

            _buffer.AddRange(frameData);

            _lastId = evt.ID;

            return ParseError.Good;
        }


        public enum ParseError
        {
            Good,
            Bad,
            BadNotEnoughData,
            BadFrameError,
            BadSequenceIncorrect,
        }

        /// <summary>
        /// Not enough bytes returns BadNotEnoughData and keeps the buffer for later frames. A bad
        /// header or checksum clears the whole buffer and returns BadFrameError. On success, only
        /// that message's bytes are removed, and anything after them stays for the next call.
        /// </summary>
        internal ParseError Parse(out CommandType cmd, out byte[] data)
        {
            cmd = CommandType.Error;
            data = null;

            if (_buffer.Count < MIN_FRAME_SIZE)
            {
                return ParseError.BadNotEnoughData;
            }

            if (_buffer[0] != STX
                || _buffer[1] != 0x00)
            {
                _buffer.Clear();
                return ParseError.BadFrameError;
            }

            byte commandID = _buffer[2];

            // A Quitance has a fixed length of six bytes: byte 4 is the acknowledged command and
            // byte 5 is the XOR of bytes 0 to 4.
            if (commandID == (byte)CommandType.Quitance)
            {
                byte tmp = 0;
                for (int i = 0; i < 5; i++)
                {
                    tmp = (byte)(tmp ^ _buffer[i]);
                }
                if (tmp != _buffer[5])
                {
                    _buffer.Clear();
                    return ParseError.BadFrameError;
                }
                cmd = (CommandType)commandID;
                data = new byte[1];
                data[0] = _buffer[4];
                _buffer.RemoveRange(0, MIN_FRAME_SIZE);
                return ParseError.Good;
            }

            byte dataSize = _buffer[4];

            // The buffer must hold the header, dataSize bytes and the checksum; for example, a
            // size of 3 needs 9 bytes.
            if (_buffer.Count < 5 + dataSize + 1)
            {
                return ParseError.BadNotEnoughData;
            }


            byte checkSum = 0;

            for (int i = 0; i < 5 + dataSize; i++)
            {
                checkSum = (byte)(checkSum ^ _buffer[i]);
            }
            
            if (checkSum != _buffer[5 + dataSize])
            {
                _buffer.Clear();
                return ParseError.BadFrameError;
            }
            

           
            cmd = (CommandType)commandID;

            data = new byte[dataSize];
            if (dataSize > 0)
                _buffer.CopyTo(5, data, 0, data.Length);

            _buffer.RemoveRange(0, MIN_FRAME_SIZE + dataSize);




            return ParseError.Good;
        }

        internal enum CommandType : int
        {
            Command_00 = 0x00,
            Quitance = 0x01,
            Command_05 = 0x05,
            DataTransfer = 0x20,
            Command_35 = 0x35,
            Command_36 = 0x36,
            Command_37 = 0x37,
            Command_39 = 0x39,
            Command_3A = 0x3A,
            Command_3B = 0x3B,

            Command_42 = 0x42,
            Command_4B = 0x4B,


            /// <summary>
            /// Parse leaves cmd at this value on failure; it lies outside the byte range, so no
            /// received command byte can produce it.
            /// </summary>
            Error = 0xFFFF,
        }

        /// <summary>
        /// Builds the one-frame acknowledgement for cmd, addressed to the destination ID. For
        /// DataTransfer (0x20) the bytes are 02 00 01 00 20 23.
        /// </summary>
        internal SlCan.Message ACKCommand(CommandType cmd)
        {
            SlCan.Message answer = new SlCan.Message();

            answer.ID = _destinationID;
            answer.Info = SlCan.MES_INFO_EXT;
            answer.DataCount = MIN_FRAME_SIZE;
            answer.Data0 = STX;
            answer.Data1 = 0;
            answer.Data2 = (byte)CommandType.Quitance;
            answer.Data3 = 0;
            answer.Data4 = (byte)cmd;
            answer.Data5 = (byte)(0 ^ answer.Data0 ^ answer.Data1 ^ answer.Data2 ^ answer.Data3 ^ answer.Data4);

            return answer;
        }

        /// <summary>
        /// The message is split into CAN frames of at most Consts.CANFramePayloadLength bytes; the
        /// first frame gets the destination ID and each next one adds the ID step. If that length
        /// were 8, the 13-byte button message would go out as frames of 8 and 5 bytes.
        /// </summary>
        internal List<SlCan.Message> Command(CommandType cmd, byte[] data)
        {
            List<SlCan.Message> answer = new List<SlCan.Message>();           
          
            byte[] cmdData = new byte[MIN_FRAME_SIZE + data.Length];

            Array.Clear(cmdData, 0, cmdData.Length);

            cmdData[0] = STX;
            cmdData[1] = 0x00;
            cmdData[2] = (byte)cmd;
            cmdData[3] = 0x00;
            cmdData[4] = (byte)data.Length;

            Array.Copy(data, 0, cmdData, 5, data.Length);

            
            byte crc = 0;
            // The loop stops before the last slot, which then receives the checksum.
            for (int i = 0; i < cmdData.Length - 1; i++)
            {
                crc ^= cmdData[i];
            }
                     

            cmdData[cmdData.Length - 1] = crc;


            int offset = 0;
            uint newId = _destinationID;
            

            while (offset < cmdData.Length)
            {
                byte count = Consts.CANFramePayloadLength;
                if (cmdData.Length - offset < count)
                {
                    count = (byte)(cmdData.Length - offset);
                }
                SlCan.Message canFrame = Helpers.GetNewCanMessage(cmdData, offset, count);
                canFrame.ID = newId;
                newId += _idStep;
                offset += count;

                answer.Add(canFrame);
            }

            
    
            return answer;
        }


        /// <summary>
        /// Has the same fixed six-byte shape as ACKCommand, but with command 0x3A and zero in byte
        /// 4, so the checksum is 0x02 ^ 0x3A = 0x38.
        /// </summary>
        internal SlCan.Message Command3A()
        {
            SlCan.Message answer = new SlCan.Message();

            answer.ID = _destinationID;
            answer.Info = SlCan.MES_INFO_EXT;
            answer.DataCount = MIN_FRAME_SIZE;
            answer.Data0 = STX;
            answer.Data1 = 0;
            answer.Data2 = (byte)CommandType.Command_3A;
            answer.Data3 = 0;
            answer.Data4 = 0;
            answer.Data5 = (byte)(0 ^ answer.Data0 ^ answer.Data1 ^ answer.Data2 ^ answer.Data3 ^ answer.Data4);

            return answer;
        }
    }
}
