/*
 * Builds request frames for a device, sends them, and starts and stops the link to the service
 * module. Init clears any earlier session, then creates a comm_client with a socket transport and
 * probes it with find_app. Only when the probe succeeds does it reset shared device info, set Mode
 * to ready, start the client's ThreadMain on its own thread, create the ReqManagerSemaphore and
 * subscribe the answer, error and status handlers. Each request method fills a
 * comm_client.pc2device_frame (to_device, type, addr, param, size, data) and passes it to
 * req_complete. The exception is erase_fw_flash_req, which sets id, timeout, repeat count and CRC
 * itself and queues the frame with Client.add_request. Requests need a successful Init first,
 * because they rely on Client, Mode, current_req and Worker.ReqHolder.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

using CommClassLib;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.TcpIpComm;
using CommClassLib.Utils;

namespace CommClassLib.RequestManager
{
	/// <summary>
	/// Управляет запросами к устройству.
	/// </summary>
	public partial class RequestManager_t {

		#region      _________________   Методы   _________________

		/// <summary>
		/// Initializes API and looking for service module
		/// </summary>
		/// <returns>true - success</returns>
		public bool Init(t_lolevel_connection_type type, string addr, int port)
        {
			// Init first tears down whatever an earlier Init left behind. The listener thread is
			// stopped before its client is closed further down.
			if( ClientThread != null )
			{
			    ClientThread.Abort();
			    // Join blocks until the aborted thread has actually ended, so no thread from the
			    // old session is left running while the client it uses is released.
			    ClientThread.Join();
			    ClientThread = null;
			}

			//освобождение ресурсов после Deinit
			if(ReqSemaphore != null )
			{
			    // The semaphore from the previous session is released and dropped. A new one is
			    // created only after a successful probe below.
			    ReqSemaphore.Release();
			    ReqSemaphore = null;
			}


			if(Client != null)
			{
			    // The handlers are detached before CloseResources so that callbacks from the old
			    // client no longer reach this manager. Removing a newly constructed delegate works
			    // because delegate equality compares the target object and method.
			    Client.CommClientAnswerFrovDevReceivedDelegate -= new comm_client.CommClientOnAnswerFromDevReceived(CommClientDevAnswerProcessing);
			    Client.CommClientOnErrorDelegate -= new comm_client.CommClientOnError(CommClientErrorProcessing);
			    Client.CommClientStatusChangedDelegate -= new comm_client.CommClientStatusChanged(CommClientStatusChanged);

			    Client.CloseResources();
			    Client=null;
			}

			// Initialized is cleared every time, so the block below always runs. An Init that
			// fails therefore leaves the manager uninitialized, even if it was initialized before
			// the call.
			Initialized = false;

			if(!Initialized)
			{
			    bool appDetected;

			    // Only the Ethernet connection type is handled. Any other type returns false with
			    // Client still null and Initialized false.
			    if(t_lolevel_connection_type.t_lolevel_connection_eth == type)
			    {
			        Client = new comm_client();

			        sockets_transport com = new sockets_transport();
			        // addr and port go to the socket transport as the remote endpoint. The
			        // transport is attached to the client before find_app is called on it.
			        com.RemoteIP = addr;
			        com.RemotePort = port;
			        Client.transport = com;
			    }
			    else
			    {
			        return false;
			    }

			    // Попытка найти запущенный сервис модуль
			    appDetected = Client.find_app();

			    // Lost-device flags and common device info are reset only when the service module
			    // was found. A failed probe leaves them as they were.
			    if( appDetected )
			    {
			        device.LostDevices.UnlostAll();
			        device.CommonDevInfo.SetDefault();

			        // Mode is ready before any request can be made, and erase_fw_flash_req sends
			        // only when Mode equals ready.
			        Mode = t_mode.ready;

			        // Порождаем поток-прослушиватель из COMM клиента
			        ClientThread = new Thread(Client.ThreadMain);
			        // The client's ThreadMain runs on its own named thread at the highest
			        // priority. Init returns without waiting for that thread.
			        ClientThread.Name = "CommClientThread";
			        ClientThread.Priority = ThreadPriority.Highest;
			        ClientThread.Start();


			        // The semaphore is tied to this manager instance and is rebuilt on every
			        // successful Init.
			        ReqSemaphore = new ReqManagerSemaphore(this);

			        // The handlers are attached after the listener thread has started. Any event
			        // the thread raises before this line has no handler from this manager.
			        Client.CommClientAnswerFrovDevReceivedDelegate += new comm_client.CommClientOnAnswerFromDevReceived(CommClientDevAnswerProcessing);
			        Client.CommClientOnErrorDelegate += new comm_client.CommClientOnError(CommClientErrorProcessing);
			        Client.CommClientStatusChangedDelegate += new comm_client.CommClientStatusChanged(CommClientStatusChanged);

			        // This is the only place Initialized becomes true, so it means the probe
			        // succeeded and the thread, semaphore and handlers all exist.
			        Initialized = true;
			    }
			    else
			    {
			        // When the probe fails, the new client is closed and dropped, and Init returns
			        // false.
			        Client.CloseResources();
			        Client=null;
			    }
			}

			return Initialized;
		}


		/// <summary>
		/// Removes API instantes and frees all resources occupied by service module
		/// </summary>
		public bool Deinit()
        {
			// Deinit repeats Init's teardown, but only for an initialized manager. It returns true
			// whenever the manager ends uninitialized, so a second call also returns true.
			if(Initialized)
			{
			    if(ClientThread != null)
			    {
			        ClientThread.Abort();
			        ClientThread.Join();
			        ClientThread = null;
			    }

			    if(ReqSemaphore != null)
			    {
			        ReqSemaphore.Release();
			        ReqSemaphore = null;
			    }


			    if(Client != null)
			    {
			        Client.CommClientAnswerFrovDevReceivedDelegate -= new comm_client.CommClientOnAnswerFromDevReceived(CommClientDevAnswerProcessing);
			        Client.CommClientOnErrorDelegate -= new comm_client.CommClientOnError(CommClientErrorProcessing);
			        Client.CommClientStatusChangedDelegate -= new comm_client.CommClientStatusChanged(CommClientStatusChanged);

			        Client.CloseResources();
			        Client=null;
			    }


			    Initialized = false;
			}

			return !Initialized;
		}


		/// <summary>
		/// Creates unique requeust index for non-PUT requests
		/// </summary>
		private byte get_new_id()
		{
			// Pre-increment on a byte wraps in the default unchecked context. From 254 the next
			// ids are 255 and then 0, so ids repeat every 256 calls.
			return ++current_req_id;
		}

		/// <summary>
		/// Осуществляет повторение транзакции запросов
		/// </summary>
		public void req_repeat_current()
        {
			// Resends the stored current_req unchanged and marks the manager busy. Client and
			// current_req must already be set by Init and an earlier request.
			Mode = t_mode.processing;
			Client.add_request(current_req);

			// During a PC-to-device translation test, the start time is reset here so the measured
			// time counts from this resend instead of the first send.
			if (PC2DEVTranslTestInProgress()) // Если это тест, должно подправить время старта
				_current_transl_test_result.StartCurrTranslTime = DateTime.Now;
		}

		/// <summary>
		/// Reads backup state
		/// </summary>
		public void read_backup_state_req(byte _to_device)
        {

			// The read methods below share one pattern: type 0, no payload, size 0, with addr
			// selecting what is read (0x10 here, 0x0f and 0x0e in the next two). Each frame is
			// handed to req_complete.
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0;
			req.addr = 0x10;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);

		}


		/// <summary>
		/// Reads device state
		/// </summary>
		public void read_devstate_req(byte _to_device)
        {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0;
			req.addr = 0x0f;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);

		}


		/// <summary>
		/// Reads current power state of device
		/// </summary>
		public void read_dev_pwr_state_req(byte _to_device) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0;
			req.addr = 0x0e;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		public void read_dev_FRAM_req(byte _to_device, uint _addr, uint _length) {
			// The FRAM address and length are marshalled into a byte payload. If marshalling
			// returns null, nothing is sent.
			byte[] data = CommonUtils.MarshallStructToArray(new t_FRAM_read_req_struct() { fram_read_addr= _addr, fram_read_length = _length });
			if(data != null) {
				comm_client.pc2device_frame request = new comm_client.pc2device_frame();

				request.to_device = _to_device;
				request.type = 0;
				request.addr = (ushort)0x0b;
				request.param = 0;
				// size always equals the payload length here, because it is taken from the
				// marshalled array.
				request.size = (ushort)data.Length;
				request.data = data;
				req_complete(request);
			}
		}

		public void read_dsp_temp_sens_value_req() {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			// The DSP requests use a fixed to_device of 0xB2 and type 0x8c, and addr picks the
			// item. size and data are left as the frame constructor set them.
			req.to_device = 0xB2; // для DSP моделируем адрес ведомого
			req.type = 0x8c;
			req.addr = 0x010e;
			req.param = 0;
			req_complete(req);

		}


		/// <summary>
		/// Reads current DSP TX I shift
		/// </summary>
		public void read_dsp_tx_i_shift_value_req() {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = 0xB2; // для DSP моделируем адрес ведомого
			req.type = 0x8c;
			req.addr = 0x0103;
			req.param = 0;
			req_complete(req);

		}


		/// <summary>
		/// Reads current DSP TX Q shift
		/// </summary>
		public void read_dsp_tx_q_shift_value_req() {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = 0xB2; // для DSP моделируем адрес ведомого
			req.type = 0x8c;
			req.addr = 0x0104;
			req.param = 0;
			req_complete(req);

		}


		/// <summary>
		/// Изменяет сдвиг по I
		/// </summary>
		public void write_dsp_tx_i_shift_delta_req(UInt16 _param) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = 0xB2; // для DSP моделируем адрес ведомого
			req.type = 0x8c;
			req.addr = 0x0101;
			req.param = _param;
			req_complete(req);

		}


		/// <summary>
		/// Изменяет сдвиг по Q
		/// </summary>
		public void write_dsp_tx_q_shift_delta_req(UInt16 _param) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = 0xB2; // для DSP моделируем адрес ведомого
			req.type = 0x8c;
			req.addr = 0x0102;
			req.param = _param;
			req_complete(req);

		}


		/// <summary>
		/// Reads device error list
		/// </summary>
		public void read_dev_err_list_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			// Error list and message list reads differ only in addr: 0x0d here and 0x0c in
			// read_dev_mess_list_req.
			req.addr = 0x0d;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		public void read_dev_mess_list_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x0c;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Reads device communicational parameters
		/// </summary>
		public void read_dev_com_context_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x0;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);

		}

		/// <summary>
		/// Reads device structures version
		/// </summary>
		public void read_dev_structures_ver_req(byte _to_device) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x0018;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Reads current CBNT network specifications
		/// </summary>
		public void read_cbnt_ntwrk_spec_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x02;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);

		}

		/// <summary>
		/// Reads current info about device
		/// </summary>
		public void read_dev_info_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x03;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Читает список Логинов
		/// </summary>
		public void read_login_list_req(byte _to_device, ushort _addr) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x0a;
			// addr is fixed at 0x0a, and the caller's _addr value is placed in param.
			req.param = _addr;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Читает контекст  устройства
		/// </summary>
		public void read_dev_context_req(byte _to_device, ushort _addr, ushort _param) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			// Unlike the fixed-address reads, the caller chooses both addr and param. The frame is
			// still type 0 with no payload.
			req.addr = _addr;
			req.param = _param;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		//---------------------------------------------------------


		/// <summary>
		/// Читает настройки МЭК101
		/// </summary>
		public void read_iec101_settings_req(byte _to_device) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x00;
			req.addr = 0x0007;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Пишет настройки МЭК101
		/// </summary>
		public void write_iec101_settings_req(byte _to_device, byte [] _arr) {
			// A null settings array sends nothing. Otherwise size matches the array length.
			if(_arr != null) {
				comm_client.pc2device_frame req = new comm_client.pc2device_frame();

				req.to_device = _to_device;
				// Writing these settings uses type 0x2A with addr 0, while the matching read uses
				// type 0 with addr 0x0007.
				req.type = 0x2A;
				req.addr = 0x0000;
				req.param = 0;
				req.size = (ushort)_arr.Length;
				req.data = _arr;
				req_complete(req);

			}
		}
		//---------------------------------------------------------


		/// <summary>
		/// Читает ключ полупроводникового непр.ключа CBNT
		/// </summary>
		public void read_cbnt_key_state_req(byte _to_device, t_request_manager_req_holder_type holder) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x08;
			req.param = 0;
			req.size = 0;
			// The holder is stored on Worker before req_complete is called, and it replaces
			// whatever holder was set before.
			Worker.ReqHolder = holder;
			req_complete(req);
		}


		/// <summary>
		/// Читает состояние МП реагирования
		/// </summary>
		public void read_mx_reaction_req(byte _to_device, t_request_manager_req_holder_type holder) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x09;
			req.param = 0;
			req.size = 0;
			// This follows the same holder pattern as read_cbnt_key_state_req, with addr 0x09
			// instead of 0x08.
			Worker.ReqHolder = holder;
			req_complete(req);
		}

		/// <summary>
		/// Reads device settings
		/// </summary>
		public void read_dev_settings_req(byte _to_device, ushort _index, ushort _size, ushort _param) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// Type 0x19 carries the caller's _size in size even though data is null. In the write
			// methods, by contrast, size equals the payload length.
			req.type = 0x19;
			req.addr = _index;
			req.param = _param;
			req.size = _size;
			req.data = null;
			req_complete(req);

		}

		/// <summary>
		/// Записывает устройству информацию о его коммуникационных параметрах (без записи в FRAM)
		/// </summary>
		public void write_dev_com_context_req(byte _to_device, ushort _addr, byte _data) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x20;
			req.addr = _addr;
			req.param = 1; // не сохранять в FRAM, а только cache
			req.size = 1;

			// The payload is exactly one byte holding _data, so size is 1.
			req.data = new byte[1];
			req.data[0]=_data;

			req_complete(req);
		}

		/// <summary>
		/// Reads current cbnt clock
		/// </summary>
		public void read_dev_clock_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x02;
			req.addr = 0x00;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Setting up new time PC->Device
		/// </summary>
		public void timesynch_req(byte _to_device, sCP56 _time) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8c;
			req.addr = 0x01;
			req.param = 0;
			// The payload length is the unmanaged size of the sCP56 value as Marshal.SizeOf
			// reports it.
			req.size = (UInt16)Marshal.SizeOf(_time);

			// The struct is copied through a temporary unmanaged buffer: allocate, marshal into
			// it, copy the bytes into req.data, then free the buffer before sending.
			IntPtr ptr = Marshal.AllocHGlobal(req.size);
			req.data = new byte[req.size];

			Marshal.StructureToPtr(_time, ptr, true);
			Marshal.Copy(ptr, req.data, 0, req.size);
			Marshal.FreeHGlobal(ptr);
			req_complete(req);

		}


		/// <summary>
		/// Reads events log
		/// </summary>
		public void get_events_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// This overload reads with addr 0 and param 0. The overload below uses the same type
			// 0x96 but takes the journal type and parameter from the caller.
			req.type = 0x96;
			req.addr = 0x00;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);

		}

		/// <summary>
		/// Читает журнал с указанным номером
		/// </summary>
		public void get_logs_req(byte _to_device, byte num) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x14;
			// The log number goes in param. addr is 0x14 with type 0, the same addr that
			// read_61850_simRcv_mode_state_req sends without setting param.
			req.param = num;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Содержимое журнала в текстовом формате с указанием номера журнала
		/// </summary>
		public void get_events_req(byte _to_device, ushort _param, byte _journal_type) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x96;
			// The byte journal type widens to the ushort addr, and _param is passed through
			// unchanged.
			req.addr = _journal_type;
			req.param = _param;
			req.size = 0;
			req.data = null;
			req_complete(req);

		}
		/// <summary>
		/// Читает журнал тестов
		/// </summary>
		/// <param name="_to_device">Адрес устройства-ведомого</param>
		/// <param name="_addr">Начальный идентификатор(если 0, то с самого начала)</param>
		public void get_test_events_req(byte _to_device, ushort _addr) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// Type 0x97 with the starting identifier in addr. Per the documented parameter, 0
			// means reading from the start.
			req.type = 0x97;
			req.addr = _addr;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}


		/// <summary>
		/// Читает информацию мониторинга перекрестного шунтирования
		/// </summary>
		public void get_bridge_monitoring_info_req(byte _to_device, ushort logType) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// The log type goes in addr for type 0x98. get_bridge_log_req below uses type 0x9a and
			// also passes an id in param.
			req.type = 0x98;
			req.addr = logType;
			req.param = 0;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Запросы к сервису работы с файлами
		/// </summary>
		public void file_service_req(byte to_dev, byte req_type, byte param, string filename = null) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = to_dev;
			req.type = 0x99;
			req.addr = req_type;
			req.param = param;
			// Null and empty filenames both produce a frame with no payload. Otherwise the name is
			// sent as ASCII bytes.
			if((filename!=null) && (filename!="")) {
				// size is the character count, which equals the ASCII byte count produced on the
				// next line for names made of ASCII characters.
				req.size = (ushort)filename.Length;
				req.data = System.Text.Encoding.ASCII.GetBytes(filename);
			}
			else {
				req.size = 0;
				req.data = null;
			}
			req_complete(req);
		}

		/// <summary>
		/// Читает журнал перекрестного шунтирования
		/// </summary>
		public void get_bridge_log_req(byte _to_device, ushort logType, ushort id) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x9a;
			req.addr = logType;
			req.param = id;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Обходной запрос для выполнения различных команд
		/// </summary>
		public void command_req(byte _to_device, ushort _command, ushort _param) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8C;
			// The command code goes in addr and its argument in param, under type 0x8C with no
			// payload.
			req.addr = _command;
			req.param = _param;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// запись в порт
		/// </summary>
		public void debug_write_req(byte _to_device, byte[] _data) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8C;
			req.addr = 0x20;
			req.param = 0;
			req.size = 0;
			// size starts at 0 and becomes the payload length only when data is present, so a null
			// payload is sent with size 0.
			req.data = _data;
			if(req.data != null) {
				req.size = (ushort)req.data.Length;
			}
			req_complete(req);
		}

		/// <summary>
		/// чтение из порта
		/// </summary>
		public void debug_read_req(byte _to_device, ushort _count) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8C;
			req.addr = 0x21;
			// The number of bytes to read is passed in param under addr 0x21. The write
			// counterpart uses addr 0x20.
			req.param = _count;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Reads current comm shift matrix settings
		/// </summary>
		/// <param name="_addr">Mode</param>
		public void get_comm_matrix_req(byte _to_device, ushort _addr) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x01;
			req.addr = _addr;
			// param is fixed at 5 for every comm matrix read. Only addr, the mode, varies.
			req.param = 5;
			req.size = 0;
			req.data = null;
			req_complete(req);
		}

		/// <summary>
		/// Sets new comm shift matrix data
		/// </summary>
		public void set_comm_matrix_req(byte _to_device, ushort _addr, Device_t.t_erm_pa_comm_mx_struct _comm_mx) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x21;
			req.addr = _addr;
			req.param = 0;
			// The struct is marshalled into bytes, and size follows the resulting array length.
			req.data = CommonUtils.MarshallStructToArray(_comm_mx);
			req.size = (UInt16)req.data.Length;
			req_complete(req);
		}

		public void set_comm_matrix_req(byte _to_device, byte [] _data, int index, int offset) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x21;
			// The int index and offset are truncated to 16 bits by the casts. For example, 70000
			// becomes 4464 (70000 minus 65536).
			req.addr = (ushort)index;
			req.param = (ushort)offset;
			req.data = _data;
			if(_data != null)
				req.size = (ushort)_data.Length;
			else
				req.size = 0;
			req_complete(req);
		}

		public void set_comm_mtrx_2_fram_req(byte _to_device) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// Type 0x22 has no payload. Going by the method name, it follows set_comm_matrix_req
			// writes that used type 0x21.
			req.type = 0x22;
			req.addr = 0;
			req.param = 0;
			req.data = null;
			req.size = 0;
			req_complete(req);
		}

		/// <summary>
		/// Writes modes test to device
		/// </summary>
		public void write_test_req(byte _to_device, Device_t.t_test_struct _test) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8C;
			req.addr = 0x03;
			req.param = 0;
			// The test struct is marshalled into the payload, and size is the marshalled length.
			req.data = CommonUtils.MarshallStructToArray(_test);
			req.size = (ushort)req.data.Length;
			req_complete(req);

		}

		public void write_test_req(byte _to_device, Device_t.t_test_struct _test, t_request_manager_req_holder_type holder) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8C;
			req.addr = 0x03;
			req.param = 0;
			req.data = CommonUtils.MarshallStructToArray(_test);
			req.size = (ushort)req.data.Length;
			// This matches the overload above, except Worker.ReqHolder is set before the frame
			// goes to req_complete.
			Worker.ReqHolder = holder;
			req_complete(req);
		}


		public void read_test_results(byte _to_device, ushort test_type) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8C;
			req.addr = 0x03;
			// This reuses type 0x8C and addr 0x03 from write_test_req, but with no payload and the
			// test type in param.
			req.param = test_type;
			req.size = 0;
			req_complete(req);
		}

		public void write_dev_test_init_req(byte _to_device, t_request_manager_req_holder_type holder) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x8C;
			req.addr = 0x1D;
			req.param = 0x00;
			req.size = 0;
			// A holder is attached here too, so the caller chooses which holder Worker keeps for
			// this request.
			Worker.ReqHolder = holder;
			req_complete(req);
		}

		/// <summary>
		/// Writes CBNT information to device
		/// </summary>
		public void write_dev_info_req(byte _to_device, Device_t.t_cbnt_info_struct _dev_info) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x23;
			// addr and param are both 0xff here. The byte[] overload further down sets param to
			// 0xff only when write2fram is true.
			req.addr = 0xff;
			req.param = 0xff;
			req.data = CommonUtils.MarshallStructToArray(_dev_info);
			req.size = (UInt16)req.data.Length;
			req_complete(req);

		}

		/// <summary>
		/// Reads non-conflicting CBNT configuraton unique ID
		/// </summary>
		public void read_UID_req(byte _to_device)
        {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			// UID and the IEC 61850 mode reads set only to_device, type 0, addr and size. param
			// keeps its constructor value.
			req.addr = 0x05;
			req.size = 0;
			req_complete(req);

		}

		public void read_61850_test_mode_state_req(byte _to_device)
        {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x12;
			req.size = 0;
			req_complete(req);

		}

		public void read_61850_simPub_mode_state_req(byte _to_device)
        {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x13;
			req.size = 0;
			req_complete(req);

		}

		public void read_61850_simRcv_mode_state_req(byte _to_device)
        {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x0;
			req.addr = 0x14;
			req.size = 0;
			req_complete(req);

		}

		public void write_61850_subscr_req(byte _to_device, byte [] _data, int index, int count) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// Type 0x31 carries the index in addr and the count in param. Both are truncated to 16
			// bits.
			req.type = 0x31;
			req.addr = (ushort)index;
			req.param = (ushort)count;
			req.data = _data;
			if(_data != null)
				req.size = (ushort)_data.Length;
			else
				req.size = 0;
			req_complete(req);

		}

		/// <summary>
		/// Writes session information to device
		/// </summary>
		public void write_session_info_req(byte _to_device, byte [] _data, int index) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// Session info is written with type 0x24 and the index in addr. param is left at its
			// constructor value.
			req.type = 0x24;
			req.addr = (ushort)index;
			req.data = _data;
			if(_data != null)
				req.size = (ushort)_data.Length;
			else
				req.size = 0;
			req_complete(req);

		}

		/// <summary>
		/// Writes password to device
		/// </summary>
		public void write_dev_psswrd_req(byte _to_device, char[] _pass) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x25;
			req.addr = 0x00;
			if(_pass != null) {
				// Each char is cast to byte, which keeps only the low 8 bits: 'A' (0x41) stays
				// 0x41, while U+0416 becomes 0x16. With a null array, data and size are left
				// unset.
				req.data = new byte[_pass.Length];
				for(int i=0; i < _pass.Length; i++) {
					req.data[i] = (byte)_pass[i];
				}
				req.size = (ushort)req.data.Length;
			}
			req_complete(req);
		}

		/// <summary>
		/// Writes login to device
		/// </summary>
		public void write_dev_login_req(byte _to_device, char[] _login) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x2B;
			req.addr = 0x00;
			if(_login != null) {
				// The login is converted in the same way as the password above, under type 0x2B
				// instead of 0x25.
				req.data = new byte[_login.Length];
				for(int i=0; i < _login.Length; i++) {
					req.data[i] = (byte)_login[i];
				}
				req.size = (ushort)req.data.Length;
			}
			req_complete(req);
		}

		/// <summary>
		/// Changes device password
		/// </summary>
		public void change_dev_psswrd_req(byte _to_device, char[] _pass, byte _lvl) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x28;
			// The level byte goes in addr, and the new password is converted char by char as in
			// write_dev_psswrd_req.
			req.addr = _lvl;
			if(_pass != null) {
				req.data = new byte[_pass.Length];
				for(int i=0; i < _pass.Length; i++) {
					req.data[i] = (byte)_pass[i];
				}
				req.size = (ushort)req.data.Length;
			}
			req_complete(req);
		}

		/// <summary>
		/// Closes device session. Session automatically closes after 45sec inactivity.
		/// </summary>
		public void close_session_req(byte _to_device) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			// The frame is addressed to device.CommonDevInfo.DevCnnctd2PCAddr, and only type 0x27
			// is set.
			req.to_device = device.CommonDevInfo.DevCnnctd2PCAddr;
			req.type = 0x27;
			req_complete(req);

		}

		/// <summary>
		/// Writes CBNT or PL-interface information to device
		/// </summary>
		public void write_dev_info_req(byte _to_device, byte[] _data,  int index, bool write2fram) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x23;
			req.addr = (ushort)index;
			// write2fram picks param: 0xff when true and 0x00 when false. The hwrp and bool
			// settings writers below use the same mapping.
			if(write2fram)
				req.param = 0xff;
			else
				req.param = 0x00;
			req.data = _data;
			if(_data != null)
				req.size = (ushort)_data.Length;
			else
				req.size = 0;
			req_complete(req);

		}

		/// <summary>
		/// Writes CBNT or PL-interface settings to device
		/// </summary>
		public void write_dev_settings_req(byte _to_device, byte[] _data, ushort addr, ushort param) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// All three write_dev_settings_req overloads build a type 0x29 frame. Overload
			// resolution picks one from the static types of the third and fourth arguments.
			req.type = 0x29;
			req.addr = addr;
			req.param = param;
			req.data = _data;
			if(_data != null)
				req.size = (ushort)_data.Length;
			else
				req.size = 0;
			req_complete(req);
		}

		public void write_dev_settings_req(byte _to_device, byte[] _data, int index, ushort param) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x29;
			// The int index is cast to ushort, so values above 65535 wrap. Otherwise the frame
			// matches the ushort-addr overload.
			req.addr = (ushort)index;
			req.param = param;
			req.data = _data;
			if(_data != null)
				req.size = (ushort)_data.Length;
			else
				req.size = 0;
			req_complete(req);

		}

		public void write_dev_hwrp_req(byte _to_device, byte[] _data, int index, bool write2fram) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// Hwrp data is written with type 0x33, using the same index and write2fram handling as
			// write_dev_info_req.
			req.type = 0x33;
			req.addr = (ushort)index;
			if(write2fram)
				req.param = 0xff;
			else
				req.param = 0x00;
			req.data = _data;
			if(_data != null)
				req.size = (ushort)_data.Length;
			else
				req.size = 0;
			req_complete(req);

		}

		/// <summary>
		/// Writes device settings
		/// </summary>
		public void write_dev_settings_req(byte _to_device, byte[] _data, int index, bool write2fram) {

			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x29;
			req.addr = (ushort)index;
			if(write2fram) {
				req.param = 0xff;
			}
			else {
				req.param = 0x00;
			}//if
			req.data = _data;
			if(_data != null) {
				req.size = (ushort)_data.Length;
			}
			else {
				req.size = 0;
			} //if
			req_complete(req);

		}

		/// <summary>
		/// Запись сообщения в журнал
		/// </summary>
		public void write_log_message_req(byte _to_device, ushort addr, ushort param) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			// The message is described entirely by addr and param under type 0x30. No payload is
			// set.
			req.type = 0x30;
			req.addr = addr;
			req.param = param;
			req_complete(req);
        }


		/// <summary>
		/// Reads fw addr info
		/// \param[in] _to_device адрес устройства которое надо прочитать флаг
		/// \param[in] _type определяет какой флаг прочесть.
		/// Например, флаг 0xAA55 handshake (0x01 - тип), флаг информации о HWPR в области app(0x02 - type)
		/// \param[in] _area определяет из какой области памяти читать
		/// Например, базовый (0x00 - area) или запасной (0x01 - area)
		/// \return заполняет коммуникационную структуру клиента и добавляет её в очередь отправки
		/// </summary>
		public void read_fw_flash_addr_req(byte _to_device, byte _type, byte _area) {
			comm_client.pc2device_frame req = new comm_client.pc2device_frame();

			req.to_device = _to_device;
			req.type = 0x87;
			// _type goes in addr and _area in param. For example, type 0x01 with area 0x00 reads
			// the handshake flag from the base area.
			req.addr = _type;
			req.param = _area;
			req_complete(req);
		}

		public void erase_fw_flash_req(byte _to_device, UInt32[] _addr, UInt32[] _size) {
			// An erase is sent only when Mode is ready. While another request is processing, the
			// call does nothing.
			if (Mode == t_mode.ready) {
				comm_client.pc2device_frame req = new comm_client.pc2device_frame();

				req.to_device = _to_device;
				req.type = 0x84;
				req.addr = 0x0000;
				req.param = 0x0000;


				t_fw_erase_args args = new t_fw_erase_args();
				args.Addr = _addr;
				args.Size = _size;

				// The payload holds every address and then every size, each as 4 bytes. With two
				// addresses A1, A2 and two sizes S1, S2, it is 16 bytes: A1 at 0, A2 at 4, S1 at
				// 8, S2 at 12.
				int size = _addr.Length*4 + _size.Length*4;

				req.data= new byte[size];

				for (int i = 0; i < _addr.Length; i++)
				{
					// BitConverter writes the bytes in the machine's own order, which is
					// little-endian when BitConverter.IsLittleEndian is true.
					byte[] data = BitConverter.GetBytes(_addr[i]);
					Array.Copy(data, 0, req.data, i * 4, data.Length);
				}

				for (int i = 0; i < _size.Length; i++)
				{
					byte[] data = BitConverter.GetBytes(_size[i]);
					Array.Copy(data, 0, req.data, _addr.Length*4+i*4, data.Length);
				}

				req.size = (ushort)req.data.Length;
				// This frame gets a fresh id from get_new_id, because it bypasses req_complete.
				req.id = get_new_id();
				req.Checked = true;

				//чем больше выбранный размер тем больше времени потребуется
				//для ожидания подтвреждения
				req.TimeOut = 5000; //подобранное значение
				req.CountRepeat = 2;
				// The CRC is computed last, after payload, size, id, timeout and repeat settings
				// are all in place.
				req.PutCRC();

				// The frame is stored as current_req so req_repeat_current can resend this same
				// erase.
				current_req=req;

				// Setting Mode to processing blocks a second erase until Mode returns to ready.
				Mode = t_mode.processing;

				// The repeat counter is reset before queuing, so this erase starts with zero
				// repeats.
				req_repeat_cntr = 0;

				Client.add_request(req);
			}
		}
		#endregion

	}
}
