/*
 * Shows a caption, made of an optional field name and "№N", above a small integer text box. Each
 * of Num_val, FieldName and Location_Type stores its value and reruns UpdateLayout. UpdateLayout
 * rebuilds the caption, places the box under it and fits the control to its minimum size. Key
 * presses in the box are re-raised as the control's own KeyPress.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// Класс контрола "Метка с номером и поле ввода значения" (элемент ArrayViewer)
    /// </summary>
    public class LbTx : UserControl
    {
        public enum location_type
        {
            Vertical
        }

        private Label lbName;
        private TextBox tbVal;
        private int num_val;
        private string field_name = "";
        private location_type location_Type = location_type.Vertical;
        private const int CONTROL_SPACES = 2;           //Расстояния между контролами по умолчанию
        private const int VAL_WIDTH = 40;               //Ширина поля ввода

        public LbTx()
        {
            lbName = new Label();
            lbName.AutoSize = true;
            lbName.Location = new Point(CONTROL_SPACES, CONTROL_SPACES);
            tbVal = new TextBox();
            tbVal.Width = VAL_WIDTH;
            tbVal.Text = "0";
            // Нажатия клавиш в поле ввода передаем подписчикам контрола
            tbVal.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(lbName);
            Controls.Add(tbVal);
            // Run once here so the default caption "№0" and the sizes exist before any property is
            // set.
            UpdateLayout();
        }

        public int Num_val
        {
            get { return num_val; }
            set
            {
                num_val = value;
                UpdateLayout();
            }
        }

        public int Val
        {
            get
            {
                int val;
                // Text that is not a valid int, including empty or out-of-range text, leaves val
                // at 0, so "abc" reads as 0.
                int.TryParse(tbVal.Text, out val);
                return val;
            }
            set { tbVal.Text = value.ToString(); }
        }

        public string FieldName
        {
            get { return field_name; }
            set
            {
                field_name = value;
                UpdateLayout();
            }
        }

        public location_type Location_Type
        {
            get { return location_Type; }
            set
            {
                // Vertical is the only value, and UpdateLayout does not read this field, so
                // setting it just reruns the same layout.
                location_Type = value;
                UpdateLayout();
            }
        }

        // Метка над полем ввода (Vertical)
        private void UpdateLayout()
        {
            lbName.Text = field_name + "№" + num_val.ToString();
            tbVal.Location = new Point(CONTROL_SPACES, lbName.Bottom + CONTROL_SPACES);
            // For example, a caption narrower than the 40 px box gives a width of 40 + 2*2 = 44.
            MinimumSize = new Size(Math.Max(lbName.PreferredWidth, tbVal.Width) + CONTROL_SPACES * 2, tbVal.Bottom + CONTROL_SPACES);
            Size = MinimumSize;
        }
    }
}
