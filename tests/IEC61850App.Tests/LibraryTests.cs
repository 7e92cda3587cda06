/*
 * Runs library functions outside the form. It covers DXF export of a command scheme, and the
 * command matrix and cabinet network addressing. It also covers recovery-point files, script
 * status with pause and abort, control scaling, zip round trip, settings limits, drawing a command
 * as a graph, relay scheme controls, SVG symbols and PDF fonts. Each instance makes its own
 * temporary folder and deletes it when disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using CommClassLib.Compression;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes;
using CommClassLib.dxf_export;
using CommClassLib.Recovery;
using CommClassLib.SchEditor;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>
    /// One test per library job of CommClassLib that the program itself does not run.
    /// </summary>
    public class LibraryTests : IDisposable
    {
        private readonly string dir;

        public LibraryTests()
        {
            // A new GUID per instance keeps parallel or repeated runs from sharing files.
            dir = Path.Combine(Path.GetTempPath(), "cclib_tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // A file still held open must not fail the test during cleanup, so errors from the
            // delete are ignored.
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        private static string TemplatePath(string name)
        {
            // dxf templates are embedded as resources of CommClassLib (dxf_export.Пустой_template ...)
            byte[] bytes = name == "A3" ? CommClassLib.dxf_export.dxf_export.А3_вертикальный_template1 : CommClassLib.dxf_export.dxf_export.Пустой_template;
            string path = TempFile(".dxf");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void SchemeExportedToDxfHoldsItsEntities()
        {
            // Command 1 of module 0: main group AND of keys 1 and 2, relay 0 driven by key 3 (OR)
            byte[] describer = Enumerable.Repeat((byte)0xFF, 66).ToArray();
            byte[] sch = { 0x82, 0x01, 0x02, 0x41, 0x03, 0xFF };
            // Only the scheme bytes are copied, so the rest of the 66-byte describer keeps its
            // 0xFF filler.
            Array.Copy(sch, describer, sch.Length);
            CmdDescrStruct descr = new CmdDescrStruct { NumCmd = 0, NumMod = 0, Name = "cmd1", Describer = describer };
            List<string> key_names = Enumerable.Range(0, 64).Select(i => "K" + i).ToList();

            DXF_export_Subbox2 subbox = new DXF_export_Subbox2();
            subbox.SetSch(descr, 12f, key_names);
            List<DXF_entity> entities = subbox.GetSchEntitiesLst(new PointF(0, 0));
            Assert.NotEmpty(entities);

            string template = TemplatePath("empty");
            string output = Path.Combine(dir, "scheme.dxf");
            lazy_dxf_export export = new lazy_dxf_export(template);
            export.SetEntitiesLst(entities);
            export.lazy_dxf_save(output);
            File.Delete(template);

            string[] lines = File.ReadAllLines(output);
            // The entities written by the exporter must lie between ENTITIES and the next ENDSEC.
            int entities_at = Array.IndexOf(lines, "ENTITIES");
            int endsec_at = Array.IndexOf(lines, "ENDSEC", entities_at);
            Assert.True(entities_at > 0 && endsec_at > entities_at);
            Assert.Contains("LWPOLYLINE", lines.Skip(entities_at).Take(endsec_at - entities_at));
            Assert.Contains("EOF", lines);

            // each inserted block has its BLOCK definition, the texts' style is in the STYLE table
            List<string> inserted = Enumerable.Range(entities_at, endsec_at - entities_at).Where(i => lines[i] == "INSERT")
                .Select(i => lines[Array.IndexOf(lines, "  2", i) + 1]).Distinct().ToList();
            Assert.Equal(5, inserted.Count);
            int blocks_at = Array.IndexOf(lines, "BLOCKS"), style_at = Array.IndexOf(lines, "STYLE");
            Assert.True(blocks_at > 0 && style_at > 0);
            foreach (string name in inserted)
                Assert.True(Enumerable.Range(blocks_at, entities_at - blocks_at).Any(i => lines[i] == "BLOCK" && lines[Array.IndexOf(lines, "  2", i) + 1] == name), name);
            // The text style must appear in the STYLE table, which ends at its ENDTAB.
            Assert.Contains("KTEXTSTYLE", lines.Skip(style_at).Take(Array.IndexOf(lines, "ENDTAB", style_at) - style_at));
        }

        [Fact]
        public void CommandMatrixBuiltWithValidCrcAndCabinetNetworkAddresses()
        {
            CommMx mx = new CommMx();
            Device_t.t_erm_pa_comm_mx_v2_struct pa = mx.comm_mx.data[0][5];
            // A new matrix starts each string with the terminator, so the entry is empty.
            Assert.Equal(CommMx.COMM_MX_SW_STRING_TERMINATOR, pa.sw_str[0]);
            // the CRC covers priority and string, as in the device's struct and the edited strings
            Assert.True(CrcTool.CheckStructCRC(pa));
            Assert.True(CrcTool.CheckStructCRC(new DeviceCommMx().comm_mx.data[0][5]));

            CbntNtwrk ntwrk = new CbntNtwrk();
            ntwrk.spec.data = new Device_t.t_cbnt_ntwrk_spec_v1();
            // Addresses are handed out per module type: the first two ERM modules get 0x12 and
            // 0x13, and the first MM module gets 0x21.
            Assert.Equal(0x12, ntwrk.AddModule(t_cbnt_ntwrk_dev_type.ERM));
            Assert.Equal(0x13, ntwrk.AddModule(t_cbnt_ntwrk_dev_type.ERM));
            Assert.Equal(0x21, ntwrk.AddModule(t_cbnt_ntwrk_dev_type.MM));
            Assert.Equal(new List<byte> { 0x12, 0x13 }, ntwrk.GetAddrsList(t_cbnt_ntwrk_dev_type.ERM));
        }

        [Fact]
        public void RecoveryPointSavedAndLoaded()
        {
            string file = Path.Combine(dir, "recovery_point.zip");
            // An empty type list is passed, and the file must still be recognised as a recovery
            // file.
            RecoveryPoint.SaveAll(Device_t.Instance, file, new List<t_DevSerializeTypes>());
            Assert.True(RecoveryPoint.isRecoveryFile(file));

            using (RecoveryPoint point = new RecoveryPoint(Device_t.Instance))
            {
                bool load_err = false;
                // Any load error sets the flag, so the test fails on errors reported by event as
                // well as on exceptions.
                point.OnLoadErr += (id, desc) => load_err = true;
                DeviceDataContainer container = point.LoadContainer(file);
                Assert.False(load_err);
                Assert.Equal(t_ContainerType.t_CBNT_SAVED_STATE, container.ContainerType);
                Assert.True(container.CheckHash());
            }
        }

        [Fact]
        public void ScriptRunsToItsEndStatus()
        {
            // Reporting one step of one sets the progress to 100.
            ScriptMethod ok = new ScriptMethod((script, result) => { script.ProgressReport(1, 1); return true; }, new object[0]);
            Assert.True(ok.Call());
            Assert.Equal(ScriptStatus.Success, ok.Status);
            Assert.Equal(100f, ok.Progress);

            // A method that returns false ends in the Error status.
            ScriptMethod failing = new ScriptMethod((script, result) => false, new object[0]);
            Assert.False(failing.Call());
            Assert.Equal(ScriptStatus.Error, failing.Status);

            // a container's pause and abort reach the script that runs in it; they are tried on two runs,
            // as Mono's runtime can fail to abort a thread that was once suspended in a Join
            foreach (bool abort in new[] { false, true })
            {
                int steps = 0;
                // steps is shared with the test thread. The abort run would take 500 × 20 ms = 10
                // s, longer than the 5 s join, so a finished join proves the abort stopped it. The
                // pause run takes 10 steps.
                ScriptMethod running = new ScriptMethod((script, result) => { for (; steps < (abort ? 500 : 10); steps++) System.Threading.Thread.Sleep(20); return true; }, new object[0]);
                ScriptContainer container = new ScriptContainer();
                container.Stack.Add(running);
                // Starting from abort, the opposite of the expected result, means the last check
                // passes only if Call really returned and assigned its value.
                bool container_result = abort;
                System.Threading.Thread caller = new System.Threading.Thread(() => container_result = container.Call());
                caller.Start();
                // Waits until the script has taken a step, so pause or abort reaches a running
                // script.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => steps > 0, 5000));
                if (abort) container.Abort();
                else
                {
                    container.Pause();
                    Assert.Equal(ScriptStatus.Paused, running.Status);
                    container.Resume();
                }
                Assert.True(caller.Join(5000));
                Assert.Equal(abort ? ScriptStatus.Aborted : ScriptStatus.Success, running.Status);
                int stopped_at = steps;
                System.Threading.Thread.Sleep(200);
                // After 200 ms the count must not move, so the script's work really stopped rather
                // than running on unseen.
                Assert.Equal(stopped_at, steps);
                Assert.Equal(!abort, container_result);
            }
        }

        [Fact]
        public void ChildrenScaledAlongTheChosenDirection()
        {
            using (System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel { Size = new Size(100, 100) })
            using (System.Windows.Forms.Label child = new System.Windows.Forms.Label { Location = new Point(10, 10), Size = new Size(20, 20) })
            {
                panel.Controls.Add(child);
                // Vertical scaling doubles only heights: the panel going from 100 to 200 high
                // takes the child from 20 to 40, and its width stays 20.
                new CommClassLib.Controls.Decorators.AutoScaler { Control = panel, Direction = DirectionHV.Vertical };
                panel.Size = new Size(100, 200);
                Assert.Equal(new Size(20, 40), child.Size);
            }
        }

        [Fact]
        public void ZipRoundTrip()
        {
            string file = Path.Combine(dir, "data.zip");
            byte[] data = Encoding.UTF8.GetBytes("<root>данные для архива</root>");
            // The data is stored under the entry name data.xml and must decompress to the same
            // bytes.
            using (MemoryStream src = new MemoryStream(data))
                ICSharpZipWrapper.Compress(src, file, "data.xml");

            using (MemoryStream back = ICSharpZipWrapper.Decompress(file))
            {
                Assert.NotNull(back);
                Assert.Equal(data, back.ToArray());
            }
        }

        [Fact]
        public void SettingsLimitApplied()
        {
            SettingsLimitsManager limits = new SettingsLimitsManager();
            // Both setters must accept a byte for DEV_TYPE, and the getters return those same
            // values.
            Assert.True(limits.SetMax(Device_t.enum_erm_settings_identity.DEV_TYPE, (byte)2));
            Assert.True(limits.SetMin(Device_t.enum_erm_settings_identity.DEV_TYPE, (byte)1));
            Assert.Equal((byte)2, limits.GetMax(Device_t.enum_erm_settings_identity.DEV_TYPE));
            Assert.Equal((byte)1, limits.GetMin(Device_t.enum_erm_settings_identity.DEV_TYPE));
        }

        [Fact]
        public void CommandMatrixShownAsGraph()
        {
            CommMx mx = new CommMx();
            byte[] sch = { 0x82, 0x01, 0x02, 0x41, 0x03, 0xFF };
            // Copies the scheme bytes into the string of command 0, which the graph is built from.
            Array.Copy(sch, mx.comm_mx.data[0][0].sw_str, sch.Length);
            // the graph disposes the window's drawing context it was handed, before the window goes
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            using (CommClassLib.Graph.Graph graph = new CommClassLib.Graph.Graph(form.Controls, form.CreateGraphics(), null))
            {
                graph.BuildCommMxv2TreeByCommand(mx.comm_mx.data[0][0], 18, 0);
                graph.Redraw();
                // Building and redrawing adds command and relay controls to the form's controls.
                Assert.Contains(form.Controls.Cast<System.Windows.Forms.Control>(), c => c is CommClassLib.UserControls.Command);
                Assert.Contains(form.Controls.Cast<System.Windows.Forms.Control>(), c => c is CommClassLib.UserControls.Relay);
            }
        }

        [Fact]
        public void RelaySchemeControlsCreated()
        {
            using (var container = new CommClassLib.ValbelorComponents.ValbelorContainer())
            using (var face = new CommClassLib.ValbelorComponents.UserBoxFace())
            using (var back = new CommClassLib.ValbelorComponents.UserBoxBack())
            using (var module = new CommClassLib.ValbelorComponents.RelayModule())
            {
                // A relay module creates eight relay controls.
                Assert.Equal(8, module.rel.Count(r => r != null));
                // the names of the keys of two modules come back in their places
                for (int k = 0; k < 16; k++) container.SetKeyName(k / 8, k % 8, "K" + k, "");
                Assert.Equal(Enumerable.Range(0, 16).Select(k => "K" + k), container.GetKeyShortName(2));
            }
        }

        [Fact]
        public void SchemeSymbolsWrittenAsSvgAndDrawn()
        {
            using (SVGKeeper keeper = new SVGKeeper())
            {
                // Save writes five SVG files, and each must open and render to an image.
                keeper.Save();
                Assert.Equal(5, keeper.SVGFilePathList.Count);
                foreach (string path in keeper.SVGFilePathList)
                    Assert.NotNull(Svg.SvgDocument.Open(path).Draw());
            }
        }

        [Fact]
        public void ReportFontsResolvedFromMachine()
        {
            // The resolver is applied before any font is created, so the Verdana font is found on
            // the machine.
            CommClassLib.ReportManager.ReportFontResolver.Apply();
            PdfSharp.Pdf.PdfDocument doc = new PdfSharp.Pdf.PdfDocument();
            using (PdfSharp.Drawing.XGraphics gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(doc.AddPage()))
            {
                PdfSharp.Drawing.XFont font = new PdfSharp.Drawing.XFont("Verdana", 12, PdfSharp.Drawing.XFontStyleEx.Regular,
                    new PdfSharp.Drawing.XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode));
                gfx.DrawString("Отчет", font, PdfSharp.Drawing.XBrushes.Black, 20, 20);
            }
            string file = Path.Combine(dir, "report.pdf");
            doc.Save(file);
            // A file over 1000 bytes shows the page and the embedded font were written, not just
            // an empty document.
            Assert.True(new FileInfo(file).Length > 1000);
        }
    }
}
