/*
 * Lets the user resize the target control by dragging a band of ResizeBorderWidth pixels along its
 * edges and corners. MouseDown and MouseMove are hooked on the control and, recursively, on every
 * child, following ControlAdded and ControlRemoved, so the band works even where a child covers
 * it. Mouse moves update the cursor for the zone under the pointer. A press in an allowed zone
 * stores ResizeDirection and hooks drag handlers on the pressed control, which recompute location
 * and size on each move until MouseUp removes them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CommClassLib.Utils;

namespace CommClassLib.Controls.Decorators
{
    [Description("Позволяет пользователю изменять размер целевого элемента посредством растягивания его границ.")]
    public class Resizer : CustomDecorator
    {
        [Browsable(true), Category("Поведение"), Description("Размер границы растягивания."), DefaultValue(typeof(float), "8")]
        public float ResizeBorderWidth { get; set; }

        protected override void OnControlAttached(Control control)
        {
            Resize_Subscribe(control);
            base.OnControlAttached(control);
        }
        protected override void OnControlDetached(Control control)
        {
            Resize_Unsubscribe(control);
            base.OnControlDetached(control);
        }

        public Resizer()
        {
            // Matches the DefaultValue attribute of 8, so the designer treats 8 as unchanged. The
            // ActivatedChanged hook refreshes the cursor when the decorator is switched on or off.
            ResizeBorderWidth = 8.0f;
            ActivatedChanged += UpdateCursorView;
        }

        protected Direction8 pAllowedDirections = Direction8.All;
        protected Direction8 ResizeDirection = Direction8.None;

        [Browsable(true), Category("Поведение"), DefaultValue(Direction8.All)]
        public Direction8 AllowedDirections
        {
            get { return pAllowedDirections; }
            set { pAllowedDirections = value; OnAllowedDirectionsChanged(); }
        }
        protected virtual void OnAllowedDirectionsChanged()
        {
            if (AllowedDirectionsChanged != null)
                AllowedDirectionsChanged(this, null);
        }
        public event EventHandler AllowedDirectionsChanged;

        /// <summary>
        /// Corners are tested before edges. Comparisons are strict, so a point exactly on the
        /// band's inner line counts as inside. Example: a 100x50 control with width 8 gives right
        /// 92 and bottom 42, so (95,45) is BottomRight, (50,45) is Bottom and (50,20) is None.
        /// </summary>
        protected Direction8 GetDirection(float x, float y)
        {
            Direction8 result = Direction8.None;

            float left = ResizeBorderWidth;
            float top = ResizeBorderWidth;
            float right = Control.Width - ResizeBorderWidth;
            float bottom = Control.Height - ResizeBorderWidth;


            if (x < left && y < top)
                result = Direction8.TopLeft;
            else if (x > right && y > bottom)
                result = Direction8.BottomRight;

            else if (x > right && y < top)
                result = Direction8.TopRight;
            else if (x < left && y > bottom)
                result = Direction8.BottomLeft;

            else if (x > right)
                result = Direction8.Right;
            else if (x < left)
                result = Direction8.Left;
            else if (y > bottom)
                result = Direction8.Bottom;
            else if (y < top)
                result = Direction8.Top;

            return result;
        }

        #region --- Обработчики событий (изменение размера) ---

        protected void Resize_Subscribe(Control control)
        {
            control.MouseDown += ResizeBegin;
            control.MouseMove += UpdateCursorView;
            foreach (Control con in control.Controls)
                Resize_Subscribe(con);

            control.ControlAdded += Resize_Subscribe;
            control.ControlRemoved += Resize_Unsubscribe;
        }
        protected void Resize_Subscribe(object sender, ControlEventArgs e)
            => Resize_Subscribe(e.Control);
        protected void Resize_Unsubscribe(Control control)
        {
            control.ControlAdded -= Resize_Subscribe;
            control.ControlRemoved -= Resize_Unsubscribe;
            control.MouseDown -= ResizeBegin;
            control.MouseMove -= UpdateCursorView;
            foreach (Control con in control.Controls)
                Resize_Unsubscribe(control, new ControlEventArgs(con));
        }
        protected void Resize_Unsubscribe(object sender, ControlEventArgs e)
            => Resize_Unsubscribe(e.Control);

        protected virtual void ResizeBegin(object sender, EventArgs e)
        {
            if (Activated && !DesignMode)
            {
                // The pointer is mapped into the target's coordinates, not the sender's, so a
                // press on a child is measured against the target's edges.
                System.Drawing.Point org = Control.PointToClient(Control.MousePosition);
                Direction8 dir = GetDirection(org.X, org.Y);
                // Proceeds only when every flag in dir is within AllowedDirections.
                if ((AllowedDirections & dir) == dir)
                {
                    ResizeDirection = dir;
                    Control s = (Control)sender;
                    // Drag handlers go on the pressed control, the same one ResizeFinish later
                    // unhooks them from.
                    s.MouseMove += ResizeProc;
                    s.MouseUp += ResizeFinish;
                }
            }
        }

        protected virtual void ResizeProc(object sender, EventArgs e)
        {
            if (Activated && !DesignMode)
            {
                System.Drawing.Size size = Control.Size;
                System.Drawing.Point location = Control.Location;
                // The cursor is mapped into the parent's coordinates, the same space as Left,
                // Right and Location.
                System.Drawing.Point target = Control.Parent.PointToClient(Cursor.Position);

                #region Вычисления размера когда грань "слева"
                if ((ResizeDirection & Direction8.Left) == Direction8.Left)
                {
                    // The left edge follows the cursor while the right edge stays fixed. For
                    // example, Left=10, Right=110 and cursor X=0 give width 110 at X=0.
                    size.Width = (Control.Right - target.X);
                    location.X = target.X;
                }
                else if ((ResizeDirection & Direction8.Right) == Direction8.Right)
                    size.Width = target.X - Control.Left;
                #endregion

                #region Вычисления размера когда грань "зерху"
                // ResizeDirection is tested against Left, Right, Top and Bottom separately, so a
                // direction changes both dimensions only if it holds both a horizontal and a
                // vertical flag.
                if ((ResizeDirection & Direction8.Top) == Direction8.Top)
                {
                    size.Height = Control.Bottom - target.Y;
                    location.Y = target.Y;
                }
                else if ((ResizeDirection & Direction8.Bottom) == Direction8.Bottom)
                    size.Height = target.Y - Control.Top;
                #endregion

                // Both dimensions must be strictly larger than MinimumSize. Otherwise the whole
                // step, location included, is skipped, so a left or top drag past the minimum does
                // not slide the control.
                if (Control.MinimumSize.Width < size.Width && Control.MinimumSize.Height < size.Height)
                {
                    Control.Location = location;
                    Control.Size = size;
                }
            }
        }

        protected virtual void ResizeFinish(object sender, EventArgs e)
        {
            // There is no Activated check here, so drag handlers are removed even if the decorator
            // was switched off mid-drag.
            Control s = (Control)sender;
            s.MouseUp -= ResizeFinish;
            s.MouseMove -= ResizeProc;
            UpdateCursorView(sender, e);
        }

        protected virtual void UpdateCursorView(object sender, EventArgs e)
        {
            // While the decorator is inactive or in design mode, dir stays None. That yields the
            // Default cursor when None passes the mask test below.
            Direction8 dir = Direction8.None;
            if (Activated && !DesignMode)
            {
                System.Drawing.Point org = Control.PointToClient(Control.MousePosition);
                dir = GetDirection(org.X, org.Y);
            }

            if ((AllowedDirections & dir) == dir)
            {
                if (dir == Direction8.TopLeft || dir == Direction8.BottomRight)
                    Control.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                else if (dir == Direction8.BottomLeft || dir == Direction8.TopRight)
                    Control.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                else if (dir == Direction8.Left || dir == Direction8.Right)
                    Control.Cursor = System.Windows.Forms.Cursors.SizeWE;
                else if (dir == Direction8.Top || dir == Direction8.Bottom)
                    Control.Cursor = System.Windows.Forms.Cursors.SizeNS;
                else Control.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        #endregion
    }
}
