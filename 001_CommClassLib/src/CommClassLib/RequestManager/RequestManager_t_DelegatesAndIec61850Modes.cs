/*
 * Declares the settings-write flag values, status fields and public callback delegates of
 * RequestManager_t, and starts IEC 61850 jobs on the shared background Worker. Each public method
 * returns at once if Worker is busy. Otherwise it records the handler type and holder, sets
 * _progress_desc, installs its DoWork routine through ReloadWorker and starts it with one argument
 * object. The routines run on the worker thread and send one request at a time, calling
 * WaitForAnsw after each. They report 0 to 100 through Worker.ReportProgress. Writes marshal a
 * struct to bytes and send it in chunks of at most 48 bytes, while reads loop over indices or
 * settings types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Comm_client;
using CommClassLib.Containers;
using CommClassLib.IEC61850.DataTypes;

using CommClassLib.Reflection;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// write_61850_settings passes these values as the flag of write_dev_settings_req. A blob
        /// of 48 bytes or fewer goes as ONE_PACKET. A longer blob opens with BEGIN, continues with
        /// IN_PROCESS and closes with END.
        /// </summary>
        const ushort PC_PROTO_SETTINGS_WR_BEGIN = 0;             // begin write
        const ushort PC_PROTO_SETTINGS_WR_ONE_PACKET = 1;        // write settings - one packet
        const ushort PC_PROTO_SETTINGS_WR_IN_PROCESS = 2;        // write settings - in process
        const ushort PC_PROTO_SETTINGS_WR_END = 255;             // write settings - end

        #region DatesHandling
            private DateTime RejectDate;
            private Boolean NeedRejectByDate = false;
            private Boolean EvRejected = false;
        #endregion


        #region Делегаты по обработке событий устройства

            /// <summary>
            /// Public delegate fields, each typed by its own handler delegate; like any reference
            /// field they are null until a caller assigns one.
            /// </summary>
            public OnFrom2DeviceBackupEnd OnFrom2DeviceBackupEndDelegate;

            public OnFrom2DeviceReqCommMxSet From2DeviceReqCommMxSetDelegate;

            public OnFrom2DeviceReqConfirmTestInit From2DeviceReqConfirmTestInitDelegate;

            public OnFrom2DeviceReqERMDevEventTestStartWriteCmplt From2DeviceReqERMDevEventTestStartWriteCmpltDelegate;

            public OnFrom2DeviceReqERMDevEventTestEndOkWriteCmplt From2DeviceReqERMDevEventTestEndOkWriteCmpltDelegate;            

            public OnFrom2DeviceReqMxReactionSet From2DeviceReqMxReactionSetDelegate;

            public OnFrom2DeviceReqCbntNtwrkSpecSet From2DeviceReqCbntNtwrkSpecSetDelegate;

            public OnFrom2DeviceReqInfoSet From2DeviceReqInfoSetDelegate;

            public OnFrom2DeviceReqSettingsSet From2DeviceReqSettingsSetDelegate;

            /// <summary>
            /// Firmware and hardware version callbacks share one delegate type, so the same handler
            /// method can be assigned to both.
            /// </summary>
            public OnFrom2DeviceReqFirmwareVerReadDelegate From2DeviceReqFirmwareVerReadDelegate;
            public OnFrom2DeviceReqFirmwareVerReadDelegate From2DeviceReqHardwareVerReadDelegate;

            public OnFrom2DeviceReqSettingsReadAfterSet From2DeviceReqSettingsReadAfterSetDelegate;

            public OnFrom2DeviceReqIEC101SettingsSet From2DeviceReqIEC101SettingsSetDelegate;

            public OnFrom2DeviceReqClockSet From2DeviceReqClockSetDelegate;

            public OnFrom2DeviceReqLoginListSet From2DeviceReqLoginListSetDelegate;

            public OnFrom2DeviceReqTranslTestStateChanged From2DeviceReqTranslTestStateChangedDelegate;

            public OnFrom2deviceReqLoginInfoWrited From2deviceReqLoginInfoWritedDelegate;

            public OnFrom2deviceReqStructVersionsRead From2deviceReqStructVersionsDelegate;

            public OnFrom2DevSupportedLinkVerReaded From2DevSupportedLinkVerReaded;

            public OnFrom2DeviceReqEventsUpdate From2DeviceReqEventsUpdateDelegate;

            public OnFrom2deviceReqReadCommonContext From2deviceReadCommonContextDelegate;

            public OnFrom2deviceReqReadIndiLst From2deviceReqReadIndiLstDelegate;

            public OnFrom2deviceReqReadLogs From2deviceReqReadLogsDelegate;

            public OnFrom2deviceReqDevStateRead From2deviceReqDevStateReadDelegate;

            public OnFrom2deviceReqDevAllAdvancedStateRead From2deviceReqDevAllAdvancedStateReadDelegate;

            public OnFrom2deviceReqDevFRAMRead From2deviceReqDevFRAMReadDelegate;

            public OnFrom2deviceReqDevPWRStateRead From2deviceReqDevPWRStateReadDelegate;

            public OnFrom2DeviceReqRxTxTempValueSet From2DeviceReqRxTxTempValueSetDelegate;

            public OnFrom2DeviceReqRxTx_TxI_ShiftValueSet From2DeviceReqRxTx_TxI_ShiftValueSetDelegate;

            public OnFrom2DeviceReqRxTx_TxI_ShiftDeltaOnDevSet From2DeviceReqRxTx_TxI_ShiftDeltaOnDevSetDelegate;

            public OnFrom2DeviceReqRxTx_TxQ_ShiftValueSet From2DeviceReqRxTx_TxQ_ShiftValueSetDelegate;

            public OnFrom2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSet From2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSetDelegate;
        #endregion

        #region Параметры
            /// <summary>
            /// read_61850_settings uses this value, 500, as the byte length of each dataset
            /// settings part.
            /// </summary>
            const int DefDelayBetweenInstallActions = 500;
        #endregion

        #region Обработчики потоков (для работы во внешнем процессе)
            /// <summary>
            /// The firmware-process holder starts as INVALID and the address as 0 until a firmware
            /// process is set up.
            /// </summary>
            t_request_manager_req_holder_type _fw_process_holder = t_request_manager_req_holder_type.INVALID;
            byte _fw_process_addr = 0; 
            CommClassLib.Containers.FirmwareContainer _fw_process_container;

            t_request_manager_req_holder_type _launcher_req_holder = t_request_manager_req_holder_type.INVALID;

        #endregion


        #region Состояния RM

            /// <summary>
            /// A static field, so its value is shared across all RequestManager_t objects; it
            /// starts as null.
            /// </summary>
            private static RequestManager_t instance = null;
            public t_status LinkStatus;
            int _progress = 0;
            /// <summary>
            /// Public text describing the current step. Each launcher sets it before the worker
            /// starts, and write_61850_settings and read_61850_settings rewrite it per settings
            /// type, so a reader polling it sees which type is in progress.
            /// </summary>
            public string _progress_desc = "";
            public comm_client Client;
            Thread ClientThread;
            System.Windows.Forms.Timer TransportCheckTimer;
        #endregion

        #region Тест трансляции
        /// <summary>
        /// Values are numbered from 0 in declaration order, so TRANSL_TEST_STATE_RUN is 5 and
        /// TRANSL_TEST_STATE_END_OK is 9.
        /// </summary>
        public enum t_TranslTestState
        {
            TRANSL_TEST_STATE_INIT = 0,
            TRANSL_TEST_STATE_IN_PROCESS,
            TRANSL_TEST_STATE_END,
            TRANSL_TEST_STATE_ZERO_START,
            TRANSL_TEST_STATE_START,
            TRANSL_TEST_STATE_RUN,
            TRANSL_TEST_STATE_FIND_0,
            TRANSL_TEST_STATE_FIND_MAX,
            TRANSL_TEST_STATE_END_BAD,
            TRANSL_TEST_STATE_END_OK
        };

        List<t_TranslTestResults> transl_test_results = new List<t_TranslTestResults>();
        #endregion

        #region Общие параметры
            public Log ModuleLog;
            byte current_req_id;
            /// <summary>
            /// write_subscribe_info reads answer_req.param right after each WaitForAnsw to decide
            /// whether to go on, so this field must hold the latest reply at that point.
            /// </summary>
            public comm_client.pc2device_frame current_req;
            public comm_client.pc2device_frame answer_req;

        #endregion

        #region Вспомогательные методы
            public ReqManOnError ReqManOnErrorDelegate;

            ReqManagerSemaphore ReqSemaphore = new ReqManagerSemaphore();
            public ActionLauncher Launcher;

            t_mode _Mode = t_mode.init;

            private t_ConnectionStat _Connection = t_ConnectionStat.No;

            #region old
            public delegate void DeviceConnectHandler(bool _connected);
            #endregion

        #endregion

        #region Работа с подписками устройства
        /// <summary>
        /// Отправка на устройство таблицы подписок
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SUBSCR_WR)]
        public void WriteSubscribeInfo(t_request_manager_req_holder_type _holder, t_subsTable _table, byte _dev_addr)
        {
            // Every launcher in this class follows this shape. If Worker is already running, the
            // call returns without queueing or signalling anything. Otherwise it sets the handler
            // type and holder, swaps in the routine with ReloadWorker, and only then calls
            // RunWorkerAsync, so the newly installed routine is the one that runs.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SUBSCR_WR;
                Worker.ReqHolder = _holder;
                _progress_desc = "Запись подписок на устройство";
                ReloadWorker(new DoWorkEventHandler(write_subscribe_info));
                // Address and table travel together in one iec61850subscription_arg because
                // RunWorkerAsync hands the routine a single object.
                iec61850subscription_arg arg = new iec61850subscription_arg();
                arg.dev_addr = _dev_addr;
                arg.table = _table;
                Worker.RunWorkerAsync(arg);
            }
        }

        /// <summary>
        /// Runs on the worker thread as a three-step machine: open the install, send the marshalled
        /// table in 48-byte packets, then close and save the context. e.Result ends true only when
        /// the begin, end and context-save replies each carry param 5.
        /// </summary>
        void write_subscribe_info(object sender, DoWorkEventArgs e)
        {
            // With any other argument type no request is sent, e.Result is false and no progress
            // is reported.
            if (e.Argument.GetType() == typeof(iec61850subscription_arg))
            {
                iec61850subscription_arg arg = (iec61850subscription_arg)e.Argument;
                byte addr = arg.dev_addr;
                // The whole subscription table is serialized once. pos walks through this array
                // and is never reset, so a pass through step 1 always continues where the previous
                // packet ended.
                byte[] all_data = CommClassLib.Utils.CommonUtils.MarshallStructToArray(arg.table);
                int step = 0;
                int pos = 0;
                int npack = 0;
                int npack_s = 0;
                int size = 0;
                int progr = 0;
                bool last_flag = false;
                // Step 255 is the exit value, used after both success and failure. Cancellation
                // also ends the loop, checked between steps and between packets.
                while (!Worker.CancellationPending && step < 3)
                {
                    switch (step)
                    {
                        case 0: command_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_INSTALL_SUBSCRIBES_BEGIN, 0);
                            WaitForAnsw();
                            // Only a begin reply with param 5 moves on; any other value ends the
                            // job with false before a single data packet is sent.
                            if (answer_req.param == 5)
                            {
                                step++;
                                // тут мы определяем количество пакетов для отправки
                                npack_s = all_data.Length / 48;
                                if ((all_data.Length % 48) > 0) npack_s++;
                            }
                            else
                            {
                                step = 255;
                                e.Result = false;
                            }
                            break;
                        // Each pass sends one packet and waits. Once pos reaches the end, the next
                        // pass only advances to step 2, so an empty table goes straight to the end
                        // command.
                        case 1: if (pos < all_data.Length)
                                {
                                    // The strict greater-than makes a tail of exactly 48 bytes the
                                    // last packet: 100 bytes are sent as 48, 48, 4, and 96 bytes
                                    // as 48, 48 with the second one marked last.
                                    if (all_data.Length > (pos + 48))
                                    {
                                        size = 48;
                                        last_flag = false;
                                    }
                                    else
                                    {
                                        size = all_data.Length - pos;
                                        last_flag = true;
                                    }
                                    // Progress is taken before the packet goes out, so it starts
                                    // at 0 and stays below 100 inside this loop; for 100 bytes it
                                    // reports 0, 48 and 96.
                                    progr = (int)(((float)pos / (float)all_data.Length) * 100.0f);
                                    Worker.ReportProgress(progr);
                                    byte[] data = new byte[size];
                                    // копируем данные
                                    Array.Copy(all_data, pos, data, 0, size);
                                    // Each packet carries its zero-based index npack and the total
                                    // npack_s; for a 3-packet table the indices are 0, 1 and 2
                                    // with a total of 3.
                                    write_61850_subscr_req(addr, data, npack, npack_s);
                                    pos += size;
                                    npack++;
                                    WaitForAnsw();
                                }
                                else
                                {
                                    step++;
                                }
                            break;
                        // After the last packet the install is closed. PC_PROTO_CMD_CONTEXT_SAVE
                        // is sent only if that close reply is param 5, so a failed close skips the
                        // save.
                        case 2: command_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_INSTALL_SUBSCRIBES_END, 0);
                            WaitForAnsw();
                            if (answer_req.param == 5)
                            {
                                command_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_CONTEXT_SAVE, 0);
                                WaitForAnsw();
                                if (answer_req.param == 5) e.Result = true;
                                else e.Result = false;
                            }
                            else e.Result = false;
                            // заканчиваем цикл
                            step = 255;
                        break;
                    }
                }
                // Progress is forced to 100 after the loop, whether it ended by success, failure
                // or cancellation.
                progr = 100;
                Worker.ReportProgress(progr);
            }
            else e.Result = false;
        }
        #endregion  // Работа с подписками устройства

        // запись настроек 61850 на устройство
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SETTINGS_WR)]
        public void Write61850Settings(t_request_manager_req_holder_type _holder, List<Device_t.BI2_settings_types> _types, byte _dev_addr)
        {
            // Same launcher shape; the list of types and the address go to the routine inside one
            // write61850Settings_arg.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SETTINGS_WR;
                Worker.ReqHolder = _holder;

                ReloadWorker(new DoWorkEventHandler(write_61850_settings));
                _progress_desc = "Запись настроек";
                write61850Settings_arg arg = new write61850Settings_arg();
                arg.types = _types;
                arg.dev_addr = _dev_addr;
                Worker.RunWorkerAsync(arg);
            }
        }

        /// <summary>
        /// Walks the requested settings types in list order. For each type it picks the matching
        /// block of device.Settings_61850, marshals it and sends it chunk by chunk with a position
        /// flag, waiting after every chunk. e.Result is not set here.
        /// </summary>
        void write_61850_settings(object sender, DoWorkEventArgs e)
        {
            int progr = 0;

            // An argument of another type skips all writes and only reports 100.
            if (e.Argument.GetType() == typeof(write61850Settings_arg) && e.Argument != null)
            {
                write61850Settings_arg arg = (write61850Settings_arg)e.Argument;

                List<Device_t.BI2_settings_types> types = arg.types;
                byte addr = arg.dev_addr;
                for (ushort i = 0; i < types.Count; i++)
                {
                    object obj = null;
                    int pos = 0;

                    // A type not listed in this switch leaves obj null and is skipped, with
                    // nothing sent and no progress reported.
                    switch (types[i])
                    {
                        // 61850 set
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850: obj = device.Settings_61850.server61850_common.Get();
                            _progress_desc = "Запись настроек. Общие настройки клиента МЭК61850";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK: obj = device.Settings_61850.network.Get();
                            _progress_desc = "Запись настроек. Сетевые настройки";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_NTP: obj = device.Settings_61850.ntp.Get();
                            _progress_desc = "Запись настроек. Настройки NTP";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG: 
                            // The 0x200 bit is ORed into the stored controls before Get(), so it
                            // is part of the bytes sent. Because the field itself is changed, the
                            // bit stays set in device.Settings_61850.config afterwards.
                            if (device.mainInfo61850.NextRunInBootMode) device.Settings_61850.config.controls |= 0x200; // при необходимости запускаем бутлоадер при следующем рестарте
                            obj = device.Settings_61850.config.Get();
                            _progress_desc = "Запись настроек. ОБщая конфигурация";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850: obj = device.Settings_61850.publisher.Get();
                            _progress_desc = "Запись настроек. Публикатор GOOSE";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE: obj = device.Settings_61850.keys_state.Get();
                            _progress_desc = "Запись настроек. Положение виртуальных ключей";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850: obj = device.Settings_61850.reports.Get();
                            _progress_desc = "Запись настроек. Настройки отчетов МЭК61850";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_COMTRADE: obj = device.Settings_61850.comtrade_settings.Get();
                            _progress_desc = "Запись настроек. COMTRADE";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC101: obj = device.Settings_61850.slave60870_101.Get();
                            _progress_desc = "Запись настроек. Клиент МЭК60870-5-101";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_RS485: obj = device.Settings_61850.rs485.Get();
                            _progress_desc = "Запись настроек. Порт RS485";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_RS232: obj = device.Settings_61850.rs232.Get();
                            _progress_desc = "Запись настроек. Порт RS232";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_NMEA: obj = device.Settings_61850.nmea.Get();
                            _progress_desc = "Запись настроек. NMEA";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC104: obj = device.Settings_61850.slave60870_104.Get();
                            _progress_desc = "Запись настроек. Клиент МЭК60870-5-104";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC: obj = device.Settings_61850.spec.Get();
                            _progress_desc = "Запись настроек. Спецификация устройства";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850: obj = device.Settings_61850.server61850_ds.Get();
                            _progress_desc = "Запись настроек. Настройки DataSet МЭК61850";
                            break;
                        case Device_t.BI2_settings_types.SETTINGS_TYPE_VIRTUAL_OUTPUTS: obj = device.Settings_61850.virtual_outputs.Get();
                            _progress_desc = "Запись настроек. Таймауты виртуальных выходов";
                            break;
                    }
                    if (obj != null)
                    {
                        byte[] all_data = CommClassLib.Utils.CommonUtils.MarshallStructToArray(obj);
                        ushort flag = 0;

                        // pos restarts at 0 for each type, so progress climbs from 0 again per
                        // type. After cancellation the outer loop still walks the remaining types,
                        // including the CONFIG bit change, but sends no chunks.
                        while (!Worker.CancellationPending && pos < all_data.Length)
                        {
                            int size = 0;
                            // Worked example for a 130-byte blob: BEGIN with 48 bytes at pos 0,
                            // then IN_PROCESS with 48 at pos 48 (130 > 96), then END with the last
                            // 34 at pos 96. A 96-byte blob gives BEGIN then END with no
                            // IN_PROCESS. A blob of 48 bytes or fewer goes as a single ONE_PACKET
                            // chunk.
                            if (all_data.Length <= 48)
                            {
                                flag = PC_PROTO_SETTINGS_WR_ONE_PACKET;
                                size = all_data.Length;
                            }
                            else
                            {
                                if (pos == 0)
                                {
                                    flag = PC_PROTO_SETTINGS_WR_BEGIN;
                                    size = 48;
                                }
                                else
                                {
                                    if (all_data.Length > (pos + 48))
                                    {
                                        size = 48;
                                        flag = PC_PROTO_SETTINGS_WR_IN_PROCESS;
                                    }
                                    else
                                    {
                                        size = all_data.Length - pos;
                                        flag = PC_PROTO_SETTINGS_WR_END;
                                    }
                                }
                            }
                            progr = (int)(((float)pos / (float)all_data.Length) * 100.0f);
                            Worker.ReportProgress(progr);
                            byte[] data = new byte[size];
                            // копируем данные
                            Array.Copy(all_data, pos, data, 0, size);
                            // The settings type goes out as its numeric enum value, next to the
                            // chunk and its flag.
                            write_dev_settings_req(addr, data, (ushort)types[i], flag);
                            pos += size;
                            WaitForAnsw();
                        }   // while
                    }
                }

            }
            // Reported on every path, including a wrong argument type and cancellation.
            progr = 100;
            Worker.ReportProgress(progr);
        }

        /// <summary>
        /// чтение записанных подписок устройства
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SUBSCRIPTIONS_GET)]
        public void Read61850Subs(t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            // Only the device address is passed; read_61850_subs falls back to address 0 if the
            // argument is not a byte.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SUBSCRIPTIONS_GET;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(read_61850_subs));
                _progress_desc = "Чтение подписок устройства";
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        /// <summary>
        /// Sends 33 existence queries, indices 0 through 32 inclusive, each followed by a wait. The
        /// replies are not examined here, cancellation is not checked, and no progress is reported
        /// until the final 100.
        /// </summary>
        void read_61850_subs(object sender, DoWorkEventArgs e)
        {
            byte addr = 0;
            if (e.Argument.GetType() == typeof(byte))
            {
                addr = (byte)e.Argument;
            }
            for (ushort i = 0; i <= 32; i++)
            {
                read_dev_context_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_REQ_INSTALL_SUBSCRIBES_EXISTS, i);
                WaitForAnsw();
            }
            int progr = 100;
            Worker.ReportProgress(progr);
        }

        // подписки на команды
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SUB_CMD_GET)]
        public void Read61850Subs_cmd(t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            // Same launcher shape, with the bare address as argument.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SUB_CMD_GET;
                Worker.ReqHolder = _holder;
                _progress_desc = "Чтение подписок устройства. Команды ПА";
                ReloadWorker(new DoWorkEventHandler(read_61850_subs_cmd));
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        /// <summary>
        /// First repeats the 33 subscription queries of read_61850_subs, then sends 17
        /// command-description queries at offsets 0, 16, ..., 256. Both loop bounds are inclusive,
        /// which gives 33 and 17.
        /// </summary>
        void read_61850_subs_cmd(object sender, DoWorkEventArgs e)
        {
            byte addr = 0;
            if (e.Argument.GetType() == typeof(byte))
            {
                addr = (byte)e.Argument;
            }
            for (ushort i = 0; i <= 32; i++)
            {
                read_dev_context_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_REQ_INSTALL_SUBSCRIBES_EXISTS, i);
                WaitForAnsw();
            }
            for (ushort i = 0; i<=16; i++)
            {
                // Example: i = 3 sends offset 48, so the reply covers commands 48 through 63.
                read_dev_context_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_REQ_CMD_DESCR_EXISTS, (ushort)(i*16)); // номер со смещением. Каждый ответ - последовательность из 16 битов состояния подписки на i-ую команду
                WaitForAnsw();  // последние 96 (6 строк) описаний команд будут заполнены состоянием 1 (подписаны) вне зависимости от реальности описаний. 
            }
            int progr = 100;
            Worker.ReportProgress(progr);
        }

        // начитка версии прошивки 61850 (ухитренный вариант, работающий и для процессорного устройства, и для блока комманд)
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_FIRMWARE_VER_READ)]
        public void ReadFWversion(t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            // Same launcher shape, with the bare address as argument.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_FIRMWARE_VER_READ;
                Worker.ReqHolder = _holder;
                _progress_desc = "Чтение версии firmware";
                ReloadWorker(new DoWorkEventHandler(read_fw_version));
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        /// <summary>
        /// Reads the firmware version first and reports 50. It then sends the bridge monitoring
        /// request only if a version of at least 1.2.5 is already recorded in device.mainInfo61850
        /// or device.block_master.service_functions_definitions; otherwise it goes straight to 100.
        /// </summary>
        void read_fw_version(object sender, DoWorkEventArgs e)
        {
            byte addr = 0;
            if (e.Argument.GetType() == typeof(byte))
            {
                addr = (byte)e.Argument;
            }
            read_dev_context_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_REQ_FIRMWARE_VER, 0);
            WaitForAnsw();
            Worker.ReportProgress(50);
            // The fw_version_have_got test comes first in each pair, so isDeviceFwOlder is
            // consulted only for a record that holds a version. Either record passing is enough.
            if ((device.mainInfo61850.fw_version_have_got && !device.mainInfo61850.isDeviceFwOlder("1.2.5")) ||
                 (device.block_master.service_functions_definitions.fw_version_have_got && !device.block_master.service_functions_definitions.isDeviceFwOlder("1.2.5")))
            {
                get_bridge_monitoring_info_req(addr, 10); // прочитать версии МК перечислители (ПЛИС, RS-485, RS232, коммута, мост)
                WaitForAnsw();
            }
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// новое чтение настроек устройства
        /// </summary>
        /// <param name="dev_addr"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SETTINGS_RD)]
        public void Read61850Settings(t_request_manager_req_holder_type _holder, byte dev_addr, ushort type)
        {
            // Same launcher shape; the address and the settings type travel together in an object
            // array.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SETTINGS_RD;
                Worker.ReqHolder = _holder;
                _progress_desc = "Чтение настроек устройства";
                ReloadWorker(new DoWorkEventHandler(read_61850_settings));
                // The values are boxed as byte and ushort, and read_61850_settings unboxes them as
                // exactly those types, so the parameter types here must stay the same.
                object[] arg = new object[] { dev_addr, type };
                Worker.RunWorkerAsync(arg);
            }
        }

        /// <summary>
        /// Reads one settings type, or all of types 1 to 21. Report and dataset settings use
        /// chunked reads on firmware 1.1.0 or newer. It then always refreshes the test, SimPub and
        /// SimRcv mode states, waiting after every request.
        /// </summary>
        void read_61850_settings(object sender, DoWorkEventArgs e)
        {
            byte addr = 0;
            ushort type = 0;
            if (e.Argument.GetType() == typeof(object[]))
            {
                object[] arg = e.Argument as object[];
                addr = ((byte)arg[0]);
                type = ((ushort)arg[1]);
            }
            ushort from, to;
            to = 0;
            
            // A type from 1 to 21 selects just that type: type 5 gives from 5 and to 6, one pass.
            // Any other value, 0 included, reads all of 1 through 21.
            if (type > 0 && type < 22)
            {
                from = type;
                to = (ushort)(type + 1);
            }
            else
            {
                from = 1;
                to = 22;
            }
            for (ushort i = from; i < to; i++)
            {
                _progress_desc = "Чтение настроек устройства (тип " + i.ToString() + ").";
                // Progress is measured against 22, so a full read reports 4 for type 1 up to 95
                // for type 21 before the final 100.
                Worker.ReportProgress(i * 100 / 22);
                // Chunked reads apply only when the stored 61850 firmware is not older than 1.1.0
                // and i is the RCB or dataset type. Every other case sends a single
                // PC_PROTO_CMD_REQ_SETTINGS request for the type. The enum values are cast to byte
                // before comparing them with i.
                if (!device.mainInfo61850.isDeviceFwOlder("1.1.0") && ((i == (byte)Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850) || (i == (byte)Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850)))
                {
                    int pos = 0;
                    int size = 0;
                    ushort part = 0;
                    int block_size = 0;
                    int full_size = 0;

                    if (i == (byte)Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850)
                    {
                        // For reports, a part is the size of one t_one_rcb_settings and the total
                        // is the whole t_server61850_rcb_settings_64cmd struct. The reports
                        // block's receive counter is cleared before any part is requested.
                        block_size = Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings));
                        device.Settings_61850.reports.ClearRcvCounter();
                        full_size = Marshal.SizeOf(typeof(Device_t.t_server61850_rcb_settings_64cmd));
                    }
                    else if (i == (byte)Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850)
                    {
                        // For datasets each part is 500 bytes; a 1200-byte total would be read as
                        // parts 0, 1 and 2 of 500, 500 and 200 bytes.
                        block_size = DefDelayBetweenInstallActions;
                        device.Settings_61850.server61850_ds.ClearRcvCounter();
                        full_size = Marshal.SizeOf(typeof(Device_t.t_server61850_DS_settings));
                    }
                    
                    // part is the zero-based index sent with each request and is incremented after
                    // use. The first part always asks for block_size, and later parts ask only for
                    // the remainder once fewer than block_size bytes are left. Cancellation stops
                    // these parts but not the remaining types or the mode reads.
                    while (!Worker.CancellationPending && pos < full_size)
                    {
                        if (part == 0)
                        {
                            size = block_size;
                        }
                        else
                        {
                            if (full_size > (pos + block_size))
                            {
                                size = block_size;
                            }
                            else
                            {
                                size = full_size - pos;
                            }
                        }
                        read_dev_settings_req(addr, i, (ushort)size, part++);
                        pos += size;
                        WaitForAnsw();
                    }

                }
                else
                {
                    read_dev_context_req(addr, (ushort)CmdType_t.PC_PROTO_CMD_REQ_SETTINGS, i);
                    WaitForAnsw();
                }
            }
            // The three mode-state reads run after every settings read, whichever types were asked
            // for, in the order test, SimPub, SimRcv.
            read_61850_test_mode_state_req(addr);
            WaitForAnsw();
            read_61850_simPub_mode_state_req(addr);
            WaitForAnsw();
            read_61850_simRcv_mode_state_req(addr);
            WaitForAnsw();
            int progr = 100;
            Worker.ReportProgress(progr);
        }

        /// <summary>
        /// Запуск выполнения теста качества связи
        /// 
        /// От устройства возвращаем пакетов получилось
        /// 
        /// Данные имеют возрастающую последовательность
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN)]
        public void LinkQualityTestRun(t_request_manager_req_holder_type _holder, byte addr)
        {
            // Same launcher shape, with the bare address as argument.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                Worker.ReqHolder = _holder;
                _progress_desc = "Тест связи";
                ReloadWorker(new DoWorkEventHandler(link_qual_test_run));
                Worker.RunWorkerAsync(addr);
            }
        }

        /// <summary>
        /// Запрос устройству (долгий ответ)
        /// </summary>
        /// <param name="_to_device"></param>
        /// <param name="addr"></param>
        /// <param name="param"></param> количество возвращаемых пакетов
        public void bi2_link_qual_read_req(byte _to_device, ushort addr, ushort param)
        {
            // Builds a read frame for the link-test settings address with no payload and hands it
            // to req_complete, with param copied in unchanged. This is a direct request rather
            // than a worker routine, and it calls no wait itself.
            comm_client.pc2device_frame req = new comm_client.pc2device_frame();
            req.to_device = _to_device;
            req.type = (byte)CmdType_t.PC_PROTO_REQ_READ;
            req.addr = ((ushort)AddrReadType_t.PC_PROTO_REQ_READ_SETTINGS_61850_LINK_TEST);
            req.param = param;
            req.size = 0;
            req.data = null;
            req_complete(req);
        }

        /// <summary>
        /// Sends up to 10000 debug read requests to the empty-output-stream address, waiting after
        /// each and reporting progress after every one; after request 100 (i = 99) it reports 1.
        /// Cancellation returns at once without a final report. The argument is unboxed straight to
        /// byte, so it must be the byte that LinkQualityTestRun passes.
        /// </summary>
        void link_qual_test_run(object sender, DoWorkEventArgs e)
        {
            byte addr = (byte)e.Argument;
            uint packets_cnt = 0;
            for (uint i = 0; i < 10000; i++)
            {
                if (!Worker.CancellationPending)
                {
                    ushort param3 = ((ushort)packets_cnt);
                    ushort param4 = ((ushort)(packets_cnt >> 8));
                    debug_read_req(addr, (ushort)DebugAddr_t.PC_PROTO_REQ_DEBUG_ADDR_EMPTY_OUTPUT_STREAM);

                    WaitForAnsw();
                }
                else return;

                int progr = (int)((((float)(i+1)) / 10000.0f) * 100.0f);
                Worker.ReportProgress(progr);
            }
        }
        #region Работа с тестовым режимом
                [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_SET_TEST)]
                 /// <summary>
                 /// Включить тестовый режим
                 /// </summary>
                 /// <param name="_holder"></param>
                 /// <param name="dev_addr"></param>
                 public void IEC61850_TestMode_Enter(t_request_manager_req_holder_type _holder, byte dev_addr)
                 {
                     // Mode 1 with Read false is handed to test_mode_routine for switching test
                     // mode on. The exit launcher below passes Mode 0, and the state query passes
                     // Read true.
                     if (!Worker.IsBusy)
                     {
                         Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                         Worker.ReqHolder = _holder;
                         test_mode_worker_arg arg = new test_mode_worker_arg();
                         arg.Mode = 1;
                         arg.Read = false;
                         arg.Device = dev_addr;
                         _progress_desc = "Запрос на включение тестового режима";
                         ReloadWorker(new DoWorkEventHandler(test_mode_routine));
                         Worker.RunWorkerAsync(arg);
                     }
                 }

                [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_RESET_TEST)]
                 /// <summary>
                 /// Выключить тестовый режим
                 /// </summary>
                 /// <param name="_holder"></param>
                 /// <param name="dev_addr"></param>
                 public void IEC61850_TestMode_Exit(t_request_manager_req_holder_type _holder, byte dev_addr)
                 {
                     if (!Worker.IsBusy)
                     {
                         Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                         Worker.ReqHolder = _holder;
                         test_mode_worker_arg arg = new test_mode_worker_arg();
                         arg.Mode = 0;
                         arg.Device = dev_addr;
                         arg.Read = false;
                         _progress_desc = "Запрос на выключение тестового режима";
                         ReloadWorker(new DoWorkEventHandler(test_mode_routine));
                         Worker.RunWorkerAsync(arg);
                     }
                 }

                [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_READ_STATE_TEST)]
                 // запрос о состоянии тестового режима
                 public void TestMode_State_Get(t_request_manager_req_holder_type _holder, byte dev_addr)
                 {
                     // Read true marks this as a state query; Mode is set to 0 as well.
                     if (!Worker.IsBusy)
                     {
                         Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                         Worker.ReqHolder = _holder;
                         test_mode_worker_arg arg = new test_mode_worker_arg();
                         arg.Mode = 0;
                         arg.Read = true;
                         arg.Device = dev_addr;
                         _progress_desc = "Чтение текущего состояния устройства";
                         ReloadWorker(new DoWorkEventHandler(test_mode_routine));
                         Worker.RunWorkerAsync(arg);
                     }
                 }
        #endregion
        #region Работа с режимом "Моделирование"
                [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_SET_SIM_PUB)]
                /// <summary>
                /// Включить режим "Моделирование (SimPub)"
                /// </summary>
                /// <param name="_holder"></param>
                /// <param name="dev_addr"></param>
                public void IEC61850_SimPubMode_Enter(t_request_manager_req_holder_type _holder, byte dev_addr)
                {
                    // Same argument layout as the test-mode launchers, but the job runs in
                    // simPub_mode_routine: Mode 1 to enter, Mode 0 to leave, and Read true to
                    // query.
                    if (!Worker.IsBusy)
                    {
                        Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                        Worker.ReqHolder = _holder;
                        test_mode_worker_arg arg = new test_mode_worker_arg();
                        arg.Mode = 1;
                        arg.Read = false;
                        arg.Device = dev_addr;
                        _progress_desc = "Запрос на включение режима \"Моделирование (Sim)\"";
                        ReloadWorker(new DoWorkEventHandler(simPub_mode_routine));
                        Worker.RunWorkerAsync(arg);
                    }
                }

                [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_RESET_SIM_PUB)]
                /// <summary>
                /// Выйти из режима "Моделирование (SimPub)"
                /// </summary>
                /// <param name="_holder"></param>
                /// <param name="dev_addr"></param>
                public void IEC61850_SimPubMode_Exit(t_request_manager_req_holder_type _holder, byte dev_addr)
                {
                    if (!Worker.IsBusy)
                    {
                        Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                        Worker.ReqHolder = _holder;
                        test_mode_worker_arg arg = new test_mode_worker_arg();
                        arg.Mode = 0;
                        arg.Device = dev_addr;
                        arg.Read = false;
                        _progress_desc = "Запрос на выключение режима \"Моделирование (Sim)\"";
                        ReloadWorker(new DoWorkEventHandler(simPub_mode_routine));
                        Worker.RunWorkerAsync(arg);
                    }
                }

                [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_READ_STATE_SIM_PUB)]
                /// <summary>
                /// запрос о состоянии режима "Моделирование (SimPub)"
                /// </summary>
                /// <param name="_holder"></param>
                /// <param name="dev_addr"></param>
                public void SimPubMode_State_Get(t_request_manager_req_holder_type _holder, byte dev_addr)
                {
                    if (!Worker.IsBusy)
                    {
                        Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                        Worker.ReqHolder = _holder;
                        test_mode_worker_arg arg = new test_mode_worker_arg();
                        arg.Mode = 0;
                        arg.Read = true;
                        arg.Device = dev_addr;
                        _progress_desc = "Чтение текущего состояния устройства";
                        ReloadWorker(new DoWorkEventHandler(simPub_mode_routine));
                        Worker.RunWorkerAsync(arg);
                    }
                }
        #endregion
        #region Работа с режимом "Сигналы передачи"

                [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_SET_SIM_RCV)]
                /// <summary>
                /// Включить режим "Сигналы передачи (SimRcv)"
                /// </summary>
                /// <param name="_holder"></param>
                /// <param name="dev_addr"></param>
                public void IEC61850_SimRcvMode_Enter(t_request_manager_req_holder_type _holder, byte dev_addr)
                {
                    // Only an enter launcher exists for SimRcv: it passes Mode 1 with Read false,
                    // and the job runs in simRcv_mode_routine.
                    if (!Worker.IsBusy)
                    {
                        Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                        Worker.ReqHolder = _holder;
                        test_mode_worker_arg arg = new test_mode_worker_arg();
                        arg.Mode = 1;
                        arg.Read = false;
                        arg.Device = dev_addr;
                        _progress_desc = "Запрос на включение режима \"Моделирование (Sim)\"";
                        ReloadWorker(new DoWorkEventHandler(simRcv_mode_routine));
                        Worker.RunWorkerAsync(arg);
                    }
                }
        #endregion
    }
}
