/*
 * Runs request sequences for ERM devices on a BackgroundWorker: test start and end commands, test
 * init, reading reaction results, reading and writing the comm matrix, and writing one device's
 * settings. Each public method starts work only when Worker is idle. It sets DoWorkHandler (and
 * often ReqHolder), swaps in its DoWork body through ReloadWorker and passes its argument to
 * RunWorkerAsync; when the worker is busy, the call does nothing. Each worker body uses the same
 * exchange: send one request, block in WaitForAnsw, then read the shared answer_req field, so
 * requests go out strictly one at a time. Progress goes out through Worker.ReportProgress together
 * with the _progress_desc text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using CommClassLib.Device;
using static CommClassLib.Device.Device_t;

using CommClassLib.Comm_client;
using CommClassLib.Utils;

using CommClassLib.Reflection;
using static CommClassLib.Utils.CommonUtils;

#pragma warning disable SYSLIB0004
namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {

        /// <summary>
        /// Starts the test init pass over all ERM devices; ctrl_struct is passed to the worker so
        /// its holder reaches each request.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.ERM_DEV_TEST_INIT)]
        public void DevSingleCmdInit(DevAddAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_TEST_INIT;
                this.Worker.ReqHolder = ctrl_struct.holder;
                // The DoWork body is swapped in before RunWorkerAsync so that the worker runs this
                // job rather than the previous one.
                ReloadWorker(dev_test_single_cmd_init);
                this.Worker.RunWorkerAsync(ctrl_struct);
            }

        }

        /// <summary>
        /// Worker body for test init. It first checks that the line answers by reading the key
        /// state at address 0. It then sends the test init request to each ERM address in turn,
        /// removing an address only once its answer reports exec_state_ok.
        /// </summary>
        void dev_test_single_cmd_init(object sender, DoWorkEventArgs e)
        {
            DevAddAndReqHolderStruct arg = (DevAddAndReqHolderStruct)e.Argument;

            List<byte> dev_add_list = this.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            // The counter is shared by both stages and reset after every success, so each step
            // gets its own retry budget.
            byte repeat_counter = 0; //счетчик количества запросов для текущего устройства

            bool exit_while = false; // устанафливается если превышено количество запросов 

            // The outer loop only waits for Mode to become ready, spinning without a pause until
            // then; once ready, one full pass runs and the break at its end leaves the loop.
            while (!Worker.CancellationPending && !exit_while)
            {

                if (this.Mode == t_mode.ready)
                {
                    //запрос на состояние КБНТ 
                    while (true)
                    {
                        // The answer type, not its parameter, decides whether the line is in sync.
                        this.read_cbnt_key_state_req(0, arg.holder);
                        WaitForAnsw();
                        //синхронность в линии есть
                        if (answer_req.type == (byte)comm_client.t_req_answ_type.type_answ)
                        {
                            repeat_counter = 0;
                            break;
                        }
                        //превышен лимит запросов
                        else if (++repeat_counter > 3)
                        {
                            // Reached on the fourth consecutive miss, because the counter is
                            // pre-incremented before the compare with 3: misses 1, 2 and 3 send
                            // the request again.
                            exit_while = true;
                            break;
                        }
                    }

                    //опрос устройств
                    while (dev_add_list.Count > 0)
                    {

                        // Always works on the head of the list, so a failing device is retried
                        // before any later device is tried.
                        write_dev_test_init_req(dev_add_list[0], arg.holder);
                        WaitForAnsw();

                        if (answer_req.param == (byte)t_answ_state.exec_state_ok)
                        {
                            dev_add_list.RemoveAt(0);
                            // Clears the result so an ok left from this device's answer is not
                            // read as the next device's answer.
                            answer_req.param = 0;
                            repeat_counter = 0;
                        }

                        else
                        {
                            // Pauses 200 ms before counting the miss, so four misses cost 800 ms
                            // of sleep plus their answer waits before the job stops.
                            Thread.Sleep(200);
                            if (++repeat_counter > 3)
                            {
                                exit_while = true;
                                break;
                            }
                        }
                    }

                    // Leaves the outer loop after one pass, whether or not every device answered.
                    break;
                }
            }

        }

        /// <summary>
        /// Starts the test-start command for all ERM devices; the worker body never reads its
        /// argument, so only the holder from ctrl_struct matters.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.ERM_DEV_EVENT_TEST_START_WRITE)]
        public void ERMDevEventAboutTestStartWrite(DevAddAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_EVENT_TEST_START_WRITE;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(erm_dev_event_about_test_start_write);
                this.Worker.RunWorkerAsync(ctrl_struct);
            }

        }
        /// <summary>
        /// Sends the start_test_mode command to each ERM address. Unlike test init, there is no
        /// line check first. An answer of wrong_state counts as done, so a device reporting it is
        /// dropped from the list just like one reporting exec_state_ok.
        /// </summary>
        void erm_dev_event_about_test_start_write(object sender, DoWorkEventArgs e)
        {
            List<byte> dev_add_list = this.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            byte repeat_counter = 0; //счетчик количества запросов для текущего устройства

            bool exit_while = false; // устанафливается если превышено количество запросов    


            while (!Worker.CancellationPending && !exit_while)
            {
                if (this.Mode == t_mode.ready)
                {
                    //опрос устройств
                    while (dev_add_list.Count > 0)
                    {

                        // command_req gets the target address, the command code and the mode
                        // value.
                        command_req(dev_add_list[0], (byte)t9_t_commands.t9c_comm, (byte)normal_work_mode.start_test_mode);
                        WaitForAnsw();

                        if (answer_req.param == (byte)t_answ_state.exec_state_ok || answer_req.param == (byte)t_answ_state.wrong_state)
                        {
                            answer_req.param = 0;
                            dev_add_list.RemoveAt(0);
                            repeat_counter = 0;
                        }

                        else
                        {
                            // Same retry rule as test init: 200 ms pause, and the fourth
                            // consecutive miss ends the whole job.
                            Thread.Sleep(200);
                            if (++repeat_counter > 3)
                            {
                                exit_while = true;
                                break;
                            }
                        }
                    }

                    // One pass only; the outer loop serves just to wait for the ready mode.
                    break;
                }
            }

        }

        /// <summary>
        /// Starts the test-end-ok command for the addresses in ctrl_struct.add rather than for the
        /// network specification list.
        /// </summary>
        public void ERMDevEventAboutTestEndOkWrite(DevAddListAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_OK_WRITE;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(erm_dev_event_about_test_end_ok_write);
                this.Worker.RunWorkerAsync(ctrl_struct);
            }

        }
        /// <summary>
        /// Sends end_test_mode_ok to each address in the caller's list, treating exec_state_ok and
        /// wrong_state as done. Addresses are removed from arg.add as they succeed. After a stop,
        /// the list holds the address that ran out of retries plus those never reached.
        /// </summary>
        void erm_dev_event_about_test_end_ok_write(object sender, DoWorkEventArgs e)
        {
            DevAddListAndReqHolderStruct arg = (DevAddListAndReqHolderStruct)e.Argument;

            byte repeat_counter = 0; //счетчик количества запросов для текущего устройства

            bool exit_while = false; // устанафливается если превышено количество запросов 

            while (!Worker.CancellationPending && !exit_while)
            {
                if (this.Mode == t_mode.ready)
                {
                    //опрос устройств
                    while (arg.add.Count > 0)
                    {

                        command_req(arg.add[0], (byte)t9_t_commands.t9c_comm, (byte)normal_work_mode.end_test_mode_ok);
                        WaitForAnsw();

                        if (answer_req.param == (byte)t_answ_state.exec_state_ok || answer_req.param == (byte)t_answ_state.wrong_state)
                        {
                            answer_req.param = 0;
                            arg.add.RemoveAt(0);
                            repeat_counter = 0;
                        }

                        else
                        {
                            Thread.Sleep(200);
                            if (++repeat_counter > 3)
                            {
                                exit_while = true;
                                break;
                            }
                        }
                    }

                    break;
                }
            }

        }
        /// <summary>
        /// Same as the end-ok starter, but selects the end_test_mode_fail worker.
        /// </summary>
        public void ERMDevEventAboutTestEndFailWrite(DevAddListAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(erm_dev_event_about_test_end_fail_write);
                this.Worker.RunWorkerAsync(ctrl_struct);
            }


        }
        /// <summary>
        /// Mirror of the end-ok worker that sends end_test_mode_fail, with the same rule: a 200 ms
        /// pause per miss, and the fourth consecutive miss stops the job.
        /// </summary>
        void erm_dev_event_about_test_end_fail_write(object sender, DoWorkEventArgs e)
        {
            DevAddListAndReqHolderStruct arg = (DevAddListAndReqHolderStruct)e.Argument;

            byte repeat_counter = 0; //счетчик количества запросов для текущего устройства

            bool exit_while = false; // устанафливается если превышено количество запросов 

            while (!Worker.CancellationPending && !exit_while)
            {
                if (this.Mode == t_mode.ready)
                {

                    //опрос устройств
                    while (arg.add.Count > 0)
                    {

                        command_req(arg.add[0], (byte)t9_t_commands.t9c_comm, (byte)normal_work_mode.end_test_mode_fail);
                        WaitForAnsw();

                        if (answer_req.param == (byte)t_answ_state.exec_state_ok || answer_req.param == (byte)t_answ_state.wrong_state)
                        {
                            answer_req.param = 0;
                            arg.add.RemoveAt(0);
                            repeat_counter = 0;
                        }

                        else
                        {
                            Thread.Sleep(200);
                            if (++repeat_counter > 3)
                            {
                                exit_while = true;
                                break;
                            }
                        }
                    }

                    break;
                }
            }

        }

        /// <summary>
        /// Starts reading the reaction result from every ERM device.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.MX_REACTION_GET)]
        public void DevSingleCmdResultGet(DevAddAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.MX_REACTION_GET;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(dev_test_single_cmd_result_get);
                this.Worker.RunWorkerAsync(ctrl_struct);
            }

        }

        /// <summary>
        /// Reads the reaction data from each ERM address. Success is judged by the answer type
        /// alone. A miss is retried at once with no pause, so four back-to-back misses end the job.
        /// </summary>
        void dev_test_single_cmd_result_get(object sender, DoWorkEventArgs e)
        {
            DevAddAndReqHolderStruct arg = (DevAddAndReqHolderStruct)e.Argument;

            List<byte> dev_add_list = this.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            byte repeat_counter = 0; //счетчик количества запросов для текущего устройства

            bool exit_while = false; // устанафливается если превышено количество запросов 

            while (!Worker.CancellationPending && !exit_while)
            {
                if (this.Mode == t_mode.ready)
                {
                    //опрос устройств
                    while (dev_add_list.Count > 0)
                    {

                        read_mx_reaction_req(dev_add_list[0], arg.holder);
                        WaitForAnsw();

                        //пришел ответ 
                        if (answer_req.type == (byte)comm_client.t_req_answ_type.type_answ)
                        {
                            dev_add_list.RemoveAt(0);
                            repeat_counter = 0;
                        }

                        else
                        {
                            if (++repeat_counter > 3)
                            {
                                exit_while = true;
                                break;
                            }
                        }
                    }

                    break;
                }
            }

        }

        /// <summary>
        /// Starts reading one device's comm matrix; the progress text is built from the device
        /// type, subtype and block number. ReqHolder is not set here.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_GET)]
        public void GetCommMatrixFromDevice(byte _to_device)
        {


            if (!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_GET;
                ReloadWorker(get_comm_mx);
                this._progress_desc = "Получение исполнительной схемы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                this.Worker.RunWorkerAsync(_to_device);


            }
        }

        /// <summary>
        /// Starts the all-device read without setting DoWorkHandler or ReqHolder, so the worker
        /// keeps whatever values were set before.
        /// </summary>
        public void GetCommMatrix ()
        {
            if (!this.Worker.IsBusy)
            {
                ReloadWorker(get_comm_mx_from_all_devices);
                this.Worker.RunWorkerAsync();
            }


        }

        /// <summary>
        /// Starts reading the comm matrix of every ERM device with the given holder; DoWorkHandler
        /// is set to COMM_MX_GET here.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_FROM_ALL_GET)]
        public void GetCommMatrixFromAll(t_request_manager_req_holder_type holder)
        {
            if(!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_GET;
                this.Worker.ReqHolder = holder;
                ReloadWorker(get_comm_mx_from_all_devices);
                this.Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Refreshes the network specification from the master device, then reads each ERM device's
        /// matrix in pieces. The request offset counts structures, not bytes: each answer's payload
        /// length divided by the structure size advances it. A null payload ends one device and
        /// moves on to the next address. With no ERM addresses, nothing after the specification
        /// read is sent and no final progress is reported.
        /// </summary>
        void get_comm_mx_from_all_devices(object sender, DoWorkEventArgs e)
        {
            // Offset of the next request in structures; reset to 0 for each new device.
            ushort dev_comm_mx_len = 0; //в структурах
            byte _to_device = 0;
            // Used as the index into erm_addr of the device being read; it starts at this enum's
            // value and is incremented per device.
            byte dev_name = (byte)t_erm_device_name.ERM;
            Int32 progress_block = 0, progress = 0; //0-100%
            // True here means keep reading; it turns false when the last address has returned no
            // data.
            bool exit_while = true;
            List<byte> erm_addr = new List<byte>();

            _progress_desc = "Получение спецификации сети с устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);

            // The specification is refreshed before the address list is taken below.
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();

            
            erm_addr = this.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
            

            if (erm_addr.Count > 0)
            {
                _to_device = erm_addr[(int)dev_name];
                _progress_desc = "Получение исполнительной схемы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                // The first request asks for offset 0. Its answer is parsed at the top of the
                // loop, so each pass reads the answer to the previous request.
                get_comm_matrix_req(_to_device, dev_comm_mx_len);
                WaitForAnsw();


                while (!Worker.CancellationPending && exit_while)
                {
                    if (this.Mode == t_mode.ready)
                    {
                        // Structure size in bytes, used to turn payload length into a count of
                        // structures.
                        int len = Marshal.SizeOf<t_erm_pa_comm_mx_v2_struct>(new t_erm_pa_comm_mx_v2_struct());

                        byte[] DevCommMx = this.GetDataFromFrame(answer_req);

                        if (DevCommMx != null)
                        {
                            // Integer division: if structures were 32 bytes, a 100-byte payload
                            // would count as 3, and the 4 leftover bytes would not be counted.
                            ushort dev_comm_mx_len_add = (ushort)(DevCommMx.Length / len);
                            dev_comm_mx_len += dev_comm_mx_len_add;

                            get_comm_matrix_req(_to_device, dev_comm_mx_len);
                            // Progress assumes 64 structures per device: an offset of 3 gives
                            // 3/64*100 = 4.69, truncated to 4.
                            progress_block = (Int32)(dev_comm_mx_len / (float)64 * 100);
                            Worker.ReportProgress(progress_block);
                            WaitForAnsw();

                        }
                        else
                        {
                            // No data from the current device: move to the next index and restart
                            // at offset 0, or stop after the last address.
                            if (++dev_name < erm_addr.Count)
                            {
                                _to_device = erm_addr[dev_name];
                                _progress_desc = "Получение исполнительной схемы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                                dev_comm_mx_len = 0;
                                get_comm_matrix_req(_to_device, dev_comm_mx_len);
                                WaitForAnsw();
                            }
                            else
                            {
                                exit_while = false;
                            }
                        }
                    }


                }

                // Asks the view layer to redraw the comm matrix once all devices are read or the
                // job is cancelled.
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_comm_mx);
                progress = 100;
                Worker.ReportProgress(progress);
            }
        }

        /// <summary>
        /// Reads the comm matrix of the single device passed as the worker argument. Here progress
        /// is both the structure offset sent in each request and the count compared with 64. The
        /// loop therefore stops after 64 structures, on a null payload, or on cancel.
        /// </summary>
        void get_comm_mx(object sender, DoWorkEventArgs e)
        {


            int progress = 0, progress_block = 0; //0-100%

            byte _to_device = (byte)e.Argument;

            // First request at offset 0; the loop parses its answer.
            get_comm_matrix_req((byte)e.Argument, (ushort)progress);
            WaitForAnsw();


            // While Mode is not ready, this loop spins without sleeping.
            while (progress < 64 && !Worker.CancellationPending)
            {
                if (this.Mode == t_mode.ready)
                {
                    int len = Marshal.SizeOf<t_erm_pa_comm_mx_v2_struct>(new t_erm_pa_comm_mx_v2_struct());

                    byte[] DevCommMx = this.GetDataFromFrame(answer_req);

                    if (DevCommMx != null)
                    {
                        int dev_comm_mx_len = DevCommMx.Length / len;

                        progress += dev_comm_mx_len;

                        get_comm_matrix_req((byte)e.Argument, (ushort)progress);
                        // For example, after 16 structures the bar shows 16/64*100 = 25.
                        progress_block = (Int32)((float)progress / (float)64 * 100);
                        Worker.ReportProgress(progress_block);

                        WaitForAnsw();

                    }
                    else
                        break;
                }


            }

            // The view is refreshed and 100 is reported even when the read stopped early.
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_comm_mx);

            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Starts writing the whole matrix held in device.current_dev_pa_comm_mx to one device.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_SET)]
        public void SetCommMatrix(byte _to_device)
        {
            if (!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_SET;
                ReloadWorker(set_comm_mx_v2);
                this._progress_desc = "Запись исполнительной схемы в устройство № " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                this.Worker.RunWorkerAsync(_to_device);


            }
        }

        /// <summary>
        /// Starts writing the changed comm matrix structures to every ERM device.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_FOR_ALL_SET)]
        public void SetCommMatrixToAll ()
        {

            if (!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_FOR_ALL_SET;
                ReloadWorker(set_comm_mx_all_devices);
                this.Worker.RunWorkerAsync();


            }

        }
        /// <summary>
        /// Refreshes the network specification and suspends all devices. For each ERM address it
        /// compares the current matrix with the copy kept for comparison and writes only the
        /// structures that differ, in 48-byte pieces. Each changed device then gets
        /// set_comm_mtrx_2_fram_req and an activate command through the master, separated by 1 s
        /// pauses. At the end, one event reports whether anything changed.
        /// </summary>
        void set_comm_mx_all_devices(object sender, DoWorkEventArgs e)
        {
            byte dev_name = (byte)t_erm_device_name.ERM;
            int progress = 0;
            // Stays true only if no device had differences; it decides which event is raised at
            // the end.
            bool all_dev_prev_comm_mx_ok = true;


            List<byte> dev_add_list = new List<byte>();

            _progress_desc = "Получение спецификации сети с устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);
            
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();


            // Nothing is written unless suspend succeeds; on failure the caller sees 100 %
            // progress and an out_of_order_err event.
            if(!_wrkr_suspend_all_devices())
            {
                Worker.ReportProgress(100);
                OnEventOccured?.Invoke(t_ReqManagerMssg.out_of_order_err);
                return;
            }

            dev_add_list = this.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);


            if (dev_add_list.Count > 0)
            {
                for (int j = 0; j < dev_add_list.Count; j++)
                {
                    bool dev_prev_comm_mx_ok = false;
                    byte _to_device = dev_add_list[j];
                    // Matrix slots are indexed by address minus 18, so address 18 uses slot 0 and
                    // address 21 uses slot 3.
                    t_erm_pa_comm_mx_v2_struct[] current_dev_comm_mx = this.device.devices_comm_mx[_to_device - 18];
                    t_erm_pa_comm_mx_v2_struct[] dev_comm_mx_for_compare = device.devices_comm_mx_for_compare[_to_device - 18];


                    if (!Device_t.CommMX_PA_Compare_Arr(current_dev_comm_mx, dev_comm_mx_for_compare))
                    {
                        _progress_desc = "Запись исполнительной схемы в устройство № " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                        all_dev_prev_comm_mx_ok = false;
                        dev_prev_comm_mx_ok = true;

                        for (int i = 0; i < current_dev_comm_mx.Length; i++)
                        {
                            // Only structures that differ are sent; the rest of the device's
                            // matrix is left untouched.
                            if (!Device_t.CommMX_PA_Compare_Struct(current_dev_comm_mx[i], dev_comm_mx_for_compare[i]))
                            {
                                byte[] CommMX = CommonUtils.MarshallStructToArray(current_dev_comm_mx[i]); //Перевод структуры в байты

                                int CommMX_Lenght = CommMX.Length;

                                int start_adr = 0;
                                // Each request carries at most 48 bytes; a 100-byte structure goes
                                // as 48 bytes at offset 0, 48 at 48 and 4 at 96.
                                int bytes_to_write_in_req = 48;

                                while (start_adr < CommMX_Lenght && !Worker.CancellationPending)
                                {
                                    if (this.Mode == t_mode.ready)
                                    {

                                        byte[] data_to_send_frame;
                                        if ((CommMX_Lenght - start_adr) > bytes_to_write_in_req)
                                        {
                                            data_to_send_frame = new byte[bytes_to_write_in_req];
                                        }
                                        else
                                        {
                                            data_to_send_frame = new byte[CommMX_Lenght - start_adr];
                                        }
                                        Array.Copy(CommMX, start_adr, data_to_send_frame, 0, data_to_send_frame.Length);

                                        // The structure index i and the byte offset within that
                                        // structure locate the piece on the device.
                                        set_comm_matrix_req(_to_device, data_to_send_frame, i, start_adr);
                                        WaitForAnsw();

                                        start_adr += data_to_send_frame.Length;

                                        // Progress is per structure: it climbs to 100 for each
                                        // changed structure and starts again for the next. With
                                        // the example above, it reports 48, 96 and 100.
                                        progress = (int)((float)start_adr / (float)CommMX_Lenght * 100);
                                        Worker.ReportProgress(progress);
                                    }


                                }
                            }
                        }

                        // Pauses of 1 s separate the last piece, the store request and the
                        // activate command.
                        Wait(1000);
                    
                        set_comm_mtrx_2_fram_req(_to_device);
                        WaitForAnsw();

                        Wait(1000);

                        
                            // The activate command goes to the master device with the target
                            // address as its parameter, and it uses the longer 1600 ms answer
                            // timeout.
                            command_req(device.MstrDevID.DevAddr, (byte)t26_t_commands.t26c_activate, _to_device);
                            WaitForAnsw(TIMEOUT_MSEC_1600);

                        Wait(1000);
                    }
                    

                }
                // Reached only when the address list is not empty; an empty list skips both events
                // and the final 100 report.
                if (all_dev_prev_comm_mx_ok)
                {
                    OnEventOccured?.Invoke(t_ReqManagerMssg.comm_mx_have_no_changes);
                }
                else
                {

                    
                    // Called only after at least one device was written, so the comparison copy
                    // and the changed flag are not touched when nothing differed.
                    device.SetCommMxForCompareEqualCurrent();
                    device.CommonDevInfo.isCommMXWasChanged = true;

                    OnEventOccured?.Invoke(t_ReqManagerMssg.comm_mx_written);

                }
                progress = 100;
                Worker.ReportProgress(progress);

            }
        }
        /// <summary>
        /// Writes the whole matrix to one device. All structures of device.current_dev_pa_comm_mx
        /// are marshalled and joined into one byte array, then sent in 48-byte pieces at increasing
        /// offsets with structure index 0. After the last piece, set_comm_mtrx_2_fram_req is sent.
        /// </summary>
        void set_comm_mx_v2(object sender, DoWorkEventArgs e)
        {
            byte _to_device = (byte)e.Argument;

            // Element 0 is read before the loop, so the array must hold at least one structure.
            byte[] CommMX = CommonUtils.MarshallStructToArray(device.current_dev_pa_comm_mx[0]); //Перевод структуры в байты

            //Перевод в один массив

            int cnt = CommMX.Length;

            // Each pass grows the buffer and appends the next structure; cnt is the offset where
            // it lands. With three 40-byte structures, the buffer grows to 40, 80 and then 120
            // bytes, and the copies go to offsets 40 and 80.
            for (int i = 1; i < device.current_dev_pa_comm_mx.Length; i++)
            {

                byte[] CommMX2 = CommonUtils.MarshallStructToArray(device.current_dev_pa_comm_mx[i]); //Перевод структуры в байты

                Array.Resize(ref CommMX, CommMX.Length + CommMX2.Length);

                Array.Copy(CommMX2, 0, CommMX, cnt, CommMX2.Length);

                cnt = CommMX.Length;
            }



            if (CommMX != null)
            {


                int CommMX_Lenght = CommMX.Length;

                int start_adr = 0;
                int bytes_to_write_in_req = 48;

                // Waits once for an answer before the first piece is sent, with no request issued
                // here.
                WaitForAnsw();

                //По 48 байт
                while (start_adr < CommMX_Lenght && !Worker.CancellationPending)
                {
                    if (this.Mode == t_mode.ready)
                    {

                        byte[] data_to_send_frame;
                        if ((CommMX_Lenght - start_adr) > bytes_to_write_in_req)
                        {
                            data_to_send_frame = new byte[bytes_to_write_in_req];
                        }
                        else
                        {
                            data_to_send_frame = new byte[CommMX_Lenght - start_adr];
                        }
                        Array.Copy(CommMX, start_adr, data_to_send_frame, 0, data_to_send_frame.Length);

                        //Передача данных (данные , смещение, максимально 48 байт за раз)
                        set_comm_matrix_req(_to_device, data_to_send_frame, 0, start_adr);
                        WaitForAnsw();

                        start_adr += data_to_send_frame.Length;


                        // The store request follows right after the last piece's answer within the
                        // same pass, so a cancel before that point skips it.
                        if (start_adr >= CommMX_Lenght)
                        {
                            set_comm_mtrx_2_fram_req((byte)e.Argument);
                            WaitForAnsw();
                        }

                        int progress = (int)((float)start_adr / (float)CommMX_Lenght * 100);
                        Worker.ReportProgress(progress);
                    }


                }


            }




            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Row-based write. It counts the rows among 64 flagged with write_flg and sends each
        /// flagged row of device.pa_comm_mx by its index. After row 63 it sends
        /// set_comm_mtrx_2_fram_req without waiting for an answer, then clears all 64 flag bytes.
        /// With no flagged rows, nothing is sent and only 100 is reported.
        /// </summary>
        void set_comm_mx(object sender, DoWorkEventArgs e)
        {
            ushort i = 0;
            byte _to_device = (byte)e.Argument;
            int num_rows_to_write = 0;

            for (int j = 0; j < 64; j++)
                if ((device.pa_comm_mx_write_to_dev_params[j] & (byte)write_to_dev_bit_mean.write_flg) != 0)
                    num_rows_to_write++;


            if (num_rows_to_write > 0)
            {
                while (i < 64 && !Worker.CancellationPending)
                {
                    if (this.Mode == t_mode.ready)
                    {
                        if ((device.pa_comm_mx_write_to_dev_params[i] & (byte)write_to_dev_bit_mean.write_flg) != 0)
                        {
                            set_comm_matrix_req((byte)e.Argument, i, device.pa_comm_mx[i]);
                            WaitForAnsw();
                        }
                        int progress = (int)((float)i / (float)num_rows_to_write * 100);
                        Worker.ReportProgress(progress);
                        if (++i >= 64)
                        {
                            set_comm_mtrx_2_fram_req((byte)e.Argument);

                        }
                    }
                }

                // The flags are cleared even if the loop was cancelled before all rows were sent.
                for (int j = 0; j < 64; j++)
                {
                    device.pa_comm_mx_write_to_dev_params[j] = 0;
                }
            }
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Starts writing one device's settings; need_suspend decides whether all devices are
        /// suspended first. The progress text is set after the worker has been started.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_SET)]
        public void SetDevSettingsOneDev(byte _to_device, bool need_suspend)
        {

            if (!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_SET;
                one_dev_settings_param _arg = default(one_dev_settings_param);
                _arg._to_device = _to_device;
                _arg.need_suspend = need_suspend;
                ReloadWorker(set_one_dev_settings);
                Worker.RunWorkerAsync(_arg);
                this._progress_desc = "Запись настроек в устройство № " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);

            }
        }

        /// <summary>
        /// Sends one block's settings bytes in pieces of up to 48 bytes and flags the final piece.
        /// It then asks the master to apply them with t26c_write_one_dev_settings. Finally it reads
        /// the settings back by calling get_one_dev_settings directly on this worker thread. An
        /// argument of any other type skips all of this, and only 100 is reported.
        /// </summary>
        void set_one_dev_settings(object sender, DoWorkEventArgs e)
        {

            if (e.Argument is one_dev_settings_param)
            {
                byte _to_device = ((one_dev_settings_param)e.Argument)._to_device;
                bool need_suspend = ((one_dev_settings_param)e.Argument).need_suspend;

                if (need_suspend)
                {
                    // Same suspend guard as the all-device write: on failure it reports 100 and
                    // out_of_order_err and sends nothing.
                    if (!_wrkr_suspend_all_devices())
                    {                       
                        Worker.ReportProgress(100);
                        OnEventOccured?.Invoke(t_ReqManagerMssg.out_of_order_err);                    
                        return;
                    }
                }

                var settings = device.BlockSettingsDict[_to_device].GetSettingsArrayToSent();

                int settings_len = settings.Length;
                int start_adr = 0;
                int package_full_len = 48;
                int package_len = 0;
                bool last_package;

                while (start_adr < settings_len && !Worker.CancellationPending)
                {
                    if (this.Mode == t_mode.ready)
                    {
                        // A 96-byte set goes as 48 bytes at offset 0 with last_package false, then
                        // 48 at offset 48 with last_package true, since 96-48 is not greater than
                        // 48. A 100-byte set gives 48, 48, then 4 marked last.
                        if ((settings_len - start_adr) > package_full_len) // пакет будет полной длины
                        {
                            package_len = package_full_len;
                            last_package = false;
                        }
                        else // пакет будет последний и неполный
                        {
                            package_len = settings_len - start_adr;
                            last_package = true;
                        }

                        // Progress is reported before the piece is sent, so it shows the share
                        // already sent; the final 100 comes at the end.
                        int progress = (int)((float)start_adr / (float)settings_len * 100);
                        Worker.ReportProgress(progress);

                        byte[] cur_package = new byte[package_len];
                        Array.Copy(settings, start_adr, cur_package, 0, package_len);


                        // start_adr is the offset of this piece within the settings.
                        write_dev_settings_req(_to_device, cur_package, start_adr, last_package); // записываем кусочек настроек в ОЗУ устройства 
                        start_adr += package_len; // указатель на следующий кусочек конфигурации, если понадобится 



                        WaitForAnsw();
                    }
                }
                // Skipped on cancel, so a partially sent set is neither applied nor read back.
                // With an empty settings array, no piece is sent but the apply command still is.
                if (!Worker.CancellationPending)
                {
                    // Cleared so that only a fresh exec_state_ok answer to the apply command
                    // raises set_settings_ok.
                    answer_req.param = 0;
                    command_req(device.MstrDevID.DevAddr, (byte)t26_t_commands.t26c_write_one_dev_settings, _to_device);
                    WaitForAnsw(TIMEOUT_MSEC_400);

                    if (answer_req.param == (byte)t_answ_state.exec_state_ok)
                        OnEventOccured?.Invoke(t_ReqManagerMssg.set_settings_ok);

                    // A second wait of 1000 ms with no new request, before the read-back.
                    WaitForAnsw(TIMEOUT_MSEC_1000);

                    // The read-back receives a plain byte address as its argument, not a
                    // one_dev_settings_param.
                    DoWorkEventArgs doWorkE = new DoWorkEventArgs(_to_device);
                    get_one_dev_settings(this, doWorkE);
                }
            }
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Starts the set_dev_hwrp worker with no argument and without setting ReqHolder.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HWRP_WRITE)]
        public void SetDevHWRP()
        {
            if(!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HWRP_WRITE;
                ReloadWorker(set_dev_hwrp);
                Worker.RunWorkerAsync();
            }
        }
    }
}
#pragma warning restore SYSLIB0004
