/*
 * Runs the GOOSE subscription handlers of the main window: one test fills the hand-made
 * subscription table from a CID file, the other builds subscriptions from an SCD through
 * SubscriptionControl. Both save and load their tables through files, then write them to a
 * DeviceStandIn over Ethernet, and the first reads them back. The window is opened through the
 * view manager, so the device's answers reach it, and Release takes it back out by reflection
 * after shutting the connection. ClickAndWait waits for the request manager's worker to be idle,
 * clicks a handler while a timer answers questions with Yes, and pumps messages until OnEndAction
 * fires and the worker is idle again.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using IEC61850App.UI;
using OpenSCLConfigurator;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>GOOSE subscriptions and control blocks from the main window's handlers.</summary>
    public class GooseJobsTests : IDisposable
    {
        /// <summary>
        /// Runs after each test, clearing the shared device tables and closed windows so the next
        /// test starts from empty.
        /// </summary>
        public void Dispose()
        {
            ClearDeviceTables();
            WindowCleanup.DetachClosedWindows();
        }

        // as CommandJobsTests: under Mono Close() does not reach FormClosed, so the window leaves the view manager by hand
        private static void Release(FormSCL form, RequestManager_t rm, DeviceStandIn.DeviceStandIn dev)
        {
            // The connection is shut first, so no device answer arrives while the window is being
            // removed; the sleep leaves 300 ms before the window is touched.
            rm.Deinit();
            Thread.Sleep(300);
            var vm = CommClassLib.ViewManager.ViewManager.Instance;
            // ApplicationForms is private, so it is read by reflection; the keys are copied with
            // ToList because removing entries while enumerating the dictionary would throw.
            var forms = (System.Collections.Generic.IDictionary<ViewManFormKeyInfo, Form>)typeof(CommClassLib.ViewManager.ViewManager)
                .GetField("ApplicationForms", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vm);
            foreach (ViewManFormKeyInfo key in forms.Keys.ToList())
                if (forms[key] == form) forms.Remove(key);
            // Clearing the delegate leaves the view manager nothing to call on this window once it
            // is disposed.
            vm.RefreshViewDelegate = null;
            form.Close();
            form.Dispose();
            dev.Stop();
            // 30 rounds of 10 ms let the messages queued for the closed window run out before the
            // next test.
            for (int i = 0; i < 30; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        // a handler starts a device action: pump the window until the action ends
        private static void ClickAndWait(FormSCL form, string handler)
        {
            // a request is refused while the worker of the last one still reports its end on the window's thread
            var worker = (System.ComponentModel.BackgroundWorker)typeof(RequestManager_t).GetField("Worker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RequestManager_t.Instance);
            // A 30 s limit on waiting for the previous request's worker.
            DateTime until = DateTime.Now.AddSeconds(30);
            while (worker.IsBusy && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(10); }
            bool done = false;
            // The handler only sets the flag; it is removed again after the wait, since the
            // request manager is a singleton shared by later tests.
            RequestManager_t.ReqManagerActionProcessEv end = (h, a) => done = true;
            RequestManager_t.Instance.OnEndAction += end;
            // Collects the titles of the boxes answered, for the failure message.
            string msgs = "";
            AsProgram(() =>
            {
                // the question before writing: answer Yes (Mono's message box buttons carry no DialogResult)
                using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    // Only a button reading Yes is clicked, at most one per tick, and the box's
                    // title is kept.
                    t.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms)
                            if (f.GetType().Name == "MessageBoxForm")
                                foreach (Control c in f.Controls)
                                    if (c is Button b && b.Text.Replace("&", "") == "Yes") { msgs += f.Text; b.PerformClick(); return; }
                    };
                    t.Start();
                    // The click happens inside the using, so the timer answers any box the handler
                    // opens; once Click returns the timer is disposed and later boxes stay
                    // unanswered.
                    Click(form, handler);
                }
                // A fresh 30 s for the action, shared by both waits below.
                until = DateTime.Now.AddSeconds(30);
                while (!done && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(10); }
                // After the end event the worker can still be busy reporting on this thread;
                // waiting for it leaves it idle for the next request or Release.
                while (worker.IsBusy && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(10); }
            });
            RequestManager_t.Instance.OnEndAction -= end;
            // done stays false if no end event came within the limit.
            Assert.True(done, handler + " " + msgs);
        }

        [Fact]
        public void SubscriptionsByHand_XmlPdfClear_WrittenToDevice()
        {
            // The sample CID is read from the data folder next to the test assembly.
            string cid = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.cid");
            string xml = TempFile(".xml"), pdf = TempFile(".pdf");
            int port = FreePort();
            var dev = new DeviceStandIn.DeviceStandIn();
            dev.Start(port);
            var rm = RequestManager_t.Instance;
            // as Program.Main opens it: through the view manager, which passes the device's answers to the window
            ClearDeviceTables();
            // Each test opens the window under its own key name, so the view manager's entries of
            // the two tests do not collide.
            using (FormSCL form = (FormSCL)CommClassLib.ViewManager.ViewManager.Instance.ShowForm(new ViewManFormKeyInfo { _des = t_view_man_form_designation.view_man_form_types_none, _name = "FormSCL_goose", _type = typeof(FormSCL) }, false))
            {
                try
                {
                    form.Show();
                    Application.DoEvents();
                    SubscriptionControlManual manual = Get<SubscriptionControlManual>(form, "subcontrol_manual");
                    // Loading the sample must show no message box; any text shown is the failure
                    // message.
                    using (DialogDriver d = new DialogDriver(cid)) { Click(form, "b_load_SCL_Click"); Assert.True(d.Messages.Count == 0, string.Join("; ", d.Messages)); }
                    Assert.NotEmpty(manual.DeviceSubs);
                    SubscriptionControlManual.GooseDeviceSub sub = manual.DeviceSubs[0];
                    Assert.True(sub.IsValid());
                    // The test expects 0 from UpdateDeviceNode; after the XML reload exactly one
                    // subscribed node is expected.
                    Assert.Equal(0, manual.UpdateDeviceNode(sub, 1, new byte[] { 0 }, SubscriptionControlManual.GooseDataType.type_val, 3));

                    // Save, clear and load use the same path, so the reloaded table must be the
                    // one just saved.
                    using (new DialogDriver(xml)) Click(form, "b_save2xml_Click");
                    Click(form, "b_clr_subsTable_Click");
                    Assert.Empty(manual.DeviceSubs);
                    using (new DialogDriver(xml)) Click(form, "b_loadfromxml_Click");
                    Assert.Equal(sub.GoCBRef, manual.DeviceSubs[0].GoCBRef);
                    Assert.Single(manual.SubscribedNodeList);

                    using (DialogDriver d = new DialogDriver(pdf)) { Click(form, "b_save2pdf_Click"); Assert.True(File.Exists(pdf), string.Join("; ", d.Messages)); }
                    // A PDF file starts with the "%PDF" header.
                    Assert.StartsWith("%PDF", File.ReadAllText(pdf));

                    // The connection is opened only now; the earlier steps need no device.
                    Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                    Device_t.Instance.CommonDevInfo.AppType = t_app_type.APP_TYPE_IEC61850_CONFIGURATOR;
                    ClickAndWait(form, "btn_ManualSubsWrite2Dev_Click");
                    Assert.NotEmpty(dev.Subscriptions);

                    // The device's subscription bytes are read as ASCII, and the reference string
                    // must appear in them as text.
                    Assert.Contains(sub.GoCBRef, System.Text.Encoding.ASCII.GetString(dev.Subscriptions));

                    // loaded back from the device: the texts come back as they were written
                    ClickAndWait(form, "b_loadFromDevice_Click");
                    Assert.Equal(sub.GoCBRef, manual.DeviceSubs[0].GoCBRef);
                    Assert.Equal(sub.GOID, manual.DeviceSubs[0].GOID);
                }
                finally { Release(form, rm, dev); }
            }
        }

        [Fact]
        public void SubscriptionsBuiltInSubscriptionControl_ExportedImportedAndWritten()
        {
            // The same sample CID is the base from which the SCD below is built.
            string cid = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.cid");
            string xml = TempFile(".xml"), scdFile = TempFile(".scd");
            int port = FreePort();
            var dev = new DeviceStandIn.DeviceStandIn();
            dev.Start(port);
            var rm = RequestManager_t.Instance;
            ClearDeviceTables();
            using (FormSCL form = (FormSCL)CommClassLib.ViewManager.ViewManager.Instance.ShowForm(new ViewManFormKeyInfo { _des = t_view_man_form_designation.view_man_form_types_none, _name = "FormSCL_goose2", _type = typeof(FormSCL) }, false))
            {
                try
                {
                    form.Show();
                    Application.DoEvents();
                    SubscriptionControl sc = Get<SubscriptionControl>(form, "sub_control");
                    // an SCD with two IEDs: the publisher PUBIED (its LDevice PUB) after IED1, each with a GOOSE block gcb01 of its own APPID
                    XNamespace ns = "http://www.iec.ch/61850/2003/SCL";
                    XDocument scd = XDocument.Load(cid);
                    // The XElement copy constructor makes a deep copy of the first IED; only its
                    // name and first LDevice's inst change.
                    XElement pub = new XElement(scd.Root.Element(ns + "IED"));
                    pub.SetAttributeValue("name", "PUBIED");
                    pub.Descendants(ns + "LDevice").First().SetAttributeValue("inst", "PUB");
                    // Inserted after the original, so IED1 stays first in the file.
                    scd.Root.Element(ns + "IED").AddAfterSelf(pub);
                    // A copy of the first ConnectedAP carries the publisher's GSE; First with a
                    // predicate throws if there is no APPID parameter.
                    XElement pubAP = new XElement(scd.Root.Descendants(ns + "ConnectedAP").First());
                    pubAP.SetAttributeValue("iedName", "PUBIED");
                    pubAP.Element(ns + "GSE").SetAttributeValue("ldInst", "PUB");
                    // "0002" is read back as APPID 2 in the checks below.
                    pubAP.Element(ns + "GSE").Descendants(ns + "P").First(p => (string)p.Attribute("type") == "APPID").Value = "0002";
                    scd.Root.Descendants(ns + "ConnectedAP").First().AddAfterSelf(pubAP);
                    scd.Save(scdFile);
                    // Adding the SCD must show no message box.
                    using (DialogDriver d = new DialogDriver(scdFile)) { Click(form, "AddSCLFileToSub"); Assert.Empty(d.Messages); }
                    // the user picks the publisher's logical device, the GOOSE block, the command and the signal, then adds
                    foreach (string cb in new[] { "cb_ldevice", "cb_gocbref", "cb_cmd", "cb_signal" })
                    {
                        ComboBox c = Get<ComboBox>(sc, cb);
                        Assert.True(c.Items.Count > 0, cb);
                        // The logical device is picked by name and the command by index 2; the
                        // block and signal take the first item, and Text is set only if it differs
                        // from what is already shown.
                        string pick = cb == "cb_ldevice" ? "PUB" : c.Items[cb == "cb_cmd" ? 2 : 0].ToString();
                        if (c.Text != pick) c.Text = pick;
                    }
                    Assert.NotNull(Get<Button>(sc, "b_add_sygn"));
                    // The handler is invoked by reflection under the name b_add_sign_Click, with
                    // the control itself as sender; the button checked above is named b_add_sygn.
                    typeof(SubscriptionControl).GetMethod("b_add_sign_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sc, new object[] { sc, EventArgs.Empty });
                    Assert.Single(sc.SubscriptionsList);
                    SubscriptionControl.SubscriptionInfo_t info = sc.SubscriptionsList[0];
                    // The expected reference is the IED name and LDevice inst joined, PUBIED plus
                    // PUB, followed by the path of block gcb01 in LLN0.
                    Assert.Equal("PUBIEDPUB/LLN0$GO$gcb01", info.GoCBRef);
                    Assert.Equal(2, info.APPID);
                    // Adding also puts an entry into the hand-made table with the same APPID;
                    // Single throws if there is none or more than one with this reference.
                    Assert.Equal(2, Get<SubscriptionControlManual>(form, "subcontrol_manual").DeviceSubs.Single(m => m.GoCBRef == info.GoCBRef).APPID);

                    // Export and import use the same file, with the list cleared between them, so
                    // the one entry can only come from the file.
                    using (new DialogDriver(xml)) Click(form, "SCLSubscriptionExport");
                    sc.SubscriptionsList.Clear();
                    using (new DialogDriver(xml)) Click(form, "SCLSubscritionImport");
                    Assert.Single(sc.SubscriptionsList);
                    Assert.Equal(info.GoCBRef, sc.SubscriptionsList[0].GoCBRef);

                    Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                    Device_t.Instance.CommonDevInfo.AppType = t_app_type.APP_TYPE_IEC61850_CONFIGURATOR;
                    ClickAndWait(form, "btn_SCLSubsWrite2Dev_Click");
                    // As in the first test, the reference must appear as ASCII text in what the
                    // device received.
                    Assert.Contains(info.GoCBRef, System.Text.Encoding.ASCII.GetString(dev.Subscriptions));
                }
                finally { Release(form, rm, dev); }
            }
        }
    }
}
