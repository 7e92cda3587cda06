/*
 * Base component that links to one target Control and tracks the Form that holds it, for
 * subclasses that add behaviour to that control. Setting Control raises ControlDetached for the
 * old control and ControlAttached for the new one. The constructor routes both events to SetForm,
 * which walks up the parent chain to the form and hooks its Load, so the decorator's own Load
 * event fires with it. Subclasses override OnControlAttached and OnControlDetached to hook the
 * control's events and must call the base method, or the form is never resolved.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CommClassLib.Utils;

namespace CommClassLib.Controls.Decorators
{
    public class CustomDecorator : Component
    {
        private IContainer components = null;

        public CustomDecorator()
        {
            InitializeComponent();

            ControlAttached += ControlChanged_SetForm;
            ControlDetached += ControlChanged_SetForm;

            // Set through the field, not the property, so no ActivatedChanged is raised during
            // construction.
            pActivated = true;
        }

        protected Form pForm;
        protected Control pControl;
        protected bool pActivated;

        protected Form Form
        {
            get { return pForm; }
            set
            {
                // FormChanged is raised on every assignment, even when the same form is set again.
                var oldForm = pForm; pForm = value;
                OnFormChanged(oldForm, value);
            }
        }

        public event ChangedEventHandler<Form> FormChanged;
        protected virtual void OnFormChanged(Form o, Form n)
        {
            if (FormChanged != null)
                FormChanged.Invoke(this, new ChangedEventArgs<Form>(o, n));
        }

        protected void SetForm(Control control)
        {
            if (control != null)
                Form = FindForm(control);
            else
                Form = null;

            if (Form != null)
                Form.Load += OnLoad;
        }
        /// <summary>
        /// Walks up Parent recursively. If the top control has no parent yet, it returns null and
        /// waits for ParentChanged on that control. Example: a button inside a panel that is not
        /// yet on a form hooks the panel; once the panel is added, the handler retries from the
        /// panel.
        /// </summary>
        protected Form FindForm(Control control)
        {
            Form result = null;

            if (control is Form)
                result = (Form)control;
            else if ((control).Parent != null)
                result = FindForm((control).Parent);
            else
                (control).ParentChanged += LastParent_ParentChanged;

            return result;
        }
        private void LastParent_ParentChanged(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            // Removed first so the handler runs once per wait. SetForm may hook a higher parent
            // again if this one is still not on a form.
            control.ParentChanged -= LastParent_ParentChanged;

            SetForm(control);
        }

        protected void ControlChanged_SetForm(object sender, ValueEventArgs<Control> e)
        {
            SetForm(e.Value);
        }

        #region --- Публичный интерфейс ---

        [Category("Поведение")]
        [DefaultValue(null)]
        [Description("Элемент управления, на который влияет данный декоратор.")]
        [Browsable(true)]
        public Control Control
        {
            get { return pControl; }
            set
            {
                // Detach runs before the field changes, so its handlers still see the old control
                // and can resolve its form.
                if (pControl != null)
                    OnControlDetached(pControl);

                pControl = value;

                if (pControl != null)
                    OnControlAttached(pControl);
            }
        }

        [Category("Поведение")]
        [DefaultValue(true)]
        [Description("Определяет, активен ли функционал декоратора.")]
        [Browsable(true)]
        public virtual bool Activated
        {
            get { return pActivated; }
            set
            {
                if (!(pActivated == value))
                {
                    bool newValue = value;
                    bool oldValue = pActivated;
                    pActivated = value;
                    OnActivatedChanged(newValue, oldValue);
                }
            }
        }

        public event ChangedEventHandler<bool> ActivatedChanged;
        protected virtual void OnActivatedChanged(bool n, bool o)
        {
            if (ActivatedChanged != null)
                ActivatedChanged.Invoke(this, new ChangedEventArgs<bool>(n, o));
        }

        private void OnLoad_Activate(object sender, EventArgs e)
        {
            Activated = true;
        }

        public event ValueEventHandler<Control> ControlAttached;
        protected virtual void OnControlAttached(Control control)
        {
            if (ControlAttached != null)
                ControlAttached.Invoke(this, new ValueEventArgs<Control>(control));
        }

        public event ValueEventHandler<Control> ControlDetached;
        protected virtual void OnControlDetached(Control control)
        {
            if (ControlDetached != null)
                ControlDetached.Invoke(this, new ValueEventArgs<Control>(control));
        }

        #endregion

        public event EventHandler Load;
        private void OnLoad(object sender, EventArgs e)
        {
            if (Load != null) Load(this, e);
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
            this.components = new System.ComponentModel.Container();
        }
    }
}
