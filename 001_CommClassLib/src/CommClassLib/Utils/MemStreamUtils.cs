/*
 * Extension methods decode fixed-size values from a stream, one ReadByte call per byte, so the
 * stream's position moves past every byte consumed. Integers are built little-endian, lowest byte
 * first, and the array readers repeat a scalar read count times. At end of stream ReadByte returns
 * -1, which Convert.ToByte rejects with an OverflowException, so callers must make sure enough
 * bytes remain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CommClassLib.Utils
{
    public static class MemStreamUtils
    {
        public static byte MemStreamReadByte(this MemoryStream _stream)
        {
            return Convert.ToByte(_stream.ReadByte());
        }

        public static sbyte MemStreamReadSByte(this MemoryStream _stream)
        {
            byte _value = Convert.ToByte(_stream.ReadByte());
            // A set top bit marks a negative value. The byte is promoted to int, inverted,
            // incremented and negated, which gives the byte back; the unchecked cast then
            // reinterprets it. For example, 0xFF becomes 255 and then -1, and 0x80 becomes -128.
            sbyte v = (sbyte)(((_value & 0x80) > 0) ? -((~_value) + 1) : _value);
            return v;
        }

        public static float MemStreamReadFloat(this MemoryStream _stream)
        {
            byte[] _b = new byte[4];

            for (int _ind = 0; _ind < 4; _ind++)
            {
                _b[_ind] = Convert.ToByte(_stream.ReadByte());
            }

            // The bytes keep their stream order, so how they are read follows BitConverter's
            // platform byte order.
            return BitConverter.ToSingle(_b, 0);

        }

        public static UInt16 MemStreamReadUInt16(this MemoryStream _stream)
        {
            UInt16 _val = 0x0000;
            _val = Convert.ToByte(_stream.ReadByte());
            // The second byte is the high one: bytes 0x34 then 0x12 give 0x1234.
            _val += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 8);
            return _val;
        }

        public static UInt32 MemStreamReadUInt24(this MemoryStream _stream)
        {
            UInt32 _val = 0x00000000;
            // Three bytes fill the low 24 bits, and the top byte stays zero.
            _val = Convert.ToByte(_stream.ReadByte());
            _val += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 8);
            _val += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 16);
            return _val;
        }

        public static UInt32 MemStreamReadUInt32(this MemoryStream _stream)
        {
            UInt32 _val = 0x00000000;
            _val = Convert.ToByte(_stream.ReadByte());
            _val += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 8);
            _val += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 16);
            _val += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 24);
            return _val;
        }

        public static UInt64 MemStreamReadUInt64(this MemoryStream _stream)
        {
            UInt64 _val = 0x00000000;
            _val = Convert.ToByte(_stream.ReadByte());
            // Each byte is widened to UInt64 before shifting, because an int shift wraps its count
            // and would lose the byte at shifts of 32 or more.
            _val += (UInt64)Convert.ToByte(_stream.ReadByte()) << 8;
            _val += (UInt64)Convert.ToByte(_stream.ReadByte()) << 16;
            _val += (UInt64)Convert.ToByte(_stream.ReadByte()) << 24;
            _val += (UInt64)Convert.ToByte(_stream.ReadByte()) << 32;
            _val += (UInt64)Convert.ToByte(_stream.ReadByte()) << 40;
            _val += (UInt64)Convert.ToByte(_stream.ReadByte()) << 48;
            _val += (UInt64)Convert.ToByte(_stream.ReadByte()) << 56;
            return _val;
        }

        /// <summary>
        /// Takes any Stream, and a count of zero or less returns an empty array.
        /// </summary>
        public static byte[] MemStreamReadByteArr(this Stream _stream, int _count)
        {
            List<byte> _array = new List<byte>();
            int i = 0;
            while (i < _count)
            {
                _array.Add(Convert.ToByte(_stream.ReadByte()));
                i++;
            }

            return _array.ToArray();
        }

        /// <summary>
        /// Consumes two bytes per element.
        /// </summary>
        public static UInt16[] MemStreamReadUint16Arr(this MemoryStream _stream, int _count)
        {
            List<UInt16> _array = new List<UInt16>();
            int i = 0;
            while (i < _count)
            {
                _array.Add(MemStreamReadUInt16(_stream));
                i++;
            }

            return _array.ToArray();
        }
    }
}
