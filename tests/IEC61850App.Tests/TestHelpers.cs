using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using OpenSCLConfigurator;
using Xunit;

namespace IEC61850App.Tests
{
    /// <summary>
    /// What the job tests share: a free port for the stand-in, temporary files, the main window's handlers and fields.
    /// </summary>
    internal static class TestHelpers
    {
        public static int FreePort()
        {
            // Port 0 makes the system pick an unused UDP port; the socket is closed before
            // returning so the caller can bind it.
            using (var u = new UdpClient(0)) return ((IPEndPoint)u.Client.LocalEndPoint).Port;
        }

        public static string TempFile(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "jobs_" + Guid.NewGuid().ToString("N") + ext);
        }

        // the main window fills the device's name and time-zone tables on start; one process opens it more than once here
        public static void ClearDeviceTables()
        {
            Device_t.Instance.Dictionary61850_DeviceNames.Clear();
            Device_t.Instance.Dictionary61850_TimeZones.Clear();
        }

        public static FormSCL NewForm()
        {
            ClearDeviceTables();
            // the block type left by earlier tests may bring the report-name message while the window is made
            using (new DialogDriver()) return new FormSCL();
        }

        public static void Click(FormSCL form, string handler, object sender = null)
        {
            // Handlers are private instance methods taking (sender, EventArgs); sender defaults to
            // the form, and a wrong name fails with a null reference.
            typeof(FormSCL).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { sender ?? form, EventArgs.Empty });
        }

        public static T Get<T>(object o, string field)
        {
            // Private fields declared on base classes are not found this way.
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        // the program starts its requests on the window's thread, where Application.Run has made a WindowsFormsSynchronizationContext
        // current: the request manager's worker then reports its progress and end through the window's message loop, not on pool threads
        public static void AsProgram(Action startAndWait)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            // Restored in finally so the test thread's own context is not left replaced.
            SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
            try { startAndWait(); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        // runs a RequestManager_t call and waits for its end
        public static void RunAction(RequestManager_t rm, Action start)
        {
            // A request is refused while the worker of the previous one is busy.
            WindowCleanup.WaitWorkerIdle();
            var done = new ManualResetEventSlim();
            RequestManager_t.ReqManagerActionProcessEv end = (h, a) => done.Set();
            rm.OnEndAction += end;
            AsProgram(() =>
            {
                start();
                DateTime until = DateTime.Now.AddSeconds(20);
                while (!done.Wait(10) && DateTime.Now < until) System.Windows.Forms.Application.DoEvents();
            });
            Assert.True(done.IsSet, "OnEndAction");
            rm.OnEndAction -= end;
        }
    }
}
