/*
 * Drives the main form's file jobs (snapshots, settings XML and PDF, SCL open and CID import)
 * through its handlers, answering their dialogs with DialogDriver. A DialogDriver polls the open
 * forms on a timer running on the UI thread, so it has to be created before the handler that opens
 * a modal dialog is clicked. File dialogs take paths from its queue in the order they appear,
 * message boxes are noted and confirmed, and the settings selector gets every item checked.
 * PdfText reads the exported PDF back into text so its content can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CommClassLib.Device;
using iTextSharp.text.pdf;
using OpenSCLConfigurator;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>Answers the dialogs a handler opens, as a user would: file dialogs get the next path,
    /// message boxes are noted and answered, the settings selector gets all its items checked.</summary>
    internal sealed class DialogDriver : IDisposable
    {
        /// <summary>
        /// Each file dialog takes the next path in order. A dialog that appears after the queue is
        /// empty makes Dequeue throw.
        /// </summary>
        private readonly Queue<string> paths = new Queue<string>();
        private readonly Timer timer = new Timer { Interval = 100 };
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// A form stays open for some time after it is answered. Without this list, a later tick
        /// would answer it again.
        /// </summary>
        public readonly List<Form> Seen = new List<Form>();

        public DialogDriver(params string[] _paths)
        {
            foreach (string p in _paths) paths.Enqueue(p);
            // The timer runs for the DialogDriver's whole lifetime. Disposing it stops the
            // answering.
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        /// <summary>
        /// GetField on a derived type does not return private fields declared on a base type, so
        /// the lookup climbs the base types until one declares the name. It returns null when none
        /// does.
        /// </summary>
        private static object Field(object o, Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
            return null;
        }

        private void Answer()
        {
            // The list is copied first, because answering a dialog closes it and changes OpenForms
            // while it is being walked.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Visible || Seen.Contains(form)) continue;
                string type = form.GetType().Name;
                // Only a DialogForm whose private owner field holds a FileDialog is treated as a
                // file dialog. The path goes into the dialog's file name box, and its open or save
                // button is clicked.
                if (type == "DialogForm" && Field(form, form.GetType(), "owner") is FileDialog fd)
                {
                    Seen.Add(form);
                    ((ComboBox)Field(fd, typeof(FileDialog), "fileNameComboBox")).Text = paths.Dequeue();
                    ((Button)Field(fd, typeof(FileDialog), "openSaveButton")).PerformClick();
                }
                else if (type == "MessageBoxForm")
                {
                    Seen.Add(form);
                    // Each note is the box's title followed by its message text, so a test can
                    // show the notes when it fails.
                    Messages.Add(form.Text + ": " + string.Join(" ", Field(form, form.GetType(), "msgbox_text")));
                    Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.DialogResult == DialogResult.OK);
                    // A box with neither a Yes nor an OK button is closed instead.
                    if (yes != null) yes.PerformClick(); else form.Close();
                }
                else if (form is IEC61850App.UI.Form_dictionarySelector)
                {
                    Seen.Add(form);
                    foreach (CheckedListBox clb in AllControls(form).OfType<CheckedListBox>())
                        for (int i = 0; i < clb.Items.Count; i++) clb.SetItemChecked(i, true);
                    // First throws if the selector has no button with DialogResult.OK.
                    AllControls(form).OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                }
            }
        }

        /// <summary>
        /// Returns every descendant depth first, each control before its children, so controls
        /// inside group boxes and panels are reached too.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control g in AllControls(child)) yield return g;
            }
        }

        public void Dispose()
        {
            // Stopping the timer here keeps it from answering dialogs that belong to later steps
            // of the test.
            timer.Stop();
            timer.Dispose();
        }
    }

    public class FileJobsTests : IDisposable
    {
        // leave the tables empty for the next test that opens the main window
        public void Dispose()
        {
            ClearDeviceTables();
            WindowCleanup.DetachClosedWindows();
        }

        [Fact]
        public void SnapshotsSavedAndCompared()
        {
            string oldPub = TempFile(".xml"), newPub = TempFile(".xml");
            string oldSub = TempFile(".xml"), newSub = TempFile(".xml");
            using (FormSCL form = NewForm())
            {
                form.Show();
                Application.DoEvents();
                // These publisher settings stand for settings already read from the device, so the
                // snapshot handlers have something to save.
                Device_t.t_one_gcb_settings g1 = new Device_t.t_one_gcb_settings { dst_mac = new byte[6], goID = new char[129], appID = 1 };
                Device_t.Instance.Settings_61850_rd.publisher = new Controller61850_GCB_Settings(new Device_t.t_server61850_publisher_64cmd { cmd_1_32 = g1, cmd_33_64 = g1 });
                // The publisher save takes the first queued path and the subscriber save takes the
                // second.
                using (new DialogDriver(oldPub, oldSub)) { Click(form, "b_savePubSnapshot_Click"); Click(form, "b_saveSubSnapshot_Click"); }
                var pub = Device_t.Instance.Settings_61850_rd.publisher;
                var gcb = pub.cmd_1_32;
                gcb.appID += 1;
                // The changed block is written back into the publisher, so only the new publisher
                // snapshot differs from the old one.
                pub.cmd_1_32 = gcb;
                using (new DialogDriver(newPub, newSub)) { Click(form, "b_savePubSnapshot_Click"); Click(form, "b_saveSubSnapshot_Click"); }

                Get<TextBox>(form, "textBoxb_selectOldPubPath").Text = oldPub;
                // Comparing a file with itself has to give the match message.
                Get<TextBox>(form, "textBoxb_selectNewPubPath").Text = oldPub;
                Click(form, "b_check_PublisherFiles_Click");
                Assert.Equal("Снимки совпадают", Get<TextBox>(form, "textBox_gcbsCheckingResult").Text);
                Get<TextBox>(form, "textBoxb_selectNewPubPath").Text = newPub;
                Click(form, "b_check_PublisherFiles_Click");
                Assert.NotEqual("Снимки совпадают", Get<TextBox>(form, "textBox_gcbsCheckingResult").Text);

                Get<TextBox>(form, "textBoxb_selectOldSubPath").Text = oldSub;
                // Nothing that feeds the subscriber snapshots was changed between the two saves,
                // so the old and new files have to match.
                Get<TextBox>(form, "textBoxb_selectNewSubPath").Text = newSub;
                Click(form, "b_check_SubscriptionFiles_Click");
                Assert.Equal("Снимки совпадают", Get<TextBox>(form, "textBox_subsCheckingResult").Text);
                form.Close();
            }
        }

        // the text that the pages of a PDF show, read back through the fonts' ToUnicode maps (the exporters write Identity-H glyph codes)
        static string PdfText(string path)
        {
            var reader = new PdfReader(path);
            var map = new Dictionary<int, char>();
            // Every stream in the file is scanned for triples of four-digit hex codes in angle
            // brackets. Each triple maps its first code to the value in its third bracket.
            for (int i = 1; i < reader.XrefSize; i++)
                if (reader.GetPdfObject(i) is PrStream st)
                    foreach (Match m in Regex.Matches(Encoding.ASCII.GetString(PdfReader.GetStreamBytes(st)), "<(\\w{4})><(\\w{4})><(\\w{4})>"))
                        map[Convert.ToInt32(m.Groups[1].Value, 16)] = (char)Convert.ToInt32(m.Groups[3].Value, 16);
            var text = new StringBuilder();
            for (int p = 1; p <= reader.NumberOfPages; p++)
            {
                var parser = new PdfContentParser(new PrTokeniser(reader.GetPageContent(p)));
                var ops = new List<PdfObject>();
                // Every operand and operator is parsed. Strings are taken both on their own and
                // from inside arrays, which is how text shows up in TJ.
                while (parser.Parse(ops).Count > 0)
                    foreach (PdfObject o in ops)
                        foreach (PdfObject e in o is PdfArray a ? a.ArrayList : new List<PdfObject> { o })
                            if (e is PdfString s)
                            {
                                byte[] b = s.GetOriginalBytes();
                                // Each glyph code is two bytes, high byte first. A code missing
                                // from the map shows as a question mark, and an odd trailing byte
                                // is skipped.
                                for (int i = 0; i + 1 < b.Length; i += 2) text.Append(map.TryGetValue(b[i] << 8 | b[i + 1], out char c) ? c : '?');
                            }
                // A newline follows each page, so text from two pages is never joined.
                text.Append('\n');
            }
            return text.ToString();
        }

        [Fact]
        public void SettingsSavedToXmlLoadedBackAndExportedToPdf()
        {
            string xml = TempFile(".xml"), pdf = TempFile(".pdf");
            // connected to the stand-in as a ЦКК block, whose settings the PDF holds
            using (var w = new CommandJobsWindow((byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_10))
            {
                FormSCL form = w.form;
                // WaitEnd has to return true, meaning the settings read from the device finished,
                // before there is anything to save.
                Assert.True(CommandJobsTests.WaitEnd(() => Click(form, "b_settings_rd_Click")));
                using (new DialogDriver(xml)) Click(form, "b_settings_xml_save_Click");
                // The saved XML has to contain the SingleSettingsWithType type name.
                Assert.Contains("SingleSettingsWithType", File.ReadAllText(xml));
                using (DialogDriver d = new DialogDriver(xml))
                {
                    Click(form, "b_settings_xml_load_Click");
                    // Loading the settings XML opens the settings selector, which the driver
                    // answers with every item checked.
                    Assert.Contains(d.Seen, f => f is IEC61850App.UI.Form_dictionarySelector);
                }
                using (DialogDriver d = new DialogDriver(pdf))
                {
                    Click(form, "b_settings_pdf_save_Click");
                    // If no PDF was written, the notes from the message boxes become the failure
                    // message.
                    Assert.True(File.Exists(pdf), string.Join("; ", d.Messages));
                }
                string text = PdfText(pdf);
                // The PDF text has to show the device block name and the address read from the
                // device.
                Assert.Contains("ЦКК1.1 (Master)", text);
                Assert.Contains("192.168.0.10", text);
            }
        }

        [Fact]
        public void SclOpenedIntoTreeAndCidImported()
        {
            string cid = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.cid");
            using (FormSCL form = NewForm())
            {
                form.Show();
                Application.DoEvents();
                using (DialogDriver d = new DialogDriver(cid))
                {
                    Click(form, "b_load_SCL_Click");
                    // No message box may appear while the SCL file opens.
                    Assert.Empty(d.Messages);
                }
                TreeView tv = Get<TreeView>(form, "tv");
                // The root node of the tree is named after the file without its extension.
                Assert.Equal("sample", tv.Nodes[0].Text);
                Assert.NotEmpty(tv.Nodes[0].Nodes);

                using (DialogDriver d = new DialogDriver(cid))
                {
                    Click(form, "b_cid_import_Click");
                    // The CID import opens the settings selector. With every item checked, the
                    // network settings are imported too.
                    Assert.Contains(d.Seen, f => f is IEC61850App.UI.Form_dictionarySelector);
                }
                // The gateway address from sample.cid ends up in the master block's network
                // settings.
                Assert.Equal(new byte[] { 127, 0, 0, 254 }, Device_t.Instance.block_master.settings.network.Self_gw_addr);
                form.Close();
            }
        }
    }
}
