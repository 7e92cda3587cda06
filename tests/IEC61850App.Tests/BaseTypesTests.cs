/*
 * Checks low-level helpers on fixed inputs. It round-trips a 7-byte CP56 time through its packed
 * bytes and rejects an impossible date. It checks that a CRC16 over a block detects a one-bit
 * change, checks a CRC32 over one word, and reads a little-endian 64-bit value from a stream.
 */
using System;
using CommClassLib.Utils;
using Xunit;

namespace IEC61850App.Tests
{
    public class BaseTypesTests
    {
        [Fact]
        public void CP56TimeRoundTripThroughCommonUtils()
        {
            DateTime time = new DateTime(2026, 12, 10, 18, 45, 31, 250);

            sCP56 cp = CommonUtils.GetCP56FromDateTime(time);
            byte[] raw = CommonUtils.MarshallStructToArray(cp);

            Assert.Equal(7, raw.Length);
            // The first two bytes hold seconds and milliseconds as one little-endian count of
            // milliseconds: 31 s × 1000 + 250 ms = 31250.
            Assert.Equal(31250, BitConverter.ToUInt16(raw, 0));
            // The last byte holds the year within the century, so 2026 is stored as 26.
            Assert.Equal(26, raw[6]);
            Assert.Equal(time, CommonUtils.GetDateTimeFromCP56((sCP56)CommonUtils.MarshallArrayToStruct(raw, typeof(sCP56))));
        }

        [Fact]
        public void CP56TimeWithImpossibleDateIsRejected()
        {
            sCP56 cp = CommonUtils.GetCP56FromDateTime(new DateTime(2024, 2, 29));
            DateTime parsed = DateTime.MinValue;
            Assert.True(CommonUtils.TryParseTimeFromCP56(cp, ref parsed));

            // Changing only the year turns 29 February 2024 into 29 February 2025, a day that does
            // not exist, so the parse must fail rather than produce a date.
            cp.Year = 25;
            Assert.False(CommonUtils.TryParseTimeFromCP56(cp, ref parsed));
        }

        [Fact]
        public void CrcOfBlockFailsAfterOneByteChanges()
        {
            byte[] block = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x00, 0x00 };
            ushort crc = (ushort)CrcTool.CRC16ArrTable(block, block.Length - 2);
            Assert.Equal(0xBB2A, crc);
            Assert.True(CrcTool.CheckCRC(block, 0, block.Length - 2, crc));

            // Flipping a single bit of the third data byte is enough to change the CRC16, so the
            // check against the stored value fails.
            block[2] ^= 0x10;
            Assert.False(CrcTool.CheckCRC(block, 0, block.Length - 2, crc));
        }

        [Fact]
        public void Crc32OverWordsMatchesStm32Unit()
        {
            Assert.Equal(0xC704DD7Bu, CrcTool.CRC32ArrayCalc(0xFFFFFFFF, new uint[] { 0 }));
        }

        [Fact]
        public void EightByteCounterReadWhole()
        {
            // The bytes are read little-endian: byte 0 is the lowest and 0x88 the highest. Its set
            // top bit shows the whole unsigned 64-bit range comes back without sign loss.
            using (var stream = new System.IO.MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7, 0x88 }))
                Assert.Equal(0x8807060504030201UL, stream.MemStreamReadUInt64());
        }
    }
}
