/*
 * Sends PACS commands to a device and turns its event log into a table for display. Each public
 * entry point cancels the current action and turns TestLink off. It then waits for the shared
 * Worker to go idle, stores the request type and holder on it, installs a private handler through
 * ReloadWorker and starts it. Each handler builds a pc2device_frame with a fixed type code,
 * addressed by device.PACS_AuthInfo.UID, with an optional payload taken from device state, and
 * hands it to req_complete. Reading the log chains three requests on the worker thread, using
 * WaitForAnsw and answer_req between them, then fills device.PACS_DataSet and asks the view
 * manager to refresh.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.ViewManager;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        #region PACS

        /// <summary>
        /// The attribute ties this entry point to PACS_RESTORE_DB_REQ. The same sequence (cancel,
        /// clear TestLink, wait, configure, start) repeats in every public method below except
        /// PACS_TestLink.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_RESTORE_DB_REQ)]
        public void PACS_RestoreDB(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Cancelling first sets CancellationPending on a running job so its loops can exit;
            // the busy-wait below then polls every 100 ms until the worker is free.
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            // After the wait the worker is idle. The handler type and holder are set on the shared
            // Worker before RunWorkerAsync, so they describe this request while it runs.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_RESTORE_DB_REQ;
                Worker.ReqHolder = _holder;
                // ReloadWorker swaps in pacs_restore_db as the handler that RunWorkerAsync will
                // run.
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_restore_db));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_restore_db(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // This command has no payload, so data is null and size is 0. The device is addressed
            // by the UID held in PACS_AuthInfo, and to_device is 0 in every frame in this region.
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = (byte)0x57;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            // req_complete sends the frame; pacs_read_log calls WaitForAnsw after each such send
            // and then inspects answer_req.
            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_CREATE_USER_REQ)]
        public void PACS_CreateUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                // Same entry sequence as PACS_RestoreDB, but it runs pacs_create_user.
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_CREATE_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_create_user));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_create_user(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The payload is whatever user record device.PACS_User holds right now, so callers
            // must fill it before calling PACS_CreateUser.
            byte[] SND_BUF = device.PACS_User.ToByteArray();

            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x54;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = SND_BUF;
            // size carries the byte count as a UInt16, so it matches SND_BUF.Length for any
            // payload under 65536 bytes.
            df.size = (UInt16)SND_BUF.Length;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_DELETE_USER_REQ)]
        public void PACS_DeleteUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                // Same entry sequence, running pacs_delete_user.
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_DELETE_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_delete_user));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_delete_user(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The payload is the whole serialized user record, the same bytes that a create sends,
            // but with frame type 0x56.
            byte[] SND_BUF = device.PACS_User.ToByteArray();

            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x56;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = SND_BUF;
            df.size = (UInt16)SND_BUF.Length;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_EDIT_USER_REQ)]
        public void PACS_EditUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                // Same entry sequence, running pacs_edit_user.
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_EDIT_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_edit_user));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_edit_user(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            byte[] SND_BUF = device.PACS_User.ToByteArray();

            // The record is serialized and then parsed back from offset 0 into a new sPACS_User
            // that replaces device.PACS_User. The stored user is therefore the one rebuilt from
            // exactly the bytes being sent.
            device.PACS_User = new Device_t.sPACS_User(SND_BUF, 0); 

            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            // Edit uses type 0x55, and its payload has the same layout as create and delete.
            df.type = 0x55;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = SND_BUF;
            df.size = (UInt16)SND_BUF.Length;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_READ_EVENTS_REQ)]
        public void PACS_ReadLog(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                // Same entry sequence, running pacs_read_log, which drives the multi-stage read
                // below.
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_READ_EVENTS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_read_log));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_read_log(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // log_read_stage goes 0 → 1 → 2, and the loop ends when it reaches 3. Cancellation
            // exits at any stage, and the table below is still built from whatever events are
            // present.
            byte log_read_stage = 0;

            while ((Worker.CancellationPending == false) && (log_read_stage < 3))
            {
                // Stages advance only while Mode is ready. In any other mode the loop goes round
                // again without sending anything, until Mode changes or the job is cancelled.
                if (Mode == t_mode.ready)
                {
                    switch (log_read_stage)
                    {
                        case 0:
                            // The helpers are called directly rather than through the worker, so
                            // each one only sends its frame. WaitForAnsw follows every send before
                            // answer_req is looked at.
                            pacs_start_read_log(null, null);
                            WaitForAnsw();
                            // Stage 0 advances whatever the reply type is.
                            log_read_stage++;
                            break;
                        case 1:
                            pacs_get_log_info(null, null);
                            WaitForAnsw();
                            // Stage 1 repeats the log-info request until a reply of type 0x62
                            // comes back; stage 2 then reads device.PACS_LogInfo.MaxSize.
                            if (answer_req.type == 0x62)
                            {
                                log_read_stage++;
                            }

                            break;
                        case 2:
                            // The list is emptied before the index sweep, so the table below is
                            // built only from entries present after this point.
                            device.PACS_Events.Clear();
                            UInt16 log_read_index = 0;

                            // The index steps by 10 per accepted reply. With MaxSize 35, requests
                            // go out for 0, 10, 20 and 30, and the loop stops at 40. A reply of
                            // any other type leaves the index unchanged, so the same index is
                            // requested again.
                            while ((log_read_index < device.PACS_LogInfo.MaxSize) && (Worker.CancellationPending == false))
                            {
                                pacs_read_events(log_read_index);
                                WaitForAnsw();
                                if (answer_req.type == 0x60)
                                {
                                    log_read_index += 10;
                                    // Progress is reported as the next index, not as a percentage;
                                    // with MaxSize 100 the values are 10, 20, … 100.
                                    Worker.ReportProgress(log_read_index);
                                }
                            }

                            // Stage 2 ends after one sweep, even if it was cut short by
                            // cancellation.
                            log_read_stage++;
                            break;
                    }
                }
            }

            // The table has five read-only string columns: event number, checksum mark, time, user
            // name and description.
            DataTable data_table = new DataTable();

            DataColumn column;

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "№";
            column.ReadOnly = true;
            data_table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "КС";
            column.ReadOnly = true;
            data_table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "Время";
            column.ReadOnly = true;
            column.Unique = false;
            data_table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "Имя пользователя";
            column.ReadOnly = true;
            column.Unique = false;
            data_table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "Описание";
            column.ReadOnly = true;
            column.Unique = false;
            data_table.Columns.Add(column);

            // A new DataSet replaces device.PACS_DataSet on every read, so only the latest read is
            // kept there.
            device.PACS_DataSet = new DataSet();
            device.PACS_DataSet.Tables.Add(data_table);

            for (int j = 0; j < device.PACS_Events.Count; j++)
            {
                // create row
                DataRow row = data_table.NewRow();

                row["№"] = device.PACS_Events[j].EventNumber;
                row["Время"] = device.PACS_Events[j].Time;
                // Embedded NUL characters are removed from the user name before it is shown.
                row["Имя пользователя"] = device.PACS_Events[j].UserName.Replace("\0","");

                string[] SplittedData = null;

                // Data holds '|'-separated fields, and the first field names the record kind;
                // "CREATE|user1|1" splits into ["CREATE","user1","1"]. When Data is empty,
                // SplittedData stays null and every detail branch below is skipped.
                if (device.PACS_Events[j].Data != string.Empty)
                {
                    SplittedData = device.PACS_Events[j].Data.Replace("\0", "").Split('|');
                }

                // create description
                string description = string.Empty;

                // An event numbered 0 gets an empty description, but its number, time, name and
                // checksum mark are still written.
                if (device.PACS_Events[j].EventNumber != 0)
                {
                    // Each cause maps to a fixed Russian phrase. Some causes also append details
                    // taken from SplittedData.
                    switch (device.PACS_Events[j].Cause)
                    {
                        case pacs_event_type.system_started:
                            description += "Система запущена";
                            break;
                        case pacs_event_type.user_login:
                            description += "Пользователь открыл сессию";
                            break;
                        case pacs_event_type.user_logout:
                            description += "Пользователь закрыл сессию";
                            break;
                        case pacs_event_type.user_logout_forced:
                            description += "Превышено время бездействия. Сессия закрыта";
                            break;
                        case pacs_event_type.user_disconected:
                            description += "Пользователь разорвал соединение без закрытия сессии";
                            break;
                        case pacs_event_type.user_created:
                            {
                                description += "Создан пользователь";
                                // "CREATE|user1|1" appends name user1 and role Администратор
                                // (administrator). Role 0 means Пользователь (user) and any other
                                // value means Администратор. byte.Parse throws if the third field
                                // is not a number from 0 to 255.
                                if (SplittedData != null)
                                    if (SplittedData[0].Equals("CREATE"))
                                    {
                                        string role = (byte.Parse(SplittedData[2]) == 0) ? "Пользователь" : "Администратор";
                                        description += ": имя - " + SplittedData[1] + ", роль - " + role;
                                    }
                            }
                            break;
                        case pacs_event_type.user_edited:
                            {
                                description += "Пользователь изменён";
                                // An EDIT record holds name, old role, new role and two Y/N flags.
                                // "EDIT|user1|0|1|Y|N" gives name user1, old role Пользователь,
                                // new role Администратор and "ФИО изменено" (full name changed),
                                // with no password note.
                                if (SplittedData != null)
                                    if (SplittedData[0].Equals("EDIT"))
                                    {
                                        description += ": имя - " + SplittedData[1];
                                        string role = (byte.Parse(SplittedData[2]) == 0) ? "Пользователь" : "Администратор";
                                        // The roles are compared as strings, so both the old and
                                        // new role appear only when the two fields differ as text.
                                        if (!SplittedData[2].Equals(SplittedData[3]))
                                        {
                                            description += ", старая роль - " + role;
                                            role = (byte.Parse(SplittedData[3]) == 0) ? "Пользователь" : "Администратор";
                                            description += ", новая роль - " + role;
                                        }
                                        else
                                        {
                                            description += ", роль - " + role;
                                        }

                                        if (SplittedData[4].Equals("Y"))
                                            description += ", ФИО изменено";
                                        if (SplittedData[5].Equals("Y"))
                                            description += ", пароль изменён";
                                    }
                            }
                            break;
                        case pacs_event_type.user_deleted:
                            description += "Пользователь удалён";
                            // "DELETE|user1" appends the deleted name; any other first field
                            // leaves only the base phrase.
                            if (SplittedData != null)
                                if (SplittedData[0].Equals("DELETE"))
                                    description += ": имя - " + SplittedData[1];
                            break;
                        case pacs_event_type.db_restored:
                            description += "База данных учётных записей пользователей восстановлена";
                            break;
                        case pacs_event_type.log_cleared:
                            description += "Журнал сброшен";
                            break;
                        case pacs_event_type.log_readed:
                            description += "Журнал событий прочитан";
                            break;
                        case pacs_event_type.log_saved:
                            description += "Журнал событий сброшен и сохранён на внешний носитель";
                            break;
                        case pacs_event_type.config_saved:
                            description += "Настройки СКУД изменены";
                            break;
                        case pacs_event_type.config_restored:
                            description += "Настройки СКУД восстановлены до заводских";
                            break;

                        case pacs_event_type.error:
                            {
                                // The error code picks a suffix for the word Ошибка (error). Codes
                                // 70, 71, 72 and 82, and any code not listed, leave only Ошибка.
                                description += "Ошибка";
                                switch (device.PACS_Events[j].ErrorCode)
                                {
                                    case 65:
                                        // Code 65 names the existing user only when Data is a
                                        // CREATE record; otherwise just "Ошибка" remains.
                                        if (SplittedData != null)
                                            if (SplittedData[0].Equals("CREATE"))
                                                description += " создания пользователя. Пользователь " + SplittedData[1] + " уже существует";

                                        break;
                                    case 66:
                                        // Code 66 needs no detail fields and always gets its full
                                        // text.
                                        description += " создания пользователя. Память переполнена. Удалите одну из учётных записей, чтобы создать новую";
                                        break;
                                    case 67:
                                        // Code 67 names the missing user only when the record kind
                                        // is NOTFOUND.
                                        if (SplittedData != null)
                                            if (SplittedData[0].Equals("NOTFOUND"))
                                                description += " выполнения команды. Пользователь " + SplittedData[1] + " не найден";
                                        break;
                                    case 68:
                                        description += " авторизации. Неправильные логин или пароль";
                                        break;
                                    case 69:
                                        description += " доступа";
                                        break;
                                    case 73:
                                        description += ". Повреждён заголовок журнала. Журнал будет перезаписываться";
                                        break;
                                    case 80:
                                        // The space at the end is there for the account name that
                                        // a READ record appends; without one, the text ends with
                                        // that space.
                                        description += ". Повреждена учётная запись пользователя ";
                                        if (SplittedData != null)
                                            if (SplittedData[0].Equals("READ"))
                                                description += SplittedData[1];
                                        break;
                                    case 81:
                                        description += ". Учётная запись Администратора была повреждена и приведена к заводским установкам";
                                        break;
                                    case 83:
                                        // SessionBlockTime is divided by 60000 to give whole
                                        // minutes, rounding down: 300000 shows 5 мин. and 90000
                                        // shows 1 мин. The value comes from the current
                                        // device.PACS_Settings, not from anything stored with the
                                        // event.
                                        description += ". Превышено количество попыток авторизации. Устройство заблокировано на " + ((uint)device.PACS_Settings.SessionBlockTime / 60000).ToString() + " мин.";
                                        break;
                                    case 70:
                                        break;
                                    case 71:
                                        break;
                                    case 72:
                                        break;
                                    case 82:
                                        break;
                                }
                            }
                            break;
                    }
                }

                row["Описание"] = description;

                // On OS major versions above 5 the checksum column uses the ❌/✔ glyphs, and
                // otherwise the letters X/V. In both cases a failed CRC check maps to the cross.
                if (System.Environment.OSVersion.Version.Major > 5)
                {
                    if (device.PACS_Events[j].CrcChecked == false)
                        row["КС"] = "❌";
                    else
                        row["КС"] = "✔";
                }
                else
                {
                    if (device.PACS_Events[j].CrcChecked == false)
                        row["КС"] = "X";
                    else
                        row["КС"] = "V";
                }

                //добавляем созданную строку
                data_table.Rows.Add(row);
            }

            // Once all rows are added, the view manager is told to refresh the PACS events view.
            // This also happens when the read was cancelled part-way.
            view_manager.RefreshViewDelegate.Invoke(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_read_events);
        }

        /// <summary>
        /// Encodes the image in its own RawFormat into a memory stream. ToArray copies the contents
        /// before the using block disposes the stream.
        /// </summary>
        public byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                imageIn.Save(ms, imageIn.RawFormat);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Requests log entries starting at index, passed in param. Called only from stage 2 of
        /// pacs_read_log, which raises index by 10 after each accepted reply.
        /// </summary>
        private void pacs_read_events(UInt16 index)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = (byte)0x60;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = index;
            df.data = null;
            df.size = 0;

            req_complete(df);

        }

        /// <summary>
        /// Sent as stage 0 of pacs_read_log, where the type of its reply is not checked.
        /// </summary>
        private void pacs_start_read_log(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = (byte)0x59;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            req_complete(df);
        }

        /// <summary>
        /// Standalone form of the stage-1 request. pacs_get_log_info also serves as a plain helper
        /// inside pacs_read_log, which passes null for both arguments.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_EVENTS_INFO_REQ)]
        public void PACS_GetLogInfo(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_EVENTS_INFO_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_get_log_info));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_get_log_info(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            // Reply type 0x62 is the one pacs_read_log waits for before it sweeps the entries.
            df.type = (byte)0x62;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            req_complete(df);
        }

        /// <summary>
        /// Same entry sequence, running pacs_reset_log, which sends type 0x61 with no payload.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_CLEAR_EVENTS_REQ)]
        public void PACS_ResetLog(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_CLEAR_EVENTS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_reset_log));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_reset_log(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = (byte)0x61;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            req_complete(df);
        }

        /// <summary>
        /// Same entry sequence, running pacs_cmd_fwd, which sends the bytes buffered in
        /// device.PACS_LinkBuffer.
        /// </summary>
        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_CMD_FWD_REQ)]
        public void PACS_CmdFwd(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_CMD_FWD_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_cmd_fwd));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_cmd_fwd(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Only the first PACS_LinkBufferLength bytes are taken; with a length of 12, SND_BUF
            // holds bytes 0 to 11 whatever the buffer's capacity.
            byte[] SND_BUF = new byte[device.PACS_LinkBufferLength];
            Array.Copy(device.PACS_LinkBuffer, SND_BUF, device.PACS_LinkBufferLength);
            // The whole buffer is zeroed and its length reset after copying, so the next forward
            // starts from an empty buffer.
            Array.Clear(device.PACS_LinkBuffer, 0, device.PACS_LinkBuffer.Length);
            device.PACS_LinkBufferLength = 0;

            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x52;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = SND_BUF;
            df.size = (UInt16)SND_BUF.Length;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_TEST_LINK_REQ)]
        public void PACS_TestLink(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Unlike the other entry points, this one neither cancels nor waits: if the worker is
            // busy, the request is not started and TestLink is left as it is.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_TEST_LINK_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_test_link));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_test_link(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x63;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            // Two extra arguments go to req_complete here; every other frame in this region uses
            // the one-argument form.
            req_complete(df, 1000, 0);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_WRITE_CONFIG_REQ)]
        public void PACS_WriteConfig(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Same entry sequence, running pacs_write_config.
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_WRITE_CONFIG_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_write_config));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_write_config(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The payload is the current device.PACS_Settings, so settings must be filled in
            // before PACS_WriteConfig is called.
            byte[] SND_BUF = device.PACS_Settings.ToByteArray();

            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x65;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = SND_BUF;
            df.size = (UInt16)SND_BUF.Length;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_READ_CONFIG_REQ)]
        public void PACS_ReadConfig(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_READ_CONFIG_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_read_config));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Reading the config sends type 0x64 with no payload.
        /// </summary>
        private void pacs_read_config(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x64;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_RESTORE_SETTINGS_REQ)]
        public void PACS_RestoreSettings(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_RESTORE_SETTINGS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_restore_settings));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sends type 0x66 with no payload; only the type code separates it from
        /// pacs_restore_defaults (0x68).
        /// </summary>
        private void pacs_restore_settings(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x66;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_RESTORE_DEFAULTS_REQ)]
        public void PACS_RestoreDefaults(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_RESTORE_DEFAULTS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_restore_defaults));
                Worker.RunWorkerAsync();
            }
        }

        private void pacs_restore_defaults(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x68;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            req_complete(df);
        }

        [Reflection.attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_INFO_REQ)]
        public void PACS_GetInfo(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_INFO_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new System.ComponentModel.DoWorkEventHandler(pacs_get_info));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Info request with type 0x67 and no payload, started through PACS_GetInfo with the usual
        /// entry sequence.
        /// </summary>
        private void pacs_get_info(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var df = new Comm_client.comm_client.pc2device_frame();
            df.to_device = (byte)0x00;
            df.type = 0x67;
            df.addr = device.PACS_AuthInfo.UID;
            df.param = 0;
            df.data = null;
            df.size = 0;

            req_complete(df);
        }

        #endregion PACS
    }
}
