/*
 * Checks that report and GOOSE control block fields edited on the main window's tabs reach the
 * settings model. They must also survive a write to and read from a DeviceStandIn device and
 * appear in an exported CID file. The Device_t singleton is filled by hand before the window shows
 * it, and FillAllSettings copies the edited controls back into it. The request manager writes and
 * reads those settings, and the same singleton then feeds CID_Exporter. Dispose clears the device
 * tables and detaches closed windows for the tests that follow.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using OpenSCLConfigurator;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>Report and GOOSE control blocks edited on the main window's tabs, kept in the settings written and exported.</summary>
    public class ControlBlockJobsTests : IDisposable
    {
        public void Dispose()
        {
            // xUnit calls Dispose after each test, passed or failed, so the shared tables and
            // windows are reset either way.
            ClearDeviceTables();
            WindowCleanup.DetachClosedWindows();
        }

        // the user opens the tab that holds the control
        private static void ShowTabOf(Control c)
        {
            // The loop stops below the top control, so the form itself is not visited; each
            // enclosing tab page is selected in its own tab control.
            for (Control p = c; p.Parent != null; p = p.Parent)
                if (p is TabPage page) ((TabControl)page.Parent).SelectedTab = page;
            Application.DoEvents();
        }

        [Fact]
        public void ControlBlocksEditedOnFormKeptForWriteAndExport()
        {
            string cid = TempFile(".cid");
            Device_t device = Device_t.Instance;
            // the window first: when the block type left by earlier tests changes, its constructor takes the settings from its empty tabs
            FormSCL form = NewForm();
            // settings as read from the stand-in (firmware 1.3.0)
            device.mainInfo61850.fw_version = "1.3.0";
            // The model is replaced as a whole: a new Settings_61850_t, with each part built from
            // raw structs, a six-byte zero MAC and addresses in the 10.1.2.x network.
            device.block_slave.info_has_gotten = false;
            device.Settings_61850 = new Device_t.Settings_61850_t();
            device.Settings_61850.network = new Controller_61850_Network_Settings(new Device_t.t_board_networkSettings
            {
                self_mac_addr = new byte[6], self_ip_addr = new byte[] { 10, 1, 2, 3 }, self_gw_addr = new byte[] { 10, 1, 2, 254 }, self_mask_addr = new byte[] { 255, 255, 255, 0 }
            });
            device.Settings_61850.server61850_ds = new Controller_61850_DataSets_Settings(Device_t.CreateDefDataSets());
            device.Settings_61850.config = new Controller_61850_Config_Settings(new Device_t.t_server61850_config_v1 { inputs_count = 32, outputs_count = 32, functions_config = 0x020F });
            device.Settings_61850.reports = new Controller_61850_RCB_Settings(new Device_t.t_server61850_rcb_settings_64cmd());
            // Every report slot gets a NUL-terminated name rcb0, rcb1 and so on, rptID ID,
            // integrity period 1000 and start condition bit 3.
            for (int i = 0; i < device.Settings_61850.reports.settings_mas.Count; i++)
                device.Settings_61850.reports.SetValueByIndex(new Device_t.t_one_rcb_settings { rcbName = ("rcb" + i + "\0").ToCharArray(), rptID = "ID\0".ToCharArray(), intgPd = 1000, startConditions = 1 << 3 }, i);
            // The outputs report gets its own name, so it can be found in the list by the prefix
            // brcbOutputs01; its old values OLD_ID and 4000 differ from the edited ones.
            device.Settings_61850.reports.outputs_1_32 = new Device_t.t_one_rcb_settings { rcbName = "brcbOutputs01\0".ToCharArray(), rptID = "OLD_ID\0".ToCharArray(), intgPd = 4000, startConditions = 1 << 3 };
            Device_t.t_one_gcb_settings g1 = new Device_t.t_one_gcb_settings { dst_mac = new byte[] { 1, 0x0C, 0xCD, 1, 0, 5 }, goID = "OldGoose".ToCharArray(), appID = 0x15 };
            // The same g1 fills both publisher halves; only the first block, cmd_1_32, is edited
            // and checked.
            device.Settings_61850.publisher = new Controller61850_GCB_Settings(new Device_t.t_server61850_publisher_64cmd { cmd_1_32 = g1, cmd_33_64 = g1 });
            using (form)
            {
                form.Show();
                Application.DoEvents();
                form.UpdateSettings();   // the tabs filled as after reading the device

                // tab "Отчёты": the outputs' report chosen in the list, its rptID and intgPd changed, "Изменить параметры отчета"
                UserControl reports = Get<UserControl>(form, "settings_Reports1");
                ListView lv = Get<ListView>(reports, "listView_reports");
                ShowTabOf(lv);
                // The row is found by its column 1 text. Selection is cleared first so only this
                // row is selected, and DoEvents lets the selection fill the block's detail
                // control.
                ListViewItem item = lv.Items.Cast<ListViewItem>().First(it => it.SubItems[1].Text.StartsWith("brcbOutputs01"));
                lv.SelectedItems.Clear();
                item.Selected = true;
                Application.DoEvents();
                UserControl rcb = Get<UserControl>(reports, "rcb_selectedSettings_control");
                Get<TextBox>(rcb, "tb_rptID").Text = "MY_OUTPUTS";
                Get<TextBox>(rcb, "tb_IntgPd").Text = "7000";
                Get<TextBox>(rcb, "tb_bufTm").Text = "";   // a box left empty is taken as 0
                Get<Button>(reports, "button1").PerformClick();

                // tab "GOOSE-публикация": goID and appID of the first block
                UserControl gcb = Get<UserControl>(form, "gcb_settings_1");
                ShowTabOf(gcb);
                Get<TextBox>(gcb, "tb_GoID_publish").Text = "MyGoose";
                // 0x42 must come out as appID 0x42 in the model and as the text 0042 in the
                // exported GSE address.
                Get<NumericUpDown>(gcb, "nud_appid_publish").Value = 0x42;
                Get<TextBox>(gcb, "tb_convRev").Text = "";

                // FillAllSettings copies the tabs into Device_t.Instance and returns the settings
                // types to write; both the report and the publisher types must be among them.
                var toWrite = form.FillAllSettings();
                Assert.Contains(Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850, toWrite);
                Assert.Contains(Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850, toWrite);
                Assert.Equal("MY_OUTPUTS", new string(device.Settings_61850.reports.outputs_1_32.rptID).TrimEnd('\0'));
                Assert.Equal(7000u, device.Settings_61850.reports.outputs_1_32.intgPd);
                // The empty bufTm box must give 0.
                Assert.Equal(0u, device.Settings_61850.reports.outputs_1_32.bufTm);
                Assert.Equal("MyGoose", new string(device.Settings_61850.publisher.cmd_1_32.goID).TrimEnd('\0'));
                Assert.Equal(0x42, device.Settings_61850.publisher.cmd_1_32.appID);
                // The window is closed before the network part, which works on the model alone.
                form.Close();

                // written to the stand-in and read back: the texts come back as they were written
                int port = FreePort();
                var dev = new DeviceStandIn.DeviceStandIn();
                dev.Start(port);
                var rm = RequestManager_t.Instance;
                try
                {
                    Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                    device.CommonDevInfo.AppType = t_app_type.APP_TYPE_IEC61850_CONFIGURATOR;
                    RunAction(rm, () => rm.Write61850Settings(t_request_manager_req_holder_type.MAIN_FORM, toWrite, 0));
                    // The written structs are marshalled to bytes, then both parts are overwritten
                    // by parsing zero-filled arrays of the same length, so only the reads that
                    // follow can bring the texts back.
                    byte[] rcbs = CommonUtils.MarshallStructToArray(device.Settings_61850.reports.Get()), gcbs = CommonUtils.MarshallStructToArray(device.Settings_61850.publisher.Get());
                    device.Settings_61850.reports.TryParse(new byte[rcbs.Length]);
                    device.Settings_61850.publisher.TryParse(new byte[gcbs.Length]);
                    RunAction(rm, () => rm.Read61850Settings(t_request_manager_req_holder_type.MAIN_FORM, 0, (ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850));
                    RunAction(rm, () => rm.Read61850Settings(t_request_manager_req_holder_type.MAIN_FORM, 0, (ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850));
                    Assert.Equal("MY_OUTPUTS", new string(device.Settings_61850.reports.outputs_1_32.rptID).TrimEnd('\0'));
                    Assert.Equal("MyGoose", new string(device.Settings_61850.publisher.cmd_1_32.goID).TrimEnd('\0'));
                    // Beyond the two texts, every byte of both structs must equal what was
                    // written.
                    Assert.Equal(rcbs, CommonUtils.MarshallStructToArray(device.Settings_61850.reports.Get()));
                    Assert.Equal(gcbs, CommonUtils.MarshallStructToArray(device.Settings_61850.publisher.Get()));
                }
                finally { rm.Deinit(); dev.Stop(); }
            }

            // the same settings exported as a CID (as DataSetJobsTests does)
            device.CopyToDevBlock(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM);
            OpenSCL.Object model = new OpenSCL.Object();
            // The default ICD next to the test binaries is the template the settings are written
            // into.
            model.Deserialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default_with_cmt.icd"));
            new CID_Exporter().ExportWithoutSlave(device, model, cid, device.block_master.settings.server61850_common.GetIEDName(), false);
            OpenSCL.Object exported = new OpenSCL.Object();
            exported.Deserialize(cid);
            // The outputs report is looked up as brcbOutputs in LDevice RX01; its rptID and intgPd
            // must hold the edited values.
            IEC61850.SCL.tLDevice rx = exported.ConfiguredDevices[0].AccessPoint[0].Server.LDevice.First(ld => ld.inst == "RX01");
            IEC61850.SCL.tReportControl rc = rx.LN0.ReportControl.First(r => r.name == "brcbOutputs");
            Assert.Equal("MY_OUTPUTS", rc.rptID);
            Assert.Equal(7000u, rc.intgPd);
            // In SCL the GSEControl appID attribute holds the GOOSE ID text, so MyGoose is
            // expected there. The numeric APPID sits in the GSE address of the communication
            // section as four hex digits, so 0x42 gives 0042.
            Assert.Equal("MyGoose", rx.LN0.GSEControl.Single(g => g.name == "gcb1").appID);
            IEC61850.SCL.tGSE gse = exported.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE.Single(g => g.cbName == "gcb1");
            Assert.Equal("0042", gse.Address.First(p => p.type == IEC61850.SCL.tPTypeEnum.APPID).Value);
        }
    }
}
