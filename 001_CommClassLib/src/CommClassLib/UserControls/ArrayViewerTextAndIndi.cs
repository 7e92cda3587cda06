/*
 * Shows a UInt16 array as TextboxWithIndi controls. Each shows the field-name label, a display
 * number, the value followed by a units suffix, and an indicator state taken from a parallel bool
 * array. SetArraysToView supplies both arrays and rebuilds the controls through the base
 * SetValuesToComponents. The view type is always CanHideWithOneForAll, so the shared numeric box
 * can set every element at once, unless editing is disabled.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using CommClassLib.Reflection;

namespace CommClassLib.UserControls
{
    public class ArrayViewerTextAndIndi : ArrayViewerAbstract
    {
        /// <summary>
        /// May be shorter than the value array; controls past its end keep their default indicator
        /// state.
        /// </summary>
        bool[] array_indi_view;

        /// <summary>
        /// The next selection-handler call only re-arms this flag; later calls ask for
        /// confirmation. Cleared by SetValueValToAllCntrl so programmatic updates are not
        /// questioned.
        /// </summary>
        bool handleSelection = false;
        string PrevValue = "0";
        private string field_name = "";
        private string Units_name = "";

        public ArrayViewerTextAndIndi(string _field_name, string _units, int num_columns, int _num_start, ArrayViewerEditType _ena_edit)
        {
            ArrayViewerInit(_field_name, _units, num_columns, _num_start, _ena_edit);
        }


        public void ArrayViewerInit(string _field_name, string _units, int num_columns, int _num_start, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new List<Control>();
            cntrl_val_to_all = new TextBox();
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Width = 40;
            pan_Hider.Controls.Add(cntrl_val_to_all);
            field_name = _field_name;
            if (num_columns > 0)
            {
                Num_columns = num_columns;
                NumColumnsIsFixed = true;
            }
            Units_name = _units;
            // Only unsigned numeric keystrokes reach the shared box.
            cntrl_val_to_all.KeyPress += CommClassLib.Utils.TextUtils.textBoxUNumericFormat_TextChanged;
            InitCheckboxes(_num_start, ArrayViewerViewType.CanHideWithOneForAll, _ena_edit);
        }

        /// <summary>
        /// A declined change restores PrevValue after clearing the flag, so the restore itself does
        /// not prompt.
        /// </summary>
        private void cntrl_val_to_all_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (handleSelection)
            {
                if (!EnableChanges())
                {
                    handleSelection = false;
                    (sender as TextBox).Text = PrevValue;
                    return;
                }
                else
                {
                    PrevValue = (sender as TextBox).Text;
                }
            }
            handleSelection = true;
        }

        /// <summary>
        /// Convert.ToInt32 is used because the elements are boxed UInt16, which a direct (int)
        /// unboxing cast would reject.
        /// </summary>
        protected override void SetValueValToAllCntrl(object value)
        {
            handleSelection = false;
            PrevValue = Convert.ToInt32(value).ToString();
            cntrl_val_to_all.Text = Convert.ToInt32(value).ToString();
        }
        /// <summary>
        /// Unparseable text changes nothing. Otherwise each element becomes a boxed int and its
        /// text gets the units suffix, e.g. 12 with "mA" shows "12mA".
        /// </summary>
        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            int newnum;
            if (int.TryParse(cntrl_val_to_all.Text, out newnum))
            {
                for (int i = 0; i < array_to_view.Length; i++)
                {
                    array_to_view[i] = newnum;
                    (lst_cntrls_values[i] as TextboxWithIndi).Text = newnum.ToString() + Units_name;
                }
            }
        }

        /// <summary>
        /// Relabels the controls already built as well as those created later.
        /// </summary>
        public string FieldName
        {
            get { return field_name; }
            set
            {
                field_name = value;
                if ((lst_cntrls_values != null))
                {
                    if ((lst_cntrls_values.Count > 0))
                    {
                        foreach (Control ctrl in lst_cntrls_values)
                            (ctrl as TextboxWithIndi).SetTextLb(field_name);
                    }
                }
            }
        }
        protected override Control CreateCntrlForLst(int i)
        {
            TextboxWithIndi text_box = new TextboxWithIndi();
            text_box.SetTextLb(field_name);
            // Bounds check against the indicator array, which may hold fewer entries than the
            // values.
            if (i < array_indi_view.Length)
            {
                text_box.IndiState = array_indi_view[i];
            }
            text_box.Num_val = i + num_start;
            // Shows the value with units appended; Tag keeps the boxed UInt16.
            text_box.Text = array_to_view[i].ToString() + Units_name;
            text_box.Tag = array_to_view[i];
            return text_box;
        }



        /// <summary>
        /// A null value array leaves the viewer unchanged. The indicator array is kept as given,
        /// not copied, and is read when the controls are built.
        /// </summary>
        public void SetArraysToView(UInt16[] _array_to_view, bool[] _array_indi_view)
        {
            if(_array_to_view != null)
            {
                UInt16[] val = _array_to_view;
                array_to_view = new object[val.Length];
                for (int i = 0; i < val.Length; i++)
                    array_to_view[i] = val[i];

                array_indi_view = _array_indi_view;

                SetValuesToComponents();
            }
        }
    }
}
