/*
 * A WinForms control drawn as a rectangle with text lines, plus two small circles for the entry
 * point on the left and the exit point on the right, midway down. Callers fill Text, then call
 * UpdateSize to fit the height to the number of lines. Every resize recomputes the two points,
 * which OnPaint draws along with the selection fill. Text is declared with new, so code holding
 * the control as a Control reads the base string property, not these lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// Элемент отображения узла графа (команда, группа ключей, устройство): рамка со строками текста и точками связи.
    /// </summary>
    public class Command : UserControl
    {
        /// <summary>
        /// Строки текста элемента.
        /// </summary>
        public new List<string> Text = new List<string>();
        /// <summary>
        /// Признак видимости текста.
        /// </summary>
        public bool TextVisible = true;
        /// <summary>
        /// Координата точки входа (слева) и выхода (справа).
        /// </summary>
        public Point StartPoint;
        /// <summary>
        /// These points are recomputed on every resize, so values assigned directly last only until
        /// the next size change.
        /// </summary>
        public Point EndPoint;
        public bool StartPointVisible = true;
        public bool EndPointVisible = true;
        /// <summary>
        /// Признак выделения элемента и кисть выделения.
        /// </summary>
        public bool IsSelected = false;
        public Brush SelectionBrush = Brushes.LightSkyBlue;
        /// <summary>
        /// Ширина подбирается по самой длинной строке текста.
        /// </summary>
        public bool AutoChangeSize = false;

        private const int MARGIN = 5;

        public Command()
        {
            // Controls without this style reject Color.Transparent, so it is enabled before the
            // next line sets it.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            // For 75 x 40, the points are (5, 20) and (70, 20).
            Size = new Size(75, 40);
            UpdatePoints();
        }

        /// <summary>
        /// Пересчет размеров элемента по числу строк текста.
        /// </summary>
        public void UpdateSize()
        {
            Font font = SystemFonts.CaptionFont;
            // Empty Text still reserves one line. With a font height of 15, three lines give 3 *
            // 15 + 20 = 65.
            int lines = Math.Max(Text.Count, 1);
            if (AutoChangeSize)
            {
                int w = 0;
                foreach (string s in Text)
                    w = Math.Max(w, TextRenderer.MeasureText(s, font).Width);
                // Width only grows here: a widest line of 120 gives Math.Max(75, 140) = 140, and
                // shorter text never shrinks it.
                Width = Math.Max(Width, w + MARGIN * 4);
            }
            Height = lines * font.Height + MARGIN * 4;
            UpdatePoints();
        }

        private void UpdatePoints()
        {
            StartPoint = new Point(MARGIN, Height / 2);
            EndPoint = new Point(Width - MARGIN, Height / 2);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdatePoints();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // The frame is inset by MARGIN on each side, minus 1, because DrawRectangle covers
            // width + 1 pixels. At 75 x 40 the frame is (5, 5, 64, 29) and ends at x = 69.
            Rectangle area = new Rectangle(MARGIN, MARGIN, Width - MARGIN * 2 - 1, Height - MARGIN * 2 - 1);
            if (IsSelected)
                g.FillRectangle(SelectionBrush, area);
            g.DrawRectangle(Pens.Black, area);

            if (TextVisible)
            {
                Font font = SystemFonts.CaptionFont;
                // Lines start at MARGIN * 2 from the top, which matches the extra margin counted
                // in UpdateSize.
                for (int i = 0; i < Text.Count; i++)
                    g.DrawString(Text[i], font, Brushes.Black, new Point(MARGIN * 2, MARGIN * 2 + i * font.Height));
            }

            if (StartPointVisible)
            {
                // A 6-pixel circle is centered on the point, so it straddles the frame border at x
                // = 5.
                g.FillEllipse(Brushes.White, StartPoint.X - 3, StartPoint.Y - 3, 6, 6);
                g.DrawEllipse(Pens.Black, StartPoint.X - 3, StartPoint.Y - 3, 6, 6);
            }
            if (EndPointVisible)
            {
                g.FillEllipse(Brushes.White, EndPoint.X - 3, EndPoint.Y - 3, 6, 6);
                g.DrawEllipse(Pens.Black, EndPoint.X - 3, EndPoint.Y - 3, 6, 6);
            }
        }
    }
}
