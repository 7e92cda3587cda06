/*
 * Implements i_comm_transport over a SerialPort, at 921600 baud by default. Init(name) opens one
 * named port, while init() tries ports from the system list until one opens; only a successful
 * open sets status_success. Writes, buffer checks and reads first confirm that the port name is
 * still listed by the system. Any failure goes to deinit, which closes the port and sets
 * status_error, so a polling client sees the link as lost. Bytes can be taken either by polling
 * get_rx_arr or through the OnDevAnswer event raised from the port's DataReceived handler.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.IO;
using CommClassLib.Interfaces;
using CommClassLib.Utils;
using CommClassLib.Communication;


namespace CommClassLib.USB_comm
{
    public class usb_transport_cdc : i_comm_transport
    {
        SerialPort serial_port;
        
        t_status current_status;

        bool rx_buf_flag = false;//флаг включения в буфер данных >=64 байт

        /// <summary>
        /// Name of the last port opened. The default constructor sets the text "NULL" until a port
        /// opens.
        /// </summary>
        string last_opened_port;

        /// <summary>
        /// Stops deinit from re-entering itself when clear fails inside it and calls deinit again.
        /// </summary>
        bool in_deinit = false;

        /// <summary>
        /// Candidate ports for init(). The list is filled from the system list when empty, and each
        /// port that opens is removed from it.
        /// </summary>
        List<string> Ports;//массив с полями портов
        
        byte[] InData;      //буфер для приема от платы

        public Log Log { get; set; }
//---------- Program service functions
        private bool serialport_is_exist()
        {
            // Compares the configured PortName with the names the system lists right now, so an
            // unplugged device is noticed before the next I/O.
            bool res = false;

            string[] COMnames = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string s in COMnames)
            {
                if (s == serial_port.PortName)
                {
                    res = true;

                }

            }

            return res;

        }
//--------------------
        public byte[] get_rx_arr()
        {
            // Reads everything currently buffered; returns null when nothing is waiting.
            byte[] rx = null;

            int n = serial_port.BytesToRead;
            
            if (n>0)
            {
                rx = new byte[n];
                try { serial_port.Read(rx, 0, n); }
                catch (Exception)
                {
                    Log.AddString("Exception : get rx buffer");
                    deinit();
                }
            }

            // Logs the bytes, then drops the final byte when the length is one more than a
            // multiple of 64; for example, 65 bytes become 64 and 129 become 128.
            if (rx != null)
            {
                //Сообщение о событии с именем и размером присланного массива
                string tmpstr = "Rx array: ";
                tmpstr += CommonUtils.ByteArrayToString(rx, " ");
                Log.AddString(tmpstr);

                //подрезание массива с целью потери мусора БАГ в обработке подрезанных пакетов
                if ((rx.Length % 64) == 1) { Array.Resize<byte>(ref rx, (rx.Length - 1)); }
            }


            return rx;
        }

        /// <summary>
        /// Variant used by ping_app: discards pending output before writing and logs only when
        /// write_log is true.
        /// </summary>
        public void put_tx_arr(byte[] byte_array,bool write_log)
        {
            if (serialport_is_exist()) 
            {
                try
                {
                    serial_port.DiscardOutBuffer();
                    serial_port.Write(byte_array, 0, byte_array.Length);
                }
                catch (Exception)
                {
                    if (write_log) { Log.AddString("Handled exception : put in tx buffer"); }
                    deinit();
                }

                if (write_log) 
                {
                    string tmpstr = "Tx array: " + byte_array.ToString();
                    tmpstr += CommonUtils.ByteArrayToString(byte_array, " ");

                    Log.AddString(tmpstr);
                }
            }
            else
            {
                deinit();
            }
        }

        /// <summary>
        /// Interface write used by comm_client. It discards unread input first, so bytes from an
        /// earlier exchange cannot be taken for the answer, then writes and logs. If the port is no
        /// longer listed, the transport is closed instead.
        /// </summary>
        public void put_tx_arr(byte[] byte_array)
        {
            if (serialport_is_exist())
            {
                try
                {
                    serial_port.DiscardInBuffer();
                    serial_port.Write(byte_array, 0, byte_array.Length);
                }
                catch (Exception)
                {
                    Log.AddString("Exception : put in tx buffer");
                    deinit();
                }
                
                    string tmpstr = "Tx array: " ;
                    tmpstr += CommonUtils.ByteArrayToString(byte_array, " ");

                    Log.AddString(tmpstr);
                
            }
            else
            {
                deinit();
            }
        }
        /// <summary>
        /// Returns true when nothing is waiting to be sent, and also when the port has vanished,
        /// after closing it.
        /// </summary>
        public bool empty_tx()
        {
            bool res = true;
        
            if (serialport_is_exist())
            {
                 try { if (serial_port.BytesToWrite != 0) res= false; }
                 catch (Exception) { Log.AddString("Exception : tx buffer empty check"); deinit(); }
            }
            else 
            {   
                deinit(); 
            }
            return res;
        }

        /// <summary>
        /// Returns true, meaning no data, when the port is gone or the check throws, so callers
        /// waiting for input see silence rather than an exception.
        /// </summary>
        public bool empty_rx()
        {
            bool res = true;

            if (serialport_is_exist())
            {
                try { if (serial_port.BytesToRead > 0) res = false; }
                catch (Exception) { Log.AddString("Exception: rx buffer empty checkn"); deinit(); }
            }
            else
            {
                deinit();
            }

            return res;

        }

        public void clear()
        {
            try 
            { 
                serial_port.DiscardInBuffer();
                serial_port.DiscardOutBuffer();
            }
            catch (Exception) 
            {
                Log.AddString("Exception : clear buffers");
                deinit(); 
            }
        }

        /// <summary>
        /// Closes the port if it is still listed and open. In every case it sets status_error,
        /// which comm_client treats as a lost transport.
        /// </summary>
        public void deinit()
        {
            if (in_deinit) return;
            if (serialport_is_exist())
            {
                if (serial_port.IsOpen)
                {
                    in_deinit = true;
                    clear();
                    in_deinit = false;
                   
                    try
                    {
                        serial_port.Close();
                    }
                    catch (System.IO.IOException)
                    { 
                        Log.AddString("SystemIOException : deinit");
                    }
                    if (last_opened_port!= "NULL") Log.AddString("Port Closed: " + last_opened_port);
                }
            }
            current_status = t_status.status_error;   
        }

        /// <summary>
        /// Closes any open port, then lets try_to_init pick one from Ports.
        /// </summary>
        public void init()
        {
            if (serialport_is_exist())
            {
                //если порт открывался то закрываю его перед повторным открытием
                if (serial_port.IsOpen)
                {
                    clear();
                    deinit();
                }
            }
            try_to_init();

        }

        /// <summary>
        /// Opens exactly the given port after closing any open one; the status is status_error if
        /// the open fails.
        /// </summary>
        public void Init(string a_portname)
        {
            if (serialport_is_exist())
            {
                //если порт открывался то закрываю его перед повторным открытием
                if (serial_port.IsOpen)
                {
                    clear();
                    deinit();
                }
            }

            current_status = try_to_open_port(a_portname);
        }
        /// <summary>
        /// Tries ports in list order until one opens. Example: with COM3 and COM4 listed and COM3
        /// opening, Ports becomes [COM4], so a later init tries only COM4 until the list is empty
        /// and refilled.
        /// </summary>
        private void try_to_init() 
        {
            if (Ports.Count == 0) 
            {
                string[] COMnames = System.IO.Ports.SerialPort.GetPortNames();

                for (int x = 0; x < COMnames.Length; ++x) { Ports.Add(COMnames[x]); }
            }

            for (int index = 0; index < Ports.Count; index++)
            {
                if (current_status != t_status.status_success)
                {
                    current_status = try_to_open_port(Ports[index]);
                }
            }
        }

        public delegate void OnDevAnswerDelegete(byte[] buff);

        public event OnDevAnswerDelegete OnDevAnswer;

//------------------------
        //взять имя последнего открытого порта
        public string GetPortname()
        {
            return last_opened_port;
        }

        /// <summary>
        /// Does nothing and returns status_error if a port is already open. On success both buffers
        /// are emptied so no old bytes are read.
        /// </summary>
        private t_status try_to_open_port(string a_portname)
        {
            t_status res = t_status.status_error;//на выходе меняется при удачном открытии порта

            if (!serial_port.IsOpen)
            {
                serial_port.PortName = a_portname;
                try
                {
                    serial_port.Open();
                }
                catch (Exception e) 
                {
                    Log.AddString("Exception: opening port " + serial_port.PortName);
                    Log.AddString("Exception text: " + e.Message);
                    Log.AddString("Exception source: " + e.Source);
                    Log.AddString("Exception Stack trace: " + e.StackTrace);
                }
    
                if (serial_port.IsOpen) 
                {
                    serial_port.DiscardOutBuffer();
                    serial_port.DiscardInBuffer();
                    res = t_status.status_success; 
                    Ports.Remove(a_portname);//исключаем этот порт успешно над кторым проведена процедура в надежде что он и есть тот

                    Log.AddString("Succesfully opened port: " + a_portname);
                    last_opened_port = a_portname;
                }
            }

            return res;
        }

        public t_status get_status()
        {
            return current_status;
        }

        //Конструкторы и Деструкторы
        public usb_transport_cdc() 
        {
            Log = new Log();
            serial_port = new SerialPort();
            serial_port.BaudRate = 921600;
            serial_port.Handshake = Handshake.None;
            serial_port.DataReceived += new SerialDataReceivedEventHandler(serial_port_DataReceived);

            Log.Title = "usb_transport log created";
            Log.AddString(Log.Title);

            Ports = new List<string>();

            Log.Title = "usb_comm log messages:";
            Log.AddString(Log.Title);

            current_status = t_status.status_none;
            last_opened_port = "NULL";
        }

        /// <summary>
        /// Runs on the SerialPort event thread whenever more than one byte is waiting. When
        /// OnDevAnswer has a subscriber, it consumes the bytes through get_rx_arr, so bytes handed
        /// to the event are no longer there for a polling reader.
        /// </summary>
        private void serial_port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (serial_port.BytesToRead > 1) 
            {
                //Generate event and send rx buf
                if (OnDevAnswer != null) { OnDevAnswer(get_rx_arr()); }
            }
        }

        /// <summary>
        /// Sets the port without opening it. last_opened_port is preset to portName, so
        /// FindAppSerial opens this port.
        /// </summary>
        public usb_transport_cdc(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            Log = new Log();
            serial_port = new SerialPort();

            serial_port.PortName = portName;
            serial_port.BaudRate = baudRate;
            serial_port.Parity = parity;
            serial_port.DataBits = dataBits;
            serial_port.StopBits = stopBits;
            serial_port.Handshake = Handshake.None;
            serial_port.DataReceived += new SerialDataReceivedEventHandler(serial_port_DataReceived);

            Log.Title = "usb_transport log created";
            Log.AddString(Log.Title);

            Ports = new List<string>();

            Log.Title = "usb_comm log messages:";
            Log.AddString(Log.Title);

            current_status = t_status.status_none;
            last_opened_port = portName;
        }

        ~usb_transport_cdc() 
        { 
            deinit();
        }

        public Communication.LoLevelDetails GetDetails()
        {
            return new USB_CDC_Details();
        }
    }
    
}
