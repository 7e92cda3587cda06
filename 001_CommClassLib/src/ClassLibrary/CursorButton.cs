/*
 * Draws a filled triangle over a standard WinForms button, pointing in the direction given to the
 * constructor. The triangle is recomputed from the current size on every paint, so it stays
 * centred after a resize.
 */
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.ValbelorComponents;

namespace ClassLibrary
{
    /// <summary>
    /// Кнопка со стрелкой в заданном направлении (прокрутка направляющей ValbelorContainer)
    /// </summary>
    public class CursorButton : Button
    {
        private Dimentions dimention;

        public CursorButton(Dimentions _dimention)
        {
            dimention = _dimention;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The arrow half-size d is a quarter of the shorter side. For example, a 20x16 button
            // gives d = 4, so the triangle spans 8 pixels each way around the centre.
            int w = Width, h = Height, d = System.Math.Min(w, h) / 4;
            int cx = w / 2, cy = h / 2;
            Point[] arrow;
            switch (dimention)
            {
                case Dimentions.Left:
                    arrow = new Point[] { new Point(cx - d, cy), new Point(cx + d, cy - d), new Point(cx + d, cy + d) };
                    break;
                case Dimentions.Right:
                    arrow = new Point[] { new Point(cx + d, cy), new Point(cx - d, cy - d), new Point(cx - d, cy + d) };
                    break;
                case Dimentions.Top:
                    arrow = new Point[] { new Point(cx, cy - d), new Point(cx - d, cy + d), new Point(cx + d, cy + d) };
                    break;
                // Any Dimentions value other than Left, Right or Top falls here and draws a
                // downward arrow.
                default:
                    arrow = new Point[] { new Point(cx, cy + d), new Point(cx - d, cy - d), new Point(cx + d, cy - d) };
                    break;
            }
            // The fill is drawn after base painting so it sits on the button face, and it turns
            // gray while the button is disabled.
            e.Graphics.FillPolygon(Enabled ? Brushes.Black : Brushes.Gray, arrow);
        }
    }
}
