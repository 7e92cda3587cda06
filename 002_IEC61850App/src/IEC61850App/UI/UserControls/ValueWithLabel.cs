/*
 * Shows a caption and a value. SetValue(string) colours the value green for "Активно", red for
 * "Неактивно" and black for any other text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IEC61850App.UI.UserControls
{
    public partial class ValueWithLabel : UserControl
    {
        public ValueWithLabel()
        {
            InitializeComponent();
        }

        public void SetName(string name)
        {
            label_desc.Text = name;
        }
        /// <summary>
        /// This overload does not touch ForeColor, so the colour from the last string value stays.
        /// </summary>
        public void SetValue(int value)
        {
            label_val.Text = value.ToString();
        }
        public void SetValue(string value)
        {
            label_val.Text = value;
            switch (value)
            {
                case "Активно":
                    label_val.ForeColor = Color.Green;
                    break;
                case "Неактивно":
                    label_val.ForeColor = Color.Red;
                    break;
                default:
                    label_val.ForeColor = Color.Black;
                    break;
            }
        }
        public string GetValue()
        {
            return label_val.Text;
        }
    }
}
