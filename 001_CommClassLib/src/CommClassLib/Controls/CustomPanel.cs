/*
 * Paints a panel as a rounded rectangle filled with BackColor and outlined in ForeColor, and clips
 * the control to that outline. LineWidth sets both the stroke width and the inset of the shape,
 * and Smoothing sets the corner rounding for all corners. Changing either raises its own Changed
 * event and repaints. Each paint also rebuilds Region.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class CustomPanel : Panel
    {        
        /// <summary>
        /// Border width in pixels; it is also the inset of the fill, and half of it is the inset of
        /// the region. Zero skips the border stroke.
        /// </summary>
        protected float _LineWidth = 2;
        [Browsable(true)]
        [Category("Внешний вид")]
        [Description("Толщина линии обводки.")]
        [DefaultValue(2)]
        public float LineWidth
        {
            get
            {
                return this._LineWidth;
            }
            set
            {
                if (this._LineWidth != value)
                {
                    float oldValue = this._LineWidth;
                    this._LineWidth = value;
                    this.OnLineWidthChanged(oldValue, value);
                }
            }
        }
        public event ChangedEventHandler<float> LineWidthChanged;
		/// <summary>
		/// Raises LineWidthChanged with the old and new values, then repaints, which also rebuilds
		/// Region.
		/// </summary>
		protected void OnLineWidthChanged(float o, float n)
        {
			ChangedEventArgs<Single> e = new ChangedEventArgs<Single>(o, n);
            if (this.LineWidthChanged != null)
			    this.LineWidthChanged(this, e);
            this.Refresh();
        }

        protected float _Smoothing = 0;
        [Browsable(true)]
        [Category("Внешний вид")]
        [Description("Насколько закруглена форма панели.")]
        [DefaultValue(0)]
        public float Smoothing
        {
            get
            {
                return this._Smoothing;
            }
            set
            {

                if (this._Smoothing != value)
                {
                    float oldValue = this._Smoothing;
                    this._Smoothing = value;
                    OnSmoothingChanged(oldValue, value);
                }
            }
        }
        public event ChangedEventHandler<Single> SmoothingChanged;
        /// <summary>
        /// Raises SmoothingChanged, then repaints so the fill, border and Region pick up the new
        /// rounding.
        /// </summary>
        protected void OnSmoothingChanged(float o, float n)
        {
            ChangedEventArgs<Single> e = new ChangedEventArgs<Single>(o, n);
            if (this.SmoothingChanged != null)
                this.SmoothingChanged(this, e);
            this.Refresh();
        }

        [Browsable(false)]
        private BorderStyle BorderStyle;


        public CustomPanel(): base()
        {
            // Double buffering reduces flicker, since every paint redraws the whole shape.
            DoubleBuffered = true;
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // Fill and border share one rect inset by LineWidth; for a 100x50 panel with LineWidth
            // 2 that is (2,2,96,46).
            RectangleF origRect = (RectangleF) ClientRectangle;
            origRect.X += LineWidth;
            origRect.Y += LineWidth;
            origRect.Width -= LineWidth * 2;
            origRect.Height -= LineWidth * 2;

            ViewUtils.FillRoundedRectangle(g, new SolidBrush(this.BackColor), origRect, this.Smoothing, Direction8.All);

            // A pen is centered on its path, so the stroke reaches LineWidth/2 beyond the inset
            // rect on each side.
            if (LineWidth > 0)
            {
                RectangleF r = (RectangleF)ClientRectangle;
                r.X += LineWidth; r.Y += LineWidth; r.Width -= LineWidth * 2; r.Height -= LineWidth * 2;
                Pen p = new Pen(this.ForeColor, LineWidth);
                ViewUtils.DrawRoundedRectangle(g, p, r, Smoothing, Direction8.All);
            }

            // Inset by only LineWidth/2 so the region ends at the outer edge of the stroke; in the
            // 100x50 example it is (1,1,98,48).
            RectangleF region = (RectangleF)ClientRectangle;
            region.X += LineWidth / 2;
            region.Y += LineWidth / 2;
            region.Width -= LineWidth;
            region.Height -= LineWidth;
            System.Drawing.Drawing2D.GraphicsPath p_Path = new System.Drawing.Drawing2D.GraphicsPath();
            ViewUtils.AddRoundedRectangle(p_Path, region, Smoothing, Direction8.All);
            
            Region = new Region(p_Path);

            // Base painting runs last, so Paint handlers draw over the shape.
            base.OnPaint(e);
        }
    }
}
