/*
 * Shows and hides a DropDownControl next to a target Control. A click on the target toggles the
 * drop-down's visibility, and moving or resizing the target moves it to the chosen corner. It is
 * hidden when the form loads and on a mouse press on any other control of the form. The press
 * handling is hooked recursively on every control under the form except the target and drop-down
 * subtrees, and it follows ControlAdded and ControlRemoved. When the decorator's form changes, the
 * hooks move from the old form to the new one. The exclusions are tested at hooking time, so they
 * use whatever Control and DropDownControl hold at that moment.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.Controls.Decorators
{
    [Description("При нажатии пользователя на целевой элемент, рядом будет показан указанный разработчиком выпадающий элемент.")]
    [DesignerCategory("Декораторы")]
    public class DropDown : CustomDecorator
    {
        protected DropDownAlignment pDropDownAlignment;
        protected Control pDropDownControl;

        #region --- Публичный интерфейс ---

        [Category("Поведение")]
        [DefaultValue(DropDownAlignment.TopLeft)]
        [Description("Выравнивание выпадающего элемента управления.")]
        [Browsable(true)]
        public DropDownAlignment DropDownAlignment
        {
            get { return pDropDownAlignment; }
            // Repositions right away. The handler ignores sender and args, so passing this and
            // null is enough.
            set { pDropDownAlignment = value; DropDownControl_SetLocation(this, null); }
        }

        protected override void OnControlAttached(Control control)
        {
            control.LocationChanged += DropDownControl_SetLocation;
            control.SizeChanged += DropDownControl_SetLocation;
            control.Click += Control_Clicked;
            base.OnControlAttached(control);
        }
        protected override void OnControlDetached(Control control)
        {
            control.LocationChanged -= DropDownControl_SetLocation;
            control.SizeChanged -= DropDownControl_SetLocation;
            control.Click -= Control_Clicked;
            base.OnControlDetached(control);
        }
   
        [Category("Поведение")]
        [DefaultValue(null)]
        [Description("Элемент управления, который будет показываться при нажатии на целевой элемент.")]
        [Browsable(true)]
        public Control DropDownControl
        {
            get { return pDropDownControl; }
            set { pDropDownControl = value; }
        }

        #endregion

        /// <summary>
        /// The target is skipped so a hide on MouseDown does not undo its Click toggle on the same
        /// press. The drop-down is skipped so clicks inside it keep it open.
        /// </summary>
        private void DropDownControl_SubscribeHide(Control control)
        {
            if (control != Control && control != DropDownControl)
            {
                control.MouseDown += DropDownControl_Hide;
                control.ControlAdded += DropDownControl_SubscribeHide;
                control.ControlRemoved += DropDownControl_UnsubscribeHide;
                for (int i = 0; i < control.Controls.Count; i++) 
                {
                    Control c = control.Controls[i];
                    DropDownControl_SubscribeHide(c);
                }
            }
        }
        private void DropDownControl_UnsubscribeHide(Control control)
        {
            // Only the target is skipped. Removing a handler that was never added has no effect,
            // so unhooking the drop-down subtree changes nothing.
            if (control != Control)
            {
                control.MouseDown -= DropDownControl_Hide;
                control.ControlAdded -= DropDownControl_SubscribeHide;
                control.ControlRemoved -= DropDownControl_UnsubscribeHide;
                for (int i = 0; i < control.Controls.Count; i++)
                {
                    Control c = control.Controls[i];
                    DropDownControl_UnsubscribeHide(c);
                }
            }
        }
        private void DropDownControl_SubscribeHide(object sender, ControlEventArgs e)
            => DropDownControl_SubscribeHide(e.Control);
        private void DropDownControl_UnsubscribeHide(object sender, ControlEventArgs e)
            => DropDownControl_UnsubscribeHide(e.Control);

        private void HideDropDownOnLoad(object sender, EventArgs e)
        {
            if (DropDownControl != null)
                DropDownControl.Visible = false;
        }
        public DropDown() : base()
        {
            Load += HideDropDownOnLoad;
        }

        protected override void OnFormChanged(Form o, Form n)
        {
            if (o != null)
                DropDownControl_UnsubscribeHide(o);
            if (n != null)
                DropDownControl_SubscribeHide(n);
            base.OnFormChanged(o, n);
        }

        #region --- Обработчики событий ---

        private void DropDownControl_Hide(object sender, EventArgs e)
        {
            if (Activated && !DesignMode && DropDownControl != null)
                DropDownControl.Visible = false;
        }

        /// <summary>
        /// Both this toggle and the hide check Activated, so an inactive decorator leaves
        /// visibility as it is.
        /// </summary>
        private void Control_Clicked(object sender, EventArgs e)
        {
            if (Activated && !DesignMode && DropDownControl != null)
                DropDownControl.Visible = !DropDownControl.Visible;
        }

        private void DropDownControl_SetLocation(object sender, EventArgs e)
        {
            if (Activated && !DesignMode)
                if (DropDownControl != null)
                {
                    // Any alignment not matched below leaves the location at 0,0. Example: target
                    // Left=10, Top=20, Right=110, Bottom=45 and drop-down width 60 give TopLeft
                    // (10,20), BottomLeft (10,45), TopRight (50,20) and BottomRight (50,45). These
                    // are the target's coordinates in its parent, so they line up when both
                    // controls share one parent.
                    System.Drawing.Point loc = System.Drawing.Point.Empty;

                    switch (DropDownAlignment)
                    {
                        case DropDownAlignment.TopLeft:
                            loc = new System.Drawing.Point(Control.Left, Control.Top);
                            break;
                        case DropDownAlignment.BottomLeft:
                            loc = new System.Drawing.Point(Control.Left, Control.Bottom);
                            break;
                        case DropDownAlignment.TopRight:
                            loc = new System.Drawing.Point(Control.Right - DropDownControl.Width, Control.Top);
                            break;
                        case DropDownAlignment.BottomRight:
                            loc = new System.Drawing.Point(Control.Right - DropDownControl.Width, Control.Bottom);
                            break;
                    }
                    DropDownControl.Location = loc;
                }
        }

        #endregion
    }
}
