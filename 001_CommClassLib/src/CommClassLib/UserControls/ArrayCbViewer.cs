/*
 * Shows an array of byte values as one combo box per element, all listing the same strings, where
 * the selected index in each box is the stored byte. The constructor creates the shared combo box,
 * fills it through Array_str_values, then calls InitCheckboxes from ArrayViewerAbstract. The
 * overrides below build the per-element LbCb controls and copy the shared combo's index to every
 * element. Values sit boxed as bytes in the inherited object array, and Array_to_view converts
 * them in and out after first pulling the current selections from the controls. A selection flag
 * lets the shared combo undo a user choice that EnableChanges rejects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    public class ArrayCbViewer : ArrayViewerAbstract
    {
        /// <summary>
        /// Strings shown in every combo; a stored byte is an index into this array.
        /// </summary>
        private String[] array_str_values;
        public String[] Array_str_values
        {
            get
            {
                return array_str_values;
            }

            // Replaces the items of the shared combo, so cntrl_val_to_all must already exist; the
            // constructor creates it before assigning this property.
            set
            {
                array_str_values = value;
                ((ComboBox)cntrl_val_to_all).Items.Clear();
                ((ComboBox)cntrl_val_to_all).Items.AddRange(array_str_values);
            }
        }
        /// <summary>
        /// When false, the next SelectedIndexChanged of the shared combo is treated as a change
        /// made by code and only sets the flag back to true.
        /// </summary>
        private bool handleSelection = false;
        /// <summary>
        /// Index to restore when EnableChanges refuses a user selection.
        /// </summary>
        private int PrevSelectedIndex = 0;

        /// <summary>
        /// конструктор для класса контрола для просмотра массива однобайтных значений
        /// </summary>
        /// <param name="str_values">массив строк со значениями, обязательно брать из {...}_LOC.Designation_list</param>
        /// <param name="_num_start">номер с какого числа начинает свой отсчет массив</param>
        /// <param name="_viewType">как представлять байты в представлении - десят/шестн</param>
        /// <param name="_ena_edit">будет ли доступно редактирование</param>
        public ArrayCbViewer(String[] str_values, int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new List<Control>();

            cntrl_val_to_all = new ComboBox();
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Width = 45;

            pan_Hider.Controls.Add(cntrl_val_to_all);

            Array_str_values = str_values;

            InitCheckboxes(_num_start, _viewType, _ena_edit);


            ((ComboBox)cntrl_val_to_all).SelectedIndexChanged += new EventHandler(cntrl_val_to_all_SelectedIndexChanged);
        }

        /// <summary>
        /// Example: the previous index is 2, the user picks 5, and EnableChanges returns false. The
        /// flag drops, the index goes back to 2, and the event raised by that revert only sets the
        /// flag again. An accepted pick becomes the new PrevSelectedIndex.
        /// </summary>
        void cntrl_val_to_all_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (handleSelection)
                if (!EnableChanges())
                {
                    handleSelection = false;
                    ((ComboBox)sender).SelectedIndex = PrevSelectedIndex;
                    return;
                }
                else
                    PrevSelectedIndex = ((ComboBox)sender).SelectedIndex;
            else
                handleSelection = true;
        }

        protected override void SetValueValToAllCntrl(object value)
        {
            // Ignores value and takes the first stored byte instead; clearing the flag first stops
            // the index change below from being checked against EnableChanges.
            handleSelection = false;
            PrevSelectedIndex = (byte)array_to_view[0];
            ((ComboBox)cntrl_val_to_all).Visible = true;
            ((ComboBox)cntrl_val_to_all).SelectedIndex = (byte)array_to_view[0];
        }

        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            // No selection (-1) counts as index 0; the byte cast keeps only the low byte, so an
            // index of 300 would be stored as 44.
            byte sel_index = (byte)((((ComboBox)cntrl_val_to_all).SelectedIndex >= 0) ? ((ComboBox)cntrl_val_to_all).SelectedIndex : 0);

            for (int i = 0; i < array_to_view.Length; i++)
            {
                array_to_view[i] = sel_index;
                ((LbCb)lst_cntrls_values[i]).IndexVal = sel_index;
            }
        }

        protected override Control CreateCntrlForLst(int i)
        {
            LbCb cntrl = new LbCb();
            // Labels count from num_start, so with num_start 1 the first element is labelled 1.
            cntrl.Num_val = i + num_start;
            cntrl.FillCb(array_str_values);
            cntrl.IndexVal = (byte)array_to_view[i];
            cntrl.Tag = array_to_view[i];

            return cntrl;
        }

        public byte[] Array_to_view
        {
            get
            {
                // Pulls the visible state into the stored array first. It reads the shared combo
                // when one-for-all is checked, otherwise each LbCb index, with negative indexes
                // stored as 0; an empty array skips this step.
                if (array_to_view != null && array_to_view.Length > 0)
                {
                    if (chb_one_for_all.Checked)
                        SetValuesToLstCntrlsFromValToAllCntrl();
                    else
                    {
                        for (int i = 0; i < array_to_view.Length; i++)
                        {
                            byte sel_index = (byte)((((LbCb)lst_cntrls_values[i]).IndexVal >= 0) ? ((LbCb)lst_cntrls_values[i]).IndexVal : 0);
                            array_to_view[i] = sel_index;
                        }
                    }

                }
                // Returns a new array, so changes to it reach the viewer only through the setter.
                byte[] tmp = new byte[array_to_view.Length];
                for (int i = 0; i < tmp.Length; i++)
                {
                    tmp[i] = (byte)array_to_view[i];
                }
                return tmp;
            }
            set
            {
                byte[] tmp = value;
                // Each byte is boxed into a fresh object array, which the (byte) unboxing casts in
                // this class rely on; SetValuesToComponents then refreshes the controls.
                array_to_view = new object[tmp.Length];
                for (int i = 0; i < tmp.Length; i++)
                {
                    array_to_view[i] = tmp[i];
                }
                SetValuesToComponents();
            }
        }
    }
}
