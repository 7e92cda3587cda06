/*
 * Pushes edited per-block data to the blocks of a network and reads block data back, with each job
 * run on the shared background Worker. Each public entry point does nothing while the Worker is
 * busy; otherwise it stores its handler type, rebinds the Worker through ReloadWorker to one
 * private handler and starts it. Handlers send a request, block on WaitForAnsw, then read the
 * reply from answer_req or the device model, set _progress_desc and report progress. The two write
 * handlers read the network specification from the master, filter the target addresses, and send
 * each block's bytes in 48-byte chunks. They then send a per-block command through the master,
 * read the data back, compare it with what was written and show a summary in a MessageBox.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static CommClassLib.Comm_client.comm_client;
using CommClassLib.Device;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Опрашивает спецификацию сети у мастерного устройства и записывает изменённые исполнения и калибровки
        /// (или настройки, в зависимости от версии структуры) в блоки. После записи считывает их заново
        /// и сообщает, на каких блоках они успешно изменены.
        /// </summary>
        private void set_dev_hwrp(object sender, DoWorkEventArgs e)
        {
            // cur_dev_num indexes list_to_write_to and moves forward only after a block has been
            // fully written and committed; will_run_next stops the outer loop once the last block
            // is done.
            UInt16 cur_dev_num = 0;
            byte cur_dev_add = 0;
            int progress = 0;
            bool will_run_next = true;
            bool failure_has_occured = false;
            List<byte> list_to_write_to = new List<byte>();
            List<byte> list_block_seted_successful = new List<byte>();
            // Records, for each eligible address, whether its data lives in BlockSettingsDict or
            // BlockHWRParametersDict, so that writing and checking use the matching request and
            // dictionary.
            Dictionary<byte, were_from_hwrp_enum> were_from_hwrp = new Dictionary<byte, were_from_hwrp_enum>();

            // The specification must be fresh before the loop, because GetAddrListFromNwrkSpec,
            // GetSpecUnitByAddr and the filter below all read device.CbntNtwrkSpec.
            this.read_cbnt_ntwrk_spec_req((byte)this.device.MstrDevID.DevAddr);
            WaitForAnsw();

            List<byte> dev_list = GetAddrListFromNwrkSpec();
            Dictionary<byte, BlockSettingsAbstract> new_settings_dict = new Dictionary<byte, BlockSettingsAbstract>();

            foreach (byte _cur_addr in dev_list)
            {
                // Only addresses that have a known structure version and are either ERM blocks or
                // EPQM blocks of subtype LPA are considered; all other addresses in the
                // specification are ignored here.
                if (device.DictBlockStructureVersion.ContainsKey(_cur_addr) &&
                    (Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_cur_addr) == (byte)(t_cbnt_ntwrk_dev_type.ERM) ||
                    (Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_cur_addr) == (byte)(t_cbnt_ntwrk_dev_type.EPQM) && Device.Device_t.GetDeviceSubTypeFromDevAdd(_cur_addr) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA)
                ))
                {
                    Device.Device_t.StructuresVersion structure_ver = device.DictBlockStructureVersion[_cur_addr];
                    // A generalized settings version of 0 routes the block through the settings
                    // dictionary and write_dev_settings_req. Any version other than 0 or 1 adds
                    // nothing to were_from_hwrp, so the block is never written.
                    if (structure_ver.GetGeneralizedSettingsVer() == 0)
                    {
                        were_from_hwrp.Add(_cur_addr, were_from_hwrp_enum.settings);
                        if (device.BlockSettingsDict.ContainsKey(_cur_addr))
                        {
                            var cur_settings = device.BlockSettingsDict[_cur_addr];
                            // Only objects reporting IsDataObjChanged are queued. The same object
                            // reference is kept in new_settings_dict as the reference for the byte
                            // comparison after the data is read back.
                            if (cur_settings.IsDataObjChanged())
                            {
                                list_to_write_to.Add(_cur_addr);
                                new_settings_dict.Add(_cur_addr, cur_settings);
                            }
                        }
                    }
                    else if (structure_ver.GetGeneralizedSettingsVer() == 1)
                    {
                        // Version 1 routes the block through BlockHWRParametersDict and
                        // write_dev_hwrp_req.
                        were_from_hwrp.Add(_cur_addr, were_from_hwrp_enum.hwrp);
                        if (device.BlockHWRParametersDict.ContainsKey(_cur_addr))
                        {
                            var cur_settings = device.BlockHWRParametersDict[_cur_addr];
                            if (cur_settings.IsDataObjChanged())
                            {
                                list_to_write_to.Add(_cur_addr);
                                new_settings_dict.Add(_cur_addr, cur_settings);
                            }
                        }
                    }
                }
            }

            // Keeps an address only if its specification entry matches the address and has the bit
            // with value 32 cleared, or if it is the master's own address. Every other address is
            // dropped before any traffic is sent.
            list_to_write_to.RemoveAll(_addr =>
            {
                Device.Device_t.t_cbnt_ntwrk_unit_spec _spec = this.device.CbntNtwrkSpec.GetSpecUnitByAddr(_addr);
                return !((_spec.dev_add == _addr && (_spec.status & 32u) == 0) || _addr == this.device.MstrDevID.DevAddr);
            });


            // With nothing queued, the write loop is skipped and the report below shows the "no
            // change needed" message.
            if (list_to_write_to.Count > 0)
            {
                while (!this.Worker.CancellationPending && will_run_next)
                {
                    int DatTotalSize = 0;
                    int SizeToSend = 0;
                    bool is_last_pkt = false;

                    // The index is never past the end here: it is checked after each increment,
                    // and RemoveAt shrinks the list without moving the index.
                    cur_dev_add = list_to_write_to[(int)cur_dev_num];

                    Device.Device_t.t_cbnt_ntwrk_unit_spec spec_unit = this.device.CbntNtwrkSpec.GetSpecUnitByAddr(cur_dev_add);

                    // Repeats the filter test with the current specification. get_dev_settings may
                    // be called inside this loop, so entries are tested again at the moment they
                    // are written.
                    if ((spec_unit.dev_add == cur_dev_add &&
                        (spec_unit.status & 32u) == 0) ||
                        cur_dev_add == this.device.MstrDevID.DevAddr)
                    {
                        // Shown by the progress UI for the block now being written; it is built
                        // from the type, subtype and block number taken from the address.
                        this._progress_desc = "Запись исполнений и калибровок в устройство " +
                            Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(cur_dev_add),
                                Device.Device_t.GetDeviceSubTypeFromDevAdd(cur_dev_add)) +
                                " №" + Device.Device_t.GetBlockNum(cur_dev_add);

                        byte[] settings_array = null;
                        // Sends the bytes of the object captured during selection, which is the
                        // same object held in the matching device dictionary at that time.
                        settings_array = new_settings_dict[cur_dev_add].GetSettingsArrayToSent();

                        // Sends one chunk per pass until the whole array has gone or cancellation
                        // is requested. An empty array sends nothing and goes straight to the
                        // commit step.
                        while (DatTotalSize < settings_array.Length && !this.Worker.CancellationPending)
                        {
                            // While Mode is not ready, no chunk is built and the loop simply polls
                            // again, so the thread waits here until the link is ready or the job
                            // is cancelled.
                            if (this.Mode == t_mode.ready)
                            {
                                // Chunks are at most 48 bytes, and the last one carries
                                // is_last_pkt. For a 100-byte array the offsets are 0, 48 and 96,
                                // the sizes 48, 48 and 4, and only the third is last. A 48-byte
                                // array goes as a single last chunk.
                                if (settings_array.Length > DatTotalSize + 48)
                                {
                                    SizeToSend = 48;
                                    is_last_pkt = false;
                                }
                                else
                                {
                                    SizeToSend = (settings_array.Length - DatTotalSize);
                                    is_last_pkt = true;
                                }

                                // The percentage is taken before the chunk is sent, so for 100
                                // bytes it reports 0, 48 and 96. The 100 is reported only at the
                                // end of the handler.
                                progress = (int)(((float)DatTotalSize / (float)settings_array.Length) * 100.0f);
                                this.Worker.ReportProgress(progress);

                                // Each chunk is copied into its own buffer, and the request also
                                // carries the chunk's starting offset in the full array.
                                byte[] bytes = new byte[SizeToSend];
                                Array.Copy(settings_array, DatTotalSize, bytes, 0, SizeToSend);

                                // The lookup cannot miss, because every queued address received a
                                // were_from_hwrp entry during selection.
                                if (were_from_hwrp[cur_dev_add] == were_from_hwrp_enum.hwrp)
                                {
                                    write_dev_hwrp_req((byte)cur_dev_add, bytes, DatTotalSize, is_last_pkt);
                                }
                                else
                                {
                                    write_dev_settings_req((byte)cur_dev_add, bytes, DatTotalSize, is_last_pkt);
                                }

                                // The offset is advanced before the reply is checked, so the error
                                // text gives the byte count including the rejected chunk.
                                DatTotalSize += SizeToSend;

                                WaitForAnsw();

                                // A chunk is accepted only when the request state is REMS_ERR_OK
                                // and the parameter is RESERVE_OK. Any other reply stops this
                                // block's chunk loop and takes the failure path below.
                                if (this.answer_req.type != (byte)e_req_answ_state.REMS_ERR_OK ||
                                    !(this.answer_req.param == (byte)e_comm_answ_state.RESERVE_OK))
                                {
                                    MessageBox.Show("Неверный ответ блока " + cur_dev_add.ToString() + " на запись " +
                                        DatTotalSize.ToString() + " байт.",
                                        "answer_req.type = " + this.answer_req.type +
                                        "; answer_req.param = " + this.answer_req.param);
                                    failure_has_occured = true;
                                    break;
                                }

                            }
                        }

                        // Reached after the chunk loop. Only a fully sent block with no
                        // cancellation goes on to the commit step; otherwise the else branch ends
                        // the whole job.
                        if (!this.Worker.CancellationPending && !failure_has_occured)
                        {
                            // Blocks other than the master receive command 25 through the master,
                            // with the target address as the parameter. For the master itself no
                            // command is sent, and the check below reads whatever answer_req then
                            // holds.
                            if (cur_dev_add != this.device.MstrDevID.DevAddr)
                            {
                                byte pdu = 25;
                                command_req(this.device.MstrDevID.DevAddr, pdu, cur_dev_add);
                            }

                            // Waits up to 400 for the commit reply. RESERVE_TIMEOUT is accepted as
                            // well as RESERVE_OK, so a block that does not answer in time still
                            // counts as committed.
                            WaitForAnsw(400);

                            if (this.answer_req.type != (byte)e_req_answ_state.REMS_ERR_OK ||
                                (this.answer_req.param != (byte)e_comm_answ_state.RESERVE_TIMEOUT &&
                                this.answer_req.param != (byte)e_comm_answ_state.RESERVE_OK))
                            {
                                // A rejected commit marks the settings as changed, raises
                                // set_settings_err, re-reads the settings and leaves the outer
                                // loop. list_block_seted_successful stays empty, so every queued
                                // block is reported as not changed.
                                failure_has_occured = true;
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                if (this.OnEventOccured != null)
                                {
                                    this.OnEventOccured(t_ReqManagerMssg.set_settings_err);
                                }

                                get_dev_settings(sender, e);
                                break;
                            }
                            else
                            {
                                // Pauses before the next block is written.
                                Wait(2000);
                            }

                            // Advances to the next queued block. Once the index reaches the list
                            // length, the job is finished: success is signalled, the data is read
                            // back and then checked.
                            if (++cur_dev_num >= list_to_write_to.Count && !failure_has_occured)
                            {
                                will_run_next = false;
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                if (this.OnEventOccured != null)
                                {
                                    this.OnEventOccured(t_ReqManagerMssg.set_settings_ok);
                                }

                                // get_dev_hwrp and get_dev_settings run directly on this worker
                                // thread, not as new Worker jobs. Both refresh the device
                                // dictionaries from the blocks before the comparison.
                                WaitForAnsw(1000);
                                get_dev_hwrp(this, null);

                                WaitForAnsw(1000);
                                get_dev_settings(this, null);

                                WaitForAnsw(1000);

                                // A block counts as successful only if its dictionary still holds
                                // an entry after the re-read and the bytes from
                                // GetSettingsArrayToSent match those of the object captured before
                                // writing.
                                foreach (byte cur_addr in list_to_write_to)
                                {
                                    if (were_from_hwrp[cur_addr] == were_from_hwrp_enum.hwrp)
                                    {
                                        if (this.device.BlockHWRParametersDict.ContainsKey(cur_addr) &&
                                            CommonUtils.ByteArraysAreEqual(
                                                this.device.BlockHWRParametersDict[cur_addr].GetSettingsArrayToSent(),
                                                new_settings_dict[cur_addr].GetSettingsArrayToSent()))
                                        {
                                            list_block_seted_successful.Add(cur_addr);
                                        }
                                    }
                                    else
                                    {
                                        if (this.device.BlockSettingsDict.ContainsKey(cur_addr) &&
                                            CommonUtils.ByteArraysAreEqual(
                                                this.device.BlockSettingsDict[cur_addr].GetSettingsArrayToSent(),
                                                new_settings_dict[cur_addr].GetSettingsArrayToSent()))
                                        {
                                            list_block_seted_successful.Add(cur_addr);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Cancellation or a rejected chunk ends the job here. If at least one
                            // earlier block was already committed (cur_dev_num > 0), the change is
                            // flagged, set_settings_err is raised and the settings are re-read
                            // before leaving.
                            failure_has_occured = false;
                            if(cur_dev_num > 0)
                            {
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                if (this.OnEventOccured != null)
                                {
                                    this.OnEventOccured(t_ReqManagerMssg.set_settings_err);
                                }

                                get_dev_settings(sender, e);
                            }
                            break;
                        }
                    }
                    else
                    {
                        // Drops an entry that no longer passes the filter test. The index stays
                        // the same, so the following entry is tried next at the same position.
                        list_to_write_to.RemoveAt(cur_dev_num);
                    }
                }
            }

            // list_to_write_to is not trimmed when the job stops early, so the report covers every
            // queued block, including blocks never reached.
            if (list_to_write_to.Count == 0)
            {
                MessageBox.Show("Ни на одном блоке не потребовалось изменения исполнений и калибровок.");
            }
            else
            {
                // Joins the names with ", " and appends the last one without a separator. For
                // three blocks this gives "A, B, C".
                string names_list_to_write_to = "";
                for (int i = 0; i < list_to_write_to.Count - 1; i++)
                {
                    names_list_to_write_to += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[i]),
                            Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[i])) +
                        " №" + Device.Device_t.GetBlockNum(list_to_write_to[i]) + ", ";
                }
                names_list_to_write_to += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[list_to_write_to.Count - 1]),
                        Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[list_to_write_to.Count - 1])) +
                    " №" + Device.Device_t.GetBlockNum(list_to_write_to[list_to_write_to.Count - 1]);
                // Success is declared only when the number of verified blocks equals the number
                // queued; the singular or plural wording depends on the queued count.
                if (list_to_write_to.Count == list_block_seted_successful.Count)
                {
                    if (list_to_write_to.Count == 1)
                    {
                        MessageBox.Show("Потребовалось изменение исполнений и калибровок на блоке " + names_list_to_write_to +
                            ". Исполнения и калибровки успешно изменены.");
                    }
                    else
                    {
                        MessageBox.Show("Потребовалось изменение исполнений и калибровок на блоках " + names_list_to_write_to +
                            ". Исполнения и калибровки успешно изменены.");
                            
                    }
                }
                else
                {
                    // No verified block covers cancellation, a failed commit or a mismatch on
                    // every block.
                    if (list_block_seted_successful.Count == 0)
                    {
                        if (list_to_write_to.Count == 1)
                        {
                            MessageBox.Show("Потребовалось изменение исполнений и калибровок на блоке " + names_list_to_write_to +
                                ". Исполнения и калибровки изменить не удалось.");
                        }
                        else
                        {
                            MessageBox.Show("Потребовалось изменение исполнений и калибровок на блоках " + names_list_to_write_to +
                                ". Исполнения и калибровки изменить не удалось.");
                        }
                    }
                    else
                    {
                        // The mixed case splits the queued blocks into verified and failed name
                        // lists in queue order, each entry ending in ", ".
                        string names_block_to_write_succesfull = "", names_block_to_write_failure = "";
                        for (int i = 0; i < list_to_write_to.Count; i++)
                        {
                            if (list_block_seted_successful.Contains(list_to_write_to[i]))
                            {
                                names_block_to_write_succesfull += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[i]),
                                        Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[i])) +
                                    " №" + Device.Device_t.GetBlockNum(list_to_write_to[i]) + ", ";
                            }
                            else
                            {
                                names_block_to_write_failure += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[i]),
                                        Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[i])) +
                                    " №" + Device.Device_t.GetBlockNum(list_to_write_to[i]) + ", ";
                            }
                        }
                        // Removes the trailing ", ": "X, Y, " becomes "X, Y". An empty list is
                        // left empty.
                        if (names_block_to_write_succesfull.Length > 2)
                        {
                            names_block_to_write_succesfull = names_block_to_write_succesfull.Substring(0, names_block_to_write_succesfull.Length - 2);
                        }
                        if(names_block_to_write_failure.Length > 2)
                        {
                            names_block_to_write_failure = names_block_to_write_failure.Substring(0, names_block_to_write_failure.Length - 2);
                        }
                        string full_mes = "";
                        if (list_to_write_to.Count == 1)
                        {
                            full_mes = "Потребовалось изменение исполнений и калибровок на блоке " + names_list_to_write_to;
                        }
                        else
                        {
                            full_mes = "Потребовалось изменение исполнений и калибровок на блоках " + names_list_to_write_to;
                        }
                        if (list_block_seted_successful.Count == 1)
                        {
                            full_mes += "На блоке " + names_block_to_write_succesfull + "  исполнения и калибровки были успешно изменены.";
                        }
                        else
                        {
                            full_mes += "На блоках " + names_block_to_write_succesfull + "  исполнения и калибровки были успешно изменены.";
                        }
                        // Chooses singular or plural from the number of failed blocks, which is
                        // the queued count minus the verified count.
                        if(list_to_write_to.Count - list_block_seted_successful.Count == 1)
                        {
                            full_mes += "На блоке " + names_block_to_write_failure + " исполнения и калибровки изменить не удалось.";
                        }
                        else
                        {
                            full_mes += "На блоках " + names_block_to_write_failure + " исполнения и калибровки изменить не удалось.";
                        }
                        MessageBox.Show(full_mes);
                    }
                }

            }

            // Reported on every path, including cancellation and the case where nothing needed
            // writing.
            this.Worker.ReportProgress(100);

        }
        /// <summary>
        /// Запускает запись изменённых настроек в блоки сети.
        /// После записи настройки считываются заново и проверяется, что они совпадают с записанными.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_SET)]
        public void SetDevSettings()
        {
            // A call while another job is running is ignored, with no error and no queueing.
            if (this.Worker.IsBusy == false)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_SET;

                this.ReloadWorker(new DoWorkEventHandler(this.set_dev_settings));
                this.Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Returns the addresses whose struct in _arr_rd differs byte for byte from the struct at
        /// the same index in _arr_crrnt. Index i stands for address i + _start_dev_add, and
        /// _arr_crrnt must be at least as long as _arr_rd, or GetValue throws.
        /// </summary>
        private List<byte> GetSettingsChangedForDeviceList(Array _arr_rd, Array _arr_crrnt, int _start_dev_add)
        {
            List<byte> lst = new List<byte>();
            bool res = true;
            byte[] arr1, arr2;

            // The candidate addresses are those in the specification that have the same type as
            // _start_dev_add, plus _start_dev_add itself; other indices are skipped even if their
            // structs differ.
            List<byte> _changed_unit_list = this.GetAddrListFromNwrkSpec(
                (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET((byte)_start_dev_add));
            _changed_unit_list.Add((byte)_start_dev_add);
            for (int i = 0; i < _arr_rd.Length; i++)
            {
                // With _start_dev_add 16, index 2 stands for address 18. The byte casts wrap sums
                // above 255, so a sum of 256 is checked and reported as address 0.
                int DevAdd = i + _start_dev_add;
                if (_changed_unit_list.Contains((byte)DevAdd))
                {
                    // Both elements are marshalled to raw bytes, so the comparison covers the
                    // whole struct layout and not single fields.
                    arr1 = CommonUtils.MarshallStructToArray(_arr_rd.GetValue(i));
                    arr2 = CommonUtils.MarshallStructToArray(_arr_crrnt.GetValue(i));
                    res = CommonUtils.ByteArraysAreEqual(arr1, arr2);
                    if (!res)
                    {
                        lst.Add((byte)(DevAdd));
                    }
                }
            }
            return lst;
        }
        // Здесь происходит рассылка настроек
        private void set_dev_settings(object sender, DoWorkEventArgs e)
        {
            // Follows the same sequence as set_dev_hwrp: read the specification, queue, filter,
            // send in chunks, commit through the master, read back, verify and report. The
            // differences are that every changed entry of BlockSettingsDict is queued regardless
            // of device type or structure version, only write_dev_settings_req is used and only
            // the settings are read back.
            UInt16 cur_dev_num = 0;
            byte cur_dev_add = 0;
            int progress = 0;
            bool will_run_next = true;
            bool failure_has_occured = false;
            List<byte> list_to_write_to = new List<byte>();
            List<byte> list_block_seted_successful = new List<byte>();

            this.read_cbnt_ntwrk_spec_req((byte)this.device.MstrDevID.DevAddr);
            WaitForAnsw();

            Dictionary<byte, BlockSettingsAbstract> new_settings_dict = new Dictionary<byte, BlockSettingsAbstract>();

            // Every key of BlockSettingsDict whose object reports a change is queued, in the
            // dictionary's order.
            foreach (var block_settings in device.BlockSettingsDict)
            {
                if (block_settings.Value.IsDataObjChanged())
                {
                    list_to_write_to.Add(block_settings.Key);
                    new_settings_dict.Add(block_settings.Key, block_settings.Value);
                }
            }

            // Same filter as in set_dev_hwrp: the specification entry must match the address with
            // the bit of value 32 cleared, or the address must be the master's.
            list_to_write_to.RemoveAll(_addr =>
            {
                Device.Device_t.t_cbnt_ntwrk_unit_spec _spec = this.device.CbntNtwrkSpec.GetSpecUnitByAddr(_addr);
                return !((_spec.dev_add == _addr && (_spec.status & 32u) == 0) || _addr == this.device.MstrDevID.DevAddr);
            });


            if (list_to_write_to.Count > 0)
            {
                while (!this.Worker.CancellationPending && will_run_next)
                {
                    int DatTotalSize = 0;
                    int SizeToSend = 0;
                    bool is_last_pkt = false;

                    cur_dev_add = list_to_write_to[(int)cur_dev_num];
                    Device.Device_t.t_cbnt_ntwrk_unit_spec spec_unit = this.device.CbntNtwrkSpec.GetSpecUnitByAddr(cur_dev_add);
                    if ((spec_unit.dev_add == cur_dev_add &&
                        (spec_unit.status & 32u) == 0) ||
                        cur_dev_add == this.device.MstrDevID.DevAddr)
                    {
                        this._progress_desc = "Запись настроек в устройство " +
                            Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(cur_dev_add),
                                Device.Device_t.GetDeviceSubTypeFromDevAdd(cur_dev_add)) +
                                " №" + Device.Device_t.GetBlockNum(cur_dev_add);

                        byte[] settings_array = null;
                        // Reads the array from the current dictionary entry, not from
                        // new_settings_dict; both hold the same object unless a re-read has
                        // replaced the entry in the meantime.
                        settings_array = this.device.BlockSettingsDict[cur_dev_add].GetSettingsArrayToSent();

                        while (DatTotalSize < settings_array.Length && !this.Worker.CancellationPending)
                        {
                            if (this.Mode == t_mode.ready)
                            {
                                if (settings_array.Length > DatTotalSize + 48)
                                {
                                    SizeToSend = 48;
                                    is_last_pkt = false;
                                }
                                else
                                {
                                    SizeToSend = (settings_array.Length - DatTotalSize);
                                    is_last_pkt = true;
                                }

                                progress = (int)(((float)DatTotalSize / (float)settings_array.Length) * 100.0f);
                                this.Worker.ReportProgress(progress);

                                byte[] bytes = new byte[SizeToSend];
                                Array.Copy(settings_array, DatTotalSize, bytes, 0, SizeToSend);


                                // Every chunk goes through the settings write request, with the
                                // same offset and last-packet handling as in set_dev_hwrp.
                                write_dev_settings_req((byte)cur_dev_add, bytes, DatTotalSize, is_last_pkt);

                                DatTotalSize += SizeToSend;

                                WaitForAnsw();

                                if (this.answer_req.type != (byte)e_req_answ_state.REMS_ERR_OK ||
                                    !(this.answer_req.param == (byte)e_comm_answ_state.RESERVE_OK))
                                {
                                    MessageBox.Show("Неверный ответ блока " + cur_dev_add.ToString() + " на запись " +
                                        DatTotalSize.ToString() + " байт.",
                                        "answer_req.type = " + this.answer_req.type +
                                        "; answer_req.param = " + this.answer_req.param);
                                    failure_has_occured = true;
                                    break;
                                }

                            }


                        }

                        // The commit, retry and failure handling below match set_dev_hwrp,
                        // including RESERVE_TIMEOUT being accepted and the 2000 pause between
                        // blocks.
                        if (!this.Worker.CancellationPending && !failure_has_occured)
                        {
                            if (cur_dev_add != this.device.MstrDevID.DevAddr)
                            {
                                byte pdu = 25;
                                command_req(this.device.MstrDevID.DevAddr, pdu, cur_dev_add);
                            }

                            WaitForAnsw(400);

                            if (this.answer_req.type != (byte)e_req_answ_state.REMS_ERR_OK ||
                                (this.answer_req.param != (byte)e_comm_answ_state.RESERVE_TIMEOUT &&
                                this.answer_req.param != (byte)e_comm_answ_state.RESERVE_OK))
                            {
                                failure_has_occured = true;
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                if (this.OnEventOccured != null)
                                {
                                    this.OnEventOccured(t_ReqManagerMssg.set_settings_err);
                                }

                                get_dev_settings(sender, e);
                                break;
                            }
                            else
                            {
                                Wait(2000);
                            }

                            if (++cur_dev_num >= list_to_write_to.Count && !failure_has_occured)
                            {
                                will_run_next = false;
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                if (this.OnEventOccured != null)
                                {
                                    this.OnEventOccured(t_ReqManagerMssg.set_settings_ok);
                                }

                                WaitForAnsw(1000);
                                // Only the settings are read back, and that read must finish
                                // before the comparison below.
                                get_dev_settings(this, null);

                                WaitForAnsw(1000);

                                foreach (byte cur_addr in list_to_write_to)
                                {
                                    // Here both dictionaries are checked for the key, so a block
                                    // whose entry vanished after the re-read counts as failed
                                    // rather than throwing.
                                    if (this.device.BlockSettingsDict.ContainsKey(cur_addr) &&
                                        new_settings_dict.ContainsKey(cur_addr) &&
                                        CommonUtils.ByteArraysAreEqual(
                                            this.device.BlockSettingsDict[cur_addr].GetSettingsArrayToSent(),
                                            new_settings_dict[cur_addr].GetSettingsArrayToSent()))
                                    {
                                        list_block_seted_successful.Add(cur_addr);
                                    }
                                }
                            }
                        }
                        else
                        {
                            failure_has_occured = false;
                            if(cur_dev_num > 0)
                            {
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                if (this.OnEventOccured != null)
                                {
                                    this.OnEventOccured(t_ReqManagerMssg.set_settings_err);
                                }

                                get_dev_settings(sender, e);
                            }
                            break;
                        }
                    }
                    else
                    {
                        // Same index-preserving removal as in set_dev_hwrp.
                        list_to_write_to.RemoveAt(cur_dev_num);
                    }
                }
            }

            // The report follows the same rules as in set_dev_hwrp, using the settings wording.
            if (list_to_write_to.Count == 0)
            {
                MessageBox.Show("Ни на одном блоке не потребовалось изменения настроек.");
            }
            else
            {
                string names_list_to_write_to = "";
                for (int i = 0; i < list_to_write_to.Count - 1; i++)
                {
                    names_list_to_write_to += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[i]),
                            Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[i])) +
                        " №" + Device.Device_t.GetBlockNum(list_to_write_to[i]) + ", ";
                }
                names_list_to_write_to += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[list_to_write_to.Count - 1]),
                        Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[list_to_write_to.Count - 1])) +
                    " №" + Device.Device_t.GetBlockNum(list_to_write_to[list_to_write_to.Count - 1]);
                if (list_to_write_to.Count == list_block_seted_successful.Count)
                {
                    if (list_to_write_to.Count == 1)
                    {
                        MessageBox.Show("Потребовалось изменение настроек на блоке " + names_list_to_write_to +
                            ". Настройки успешно изменены.");
                    }
                    else
                    {
                        MessageBox.Show("Потребовалось изменение настроек на блоках " + names_list_to_write_to +
                            ". Настройки успешно изменены.");
                    }
                }
                else
                {
                    if (list_block_seted_successful.Count == 0)
                    {
                        if (list_to_write_to.Count == 1)
                        {
                            MessageBox.Show("Потребовалось изменение настроек на блоке " + names_list_to_write_to +
                                ". Настройки изменить не удалось.");
                        }
                        else
                        {
                            MessageBox.Show("Потребовалось изменение настроек на блоках " + names_list_to_write_to +
                                ". Настройки изменить не удалось.");
                        }
                    }
                    else
                    {
                        string names_block_to_write_succesfull = "", names_block_to_write_failure = "";
                        for (int i = 0; i < list_to_write_to.Count; i++)
                        {
                            if (list_block_seted_successful.Contains(list_to_write_to[i]))
                            {
                                names_block_to_write_succesfull += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[i]),
                                        Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[i])) +
                                    " №" + Device.Device_t.GetBlockNum(list_to_write_to[i]) + ", ";
                            }
                            else
                            {
                                names_block_to_write_failure += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(list_to_write_to[i]),
                                        Device.Device_t.GetDeviceSubTypeFromDevAdd(list_to_write_to[i])) +
                                    " №" + Device.Device_t.GetBlockNum(list_to_write_to[i]) + ", ";
                            }
                        }
                        if (names_block_to_write_succesfull.Length > 2)
                        {
                            names_block_to_write_succesfull = names_block_to_write_succesfull.Substring(0, names_block_to_write_succesfull.Length - 2);
                        }
                        if (names_block_to_write_failure.Length > 2)
                        {
                            names_block_to_write_failure = names_block_to_write_failure.Substring(0, names_block_to_write_failure.Length - 2);
                        }
                        string full_mes = "";
                        if (list_to_write_to.Count == 1)
                        {
                            full_mes = "Потребовалось изменение настроек на блоке " + names_list_to_write_to;
                        }
                        else
                        {
                            full_mes = "Потребовалось изменение настроек на блоках " + names_list_to_write_to;
                        }
                        if (list_block_seted_successful.Count == 1)
                        {
                            full_mes += "На блоке " + names_block_to_write_succesfull + "  настройки были успешно изменены.";
                        }
                        else
                        {
                            full_mes += "На блоках " + names_block_to_write_succesfull + "  настройки были успешно изменены.";
                        }
                        if (list_to_write_to.Count - list_block_seted_successful.Count == 1)
                        {
                            full_mes += "На блоке " + names_block_to_write_failure + " настройки изменить не удалось.";
                        }
                        else
                        {
                            full_mes += "На блоках " + names_block_to_write_failure + " настройки изменить не удалось.";
                        }
                        MessageBox.Show(full_mes);
                    }
                }

            }

            // Reported on every exit path, so the progress display always closes.
            this.Worker.ReportProgress(100);
        }
        /// <summary>
        /// Starts a background read of the IEC 101 settings. _holder is stored on the Worker for
        /// use by code outside these methods.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_IEC_SETTINGS_READ)]
        public void GetIEC101Settings(t_request_manager_req_holder_type _holder)
        {
            if (this.Worker.IsBusy == false)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_IEC_SETTINGS_READ;
                this.Worker.ReqHolder = _holder;

                this.ReloadWorker(new DoWorkEventHandler(this.get_iec101_settings));
                this.Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Sends one IEC 101 settings read with argument 0, waits for the reply, then asks the view
        /// manager to redraw the settings view.
        /// </summary>
        private void get_iec101_settings(object sender, DoWorkEventArgs e)
        {
            this.read_iec101_settings_req(0);
            WaitForAnsw();
            this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            this.Worker.ReportProgress(100);
        }
        /// <summary>
        /// Starts a background write of device.iec101_settings to every ERM block; ignored while
        /// the Worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_IEC_SETTINGS_WRITE)]
        public void SetIEC101Settings()
        {
            if (this.Worker.IsBusy == false)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_IEC_SETTINGS_WRITE;

                this.ReloadWorker(new DoWorkEventHandler(this.set_iec101_settings));
                this.Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Sends one marshalled copy of device.iec101_settings to each ERM block in the network
        /// specification, after first suspending all devices.
        /// </summary>
        private void set_iec101_settings(object sender, DoWorkEventArgs e)
        {
            int pc = 0;
            List<byte> erm_list = new List<byte>();

            this._progress_desc = "Получение спецификации сети с устройства " +
                            Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(this.device.MstrDevID.DevAddr),
                            Device.Device_t.GetDeviceSubTypeFromDevAdd(this.device.MstrDevID.DevAddr)) +
                            " №" + Device.Device_t.GetBlockNum(this.device.MstrDevID.DevAddr);
            this.read_cbnt_ntwrk_spec_req((byte)this.device.MstrDevID.DevAddr);
            WaitForAnsw();

            // If suspending fails, progress is closed, out_of_order_err is raised and nothing is
            // written.
            if (!_wrkr_suspend_all_devices())
            {
                this.Worker.ReportProgress(100);
                if (this.OnEventOccured != null)
                {
                    this.OnEventOccured(t_ReqManagerMssg.out_of_order_err);
                }
                return;
            }

            // The ERM list comes from the specification just read, so it reflects the network at
            // the time of the call.
            erm_list = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            if (erm_list.Count > 0)
            {
                // Marshalled once before the loop, so every block receives exactly the same bytes.
                byte[] settings_arr = CommonUtils.MarshallStructToArray(this.device.iec101_settings);

                int i = 0;
                while (i < erm_list.Count)
                {
                    this.write_iec101_settings_req(erm_list[i], settings_arr);
                    WaitForAnsw();

                    // The replies are awaited but not checked, so a rejected write does not stop
                    // the loop. The percentage is taken before the increment: for four blocks it
                    // reports 0, 25, 50 and 75, then 100 after the loop.
                    pc = (int)(((float)i / (float)erm_list.Count) * 100.0f);
                    this.Worker.ReportProgress(pc);
                    ++i;
                }
            }
            this.Worker.ReportProgress(100);
        }
        /// <summary>
        /// Starts a background settings read for one block. The address is passed as the Worker
        /// argument, and holder is stored on the Worker.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_READ)]
        public void GetOneDevSettings(byte to_device, t_request_manager_req_holder_type holder)
        {
            if (this.Worker.IsBusy == false)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_READ;
                this.Worker.ReqHolder = holder;

                this.ReloadWorker(new DoWorkEventHandler(this.get_one_dev_settings));
                this.Worker.RunWorkerAsync(to_device);
            }
        }
        /// <summary>
        /// e.Argument holds the boxed byte given to RunWorkerAsync, so the cast to byte succeeds.
        /// If Mode is not ready nothing is sent and no progress is reported.
        /// </summary>
        private void get_one_dev_settings(object sender, DoWorkEventArgs e)
        {
            byte dev = (byte)e.Argument;
            if (this.Mode == t_mode.ready)
            {
                this._progress_desc = "Получение настроек от устройства " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev),
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(dev)) +
                    " №" + Device.Device_t.GetBlockNum(dev);

                // Reads context 6 of the block; get_dev_hwrp uses 7 and get_one_dev_firmware_ver
                // uses 22.
                this.read_dev_context_req((byte)dev, 6, 0);
                WaitForAnsw();
                this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                this.Worker.ReportProgress(100);
            }
        }
        /// <summary>
        /// Starts a background read of one block's hwrp data; the address travels as the Worker
        /// argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HWRP_ONE_DEV_READ)]
        public void GetOneDevHWRP(byte to_device)
        {
            if (this.Worker.IsBusy == false)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HWRP_ONE_DEV_READ;

                this.ReloadWorker(new DoWorkEventHandler(this.get_one_dev_hwrp));
                this.Worker.RunWorkerAsync(to_device);
            }
        }
        /// <summary>
        /// Same shape as get_one_dev_settings, but it uses read_backup_state_req instead of a
        /// context read.
        /// </summary>
        private void get_one_dev_hwrp(object sender, DoWorkEventArgs e)
        {
            byte dev = (byte)e.Argument;
            if (this.Mode == t_mode.ready)
            {
                this._progress_desc = "Получение исполнений и калибровок от устройства " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev),
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(dev)) +
                    " №" + Device.Device_t.GetBlockNum(dev);

                this.read_backup_state_req((byte)dev);
                WaitForAnsw();
                this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                this.Worker.ReportProgress(100);
            }
        }
        /// <summary>
        /// Starts a background read of hwrp data from every block in the network specification.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HWRP_READ)]
        public void GetDevHWRP()
        {
            if (this.Worker.IsBusy == false)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HWRP_READ;

                this.ReloadWorker(new DoWorkEventHandler(this.get_dev_hwrp));
                this.Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Re-reads the specification and then sends a context 7 read to every listed address in
        /// turn. set_dev_hwrp also calls it directly on its own thread, passing null for the event
        /// args.
        /// </summary>
        private void get_dev_hwrp(object sender, DoWorkEventArgs e)
        {
            UInt16 i = 0;
            bool exeFlag = true;

            this.read_cbnt_ntwrk_spec_req((byte)this.device.MstrDevID.DevAddr);
            WaitForAnsw();

            // An empty list skips both the view refresh and the final progress report.
            List<byte> raw_dev_list = GetAddrListFromNwrkSpec();

            if (raw_dev_list.Count > 0)
            {
                while (!this.Worker.CancellationPending && exeFlag)
                {
                    // While Mode is not ready, the loop polls without sending, so the thread waits
                    // for the link unless cancellation is requested.
                    if (this.Mode == t_mode.ready)
                    {
                        if (i < raw_dev_list.Count)
                        {
                            byte dev_number = raw_dev_list[(int)i];

                            this._progress_desc = "Получение исполнений и калибровок от устройства " +
                            Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_number),
                            Device.Device_t.GetDeviceSubTypeFromDevAdd(dev_number)) +
                            " №" + Device.Device_t.GetBlockNum(dev_number);

                            // Each read is awaited before the next address is tried, so requests
                            // never overlap on the link.
                            this.read_dev_context_req((byte)dev_number, 7, 0);
                            WaitForAnsw();

                            // The percentage is based on the index before the increment, so for
                            // five addresses it reports 0, 20, 40, 60 and 80.
                            int progress = (int)(((float)i / (float)raw_dev_list.Count) * 100.0f);
                            this.Worker.ReportProgress(progress);
                            ++i;
                        }
                        else
                        {
                            exeFlag = false;
                        }
                    }
                }
                // Reached after the last address or after cancellation; in both cases the view is
                // redrawn and 100 is reported.
                this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                this.Worker.ReportProgress(100);
            }

        }
        /// <summary>
        /// Starts a background read of one block's firmware number; the address travels as the
        /// Worker argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FIRMWARE_VER_READ)]
        public void GetOneDevFirmwareVer(byte to_device)
        {
            if (this.Worker.IsBusy == false)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FIRMWARE_VER_READ;

                this.ReloadWorker(new DoWorkEventHandler(this.get_one_dev_firmware_ver));
                this.Worker.RunWorkerAsync(to_device);
            }
        }
        /// <summary>
        /// Same shape as get_one_dev_settings: it does nothing unless Mode is ready, and it
        /// refreshes the settings view after the reply.
        /// </summary>
        private void get_one_dev_firmware_ver(object sender, DoWorkEventArgs e)
        {
            byte dev = (byte)e.Argument;
            if (this.Mode == t_mode.ready)
            {
                this._progress_desc = "Получение номера прошивки от устройства " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev),
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(dev)) +
                    " №" + Device.Device_t.GetBlockNum(dev);
                // Reads context 22 of the block and waits for the reply before the view is
                // redrawn.
                this.read_dev_context_req((byte)dev, 22, 0);
                WaitForAnsw();
                this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                this.Worker.ReportProgress(100);
            }
        }
    }
}
