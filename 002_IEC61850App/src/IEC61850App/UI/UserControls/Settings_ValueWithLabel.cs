/*
 * A caption label over a numeric editor that ranges from its default minimum up to
 * UInt16.MaxValue. Values go in clamped and come out as int.
 */
using System;
using System.Windows.Forms;

namespace IEC61850App.UI.UserControls
{
    /// <summary>
    /// Изменяемое числовое значение с подписью (как ValueWithLabel)
    /// </summary>
    public class Settings_ValueWithLabel : UserControl
    {
        private Label label_desc;
        private NumericUpDown nud_val;

        public Settings_ValueWithLabel()
        {
            label_desc = new Label { AutoSize = true, Location = new System.Drawing.Point(3, 0), Text = "Description" };
            nud_val = new NumericUpDown { Location = new System.Drawing.Point(6, 16), Size = new System.Drawing.Size(141, 20), Maximum = UInt16.MaxValue };
            Controls.Add(nud_val);
            Controls.Add(label_desc);
            Size = new System.Drawing.Size(150, 40);
        }

        public void SetName(string name)
        {
            label_desc.Text = name;
        }

        public void SetValue(int value)
        {
            // Clamps into the editor's range, so out-of-range input such as 70000 becomes 65535
            // instead of making the Value setter throw.
            nud_val.Value = Math.Max(nud_val.Minimum, Math.Min(nud_val.Maximum, value));
        }

        public int GetValue()
        {
            // Converts the editor's decimal value to int; the range keeps it within 0..65535.
            return (int)nud_val.Value;
        }
    }
}
