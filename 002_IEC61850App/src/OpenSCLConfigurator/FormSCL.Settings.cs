/*
 * Moves 61850 controller settings between the device model (device.Settings_61850, mainInfo61850,
 * Subs_61850) and the FormSCL controls, and sends read and write requests through ReqMan to
 * CurrToDevAddr. The Fill* methods check control values, write them into the settings blocks in
 * place, and return false when the input cannot be used. FillAllSettings lists the block types
 * whose Fill succeeded and whose block exists, and the write handlers pass that list to
 * ReqMan.Write61850Settings. UpdateSettings works the other way: it calls an Update* method for
 * each block that is present and a Clear* method for each block that is absent.
 */
namespace OpenSCLConfigurator
{
    using CommClassLib;
    using CommClassLib.Device;
    using CommClassLib.IEC61850.DataTypes;
    using CommClassLib.Utils;
    using IEC61850.SCL;
    using IEC61850App.Utils;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;

    partial class FormSCL
    {
        private void b_settings_rd_Click(object sender, EventArgs e)
        {
            // По нажатию кнопки читаем настройки для контроллера 61850

            // Отменяем все действия в менеджере запросов.
            ReqMan.CancelAction();

            // CancelAction runs before the read so that actions still pending in ReqMan are
            // dropped first. The read goes to CurrToDevAddr, the same address the write buttons
            // use.
            ReqMan.Read61850Settings(t_request_manager_req_holder_type.client_itself, CurrToDevAddr, 0);
        }

        /// <summary>
        /// Builds the list of setting blocks to write. A block is added only when three things
        /// hold: its type ID is in GetListOfAvailableToSaveSettingsTypes, its Fill method accepts
        /// the UI values, and the target block is not null. Because &amp;&amp; short-circuits, the
        /// Fill method of an unavailable type never runs and leaves that block untouched. Some Fill
        /// methods change device.Settings_61850 before they return false, so calling this has side
        /// effects even when nothing is written.
        /// </summary>
        public List<Device_t.BI2_settings_types> FillAllSettings()
        {
            List<Device_t.BI2_settings_types> settingsToWrite = new List<CommClassLib.Device.Device_t.BI2_settings_types>();

            // Читаем доступные для сохранения типы настроек
            var availableToSaveSettingsTypes = GetListOfAvailableToSaveSettingsTypes();

            // Заполняем настройки
            if (availableToSaveSettingsTypes.Contains(0) && FillNetworkSettings() && device.Settings_61850.network.IsNotNull() && device.Settings_61850.network.MACisNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK);
            if (availableToSaveSettingsTypes.Contains(8) && FillNTPSettings() && device.Settings_61850.ntp.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_NTP);
            if (availableToSaveSettingsTypes.Contains(3) && Fill61850ComSettings() && device.Settings_61850.server61850_common.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850);
            if (availableToSaveSettingsTypes.Contains(2) && FillPublisherSettings() && device.Settings_61850.publisher.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850);
            if (availableToSaveSettingsTypes.Contains(1) && FillCommonSettings() && device.Settings_61850.server61850_common.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE);
            if (availableToSaveSettingsTypes.Contains(4) && Fill61850ReportSettings() && device.Settings_61850.reports.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850);
            if (availableToSaveSettingsTypes.Contains(5) && FillComtradeSettings() && device.Settings_61850.comtrade_settings.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_COMTRADE);
            // The board config block is the only one in this list without an availability check.
            // It is added whenever FillBoardConfig returns true and config exists.
            if (FillBoardConfig() && device.Settings_61850.config.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG);
            if (availableToSaveSettingsTypes.Contains(6) && Fill60870_101_Settings() && device.Settings_61850.slave60870_101.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_IEC101);
            if (availableToSaveSettingsTypes.Contains(6) && FillRs485Settings() && device.Settings_61850.rs485.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_RS485);
            if (availableToSaveSettingsTypes.Contains(10) && FillRs485Settings() && device.Settings_61850.rs232.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_RS232);
            if (availableToSaveSettingsTypes.Contains(10) && Fill_NMEA_Settings() && device.Settings_61850.nmea.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_NMEA);
            // Here the null check comes before the Fill call, so Fill60870_104_Settings does not
            // run at all when slave60870_104 is null.
            if (availableToSaveSettingsTypes.Contains(7) && device.Settings_61850.slave60870_104.IsNotNull() && Fill60870_104_Settings())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_IEC104);
            if (availableToSaveSettingsTypes.Contains(11) && FillSpecSettings() && device.Settings_61850.spec.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC);
            // Datasets also need firmware support reported by FuncIsAvailableInFW_dynamicDS. The
            // Fill call runs before that check, so the dataset block is filled from the form even
            // when it is then left out of the list.
            if (availableToSaveSettingsTypes.Contains(3) && FillDataSetsSettingsFromForm() && device.Settings_61850.server61850_ds.IsNotNull() && device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850);
            if (availableToSaveSettingsTypes.Contains(12) && FillVirtualOutputsSettings() && device.Settings_61850.virtual_outputs.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_VIRTUAL_OUTPUTS);

            // An empty list means no block qualified, and b_settings_wr_Click then sends no
            // request.
            return settingsToWrite;
        }

        private void b_settings_wr_Click(object sender, EventArgs e)
        {
            // По нажатию кнопки записываем настройки на контроллер 61850
            List<Device_t.BI2_settings_types> settingsToWrite = FillAllSettings();

            // When no block qualified, CancelAction and the request are skipped entirely, but
            // FillAllSettings has already updated the device model.
            if (settingsToWrite.Count > 0)
            {
                // Отменяем все действия в менеджере запросов.
                ReqMan.CancelAction();

                // If the firmware version has not been received yet, the user is asked what to do.
                // Yes sends a version read and returns without writing, so the write has to be
                // started again afterwards. No falls through and writes anyway.
                if (!device.mainInfo61850.fw_version_have_got)
                {
                    // The prompt comes after CancelAction, so pending actions are dropped even
                    // when the user chooses to read the version first.
                    DialogResult result = MessageBox.Show("Версия прошивки блока не получена, запросить?", "Версия прошивки", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        ReqMan.ReadFWversion(t_request_manager_req_holder_type.client_itself, CurrToDevAddr);
                        return;
                    }
                }

                ReqMan.Write61850Settings(t_request_manager_req_holder_type.client_itself, settingsToWrite, CurrToDevAddr);
            }
        }

        private void b_keys_wr_Click(object sender, EventArgs e)
        {
            // По нажатию кнопки записываем состояния ключей на контроллер 61850
            List<Device_t.BI2_settings_types> settingsToWrite = new List<CommClassLib.Device.Device_t.BI2_settings_types>();

            // Writes only the keys-state and spec blocks. It skips both the availability list and
            // the firmware-version prompt that the full write uses.
            if (FillCommonSettings() && device.Settings_61850.server61850_common.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE);
            if (FillSpecSettings() && device.Settings_61850.spec.IsNotNull())
                settingsToWrite.Add(Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC);
            if (settingsToWrite.Count > 0)
            {
                // Отменяем все действия в менеджере запросов.
                ReqMan.CancelAction();

                ReqMan.Write61850Settings(t_request_manager_req_holder_type.client_itself, settingsToWrite, CurrToDevAddr);
            }
        }

        public void UpdateTestMode()
        {
            // Each of the three mainInfo61850 flags drives one indicator: 0 shows red and any
            // other value shows green.
            if (device.mainInfo61850.IsTest == 0)
            {
                led_61850_test_mode.Color = Color.Red;
            }
            else
            {
                led_61850_test_mode.Color = Color.Green;
            }

            if (device.mainInfo61850.IsSimPub == 0)
            {
                led_61850_sim_pub.Color = Color.Red;
            }
            else
            {
                led_61850_sim_pub.Color = Color.Green;
            }

            if (device.mainInfo61850.IsSimRcv == 0)
            {
                led_61850_sim_rcv.Color = Color.Red;
            }
            else
            {
                led_61850_sim_rcv.Color = Color.Green;
            }
        }

        public void UpdateFWversion_on_toolStrip()
        {
            // For address 210 the version comes from block_slave, and for 209 it comes from
            // block_master, in each case only once that block's fw_version_have_got is set. Either
            // branch copies the version into mainInfo61850, shows it on the tool strip, hides the
            // alert item and marks the version as received. After that, b_settings_wr_Click writes
            // without asking.
            if (CurrToDevAddr == 210 && device.block_slave.service_functions_definitions.fw_version_have_got)
            {
                device.mainInfo61850.fw_version = device.block_slave.service_functions_definitions.fw_version;
                toolStrip_tb_devFirmwareVersion.Text = "Версия прошивки модуля: " + device.mainInfo61850.fw_version;
                alert_ToolStripMenuItem.Visible = false;
                device.mainInfo61850.fw_version_have_got = true;
            }
            if (CurrToDevAddr == 209 && device.block_master.service_functions_definitions.fw_version_have_got)
            {
                device.mainInfo61850.fw_version = device.block_master.service_functions_definitions.fw_version;
                toolStrip_tb_devFirmwareVersion.Text = "Версия прошивки модуля: " + device.mainInfo61850.fw_version;
                alert_ToolStripMenuItem.Visible = false;
                device.mainInfo61850.fw_version_have_got = true;
            }
            //если подключено допустим 210 устройство, а в это время окно не меняется, то читаем версию "при входе в устройство"
            if (CurrToDevAddr == 128)
            {
                // Unlike the two branches above, this branch copies block_master's version without
                // checking whether it was received, and still marks it as received.
                device.mainInfo61850.fw_version = device.block_master.service_functions_definitions.fw_version;
                toolStrip_tb_devFirmwareVersion.Text = "Версия прошивки модуля: " + device.mainInfo61850.fw_version;
                alert_ToolStripMenuItem.Visible = false;
                device.mainInfo61850.fw_version_have_got = true;
            }
        }

        /// <summary>
        /// Обновляем типы подпиок в списке.
        /// </summary>
        public void UpdateSubs()
        {
            // The grid is rebuilt from scratch. Rows are added in subscription order and the loop
            // stops at the first gap, so row i below always corresponds to Subs_61850[i].
            grid_subs.Rows.Clear();

            for (int i = 0; i < device.Subs_61850.Length; i++)
            {
                // The code reads these bits of state: 0x01 used, 0x02 active, 0x04 simulation,
                // 0x20 dataset structure error.
                t_userSub sub = device.Subs_61850[i];

                if ((sub.state & 1) == 0) //если считанная подписка не используется - >прерываем цикл.
                {
                    // Entries after the first unused one are never shown, even if their own bit
                    // 0x01 is set.
                    break;
                }
                //записываем значения считанные в grid
                string dst_mac = String.Format("{0:X2}", sub.dst_mac[0]) + ":" + String.Format("{0:X2}", sub.dst_mac[1]) +
                    ":" + String.Format("{0:X2}", sub.dst_mac[2]) +
                    ":" + String.Format("{0:X2}", sub.dst_mac[3]) +
                    ":" + String.Format("{0:X2}", sub.dst_mac[4]) +
                    ":" + String.Format("{0:X2}", sub.dst_mac[5]);
                // goID and goCBref are char arrays padded with '\0', and trimming the trailing
                // zeros gives the displayed text. The MAC above is printed as six two-digit hex
                // pairs; for example, bytes 1, 12, 205, 1, 0, 1 give 01:0C:CD:01:00:01.
                string goID = new string(sub.goID).TrimEnd('\0');
                string goCBref = new string(sub.goCBref).TrimEnd('\0');
                UInt16 app_id = sub.appID;
                UInt32 confRev = sub.cnfgRev;

                // Every row starts with the inactive status text in column 5, and the checks below
                // overwrite it.
                grid_subs.Rows.Add(dst_mac, goID, goCBref, confRev.ToString(), app_id.ToString(), "Не активна");

                //если симуляция включена - отображаем подписку желтым
                if ((sub.state & 4) != 0)
                {
                    // Simulation (0x04) is tested before active (0x02), so a subscription that is
                    // both simulated and active shows yellow. For example, state 0x07 gives the
                    // simulation row, while state 0x01 keeps the default status and colour.
                    grid_subs.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(0xfe, 0xff, 0xbf);
                    grid_subs.Rows[i].Cells[5].Value = "Симуляция";
                }
                else if ((sub.state & 2) != 0)
                {
                    // Within an active subscription, bit 0x20 marks a dataset structure error.
                    // State 0x23 (0x01|0x02|0x20) shows orange with the error text, and state 0x03
                    // shows green as active.
                    if ((sub.state & 32) != 0)
                    {
                        grid_subs.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(255, 170, 50);
                        grid_subs.Rows[i].Cells[5].Value = "Активна. Ошибка структуры набора данных";
                    }
                    else
                    {
                        grid_subs.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(0xbf, 0xff, 0xc5);
                        grid_subs.Rows[i].Cells[5].Value = "Активна";
                    }
                }
            }
        }

        /// <summary>
        /// Each tab is filled from its block when that block is present, and passed to its Clear
        /// method when it is absent, so missing blocks do not keep earlier values on screen. The
        /// 101 tab needs both slave60870_101 and rs485, and the NMEA tab needs both nmea and rs232.
        /// clb_alarmSignals is set by two methods: Update61850ComSettings sets items 0 to 3 and
        /// UpdateBoardConfig sets items 4 and 5.
        /// </summary>
        public void UpdateSettings()
        {
            // Обновляет настройки на главном окне

            // Обновляем настройки с вкладки "Сетевые настройки"
            if (device.Settings_61850.network.IsNotNull())
                UpdateNetworkSettings(); // Заполняем настройки
            else
                ClearNetworkSettings(); // Очищаем окно

            // Обновляем настройки с вкладки "Настройки NTP"
            if (device.Settings_61850.ntp.IsNotNull())
                UpdateNtpSettings(); // Заполняем настройки
            else
                ClearNtpSettings(); // Очищаем окно

            // В общих настройках обновляем состояния ключей
            if (device.Settings_61850.keys_state.IsNotNull())
                UpdateKeysSettings(); // Заполняем состояния ключей
            else
                ClearKeysSettings(); // Очищаем окно

            //если прошивка не поддерживает набор данных - ничего с ним не делаем
            if (!device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                // Firmware without dynamic datasets gets the default dataset view whether or not
                // server61850_ds was read. The ds block is checked only when the firmware supports
                // dynamic datasets.
                DefaultDataSetsSettingsOnForm();
            }
            else if (device.Settings_61850.server61850_ds.IsNotNull())
            {
                UpdateDataSetsSettingsOnForm(); // Заполняем наборы данных
            }
            else
            {
                // The firmware supports datasets but no dataset block was read, so the view is
                // cleared rather than set to defaults.
                ClearDataSetsSettingsOnForm(); // Очищаем окно
            }

            // Обновляем настройки с вкладки публикатора
            if (device.Settings_61850.publisher.IsNotNull())
                Update61850PublisherSettings();
            else
                Clear61850PublisherSettings();

            // Обновляем настройки с вкладки "Настройки отчетов"
            if (device.Settings_61850.reports.IsNotNull())
                Update61850ReportSettings(); // Заполняем настройки
            else
                Clear61850ReportSettings(); // Очищаем окно

            // Обновляем настройки с вкладки "Настройки Comtrade"
            if (device.Settings_61850.comtrade_settings.IsNotNull())
                UpdateComtradeSettings(); // Заполняем настройки
            else
                ClearComtradeSettings(); // Очищаем окно

            // Обновляем настройки с вкладки "Общие настройки"
            if (device.Settings_61850.config.IsNotNull())
                UpdateBoardConfig(); // Заполняем настройки
            else
                ClearBoardConfig(); // Очищаем окно

            // Обновляем настройки с вкладки "Настройки 60870-101"
            if (device.Settings_61850.slave60870_101.IsNotNull() && device.Settings_61850.rs485.IsNotNull())
                Update60870_101_Settings(); // Заполняем настройки
            else
                Clear60870_101_Settings(); // Очищаем окно

            // Обновляем настройки с вкладки "Настройки NMEA"
            if (device.Settings_61850.nmea.IsNotNull() && device.Settings_61850.rs232.IsNotNull())
                Update_NMEA_Settings(); // Заполняем настройки
            else
                Clear_NMEA_Settings(); // Очищаем окно

            // Обновляем настройки с вкладки "Настройки 60870-104"
            if (device.Settings_61850.slave60870_104.IsNotNull())
                Update60870_104_Settings(); // Заполняем настройки
            else
                Clear60870_104_Settings(); // Очищаем окно

            // В общих настройках обновляем настройки противоаварийной защиты
            if (device.Settings_61850.spec.IsNotNull())
                UpdateSpecSettings(); // Заполняем настройки
            else
                ClearSpecSettings(); // Очищаем окно

            // Обновляем настройки с вкладки "61850 сервер"
            if (device.Settings_61850.server61850_common.IsNotNull())
                Update61850ComSettings(); // Заполняем настройки
            else
                Clear61850ComSettings(); // Очищаем окно

            // Обновляем настройки с вкладки "Вводы/выводы"
            if (device.Settings_61850.virtual_outputs.IsNotNull())
                UpdateVirtualOutputsSettings(); // Заполняем настройки
            else
                ClearVirtualOutputsSettings(); // Очищаем окно
        }

        #region Загрузка и выгрузка из таблицы вкладки Публикатор выходных сигналов

        /// <summary>
        /// Always returns true, so the publisher block is written whenever type ID 2 is available
        /// and the block exists. gcb_settings_1 supplies cmd_1_32 and gcb_settings_2 supplies
        /// cmd_33_64.
        /// </summary>
        private bool FillPublisherSettings()
        {
            bool retVal = true;

            device.Settings_61850.publisher.cmd_1_32 = gcb_settings_1.Get(device);
            device.Settings_61850.publisher.cmd_33_64 = gcb_settings_2.Get(device);

            return retVal;
        }

        #endregion

        #region Загрузка и выгрузка из таблицы вкладки 61850 сервер "Общие настройки"

        private bool Fill61850ComSettings()
        {
            bool retVal = true;

            // An empty timezone or IED name rejects the block before anything is written.
            if (cb_timezone.Text.Length == 0 || tb_iedName.Text.Length == 0)
            {
                retVal = false;
                return retVal;
            }
            // Заполняем iedName
            device.Settings_61850.server61850_common.iedName = new byte[32];

            // Зануляем массив на всякий случай.
            for (int i = 0; i < device.Settings_61850.server61850_common.iedName.Length; i++)
            {
                device.Settings_61850.server61850_common.iedName[i] = 0;
            }

            // Only names of 1 to 31 characters are accepted, so at least the last of the 32 bytes
            // stays zero. ASCII encoding gives one byte per character (non-ASCII characters become
            // '?'), so copying Text.Length bytes stays inside iedName. A longer name returns false
            // after iedName has already been zeroed.
            if (tb_iedName.Text.Length > 0 && tb_iedName.Text.Length < 32)
            {
                var iedName = Encoding.ASCII.GetBytes(tb_iedName.Text);

                for (int i = 0; i < tb_iedName.Text.Length; i++)
                {
                    device.Settings_61850.server61850_common.iedName[i] = iedName[i];
                }
            }
            else
            {
                retVal = false;
                return retVal;
            }

            // Заполняем timezone
            try
            {
                // The combo text is read as "UTC" followed by a signed offset. Removing the first
                // three characters leaves the offset, and the NTP timezone is subtracted so that
                // only the difference is stored. Example: "UTC+5" with nud_ntp_timezone at 3
                // stores 2, and Update61850ComSettings adds ntp.Timezone back to show "UTC+5"
                // again.
                int LDtimezone = Convert.ToInt32(cb_timezone.Text.Remove(0, 3));
                LDtimezone -= (int)nud_ntp_timezone.Value;

                // A difference outside -12..11 rejects the block. For example, "UTC-10" with an
                // NTP timezone of 3 gives -13 and returns false.
                if (LDtimezone >= -12 && LDtimezone < 12)
                {
                    device.Settings_61850.server61850_common.timezone = LDtimezone;
                }
                else
                {
                    retVal = false;
                    return retVal;
                }
            }
            catch (Exception)
            {
                // Text with no usable offset makes Remove or Convert throw. This covers plain
                // "UTC", whose empty remainder does not parse, and text shorter than three
                // characters. In that case the difference is stored as 0 and the block is not
                // rejected.
                device.Settings_61850.server61850_common.timezone = 0;
            }

            // Заполняем чекбоксы
            if (device.Settings_61850.server61850_common.flags != null)
            {
                // Both flag bytes are rebuilt from the controls, so any bits not set below end up
                // cleared. Example: triggers plus all four alarm items give flags[0] =
                // 0x20|0x02|0x04|0x08|0x10 = 0x3E.
                device.Settings_61850.server61850_common.flags[0] = 0;
                device.Settings_61850.server61850_common.flags[1] = 0;

                if (cb_setQualityInvalidFlagFromBeh.Checked == true)
                {
                    device.Settings_61850.server61850_common.flags[0] |= 0x01; // Проставлять флаг Invalid в качестве из режима поведения.
                }
                if (cb_addCMTmodel.Checked == true)
                {
                    device.Settings_61850.server61850_common.flags[0] |= 0x40; // Формировать модель CMT.
                }
                if (cb_addTriggers.Checked == true)
                {
                    device.Settings_61850.server61850_common.flags[0] |= 0x20; // Устанавливать триггеры по dchg, qchg.
                }
                if (cb_cmdDirKeys.Checked == true)
                {
                    device.Settings_61850.server61850_common.flags[0] |= 0x80; // Устанавливать ключи управления CMD.
                }

                // Заполняем alarm флаги
                if (clb_alarmSignals.GetItemChecked(0) == true)
                {
                    // Alarm items 0 to 3 map to bits 0x02, 0x04, 0x08 and 0x10. Items 4 and 5 of
                    // the same list belong to config.controls and are handled in FillBoardConfig.
                    device.Settings_61850.server61850_common.flags[0] |= 0x02;
                }
                if (clb_alarmSignals.GetItemChecked(1) == true)
                {
                    device.Settings_61850.server61850_common.flags[0] |= 0x04;
                }
                if (clb_alarmSignals.GetItemChecked(2) == true)
                {
                    device.Settings_61850.server61850_common.flags[0] |= 0x08;
                }
                if (clb_alarmSignals.GetItemChecked(3) == true)
                {
                    device.Settings_61850.server61850_common.flags[0] |= 0x10;
                }

                if (cb_LocStaIsTrue.Checked)
                {
                    device.Settings_61850.server61850_common.flags[1] |= 0x01;
                }
            }
            else
            {
                // A null flags array rejects the block, but iedName and timezone have already been
                // written by then.
                retVal = false;
            }

            return retVal;
        }

        private void Update61850ComSettings()
        {
            this.tb_iedName.Text = this.device.Settings_61850.server61850_common.GetIEDName();

            // The displayed timezone is the stored difference plus the NTP timezone, which
            // reverses the subtraction in Fill61850ComSettings.
            int summarizedTimezone = device.Settings_61850.server61850_common.timezone + device.Settings_61850.ntp.Timezone;

            // Every control is set in both directions from its bit, so no checked state is left
            // over from a previously loaded device.
            if ((device.Settings_61850.server61850_common.flags[0] & 0x01) != 0)
            {
                this.cb_setQualityInvalidFlagFromBeh.Checked = true;
            }
            else
            {
                this.cb_setQualityInvalidFlagFromBeh.Checked = false;
            }
            if ((device.Settings_61850.server61850_common.flags[0] & 0x40) != 0)
            {
                this.cb_addCMTmodel.Checked = true;
            }
            else
            {
                this.cb_addCMTmodel.Checked = false;
            }
            if ((device.Settings_61850.server61850_common.flags[0] & 0x80) != 0)
            {
                this.cb_cmdDirKeys.Checked = true;
            }
            else
            {
                this.cb_cmdDirKeys.Checked = false;
            }
            if ((device.Settings_61850.server61850_common.flags[0] & 0x20) != 0)
            {
                this.cb_addTriggers.Checked = true;
            }
            else
            {
                this.cb_addTriggers.Checked = false;
            }

            // Обновляем alarm настройки
            if ((device.Settings_61850.server61850_common.flags[0] & 0x02) != 0)
            {
                this.clb_alarmSignals.SetItemChecked(0, true);
            }
            else
            {
                this.clb_alarmSignals.SetItemChecked(0, false);
            }
            if ((device.Settings_61850.server61850_common.flags[0] & 0x04) != 0)
            {
                this.clb_alarmSignals.SetItemChecked(1, true);
            }
            else
            {
                this.clb_alarmSignals.SetItemChecked(1, false);
            }
            if ((device.Settings_61850.server61850_common.flags[0] & 0x08) != 0)
            {
                this.clb_alarmSignals.SetItemChecked(2, true);
            }
            else
            {
                this.clb_alarmSignals.SetItemChecked(2, false);
            }
            if ((device.Settings_61850.server61850_common.flags[0] & 0x10) != 0)
            {
                this.clb_alarmSignals.SetItemChecked(3, true);
            }
            else
            {
                this.clb_alarmSignals.SetItemChecked(3, false);
            }

            //Обработка флага LocSta общих настроек
            if ((device.Settings_61850.server61850_common.flags[1] & 0x01) != 0)
            {
                cb_LocStaIsTrue.Checked = true;
            }
            else
            {
                cb_LocStaIsTrue.Checked = false;
            }

            this.cb_timezone.Text = "UTC";

            // Only the '+' is added here. A negative sum already carries its '-' from
            // Convert.ToString, so -2 gives "UTC-2" and 0 gives "UTC+0".
            if (summarizedTimezone >= 0)
            {
                this.cb_timezone.Text += "+";
            }

            this.cb_timezone.Text += Convert.ToString(device.Settings_61850.server61850_common.timezone + device.Settings_61850.ntp.Timezone);

            // The group is enabled here and disabled again by Clear61850ComSettings.
            gb_61850Common_info.Enabled = true;
        }

        private void Clear61850ComSettings()
        {
            // With no common block, the form falls back to a default IED name and a bare "UTC".
            // Fill61850ComSettings would store that as a zero timezone difference.
            this.tb_iedName.Text = "K2";
            this.cb_timezone.Text = "UTC";
            this.cb_setQualityInvalidFlagFromBeh.Checked = false;
            this.cb_addCMTmodel.Checked = false;
            this.cb_addTriggers.Checked = false;
            this.cb_cmdDirKeys.Checked = false;

            // Обновляем alarm настройки
            this.clb_alarmSignals.SetItemChecked(0, false);
            this.clb_alarmSignals.SetItemChecked(1, false);
            this.clb_alarmSignals.SetItemChecked(2, false);
            this.clb_alarmSignals.SetItemChecked(3, false);

            gb_61850Common_info.Enabled = false;

            //Обработка флага LocSta общих настроек
            cb_LocStaIsTrue.Checked = false;
        }
        #endregion

        #region Загрузка и выгрузка из таблицы вкладки "Общие настройки"

        private bool FillCommonSettings()
        {
            bool retVal = true;

            // Item 0 of each key list is not mapped: item i writes array element i - 1. A checked
            // item stores 1, and any other check state, indeterminate included, stores 5.
            for (int i = 1; i < clb_tx_keys.Items.Count; i++)
            {
                if (clb_tx_keys.GetItemCheckState(i) == CheckState.Checked)
                {
                    this.device.Settings_61850.keys_state.CMD_inputKey[i - 1] = 1;
                }
                else
                {
                    this.device.Settings_61850.keys_state.CMD_inputKey[i - 1] = 5;
                }
            }
            for (int i = 1; i < clb_rx_keys.Items.Count; i++)
            {
                if (clb_rx_keys.GetItemCheckState(i) == CheckState.Checked)
                {
                    this.device.Settings_61850.keys_state.CMD_outputKey[i - 1] = 1;
                }
                else
                {
                    this.device.Settings_61850.keys_state.CMD_outputKey[i - 1] = 5;
                }
            }

            // The behaviour modes from ON to Blocked are compared by name with the combo text. A
            // text that matches no name leaves RSAC_outputKey or TSAC_inputKey unchanged.
            for (Consts61850.BehaviourModeKind i = Consts61850.BehaviourModeKind.ON; i <= Consts61850.BehaviourModeKind.Blocked; i++)
            {
                if (cb_mode_rx.Text == i.ToString())
                {
                    this.device.Settings_61850.keys_state.RSAC_outputKey = (byte)i;
                }
                if (cb_mode_tx.Text == i.ToString())
                {
                    this.device.Settings_61850.keys_state.TSAC_inputKey = (byte)i;
                }
            }

            // Always returns true, so the keys-state block is limited only by availability and the
            // null check.
            return retVal;
        }
        #endregion

        #region Загрузка и выгрузка из таблицы вкладки "Сетевые настройки"

        private bool FillNetworkSettings()
        {
            bool retVal = true;

            // Заполняем IP
            IPAddress parsedIP;
            // Each address is parsed only if the previous one succeeded. When one fails, the later
            // ones keep their old values and retVal stays false, but the MAC below is still
            // processed.
            retVal = IPAddress.TryParse(mtb_ip.Text, out parsedIP);
            if (retVal == true)
            {
                device.Settings_61850.network.Self_ip_addr = parsedIP.GetAddressBytes();

                // Заполняем маску
                retVal = IPAddress.TryParse(mtb_mask.Text, out parsedIP);
                if (retVal == true)
                {
                    device.Settings_61850.network.Self_mask_addr = parsedIP.GetAddressBytes();

                    // Заполняем IP шлюза
                    IPAddress gatewayIP;
                    retVal = IPAddress.TryParse(mtb_gateway.Text, out gatewayIP);
                    if (retVal == true)
                    {
                        device.Settings_61850.network.Self_gw_addr = gatewayIP.GetAddressBytes();
                    }
                }
            }

            // Заполняем мак адрес
            var MAC = CommonUtils.ToMACBytes(mtb_mac_addr.Text);

            // An unparsable MAC rejects the block outright. Otherwise an existing 6-byte array is
            // reused and any other array is replaced before the copy, and the IP checks above
            // decide the return value.
            if (MAC == null)
            {
                retVal = false;
                return retVal;
            }
            else
            {
                if (device.Settings_61850.network.Self_mac_addr == null ||
                    device.Settings_61850.network.Self_mac_addr.Length != 6)
                {
                    device.Settings_61850.network.Self_mac_addr = new byte[6];
                }
                Array.Copy(MAC, device.Settings_61850.network.Self_mac_addr, MAC.Length);
            }

            return retVal;
        }
        #endregion

        #region Загрузка и выгрузка из таблицы вкладки "Настройки NTP"
        private bool FillNTPSettings()
        {
            bool retVal = true;

            // Заполняем IP
            IPAddress parsedIP1, parsedIP2;
            // The single & evaluates both TryParse calls. Both out variables are therefore
            // definitely assigned, and both addresses are checked even when the first one fails.
            retVal = IPAddress.TryParse(this.mtb_ntp_srv_addr.Text, out parsedIP1)
                & IPAddress.TryParse(this.mtb_ntp_srv2_addr.Text, out parsedIP2);

            if (retVal == true)
            {
                this.device.Settings_61850.ntp.IP_addr1 = parsedIP1.GetAddressBytes();
                this.device.Settings_61850.ntp.IP_addr2 = parsedIP2.GetAddressBytes();

                uint interval = 0;
                // The update interval must parse as an unsigned integer. Negative or non-numeric
                // text returns false and leaves the interval and timezone unchanged, although both
                // server addresses have already been written.
                retVal = uint.TryParse(this.tb_ntp_interval.Text, out interval);

                if (retVal == true)
                {
                    this.device.Settings_61850.ntp.UpdtIntervalSec = interval;
                    // The timezone is stored as a byte from nud_ntp_timezone, the same control
                    // Fill61850ComSettings subtracts from the server timezone.
                    this.device.Settings_61850.ntp.Timezone = (byte)this.nud_ntp_timezone.Value;
                }
            }

            return retVal;
        }

        #endregion

        #region Загрузка и выгрузка из таблицы вкладки "Общие настройки"

        public bool FillBoardConfig()
        {
            bool retVal = true;

            // The counts are parsed from the combo text, which UpdateBoardConfig sets to 0, 32 or
            // 64.
            this.device.Settings_61850.config.inputs_count = Convert.ToByte(this.cb_inputs_count.Text);
            this.device.Settings_61850.config.outputs_count = Convert.ToByte(this.cb_outputs_count.Text);
            this.device.Settings_61850.config.functions_config = 0x0200 | 0x0001; //всегда включаем базовые биты конфигурации

            if (this.cb_gooseIN_ena.CheckState == CheckState.Checked)
            {
                this.device.Settings_61850.config.functions_config |= 0x8;
            }
            if (this.cb_gooseOUT_ena.CheckState == CheckState.Checked)
            {
                this.device.Settings_61850.config.functions_config |= 0x4;
            }

            // Exactly one protocol bit is set, chosen in the order MMS, 101, 104, 103, with MMS
            // (0x2) used when none is selected. Example: GOOSE in and out, 104, and time items 0
            // and 1 give 0x0201|0x8|0x4|0x20|0x40|0x100 = 0x036D.
            if (this.rb_MMS.Checked)
            {
                this.device.Settings_61850.config.functions_config |= 0x2;
            }
            else if (this.rb_101.Checked)
            {
                this.device.Settings_61850.config.functions_config |= 0x10;
            }
            else if (this.rb_104.Checked)
            {
                this.device.Settings_61850.config.functions_config |= 0x20;
            }
            else if (this.rb_103.Checked)
            {
                this.device.Settings_61850.config.functions_config |= 0x400;
            }
            else
            {
                this.device.Settings_61850.config.functions_config |= 0x2;
            }

            // Time items 0 and 2 are alternatives: when both are checked, only 0x40 is set. Item 1
            // adds 0x100 on its own.
            if (cb_timeProtocolSelector.GetItemChecked(0))
            {
                this.device.Settings_61850.config.functions_config |= 0x40;
            }
            else if (cb_timeProtocolSelector.GetItemChecked(2))
            {
                this.device.Settings_61850.config.functions_config |= 0x800;
            }

            if (this.cb_timeProtocolSelector.GetItemChecked(1))
            {
                this.device.Settings_61850.config.functions_config |= 0x100;
            }

            // controls is rebuilt from zero on every call. Bit 0x200 comes from
            // mainInfo61850.NextRunInBootMode rather than from any control.
            this.device.Settings_61850.config.controls = 0;

            if (this.cb_settings_config_stop_srv61850.Checked)
            {
                this.device.Settings_61850.config.controls |= 0x01; // Стопать сервер 61850 и 104 в случае ошибки конфигурации.
            }
            if (this.cb_alarmEnable.Checked)
            {
                this.device.Settings_61850.config.controls |= 0x02; // Использовать alarm индикацию
            }
            if (this.cb_saveDebugEvents.Checked)
            {
                this.device.Settings_61850.config.controls |= 0x10;  // Сохранять debug события
            }
            if (clb_alarmSignals.GetItemChecked(4))
            {
                this.device.Settings_61850.config.controls |= 0x80;  // Не сохранять аварии
            }
            if (checkBox_SinglePortETH.Checked)
            {
                this.device.Settings_61850.config.controls |= 0x40;  // Работать по одному порту Ethernet
            }
            if (clb_alarmSignals.GetItemChecked(5))
            {
                this.device.Settings_61850.config.controls |= 0x100;  // Не сохранять изменения состояния входов при инверсии и запрете
            }
            if (device.mainInfo61850.NextRunInBootMode)
            {
                this.device.Settings_61850.config.controls |= 0x200;  // При следующем перезапуске перейти в загрузчик
            }

            return retVal;
        }

        private void UpdateBoardConfig()
        {
            // When several protocol bits are set, the first one in MMS, 101, 104, 103 order is
            // shown, matching the order FillBoardConfig uses. When none is set, MMS is shown.
            if ((this.device.Settings_61850.config.functions_config & 0x2) != 0)
            {
                this.rb_MMS.Checked = true;
            }
            else if ((this.device.Settings_61850.config.functions_config & 0x10) != 0)
            {
                this.rb_101.Checked = true;
            }
            else if ((this.device.Settings_61850.config.functions_config & 0x20) != 0)
            {
                this.rb_104.Checked = true;
            }
            else if ((this.device.Settings_61850.config.functions_config & 0x400) != 0)
            {
                this.rb_103.Checked = true;
            }
            else
            {
                this.rb_MMS.Checked = true;
            }

            if ((this.device.Settings_61850.config.functions_config & 0x8) != 0)
            {
                this.cb_gooseIN_ena.CheckState = CheckState.Checked;
            }
            else
            {
                this.cb_gooseIN_ena.CheckState = CheckState.Unchecked;
            }

            if ((this.device.Settings_61850.config.functions_config & 0x4) != 0)
            {
                this.cb_gooseOUT_ena.CheckState = CheckState.Checked;
            }
            else
            {
                this.cb_gooseOUT_ena.CheckState = CheckState.Unchecked;
            }

            if ((this.device.Settings_61850.config.functions_config & 0x40) != 0)
            {
                this.cb_timeProtocolSelector.SetItemCheckState(0, CheckState.Checked);
            }
            else
            {
                this.cb_timeProtocolSelector.SetItemCheckState(0, CheckState.Unchecked);
            }

            if ((this.device.Settings_61850.config.functions_config & 0x100) != 0)
            {
                this.cb_timeProtocolSelector.SetItemCheckState(1, CheckState.Checked);
            }
            else
            {
                this.cb_timeProtocolSelector.SetItemCheckState(1, CheckState.Unchecked);
            }

            if ((this.device.Settings_61850.config.functions_config & 0x800) != 0)
            {
                this.cb_timeProtocolSelector.SetItemCheckState(2, CheckState.Checked);
            }
            else
            {
                this.cb_timeProtocolSelector.SetItemCheckState(2, CheckState.Unchecked);
            }

            // Stored counts are rounded to the combo choices: 0 stays 0, 1 to 32 show 32, and
            // anything higher shows 64. For example, 40 outputs display as 64 and would be written
            // back as 64.
            if (device.Settings_61850.config.outputs_count == 0)
            {
                cb_outputs_count.Text = "0";
            }
            else if (device.Settings_61850.config.outputs_count <= 32)
            {
                cb_outputs_count.Text = "32";
            }
            else
            {
                cb_outputs_count.Text = "64";
            }

            if (device.Settings_61850.config.inputs_count == 0)
            {
                cb_inputs_count.Text = "0";
            }
            else if (device.Settings_61850.config.inputs_count <= 32)
            {
                cb_inputs_count.Text = "32";
            }
            else
            {
                cb_inputs_count.Text = "64";
            }

            // Each control here mirrors one controls bit. Bit 0x200 has no control and is not
            // shown.
            this.cb_settings_config_stop_srv61850.Checked = (device.Settings_61850.config.controls.CheckBits(0x01)) != false;
            this.cb_alarmEnable.Checked = (device.Settings_61850.config.controls.CheckBits(0x02)) != false;
            this.cb_saveDebugEvents.Checked = (device.Settings_61850.config.controls.CheckBits(0x10)) != false;
            this.checkBox_SinglePortETH.Checked = (device.Settings_61850.config.controls.CheckBits(0x40)) != false;
            if (device.Settings_61850.config.controls.CheckBits(0x80))
            {
                this.clb_alarmSignals.SetItemChecked(4, true);
            }
            else
            {
                this.clb_alarmSignals.SetItemChecked(4, false);
            }
            if (device.Settings_61850.config.controls.CheckBits(0x100))
            {
                this.clb_alarmSignals.SetItemChecked(5, true);
            }
            else
            {
                this.clb_alarmSignals.SetItemChecked(5, false);
            }
        }

        private void ClearBoardConfig()
        {
            // Puts the controls in the same state UpdateBoardConfig produces when functions_config
            // and controls are both zero.
            this.cb_timeProtocolSelector.SetItemCheckState(1, CheckState.Unchecked);
            this.cb_gooseIN_ena.CheckState = CheckState.Unchecked;
            this.cb_gooseOUT_ena.CheckState = CheckState.Unchecked;

            this.cb_timeProtocolSelector.SetItemCheckState(0, CheckState.Unchecked);
            this.rb_MMS.Checked = true;
            this.cb_timeProtocolSelector.SetItemCheckState(2, CheckState.Unchecked);
            this.cb_outputs_count.Text = "0";
            this.cb_inputs_count.Text = "0";

            this.cb_settings_config_stop_srv61850.Checked = false;
            this.cb_alarmEnable.Checked = false;
            this.cb_saveDebugEvents.Checked = false;
            this.checkBox_SinglePortETH.Checked = false;
            clb_alarmSignals.SetItemChecked(4, false);
            clb_alarmSignals.SetItemChecked(5, false);
        }
        #endregion

        #region Загрузка и выгрузка из таблицы вкладки "Сетевые настройки"

        private void UpdateNetworkSettings()
        {
            // The four boxes are emptied first because the values below are built up with
            // AppendText.
            mtb_ip.ResetText();
            mtb_mask.ResetText();
            mtb_gateway.ResetText();
            mtb_mac_addr.ResetText();

            // IP, mask and gateway are each read as exactly four bytes and shown in dotted
            // decimal, with no dot after the last byte.
            for (int i = 0; i < 4; i++)
            {
                String separator = (i < 3) ? "." : String.Empty;
                mtb_ip.AppendText(device.Settings_61850.network.Self_ip_addr[i].ToString() + separator);
                mtb_mask.AppendText(device.Settings_61850.network.Self_mask_addr[i].ToString() + separator);
                mtb_gateway.AppendText(device.Settings_61850.network.Self_gw_addr[i].ToString() + separator);
            }

            for (int i = 0; i < device.Settings_61850.network.Self_mac_addr.Length; i++)
            {
                String separator = (i < device.Settings_61850.network.Self_mac_addr.Length - 1) ? ":" : String.Empty;
                // The MAC is written in hex with ':' between bytes and none after the last one,
                // for whatever length the stored array has.
                mtb_mac_addr.AppendText(device.Settings_61850.network.Self_mac_addr[i].ToString("X") + separator);
            }
        }

        private void ClearNetworkSettings()
        {
            // Only the text boxes are emptied; the network block itself is left unchanged.
            mtb_ip.ResetText();
            mtb_mask.ResetText();
            mtb_gateway.ResetText();
            mtb_mac_addr.ResetText();
        }

        #endregion
    }
}
