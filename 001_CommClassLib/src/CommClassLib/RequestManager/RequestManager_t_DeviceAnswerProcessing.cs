/*
 * Decodes each answer frame that comes back from a device and applies it to the shared device
 * model, the view manager and this request manager's own state. CommClientDevAnswerProcessing
 * first drops everything once resources are closed, and resends the current request when the frame
 * id does not match. It then hands whole answers to an application-specific handler, or decodes
 * them itself by frame type, sub-address and parameter. Because later answers depend on data
 * stored by earlier ones, the order in which requests are issued matters. After a checked answer
 * is handled, the Mode setter drives the Connection property, which starts or stops the transport
 * check timer and may call Deinit. The Initialized property feeds back into Mode in the same way.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using CommClassLib.Utils;
using CommClassLib.Device;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Entry point for one answer frame. The result is a set of side effects on device,
        /// view_manager, current_req and Mode rather than a return value. Several branches read
        /// current_req, the request that is still outstanding, to learn what was asked for: the
        /// FRAM start address, the firmware read address, or which set_set command was
        /// acknowledged. So current_req must still describe the request this frame answers when the
        /// method runs.
        /// </summary>
        private void CommClientDevAnswerProcessing(Comm_client.comm_client.pc2device_frame _frame)
        {
            // After resources are closed, every incoming frame is ignored, including frames that
            // would resend a request.
            if (!ResourcesClosed)
            {
                // Shared by several branches below; it records the expected structure size, and
                // the erm_pa_mx_read branch uses it to split the payload.
                int num_of_bytes_in_structure = 0;
                // Set only by the INVLD ping answer, which has already resent the request. While
                // it is true, AnswReceived is skipped and Mode is not moved to ready, so the
                // resent request stays the outstanding one.
                bool send_err_w_ans = false;

                // A frame whose id differs from the current request id is not decoded. The manager
                // adopts the frame's id, copies it into current_req, and resends that request
                // under the new id. For example, if the manager expects id 7 and a frame carries
                // id 9, both become 9 and the request goes out again.
                if (_frame.id != current_req_id)
                {
                    current_req_id = _frame.id;
                    current_req.id = current_req_id;
                    req_repeat_current();
                }
                else
                {
                    // Controller, IEC 61850 configurator and all-sections applications hand the
                    // whole frame to their own handler, so none of the generic decoding below runs
                    // for them.
                    if (device.CommonDevInfo.AppType == t_app_type.t_APP_TYPE_ACS_CONTROLLER || device.CommonDevInfo.AppType == t_app_type.APP_TYPE_IEC61850_CONFIGURATOR || device.CommonDevInfo.AppType == t_app_type.e_app_all_sections)
                    {
                        Controller_61850_CommClientDevAnswerProcessing(_frame);
                    }
                    else if (device.CommonDevInfo.AppType == t_app_type.t_APP_TYPE_ACS_CONVERTER)
                    {
                        Converter_101_104_CommClientDevAnswerProcessing(_frame);
                    }
                    else if (device.CommonDevInfo.AppType == t_app_type.t_APP_TYPE_PACS)
                    {
                        PACS_CommClientDevAnswerProcessing(_frame);
                    }
                    else
                    {

                        // Any answer clears the lost flag for its sender, except a PING frame
                        // whose param is INVLD. That combination is handled below by counting
                        // retries and, after enough of them, marking the device lost.
                        if (!(_frame.type == (byte)Comm_client.comm_client.t_command_PC2DEV.PING &&
                        _frame.param == (byte)Comm_client.comm_client.t_command_param_DEV2PC.INVLD))
                        {
                            device.LostDevices.Unlost(_frame.to_device);
                        }


                        // This is a fresh copy of the payload trimmed to the frame's size. It is
                        // null when the frame carries no bytes, so branches that index or measure
                        // it depend on the device sending a payload.
                        byte[] data = GetDataFromFrame(_frame);

                        byte dev_add = Device_t.CBNT_NTWRK_DEV_ADD_GET(_frame.to_device);
                        byte dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);

                        DataStorageKey key = new DataStorageKey(_frame.to_device);

                        // Keeps the frame so that the erm_pa_mx_read and write_to_memory branches
                        // can read the answer's address and target device from answer_req.
                        answer_req = _frame;

                        // Unchecked frames fall through entirely, with no decoding, no
                        // AnswReceived and no Mode change.
                        if (_frame.Checked)
                        {
                            #region translation test
                            // When a PC-to-device translation test is running, each checked answer
                            // stamps the end time of the current translation, before the answer is
                            // decoded.
                            if (PC2DEVTranslTestInProgress())
                            {
                                _current_transl_test_result.EndCurrTranslTime = System.DateTime.Now;
                            }
                            #endregion

                            // Constants from several enum families share this switch on the type
                            // byte. C# rejects duplicate case values, so every type code used here
                            // has a distinct numeric value.
                            switch (_frame.type)
                            {
                                case (byte)Device_t.t_DEV2PC.read_settings:
                                    // For read_settings answers, the frame's addr field selects
                                    // which device structure the payload holds.
                                    switch (_frame.addr)
                                    {
                                        case (ushort)Device_t.t_DEV2PC_read_param.all_structures_version:
                                            // The structures version is stored per sender address.
                                            // The block_hwr_params and block_settings branches
                                            // later look up a per-address version in
                                            // DictBlockStructureVersion before they parse
                                            // anything.
                                            device.SetStructureVersion(_frame.to_device, new Device_t.StructuresVersion(_frame.to_device, data));
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.supported_lnk_ver:
                                            device.SupportedLinkVerRead(_frame.to_device, data);
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_context:
                                            // The network context is stored per sender first. The
                                            // master address taken from it is then compared with
                                            // the known master.
                                            Device_t.CbntNtwrkContext _cbnt_ntwrk_context = new Device_t.CbntNtwrkContext(data);

                                            device.CbntNtwrkContexts.Set(new DataStorageKey(_frame.to_device), _cbnt_ntwrk_context);

                                            byte _mstr_addr = _cbnt_ntwrk_context.GetCbntNtwrkMstrAddr();

                                            // Master details, the application type and the view
                                            // are updated only when the master address actually
                                            // changes. Receiving the same context again does not
                                            // trigger another refresh.
                                            if (device.MstrDevID.DevAddr != _mstr_addr)
                                            {
                                                device.MstrDevID.DevAddr = _mstr_addr;
                                                // The master's device type is derived from its
                                                // address with the same macro used for every other
                                                // address. The application type is then reset from
                                                // that device type.
                                                device.MstrDevID.DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr);

                                                device.CommonDevInfo.AppTypeSet(device.MstrDevID.DevType);

                                                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_mstr_dev_finded);
                                            }
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_evt_in_proc: break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_spec:
                                            // The network specification is replaced as a whole,
                                            // not merged, and the view is told to redraw it.
                                            device.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification(data);
                                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec);
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_info:
                                            num_of_bytes_in_structure = Marshal.SizeOf(device.cbnt_info);
                                            // The payload is unmarshalled straight into
                                            // device.cbnt_info, so its byte layout must match
                                            // t_cbnt_info_struct.
                                            device.cbnt_info = (Device_t.t_cbnt_info_struct)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_cbnt_info_struct));
                                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_devinfo:
                                            {
                                                // Device info is stored only when it comes from the
                                                // current master's address. Device info from any
                                                // other address is dropped.
                                                if (_frame.to_device == device.MstrDevID.DevAddr)
                                                {
                                                    num_of_bytes_in_structure = Marshal.SizeOf(device.MstrDevID.DevUID);
                                                    device.MstrDevID.DevUID = (Device_t.UID)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.UID));
                                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);
                                                }
                                            }
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.block_hwr_params:
                                            byte block_dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);

                                            // Hardware parameters can be parsed only after the
                                            // structures version for this address is known.
                                            // Without it the answer is discarded.
                                            if (device.DictBlockStructureVersion.ContainsKey(_frame.to_device))
                                            {
                                                BlockSettingsAbstract _bloc_hwr_params = new BlockHWRParameters(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device]);

                                                // Add-or-replace keeps exactly one entry per device
                                                // address in BlockHWRParametersDict.
                                                if (device.BlockHWRParametersDict.ContainsKey(_frame.to_device))
                                                {
                                                    device.BlockHWRParametersDict[_frame.to_device] = _bloc_hwr_params;
                                                }
                                                else
                                                {
                                                    device.BlockHWRParametersDict.Add(_frame.to_device, _bloc_hwr_params);
                                                }
                                            }
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.block_settings:
                                            byte block_dev_type1 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);

                                            BlockSettingsAbstract _bloc_settings_params = null;
                                            // The settings class is chosen by the device type
                                            // decoded from the address. Nothing is parsed until
                                            // this address has a structures version.
                                            if (device.DictBlockStructureVersion.ContainsKey(_frame.to_device))
                                            {
                                                switch (block_dev_type1)
                                                {
                                                    // Type codes 1, 2 and 5 map straight to a class.
                                                    // Type 3 is split by subtype into the HF channel
                                                    // class or the digital class. Any code outside 1 to
                                                    // 5 is parsed with the same class as 5.
                                                    case 1:
                                                        _bloc_settings_params = new BlockSettingsERM(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device]);
                                                        break;
                                                    case 2:
                                                        _bloc_settings_params = new BlockSettingsMM(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device]);
                                                        break;
                                                    case 3:
                                                        if (Device_t.GetDeviceSubTypeFromDevAdd(_frame.to_device) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                                                        {
                                                            _bloc_settings_params = new BlockSettingsRxHf(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device]);
                                                        }
                                                        else
                                                        {
                                                            _bloc_settings_params = new BlockSettingsRxDGTL(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device]);
                                                        }
                                                        break;
                                                    case 4:
                                                        // Type 4 settings need the common device properties
                                                        // for this address, which the common_dev_prop answer
                                                        // stores. If those are missing the result stays null
                                                        // and nothing is stored.
                                                        if (device.BlocksCommonDevPropertiesDict.ContainsKey(_frame.to_device))
                                                            _bloc_settings_params = new BlockSettingsCommon(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device], device.BlocksCommonDevPropertiesDict[_frame.to_device]);
                                                        break;
                                                    case 5:
                                                        _bloc_settings_params = new BlockSettingsCCM(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device]);
                                                        break;
                                                    default:
                                                        _bloc_settings_params = new BlockSettingsCCM(_frame.to_device, data, device.DictBlockStructureVersion[_frame.to_device]);
                                                        break;
                                                }

                                                // The null check covers the type 4 case where
                                                // properties were missing, so a previous entry is
                                                // not overwritten with null.
                                                if (_bloc_settings_params != null)
                                                {
                                                    if (device.BlockSettingsDict.ContainsKey(_frame.to_device))
                                                    {
                                                        device.BlockSettingsDict[_frame.to_device] = _bloc_settings_params;
                                                    }
                                                    else
                                                    {
                                                        device.BlockSettingsDict.Add(_frame.to_device, _bloc_settings_params);
                                                    }
                                                }
                                            }

                                            // This runs even when nothing was parsed, for example
                                            // when the version is missing, so the settings-read
                                            // notification for an address does not by itself mean
                                            // new settings were stored.
                                            device.CommonDevInfo.SettingsReadedFromDev(_frame.to_device);
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_firm_ver:
                                            // Firmware and hardware versions use the raw frame
                                            // buffer rather than the trimmed copy in data, so the
                                            // receiving methods see the buffer as it arrived.
                                            device.FirmwareVersionRead(_frame.to_device, _frame.data);
                                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_hard_ver:
                                            device.HardwareVersionRead(_frame.to_device, _frame.data);
                                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.common_dev_state_adv:
                                            {
                                                byte _dev_type5 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);

                                                // Only the COMMON device type stores advanced
                                                // states. The other listed types, and any unlisted
                                                // type, store nothing, but the notification after
                                                // the switch still fires.
                                                switch (_dev_type5)
                                                {
                                                    case (byte)t_cbnt_ntwrk_dev_type.ERM:
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.MM:
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.RXTX:
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.COMMON:
                                                        // Advanced states are decoded with the properties
                                                        // stored earlier for this address. If the properties
                                                        // have not arrived yet, the states are skipped.
                                                        if (device.BlocksCommonDevPropertiesDict.ContainsKey(_frame.to_device))
                                                        {
                                                            Device_t.CommonDevStates _common_dev_states = new Device_t.CommonDevStates((t_cbnt_ntwrk_dev_type)_dev_type5, Device_t.GetDeviceSubTypeFromDevAdd(_frame.to_device), _frame.data, device.BlocksCommonDevPropertiesDict[_frame.to_device]);
                                                            if (device.BlocksCommonUtilsStatesDict.ContainsKey(_frame.to_device))
                                                            {
                                                                device.BlocksCommonUtilsStatesDict[_frame.to_device] = _common_dev_states;
                                                            }
                                                            else
                                                            {
                                                                device.BlocksCommonUtilsStatesDict.Add(_frame.to_device, _common_dev_states);
                                                            }
                                                        }
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.CCM:
                                                        break;
                                                }

                                                // Raised for every sender, whatever its device type
                                                // and whether or not states were stored.
                                                device.CommonDevInfo.AdvancedStatesReadedFromDev(_frame.to_device);
                                            }
                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.common_dev_prop:
                                            {
                                                byte _dev_type6 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);

                                                // As with advanced states, only the COMMON type
                                                // builds and stores properties. Those stored
                                                // properties are what block_settings type 4 and
                                                // common_dev_state_adv need later.
                                                switch (_dev_type6)
                                                {
                                                    case (byte)t_cbnt_ntwrk_dev_type.ERM:
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.MM:
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.RXTX:
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.COMMON:
                                                        // Properties are parsed from the raw frame buffer
                                                        // together with the type and subtype decoded from
                                                        // the address.
                                                        Device_t.CommonDevProperties _common_dev_properties = new Device_t.CommonDevProperties((t_cbnt_ntwrk_dev_type)_dev_type6, Device_t.GetDeviceSubTypeFromDevAdd(_frame.to_device), _frame.data);
                                                        if (device.BlocksCommonDevPropertiesDict.ContainsKey(_frame.to_device))
                                                        {
                                                            device.BlocksCommonDevPropertiesDict[_frame.to_device] = _common_dev_properties;
                                                        }
                                                        else
                                                        {
                                                            device.BlocksCommonDevPropertiesDict.Add(_frame.to_device, _common_dev_properties);
                                                        }
                                                        break;
                                                    case (byte)t_cbnt_ntwrk_dev_type.CCM:
                                                        break;
                                                }

                                                // Properties answers raise the same advanced-states
                                                // notification as state answers.
                                                device.CommonDevInfo.AdvancedStatesReadedFromDev(_frame.to_device);
                                            }
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.cbnt_ntwrk_key_state:
                                            // The payload array itself is assigned, with no
                                            // parsing, and replaces whatever key state was held
                                            // before.
                                            device.cbnt_key_state.bKey = data;
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.erm_mr:
                                            // The reaction table is indexed by offset from the
                                            // first ERM address. For example, the ERM at address
                                            // a+2 writes slot 2. Senders of any other type are
                                            // ignored.
                                            byte dev_type5 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                            byte index4 = 0;
                                            if (dev_type5 == (byte)CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM)
                                            {
                                                index4 = (byte)(_frame.to_device - (int)Device_t.t_ntwk_erm_addr.a);
                                                device.erm_mx_reaction[index4] = (Device_t.t_mx_reaction_struct)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_mx_reaction_struct));
                                            }
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.serv_sess_info:   
                                            // The session record carries its own CRC16 in its last
                                            // two bytes. The check below computes the CRC over
                                            // every byte before those two.
                                            Device_t.t_cbnt_session_info_struct _session_info = (Device_t.t_cbnt_session_info_struct)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_cbnt_session_info_struct));

                                            // Only records whose computed CRC equals the stored
                                            // crc field are added to login_list. Records that fail
                                            // the check are dropped without any signal.
                                            if (CrcTool.CRC16ArrTable(data, data.Length - 2) == _session_info.crc)
                                            {
                                                device.login_list.Add(_session_info);
                                            }
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.info_err_list:
                                        case (ushort)Device_t.t_DEV2PC_read_param.info_mess_list:
                                            byte _dev_type3 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                            // Error lists and message lists share one layout,
                                            // t_indi_list. The answer's addr decides which
                                            // per-device store receives the parsed list.
                                            Device_t.t_indi_list _indi_list = (Device_t.t_indi_list)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_indi_list));

                                            #region messages
                                            if (_frame.addr == (ushort)Device_t.t_DEV2PC_read_param.info_mess_list)//messages
                                            {
                                                device.DevMessLists.Set(new DataStorageKey(_frame.to_device), _indi_list);
                                            }
                                            #endregion


                                            #region errors
                                            if (_frame.addr == (ushort)Device_t.t_DEV2PC_read_param.info_err_list)//errors
                                            {
                                                device.DevErrLists.Set(new DataStorageKey(_frame.to_device), _indi_list);
                                            }
                                            #endregion

                                            break;
                                        case (ushort)Device_t.t_DEV2PC_read_param.t_fram_read:
                                            data = GetDataFromFrame(_frame);
                                            byte _dev_in_q3 = 0;
                                            byte dev_type3 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                            // The FRAM start address is taken from the request
                                            // that was sent, not from the answer, so current_req
                                            // must still be the FRAM read request when this answer
                                            // arrives.
                                            RequestManager_t.t_FRAM_read_req_struct fram_read_req_struct = (RequestManager_t.t_FRAM_read_req_struct)CommonUtils.MarshallArrayToStruct(current_req.data, typeof(RequestManager_t.t_FRAM_read_req_struct));

                                            if (dev_type3 == (byte)CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM)
                                            {
                                                // The queue slot is the offset from the first ERM
                                                // address, or for MM senders the offset from the
                                                // first MM address plus 12. For example, the MM at
                                                // its base address gives 12 and the ERM at a+1 gives
                                                // 1.
                                                _dev_in_q3 = (byte)(_frame.to_device - (int)Device_t.t_ntwk_erm_addr.a);
                                            }
                                            if (dev_type3 == (byte)CommClassLib.Utils.t_cbnt_ntwrk_dev_type.MM)
                                            {
                                                _dev_in_q3 = (byte)((_frame.to_device - (int)Device_t.t_ntwk_mm_addr.a) + 12);
                                            }
                                            // Each payload byte becomes one FRAM cell at
                                            // consecutive addresses. With a requested start of
                                            // 0x100 and 3 bytes, the cells are 0x100, 0x101 and
                                            // 0x102.
                                            for (int i = 0; i < data.Length; i++)
                                            {
                                                CommClassLib.Device.Device_t.t_fram fram;
                                                fram = new CommClassLib.Device.Device_t.t_fram();
                                                fram._addr = (uint)(fram_read_req_struct.fram_read_addr + i);
                                                fram._value = data[i];

                                                device.FRAM_Value_Add(fram, _frame.to_device);
                                            }
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.state:
                                            DevStateFromDevSet(_frame);
                                            break;

                                        case (ushort)Device_t.t_DEV2PC_read_param.dev_logs:
                                            // A log record is built from a fresh copy of the
                                            // payload and the sender address, then added only when
                                            // LogMessAlreadyInList does not report it as already
                                            // present.
                                            Device_t.t_dev_logs_class _dev_log = new Device_t.t_dev_logs_class(GetDataFromFrame(_frame), _frame.to_device);
                                            if (!device.LogMessAlreadyInList(_dev_log))
                                            {
                                                device.dev_logs.Add(_dev_log);
                                            }
                                            break;
                                    }
                                    break;

                                case (byte)Device_t.t_DEV2PC.erm_pa_mx_read:
                                    // Two structures are parsed from the same bytes. The first can
                                    // be cleared when it is invalid, while the for-compare copy
                                    // keeps the values exactly as received.
                                    Device_t.t_erm_pa_comm_mx_v2_struct erm_v2_struct = new Device_t.t_erm_pa_comm_mx_v2_struct();
                                    Device_t.t_erm_pa_comm_mx_v2_struct erm_v2_struct_for_compare = new Device_t.t_erm_pa_comm_mx_v2_struct();
                                    num_of_bytes_in_structure = Marshal.SizeOf(erm_v2_struct);
                                    // Integer division drops any trailing partial record. For
                                    // example, a 20-byte payload with an 8-byte record gives 2
                                    // records and ignores the last 4 bytes.
                                    int num_of_structures = data.Length / num_of_bytes_in_structure;

                                    if (num_of_structures > 0)
                                    {
                                        for (int i = 0; i < num_of_structures; i++)
                                        {
                                            byte[] data_part = new byte[num_of_bytes_in_structure];
                                            Array.Copy(data, i * num_of_bytes_in_structure, data_part, 0, num_of_bytes_in_structure);

                                            erm_v2_struct = (Device_t.t_erm_pa_comm_mx_v2_struct)CommonUtils.MarshallArrayToStruct(data_part, typeof(Device_t.t_erm_pa_comm_mx_v2_struct));
                                            erm_v2_struct_for_compare = (Device_t.t_erm_pa_comm_mx_v2_struct)CommonUtils.MarshallArrayToStruct(data_part, typeof(Device_t.t_erm_pa_comm_mx_v2_struct));

                                            // Record i lands at the answer's start address plus i,
                                            // so consecutive records fill consecutive slots of the
                                            // matrix.
                                            int addr = answer_req.addr + i;
                                            int answer_req_to_device = answer_req.to_device;

                                            // Only senders within the ERM address range are
                                            // stored. The row index is the sender's offset from
                                            // the first ERM address.
                                            if ((answer_req_to_device >= (int)Device_t.t_ntwk_erm_addr.a & answer_req_to_device <= (int)Device_t.t_ntwk_erm_addr.end))
                                            {
                                                // Slots at or beyond MAX_ERM_PA_MX_V2_SIZE are
                                                // skipped instead of being written, which keeps the
                                                // writes inside the matrix row.
                                                if (addr < Device.Device_t.MAX_ERM_PA_MX_V2_SIZE)
                                                {
                                                    // An entry reported as invalid is reset with
                                                    // Comm_MX_PA_Clear before it is stored. Only the
                                                    // main matrix gets the cleared value.
                                                    if (Device.Device_t.Comm_MX_PA_IsInvalid(erm_v2_struct))
                                                    {
                                                        Device.Device_t.Comm_MX_PA_Clear(ref erm_v2_struct);
                                                    }

                                                    device.devices_comm_mx[answer_req_to_device - (int)Device_t.t_ntwk_erm_addr.a][addr] = erm_v2_struct;
                                                    device.devices_comm_mx_for_compare[answer_req_to_device - (int)Device_t.t_ntwk_erm_addr.a][addr] = erm_v2_struct_for_compare;
                                                }
                                            }
                                        }
                                    }
                                    break;

                                case (byte)Device_t.t_DEV2PC.control:
                                    break;

                                case (byte)Device_t.t_DEV2PC.ping:
                                    {
                                        // Ping answers carry their meaning in param. Several of
                                        // these cases check current_req to find out which command
                                        // the acknowledgement or refusal belongs to.
                                        switch (_frame.param)
                                        {
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.ACK:
                                                // An ACK matters here only for a set_set request. A
                                                // knock marks the sender as powered, and a reboot
                                                // clears the master backup flag.
                                                if (current_req.type == (byte)t_PC2DEV.set_set)
                                                {
                                                    switch (current_req.addr)
                                                    {
                                                        case (ushort)Device_t.t_PC2DEV_cmd_addr.knock:
                                                            byte _dev_type4 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);

                                                            int index5 = 0;
                                                            // The power-state index for type 1 is the offset
                                                            // from the first ERM address plus 12, and for type 2
                                                            // it is the offset from the first MM address. Any
                                                            // other type leaves the index at 0.
                                                            switch (_dev_type4)
                                                            {
                                                                case 1:
                                                                    index5 = _frame.to_device - (int)Device_t.t_ntwk_erm_addr.a + 12;
                                                                    break;
                                                                case 2:
                                                                    index5 = _frame.to_device - (int)Device_t.t_ntwk_mm_addr.a;
                                                                    break;
                                                            }

                                                            device.PwrState[index5] = true;
                                                            break;

                                                        case (ushort)Device_t.t_PC2DEV_cmd_addr.reboot:
                                                            device.CommonDevInfo.isMstrStoreBackUpNow = false;
                                                            break;
                                                    }
                                                }
                                                break;
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.NACK:
                                                // A NACK to a set_set knock marks the same
                                                // power-state slot false, with the index computed
                                                // the same way as in the ACK branch.
                                                if (current_req.type == (byte)t_PC2DEV.set_set)
                                                {
                                                    switch (current_req.addr)
                                                    {
                                                        case (ushort)Device_t.t_PC2DEV_cmd_addr.knock:
                                                            byte _dev_type3 = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);

                                                            int index4 = 0;

                                                            switch (_dev_type3)
                                                            {
                                                                case 1:
                                                                    index4 = _frame.to_device - (int)Device_t.t_ntwk_erm_addr.a + 12;
                                                                    break;
                                                                case 2:
                                                                    index4 = _frame.to_device - (int)Device_t.t_ntwk_mm_addr.a;
                                                                    break;
                                                            }

                                                            device.PwrState[index4] = false;
                                                            break;
                                                    }
                                                }
                                                break;
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.INVLD:
                                                // Each INVLD increments the retry counter. The first
                                                // and second resend the current request. The third
                                                // marks the sender lost and, since send_err_w_ans
                                                // stays false, lets the answer complete normally.
                                                // For example, a counter of 0 goes to 1 (resend),
                                                // then 2 (resend), then 3 (lost).
                                                req_repeat_cntr += 1;
                                                if (req_repeat_cntr < 3)
                                                {
                                                    req_repeat_current();
                                                    send_err_w_ans = true;

                                                    // Each resend during a translation test counts as
                                                    // one unanswered translation.
                                                    if (PC2DEVTranslTestInProgress())
                                                    {
                                                        PC2DEVTranslTestNoAnswerInc();
                                                    }
                                                }
                                                else
                                                {
                                                    device.LostDevices.Lost(_frame.to_device);
                                                }
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.PONG:
                                                // A PONG to a set_set reboot sets the master backup
                                                // flag. The ACK branch clears that same flag.
                                                if (current_req.type == (byte)t_PC2DEV.set_set)
                                                {
                                                    switch (current_req.addr)
                                                    {
                                                        case (ushort)Device_t.t_PC2DEV_cmd_addr.reboot:
                                                            device.CommonDevInfo.isMstrStoreBackUpNow = true;
                                                            break;
                                                    }
                                                }
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.FROM_DOWN_KD_ST:
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.FROM_DOWN_MK_ST:
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.FROM_DOWN_SX1509_ST:
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.FROM_UP_KD_ST:
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.FROM_UP_MK_ST:
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.COMM_MNGR_CLOSED_DUE_TO_TIMEOUT:
                                                // The transport is shut down only when the
                                                // outstanding request is a disconnect. A timeout
                                                // close reported during any other request is ignored
                                                // here.
                                                if (current_req.type == (byte)t_PC2DEV.disconn)
                                                {
                                                    CancelAction();
                                                    Client.transport.deinit();
                                                }
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.USER_RIGHTS_ERR:
                                                // A rights error first cancels the pending action
                                                // and then notifies subscribers. A wrong password,
                                                // below, only notifies them.
                                                CancelAction();
                                                if (OnEventOccured != null)
                                                {
                                                    OnEventOccured(t_ReqManagerMssg.user_rights_err);
                                                }
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.ACK_DO_LOGIN:
                                                if (current_req.type == (byte)t_PC2DEV.login)
                                                {
                                                    
                                                }
                                                break;
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.WRONG_PASS:
                                                if (OnEventOccured != null)
                                                {
                                                    OnEventOccured(t_ReqManagerMssg.wrong_pass);
                                                }
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.STORAGE_PROCESSING:
                                                // These params set the session state directly from
                                                // the device's report. The relogin states are stored
                                                // exactly as they arrive, one per param value.
                                                device.session_info.State = (byte)Device_t.t_cbnt_session_state.STORAGE_PROCESSING;
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.AFTER_RELOGIN_ACT_1:
                                                device.session_info.State = (byte)Device_t.t_cbnt_session_state.AFTER_RELOGIN_ACT_1;
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.AFTER_RELOGIN_ACT_2:
                                                device.session_info.State = (byte)Device_t.t_cbnt_session_state.AFTER_RELOGIN_ACT_2;
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.AFTER_RELOGIN_ACT_3:
                                                device.session_info.State = (byte)Device_t.t_cbnt_session_state.AFTER_RELOGIN_ACT_3;
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.AFTER_RELOGIN_ACT_4:
                                                device.session_info.State = (byte)Device_t.t_cbnt_session_state.AFTER_RELOGIN_ACT_4;
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.ACK_FW_VERIFY_SUCC:
                                                // The firmware verification outcome is recorded on
                                                // the in-process firmware object and nowhere else.
                                                device.FirmwareInProcess.VerifyResult = true;
                                                break;
                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.ACK_FW_VERIFY_FAIL:
                                                device.FirmwareInProcess.VerifyResult = false;
                                                break;

                                            case (byte)Comm_client.comm_client.t_command_param_DEV2PC.FW_PROCESS_ERR:
                                                // A firmware processing error cancels the pending
                                                // action before subscribers are told, as with the
                                                // rights error.
                                                CancelAction();
                                                if (OnEventOccured != null)
                                                {
                                                    OnEventOccured(t_ReqManagerMssg.fw_process_err);
                                                }
                                                break;
                                        }
                                    }
                                    break;

                                case (byte)t_dboot_DEV2PC.read_flash_memory_addr:
                                    // The first four payload bytes are read in the machine's byte
                                    // order, as BitConverter does. The area is identified by the
                                    // low byte of the frame's addr together with its param byte.
                                    uint _crrntReadedFlashAddr = BitConverter.ToUInt32(GetDataFromFrame(_frame), 0);
                                    device.FirmwareInProcess.CrrntReadedFlashAddr = _crrntReadedFlashAddr;
                                    device.FirmwareInProcess.SetFlashStartAddr((byte)_frame.addr, (byte)_frame.param, _crrntReadedFlashAddr);
                                    break;
                                case (byte)t_dboot_DEV2PC.read_flash_memory_size:
                                    // The flash size is decoded the same way as the flash address
                                    // and stored for the same area identified by addr and param.
                                    uint _current_area_size = BitConverter.ToUInt32(GetDataFromFrame(_frame), 0);
                                    device.FirmwareInProcess.SetFlashSize((byte)_frame.addr, (byte)_frame.param, _current_area_size);
                                    break;
                                case (byte)t_dboot_DEV2PC.get_current_exe_area:
                                    // The executing area is taken from the first payload byte. It
                                    // is written both to the in-process firmware and to the stored
                                    // firmware for this address, which is then saved back under
                                    // the same key.
                                    if (data != null)
                                    {
                                        device.FirmwareInProcess.CrrntExeArea = data[0];

                                        Bootload.Firmware _firmware = device.DevFirmware.Get(new DataStorageKey(_frame.to_device));
                                        if (_firmware != null) 
                                        {
                                            _firmware.CrrntExeArea = data[0];
                                            device.DevFirmware.Set(new DataStorageKey(_frame.to_device), _firmware);
                                        }
                                    }
                                    break;
                                case (byte)t_dboot_PC2DEV.read_fw_mem:
                                    // The read address comes from the request that was sent. Only
                                    // reads that start at one of the two header addresses are
                                    // decoded in this branch.
                                    t_fw_read_args fw_read_req_struct = (t_fw_read_args)CommonUtils.MarshallArrayToStruct(current_req.data, typeof(RequestManager_t.t_fw_read_args));

                                    if (fw_read_req_struct.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart ||   
                                        fw_read_req_struct.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                                    {
                                        if (data != null)
                                        {
                                            // The payload is parsed as a firmware header and
                                            // stored as header 1 or header 2, depending on which
                                            // start address the request used.
                                            Bootload.t_header_struct fw_hdrHeader = (Bootload.t_header_struct)CommonUtils.MarshallArrayToStruct(data, typeof(Bootload.t_header_struct));

                                            if (fw_read_req_struct.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart)
                                            {
                                                device.FirmwareInProcess.Header1 = fw_hdrHeader;
                                            }
                                            else if (fw_read_req_struct.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                                            {
                                                device.FirmwareInProcess.Header2 = fw_hdrHeader;
                                            }

                                            // Header bytes are added to the running read count. A
                                            // new Firmware built from the in-process state is then
                                            // stored for this address, so the stored copy reflects
                                            // the read so far.
                                            device.FirmwareInProcess.BytesReaded += (uint)data.Length;

                                            device.DevFirmware.Set(new DataStorageKey(_frame.to_device), new Bootload.Firmware(device.FirmwareInProcess));

                                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_types_fw);
                                        }
                                    }
                                    break;
                                case (byte)t_dboot_DEV2PC.boot_begin:
                                    break;
                                case (byte)t_dboot_DEV2PC.get_current_exe_version:
                                    break;

                                case (byte)Comm_client.comm_client.t_memory_DEV2PC.read_msgs:
                                    byte[] data_e = GetDataFromFrame(_frame);
                                    // Events are decoded from the payload, and each one is kept or
                                    // dropped by the reject-date filter before it is appended.
                                    List<Device_t.t_Event_simple> events = device.GetEventsFromByteArray(data_e, true);
                                    List<Device_t.t_Event> events_to_add = new List<Device_t.t_Event>();
                                    if (events.Count > 0)
                                    {
                                        foreach (Device_t.t_Event_simple event_str in events)
                                        {
                                            Device_t.t_Event_simple event_str_filtered = event_str;

                                            bool event_to_show = false;
                                            if (NeedRejectByDate)
                                            {
                                                // Event years hold the year minus 2000, so the
                                                // reject date is shifted the same way before
                                                // comparing. In the same year and month, a reject
                                                // day of 15 keeps an event on day 15 or later and
                                                // drops one on day 10. A later month or a later year
                                                // always keeps the event.
                                                if (event_str_filtered.time.Year == RejectDate.Year - 2000)
                                                {
                                                    if (event_str_filtered.time.Month == RejectDate.Month)
                                                    {
                                                        if (event_str_filtered.time.Day >= RejectDate.Day)
                                                        {
                                                            event_to_show = true;
                                                        }
                                                        else event_to_show = false;
                                                    }
                                                    else if (event_str_filtered.time.Month > RejectDate.Month)
                                                    {
                                                        event_to_show = true;
                                                    }
                                                    else event_to_show = false;
                                                }
                                                else if (event_str_filtered.time.Year > RejectDate.Year - 2000)
                                                {
                                                    event_to_show = true;
                                                }
                                                else event_to_show = false;
                                            }
                                            else
                                            {
                                                event_to_show = true;
                                            }

                                            // The stored event also records the sender address and
                                            // the low byte of the frame's addr as its journal
                                            // number. These two values are part of what
                                            // EventAlreadyInList compares.
                                            Device_t.t_Event event_str_fult = Device_t.CopyStructEvent(event_str_filtered);
                                            event_str_fult.lb_add_ie = _frame.to_device;
                                            event_str_fult.jrnl_num = (byte)_frame.addr;

                                            // Duplicates are skipped and filtered events are never
                                            // added. The single-ampersand and evaluates both
                                            // sides.
                                            if (!device.EventAlreadyInList(event_str_fult) & event_to_show)
                                            {
                                                device.dev_events.Add(event_str_fult);
                                            }
                                            // This is overwritten on every loop pass, so after the
                                            // loop it reflects only the last event in the frame.
                                            EvRejected = !event_to_show;
                                        }
                                    }
                                    break;
                                case (byte)Comm_client.comm_client.t_memory_DEV2PC.read_test_events:
                                    // Test events are appended with no date filter and no
                                    // duplicate check. The clock view is refreshed only when at
                                    // least one event was decoded.
                                    List<Device_t.t_Event_simple> testevents = device.GetEventsFromByteArray(GetDataFromFrame(_frame), false);
                                    if (testevents.Count > 0)
                                    {
                                        foreach (Device_t.t_Event_simple event_str in testevents)
                                        {
                                            Device_t.t_Event event_str_ful = Device_t.CopyStructEvent(event_str);
                                            event_str_ful.jrnl_num = (byte)_frame.addr;
                                            device.dev_test_events.Add(event_str_ful);
                                        }

                                        view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devclock);
                                    }
                                    break;

                                case (byte)Device_t.t_DEV2PC.write_to_memory:
                                    {
                                        // The switch uses answer_req.addr, which is this frame's
                                        // addr. It mixes constants from several enum families, so
                                        // their numeric values must differ.
                                        switch (answer_req.addr)
                                        {
                                            case (ushort)Device_t.t_PC2DEV_memory_set_param.edit_erm_mr:
                                                break;
                                            case (ushort)Device_t.t_PC2DEV_memory_set_param.eeprom_save:
                                                break;
                                            case (ushort)Device_t.t_PC2DEV_set_edit_param.serv_send_reset:
                                                DevStateFromDevSet(_frame);
                                                break;
                                            case (ushort)Device_t.t_RX_PC2DEV.write_Temper:                          //Запись температуры в память платы Rx
                                                // Temperature and the I/Q shift values are passed to
                                                // the device model as raw payload bytes. All four
                                                // shift variants go through the same setter.
                                                device.RxTxTempSet(data);
                                                break;
                                            case (ushort)Device_t.t_RX_PC2DEV.INV_I_Q_Shift:
                                                device.RxTx_Tx_I_Q_ShiftSet(data);
                                                break;
                                            case (ushort)Device_t.t_RX_PC2DEV.Ref_INV_I_Q_Shift:
                                                device.RxTx_Tx_I_Q_ShiftSet(data);
                                                break;//Знак и величина коэффициентов фазирования I и Q после Фильтра
                                            case (ushort)Device_t.t_TX_PC2DEV.TX_INV_I_Q_Shift:
                                                device.RxTx_Tx_I_Q_ShiftSet(data);
                                                break;
                                            case (ushort)Device_t.t_TX_PC2DEV.TX_Ref_INV_I_Q_Shift:
                                                device.RxTx_Tx_I_Q_ShiftSet(data);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    break;

                                case (byte)Device_t.t_DEV2PC.sync_time:
                                    {
                                        // The device clock arrives as a CP56 BCD structure. It is
                                        // stored both in that raw form and as a converted
                                        // DateTime.
                                        num_of_bytes_in_structure = Marshal.SizeOf(device.dev_time_BCD);
                                        device.dev_time_BCD = (Utils.sCP56)CommonUtils.MarshallArrayToStruct(data, typeof(Utils.sCP56));
                                        device.dev_time = CommonUtils.GetDateTimeFromCP56(device.dev_time_BCD);
                                    }
                                    break;


                                case (byte)t_PC2DEV.disconn:
                                    // A disconnect answer ends the session by setting the
                                    // end-of-relogin-attempt state.
                                    device.session_info.State = (byte)Device_t.t_cbnt_session_state.END_RELOGIN_ATTEMPT;
                                    break;
                            }
                            // Normal completion: AnswReceived runs inside a catch-all, so an
                            // exception there cannot stop Mode from returning to ready.
                            if (!send_err_w_ans)
                            {
                                try
                                {
                                    AnswReceived();
                                }
                                catch (Exception)
                                {
                                }
                                // Setting ready when the mode was something else drives Connection
                                // to Good, which starts the transport check timer.
                                Mode = t_mode.ready;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new array holding the first size bytes of the frame's data, or null when size
        /// is 0 or data is null. Array.Copy throws if size exceeds the length of data.
        /// </summary>
        public byte[] GetDataFromFrame(CommClassLib.Comm_client.comm_client.pc2device_frame _frame)
        {
            byte[] data = null;
            if (_frame.size > 0 & _frame.data != null)
            {
                data = new byte[_frame.size];
                Array.Copy(_frame.data, 0, data, 0, _frame.size);
            }
            return data;
        }

        
        #region API_VER_2
        /// <summary>
        /// Forwards a ping to the communication client, with no local state change.
        /// </summary>
        public void PingApp()
        {
            Client.ping_app();
        }

        #endregion

        /// <summary>
        /// The setter acts only on a real change. It stores the new value before calling
        /// OnModeChanged, so the handler reads the new mode from Mode.
        /// </summary>
        public t_mode Mode
        {
            get { return _Mode; }
            set
            {
                t_mode old = _Mode;
                t_mode now = value;
                if (old != now)
                {
                    _Mode = value;
                    OnModeChanged(old, now);
                }
            }
        }

        public event ChangedEventHandler<t_mode> ModeChanged;
        /// <summary>
        /// Maps the new mode to a connection status: error gives Error, init gives No, and ready or
        /// processing give Good. Connection is updated before ModeChanged is raised, so a move to
        /// error or init can reach Deinit before subscribers hear of the mode change.
        /// </summary>
        protected void OnModeChanged(t_mode o, t_mode n)
        {

            // No is the fallback for any mode value that the switch does not list.
            t_ConnectionStat connection = t_ConnectionStat.No;

            switch (Mode)
            {
                case t_mode.error:
                    connection = t_ConnectionStat.Error;
                    break;
                case t_mode.init:
                    connection = t_ConnectionStat.No;
                    break;
                case t_mode.ready:
                    connection = t_ConnectionStat.Good;
                    break;
                case t_mode.processing:
                    connection = t_ConnectionStat.Good;
                    break;
            }

            Connection = connection;


            ChangedEventArgs<t_mode> change = new ChangedEventArgs<t_mode>(o, n);
            if (ModeChanged != null)
            {
                ModeChanged(this, change);
            }
        }

        /// <summary>
        /// The setter stores only a real change and then calls OnConnectionChanged with the old and
        /// new values.
        /// </summary>
        public t_ConnectionStat Connection
        {
            get { return _Connection; }
            set
            {
                t_ConnectionStat old = _Connection;
                t_ConnectionStat now = value;
                if (old != now)
                {
                    _Connection = value;
                    OnConnectionChanged(old, now);
                }
            }
        }

        public event ChangedEventHandler<t_ConnectionStat> ConnectionChanged;
        /// <summary>
        /// Order of steps: the timer is started or stopped first, then Deinit runs if the
        /// connection is no longer Good while initialized, and only then is ConnectionChanged
        /// raised.
        /// </summary>
        private void OnConnectionChanged(t_ConnectionStat o, t_ConnectionStat n)
        {
            if (n == t_ConnectionStat.Good)
            {
                TransportCheckTimer.Enabled = true;//start checking
                TransportCheckTimer.Start();//start checking
            }
            else
            {
                TransportCheckTimer.Enabled = false;//stop checking
                TransportCheckTimer.Stop();//stop checking
            }

            // Leaving Good while initialized triggers Deinit. The single ampersand evaluates both
            // operands before combining them.
            if (n != t_ConnectionStat.Good & Initialized) Deinit();

            ChangedEventArgs<t_ConnectionStat> change = new ChangedEventArgs<t_ConnectionStat>(o, n);
            if (ConnectionChanged != null)
            {
                ConnectionChanged(this, change);
            }

        }

        /// <summary>
        /// The setter is protected, so only this class and derived classes change the flag, and
        /// only a real change calls OnInitializedChanged.
        /// </summary>
        public bool Initialized
        {
            get { return _Initialized; }
            protected set
            {
                bool old = _Initialized;
                bool now = value;
                if (old != now)
                {
                    _Initialized = value;
                    OnInitializedChanged(old, now);
                }
            }
        }

        public event ChangedEventHandler<bool> InitializedChanged;
        /// <summary>
        /// Subscribers receive InitializedChanged before the mode changes. On false, the session is
        /// forced to the end-of-relogin-attempt state if it is not already there, and Mode becomes
        /// init. On true, Mode becomes ready, which through OnModeChanged sets Connection to Good.
        /// </summary>
        protected void OnInitializedChanged(bool o, bool n)
        {
            ChangedEventArgs<bool> change = new ChangedEventArgs<bool>(o, n);
            if (InitializedChanged != null)
            {
                InitializedChanged(this, change);
            }

            if (!n & device.session_info.State != (byte)Device_t.t_cbnt_session_state.END_RELOGIN_ATTEMPT) 
            {
                device.session_info.State = (byte)Device_t.t_cbnt_session_state.END_RELOGIN_ATTEMPT;
            }

            if (n) 
            {
                Mode = t_mode.ready;
            }
            else 
            {
                Mode = t_mode.init;
            }
        }
    }
}
