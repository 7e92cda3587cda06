/*
 * Base class for viewers that show an array as a grid of per-element controls inside a collapsible
 * ShowHideControl. Its header strip (pan_Hider) holds a one-for-all checkbox and a shared value
 * control. Subclasses supply three hooks: they build an element control, load a value into the
 * shared control, and push the shared value into every element. SetValuesToComponents rebuilds the
 * grid from array_to_view and syncs the checkbox with IsOneForAll. It then calls CalcLocParams for
 * rows and height and SetLocations for positions. Checking the box needs a Yes from the
 * confirmation dialog, and unchecking it copies the shared value into all elements. Subclass
 * constructors must create lst_cntrls_values and cntrl_val_to_all before calling InitCheckboxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.Reflection;

namespace CommClassLib.UserControls
{
    public abstract class ArrayViewerAbstract : ShowHideControl
    {
        /// <summary>
        /// AlwaysOpen cannot collapse and has no shared control; CanHide collapses and starts
        /// closed; CanHideWithOneForAll also shows the checkbox and shared control, but only when
        /// editing is enabled.
        /// </summary>
        public enum ArrayViewerViewType
        {
            AlwaysOpen,
            CanHide,
            CanHideWithOneForAll

        }

        public ArrayViewerViewType viewType;
        public enum ArrayViewerEditType
        {
            EditEnable,
            EditDisable
        }

        /// <summary>
        /// Default caption of the one-for-all checkbox.
        /// </summary>
        private const string CHBX_ONEFORALL_DEF_TXT = "Применить для всех";


        bool numColumnsIsFixed = false;
        protected int num_columns = 1;
        protected int num_rows = 1;
        /// <summary>
        /// Grid height from CalcLocParams: rows times an element's minimum height plus the top and
        /// bottom padding.
        /// </summary>
        protected int base_height = 0;

        protected CheckBox chb_one_for_all;
        protected Control cntrl_val_to_all;

        protected const int CB_CHB_SPACE = 10;

        protected int num_start = 0;

        protected const int BOTTOM_SPACE = 10;

        protected const int interval = 5;
        public const int MIN_WIDTH = 300;
        protected const int LEFT_PADDING = 14;
        protected const int TOP_PADDING = 7;
        protected const int RIGHT_PADDING = 5;


        /// <summary>
        /// One control per array element, in index order; SetLocations and the subclasses index it
        /// in step with array_to_view.
        /// </summary>
        protected List<Control> lst_cntrls_values;

        protected ArrayViewerEditType ena_edit = ArrayViewerEditType.EditEnable;


        protected Type t_arr;

        /// <summary>
        /// Elements are boxed in the subclass's type, and each subclass casts them back.
        /// </summary>
        protected object[] array_to_view;


        public ArrayViewerViewType ViewType
        {
            get { return viewType; }
            set
            {
                viewType = value;
                SetViewType();
            }
        }


        /// <summary>
        /// With editing disabled, CanHideWithOneForAll is downgraded to CanHide in the field
        /// itself, so ViewType reports CanHide and SetValuesToComponents skips the checkbox sync.
        /// </summary>
        private void SetViewType()
        {
            switch (viewType)
            {
                case ArrayViewerViewType.AlwaysOpen:
                    cntrl_val_to_all.Enabled = false;
                    cntrl_val_to_all.Visible = false;
                    chb_one_for_all.Visible = false;
                    chb_one_for_all.Checked = false;
                    CanChangeState = false;
                    OpenCloseState = enumOpenCloseState.AlwaysOpen;
                    break;

                case ArrayViewerViewType.CanHide:
                    cntrl_val_to_all.Enabled = false;
                    cntrl_val_to_all.Visible = false;
                    chb_one_for_all.Visible = false;
                    chb_one_for_all.Checked = false;
                    CanChangeState = true;
                    OpenCloseState = enumOpenCloseState.Close;
                    break;

                case ArrayViewerViewType.CanHideWithOneForAll:


                    if (ena_edit == ArrayViewerEditType.EditEnable)
                    {
                        cntrl_val_to_all.Enabled = true;
                        cntrl_val_to_all.Visible = true;
                        chb_one_for_all.Visible = true;
                    }
                    else
                    {
                        cntrl_val_to_all.Enabled = false;
                        cntrl_val_to_all.Visible = false;
                        chb_one_for_all.Visible = false;
                        chb_one_for_all.Checked = false;
                        viewType = ArrayViewerViewType.CanHide;
                    }
                    CanChangeState = true;
                    OpenCloseState = enumOpenCloseState.Close;
                    break;
            }
        }

        private void SetOneForAllTxt(string txt)
        {
            chb_one_for_all.Text = txt;
        }


        public bool NumColumnsIsFixed
        {
            get { return numColumnsIsFixed; }
            set { numColumnsIsFixed = value; }
        }

        public enum location_types
        {
            horizontal_numeration,
            vertical_numeration
        }

        public delegate void OnHidedChangedDelegate(Control sender, enumOpenCloseState hide);

        public delegate void OneForAllChangedDelegate(Control sender, bool oneforall);

        protected location_types location_Types = location_types.horizontal_numeration;
        public location_types Location_Types
        {
            get { return location_Types; }
            set
            {
                location_Types = value;
                SetLocations();
            }
        }

        /// <summary>
        /// Raised at the end of Chb_CheckedChanged with the new checkbox state.
        /// </summary>
        public OneForAllChangedDelegate On_OneForAllChanged;
        /// <summary>
        /// Raised by a header click or Close, but only while one-for-all is off.
        /// </summary>
        public OnHidedChangedDelegate On_HideChanged;

        protected void InitCheckboxes(int _num_start, ArrayViewerViewType _viewType)
        {
            InitCheckboxes(_num_start, _viewType, ArrayViewerEditType.EditEnable);
        }

        /// <summary>
        /// ViewType is assigned last because SetViewType needs the checkbox, ena_edit and the
        /// subclass's shared control to exist.
        /// </summary>
        protected void InitCheckboxes(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            chb_one_for_all = new CheckBox();
            chb_one_for_all.AutoSize = true;
            chb_one_for_all.Text = CHBX_ONEFORALL_DEF_TXT;
            // Clicks do not toggle the box by themselves; Chb_Click sets Checked, so checking can
            // require confirmation.
            chb_one_for_all.AutoCheck = false;
            chb_one_for_all.CheckedChanged += Chb_CheckedChanged;
            pan_Hider.Click += Pan_Hider_Click;
            chb_one_for_all.Click += Chb_Click;
            pan_Hider.Controls.Add(chb_one_for_all);


            num_start = _num_start;
            ena_edit = _ena_edit;
            ViewType = _viewType;
        }

        /// <summary>
        /// Passes on the current open/close state; while one-for-all is on, the header click raises
        /// nothing.
        /// </summary>
        private void Pan_Hider_Click(object sender, EventArgs e)
        {
            if (!OneForAll)
                On_HideChanged?.Invoke(this, OpenCloseState);
        }
        /// <summary>
        /// Has no effect while one-for-all is on, because the grid is kept closed then.
        /// </summary>
        public void Close()
        {
            if (!OneForAll)
            {
                OpenCloseState = enumOpenCloseState.Close;
                On_HideChanged?.Invoke(this, OpenCloseState);
            }
        }

        /// <summary>
        /// Positions every element, the shared control and the checkbox, then sets MaxHeight to
        /// header plus grid.
        /// </summary>
        protected void SetLocations()
        {
            if ((lst_cntrls_values != null))
            {
                if ((lst_cntrls_values.Count > 0))
                {
                    // Example: Width 314 and 3 columns give w = 100; with 7 elements CalcLocParams
                    // gives 3 rows, and a 25-pixel element height gives base_height 92 and h = 25.
                    int w = (this.Width - LEFT_PADDING) / num_columns;
                    int h = (base_height - BOTTOM_SPACE - TOP_PADDING) / num_rows;
                    for (int i = 0; i < lst_cntrls_values.Count; i++)
                    {
                        {
                            // Each element is reset to its minimum size before it is placed.
                            lst_cntrls_values[i].Size = lst_cntrls_values[i].MinimumSize;
                            if (num_columns > 1)
                            {
                                // горизонтальная нумерация, выводятся n столбцов по m полей в each из них.
                                if (location_Types == location_types.horizontal_numeration)
                                {
                                    // Row-major order: element 5 with 3 columns lands in column 2,
                                    // row 1, i.e. x = 214, y = 32.
                                    lst_cntrls_values[i].Location = new Point(((i % num_columns) * w) + LEFT_PADDING, ((i / num_columns) * h) + TOP_PADDING);
                                }
                                else
                                {
                                    // вертикальная нумерация, выводятся m столбцов по n полей в each из них.
                                    lst_cntrls_values[i].Location = new Point(((i / num_rows) * w) + LEFT_PADDING, ((i % num_rows) * h) + TOP_PADDING);
                                }
                            }
                            else
                            {
                                // With one column, elements are right-aligned and stacked one per
                                // row.
                                lst_cntrls_values[i].Location = new Point(this.Width - lst_cntrls_values[i].Width - RIGHT_PADDING, i * h + TOP_PADDING);
                            }
                        }
                    }
                    // Centres the shared control vertically in the header, right-aligned; the
                    // checkbox sits CB_CHB_SPACE to its left.
                    int h4_valToAllHider = (pan_Hider.Height - cntrl_val_to_all.Height) / 2;
                    cntrl_val_to_all.Location = new Point(this.Width - cntrl_val_to_all.Width - RIGHT_PADDING, h4_valToAllHider);
                    chb_one_for_all.Location = new Point(cntrl_val_to_all.Location.X - CB_CHB_SPACE - chb_one_for_all.Width, (pan_Hider.Height - chb_one_for_all.Height) / 2);
                    MaxHeight = pan_Hider.Height + base_height;
                    // Only an Open or AlwaysOpen state is assigned again after MaxHeight changes;
                    // a closed grid stays closed.
                    if (OpenCloseState == enumOpenCloseState.Open)
                    {
                        OpenCloseState = enumOpenCloseState.Open;
                    }
                    else if (OpenCloseState == enumOpenCloseState.AlwaysOpen)
                    {
                        OpenCloseState = enumOpenCloseState.AlwaysOpen;

                    }

                }
            }
        }
        /// <summary>
        /// Fits as many columns as minimum-width elements allow, e.g. 250 / 80 gives 3. A result of
        /// 0 keeps the old count but still relays out. Needs built element controls.
        /// </summary>
        public void SetNumColumnsByWidth(int width)
        {
            if (array_to_view.Length > 0)
            {
                int new_num_columns = width / lst_cntrls_values[0].MinimumSize.Width;
                Num_columns = new_num_columns;
            }
        }

        public void SetNumColumnsByWidth()
        {
            if (array_to_view.Length > 0)
            {
                int new_num_columns = this.Width / lst_cntrls_values[0].MinimumSize.Width;
                Num_columns = new_num_columns;
            }
        }

        /// <summary>
        /// Zero or negative values keep the current count, but positions are still recomputed.
        /// </summary>
        public int Num_columns
        {
            get => num_columns;
            set
            {
                if (value > 0)
                {
                    num_columns = value;
                    CalcLocParams();
                }
                SetLocations();
            }
        }
        /// <summary>
        /// Rows are a ceiling division, e.g. 7 elements in 3 columns give 3 rows; the width is also
        /// raised to at least MIN_WIDTH.
        /// </summary>
        public void CalcLocParams()
        {
            if (array_to_view?.Length > 0)
            {
                num_rows = array_to_view.Length / num_columns;
                if (array_to_view.Length % num_columns > 0)
                {
                    num_rows++;
                }
                base_height = lst_cntrls_values[0].MinimumSize.Height * num_rows + BOTTOM_SPACE + TOP_PADDING;
                if (Width < MIN_WIDTH)
                {
                    Width = MIN_WIDTH;
                }



            }
        }
        public bool OneForAll
        {
            get => chb_one_for_all.Checked;
        }

        /// <summary>
        /// True for a null, empty or one-element array; otherwise every element must equal the
        /// first.
        /// </summary>
        protected bool IsOneForAll()
        {
            bool ret = true;
            if (array_to_view != null)
            {
                for (int i = 1; i < array_to_view.Length; i++)
                {
                    if (!ReflectionCommon.AreValuesEqual(array_to_view[0], array_to_view[i]))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Turning one-for-all on needs a Yes in the confirmation dialog; turning it off does not.
        /// </summary>
        protected void Chb_Click(object sender, EventArgs e)
        {
            if (!chb_one_for_all.Checked)
            {
                if (EnableChanges())
                {
                    chb_one_for_all.Checked = true;
                }
            }
            else
            {
                chb_one_for_all.Checked = false;
            }

        }
        /// <summary>
        /// Shows a modal Yes/No warning that all values of the field will change; returns true only
        /// for Yes.
        /// </summary>
        protected bool EnableChanges()
        {
            string text = "Вы собираетесь изменить ВСЕ значения поля. Продолжить?";
            string caption = "Внимание!";

            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(text, caption, buttons);
            return (result == System.Windows.Forms.DialogResult.Yes);
        }

        /// <summary>
        /// Turning on collapses and locks the grid and loads element 0 into the shared control, so
        /// the array must not be empty.
        /// </summary>
        protected void Chb_CheckedChanged(object sender, EventArgs e)
        {
            if (chb_one_for_all.Checked)
            {
                OpenCloseState = enumOpenCloseState.Close;
                CanChangeState = false;
                cntrl_val_to_all.Visible = true;
                SetValueValToAllCntrl(array_to_view[0]);

            }
            else
            {
                CanChangeState = true;
                // Turning off writes the shared value into every element before the grid can be
                // opened again.
                SetValuesToLstCntrlsFromValToAllCntrl();
            }
            cntrl_val_to_all.Visible = chb_one_for_all.Checked;
            CalcLocParams();
            SetLocations();

            On_OneForAllChanged?.Invoke(this, chb_one_for_all.Checked);
        }

        protected abstract void SetValueValToAllCntrl(object value);
        protected abstract void SetValuesToLstCntrlsFromValToAllCntrl();
        protected abstract Control CreateCntrlForLst(int i);

        /// <summary>
        /// Disposes the old element controls and builds new ones from array_to_view. With an empty
        /// array the grid is just cleared and the layout is left as it was.
        /// </summary>
        protected void SetValuesToComponents()
        {
            for (int i = lst_cntrls_values.Count - 1; i >= 0; i--)
            {
                panControls.Controls.Remove(lst_cntrls_values[i]);
                lst_cntrls_values[i].Dispose();
            }
            lst_cntrls_values = new List<Control>();
            if (array_to_view.Length > 0)
            {
                for (int i = 0; i < array_to_view.Length; i++)
                {
                    Control ctrl_val = CreateCntrlForLst(i);
                    lst_cntrls_values.Add(ctrl_val);
                }
                for (int i = lst_cntrls_values.Count - 1; i >= 0; i--)
                {
                    panControls.Controls.Add(lst_cntrls_values[i]);
                }

                // The handler is detached while the checkbox is synced, so this programmatic
                // change does not overwrite the elements with the shared value or raise
                // On_OneForAllChanged.
                if (viewType == ArrayViewerViewType.CanHideWithOneForAll)
                {
                    (chb_one_for_all as CheckBox).CheckedChanged -= Chb_CheckedChanged;
                    (chb_one_for_all as CheckBox).Checked = IsOneForAll();
                    (chb_one_for_all as CheckBox).CheckedChanged += Chb_CheckedChanged;
                }

                // When all values are equal, the shared control shows their common value and the
                // grid starts closed.
                if (chb_one_for_all.Checked)
                {
                    cntrl_val_to_all.Visible = true;
                    SetValueValToAllCntrl(array_to_view[0]);
                    OpenCloseState = enumOpenCloseState.Close;
                }
                else
                {
                    cntrl_val_to_all.Visible = false;
                }
                CalcLocParams();

                SetLocations();

            }
        }
    }
}
