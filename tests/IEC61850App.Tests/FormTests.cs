/*
 * Shows the main window with a start-up settings file written next to the executable, and checks
 * that it has at least seven main tabs and that its toolbar shows the address and port from that
 * file. The assembly attribute turns off parallel runs for every test in this assembly.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OpenSCLConfigurator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IEC61850App.Tests
{
    public class FormTests
    {
        [Fact]
        public void MainWindowHasItsTabsAndToolbar()
        {
            // the start-up settings file points the program at this machine
            File.WriteAllLines(Path.Combine(Application.StartupPath, "options_v2.ini"), new[] { "IPAddr=127.0.0.1", "Port=7801" });
            using (FormSCL form = new FormSCL())
            {
                form.Show();
                Application.DoEvents();

                TabControl main = (TabControl)form.Controls.Find("tc_61850_main", true).Single();
                Assert.True(main.TabPages.Count >= 7);

                // The toolbar is picked as the one holding ts_ip_addr; Find with true also
                // searches nested items.
                ToolStrip bar = form.Controls.OfType<ToolStrip>().First(s => s.Items.Find("ts_ip_addr", true).Length == 1);
                Assert.Equal("127.0.0.1", bar.Items.Find("ts_ip_addr", true)[0].Text);
                Assert.Equal("7801", bar.Items.Find("ts_port_num", true)[0].Text);
                form.Close();
            }
            WindowCleanup.DetachClosedWindows();
        }
    }
}
