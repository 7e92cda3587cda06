/*
 * Empty user control holding only the standard designer container and font-based auto-scaling,
 * with no drawing or behaviour of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
    public class SchGd_Rect : UserControl
    {
        private IContainer components = null;

        public SchGd_Rect()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
