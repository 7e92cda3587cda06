/*
 * Draws a straight line of adjustable width and angle through the center of the control. LineWidth
 * and LineAngle each raise their own Changed event and repaint when their value changes. OnPaint
 * rotates the coordinate system around the control center and draws a segment long enough to cross
 * the whole control at any angle, and the painted area clips it to the bounds.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class Line : Control
    {
        protected int _LineWidth = 1;
        [Browsable(true)]
        [Category("Внешний вид")]
        [DefaultValue(1)]
        public int LineWidth
        {
            get { return this._LineWidth; }
            set
            {
                if (this._LineWidth != value)
                {
                    int oldValue = this._LineWidth;
                    this._LineWidth = value;
                    OnLineWidthChanged(oldValue, value);
                }
            }
        }
        public event ChangedEventHandler<Int32> LineWidthChanged;
        protected void OnLineWidthChanged(int o, int n)
        {
            ChangedEventArgs<Int32> e = new ChangedEventArgs<Int32>(o, n);
            if (this.LineWidthChanged != null)
                this.LineWidthChanged(this, e);
            Refresh();
        }

        /// <summary>
        /// Angle in degrees, clockwise, passed to Graphics.RotateTransform about the control
        /// center.
        /// </summary>
        protected int _LineAngle = 0;
        [Browsable(true)]
        [Category("Внешний вид")]
        [DefaultValue(0)]
        public int LineAngle
        {
            get { return this._LineAngle; }
            set
            {
                if (this._LineAngle != value)
                {
                    int oldValue = this._LineAngle;
                    this._LineAngle = value;
                    OnLineAngleChanged(oldValue, value);
                }
            }
        }
        public event ChangedEventHandler<Int32> LineAngleChanged;
        protected void OnLineAngleChanged(int o, int n)
        {
            ChangedEventArgs<Int32> e = new ChangedEventArgs<Int32>(o, n);
            if (this.LineAngleChanged != null)
                this.LineAngleChanged(this, e);
            Refresh();
        }

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components = null;

        public Line() : base()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            // Saves the transform state so that base.OnPaint and Paint handlers see an
            // untransformed Graphics.
            var state = g.Save();
            // Integer division, so with an odd size the center falls half a pixel left of or above
            // the true middle.
            g.TranslateTransform(0 + ClientRectangle.Width / 2, 0 + ClientRectangle.Height / 2);
            g.RotateTransform(LineAngle);
            // (Width+Height)^2/2 far exceeds the diagonal; for a 100x20 control it is 7200, so
            // both ends lie outside the control at any angle.
            float length = (float) Math.Pow(this.Width + this.Height, 2) / 2;
            // Offsetting by half the width puts the stroke, which a pen centers on its path,
            // between the rotated axis and LineWidth below it.
            System.Drawing.PointF origin = new System.Drawing.PointF(-length, LineWidth / 2f);
            System.Drawing.PointF destination = new System.Drawing.PointF(length, origin.Y);
            System.Drawing.Pen p = new System.Drawing.Pen(this.ForeColor, LineWidth);
            g.DrawLine(p, origin, destination);
            g.Restore(state);
            base.OnPaint(e);
        }

        /// <summary>
        /// Disposes the component container only on explicit disposal, then lets Control release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
