/*
 * Handles part of the IEC 61850 configurator form: reading device firmware info, choosing which
 * settings types may be saved, showing master/slave controller status, "select all" behaviour in
 * the key checklists, and importing settings from a .CID file. The settings-save choice is kept as
 * a bit mask in settings.blocked2save_settings, where a set bit blocks a type. That mask is
 * rebuilt from the selector dialog and written to options_v2.ini. UpdateDeviceMainInfo reads the
 * type and status flags in device.Logs_61850 to fill the master/slave panels and the cb_app_type
 * list. The CID import copies chosen settings into device.block_master and device.block_slave,
 * then refreshes the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.INI;
using CommClassLib.Utils;

using OpenSCL;
using IEC61850App.UI;

using IEC61850App.Utils;

namespace OpenSCLConfigurator
{
    public partial class FormSCL : Form
    {
        /// <summary>
        /// Clears fw_version_have_got before sending the read request, so the UI shows the version
        /// as not yet received until a new reply sets the flag again. The request goes to the
        /// address in CurrToDevAddr.
        /// </summary>
        private void updateInfo_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.alert_ToolStripMenuItem.Visible = true;
            this.device.mainInfo61850.fw_version_have_got = false;
            this.ReqMan.ReadFWversion(t_request_manager_req_holder_type.DEV_61850, this.CurrToDevAddr);
        }

        /// <summary>
        /// Returns every key of SettingsSavedDescription whose bit in blocked2save_settings is
        /// clear. Example: with mask 0b0100 and keys 0..3, key 2 is blocked and the result is [0,
        /// 1, 3]. The result is used to pre-check the selector list.
        /// </summary>
        private List<int> GetListOfAvailableToSaveSettingsTypes()
        {
            List<int> availableTypesToModbusSave = new List<int>();

            foreach (var el in Controller_61850_Constants.SettingsSavedDescription)
            {
                if (((int)settings.blocked2save_settings & (1 << el.Key)) == 0)
                {
                    availableTypesToModbusSave.Add(el.Key);
                }
        }

            return availableTypesToModbusSave;
        }


        /// <summary>
        /// Opens a selector with the currently unblocked types pre-checked. On OK it rebuilds the
        /// block mask and saves it to the INI file. On Cancel, neither the mask nor the file
        /// changes.
        /// </summary>
        private void ts_app_settings_Click(object sender, EventArgs e)
        {
            List<int> availableTypesToModbusSave = GetListOfAvailableToSaveSettingsTypes();

            Form_dictionarySelector sel = new Form_dictionarySelector("Выбор настроек для записи в устройство");
            sel.AddList("Список настроек", Controller_61850_Constants.SettingsSavedDescription, availableTypesToModbusSave);
            sel.ShowAndUpdate();
            if (sel.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // The mask starts from zero so that types the user has just re-selected lose their
                // old block bit. The loop below then sets one bit for each unselected key.
                settings.blocked2save_settings = 0;
                foreach (var el in Controller_61850_Constants.SettingsSavedDescription)
                {
                    bool is2Block = true;

                    // Index 0 is the only list added to this selector, so it holds the chosen
                    // keys. Any description key missing from it is blocked. Example: selecting
                    // keys 0 and 3 out of 0..3 leaves bits 1 and 2 set.
                    if (sel.SavedListOfSelectedItems[0].Contains(el.Key))
                    {
                        is2Block = false;
                    }

                    if (is2Block)
                    {
                        settings.blocked2save_settings |= (UInt32)(1 << el.Key);
                    }
                }
                // The file is written only on OK.
                settings.Write(System.IO.Path.Combine(RegFormInitPath, "options_v2.ini"));
            }
        }

        /// <summary>
        /// Fills the master and slave panels from the type codes and status flags in
        /// device.Logs_61850. cb_app_type is cleared only when the master type is TYPE_3, TYPE_3_1
        /// or TYPE_10. Master-side entries are added before slave-side ones, so the selection code
        /// assumes index 0 is the master entry and index 1 is the slave entry. The wait-to-update
        /// LEDs are set on every call, whatever the types are.
        /// </summary>
        private void UpdateDeviceMainInfo()
        {
           if (device.Logs_61850.master_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3      ||
               device.Logs_61850.master_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3_1    ||
               device.Logs_61850.master_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_10)
            {
                cb_app_type.Items.Clear();
                this.panel_master.Visible = true;

                // For TYPE_3_1 and TYPE_10, the ACCESS_POINT_TYPE_N flag bit picks which of the
                // two master captions is shown. The combo then gets the master CCM name.
                if ( device.Logs_61850.master_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3_1 ||
                     device.Logs_61850.master_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_10)
                {
                    if(device.Logs_61850.master_info.status_flag.CheckBitByNum((byte)Controller61850_block_types.ACCESS_POINT_TYPE_N))
                    {
                        this.label_master_name.Text = "ЦКК2.1 (Master)";
                    }
                    else
                    {
                        this.label_master_name.Text = "ЦКК1.1 (Master)";
                    }
                    
                    string master_name;
                    device.Dictionary61850_DeviceNames.TryGetValue(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM, out master_name);
                    this.cb_app_type.Items.Add(master_name);
                }

                // TYPE_3 gets a fixed caption and the BI2 device name instead of the CCM name.
                if (device.Logs_61850.master_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3)
                {
                    this.label_master_name.Text = "БИ2";
                    string bi2;
                    device.Dictionary61850_DeviceNames.TryGetValue(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2, out bi2);
                    this.cb_app_type.Items.Add(bi2);
                }
                // The bootloader button appears only for TYPE_10. For TYPE_10 the bootloader label
                // follows the BOOTLOADER_MODE flag. For every other type, both the button and the
                // label are hidden.
                if (device.Logs_61850.master_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_10)
                {
                    btn_fw_app_startBootloader.Visible = true;

                    if (device.Logs_61850.master_info.status_flag.CheckBitByNum((byte)Device_t.Controller_61850_Master_Status_flag.BOOTLOADER_MODE))
                    {
                        bootloaderMode_label.Visible = true;
                    }
                    else
                    {
                        bootloaderMode_label.Visible = false;
                    }
                }
                else
                {
                    btn_fw_app_startBootloader.Visible = false;
                    bootloaderMode_label.Visible = false;
                }


                // The version text comes from block_master, not from mainInfo61850, whose flag the
                // update menu item resets.
                if (device.block_master.service_functions_definitions.fw_version_have_got)
                {
                    this.label_master_fw.Text = "Версия ПО: "+ device.block_master.service_functions_definitions.fw_version; ;
                }
                else
                {
                    this.label_master_fw.Text = "Версия ПО: Не получена";
                }

                // The master's SLAVE_DEV_TYPE_N bit shows the slave panel and adds the slave CCM
                // name. The Contains check stops a duplicate entry, because the slave section
                // below can add the same name.
                if(device.Logs_61850.master_info.status_flag.CheckBitByNum((byte)Controller61850_block_types.SLAVE_DEV_TYPE_N))
                {
                    this.panel_slave.Visible = true;
                    string Reserve;
                    device.Dictionary61850_DeviceNames.TryGetValue(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM, out Reserve);
                    if (!cb_app_type.Items.Contains(Reserve))
                    {
                        this.cb_app_type.Items.Add(Reserve);
                    }
                }
                else
                {
                    this.panel_slave.Visible = false;
                }

                // When the current device type is the slave CCM, this step leaves the selection
                // alone, so the slave section can set index 1 instead.
                if (Device_t.CurrDevType != Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
                {
                this.cb_app_type.SelectedIndex = 0;
                }
            }

            // The slave section runs on its own, even when the master type matched nothing. In
            // that case cb_app_type was not cleared on this call.
            if (device.Logs_61850.slave_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3 ||
                device.Logs_61850.slave_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3_1)
            {
                this.panel_master.Visible = true;

                // Only TYPE_3_1 gets a slave caption and slave combo entry here. Its caption is
                // chosen by the same ACCESS_POINT_TYPE_N bit, read from slave_info.
                if (device.Logs_61850.slave_info.type == (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3_1)
                {
                    if (device.Logs_61850.slave_info.status_flag.CheckBitByNum((byte)Controller61850_block_types.ACCESS_POINT_TYPE_N))
                    {
                        this.label_slave_name.Text = "ЦКК2.2 (Slave)";
                    }
                    else
                    {
                        this.label_slave_name.Text = "ЦКК1.2 (Slave)";
                    }

                    string Reserve;
                    device.Dictionary61850_DeviceNames.TryGetValue(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM, out Reserve);
                    if (!cb_app_type.Items.Contains(Reserve))
                    {
                        this.cb_app_type.Items.Add(Reserve);
                    }
                }

              
                if (device.block_slave.service_functions_definitions.fw_version_have_got)
                {
                    this.label_slave_fw.Text = "Версия ПО: "+ device.block_slave.service_functions_definitions.fw_version;
                }
                else
                {
                    this.label_slave_fw.Text = "Версия ПО: Не получена";
                }
                // Index 1 is the slave entry when a master entry was added first.
                if (Device_t.CurrDevType == Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
                {
                    this.cb_app_type.SelectedIndex = 1;
                }
            }
            
           // The two LEDs are driven separately by the WAIT_TO_UPDATE bit of the master and slave
           // status flags.
           if(device.Logs_61850.master_info.status_flag.CheckBitByNum((byte)Controller61850_block_types.WAIT_TO_UPDATE))
            {
                this.ledBulb_masterWaitToUpdate.Visible = true;
            }
            else
            {
                this.ledBulb_masterWaitToUpdate.Visible = false;
            }

            if (device.Logs_61850.slave_info.status_flag.CheckBitByNum((byte)Controller61850_block_types.WAIT_TO_UPDATE))
            {
                this.ledBulb_slaveWaitToUpdate.Visible = true;
            }
            else
            {
                this.ledBulb_slaveWaitToUpdate.Visible = false;
            }
        }

        /// <summary>
        /// Item 0 works as a "select all" toggle. ItemCheck fires before the item's own state
        /// changes, so e.NewValue is used rather than the item's current state. SetItemChecked on
        /// items 1 and up raises ItemCheck again, but with an index other than 0, so nothing loops.
        /// Unchecking a single item does not change item 0.
        /// </summary>
        private void clb_rx_keys_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (e.Index == 0)
            {
                for (int i = 1; i < clb_rx_keys.Items.Count; i++)
                {
                    if (e.NewValue == System.Windows.Forms.CheckState.Checked)
                    {
                        this.clb_rx_keys.SetItemChecked(i, true);
                    }
                    else
                    {

                        this.clb_rx_keys.SetItemChecked(i, false);
                    }

                }
            }
        }

        /// <summary>
        /// Same "select all" toggle through item 0, for the transmit key list.
        /// </summary>
        private void clb_tx_keys_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (e.Index == 0)
            {
                for (int i = 1; i < clb_tx_keys.Items.Count; i++)
                {
                    if (e.NewValue == System.Windows.Forms.CheckState.Checked)
                    {
                        this.clb_tx_keys.SetItemChecked(i, true);
                    }
                    else
                    {

                        this.clb_tx_keys.SetItemChecked(i, false);
                    }

                }
            }
        }

        /// <summary>
        /// Same "select all" toggle through item 0, for the command-direction receive key list.
        /// </summary>
        private void clb_rx_cmdDirKeys_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (e.Index == 0)
            {
                for (int i = 1; i < clb_rx_cmdDirKeys.Items.Count; i++)
                {
                    if (e.NewValue == System.Windows.Forms.CheckState.Checked)
                    {
                        this.clb_rx_cmdDirKeys.SetItemChecked(i, true);
                    }
                    else
                    {

                        this.clb_rx_cmdDirKeys.SetItemChecked(i, false);
                    }

                }
            }
        }

        /// <summary>
        /// A double click on the log list removes every entry.
        /// </summary>
        private void lv_log_DoubleClick(object sender, EventArgs e)
        {
            lv_log.Items.Clear();
        }

       /// <summary>
       /// Imports settings from a chosen SCL/CID file. It lists them in a two-list selector and
       /// writes the checked ones into the master and/or slave settings blocks. Both lists start
       /// with nothing checked, because the preselection lists are empty.
       /// </summary>
       private void b_cid_import_Click(object sender, EventArgs e)
       {
           using (var fileDialog = new OpenFileDialog())
           {
               fileDialog.Title = "Импорт .CID-файла";
               fileDialog.Filter = ".CID files (*.cid)|*.cid|All files (*.*)|*.*";
               fileDialog.FilterIndex = 1;
               fileDialog.RestoreDirectory = true;
               fileDialog.DefaultExt = "cid";
               if (fileDialog.ShowDialog() == DialogResult.OK)
               {
                   string file_name = fileDialog.FileName;
                   OpenSCL.Object scl = new OpenSCL.Object();
                   // If the file does not exist, the importer gets a freshly created,
                   // undeserialized SCL object.
                   if (System.IO.File.Exists(file_name))
                   {
                       scl.Deserialize(file_name);
                   }
                   CID_Importer CID = new CID_Importer();

                   CID.ImportFromSCL(device, scl);

                   Dictionary<int, string> sourceSettigns = new Dictionary<int, string>();
                   List<int> selectedCheckBoxes = new List<int>();
                   Dictionary<int, string> sourceSettignsBI2 = new Dictionary<int, string>();
                   List<int> selectedCheckBoxesBI2 = new List<int>();

                   // Both dictionaries are keyed by the index into CID.ImportedSettings, so a
                   // selected key points straight back to the imported item. The display text
                   // comes from SettingsDescription.
                   for (int i = 0; i < CID.ImportedSettings.Count; i++)
                   {
                       string typeName;
                       Controller_61850_Constants.SettingsDescription.TryGetValue((int)CID.ImportedSettings[i].SettingsType, out typeName);
                       if(CID.ImportedSettings[i].SettingsType == Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK)
                       {
                           // Network entries get the device's own IP address added to the label.
                           // Self_ip_addr bytes a, b, c, d give "typeName (IP: a.b.c.d)".
                           Byte[] temp_self_ip_addr = ((Controller_61850_Network_Settings)CID.ImportedSettings[i]).Self_ip_addr;
                           typeName = typeName + " (IP: " + temp_self_ip_addr[0].ToString() + '.' + temp_self_ip_addr[1].ToString() + '.' + temp_self_ip_addr[2].ToString() + '.' + temp_self_ip_addr[3].ToString() + ')';
                       }
                       // Network and common IEC 61850 entries are also offered for the slave
                       // block. Every entry is offered for the master block.
                       if(CID.ImportedSettings[i].SettingsType == Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK ||
                          CID.ImportedSettings[i].SettingsType == Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK ||
                          CID.ImportedSettings[i].SettingsType == Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850)
                       {
                            sourceSettignsBI2.Add(i, typeName);
                       }
                       sourceSettigns.Add(i, typeName);
                   }

                   Form_dictionarySelector selector = new Form_dictionarySelector("Выбор настроек для загрузки из SCL файла");

                   string ckk;
                   Device_t.Controlle61850_DeviceNames.TryGetValue(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM, out ckk);
                   // Lists are added in order, so SavedListOfSelectedItems[0] is the master list
                   // and [1] is the slave list.
                   selector.AddList(ckk, sourceSettigns, selectedCheckBoxes);

                   Device_t.Controlle61850_DeviceNames.TryGetValue(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM, out ckk);
                   selector.AddList(ckk, sourceSettignsBI2, selectedCheckBoxesBI2);

                   selector.ShowAndUpdate();

                   if (selector.DialogResult == DialogResult.OK)
                   {
                       if (selector.SavedListOfSelectedItems[0].Count > 0)
                       {
                           for (int i = 0; i < CID.ImportedSettings.Count; i++)
                           {
                               // An imported item is applied only if it is selected in this list
                               // and the master block already holds a settings object of the same
                               // type. Types the block lacks are skipped without notice.
                               if (device.block_master.settings.SettingsAsList.Find(x => x.SettingsType == CID.ImportedSettings[i].SettingsType) != null &&
                                   selector.SavedListOfSelectedItems[0].Contains(i)) 
                               {
                                   device.block_master.settings.SetValueByType(CID.ImportedSettings[i]);
                               }
                           }
                       }
                       if (selector.SavedListOfSelectedItems[1].Count > 0)
                       {
                           for (int i = 0; i < CID.ImportedSettings.Count; i++)
                           {
                               // The same rule for the slave block, using the indices selected in
                               // the second list.
                               if (device.block_slave.settings.SettingsAsList.Find(x => x.SettingsType == CID.ImportedSettings[i].SettingsType) != null &&
                                   selector.SavedListOfSelectedItems[1].Contains(i))
                               {
                                   device.block_slave.settings.SetValueByType(CID.ImportedSettings[i]);
                               }
                           }
                       }
                   }
                   // This runs after any confirmed file dialog, even when the selector was
                   // cancelled. The form is then refreshed from the device data.
                   device.CopyFromDevBlock(Device_t.CurrDevType);
                   UpdateSettings();

               }

           }
       }

        /// <summary>
        /// Standard WinForms disposal. When called with disposing true, the designer's components
        /// container is disposed before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
