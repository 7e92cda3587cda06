/*
 * Handles device replies and worker jobs for the request manager: decoding IEC 61850 logs, modes,
 * firmware versions, subscriptions, settings and events into the shared device model, and driving
 * ConverterLink and PACS requests. Reply handlers unpack a frame's bytes into fields of device and
 * then ask view_manager to refresh the matching view. Public actions hand a DoWork method to the
 * shared Worker. Inside it, requests go out through Request or req_complete, and WaitForAnsw
 * pauses until Converter_101_104_CommClientDevAnswerProcessing has stored the reply in answer_req
 * and set Mode back to ready. The ConverterLink log job relies on that handler filling the schema,
 * log-info and event lists before it builds its DataSet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CommClassLib.Bootload;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Utils;
using CommClassLib.Reflection;

namespace CommClassLib.RequestManager
{
    /// <summary>
    /// Основной класс для организации взаимодействия программного ПК и устройства
    /// </summary>
    public partial class RequestManager_t
    {
        // Загружаем лог событий IEC:
        private void Controller_61850_devLog_req_answ_processing(byte[] _frame_data, ushort log_type, ushort param)
        {
            // An empty or null frame changes nothing, and no view refresh is requested either.
            if ((_frame_data == null) || (_frame_data.Length == 0))
            {
                return;
            }
            int frame_pos = 0;
            byte[] tmp_struct = _frame_data;
            // The top bit of log_type is masked off before the type is compared, so 0x8004 and
            // 0x0004 both select the debug log.
            ushort current_log_type = (ushort)(log_type & 0x7FFF);
            bool last_frame = false;
            // Only whole records are decoded. If a record took 16 bytes, a 40-byte frame would
            // yield two records and the last 8 bytes would be ignored.
            while ((frame_pos + Marshal.SizeOf(typeof(Device_t.t_logMsg))) <= _frame_data.Length)
            {
                Array.Copy(_frame_data, frame_pos, tmp_struct, 0, Marshal.SizeOf(typeof(Device_t.t_logMsg)));

                // Type 4 records go to the debug log and type 1 records to the error log. Records
                // of any other type are walked over and dropped.
                if (current_log_type == 4) // отладочный журнал
                    device.Logs_61850.device_logs.debugLog.Add((Device_t.t_logMsg)CommonUtils.MarshallArrayToStruct(tmp_struct, typeof(Device_t.t_logMsg)));
                else if (current_log_type == 1) // журнал ошибок
                    device.Logs_61850.device_logs.errorLog.Add((Device_t.t_logMsg)CommonUtils.MarshallArrayToStruct(tmp_struct, typeof(Device_t.t_logMsg)));

                frame_pos += Marshal.SizeOf(typeof(Device_t.t_logMsg));
            }
            // param carries the device's "has more" flag, so zero marks this frame as the last one
            // for the log.
            if (param == 0)
                last_frame = true;
            else
                last_frame = false;

            // The finished flag goes only to the log whose type was answered, and the other log's
            // flag stays as it was.
            if (current_log_type == 4)
                device.Logs_61850.device_logs.debugLog_finished = last_frame;
            else if (current_log_type == 1)
                device.Logs_61850.device_logs.errorLog_finished = last_frame;

            Console.WriteLine("devLog_req_answ_processing. Log type: " + current_log_type +
                              "HaveMore: " + param);

            // The devlogs view is refreshed after every frame, so partially loaded logs can
            // already be shown.
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_devlogs);
        }

        // Получаем режим тестирования:
        private void Controller_61850_test_state_read_req_answ_processing(byte[] _frame_data)
        {
            // Only the first byte is stored. An empty reply still triggers the refresh below, so
            // the view re-reads the previous value.
            if ((_frame_data != null) && (_frame_data.Length != 0))
            {
                device.mainInfo61850.IsTest = _frame_data[0];
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_test_mode);
        }

        // Обработка результатов публикации GOOSE
        private void Controller_61850_simPub_state_read_req_answ_processing(byte[] _frame_data)
        {
            // As with the test mode, the first byte of the reply becomes the GOOSE publishing
            // simulation state.
            if ((_frame_data != null) && (_frame_data.Length != 0))
            {
                device.mainInfo61850.IsSimPub = _frame_data[0];
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_simPub_mode);
        }

        // Обработка результата запуска/остановки режима чтения RCB
        private void Controller_61850_simRcv_state_read_req_answ_processing(byte[] _frame_data)
        {
            // The first byte of the reply is stored as the receive simulation state, and the view
            // is refreshed in every case.
            if ((_frame_data != null) && (_frame_data.Length != 0))
            {
                device.mainInfo61850.IsSimRcv = _frame_data[0];
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_simRcv_mode);
        }

        // Чтение версии Прошивки
        private void Controller_61850_fw_version_read_req_answ_processing(byte[] _frame_data, byte device)
        {
            // The version text is built from the reply bytes up to the first zero byte, one char
            // per byte. For example, bytes 0x31 0x2E 0x30 0x00 0x41 give "1.0".
            if ((_frame_data != null) && (_frame_data.Length != 0))
            {
                string temp_str = "";
                for (int i = 0; i < _frame_data.Length; i++)
                {
                    if (_frame_data[i] == 0x00)
                    {
                        break;
                    }
                    char tmp_ch = (char)_frame_data[i];
                    temp_str += Convert.ToString(tmp_ch);
                }
                // The byte parameter named device hides the field, so this.device is needed for
                // the model. Address 210 stores the version on the slave block, and any other
                // address stores it on the master block.
                if (device == 210)
                {
                    this.device.block_slave.service_functions_definitions.fw_version = temp_str;
                    this.device.block_slave.service_functions_definitions.fw_version_have_got = true;
                }
                else
                {
                    this.device.block_master.service_functions_definitions.fw_version = temp_str;
                    this.device.block_master.service_functions_definitions.fw_version_have_got = true;
                }
            }
            // The refresh is requested even when the reply was empty and no version was stored.
            view_manager.NeedRefreshView(t_view_man_refresh_view_type
                .view_man_refresh_view_type_61850_fw_version_from_string);
        }

        // Чтение дебаг-информации о страницах отчётов и ГООСЕ
        private void Controller_61850_debug_read_req_answ_processing(byte[] _frame_data)
        {
            // The reply is unmarshalled in full as the server debug monitor structure, with no
            // length check on the frame first.
            int structSize = Marshal.SizeOf(device.mainInfo61850.sub_monitor);
            device.mainInfo61850.sub_monitor =
                (Device_t.server61850_dbg_monitor)
                CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.server61850_dbg_monitor));
            // Two views depend on this structure, so both the monitoring and the debug-read views
            // are refreshed.
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_dbg_read);
        }

        /// <summary>
        /// Stores one user subscription record at the given index. No view refresh is requested
        /// here.
        /// </summary>
        private void Controller_61850_subs_read_req_answ_processing(byte[] _frame_data, int index)
        {
            var structSize = Marshal.SizeOf(device.Subs_61850[0]);

            // Indexes outside 0..31 are ignored, so the slot table is left unchanged.
            if ((index < 0) || (index >= 32)) return;
            device.Subs_61850[index] =
                (t_userSub)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(t_userSub));
        }

        /// <summary>
        /// Decodes a block of 16 consecutive subscription command records into the command table,
        /// starting at index.
        /// </summary>
        private void Controller_61850_subs_cmd_read_req_answ_processing(byte[] _frame_data, int index)
        {
            int structSize = Marshal.SizeOf(device.SubTab_61850_cmd[0]);
            // Only the starting index is range-checked against 0..255.
            if ((index < 0) || (index >= 256))
            {
                return;
            }
            byte[] cmParsing = new byte[structSize];
            // Record i is taken from byte offset i * structSize. With index 32, the block fills
            // slots 32 through 47.
            for (int i = 0; i < 16; i++)
            {
                Array.Copy(_frame_data, i * structSize, cmParsing, 0, structSize);
                device.SubTab_61850_cmd[index + i] =
                    (t_subCommands)CommonUtils.MarshallArrayToStruct(cmParsing, typeof(t_subCommands));
            }
        }


        /// <summary>
        /// Parses a settings frame of the given kind into the device model. Each kind has its own
        /// parser on the settings object.
        /// </summary>
        private void bi2_settings_read_req_answ_processing(byte[] _frame_data, Device_t.BI2_settings_types _type,
            byte dev_addr)
        {
            int structSize = 0;
            switch (_type)
            {
                case Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK:
                {
                    // The network frame can come from another device in the chain. When dev_addr
                    // is not the address of the current device type, the frame is parsed into that
                    // sub-device's settings, and its MAC address is recorded for dev_addr.
                    if (Device_t.GetAddr(Device_t.CurrDevType) != dev_addr)
                    {
                        Device_t.Settings_61850_t tmpNetwork = device.Settings_61850;
                        tmpNetwork = device.GetSubDevSettings(Device_t.GetDeviceType(dev_addr));
                        tmpNetwork.network.TryParse(_frame_data);
                        device.SetReadMACaddress(dev_addr, tmpNetwork.network.Self_mac_addr);
                    }
                    else
                    {
                        // For the current device, the frame is parsed into both the editable
                        // settings and the read-back copy. The MAC is then recorded from the
                        // read-back copy.
                        device.Settings_61850.network.TryParse(_frame_data);
                        device.Settings_61850_rd.network.TryParse(_frame_data);
                        device.SetReadMACaddress(dev_addr, device.Settings_61850_rd.network.Self_mac_addr);
                    }

                    break;
                }
                // Every other kind follows the same pattern: the same frame is parsed into both
                // Settings_61850 and Settings_61850_rd. A kind with no case here is ignored.
                case Device_t.BI2_settings_types.SETTINGS_TYPE_NTP:
                    device.Settings_61850.ntp.TryParse(_frame_data);
                    device.Settings_61850_rd.ntp.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850:
                    device.Settings_61850.server61850_common.TryParse(_frame_data);
                    device.Settings_61850_rd.server61850_common.TryParse(_frame_data);
                    break;

                case Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850:
                    device.Settings_61850.publisher.TryParse(_frame_data);
                    device.Settings_61850_rd.publisher.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG:
                    device.Settings_61850.config.TryParse(_frame_data);
                    device.Settings_61850_rd.config.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE:
                    device.Settings_61850.keys_state.TryParse(_frame_data);
                    device.Settings_61850_rd.keys_state.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850:
                    device.Settings_61850.reports.TryParse(_frame_data);
                    device.Settings_61850_rd.reports.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_COMTRADE:
                    device.Settings_61850.comtrade_settings.TryParse(_frame_data);
                    device.Settings_61850_rd.comtrade_settings.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC101:
                    device.Settings_61850.slave60870_101.TryParse(_frame_data);
                    device.Settings_61850_rd.slave60870_101.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_RS485:
                    device.Settings_61850.rs485.TryParse(_frame_data);
                    device.Settings_61850_rd.rs485.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_RS232:
                    device.Settings_61850.rs232.TryParse(_frame_data);
                    device.Settings_61850_rd.rs232.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC104:
                    device.Settings_61850.slave60870_104.TryParse(_frame_data);
                    device.Settings_61850_rd.slave60870_104.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC:
                    device.Settings_61850.spec.TryParse(_frame_data);
                    device.Settings_61850_rd.spec.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_NMEA:
                    device.Settings_61850.nmea.TryParse(_frame_data);
                    device.Settings_61850_rd.nmea.TryParse(_frame_data);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850:
                    device.Settings_61850.server61850_ds.TryParse(_frame_data);
                    device.Settings_61850_rd.server61850_ds.TryParse(_frame_data);
                    break;

                case Device_t.BI2_settings_types.SETTINGS_TYPE_VIRTUAL_OUTPUTS:
                    device.Settings_61850.virtual_outputs.TryParse(_frame_data);
                    device.Settings_61850_rd.virtual_outputs.TryParse(_frame_data);
                    break;
            }
        }

        /**
         * @brief управление чтением (синхронизацией) отдельного экземпляра настроек МЭК, асинхронной записью
         * @param _frame_data - данные для чтения
         * @param _type - тип настроек
         * @param param - количество экземпляров
         */
        private void Controller_61850_settings_partial_req(byte[] _frame_data,
            Device_t.BI2_settings_types _type, ushort param)
        {
            if (param < 0)
            {
                return;
            }
            // Only report control blocks and datasets can be synchronised one instance at a time.
            // In both cases param selects the instance, and both settings copies are updated.
            switch (_type)
            {
                case Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850:
                    device.Settings_61850.reports.TryParseSingle(_frame_data, param);
                    device.Settings_61850_rd.reports.TryParseSingle(_frame_data, param);
                    break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850:
                    device.Settings_61850.server61850_ds.TryParseSingle(_frame_data, param);
                    device.Settings_61850_rd.server61850_ds.TryParseSingle(_frame_data, param);
                    break;
            }
        }

        // Чтение структур событий
        private void Controller_61850_events_req_answ_processing(byte[] _frame_data, byte _addr)
        {
            // The frame is turned into a list of events. Each one is copied, tagged with the
            // journal number taken from _addr, and added only if an equal event is not already in
            // the device list.
            var tmpEvents = device.GetEventsFromByteArray(_frame_data, false);
            if (tmpEvents.Count > 0)
            {
                foreach (var event_simple in tmpEvents)
                {
                    var normalEvent = Device_t.CopyStructEvent(event_simple);
                    normalEvent.jrnl_num = _addr;
                    if (!device.EventAlreadyInList(normalEvent))
                    {
                        device.dev_events.Add(normalEvent);
                    }
                }
                // The events view is refreshed only when the frame held at least one event.
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);
            }
        }

        /* @brief обработка результатов чтения запроса t_request_manager_req_operation_type.
         * Запрос чтения результатов функционального тестирования, выполненного над устройством в целом (см. submod66_public/server104/iec60870_5_104_server.h
         TestResults_t)
         * @param[in] _frame_data результирующие данные
         */
        private void Controller_61850_test_results_req_answ_processing(byte[] _frame_data)
        {
            // The test results are replaced only when the reply holds data, but the view is
            // refreshed either way.
            if ((_frame_data != null) && (_frame_data.Length != 0))
            {
                int structSize = Marshal.SizeOf(device.TestResults);
                device.TestResults =
                (Device_t.TestResults_t)CommonUtils.MarshallArrayToStruct(_frame_data,
                    typeof(Device_t.TestResults_t));
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_test_result);
        }

        /// <summary>
        /// Формирует и отправляет запрос в устройство
        /// </summary>
        /// <param name="to_device"> Адресат сообщения. Адрес устройства в цепочке (0 - ПК, 200 - абонентское устройство, 210 - ВЧ-приставка)</param>
        /// <param name="type">Код функции. Перечень кодов функций - в документе "Протокол обмена"</param>
        /// <param name="addr">Адрес типа данных</param>
        /// <param name="param">Параметр типа данных</param>
        /// <param name="data">Фрейм передаваемых данных</param>
        /// <param name="size">Размер фрейма данных</param>
        private void Request(byte to_device, byte type, ushort addr, ushort param, byte[] data, ushort size)
        {
            // Wraps the arguments in a pc2device_frame and passes it to req_complete. data may be
            // null when size is 0.
            req_complete(new comm_client.pc2device_frame()
            {
                to_device = to_device,
                type = type,
                addr = addr,
                param = param,
                data = data,
                size = size
            });
        }


        //----------------------------------------------------------------------- НАСТРОЙКИ ConverterLink
        /// <summary>
        /// Запись настроек ConverterLink
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_WR)]
        public void
            Write_Converter_Settings(t_request_manager_req_holder_type _holder)
        {
            // If the worker is already busy, the call is dropped without notice. The handler type
            // and holder must be set before ReloadWorker attaches the DoWork method and the job
            // starts.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_WR;
                Worker.ReqHolder = _holder;
                ReloadWorker(write_converter_settings);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread. It serialises the current ConverterLink settings, sends them,
        /// waits for the reply and then reports full progress.
        /// </summary>
        private void write_converter_settings(object sender, DoWorkEventArgs e)
        {
            //..Получение буфера из структуры
            var buffer = device.Settings_ConverterLink.ToByteArray();

            write_dev_settings_req(0, buffer, 0, false);
            WaitForAnsw();
            Worker.ReportProgress(100);
        }


        /// <summary>
        /// Чтение настроек ConverterLink
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RD)]
        public void
            Read_Converter_Settings(t_request_manager_req_holder_type _holder)
        {
            // Uses the same busy-check pattern as the write action, so a read asked for while
            // another job runs is dropped.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RD;
                Worker.ReqHolder = _holder;
                ReloadWorker(read_converter_settings);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Asks for context 6. The reply comes back as code 0x00 with addr 6, which the answer
        /// handler turns into Settings_ConverterLink.
        /// </summary>
        private void read_converter_settings(object sender, DoWorkEventArgs e)
        {
            read_dev_context_req(0, 6, 0); //6 - CONVERTER_LINK_SETTINGS

            WaitForAnsw();
            Worker.ReportProgress(100);
        }


        /// <summary>
        /// Сброс настроек ConverterLink
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RESTORE)]
        public void Restore_Converter_Settings(t_request_manager_req_holder_type _holder)
        {
            // Starts the restore job only when the worker is idle.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RESTORE;
                Worker.ReqHolder = _holder;
                ReloadWorker(restore_converter_settings);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sends code 104 and returns at once without waiting. The view learns of the result when a
        /// 0x05 reply arrives while the current request is still 104.
        /// </summary>
        private void restore_converter_settings(object sender, DoWorkEventArgs e)
        {
            Request(0, 104, 0, 0, null, 0);
        }


        //----------------------------------------------------------------------- ЛОГ
        /// <summary>
        /// Получение журнала ConverterLink
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_GET_LOG)]
        public void Get_Converter_Log(t_request_manager_req_holder_type _holder)
        {
            // Starts the log download job only when the worker is idle.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_GET_LOG;
                Worker.ReqHolder = _holder;
                ReloadWorker(get_converter_log);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs a three-stage state machine: State 0 reads the event schemas, 1 reads the log info
        /// and 2 reads the events, and it stops at 3 or on cancellation. A stage runs only while
        /// Mode is ready, which the answer handler sets once a checked reply is processed.
        /// </summary>
        private void get_converter_log(object sender, DoWorkEventArgs e)
        {
            double CrrntProgr = 0;
            byte State = 0;
            double chankProgr = 0;

            while (!Worker.CancellationPending && State < 3)
            {
                if (Mode == t_mode.ready)
                {
                    switch (State)
                    {
                        case 0: // Чтение схем для формирования описания изведений журнала

                            List<string> MessageSchemas = new List<string>();

                            bool IsDone = false;
                            ushort iter = 0;

                            // Schema pages are requested with a growing index until the reply code
                            // is no longer 113. Each 113 reply adds one schema in the answer
                            // handler.
                            while (!IsDone)
                            {
                                Request(0, 113, 0, iter, null, 0);
                                WaitForAnsw();

                                if (answer_req.type == 113)
                                {
                                    iter++;
                                    // The page count is shown as progress and restarts after 100.
                                    // For example, page 150 shows 50.
                                    CrrntProgr = iter >= 100 ? iter - 100 : iter;
                                    Worker.ReportProgress((int)CrrntProgr);
                                    continue;
                                }
                                IsDone = true;
                            }

                            Worker.ReportProgress(100);
                            State = 1;
                            break;
                        case 1: // Получение информации о журнале
                            Worker.ReportProgress(0);
                            Request(0, 105, 0, 0, null, 0);
                            WaitForAnsw();
                            // If the reply is not 105, State stays at 1 and the log-info request
                            // is sent again on the next pass.
                            if (answer_req.type == 105)
                            {
                                State = 2;
                                Worker.ReportProgress(100);
                            }
                            break;
                        case 2: // Запрос событий
                            CrrntProgr = 0;
                            Worker.ReportProgress(0);
                            // Events are fetched 50 per request, so each chunk is worth 100 /
                            // (EventsCount / 50) percent. With 200 events that is 4 chunks of 25
                            // percent.
                            chankProgr = 100 / (device.LogInfo_ConverterLink.EventsCount / 50.0);

                            // Old events are cleared first, because reply code 112 appends to this
                            // list.
                            device.Events_ConverterLink.Clear();
                            for (ushort i = 0; i < device.LogInfo_ConverterLink.EventsCount && !Worker.CancellationPending;)
                            {
                                Request(0, 112, 0, i, null, 0);
                                WaitForAnsw();

                                // The index moves on by 50 only after a 112 reply. Any other reply
                                // sends the request for the same index again.
                                if (answer_req.type == 112)
                                {
                                    i += 50;
                                    CrrntProgr += chankProgr;
                                    if (CrrntProgr > 100) CrrntProgr = 100;
                                    Worker.ReportProgress((int)CrrntProgr);
                                }
                            }

                            Worker.ReportProgress(100);
                            State = 3;
                            break;
                    }
                }
            }

            // Создаем таблицу для вывода журнала
            DataTable eventsTable = new DataTable();

            DataColumn numberCol = new DataColumn();
            numberCol.DataType = Type.GetType("System.String");
            numberCol.ColumnName = "№";
            numberCol.ReadOnly = true;
            eventsTable.Columns.Add(numberCol);

            DataColumn stateCol = new DataColumn();
            stateCol.DataType = Type.GetType("System.String");
            stateCol.ColumnName = "КС";
            stateCol.ReadOnly = true;
            eventsTable.Columns.Add(stateCol);

            DataColumn timeCol = new DataColumn();
            timeCol.DataType = Type.GetType("System.String");
            timeCol.ColumnName = "Время";
            timeCol.ReadOnly = true;
            timeCol.Unique = false;
            eventsTable.Columns.Add(timeCol);

            DataColumn descrCol = new DataColumn();
            descrCol.DataType = Type.GetType("System.String");
            descrCol.ColumnName = "Описание";
            descrCol.ReadOnly = true;
            descrCol.Unique = false;
            eventsTable.Columns.Add(descrCol);


            device.ConverterLink_DataSet = new DataSet();
            device.ConverterLink_DataSet.Tables.Add(eventsTable);


            CrrntProgr = 0;
            Worker.ReportProgress(0);
            // Progress for building the table is counted in the same chunk size as the download,
            // and it is capped at 100 below.
            chankProgr = 100 / (device.LogInfo_ConverterLink.EventsCount / 50.0);

            for (int i = 0; i < device.Events_ConverterLink.Count; i++)
            {
                var row = eventsTable.NewRow();

                row["№"] = device.Events_ConverterLink[i].EventNumber;
                row["КС"] = device.Events_ConverterLink[i].CrcChecked ? "✔" : "❌";
                row["Время"] = device.Events_ConverterLink[i].Time;

                // NUL characters are removed, and the remaining text is split on '|' into the
                // arguments of the schema's format string. For example, data "5|ok" with the
                // format "Port {0}: {1}" becomes "Port 5: ok".
                string _data = device.Events_ConverterLink[i].Data.Replace("\0", "");
                if (_data.Length > 0)
                {
                    string[] args = _data.Split('|');

                    // The schema is matched by event type. If no schema matches, the row gets the
                    // fixed text for an unknown event type.
                    var schema = device.Schema_ConverterLink.Find(x => x.EventType == device.Events_ConverterLink[i].EventType);
                    row["Описание"] = schema == null ? "Неизвестный тип события" : string.Format(schema.FormatedString, args);
                }
                else
                {
                    // When the event has no data, the schema's format string is shown as it
                    // stands, without formatting.
                    var schema = device.Schema_ConverterLink.Find(x => x.EventType == device.Events_ConverterLink[i].EventType);
                    row["Описание"] = schema != null ? schema.FormatedString : "Неизвестный тип события";
                }

                eventsTable.Rows.Add(row);

                CrrntProgr += chankProgr;
                if (CrrntProgr > 100) CrrntProgr = 100;
                Worker.ReportProgress((int)CrrntProgr);
            }
            
            // The converter log view is refreshed only after every row has been added.
            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type
                .view_man_refresh_view_type_converter_get_log);
            Worker.ReportProgress(100);
        }


        /// <summary>
        /// Очищение журнала ConverterLink
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_CLEAR_LOG)]
        public void
            Clear_Converter_Log(
            t_request_manager_req_holder_type _holder)
        {
            // Starts the clear job only when the worker is idle.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_CLEAR_LOG;
                Worker.ReqHolder = _holder;
                ReloadWorker(clear_converter_log);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sends code 114 without waiting. The clear-log view is refreshed when a reply with code
        /// 170 arrives while the current request is still 114.
        /// </summary>
        private void clear_converter_log(object sender, DoWorkEventArgs e)
        {
            Request(0, 114, 0, 0, null, 0);
        }


        //----------------------------------------------------------- Обработка ответов ConverterLink
        private void Converter_101_104_CommClientDevAnswerProcessing(comm_client.pc2device_frame _frame)
        {
            // The frame handled here is the one returned by Client.get_answer. It is stored in
            // answer_req, which the worker loops check after WaitForAnsw to decide whether to move
            // on or repeat.
            comm_client.pc2device_frame frame = Client.get_answer();
            byte[] data = this.GetDataFromFrame(frame);
            answer_req = frame;

            bool RepeatRequired = false;

            //----- Обработка кода ответа
            if (frame.Checked == true)
            {
                // Reply codes are handled only for frames whose Checked flag is set. Unchecked
                // frames neither signal an answer nor change Mode.
                switch (frame.type)
                {
                    case 170: // Очистка журнала конвертера
                        // The clear-log view is refreshed only when the reply matches the
                        // outstanding clear request.
                        if (current_req.type == 114)
                        {
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type
                                .view_man_refresh_view_type_converter_clear_log);
                        }

                        break;

                    case 0x05: // Сброс настроек в конвертере
                        // The restore view is refreshed only when the outstanding request is the
                        // restore request, code 104.
                        if (current_req.type == 104)
                        {
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type
                                .view_man_refresh_view_type_converter_restore);
                        }

                        break;

                    case 0x00: // Чтение настроек
                        // Among settings reads, only context 6 is handled here, and it rebuilds
                        // the ConverterLink settings from the reply data.
                        switch (frame.addr)
                        {
                            case 6: // CONVERTER_LINK_SETTINGS
                                device.Settings_ConverterLink = new Device_t.sConfig_ConverterLink(data);
                                break;
                        }

                        break;

                    case 0x87: // Чтение адреса во flash-памяти начала фрагмента исполняемого образа программного обеспечения микроконтроллера (ADR);
                        // The flash start address is the first four bytes of the reply, read by
                        // BitConverter in the host byte order. frame.addr and frame.param are cut
                        // to bytes and passed along with it.
                        UInt32 addr = System.BitConverter.ToUInt32(GetDataFromFrame(frame), 0);
                        device.FirmwareInProcess.CrrntReadedFlashAddr = addr;
                        device.FirmwareInProcess.SetFlashStartAddr((byte)frame.addr, (byte)frame.param, addr);
                        break;
                    
                    case 0x88: // Чтение адреса областей flash-памяти для исполняемого образа программного обеспечения микроконтроллера
                        if (data != null)
                        {
                            // The first data byte is the current executable area. It is stored
                            // both on the firmware in progress and on the stored firmware entry
                            // for frame.to_device, if that entry exists.
                            device.FirmwareInProcess.CrrntExeArea = data[0];

                            var tmpFW = device.DevFirmware.Get(new DataStorageKey(frame.to_device));
                            if (tmpFW != null)
                            {
                                tmpFW.CrrntExeArea = data[0];

                                device.DevFirmware.Set(new DataStorageKey(frame.to_device), tmpFW);
                            }
                        }
                        break;
                    
                    case 0x80: // Чтение данных flash-памяти
                        // The reply does not repeat the address that was read, so it is recovered
                        // by unmarshalling the data of the request that is still outstanding.
                        var args = (t_fw_read_args)(CommonUtils.MarshallArrayToStruct(current_req.data, typeof(t_fw_read_args)));
                        // Only reads that start at one of the two header addresses are decoded, as
                        // t_header_struct. Data read from any other address is not stored by this
                        // handler.
                        if (args.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart || 
                            args.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                        {
                            if (data != null)
                            {
                                t_header_struct tHead = (t_header_struct)CommonUtils.MarshallArrayToStruct(
                                    data,
                                    typeof(t_header_struct));
                                if (args.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart)
                                {
                                    device.FirmwareInProcess.Header1 = tHead;
                                }
                                else if (args.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                                {
                                    device.FirmwareInProcess.Header2 = tHead;
                                }

                                // The byte counter grows by the length of the reply. A new
                                // Firmware built from the firmware in progress is then stored
                                // under the address of the device.
                                device.FirmwareInProcess.BytesReaded += (uint)data.Length;
                                device.DevFirmware.Set(new DataStorageKey(frame.to_device),
                                    new Firmware(device.FirmwareInProcess));

                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type
                                    .view_man_refresh_view_types_fw);
                            }
                        }
                        break;
                    
                    case 0x89: // Завершение записи образа прошивки
                        break;


                    case 0x02: // Запрос времени и даты
                        // The time is unmarshalled as a CP56 structure and kept as received, and
                        // it is also converted into dev_time.
                        device.dev_time_BCD =
                            (sCP56)CommonUtils.MarshallArrayToStruct(data, typeof(sCP56));
                        device.dev_time = CommonUtils.GetDateTimeFromCP56(device.dev_time_BCD);
                        break;
                    
                    #region ConverterLink Log
                    case 113: // Запрос списка схем конвертера
                    {
                        // The schema text is converted from the system default encoding into code
                        // page 1251 bytes and then decoded with 1251 before the schema is added.
                        var cp1251 = Encoding.GetEncoding(1251);
                        var cp1251_data = Encoding.Convert(Encoding.Default, cp1251, data);
                        device.Schema_ConverterLink.Add(new Device_t.sSchema_ConverterLink(cp1251.GetString(cp1251_data)));
                    }
                        break;

                    case 105: // Запрос настроек журнала конвертера
                        // Replaces the log info. EventsCount in it sets how many events
                        // get_converter_log requests.
                        device.LogInfo_ConverterLink = new Device_t.sLogInfo_ConverterLink(data);
                        break;

                    case 112: // Запрос событий журнала конвертера
                        // One reply can pack several events of different sizes. The offset moves
                        // on by the size reported by the event just parsed, until the end of the
                        // data.
                        for (int i = 0; i < data.Length;)
                        {
                            device.Events_ConverterLink.Add(new Device_t.sEvent_ConverterLink(data, i));
                            i += device.Events_ConverterLink[device.Events_ConverterLink.Count - 1]
                                .GetSizeOfStruct();
                        }

                        break;
                    #endregion


                }

                // Releasing the wait comes first, and then Mode returns to ready, which lets the
                // worker loops send their next request.
                if (RepeatRequired == false)
                {
                    AnswReceived();
                    Mode = t_mode.ready;
                }
            }
        }

        //----------------------------------------------------------- Авторизация в PACS
        /// <summary>
        /// Вход в PACS
        /// </summary>
        /// <param name="_holder"></param>
        /// <param name="_dev_addr"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_LOGIN)]
        public void PACS_Login(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Unlike the ConverterLink actions, the PACS actions do not drop the call when busy.
            // They cancel the current action, turn off TestLink and poll every 100 ms until the
            // worker is free, then start their own job.
            CancelAction();
            TestLink = false;

            while (Worker.IsBusy)
                Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_LOGIN;
                Worker.ReqHolder = _holder;
                ReloadWorker(pacs_login);
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_login(object sender, DoWorkEventArgs e)
        {
            // Sends the serialised authorisation info as a code 0x50 request to address 0. The
            // payload length is written into the frame's size field.
            byte[] tmp = device.PACS_AuthInfo.ToByteArray();
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = 0;
            frame.type = 0x50; // PACS_REQ_AUTH
            frame.addr = 0;
            frame.param = 0;
            frame.data = tmp;
            frame.size = (ushort)tmp.Length;

            req_complete(frame);
        }

        #region PACS
        /// <summary>
        /// Выход из режима для PACS получения информации
        /// </summary>
        /// <param name="_holder"></param>
        /// <param name="_dev_addr"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_LOGOUT)]
        public void PACS_Logout(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Uses the same cancel-and-wait start as the login action, so a running job is stopped
            // before the logout is sent.
            CancelAction();
            TestLink = false;

            while (Worker.IsBusy)
                Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_LOGOUT;
                Worker.ReqHolder = _holder;
                ReloadWorker(pacs_logout);
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_logout(object sender, DoWorkEventArgs e)
        {
            // The logout frame carries the UID from the stored authorisation info in its addr
            // field, with the logout info as its payload.
            byte[] tmp = device.PACS_LogoutInfo.ToByteArray();
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = 0;
            frame.type = 0x51; // pacs_logout
            frame.addr = device.PACS_AuthInfo.UID;
            frame.param = 0;
            frame.data = tmp;
            frame.size = (ushort)tmp.Length;

            req_complete(frame);
        }

        /// <summary>
        /// Запрос пользователей через PACS
        /// </summary>
        /// <param name="_holder"></param>
        /// <param name="_dev_addr"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_USERS_REQ)]
        public void PACS_GetUsers(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Cancels any running action and waits for the worker before starting the users
            // request.
            CancelAction();
            TestLink = false;

            while (Worker.IsBusy)
                Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_USERS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(pacs_get_users);
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_get_users(object sender, DoWorkEventArgs e)
        {
            // A code 0x58 request with no payload. The session is identified only by the UID in
            // addr.
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = 0;
            frame.type = 0x58; // PACS_REQ_GET_USERS
            frame.addr = device.PACS_AuthInfo.UID;
            frame.param = 0;
            frame.data = null;
            frame.size = 0;

            req_complete(frame);
        }

        /// <summary>
        /// Запрос пользователя через PACS
        /// </summary>
        /// <param name="_holder"></param>
        /// <param name="_dev_addr"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_USER_REQ)]
        public void PACS_GetUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Cancels any running action and waits for the worker before starting the single-user
            // request.
            CancelAction();
            TestLink = false;

            while (Worker.IsBusy)
                Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(pacs_get_user);
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_get_user(object sender, DoWorkEventArgs e)
        {
            // Sends exactly the same frame as the users-list request, so the single-user and list
            // requests look the same to the device.
            pacs_get_users(null, null);
        }
        #endregion
    }
}
