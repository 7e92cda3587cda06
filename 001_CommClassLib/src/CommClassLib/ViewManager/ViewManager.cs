/*
 * Holds one process-wide registry of forms keyed by ViewManFormKeyInfo and manages their lifetime.
 * show_form creates a form of the key's type on first request, stores it and attaches closing
 * handlers chosen by the key's designation, and later requests reuse the stored instance. Closing
 * the main form or a start form runs the shutdown path once and raises ViewManClosedDelegate. If
 * device settings have changed, closing the main form is diverted to a registered ending form
 * instead. Refresh requests are posted to forms on their own UI thread.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using CommClassLib.Device;

namespace CommClassLib.ViewManager
{
    public class ViewManager
    {
        /// <summary>
        /// Once set it stays true for the life of the singleton.
        /// </summary>
        bool ResourcesClosed = false;
        /// <summary>
        /// Its change flags decide whether closing the main form is diverted to the ending form.
        /// </summary>
        private CommClassLib.Device.Device_t device = CommClassLib.Device.Device_t.Instance;
        //------------------------------------------------------------------------------
        //######################################
        //Delegates definition block
        //######################################
        public delegate void OnRefreshView(t_view_man_refresh_view_type _type);
        public delegate void OnViewManClosed();
        //######################################

        //######################################
        //Events definition block
        //######################################
        public OnRefreshView RefreshViewDelegate; // refresh data
        /// <summary>
        /// Invoked once, after CloseResources, from ViewManClosed.
        /// </summary>
        public OnViewManClosed ViewManClosedDelegate;
        //######################################
        //------------------------------------------------------------------------------
        private ViewManager()
        {
            // Private, so the only instance is the one created by Instance.
            ApplicationForms = new Dictionary<ViewManFormKeyInfo, Form>();
            RegisteredFormTypes = new List<ViewManFormKeyInfo>();
        }
        /// <summary>
        /// Posts RefreshViewDelegate with BeginInvoke to the stored form that is its target, so the
        /// refresh runs on that form's UI thread and this call does not wait. Nothing happens when
        /// no delegate is set or its target is not a stored form.
        /// </summary>
        public void NeedRefreshView(t_view_man_refresh_view_type _type)
        {
            if (RefreshViewDelegate != null)
            {
                // расходятся по формам
                foreach (ViewManFormKeyInfo _key in ApplicationForms.Keys)
                {
                    Form frm = ApplicationForms[_key];
                    if (RefreshViewDelegate.Target.Equals(frm))
                    {
                        ApplicationForms[_key].BeginInvoke(RefreshViewDelegate, new object[] { _type });
                    }
                }
            }

        }

        private void ViewManClosed()
        {
            // проверка  - если уже запускали закрытие этого окна - не вызываем его
            // такое возможно тогда, когда сторонние программные процессы вызывают метод закрытия
            // MANUALLY а потом - еще раз - от событий закрытия форм
            if (!ResourcesClosed)
            {
                ResourcesClosed = true;
                // Resources are closed before the listener is called, so ViewManClosedDelegate
                // handlers already see them closed.
                CloseResources();

                if (ViewManClosedDelegate != null)
                {
                    ViewManClosedDelegate();
                }
            }
        }

        /// <summary>
        /// The image is replaced by a copy scaled to _width by _height, and the text sits below it.
        /// </summary>
        public static ToolStripButton CreateToolStripButton(Image _image, string _text, int _width, int _height)
        {
            ToolStripButton b = new ToolStripButton(_text, _image);
            b.Image = ResizeImage(_image, _width, _height);
            b.TextImageRelation = TextImageRelation.ImageAboveText;
            b.Text = _text;
            return b;
        }

        /// <summary>
        /// Stretches the source onto a new bitmap of exactly the given size with bicubic
        /// interpolation, without keeping the aspect ratio; the returned bitmap is new and belongs
        /// to the caller.
        /// </summary>
        public static Image ResizeImage(Image _img, int _width, int _height)
        {
            Image _res;
            Bitmap result = new Bitmap(_width, _height);
            Graphics g = Graphics.FromImage(result);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(_img, 0, 0, _width, _height);
            g.Dispose();
            _res = result;
            return _res;
        }

        /// <summary>
        /// Created on first access; every caller shares this instance and its form registry.
        /// </summary>
        static public ViewManager Instance
        {
            get { return instance ?? (instance = new ViewManager()); }
        }
        //------------------------------------------------------------------------------
        public string GetLibAssemblyVersion()
        {
            // Reports the version of the assembly that contains this class, not of the calling
            // application.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        private Type GetRegisteredFormTypeByDesignation(t_view_man_form_designation _des)
        {
            Type _type = null;
            ViewManFormKeyInfo _key = RegisteredFormTypes.Find(x => x._des == _des);
            // A found entry whose designation is 0 is treated as not registered and yields null.
            if (_key._des != 0)
            {
                _type = _key._type;
            }
            return _type;
        }
        //------------------------------------------------------------------------------
        public bool CloseForm(object sender, ViewManFormKeyInfo _formkey)
        {
            bool bRes = false;
            // IsSubclassOf is strict, so a sender whose type is exactly Form does not pass.
            // Closing fires the form's FormClosing and FormClosed handlers, and true is returned
            // even if a handler cancels the close.
            if (sender.GetType().IsSubclassOf(typeof(Form)))
            {
                if (ApplicationForms.Keys.Contains(_formkey))
                {
                    Form modal = ApplicationForms[_formkey];
                    modal.Close();
                    bRes = true;
                }
            }
            return bRes;
        }
        public object ShowForm(object sender, ViewManFormKeyInfo _formkey, bool _hide_others)
        {
            object _res = null;
            if (sender.GetType().IsSubclassOf(typeof(Form)))
            {
                // прячем все другие формы
                if (_hide_others)
                {
                    Form modal = sender as Form;
                    modal.Hide();
                    foreach (ViewManFormKeyInfo _key in ApplicationForms.Keys)
                    {
                        if (_key._des != t_view_man_form_designation.view_man_form_types_main)
                        {
                            ApplicationForms[_key].Hide();
                        }
                    }
                }
                _res = show_form(_formkey, true);
            }
            return _res;
        }
        public object ShowForm(ViewManFormKeyInfo _formkey)
        {
            return show_form(_formkey, true);
        }
        public object ShowForm(ViewManFormKeyInfo _formkey, bool visible)
        {
            return show_form(_formkey, visible);
        }
        /// <summary>
        /// Compares designation, name and type field by field instead of through the dictionary's
        /// own key lookup.
        /// </summary>
        private bool FormAlreadyCreated(ViewManFormKeyInfo _formkey)
        {
            foreach (ViewManFormKeyInfo _key in ApplicationForms.Keys)
            {
                if (_key._des == _formkey._des &&
                    _key._name == _formkey._name &&
                    _key._type == _formkey._type)
                {
                    return true;
                }
            }
            return false;
        }
        private object show_form(ViewManFormKeyInfo _formkey, bool visible)
        {
            Form form = null;

            // A stored form is reused. Otherwise one is created from _formkey._type with its
            // parameterless constructor, and that type must derive from Form.
            if (ApplicationForms.Keys.Contains(_formkey))
            {
                form = ApplicationForms[_formkey];
                if(visible) form.Show();
            }
            else
            {
                form = Activator.CreateInstance(_formkey._type) as Form;
                // Start forms get handlers that shut the manager down on close; every other
                // designation gets the handlers that unregister the form and treat the main form
                // specially.
                switch (_formkey._des)
                {
                    case t_view_man_form_designation.view_man_form_types_start:
                        form.FormClosing += new FormClosingEventHandler(_start_FormClosing);
                        form.FormClosed += new FormClosedEventHandler(_start_FormClosed);
                        break;

                    default:
                        form.FormClosed += new FormClosedEventHandler(_form_FormClosed);
                        form.FormClosing += new FormClosingEventHandler(_form_FormClosing);
                        break;
                }

                // Name must come from the key because _form_FormClosed finds the registry entry by
                // form Name and type.
                form.Name = _formkey._name;
                form.Tag = _formkey._des;
                ApplicationForms.Add(_formkey, form);

                // With visible false the form is created and registered but stays hidden until a
                // later ShowForm call.
                if (visible) form.Show();
            }
            return form;
        }
        //------------------------------------------------------------------------------
        // автоматически вызываются события закрытия дочерних, модальных и немодальных форм
        // при их закрытии меняем данные в коллекции этих форм
        // при закрытии главной формы - вызываются к закрытию все остальные формы - и также удаляются из коллекции
        private void _form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form modal = sender as Form;
            foreach (ViewManFormKeyInfo _key in ApplicationForms.Keys)
            {
                // не метод this.Name возвращает имя формы, его надо вызывать у Form свойства Name - как ниже делаем
                if (_key._name == modal.Name && _key._type == modal.GetType())
                {
                    // The break right after Remove is required, because enumerating Keys again
                    // after the dictionary changed would throw.
                    ApplicationForms.Remove(_key);
                    //если главное окно - то закроем все ресурсы при закрытии этого окна
                    if (_key._des == t_view_man_form_designation.view_man_form_types_main)
                    {
                        ViewManClosed();
                    }
                    break;
                }
            }
        }
        //валится по очереди - от самого главного окна к подчиненным
        private void _form_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form modal = sender as Form;
            foreach (ViewManFormKeyInfo _key in ApplicationForms.Keys)
            {
                // Only the main form's closing is examined; other forms close normally.
                if (_key._name == modal.Name && _key._type == modal.GetType() && _key._des == t_view_man_form_designation.view_man_form_types_main)
                {
                    // If either flag is set and an ending form type is registered, the ending form
                    // is shown and the close is cancelled, so the main form stays open but hidden.
                    // Without an ending type the close goes ahead.
                    if (device.CommonDevInfo.isSettingsWasChanged || device.CommonDevInfo.isCommMXWasChanged)
                    {
                        Type _end_type = GetRegisteredFormTypeByDesignation(t_view_man_form_designation.view_man_form_types_ending);
                        if (_end_type != null)
                        {
                            ShowForm(modal, new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_ending, "EndingForm", _end_type), true);
                            e.Cancel = true;
                        }
                    }
                    break;
                }
            }
        }

        private void _start_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void _start_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing a start form shuts the manager down the same way as closing the main form.
            ViewManClosed();
        }
        public void CloseResources()
        {
        }

        /// <summary>
        /// Holds every form created by show_form until its FormClosed handler removes it; reuse
        /// depends on the dictionary's key comparison.
        /// </summary>
        IDictionary<ViewManFormKeyInfo, Form> ApplicationForms; // сохранение форм
        static private ViewManager instance = null;
        /// <summary>
        /// Searched for the ending form type when the main form closes; without an ending entry the
        /// main form simply closes.
        /// </summary>
        public List<ViewManFormKeyInfo> RegisteredFormTypes = null;
    }
}
