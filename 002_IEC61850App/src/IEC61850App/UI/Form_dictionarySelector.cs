/*
 * A modal dialog that shows several titled checkbox lists side by side. Each AddList call appends
 * a list and, at the same position, its keys in item order. ShowAndUpdate shows the dialog, then
 * fills the two saved lists with one entry per added list: the checked keys and checked positions,
 * or empty entries if the dialog did not close with OK. Lists must be added before ShowAndUpdate
 * is called.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace IEC61850App.UI
{
    /// <summary>
    /// Выбор элементов из нескольких списков (номер -> описание) флажками
    /// </summary>
    public class Form_dictionarySelector : Form
    {
        private FlowLayoutPanel flp_lists;
        private List<CheckedListBox> lists = new List<CheckedListBox>();
        /// <summary>
        /// Runs parallel to lists: keys[i][j] is the key of item j in list i, which maps checked
        /// indices back to keys.
        /// </summary>
        private List<List<int>> keys = new List<List<int>>();

        /// <summary>
        /// Номера (ключи) выбранных элементов каждого списка
        /// </summary>
        public List<List<int>> SavedListOfSelectedItems = new List<List<int>>();
        /// <summary>
        /// Порядковые номера выбранных элементов каждого списка
        /// </summary>
        public List<List<int>> SavedListOfSelectedIndexes = new List<List<int>>();

        public Form_dictionarySelector(string _title)
        {
            Text = _title;
            Size = new System.Drawing.Size(700, 450);
            StartPosition = FormStartPosition.CenterParent;
            flp_lists = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            // A button's DialogResult closes the modal dialog with that result when the button is
            // clicked.
            Button b_ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button b_cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel flp_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            flp_buttons.Controls.Add(b_cancel);
            flp_buttons.Controls.Add(b_ok);
            Controls.Add(flp_lists);
            Controls.Add(flp_buttons);
            AcceptButton = b_ok;
            CancelButton = b_cancel;
        }

        /// <summary>
        /// Добавление списка _items с заголовком _name; отмечены элементы с ключами _checked
        /// </summary>
        public void AddList(string _name, Dictionary<int, string> _items, List<int> _checked)
        {
            GroupBox gb = new GroupBox { Text = _name, Size = new System.Drawing.Size(320, 360) };
            CheckedListBox clb = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            List<int> list_keys = new List<int>();
            foreach (KeyValuePair<int, string> item in _items)
            {
                // Item order follows the dictionary's enumeration order, and list_keys records the
                // keys in the same order.
                clb.Items.Add(item.Value, _checked != null && _checked.Contains(item.Key));
                list_keys.Add(item.Key);
            }
            gb.Controls.Add(clb);
            flp_lists.Controls.Add(gb);
            lists.Add(clb);
            keys.Add(list_keys);
        }

        /// <summary>
        /// Показ окна; по OK запоминаются выбранные элементы
        /// </summary>
        public void ShowAndUpdate()
        {
            ShowDialog();
            // Cleared first so that a repeated call does not append to the previous result.
            SavedListOfSelectedItems.Clear();
            SavedListOfSelectedIndexes.Clear();
            for (int i = 0; i < lists.Count; i++)
            {
                List<int> items = new List<int>();
                List<int> indexes = new List<int>();
                // On Cancel or a window close, each list still gets an empty entry, so both saved
                // lists keep one entry per added list.
                if (DialogResult == DialogResult.OK)
                {
                    foreach (int index in lists[i].CheckedIndices)
                    {
                        indexes.Add(index);
                        // For example, keys {5, 9, 12} with the last two checked give indexes [1,
                        // 2] and items [9, 12].
                        items.Add(keys[i][index]);
                    }
                }
                SavedListOfSelectedItems.Add(items);
                SavedListOfSelectedIndexes.Add(indexes);
            }
        }
    }
}
