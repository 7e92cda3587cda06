/*
 * Draws a round indicator filled with a chosen color on a transparent, double-buffered control;
 * setting Color repaints it at once.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bulb
{
    /// <summary>
    /// Светодиод-индикатор: круг цвета Color
    /// </summary>
    public class LedBulb : Control
    {
        private Color _color = Color.Green;

        public LedBulb()
        {
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes OnPaint do all
            // the drawing without flicker. ResizeRedraw repaints the control on every size change.
            // SupportsTransparentBackColor is needed for the Transparent BackColor set below.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            Size = new Size(20, 20);
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The circle fits the shorter side with a 1-pixel margin: a 20×20 control gives an
            // 18-pixel circle at (1,1). A control 2 pixels or smaller on either side draws
            // nothing.
            int diameter = System.Math.Min(Width, Height) - 2;
            if (diameter <= 0)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush brush = new SolidBrush(_color))
                e.Graphics.FillEllipse(brush, 1, 1, diameter, diameter);
            using (Pen pen = new Pen(Color.DimGray))
                e.Graphics.DrawEllipse(pen, 1, 1, diameter, diameter);
        }
    }
}
