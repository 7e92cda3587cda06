using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using OpenSCLConfigurator;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>
    /// Settings from the main window's handlers against the stand-in started in-process: read, change and write, read back; key states; writable groups kept in options_v2.ini.
    /// </summary>
    public class SettingsJobsTests : IDisposable
    {
        public void Dispose()
        {
            // Clears what this test's window left on the shared singletons, so the next test's
            // window starts from the same state.
            ClearDeviceTables();
            WindowCleanup.DetachClosedWindows();
        }

        // runs a handler and pumps the form's messages until the request manager ends its action
        static void ClickAndWait(FormSCL form, string handler)
        {
            var rm = RequestManager_t.Instance;
            bool done = false;
            RequestManager_t.ReqManagerActionProcessEv end = (h, a) => done = true;
            rm.OnEndAction += end;
            // Under the window's synchronization context the end is posted to the message loop, so
            // DoEvents must keep pumping for done to be set.
            AsProgram(() =>
            {
                Click(form, handler);
                DateTime until = DateTime.Now.AddSeconds(60);
                while (!done && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(20); }
            });
            // Taken off before the assertion, so a failing wait does not leave the handler
            // attached for later tests.
            rm.OnEndAction -= end;
            // Lets refreshes posted after the end reach the controls before the test reads them.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done, handler);
        }

        // ts_app_settings: the selector's answer leaves only the given groups checked
        static void ChooseWritableGroups(FormSCL form, params int[] keys)
        {
            // The selector is modal, so Click returns only after it closes; a forms timer ticks
            // inside the dialog's message loop and answers it.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is IEC61850App.UI.Form_dictionarySelector sel && sel.Visible)
                    {
                        // Stopped first so a second tick does not answer the dialog again.
                        timer.Stop();
                        CheckedListBox clb = Find<CheckedListBox>(sel);
                        for (int i = 0; i < clb.Items.Count; i++) clb.SetItemChecked(i, Array.IndexOf(keys, i) >= 0);
                        Find<Button>(sel, b => b.DialogResult == DialogResult.OK).PerformClick();
                        return;
                    }
            };
            timer.Start();
            Click(form, "ts_app_settings_Click");
            // Click has returned, so the dialog is already closed.
            timer.Dispose();
        }

        static T Find<T>(Control c, Func<T, bool> pred = null) where T : Control
        {
            // Depth-first; the first match in control order wins.
            foreach (Control child in c.Controls)
            {
                if (child is T t && (pred == null || pred(t))) return t;
                T g = Find(child, pred);
                if (g != null) return g;
            }
            return null;
        }

        [Fact]
        public void SettingsReadChangeWriteReadBack_WritableGroupsKept()
        {
            // as Program.Main opens it (the view manager passes the answers' refreshes to it), connected from the toolbar to a БИ2
            using (var w = new CommandJobsWindow())
            {
                DeviceStandIn.DeviceStandIn dev = w.dev;
                FormSCL form = w.form;
                // Stored before the read, so the NTP tab must show these values.
                dev.Settings[(ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_NTP] = CommonUtils.MarshallStructToArray(new Device_t.t_ntp_settings
                    { ntp_ip_addr = new byte[] { 10, 0, 0, 1 }, ntp_ip_addr_reserve = new byte[] { 10, 0, 0, 2 }, ntp_updtIntervalSec = 60, timezone = 3 });

                // read all settings: the NTP tab shows the device's values
                ClickAndWait(form, "b_settings_rd_Click");
                TextBox interval = Get<TextBox>(form, "tb_ntp_interval");
                Assert.Equal("60", interval.Text);

                // only the NTP group may be written; the choice is kept in options_v2.ini
                ChooseWritableGroups(form, 8);
                string ini = Path.Combine(Get<string>(form, "RegFormInitPath"), "options_v2.ini");
                // 0x1FFF has bits 0–12 set, one per group; clearing bit 8 gives 0x1EFF = 7935,
                // every group blocked but NTP.
                Assert.Contains("blocked2save_settings=" + (0x1FFF & ~(1 << 8)), File.ReadAllLines(ini));

                // change, write, read back
                interval.Text = "321";
                ClickAndWait(form, "b_settings_wr_Click");
                // Emptied, so only the read-back can bring the value back.
                interval.Text = "";
                ClickAndWait(form, "b_settings_rd_Click");
                Assert.Equal("321", interval.Text);

                // network: the device's address is shown; a changed IP, mask and gateway are written
                ChooseWritableGroups(form, 0);
                MaskedTextBox ip = Get<MaskedTextBox>(form, "mtb_ip"), mask = Get<MaskedTextBox>(form, "mtb_mask"), gw = Get<MaskedTextBox>(form, "mtb_gateway");
                Assert.Equal("192.168.0.10", ip.Text);
                // A copy of the device's network settings before the change, for comparison after
                // the XML is loaded.
                byte[] network = dev.Settings[(ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK].ToArray();
                string xml = TempFile(".xml");
                // The dialog driver answers the save dialog with the temporary path.
                using (new DialogDriver(xml)) Click(form, "b_settings_xml_save_Click");
                ip.Text = "10.1.2.3"; mask.Text = "255.255.0.0"; gw.Text = "10.1.0.1";
                ClickAndWait(form, "b_settings_wr_Click");
                // The first six bytes are left out; then come address, gateway and mask, in that
                // order.
                Assert.Equal(new byte[] { 10, 1, 2, 3, 10, 1, 0, 1, 255, 255, 0, 0 }, dev.Settings[(ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK].Skip(6).ToArray());
                // the settings saved before the change, loaded from XML and written: the saved address with the device's MAC
                using (new DialogDriver(xml)) Click(form, "b_settings_xml_load_Click");
                ClickAndWait(form, "b_settings_wr_Click");
                Assert.Equal(network, dev.Settings[(ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK]);
                ip.Text = "";
                // All thirteen groups writable again, which leaves the ini with nothing blocked.
                ChooseWritableGroups(form, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12);

                // key states: the ticked key is written and reads back ticked
                CheckedListBox keys = Get<CheckedListBox>(form, "clb_tx_keys");
                keys.SetItemChecked(2, true);
                ClickAndWait(form, "b_keys_wr_Click");
                // Unticked locally, so only the device's answer can tick it again.
                keys.SetItemChecked(2, false);
                ClickAndWait(form, "b_settings_rd_Click");
                Assert.True(keys.GetItemChecked(2));
                // The address written back from the XML is still on the device.
                Assert.Equal("192.168.0.10", ip.Text);
            }
        }
    }
}
