/*
 * Runs device jobs for the request manager on its background Worker: writing firmware sectors and
 * headers to flash, reading and erasing firmware header info, fetching event journals and logs,
 * and reading a device clock. Each public starter does nothing when the Worker is busy; otherwise
 * it sets Worker.DoWorkHandler and _progress_desc, installs the matching handler with ReloadWorker
 * and starts it with RunWorkerAsync. Most handlers are state machines that send a request, call
 * WaitForAnsw, read the shared answer_req and advance only on the expected reply type, repeating
 * the same step otherwise. Several act only while Mode is t_mode.ready and stop on
 * Worker.CancellationPending; the two flash writers first read the device state unless it is
 * already in boot mode, then need _wrkr_suspend_all_devices to succeed.
 */
using CommClassLib.Bootload;
using CommClassLib.Comm_client;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Reflection;
using CommClassLib.ViewManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;



namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Background handler that writes a firmware image sector by sector. e.Argument must be a
        /// List&lt;object&gt; holding the device address byte, an area byte and an FWRecord; the
        /// area byte is replaced by the area the device reports in step 0. Steps: 0 query the
        /// execution area, 1 set up the flash address for that area, 2 send the firmware key, 4
        /// send the start address of the current sector, 5 stream that sector's strings in frames.
        /// After the last sector, state becomes 6 and the loop ends.
        /// </summary>
        private void _write_flash_fw(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            byte _dev = 0;
            byte[] data = null;
            byte area = 0;
            int percent = 0;
            int size = 0;
            // i indexes the current sector in fw_container.Firmware; size counts the strings of
            // that sector already acknowledged by the device.
            int i = 0;
            byte state = 0;
            _dev = (byte)args[0];
            area = (byte)args[1];
            FWRecord fw_container = (FWRecord)args[2];
            // The device state is read first unless the device on the PC link is already in boot
            // mode.
            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                _wrkr_read_dev_state();
            }
            // Nothing is written unless the suspend succeeds; on false the handler returns without
            // reporting any progress.
            if (_wrkr_suspend_all_devices())
            {
                // State 6 ends the loop. While Mode is not ready, the loop keeps polling without
                // sending anything.
                while (!Worker.CancellationPending && !(state > 5))
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (state)
                        {
                            case 0:
                                {
                                    get_fw_exe_area_req(_dev);
                                    // A reply other than res_IMok leaves state at 0, so the query
                                    // is resent on the next pass; every step below retries the
                                    // same way.
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_IMok)
                                    {

                                        // The area used from here on is the one the device model
                                        // gives after this reply, not the one passed in args[1].
                                        area = device.FirmwareInProcess.GetAreaToWrite();
                                        state++;
                                    }
                                    break;
                                }
                            case 1:
                                {
                                    // Step 1 asks for the flash address setup of the chosen area
                                    // and moves on only when res_FlashAddrSetup comes back.
                                    read_fw_flash_addr_req(_dev, 1, area);
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_FlashAddrSetup)
                                    {

                                        state++;
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    write_fw_key_req(_dev, fw_container.Key);
                                    // Writes are acknowledged by res_write_param with param 16;
                                    // any other reply resends the key on the next pass.
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_write_param && answer_req.param == 16)
                                    {
                                        state++;
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    // Step 3 performs no request and simply passes on to step 4.
                                    state++;
                                    break;
                                }
                            case 4:
                                {
                                    // Step 4 runs once per sector. It is re-entered from step 5
                                    // with i advanced, so each sector gets its own start address
                                    // before its data is sent.
                                    write_fw_flash_wr_addr_req(_dev, fw_container.Firmware[i].StartAddr);
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_write_param && answer_req.param == 16)
                                    {
                                        state++;
                                    }
                                    break;
                                }
                            case 5:
                                {
                                    // The progress text names the device and shows the sector as
                                    // i+1 of Header.SectorCount.
                                    _progress_desc = "Запись ВПО в устройство: " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev), Device.Device_t.GetDeviceSubTypeFromDevAdd(_dev)) +
                                        " №" + Device_t.GetBlockNum(_dev) + ". Сектор " + (i + 1).ToString() + "/" + fw_container.Header.SectorCount.ToString();
                                    // While strings of sector i remain, one frame is built and
                                    // sent per pass; once size reaches the string count, the
                                    // sector is finished.
                                    if (size < fw_container.Firmware[i].FW_StringList.Count)
                                    {
                                        uint[] word_array = null;
                                        int word_array_size = 0, fw_lenght_temp = 0, strings_in_frame = 0;
                                        // A frame holds at most 14 strings, or 48 when the device
                                        // firmware reports fwWriteSizeIsU16 support, and at most
                                        // 224 words in total.
                                        int MAX_FRAME_SIZE = 14;
                                        if (device.mainInfo61850.FuncIsAvailableInFW_fwWriteSizeIsU16()) MAX_FRAME_SIZE = 48;
                                        for (int j = 0; j < MAX_FRAME_SIZE; j++)
                                        {

                                            if (size + j < fw_container.Firmware[i].FW_StringList.Count)
                                            {

                                                // A string is added only if the running word total
                                                // stays within 224. Example: strings of 60 words
                                                // give 60, 120, 180; a fourth would make 240, so the
                                                // frame stops at three strings, 180 words, or 720
                                                // bytes.
                                                if (word_array_size + fw_container.Firmware[i].FW_StringList[size + j].FWString.Length <= 224)
                                                {
                                                    fw_lenght_temp = word_array_size;
                                                    word_array_size = word_array_size + fw_container.Firmware[i].FW_StringList[size + j].FWString.Length;
                                                    // word_array grows to the new total, and the
                                                    // string's words are appended after the earlier
                                                    // ones, starting at fw_lenght_temp.
                                                    Array.Resize<uint>(ref word_array, word_array_size);
                                                    Array.Copy(fw_container.Firmware[i].FW_StringList[size + j].FWString, 0, word_array, fw_lenght_temp, fw_container.Firmware[i].FW_StringList[size + j].FWString.Length);
                                                    strings_in_frame++;
                                                }
                                                else
                                                {
                                                    // The next string would overflow the 224-word limit,
                                                    // so it is left for the next frame.
                                                    break;
                                                }

                                            }
                                            else
                                            {
                                                // The sector has no more strings, so the frame ends
                                                // with what it has.
                                                break;
                                            }

                                        }
                                        // The frame is written at the offset of its first string;
                                        // the strings after it are packed contiguously behind it
                                        // in the same buffer.
                                        UInt32 addr_start = fw_container.Firmware[i].FW_StringList[size].FW_StringOffSet;

                                        data = new byte[word_array_size * 4];
                                        int counter = 0;
                                        foreach (UInt32 word in word_array)
                                        {
                                            // Each 32-bit word becomes four bytes in the host's
                                            // byte order through BitConverter, filling data from
                                            // the front.
                                            byte[] word_ofb = BitConverter.GetBytes(word);
                                            Array.Copy(word_ofb, 0, data, counter, 4);
                                            counter += 4;
                                        }

                                        // The (UInt16) cast keeps only the low 16 bits of the
                                        // string offset.
                                        write_fw_flash_req(_dev, data, (UInt16)addr_start, true);
                                        WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_write_param && answer_req.param == 16)
                                        {

                                            // Progress is computed before size advances, so it
                                            // shows the share sent before this frame: 30 of 100
                                            // strings gives 30.
                                            percent = (int)((float)size / (float)fw_container.Firmware[i].FW_StringList.Count * 100);
                                            Worker.ReportProgress(percent);

                                            // size moves by the number of strings actually packed,
                                            // so the next frame starts right after them.
                                            size += strings_in_frame;
                                        }
                                        else
                                        {
                                            // Without the acknowledgement size is unchanged, and
                                            // the same frame is rebuilt and resent on the next
                                            // pass.
                                            Console.Write("11");
                                        }
                                    }
                                    else
                                    {
                                        // All strings of sector i are sent. The next sector resets
                                        // size and returns to step 4 for its start address; after
                                        // the last sector, state 6 ends the loop.
                                        i++;
                                        if (i < fw_container.Header.SectorCount)
                                        {
                                            size = 0;
                                            state = 4;
                                        }
                                        else
                                        {
                                            state++;
                                        }
                                    }

                                    break;
                                }
                            default:
                                {
                                    Worker.ReportProgress(100);
                                    break;
                                }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Background handler that writes firmware headers to flash. From e.Argument it uses the
        /// device address at index 0 and a t_header_struct array at index 2; the area is fixed at 1
        /// for the first header. Each header is marshalled to bytes in step 0, its flash address is
        /// set up in step 1, the area's header start is sent as the write address in step 3, and
        /// the bytes go out in 224-byte chunks in step 4. State 255 ends the loop.
        /// </summary>
        private void _write_flash_header(object sender, DoWorkEventArgs e)
        {

            List<object> args = e.Argument as List<object>;
            byte _dev = 0;
            byte[] data = null;
            byte area = 1;
            int percent = 0;
            // size counts the bytes of the current header already acknowledged; size_s is the
            // length of the chunk being sent; _false marks the last chunk.
            int size = 0, size_s = 0;
            bool _false = false;
            uint addr_start = 0;
            byte state = 0;
            int header_temp_pos = 0;
            _dev = (byte)args[0];
            area = 1;
            t_header_struct[] header_ar = args[2] as t_header_struct[];
            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                _wrkr_read_dev_state();
            }
            if (_wrkr_suspend_all_devices())
            {
                // Any state above 4, in practice 255, ends the loop.
                while (!Worker.CancellationPending && !(state > 4))
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (state)
                        {
                            case 0:
                                {
                                    // Takes the next header and advances header_temp_pos; when
                                    // none is left, state 255 ends the job.
                                    if (header_ar.Length > header_temp_pos)
                                    {
                                        data = Utils.CommonUtils.MarshallStructToArray(header_ar[header_temp_pos++]);
                                        state++;
                                    }
                                    else
                                    {
                                        state = 255;
                                    }
                                    break;
                                }
                            case 1:
                                {
                                    // Same address setup as in the firmware writer, but with 0 as
                                    // the second argument; it waits for res_FlashAddrSetup.
                                    read_fw_flash_addr_req(_dev, 0, area);
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_FlashAddrSetup)
                                    {

                                        state++;
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    state++;
                                    break;
                                }
                            case 3:
                                {
                                    // The write address is the header start of the current area,
                                    // taken from device.FirmwareInProcess.
                                    if (area == 1)
                                    {
                                        addr_start = device.FirmwareInProcess.Header1FlashAddrStart;
                                    }
                                    else
                                    {
                                        addr_start = device.FirmwareInProcess.Header2FlashAddrStart;
                                    }
                                    write_fw_flash_wr_addr_req(_dev, addr_start);
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_write_param && answer_req.param == 16)
                                    {

                                        state++;
                                    }
                                    break;
                                }
                            case 4:
                                {
                                    if (size < data.Length)
                                    {
                                        // Full 224-byte chunks are sent while more than 224 bytes
                                        // remain; otherwise the remainder, up to 224 bytes, is the
                                        // last chunk.
                                        if (data.Length > size + 224)
                                        {
                                            size_s = 224;
                                            _false = false;
                                        }
                                        else
                                        {
                                            size_s = data.Length - size;
                                            _false = true;
                                        }
                                        // Progress is the share of header bytes sent before this
                                        // chunk.
                                        percent = (int)((float)size / (float)data.Length * 100);
                                        Worker.ReportProgress(percent);


                                        byte[] data_s = new byte[size_s];
                                        // The last chunk is enlarged to 224 bytes and filled with
                                        // 0xFF, then the remaining bytes are copied over its
                                        // start. Example: a 500-byte header goes out as 224 bytes
                                        // at offset 0, 224 at 224, and 52 bytes plus 172 bytes of
                                        // 0xFF at 448.
                                        if (_false)
                                        {
                                            Array.Resize<byte>(ref data_s, 224);
                                            for (int n = 0; n < data_s.Length; n++)
                                            {

                                                data_s[n] = byte.MaxValue;
                                            }
                                        }
                                        Array.Copy(data, size, data_s, 0, size_s);
                                        // The offset passed is the byte position within the
                                        // header, truncated to 16 bits.
                                        write_fw_flash_req(_dev, data_s, (UInt16)size, false);
                                        WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_write_param && answer_req.param == 16)
                                        {
                                            // Only an acknowledged chunk advances size; otherwise
                                            // the same chunk is resent on the next pass.
                                            size += size_s;
                                        }
                                    }
                                    else
                                    {
                                        // After header 1, the job restarts at step 0 for area 2
                                        // with the next header, unless header_ar[1].DevType is
                                        // zero. After area 2, it ends.
                                        if (area == 1)
                                        {
                                            area = 2;
                                            state = 0;
                                            size = 0;
                                           if(header_ar[1].DevType == 0) state = 255;
                                        }
                                        else
                                        {
                                            state = 255;
                                        }
                                    }
                                    break;
                                }
                            default:
                                {
                                    Worker.ReportProgress(100);
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts _read_fw_info for the given device address, passed as a boxed byte; nothing
        /// happens when the worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_FW_INFO_READ)]
        public void ReadFWInfo(byte _to_dev)
        {
            if (!Worker.IsBusy)
            {
                _progress_desc = "Чтение заголовка ВПО, устройство " + _to_dev.ToString();
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_FW_INFO_READ;
                ReloadWorker(new DoWorkEventHandler(_read_fw_info));
                Worker.RunWorkerAsync(_to_dev);
            }
        }
        /// <summary>
        /// Background handler that reads both firmware headers from flash. It learns the current
        /// execution area, sets up flash addresses for areas 1 and 2, then reads room bytes from
        /// the Header1 and Header2 start addresses and sets FWInfoReaded. Progress goes 20, 40, 60
        /// and 100 as the steps complete. Unlike the writers, it does not suspend other devices.
        /// </summary>
        private void _read_fw_info(object sender, DoWorkEventArgs e)
        {

            List<object> args = e.Argument as List<object>;
            // e.Argument must be a boxed byte, as ReadFWInfo passes; unboxing any other type
            // throws.
            byte _dev = (byte)e.Argument;
            byte area_temp = 0;
            byte area = 0;
            uint addr = 0;
            // room is the marshalled size of t_header_struct, the number of bytes requested for
            // each header read.
            uint room = (uint)Marshal.SizeOf<t_header_struct>(device.FirmwareInProcess.Header1);
            byte state = 0;

            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                _wrkr_read_dev_state();
            }
            while (!Worker.CancellationPending && !(state > 4))
            {
                if (Mode == t_mode.ready)
                {
                    switch (state)
                    {
                        // Step 0 passes straight to step 1.
                        case 0:
                            {
                                state++;
                                break;
                            }
                        case 1:
                            {
                                get_fw_exe_area_req(_dev);
                                WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_IMok)
                                {

                                    // area records the device's current execution area; area_temp
                                    // stays 0 and is passed to the address setups below.
                                    area = device.FirmwareInProcess.CrrntExeArea;
                                    area_temp = 0;
                                    Worker.ReportProgress(20);
                                    state++;
                                }
                                break;
                            }
                        case 2:
                            {
                                // Both address setups, for areas 1 and 2, must answer
                                // res_FlashAddrSetup in the same pass; if the second fails, the
                                // next pass repeats both.
                                read_fw_flash_addr_req(_dev, area_temp, 1);
                                WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_FlashAddrSetup)
                                {
                                    read_fw_flash_addr_req(_dev, area_temp, 2);
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_FlashAddrSetup)
                                    {

                                        state++;
                                        Worker.ReportProgress(40);
                                    }
                                }
                                break;
                            }
                        case 3:
                            {
                                // Picks the header start of the current execution area and clears
                                // BytesReaded; step 4 sets addr itself before each read.
                                if (area_temp == 0)
                                {

                                    if (area == 1)
                                    {
                                        addr = device.FirmwareInProcess.Header1FlashAddrStart;
                                    }
                                    else
                                    {
                                        addr = device.FirmwareInProcess.Header2FlashAddrStart;
                                    }
                                }
                                device.FirmwareInProcess.BytesReaded = 0;
                                state++;
                                Worker.ReportProgress(60);
                                break;
                            }
                        case 4:
                            {
                                // Header 1 is read first, then header 2, each with BytesReaded
                                // cleared beforehand. If either reply is not res_FlashData, the
                                // whole step repeats, header 1 included.
                                device.FirmwareInProcess.BytesReaded = 0;
                                addr = device.FirmwareInProcess.Header1FlashAddrStart;
                                read_fw_flash_req(_dev, addr, room);
                                WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_FlashData)
                                {


                                    device.FirmwareInProcess.BytesReaded = 0;
                                    addr = device.FirmwareInProcess.Header2FlashAddrStart;
                                    read_fw_flash_req(_dev, addr, room);
                                    WaitForAnsw(); if (answer_req.type == (byte)t_req_res_type.res_FlashData)
                                    {

                                        Worker.ReportProgress(100);
                                        // FWInfoReaded marks completion, and state 5 ends the
                                        // loop.
                                        device.FirmwareInProcess.FWInfoReaded = true;
                                        state++;
                                    }

                                }
                                break;
                            }
                    }
                }
            }
        }


        /// <summary>
        /// Starts _erase_fw_info with the device address and the parallel address and size arrays,
        /// wrapped in _fw_erase_args; nothing happens when the worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_FW_INFO_ERASE)]
        public void EraseFWInfo(byte _to_dev, uint[] Addr, uint[] Size)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_FW_INFO_ERASE;
                _progress_desc = "Стирание ВПО, устройство " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev), Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) + " №" + Device_t.GetBlockNum(_to_dev);
                ReloadWorker(new DoWorkEventHandler(_erase_fw_info));
                _fw_erase_args helper = new _fw_erase_args(_to_dev, Addr, Size);
                Worker.RunWorkerAsync(helper);
            }
        }
        /// <summary>
        /// Background handler that sends one flash erase request and stores the outcome in
        /// e.Result: true only when the reply's param is 5. An argument of any other type than
        /// _fw_erase_args leaves the result false. There is no retry; a failed answer ends the job.
        /// </summary>
        private void _erase_fw_info(object sender, DoWorkEventArgs e)
        {
            bool _result = false;
            if (e.Argument.GetType() == typeof(_fw_erase_args))
            {
                _fw_erase_args _crrt_args = e.Argument as _fw_erase_args;
                // Local copies of the address and size arrays are taken; only the suspend path
                // below sends them.
                UInt32[] addr = new UInt32[_crrt_args.Addr.Length];
                Array.Copy(_crrt_args.Addr, addr, _crrt_args.Addr.Length);
                UInt32[] size = new UInt32[_crrt_args.Size.Length];
                Array.Copy(_crrt_args.Size, size, _crrt_args.Size.Length);
                bool cnnctd2PC = false;
                // Address 0, or the address of the device on the PC link, is treated as the
                // PC-connected device.
                if (_crrt_args._dev == 0 || _crrt_args._dev == device.CommonDevInfo.DevCnnctd2PCAddr)
                {
                    cnnctd2PC = true;
                }
                if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
                {
                    _wrkr_read_dev_state();
                }
                // The PC-connected device is marked as in boot mode and erased directly with the
                // caller's arrays, without suspending other devices.
                if (cnnctd2PC)
                {
                    device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(true);
                    erase_fw_flash_req(_crrt_args._dev, _crrt_args.Addr, _crrt_args.Size);
                    // Success is judged by param alone, whatever the reply type.
                    WaitForAnsw(); if (answer_req.param == 5)
                    {
                        _result = true;
                    }
                }
                else
                {
                    // For any other device all devices must be suspended first; if that fails, no
                    // erase is sent and the result stays false.
                    if (_wrkr_suspend_all_devices())
                    {
                        erase_fw_flash_req(_crrt_args._dev, addr, size);
                        WaitForAnsw(); if (answer_req.param == 5)
                        {
                            _result = true;
                        }
                    }
                }

                if (_result)
                {
                    // After a successful erase, progress climbs 0, 10, …, 90 in ten steps, with
                    // Wait(300) between them.
                    for(int i = 0; i < 10; i++)
                    {
                        Worker.ReportProgress(i * 10);
                        Wait(300);
                    }
                }
            }

            e.Result = _result;
        }

        //------------------------------------------------------------------------------------
        //from all device
        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL)]
        public void GetEventsFromAllDevices()
        {
            // Starts get_events_from_all_dev with no argument, so journal type 0 is read and the
            // date-reject settings keep whatever values they already have.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL;
                ReloadWorker(new DoWorkEventHandler(get_events_from_all_dev));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Same as the overload above, but it first stores the date-reject settings and clears
        /// EvRejected. These are set before the busy check, so they change even when no new run
        /// starts.
        /// </summary>
        public void GetEventsFromAllDevices(DateTime rejectDate, bool needReject)
        {
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;
            EvRejected = false;
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL;
                ReloadWorker(new DoWorkEventHandler(get_events_from_all_dev));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Like the overload above, but it passes the journal type to the handler, which requests
        /// that journal and refreshes its specific view at the end.
        /// </summary>
        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT)]
        public void GetEventsFromAllDevicesNumJournal( DateTime rejectDate, bool needReject, CommClassLib.Utils.t_dev_events_journal_type Dev_Events_Journal_Type)
        {
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;
            EvRejected = false;
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL;
                ReloadWorker(new DoWorkEventHandler(get_events_from_all_dev));
                Worker.RunWorkerAsync(Dev_Events_Journal_Type);
            }
        }

        /// <summary>
        /// Background handler that collects events from every device in the network specification
        /// read from the master device. For each address it requests records by a running index,
        /// count, adding the records parsed from each reply, until EvRejected is seen or the device
        /// stops answering with events. It then sends write_log_message_req, resets the index and
        /// moves to the next address. After the last one it refreshes the event views and reports
        /// 100.
        /// </summary>
        private void get_events_from_all_dev(object sender, DoWorkEventArgs e)
        {
            ushort count = 0;
            byte addr_temp = 0, addr_cur = 0;
            int percent = 0, timer_cnt = 0;
            bool fl_cntn = true;
            // Journal type 0 is used when the starter passed no argument.
            byte _journal_type = e.Argument == null ? (byte)0 : (byte)((CommClassLib.Utils.t_dev_events_journal_type)e.Argument);

            _progress_desc = "Получение спецификации сети с устройства  " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device.Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);
            // The address list is built from the network specification, so the spec is requested
            // and awaited before anything else.
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            List<byte> addr_lst = GetAddrListFromNwrkSpec();

            // Work starts with the first address in the list.
            addr_cur = addr_lst[addr_temp];

            _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr_cur), Device.Device_t.GetDeviceSubTypeFromDevAdd(addr_cur)) + " №" + Device_t.GetBlockNum(addr_cur);
            // The first request is sent before the loop. Each pass then inspects the reply to the
            // previous request and always sends the next request at its end.
            get_events_req(addr_cur, count, _journal_type);
            WaitForAnsw();

            while (!Worker.CancellationPending && fl_cntn)
            {
                if (Mode == t_mode.ready)
                {
                    switch (answer_req.type)
                    {
                        case (byte)t_req_res_type.res_get_events:
                            {
                                if (!EvRejected)
                                {
                                    // Progress assumes up to 1000 records: 250 records so far
                                    // gives 25.
                                    percent = (int)((float)(count) / 1000f * 100);
                                    Worker.ReportProgress(percent);
                                    byte[] data = GetDataFromFrame(answer_req);
                                    int rec = device.GetEventsCountFromByteArray(data);
                                    // count advances by the number of records parsed from this
                                    // reply, so the next request starts right after them.
                                    count += (ushort)(rec);
                                }
                                else
                                {
                                    // Once events are rejected, this device's run ends.
                                    // write_log_message_req is sent, and the next address takes
                                    // over with index 0, a new progress text and a refreshed event
                                    // view; after the last address, the loop ends.
                                    write_log_message_req(addr_cur, 0, 0);
                                    WaitForAnsw();
                                    if (addr_temp < (addr_lst.Count - 1))
                                    {
                                       
                                        timer_cnt = 0;
                                        addr_temp++;
                                        addr_cur = addr_lst[addr_temp];
                                        _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr_cur), Device.Device_t.GetDeviceSubTypeFromDevAdd(addr_cur)) + " №" + Device_t.GetBlockNum(addr_cur);
                                        view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_events);
                                        count = 0;
                                    }
                                    else
                                    {
                                        fl_cntn = false;
                                    }
                                }
                                break;
                            }
                        default:
                            {
                                // Any other reply counts as a miss. timer_cnt is compared before
                                // it is incremented, so the fourth miss for the current device
                                // moves on the same way. timer_cnt is reset only when the address
                                // changes.
                                if (timer_cnt++ > 2)
                                {
                                    write_log_message_req(addr_cur, 0, 0);
                                    WaitForAnsw();
                                    if (addr_temp < (addr_lst.Count - 1))
                                    {
                                        timer_cnt = 0;
                                        addr_temp++;
                                        addr_cur = addr_lst[addr_temp];
                                        _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr_cur), Device.Device_t.GetDeviceSubTypeFromDevAdd(addr_cur)) + " №" + Device_t.GetBlockNum(addr_cur);
                                        view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_events);
                                        count = 0;
                                    }
                                    else {
                                        fl_cntn = false;
                                    }

                                }
                                break;
                            }
                    }
                    // The next request goes out even on the pass that ends the loop; its reply is
                    // not examined.
                    get_events_req(addr_cur, count, _journal_type);
                    WaitForAnsw();
                }
            }
            view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_events);
            // The journal-specific view is refreshed for types 0, 1 and 2; any other value
            // refreshes only the general event view above.
            switch (_journal_type)
            {
                case 0:
                    view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_techno_events);
                    break;
                case 1:
                    view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_operating_events);
                    break;
                case 2:
                    view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_warning_events);
                    break;
            }
            percent = 100;
            Worker.ReportProgress(percent);
        }
        //------------------------------------------------------------------------------------
        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_GET_LOGS_FROM_DEV)]
        public void GetLogFromDevice(byte addr_dev)
        {
            // Starts get_logs_from_dev with the device address as a boxed byte.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_GET_LOGS_FROM_DEV;
                ReloadWorker(new DoWorkEventHandler(get_logs_from_dev));
                Worker.RunWorkerAsync(addr_dev);
            }
        }
        /// <summary>
        /// Background handler that fetches logs 0 to 99 from one device in turn, reporting the log
        /// index as progress. It stops at the first reply that is not res_get_logs, or whose data
        /// byte at index 10 is zero, then reports 100. It checks neither Mode nor cancellation.
        /// </summary>
        private void get_logs_from_dev(object sender, DoWorkEventArgs e)
        {
            byte addr_dev = (byte)e.Argument;
            for (int i = 0; i < 100; i++)
            {
                _progress_desc = "Получение лога № " + i.ToString() + "от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr_dev), Device.Device_t.GetDeviceSubTypeFromDevAdd(addr_dev)) + " №" + Device_t.GetBlockNum(addr_dev);
                get_logs_req(addr_dev, (byte)i);
                WaitForAnsw();
                Worker.ReportProgress(i);
                // The length check guards the read of data[10]; a reply with 10 or fewer data
                // bytes does not end the loop by itself.
                if (answer_req.type != (byte)t_req_res_type.res_get_logs || (answer_req.data.Length > 10 && answer_req.data[10] == 0))
                {
                    break;
                }
            }
            Worker.ReportProgress(100);
        }
        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_GET_EVENTS)]
        public void GetEvents(byte _to_device, bool _by_index)
        {
            // Chooses between get_events_by_index and get_events. Both receive an AddrBoolStruct
            // with _value false, so there is no test-events pass, and with journal 0.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_GET_EVENTS;
                if (_by_index)
                {
                    ReloadWorker(new DoWorkEventHandler(get_events_by_index));
                }
                else
                {
                    ReloadWorker(new DoWorkEventHandler(get_events));
                }
                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                AddrBoolStruct helper;
                helper._addr = _to_device;
                helper._value = false;
                helper._jrn_num = 0;
                Worker.RunWorkerAsync(helper);
            }
        }

        /// <summary>
        /// Same as the overload above, but it first clears EvRejected and stores the date-reject
        /// settings, before the busy check.
        /// </summary>
        public void GetEvents(byte _to_device, bool _by_index, DateTime rejectDate, bool needReject)
        {
            EvRejected = false;
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = CommClassLib.Utils.t_req_worker_handler_type.DEV_GET_EVENTS;
                if (_by_index)
                {
                    ReloadWorker(new DoWorkEventHandler(get_events_by_index));
                }
                else
                {
                    ReloadWorker(new DoWorkEventHandler(get_events));
                }
                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                AddrBoolStruct helper;
                helper._addr = _to_device;
                helper._value = false;
                helper._jrn_num = 0;
                Worker.RunWorkerAsync(helper);
            }
        }

        /// <summary>
        /// Always uses get_events_by_index with _value true, so after the event journal the handler
        /// also reads test events.
        /// </summary>
        public void GetAllEvents(byte _to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_GET_EVENTS;
                 
                _progress_desc = "Получение событий от устройства";
               
                 
                ReloadWorker(new DoWorkEventHandler(get_events_by_index));
                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                AddrBoolStruct helper;
                helper._addr = _to_device;
                helper._value = true;
                helper._jrn_num = 0;
                Worker.RunWorkerAsync(helper);
            }
        }


        /// <summary>
        /// Like the date-reject overload of GetEvents, but it carries the journal number in
        /// _jrn_num; only get_events_by_index reads it, and get_events ignores it.
        /// </summary>
        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT)]
        public void GetEventsJournal(byte _to_device, bool _by_index, DateTime rejectDate, bool needReject, CommClassLib.Utils.t_dev_events_journal_type journal_num)
        {
            EvRejected = false;
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = CommClassLib.Utils.t_req_worker_handler_type.DEV_GET_EVENTS;
                if (_by_index)
                {
                    ReloadWorker(new DoWorkEventHandler(get_events_by_index));
                }
                else
                {
                    ReloadWorker(new DoWorkEventHandler(get_events));
                }
                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                AddrBoolStruct helper;
                helper._addr = _to_device;
                helper._value = false;
                helper._jrn_num = (byte)journal_num;
                Worker.RunWorkerAsync(helper);
            }
        }


        /// <summary>
        /// Background handler that reads one device's event journal by record index, then
        /// optionally its test events, and finishes with write_log_message_req and an event-view
        /// refresh. Each pass of either loop examines the reply to the previous request, then sends
        /// the next one. Both loops stop once count exceeds 1000, on cancellation, or after too
        /// many non-matching replies; the first also stops when EvRejected is set.
        /// </summary>
        private void get_events_by_index(object sender, DoWorkEventArgs e)
        {
            ushort count = 0;
            // With any argument other than an AddrBoolStruct, the handler does nothing, not even a
            // final progress report.
            if (e.Argument.GetType() == typeof(AddrBoolStruct))
            {
                AddrBoolStruct crrt_helper = (AddrBoolStruct)e.Argument;
                byte addr_dev = crrt_helper._addr;
                bool all_events = crrt_helper._value;
                int percent = 0, timer_cnt = 0;

                bool fl_cntn = true;
                byte _journal_type = e.Argument == null ? (byte)0 : ((AddrBoolStruct)e.Argument)._jrn_num;
                get_events_req(addr_dev, count, _journal_type);
                WaitForAnsw();

                // count <= 1000 caps the read: once the running index passes 1000, the loop ends.
                while (count <= 1000 && !Worker.CancellationPending && fl_cntn)
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (answer_req.type)
                        {
                            case (byte)t_req_res_type.res_get_events:
                                {
                                    if (!EvRejected)
                                    {
                                        percent = (int)((float)(count) / 1000f * 100);
                                        Worker.ReportProgress(percent);
                                        byte[] data = GetDataFromFrame(answer_req);
                                        int rec = device.GetEventsCountFromByteArray(data);
                                        // count advances by the number of parsed records and is
                                        // sent as the start index of the next request.
                                        count += (ushort)(rec);
                                    }
                                    else
                                    {
                                        fl_cntn = false;
                                    }                                  
                                    break;
                                }
                            default:
                                {
                                    // timer_cnt is compared before incrementing, so the fifth
                                    // non-event reply ends the loop; good replies do not reset it.
                                    if (timer_cnt++ > 3)
                                    {
                                        fl_cntn = false;
                                    }
                                    break;
                                }
                        }
                        // Sent even on the pass that clears fl_cntn; the reply to it is the first
                        // one the test-events loop examines.
                        get_events_req(addr_dev, count, _journal_type);
                        WaitForAnsw();
                    }
                }
                // For test events, count and the miss counter restart at 0. The first reply
                // examined is the last one from the loop above; unless it is a test-events reply,
                // it counts as a miss, and the next request asks for test events from index 0.
                if (all_events)
                {
                    count = 0;
                    fl_cntn = true;
                    timer_cnt = 0;
                    while (count <= 1000 && !Worker.CancellationPending && fl_cntn)
                    {
                        if (Mode == t_mode.ready)
                        {
                            switch (answer_req.type)
                            {
                                case (byte)t_req_res_type.res_get_test_events:
                                    {

                                        percent = (int)((float)(count) / 1000f * 100);
                                        Worker.ReportProgress(percent);
                                        byte[] arr = GetDataFromFrame(answer_req);
                                        int rec = device.GetEventsCountFromByteArray(arr, false);
                                        // Each step moves the index one past the parsed count: 5
                                        // records advance count by 6.
                                        count += (ushort)(rec + 1);
                                        break;
                                    }
                                default:
                                    {
                                        if (timer_cnt++ > 3)
                                        {
                                            fl_cntn = false;
                                        }
                                        break;
                                    }
                            }
                            get_test_events_req(addr_dev, count);
                            WaitForAnsw();
                        }
                    }
                }
                // Both paths end with write_log_message_req to the device, then the event view is
                // refreshed and 100 is reported.
                write_log_message_req(addr_dev, 0, 0);
                WaitForAnsw();
                view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_events);
                percent = 100;
                Worker.ReportProgress(percent);
            }
        }
        /// <summary>
        /// Background handler that reads events through a fixed sequence: read the communication
        /// context, send command_req with 2 and 0, request events, then keep requesting while
        /// replies are res_get_events. It ends on a res_write_param reply with param
        /// w_p_status_com_command, or on any other reply type. The answers to the first three
        /// requests are not checked, it does not wait for Mode, and it ignores the journal number
        /// and the reject settings.
        /// </summary>
        private void get_events(object sender, DoWorkEventArgs e)
        {
            byte condition = 0;
            // Accepts either an AddrBoolStruct or a boxed byte as the device address.
            byte _to_device = e.Argument is AddrBoolStruct ? ((AddrBoolStruct)e.Argument)._addr : (byte)e.Argument;
            int percent = 0;
            while (condition < 4 && !Worker.CancellationPending)
            {
                // Each pass first waits for the answer to the request sent on the previous pass,
                // and condition 3 then judges that answer.
                WaitForAnsw();
                switch (condition)
                {
                    case 0:
                        {
                            read_dev_com_context_req(_to_device);
                            condition++;
                            percent++;
                            break;
                        }
                    case 1:
                        {
                            command_req(_to_device, 2, 0);
                            condition++;
                            percent++;
                            break;
                        }
                    case 2:
                        {
                            get_events_req(_to_device);
                            percent++;
                            condition++;
                            break;
                        }
                    case 3:
                        {
                            switch (answer_req.type)
                            {
                                case (byte)t_req_res_type.res_get_events:
                                    {
                                        get_events_req(_to_device);
                                        // percent cycles through 1 to 99 here and wraps back to 1;
                                        // only the final 100 is reported.
                                        if ((percent = percent + 1) > 99)
                                        {
                                            percent = 1;
                                        }
                                        break;
                                    }
                                case (byte)t_req_res_type.res_write_param:
                                    {
                                        // A res_write_param with any other param leaves condition
                                        // at 3, so the loop waits for the next answer without
                                        // sending a new request.
                                        if (answer_req.param == (byte)t_write_param_req_type.w_p_status_com_command)
                                        {
                                            condition++;
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        condition++;
                                        break;
                                    }
                            }
                            break;
                        }
                    default:
                        {
                            write_log_message_req(_to_device, 0, 0);
                            WaitForAnsw();
                            condition++;
                            break;
                        }
                }
            }
            percent = 100;
            Worker.ReportProgress(percent);
        }



        //------------------------------------------------------------------------------------

        [attrMethodReqManagerActionType(Utils.t_req_worker_handler_type.DEV_CLOCK_READ)]
        public void ReadDevClock(Utils.DevAddAndReqHolderStruct ctrl_struct)
        {
            // Hands ctrl_struct.holder to the worker as ReqHolder and starts read_dev_clock with
            // the whole struct.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = Utils.t_req_worker_handler_type.DEV_CLOCK_READ;
                Worker.ReqHolder = ctrl_struct.holder;
                _progress_desc = "Запрос на чтение времени устройства";
                ReloadWorker(new DoWorkEventHandler(read_dev_clock));
                Worker.RunWorkerAsync(ctrl_struct);
            }
        }
        /// <summary>
        /// Background handler that waits for Mode to become ready, then requests the clock of the
        /// address in the struct up to four times, stopping at the first res_req_clock reply. It
        /// sets no result and reports no progress.
        /// </summary>
        private void read_dev_clock(object sender, DoWorkEventArgs e)
        {
            Utils.DevAddAndReqHolderStruct crrt_ctrl_struct = (Utils.DevAddAndReqHolderStruct)e.Argument;
            int err = 0;
            bool cntn = false;
            // The outer loop only waits for Mode to be ready; until then, or until cancellation,
            // it spins without sending.
            while (!Worker.CancellationPending && !cntn)
            {
                if (Mode == t_mode.ready)
                {
                    while (true)
                    {
                        read_dev_clock_req(crrt_ctrl_struct.add);
                        WaitForAnsw();
                        if (answer_req.type == (byte)t_req_res_type.res_req_clock)
                        {
                            err = 0;
                            cntn = true;
                            break;
                        }
                        // err is incremented before the comparison: failures 1 to 3 retry, and the
                        // fourth stops, so at most four requests are sent.
                        if ((err = err + 1) > 3)
                        {
                            cntn = true;
                            break;
                        }
                    }

                    // Leaves the outer loop after one round of attempts, whether or not the clock
                    // was read.
                    break;
                }
            }
        }
        //------------------------------------------------------------------------------------

    }
}
