/*
 * Builds a fixed 40-byte ICMP echo request: an 8-byte header of type, code, checksum, identifier
 * and sequence number, followed by 32 bytes of '#' padding. The constructor fills the fields and
 * allocates the buffer, then serializes once with the checksum at zero. It computes the
 * ones'-complement checksum over that buffer and serializes again so the checksum lands in bytes
 * 2-3. Buffer hands out a clone of the array, so callers cannot alter the stored packet.
 */
using System;

namespace Agilent.BasebandStudio.Visa
{
    internal abstract class ICMPPacket
    {
        protected const byte ICMP_ECHO = 8;
        protected byte _type;
        protected byte _subCode;
        protected ushort _checkSum;
        protected ushort _identifier;
        protected ushort _sequenceNumber;
        protected byte[] _data;
        protected byte[] _buffer;

        protected ICMPPacket()
        {
        }

        public byte[] Buffer
        {
            get { return _buffer.Clone() as byte[]; }
        }
    }

    internal class SimpleICMPPacket : ICMPPacket
    {
        public SimpleICMPPacket()
        {
            InitPacket();
            serialize();
            // The checksum must be taken while the checksum field in the buffer is still zero,
            // which the first serialize guarantees.
            _checkSum = checksum();
            // Re-serializing writes the computed checksum into the header; without this second
            // pass the sent bytes would still carry zero.
            serialize();
        }

        private void InitPacket()
        {
            _type = ICMP_ECHO;
            _subCode = 0;
            _checkSum = 0;
            _identifier = 45;
            _sequenceNumber = 0;
            int dataSize = 32;
            _data = new byte[dataSize];
            for (int i = 0; i < dataSize; i++)
            {
                _data[i] = (byte)'#';
            }
            int packetSize = dataSize + 8;
            _buffer = new byte[packetSize];
        }

        /// <summary>
        /// Multi-byte fields are written with BitConverter in machine byte order, and checksum
        /// reads the words back with the same converter, so the two stay consistent. It returns the
        /// number of bytes written, or -1 when that count differs from the buffer length.
        /// </summary>
        private int serialize()
        {
            int index = 0;
            byte[] type = new byte[] { _type };
            byte[] subCode = new byte[] { _subCode };
            byte[] checkSum = BitConverter.GetBytes(_checkSum);
            byte[] identifier = BitConverter.GetBytes(_identifier);
            byte[] sequenceNumber = BitConverter.GetBytes(_sequenceNumber);

            Array.Copy(type, 0, _buffer, index, type.Length);
            index += type.Length;
            Array.Copy(subCode, 0, _buffer, index, subCode.Length);
            index += subCode.Length;
            Array.Copy(checkSum, 0, _buffer, index, checkSum.Length);
            index += checkSum.Length;
            Array.Copy(identifier, 0, _buffer, index, identifier.Length);
            index += identifier.Length;
            Array.Copy(sequenceNumber, 0, _buffer, index, sequenceNumber.Length);
            index += sequenceNumber.Length;
            Array.Copy(_data, 0, _buffer, index, _data.Length);
            index += _data.Length;

            if (index != _buffer.Length)
                return -1;
            return index;
        }

        private ushort checksum()
        {
            int sum = 0;
            // The 40-byte buffer gives Math.Ceiling(40 / 2.0) = 20 sixteen-bit words.
            ushort[] words = new ushort[(int)Math.Ceiling(_buffer.Length / 2d)];
            int offset = 0;
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = BitConverter.ToUInt16(_buffer, offset);
                offset += 2;
            }
            for (int i = 0; i < words.Length; i++)
            {
                sum += Convert.ToInt32(words[i]);
            }
            // Folds the carries above bit 16 back into the low half; the second add absorbs any
            // carry the first fold produced. For example, 0x2FFFF becomes 0x2 + 0xFFFF = 0x10001,
            // then 0x10001 + 0x1 = 0x10002, whose low 16 bits are 0x0002.
            sum = (sum >> 16) + (sum & 0xFFFF);
            sum += sum >> 16;
            return (ushort)~sum;
        }
    }
}
