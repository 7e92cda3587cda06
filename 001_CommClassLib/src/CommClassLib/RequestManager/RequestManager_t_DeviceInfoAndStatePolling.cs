/*
 * Runs request-manager jobs on a shared background worker that read or write data on the devices
 * of a network. Each public starter checks that Worker is idle, records the job type and the
 * requester, installs a private DoWork handler through ReloadWorker, and starts it with an
 * optional argument. The handlers run off the UI thread. They send one request at a time and call
 * WaitForAnsw after each one, so only one exchange is outstanding. Jobs that cover many devices
 * get their address list from GetAddrListFromNwrkSpec and walk it while Mode is ready. They report
 * a percentage through ReportProgress, and most end by reporting 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using CommClassLib.Comm_client;
using CommClassLib.Device;
using ICSharpCode.SharpZipLib.Zip;

using CommClassLib.Utils;

namespace CommClassLib.RequestManager
{
    /* Среда менеджера запросов*/
    public partial class RequestManager_t
    {


        #region Публичные методы

        /// <summary>
        /// The attribute ties this starter to its handler type, the same value that is stored in
        /// Worker.DoWorkHandler below.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ)]
        public void GetAllDevFirmwareVer(t_request_manager_req_holder_type holder)
        {
            // A call made while another job is running is dropped without notice, so a caller
            // cannot assume the read was started.
            if (!Worker.IsBusy)
            {
                // The job type and requester are stored before the worker starts so that progress
                // and completion can be linked to this job and to whoever asked for it.
                Worker.DoWorkHandler = t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ;
                Worker.ReqHolder = holder;
                // ReloadWorker must install the handler before RunWorkerAsync, because
                // RunWorkerAsync raises DoWork on a background thread straight away.
                ReloadWorker(new DoWorkEventHandler(get_all_dev_firmware_ver));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Fetches a fresh network specification from the master, then asks each listed device for
        /// its version context, skipping devices whose firmware is already recorded.
        /// </summary>
        private void get_all_dev_firmware_ver(object sender, DoWorkEventArgs e)
        {
	        // Index into addr_list; it only moves forward while Mode is ready.
	        UInt16 device_number = 0;
	        byte dev_cnntd_2_src_n = 0;
	        int progress = 0;

	        // Stays true until every address has been visited; the loop also stops on
	        // cancellation.
	        bool stop_event = true;

            // Сначала получаем спецификацию сети
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            // answer_req is inspected right after this call, so it is expected to hold the reply
            // to the specification request.
            WaitForAnsw();

            // Polling goes on only when the reply is a GET for the network-specification address.
            // Any other reply ends the job with no view refresh and no progress report, not even
            // 100.
            if ((answer_req.type == (byte)CommClassLib.Comm_client.comm_client.t_pc2device_request_types.GET) && (answer_req.addr == (byte)CommClassLib.Comm_client.comm_client.t_pc2device_request.PC_2_DEVICE_FRAME_ADDR_ID_READ__CBNT_NTWRK_SPEC))
            {
                // The address list is built from the specification just received.
                List<byte> addr_list = GetAddrListFromNwrkSpec();

                if (addr_list.Count > 0)
                {
                    // When Mode is not ready the loop spins without sending anything until the
                    // manager frees up or cancellation is requested.
                    while (!Worker.CancellationPending && (stop_event == true))
                    {
                        if (Mode == t_mode.ready)// если менеджер свободен
                        {
                            if (device_number < addr_list.Count)
                            {	//если есть ещё устройства
                                dev_cnntd_2_src_n = (byte)addr_list[device_number];

                                // A device whose firmware is already read gets no request, but the
                                // index and the progress still advance for it.
                                if (!device.IsFirmwareWasRead(dev_cnntd_2_src_n))
                                {
                                    // The progress text combines the device type description, the
                                    // subtype and the block number, all derived from the one
                                    // address byte.
                                    _progress_desc = "Получение номера прошивки от устройства " + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_cnntd_2_src_n), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(dev_cnntd_2_src_n)) + " №" + CommClassLib.Device.Device_t.GetBlockNum(dev_cnntd_2_src_n);

                                    // so, поступаем как надо, запрашиваем параметры с устройства
                                    read_dev_context_req(dev_cnntd_2_src_n, (byte)CommClassLib.Device.Device_t.t_dev_context_type.DEV_CONTEXT_TYPE_VERSION, 0);
                                    WaitForAnsw();
                                }

                                // Вычисляем процент и сообщаем
                                progress = (int)(((float)device_number / (float)addr_list.Count) * (100));
                                // The percentage is computed before the index advances. With 4
                                // devices the reported values are 0, 25, 50 and 75, and 100 is
                                // sent only after the loop.
                                Worker.ReportProgress(progress);
                                device_number++;
                            }
                            else
                            {
                                // ну всё, все опросили
                                stop_event = false;
                            }
                        }
                    }

                    // обновим интерфейс, если закончили
                    view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_settings);

                    //завершение
                    Worker.ReportProgress(100);
                }
            }
        }

        // Для чтенил контекста
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_READ)]
        public void GetDevSettings(t_request_manager_req_holder_type holder)
        {
            // Same idle check as the other starters; a busy worker means this request is ignored.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_READ;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_dev_settings));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Fetches the network specification, then reads the settings context from every listed
        /// device in order.
        /// </summary>
        private void get_dev_settings(object sender, DoWorkEventArgs e)
        {
	        UInt16 device_number = 0;
	        byte dev_cnntd_2_src_n = 0;
	        int progress = 0;

	        bool stop_event = true;

			// Unlike the firmware job, the reply type is not checked here, and the address list is
			// taken from whatever specification is stored.
			read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
			WaitForAnsw();

	        List<byte> addr_list = GetAddrListFromNwrkSpec();

	        // With an empty list nothing is polled, no refresh is requested and no progress is
	        // reported.
	        if(addr_list.Count > 0)
	        {
		        // Cancellation is checked only at the top of each pass, so a request already sent
		        // is waited on before the job stops.
		        while(!Worker.CancellationPending && (stop_event == true))
		        {
			        if (Mode == t_mode.ready)// если менеджер свободен
			        {
				        if(device_number < addr_list.Count )
				        {	//если есть ещё устройства
					        dev_cnntd_2_src_n = (byte)addr_list[device_number];
					        // The description is set before the request, so a progress observer
					        // sees which device is being asked.
					        _progress_desc ="Получение настроек от устройства "+CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_cnntd_2_src_n), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(dev_cnntd_2_src_n))+" №" +CommClassLib.Device.Device_t.GetBlockNum(dev_cnntd_2_src_n);
					        // so, поступаем как надо, запрашиваем параметры с устройства
					        read_dev_context_req(dev_cnntd_2_src_n, (byte)CommClassLib.Device.Device_t.t_dev_context_type.DEV_CONTEXT_TYPE_SETTINGS, 0);
					        // The next device is not addressed until this exchange is over.
					        WaitForAnsw();

					        // Вычисляем процент и сообщаем

					        progress = (int)(((float)device_number / (float)addr_list.Count) * (100));
					        // For 5 devices this reports 0, 20, 40, 60 and 80; the closing 100
					        // follows the loop.
					        Worker.ReportProgress(progress);
					        device_number++;
				        }
				        else
				        {
					        // ну всё, все опросили
					        stop_event = false;
				        }
			        }
		        }

		        // обновим интерфейс, если закончили
		        view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_settings);

		        //завершение
		        Worker.ReportProgress(100);
	        }
        }

        // Чтение состояния Расширенное чтение состояния
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_STATE_ADVANCED_READ)]
        public void GetDevStateAdvanced(byte to_device, t_request_manager_req_holder_type holder)
        {
            // to_device travels to the handler as the worker argument and is unboxed there as a
            // byte.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_STATE_ADVANCED_READ;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_dev_state_advanced));
                Worker.RunWorkerAsync(to_device);
            }
        }

        /// <summary>
        /// Reads the state context of a single device given as the worker argument.
        /// </summary>
        private void get_dev_state_advanced(object sender, DoWorkEventArgs e)
        {
            // The cast only succeeds because the starter passes a byte; any other boxed type would
            // throw here.
            byte _to_device = (byte)e.Argument;

	        // If the manager is not ready, the handler returns at once with no request, no refresh
	        // and no progress report.
	        if (Mode == t_mode.ready)// если менеджер свободен
	        {
		        _progress_desc ="Получение состояния от устройства "+CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device))+" №" +CommClassLib.Device.Device_t.GetBlockNum(_to_device);
		        // so, поступаем как надо, запрашиваем параметры с устройства
		        read_dev_context_req(_to_device, (byte)CommClassLib.Device.Device_t.t_dev_context_type.DEV_CONTEXT_TYPE_STATE, 0);
		        WaitForAnsw();

		        //завершение
		        view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
		        // Reported only after the answer has been awaited and the view refresh requested.
		        Worker.ReportProgress(100);	
	        }
        }

        // Обновление списка записи состояний в устройил
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_EVENT_LST_SAVE_TO_FILE_WRITE)]
        public void GetEventLstSaveToFileWrite(byte to_device)
        {
            // This starter leaves Worker.ReqHolder as it was, since no holder is passed in.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_STATE_ADVANCED_READ;
                // The handler sends a write request instead of a read.
                ReloadWorker(new DoWorkEventHandler(get_event_lst_save_to_file_write));
                Worker.RunWorkerAsync(to_device);
            }
        }

        /// <summary>
        /// Sends one log-message write of the EVENT_LIST kind to the given device; no view refresh
        /// follows.
        /// </summary>
        private void get_event_lst_save_to_file_write(object sender, DoWorkEventArgs e)
        {
            byte _to_device = (byte)e.Argument;

            if (Mode == t_mode.ready)// если менеджер свободен
            {
                _progress_desc = "Отправка запроса устройству " + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + CommClassLib.Device.Device_t.GetBlockNum(_to_device);
                // so, поступаем как надо, запрашиваем параметры с устройства
                write_log_message_req(_to_device, (byte)CommClassLib.Device.Device_t.t_log_message_types.EVENT_LIST, 0);
                // The reply is awaited but not inspected; completion is reported regardless of its
                // content.
                WaitForAnsw();

                //завершение
                Worker.ReportProgress(100);
            }
        }

        #region Расширенное чтение состояния
        /// <summary>
        /// Starter for the state poll of every device in the network specification.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ)]
        public void GetAllDevStateAdvanced(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_dev_all_state_advanced));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Same walk as get_dev_settings, but each device is asked for its STATE context.
        /// </summary>
        private void get_dev_all_state_advanced(object sender, DoWorkEventArgs e)
        {
	        UInt16 device_number = 0;
	        byte dev_cnntd_2_src_n = 0;
	        int progress = 0;

	        bool stop_event = true;

			// A new specification is requested each time, so devices added since the last poll are
			// included.
			read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
			WaitForAnsw();

	        List<byte> addr_list = GetAddrListFromNwrkSpec();

	        if(addr_list.Count > 0)
	        {
		        while(!Worker.CancellationPending && (stop_event == true))
		        {
			        // A busy manager keeps the loop waiting without advancing device_number.
			        if(Mode ==  t_mode.ready )// если менеджер свободен
			        {
				        if(device_number < addr_list.Count)
				        {	//если есть ещё устройства
					        // Addresses are taken in the order the specification lists them.
					        dev_cnntd_2_src_n = (byte)addr_list[device_number];

                            _progress_desc = "Получение состояния от устройства " + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_cnntd_2_src_n), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(dev_cnntd_2_src_n)) + " №" + CommClassLib.Device.Device_t.GetBlockNum(dev_cnntd_2_src_n);
					        // so, поступаем как надо, запрашиваем параметры с устройства
					        read_dev_context_req(dev_cnntd_2_src_n, (byte)CommClassLib.Device.Device_t.t_dev_context_type.DEV_CONTEXT_TYPE_STATE, 0);
					        WaitForAnsw();

					        // Вычисляем процент и сообщаем

					        progress = (int)(((float)device_number / (float)addr_list.Count)*(100));
					        // For 3 devices the reported values are 0, 33 and 66, because the int
					        // cast truncates 33.33 and 66.67.
					        Worker.ReportProgress(progress);
					        device_number++;
				        }
				        else
				        {
					        // ну всё, все опросили
					        stop_event = false;
				        }
			        }
		        }

		        // обновим интерфейс, если закончили
		        view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_settings);

		        //завершение
		        Worker.ReportProgress(100);
	        }
        }
        #endregion
        #region 设备属性读取
        // 获取设备属性
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.READ_BLOCK_PROPERTIES)]
        public void GetDevProperties(byte to_device, t_request_manager_req_holder_type holder)
        {
            // Starter for reading the properties context of one device.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.READ_BLOCK_PROPERTIES;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_dev_dev_properties));
                Worker.RunWorkerAsync(to_device);
            }
        }

        /// <summary>
        /// Single-device version of the properties read; the device address arrives as e.Argument.
        /// </summary>
        private void get_dev_dev_properties(object sender, DoWorkEventArgs e)
        {
	        byte _to_device = (byte)e.Argument;

	
	        // Nothing is sent if the manager is busy, and the job ends silently.
	        if(Mode ==  t_mode.ready )// если менеджер свободен
	        {
		        _progress_desc ="Получение свойств от устройства "+CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device))+" №" +CommClassLib.Device.Device_t.GetBlockNum(_to_device);
		        // so, поступаем как надо, запрашиваем параметры с устройства
		        read_dev_context_req(_to_device, (byte)CommClassLib.Device.Device_t.t_dev_context_type.DEV_CONTEXT_TYPE_PROPERTIES, 0);
		        // The view refresh below runs only after this answer has been awaited.
		        WaitForAnsw();

		        //завершение
		        view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
		        // A single request has no intermediate progress, so only the final 100 is
		        // reported.
		        Worker.ReportProgress(100);	
	        }   
        }

        /// <summary>
        /// The attribute names READ_ALL_BLOCK_PROPERTIES, matching the handler type set below.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES)]
        public void GetAllDevAllProrerties(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_dev_all_properties));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Fetches the specification, then asks each listed device in turn for its PROPERTIES
        /// context.
        /// </summary>
        private void get_dev_all_properties(object sender, DoWorkEventArgs e)
        {
	        UInt16 device_number = 0;
	        byte dev_cnntd_2_src_n = 0;
	        int progress = 0;

	        bool stop_event = true;

			// The address list below depends on this specification having been stored.
			read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
			WaitForAnsw();

	        List<byte> addr_list = GetAddrListFromNwrkSpec();

	        if(addr_list.Count > 0)
	        {
		        while(!Worker.CancellationPending && (stop_event == true))
		        {
			        if(Mode ==  t_mode.ready )// если менеджер свободен
			        {
				        // Once device_number reaches the count, stop_event is cleared and the loop
				        // ends on its next check.
				        if(device_number < addr_list.Count)
				        {	//если есть ещё устройства
					        dev_cnntd_2_src_n = (byte)addr_list[device_number];

                            // The same description format as the other polls, with a properties
                            // wording.
                            _progress_desc ="Получение свойств от устройства "+CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_cnntd_2_src_n), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(dev_cnntd_2_src_n))+" №" +CommClassLib.Device.Device_t.GetBlockNum(dev_cnntd_2_src_n);
					        // so, поступаем как надо, запрашиваем параметры с устройства
					        read_dev_context_req(dev_cnntd_2_src_n, (byte)CommClassLib.Device.Device_t.t_dev_context_type.DEV_CONTEXT_TYPE_PROPERTIES, 0);
					        // One outstanding request at a time; the next address waits for this
					        // answer.
					        WaitForAnsw();

					        // Вычисляем процент и сообщаем

					        progress = (int)(((float)device_number / (float)addr_list.Count)*(100));
					        // The progress value is based on the number of devices already
					        // finished, before this index is counted.
					        Worker.ReportProgress(progress);
					        device_number++;
				        }
				        else
				        {
					        // ну всё, все опросили
					        stop_event = false;
				        }
			        }
		        }

		        // обновим интерфейс, если закончили
		        view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
		        
				//завершение
		        Worker.ReportProgress(100);
	        }
        }
        #endregion

        #region Опрос. Спецификация, состояние и свойства
        /// <summary>
        /// The attribute marks this starter as the network-specification fetch.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET)]
        public void GetSpec_With_MstrUID(byte _to_device, t_request_manager_req_holder_type holder)
        {
            // The initial description is set here so the UI has text before the handler overwrites
            // it.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_spec_with_mstr_uid));
                _progress_desc = "Получение спецификации сети";
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Reads the master's UID, then asks one device for the network specification, then loads
        /// default descriptions for every COMMON-type device in the result.
        /// </summary>
        private void get_spec_with_mstr_uid(object sender, DoWorkEventArgs e)
        {
            int progress = 0;
            // The device to ask for the specification; it may be replaced by 0 below.
            byte dev_cnntd_2_src = (byte)e.Argument;

            // This description names the master device, whose UID is requested next.
            _progress_desc = "Получение состояния устройства " + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + CommClassLib.Device.Device_t.GetBlockNum(device.MstrDevID.DevAddr);
            Worker.ReportProgress(progress);
            // получать имя адаптера
            read_UID_req(device.MstrDevID.DevAddr);
            // The reply to the UID request is awaited but not checked here.
            WaitForAnsw();

            // The post-increment reports 0 and leaves progress at 1, so the loop below makes at
            // most one ready pass.
            Worker.ReportProgress(progress++);

            // получить концентратор
            while (!Worker.CancellationPending && progress < 2)
            {
                // While the manager is busy, progress stays at 1 and the loop keeps spinning.
                if (Mode == t_mode.ready)// если менеджер свободен
                {
                    // A device on the lost list is not asked. Address 0 is used in its place.
                    if (device.LostDevices.IsLost(dev_cnntd_2_src))
                    {
                        // если в списке потерянных
                        dev_cnntd_2_src = 0; // подключить адаптер к концентратору нулевой адрес - адреса зарезервированы
                    }

                    _progress_desc ="Получение спецификации сети с устройства "+CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_cnntd_2_src), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(dev_cnntd_2_src))+" №" +CommClassLib.Device.Device_t.GetBlockNum(dev_cnntd_2_src);
                    // The specification request goes to the chosen device, which is the argument
                    // or 0.
                    read_cbnt_ntwrk_spec_req(dev_cnntd_2_src);
                    WaitForAnsw();

                    // This reports 1 and moves progress to 2, which ends the loop; one
                    // specification request is made unless the job is cancelled first.
                    Worker.ReportProgress(progress++);
                }
            }
            
            {
                // Добавляем в дефолтные описания устройств подустройства (они сами не присылают подтверждения)
                progress = 100;
                // 100 is reported before the default descriptions are stored, so observers may see
                // completion slightly before that step ends.
                Worker.ReportProgress(progress);
                // Only addresses of the COMMON network device type are taken from the
                // specification.
                List<byte> addr_list = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON);

                foreach (byte device_addr in addr_list)
                {
                    // Each address gets its own storage key, so the default for one device does
                    // not touch another.
                    var key = new DataStorageKey(device_addr);
                    // The default is chosen by the subtype derived from the address and replaces
                    // any description already stored under that key.
                    device.CommonDevUtilityDescriptions.Set(key, Device.Device_t.CommonDevUtilityDesc.GetDefaultDesc(Device.Device_t.GetDeviceSubTypeFromDevAdd(device_addr)));                    
                }                   
            }
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INFO_READ)]
        public void GetDevInfo(byte _to_device, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                // The job type is recorded before the worker starts, as in the other starters.
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_INFO_READ;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(dev_info_read));
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Sends a single device-info read to the address stored as the device connected to the PC.
        /// </summary>
        private void dev_info_read(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The loop with the unconditional break below runs its body at most once; it is
            // skipped only if cancellation is already pending.
            while (!Worker.CancellationPending)
            {
                if (Mode == t_mode.ready)// если менеджер свободен
                {
                    // The target address comes from device.CommonDevInfo.DevCnnctd2PCAddr.
                    read_dev_info_req((Byte)device.CommonDevInfo.DevCnnctd2PCAddr);
                    WaitForAnsw();
                }
                // If Mode was not ready, the job ends here without sending a request or reporting
                // progress.
                break;
            }
        }
        #endregion

        #region Ввод в работу

        #region Запись и очистка блока ввода в работу
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INFO_WRITE)]
        public void SetDevInfo(byte _to_device, bool _spec_need_block)
        {
            if (!Worker.IsBusy)
            {
                ReloadWorker(new DoWorkEventHandler(write_dev_info));
                // Both values go into one object because RunWorkerAsync accepts a single argument.
                DevInfoWriteParams job_params = new DevInfoWriteParams();
                job_params.to_device = _to_device;
                job_params.spec_need_block =  _spec_need_block;

                Worker.RunWorkerAsync(job_params);
            }
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INFO_CLEAR)]
        public void ClearDevInfo()
        {
            if (!Worker.IsBusy)
            {
                // The clear job takes no argument; its addresses come from the stored
                // specification.
                ReloadWorker(new DoWorkEventHandler(clear_dev_info));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sends command 35 to every device in the stored network specification, then shows a
        /// message box.
        /// </summary>
        private void clear_dev_info(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // A copy in an array, taken from the specification already stored; no new
            // specification is requested.
            var addr_list = GetAddrListFromNwrkSpec().ToArray();

            int dev_num = 0; int dev_count = addr_list.Length;
            while (!Worker.CancellationPending && dev_num < dev_count)
            {
                // This local device is the address byte and hides the device field inside the
                // loop.
                var device = addr_list[dev_num];
                // Unlike the polls, this loop does not wait for Mode to be ready before sending.
                command_req(device, 35, 0);
				WaitForAnsw();

                ++dev_num;
            }
            // The message box below is shown only after 100 has been reported.
            Worker.ReportProgress(100);

            //уведомим об окончании
            MessageBox.Show("Был очищен бланк ввода в работу.");

        }

        /// <summary>
        /// Writes the marshalled cbnt_info block to every device in the specification in chunks,
        /// then puts all devices into operation.
        /// </summary>
        private void write_dev_info(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DevInfoWriteParams job_params = (DevInfoWriteParams)e.Argument;

            byte dev_to_write_addr = job_params.to_device;
            bool spec_need_block = job_params.spec_need_block;
            // The same byte image is written to each device.
            var block = CommClassLib.Utils.CommonUtils.MarshallStructToArray(device.cbnt_info);
            var addr_list = GetAddrListFromNwrkSpec().ToArray();
            // Indexing element 0 needs at least one address in the stored specification.
            var dev_id = addr_list[0];

            int dev_num = 0; int dev_count = addr_list.Length;
            int data_offset = 0;

            // Включаем режим записи сети
            if (spec_need_block == true)
            {
                // Sent once, before any block data, and only to the device given by the caller.
                command_req(dev_to_write_addr, 13, 0);
				WaitForAnsw();
            }
            // Devices are written one after another, and each gets the whole block before the next
            // begins.
            while (!Worker.CancellationPending && dev_num < dev_count)
            {
                // The write counters start again for each device.
                int data_written = 0; int data_to_write;
                bool eof = false;

                // The progress text below names the device that is being written.
                dev_id = addr_list[dev_num];
                
                _progress_desc = "Запись бланка вводу в работу в устройство № " + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_id), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(dev_id)) + " №" + CommClassLib.Device.Device_t.GetBlockNum(dev_id);
                // Запись сообщения
                while (!Worker.CancellationPending && data_written < block.Length)
                {
                    // While the manager is busy the inner loop spins, and the chunk is not built
                    // until Mode is ready.
                    if (Mode == t_mode.ready) // если менеджер свободен
                    {
                        // Chunks are 48 bytes. For a 100-byte block the sizes are 48, 48 and 4,
                        // and eof is set only on the last. For a 96-byte block they are 48 and 48,
                        // and eof is set on the second, because 96 > 96 is false.
                        if ((block.Length) > (data_written + 48))
                        {
                            data_to_write = 48;
                            eof = false;
                        }
                        else
                        { // записываем все что осталось
                            data_to_write = block.Length - data_written;
                            eof = true;
                        }

                        // Progress covers the current device only, so it climbs again from 0 for
                        // every device.
                        data_offset = (int)(((float)data_written / (float)block.Length) * (100)); // обновление прогресса
                        Worker.ReportProgress(data_offset);

                        byte[] data = new byte[data_to_write];
                        // Copies the chunk that starts at data_written.
                        Array.Copy(block, data_written, data, 0, data_to_write);

                        // The offset tells the device where the chunk belongs, and eof marks the
                        // final piece of the block.
                        write_dev_info_req(dev_id, data, data_written, eof);

                        // The counter advances before the answer arrives, and the reply is not
                        // checked, so a chunk is never sent again.
                        data_written += data_to_write;
                        WaitForAnsw();
                    }
                }

                // The next device starts only when this device's block is fully sent, or the loop
                // exits on cancellation.
                ++dev_num;
            }

            // Отправляем ввод в работу всех устройств
            _wrkr_put_on_operate_all_devices();
            
            //завершение
            data_offset = 100;
            // Reported only after the put-on-operate step for all devices has returned.
            Worker.ReportProgress(data_offset);
        }
        #endregion // Работа с блоком ввода в работу
        #endregion // Ввод в работу

        #region Индикация

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INDILIST_READ)]
        public void GetIndiListsFromDev(byte _to_device, t_request_manager_req_holder_type holder)
        {
            // The description is built in the starter, so it is ready before the handler runs.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_INDILIST_READ;
                Worker.ReqHolder = holder;
                // The description uses the target address given by the caller.
                _progress_desc = "Получение состояния индикации. Устройство № " + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + CommClassLib.Device.Device_t.GetBlockNum(_to_device);
                ReloadWorker(new DoWorkEventHandler(dev_indilist_read));
                Worker.RunWorkerAsync(_to_device);
            }
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INDILIST_FROM_ALL_READ)]
        public void GetIndiListsFromAll(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                // Passing no worker argument makes the handler walk the whole specification.
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_INDILIST_READ;
                Worker.ReqHolder = holder;
                _progress_desc = "Получение состояния индикации";
                ReloadWorker(new DoWorkEventHandler(dev_indilist_read));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Reads the message list and then the error list from one device or from every device,
        /// depending on the worker argument.
        /// </summary>
        private void dev_indilist_read(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            List<byte> addr_list = new List<byte>();

            // A null argument means every address in the stored specification.
            if (e.Argument == null)
            {
                addr_list = GetAddrListFromNwrkSpec();
            }
            else
            {
                // Only a boxed byte is accepted. Any other argument type leaves the list empty,
                // and the job just reports 100.
                if (e.Argument.GetType() == typeof(byte))
                {
                    addr_list.Add((byte)e.Argument);
                }
            }

            if (addr_list.Count > 0)
            {
                int i = 0;

                while (!Worker.CancellationPending)
                {
                    // Unlike the other polls, a busy manager ends this loop at once, and the
                    // remaining devices are not read.
                    if (i < addr_list.Count && Mode == t_mode.ready)// если менеджер свободен
                    {
                        byte dst_n = addr_list[i];

                        // Просим у контроллера индексный список сообщений (при необходимости контроллер записывает интересующий список сообщений в индексный список)
                        // 1. с файла вшитого
                        read_dev_mess_list_req(dst_n);
                        // The message list is awaited before the error list is requested from the
                        // same device.
                        WaitForAnsw();


                        // 2. с файлов открытых
                        read_dev_err_list_req(dst_n);
                        // Each device costs two exchanges before the index advances.
                        WaitForAnsw();

                        int progress = (int)(((float)i / (float)addr_list.Count) * 100); // обновление прогресса
                        // For 2 devices this reports 0 and 50 before the final 100.
                        Worker.ReportProgress(progress);

                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Reported even when the list is empty or the loop stopped early.
            Worker.ReportProgress(100);
        }
        #endregion // Индикация

        #region Чтение FRAM

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FRAM_READ)]
        public void ReadFRAM(t_request_manager_req_holder_type holder, byte _to_dev, UInt32 _addr, UInt32 _length)
        {
            // The FRAM read parameters are packed into a list, as the worker accepts a single
            // argument.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FRAM_READ;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(read_fram));
                _progress_desc = "Чтение FRAM";

                // The order and exact types must match read_fram: index 0 a byte, then two UInt32
                // values, because unboxing needs the exact type.
                List<Object> job_params = new List<object>();
                job_params.Add(_to_dev);
                job_params.Add(_addr);
                job_params.Add(_length);

                Worker.RunWorkerAsync(job_params);
            }
        }

        /// <summary>
        /// Reads length bytes of device FRAM from addr, asking for up to 480 bytes at a time.
        /// </summary>
        private void read_fram(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            List<object> job_params = e.Argument as List<object>;
            byte _to_dev = (byte)(job_params[0]);
            UInt32 addr = (UInt32)job_params[1];
            UInt32 length = (UInt32)job_params[2];

            // This counter is never reset, so three failed answers in total end the read, whether
            // or not they come in a row.
            int fail_try_count = 0;

            UInt32 data_recv = 0;

            // The loop ends when everything has arrived, on the third failure, or on cancellation.
            while (!Worker.CancellationPending && (data_recv < length && fail_try_count < 3))
            {
                UInt32 data_to_recv = 0;

                // For length 1000 the requests ask for 480, 480 and 40 bytes, at addr, addr+480
                // and addr+960.
                if (length - data_recv < 480)
                {//если данных меньше чем должно быть за 1 раз
                    data_to_recv = length - data_recv;
                }
                else
                {
                    data_to_recv = 480; //стандартное одно сообщение(за раз - 60 байт) 
                }

                // The start address moves by the bytes already received, so each request continues
                // where the last reply ended.
                read_dev_FRAM_req(_to_dev, addr + data_recv, data_to_recv);
                WaitForAnsw();

                // Only a GET reply at the FRAM address counts; any other answer is treated as a
                // failure.
                if ((answer_req.type == (byte)CommClassLib.Comm_client.comm_client.t_pc2device_request_types.GET) && (answer_req.addr == (byte)CommClassLib.Comm_client.comm_client.t_pc2device_request.PC_2_DEVICE_FRAME_ADDR_ID_READ__DEV_FRAM))
                {
                    // Progress is by the bytes the frame actually carried, which may differ from
                    // what was asked.
                    data_recv += (UInt32)GetDataFromFrame(answer_req).Length;
                    int progress = (int)(((float)data_recv / (float)length) * 100);
                    Worker.ReportProgress(progress);
                }
                else
                {
                    fail_try_count++;
                }
            }
            // 100 is reported whether the read finished or stopped on failures or cancellation.
            Worker.ReportProgress(100);

        }
        #endregion // Чтение FRAM

        #region приостановка работы
        // Приостановка работы всех устройств
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.SUSPEND_ALL)]
        public void SuspendAll()
        {
            // Suspending has no requester, so the holder is set to NONE.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.SUSPEND_ALL;
                Worker.ReqHolder = t_request_manager_req_holder_type.NONE;
                ReloadWorker(new DoWorkEventHandler(suspend_all));
                Worker.RunWorkerAsync();
            }
        }

        private void suspend_all(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The helper returns false when suspending fails, and listeners are then told of an
            // out_of_order_err.
            if (!_wrkr_suspend_all_devices())
            {
                // The null check keeps the call from throwing when no listener is subscribed.
                if(OnEventOccured != null) OnEventOccured(t_ReqManagerMssg.out_of_order_err);
            }
            Worker.ReportProgress(100);
        }
        #endregion // Приостановка работы

        #region Результат работы с бланком

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PUT_ON_OPERATE_MODE_ALL)]
        public void PutAllOnOperate()
        {
            if (!Worker.IsBusy)
            {
                // Runs the same put-on-operate step that write_dev_info runs at its end.
                Worker.DoWorkHandler = t_req_worker_handler_type.PUT_ON_OPERATE_MODE_ALL;
                Worker.ReqHolder = t_request_manager_req_holder_type.NONE;
                ReloadWorker(new DoWorkEventHandler(put_on_operate_all));
                Worker.RunWorkerAsync();
            }
        }

        private void put_on_operate_all(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // A false result is turned into a put_on_operate_err event for any listener.
            if (!_wrkr_put_on_operate_all_devices())
            {
                if (OnEventOccured != null) OnEventOccured(t_ReqManagerMssg.put_on_operate_err);
            }
            // Completion is reported whether or not the step succeeded.
            Worker.ReportProgress(100);
        }

        #endregion // Результат работы с бланком

        #region Получение информации о сессиях

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SESSION_INFO_READ)]
        public void GetSessionInfo(t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                // Records the session-info job and its requester before the worker starts.
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SESSION_INFO_READ;
                Worker.ReqHolder = _holder;
				ReloadWorker(new System.ComponentModel.DoWorkEventHandler(get_session_info));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Requests login-list entries 0 through 9 from the device connected to the PC, one
        /// exchange each.
        /// </summary>
        private void get_session_info(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            UInt16 dev_n = 0;
	        int progress = 0;

	        dev_n = 0;
	        // Ten entries are read. The loop does not check cancellation or Mode.
	        while (dev_n < 10)
	        {
		        read_login_list_req(device.CommonDevInfo.DevCnnctd2PCAddr, dev_n);
		        // The percentage for entry 4 would be 40, but only the final 100 is passed to
		        // ReportProgress.
		        progress = (int)((float)((float)dev_n/10.0f) * 100.0f);

		        WaitForAnsw(); // тут не трогать для сброса сообщений
		        dev_n++;
	        }
	        progress = 100;
	        // Reported once after all ten exchanges.
	        Worker.ReportProgress(progress);
        }
        #endregion // Получение информации о сессиях

        #region pc2dev trasnl

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST)]
        public void PC2DEVTranslTestStart(t_request_manager_req_holder_type _holder, UInt32 _bytes, List<byte> _addr_lst)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST;
                Worker.ReqHolder = _holder;
                // The flag is raised and the result list replaced before the worker starts, so
                // results from an earlier test are dropped.
                transl_test_in_progress = true;
                transl_test_results = new List<t_TranslTestResults>();
                ReloadWorker(new DoWorkEventHandler(pc2dev_transl_test_routine));               
                _progress_desc = "Тест трансляций протокола dev<->pc";

                // The byte count and address list travel in one argument object to
                // pc2dev_transl_test_routine.
                transl_test_worker_arg job_params = new transl_test_worker_arg();
                job_params._bytes = _bytes;
                job_params._addr_lst = _addr_lst;

                Worker.RunWorkerAsync(job_params);
            }
        }

        /// <summary>
        /// Clears the flag that PC2DEVTranslTestInProgress reports; it does not call any
        /// cancellation on the worker.
        /// </summary>
        public void PC2DEVTranslTestStop()
        {
            transl_test_in_progress = false;
        }

        /// <summary>
        /// Returns the flag set by the start call and cleared by the stop call.
        /// </summary>
        public bool PC2DEVTranslTestInProgress()
        {
            return transl_test_in_progress;
        }

        /// <summary>
        /// Counts a missing answer against the current test result, which must already be set when
        /// this is called.
        /// </summary>
        void PC2DEVTranslTestNoAnswerInc()
        {
            this._current_transl_test_result.ReqManagerNonAnswerRepeat++;
        }
        #endregion // pc2dev trasnl
           
        #endregion // Публичные методы

    }
}//namespace CommClassLib.RequestManager
