/*
 * A group box holding a scrolling row of labelled numeric editors. CreateValues rebuilds the
 * editors with numbered captions, SetValues fills them in order, and GetValues reads them back as
 * ushort.
 */
using System;
using System.Windows.Forms;

namespace IEC61850App.UI.UserControls
{
    /// <summary>
    /// Набор таймаутов (по одному Settings_ValueWithLabel на значение)
    /// </summary>
    public class Settings_Timeouts : UserControl
    {
        private GroupBox gb_timeouts;
        private FlowLayoutPanel flp_values;

        public Settings_Timeouts()
        {
            flp_values = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            gb_timeouts = new GroupBox { Dock = DockStyle.Fill, Text = "" };
            gb_timeouts.Controls.Add(flp_values);
            Controls.Add(gb_timeouts);
        }

        public void SetName(string name)
        {
            gb_timeouts.Text = name;
        }

        /// <summary>
        /// Создание _count значений с подписями _prefix + номер
        /// </summary>
        public void CreateValues(int _count, string _prefix)
        {
            // Old editors are removed before new ones are added, so the count equals _count; zero
            // or a negative count leaves none.
            flp_values.Controls.Clear();
            for (int i = 0; i < _count; i++)
            {
                Settings_ValueWithLabel value = new Settings_ValueWithLabel();
                value.SetName(_prefix + (i + 1).ToString());
                flp_values.Controls.Add(value);
            }
        }

        public void SetValues(ushort[] _values)
        {
            // Stops at the shorter of editors and values, so extra values are dropped and extra
            // editors keep their contents; null sets nothing.
            for (int i = 0; i < flp_values.Controls.Count && _values != null && i < _values.Length; i++)
            {
                ((Settings_ValueWithLabel)flp_values.Controls[i]).SetValue(_values[i]);
            }
        }

        public ushort[] GetValues()
        {
            ushort[] res = new ushort[flp_values.Controls.Count];
            for (int i = 0; i < res.Length; i++)
            {
                // Each editor's range tops out at UInt16.MaxValue, so the cast keeps the value.
                res[i] = (ushort)((Settings_ValueWithLabel)flp_values.Controls[i]).GetValue();
            }
            return res;
        }
    }
}
