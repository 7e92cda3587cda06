/*
 * Moves configuration between the device model held in device.Settings_61850 and this form's
 * controls for NTP, reports, COMTRADE, GOOSE publisher, IEC 60870-5-101/104, RS-485/RS-232 serial
 * links, command keys and virtual-output timeouts. It also drives clock reads, publisher snapshot
 * export, firmware loading and update, and labels on the monitor tab. Most groups follow one
 * pattern: a Fill method copies control values into the device and returns false when validation
 * or conversion fails, an Update method writes device values back into the controls, and a Clear
 * method resets the controls. State shared across the methods is the device object, the ReqMan
 * request manager, CurrToDevAddr, FWContainer, and the DbgTime/DbgTime2/ReqType trio that tells
 * the clock reply handler which labels to refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using System.Threading;
using System.Runtime.InteropServices;
using CommClassLib.Containers;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.Bootload;
using System.Net.Configuration;
using IEC61850.SCL;
using IEC61850App.PubsSnapshot;
using Color = System.Drawing.Color;
using SystemColors = System.Drawing.SystemColors;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using OpenSCLConfigurator;
using System.Drawing.Printing;

namespace OpenSCLConfigurator
{
    public partial class FormSCL : System.Windows.Forms.Form
    {

        #region 61850

        #region NTP
        /// <summary>
        /// Rebuilds both NTP server address boxes from their byte arrays, then shows the update
        /// interval and timezone from the same ntp block.
        /// </summary>
        private void UpdateNtpSettings()
        {
            // The box is emptied first because the loop only appends. Without the reset, each
            // refresh would add to the old text.
            mtb_ntp_srv_addr.ResetText();
            for (int i = 0; i < this.device.Settings_61850.ntp.IP_addr1.Length; ++i)
            {
                // A dot follows every octet except the last, so a four-byte array {a,b,c,d}
                // becomes "a.b.c.d". The length comes from the array, so other array sizes are
                // joined the same way.
                string point = i < this.device.Settings_61850.ntp.IP_addr1.Length - 1 ? "." : string.Empty;
                mtb_ntp_srv_addr.AppendText(device.Settings_61850.ntp.IP_addr1[i].ToString() + point);
            }
            mtb_ntp_srv2_addr.ResetText();
            for (int i = 0; i < this.device.Settings_61850.ntp.IP_addr2.Length; ++i)
            {
                string point = i < this.device.Settings_61850.ntp.IP_addr2.Length - 1 ? "." : string.Empty;
                mtb_ntp_srv2_addr.AppendText(device.Settings_61850.ntp.IP_addr2[i].ToString() + point);
            }
            tb_ntp_interval.Text = device.Settings_61850.ntp.UpdtIntervalSec.ToString();
            // Setting a NumericUpDown value outside its Minimum/Maximum throws
            // ArgumentOutOfRangeException, so the stored timezone must lie within the control's
            // range.
            nud_ntp_timezone.Value = device.Settings_61850.ntp.Timezone;    
        }

        /// <summary>
        /// Blanks the NTP controls without touching the device model. The timezone returns to 0,
        /// not to an empty state.
        /// </summary>
        private void ClearNtpSettings()
        {
            mtb_ntp_srv_addr.ResetText();
            mtb_ntp_srv2_addr.ResetText();
            tb_ntp_interval.Text = "";
            nud_ntp_timezone.Value = 0;
        }
        #endregion
        #region CommonSettings
        private void Update61850CommonSettings()
        {
            //не требуется
        }
        #endregion
        #region Reports
        /// <summary>
        /// Exports the report controls into the device first, then rejects the result if two used
        /// RCBs on the same logical device share an rcbName. Returns false after showing a message
        /// box, and true otherwise.
        /// </summary>
        private bool Fill61850ReportSettings()
        {
            // Runs before the check so the uniqueness test sees the values just edited on the
            // form, not the previously loaded ones.
            settings_Reports1.ExportReports();
            //проверка на уникальность имен для rcb-reports
            bool rcbNAmesAreUnique = true;
            Device_t.t_one_rcb_settings one_RCB_current;
            Device_t.t_one_rcb_settings one_RCB_checked;
             Controller_61850_Constants.LogicalDeviceTypes rcbDevice_current = 0;
            Controller_61850_Constants.LogicalDeviceTypes rcbDevice_checked = 0;
            // Only entries that RCBisUsed accepts take part. An entry whose RCB_getDevice result
            // is 0 is skipped as the outer element, but it can still be matched as an inner one.
            for (int i=0; i<device.Settings_61850.reports.settings_mas.Count; i++)
            {                
                if (device.RCBisUsed(device.Settings_61850.reports.settings_mas[i]))
                {
                    one_RCB_current = device.Settings_61850.reports.settings_mas[i];
                    rcbDevice_current = device.RCB_getDevice(one_RCB_current, i);
                    if (rcbDevice_current != 0)
                    {
                        // The loop stops as soon as k reaches i, so each entry is compared only
                        // with entries before it. Every pair is still tested once: with three used
                        // RCBs, index 1 checks 0 and index 2 checks 0 and 1. For i = 0 the loop
                        // body never runs.
                        for (int k=0; i != k && k < device.Settings_61850.reports.settings_mas.Count; k++)
                        {
                            if (device.RCBisUsed(device.Settings_61850.reports.settings_mas[k]))
                            {
                                one_RCB_checked = device.Settings_61850.reports.settings_mas[k];
                                rcbDevice_checked = device.RCB_getDevice(device.Settings_61850.reports.settings_mas[k], k);
                                // rcbName is a char array, so both sides are turned into strings
                                // for a value comparison. Equal names on different logical devices
                                // are allowed.
                                if (rcbDevice_current == rcbDevice_checked && string.Equals(new string(one_RCB_current.rcbName), new string(one_RCB_checked.rcbName)))
                                {
                                    // The flag is never reset and scanning continues, so a single
                                    // duplicate pair is enough to fail the whole fill.
                                    rcbNAmesAreUnique = false;
                                }
                            }
                        }
                    }
                }
            }
            if (!rcbNAmesAreUnique)
            {
                MessageBox.Show("rcbNames для Отчетов (Reports) должны быть уникальными");
                return false;
            }
           
            return true;
        }

        /// <summary>
        /// Hands the device and its report block to the report editor control, which performs the
        /// population.
        /// </summary>
        private void Update61850ReportSettings()
        {
            settings_Reports1.LoadReports(device, device.Settings_61850.reports);         
        }

        /// <summary>
        /// Clears each signal, SAC, command, output and input checkbox group. Every group gets its
        /// own argument, numbered 1 to 12 in this order.
        /// </summary>
        private void Clear61850ReportSettings()
        {
            cb_setting_signal.Clear(1);
            cb_setting_sac.Clear(2);

            cb_setting_cmdRx_1_32.Clear(3);
            cb_setting_cmdRx_33_64.Clear(4);

            cb_setting_cmdTx_1_32.Clear(5);
            cb_setting_cmdTx_33_64.Clear(6);

            cb_setting_outputs_1_32.Clear(7);
            cb_setting_outputs_33_64.Clear(8);

            cb_setting_outputs_sa_1_32.Clear(9);
            cb_setting_outputs_sa_33_64.Clear(10);

            cb_setting_inputs_1_32.Clear(11);
            cb_setting_inputs_33_64.Clear(12);           
        }
        #endregion
        #region Comtrade
        private bool FillComtradeSettings()
        {
            // Passed by ref so the control writes straight into the device's comtrade_settings
            // field. The method always reports success.
            oscSettings_comtrade.Get(ref device.Settings_61850.comtrade_settings);
            return true;
        }

        private void UpdateComtradeSettings()
        {
            oscSettings_comtrade.Set(device.Settings_61850.comtrade_settings);
        }

        private void ClearComtradeSettings()
        {
            oscSettings_comtrade.Clear();
        }
        #endregion
        #region Publisher
        /// <summary>
        /// Each GOOSE control block editor is filled only when its publisher entry passes
        /// IsNotNull. Otherwise that editor keeps whatever it showed before. The editors receive
        /// fixed names "GCB1"/"GCB2" and indices 0/1.
        /// </summary>
        private void Update61850PublisherSettings()
        {
            if (this.device.Settings_61850.publisher.cmd_1_32.IsNotNull())
            {
                gcb_settings_1.Set(this.device, this.device.Settings_61850.publisher.cmd_1_32, "GCB1", 0);
            }
            if (this.device.Settings_61850.publisher.cmd_33_64.IsNotNull())
            {
                gcb_settings_2.Set(this.device, this.device.Settings_61850.publisher.cmd_33_64, "GCB2", 1);
            }
        }

        private void Clear61850PublisherSettings()
        {
            gcb_settings_1.Clear();
            gcb_settings_2.Clear();
        }
        #endregion

        #endregion
        #region 60870_101/104

        #region IEC104
        /// <summary>
        /// Rebuilds the 104 slave settings from the controls. Any exception from parsing or
        /// conversion makes it return false, but fields assigned before the failing line keep their
        /// new values.
        /// </summary>
        private bool Fill60870_104_Settings()
        {
            try
            {
                // Both masks are zeroed first because the loops below only set bits. Without this,
                // groups that were unchecked on the form would stay enabled.
                this.device.Settings_61850.slave60870_104.DataForInterrogation = 0;
                this.device.Settings_61850.slave60870_104.DataForSending = 0;

                // Each dictionary key is a bit position in the 16-bit mask. For example, a checked
                // item whose key is 3 sets bit 0x0008. Names missing from the list are skipped,
                // which leaves their bit cleared.
                foreach (var elem in dict_60870_dataGroupNames)
                {
                    int searchRes = clb_interrogation104.FindStringExact(elem.Value);
                    if (searchRes != -1 && clb_interrogation104.GetItemChecked(searchRes))
                    {
                        this.device.Settings_61850.slave60870_104.DataForInterrogation |= ((UInt16)(1 << elem.Key));
                    }
                }
                foreach (var elem in dict_60870_dataGroupNames)
                {
                    int searchRes = clb_sending104.FindStringExact(elem.Value);
                    if (searchRes != -1 && clb_sending104.GetItemChecked(searchRes))
                    {
                        this.device.Settings_61850.slave60870_104.DataForSending |= ((UInt16)(1 << elem.Key));
                    }
                }
                // Casting a decimal to byte throws OverflowException outside 0–255, and
                // Decimal.ToUInt32 throws on negative values. Either failure ends up in the catch
                // and returns false.
                this.device.Settings_61850.slave60870_104.K = (byte)nud_IEC104_K.Value;
                this.device.Settings_61850.slave60870_104.W = (byte)nud_IEC104_W.Value;
                this.device.Settings_61850.slave60870_104.T0 = Decimal.ToUInt32(nud_IEC104_T0.Value);
                this.device.Settings_61850.slave60870_104.T1 = Decimal.ToUInt32(nud_IEC104_T1.Value);
                this.device.Settings_61850.slave60870_104.T2 = Decimal.ToUInt32(nud_IEC104_T2.Value);
                this.device.Settings_61850.slave60870_104.T3 = Decimal.ToUInt32(nud_IEC104_T3.Value);
                // byte.Parse throws on an empty or non-numeric combo text, so a COT size must be
                // selected or typed.
                this.device.Settings_61850.slave60870_104.Al_COT_size = byte.Parse(cb_IEC104_COTsize.Text);
                // CommonFlags is rebuilt from scratch, and only bit 0 is used here, driven by the
                // single-common-address checkbox.
                this.device.Settings_61850.slave60870_104.CommonFlags = 0;
                if (cb_iec104settings_useSingleComAddr.Checked)
                {
                    this.device.Settings_61850.slave60870_104.CommonFlags |= 1;
                }
            }
            catch (Exception err)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the 104 settings back to the controls. It adds any group name missing from either
        /// checked list, so the lists are populated even after Clear60870_104_Settings emptied
        /// them.
        /// </summary>
        private void Update60870_104_Settings()
        {
            foreach (var elem in dict_60870_dataGroupNames)
            {
                int searchRes = clb_interrogation104.FindStringExact(elem.Value);
                if (searchRes == -1)
                {
                    clb_interrogation104.Items.Add(elem.Value);
                    // A newly added item is the last one, so its index is Count - 1. This matches
                    // Items.Add appending to an unsorted list.
                    searchRes = clb_interrogation104.Items.Count - 1;
                }
                // Tests the group's bit in the stored mask. For example, with key 2 and mask
                // 0x0005, 0x0005 & 0x0004 is non-zero, so the item is checked.
                if ((this.device.Settings_61850.slave60870_104.DataForInterrogation & ((UInt16)(1 << elem.Key))) != 0)
                {
                    clb_interrogation104.SetItemCheckState(searchRes, CheckState.Checked);
                }
                else
                {
                    clb_interrogation104.SetItemCheckState(searchRes, CheckState.Unchecked);
                }
                searchRes = clb_sending104.FindStringExact(elem.Value);
                if (searchRes == -1)
                {
                    clb_sending104.Items.Add(elem.Value);
                    searchRes = clb_sending104.Items.Count - 1;
                }
                if ((this.device.Settings_61850.slave60870_104.DataForSending & ((UInt16)(1 << elem.Key))) != 0)
                {
                    clb_sending104.SetItemCheckState(searchRes, CheckState.Checked);
                }
                else
                {
                    clb_sending104.SetItemCheckState(searchRes, CheckState.Unchecked);
                }
            }
            // Assigning a value outside a NumericUpDown's Minimum/Maximum throws, so stored K, W
            // and T0–T3 must fit the controls' ranges.
            nud_IEC104_K.Value = this.device.Settings_61850.slave60870_104.K;
            nud_IEC104_W.Value = this.device.Settings_61850.slave60870_104.W;
            nud_IEC104_T0.Value = this.device.Settings_61850.slave60870_104.T0;
            nud_IEC104_T1.Value = this.device.Settings_61850.slave60870_104.T1;
            nud_IEC104_T2.Value = this.device.Settings_61850.slave60870_104.T2;
            nud_IEC104_T3.Value = this.device.Settings_61850.slave60870_104.T3;
            // FindString matches by prefix and returns -1 when nothing matches. SelectedIndex = -1
            // then leaves the combo with no selection.
            cb_IEC104_COTsize.SelectedIndex = cb_IEC104_COTsize.FindString(this.device.Settings_61850.slave60870_104.Al_COT_size.ToString());
            cb_iec104settings_useSingleComAddr.Checked = ((this.device.Settings_61850.slave60870_104.CommonFlags & 1) != 0);
        }
        /// <summary>
        /// Empties both checked lists entirely. A later Update adds the group names back.
        /// </summary>
        private void Clear60870_104_Settings()
        {
            clb_interrogation104.Items.Clear();
            clb_sending104.Items.Clear();
            nud_IEC104_K.Value = 0;
            nud_IEC104_W.Value = 0;
            nud_IEC104_T0.Value = 0;
            nud_IEC104_T1.Value = 0;
            nud_IEC104_T2.Value = 0;
            nud_IEC104_T3.Value = 0;
            cb_IEC104_COTsize.SelectedIndex = 0;
            cb_iec104settings_useSingleComAddr.Checked = false;
        }
        #endregion
        #region IEC101
        /// <summary>
        /// Builds the 101 slave settings: group masks in the same bit-per-key scheme as the 104
        /// fill, then address and field sizes parsed from the combo texts. Any conversion failure
        /// returns false, and fields written before it stay changed.
        /// </summary>
        private bool Fill60870_101_Settings()
        {
            try
            {
                // Zeroed before the loops so only groups checked now end up set.
                this.device.Settings_61850.slave60870_101.DataForInterrogation = 0;
                this.device.Settings_61850.slave60870_101.DataForSending = 0;
                foreach (var elem in dict_60870_dataGroupNames)
                {
                    int searchRes = clb_interrogation.FindStringExact(elem.Value);
                    if (searchRes != -1 && clb_interrogation.GetItemChecked(searchRes))
                    {
                        this.device.Settings_61850.slave60870_101.DataForInterrogation |= ((UInt16)(1 << elem.Key));
                    }
                }
                foreach (var elem in dict_60870_dataGroupNames)
                {
                    int searchRes = clb_sending.FindStringExact(elem.Value);
                    if (searchRes != -1 && clb_sending.GetItemChecked(searchRes))
                    {
                        this.device.Settings_61850.slave60870_101.DataForSending |= ((UInt16)(1 << elem.Key));
                    }
                }
                // Convert.ToByte on text throws FormatException for non-numeric text and
                // OverflowException above 255. Both are caught below.
                this.device.Settings_61850.slave60870_101.Al_IOA_size = Convert.ToByte(cb_IEC101_IOAsize.Text);
                this.device.Settings_61850.slave60870_101.Al_COT_size = Convert.ToByte(cb_IEC101_COTsize.Text);
                this.device.Settings_61850.slave60870_101.Al_ASDU_size = Convert.ToByte(cb_IEC101_CAsize.Text);
                this.device.Settings_61850.slave60870_101.Ll_link_address_size = Convert.ToByte(cb_IEC101_ll_address_size.Text);
                // Convert.ToUInt16 on the decimal rounds and throws outside 0–65535.
                this.device.Settings_61850.slave60870_101.Link_address = Convert.ToUInt16(nud_IEC101_link_address.Value);
            }
            catch (Exception err)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors Update60870_104_Settings for the 101 lists, then sets the link-layer fields and
        /// finishes by refreshing the RS-485 controls that the 101 link runs over.
        /// </summary>
        private void Update60870_101_Settings()
        {
            foreach (var elem in dict_60870_dataGroupNames)
            {
                int searchRes = clb_interrogation.FindStringExact(elem.Value);
                if (searchRes == -1)
                {
                    clb_interrogation.Items.Add(elem.Value);
                    searchRes = clb_interrogation.Items.Count - 1;
                }
                if ((this.device.Settings_61850.slave60870_101.DataForInterrogation & ((UInt16)(1 << elem.Key))) != 0)
                {
                    clb_interrogation.SetItemCheckState(searchRes, CheckState.Checked);
                }
                else
                {
                    clb_interrogation.SetItemCheckState(searchRes, CheckState.Unchecked);
                }
                searchRes = clb_sending.FindStringExact(elem.Value);
                if (searchRes == -1)
                {
                    clb_sending.Items.Add(elem.Value);
                    searchRes = clb_sending.Items.Count - 1;
                }
                if ((this.device.Settings_61850.slave60870_101.DataForSending & ((UInt16)(1 << elem.Key))) != 0)
                {
                    clb_sending.SetItemCheckState(searchRes, CheckState.Checked);
                }
                else
                {
                    clb_sending.SetItemCheckState(searchRes, CheckState.Unchecked);
                }
            }
            // The link address size is mapped directly to a list position: size 1 selects index 0,
            // size 2 selects index 1. A stored 0 gives -1, which clears the selection.
            cb_IEC101_ll_address_size.SelectedIndex = this.device.Settings_61850.slave60870_101.Ll_link_address_size - 1;
            nud_IEC101_link_address.Value = this.device.Settings_61850.slave60870_101.Link_address;
            // These three combos are matched by the displayed text prefix rather than by position.
            cb_IEC101_CAsize.SelectedIndex = cb_IEC101_CAsize.FindString(this.device.Settings_61850.slave60870_101.Al_ASDU_size.ToString());
            cb_IEC101_IOAsize.SelectedIndex = cb_IEC101_IOAsize.FindString(this.device.Settings_61850.slave60870_101.Al_IOA_size.ToString());
            cb_IEC101_COTsize.SelectedIndex = cb_IEC101_COTsize.FindString(this.device.Settings_61850.slave60870_101.Al_COT_size.ToString());
            // RS-485 is refreshed here as part of the 101 update. The clear method likewise resets
            // RS-485.
            UpdateRs485Settings();
        }
        private void Clear60870_101_Settings()
        {
            clb_interrogation.Items.Clear();
            clb_sending.Items.Clear();
            cb_IEC101_ll_address_size.SelectedIndex = 0;
            nud_IEC101_link_address.Value = 0;
            cb_IEC101_CAsize.SelectedIndex = 0;
            cb_IEC101_IOAsize.SelectedIndex = 0;
            cb_IEC101_COTsize.SelectedIndex = 0;
            ClearRs485Settings();
        }
        #endregion
        #region RS485
        /// <summary>
        /// Copies the RS-485 line settings from the combos. Speed and stop bits are parsed from the
        /// displayed text, while parity is stored as the selected position. Returns false if any
        /// conversion throws.
        /// </summary>
        private bool FillRs485Settings()
        {
            try
            {
                this.device.Settings_61850.rs485.speed = Convert.ToUInt32(cb_rs485_speed.Text);
                // With no selection, SelectedIndex is -1, and Convert.ToByte(-1) throws
                // OverflowException, which makes the fill fail.
                this.device.Settings_61850.rs485.parity = Convert.ToByte(cb_rs485_parity.SelectedIndex);
                this.device.Settings_61850.rs485.stopbit = Convert.ToByte(cb_rs485_stopbits.Text);
            }
            catch(Exception err)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reverse of FillRs485Settings. Speed is found by text prefix, parity is used directly as
        /// an index, and stop bits are shifted down by one (stopbit 1 selects index 0, stopbit 2
        /// selects index 1).
        /// </summary>
        private void UpdateRs485Settings()
        {
            this.cb_rs485_speed.SelectedIndex = cb_rs485_speed.FindString(this.device.Settings_61850.rs485.speed.ToString());
            // Assigning an index beyond the item count throws ArgumentOutOfRangeException, so a
            // stored parity must be a valid list position.
            this.cb_rs485_parity.SelectedIndex = this.device.Settings_61850.rs485.parity;
            this.cb_rs485_stopbits.SelectedIndex = this.device.Settings_61850.rs485.stopbit - 1;
        }

        private void ClearRs485Settings()
        {
            this.cb_rs485_speed.SelectedIndex = 0;
            this.cb_rs485_parity.SelectedIndex = 0;
            this.cb_rs485_stopbits.SelectedIndex = 0;
        }
        #endregion
        #region NMEA
        /// <summary>
        /// Fills the RS-232 line used for NMEA input and then the NMEA timezone. The result of
        /// FillRs232Settings is not checked, so the return value reflects only the timezone
        /// conversion.
        /// </summary>
        private bool Fill_NMEA_Settings()
        {
            try
            {
                FillRs232Settings();
                // Convert.ToByte on the decimal throws for values outside 0–255, for example a
                // timezone of -3, and the method then returns false.
                device.Settings_61850.nmea.Timezone = 
                    Convert.ToByte(nud_nmea_timezone.Value);
            }
            catch (Exception err)
            {
                return false;
            }
            return true;
        }

        private void Update_NMEA_Settings()
        {
            UpdateRs232Settings();
            nud_nmea_timezone.Value = device.Settings_61850.nmea.Timezone;
        }

        private void Clear_NMEA_Settings()
        {
            ClearRs232Settings();
            nud_nmea_timezone.Value = 0;
        }

        /// <summary>
        /// Same scheme as the RS-485 fill: speed and stop bits come from text, and parity comes
        /// from the selected index.
        /// </summary>
        private bool FillRs232Settings()
        {
            try
            {
                this.device.Settings_61850.rs232.speed = Convert.ToUInt32(cb_rs232_speed.Text);
                this.device.Settings_61850.rs232.parity = Convert.ToByte(cb_rs232_parity.SelectedIndex);
                this.device.Settings_61850.rs232.stopbit = Convert.ToByte(cb_rs232_stopbits.Text);
            }
            catch (Exception err)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stop bits use the same minus-one mapping as the RS-485 controls: a stored value of 1
        /// selects the first entry.
        /// </summary>
        private void UpdateRs232Settings()
        {
            this.cb_rs232_speed.SelectedIndex = cb_rs232_speed.FindString(this.device.Settings_61850.rs232.speed.ToString());
            this.cb_rs232_parity.SelectedIndex = this.device.Settings_61850.rs232.parity;
            this.cb_rs232_stopbits.SelectedIndex = this.device.Settings_61850.rs232.stopbit - 1;
        }

        private void ClearRs232Settings()
        {
            this.cb_rs232_speed.SelectedIndex = 0;
            this.cb_rs232_parity.SelectedIndex = 0;
            this.cb_rs232_stopbits.SelectedIndex = 0;
        }
        #endregion

        #endregion

        #region Special Settings

        #region True-False Settings
        /// <summary>
        /// These three wrappers delegate to the *OnForm methods, which keep the same
        /// Fill/Update/Clear contract as the other groups.
        /// </summary>
        private bool FillSpecSettings()
        {
            return FillSpecSettingsFromForm();
        }

        private void UpdateSpecSettings()
        {
            UpdateSpecSettingsOnForm();
        }

        private void ClearSpecSettings()
        {

            ClearSpecSettingsOnForm();
        }
        #endregion
        #region Keys
        /// <summary>
        /// List item i maps to array element i - 1, so item 0 is never set by the key arrays. For
        /// example, item 3 shows CMD_inputKey[2]. Only the value 1 counts as checked, and any other
        /// value unchecks the item.
        /// </summary>
        private void UpdateKeysSettings()
        {         
           for (int i = 1; i < clb_tx_keys.Items.Count; i++)
            {
                // When a key array is null, the list items are left as they were instead of being
                // unchecked.
                if (device.Settings_61850.keys_state.CMD_inputKey != null)
                    if (device.Settings_61850.keys_state.CMD_inputKey[i - 1] == 1)
                    {
                        clb_tx_keys.SetItemChecked(i, true);
                    }
                    else
                    {
                        clb_tx_keys.SetItemChecked(i, false);
                    }
            }
            for (int i = 1; i < clb_rx_keys.Items.Count; i++)
            {
                if (device.Settings_61850.keys_state.CMD_outputKey != null)
                    if (device.Settings_61850.keys_state.CMD_outputKey[i-1] == 1)
                    {
                        clb_rx_keys.SetItemChecked(i, true);
                    }
                    else
                    {
                        clb_rx_keys.SetItemChecked(i, false);
                    }
            }
            
            // The stored byte is cast to BehaviourModeKind and shown by its enum name. A value
            // with no matching member appears as its number.
            cb_mode_rx.Text= ((IEC61850.SCL.Consts61850.BehaviourModeKind)device.Settings_61850.keys_state.RSAC_outputKey).ToString();
            cb_mode_tx.Text= ((IEC61850.SCL.Consts61850.BehaviourModeKind)device.Settings_61850.keys_state.TSAC_inputKey).ToString();
        }

        /// <summary>
        /// Unchecks every key item except item 0 and sets both mode combos to the text "off".
        /// </summary>
        private void ClearKeysSettings()
        {
            for (int i = 1; i < clb_rx_keys.Items.Count; i++)
            {
                clb_rx_keys.SetItemChecked(i, false);
            }
            for (int i = 1; i < clb_tx_keys.Items.Count; i++)
            {
                clb_tx_keys.SetItemChecked(i, false);
            }
            cb_mode_rx.Text = "off";
            cb_mode_tx.Text = "off";
        }


        #endregion       
        #region Virtual Outputs Settings
        /// <summary>
        /// Both timeout editors take their values directly from the device's on/off arrays.
        /// </summary>
        private void UpdateVirtualOutputsSettings()
        {
            settings_Timeouts_outputsOn.SetValues(this.device.Settings_61850.virtual_outputs.timeout_on);
            settings_Timeouts_outputsOff.SetValues(this.device.Settings_61850.virtual_outputs.timeout_off);
        }

        private void ClearVirtualOutputsSettings()
        {             
                // Fresh zero-filled arrays of 64 entries reset both editors.
                settings_Timeouts_outputsOn.SetValues(new ushort[64]);
                settings_Timeouts_outputsOff.SetValues(new ushort[64]);           
        }

        /// <summary>
        /// Replaces the device's timeout arrays with whatever the editors return. No validation is
        /// done, so the result is always true.
        /// </summary>
        private bool FillVirtualOutputsSettings()
        {
            bool succeed = true;
                device.Settings_61850.virtual_outputs.timeout_on = settings_Timeouts_outputsOn.GetValues();
                device.Settings_61850.virtual_outputs.timeout_off = settings_Timeouts_outputsOff.GetValues();
            return succeed;
        }
        #endregion
        #endregion
        #region Form functions
        #region Clock
        /// <summary>
        /// Requests the clock from the current device address and records the local time plus
        /// ReqType 1. The reply handler uses ReqType 1 to compare against this moment and fill the
        /// bridge-clock labels.
        /// </summary>
        private void timeread_OnClick(object sender, EventArgs e)
        {
            DevAddAndReqHolderStruct par = new DevAddAndReqHolderStruct();
            // Any pending request-manager action is cancelled before the clock read is queued.
            ReqMan.CancelAction();
            par.add = CurrToDevAddr;
            par.holder = t_request_manager_req_holder_type.sys;
            ReqMan.ReadDevClock(par);
            DbgTime = DateTime.Now;
            ReqType = 1;
        }
        /// <summary>
        /// Works only when CurrToDevAddr is above 128, and reads the clock from that address minus
        /// 128. For example, 130 queries address 2. At 128 or below the click does nothing. Sets
        /// ReqType 2 so the reply fills the device-clock labels.
        /// </summary>
        private void timeread_cbnt_OnClick(object sender, EventArgs e)
        {
            if (CurrToDevAddr > 128)
            {
                DevAddAndReqHolderStruct par = new DevAddAndReqHolderStruct();
                ReqMan.CancelAction();
                par.add = (byte)(CurrToDevAddr - 128);
                par.holder = t_request_manager_req_holder_type.sys;
                ReqMan.ReadDevClock(par);
                DbgTime2 = DateTime.Now;
                ReqType = 2;
            }
        }
        /// <summary>
        /// Sends the PC's current time, formatted by CommonUtils as CP56, to the current device
        /// address.
        /// </summary>
        private void timesynch_OnClick(object sender, EventArgs e)
        {
            ReqMan.timesynch_req(CurrToDevAddr, CommonUtils.GetCurrentTimeInCP56());
        }
        /// <summary>
        /// Refreshes the clock labels only for replies owned by the sys or external-utility
        /// holders. Other holders' clock replies are ignored here.
        /// </summary>
        private void ReqManager_From2DeviceReqClockSet(t_request_manager_req_holder_type holder)
        {
            if (holder == t_request_manager_req_holder_type.sys || holder == t_request_manager_req_holder_type.REQ_HOLDER_EXTERNAL_UTILITY)
            {
                UpdateClock();
            }
        }
        /// <summary>
        /// Chooses which labels to fill from ReqType. ReqType is set by the last button pressed, so
        /// the reply shown is assumed to answer that request.
        /// </summary>
        private void UpdateClock()
        {
            if (ReqType == 1)
            {
                l_bridge_time.Text = string.Format("device clock: " + device.bridge_time.ToShortDateString() + " " + device.bridge_time.ToLongTimeString() + "." + device.bridge_time.Millisecond.ToString());
                l_sys_time.Text = string.Format("system clock: " + DbgTime.ToShortDateString() + " " + DbgTime.ToLongTimeString() + "." + DbgTime.Millisecond.ToString());
                // The difference in milliseconds is built only from the minute, second and
                // millisecond fields, so hours and dates do not enter the sum. Example: PC
                // 10:01:00.100 and device 10:00:59.900 give (1-0)*60000 + (0-59)*1000 + 100 - 900
                // = 200.
                l_time_difference_br.Text = string.Format("diff: " +
                    ((DbgTime.Minute - device.bridge_time.Minute) * 60000 + (DbgTime.Second - device.bridge_time.Second) * 1000 + DbgTime.Millisecond - device.bridge_time.Millisecond));
                timeTest_updateTime(device.bridge_time);
            }

            if (ReqType == 2)
            {
                l_dev_time.Text = string.Format("device clock: " + device.dev_time.ToShortDateString() + " " + device.dev_time.ToLongTimeString() + "." + device.dev_time.Millisecond.ToString());
                // Same minute/second/millisecond arithmetic as the bridge case, using DbgTime2 and
                // dev_time.
                l_time_difference_dev.Text = string.Format("diff: " +
                    ((DbgTime2.Minute - device.dev_time.Minute) * 60000 + (DbgTime2.Second - device.dev_time.Second) * 1000 + DbgTime2.Millisecond - device.dev_time.Millisecond));
                timeTest_updateTime(device.dev_time);
            }
        }
        #endregion
        #region Communication
        /// <summary>
        /// Asks for an XML path and writes a publisher snapshot built from the current device
        /// model. Cancelling the dialog writes nothing.
        /// </summary>
        private void b_savePubSnapshot_Click(object sender, EventArgs e)
        {
            SaveFileDialog theDialog = new SaveFileDialog();
            theDialog.Filter = "XML File(*.xml)|*.xml";
            theDialog.Title = "Select XML file";
            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                new XML_Exporter().Export(theDialog.FileName, Builder.BuildSnapshot(device));
            }
        }
        #endregion
        #region Firmware Update
        /// <summary>
        /// Lists each member of the two firmware headers with its value. The lists are cleared
        /// first so repeated reads replace rather than append.
        /// </summary>
        private void UpdateFWInfo()
        {
            lv_fw_header_1.Items.Clear();
            lv_fw_header_1.Items.AddRange(ViewUtils.GetStructMembersWithValues(device.FirmwareInProcess.Header1, typeof(t_header_struct)));
            lv_fw_header_2.Items.Clear();
            lv_fw_header_2.Items.AddRange(ViewUtils.GetStructMembersWithValues(device.FirmwareInProcess.Header2, typeof(t_header_struct)));
        }
        /// <summary>
        /// After confirmation, sends the firmware-complete request, either to the address typed in
        /// the override box or to the current device.
        /// </summary>
        private void btn_fw_app_cmplt_Click(object sender, EventArgs e)
        {
            if (CheckDevType())
            {
                string message = "Вы собираетесь запустить обновлённое ВПО устройства. Продолжить?";
                string caption = "Внимание!";
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if (MessageBox.Show(this, message, caption, buttons) == DialogResult.Yes)
                {
                    byte tmp = 0;
                    // An empty box yields 0. Non-numeric text or a value above 255 makes
                    // Convert.ToByte throw, and nothing in this handler catches it.
                    if (tb_fw_upd_dev_addr.Text != "")
                    {
                        tmp = Convert.ToByte(this.tb_fw_upd_dev_addr.Text);
                    }
                    // The typed address is used only when the override checkbox is ticked and the
                    // address is non-zero. Otherwise CurrToDevAddr is used.
                    if (cb_fw_upd_addr_select.Checked && tmp > 0)
                    {
                        ReqMan.fw_complete_req(tmp);
                    }
                    else
                    {
                        ReqMan.fw_complete_req(CurrToDevAddr);
                    }
                }
            }
        }
        /// <summary>
        /// Firmware buttons are disabled before the dialog opens and enabled again only after a
        /// file is loaded. Cancelling leaves them disabled until a file is chosen.
        /// </summary>
        private void btn_load_firmware_Click(object sender, EventArgs e)
        {
            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.Filter = ".ues-файлы (*.ues)|*.ues|All files (*.*)|*.*";
            theDialog.FilterIndex = 1;
            DisableFWControls();
            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                // The container is reloaded and every tab is rebuilt so the tabs match the records
                // of the newly loaded file.
                FWContainer.LoadFromFile(theDialog.FileName);
                tc_hex_files.TabPages.Clear();
                foreach (var record in FWContainer.Records)
                {
                    AddHexInfoTab(record);
                }
                EnableFWControls();
            }
        }

        /// <summary>
        /// Adds one tab per firmware record, showing header fields in a list box. Tabs are numbered
        /// from the current tab count, so the first is "[1]".
        /// </summary>
        private void AddHexInfoTab(FWRecord _rcrd)
        {
            tc_hex_files.Visible = true;

            TabPage tp = new TabPage();
            tp.Text = "[" + (tc_hex_files.TabPages.Count + 1).ToString() + "]";

            Label lbl = new Label();
            lbl.Text = "Заголовок ВПО из файла: ";
            lbl.Dock = DockStyle.Top;

            ListBox lbHex = new ListBox();
            lbHex.Dock = DockStyle.Fill;

            string appType, devType;
            string DevSubTypeCommName = "";

            // An AppType of 3 gets fixed names whatever its device type. AppType 2 is named only
            // together with DevType 5 and DevSubType 13. Every other header shows its raw numbers.
            if (_rcrd.Header.AppType == 3)
            {
                appType = @"АКА КЕДР/АК ТРИТОН";
                devType = @"БИ2";
                DevSubTypeCommName = "Сетевой модуль";
            }
            else if ((_rcrd.Header.AppType == 2) && (_rcrd.Header.DevType == 5) && (_rcrd.Header.DevSubType == 13))
            {
                appType = @"КЕДР2.0";
                devType = @"ЦКК";
                DevSubTypeCommName = "Сетевой модуль";
            }
            else
            {
                appType = _rcrd.Header.AppType.ToString();
                devType = _rcrd.Header.DevType.ToString();
                DevSubTypeCommName = _rcrd.Header.DevSubType.ToString();

            }
            lbHex.Items.Add("Тип аппарата: " + appType);
            lbHex.Items.Add("Тип устройства: " + devType);
            lbHex.Items.Add("Тип модуля: " + DevSubTypeCommName);

            // Tag is overwritten on each call, so after loading it holds the DevType of the last
            // record added.
            tc_hex_files.Tag = _rcrd.Header.DevType;
            lbHex.Items.Add("Время: " + _rcrd.Header.Date.ToString());
            lbHex.Items.Add("Версия: " + _rcrd.Header.Version.ToString());
            lbHex.Items.Add("Область приложения: " + _rcrd.AppArea.ToString());

            tp.Controls.Add(lbHex);
            tp.Controls.Add(lbl);

            tc_hex_files.TabPages.Add(tp);

        }

        private void DisableFWControls()
        {
            btn_fw_header_erase.Enabled = false;
            btn_fw_header_write.Enabled = false;
            dbg_one_button_fw.Enabled = false;
            btn_fw_app_write.Enabled = false;
            btn_fw_app_verify.Enabled = false;
            btn_fw_app_verify_by_string.Enabled = false;
            btn_fw_app_cmplt.Enabled = false;
        }

        private void EnableFWControls()
        {
            btn_fw_header_erase.Enabled = true;
            btn_fw_header_write.Enabled = true;
            dbg_one_button_fw.Enabled = true;
            btn_fw_app_write.Enabled = true;
            btn_fw_app_verify.Enabled = true;
            btn_fw_app_verify_by_string.Enabled = true;
            btn_fw_app_cmplt.Enabled = true;
        }

        private bool CheckDevType()
        {
            return true;
        }

        /// <summary>
        /// Shows or hides the five step-by-step firmware buttons. The one-button update and the
        /// complete button are not affected by this checkbox.
        /// </summary>
        private void cb_manual_bootload_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckBox).Checked)
            {
                btn_fw_app_verify_by_string.Visible = true;
                btn_fw_app_verify.Visible = true;
                btn_fw_app_write.Visible = true;
                btn_fw_header_write.Visible = true;
                btn_fw_header_erase.Visible = true;
            }
            else
            {
                btn_fw_app_verify_by_string.Visible = false;
                btn_fw_app_verify.Visible = false;
                btn_fw_app_write.Visible = false;
                btn_fw_header_write.Visible = false;
                btn_fw_header_erase.Visible = false;
            }
        }

        /// <summary>
        /// Clears FWInfoReaded before cancelling any pending action and requesting the firmware
        /// information from the current device.
        /// </summary>
        private void btn_fw_header_read_Click(object sender, EventArgs e)
        {
            int szofHeader = Marshal.SizeOf(new t_header_struct());
            device.FirmwareInProcess.FWInfoReaded = false;
            ReqMan.CancelAction();
            ReqMan.ReadFWInfo(CurrToDevAddr);
        }

        /// <summary>
        /// After confirmation, starts the whole firmware process with the loaded FWContainer. It
        /// uses the same address override rule as the complete button: the typed address when
        /// ticked and non-zero, else CurrToDevAddr.
        /// </summary>
        private void dbg_one_button_fw_Click(object sender, EventArgs e)
        {
            string message = "Вы собираетесь начать обновление ВПО устройства. Продолжить?";
            string caption = "Внимание!";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            if (MessageBox.Show(this, message, caption, buttons) == DialogResult.Yes)
            {
                byte tmp = 0;
                if (tb_fw_upd_dev_addr.Text != "")
                {
                    tmp = Convert.ToByte(this.tb_fw_upd_dev_addr.Text);
                }
                if (cb_fw_upd_addr_select.Checked && tmp > 0)
                {
                    ReqMan.BeginFirmwareProcess(t_request_manager_req_holder_type.sys, tmp, this.FWContainer);
                }
                else
                {
                    ReqMan.BeginFirmwareProcess(t_request_manager_req_holder_type.sys, CurrToDevAddr, this.FWContainer);
                }
            }
        }

        private void btn_fw_app_startBootloader_Click(object sender, EventArgs e)
        {

            string message = "Вы собираетесь перейти в режим загрузчика. Для этого потребуется пеерзапуск сеетвого модуля. Продолжить?";
            string caption = "Внимание!";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            if (MessageBox.Show(this, message, caption, buttons) == DialogResult.Yes)
            {
                // The boot-mode flag is set in the model before the request, so the board config
                // filled next carries it.
                device.mainInfo61850.NextRunInBootMode = true;
                // Short-circuits: config is checked for null only when FillBoardConfig succeeds.
                // The combined result tells RunBootloader whether a filled board config is
                // available.
                bool boardConfigFilled = FillBoardConfig() && (this.device.Settings_61850.config != null);
                ReqMan.RunBootloader(t_request_manager_req_holder_type.sys, CurrToDevAddr, boardConfigFilled);
            }
        }

        #endregion
        #region Monitor tab 
        /// <summary>
        /// Gives display names to the value widgets on the monitor tab: seven RS-485 counters,
        /// seven RS-232 counters and six PPS counters.
        /// </summary>
        public void MonitoringForm_InitializeComponents()
        {
            value_monitor_rs485_status.SetName("Общее состояние");
            value_monitor_rs485_rcvdBytes.SetName("Принято байт");
            value_monitor_rs485_sentBytes.SetName("Отправлено байт");
            value_monitor_rs485_errors.SetName("Всего ошибок");
            value_monitor_rs485_txErrors.SetName("Ошибок передачи");
            value_monitor_rs485_rcvdMsg.SetName("Принято пакетов");
            value_monitor_rs485_sentMsg.SetName("Отправлено пакетов");

            value_monitor_rs232_status.SetName("Общее состояние");
            value_monitor_rs232_rcvdBytes.SetName("Принято байт");
            value_monitor_rs232_sentBytes.SetName("Отправлено байт");
            value_monitor_rs232_errors.SetName("Всего ошибок");
            value_monitor_rs232_txErrors.SetName("Ошибок передачи");
            value_monitor_rs232_rcvdMsg.SetName("Принято пакетов");
            value_monitor_rs232_sentMsg.SetName("Отправлено пакетов");

            value_monitor_pps_status.SetName("Общее состояние");
            value_monitor_pps_pulses.SetName("Всего импульсов");
            value_monitor_pps_diff.SetName("Разница");
            value_monitor_pps_fineCntr.SetName("Корректных импульсов (1сек)");
            value_monitor_pps_belowCntr.SetName("Коротких импульсов");
            value_monitor_pps_aboveCntr.SetName("Длинных импульсов");


        }
        #endregion
        #endregion
    }
}
