using System;
using System.Reflection;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;

namespace IEC61850App.Tests
{
    /// <summary>
    /// The windows of one test process share RequestManager_t, Device_t and ViewManager: handlers of windows
    /// that earlier tests closed are taken off them, as the end of the program would take them off.
    /// </summary>
    internal static class WindowCleanup
    {
        /// <summary>
        /// A request is refused while the worker of the last one (started by a window of an earlier test)
        /// still has its end to report through the window thread's message loop: pump it until the worker is free.
        /// </summary>
        public static void WaitWorkerIdle()
        {
            // The worker is a private field of the request manager, reached by reflection.
            var worker = (System.ComponentModel.BackgroundWorker)typeof(RequestManager_t).GetField("Worker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RequestManager_t.Instance);
            DateTime until = DateTime.Now.AddSeconds(20);
            // Pumping lets the worker's completion run on this thread's loop; 20 s at most.
            while (worker.IsBusy && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        public static void DetachClosedWindows()
        {
            foreach (object owner in new object[] { RequestManager_t.Instance, Device_t.Instance, CommClassLib.ViewManager.ViewManager.Instance })
            {
                // DeclaredOnly lists one type's fields, so base types are walked too for the
                // events' backing fields.
                for (Type t = owner.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Skips fields that are not delegates or that hold no handler.
                        if (!typeof(Delegate).IsAssignableFrom(field.FieldType) || !(field.GetValue(owner) is Delegate handlers))
                            continue;
                        // The invocation list is a snapshot, so removing from handlers while
                        // looping does not disturb it.
                        foreach (Delegate handler in handlers.GetInvocationList())
                        {
                            // Only handlers whose target is a control that is disposed or in a
                            // hidden form are removed; static handlers and other targets stay.
                            if (handler.Target is Control control && (control.IsDisposed || control.FindForm() is Form form && !form.Visible))
                                handlers = Delegate.Remove(handlers, handler);
                        }
                        // Delegate.Remove gives null once the last handler is gone, and null is
                        // then written back.
                        field.SetValue(owner, handlers);
                    }
                }
            }
        }
    }
}
