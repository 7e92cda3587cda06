/*
 * Drives the configurator form the way a user would. The data-set list is added to, edited, saved,
 * deleted from and loaded again through the form's menu handlers, and the DataSetMenu dialog is
 * answered by a timer. It then exports device settings to CID and ICD files from a template, reads
 * the CID back, imports it and exports again. All of this works on the single shared
 * Device_t.Instance, so each test sets the fields it relies on before acting.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommClassLib.Device;
using OpenSCLConfigurator;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>Data sets from the "Наборы данных" tab and the CID and ICD export, through the form's handlers.</summary>
    public class DataSetJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a class instance per test and disposes it afterwards, so this cleanup runs
        /// after every test in the class.
        /// </summary>
        public void Dispose()
        {
            ClearDeviceTables();
            WindowCleanup.DetachClosedWindows();
        }

        /// <summary>Answers the DataSetMenu dialog as a user: a name, a logical device, the first signal checked, "Применить".</summary>
        private static void AnswerDataSetMenu(string name, int ld_index, bool check_first)
        {
            // The answer is scheduled before the menu click, so it runs from the message loop
            // while the handler's dialog is open. A WinForms timer ticks on the UI thread, which
            // is the thread that may touch the dialog's controls.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Ticks before the dialog appears simply return, so the timer keeps polling every
                // 100 ms until a visible menu exists.
                IEC61850App.UI.DataSetMenu menu = Application.OpenForms.OfType<IEC61850App.UI.DataSetMenu>().FirstOrDefault(f => f.Visible);
                if (menu == null) return;
                // The timer is stopped before the answer is given, so a later tick cannot answer
                // the same or the next dialog a second time.
                timer.Stop();
                Get<TextBox>(menu, "tb_ds_name").Text = name;
                // The index is a position in the combo box. The tests show the stored ld_num is
                // one higher: index 1 gives ld_num 2 and index 2 gives 3.
                Get<ComboBox>(menu, "cb_ds_logicalDevice").SelectedIndex = ld_index;
                // Checks the first signal under the first group node. The added data set then has
                // a first element whose elmt_group is 1.
                if (check_first)
                    Get<TreeView>(menu, "tv_datasetElemnts").Nodes[0].Nodes[0].Checked = true;
                // Clicking OK closes the dialog and lets the form's handler continue with the
                // entered values.
                Get<Button>(menu, "b_ok").PerformClick();
                timer.Dispose();
            };
            timer.Start();
        }

        // the user opens the tab that holds the control
        private static void ShowTabOf(Control c)
        {
            // Walks from the control up to the top. Every TabPage on the way is selected in its
            // own TabControl, so nested tabs are all brought forward.
            for (Control p = c; p.Parent != null; p = p.Parent)
                if (p is TabPage page) ((TabControl)page.Parent).SelectedTab = page;
            // Lets the tab switches be processed before the test touches the list.
            Application.DoEvents();
        }

        private static void Select(ListView lv, string name)
        {
            // Every item is set, not just the match, so earlier selections are cleared and the
            // handler acts on one item only.
            foreach (ListViewItem item in lv.Items) item.Selected = item.Text == name;
        }

        [Fact]
        public void DataSetsAddedEditedDeletedSavedAndLoaded()
        {
            string xml = TempFile(".xml");
            Device_t device = Device_t.Instance;
            using (FormSCL form = NewForm())
            {
                form.Show();
                Application.DoEvents();
                // as after reading a device that knows data sets (the stand-in's firmware)
                device.mainInfo61850.fw_version = "1.3.0";
                // Parses an all-zero buffer of the 64-command report settings size, so the report
                // settings hold known zero values before the defaults are shown.
                device.Settings_61850.reports.TryParse(new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_server61850_rcb_settings_64cmd))]);
                form.DefaultDataSetsSettingsOnForm();
                ListView lv = Get<ListView>(form, "lv_dataset_list");
                ShowTabOf(lv);
                // The tab may already show default data sets, so later counts are compared with
                // this baseline rather than with fixed numbers.
                int count = lv.Items.Count;

                AnswerDataSetMenu("MyDS", 1, true);
                // The add handler opens the menu answered above and appends one item to the list
                // and to ds_list.
                Click(form, "toolStripMenuItem1_Click");
                Assert.Equal(count + 1, lv.Items.Count);
                Device_t.t_one_DS_settings added = device.Settings_61850.server61850_ds.ds_list.First(d => d.GetDataSetName() == "MyDS");
                Assert.Equal(2, added.ld_num);
                Assert.Equal(1, added.element_list[0].elmt_group);

                Select(lv, "MyDS");
                AnswerDataSetMenu("MyDS2", 2, false);
                // Editing the selected MyDS renames it to MyDS2 and moves it to combo index 2,
                // without checking any signal.
                Click(form, "toolStripMenuItem2_Click");
                Assert.Contains(lv.Items.Cast<ListViewItem>(), i => i.Text == "MyDS2");
                Assert.DoesNotContain(lv.Items.Cast<ListViewItem>(), i => i.Text == "MyDS");

                // The save handler writes the settings to the temporary XML file, which must then
                // contain the data-set settings element.
                using (new DialogDriver(xml)) Click(form, "toolStripMenuItem_save_Click");
                Assert.Contains("t_server61850_DS_settings", File.ReadAllText(xml));

                Select(lv, "MyDS2");
                // Deleting the renamed set restores the baseline count and removes it from
                // ds_list.
                Click(form, "toolStripMenuItem3_Click");
                Assert.Equal(count, lv.Items.Count);
                Assert.DoesNotContain(device.Settings_61850.server61850_ds.ds_list, d => d.GetDataSetName() == "MyDS2");

                // Loading the file written before the delete brings MyDS2 back, with the ld_num 3
                // it had when saved.
                using (new DialogDriver(xml)) Click(form, "toolStripMenuItem_load_Click");
                Assert.Contains(lv.Items.Cast<ListViewItem>(), i => i.Text == "MyDS2");
                Assert.Equal(3, device.Settings_61850.server61850_ds.ds_list.First(d => d.GetDataSetName() == "MyDS2").ld_num);

                // the last slot in use: the data set moved up from it by a delete keeps its signals
                Device_t.t_one_DS_settings[] list = device.Settings_61850.server61850_ds.ds_list;
                // Copying the first data set into the last slot puts that slot in use, which is
                // the case where a delete has to shift an entry that holds signals.
                list[list.Length - 1] = (Device_t.t_one_DS_settings)list[0].DeepCopy();
                // The group is read before the delete, because the delete moves the entries.
                byte group = list[0].element_list[0].elmt_group;
                // Rebuilds the list from ds_list so it shows the copied slot before item 0 is
                // selected.
                form.UpdateDataSetsSettingsOnForm();
                lv.Items[0].Selected = true;
                Click(form, "toolStripMenuItem3_Click");
                // A zero group would also match an emptied slot, so the check below only proves
                // something when the group is non-zero.
                Assert.NotEqual(0, group);
                // After deleting item 0, the copy moved up from the last slot to the one before it
                // and must still carry its first element's group.
                Assert.Equal(group, device.Settings_61850.server61850_ds.ds_list[list.Length - 2].element_list[0].elmt_group);
                form.Close();
            }
        }

        // b_scl_export_Click reads its model from Application.StartupPath, which under the test host is not the program's folder:
        // the same export from the template shipped beside the program (copied to the test output)
        private static void Export(string template, string path, string iedName, bool icd)
        {
            // Loads the template from the test output folder, then writes the CID or ICD to path
            // under the given IED name through the exporter's path that leaves the slave block
            // out.
            OpenSCL.Object model = new OpenSCL.Object();
            model.Deserialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, template));
            new CID_Exporter().ExportWithoutSlave(Device_t.Instance, model, path, iedName, icd);
        }

        [Fact]
        public void CidAndIcdExportedFromSettingsLoadAgain()
        {
            string cid = TempFile(".cid"), icd = TempFile(".icd");
            Device_t device = Device_t.Instance;
            // settings as read from the stand-in (firmware 1.3.0): address, data sets with one of the user's own
            device.mainInfo61850.fw_version = "1.3.0";
            device.block_slave.info_has_gotten = false;
            // Fresh settings objects replace whatever earlier tests left on the shared device.
            device.Settings_61850 = new Device_t.Settings_61850_t();
            device.Settings_61850.network = new Controller_61850_Network_Settings(new Device_t.t_board_networkSettings
            {
                self_mac_addr = new byte[6], self_ip_addr = new byte[] { 10, 1, 2, 3 }, self_gw_addr = new byte[] { 10, 1, 2, 254 }, self_mask_addr = new byte[] { 255, 255, 255, 0 }
            });
            Device_t.t_server61850_DS_settings ds_set = Device_t.CreateDefDataSets();
            // Slot 14 becomes a user data set named MyDS on ld_num 1, with one element of group 1,
            // index 16. After export it appears in the SYS logical device as a single FCDA with
            // doName DOpn.
            ds_set.ds_list[14].name = System.Text.Encoding.ASCII.GetBytes("MyDS");
            ds_set.ds_list[14].ld_num = 1;
            ds_set.ds_list[14].element_list[0] = new Device_t.t_DS_element_settings { elmt_group = 1, elmt_index = 16 };
            device.Settings_61850.server61850_ds = new Controller_61850_DataSets_Settings(ds_set);
            // With 32 outputs, the RX01 logical device is exported with 32 logical nodes.
            device.Settings_61850.config = new Controller_61850_Config_Settings(new Device_t.t_server61850_config_v1 { inputs_count = 32, outputs_count = 32 });
            device.Settings_61850.reports = new Controller_61850_RCB_Settings(new Device_t.t_server61850_rcb_settings_64cmd
            {
                outputs_1_32 = new Device_t.t_one_rcb_settings { rcbName = "brcbOutputs01\0".ToCharArray(), rptID = "MY_OUTPUTS\0".ToCharArray(), intgPd = 4000, startConditions = 1 << 3, optFlds = 0x80 }
            });
            // The GOOSE block is exported with goID MyGoose as its appID attribute and with appID
            // 0x15 written as the four hex digits 0015 in the GSE address.
            Device_t.t_one_gcb_settings g1 = new Device_t.t_one_gcb_settings { dst_mac = new byte[] { 1, 0x0C, 0xCD, 1, 0, 5 }, goID = "MyGoose".ToCharArray(), appID = 0x15 };
            device.Settings_61850.publisher = new Controller61850_GCB_Settings(new Device_t.t_server61850_publisher_64cmd { cmd_1_32 = g1, cmd_33_64 = g1 });
            // The settings must be copied into the master block, because the IED name and the
            // later import and re-export read block_master.settings.
            device.CopyToDevBlock(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM);
            // Firmware 1.3.0 has to report the model function as available, which the
            // default_with_cmt template needs.
            Assert.True(device.mainInfo61850.FuncIsAvailableInFW_cmtModel());

            Export("default_with_cmt.icd", cid, device.block_master.settings.server61850_common.GetIEDName(), false);
            // The ICD is written under the name TEMPLATE and, as checked below, without the user's
            // MyDS data set.
            Export("default_with_cmt.icd", icd, "TEMPLATE", true);

            OpenSCL.Object exported = new OpenSCL.Object();
            exported.Deserialize(cid);
            // The IP address in the CID comes from the network settings set above.
            Assert.Equal("10.1.2.3", exported.Configuration.Communication.SubNetwork[0].ConnectedAP[0].Address.First(p => p.type == IEC61850.SCL.tPTypeEnum.IP).Value);
            IEC61850.SCL.tLDevice sys = exported.ConfiguredDevices[0].AccessPoint[0].Server.LDevice.First(ld => ld.inst == "SYS");
            IEC61850.SCL.tDataSet my = sys.LN0.DataSet.First(ds => ds.name == "MyDS");
            Assert.Equal("DOpn", my.FCDA.Single().doName);
            IEC61850.SCL.tLDevice rx = exported.ConfiguredDevices[0].AccessPoint[0].Server.LDevice.First(ld => ld.inst == "RX01");
            Assert.Equal(32, rx.LN.Length);
            IEC61850.SCL.tReportControl rcb = rx.LN0.ReportControl.First(r => r.name == "brcbOutputs");
            Assert.Equal("MY_OUTPUTS", rcb.rptID);
            Assert.Equal(4000u, rcb.intgPd);
            Assert.Equal("DataSetOUTPUTS_1_32", rcb.datSet);
            Assert.True(rcb.OptFields.configRef);
            // imported again (less the blocks this test leaves unnamed): CONF_REV (0x80) as exported, BUFFER_OVERFLOW (0x20) not
            foreach (IEC61850.SCL.tLDevice ld in exported.ConfiguredDevices[0].AccessPoint[0].Server.LDevice)
                ld.LN0.ReportControl = ld.LN0.ReportControl?.Where(r => r.name != null).ToArray();
            // an access point without a gateway (optional in SCL) is imported with 0.0.0.0
            IEC61850.SCL.tConnectedAP ap = exported.Configuration.Communication.SubNetwork[0].ConnectedAP[0];
            ap.Address = ap.Address.Where(p => p.type != IEC61850.SCL.tPTypeEnum.IP_GATEWAY).ToArray();
            CID_Importer importer = new CID_Importer();
            importer.ImportFromSCL(device, exported);
            // The gateway address removed above is imported as four zero bytes.
            Assert.Equal(new byte[4], importer.ImportedSettings.OfType<Controller_61850_Network_Settings>().Single().Self_gw_addr);
            Device_t.t_one_rcb_settings imported = importer.ImportedSettings.OfType<Controller_61850_RCB_Settings>().Single().settings_mas
                .First(r => new string(r.rcbName) == "brcbOutputs\0");
            // Masking with 0xA0 checks two bits at once: 0x80 must be set and 0x20 must be clear,
            // giving 0x80.
            Assert.Equal(0x80, imported.optFlds & 0xA0);
            Assert.Equal("MyGoose", rx.LN0.GSEControl.Single(g => g.name == "gcb_1_32").appID);
            IEC61850.SCL.tGSE gse = exported.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE.Single(g => g.cbName == "gcb_1_32");
            Assert.Equal("0015", gse.Address.First(p => p.type == IEC61850.SCL.tPTypeEnum.APPID).Value);

            OpenSCL.Object template = new OpenSCL.Object();
            template.Deserialize(icd);
            Assert.Equal("TEMPLATE", template.ConfiguredDevices[0].name);
            Assert.DoesNotContain(template.ConfiguredDevices[0].AccessPoint[0].Server.LDevice.First(ld => ld.inst == "SYS").LN0.DataSet, ds => ds.name == "MyDS");

            // exported again at once, as "Экспорт CID" after the import: the report keeps its name, rptID, data set and options
            foreach (var imported_settings in importer.ImportedSettings.Where(i => device.block_master.settings.SettingsAsList.Exists(x => x.SettingsType == i.SettingsType)))
                device.block_master.settings.SetValueByType(imported_settings);
            Export("default_with_cmt.icd", cid, device.block_master.settings.server61850_common.GetIEDName(), false);
            // Reads the new CID into the same object, replacing what was loaded from the first
            // export.
            exported.Deserialize(cid);
            rcb = exported.ConfiguredDevices[0].AccessPoint[0].Server.LDevice.First(ld => ld.inst == "RX01").LN0.ReportControl.First(r => r.name == "brcbOutputs");
            // The three values are compared as one array, so a failure shows every value at once.
            Assert.Equal(new object[] { "MY_OUTPUTS", "DataSetOUTPUTS_1_32", true }, new object[] { rcb.rptID, rcb.datSet, rcb.OptFields.configRef });
        }
    }
}
