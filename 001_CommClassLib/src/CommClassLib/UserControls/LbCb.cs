/*
 * Shows a label "№N" above a drop-down list of fixed strings. Setting Num_val rewrites the label,
 * then recomputes the layout and size. FillCb replaces the items, and IndexVal reads or selects
 * one of them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// Класс контрола "Метка с номером и список значений" (элемент ArrayCbViewer)
    /// </summary>
    public class LbCb : UserControl
    {
        private Label lbName;
        private ComboBox cbVal;
        private int num_val;
        private const int CONTROL_SPACES = 2;           //Расстояния между контролами по умолчанию
        private const int VAL_WIDTH = 60;               //Ширина списка

        public LbCb()
        {
            lbName = new Label();
            lbName.AutoSize = true;
            lbName.Location = new Point(CONTROL_SPACES, CONTROL_SPACES);
            cbVal = new ComboBox();
            cbVal.DropDownStyle = ComboBoxStyle.DropDownList;
            cbVal.Width = VAL_WIDTH;
            Controls.Add(lbName);
            Controls.Add(cbVal);
            // Going through the property rather than the field runs the layout code, so the
            // control has its label text and size from construction on.
            Num_val = 0;
        }

        public int Num_val
        {
            get { return num_val; }
            set
            {
                num_val = value;
                lbName.Text = "№" + num_val.ToString();
                cbVal.Location = new Point(CONTROL_SPACES, lbName.Bottom + CONTROL_SPACES);
                // The width is the wider of label and list plus a margin on each side; for
                // example, a 30 px label and the 60 px list give 60 + 2*2 = 64.
                MinimumSize = new Size(Math.Max(lbName.PreferredWidth, cbVal.Width) + CONTROL_SPACES * 2, cbVal.Bottom + CONTROL_SPACES);
                Size = MinimumSize;
            }
        }

        public void FillCb(string[] _values)
        {
            cbVal.Items.Clear();
            if (_values != null)
                cbVal.Items.AddRange(_values);
        }

        // Индекс выбранного значения (-1, если ничего не выбрано)
        public int IndexVal
        {
            get { return cbVal.SelectedIndex; }
            // An index at or past the item count clears the selection instead of selecting; for
            // example, 5 with 3 items becomes -1.
            set { cbVal.SelectedIndex = (value < cbVal.Items.Count) ? value : -1; }
        }
    }
}
