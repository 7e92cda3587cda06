/*
 * Shows an int array as a grid of LbTx label-and-textbox controls that accept only unsigned
 * numeric keystrokes, with a shared TextBox in the header for one-for-all editing. Assigning
 * Array_to_view boxes the ints and rebuilds the controls through the base SetValuesToComponents.
 * Reading Array_to_view syncs the values back from the element controls, or from the shared box
 * when one-for-all is on. FieldName and Tag push their new values into the controls that already
 * exist. The byte and UInt16 getters convert that same synced snapshot.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.UserControls
{
    public class ArrayViewer : ArrayViewerAbstract
    {
        LbTx.location_type lbtx_location_Type;

        /// <summary>
        /// When false, the next call of the selection handler only re-arms it without asking.
        /// SetValueValToAllCntrl clears it so a programmatic text change needs no confirmation.
        /// </summary>
        bool handleSelection = false;
        /// <summary>
        /// Last confirmed text of the shared box, restored when the user declines a change.
        /// </summary>
        string PrevValue = "0";
        const int CNTRL_VAL_TO_ALL_WIDTH = 60;
        private object tag;
        private string field_name = "";

        public ArrayViewer(string _field_name, LbTx.location_type _lbtx_location_type, location_types _numeration_type, int num_columns, int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            ArrayViewerInit(_field_name, _lbtx_location_type, _numeration_type, num_columns, _num_start, _viewType, _ena_edit);
        }
        public ArrayViewer(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            // Defaults: no field name, vertical LbTx layout, horizontal numbering and a column
            // count that adapts.
            ArrayViewerInit("", LbTx.location_type.Vertical, location_types.horizontal_numeration, 0, _num_start, _viewType, _ena_edit);
        }

        /// <summary>
        /// Shared by both constructors. It must create lst_cntrls_values and cntrl_val_to_all
        /// before InitCheckboxes applies the view type.
        /// </summary>
        public void ArrayViewerInit(string _field_name, LbTx.location_type _lbtx_location_type, location_types _numeration_type, int num_columns, int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new List<Control>();
            cntrl_val_to_all = new TextBox();
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Width = 40;
            cntrl_val_to_all.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;

            cntrl_val_to_all.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;

            pan_Hider.Controls.Add(cntrl_val_to_all);


            lbtx_location_Type = _lbtx_location_type;
            // Goes through the property, whose SetLocations call does nothing while no element
            // controls exist yet.
            Location_Types = _numeration_type;
            field_name = _field_name;
            if (num_columns > 0)
            {
                Num_columns = num_columns;
                NumColumnsIsFixed = true;
            }
            cntrl_val_to_all.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
            
            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }

        /// <summary>
        /// If the user declines, the previous text is restored and the flag is cleared first, so
        /// the restore itself is not asked about.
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
        /// The value must be a boxed int; PrevValue is set too, so a later refusal reverts to this
        /// value.
        /// </summary>
        protected override void SetValueValToAllCntrl(object value)
        {
            handleSelection = false;
            PrevValue = ((int)value).ToString();
            cntrl_val_to_all.Text = ((int)value).ToString();
        }
        /// <summary>
        /// Text that does not parse as an int, such as an empty box, leaves every element
        /// unchanged.
        /// </summary>
        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            {
                int newnum;
                if (int.TryParse(cntrl_val_to_all.Text, out newnum))
                {
                    for (int i = 0; i < array_to_view.Length; i++)
                    {
                        array_to_view[i] = newnum;
                        (lst_cntrls_values[i] as LbTx).Val = newnum;
                    }
                }


            }
        }
        /// <summary>
        /// Setting it relabels the controls already built as well as those created later.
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
                            (ctrl as LbTx).FieldName = field_name;
                    }
                }
            }
        }

        /// <summary>
        /// Hides Control.Tag with new, so the change only reaches the shared box and the element
        /// controls when set through an ArrayViewer reference.
        /// </summary>
        new public object Tag
        {
            get { return tag; }
            set
            {
                tag = value;
                base.Tag = value;
                if (cntrl_val_to_all != null)
                {
                    // Reads the hiding getter, i.e. the value just stored.
                    cntrl_val_to_all.Tag = Tag;
                }
                if (lst_cntrls_values != null)
                {
                    for (int i = lst_cntrls_values.Count - 1; i >= 0; i--)
                    {
                        lst_cntrls_values[i].Tag = Tag;
                    }
                }
            }
        }
        /// <summary>
        /// Each LbTx shows the display number i + num_start, e.g. index 0 with num_start 1 shows 1,
        /// and inherits the viewer's Tag.
        /// </summary>
        protected override Control CreateCntrlForLst(int i)
        {
            LbTx lb_tx = new LbTx();
            lb_tx.Num_val = i + num_start;
            lb_tx.Val = (int)array_to_view[i];
            lb_tx.FieldName = field_name;
            lb_tx.Location_Type = lbtx_location_Type;
            lb_tx.Tag = Tag;
            lb_tx.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
            return lb_tx;
        }

        public int[] Array_to_view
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
                                array_to_view[i] = (lst_cntrls_values[i] as LbTx).Val;
                            }
                        }
                    }
                }
                // Unboxes into a new int array; the elements must be boxed ints.
                int[] ret = new int[array_to_view.Length];
                for(int i=0;  i< ret.Length; i++)
                {
                    ret[i] = (int)array_to_view[i];
                }
                return ret;
            }
            set
            {
                int[] val = value;
                array_to_view = new object[val.Length];
                for (int i = 0; i < val.Length; i++)
                    array_to_view[i] = val[i];
                SetValuesToComponents();
            }
        }

        /// <summary>
        /// Uses the synced getter, then casts each value to byte; in an unchecked context only the
        /// low bits survive, e.g. 300 becomes 44.
        /// </summary>
        public byte[] GetByteArrToView()
        {
            int[] in_arr = Array_to_view;
            byte[] ret = new byte[array_to_view.Length];
            for(int i = 0; i < in_arr.Length; i++)
            {
                ret[i] = (byte)in_arr[i];
            }
            return ret;
        }

        /// <summary>
        /// Same as the byte version but casts to UInt16, e.g. 70000 becomes 4464 in an unchecked
        /// context.
        /// </summary>
        public UInt16[] GetUShortArrToView()
        {
            int[] in_arr = Array_to_view;
            UInt16[] ret = new UInt16[array_to_view.Length];
            for (int i = 0; i < in_arr.Length; i++)
            {
                ret[i] = (UInt16)in_arr[i];
            }
            return ret;
        }



    }
}
