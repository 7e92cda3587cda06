/*
 * Handles answers from devices and runs the multi-step device jobs: login and session writes,
 * password changes, structure versions, network context, and firmware checks and writes. Answer
 * processing takes the last frame from Client, stores it in answer_req and updates device data or
 * refreshes views. It then calls AnswReceived and sets Mode back to ready. Each public starter is
 * ignored while Worker.IsBusy; otherwise it swaps in a worker body with ReloadWorker and starts it
 * with one argument. The worker bodies send a request, block in WaitForAnsw, then read answer_req
 * or device fields, usually only stepping forward while Mode is ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.ComponentModel;
using System.Xml.Serialization;
using CommClassLib.Reflection;
using CommClassLib.Device;
using CommClassLib.ViewManager;
using CommClassLib.Utils;
using CommClassLib.Containers;
using CommClassLib.Bootload;
using CommClassLib.Comm_client;


namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Dispatches the newest answer frame by its type byte. For a master OK answer, the param
        /// byte holds either the PACS OK status or a PACS error code. Data-carrying answer types
        /// are parsed into fields of device. Any frame flagged Checked also marks the link as
        /// tested and returns the manager to the ready mode.
        /// </summary>
        private void PACS_CommClientDevAnswerProcessing(comm_client.pc2device_frame _frame)
        {
            // The frame handled is the one returned by Client.get_answer(), not the argument.
            comm_client.pc2device_frame answ = Client.get_answer();

            byte[] data = GetDataFromFrame(answ);

            DataStorageKey sd_key = new DataStorageKey(answ.to_device); 

            // Stored before the Checked test, so worker bodies that read answer_req after
            // WaitForAnsw see this frame even if it was not dispatched.
            answer_req = answ; 
       
            bool err = false;

            // An unchecked frame changes nothing else: AnswReceived is not called and Mode is not
            // reset, so a worker that gates on Mode == ready keeps waiting.
            if (answ.Checked)
            {
                // найден фрейм в буфере, обработаем его в зависимости от типа ответа
                switch (answ.type)
                {
                    // PACS OK and the PACS error codes come from two different enums, but both are
                    // compared against the same param byte.
                    case (byte)req_prot_MASTER_ans_type.MSTR_ANS_OK:
                        switch (answ.param)
                        {
                            case (byte)req_prot_PACS_ans_type.PACS_ANS_OK:
                                // An OK answer is matched to an operation through
                                // current_req.type, the request that was sent, not through
                                // anything in the answer itself.
                                switch (current_req.type)
                                {
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_LOGOUT:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_logout);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_CREATE_USER:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_create_user);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_EDIT_USER:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_edit_user);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_DELETE_USER:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_delete_user);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_DB_RESTORE:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_restore_db);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_CLEAR_LOG:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_clear_events);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_SETTINGS_WRITE:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_write_settings);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_SETTINGS_RESTORE:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_restore_settings);
                                        break;
                                    // On a plain OK these request types trigger no view refresh
                                    // here. Views for read data are refreshed in the data-answer
                                    // cases of the outer switch.
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_LOGIN:
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_RESTORE_DFLT_PRMTR:
                                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_restore_defaults);
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_GET_USERS:
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_GET_LOG_INFO:
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_GET_EVENT:
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_DEBUG_READ:
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_SETTINGS_READ:
                                        break;
                                    case (byte)req_prot_PACS_req_type.PACS_REQ_DEV_INFO:
                                        break;
                                }
                                break;

                            // Each listed error code maps to exactly one error view of its own.
                            case (byte)req_prot_PACS_errors.PACS_ERR_USER_ALREADY_EXIST:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_user_exist_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_FULL_MEM:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_full_mem_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_USER_NOT_FOUNT:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_user_not_found_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_LOGIN_FAIL:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_login_failed_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_NO_ACCESS:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_access_denied_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_SESSION_EXPIRED:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_ses_expired_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_NOT_SESSION_USER:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_not_user_ses_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_USER_BUSY:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_ses_busy_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_EVENTS_CORRUPTED:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_events_corrupted_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_EXT_MEM_ERR:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_ext_mem_err);
                                break;

                            case (byte)req_prot_PACS_errors.PACS_ERR_AUTH_USER_BLOCKED:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_auth_blocked_err);
                                break;
                            // These codes, and any code not listed, refresh nothing, but the
                            // answer still counts as handled by the steps after the switch.
                            case (byte)req_prot_PACS_errors.PACS_ERR_START_ACC:
                            case (byte)req_prot_PACS_errors.PACS_ERR_HRDWR_ERR:
                            case (byte)req_prot_PACS_errors.PACS_ERR_ZONE_NFND:
                            case (byte)req_prot_PACS_errors.PACS_ERR_FLASH_ERR:
                            case (byte)req_prot_PACS_errors.PACS_ERR_FLASH_ALREADY_INIT:
                            case (byte)req_prot_PACS_errors.PACS_ERR_FLASH_NOT_INIT:
                            case (byte)req_prot_PACS_errors.PACS_ERR_ERR_ID_DUPLICATION:
                            case (byte)req_prot_PACS_errors.PACS_ERR_ERR_CHECKSUM_FL:
                            case (byte)req_prot_PACS_errors.PACS_ERR_UNKNWN_STAGE:
                            default:
                                break;
                        }
                        break;
                    // The payload replaces the stored list, one byte per entry. An empty payload
                    // leaves the list empty, yet the login view is still refreshed.
                    case (byte)req_prot_PACS_ans_type.PACS_ANS_GET_AUTH_TYPES:
                        device.PACS_ReqTypes.Clear();
                        device.PACS_ReqTypes.AddRange(data);

                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_login);
                        break;
                    // Users are cleared first, so the list always mirrors the latest answer only.
                    case (byte)req_prot_PACS_ans_type.PACS_ANS_GET_USERS:
                        device.PACS_Users.Clear();
                        Int32 users_index = 0;
                        // Records lie back to back. Each sPACS_User reads from the current offset,
                        // and its own GetSizeOfStruct advances the offset. For example, a 3×N-byte
                        // payload with N-byte records yields three users.
                        while (users_index < data.Length)
                        {
                            device.PACS_Users.Add(new Device.Device_t.sPACS_User(data,users_index));
                            users_index += device.PACS_Users[device.PACS_Users.Count-1].GetSizeOfStruct();
                        }
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_get_users);
                        break;
                    case (byte)req_prot_PACS_ans_type.PACS_ANS_READ_LOG_INFO:
                        device.PACS_LogInfo = new Device.Device_t.sPACS_LogInfo(data);
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_log_info);
                        break;
                    // Unlike users, events are appended without clearing, so successive event
                    // answers add up in PACS_Events. No view is refreshed here.
                    case (byte)req_prot_PACS_ans_type.PACS_ANS_GET_EVENT:
                        Int32 events_index = 0;
                        while (events_index < data.Length)
                        {
                            device.PACS_Events.Add(new Device.Device_t.sPACS_Event(data,events_index));
                            events_index += device.PACS_Events[device.PACS_Events.Count - 1].GetSizeOfStruct();
                        }
                        break;
                    case (byte)req_prot_PACS_ans_type.PACS_ANS_DEBUG_READ:
                        // PACS_DeviceBuffer must already be at least data.Length bytes, or
                        // Array.Copy throws. The stored length and the ready flag let a reader
                        // know how much of the buffer is valid.
                        Array.Copy( data,device.PACS_DeviceBuffer,data.Length);
                        device.PACS_DeviceBufferLength = data.Length;
                        device.PACS_AnswerReady = true;
                        break;
                    case (byte)req_prot_PACS_ans_type.PACS_ANS_READ_SETTINGS:
                        // Settings, log info and device info are each rebuilt from the whole
                        // payload, replacing the previous object.
                        device.PACS_Settings = new Device.Device_t.sPACS_Settings(data);
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_read_settings);
                        break;
                    case (byte)req_prot_PACS_ans_type.PACS_ANS_DEV_INFO:
                        device.PACS_Info = new Device.Device_t.sPACS_Info(data);
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_get_info);
                        break;

                }
                // не установлено ошибку - значит и заметим что обработали ответ и переходим в состояние ожидания запроса
                if (!err)
                {
                    // Returning Mode to ready is what lets the stage loops in the worker bodies
                    // below move to their next request.
                    AnswReceived();
                    Mode = t_mode.ready;
                }
                // Set for every checked frame, whatever its type or status.
                TestLink = true;
            }
        }

        /// <summary>
        /// True while the request that answers are matched against has its Checked flag set.
        /// </summary>
        public bool isCurrentReqValid
        {
            get
            {
                return current_req.Checked;
            }
        }

        /// <summary>
        /// Cancellation is cooperative: CancelAsync only raises CancellationPending, which the
        /// worker loops check at their next pass. The remaining steps run at once, whether or not
        /// the worker has stopped.
        /// </summary>
        public void CancelAction()
        {
            if (Worker.IsBusy) 
            { 
                Worker.CancelAsync();
            }
            
            try //Освобождаемся от запросов, если таковые уже есть в кольце
            { 
                // Any exception from Release is swallowed, so the reset steps below always run
                // even when there was nothing to release.
                ReqSemaphore.Release();
            } 
            catch(System.Exception) 
            {
            }

            // Progress and Mode are reset here so that a following action does not start from a
            // pending-answer state.
            _progress = 0;

            Mode = t_mode.ready;

            // A running translation test and an enabled Launcher are stopped too, so cancelling
            // clears every kind of ongoing activity the manager tracks.
            if (PC2DEVTranslTestInProgress())
            {
                PC2DEVTranslTestStop();
            }

            if (Launcher.isEnabled)
            {
                Launcher.Stop();
            }
        }
        #region common devices description routines

        /// <summary>
        /// Starter pattern used throughout: while the worker is busy the call is dropped without
        /// notice. Otherwise the handler type is recorded, ReloadWorker installs the body, and the
        /// holder and progress text are set before RunWorkerAsync.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMMON_DEV_GET_UTIL_DESCRIPTION)]
        public void GetCommonDevDescriptions(t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.COMMON_DEV_GET_UTIL_DESCRIPTION;
                ReloadWorker(get_commondev_descriptions);
                _progress_desc = "Получение описания устройства";
                Worker.ReqHolder = _holder;
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sends no requests. For each address of the COMMON network type, it stores a default
        /// utility description chosen by the subtype derived from that address. No progress is
        /// reported.
        /// </summary>
        private void get_commondev_descriptions(object sender, DoWorkEventArgs e)
        {
            // корректно здесь, потому как мы указали именно COMMON
            List<byte> cmnd_lst = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON);

            foreach(byte curr_dev_addr in cmnd_lst)
            {
                DataStorageKey new_sd_key = new DataStorageKey(curr_dev_addr);
                device.CommonDevUtilityDescriptions.Set(new_sd_key ,Device_t.CommonDevUtilityDesc.GetDefaultDesc(Device_t.GetDeviceSubTypeFromDevAdd(curr_dev_addr)));
                //ставим дефолтом 
            }
        }
        #endregion

        #region login info routines

        /// <summary>
        /// The bool argument reaches the worker as e.Argument and decides only whether stage 1
        /// sends the login. The session info and the password are written either way.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_LOGIN_INFO_WRITE)]
        public void WriteLoginInfo(t_request_manager_req_holder_type _holder,bool _write_login)
        {
            // сначала запись информации о сессии, затем логин и пароль
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_LOGIN_INFO_WRITE;
                Worker.ReqHolder = _holder;
                ReloadWorker(write_login_info);
                Worker.RunWorkerAsync(_write_login);
            }
        }

        private void write_login_info(object sender, DoWorkEventArgs e)
        {
            // Array.Resize pads a shorter marshalled structure with zero bytes and cuts a longer
            // one, so stage 0 always sends exactly 64 bytes.
            byte[] cbnt_data = CommonUtils.MarshallStructToArray(device.session_info);
            // "идеологический" размер в 64 байта кратный 16 - размер блока шифрования
            Array.Resize<byte>(ref cbnt_data, 64);
            
            // The stage runs 0 to 2: session info in chunks, then the optional login, then the
            // password. Reaching 3 ends the loop.
            Int32 stage = 0;
            Int32 index = 0;

            Int32 cpy_cnt = 0;
            Int32 progress = 0;

            bool last_block = false;

            bool write_login = false;

            // Only a bool argument enables the login step; anything else leaves write_login false.
            if( e.Argument.GetType() == typeof(bool))
            {
                write_login = (bool)e.Argument;
            }

            while (!Worker.CancellationPending && 
                   stage < 3)
            {
                // Each step runs only when no answer is pending; otherwise the loop re-checks
                // without sending anything.
                if (Mode == t_mode.ready)
                {
                    switch (stage)
                    {
                        case 0:
                            // запись общей информации
                            if (index < cbnt_data.Length)
                            {
                                
                                // Chunks are at most 48 bytes. For 64 bytes: at index 0, 64 > 48
                                // gives a 48-byte chunk; at index 48, 64 > 96 is false, giving the
                                // last 16 bytes; at index 64 the stage advances. Reported progress
                                // is 0 then 75.
                                if (cbnt_data.Length > index + 48)
                                {
                                    cpy_cnt = 48;
                                    last_block = false;
                                }
                                else
                                {
                                    cpy_cnt = cbnt_data.Length - index;
                                    last_block = true;
                                }
                                progress = (Int32)(((float)index / (float)cbnt_data.Length) * 100.0F);
                                Worker.ReportProgress(progress);
                                byte[] data = new byte[cpy_cnt];
                                Array.Copy(cbnt_data, index, data, 0, cpy_cnt);
                                // The byte offset is sent with each chunk so the receiver can
                                // place it within the 64-byte block. The address argument is 0.
                                write_session_info_req((byte)0, data, index);
                                index += cpy_cnt;
                                WaitForAnsw();
                            }
                            else
                            {
                                stage++;
                            }
                            break;
                        case 1:
                            // запись логина
                            if (write_login)
                            {
                                // The login is cut or fitted to 8 characters by
                                // GetFixedLengthSubstring. The password below uses the same
                                // 8-character form.
                                char[] login = CommonUtils.GetFixedLengthSubstring(device._login, 8);
                                write_dev_login_req((byte)0, login);
                                WaitForAnsw();
                            }
                            stage++;
                            break;
                        case 2:
                            // запись пароля
                            char[] pw = CommonUtils.GetFixedLengthSubstring(device._pw, 8);
                            // The password step runs unconditionally, so it is sent whatever the
                            // bool argument was.
                            write_dev_psswrd_req((byte)0, pw);
                            WaitForAnsw();
                            stage++;
                            break;
                    }
                }
            }
            // 100 is reported even when the loop ended through cancellation.
            progress = 100;
            Worker.ReportProgress(progress);
        }

        #endregion

        #region device password routines

        /// <summary>
        /// The password and level are packed into a List&lt;object&gt; because the worker receives
        /// a single argument. No request holder is set for this action.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_PSSWRD_CHANGE)]
        public void ChangeDevPassword(char[] _pass, byte _lvl)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_PSSWRD_CHANGE;
                ReloadWorker(change_device_password);
                List<object> args = new List<object>();
                args.Add(_pass);
                args.Add(_lvl);
                Worker.RunWorkerAsync(args);
            }
        }

        private void change_device_password(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            char[] pass = null;
            byte lvl = 0;
            // Values are taken only from a list of exactly two entries. Otherwise a null password
            // and level 0 are what the requests carry.
            if (args.Count == 2 && args != null)
            {
                pass = args[0] as char[];
                lvl = (byte)args[1];
            }

            byte[] device_cbnt_info = CommonUtils.MarshallStructToArray(device.cbnt_info);

            //получение актуального списка адресов
            byte[] device_addr_array = GetAddrListFromNwrkSpec().ToArray();

            byte curr_dev_addr = device_addr_array[0];

            byte index = 0;
            int num_of_dev = device_addr_array.Length;
            int progress_val = 0;

            // One password request goes to each address from the network specification, in list
            // order. The index advances only when Mode is ready, so a pending answer holds the
            // loop on the same device.
            while (!Worker.CancellationPending && index < num_of_dev)
            {
                if (Mode == t_mode.ready)
                {
                    curr_dev_addr = device_addr_array[index];    

                    // The progress text names the device type, subtype and block number, all
                    // decoded from the address.
                    _progress_desc = "Запись нового пароля в устройство " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(curr_dev_addr), Device_t.GetDeviceSubTypeFromDevAdd(curr_dev_addr)) + " №" + Device_t.GetBlockNum(curr_dev_addr);

                    //записываем пароль
                    change_dev_psswrd_req(curr_dev_addr, pass, lvl);
                    index++;
                    WaitForAnsw();
                    // Progress is counted after the request. For four devices it reads 25, 50, 75
                    // and 100.
                    progress_val = (Int32)(((float)index / (float)device_addr_array.Length) * 100.0F);
                    Worker.ReportProgress(progress_val);
                }
            }
            progress_val = 100;

            // psswrd_changed is raised after the loop ends, including after cancellation, and
            // without looking at the devices' answers.
            if (OnEventOccured != null)
            {
                OnEventOccured(t_ReqManagerMssg.psswrd_changed);
            }
        }
        #endregion

        #region version structure

        /// <summary>
        /// The target address is passed as a byte argument. get_version_struct checks it against
        /// the specification before sending anything.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.VERSION_STRUCT_GET)]
        public void GetVersionStruct(byte _to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.VERSION_STRUCT_GET;
                ReloadWorker(get_version_struct);
                _progress_desc = "Получение версий структур с устройства" +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Versions are read for a single address, and only if that address is in the current
        /// network specification. A byte argument outside the list shows a message box, and no
        /// request is sent.
        /// </summary>
        private void get_version_struct(object sender, DoWorkEventArgs e)
        {
            byte send_to;

            List<byte> device_addr_list = GetAddrListFromNwrkSpec();

            if (e.Argument != null)
            {
                if (e.Argument.GetType() == typeof(byte))
                {
                    send_to = (byte)e.Argument;
                    if (device_addr_list.Contains(send_to))
                    {
                        read_dev_structures_ver_req(send_to);
                        WaitForAnsw();
                        // answer_req holds the frame stored by the answer processing. If the
                        // device replied that the request is not realized, no version is stored
                        // for it.
                        if (answer_req.type != (byte)req_prot_MASTER_ans_type.MSTR_ANS_NOT_REALIZED)
                        {
                            // The StructuresVersion is built from the address alone and stored
                            // under that address.
                            device.SetStructureVersion(send_to, new Device_t.StructuresVersion(send_to));
                        }
                    }
                    else
                    {
                        MessageBox.Show("Ошибка получения версии структур. Адреса " + send_to + " нет в спецификации.");
                    }
                }
            }
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Started with no argument; the body walks every address in the specification.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL)]
        public void GetVersionStructForAll()
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL;
                ReloadWorker(get_version_struct_for_all);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Every address is visited, but a request is sent only while Mode is not error and no
        /// cancellation is pending. Once either holds, the remaining addresses are skipped without
        /// leaving the loop early.
        /// </summary>
        private void get_version_struct_for_all(object sender, DoWorkEventArgs e)
        {
            List<byte> device_adrrs = GetAddrListFromNwrkSpec();
            for (int index = 0; index < device_adrrs.Count; index++)
            {
                if (Mode != t_mode.error && !Worker.CancellationPending)
                {
                    byte addr = device_adrrs[index];
                    _progress_desc = "Получение версий структур с устройства" +
                        Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr)) + " №" + Device_t.GetBlockNum(addr);
                    read_dev_structures_ver_req(addr);
                    WaitForAnsw();
                    if (answer_req.type != (byte)req_prot_MASTER_ans_type.MSTR_ANS_NOT_REALIZED)
                    {
                        device.SetStructureVersion(addr, new Device_t.StructuresVersion(addr));
                    }
                    // Integer progress taken before the index moves on. With four devices it
                    // reports 0, 25, 50 and 75, then the final 100 below.
                    Worker.ReportProgress(100*index/device_adrrs.Count);
                }
            }
            Worker.ReportProgress(100);
        }
        #endregion

        #region context routines

        /// <summary>
        /// A single device is chosen by passing its address as the byte argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET)]
        public void GetCommonCbntNetworkContext(byte _to_device, t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET;
                Worker.ReqHolder = _holder;
                ReloadWorker(get_common_cbnt_ntwrk_cntxt);
                _progress_desc = "Получение контекста ШС с устройства";
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Shares the handler type and worker body with the single-device starter. The missing
        /// argument is what selects all addresses.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET)]
        public void GetCommonCbntNetworkContextFromAll(t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.ReqHolder = _holder;
                Worker.DoWorkHandler = t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET;
                ReloadWorker(get_common_cbnt_ntwrk_cntxt);
                _progress_desc = "Получение контекста ШС со всех устройств";
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Only sends context requests and waits for each answer; it reads no answer data itself. A
        /// byte argument replaces the whole address list with that one address, without checking it
        /// against the specification.
        /// </summary>
        private void get_common_cbnt_ntwrk_cntxt(object sender, DoWorkEventArgs e)
        {
            List<byte> device_adrrs = GetAddrListFromNwrkSpec();
            if (e.Argument != null)
            {
                if (e.Argument.GetType() == typeof(byte))
                {
                    byte spec_addr = (byte)e.Argument;
                    device_adrrs.Clear();
                    device_adrrs.Add(spec_addr);
                }
            }
            int index = 0;
            while (!Worker.CancellationPending && index < device_adrrs.Count)
            {
                // Requests go out back to back with no Mode check. WaitForAnsw alone paces them,
                // and cancellation is noticed between devices.
                read_dev_com_context_req(device_adrrs[index]);
                WaitForAnsw();
                index++;
            }
            Worker.ReportProgress(100);
        }
        #endregion

        #region firmware routines

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_VERIFY)]
        public void VerifyFW(byte _to_dev)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_VERIFY;
                ReloadWorker(verify_fw);
                _progress_desc = "Верификация ВПО, устройство: " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev), Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) + " №" + Device_t.GetBlockNum(_to_dev);
                Worker.RunWorkerAsync(_to_dev);
            }
        }

        /// <summary>
        /// The verify flag is reset first, so it ends true only on a master OK answer whose param
        /// is DEV_FWV_OK. Any other answer type or stage value leaves it false and raises no event.
        /// </summary>
        private void verify_fw(object sender, DoWorkEventArgs e)
        {
            if (e.Argument.GetType() == typeof(byte))
            {
                byte _to_dev = (byte)e.Argument;

                device.FirmwareInProcess.VerifyResult = false;

                verify_fw_req(_to_dev);

                WaitForAnsw();

                if (answer_req.type == (byte)req_prot_MASTER_ans_type.MSTR_ANS_OK)
                {
                    switch (answer_req.param)
                    {
                        case (byte)ver_frmwr_stage.DEV_FWV_OK:
                            if (OnEventOccured != null)
                            {
                                OnEventOccured(t_ReqManagerMssg.fw_verify_ok);
                            }
                            device.FirmwareInProcess.VerifyResult = true;
                            break;
                        case (byte)ver_frmwr_stage.DEV_FWV_ERROR:
                            if (OnEventOccured != null)
                            {
                                OnEventOccured(t_ReqManagerMssg.fw_verify_err);
                            }
                            device.FirmwareInProcess.VerifyResult = false;
                            break;
                    }
                }
            }
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// The address and FWRecord are passed as a two-entry list, in that order, because the
        /// worker takes one argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_VERIFY_BY_STRING)]
        public void VerifyFWbyString(byte _to_dev, FWRecord _fw)
        {
            if (!Worker.IsBusy)
            {
                ReloadWorker(verify_fw_by_string);
                List<object> args = new List<object>();
                args.Add(_to_dev);
                args.Add(_fw);

                _progress_desc = "Верификация ВПО, устройство: " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev), Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) + " №" + Device_t.GetBlockNum(_to_dev);
                Worker.RunWorkerAsync(args);
            }
        }

        /// <summary>
        /// String-by-string firmware check against a FWRecord. Stage 0 reads the area being
        /// written, stage 1 reads the flash address prepared for that area, stage 2 sends the
        /// firmware key, and stage 3 sends groups of up to three strings per request, sector by
        /// sector. Nothing runs unless suspending all devices succeeds.
        /// </summary>
        private void verify_fw_by_string(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            byte _to_dev = 0;
            byte[] curr_str;
            byte _curr_area = 0;

            Int32 progress_val = 0;

            Int32 sector = 0;
            Int32 string_num = 0;

            bool suspended = false;

            byte stage = 0;

            // The argument list is unpacked by position, matching the order used in
            // VerifyFWbyString.
            _to_dev = (byte)args[0];
            FWRecord fw = (FWRecord)args[1];

            if (_wrkr_suspend_all_devices())
            {
                while (!Worker.CancellationPending && stage <= 3)
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (stage)
                        {
                            case 0:
                                //читаем текущую записываемую область
                                get_fw_exe_area_req(_to_dev);
                                WaitForAnsw();
                                // The area comes from device state that the answer to the area
                                // request updated, so WaitForAnsw must come first.
                                _curr_area = device.FirmwareInProcess.GetAreaToWrite();
                                stage++;
                                break;
                            case 1:
                                //чтение флеш адреса подготовки обновления
                                read_fw_flash_addr_req(_to_dev,1,_curr_area);
                                WaitForAnsw();
                                stage++;
                                break;
                            case 2:
                                //отправляем ключ перед верификацией 
                                write_fw_key_req(_to_dev,fw.Key);
                                WaitForAnsw();
                                stage++;
                                break;
                            case 3:
                                // Reset before every request, so only the answer to this group can
                                // set the flag that the check below relies on.
                                device.FirmwareInProcess.VerifyResult = false; //флаг загрузки в false
                                                                               //объединение структур для отправки.
                                uint[] str1 = fw.Firmware[sector].FW_StringList[string_num].FWString;
                                uint[] str2 = null;
                                uint[] str3 = null;

                                int fr_str_len = str1.Length;

                                // Up to three consecutive strings share one request. For a sector
                                // of 7 strings the groups start at 0, 3 and 6, and the last group
                                // has a single string.
                                if (string_num + 1 < fw.Firmware[sector].FW_StringList.Count)
                                {
                                   str2 = fw.Firmware[sector].FW_StringList[string_num + 1].FWString;
                                   fr_str_len += str2.Length;
                                }
                                if (string_num + 2 < fw.Firmware[sector].FW_StringList.Count)
                                {
                                    str3 = fw.Firmware[sector].FW_StringList[string_num + 2].FWString;
                                    fr_str_len += str3.Length;
                                }

                                // The whole group is sent with the first string's address, so the
                                // grouped strings are treated as consecutive in flash after the
                                // sector start address.
                                UInt32 str_offs = fw.Firmware[sector].FW_StringList[string_num].FW_StringOffSet;
                                UInt32 str_addr = str_offs + fw.Firmware[sector].StartAddr;

                                Int32 idx1 = 0;

                                // Each uint becomes 4 bytes via BitConverter, in the machine's
                                // byte order. A 3-string group of 4 words each gives 48 bytes.
                                curr_str = new Byte[fr_str_len * 4];

                                for (Int32 idx = 0; idx < str1.Length; idx++)
                                {
                                    Byte[] bts =  BitConverter.GetBytes(str1[idx]);
                                    Array.Copy(bts, 0, curr_str, idx1, 4);
                                    idx1 += 4;
                                }
                                if(str2 != null)
                                {
                                    for (Int32 idx = 0; idx < str2.Length; idx++)
                                    {
                                        Byte[] bts = BitConverter.GetBytes(str2[idx]);
                                        Array.Copy(bts, 0, curr_str, idx1, 4);
                                        idx1 += 4;
                                    }
                                }
                                if (str3 != null)
                                {
                                    for (Int32 idx = 0; idx < str3.Length; idx++)
                                    {
                                        Byte[] bts = BitConverter.GetBytes(str3[idx]);
                                        Array.Copy(bts, 0, curr_str, idx1, 4);
                                        idx1 += 4;
                                    }
                                }

                                //Отправка строки ВПО и ожидание ответа
                                verify_by_string_fw_flash_req(_to_dev, curr_str, str_addr);
                                WaitForAnsw();

                                // Progress is counted within the current sector only, so it
                                // restarts at each sector. For 7 strings it reads 0, 42 and 85.
                                progress_val = (Int32)(((float)string_num / (float)fw.Firmware[sector].FW_StringList.Count) * 100.0F);
                                Worker.ReportProgress(progress_val);

                                // On a failed group the error event is raised and the stage moves
                                // past 3, which ends the loop without checking the remaining
                                // strings.
                                if (!device.FirmwareInProcess.VerifyResult)
                                {
                                    if (OnEventOccured != null)
                                    {
                                        OnEventOccured(t_ReqManagerMssg.fw_verify_err);
                                    }
                                    stage++;
                                }
                                else
                                {
                                    // The string index moves past every string that was in the
                                    // group: by one, two or three.
                                    string_num = string_num + 1;
                                    if (str2 != null)               //добавили три строки
                                    {
                                        string_num = string_num + 1;
                                    }

                                    if (str3 != null)
                                    {
                                        string_num = string_num + 1;
                                    }
                                    // When a sector is exhausted the next one starts at string 0,
                                    // up to Header.SectorCount. After the last sector the stage
                                    // moves past 3 and fw_verify_ok is raised once.
                                    if (string_num >= fw.Firmware[sector].FW_StringList.Count)
                                    {
                                        sector = sector + 1;
                                        if (sector < fw.Header.SectorCount)
                                        {
                                            string_num = 0;
                                        }
                                        else
                                        {
                                            stage++;
                                            if (OnEventOccured != null)
                                            {
                                                OnEventOccured(t_ReqManagerMssg.fw_verify_ok);
                                            }
                                        }
                                    }
                                }
                                break;
                            default:
                                Worker.ReportProgress(100);
                                //обновление прогресса
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The worker body is chosen by the runtime type of _data: a t_header_struct array selects
        /// the header writer, and a FWRecord selects the firmware writer. The progress text names
        /// the target device in both cases.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_WRITE)]
        public void WriteFlash(byte _to_dev, Object _data, byte _app_area)
        {
            if (!Worker.IsBusy)
            {
                List<object> args = new List<object>();
                if (_data.GetType() == typeof(t_header_struct[]))
                {
                    Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_WRITE;
                    ReloadWorker(_write_flash_header);
                    _progress_desc = "Запись заголовка ВПО в устройство: " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev), Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) + " №" + Device_t.GetBlockNum(_to_dev);
                }
                else if (_data.GetType() == typeof(FWRecord))
                {
                    Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_WRITE;
                    ReloadWorker(_write_flash_fw);
                    _progress_desc = "Запись ВПО в устройство: " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev), Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) + " №" + Device_t.GetBlockNum(_to_dev);
                }
                // The argument order is address, area, then data. This is the list the worker body
                // receives as e.Argument.
                args.Add(_to_dev);
                args.Add(_app_area);
                args.Add(_data);

                Worker.RunWorkerAsync(args);
            }
        }
        #endregion
    }
}
