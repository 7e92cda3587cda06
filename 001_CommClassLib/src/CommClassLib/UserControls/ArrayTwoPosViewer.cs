/*
 * Shows a bool array as a grid of two-state controls (TwoPosCntrl), each labelled with the field
 * name plus its index, with an optional shared control that sets every element at once. Assigning
 * Array_to_view boxes the bools into the base object array and calls the base
 * SetValuesToComponents, which builds one control per element through CreateCntrlForLst and lays
 * them out. Reading Array_to_view first pulls the current states back into that array. The values
 * come from the shared control when the one-for-all checkbox is on, and from the per-element
 * controls otherwise. Each constructor must create lst_cntrls_values and cntrl_val_to_all before
 * calling InitCheckboxes, because the view-type setup it triggers touches both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace CommClassLib.UserControls
{
    public class ArrayTwoPosViewer : ArrayViewerAbstract
    {
        /// <summary>
        /// Extra width added to the measured field-name text, leaving room for the element number
        /// appended to it.
        /// </summary>
        const int Numer_Width = 30;
        /// <summary>
        /// Default captions for the two positions; the constructor replaces them only when given an
        /// array of at least two entries.
        /// </summary>
        string[] nam_val = { "A", "B" };

        TwoPosCntrl.TPC_String_Location String_Location = TwoPosCntrl.TPC_String_Location.Right;

        /// <summary>
        /// Passed to each element control as Name_Width; the constructors without a field name
        /// leave it at Numer_Width alone.
        /// </summary>
        int fieldNameWidth = 0;
        int fieldValueWidth = 20;
        string fieldName = "";

        int setted_num_columns = -1;

        public ArrayTwoPosViewer(int _num_start, string _field_name, TwoPosCntrl.TPC_String_Location _string_Location, int _num_columns, location_types _location_types, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit, string[] _nam_val)
        {
            // A shorter array is ignored, so e.g. a one-entry array keeps the default "A"/"B"
            // captions.
            if (_nam_val.Length >= 2)
                nam_val = _nam_val;
            String_Location = _string_Location;


            fieldName = _field_name;
            // Measured with the control's current Font; e.g. a 50-pixel name gives a name width of
            // 80.
            fieldNameWidth = TextRenderer.MeasureText(fieldName, Font).Width + Numer_Width;

            int max_width_val = 0;

            // The value column is as wide as the widest caption, so both positions fit without
            // clipping.
            for (int i = 0; i < nam_val.Length; i++)
            {
                int q = TextRenderer.MeasureText(nam_val[i], Font).Width;
                if(max_width_val < q)
                {
                    max_width_val = q;
                }
            }
            fieldValueWidth = max_width_val;


            location_Types = _location_types;

            // Starts empty; the element controls are only built when Array_to_view is assigned.
            lst_cntrls_values = new List<Control>();
            // Shared control for one-for-all editing; unlike the other constructors, this one adds
            // it to the control itself rather than to pan_Hider.
            cntrl_val_to_all = new TwoPosCntrl(nam_val);
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Text = "";

            (cntrl_val_to_all as TwoPosCntrl).String_Location = _string_Location;

            (cntrl_val_to_all as TwoPosCntrl).Name_Width = 45;
            (cntrl_val_to_all as TwoPosCntrl).Value_Width = fieldValueWidth;
            (cntrl_val_to_all as TwoPosCntrl).AutoCheck = false;
            (cntrl_val_to_all as TwoPosCntrl).Click += cntrl_val_to_all_Click;
            Controls.Add(cntrl_val_to_all);

            // A positive column count fixes the layout; zero or less keeps the default of one
            // column.
            if (_num_columns > 0)
            {
                Num_columns = _num_columns;
                NumColumnsIsFixed = true;
            }
            // Must come last: it creates the one-for-all checkbox and applies the view type, which
            // shows or hides cntrl_val_to_all.
            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }

        public ArrayTwoPosViewer(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new List<Control>();
            cntrl_val_to_all = new TwoPosCntrl(nam_val);
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Text = "";
            // This constructor uses a fixed width instead of measuring the captions.
            cntrl_val_to_all.Width = 39;
            (cntrl_val_to_all as TwoPosCntrl).AutoCheck = false;
            (cntrl_val_to_all as TwoPosCntrl).Click += cntrl_val_to_all_Click;

            pan_Hider.Controls.Add(cntrl_val_to_all);

            fieldNameWidth = Numer_Width;


            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }
        public ArrayTwoPosViewer(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit, string[] _nam_val)
        {
            if (_nam_val.Length >= 2)
                nam_val = _nam_val;

            lst_cntrls_values = new List<Control>();
            cntrl_val_to_all = new TwoPosCntrl(nam_val);
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Text = "";
            cntrl_val_to_all.Width = 39;
            (cntrl_val_to_all as TwoPosCntrl).AutoCheck = false;
            (cntrl_val_to_all as TwoPosCntrl).Click += cntrl_val_to_all_Click;

            pan_Hider.Controls.Add(cntrl_val_to_all);

            fieldNameWidth = Numer_Width;

            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }

        /// <summary>
        /// The value must be a boxed bool, since the array elements are stored that way; any other
        /// type makes the cast throw.
        /// </summary>
        protected override void SetValueValToAllCntrl(object value)
        {
            (cntrl_val_to_all as TwoPosCntrl).Checked = (bool)value;
        }
        /// <summary>
        /// Copies the shared control's state into every array element and every element control, so
        /// lst_cntrls_values must hold at least as many controls as the array.
        /// </summary>
        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                array_to_view[i] = (cntrl_val_to_all as TwoPosCntrl).Checked;
                (lst_cntrls_values[i] as TwoPosCntrl).Checked = (bool)array_to_view[i];
            }
        }
        /// <summary>
        /// AutoCheck is off, so a click changes nothing by itself; the state flips only after the
        /// user answers Yes in the confirmation box.
        /// </summary>
        protected void cntrl_val_to_all_Click(object sender, EventArgs e)
        {
            if (EnableChanges())
            {
                (cntrl_val_to_all as TwoPosCntrl).Checked = !(cntrl_val_to_all as TwoPosCntrl).Checked;
            }

        }

        /// <summary>
        /// The label is the field name plus the display number, e.g. field "K" with num_start 1
        /// gives "K1" for i = 0; Tag keeps the element's boxed value.
        /// </summary>
        protected override Control CreateCntrlForLst(int i)
        {
            TwoPosCntrl new_tpc = new TwoPosCntrl(nam_val);
            new_tpc.String_Location = String_Location;
            new_tpc.Text = fieldName + (i + num_start).ToString();
            new_tpc.Checked = (bool)array_to_view[i];
            new_tpc.Tag = array_to_view[i];

            new_tpc.Name_Width = fieldNameWidth; 
            new_tpc.Value_Width = fieldValueWidth;
            return new_tpc;
        }

        public bool[] Array_to_view
        {
            get
            {
                if (array_to_view != null)
                {
                    if (array_to_view.Length > 0)
                    {
                        if (chb_one_for_all.Checked)
                        {
                            SetValuesToLstCntrlsFromValToAllCntrl();
                        }
                        else
                        {
                            for (int i = 0; i < array_to_view.Length; i++)
                            {
                                array_to_view[i] = (lst_cntrls_values[i] as TwoPosCntrl).Checked;
                            }
                        }
                    }
                }

                // Returns a new unboxed array, so changing it does not touch the viewer's data.
                bool[] ret = new bool[array_to_view.Length];
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = (bool)array_to_view[i];
                }
                return ret;
            }
            set
            {
                bool[] val = value;
                array_to_view = new object[val.Length];
                for (int i = 0; i < val.Length; i++)
                {
                    array_to_view[i] = val[i];
                }
                // Rebuilds all element controls from the new array before their edit flag can be
                // set below.
                SetValuesToComponents();
                for (int i = 0; i < array_to_view.Length; i++)
                {
                    // Every freshly built control gets its edit permission from the constructor's
                    // edit type.
                    TwoPosCntrl cur_bstc = (lst_cntrls_values[i] as TwoPosCntrl);
                    cur_bstc.edit_ena = ((ena_edit == ArrayViewerEditType.EditEnable) ? true : false);
                }
            }
        }


    }
}
