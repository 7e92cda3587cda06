/*
 * Event handlers for the main configurator form that drive a connected device through the shared
 * request manager ReqMan. They open and close the Ethernet link, write and read GOOSE subscription
 * tables, switch test and simulation modes, send command codes, and verify or erase firmware
 * areas. Settings move between the working copy device.Settings_61850 and the per-block copies
 * block_master and block_slave through CopyToDevBlock and CopyFromDevBlock, so handlers store the
 * current block before loading another one. Settings and subscriptions are also saved to and
 * loaded from XML, and SCL files feed a tree view, both subscription controls and the CID/ICD
 * export, which starts from a default ICD template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

using CommClassLib.IEC61850.DataTypes;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.INI;
using CommClassLib.Containers;
using IEC61850App.Utils;
using IEC61850App.UI;
using ClassLib;
using IEC61850App.Utils.Pdf;


namespace OpenSCLConfigurator
{
    public partial class FormSCL : Form
    {
        /// <summary>
        /// Toggles the link according to IsPlugged. When unplugged, it initialises ReqMan over
        /// Ethernet with the IP and port from GetActualNetworkParams, attaches four log handlers
        /// and starts a context read. When plugged, it cancels the pending action, detaches the
        /// same four handlers and deinitialises the transport.
        /// </summary>
        private void ts_connect_Click(object sender, EventArgs e)
        {
            if (!IsPlugged)
            {
                string ipAddr;
                int udpPort;
                GetActualNetworkParams(out ipAddr, out udpPort);

                if (ReqMan.Init(CommClassLib.Utils.t_lolevel_connection_type.t_lolevel_connection_eth, ipAddr, udpPort))
                {
                    // These four subscriptions are undone one for one in the disconnect branch.
                    // The pairing must be kept, or each reconnect would attach the handlers again
                    // and every log event would reach them several times.
                    ReqMan.Client.transport.Log.OnLogMessageChanged += Log_OnTransportLogMessagesChanged;
                    ReqMan.Client.Log.OnLogMessageChanged += Log_OnClientLogMessagesChanged;
                    ReqMan.Client.transport.Log.OnLogChanged += Log_OnTransportLogChanged;
                    ReqMan.Client.Log.OnLogChanged += Log_OnClientLogChanged;

                    device.CommonDevInfo.AppType = t_app_type.e_app_all_sections;
                    IsPlugged = true;

                    // A placeholder version is shown until the real one is read. Clearing
                    // fw_version_have_got marks it as not obtained, and b_settings_xml_load_Click
                    // relies on that flag when it decides whether a file's version may replace it.
                    device.mainInfo61850.fw_version = "1.0.0";
                    toolStrip_tb_devFirmwareVersion.Text = "Версия прошивки модуля: " + device.mainInfo61850.fw_version;

                    alert_ToolStripMenuItem.Visible = true;
                    device.mainInfo61850.fw_version_have_got = false;

                    // Addresses above 128 use a two-stage read: code 209 with
                    // MasterConnectionEnded as the end-of-work callback, which may then queue code
                    // 210. Any other address gets a single read with code 128 and no callback. For
                    // example, address 130 starts with 209, and address 100 uses 128.
                    if (CurrToDevAddr > 128)
                    {
                        // The delegate is kept in the connectionEnded field so that
                        // MasterConnectionEnded can remove this same instance from
                        // ReqMan.Launcher.OnEndWork.
                        connectionEnded = new ActionLauncher.OnEndWorkDelegate(MasterConnectionEnded);

                        ReqMan.OnStart61850ContextRead(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, (byte)209, connectionEnded);
                    }
                    else
                    {
                        ReqMan.OnStart61850ContextRead(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, (byte)128, null);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Не удалось подключиться к устройству. Проверьте:" + "\n - IP адрес устройства (должен быть в одной подсети с ПК);" + "\n - настройки сетевого адаптера;" + "\n - активность подключения КЕДР2.0 с другим приложением/версией (Kedr2Link/61850Configurator).");
                }
            }
            else
            {
                // The pending request is cancelled before the log handlers are detached and the
                // transport is torn down.
                ReqMan.CancelAction();

                ReqMan.Client.transport.Log.OnLogChanged -= Log_OnTransportLogChanged;
                ReqMan.Client.Log.OnLogChanged -= Log_OnClientLogChanged;
                ReqMan.Client.transport.Log.OnLogMessageChanged -= Log_OnTransportLogMessagesChanged;
                ReqMan.Client.Log.OnLogMessageChanged -= Log_OnClientLogMessagesChanged;
                
                ReqMan.Client.transport.deinit();

            }
            // Runs after both branches, including the case where ReqMan.Init failed.
            SaveInitSettings();            
        }

        /// <summary>
        /// End-of-work callback for the 209 read. It detaches itself from OnEndWork, so it runs
        /// once per connect. It queues the 210 read only when CheckBitByNum reports bit number 1 of
        /// the master status_flag set and the slave type equals 0.
        /// </summary>
        public void MasterConnectionEnded()
        {
            Refresh();
            ReqMan.Launcher.OnEndWork -= connectionEnded;
            if ((IEC61850App.Utils.BitsExtension.CheckBitByNum(device.Logs_61850.master_info.status_flag, 1) && device.Logs_61850.slave_info.type == 0))
            {
                ReqMan.OnStart61850ContextRead(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, (byte)210, null);
            }
        }

        private void btn_read_sub_monitor_Click(object sender, EventArgs e)
        {
            ReqMan.debug_read_req(0 , 0);
        }

        /// <summary>
        /// Builds a t_subsTable from sub_control's commands and subscriptions and checksums it with
        /// CRC16. It then cancels any pending request and sends the table to CurrToDevAddr.
        /// </summary>
        private void btn_SCLSubsWrite2Dev_Click(object sender, EventArgs e)
        {
            t_subsTable table = new t_subsTable();
            table.commands      = sub_control.Commands;
            table.subscriptions = sub_control.Subscriptions;

            // # QUAL-1639: на момент записи подписок концовка qualityPath у команд всегда равна нулю.
            // В этом случае следующая функция Array.Resize() удаляет ссылку на уже
            // выделенный массив qualityPath.levelNum в CommandSub_t.valuePath, что
            // приводит к программному сбою при вызове CommonUtils.MarshallStructToArray().
            for (int i = 0; i < 32; i++) {
                // The loop assumes commands holds at least 32 entries. Only null arrays are
                // replaced, so paths that are already filled are kept.
                if (table.commands[i].qualityPath.levelNum == null)
                    table.commands[i].qualityPath.levelNum = new byte[7];
            }

            byte[] arr = CommonUtils.MarshallStructToArray((object)table);
            // The last two bytes of the marshalled image are left out of the checksum, matching
            // the two-byte ushort crc field. For example, a 1000-byte image is hashed over its
            // first 998 bytes. The result goes into table.crc, and WriteSubscribeInfo receives the
            // table with that value set.
            Array.Resize(ref arr, arr.Length - 2);
            table.crc = (ushort)CrcTool.CRC16ArrTable(arr, arr.Length);

            ReqMan.CancelAction();
            ReqMan.WriteSubscribeInfo(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, table, CurrToDevAddr);
        }

        private void ts_sub_save_Click(object sender, EventArgs e)
        {
        }

        private void ts_sub_load_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches the active device type from the combo text. Work is done only when the type
        /// really changes. Form values are pulled into the working settings and stored in the old
        /// type's block, and then the new type's block is loaded. This order matters: loading first
        /// would discard the edits made under the old type.
        /// </summary>
        private void cb_app_type_Changed(object sender, EventArgs e)
        {
            ToolStripComboBox cb_app_type = sender as ToolStripComboBox;
            Device_t.Controlle61850_DeviceTypes initType = Device_t.CurrDevType;
            Update_CurrDevType(cb_app_type.Text);

            if (initType != Device_t.CurrDevType)
            {
                // Exceptions are swallowed so that a form with invalid fields still lets the type
                // change. Whatever FillAllSettings managed to fill is what gets stored.
                try { FillAllSettings(); }
                catch { }
                device.CopyToDevBlock(initType);
                device.CopyFromDevBlock(Device_t.CurrDevType);

                UpdateSettings();
                UpdateTestMode();
                SaveInitSettings();
            }
        }
        private void time_synch_req(object sender, EventArgs e)
        {
        }
        private void read_dev_clock_req(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Manual-table variant of the subscription write, behind a Yes/No confirmation.
        /// subcontrol_manual.Update() is called before Commands and Subscriptions are read. The
        /// null-fill and CRC steps are the same as in btn_SCLSubsWrite2Dev_Click.
        /// </summary>
        private void btn_ManualSubsWrite2Dev_Click(object sender, EventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show("Вы точно хотите перезаписать подписки на GOOSE сообщения для подключенного устройства?", "", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                this.subcontrol_manual.Update();
                t_subsTable table = new t_subsTable();
                table.commands = subcontrol_manual.Commands;
                table.subscriptions = subcontrol_manual.Subscriptions;

                // # QUAL-1639: на момент записи подписок концовка qualityPath у команд всегда равна нулю.
                // В этом случае следующая функция Array.Resize() удаляет ссылку на уже
                // выделенный массив qualityPath.levelNum в CommandSub_t.valuePath, что
                // приводит к программному сбою при вызове CommonUtils.MarshallStructToArray().
                for (int i = 0; i < 32; i++) {
                    if (table.commands[i].qualityPath.levelNum == null)
                        table.commands[i].qualityPath.levelNum = new byte[7];
                }

                byte[] arr = CommonUtils.MarshallStructToArray((object)table);
                Array.Resize(ref arr, arr.Length - 2);
                table.crc = (ushort)CrcTool.CRC16ArrTable(arr, arr.Length);

                ReqMan.CancelAction();
                ReqMan.WriteSubscribeInfo(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, table, CurrToDevAddr);
            }
        }
        /// <summary>
        /// These three handlers leave XML save, PDF save and XML load entirely to
        /// subcontrol_manual.
        /// </summary>
        private void b_save2xml_Click(object sender, EventArgs e)
        {
            subcontrol_manual.SaveXML();
        }
        private void b_save2pdf_Click(object sender, EventArgs e)
        {
            subcontrol_manual.SavePdf();
        }
        private void b_loadfromxml_Click(object sender, EventArgs e)
        {
            subcontrol_manual.LoadXML();
        }

        /// <summary>
        /// Only queues the read. The results are not handled in this method.
        /// </summary>
        private void btn_read_subs_Click(object sender, EventArgs e)
        {
            ReqMan.Read61850Subs(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }
        private void sub_control_Load(object sender, EventArgs e)
        {         
        }

        /// <summary>
        /// Each of the six mode buttons follows the same pattern: cancel the pending request, then
        /// queue the enter or exit request for test mode, simulated receive or simulated publish at
        /// CurrToDevAddr.
        /// </summary>
        private void btn_61850_testmode_on_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            ReqMan.IEC61850_TestMode_Enter(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }

        private void btn_61850_testmode_off_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            ReqMan.IEC61850_TestMode_Exit(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }

        private void btn_61850_sim_rcv_on_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            ReqMan.IEC61850_SimRcvMode_Enter(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }

        private void btn_61850_sim_rcv_off_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            ReqMan.IEC61850_SimRcvMode_Exit(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }

        private void btn_61850_sim_pub_on_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            ReqMan.IEC61850_SimPubMode_Enter(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }

        private void btn_61850_sim_pub_off_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            ReqMan.IEC61850_SimPubMode_Exit(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }

        private void b_settings_pdf_save_Click(object sender, EventArgs e)
        {
            // The exporter is created with no arguments and gathers the device settings itself.
            IEC61850App.Utils.Pdf.SettingsExport.PdfSettingsExporter pdf_se = new IEC61850App.Utils.Pdf.SettingsExport.PdfSettingsExporter();
            pdf_se.ExportDeviceSettings();
        }

        /// <summary>
        /// Saves both blocks as an indented XML list of SingleSettingsWithType, with the master
        /// first and then the slave, each carrying its firmware version and settings. This list
        /// shape is the first format that b_settings_xml_load_Click tests for.
        /// </summary>
        private void b_settings_xml_save_Click(object sender, EventArgs e)
        {
            // Runs before the dialog opens, so the current type's block is updated even if the
            // user cancels.
            device.CopyToDevBlock(Device_t.CurrDevType);
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                System.Xml.Serialization.XmlSerializer _61850_settings_serializer;
                saveFileDialog.Filter = "XML (*.xml)|*.xml";
                saveFileDialog.DefaultExt = "xml";
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // On a fill error, only a message is shown. Saving then goes on with whatever
                    // was filled, and a second CopyToDevBlock puts the form values into the block
                    // before serialisation.
                    try { FillAllSettings(); }
                    catch (Exception ex) { System.Windows.Forms.MessageBox.Show("Возможно не все поля настроек заполнены\nВозникла ошибка:\n" + ex.ToString(), "Ошибка данных"); }
                    device.CopyToDevBlock(Device_t.CurrDevType);

                    System.Xml.XmlWriterSettings xws_for_comments = new System.Xml.XmlWriterSettings();
                    xws_for_comments.Indent = true;

                    _61850_settings_serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Device_t.SingleSettingsWithType>));
                    using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(saveFileDialog.FileName, xws_for_comments))
                    {
                        List<Device_t.SingleSettingsWithType> list = new List<Device_t.SingleSettingsWithType>();

                        list.Add(new Device_t.SingleSettingsWithType
                        {
                            subdev_type = Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM,
                            firmware_version = device.block_master.service_functions_definitions.fw_version,
                            settings = device.block_master.settings
                        });

                        list.Add(new Device_t.SingleSettingsWithType
                        {
                            subdev_type = Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM,
                            firmware_version = device.block_slave.service_functions_definitions.fw_version,
                            settings = device.block_slave.settings
                        });

                        _61850_settings_serializer.Serialize(writer, list);
                    }
                }
            }
        }

        /// <summary>
        /// Uses reflection over every public field of settings. Each field is cast to
        /// Controller_61850_Settings, so a field of any other type makes the cast throw. The
        /// field's name is taken as the second space-separated token of FieldInfo.ToString(): a
        /// field printed as "SomeType network" uses the key "network". The method returns the
        /// SettingsType of each group whose TryDeserialize succeeded.
        /// </summary>
        private List<Device_t.BI2_settings_types> DeserializeToSettings(Device_t.Settings_61850_t settings, string filename, string required_struct_name = null)
        {
            List <Device_t.BI2_settings_types> res_settings_types = new List<Device_t.BI2_settings_types>();
            foreach (FieldInfo field_info in settings.GetType().GetFields())
            {
                Controller_61850_Settings tmp_settings = (Controller_61850_Settings)field_info.GetValue(settings);
                if (tmp_settings.TryDeserialize(filename, field_info.ToString().Split(' ')[1], required_struct_name))
                {
                    res_settings_types.Add(tmp_settings.SettingsType);
                }
            }
            // server61850_common is tried separately under the key "common", and only when
            // IsNotNull returns false.
            if (!settings.server61850_common.IsNotNull())
            {
                if (settings.server61850_common.TryDeserialize(filename, "common", required_struct_name))
                {
                    res_settings_types.Add(settings.server61850_common.SettingsType);
                }
            }
            return res_settings_types;
        }

        /// <summary>
        /// Accepts two XML formats, checked in order on the same reader. The first is the
        /// master/slave list written by b_settings_xml_save_Click, applied per block through a
        /// selection dialog. The second is a single Settings_61850_t document, applied whole to the
        /// current device type.
        /// </summary>
        private void b_settings_xml_load_Click(object sender, EventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                System.Xml.Serialization.XmlSerializer _61850_settings_serializer;
                System.Xml.Serialization.XmlSerializer _61850_settings_list_serializer;

                openFileDialog.Filter = "XML (*.xml)|*.xml";
                openFileDialog.DefaultExt = "xml";

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _61850_settings_serializer = new System.Xml.Serialization.XmlSerializer(device.Settings_61850.GetType());
                    _61850_settings_list_serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Device_t.SingleSettingsWithType>));

                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(openFileDialog.FileName))
                    {
                        if (_61850_settings_list_serializer.CanDeserialize(reader))
                        {
                            List<Device_t.SingleSettingsWithType> list = (List<Device_t.SingleSettingsWithType>)_61850_settings_list_serializer.Deserialize(reader);
                            // Both blocks are marked as not obtained before the file is applied.
                            // b_scl_export_Click tests these flags.
                            device.block_master.info_has_gotten = false;
                            device.block_slave.info_has_gotten = false;

                            List<DeviceForSettingsSelector> device_selector_list = new List<DeviceForSettingsSelector>();

                            foreach (Device_t.SingleSettingsWithType deserialized_settings in list)
                            {
                                Device_t.DeviceBlock_info _device = null;

                                // Each file entry is matched to a block by its subdev_type.
                                if (deserialized_settings.subdev_type == Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM) _device = device.block_master;
                                else if (deserialized_settings.subdev_type == Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM) _device = device.block_slave;

                                if (_device.settings != null)
                                {
                                    // The top-menu version is set at most once per load, from the
                                    // first entry with settings, and only if no version was
                                    // obtained before. An empty version in the file falls back to
                                    // GetHighestVersionOfFW. The per-block version below is copied
                                    // from the file every time, even when it is empty.
                                    if (!device.mainInfo61850.fw_version_have_got) //верхнее меню
                                    {
                                        if (!String.IsNullOrEmpty(deserialized_settings.firmware_version))
                                        {
                                            device.mainInfo61850.fw_version = deserialized_settings.firmware_version;
                                        }
                                        else
                                        {
                                            device.mainInfo61850.fw_version = device.mainInfo61850.GetHighestVersionOfFW();
                                        }

                                        device.mainInfo61850.fw_version_have_got = true;
                                    }

                                    _device.service_functions_definitions.fw_version = deserialized_settings.firmware_version; //на форме
                                    _device.service_functions_definitions.fw_version_have_got = true;

                                    // The subdev_type name is passed as required_struct_name. The
                                    // returned group types make up this block's list in the
                                    // selector.
                                    var deserializedTypes = DeserializeToSettings(deserialized_settings.settings, openFileDialog.FileName, deserialized_settings.subdev_type.ToString());

                                    device_selector_list.Add(new DeviceForSettingsSelector(deserializedTypes, deserialized_settings.subdev_type));
                                }
                            }

                            // The selector shows one list per block. After OK,
                            // SavedListOfSelectedIndexes[i] holds the positions the user ticked in
                            // list i.
                            Form_dictionarySelector settingsSelector = new Form_dictionarySelector("Выбор настроек для загрузки из файла");
                            foreach (DeviceForSettingsSelector deviceSelector in device_selector_list)
                            {
                                settingsSelector.AddList(deviceSelector.Description, deviceSelector.SettingsListDict, new List<int>());
                            }

                            settingsSelector.ShowAndUpdate();

                            if (settingsSelector.DialogResult == System.Windows.Forms.DialogResult.OK)
                            {
                                // list[i], device_selector_list[i] and
                                // SavedListOfSelectedIndexes[i] are paired by position. For each
                                // group j of block i, the position of its type among the
                                // SettingsListDict keys is found in enumeration order. The group
                                // is copied from the file only if the type is present and that
                                // position was ticked. For example, with keys {A, NETWORK, B}, the
                                // NETWORK group is at position 1 and is copied only if index 1 was
                                // selected.
                                for (int i = 0; i < list.Count; ++i)
                                {
                                    device.CopyFromDevBlock(list[i].subdev_type);
                                    for (int j = 0; j < device.Settings_61850.SettingsAsList.Count; ++j)
                                    {
                                        int _dictionary_index = 0;
                                        bool is_contain_searched_type = false;

                                        foreach (KeyValuePair<int, string> _indexvalue in device_selector_list[i].SettingsListDict)
                                        {
                                            if ((int)device.Settings_61850.SettingsAsList[j].SettingsType == _indexvalue.Key)
                                            {
                                                is_contain_searched_type = true;
                                                break;
                                            }
                                            ++_dictionary_index;
                                        }

                                        if ((is_contain_searched_type) && settingsSelector.SavedListOfSelectedIndexes[i].Contains(_dictionary_index))
                                        {
                                            device.Settings_61850.SetValueByIndex(list[i].settings.SettingsAsList[j], j);

                                            //фиксируем, были ли считаны настройки о МАС-адресе из файла или нет
                                            if (device.Settings_61850.SettingsAsList[j].SettingsType == Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK)
                                            {
                                                device.SetMACaddressHasGotFromFileFlag(list[i].subdev_type, true);
                                            }
                                        }
                                    }

                                    // Self_mac_addr is overwritten with GetReadMACaddress before
                                    // the block is stored. As a result, the stored block's MAC
                                    // comes from that call, not from the file's network group.
                                    device.Settings_61850.network.Self_mac_addr = device.GetReadMACaddress(list[i].subdev_type);
                                    device.CopyToDevBlock(list[i].subdev_type);
                                }
                            }

                            // Runs whether or not the selector was confirmed. It reloads the
                            // working copy for the current type and refreshes the form and the
                            // firmware label.
                            device.CopyFromDevBlock(Device_t.CurrDevType);
                            UpdateSettings();

                            toolStrip_tb_devFirmwareVersion.Text = "Версия прошивки модуля: " + device.mainInfo61850.fw_version;
                        }
                        else if (_61850_settings_serializer.CanDeserialize(reader)) //обрабатываем избранные настройки
                        {
                            // Replaces the working settings wholesale. DeserializeToSettings is
                            // then run with no struct name, and its returned list is not used.
                            // Here the MAC is reassigned after CopyToDevBlock, so that change
                            // reaches only the working copy, not the stored block.
                            Device_t.Settings_61850_t f = (Device_t.Settings_61850_t)_61850_settings_serializer.Deserialize(reader);
                            device.Settings_61850 = f;
                            DeserializeToSettings(device.Settings_61850, openFileDialog.FileName);
                            device.SetMACaddressHasGotFromFileFlag(Device_t.CurrDevType, true);
                            device.CopyToDevBlock(Device_t.CurrDevType);
                            device.Settings_61850.network.Self_mac_addr = device.GetReadMACaddress(Device_t.CurrDevType); // данные по MAC адресу и так актуальны, но лучше про всякий случай
                            UpdateSettings();
                        }
                    }
                }
            }
        }

        private void AddSCLFileToSub(object sender, EventArgs e)
        {
            LoadSubsFromSCL();
        }
        private void SCLSubscriptionExport(object sender, EventArgs e)
        {
            // FilterIndex 2 preselects the "All files" entry of the filter.
            using (var saveFileDialog = new SaveFileDialog
            {
                Title = "Сохранение GOOSE-подписок в файл",
                Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*",
                FilterIndex = 2,
                RestoreDirectory = true
            })
            {
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Writes sub_control.SubscriptionsList as a List<SubscriptionInfo_t>. This is
                    // the same type that SCLSubscritionImport reads back.
                    var settings = sub_control.SubscriptionsList;
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<SubscriptionControl.SubscriptionInfo_t>));
                    TextWriter writer = new StreamWriter(saveFileDialog.FileName);
                    serializer.Serialize(writer, settings);
                    writer.Close();
                }
            }
        }
        private void SCLSubscritionImport(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog
            {
                Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*",
                FilterIndex = 2,
                RestoreDirectory = true,
                Title = "Загрузка GOOSE-подписок из файла"
            })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Each imported entry is passed to sub_control.AddCommand, so the file's
                    // subscriptions are added to the existing content rather than replacing it. A
                    // null result adds nothing.
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<SubscriptionControl.SubscriptionInfo_t>));
                    FileStream fs = new FileStream(dialog.FileName, FileMode.Open);
                    var reader = System.Xml.XmlReader.Create(fs);
                    var settings = (List<SubscriptionControl.SubscriptionInfo_t>)serializer.Deserialize(reader);
                    if (settings != null)
                        for (int i = 0; i < settings.Count; i++)
                            sub_control.AddCommand(settings[i]);
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Shared by the CID and ICD export buttons. The b_icd_export button switches to template
        /// mode, which sets the IED name to TEMPLATE and the .icd extension. Otherwise the IED name
        /// comes from the slave block if it was obtained, else from the master block. The master
        /// block must be obtained in either case.
        /// </summary>
        private void b_scl_export_Click(object sender, EventArgs e)
        {
            bool for_template = false;
            // The cast requires sender to be a Button.
            if((Button)sender == this.b_icd_export)
            {
                for_template = true;
            }

            if (!device.block_master.info_has_gotten)
            {
                MessageBox.Show("Загрузите или скачайте настройки!");
                return;
            }
            using (var saveFileDialog = new SaveFileDialog())
            {
                string iedName = "KEDR2_RXTX_";
                if (for_template)
                {
                    iedName = "TEMPLATE";
                }
                else if (device.block_slave.info_has_gotten)
                {
                    iedName = device.block_slave.settings.server61850_common.GetIEDName();
                }
                else if (device.block_master.info_has_gotten)
                {
                    iedName = device.block_master.settings.server61850_common.GetIEDName();
                }


                if(for_template)
                {
                    saveFileDialog.Title = "Экспорт .ICD-файла";
                    saveFileDialog.Filter = ".ICD files (*.icd)|*.icd|All files (*.*)|*.*";
                    saveFileDialog.FilterIndex = 1;
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.DefaultExt = "icd";
                }
                else
                {
                    saveFileDialog.Title = "Экспорт .CID-файла";
                    saveFileDialog.Filter = ".CID files (*.cid)|*.cid|All files (*.*)|*.*";
                    saveFileDialog.FilterIndex = 1;
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.DefaultExt = "cid";
                }
               
                // The template is read from the application folder. default_with_cmt.icd is chosen
                // when the firmware reports that the cmt model is available, and default.icd
                // otherwise.
                string defaultIcdPath = Path.Combine(Application.StartupPath, "default.icd");

                if (device.mainInfo61850.FuncIsAvailableInFW_cmtModel())
                {
                    defaultIcdPath = Path.Combine(Application.StartupPath, "default_with_cmt.icd");
                }

                // The template is loaded before the save dialog opens. If the file is missing, a
                // message is shown and export continues with the freshly constructed object.
                OpenSCL.Object _object = new OpenSCL.Object();
                if (File.Exists(defaultIcdPath))
                {
                    _object.Deserialize(defaultIcdPath);
                }
                else
                {
                    MessageBox.Show("default icd config file is broken");
                }
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    CID_Exporter exporter = new CID_Exporter();

                    // The exporter variant follows whether the slave block was obtained, the same
                    // test that chose the IED name.
                    if (device.block_slave.info_has_gotten)
                    {
                        exporter.ExportWithSlave(device, _object,
                        saveFileDialog.FileName, iedName, for_template);
                    }
                    else
                    {
                        exporter.ExportWithoutSlave(device, _object,
                        saveFileDialog.FileName, iedName, for_template);
                    }

                    
                }
            }
        }
        /// <summary>
        /// Sends the software-reset command with parameter 0 after confirmation. Unlike most
        /// handlers here, it does not call CancelAction first.
        /// </summary>
        private void b_soft_reset_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(@"Вы точно хотите перезапустить сетевой контроллер?", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                ReqMan.IEC61850_CommandSend(
                    t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM,
                    CurrToDevAddr,
                    (ushort)Device_t.CommandNum.SOFTWARE_RESET,
                    0);
            }
        }
        private void btn_fw_app_verify_Click(object sender, EventArgs e)
        {
            ReqMan.VerifyFW(CurrToDevAddr);
        }

        private void btn_fw_app_verify_by_string_Click(object sender, EventArgs e)
        {
            // Runs only when exactly two firmware records are loaded. The write area picks the
            // record: area 2 uses Records[1], and area 1 or any other value uses Records[0].
            if (FWContainer.Records != null && FWContainer.Records.Count == 2)
            {
                ReqMan.CancelAction();

                int index = 0;
                int area = device.FirmwareInProcess.GetAreaToWrite();
                if (area == 2)
                {
                    index = 1;
                }
                else if (area == 1)
                {
                    index = 0;
                }
                FWRecord record = FWContainer.Records[index];
                ReqMan.VerifyFWbyString(CurrToDevAddr, record);
            }
        }

        /// <summary>
        /// Requires the firmware header to have been read. The record is picked the same way as in
        /// the verify handler, and the method returns if that record is absent. It then erases
        /// three regions: the two header slots, each the marshalled size of the record header, and
        /// the application area.
        /// </summary>
        private void btn_fw_header_erase_Click(object sender, EventArgs e)
        {
            if (device.FirmwareInProcess.FWInfoReaded)
            {
                ReqMan.CancelAction();

                int index = 0;
                int area = device.FirmwareInProcess.GetAreaToWrite();
                if (area == 2)
                {
                    index = 1;
                }
                else if (area == 1)
                {
                    index = 0;
                }
                if (FWContainer.Records == null || FWContainer.Records.Count <= index)
                {
                    return;
                }
                FWRecord record = FWContainer.Records[index];
                

                uint header_size = (uint)Marshal.SizeOf(record.Header);
                // The application area starts at the first sector offset. Its size is the sum of
                // the non-zero sector sizes: sizes {0x4000, 0x8000, 0} give 0xC000.
                uint app1_address = record.Header.SectorOffSet[0]; 
                uint app1_size = 0;
                for (int i = 0; i < record.Header.SectorSize.Length; ++i)
                {
                    if (record.Header.SectorSize[i] != 0)
                    {
                        app1_size += record.Header.SectorSize[i];
                    }
                }

                uint[] addr = new uint[3];
                uint[] asize = new uint[3];
                addr[0] = device.FirmwareInProcess.Header1FlashAddrStart;
                addr[1] = device.FirmwareInProcess.Header2FlashAddrStart;
                addr[2] = app1_address;
                asize[0] = header_size;
                asize[1] = header_size;
                asize[2] = app1_size;
                ReqMan.EraseFWInfo(CurrToDevAddr, addr, asize);
            }
            else
            {
                MessageBox.Show("Не прочитан заголовок ВПО!");
            }
        }
        

        /// <summary>
        /// Rebuilds manual subscriptions from device tables. It walks device.Subs_61850 from index
        /// 0 while bit 0 of state is set, stopping at the first entry without it. For each entry,
        /// it appends a device sub and attaches the value and quality nodes of every command whose
        /// path subNum matches that entry. The command scan stops at the first command with numTX
        /// equal to 0.
        /// </summary>
        public void AddSubscriptionsFromDevice()
        {
            // New subs are placed after the existing ones. position also counts the extra subs
            // created when a node does not fit, which keeps position + i pointing at the right
            // row. For example, with 3 existing rows, entry 0 uses row 3; after one split,
            // position becomes 4, so entry 1 uses row 5.
            int position = subcontrol_manual.DeviceSubs.Count;
            SubscriptionControlManual.GooseDeviceSub _sub;
            int i = 0;
            int j = 0;

            while (i < device.Subs_61850.Count() && ((device.Subs_61850[i].state & (byte)1) != 0))
            {
                j = 0;
                _sub = subcontrol_manual.NewDeviceSub(null);

                t_userSub curr_sub = device.Subs_61850[i];
                _sub.APPID = curr_sub.appID;
                _sub.ConfRev = curr_sub.cnfgRev;
                // The device char arrays are NUL-padded, so trailing '\0' characters are trimmed.
                _sub.GoCBRef = new string(curr_sub.goCBref).TrimEnd('\0');
                _sub.GOID = new string(curr_sub.goID).TrimEnd('\0');
                // The DataSet name is built from the Name that NewDeviceSub gave the new sub.
                _sub.DataSet = "DataSet_" + _sub.Name;
                _sub.MACAddr = "";
                t_subCommands command;
                // Formats the six MAC bytes as lower-case two-digit hex separated by colons. For
                // example, bytes 1, 12, 205, 1, 0, 5 become "01:0c:cd:01:00:05".
                for (int macAddressByteCounter = 0; macAddressByteCounter < 5; macAddressByteCounter++)
                {
                    _sub.MACAddr = _sub.MACAddr + Convert.ToString(curr_sub.dst_mac[macAddressByteCounter], 16).PadLeft(2, '0') + ":";
                }
                _sub.MACAddr += Convert.ToString(curr_sub.dst_mac[5], 16).PadLeft(2, '0');
                _sub.flags = curr_sub.state;

                subcontrol_manual.ChangeCurrentToSub(position + i);

                while (j < device.SubTab_61850_cmd.Count() && device.SubTab_61850_cmd[j].numTX != 0)
                {
                    command = device.SubTab_61850_cmd[j];
                    if (command.valuePath.subNum == i)
                    {
                        // A non-zero result from UpdateDeviceNode means the node was not placed. A
                        // continuation sub is then created from the current one and the node is
                        // added to it.
                        if (subcontrol_manual.UpdateDeviceNode(_sub, command.valuePath.activLvlCount, command.valuePath.levelNum, SubscriptionControlManual.GooseDataType.type_val, command.numTX) != 0)
                        {
                            _sub = subcontrol_manual.NewDeviceSub(_sub);
                            position++;
                            subcontrol_manual.UpdateDeviceNode(_sub, command.valuePath.activLvlCount, command.valuePath.levelNum, SubscriptionControlManual.GooseDataType.type_val, command.numTX);
                        }
                    }
                    if (command.qualityPath.subNum == i)
                    {
                        subcontrol_manual.UpdateDeviceNode(_sub, command.qualityPath.activLvlCount, command.qualityPath.levelNum, SubscriptionControlManual.GooseDataType.type_quality, command.numTX);
                    }
                    j++;
                }
                i++;
            }

            // The grid is refreshed only once, after all entries have been processed.
            subcontrol_manual.Update();
            subcontrol_manual.Dtgv1_load_info();
        }

        private void b_loadFromDevice_Click(object sender, EventArgs e)
        {
            // The manual table is cleared before the read is queued.
            subcontrol_manual.ClearSubs();
            ReqMan.Read61850Subs_cmd(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr);
        }

        private void AddObjectsToSubForm(OpenSCL.Object _obj)
        {

        }

        /// <summary>
        /// Opens an SCL file chosen by the user. An empty name and a path already in loadedFiles,
        /// compared by exact string equality, are both rejected with a message. Otherwise, the
        /// method parses the file, records its path, adds a tree node tagged with the path, and
        /// fills it from the parsed object. The same object is handed to sub_control,
        /// subcontrol_manual and SCL_Objects.
        /// </summary>
        void LoadSubsFromSCL()
        {
            OpenSCL.UI.openDialog openSCLDialog = new OpenSCL.UI.openDialog();
            var nameFileXML = openSCLDialog.openDialogs();
            if (nameFileXML != string.Empty)
            {
                OpenSCL.Object objXML = new OpenSCL.Object();
                if (loadedFiles.Exists(x => x.Equals(nameFileXML)) == false)
                {
                    objXML.Deserialize(nameFileXML);
                    loadedFiles.Add(nameFileXML);

                    var temp = new TreeNode();
                    temp.Tag = nameFileXML;
                    tv.Click += tv_Click;
                    temp.Text = Path.GetFileNameWithoutExtension(nameFileXML);

                    tv.Nodes.Add(temp);
                    split_con_goose_subscr_details.Panel1.Controls.Add(tv);
                    tv.Dock = DockStyle.Fill;
                    tv.BringToFront();
                    tv.Scrollable = true;
                    treeViewSCL.GetNodes(objXML, temp);

                    sub_control.SetRefObject(objXML);
                    subcontrol_manual.LoadFromSCL(objXML);

                    tSCLObjectRef scl_ref = new tSCLObjectRef();
                    scl_ref._obj = objXML;
                    scl_ref._ref = nameFileXML;
                    SCL_Objects.Add(scl_ref);
                }
                else
                {
                    MessageBox.Show("SCL-файл уже открыт");
                }
            }
            else
            {
                MessageBox.Show("Неверное имя файла!");
            }
        }
        /// <summary>
        /// Resets the loaded-path list, the tree nodes and SCL_Objects together, so the duplicate
        /// check matches what is shown. The subscription controls are not cleared here.
        /// </summary>
        public void Clear_all_inSCL()
        {
            loadedFiles.Clear();
            tv.Nodes.Clear();
            SCL_Objects.Clear();
        }

        private void b_load_SCL_Click(object sender, EventArgs e)
        {
            LoadSubsFromSCL();
        }

        private void b_clr_subsTable_Click(object sender, EventArgs e)
        {
            subcontrol_manual.ClearSubs();
            Clear_all_inSCL();
        }

        private void b_set_one_key_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            // The set and reset buttons send the same parameter built by GetOneKeyParam; they
            // differ only in the command number.
            ReqMan.IEC61850_CommandSend(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr, (ushort)Device_t.CommandNum.ONE_KEY_SET, GetOneKeyParam());
        }

        /// <summary>
        /// Maps the combo text to a command parameter. RSAC and TSAC each set their flag. SANN sets
        /// its flag and adds the numeric value minus one, so 1 adds 0 and 5 adds 4. A value of 0
        /// makes the result negative, and Convert.ToUInt16 then throws. Any other text yields 0.
        /// </summary>
        private ushort GetOneKeyParam()
        {
            ushort param = 0;
            switch(cb_one_key_cmd.Text)
            {
                case "ПРМ (RSAC)":
                    param |= (ushort)Device_t.OneKeyCmdNum.KEY_RSA;
                    break;
                case "ПРД (TSAC)":
                    param |= (ushort)Device_t.OneKeyCmdNum.KEY_TSA;
                    break;
                case "ПА ПРМ (SANN)":
                    param |= (ushort)Device_t.OneKeyCmdNum.KEY_SA_NN;
                    param += Convert.ToUInt16(this.nud_one_key_cmd.Value - 1);
                    break;
                default:
                    break;
            }
            return param;
        }

        private void b_reset_one_key_Click(object sender, EventArgs e)
        {
            ReqMan.CancelAction();
            ReqMan.IEC61850_CommandSend(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, CurrToDevAddr, (ushort)Device_t.CommandNum.ONE_KEY_RESET, GetOneKeyParam());
        }

        private void b_runLinkTest_Click(object sender, EventArgs e)
        {
            // Convert.ToByte throws when the text is not a number or is outside 0–255.
            ReqMan.LinkQualityTestRun(t_request_manager_req_holder_type.e_REQUEST_IN_MAIN_FORM, Convert.ToByte(this.tb_CabinetTest_addr.Text));
        }
    }
}
