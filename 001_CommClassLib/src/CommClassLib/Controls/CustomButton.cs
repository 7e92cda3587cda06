/*
 * Draws a button whose shape, fill, border and image come from a CustomButtonAppearance, and keeps
 * its own Idle, Focus, Pushed or Blocked state. A 100 ms timer and the EnabledChanged event both
 * run State_Update, which checks the mouse against the control's Region and sets State. Each real
 * change of State, TextAlign or the appearance calls Refresh. OnPaint then fills and outlines the
 * shape with brushes chosen for the current state, draws the image and text, and rebuilds Region
 * from the same shape. That Region is what the next State_Update hit-tests.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class CustomButton: ButtonBase
    {
        public enum States { Idle, Focus, Pushed, Blocked }

        protected States _State;
        /// <summary> Состояние кнопки. //Предопределено: Idle, Focus, Pushed, Blocked </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public States State
        {
            get { return _State; }
            // Only a real change stores the value and goes through OnStateChanged, so the timer
            // poll does not repaint while the state stays the same.
            set
            {
                States o = _State, n = value;
                if (o != n)
                {
                    _State = n;
                    OnStateChanged(o, n);
                }
            }
        }
        /// <summary> Возникает при изменении состояния кнопки. //Предопределено: Idle, Focus, Pushed, Blocked </summary>
        public event ChangedEventHandler<States> StateChanged;
        protected void OnStateChanged(States o, States n)
        {
            // Handlers get both the old and the new state, and the repaint that follows makes
            // OnPaint pick the brushes for the new state.
            ChangedEventArgs<States> e = new ChangedEventArgs<States>(o, n);
            if (StateChanged != null)
                StateChanged(this, e);
            Refresh();
        }

        protected Timer StateTimer;
        /// <summary> Установить состояние кнопки в зависимости от обстоятельств. </summary>
        protected void State_Update(object sender, EventArgs e)
        {
            // Idle is the fallback for an enabled button, and Blocked is used whenever Enabled is
            // false.
            States s = States.Idle;
            Point loc = PointToClient(MousePosition);

            if (Enabled)
            {
                // Pushed can only follow Focus or Pushed, so a press that starts outside and drags
                // in gives Focus, while a held left button keeps Pushed even after the pointer
                // leaves; with Region still null before the first paint, the result stays Idle.
                if ((State == States.Focus || State == States.Pushed) && (MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                    s = States.Pushed;
                else if (Region != null && Region.IsVisible(loc.X, loc.Y))
                    s = States.Focus;
            }
            else
                s = States.Blocked;

            State = s;
        }

        private void State_Disposed(object sender, EventArgs e)
        {
            // Releases the timer along with the control, so Tick no longer runs State_Update
            // afterwards.
            StateTimer.Dispose();
        }

        protected bool _TextVertical;
        [Browsable(true)]
        [Category("Внешний вид")]
        [DefaultValue(false)]
        public bool TextVertical
        {
            get { return _TextVertical; }
            set
            {
                bool o = _TextVertical, n = value;
                if (o != n)
                {
                    _TextVertical = n;
                }
            }
        }

        protected ContentAlignment _TextAlign;
        [Browsable(true)]
        [Category("Внешний вид")]
        [DefaultValue(typeof(ContentAlignment), "TopLeft")]
        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set
            {
                // The field starts at 0, which is no ContentAlignment member, so the constructor's
                // assignment of TopLeft goes through this change path and raises TextAlignChanged.
                ContentAlignment o = _TextAlign, n = value;
                if (o != n)
                {
                    _TextAlign = n;
                    OnTextAlignChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<ContentAlignment> TextAlignChanged;
        protected void OnTextAlignChanged(ContentAlignment o, ContentAlignment n)
        {
            ChangedEventArgs<ContentAlignment> e = new ChangedEventArgs<ContentAlignment>(o, n);
            if (TextAlignChanged != null)
                TextAlignChanged(this, e);
            Refresh();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text is drawn only in OnPaint, so a new caption needs a repaint.
            Refresh();
        }

        CustomButtonAppearance _Appearance;
        [Browsable(true)]
        [Category("Внешний вид")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CustomButtonAppearance Appearance
        {
            get { return _Appearance; }
            set
            {
                _Appearance = value;
                // Any parameter change in the appearance object then triggers a repaint through
                // the adapter below.
                _Appearance.ParameterChanged += Refresh;
            }
        }
        /// <summary>
        /// Adapts Refresh to the (sender, EventArgs) signature that ParameterChanged needs.
        /// </summary>
        void Refresh(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Hidden from the property grid; OnPaint here draws without reading the flat-style
        /// settings.
        /// </summary>
        [Browsable(false)]
        public new FlatButtonAppearance FlatAppearance
        {
            get
            {
                return base.FlatAppearance;
            }
        }
        [Browsable(false)]
        public new FlatStyle FlatStyle
        {
            get { return base.FlatStyle; }
            set { base.FlatStyle = value; }
        }


        public CustomButton(): base()
        {
            DoubleBuffered = true;
            this.TextAlign = ContentAlignment.TopLeft;
                
            // UserPaint hands all drawing to OnPaint, and transparent back colour support allows
            // the Color.Transparent set below.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);

            BackColor = Color.Transparent;
            Appearance = new CustomButtonAppearance();
            // _State already defaults to Idle, so this raises no StateChanged.
            State = States.Idle;
            StateTimer = new Timer();
            // Polling is needed because the hover and press states depend on MousePosition and
            // MouseButtons, which are read rather than received through mouse events.
            StateTimer.Interval = 100;
            StateTimer.Tick += State_Update;
            Disposed += State_Disposed;
            StateTimer.Start();
            EnabledChanged += State_Update;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle ClientArea = ClientRectangle;
            // The text box is one pixel smaller than the client area on the right and bottom.
            ClientArea.Width -= 1;
            ClientArea.Height -= 1;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            Control parent = this;
            Color drawColor = BackColor;
            // A transparent button is cleared with the back colour of the nearest ancestor that is
            // not transparent; if every ancestor up to the top is transparent, Transparent itself
            // is used.
            while (drawColor == Color.Transparent && parent.Parent != null)
            {
                parent = parent.Parent;
                drawColor = parent.BackColor;
            }
            g.Clear(drawColor);

            System.Drawing.Drawing2D.GraphicsPath gPath = GetGraphicsPath(ClientRectangle);

            Brush backBrush = Appearance.GetBackBrush(State);
            g.FillPath(backBrush, gPath);

            int borderWidth = 1;
            Brush borderBrush = Appearance.GetBorderBrush(State);
            // A 1-pixel pen on a path inset by 1 keeps the stroke inside the client area.
            Pen borderPen = new Pen(borderBrush, borderWidth);
            g.DrawPath(borderPen, gPath);

            Image pic = Image;
            if (pic != null)
            {
                // The image is inset by border width plus ImageCrop on every side, e.g. a 100×40
                // button with ImageCrop 4 gives (5, 5, 90, 30).
                Rectangle picArea = new Rectangle(borderWidth + Appearance.ImageCrop, borderWidth + Appearance.ImageCrop, this.ClientRectangle.Width - (borderWidth + Appearance.ImageCrop) * 2, this.ClientRectangle.Height - (borderWidth + Appearance.ImageCrop) * 2);
                g.DrawImage(pic, picArea);
            }

            Brush textBrush = new SolidBrush(ForeColor);
            StringFormat sf = new StringFormat();
            // The exponent of the single ContentAlignment bit gives row and column, e.g.
            // MiddleRight is 64, log2 is 6, 6/4 is 1 (Center line) and 6%4 is 2 (Far).
            int ta = (int)Math.Log((double)this.TextAlign, 2);
            sf.LineAlignment = (StringAlignment)(ta / 4);
            sf.Alignment = (StringAlignment)(ta % 4);
            if (TextVertical)
                sf.FormatFlags |= StringFormatFlags.DirectionVertical;
            g.DrawString(Text, Font, textBrush, ClientArea, sf);

            // Growing the rectangle by the border width cancels the 1-pixel inset in
            // GetGraphicsPath, so the clip and hit-test region spans the full client rectangle
            // including the outline.
            RectangleF r = this.ClientRectangle;
            r.X -= borderWidth;
            r.Y -= borderWidth;
            r.Width += borderWidth * 2;
            r.Height += borderWidth * 2;
            GraphicsPath path = GetGraphicsPath(r);
            this.Region = new Region(path);

            backBrush.Dispose();
            borderBrush.Dispose();
            borderPen.Dispose();
            textBrush.Dispose();
            sf.Dispose();
            gPath.Dispose();
            path.Dispose();
        }

        protected virtual GraphicsPath GetGraphicsPath(RectangleF origRect)
        {
            // The 1-pixel inset on each side leaves room for the border pen.
            RectangleF rect = origRect;
            rect.X += 1;
            rect.Y += 1;
            rect.Width -= 2;
            rect.Height -= 2;
            GraphicsPath p = new GraphicsPath();
            ViewUtils.AddShape(p, Appearance.Shape, rect, Appearance.Smoothing, Appearance.SmoothingDirection);
            RectangleF r = p.GetBounds();
            Matrix m = new Matrix();
            // The rotation pivots on the top-left corner of the shape's bounds, not on its middle.
            PointF r_center = new PointF(r.X, r.Y);
            m.RotateAt(Appearance.Rotation, r_center, MatrixOrder.Append);
            p.Transform(m);
            return p;
        }
    }
}
