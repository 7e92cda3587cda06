/*
 * Refreshes the form's log and monitoring views from the data held in the device object and from
 * log lists passed in by the caller. Most monitoring methods clear their ListView and refill it,
 * often by turning a structure into name/value rows with ViewUtils.GetStructMembersWithValues and
 * prefixing each row with an index. The RS-485, RS-232 and PPS views set individual value labels
 * instead of list rows. The debug logs are the one exception to the clear-and-refill pattern: they
 * only append the lines that are not shown yet. None of these methods calls another outside this
 * file, so they can run in any order once device holds the data.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OpenSCLConfigurator
{
    public partial class FormSCL
    {
        #region Журналы
        /// <summary>
        /// Treats the ListBox as a copy of the start of the list, so lines already shown are
        /// assumed unchanged. Example: with 5 items shown and 8 strings passed, only strings 5 to 7
        /// are added. With 3 strings passed, the list is cleared and all 3 are added again.
        /// </summary>
        private static void AppendLog(ListBox _lb, List<string> _log_strings)
        {
            // журнал передается целиком: добавляем только новые строки
            if (_log_strings.Count < _lb.Items.Count)
                _lb.Items.Clear();
            for (int i = _lb.Items.Count; i < _log_strings.Count; i++)
                _lb.Items.Add(_log_strings[i]);
        }

        private void UpdateDebugLog(List<string> log_strings)
        {
            AppendLog(lb_debug_log, log_strings);
        }

        private void UpdateDebugLogTransport(List<string> log_strings)
        {
            AppendLog(lb_debug_logTransport, log_strings);
        }

        /// <summary>
        /// Rebuilds the view on every call. All error entries come first, then all debug entries,
        /// so rows are not sorted by time across the two arrays. A null array is simply skipped.
        /// </summary>
        private void UpdateDeviceLog()
        {
            listView_deviceLog.Items.Clear();
            List<Device_t.t_logMsg> msgs = new List<Device_t.t_logMsg>();
            if (device.Logs_61850.device_logs.errorLog != null)
                msgs.AddRange(device.Logs_61850.device_logs.errorLog);
            if (device.Logs_61850.device_logs.debugLog != null)
                msgs.AddRange(device.Logs_61850.device_logs.debugLog);
            foreach (Device_t.t_logMsg msg in msgs)
            {
                DateTime time = default(DateTime);
                // The time column shows "-" when the CP56 value cannot be parsed. Otherwise it
                // shows the time text, a dot and the millisecond count without padding, so 5 ms
                // appears as ".5".
                ListViewItem item = new ListViewItem(CommonUtils.TryParseTimeFromCP56(msg.time, ref time) ? time.ToString() + "." + time.Millisecond.ToString() : "-");
                item.SubItems.Add(msg.type.ToString() + " / " + msg.id.ToString());
                // The raw parameters are shown as hyphen-separated hex bytes, for example { 0x01,
                // 0xAB } gives "01-AB". Null parameters give an empty cell.
                item.SubItems.Add(msg.parameters == null ? "" : BitConverter.ToString(msg.parameters));
                listView_deviceLog.Items.Add(item);
            }
        }
        #endregion

        #region Мониторинг
        /// <summary>
        /// subs_info and device.Subs_61850 are matched by position, so Subs_61850 must have at
        /// least as many entries as subs_info.
        /// </summary>
        private void UpdateMonitorGooseSubView()
        {
            lv_monitor_goose_sub.Items.Clear();
            var subs_info = device.mainInfo61850.sub_monitor.subs_info;
            if (subs_info == null)
                return;
            for (int i = 0; i < subs_info.Length; i++)
            {
                // Only entries whose state has bit 0 set are listed; for example state 2 is
                // skipped and state 3 is shown.
                if ((device.Subs_61850[i].state & 1) == 0)
                    continue;
                foreach (ListViewItem item in ViewUtils.GetStructMembersWithValues(subs_info[i], subs_info[i].GetType()))
                {
                    // The prefix is 1-based, so the rows of subs_info[0] read "[1] ...".
                    item.Text = "[" + (i + 1).ToString() + "] " + item.Text;
                    lv_monitor_goose_sub.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Unlike the other lists in this file, rows here are numbered from 0. Each word is shown
        /// as 8 hex digits, so 255 becomes "0x000000FF". A null array leaves the list empty because
        /// of the loop condition.
        /// </summary>
        private void UpdateMCUCommXchangeValues()
        {
            lv_mcu_comm_exchange_state.Items.Clear();
            uint[] state = device.Logs_61850.MCU_Comm_xchange_state;
            for (int i = 0; state != null && i < state.Length; i++)
            {
                ListViewItem item = new ListViewItem("[" + i.ToString() + "]");
                item.SubItems.Add("0x" + state[i].ToString("X8"));
                lv_mcu_comm_exchange_state.Items.Add(item);
            }
        }

        /// <summary>
        /// Always shows 8 rows, one per bit of available and finded. Row i takes its name from item
        /// i of the protocol combo box, or "Источник i+1" when the box has fewer items. Example:
        /// available = 5 (binary 101) marks rows 0 and 2 with "Да"; current marks the row whose
        /// index equals it.
        /// </summary>
        private void UpdateTimeSourceValues()
        {
            lv_timeSource.Items.Clear();
            var timesource = device.Logs_61850.timesource;
            for (int i = 0; i < 8; i++)
            {
                string name = i < cb_timeProtocolSelector.Items.Count ? cb_timeProtocolSelector.Items[i].ToString() : "Источник " + (i + 1).ToString();
                ListViewItem item = new ListViewItem(name);
                item.SubItems.Add(((timesource.available >> i) & 1) != 0 ? "Да" : "Нет");
                item.SubItems.Add(((timesource.finded >> i) & 1) != 0 ? "Да" : "Нет");
                item.SubItems.Add(timesource.current == i ? "Да" : "Нет");
                lv_timeSource.Items.Add(item);
            }
        }

        /// <summary>
        /// Builds a new ListView on every call and puts it in place of whatever panel_master60870
        /// holds.
        /// </summary>
        private void UpdateClients60870Stats()
        {
            ListView lv = new ListView { Dock = DockStyle.Fill, View = View.Details };
            lv.Columns.Add("Параметр", 200);
            lv.Columns.Add("Значение", 150);
            var info = device.Logs_61850.client60870.info;
            for (int i = 0; info != null && i < info.Length; i++)
            {
                foreach (ListViewItem item in ViewUtils.GetStructMembersWithValues(info[i], info[i].GetType()))
                {
                    item.Text = "[" + (i + 1).ToString() + "] " + item.Text;
                    lv.Items.Add(item);
                }
            }
            // Disposing a WinForms child control also removes it from its parent's collection, so
            // the loop counts down to keep the remaining indices valid. Clear then empties
            // anything still left.
            for (int i = panel_master60870.Controls.Count - 1; i >= 0; i--)
                panel_master60870.Controls[i].Dispose();
            panel_master60870.Controls.Clear();
            panel_master60870.Controls.Add(lv);
        }

        /// <summary>
        /// Shared by the RS-485 and RS-232 views; the caller chooses which statistics go to which
        /// set of labels. Any non-zero status is shown as active.
        /// </summary>
        private static void UpdateMonitorRS(Device_t.DevState_rs_Info_t _stats, IEC61850App.UI.UserControls.ValueWithLabel _status, IEC61850App.UI.UserControls.ValueWithLabel _rcvdBytes,
            IEC61850App.UI.UserControls.ValueWithLabel _sentBytes, IEC61850App.UI.UserControls.ValueWithLabel _errors, IEC61850App.UI.UserControls.ValueWithLabel _txErrors,
            IEC61850App.UI.UserControls.ValueWithLabel _rcvdMsg, IEC61850App.UI.UserControls.ValueWithLabel _sentMsg)
        {
            _status.SetValue(_stats.status != 0 ? "Активно" : "Неактивно");
            _rcvdBytes.SetValue((int)_stats.rcvd_bytes);
            _sentBytes.SetValue((int)_stats.sent_bytes);
            _errors.SetValue((int)_stats.err);
            _txErrors.SetValue((int)_stats.tx_err);
            _rcvdMsg.SetValue((int)_stats.rcvd_msgs);
            _sentMsg.SetValue((int)_stats.sent_msgs);
        }

        private void UpdateMonitorRS485()
        {
            UpdateMonitorRS(device.Logs_61850.rs485_stats, value_monitor_rs485_status, value_monitor_rs485_rcvdBytes, value_monitor_rs485_sentBytes,
                value_monitor_rs485_errors, value_monitor_rs485_txErrors, value_monitor_rs485_rcvdMsg, value_monitor_rs485_sentMsg);
        }

        private void UpdateMonitorRS232()
        {
            UpdateMonitorRS(device.Logs_61850.rs232_stats, value_monitor_rs232_status, value_monitor_rs232_rcvdBytes, value_monitor_rs232_sentBytes,
                value_monitor_rs232_errors, value_monitor_rs232_txErrors, value_monitor_rs232_rcvdMsg, value_monitor_rs232_sentMsg);
        }

        private void UpdateMonitorPPS()
        {
            var pps = device.Logs_61850.pps_stats;
            value_monitor_pps_status.SetValue(pps.status != 0 ? "Активно" : "Неактивно");
            value_monitor_pps_pulses.SetValue((int)pps.pulse_counter);
            value_monitor_pps_diff.SetValue((int)pps.last_diff);
            value_monitor_pps_fineCntr.SetValue((int)pps.fine_sec_counter);
            value_monitor_pps_belowCntr.SetValue((int)pps.below_sec_counter);
            value_monitor_pps_aboveCntr.SetValue((int)pps.above_sec_counter);
        }

        /// <summary>
        /// Row order in the list: MAC statistics, then each port's statistics prefixed "port1.",
        /// "port2." and so on (1-based), then the two switch registers, then it_stats. When
        /// ports_stat is null, the port rows are left out.
        /// </summary>
        private void UpdateMonitorETH()
        {
            lv_eth_monitor.Items.Clear();
            var eth = device.Logs_61850.eth_stats;
            lv_eth_monitor.Items.AddRange(ViewUtils.GetStructMembersWithValues(eth.mac_stats, eth.mac_stats.GetType()));
            for (int i = 0; eth.ports_stat != null && i < eth.ports_stat.Length; i++)
            {
                foreach (ListViewItem item in ViewUtils.GetStructMembersWithValues(eth.ports_stat[i], eth.ports_stat[i].GetType()))
                {
                    item.Text = "port" + (i + 1).ToString() + "." + item.Text;
                    lv_eth_monitor.Items.Add(item);
                }
            }
            // The switch status and error registers are added as hand-made rows, each shown as 8
            // hex digits.
            ListViewItem sw_status = new ListViewItem("ethernet_sw_status");
            sw_status.SubItems.Add("0x" + eth.ethernet_sw_status.ToString("X8"));
            lv_eth_monitor.Items.Add(sw_status);
            ListViewItem sw_error = new ListViewItem("ethernet_sw_reg_error");
            sw_error.SubItems.Add("0x" + eth.ethernet_sw_reg_error.ToString("X8"));
            lv_eth_monitor.Items.Add(sw_error);
            lv_eth_monitor.Items.AddRange(ViewUtils.GetStructMembersWithValues(eth.it_stats, eth.it_stats.GetType()));
        }
        #endregion
    }
}
