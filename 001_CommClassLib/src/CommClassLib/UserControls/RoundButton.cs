/*
 * Draws a button as an ellipse. OnResize clips the control's region to an ellipse of its size, and
 * the mouse enter and leave overrides toggle a hover flag and repaint. OnPaint fills concentric
 * ellipses that run from dark to the current colour, then draws the face and the centred text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// Класс контрола "Круглая кнопка" с градиентной окантовкой (кнопка MMSwitchPanel)
    /// </summary>
    public class RoundButton : Button
    {
        // Ширина градиентной окантовки и шаг изменения цвета
        public int ColorGradient = 10;
        public int ColorStepGradient = 1;
        // Цвет кнопки под указателем мыши
        public Color HoverColor = Color.CornflowerBlue;

        private bool hover = false;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(0, 0, Width, Height);
            Region = new Region(gp);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            base.OnMouseEnter(e);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Clears to the parent's colour so the corners outside the ellipse match what
            // surrounds the button.
            g.Clear(Parent != null ? Parent.BackColor : SystemColors.Control);
            Color color = hover ? HoverColor : BackColor;
            // Окантовка: от темного к цвету кнопки
            int steps = Math.Max(ColorGradient / Math.Max(ColorStepGradient, 1), 1);
            for (int i = 0; i < steps; i++)
            {
                // k rises from 0 toward 255 and scales each RGB channel; with 10 rings, ring 5
                // gets k = 255*5/10 = 127, about half brightness.
                int k = 255 * i / steps;
                Color c = Color.FromArgb(color.R * k / 255, color.G * k / 255, color.B * k / 255);
                int d = i * ColorStepGradient;
                using (SolidBrush b = new SolidBrush(c))
                    g.FillEllipse(b, d, d, Width - 2 * d, Height - 2 * d);
            }
            // The face is inset by the border width, but by no more than half the smaller side, so
            // it covers the inner rings.
            int dd = Math.Min(ColorGradient, Math.Min(Width, Height) / 2);
            using (SolidBrush b = new SolidBrush(color))
                g.FillEllipse(b, dd, dd, Width - 2 * dd, Height - 2 * dd);
            TextRenderer.DrawText(g, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
