/*
 * Builds firmware and flash request frames for a target device address and sends each through
 * req_complete, which stamps the frame, checks connection and lost-device state, and queues it on
 * Client. It also drives the shared ReqMngrWorker: ReloadWorker attaches handlers and raises
 * OnStartAction, progress_changed forwards link-test progress, and Worker_RunWorkerCompleted
 * routes a finished job by its handler type to the matching post-processing method, OnEndAction
 * and the Launcher. Mode, current_req and req_repeat_cntr are shared between sending and
 * completion. Once req_complete sets Mode to processing, further requests are dropped until Mode
 * returns to ready. The delegates and private structs here carry progress, status, results and
 * worker arguments for the other parts of the class.
 */
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Utils;
using CommClassLib.ViewManager;
using System;

using System.Collections.Generic;
using System.ComponentModel;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Progress callback carrying a percentage; progress_changed stores the worker's
        /// ProgressPercentage in CurrentProgress before any forwarding.
        /// </summary>
        public delegate void OnActionProgressChangedEv(int _percent);
        public delegate void OnClientStatusChangedEv(t_status _status);
        public delegate void OnEventOccuredEv(t_ReqManagerMssg _err);
        public delegate void OnEndFWUpdateProcessMessageEv(string _msg);


        /// <summary>
        /// Signature shared by the start and end notifications: OnStartAction and OnEndAction below
        /// are raised with the worker's request holder and the handler type of the job.
        /// </summary>
        public delegate void ReqManagerActionProcessEv(t_request_manager_req_holder_type holder, t_req_worker_handler_type _action_type);

        public delegate void LaucnherAfterActionDelegate();


        /// <summary>
        /// Error callback typed by the comm client's own error enum rather than by
        /// t_ReqManagerMssg.
        /// </summary>
        public delegate void ReqManOnError(t_comm_client_errors _error);

#region functions

        #region reqerst functions

        /// <summary>
        /// Address and length travel in the payload as a marshalled t_fw_read_args struct, not in
        /// the header, so addr and param stay 0 and size is whatever the marshalled struct length
        /// comes to.
        /// </summary>
        public void read_fw_flash_req(byte _to_device, uint _addr, uint _size)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();
            _frame.to_device = _to_device;
            _frame.type = 0x80;
            _frame.addr = (ushort)0;
            _frame.param = 0;

            RequestManager_t.t_fw_read_args st = new RequestManager_t.t_fw_read_args();
            st.ReadAddr = _addr;
            st.ReadSize = _size;

            // The payload layout follows the struct's marshalling layout; changing the field order
            // or types of t_fw_read_args changes the bytes sent.
            _frame.data = CommonUtils.MarshallStructToArray(st);
            _frame.size = (ushort)_frame.data.Length;

            req_complete(_frame);
        }

        /// <summary>
        /// Both selectors go in the header and no payload is attached: _type in addr, _area in
        /// param.
        /// </summary>
        public void read_fw_flash_size_req(byte _to_device, byte _type, byte _area)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();

            _frame.to_device = _to_device;
            _frame.type = 0x85;//FLASH_SIZE_REQ
            _frame.addr = (ushort)_type;
            _frame.param = (byte)_area;

            req_complete(_frame);
        }

        /// <summary>
        /// The write offset goes in the 16-bit addr field, so the caller passes a ushort offset,
        /// not a full flash address; param is 1 when the device is asked to decrypt the block, 0
        /// otherwise.
        /// </summary>
        public void write_fw_flash_req(byte _to_device, byte[] _data, ushort _offset, bool _need_decrypt)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();

            _frame.to_device = _to_device;
            _frame.type = 0x81;//FLASH_WRITE_REQ;
            _frame.addr = _offset;
            if (_need_decrypt)
            {
                _frame.param = 0x01;
            }
            else
            {
                _frame.param = 0x00;
            }

            _frame.data = _data;


            // A null block is sent with size 0. The length cast is unchecked by default, so a
            // block of 65536 bytes would be sent with size 0 and one of 65537 with size 1; callers
            // keep blocks under 65536 bytes.
            if (_data != null)
            {
                _frame.size = (ushort)_data.Length;
            }
            else
            {
                _frame.size = (ushort)0;
            }
            req_complete(_frame);
        }

        /// <summary>
        /// The 32-bit address is split across two header fields because addr holds only 16 bits:
        /// e.g. 0x00123456 gives addr 0x3456 and param 0x0012.
        /// </summary>
        public void verify_by_string_fw_flash_req(byte _to_device, byte[] _data, uint _addr)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();

            _frame.to_device = _to_device;
            _frame.type = 0x8D;//FLASH_VERIFY_BY_STRING_REQ;
            _frame.addr = (ushort)_addr;
            _frame.param = (ushort)(_addr >> 16);

            _frame.data = _data;


            // Same null and length handling as write_fw_flash_req: null data gives size 0, and a
            // length of 65536 or more wraps in the ushort cast.
            if (_data != null)
            {
                _frame.size = (ushort)_data.Length;
            }
            else
            {
                _frame.size = (ushort)0;
            }
            req_complete(_frame);
        }

        /// <summary>
        /// The address is carried as a 4-byte payload in BitConverter's machine byte order
        /// (little-endian on common PCs), while the header addr and param stay 0.
        /// </summary>
        public void write_fw_flash_wr_addr_req(byte _to_device, uint addr)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();
            _frame.to_device = _to_device;
            _frame.type = 0x82;//FLASH_WRITE_ADDR_REQ;
            _frame.addr = 0;
            _frame.param = 0;

            _frame.data = BitConverter.GetBytes(addr);
            _frame.size = (ushort)_frame.data.Length;

            req_complete(_frame);
        }

        /// <summary>
        /// Header-only request with no payload; the device address is the only argument.
        /// </summary>
        public void get_fw_exe_area_req(byte _to_device)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();
            _frame.to_device = _to_device;
            _frame.type = 0x88;
            _frame.addr = 0;
            _frame.param = 0;

            req_complete(_frame);
        }

        /// <summary>
        /// Each 32-bit key word becomes 4 payload bytes in machine byte order, so a 4-word key
        /// yields a 16-byte payload with word i at offset i*4.
        /// </summary>
        public void write_fw_key_req(byte _to_device, uint[] Key)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();
            _frame.to_device = _to_device;
            _frame.type = 0x86;//FLASH_CODE_SIGN_REQ;
            _frame.addr = 0;
            _frame.param = 0;

            // With a null key no data or size is assigned here, and the frame is still passed to
            // req_complete.
            if (Key != null)
            {
                _frame.data = new byte[Key.Length * 4];
                for (int i = 0; i < Key.Length; i++)
                {
                    byte[] temp_arr = BitConverter.GetBytes(Key[i]);
                    Array.Copy(temp_arr, 0, _frame.data, i * 4, 4);
                }

                _frame.size = (ushort)_frame.data.Length;
            }

            req_complete(_frame);
        }

        /// <summary>
        /// Header-only request: only the target and type are set, and addr, param and size are not
        /// touched here.
        /// </summary>
        public void fw_complete_req(byte _to_device)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();

            _frame.to_device = _to_device;
            _frame.type = 0x8a;

            req_complete(_frame);
        }

        /// <summary>
        /// Header-only like fw_complete_req; the 0x89 type is the only content.
        /// </summary>
        public void verify_fw_req(byte _to_device)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();

            _frame.to_device = _to_device;
            _frame.type = 0x89;//FLASH_VERIFY_REQ;

            req_complete(_frame);
        }

        /// <summary>
        /// Payload is 8 bytes, the start address then the length, each in machine byte order: addr
        /// 0x100 and size 0x20 give 00 01 00 00 20 00 00 00 on a little-endian machine.
        /// </summary>
        public void get_fw_crc_req(byte _to_device, uint addr, uint size)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame();

            _frame.to_device = _to_device;
            _frame.data = new byte[8];
            byte[] temp_arr = BitConverter.GetBytes(addr);
            Array.Copy(temp_arr, 0, _frame.data, 0, 4);
            temp_arr = BitConverter.GetBytes(size);
            Array.Copy(temp_arr, 0, _frame.data, 4, 4);
            _frame.size = (ushort)_frame.data.Length;
            _frame.type = 0x8B;

            req_complete(_frame);
        }

        /// <summary>
        /// Single entry point for the request builders above. It uses a 3500 ms timeout and 2
        /// repeats. If Mode is not ready or Client is null, the frame is dropped with no event.
        /// </summary>
        public void req_complete(comm_client.pc2device_frame _frame)
        {
            if (Mode == t_mode.ready && Client != null)
            {
                // While the PC-connected device is in boot mode, a frame passes only if it goes to
                // address 0 or to that connected device's own address; any other target cancels
                // the running action and raises req2dev_when_cnnctd_dev_in_bootmode.
                if ((device.CommonDevInfo.isDevCnnctd2PCInBootMode == false) || (_frame.to_device == 0x00) || (_frame.to_device == device.CommonDevInfo.DevCnnctd2PCAddr))
                {
                    _frame.id = get_new_id();
                    _frame.TimeOut = 3500;
                    _frame.CountRepeat = 2;
                    // Id, timeout and repeat count are set before PutCRC is called, so PutCRC sees
                    // the final header values.
                    _frame.PutCRC();

                    // A frame for a device marked lost is recorded as current_req with Checked
                    // false but not sent; Mode stays ready, so the next request can still go out.
                    if (device.LostDevices.IsLost(_frame.to_device))
                    {
                        _frame.Checked = false;
                        current_req = _frame;
                        return;
                    }
                    else
                    {
                        _frame.Checked = true;
                        current_req = _frame;
                        // Switching to processing makes later req_complete calls return early
                        // until Mode is set back to ready, so only one frame is in flight at a
                        // time; the repeat counter restarts at 0 for this frame.
                        Mode = t_mode.processing;
                        req_repeat_cntr = 0;
                        Client.add_request(_frame);
                        // During the PC-to-device link test, the send time is stamped on the
                        // current test result so the transfer time can be measured from it.
                        if (PC2DEVTranslTestInProgress()) _current_transl_test_result.StartCurrTranslTime = DateTime.Now;
                    }
                }
                else
                {
                    CancelAction();
                    if (OnEventOccured != null)
                        OnEventOccured(t_ReqManagerMssg.req2dev_when_cnnctd_dev_in_bootmode);

                }
            }
        }

        /// <summary>
        /// Same path as the overload above, but the caller chooses the timeout and repeat count,
        /// and only Mode is checked before the frame is built.
        /// </summary>
        public void req_complete(comm_client.pc2device_frame _frame, int timeout, int repeatsCount)
        {
            if (Mode == t_mode.ready)
            {
                if ((device.CommonDevInfo.isDevCnnctd2PCInBootMode == false) || (_frame.to_device == 0x00) || (_frame.to_device == device.CommonDevInfo.DevCnnctd2PCAddr))
                {
                    _frame.id = get_new_id();
                    _frame.TimeOut = timeout;
                    _frame.CountRepeat = repeatsCount;
                    _frame.PutCRC();

                    if (device.LostDevices.IsLost(_frame.to_device))
                    {
                        _frame.Checked = false;
                        current_req = _frame;
                        return;
                    }
                    else
                    {
                        _frame.Checked = true;
                        current_req = _frame;
                        Mode = t_mode.processing;
                        req_repeat_cntr = 0;
                        Client.add_request(_frame);

                        if (PC2DEVTranslTestInProgress()) _current_transl_test_result.StartCurrTranslTime = DateTime.Now;
                    }
                }
                else
                {
                    CancelAction();
                    if (OnEventOccured != null)
                        OnEventOccured(t_ReqManagerMssg.req2dev_when_cnnctd_dev_in_bootmode);


                }
            }

        }
#endregion reqerst functions

        #region REQUEST MANAGER

        /// <summary>
        /// Only the DEV_2_PC_TRANSL_TEST job forwards progress to TranslTestStateChanged; for every
        /// other handler type progress is only stored in CurrentProgress.
        /// </summary>
        private void progress_changed(object sender, ProgressChangedEventArgs e)
        {
            CurrentProgress = e.ProgressPercentage;

            switch (Worker.DoWorkHandler)
            {
                case t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST:
                    // Without a PC-to-device test in progress the whole transl_test_results list
                    // is reported; otherwise a one-element list holding only the current result is
                    // sent.
                    if (!PC2DEVTranslTestInProgress())
                    {
                        TranslTestStateChanged(Worker.ReqHolder, transl_test_results);
                    }
                    else
                    {
                        List<t_TranslTestResults> _lst = new List<t_TranslTestResults>();
                        _lst.Add(_current_transl_test_result);
                        TranslTestStateChanged(Worker.ReqHolder, _lst);
                    }
                    break;
			}
        }


        /// <summary>
        /// Runs when a worker job ends. It classifies the outcome as error, cancelled, false result
        /// or success, and on success calls the post-processing for the job's handler type.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Console.WriteLine("Worker_RunWorkerCompleted");

            var _worker = sender as ReqMngrWorker;

            // The handler type is copied before the reset below, so the dispatch and OnEndAction
            // still get the type of the job that just ran.
            t_req_worker_handler_type _do_work_hndlr = _worker.DoWorkHandler;

            _worker.DoWorkHandler = t_req_worker_handler_type.NONE;//Сбрасываем докхендлер на всякий случай

            // If the worker already reports busy, the completion is ignored and none of the
            // notifications below are raised.
            if (_worker.IsBusy)
            {
            }
            else
            {
                // Error and Cancelled are tested before Result because
                // RunWorkerCompletedEventArgs.Result throws when the job failed or was cancelled.
                // On error or cancel only an enabled Launcher is told, and no event is raised
                // otherwise.
                if (e.Error != null)
                {

                    //Прерывание по ошибке RequestManager!

                    if (Launcher.isEnabled)
                    {
                        Launcher.ActionError();
                    }
                }
                else if (e.Cancelled)
                {

                    //Прерывание по отмене RequestManager!
                    if (Launcher.isEnabled)
                    {
                        Launcher.ActionError();
                    }
                }
                else if ((e.Result != null) && (e.Result.GetType() == typeof(bool)) && (!(bool)e.Result))
                {
                    if (Launcher.isEnabled)
                    {
                        Launcher.ActionError();
                    }
                    else
                    {
                        // Without the Launcher, a false result is reported as action_err through
                        // OnEventOccured.
                        if (OnEventOccured != null)
                            OnEventOccured(t_ReqManagerMssg.action_err);
                    }
                }
                else
                {
                    Console.WriteLine("Worker_RunWorkerCompleted_1");

                    // Each handler type with a call hands the worker's request holder to its
                    // post-processing method or refreshes a view. Cases with only break need
                    // nothing extra, yet still reach OnEndAction and the Launcher step below.
                    switch (_do_work_hndlr)
                    {
                        case t_req_worker_handler_type.COMM_MX_GET:
                            CommMxFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.ERM_DEV_TEST_INIT:
                            DevConfirmTestInit(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.ERM_DEV_EVENT_TEST_START_WRITE:
                            ERMDevEventTestStartWriteCmplt(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_OK_WRITE:
                            ERMDevEventTestEndOkWriteCmplt(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE:
                            break;
                        case t_req_worker_handler_type.MX_REACTION_GET:
                            MxReactionFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET:
                            CbntNtwrkSpecFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_INFO_READ:
                            InfoFromDevSet(_worker.ReqHolder);
                            break;
                        // All four settings and HWRP read variants share one post-processing
                        // method, since it receives the holder and not the handler type.
                        case t_req_worker_handler_type.DEV_SETTINGS_READ:
                        case t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_READ:
                        case t_req_worker_handler_type.DEV_HWRP_ONE_DEV_READ:
                        case t_req_worker_handler_type.DEV_HWRP_READ:
                            SettingsFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_FIRMWARE_VER_READ:
                        case t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ:
                            FirmwareVerFromDevRead(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_HARDWARE_VERSION_READ:
                        case t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ:
                            HardwareVerFromDevRead(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_SETTINGS_SET:
                        case t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_SET:
                            SettingsFromDevReadAfterSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_IEC_SETTINGS_READ:
                            IEC101FromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_CLOCK_READ:
                            ClockFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_SESSION_INFO_READ:
                            LoginListFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_SUPPORTED_LINK_VERSION_READ:
                            SupportedLinkVerReaded(_worker.ReqHolder);
                            break;
                        // Struct-version reads take no holder, so the single-device and all-device
                        // variants both call the same parameterless method.
                        case t_req_worker_handler_type.VERSION_STRUCT_GET:
                        case t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL:
                            SupportedStructsVerReaded();
                            break;
                        case t_req_worker_handler_type.DEV_LOGIN_INFO_WRITE:
                            LoginInfoWrited2Device(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET:
                            CommonCbntNtwrkContextFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_GET_LOGS_FROM_DEV:
                            LogsFromDevGet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_INDILIST_READ:
                            IndiLstFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_STATE_READ:
                            DevStateFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_STATE_ADVANCED_READ:
                        case t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ:
                            DevAllStateAdvancedFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_FRAM_READ:
                            DevFRAMReaded(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_PWR_STATE_READ:
                            DevPWRStateRead(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_BACKUP_BEFORE_EXIT:
                            BackUpEnd(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_GET_EVENTS:
                            EventsFromCbntUpdate(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL:
                            EventsFromCbntUpdate(_worker.ReqHolder);
                            break;
                        // IEC 61850 results use NeedRefreshView, while the 101/104 converter and
                        // firmware-info cases below use RefreshViewDelegate; each case keeps the
                        // call it has here.
                        case t_req_worker_handler_type.IEC_61850_SETTINGS_RD:
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
							break;
						case t_req_worker_handler_type.IEC_61850_SUBSCRIPTIONS_GET:
							view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_read_subs);
							break;
                        case t_req_worker_handler_type.DSP_TEMP_SENS_VALUE_GET:
                            RxTxTempValueFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DSP_DAC_SHIFT_I_DELTA_SET:
                            RxTx_TxI_ShiftDeltaOnDevSet(_worker.ReqHolder);
                            break;                        
                        case t_req_worker_handler_type.DSP_DAC_SHIFT_Q_DELTA_SET:
                            RxTx_TxQ_ShiftDeltaOnDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DSP_DAC_SHIFT_I_VALUE_GET:
                            RxTx_TxI_ShiftValueFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.DSP_DAC_SHIFT_Q_VALUE_GET:
                            RxTx_TxQ_ShiftValueFromDevSet(_worker.ReqHolder);
                            break;
                        case t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RD:
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                            break;
                        case t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_WR:
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_settings_wr);
                            break;
                        case t_req_worker_handler_type.DEV_FW_INFO_READ:
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_types_fw);
                            break;
                        case t_req_worker_handler_type.IEC_61850_SUB_CMD_GET:
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_read_subs_cmd);
                            break;
                        case t_req_worker_handler_type.IEC_61850_DEVICE_COMMAND_SEND:
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                            break;
                        case t_req_worker_handler_type.IEC_61850_DEVICE_READ_TEST_RESULTS:
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_test_result);
                            break;
                        case t_req_worker_handler_type.IEC_61850_DEVICE_READ_MODULE_INFO:
                            break;
                        case t_req_worker_handler_type.KEY_STATE_GET:
                            break;
                        case t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST:
                            break;
                        case t_req_worker_handler_type.DEV_PSSWRD_CHANGE:
                            break;
                        case t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET:
                            break;
                        case t_req_worker_handler_type.DEV_FW_VERIFY_BY_STRING:
                            break;
                        case t_req_worker_handler_type.DEV_FW_VERIFY:
                            break;
                        case t_req_worker_handler_type.DEV_FW_WRITE:
                            break;
                        case t_req_worker_handler_type.DEV_FW_INFO_ERASE:
                            break;
                        case t_req_worker_handler_type.COMM_MX_FROM_ALL_GET:
                            break;
                        case t_req_worker_handler_type.COMM_MX_SET:
                            break;
                        case t_req_worker_handler_type.COMM_MX_FOR_ALL_SET:
                            break;
                        case t_req_worker_handler_type.COMM_MX_ALL_FOR_ALL_SET:
                            break;
                        case t_req_worker_handler_type.DEV_IEC_SETTINGS_WRITE:
                            break;
                        case t_req_worker_handler_type.DEV_INFO_WRITE:
                            break;
                        case t_req_worker_handler_type.DEV_INFO_CLEAR:
                            break;
                        case t_req_worker_handler_type.DEV_INDILIST_FROM_ALL_READ:
                            break;
                        case t_req_worker_handler_type.DEV_RESET_SETTINGS:
                            break;
                        case t_req_worker_handler_type.SUSPEND_ALL:
                            break;
                        case t_req_worker_handler_type.PUT_ON_OPERATE_MODE_ALL:
                            break;
                        case t_req_worker_handler_type.DEV_CLOSE_SESSION:
                            break;
                        case t_req_worker_handler_type.COMMON_DEV_GET_UTIL_DESCRIPTION:
                            break;
                        case t_req_worker_handler_type.IEC_61850_SUBSCR_WR:
                            break;
                        case t_req_worker_handler_type.IEC_61850_SETTINGS_WR:
                            break;
                        case t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN:
                            break;
                        case t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RESTORE:
                            break;
                        case t_req_worker_handler_type.CONVERTER_101_104_GET_LOG:
                            break;
                        case t_req_worker_handler_type.CONVERTER_101_104_CLEAR_LOG:
                            break;
                        case t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT:
                            break;
                        case t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT:
                            break;
                        case t_req_worker_handler_type.DEV_HARDWARE_VERSION_WRITE:
                            break;
                        case t_req_worker_handler_type.IEC_61850_DEVICE_FILE_SERVICE:
                            break;
                        case t_req_worker_handler_type.IEC_61850_DEVICE_LOG_SERVICE:
                            break;
                        case t_req_worker_handler_type.IEC_61850_DEVICE_FIRMWARE_VER_READ:
                            break;
                        case t_req_worker_handler_type.READ_BLOCK_PROPERTIES:
                            break;
                        case t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES:
                            break;
                        default:
                            break;
                    }

                    Console.WriteLine("Worker_RunWorkerCompleted_2");

                    //Успешное завершение обработки запроса
                    if (OnEndAction != null)
                        OnEndAction(_worker.ReqHolder, _do_work_hndlr);

                    Console.WriteLine("Worker_RunWorkerCompleted_3");

                    // An enabled Launcher is told after the OnEndAction subscribers have run, so
                    // they see the results before it moves on.
                    if (Launcher.isEnabled)
                    {
                        Launcher.ActionEndProcessing();
                    }

                    Console.WriteLine("Worker_RunWorkerCompleted_end");
                }

            }
        }

        /// <summary>
        /// Prepares the shared Worker for a new job but does not start it. Worker.ReqHolder and
        /// Worker.DoWorkHandler must already be set, because OnStartAction is raised with them at
        /// the end.
        /// </summary>
        private void ReloadWorker(DoWorkEventHandler _do_work_hndlr)
        {
            Worker.WorkerSupportsCancellation = true;
            Worker.WorkerReportsProgress = true;

            // The progress and completion handlers are cached in fields and attached once only, so
            // repeated reloads do not subscribe them twice and double every callback.
            if (req_worker_progress_changed == null)
            {
                req_worker_progress_changed = new ProgressChangedEventHandler(progress_changed);
                Worker.ProgressChanged += req_worker_progress_changed;
            }

            if (req_worker_completed == null)
            {
                req_worker_completed = new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
                Worker.RunWorkerCompleted += req_worker_completed;
            }

            // The previous DoWork handler is detached before the new one is attached, so exactly
            // one job body runs when the worker starts.
            if (req_worker_do_work_handler != null)
            {
                Worker.DoWork -= req_worker_do_work_handler;
            }

            req_worker_do_work_handler = _do_work_hndlr;
            Worker.DoWork += req_worker_do_work_handler;

            CurrentProgress = 0;

            // A standalone action clears every lost-device mark so all targets are tried again.
            // Under the Launcher the marks are kept between its steps.
            if (!Launcher.isEnabled)
            {
                device.LostDevices.UnlostAll();
            }


            if (OnStartAction != null)
                OnStartAction(Worker.ReqHolder, Worker.DoWorkHandler);
        }


        /// <summary>
        /// BackgroundWorker carrying the request holder and handler type of its current job, plus a
        /// polling wait that the job thread uses to block until Release is called.
        /// </summary>
        public class ReqMngrWorker : BackgroundWorker
        {
            /// <summary>
            /// Polling period of the wait loops; each check of Ready is 5 ms apart.
            /// </summary>
            private const int defsleeptime_ms = 5;
            private int sleeptime;
            private object _locker = new object();

            public t_request_manager_req_holder_type ReqHolder;
            public t_req_worker_handler_type DoWorkHandler;
            public ReqMngrWorker()
            {
                sleeptime = defsleeptime_ms;
            }


            public void Release()
            {
                Ready = true;
            }

            public bool Ready { get; set; }

            /// <summary>
            /// Clears Ready, then sleeps at least one 5 ms period before polling. It returns only
            /// after Release is called, with no timeout.
            /// </summary>
            public void WaitOne()
            {
                Ready = false;
                System.Threading.Thread.Sleep(sleeptime);
                while (!Ready)
                {
                    System.Threading.Thread.Sleep(sleeptime);
                }
            }


            /// <summary>
            /// Waits for Release or until the time budget runs out. With ms2wait 12 and a 5 ms
            /// period the budget goes 7, 2, -3, then Release ends the loop after about 15 ms. A
            /// budget of 0 or less releases at once without sleeping.
            /// </summary>
            public void WaitOne(int ms2wait)
            {
                Ready = false;
                while (!Ready)
                {
                    if (ms2wait > 0)
                    {
                        System.Threading.Thread.Sleep(sleeptime);
                        ms2wait -= sleeptime;
                    }
                    else
                    {
                        // When the budget is used up the wait releases itself, so the caller
                        // cannot tell a timeout from a real Release by the return.
                        Release();
                    }
                }
            }



        }

#region private structures

        /// <summary>
        /// Worker argument pairing a device address with a flag and a number stored in _jrn_num.
        /// </summary>
        private struct AddrBoolStruct
        {
            public byte _addr;
            public bool _value;
            public byte _jrn_num;
        }

        /// <summary>
        /// Worker argument for writing device info: the target address and the spec_need_block
        /// flag.
        /// </summary>
        private struct DevInfoWriteParams
        {
            public byte to_device;
            public bool spec_need_block;
        }

        /// <summary>
        /// Start address and byte length of an FRAM read, passed to the worker job.
        /// </summary>
        private struct t_FRAM_read_req_struct
        {
            public uint fram_read_addr;
            public uint fram_read_length;
        }

        /// <summary>
        /// Erase argument holding a device and the Addr and Size arrays; the constructor keeps the
        /// caller's array references, so later changes to those arrays are seen through this
        /// object.
        /// </summary>
        private class _fw_erase_args
        {
            public byte _dev;
            public uint[] Addr;
            public uint[] Size;

            public _fw_erase_args(byte _to_dev, uint[] _Addr, uint[] _Size)
            {
                _dev = _to_dev;
                Addr = _Addr;
                Size = _Size;
            }
        }

        /// <summary>
        /// Target address for a one-device settings job, plus whether the need_suspend step
        /// applies.
        /// </summary>
        private struct one_dev_settings_param
        {
            public byte _to_device;
            public bool need_suspend;
        }

        /// <summary>
        /// A subscription table together with the device address it belongs to.
        /// </summary>
        private struct iec61850subscription_arg
        {
            public t_subsTable table;
            public byte dev_addr;
        }

        /// <summary>
        /// Target device, command code and parameter for an IEC 61850 command job.
        /// </summary>
        private struct iec61850_command_worker_arg
        {
            public byte Device;
            public ushort Command;
            public ushort Param;
        }

        /// <summary>
        /// Link-test worker argument: the list of device addresses and the byte count held in
        /// _bytes.
        /// </summary>
        private struct transl_test_worker_arg
        {
            public List<byte> _addr_lst { get; set; }
            public uint _bytes { get; set; }
        }

        #endregion private structures


        /// <summary>
        /// Post-processing callbacks named after the Worker_RunWorkerCompleted dispatch targets;
        /// each receives the finished worker's request holder.
        /// </summary>
        public delegate void OnFrom2DevSupportedLinkVerReaded(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqStructVersionsRead();
        public delegate void OnFrom2DeviceReqLoginListSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqInfoSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqEventsUpdate(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqCommMxSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqConfirmTestInit(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqERMDevEventTestStartWriteCmplt(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqERMDevEventTestEndOkWriteCmplt(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqMxReactionSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqCbntNtwrkSpecSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqReadIndiLst(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqFirmwareVerReadDelegate(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqHardwareVerReadDelegate(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqSettingsSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqSettingsReadAfterSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqIEC101SettingsSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqClockSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqLoginInfoWrited(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqReadCommonContext(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqReadLogs(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqDevStateRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqDevAllAdvancedStateRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqDevFRAMRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqDevPWRStateRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceBackupEnd(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTxTempValueSet(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2DeviceReqRxTx_TxI_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTx_TxI_ShiftValueSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTx_TxQ_ShiftValueSet(t_request_manager_req_holder_type holder);
        /// <summary>
        /// Carries link-test progress: progress_changed passes either the full result list or a
        /// one-element list with the current result.
        /// </summary>
        public delegate void OnFrom2DeviceReqTranslTestStateChanged(t_request_manager_req_holder_type holder, List<t_TranslTestResults> result);
#endregion REQUEST MANAGER

#endregion functions
    }
}
