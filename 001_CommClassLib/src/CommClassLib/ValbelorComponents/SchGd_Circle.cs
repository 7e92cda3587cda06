/*
 * Draws one schematic element as a double-buffered, transparent control in a shape chosen by
 * ObjType: a ringed circle for group or logic nodes, a framed box for a relay, or an arrow-shaped
 * pad for a command port. OnResize derives the geometry for the current type: the diameters, the
 * inner rectangle and the InPoint/OutPoint anchors. OnPaint draws from that geometry and from the
 * checked, edited and active flags, which the public *Change methods set before asking for a
 * repaint. GetInPoint and GetOutPoint give the anchors in parent coordinates so a container can
 * draw lines between elements. Set ObjType before sizing the control, since geometry is only
 * rebuilt on resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
    // Нюансы: Берётся Height, делается ширина и позиционирование для них же
    public class SchGd_Circle : UserControl
    {
        /// <summary>
        /// Stroke thickness as a fraction of Height. A relay is inset by it, and a port gets Height
        /// times it as the line width, so Height 40 gives 10.
        /// </summary>
        private const double STROKE_WIDTH_RATIO = 0.25;
        /// <summary>
        /// Both values are set only in OnResize for the circle types. They are kept at the same
        /// parity so the ring comes out centred exactly.
        /// </summary>
        private int Diameter;
        private int InnerDiameter;

        public Point InPoint;
        public Point OutPoint;

        /// <summary>
        /// DrawFont0 only measures Text0 for layout. DrawFont1 measures and draws TextDop. DrawFont
        /// draws Text in every shape and also draws Text0 on a relay.
        /// </summary>
        Font DrawFont0;
        Font DrawFont;
        Font DrawFont1;

        private Rectangle InnerRectangle;

        /// <summary>
        /// The edit fill only shows while the element is drawn in its checked look.
        /// </summary>
        private bool IsChecked = true;
        private bool IsEditPoint = false;

        /// <summary>
        /// Stroke and unchecked fill are both gold, the checked interior white and the edit
        /// interior blue. Text is black in the checked look and gray otherwise.
        /// </summary>
        Color EdCircClr = Color.CornflowerBlue;
        Color ActCircClr = Color.White;
        Color NActCircClr = Color.Gold;
        Color StrokeClr = Color.Gold;
        Color NActTextClr = Color.DarkGray;
        Color ActTextClr = Color.Black;

        /// <summary>
        /// An empty Text0 or TextDop takes no vertical space. Only a relay draws all three labels,
        /// while circles and ports draw Text alone.
        /// </summary>
        public string Text0 = "";
        public string Text = "1";
        public string TextDop = "";

        /// <summary>
        /// When false, the element is drawn in the checked colours whatever IsChecked holds.
        /// </summary>
        public bool IsActiveElement = true;

        /// <summary>
        /// Changing this does not recompute geometry until the next resize.
        /// </summary>
        public SchGdType ObjType = SchGdType.Relay;

        private IContainer components = null;

        public SchGd_Circle()
        {
            InitializeComponent();
            DrawFont0 = new Font("Arial", 6);
            DrawFont = new Font("Arial", 7);
            DrawFont1 = new Font("Arial", 6);
            BackColor = Color.Transparent;
            DoubleBuffered = true;
        }
        /// <summary>
        /// Only the Text font is replaced, and there is no Invalidate, so the new size appears at
        /// the next repaint.
        /// </summary>
        public void SetDrawFontSize(int pt)
        {
            DrawFont = new Font("Arial", pt);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            switch (ObjType)
            {
                case SchGdType.SchGroup:
                case SchGdType.SchLogic:
                    // Circle types are forced square. The smaller side minus one becomes Diameter
                    // and the larger side shrinks to match. That shrink raises OnResize again, and
                    // the nested pass finds Width == Height == Diameter + 1, skips this block and
                    // ends the recursion. Example: 40x30 gives Diameter 29 and Width 30.
                    if (Width != Height || Width != (Diameter + 1))
                    {
                        Diameter = (Width > Height) ? (Height - 1) : (Width - 1);
                        if (Width > Height)
                        {
                            Width = Height;
                        }
                        else
                        {
                            Height = Width;
                        }
                        // The inner circle is three quarters of the outer, dropped by one when the
                        // parities differ, so (Diameter - InnerDiameter) / 2 in OnPaint is exact.
                        // Diameter 27 gives 20, which becomes 19, leaving a 4-pixel ring. Diameter
                        // 29 gives 21 and stays.
                        InnerDiameter = (int)(Diameter * 0.75);

                        // Коррекция размера внутреннего круга
                        if ((InnerDiameter % 2) - (Diameter % 2) != 0)
                        {
                            InnerDiameter--;
                        }
                        // Width is already the squared side here, so OutPoint sits on the right
                        // edge at mid height.
                        InPoint = new Point(0, Diameter / 2);
                        OutPoint = new Point(Width, Diameter / 2);
                    }
                    break;
                case SchGdType.Relay:
                    // A relay keeps any aspect ratio. InnerRectangle is shifted by half the stroke
                    // and shrunk by the whole stroke, so Height 30 and Width 30 give an offset of
                    // 3 and a size of 22x23.
                    InPoint = new Point(0, Height / 2);
                    OutPoint = new Point(Width, Height / 2);
                    InnerRectangle = new Rectangle((int)((Height * STROKE_WIDTH_RATIO) / 2), (int)((Height * STROKE_WIDTH_RATIO) / 2), Width - (int)((Height * STROKE_WIDTH_RATIO)) - 1, Height - (int)((Height * STROKE_WIDTH_RATIO)));
                    break;
                case SchGdType.CmdPort:
                    // The port's in-anchor is its centre, not its left edge. Its inner band covers
                    // the middle two thirds of the height, so Height 42 gives y 8 and height 28.
                    InPoint = new Point(Width / 2, Height / 2);
                    OutPoint = new Point(Width, Height / 2);
                    InnerRectangle = new Rectangle(0, (Height / 6) + 1, Width, 2 * Height / 3);
                    break;
            }
            Invalidate();
        }

        public void ActivityChange(bool isAct)
        {
            IsActiveElement = isAct;
            Invalidate();
        }

        public void CheckingChange(bool isCh)
        {
            // Unchecking also drops the edit mark, so a later re-check shows the normal interior
            // unless EditedChange(true) follows.
            if (!isCh)
            {
                IsEditPoint = false;
            }
            IsChecked = isCh;
            Invalidate();
        }

        public void EditedChange(bool isEd)
        {
            IsEditPoint = isEd;
            Invalidate();
        }

        public void TextChange(string txt)
        {
            Text = txt;
            Invalidate();
        }

        public Point GetInPoint()
        {
            // Adding Location puts the anchor in the parent's client coordinates, where the
            // container draws its lines.
            return new Point(InPoint.X + Location.X, InPoint.Y + Location.Y);
        }

        public Point GetOutPoint()
        {
            return new Point(OutPoint.X + Location.X, OutPoint.Y + Location.Y);
        }

        /// <summary>
        /// Fills a five-point arrow with the stroke brush: a block over the left two thirds
        /// narrowing to a tip at mid height. Over it goes an inner rectangle, inset by half the
        /// line width, filled with active_brush. The text sits at its left, centred vertically in
        /// rect. Example: rect (0,8,75,28) with line width 10.5 gives an inset of 5 and r =
        /// (5,13,45,18).
        /// </summary>
        public void PaintCmdPort(Graphics g, Rectangle rect, Brush stroke_brush, Brush active_brush, Brush txt_brush, float line_width, string text)
        {
            Point[] p = new Point[5];
            Pen pen = new Pen(stroke_brush, line_width / 2);
            SizeF size = g.MeasureString(text, DrawFont);
            
            //X1;Y1;X2;Y2;X3;Y3;X4;Y4;X5;Y5
            p[0] = new Point(rect.X,rect.Y);
            p[1] = new Point(rect.X + 2 * rect.Width / 3, rect.Y);
            p[2] = new Point(rect.X + rect.Width, rect.Y + rect.Height / 2);
            p[3] = new Point(p[1].X, rect.Y + rect.Height); 
            p[4] = new Point(rect.X, p[3].Y);
            g.FillPolygon(stroke_brush, p);
            Rectangle r = new Rectangle(rect.X + (int)(line_width / 2), rect.Y + (int)(line_width / 2), 2 * rect.Width / 3 - (int)(line_width / 2), rect.Height - (int)(line_width));
            float initialX = r.X;
            float initialY = rect.Y + (rect.Height - size.Height) / 2;
            g.FillRectangle(active_brush, r);
            g.DrawString(text, DrawFont, txt_brush, initialX, initialY);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            float txt_spc = 0;

            SizeF size0 = g.MeasureString(Text0, DrawFont0);
            SizeF size = g.MeasureString(Text, DrawFont);
            SizeF sizeDop = g.MeasureString(TextDop, DrawFont1);

            float initialX0 = (Width - size0.Width) / 2;
            float initialX = (Width - size.Width) / 2;
            float initialXd = (Width - sizeDop.Width) / 2;

            float totalHeight;

            float initialY, initialY2, initialY3;

            int isH = (Text0 == "") ? 0 : 1;
            int isHd = (TextDop == "") ? 0 : 1;

            // The non-empty labels are stacked and centred as one block. Example: Height 42, Text
            // 11 high, TextDop 10 high and no Text0 give a block of 21. Text then starts at 10.5
            // and TextDop at 20.5.
            totalHeight = (size.Height) + ((size0.Height + txt_spc) * isH) + ((sizeDop.Height + txt_spc) * isHd);
            initialY3 = (Height - totalHeight) / 2;
            initialY = initialY3 + ((size0.Height + txt_spc) * isH);
            initialY2 = initialY + ((sizeDop.Height + txt_spc) * isHd);
            switch (ObjType)
            {
                case SchGdType.SchGroup:
                case SchGdType.SchLogic:
                    // An inactive element also uses the checked look. Only an active, unchecked
                    // one gets the plain gold disc and gray text.
                    if (IsChecked || !IsActiveElement)
                    {
                        int diff = (Diameter - InnerDiameter) / 2;
                        g.FillEllipse(new SolidBrush(StrokeClr), new Rectangle(0, 0, Diameter, Diameter));
                        if (IsEditPoint)
                        {
                            g.FillEllipse(new SolidBrush(EdCircClr), new Rectangle(diff, diff, InnerDiameter, InnerDiameter));
                        }
                        else
                        {
                            g.FillEllipse(new SolidBrush(ActCircClr), new Rectangle(diff, diff, InnerDiameter, InnerDiameter));
                        }

                        SolidBrush txtBrush = new SolidBrush(ActTextClr);
                        g.DrawString(Text, DrawFont, txtBrush, initialX, initialY);
                    }
                    else
                    {
                        g.FillEllipse(new SolidBrush(NActCircClr), new Rectangle(0, 0, Diameter, Diameter));
                        SolidBrush txtBrush = new SolidBrush(NActTextClr);
                        g.DrawString(Text, DrawFont, txtBrush, initialX, initialY);
                    }
                    break;
                case SchGdType.Relay:
                    // The text brush turns gray only in the active, unchecked branch. All three
                    // labels are drawn in both cases.
                    SolidBrush txtBr = new SolidBrush(ActTextClr);
                    if (IsChecked || !IsActiveElement)
                    {
                        int diff = (Diameter - InnerDiameter) / 2;
                        // Painting InnerRectangle over the full client fill leaves the gold frame
                        // visible.
                        g.FillRectangle(new SolidBrush(StrokeClr), this.ClientRectangle);

                        if (IsEditPoint)
                        {
                            g.FillRectangle(new SolidBrush(EdCircClr), InnerRectangle);
                        }
                        else
                        {
                            g.FillRectangle(new SolidBrush(ActCircClr), InnerRectangle);
                        }
                    }
                    else
                    {
                        g.FillRectangle(new SolidBrush(NActCircClr), this.ClientRectangle);
                        txtBr = new SolidBrush(NActTextClr);
                    }
                    g.DrawString(Text0, DrawFont, txtBr, initialX0, initialY3);
                    g.DrawString(Text, DrawFont, txtBr, initialX, initialY);
                    g.DrawString(TextDop, DrawFont1, txtBr, initialXd, initialY2);
                    break;
                case SchGdType.CmdPort:
                    Brush sBr = new SolidBrush(StrokeClr);
                    Brush aBr, tBr;
                    if (IsChecked || !IsActiveElement)
                    {
                        if (IsEditPoint)
                        {
                            aBr = new SolidBrush(EdCircClr);
                        }
                        else
                        {
                            aBr = new SolidBrush(ActCircClr);
                        }
                        tBr = new SolidBrush(ActTextClr);
                    }
                    else
                    {
                        aBr = new SolidBrush(NActCircClr);
                        tBr = new SolidBrush(NActTextClr);
                    }
                    // The line width is a quarter of Height, the same ratio a relay uses for its
                    // frame.
                    PaintCmdPort(g, InnerRectangle, sBr, aBr, tBr, (float)(Height * STROKE_WIDTH_RATIO), Text);
                    break;
            }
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
