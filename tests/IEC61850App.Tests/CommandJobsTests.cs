/*
 * Drives the main window against a DeviceStandIn device over TCP. CommandJobsWindow opens FormSCL
 * through the view manager, starts the device on a free port and connects. Every test of
 * CommandJobsTests then shares that one window and device through the class fixture, so state left
 * by one test is seen by the next. Tests call the form's handlers by name through
 * TestHelpers.Click and wait with WaitEnd, which counts the request manager's OnEndAction events;
 * results are read from the window's controls and the device's fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// The main window opened once, as Program.Main opens it (through the view manager, so that the answers refresh it),
    /// and connected to the stand-in.
    /// </summary>
    public sealed class CommandJobsWindow : IDisposable
    {
        /// <summary>
        /// Started in the constructor and stopped in Dispose; tests read its fields, such as the
        /// modes and stored commands, to check what the window sent.
        /// </summary>
        public readonly DeviceStandIn.DeviceStandIn dev = new DeviceStandIn.DeviceStandIn();
        public readonly FormSCL form;

        /// <summary>
        /// Without an argument the fixture connects to a device of type MAIN_61850_TYPE_3.
        /// </summary>
        public CommandJobsWindow() : this((byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3) { }

        // the stand-in as a block of the given type (3 - БИ2, 5 and 6 - ЦКК)
        internal CommandJobsWindow(byte _device_type)
        {
            // The type is set before Start, ahead of any request the window sends.
            dev.DeviceType = _device_type;
            int port = FreePort();
            dev.Start(port);
            // ClearDeviceTables runs here and again in Dispose, on both sides of the fixture's
            // lifetime.
            ClearDeviceTables();
            CommClassLib.ViewManager.ViewManager.Instance.RefreshViewDelegate = null;   // windows of earlier tests are gone
            form = (FormSCL)CommClassLib.ViewManager.ViewManager.Instance.ShowForm(new ViewManFormKeyInfo
            { _des = t_view_man_form_designation.view_man_form_types_main, _name = "FormSCL", _type = typeof(FormSCL) }, true);
            // Lets the new window finish loading before its tool strip boxes are filled.
            CommandJobsTests.Pump(500);
            TestHelpers.Get<ToolStripTextBox>(form, "ts_ip_addr").Text = "127.0.0.1";
            // The port box gets the port the device listens on, so the connect click that follows
            // reaches it.
            TestHelpers.Get<ToolStripTextBox>(form, "ts_port_num").Text = port.ToString();
            // версия ВПО и контекст сервера; смена типа блока проверяет настройки отчетов, оставленные прежними тестами, и может показать сообщение
            using (new DialogDriver())
                Assert.True(CommandJobsTests.WaitEnd(() => TestHelpers.Click(form, "ts_connect_Click"), 2));
        }

        public void Dispose()
        {
            // The request manager is shut down before the window is taken apart, and the pump lets
            // queued window messages run out.
            RequestManager_t.Instance.Deinit();
            CommandJobsTests.Pump(500);
            // под Mono Close() не доходит до FormClosed: окно снимается с учёта в менеджере окон вручную
            var vm = CommClassLib.ViewManager.ViewManager.Instance;
            // ApplicationForms is private, so it is read by reflection. Its keys are copied to a
            // list before removal, because removing from a dictionary while enumerating it throws.
            var forms = (IDictionary<ViewManFormKeyInfo, Form>)typeof(CommClassLib.ViewManager.ViewManager)
                .GetField("ApplicationForms", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vm);
            foreach (ViewManFormKeyInfo key in new List<ViewManFormKeyInfo>(forms.Keys))
                if (forms[key] == form) forms.Remove(key);
            // The refresh delegate is cleared here as in the constructor, so no later fixture
            // starts with it set.
            vm.RefreshViewDelegate = null;
            form.Close();
            form.Dispose();
            // The device stops only after the window is gone; tables and closed windows are then
            // cleared for the next fixture.
            dev.Stop();
            ClearDeviceTables();
            WindowCleanup.DetachClosedWindows();
        }
    }

    /// <summary>
    /// Modes and commands, events, device files and logs: the main window's handlers clicked against the stand-in, the answers read from its controls.
    /// </summary>
    public class CommandJobsTests : IClassFixture<CommandJobsWindow>
    {
        readonly DeviceStandIn.DeviceStandIn dev;
        readonly FormSCL form;

        public CommandJobsTests(CommandJobsWindow w)
        {
            dev = w.dev;
            form = w.form;
        }

        void Click(string handler) { TestHelpers.Click(form, handler); }

        T Get<T>(string field) { return TestHelpers.Get<T>(form, field); }

        /// <summary>
        /// Keeps the test thread serving window messages for the given time: DoEvents every 10 ms
        /// lets timers and queued handlers run.
        /// </summary>
        internal static void Pump(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>
        /// Counts every OnEndAction raised while start runs inside AsProgram, whichever action it
        /// belongs to, and waits up to 20 s for the requested count, e.g. 2 for the connect. The
        /// handler is then removed, and 300 ms of pumping lets the answers reach the controls
        /// before they are read.
        /// </summary>
        internal static bool WaitEnd(Action start, int actions = 1)
        {
            int ended = 0;
            RequestManager_t.ReqManagerActionProcessEv end = (h, a) => ended++;
            RequestManager_t.Instance.OnEndAction += end;
            AsProgram(() =>
            {
                start();
                var until = DateTime.Now.AddMilliseconds(20000);
                while (ended < actions && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(10); }
            });
            // True only if enough actions ended before the 20-second limit; a click that starts
            // nothing returns false after the full wait.
            bool done = ended >= actions;
            RequestManager_t.Instance.OnEndAction -= end;
            Pump(300);
            return done;
        }

        /// <summary>
        /// Walks from the control up to the form and selects every tab page on the way, so a
        /// control on nested tabs becomes visible.
        /// </summary>
        static void ShowTab(Control c)
        {
            for (Control p = c; p != null; p = p.Parent)
                if (p is TabPage tp && tp.Parent is TabControl tc) tc.SelectedTab = tp;
            Pump(300);
        }

        /// <summary>
        /// The lamp control's type is not referenced here, so its Color property is read by
        /// reflection; Name gives texts such as Green or Red.
        /// </summary>
        string Led(string name)
        {
            return ((System.Drawing.Color)Get<object>(name).GetType().GetProperty("Color").GetValue(Get<object>(name))).Name;
        }

        [Fact]
        public void ConnectShowsDeviceTypeAndFirmwareVersion()
        {
            string bi2;
            // The expected text comes from Dictionary61850_DeviceNames for BI2, the fixture's
            // default device type.
            Assert.True(Device_t.Instance.Dictionary61850_DeviceNames.TryGetValue(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2, out bi2));
            Assert.Equal(bi2, Get<ToolStripComboBox>("cb_app_type").Text);                  // тип блока из журнала состава устройства
            Assert.Equal("Версия ПО: " + dev.FirmwareVersion, Get<Label>("label_master_fw").Text);
        }

        [Fact]
        public void ModesCommandsAndMonitoring()
        {
            Assert.True(WaitEnd(() => Click("btn_61850_testmode_on_Click")));
            Assert.True(WaitEnd(() => Click("btn_61850_sim_rcv_on_Click")));
            Assert.True(WaitEnd(() => Click("btn_61850_sim_pub_on_Click")));
            // After the three on commands, the device itself must hold all three modes as 1, not
            // only the lamps.
            Assert.Equal(new byte[] { 1, 1, 1 }, new[] { dev.TestMode, dev.SimRcv, dev.SimPub });
            Assert.Equal(new[] { "Green", "Green", "Green" }, new[] { Led("led_61850_test_mode"), Led("led_61850_sim_rcv"), Led("led_61850_sim_pub") });
            Assert.True(WaitEnd(() => Click("btn_61850_testmode_off_Click")));
            Assert.True(WaitEnd(() => Click("btn_61850_sim_pub_off_Click")));
            // Only test mode and publication simulation are switched off, so reception simulation
            // stays on: Red, Green, Red.
            Assert.Equal(new[] { "Red", "Green", "Red" }, new[] { Led("led_61850_test_mode"), Led("led_61850_sim_rcv"), Led("led_61850_sim_pub") });

            using (var yes = new System.Windows.Forms.Timer { Interval = 100 })           // «Да» в вопросе о перезапуске
            {
                // Every 100 ms the timer looks for an open message box and clicks its Yes button;
                // the mnemonic ampersand is removed before the text is compared.
                yes.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                        if (f.GetType().Name == "MessageBoxForm")
                            foreach (Control c in f.Controls)
                                if (c is Button b && b.Text.Replace("&", "") == "Yes") { b.PerformClick(); return; }
                };
                // Started before the reset click, so it is already ticking while WaitEnd pumps
                // messages and the question is shown.
                yes.Start();
                Assert.True(WaitEnd(() => Click("b_soft_reset_Click")));
            }
            // The one-key command is chosen by its displayed text before set and reset are sent.
            Get<ComboBox>("cb_one_key_cmd").Text = "ПРД (TSAC)";
            Assert.True(WaitEnd(() => Click("b_set_one_key_Click")));
            Assert.True(WaitEnd(() => Click("b_reset_one_key_Click")));
            // Each command must have reached the device: Stored is keyed by "140/" followed by the
            // command number.
            foreach (var cmd in new[] { Device_t.CommandNum.SOFTWARE_RESET, Device_t.CommandNum.ONE_KEY_SET, Device_t.CommandNum.ONE_KEY_RESET })
                Assert.True(dev.Stored.ContainsKey("140/" + (ushort)cmd), cmd.ToString());

            // Monitoring is given a fixed 1.5 s of pumping instead of WaitEnd; the parameter list
            // must then hold items.
            AsProgram(() => { Click("btn_read_sub_monitor_Click"); Pump(1500); });
            Assert.NotEmpty(Get<ListView>("lv_Params").Items);

            // The link test keeps running: its status text is checked while it runs, and
            // CancelAction must end it as one finished action.
            AsProgram(() => { Click("b_runLinkTest_Click"); Pump(1000); });
            Assert.Equal("Тест связи", Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
            Assert.True(WaitEnd(() => RequestManager_t.Instance.CancelAction()));
        }

        [Fact]
        public void EventsReadFilterSortSaveClearLoad()
        {
            // The dialog driver answers with the zip path first, the pdf path second and the zip
            // path again, matching the order of the two save clicks and the load click.
            string zip = TempFile(".zip");
            string pdf = Path.ChangeExtension(zip, ".pdf");
            ListView lv = Get<ListView>("lv_events");
            // The list is emptied first, since the shared window may still hold events from
            // earlier tests.
            Click("b_clear_events_list_Click");
            using (var dd = new DialogDriver(zip, pdf, zip))
            {
                Assert.True(WaitEnd(() => Click("btn_get_events_from_dev_Click_1")));
                Assert.Equal(dev.Events.Count, lv.Items.Count);

                // Applying the filters must keep every event that was read.
                Click("btn_ev_filters_apply_Click");
                Assert.Equal(dev.Events.Count, lv.Items.Count);
                // The column click handler is private, so it is invoked by reflection; sorting
                // marks column 0 with a leading "> " and sets an IComparer sorter.
                typeof(FormSCL).GetMethod("lv_events_ColumnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { lv, new ColumnClickEventArgs(0) });
                Assert.StartsWith("> ", lv.Columns[0].Text);
                Assert.IsAssignableFrom<IComparer>(lv.ListViewItemSorter);

                // Clicked twice: the first save takes the zip path, the second the pdf path.
                Click("b_save_events_xml_Click");
                Click("b_save_events_xml_Click");
                Assert.True(File.Exists(zip));
                Assert.True(new FileInfo(pdf).Length > 0);

                // Clearing the list and loading the zip back must restore as many events as the
                // device holds.
                Click("b_clear_events_list_Click");
                Assert.Empty(lv.Items);
                Click("btn_load_events_Click");
                Assert.Equal(dev.Events.Count, lv.Items.Count);
            }
            File.Delete(zip);
            File.Delete(pdf);
        }

        [Fact]
        public void DeviceFilesListAndDownload()
        {
            string dir = Directory.CreateDirectory(TempFile("")).FullName;           // папка с двумя файлами устройства
            File.WriteAllText(Path.Combine(dir, "a.log"), "first file\r\n");
            // 600 bytes numbered by index, the byte cast wrapping 256 to 0, so the download spans
            // more than one 256-byte run of values.
            File.WriteAllBytes(Path.Combine(dir, "b.bin"), new byte[600].Select((b, i) => (byte)i).ToArray());
            dev.LoadFiles(dir);
            ListView lv = Get<ListView>("lv_fileInfo");
            Assert.True(WaitEnd(() => Click("button_getFileList_Click")));
            // Column 1 holds the file names, in the order a.log then b.bin.
            Assert.Equal(new[] { "a.log", "b.bin" }, lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

            string path = TempFile(".bin");
            // The download acts on the second row, b.bin, selected after its tab is shown.
            ShowTab(lv);
            lv.Items[1].Selected = true;
            using (var dd = new DialogDriver(path))
                Assert.True(WaitEnd(() => Click("fileServiceStripMenuItem_load_Click")));
            // The saved copy must match the device file byte for byte, and column 3 of its row
            // then reads Загружено.
            Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "b.bin")), File.ReadAllBytes(path));
            Assert.Equal("Загружено", lv.Items[1].SubItems[3].Text);
            File.Delete(path);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ClientAndTransportLogsShown()
        {
            // One completed command must leave lines in both the client log and the transport log.
            Assert.True(WaitEnd(() => Click("btn_61850_testmode_on_Click")));
            Assert.NotEmpty(Get<ListBox>("lb_debug_log").Items);
            Assert.NotEmpty(Get<ListBox>("lb_debug_logTransport").Items);

            // тест времени (его вкладка в этом типе программы снята): один запрос часов моста - одна строка
            Click("b_timeTest_startSpying_Click");
            // The timer handler is called directly instead of waiting for the timer, and exactly
            // one request must end.
            Assert.True(WaitEnd(() => Click("timer_testTicks_Tick")));
            Click("b_timeTest_stopSpying_Click");
            Click("timer_testTicks_Tick");                                            // тест окончен, таймер остановлен
            // One tick while spying gives one row and one answer counted in the label.
            Assert.Single(Get<ListView>("lv_timeTest").Items);
            Assert.Equal("Ответов: 1", Get<Label>("label_timeTest_br_1").Text);
        }
    }
}
