/*
 * Sends request frames to a device over a transport (USB CDC serial, sockets, USB HID or a client
 * transport) and waits for their answers. Callers first probe the link with find_app,
 * FindAppSerial, ping_app or find_app_link_launcher, then queue a frame with add_request.
 * ThreadMain runs on its own thread and loops through a mode state machine: it sends tx_request,
 * waits, gathers answer bytes that may arrive in parts into RawRxBuf, checks the CRC, retries up
 * to CountRepeat times and reports through the answer, error and status delegates. The caller's
 * thread and the worker share mode, tx_request and rx_request with no lock, so add_request and
 * get_answer take effect on the worker's next 1 ms pass.
 */
#region USING
using System;
using CommClassLib.Utils;
using System.Threading;
using CommClassLib.Communication.USB_HID;
using System.Net.Sockets;
using CommClassLib.Interfaces;
using CommClassLib.USB_comm;
using CommClassLib.TcpIpComm;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO.Ports;
using CommClassLib.Communication;
using CommClassLib.Communication.Network;

#endregion

namespace CommClassLib.Comm_client
{   
    public class comm_client
    {
        #region Fields
         private int current_request_timeout = 0;
         /// <summary>
         /// Retries left for the current request. It is loaded from tx_request.CountRepeat when the
         /// frame is first sent and goes down by one on each timeout or CRC-failure resend; at
         /// zero, the next failure stops the request.
         /// </summary>
         private int current_count_repeat = 0;
        /// <summary>
        /// True while only part of an answer has arrived, so the next chunk is appended to RawRxBuf
        /// instead of starting a new buffer. It is reset on every timeout resend so an old half
        /// answer is not merged with a new one.
        /// </summary>
        bool PartialRx = false;

        /// <summary>
        /// Scratch frame used only to test whether RawRxBuf already holds the whole answer, so
        /// rx_request is overwritten only by a complete frame.
        /// </summary>
        pc2device_frame TmpRxFrame = new pc2device_frame();

        #endregion

        #region Common
        /// <summary>
        /// Must be assigned before any probe or ThreadMain call, since every method dereferences
        /// it. Behaviour is chosen by its exact runtime type.
        /// </summary>
        public i_comm_transport transport;
        /// <summary>
        /// Worker state. It starts in mode_stop and is also written by add_request, get_answer and
        /// ping_app from the caller's thread.
        /// </summary>
        private t_mode mode = t_mode.mode_stop;

        /// <summary>
        /// Last usable transport status seen by the worker, so CommClientStatusChangedDelegate
        /// fires only when that status changes.
        /// </summary>
        private t_status transport_status_old = t_status.status_none;

        /// <summary>
        /// Time from the last send to the moment its answer bytes were read in mode_receive.
        /// </summary>
        public TimeSpan LastReqProcessingTime { get; set; }
        #endregion

        #region Structures
        
        public enum t_req_status
        {
            req_status_none,
            req_status_processing,
            req_status_rejected_by_crc,
            req_status_rejected_by_timeout,
            req_status_success

        }

        /// <summary>
        /// Типы кадров ПК -> устройство (поле type; ответ устройства повторяет тип запроса)
        /// </summary>
        public enum eCommPc2DevMsgTypes : byte
        {
            FILE_REQUEST = 0x00,        // чтение контекста/файла: addr - fileId, param - подтип
            TIME = 0x02,
            FILE_PART_WRITE = 0x19,     // чтение настроек по частям: addr - тип настроек, param - часть
            FIRMWARE_INFO_READ = 0x80,
            FIRMWARE_WRITE = 0x81,
            FIRMWARE_READ = 0x87,
            BOOTLOADER_COMMAND_EXEC = 0x88,
            DEBUG_READ = 0x8C,
            EVENTS_REQUEST = 0x96,
            LOG_REQUEST = 0x97,
            LOG_REQUEST_EXT = 0x98,
            FILE_DIR_READ = 0x99,
            LOG_REQUEST_EXT2 = 0x9A,
        }

        public enum t_command_PC2DEV : byte
        {
            PING = 0x02,
        }

        /// <summary>
        /// Параметр ответа устройства (поле param) на запись и команды
        /// </summary>
        public enum t_command_param_DEV2PC : byte
        {
            ACK = 5,
            NACK = 6,
            INVLD = 7,
            PONG = 8,
            FROM_DOWN_KD_ST = 9,
            FROM_DOWN_MK_ST = 10,
            FROM_DOWN_SX1509_ST = 11,
            FROM_UP_KD_ST = 12,
            FROM_UP_MK_ST = 13,
            COMM_MNGR_CLOSED_DUE_TO_TIMEOUT = 14,
            USER_RIGHTS_ERR = 15,
            ACK_DO_LOGIN = 16,
            WRONG_PASS = 17,
            STORAGE_PROCESSING = 18,
            AFTER_RELOGIN_ACT_1 = 19,
            AFTER_RELOGIN_ACT_2 = 20,
            AFTER_RELOGIN_ACT_3 = 21,
            AFTER_RELOGIN_ACT_4 = 22,
            ACK_FW_VERIFY_SUCC = 23,
            ACK_FW_VERIFY_FAIL = 24,
            FW_PROCESS_ERR = 25,
        }

        public enum t_memory_DEV2PC : byte
        {
            read_msgs = 0x96,
            read_test_events = 0x97,
        }

        public enum t_req_answ_type : byte
        {
            type_answ = 0x00,
        }

        public enum t_pc2device_request_types : byte
        {
            GET = 0x00,
        }

        public enum t_pc2device_request : byte
        {
            PC_2_DEVICE_FRAME_ADDR_ID_READ__CBNT_NTWRK_SPEC = 0x02,
            PC_2_DEVICE_FRAME_ADDR_ID_READ__DEV_FRAM = 0x0B,
        }

        /// <summary>
        /// The bytes on the wire are built by hand in ToArray and ToStruct, so the StructLayout and
        /// MarshalAs attributes do not decide what is sent.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct pc2device_frame
        {
            /// <summary>
            /// Bytes a frame has besides data: to_device, id and type (1 each), addr, param and
            /// size (2 each) and crc (4), 13 in all.
            /// </summary>
            public const int PacketConstPartSize = 13;

            #region --- Fields ---
            public byte to_device; //Метка - для какой платы
            public byte id; //Идентификатор запроса
            public byte type; //Тип запроса
            /// <summary>
            /// Sent low byte first, like param and size.
            /// </summary>
            public UInt16 addr; //Незначащее пока поле - адрес в том смысле что это сообщение из порта - может быть если это линк с платой в общем канале обмена

            public UInt16 param; //Параметры созапроса
            public UInt16 size; //Размер передаваемых данных
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public byte[] data; //Данные соапроса
            public uint crc; //Контоольная сумма

            /// <summary>
            /// Checked, TimeOut, CountRepeat and StartProcessingTime are local bookkeeping that
            /// ToArray never writes to the wire.
            /// </summary>
            public bool Checked { get; set; }//Метка - по каким запросам получен положительный ответ

            public int TimeOut { get; set; } //Время отпущенное на обработку запроса
            public int CountRepeat { get; set; } //Колличество повторов передачи запроса

            public DateTime StartProcessingTime { get; set; }// время запуска обработки запросы
            #endregion

            /// <summary>
            /// Unpadded length, 13 plus the data length; ToArray may be up to 3 bytes longer.
            /// </summary>
            public int PacketSize
            {
                get
                {
                    if (data != null)
                    {
                        return data.Length + PacketConstPartSize;
                    }

                    return PacketConstPartSize;
                }
            }

            /// <summary>
            /// Serialises the frame little-endian in this order: the 9 header bytes, then data,
            /// then 0xFF padding so the total is a multiple of 4, then the 4 CRC bytes. Example: 5
            /// data bytes give 13+5=18, padded to 20, so 2 bytes of 0xFF sit between data and crc.
            /// With no data, 13 becomes 16 with 3 padding bytes.
            /// </summary>
            public byte[] ToArray()
            {
                int realsize = PacketConstPartSize;
                // Unpadded length, so realsize - tmpsize is the number of padding bytes.
                int tmpsize = PacketConstPartSize;

                if (data != null){realsize += data.Length;}

                //Дополняем до размера, кратного 4 байтам
                if ((realsize % 4) != 0)
                {
                    realsize += (4 - (realsize % 4));
                }

                byte[] result = new Byte[realsize];

                int ptr = 0;

                result[ptr++] = to_device;
                result[ptr++] = id;
                result[ptr++] = type;
                result[ptr++] = (byte)addr;
                result[ptr++] = (byte)(addr >> 8);
                result[ptr++] = (byte)param;
                result[ptr++] = (byte)(param >> 8);
                result[ptr++] = (byte)size;
                result[ptr++] = (byte)(size >> 8);

                if (data != null)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        result[ptr++] = data[i];
                    }

                    tmpsize += data.Length;
                }

                // Padding goes before the CRC, so the CRC is always the last four bytes, which
                // ToStruct, PutCRC and CheckCRC rely on.
                for (int i = 0; i < (realsize - tmpsize); i++)
                {
                    result[ptr++] = 0xFF;
                }

                result[ptr++] = (byte)crc;
                result[ptr++] = (byte)(crc >> 8);
                result[ptr++] = (byte)(crc >> 16);
                result[ptr] = (byte)(crc >> 24);

                return result;
            }

            /// <summary>
            /// Parses a received array; an array that is null or shorter than 13 bytes leaves the
            /// frame unchanged. data receives every byte between the 9-byte header and the last 4,
            /// so any padding ends up in data. For example, a 16-byte frame with size 0 gives 3
            /// data bytes, and data.Length can exceed size.
            /// </summary>
            public void ToStruct(byte[] _array)
            {
                if (_array != null)
                {                   
                    if (_array.Length >= PacketConstPartSize)
                    {
                        int ptr = 0;

                        to_device = _array[ptr++];
                        id = _array[ptr++];
                        type = _array[ptr++];
                        addr = _array[ptr++];
                        addr += (UInt16)(_array[ptr++] << 8);

                        param = _array[ptr++];
                        param += (UInt16)(_array[ptr++] << 8);
                        size = _array[ptr++];
                        size += (UInt16)(_array[ptr++] << 8);

                        // Marshal.SizeOf of a uint is 4, the CRC width. When the result is zero or
                        // less, data keeps whatever it held before.
                        int datalength = _array.Length - ptr - Marshal.SizeOf(crc);
                        if (datalength > 0)
                        {
                            data = new byte[datalength];

                            for (int i = 0; i < datalength; i++)
                            {
                                data[i] = _array[ptr++];
                            }
                        }

                        crc = _array[ptr++];
                        crc += (uint)(_array[ptr++] << 8);
                        crc += (uint)(_array[ptr++] << 16);
                        crc += (uint)(_array[ptr] << 24);
                    }
                }
            }

            /// <summary>
            /// Computes a CRC32, seeded with 0xFFFFFFFF, over the serialised frame minus its last 4
            /// bytes, so the old crc value does not affect the result. ToArray pads to a multiple
            /// of 4, so the remaining bytes split evenly into 32-bit words read with BitConverter
            /// in machine byte order. A no-data frame gives 16-4=12 bytes, which is 3 words. Call
            /// it after all other fields are set and before ToArray is sent.
            /// </summary>
            public void PutCRC()
            {
                byte[] data = ToArray();
                Array.Resize(ref data, data.Length - 4);

                int n = data.Length / 4;

                UInt32[] input_pre_crc_array = new uint[n];

                for (int i = 0; i < input_pre_crc_array.Length; i++)
                {
                    input_pre_crc_array[i] = BitConverter.ToUInt32(data, i * 4);
                }

                crc = CrcTool.CRC32ArrayCalc(0xFFFFFFFF, input_pre_crc_array);
            }

            /// <summary>
            /// Recomputes the CRC the same way as PutCRC and compares it with crc. On a parsed
            /// frame, data already includes the padding, so when the received length was a multiple
            /// of 4, ToArray reproduces the received byte count and adds no new padding.
            /// </summary>
            public bool CheckCRC()
            {
                bool ret_value = false;

                byte[] data = ToArray();
                Array.Resize(ref data, data.Length - 4);

                int n = data.Length / 4;

                UInt32[] input_pre_crc_array = new uint[n];

                for (int i = 0; i < input_pre_crc_array.Length; i++)
                {
                    input_pre_crc_array[i] = BitConverter.ToUInt32(data, i * 4);
                }

                uint tmpcrc = CrcTool.CRC32ArrayCalc(0xFFFFFFFF, input_pre_crc_array);

                if (tmpcrc == crc)
                {
                    ret_value = true;
                }

                return ret_value;
            }

        }
        #endregion

        //------------- Request processor ---------------------------------

        public Log Log;

        /// <summary>
        /// Frame the worker sends. Its Checked flag means a send is pending, and the worker clears
        /// it once the frame is sent.
        /// </summary>
        public pc2device_frame tx_request = new pc2device_frame();
        /// <summary>
        /// Last complete answer; its Checked flag holds the result of the CRC check.
        /// </summary>
        public pc2device_frame rx_request = new pc2device_frame();

        /// <summary>
        /// Answer bytes gathered over one or more reads until the frame is complete.
        /// </summary>
        byte[] RawRxBuf;

        #region --- LLRequestManager ---

        /// <summary>
        /// Queues a frame for the worker by copying it into tx_request and setting mode_ready, so
        /// the worker sends it on its next pass. A frame added while another is still waiting
        /// replaces it. Frames without Checked set are refused and reported as
        /// comm_client_non_valid_req.
        /// </summary>
        public void add_request(pc2device_frame _frame)
        {
			Log.AddMessage(LogMessage.MessageTypes.DEBUG, "<-- To " + _frame.to_device + " type " + _frame.type, 
					DateTime.Now);

            Log.AddString("Reqmanager added request. ID: " + _frame.id);

            if (_frame.Checked)
            {  
                tx_request = _frame;
                mode = t_mode.mode_ready;
                Log.AddString("Start processing request. ID: " + _frame.id);
            }
            else
            {
                Log.AddString("Request marked as non-valid, refuse. ID: " + _frame.id);
                OnError(t_comm_client_errors.comm_client_non_valid_req);
            }
        }
       
        /// <summary>
        /// Returns a copy of rx_request whatever its Checked value, and puts the worker back into
        /// mode_ready, taking it out of mode_success or mode_stop.
        /// </summary>
        public pc2device_frame get_answer()
        {
            if (mode != t_mode.mode_ready)
            {
                mode = t_mode.mode_ready;
            }
            return rx_request;
        }
        #endregion

        #region --- FINDAPP ---
        /// <summary>
        /// Quick presence check for USB CDC only. It sends a PING frame without logging, waits 50
        /// ms and succeeds if any byte came back, with no CRC check. If nothing comes back the
        /// transport is closed; other transport types give false.
        /// </summary>
        public bool ping_app()
        {
            bool res = false;
            pc2device_frame msg = new pc2device_frame();
            if (transport.GetType() == typeof(usb_transport_cdc))
            {
                usb_transport_cdc tmp_usb_cdc = transport as usb_transport_cdc;
              
                msg.to_device = 0;
                // Type 2 is t_command_PC2DEV.PING. The frame carries no data and is 16 bytes once
                // padded.
                msg.type = 2;
                msg.addr = 0;
                msg.param = 0;
                msg.size = 0;
                msg.data = null;
                msg.id = 0;
                msg.Checked = true;
                msg.TimeOut = 100;
                msg.CountRepeat = 0;

                msg.PutCRC();

                tmp_usb_cdc.put_tx_arr(msg.ToArray(),false);
                Thread.Sleep(50);
                
                if (!transport.empty_rx()) 
                {
                    mode = t_mode.mode_ready;
                    tmp_usb_cdc.clear();
                    res = true;
                }
                else
                {
                    if (transport != null) { transport.deinit(); }
                }
                
            }      
            return res;
        }

        /// <summary>
        /// Sends the same PING frame through the transport interface, waits a fixed 1 s and
        /// succeeds only if the received bytes parse into a frame whose CRC matches. Any reply sets
        /// mode_ready, even one that fails the CRC. The caller must have opened the transport
        /// first.
        /// </summary>
        private bool _finddev()
        {
            bool res = false;

            pc2device_frame msg = new pc2device_frame();
		
            msg.to_device = 0;
            msg.type = 2;
            msg.addr = 0;
            msg.param = 0;
            msg.size = 0;
            msg.data = null;
            msg.id = 0;
            msg.Checked = true;
            msg.TimeOut = 100;
            msg.CountRepeat = 0;

            msg.PutCRC();
            
            transport.put_tx_arr(msg.ToArray());
            // The probe blocks the caller for 1 s per attempt, so find_app spends that long on
            // each serial port it tries.
            Thread.Sleep(1000);
          
            if (!transport.empty_rx()) 
            {
                mode = t_mode.mode_ready;
                
                pc2device_frame tmp_buf = new pc2device_frame();
                tmp_buf.ToStruct(transport.get_rx_arr());
                res = tmp_buf.CheckCRC();
                // Drops whatever is left so the worker does not take the probe reply as an answer.
                transport.clear();
            }

            return res;
        }
        

        /// <summary>
        /// Reopens the port usb_transport_cdc last opened and probes it, closing it again if the
        /// probe fails. Only CDC transports are tried; on success CommClientStatusChangedDelegate
        /// gets status_success.
        /// </summary>
        public bool FindAppSerial()
        {
            bool res = false;

            if (transport.GetType() == typeof(usb_transport_cdc))
            {
                usb_transport_cdc tmp_usb_cdc = transport as usb_transport_cdc;
                tmp_usb_cdc.Init(tmp_usb_cdc.GetPortname());
                if (_finddev()) res = true; else { if (tmp_usb_cdc!=null)     {tmp_usb_cdc.deinit();}    }
            }

            if (res)
            {
                Log.AddString("Transport succesfully initiated");
                if (CommClientStatusChangedDelegate != null)
                {
                    CommClientStatusChangedDelegate(t_status.status_success);
                }
            }
            else
            {
                Log.AddString("Transport not initiated");
            }
            return res;
        }


        /// <summary>
        /// Opens and probes the link according to the exact transport type; subclasses do not
        /// match. CDC tries each system serial port in turn and keeps the first that answers.
        /// Sockets first need an ICMP echo reply from RemoteIP. ClientCommTransport and USB HID are
        /// opened once and probed. On success CommClientStatusChangedDelegate gets status_success.
        /// </summary>
        public bool find_app()
        {
            bool res = false;

            if (transport.GetType() == typeof(usb_transport_cdc))
            {
                usb_transport_cdc tmp_usb_cdc = transport as usb_transport_cdc;

                string[] ports = SerialPort.GetPortNames();

                // Each port is opened and probed for 1 s, and is closed again on failure before
                // the next port is tried.
                for (byte i = 0; i < ports.Length; i++)
                {
                    tmp_usb_cdc.Init(ports[i]);

                    if (_finddev())
                    {
                        res = true;
                        break;
                    }
                    else
                    { if (tmp_usb_cdc!=null){tmp_usb_cdc.deinit();}}
                }
            }

            if (transport.GetType() == typeof(sockets_transport))
            {
                sockets_transport tmp_sockets = transport as sockets_transport;
                var ping = new System.Net.NetworkInformation.Ping();

                // Any exception from Ping.Send, such as for a malformed address, is handled like a
                // failed echo: the ARP cache is cleared and an error is logged.
                try{if (ping.Send(tmp_sockets.RemoteIP).Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    tmp_sockets.init();
                    res = _finddev();

                    if (!res){tmp_sockets.deinit();}
                }
                else 
                    { 
                        NetUtils.SendARPCacheClear();
                        Log.AddMessage(LogMessage.MessageTypes.ERROR, "Ошибка при попытке подключения. Введен неверный IP " +
                            "адрес или настройки сетевого адатера", DateTime.Now);
                    }
                }
                catch (Exception)
                {
                    NetUtils.SendARPCacheClear();
                    Log.AddMessage(LogMessage.MessageTypes.ERROR, "Ошибка при попытке подключения. Введен неверный IP " +
                        "адрес или настройки сетевого адатера", DateTime.Now);                     
                }
            }           

            if (transport.GetType() == typeof(ClientCommTransport))
            {
                ClientCommTransport tmp_clienttransport = transport as ClientCommTransport;

                // Unlike the serial and socket paths, a failed probe leaves this transport open.
                tmp_clienttransport.init();
                res = _finddev();
            }

            if (transport.GetType() == typeof(usb_hid_transport))
            {
                usb_hid_transport tmp_usb_hid = transport as usb_hid_transport;

                tmp_usb_hid.init();
                res = _finddev();
            }


            if (res)
            {
                Log.AddString("Transport succesfully initiated");
                if (CommClientStatusChangedDelegate != null)
                {
                    CommClientStatusChangedDelegate(t_status.status_success);
                }
            }
            else
            {
                Log.AddString("Transport not initiated");
            }
            return res;
        }

        //-------------------
        public bool find_app_link_launcher()
        {
            // Socket-only variant that counts an ICMP echo reply from RemoteIP as success and
            // opens the socket transport without sending a probe frame. Unlike find_app, it does
            // not catch exceptions from Ping.Send.
            bool res = false;

            if (transport.GetType() == typeof(sockets_transport))
            {
                sockets_transport tmp_sockets = transport as sockets_transport;
                var ping = new System.Net.NetworkInformation.Ping();
                
                if (ping.Send(tmp_sockets.RemoteIP).Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    tmp_sockets.init();
                    res = true;

                    if (!res) { tmp_sockets.deinit(); }
                }
                else
                {
                    NetUtils.SendARPCacheClear();
                }                   
            }

            if (res)
            {
                Log.AddString("Transport succesfully initiated");
                if (CommClientStatusChangedDelegate != null)
                {
                    CommClientStatusChangedDelegate(t_status.status_success);
                }
            }
            else
            {
                Log.AddString("Transport not initiated");
            }
            return res;
        }
        #endregion

        #region --- Worker thread procedures ---
        /// <summary>
        /// Stamps the send time that the mode_wait_rx timeout is measured from. It clears the
        /// transport first so old bytes are not read as the answer.
        /// </summary>
        private void SendFrame() 
        { 
            tx_request.StartProcessingTime = DateTime.Now;

            transport.clear();  
            transport.put_tx_arr(tx_request.ToArray()); 
        }
        #endregion

        #region --- Controller procedures ---
        //-------------- infinite loop for a parallel thread ------------------
        public void ThreadMain()
        {

            // Resets _closed so a client stopped by CloseResources can run again; ClientWorker
            // then blocks until _closed is set.
            ClientWorkerInit();
            ClientWorker();


        }
        #endregion


        #region --- LLRequestManager Tools ---
        public void ClientWorkerInit()
        {
            _closed = false;
        }

        public void ClientWorker()
        {
            // Runs until CloseResources sets _closed, polling about once a millisecond. All
            // delegates are invoked on this thread, so a slow handler delays the state machine.
            while (!_closed)
            {
                t_status st_trans_status;
                st_trans_status = transport.get_status();
                
                // status_error, status_none and status_busy all count as unusable; the else branch
                // then stops any request in progress.
                if (!(st_trans_status==t_status.status_error
                    || st_trans_status == t_status.status_none
                    || st_trans_status == t_status.status_busy))
                {
                    if (transport_status_old != st_trans_status)
                    {
                        if(CommClientStatusChangedDelegate != null)
                        {
                            CommClientStatusChangedDelegate(st_trans_status);
                        }
                    }
                    transport_status_old = st_trans_status;

                    switch (mode)
                    {
                       
                        //-------------------------------
                        case t_mode.mode_ready:
                            // Nothing happens in mode_ready until add_request supplies a frame
                            // with Checked set.
                            if (tx_request.Checked)
                            {
                                SendFrame();
                                // Example: CountRepeat 2 with TimeOut 100 allows up to three
                                // transmissions, each waited on for a little over 100 ms.
                                current_count_repeat = tx_request.CountRepeat;

                                // Clearing both flags keeps the same frame from being sent twice
                                // and marks the previous answer as not yet valid.
                                tx_request.Checked = false;
                                rx_request.Checked = false;

                                mode = t_mode.mode_wait_rx;
                                Log.AddString("Request transmit processed. ID: " + tx_request.id);
								Console.WriteLine("<-- Send to " + tx_request.to_device + " type " + tx_request.type);
                            }
                            break;

                        case t_mode.mode_wait_rx:
                            if (!transport.empty_rx())
                            {
                                mode = t_mode.mode_receive;

                                // Gives a CDC device 1 s to deliver the rest of its reply before
                                // it is read.
                                if (transport.GetType() == typeof(usb_transport_cdc))
                                    Thread.Sleep(1000);
                            }
                            else
                            {
                                //Если превышено время ожидания ответа
                                if ((DateTime.Now - (tx_request.StartProcessingTime)).TotalMilliseconds > tx_request.TimeOut)
                                {
                                    //Если есть повторы переподключаемся и заново кидаем
                                    if (current_count_repeat != 0)
                                    {
                                        current_count_repeat--;
                                        transport.clear();
                                        // SendFrame stamps StartProcessingTime again, so each
                                        // repeat gets the full TimeOut.
                                        PartialRx = false;
                                        SendFrame();
                                        Log.AddString("Repeat request. ID: " + tx_request.id);
                                    }
                                    else
                                    {
                                        Log.AddString("Request rejected by timeout. ID: " + tx_request.id);
                                        PartialRx = false;
                                        mode = t_mode.mode_stop;

                                        tx_request.Checked = false;
                                        rx_request.Checked = false;

                                        OnError(t_comm_client_errors.comm_client_timeout);
                                    }

                                }
                            }
                            break;

                        //-------------------------------
                        case t_mode.mode_receive:
                            // Bytes are read only while the transport reports status_success;
                            // otherwise the worker stays in mode_receive.
                            if (transport.get_status() == t_status.status_success)
                            {
                                bool is_error = false;

                                // Measured when answer bytes are read, so for an answer that
                                // arrives in parts it is updated on each chunk.
                                LastReqProcessingTime = DateTime.Now - tx_request.StartProcessingTime;
                                string measurestr = " (" + Math.Truncate(LastReqProcessingTime.TotalMilliseconds) + " ms)";

                                byte[] tmprx = transport.get_rx_arr();

                                if (!PartialRx)
                                {
                                    //не записан первый пакет
                                    RawRxBuf = new byte[tmprx.Length];
                                    Array.Copy(tmprx, RawRxBuf, tmprx.Length);
                                }
                                else
                                {
                                    int tmpsz = RawRxBuf.Length;
                                    Array.Resize(ref RawRxBuf, RawRxBuf.Length + tmprx.Length);
                                    Array.Copy(tmprx, 0, RawRxBuf, tmpsz, tmprx.Length);
                                }

                                // Completeness test: ToStruct puts every byte between the header
                                // and the CRC into data, so the frame is whole once data holds at
                                // least size bytes. Example: size 20 and a first chunk of 16 bytes
                                // give 3 data bytes, so the worker returns to mode_wait_rx. A
                                // second 20-byte chunk makes 36 bytes and 23 data bytes, and the
                                // frame is accepted.
                                TmpRxFrame.ToStruct(RawRxBuf);

                                if (TmpRxFrame.data == null || TmpRxFrame.data.Length < TmpRxFrame.size)
                                {
                                    PartialRx = true;
                                    // Back in mode_wait_rx the timeout still runs from the
                                    // original send time, so the remaining chunks must arrive
                                    // within TimeOut.
                                    mode = t_mode.mode_wait_rx;
                                    break;
                                }
                                else
                                {
                                    PartialRx = false;
                                    rx_request.ToStruct(RawRxBuf);
                                }

                                // rx_request.Checked now carries the CRC result, which callers of
                                // get_answer can test.
                                rx_request.Checked = rx_request.CheckCRC();                           

                                if (!rx_request.Checked)
                                {
                                    Log.AddString("Answer rejected by CRC" + measurestr);
                                    OnError(t_comm_client_errors.comm_client_crc_error);
                                    Log.AddMessage(LogMessage.MessageTypes.DEBUG, "[ERR] From. CRC. ", DateTime.Now);
                                    is_error = true;
                                }
                                else
                                {
                                    Log.AddString("Request answer received. ID: " + rx_request.id + measurestr);
                                    // mode_success is idle; the worker stays there until
                                    // add_request or get_answer sets mode_ready.
                                    mode = t_mode.mode_success;

                                    Log.AddString("Reqmanager get answer, ID : " + rx_request.id);
                                    //Generate event (OnAnswerReceived)
                                    OnAnswerFromDevReceived(rx_request);
                                }

                                //Переподключить при ошибке и повторить запрос
                                if (is_error)
                                {
                                    // This resend writes directly rather than through SendFrame,
                                    // so StartProcessingTime is not stamped again and the next
                                    // timeout counts from the earlier send.
                                    if (current_count_repeat > 0)
                                    {
                                        current_count_repeat--;
                                        transport.clear();
                                        transport.put_tx_arr(tx_request.ToArray());

                                        mode = t_mode.mode_wait_rx;
                                        current_request_timeout = tx_request.TimeOut;
                                        Log.AddString("Repeat request. ID: " + tx_request.id);
                                    }
                                    else
                                    {
                                        tx_request.Checked = false;

                                        mode = t_mode.mode_stop;
                                        // With no repeats left, the caller receives both
                                        // comm_client_crc_error and this error.
                                        OnError(t_comm_client_errors.comm_client_no_answer_error);
                                    }

                                }
                                
                            }
                            break;

                        //---------------------
                        case t_mode.mode_success:
                            break;

                        //---------------------
                        case t_mode.mode_stop:
                            // Leaving mode_stop only makes the worker ready; nothing is sent until
                            // a frame with Checked set is added.
                            if (transport.get_status() == t_status.status_ready
                                || transport.get_status() == t_status.status_success)
                            {
                                mode = t_mode.mode_ready;
                            }
                            break;
                    }

                  

                }
                else
                {
                    // The mode check makes the crash handling run once per failure rather than on
                    // every pass.
                    if (mode != t_mode.mode_stop)
                    {
                        Log.AddString("Transport crashed! Stop working");
                        mode = t_mode.mode_stop;

                        tx_request.Checked = false;
                        rx_request.Checked = false;

                        OnError(t_comm_client_errors.comm_client_transport_error);

                        if (CommClientStatusChangedDelegate != null)
                        {
                            CommClientStatusChangedDelegate(t_status.status_error);
                        }
                    }
                }

                Thread.Sleep(1);
            }

        }

        /// <summary>
        /// Worker states: ready (send when a checked frame is queued), wait_rx, receive, success
        /// (answer delivered) and stop (after a timeout, a failure or loss of the transport).
        /// </summary>
        private enum t_mode
        {
            mode_ready,
            mode_wait_rx,
            mode_receive,
            mode_success,
            mode_stop
        }

        /// <summary>
        /// Set by CloseResources to end ClientWorker.
        /// </summary>
        bool _closed = false;

        public delegate void CommClientOnAnswerFromDevReceived(pc2device_frame _frame);
        public delegate void CommClientOnError(t_comm_client_errors _error);
        public delegate void CommClientStatusChanged(t_status _status);

        /// <summary>
        /// Called on the worker thread with a copy of each answer that passes its CRC check.
        /// </summary>
        public CommClientOnAnswerFromDevReceived CommClientAnswerFrovDevReceivedDelegate;
        public CommClientOnError CommClientOnErrorDelegate;
        public CommClientStatusChanged CommClientStatusChangedDelegate;

        #endregion

        //Конструкторы и деструктор
        #region --- CTORS / DTOR ---

        public comm_client()
        {
            Log = new Log();
            Log.Title = "comm log created";
            Log.AddString(Log.Title);

            // The worker starts stopped and moves to mode_ready once the transport reports
            // status_ready or status_success.
            mode = t_mode.mode_stop;

            _closed = false;

            rx_request = new pc2device_frame();
            tx_request = new pc2device_frame();
        }

        ~comm_client()
        {
            CloseResources();
        }

        public void CloseResources()
        {
            // Runs once: _closed both ends the worker loop and keeps the transport from being
            // closed twice.
            if (!_closed)
            {
                _closed = true;
                if (transport != null)
                {
                    transport.deinit();
                }
            }
        }

        private void OnAnswerFromDevReceived(pc2device_frame _frame)
        {
            if (CommClientAnswerFrovDevReceivedDelegate != null) { CommClientAnswerFrovDevReceivedDelegate(_frame); }
        }

        private void OnError(t_comm_client_errors _error)
        {
            if (CommClientOnErrorDelegate != null) { CommClientOnErrorDelegate(_error); }
        }

        #endregion
    }
}
