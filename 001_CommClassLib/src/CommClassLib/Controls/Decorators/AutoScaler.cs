/*
 * Resizes and repositions the child controls of an attached control in proportion to how far it
 * has grown or shrunk from the size it had when attached. Each child control gets its own
 * AutoScaler, which copies this one's settings and takes the child as its Control, so the
 * arrangement repeats one level down. On SizeChanged, while Activated, the ratios of current to
 * original width and height go to each child scaler's Scale. Scale works from the child's stored
 * origin, optionally keeps aspect ratio and centres the result. Direction, Proportionally and
 * Activated are pushed down to the existing child scalers when they change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.Utils;

namespace CommClassLib.Controls.Decorators
{
    [DesignerCategory("Декораторы")]
    [Description("При изменении размера целевого объекта масштабирует его дочерние элементы управления.")]
    public class AutoScaler : CustomDecorator
    {
        protected bool pScaleFont;
        [Category("Поведение")]
        [Description("Масштабировать шрифты?")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool ScaleFont
        {
            get { return pScaleFont; }
            set
            {
                // Unlike Direction and Proportionally, a new value here is not pushed to existing
                // child scalers; only scalers created afterwards copy it.
                if (value != pScaleFont)
                {
                    this.pScaleFont = value;
                }
            }
        }

        protected DirectionHV pDirection;
        [Category("Поведение")]
        [Description("Направление масштабирования.")]
        [DefaultValue(DirectionHV.Both)]
        [Browsable(true)]
        public DirectionHV Direction
        {
            get { return pDirection; }
            set
            {
                this.pDirection = value;
                // The value is pushed to every existing child scaler, which pass it on to their
                // own children in the same way.
                foreach (AutoScaler asc in ChildResizers)
                {
                    asc.Direction = value;
                }
            }
        }

        protected bool _Proportionally;
        [Category("Поведение")]
        [Description("Сохранять пропорции элементов при масштабировании.")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool Proportionally
        {
            get { return this._Proportionally; }
            set
            {
                this._Proportionally = value;
                foreach (AutoScaler asc in ChildResizers)
                {
                    asc.Proportionally = value;
                }
            }
        }


        /// <summary>
        /// OriginPoint and OriginSize are taken when a control is attached; each Scale call starts
        /// from them rather than from the current bounds, so repeated resizes do not build up int
        /// truncation.
        /// </summary>
        protected List<AutoScaler> ChildResizers;
        protected Point OriginPoint;
        protected Size OriginSize;

        protected override void OnControlAttached(Control control)
        {
            this.OriginSize = control.Size;
            this.OriginPoint = control.Location;
            // Existing children get scalers right away, and later additions and removals are
            // tracked through these events.
            control.SizeChanged += Control_SizeChanged;
            control.ControlAdded += Control_ControlAdded;
            control.ControlRemoved += Control_ControlRemoved;
            foreach (Control childcontrol in control.Controls)
            {
                this.Control_ControlAdded(childcontrol);
            }
            base.OnControlAttached(control);
        }

        protected override void OnControlDetached(Control control)
        {
            this.OriginSize = Size.Empty;
            this.OriginPoint = Point.Empty;
            control.SizeChanged -= Control_SizeChanged;
            control.ControlAdded -= Control_ControlAdded;
            control.ControlRemoved -= Control_ControlRemoved;
            // Detaching the control also removes every child scaler, clearing each one's Control
            // first.
            while (ChildResizers.Count > 0)
            {
                Control_ControlRemoved(0);
            }
            base.OnControlDetached(control);
        }

        protected virtual void ChildResizers_ChangeActivated(object sender, EventArgs e)
        {
            foreach (AutoScaler asc in this.ChildResizers)
            {
                // Keeps every child scaler's Activated in step with this one's.
                asc.Activated = this.Activated;
            }
        }

        protected void Control_ControlAdded(object sender, ControlEventArgs e)
        {
            Control_ControlAdded(e.Control);
        }
        protected void Control_ControlAdded(Control child)
        {
            // The new scaler takes this one's font, direction and proportion settings at creation
            // time.
            AutoScaler cr = new AutoScaler();
            cr.Control = child;
            cr.ScaleFont = this.ScaleFont;
            cr.Direction = this.Direction;
            cr.Proportionally = this.Proportionally;
            ChildResizers.Add(cr);
        }

        protected void Control_ControlRemoved(object sender, ControlEventArgs e)
        {
            int l = -1;
            // Linear search for the scaler that holds the removed control; a control with no
            // scaler is ignored.
            for (int i = 0; i < ChildResizers.Count; i++)
            {
                if (ChildResizers[i].Control == e.Control)
                {
                    l = i;
                    break;
                }
            }
            if (l > -1)
            {
                Control_ControlRemoved(l);
            }
        }
        protected void Control_ControlRemoved(int index)
        {
            // Clearing Control before removal releases the child scaler from its control.
            ChildResizers[index].Control = null;
            ChildResizers.RemoveAt(index);
        }


        protected void Scale(AutoScaler parent, float scaleXorg, float scaleYorg)
        {
            // Scaling is skipped for a control that is sited in design mode.
            if (this.Control.Site == null || this.Control.Site.DesignMode == false)
            {
                float scaleX = scaleXorg;
                float scaleY = scaleYorg;
                if (this.Proportionally)
                {
                    // Proportional mode uses the smaller ratio for both axes, so the child keeps
                    // its aspect ratio and fits the tighter dimension.
                    float i = Math.Min(scaleX, scaleY); scaleX = i; scaleY = i;
                }
                if (this.ScaleFont && String.IsNullOrEmpty(this.Control.Text) == false)
                {
                    float deltaFontSize;
                    using (Graphics g = Control.CreateGraphics())
                    {
                        deltaFontSize = ViewUtils.GetOptimalFontSize(Control.Font, g, Control.Text, Control.Width, Control.Height, null);
                    }
                    Font f = new Font(this.Control.Font.FontFamily, deltaFontSize);
                    this.Control.Font = f;
                }
                Size size = new Size(OriginSize.Width, OriginSize.Height);
                // Size changes only on the axes chosen by Direction, but the location below is
                // always scaled on both axes.
                if ((Direction & DirectionHV.Horizon) == DirectionHV.Horizon)
                {
                    size.Width = (int)(size.Width * scaleX);
                }
                if ((Direction & DirectionHV.Vertical) == DirectionHV.Vertical)
                {
                    size.Height = (int)(size.Height * scaleY);
                }
                Point loc = new Point();
                loc.X = (int)(this.OriginPoint.X * scaleX);
                loc.Y = (int)(this.OriginPoint.Y * scaleY);
                // The offset centres the uniformly scaled layout, e.g. a parent origin of 200×100
                // resized to 400×150 gives 2 and 1.5, proportional mode uses 1.5, a child at (20,
                // 10) sized 50×20 becomes 75×30 at (30, 15) plus ((400 − 300)/2, 0), which is (80,
                // 15).
                loc.X += (int)((parent.OriginSize.Width * scaleXorg - parent.OriginSize.Width * scaleX) / 2.0f);
                loc.Y += (int)((parent.OriginSize.Height * scaleYorg - parent.OriginSize.Height * scaleY) / 2.0f);
                this.Control.Location = loc;
                this.Control.Size = size;
            }
        }
        protected void Control_SizeChanged(object sender, EventArgs e)
        {
            if (Activated)
            {
                // Ratios are taken against the size at attach time; an original width or height of
                // 0 makes the ratio infinite or NaN.
                float scaleXorg = (float)Control.Size.Width / (float)OriginSize.Width;
                float scaleYorg = (float)Control.Size.Height / (float)OriginSize.Height;

                foreach (AutoScaler asc in ChildResizers)
                {
                    asc.Scale(this, scaleXorg, scaleYorg);
                }
            }
        }



        public AutoScaler() : base()
        {
            this.pScaleFont = false;
            // Starts with both directions and no font scaling, matching the DefaultValue
            // attributes.
            this.pDirection = DirectionHV.Both;
            ChildResizers = new List<AutoScaler>();
            this.ActivatedChanged += ChildResizers_ChangeActivated;
        }
    }
}
