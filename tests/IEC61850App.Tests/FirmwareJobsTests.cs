/*
 * Drives the main window's firmware handlers against a DeviceStandIn listening on a free local
 * port, with the RequestManager_t singleton connected to it over Ethernet. The test writes a
 * two-record firmware file, loads it through a file dialog driver, then reads the header, updates,
 * verifies, verifies by string, erases and starts the bootloader. Between steps Pump keeps the
 * window's message loop running until the request manager is ready again, and each step is judged
 * by the device's flash, its settings or the texts of the message boxes shown. YesDriver answers
 * those boxes and keeps their texts, and they are added to failure messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommClassLib.Bootload;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using OpenSCLConfigurator;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>The firmware tab of the main window, through its handlers, against the stand-in started in-process.</summary>
    public class FirmwareJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so this runs after each test and clears the shared
        /// device tables and the closed windows before the next one.
        /// </summary>
        public void Dispose()
        {
            ClearDeviceTables();
            WindowCleanup.DetachClosedWindows();
        }

        // answers the handlers' yes/no questions with "Yes" and notes every message box
        sealed class YesDriver : IDisposable
        {
            /// <summary>
            /// A WinForms timer ticks on the UI thread, and only while messages are pumped: during
            /// Pump or DoEvents and inside the modal loop of an open message box.
            /// </summary>
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            /// <summary>
            /// A clicked box can still be in Application.OpenForms on the next tick; this list
            /// keeps it from being counted or clicked twice.
            /// </summary>
            readonly List<Form> seen = new List<Form>();
            public readonly List<string> Messages = new List<string>();
            public YesDriver()
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a copy first, because clicking a button closes the form and
                    // changes OpenForms while it is being walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f) && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        seen.Add(f);
                        // The text is read by reflection from the private field msgbox_text; if
                        // that field is absent, GetField gives null and the tick throws.
                        Messages.Add(string.Join(" ", f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)));
                        // The "&" of a mnemonic is stripped before comparing, and Yes or OK
                        // results also count, so a box with a single OK button is closed too; a
                        // box with none of these is closed directly.
                        Button b = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == "Yes" || x.DialogResult == DialogResult.Yes || x.DialogResult == DialogResult.OK);
                        if (b != null) b.PerformClick(); else f.Close();
                    }
                };
                timer.Start();
            }
            /// <summary>
            /// The timer is stopped before it is disposed, so no tick runs after the driver is
            /// gone.
            /// </summary>
            public void Dispose() { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>
        /// Polls every 20 ms for at most ms (20 s by default), calling DoEvents before each check
        /// so handlers, timers and worker completions on this thread can run; it returns false on
        /// timeout, which the caller's Assert reports.
        /// </summary>
        static bool Pump(Func<bool> done, int ms = 20000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20))
            {
                Application.DoEvents();
                if (done()) return true;
            }
            return false;
        }

        // a firmware file of two records (areas 1 and 2), written by the project's FirmwareContainer
        static string MakeFirmwareFile()
        {
            var fw = new FirmwareContainer();
            for (byte area = 1; area <= 2; area++)
            {
                var header = new t_header_struct
                {
                    AppType = 2, DevType = 5, DevSubType = 13, Version = 0x0105, Date = CommonUtils.GetCP56FromDateTime(new DateTime(2024, 5, 17, 10, 30, 15)),
                    SectorCount = 1, SectorOffSet = new uint[16], SectorSize = new uint[16], SectorCRC = new uint[16]
                };
                // Area 1 gives 0x1000 and area 2 gives 0x40000 + 0x1000 = 0x41000; the test uses
                // the same formula to find the written application in the device's flash.
                header.SectorOffSet[0] = (uint)(area - 1) * 0x40000 + 0x1000;
                header.SectorSize[0] = 16;
                fw.Records.Add(new FWRecord
                {
                    Header = header, AppArea = area, Key = new uint[] { 1, 2, 3, 4 },
                    Firmware = new List<FirmwareBlock> { new FirmwareBlock { StartAddr = header.SectorOffSet[0], FW_StringList = new List<FirmwareStr> {
                        new FirmwareStr { FW_StringOffSet = 0, FWString = new uint[] { 0xC0DE0001, 0xC0DE0002, 0xC0DE0003, 0xC0DE0004 } } } } }
                });
            }
            // The file is deleted in the test's finally block.
            string path = TempFile(".ues");
            fw.SaveToFile(path);
            return path;
        }

        [Fact]
        public void FirmwareLoadedHeaderReadUpdatedErasedVerified()
        {
            string path = MakeFirmwareFile();
            int port = FreePort();
            var dev = new DeviceStandIn.DeviceStandIn();
            dev.Start(port);
            var rm = RequestManager_t.Instance;
            // Cleared before the window is built, so no device state from an earlier test reaches
            // it.
            ClearDeviceTables();
            try
            {
                // the requests start from the window as the program starts them
                AsProgram(() =>
                {
                    using (FormSCL form = new FormSCL())
                    using (YesDriver d = new YesDriver())
                    {
                        form.Show();
                        Application.DoEvents();
                        // The connection has to exist before any handler is clicked, because every
                        // later step sends requests through rm.
                        Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                        Device_t.Instance.CommonDevInfo.AppType = t_app_type.e_app_all_sections;

                        // DialogDriver answers the open-file dialog with the file just written.
                        using (new DialogDriver(path)) Click(form, "btn_load_firmware_Click");
                        // One tab is expected per firmware record: two.
                        Assert.Equal(2, Get<TabControl>(form, "tc_hex_files").TabPages.Count);
                        // The expected text joins the DateTime with the current culture's
                        // formatting, as the record's date is written on the tab.
                        Assert.Contains("Время: " + new DateTime(2024, 5, 17, 10, 30, 15), Get<TabControl>(form, "tc_hex_files").TabPages[0].Controls.OfType<ListBox>().Single().Items.Cast<string>());

                        // the header read from the device is shown
                        Click(form, "btn_fw_header_read_Click");
                        // Both the read flag and a filled header list are required, so the check
                        // waits until the answer is both parsed and shown.
                        Assert.True(Pump(() => Device_t.Instance.FirmwareInProcess.FWInfoReaded && Get<ListView>(form, "lv_fw_header_1").Items.Count > 0), "header shown");

                        // update: the application of the record for the free area lands in the device's flash
                        Assert.True(Pump(() => rm.isReady()));
                        // GetAreaToWrite gives the area the update will write; for area 2 the
                        // address is (2 - 1) * 0x40000 + 0x1000 = 0x41000.
                        int app = (Device_t.Instance.FirmwareInProcess.GetAreaToWrite() - 1) * 0x40000 + 0x1000;
                        Click(form, "dbg_one_button_fw_Click");
                        // Only the first word is compared, as bytes in the host's byte order; the
                        // update gets 30 s.
                        Assert.True(Pump(() => dev.Flash.Skip(app).Take(4).SequenceEqual(BitConverter.GetBytes(0xC0DE0001u)), 30000), "firmware written: " + string.Join("; ", d.Messages));

                        // verify: the device's answer shows in a message
                        Assert.True(Pump(() => rm.isReady()));
                        Click(form, "btn_fw_app_verify_Click");
                        Assert.True(Pump(() => d.Messages.Any(m => m.Contains("Верификация ВПО успешна"))), string.Join("; ", d.Messages));

                        // verify by string: the device compares the record's strings with its flash, after the update they match
                        Func<string, bool> verifyByString = text =>
                        {
                            // The update starts a verification of its own; waiting until the
                            // launcher is off keeps its message from counting as this click's
                            // answer.
                            Assert.True(Pump(() => rm.isReady() && !rm.Launcher.isEnabled));     // the update's own verify has ended
                            // Messages already seen are skipped, so only an answer to this click
                            // can make the check true.
                            int seen = d.Messages.Count;
                            Click(form, "btn_fw_app_verify_by_string_Click");
                            return Pump(() => d.Messages.Skip(seen).Any(m => m.Contains(text)));
                        };
                        Assert.True(verifyByString("Верификация ВПО успешна"), string.Join("; ", d.Messages));

                        // erase the application area after the header has been read
                        Assert.True(Pump(() => rm.isReady()));
                        Click(form, "btn_fw_header_read_Click");
                        Assert.True(Pump(() => Device_t.Instance.FirmwareInProcess.FWInfoReaded && rm.isReady()));
                        Click(form, "btn_fw_header_erase_Click");
                        // Erased flash reads 0xFF; the first four bytes at the application address
                        // must all be erased.
                        Assert.True(Pump(() => dev.Flash.Skip(app).Take(4).All(b => b == 0xFF)), "erased");
                        // With the area erased, verifying by string must now end in the error
                        // text.
                        Assert.True(verifyByString("Ошибка верификации ВПО"), string.Join("; ", d.Messages));

                        // start the bootloader: the board config (shown as after a settings read) is written to the device
                        Assert.True(Pump(() => rm.isReady()));
                        // Fills the board config on the window as a settings read would, so the
                        // bootloader start has a config to write.
                        form.UpdateSettings();
                        ushort cfg = (ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG;
                        // A copy of the config bytes before the click; the check passes once the
                        // device holds different bytes for that settings type.
                        byte[] before = dev.Settings[cfg];
                        Click(form, "btn_fw_app_startBootloader_Click");
                        Assert.True(Pump(() => !dev.Settings[cfg].SequenceEqual(before)), "config written");
                        form.Close();
                    }
                });
            }
            finally { rm.Deinit(); dev.Stop(); File.Delete(path); }
        }
    }
}
