/*
 * Starts WinForms with visual styles and runs the message loop on the form the view manager
 * returns for the main-form key built here (type FormSCL). The application ends when that form
 * closes.
 */
using System;
using System.Windows.Forms;
using OpenSCLConfigurator;

namespace IEC61850App
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run((Form)CommClassLib.ViewManager.ViewManager.Instance.ShowForm(new CommClassLib.Utils.ViewManFormKeyInfo { _des = CommClassLib.Utils.t_view_man_form_designation.view_man_form_types_main, _name = "FormSCL", _type = typeof(FormSCL) }, false));
        }
    }
}
