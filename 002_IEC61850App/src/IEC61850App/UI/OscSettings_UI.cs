/*
 * Edits COMTRADE oscillography settings: four identifier strings in text boxes and one grid row
 * per channel record. Set copies a Controller_61850_Comtrade_Settings into the controls, and Get
 * writes the edited values back into the struct passed by ref. Set must run first, because it
 * fills the grid rows that Get reads. Identifiers keep the length of their existing char arrays,
 * and a channel value that fails to parse keeps its old value.
 */
using CommClassLib.Device;
using System;
using System.Windows.Forms;

namespace IEC61850App.UI
{
    /// <summary>
    /// Настройки осциллографирования (COMTRADE): идентификаторы и каналы
    /// </summary>
    public class OscSettings_UI : UserControl
    {
        private TextBox tb_ID_station;
        private TextBox tb_ID_device;
        private TextBox tb_ID_panel;
        private TextBox tb_ID_fsk_division;
        private DataGridView dgv_channels;

        public OscSettings_UI()
        {
            // Two columns: each AddRow call adds a label and then a text box, which together fill
            // one row.
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            tb_ID_station = AddRow(table, "Подстанция");
            tb_ID_device = AddRow(table, "Устройство");
            tb_ID_panel = AddRow(table, "Панель");
            tb_ID_fsk_division = AddRow(table, "Подразделение");

            // Rows come only from Set, and users cannot add or delete them, so row i corresponds
            // to channel i.
            dgv_channels = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
            dgv_channels.Columns.Add("Type", "Тип");
            dgv_channels.Columns.Add("ChannelsMask", "Маска каналов (hex)");
            dgv_channels.Columns.Add("Edge", "Фронт/спад (hex)");

            // The order matters for docking: the table, added last, is docked first at the top,
            // and the grid fills the remaining space.
            Controls.Add(dgv_channels);
            Controls.Add(table);
            Size = new System.Drawing.Size(500, 400);
        }

        private static TextBox AddRow(TableLayoutPanel _table, string _name)
        {
            TextBox tb = new TextBox { Width = 250 };
            _table.Controls.Add(new Label { Text = _name, AutoSize = true });
            _table.Controls.Add(tb);
            return tb;
        }

        public void Set(Controller_61850_Comtrade_Settings _settings)
        {
            tb_ID_station.Text = CharsToString(_settings.ID_station);
            tb_ID_device.Text = CharsToString(_settings.ID_device);
            tb_ID_panel.Text = CharsToString(_settings.ID_panel);
            tb_ID_fsk_division.Text = CharsToString(_settings.ID_fsk_division);
            dgv_channels.Rows.Clear();
            Device_t.t_comtrade_osc_channels_v2_settings[] channels = _settings.Channels;
            if (channels == null)
                return;
            foreach (Device_t.t_comtrade_osc_channels_v2_settings channel in channels)
            {
                // Masks and edges are shown as 8 hex digits, so 5 becomes 00000005; Get parses
                // them back in base 16.
                dgv_channels.Rows.Add(channel.Type, channel.ChannelsMask.ToString("X8"), channel.Edge.ToString("X8"));
            }
        }

        public void Get(ref Controller_61850_Comtrade_Settings _settings)
        {
            // The old array is passed in so that the new array keeps the same length.
            _settings.ID_station = StringToChars(tb_ID_station.Text, _settings.ID_station);
            _settings.ID_device = StringToChars(tb_ID_device.Text, _settings.ID_device);
            _settings.ID_panel = StringToChars(tb_ID_panel.Text, _settings.ID_panel);
            _settings.ID_fsk_division = StringToChars(tb_ID_fsk_division.Text, _settings.ID_fsk_division);
            Device_t.t_comtrade_osc_channels_v2_settings[] channels = _settings.Channels;
            if (channels == null)
                return;
            // Uses as many entries as the fewer of the grid rows and the channel records.
            for (int i = 0; i < channels.Length && i < dgv_channels.Rows.Count; i++)
            {
                DataGridViewRow row = dgv_channels.Rows[i];
                // Each cell falls back to the current value when its text does not parse.
                channels[i].Type = ParseByte(row.Cells[0].Value, channels[i].Type);
                channels[i].ChannelsMask = ParseHex(row.Cells[1].Value, channels[i].ChannelsMask);
                channels[i].Edge = ParseHex(row.Cells[2].Value, channels[i].Edge);
            }
            // The edited array is assigned back to the settings.
            _settings.Channels = channels;
        }

        public void Clear()
        {
            tb_ID_station.Text = string.Empty;
            tb_ID_device.Text = string.Empty;
            tb_ID_panel.Text = string.Empty;
            tb_ID_fsk_division.Text = string.Empty;
            dgv_channels.Rows.Clear();
        }

        private static byte ParseByte(object _value, byte _old)
        {
            // Text that is not a number from 0 to 255 returns _old; a null cell converts to 0.
            try { return Convert.ToByte(_value); }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException || ex is InvalidCastException) { return _old; }
        }

        private static uint ParseHex(object _value, uint _old)
        {
            // Empty or non-hex text, or a value longer than 8 hex digits, returns _old.
            try { return Convert.ToUInt32(Convert.ToString(_value), 16); }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException) { return _old; }
        }

        private static string CharsToString(char[] _chars)
        {
            // Trailing NUL padding is removed, so a zero-padded buffer shows only its text.
            return _chars == null ? string.Empty : new string(_chars).TrimEnd('\0');
        }

        /// <summary>
        /// Текст в массив прежней длины (дополняется нулями)
        /// </summary>
        private static char[] StringToChars(string _text, char[] _old)
        {
            // The old length is kept: an old length of 8 and the text "ABC" give A, B, C followed
            // by five NUL chars, and longer text is cut to 8 chars. With no old array, the text
            // length is used.
            char[] res = new char[_old != null ? _old.Length : _text.Length];
            Array.Copy(_text.ToCharArray(), res, Math.Min(_text.Length, res.Length));
            return res;
        }
    }
}
