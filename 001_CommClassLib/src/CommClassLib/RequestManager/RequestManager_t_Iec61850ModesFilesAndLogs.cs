/*
 * Sends IEC 61850 requests to a device on one shared background worker and decodes the device's
 * answer frames into the shared device model. Each public entry method checks Worker.IsBusy,
 * records the handler type and request holder, sets _progress_desc, hands a DoWork routine to
 * ReloadWorker and starts the worker with a packed argument. Each DoWork routine sends one or more
 * requests and calls WaitForAnsw after most of them.
 * Controller_61850_CommClientDevAnswerProcessing dispatches each answer by frame type and address
 * to per-topic decoders, which write device fields and ask view_manager to refresh. The
 * Launcher-based methods instead queue several action-typed calls and run them in order.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Data;
using System.Runtime.Remoting.Contexts;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;

#region EXPANSIONS
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.ViewManager;
using CommClassLib.Utils;
using CommClassLib.Bootload;
using CommClassLib.Reflection;
using static System.Net.Mime.MediaTypeNames;
using static CommClassLib.RequestManager.RequestManager_t;
#endregion
namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        #region REQ_MANAGER_LOGIC

        #region   MAIN_ROUTINES

        #region BACKGROUND_WORKERS_ROUTINES
       

        #region   IEC_61850_REQ_HANDLERS
        /// <summary>
        /// The attribute ties this method to the DEVICE_RESET_SIM_RCV action type. The method
        /// starts simRcv_mode_routine with Mode 0 and Read false, so the routine sends the
        /// sim-receive clear command and then reads the state back.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_RESET_SIM_RCV)]
        public void IEC61850_SimRcvMode_Exit(t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            // When the worker is busy, the method returns without queuing or reporting anything,
            // so the caller gets no sign that the request was dropped.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                Worker.ReqHolder = _holder;
                // Mode 0 selects the clear branch in simRcv_mode_routine. Read false makes the
                // routine send that command before the state read.
                test_mode_worker_arg _arg = new test_mode_worker_arg() { Mode = 0, Device = dev_addr, Read = false };

                _progress_desc = @"Запрос на выключение режима ""Моделирование (Sim)""";
                // The routine is handed to ReloadWorker before RunWorkerAsync starts the worker.
                // RunWorkerAsync passes _arg to the routine as e.Argument.
                ReloadWorker(new DoWorkEventHandler(simRcv_mode_routine));
                Worker.RunWorkerAsync(_arg);
            }
        }

        /// <summary>
        /// Read true makes simRcv_mode_routine skip the command and only read the sim-receive
        /// state. Mode is ignored on that path.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_READ_STATE_SIM_RCV)]
        public void SimRcvMode_State_Get(t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                Worker.ReqHolder = _holder;
                test_mode_worker_arg _arg = new test_mode_worker_arg() { Mode = 0, Read = true, Device = dev_addr };

                _progress_desc = "Чтение текущего состояния устройства";
                ReloadWorker(new DoWorkEventHandler(simRcv_mode_routine));
                Worker.RunWorkerAsync(_arg);
            }
        }

        /// <summary>
        /// When Read is false, a nonzero Mode sends TEST_SET and zero sends TEST_CLEAR, followed by
        /// a wait. The state read then runs on both paths. Example: Mode 1 with Read false sends
        /// SET, waits, reads and waits, so every write is followed by a fresh read of the state.
        /// </summary>
        private void test_mode_routine(object sender, DoWorkEventArgs e)
        {
            test_mode_worker_arg _arg = (test_mode_worker_arg)e.Argument;
            if (_arg.Read == false)
            {
                if (_arg.Mode!=0)
                {
                    command_req(_arg.Device, (int)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_TEST_SET, 0);
                }else
                    command_req(_arg.Device, (int)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_TEST_CLEAR, 0);
                
                // The wait separates the command's answer from the answer to the state read that
                // follows.
                WaitForAnsw();
            }
            read_61850_test_mode_state_req(_arg.Device);
            WaitForAnsw();
        }

        /// <summary>
        /// Follows the same pattern as test_mode_routine, but uses the server SIM_PUB set and clear
        /// commands and the sim-pub state read.
        /// </summary>
        private void simPub_mode_routine(object sender, DoWorkEventArgs e)
        {
            test_mode_worker_arg _arg = (test_mode_worker_arg)e.Argument;
            if (_arg.Read == false)
            {
                if (_arg.Mode != 0)
                {
                    command_req(_arg.Device, (int)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_SIM_PUB_SET, 0);
                }
                else
                    command_req(_arg.Device, (int)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_SIM_PUB_CLEAR, 0);

                WaitForAnsw();
            }
            read_61850_simPub_mode_state_req(_arg.Device);
            WaitForAnsw();
        }

        /// <summary>
        /// Follows the same pattern, using the client SIM_RCV commands. A nonzero Mode sends
        /// SIM_RCV_WRITE and zero sends SIM_RCV_CLEAR.
        /// </summary>
        private void simRcv_mode_routine(object sender, DoWorkEventArgs e)
        {
            test_mode_worker_arg _arg = (test_mode_worker_arg)e.Argument;
            if (_arg.Read == false)
            {
                if (_arg.Mode != 0)
                {
                    command_req(_arg.Device, (int)Defs61850_2.command_type.COMMAND_TYPE_61850_CLIENT_SIM_RCV_WRITE, 0);
                }
                else
                    command_req(_arg.Device, (int)Defs61850_2.command_type.COMMAND_TYPE_61850_CLIENT_SIM_RCV_CLEAR, 0);

                WaitForAnsw();
            }
            read_61850_simRcv_mode_state_req(_arg.Device);
            WaitForAnsw();
        }
        
        /// <summary>
        /// Passes command and param to the worker unchanged. The worker sends them and then reads
        /// back the server imitate-status context.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_COMMAND_SEND)]
        public void IEC61850_CommandSend(t_request_manager_req_holder_type _holder, byte dev_addr, ushort command, ushort param)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_COMMAND_SEND;
                Worker.ReqHolder = _holder;
                iec61850_command_worker_arg _arg = new iec61850_command_worker_arg()
                {
                    Device = dev_addr,
                    Command = command,
                    Param = param
                };

                _progress_desc = "Отправка команды";
                ReloadWorker(new DoWorkEventHandler(iec61850_command_send));
                Worker.RunWorkerAsync(_arg);
            }
        }

        private void iec61850_command_send(object sender, DoWorkEventArgs e)
        {
            iec61850_command_worker_arg _arg = (iec61850_command_worker_arg)e.Argument;
            command_req(_arg.Device, _arg.Command, _arg.Param);
            WaitForAnsw();
            // Whichever command was sent, the IMITATE_STATUS sub-file of the server context is
            // read afterwards.
            read_dev_context_req(_arg.Device, (int)Defs61850_2.fileId_context.FILEID_SERVER, (int)Defs61850_2.fileSubId_server.FILESUBID_SERVER_IMITATE_STATUS);
            WaitForAnsw();
        }

        /// <summary>
        /// dev_addr is boxed as a byte, and read_test_results checks that type before unboxing it.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_READ_TEST_RESULTS)]
        public void ReadTestResults(t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_READ_TEST_RESULTS;
                Worker.ReqHolder = _holder;

                _progress_desc = "Запрос результатов теста";
                ReloadWorker(new DoWorkEventHandler(read_test_results));
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        private void read_test_results(object sender, DoWorkEventArgs e)
        {
            byte _dev_addr = 0;
            // Any argument other than a boxed byte leaves the address at 0, so the statistics read
            // goes to address 0 instead of failing on a cast.
            if (e.Argument.GetType() == typeof(byte))
                _dev_addr = (byte)e.Argument;

            read_dev_context_req(_dev_addr, (int)Defs61850_2.fileId_context.FILEID_STATISTICS, 0);
            WaitForAnsw();
            // Progress jumps straight to 100 because this routine makes only one request.
            Worker.ReportProgress(100);
        }


        /// <summary>
        /// log_type selects which monitoring request get_device_monitoring_result sends. Both bytes
        /// travel in a two-element array, [dev_addr, log_type].
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_READ_MODULE_INFO)]
        public void Read61850StatusInfo(t_request_manager_req_holder_type _holder, byte dev_addr, byte log_type)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_READ_MODULE_INFO;
                Worker.ReqHolder = _holder;

                _progress_desc = "Чтение состояния модуля:" + log_type.ToString();
                ReloadWorker(new DoWorkEventHandler(get_device_monitoring_result));
                byte[] _arg = { dev_addr, log_type };
                Worker.RunWorkerAsync(_arg);
            }

        }

        /// <summary>
        /// Maps logType to requests. Case 1 sends debug_read_req with 0. Cases 2, 3 and 5 send one
        /// get_bridge_monitoring_info_req, with 1, 7 and 6 respectively. Case 4 sends four
        /// interface-stat requests in turn. Any other value sends nothing. The routine returns
        /// right after the last send of each case, without calling WaitForAnsw.
        /// </summary>
        public void get_device_monitoring_result(object sender, DoWorkEventArgs e)
        {
            byte addr = ((byte[])e.Argument)[0];
            byte logType = ((byte[])e.Argument)[1];
            switch (logType)
            {
                case 1:
                    debug_read_req(addr, 0);
                    break;
                case 2:
                    get_bridge_monitoring_info_req(addr, 1);
                    break;
                case 3:
                    get_bridge_monitoring_info_req(addr, 7);
                    break;
                case 4:
                    get_bridge_monitoring_info_req(addr, (int)Defs61850_2.INTERFACE_STAT.INTERFACE_STAT_NET_CONFIG);
                    // The waits between the four requests of case 4 let each answer arrive before
                    // the next request is sent.
                    WaitForAnsw();
                    get_bridge_monitoring_info_req(addr, (int)Defs61850_2.INTERFACE_STAT.INTERFACE_STAT_NET_ETH1_DIAG);
                    WaitForAnsw();
                    get_bridge_monitoring_info_req(addr, (int)Defs61850_2.INTERFACE_STAT.INTERFACE_STAT_NET_ETH2_DIAG);
                    WaitForAnsw();
                    get_bridge_monitoring_info_req(addr, (int)Defs61850_2.INTERFACE_STAT.INTERFACE_STAT_NET_SFP_DIAG);
                    break;
                case 5:
                    get_bridge_monitoring_info_req(addr, 6);
                    break;

            }
        }
        #endregion

        #region   FILE_SERVICES_HANDLERS

        /// <summary>
        /// Starts file_service_fileDirectory_req with the address boxed as a byte, which that
        /// routine unboxes with a direct (byte) cast.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_FILE_SERVICE)]
        public void FileServiceDirectoryRequest(t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_FILE_SERVICE;
                Worker.ReqHolder = _holder;

                _progress_desc = "Чтение списка файлов";
                ReloadWorker(new DoWorkEventHandler(file_service_fileDirectory_req));
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        /// <summary>
        /// Reads the device file list in pages. The first request uses 160, and the answer handler
        /// clears FileNameList for that value. Each later request uses 161 with the last received
        /// name. The loop stops once a request adds no names.
        /// </summary>
        public void file_service_fileDirectory_req(object sender, DoWorkEventArgs e)
        {
            file_service_req((byte)e.Argument, 1, 160);
            WaitForAnsw();
            Worker.ReportProgress(10);
            int l;
            do
            {
                // l holds the list count before the request, and the loop repeats while the answer
                // grew the list. Example: with 10 names, an answer that adds 5 gives 15 > 10, so
                // the loop runs again; the next answer adds 0 and the loop ends.
                l = device.FileNameList.Count;
                // If the first answer leaves the list empty, there is no last name to continue
                // from, so no request is sent and the loop ends at once.
                if(l>0)
                {
                    file_service_req((byte)e.Argument, 1, 161, device.FileNameList[device.FileNameList.Count-1].name);
                    WaitForAnsw();
                    // Progress is the old count over the new count, so it approaches 100 as the
                    // pages shrink. Example: 10 of 15 gives 100*10/15 = 66 in integer division.
                    Worker.ReportProgress(100 * l / device.FileNameList.Count);
                }
            }while(l < device.FileNameList.Count);
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Packs the address and filename into an object[], which file_service_readFile_req unpacks
        /// by index.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_FILE_SERVICE)]
        public void FileServiceReadFileRequest(t_request_manager_req_holder_type _holder, byte dev_addr, string filename)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_FILE_SERVICE;
                Worker.ReqHolder = _holder;

                _progress_desc = "Чтение файла: " + filename;
                ReloadWorker(new DoWorkEventHandler(file_service_readFile_req));
                object[] _arg = new object[] { dev_addr, filename };
                Worker.RunWorkerAsync(_arg);
            }
        }

        /// <summary>
        /// Reads one file in three steps. Step 2 sends the name, and its answer creates the local
        /// file and sets the size. Step 3 repeats to fetch chunks, which the answer handler appends
        /// while advancing readPosition. Step 4 finishes, and its answer sets the entry's status to
        /// 2. The chunk loop runs at least once, even for a size of 0.
        /// </summary>
        public void file_service_readFile_req(object sender, DoWorkEventArgs e)
        {
            file_service_req((byte)((object[])e.Argument)[0], 2, 0, (string)((object[])e.Argument)[1]);
            WaitForAnsw();
            Worker.ReportProgress(10);
            do
            {
                file_service_req((byte)((object[])e.Argument)[0], 3, 0);
                // req_cntr counts chunk requests sent, while the answer handler counts received
                // chunks in rx_cntr.
                device.ReadFile.req_cntr++;
                WaitForAnsw();
                // The 100L long product keeps the percentage from overflowing int for large files,
                // and a size of 0 reports 100 instead of dividing by zero. Example: 3000 of 12000
                // bytes gives 25.
                Worker.ReportProgress(device.ReadFile.info.size > 0
                    ? (int)(100L * device.ReadFile.readPosition / device.ReadFile.info.size)
                    : 100);
            } while (device.ReadFile.readPosition < device.ReadFile.info.size);

            // Sent once, after readPosition has reached the size.
            file_service_req((byte)((object[])e.Argument)[0], 4, 0);
            WaitForAnsw();
            Worker.ReportProgress(100);
        }
        #endregion

        #region   LOG_SERVICES_HANDLERS
        /// <summary>
        /// dev_addr widens to ushort so that all three values fit in one ushort[]. get_bridge_log
        /// narrows it back to byte.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_LOG_SERVICE)]
        public void ReadDeviceLog(t_request_manager_req_holder_type _holder, byte dev_addr, ushort log_type, ushort last_id)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_LOG_SERVICE;
                Worker.ReqHolder = _holder;

                _progress_desc = "Чтение лога устройства:" + log_type.ToString();
                ReloadWorker(new DoWorkEventHandler(get_bridge_log));

                ushort[] _arg = new ushort[] { dev_addr, log_type, last_id };
                Worker.RunWorkerAsync(_arg);
            }
        }

        /// <summary>
        /// Sends one log request with log_type and last_id and waits for the answer. Console lines
        /// mark the start and end of the exchange.
        /// </summary>
        public void get_bridge_log(object sender, DoWorkEventArgs e)
        {
            byte addr = (byte)((ushort[])e.Argument)[0];
            ushort log_type = ((ushort[])e.Argument)[1];
            ushort last_id = ((ushort[])e.Argument)[2];
            Console.WriteLine(@"<-- Start sending log req" + log_type.ToString() + @" " + last_id.ToString());
            get_bridge_log_req(addr, log_type, last_id);
            WaitForAnsw();
            Console.WriteLine(@"<-- Finish sending log req" + log_type.ToString() + @" " + last_id.ToString());
        }
        #endregion

        #region   AUTOMATIC_17_HANDLERS
        /// <summary>
        /// Replaces whatever the launcher was running with two queued actions for dev_addr under
        /// the same holder: the firmware version read, then the server-context settings read.
        /// _onEndWork is added without first being removed, so passing the same delegate on
        /// repeated calls subscribes it once per call.
        /// </summary>
        public void OnStart61850ContextRead(t_request_manager_req_holder_type _holder,
                                            byte dev_addr,
                                            ActionLauncher.OnEndWorkDelegate _onEndWork)
        {
            // Stop and Clear run before the new actions are added, so actions from an earlier
            // sequence are not mixed into this one.
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.IEC_61850_DEVICE_FIRMWARE_VER_READ, new object[] { _holder, dev_addr }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.IEC_61850_SETTINGS_RD, new object[] { _holder, dev_addr, (ushort)BI2_settings_req_id.SETTINGS_TYPE_61850_SERVER_CTX }, null, null);
            if(_onEndWork!=null)
                Launcher.OnEndWork += _onEndWork;

            // The holder and address are kept in shared fields while the launcher runs the queued
            // actions.
            _launcher_req_holder = _holder;
            _fw_process_addr = dev_addr;

            Launcher.Start();
        }

        #endregion

        #region   LOG_SERVICES_SETTINGS

        /// <summary>
        /// Runs ReadDeviceLog through the launcher as its only action. The object[] order matches
        /// that method's parameters: holder, address, log type, id.
        /// </summary>
        public void DeviceLogRead(t_request_manager_req_holder_type _holder,
                                  byte dev_addr, ushort log_type, ushort id,
                                  ActionLauncher.OnEndWorkDelegate _onEndWork)
        {
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.IEC_61850_DEVICE_LOG_SERVICE, new object[] { _holder, dev_addr, log_type, id }, null, null);
            if (_onEndWork != null)
            {
                // Removing the delegate before adding it keeps it subscribed once, even when this
                // method is called repeatedly with the same handler.
                Launcher.OnEndWork -= _onEndWork;
                Launcher.OnEndWork += _onEndWork;
            }
            _launcher_req_holder = _holder;
            _fw_process_addr = dev_addr;

            Launcher.Start();
        }

        #endregion

        #region   BOOTLOADER

        /// <summary>
        /// Queues two launcher actions in order: a read of the SETTINGS_TYPE_MODE settings, then a
        /// write of the settings types in device_mode_setting, which holds only
        /// SETTINGS_TYPE_CONFIG.
        /// </summary>
        public void RunBootloader(t_request_manager_req_holder_type _holder, byte dev_addr, Boolean updSettings)
        {
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.IEC_61850_SETTINGS_RD, new object[] { _holder, dev_addr, (ushort)BI2_settings_req_id.SETTINGS_TYPE_MODE }, null, null);
            var device_mode_setting = new List<Device_t.BI2_settings_types>() {
                Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG,
            };
            // The write action takes its arguments as holder, settings list, address. The read
            // actions take the address second.
            Launcher.AddAction(this, t_req_worker_handler_type.IEC_61850_SETTINGS_WR, new object[] { _holder, device_mode_setting, dev_addr }, null, null);

            _launcher_req_holder = _holder;
            _fw_process_addr = dev_addr;

            Launcher.Start();
        }

        #endregion
        #endregion

        #region REQ_ANSW_HANDLE
        /// <summary>
        /// Takes the current answer frame from Client and logs its source and type. For checked
        /// frames, it dispatches on frame.type and then, for FILE_REQUEST and LOG_REQUEST_EXT, on
        /// frame.addr. Unchecked frames are only logged: they skip AnswReceived and leave Mode
        /// unchanged.
        /// </summary>
        private void Controller_61850_CommClientDevAnswerProcessing(comm_client.pc2device_frame _frame)
        {
            comm_client.pc2device_frame frame = Client.get_answer();
            byte[] data = GetDataFromFrame(frame);
            DataStorageKey StorageKey = new DataStorageKey(frame.to_device);
            // answer_req keeps the frame for branches below, such as the bridge address test on
            // DEBUG_READ.
            answer_req = frame;
            var view_up_req = false;
            
            string msg_txt = "--> From 0x"+frame.to_device.ToString()+" type " + frame.type.ToString();
            Console.WriteLine(msg_txt);
            Client.Log.AddMessage(LogMessage.MessageTypes.DEBUG, msg_txt, DateTime.Now);
            if (frame.Checked)
            {
                switch (frame.type)
                {
                    case (byte)comm_client.eCommPc2DevMsgTypes.LOG_REQUEST:
                    case (byte)comm_client.eCommPc2DevMsgTypes.EVENTS_REQUEST:
                        Controller_61850_events_req_answ_processing(data, (byte)_frame.addr);
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.DEBUG_READ:
                        // Debug data is decoded only when the answer's addr equals the bridge
                        // address; any other address passes through without decoding.
                        if (answer_req.addr == (byte)Defs61850_2.device_addrs.BRIDGE)
                            Controller_61850_debug_read_req_answ_processing(data);
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.FILE_REQUEST:
                        // For FILE_REQUEST answers, frame.addr carries the file id and selects the
                        // decoder. frame.param is passed on where a decoder needs it.
                        switch (frame.addr)
                        {
                            case (byte)Defs61850_2.fileId.FILEID_BI2_SETTINGS:
                                bi2_settings_read_req_answ_processing(data, (Device_t.BI2_settings_types)frame.param, frame.to_device);
                                break;

                            case (byte)Defs61850_2.fileId.FILEID_SUBSTITUTION:
                                Controller_61850_subs_read_req_answ_processing(data, frame.param);
                                break;

                            case (byte)Defs61850_2.fileId.FILEID_TEST_MODE:
                                Controller_61850_test_state_read_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.fileId.FILEID_TEST_MODE_SIM_PUB:
                                Controller_61850_simPub_state_read_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.fileId.FILEID_TEST_MODE_SIM_RCV:
                                Controller_61850_simRcv_state_read_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.fileId.FILEID_62351SUBS_COLL:
                                Controller_61850_subs_cmd_read_req_answ_processing(data, frame.param);
                                break;
                            case (byte)Defs61850_2.fileId.FILEID_UPDATE_FIRMWARE_INFO:
                                Controller_61850_fw_version_read_req_answ_processing(data, frame.to_device);
                                break;
                            case (byte)Defs61850_2.fileId.FILEID_STATISTICS:
                                Controller_61850_test_results_req_answ_processing(data);
                                break;
                            case (byte)Defs61850_2.fileId.FILEID_PROT_104_SETTINGS:
                                break;
                            case (byte)Defs61850_2.fileId.FILEID_SERVER_ANALOG_SIGNALS:
                                break;
                        }
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.FILE_PART_WRITE:
                        // For FILE_PART_WRITE answers, frame.addr is cast to a settings type
                        // rather than a file id.
                        Controller_61850_settings_partial_req(data, (Device_t.BI2_settings_types)frame.addr, frame.param);
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.FIRMWARE_READ:
                        // The first four payload bytes are read as the flash address. That address
                        // is stored as the current read address and passed to SetFlashStartAddr
                        // along with the frame's addr and param bytes.
                        uint flash_addr = BitConverter.ToUInt32(GetDataFromFrame(frame), 0);
                        device.FirmwareInProcess.CrrntReadedFlashAddr = flash_addr;
                        device.FirmwareInProcess.SetFlashStartAddr((byte)frame.addr, (byte)frame.param, flash_addr);
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.BOOTLOADER_COMMAND_EXEC:
                        // data[0] is stored as the current execution area on the in-process
                        // firmware. If a Firmware is stored for the source address, the value is
                        // copied there and written back with Set.
                        if (data != null)
                        {
                            device.FirmwareInProcess.CrrntExeArea = data[0];
                            Firmware firmware = device.DevFirmware.Get(new DataStorageKey(frame.to_device));
                            if (firmware != null)
                            {
                                firmware.CrrntExeArea = data[0];
                                device.DevFirmware.Set(new DataStorageKey(frame.to_device), firmware);
                            }
                        }
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.FIRMWARE_INFO_READ:
                        // The answer is matched to its request by decoding the sent request's
                        // data, current_req, into t_fw_read_args. Only reads that started at one
                        // of the two header addresses are handled as header answers; all other
                        // reads are ignored here.
                        var fw_read_cmd_arg = (t_fw_read_args)CommonUtils.MarshallArrayToStruct(current_req.data, typeof(t_fw_read_args));
                        if (fw_read_cmd_arg.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart
                            || fw_read_cmd_arg.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                        {
                            if (data != null)
                            {
                                // The payload bytes are decoded into t_header_struct. The
                                // request's start address decides whether Header1 or Header2 is
                                // filled.
                                var fw_hdr = (t_header_struct)CommonUtils.MarshallArrayToStruct(data, typeof(t_header_struct));
                                if (fw_read_cmd_arg.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart)
                                {
                                    device.FirmwareInProcess.Header1 = fw_hdr;
                                }
                                else if (fw_read_cmd_arg.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                                {
                                    device.FirmwareInProcess.Header2 = fw_hdr;
                                }
                                device.FirmwareInProcess.BytesReaded += (uint)data.Length;
                                // Stores a new Firmware built from the in-process state under the
                                // source address, then requests a refresh of the firmware view.
                                device.DevFirmware.Set(new DataStorageKey(frame.to_device), new Firmware(device.FirmwareInProcess));
                                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_types_fw);
                            }
                        }
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.FIRMWARE_WRITE:
                        break;

                    case 0x8D://FLASH_VERIFY_BY_STRING_REQ
                        // The verify result is true only when frame.param equals
                        // ACK_FW_VERIFY_SUCC; any other param stores false.
                        device.FirmwareInProcess.VerifyResult = frame.param == (byte)comm_client.t_command_param_DEV2PC.ACK_FW_VERIFY_SUCC;
                        break;

                    
                    case (byte)comm_client.eCommPc2DevMsgTypes.TIME:
                        int cp56sz = Marshal.SizeOf(device.dev_time_BCD);
                        // Source addresses of 128 and above update the bridge clock, and lower
                        // ones update the device clock. Both paths decode the payload as a CP56
                        // time struct and convert it to DateTime.
                        if (frame.to_device >= 128)
                        {
                            device.bridge_time_BCD = (sCP56)CommonUtils.MarshallArrayToStruct(data, typeof(sCP56));
                            device.bridge_time = CommonUtils.GetDateTimeFromCP56(device.bridge_time_BCD);
                        }
                        else
                        {
                            device.dev_time_BCD = (sCP56)CommonUtils.MarshallArrayToStruct(data, typeof(sCP56));
                            device.dev_time = CommonUtils.GetDateTimeFromCP56(device.dev_time_BCD);
                        }
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.LOG_REQUEST_EXT:
                        // For LOG_REQUEST_EXT answers, frame.addr is the log type. Types with no
                        // decoder here still reach AnswReceived below.
                        switch (frame.addr)
                        {
                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_MCU_COMM:
                                Controller_61850_log_mcuComm_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_MCU_I2C_IO:
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_MCU_BI2_CMN:
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_MCU_BI2_SRV:
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_IEC60870_MASTER:
                                Controller_61850_log_client60870_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_TIME_SRC_GNSS:
                                Controller_61850_log_timeSource_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_NTP:
                                Controller_61850_log_ntp_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_BD_DEVIECES:
                                Controller_61850_log_device_req_answ_processing(data, frame.to_device);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_RS485:
                                Controller_61850_log_rs485_state_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_RS232_M:
                                Controller_61850_log_rs232_state_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_TIME_SRC_PPS:
                                Controller_61850_log_pps_state_req_answ_processing(data);
                                break;

                            case (byte)Defs61850_2.device_logs_types.LOG_T_STATE_ETH_PHY:
                                Controller_61850_log_eth_phy_state_req_answ_processing(data);
                                break;
                        }
                        break;
                    case (byte)comm_client.eCommPc2DevMsgTypes.FILE_DIR_READ:
                        Controller_61850_fileservice_req_answ_processing(data, frame.addr, frame.param);
                        break;

                    case (byte)comm_client.eCommPc2DevMsgTypes.LOG_REQUEST_EXT2:
                        Controller_61850_devLog_req_answ_processing(data, frame.addr, frame.param);
                        break;
                }//switch

                // For every checked frame, including types with no matching case, the answer is
                // signalled and Mode returns to ready.
                if (!view_up_req)
                {
                    AnswReceived();
                    Mode = t_mode.ready;
                }//if

            }
        }
        /// <summary>
        /// Splits the payload into consecutive 4-byte uints and ignores trailing bytes past a
        /// multiple of 4. Example: 10 bytes give 2 values, read from offsets 0 and 4. A null or
        /// empty payload keeps the old array, but the monitoring refresh is still requested.
        /// </summary>
        private void Controller_61850_log_mcuComm_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                device.Logs_61850.MCU_Comm_xchange_state = new uint[_frame_data.Length / sizeof(uint)];
                for (int idx = 0; idx < device.Logs_61850.MCU_Comm_xchange_state.Length; idx++)
                {
                    device.Logs_61850.MCU_Comm_xchange_state[idx] = BitConverter.ToUInt32(_frame_data, idx * sizeof(uint));
                }
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }
        /// <summary>
        /// type selects the step. Type 1 decodes a directory page, 2 creates the local file and
        /// stores the size, 3 appends a chunk, and 4 sets the entry's final status. A type-1 page
        /// with param 160 clears the list first.
        /// </summary>
        private void Controller_61850_fileservice_req_answ_processing(byte[] _frame_data,ushort type,ushort param)
        {
            switch(type)
            {
                case 1:
                    if (param == 160)
                        device.FileNameList.Clear();
                    if (_frame_data != null && _frame_data.Length != 0)
                    {
                        int _off = 0;
                        // Each entry is a visible-string tag, a length byte and an ASCII name. It
                        // may be followed by an integer tag with a 4-byte size, and then by a
                        // relative-time element that is skipped by its length. Parsing stops at
                        // the first byte that is not a visible-string tag. Example: tag, 3, "abc"
                        // reads the name from offset 2 and moves _off to 5; an integer tag there
                        // puts the size read at 7 and leaves _off at 11.
                        while (_off < _frame_data.Length)
                        {
                            if (_frame_data[_off] == (int)ASN1.TAG_ASN1_VISIBLE_STRING)
                            {


                                Device_t.FileInfo fileinfo = new Device_t.FileInfo();
                                fileinfo.name = Encoding.ASCII.GetString(_frame_data, _off + 2, _frame_data[_off + 1]);
                                _off += _frame_data[_off + 1] + 2;

                                if (_frame_data[_off] == (int)ASN1.TAG_ASN1_INTEGER)
                                {
                                    // The integer's length byte is skipped, not read, and the size
                                    // is always taken as 4 bytes.
                                    _off += 2;
                                    fileinfo.size = BitConverter.ToUInt32(_frame_data, _off);
                                    _off += 4;
                                }

                                if (_frame_data[_off] == (int)ASN1.TAG_ASN1_RELALIVE_TIME)
                                {
                                    _off += _frame_data[_off + 1] + 2;
                                }
                                // A listed entry gets status 1 and flag bit 0. The read steps
                                // later set bit 1 and status 3, then status 2.
                                fileinfo.status = 1;
                                fileinfo.flags |= 0b1;
                                device.FileNameList.Add(fileinfo);
                            }else
                            {
                                break;
                            }
                        }
                    }
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_filelist);
                    break;
                case 2:
                    // FileMode.Create creates or truncates the local file, so the chunks appended
                    // in case 3 start from an empty file.
                    using (var fs = new FileStream(device.ReadFile.filepath, FileMode.Create))
                    {
                        fs.Close();
                    }
                    // The first four payload bytes give the remote file size, which the read loop
                    // compares against readPosition. readPosition restarts at 0.
                    device.ReadFile.info.size = BitConverter.ToUInt32(_frame_data, 0);
                    device.ReadFile.readPosition = 0;
                    // fileIndex must point at the FileNameList entry being read. That entry is
                    // marked with status 3 while the read is in progress.
                    device.FileNameList[device.ReadFile.fileIndex].flags |= 0b10;
                    device.FileNameList[device.ReadFile.fileIndex].status = 3;
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_filefields);
                    break;
                case 3:
                    
                    // Each chunk is appended in the order it arrives. readPosition grows by the
                    // chunk length, which ends the caller's loop once it reaches the size.
                    using (var fs = new FileStream(device.ReadFile.filepath, FileMode.Append))
                    {
                         fs.Write(_frame_data, 0, _frame_data.Length);
                         device.ReadFile.rx_cntr++;
                         fs.Close();
                    }
                    device.ReadFile.readPosition += (uint)_frame_data.Length;
                    break;
                case 4:
                    device.FileNameList[device.ReadFile.fileIndex].flags |= 0b10;
                    // Status 2 marks the entry as finished after the final step.
                    device.FileNameList[device.ReadFile.fileIndex].status = 2;
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_filefields);
                    break;
            }
        }

        /// <summary>
        /// Replaces the time-source state with the payload decoded as DevState_TimeSource_t. A null
        /// or empty payload keeps the previous state, and the refresh is requested either way.
        /// </summary>
        private void Controller_61850_log_timeSource_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                int sz = Marshal.SizeOf(device.Logs_61850.timesource);
                device.Logs_61850.timesource = (Device_t.DevState_TimeSource_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_TimeSource_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }
        /// <summary>
        /// Answers from DEV_ADDR_CLOUD fill slave_info, and answers from every other source fill
        /// master_info; both use the same struct type.
        /// </summary>
        private void Controller_61850_log_device_req_answ_processing(byte[] _frame_data,byte src_addr)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                if(src_addr != (byte)Defs61850_2.device_addrs.DEV_ADDR_CLOUD)
                {
                    int sz = Marshal.SizeOf(device.Logs_61850.master_info);
                    device.Logs_61850.master_info = (Device_t.DevState_Device_Info_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_Device_Info_t));
                }
                else
                {
                    int sz = Marshal.SizeOf(device.Logs_61850.slave_info);
                    device.Logs_61850.slave_info = (Device_t.DevState_Device_Info_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_Device_Info_t));
                }
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_devices);
        }

        /// <summary>
        /// Replaces the NTP state with the decoded payload, or keeps the previous state when the
        /// payload is empty.
        /// </summary>
        private void Controller_61850_log_ntp_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                int sz = Marshal.SizeOf(device.Logs_61850.ntp);
                device.Logs_61850.ntp = (Device_t.DevState_NTP_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_NTP_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }

        /// <summary>
        /// Replaces the IEC 60870 master state with the decoded payload, or keeps the previous
        /// state when the payload is empty.
        /// </summary>
        private void Controller_61850_log_client60870_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                int sz = Marshal.SizeOf(device.Logs_61850.client60870);
                device.Logs_61850.client60870 = (Device_t.DevState_master60870_Info_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_master60870_Info_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }

        /// <summary>
        /// Replaces the RS-485 statistics, decoded with the same struct type as the RS-232
        /// statistics.
        /// </summary>
        private void Controller_61850_log_rs485_state_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                int sz = Marshal.SizeOf(device.Logs_61850.rs485_stats);
                device.Logs_61850.rs485_stats = (Device_t.DevState_rs_Info_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_rs_Info_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }
        /// <summary>
        /// Replaces the RS-232 statistics, decoded with the same struct type as the RS-485
        /// statistics.
        /// </summary>
        private void Controller_61850_log_rs232_state_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                int sz = Marshal.SizeOf(device.Logs_61850.rs232_stats);
                device.Logs_61850.rs232_stats = (Device_t.DevState_rs_Info_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_rs_Info_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }

        /// <summary>
        /// Replaces the PPS statistics with the decoded payload; a null or empty payload keeps the
        /// old values.
        /// </summary>
        private void Controller_61850_log_pps_state_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                int sz = Marshal.SizeOf(device.Logs_61850.pps_stats);
                device.Logs_61850.pps_stats = (Device_t.DevState_pps_Info_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_pps_Info_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }

        /// <summary>
        /// Replaces the Ethernet PHY statistics with the decoded payload; a null or empty payload
        /// keeps the old values.
        /// </summary>
        private void Controller_61850_log_eth_phy_state_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length != 0)
            {
                int sz = Marshal.SizeOf(device.Logs_61850.eth_stats);
                device.Logs_61850.eth_stats = (Device_t.DevState_eth_Info_t)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.DevState_eth_Info_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }

        #endregion
        #endregion
        #endregion
    }
}
