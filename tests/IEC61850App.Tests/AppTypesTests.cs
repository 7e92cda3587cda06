/*
 * Checks application types through round trips: start-up settings written to an INI file and read
 * back, bit helpers on uint and byte values, and the GOOSE publication and subscription snapshot
 * checkers. The checkers compare snapshots that were exported to XML and parsed again. The
 * builders OnePub and OneSub differ only in the one argument passed, so any difference a checker
 * reports comes from that field. Temporary files are deleted in finally blocks, so they go even
 * when an assertion fails.
 */
using System;
using System.IO;
using CommClassLib.INI;
using Xunit;
using CommClassLib.Device;
using CommClassLib.IEC61850.DataTypes;
using IEC61850App.Utils;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>
    /// Types of 002 that existed nowhere: start-up settings, snapshot checkers, bit helpers.
    /// </summary>
    public class AppTypesTests
    {
        [Fact]
        public void StartupSettings_WrittenAndReadBack()
        {
            string path = TempFile(".ini");
            try
            {
                // Every field set here is compared after reading, so each must survive the text
                // form; blocked2save_settings is given as a hex literal and compared as the uint
                // 0x1005.
                var settings = new InitialSettings61850DevInfo { IPAddr = "127.0.0.1", Port = 7801, DeviceAddr = 209, blocked2save_settings = 0x1005 };
                settings.Write(path);
                // The file holds key=value lines, so the address must appear as a whole line of
                // its own.
                Assert.Contains("IPAddr=127.0.0.1", File.ReadAllLines(path));

                // Read is told which concrete type to build; the as-cast turns a wrong type into
                // null, which the next assertion catches.
                var read = InitialSettingsBase.Read(path, typeof(InitialSettings61850DevInfo)) as InitialSettings61850DevInfo;
                Assert.NotNull(read);
                Assert.Equal("127.0.0.1", read.IPAddr);
                Assert.Equal(7801, read.Port);
                Assert.Equal(209, read.DeviceAddr);
                Assert.Equal(0x1005u, read.blocked2save_settings);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BitsExtension_OnMasks()
        {
            // 0b1010 has bits 1 and 3 set and bits 0 and 2 clear; bit numbers count from the least
            // significant bit.
            uint value = 0b1010;
            Assert.True(value.CheckBitByNum(1));
            Assert.False(value.CheckBitByNum(0));
            // CheckBits is true only when every bit of the mask is set: 0b1000 and 0b1010 lie
            // inside the value, but 0b0110 also needs bit 2, which is clear, even though it shares
            // bit 1.
            Assert.True(BitsExtension.CheckBits(value, 0b1000u));
            Assert.True(BitsExtension.CheckBits(value, 0b1010u));
            Assert.False(BitsExtension.CheckBits(value, 0b0110u));
            // Both results start from 0b1010: setting bit 0 gives 0b1011. Clearing bit 3 gives
            // 0b0010, which also shows that the first call left value unchanged.
            Assert.Equal(0b1011u, BitsExtension.SetBitByNum(value, 0));
            Assert.Equal(0b0010u, BitsExtension.ClearBitByNum(value, 3));
            // Bit 31 is the top bit of a uint, so setting it on zero gives 0x80000000.
            Assert.Equal(0x80000000u, BitsExtension.SetBitByNum(0u, 31));
            // The helpers also take a byte: 0x81 has bits 7 and 0 set, and clearing bit 0 leaves
            // 0x80, cast back to byte for the comparison.
            byte dir_keys = 0x81;
            Assert.True(dir_keys.CheckBitByNum(7));
            Assert.Equal(0x80, (byte)BitsExtension.ClearBitByNum(dir_keys, 0));
        }

        /// <summary>
        /// Builds a publication snapshot with one GOOSE control block whose fields are fixed except
        /// appID; goID is padded with NUL characters to 129 characters.
        /// </summary>
        static PubsSnapshot.PubsSnapshot OnePub(ushort appID)
        {
            var shot = new PubsSnapshot.PubsSnapshot();
            var gcb = new PubsSnapshot.GCB_FullInfo { DatSet = "SYS/LLN0$DS1", GocbRef = "IEDSYS/LLN0$GO$gcb01" };
            gcb.Gcb_settings = new Device_t.t_one_gcb_settings
            {
                confRev = 1, startConditions = 0, tci = 0x8001, appID = appID,
                dst_mac = new byte[] { 0x01, 0x0C, 0xCD, 0x01, 0x00, 0x01 },
                goID = "gcb01".PadRight(129, '\0').ToCharArray()
            };
            // One dataset element is added, so the snapshot carries a non-empty element list
            // through the XML round trip.
            gcb.Elements.Add(new Device_t.t_DS_element_settings { elmt_group = 1, elmt_index = 2 });
            shot.GooseCBs.Add(gcb);
            return shot;
        }

        [Fact]
        public void PubsChecker_ReportsChangeBetweenSnapshotFiles()
        {
            string oldPath = TempFile(".xml"), newPath = TempFile(".xml");
            try
            {
                // Both snapshots go through XML export and import before CompareShots, so the
                // checker sees what the files hold, not the objects built in memory.
                new PubsSnapshot.XML_Exporter().Export(oldPath, OnePub(0x0101));
                new PubsSnapshot.XML_Exporter().Export(newPath, OnePub(0x0101));
                var same = PubsChecker.CompareShots(new PubsSnapshot.XML_Importer().Parse(oldPath), new PubsSnapshot.XML_Importer().Parse(newPath));
                Assert.Empty(same.Descriptions);

                // Only the new file is rewritten, with appID 0x0202, while the old one keeps
                // 0x0101, so exactly one description, mentioning APPID, is expected.
                new PubsSnapshot.XML_Exporter().Export(newPath, OnePub(0x0202));
                var changed = PubsChecker.CompareShots(new PubsSnapshot.XML_Importer().Parse(oldPath), new PubsSnapshot.XML_Importer().Parse(newPath));
                Assert.Single(changed.Descriptions);
                Assert.Contains("APPID", changed.Descriptions[0]);
            }
            finally
            {
                File.Delete(oldPath);
                File.Delete(newPath);
            }
        }

        /// <summary>
        /// Builds a subscription snapshot with one subscription and one command; only numTX depends
        /// on the argument. Here dst_mac has seven bytes and goCBref is padded to 256 characters.
        /// </summary>
        static SubsSnapshot.SubsSnapshot OneSub(byte numTX)
        {
            var shot = new SubsSnapshot.SubsSnapshot();
            shot.SubList.Add(new t_userSub
            {
                cnfgRev = 1, state = 1, appID = 0x0101,
                dst_mac = new byte[] { 0x01, 0x0C, 0xCD, 0x01, 0x00, 0x01, 0x00 },
                goCBref = "IEDSYS/LLN0$GO$gcb01".PadRight(256, '\0').ToCharArray(),
                goID = "gcb01".PadRight(129, '\0').ToCharArray()
            });
            var cmd = new t_subCommands { type = 0, slotNum = 0, numTX = numTX, value = 0, quality = 0 };
            // Each path gets a seven-byte levelNum array with activLvlCount 1; the value path
            // starts with 0, the quality path with 1.
            cmd.valuePath.levelNum = new byte[] { 0, 0, 0, 0, 0, 0, 0 };
            cmd.valuePath.activLvlCount = 1;
            cmd.qualityPath.levelNum = new byte[] { 1, 0, 0, 0, 0, 0, 0 };
            cmd.qualityPath.activLvlCount = 1;
            shot.CommandList.Add(cmd);
            return shot;
        }

        [Fact]
        public void SubsChecker_ReportsChangeBetweenSnapshotFiles()
        {
            string oldPath = TempFile(".xml"), newPath = TempFile(".xml");
            try
            {
                new SubsSnapshot.XML_Exporter().Export(oldPath, OneSub(5));
                new SubsSnapshot.XML_Exporter().Export(newPath, OneSub(5));
                var same = SubsChecker.CompareShots(new SubsSnapshot.XML_Importer().Parse(oldPath), new SubsSnapshot.XML_Importer().Parse(newPath));
                Assert.Empty(same.Descriptions);

                // numTX goes from 5 to 6 in the new file only, so a single description mentioning
                // NumTX is expected.
                new SubsSnapshot.XML_Exporter().Export(newPath, OneSub(6));
                var changed = SubsChecker.CompareShots(new SubsSnapshot.XML_Importer().Parse(oldPath), new SubsSnapshot.XML_Importer().Parse(newPath));
                Assert.Single(changed.Descriptions);
                Assert.Contains("NumTX", changed.Descriptions[0]);
            }
            finally
            {
                File.Delete(oldPath);
                File.Delete(newPath);
            }
        }
    }
}
