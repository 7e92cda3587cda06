/*
 * Implements i_comm_transport over a raw HID device. put_tx_arr splits outgoing byte arrays into
 * 64-byte raw_hid_pckt_t packets and sends each as an output report with a leading zero report-ID
 * byte. A background worker started by init reads reports in a loop, drops the first byte, and
 * reassembles the packets of one message into input_arr, marking completion when the last packet
 * arrives. get_rx_arr then copies the message out. deinit ends the read loop, and get_status
 * reports whether init found a device.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using SimpleHID;

using CommClassLib.Utils;
using CommClassLib.Interfaces;

namespace CommClassLib.Communication.USB_HID
{
    internal class usb_hid_transport : i_comm_transport
    {
        private const int RAWHID_MAX_DATASIZE = 57; //64 байта отправляемый пакет - usagepage(2)+count(2)+number(2)+datasize(1) = 57 byte

        //структура пакета
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct raw_hid_pckt_t
        {
            public UInt16 UsagePage;  //0xff00
            public UInt16 PcktCount;
            /// <summary>
            /// Zero-based: the last packet of a message has PcktNum equal to PcktCount - 1.
            /// </summary>
            public UInt16 PcktNum;
            /// <summary>
            /// Only the first DataSize bytes of Data belong to the message.
            /// </summary>
            public byte DataSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = RAWHID_MAX_DATASIZE)]
            public byte[] Data;
        }

        private BackgroundWorker _tx_wrkr;
        private BackgroundWorker _rx_wrkr;

        private HIDDevice UsbDev;
        /// <summary>
        /// Reassembly buffer shared by the read worker and get_rx_arr. Packets that would push a
        /// message past 4096 bytes are dropped.
        /// </summary>
        private byte[] input_arr;
        private SimpleHID.HIDInfoSet UsbHidDeviceInfo;
        private int input_arr_length = 0;

        /// <summary>
        /// True between the first and last packet of a message.
        /// </summary>
        private bool rx_ongoing = false;
        /// <summary>
        /// Set false when a message completes and set true by get_rx_arr.
        /// </summary>
        private bool rx_empty = false;

        /// <summary>
        /// The read loop runs only while this is true.
        /// </summary>
        private bool isRxEnabled = false;
        private bool isInitiated = false;

        public usb_hid_transport()
        {
            UsbDev = new HIDDevice();

            Log = new Utils.Log();

            input_arr = new byte[4096];

            _rx_wrkr = new BackgroundWorker();
            _tx_wrkr = new BackgroundWorker();

            _rx_wrkr.WorkerSupportsCancellation = true;
            _rx_wrkr.WorkerReportsProgress = true;
            _tx_wrkr.WorkerSupportsCancellation = true;
            _tx_wrkr.WorkerReportsProgress = true;

            _tx_wrkr.WorkerSupportsCancellation = true;
            _tx_wrkr.WorkerReportsProgress = true;

            _tx_wrkr.DoWork += _tx_wrkr_DoWork;
            _rx_wrkr.DoWork += _rx_wrkr_DoWork;
            _tx_wrkr.ProgressChanged += _tx_wrkr_ProgressChanged;
            _rx_wrkr.ProgressChanged += _rx_wrkr_ProgressChanged;
        }

        
       
        void _rx_wrkr_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        void _tx_wrkr_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        void _rx_wrkr_DoWork(object sender, DoWorkEventArgs e)
        {
           
            raw_hid_pckt_t rcvd_pckt = new raw_hid_pckt_t();
            byte[] buf = new byte[64];

            while (isRxEnabled)
            {
                try
                {
                    // ReadRawData's first byte is the report ID, and the next 64 bytes are copied,
                    // so a read shorter than 65 bytes throws and lands in the catch.
                    Array.Copy(UsbDev.ReadRawData(), 1, buf, 0, buf.Length);
                }
                catch (Exception)
                {
                    Log.AddString("UsbHID: Error on rx buf, deinit. Device:" + DeviceInfo.ProductString);

                    // deinit clears isRxEnabled, so the loop exits after finishing this pass.
                    deinit();
                }
                if (buf != null)
                {
                    rcvd_pckt = (raw_hid_pckt_t)CommonUtils.MarshallArrayToStruct(buf, typeof(raw_hid_pckt_t));
                    // A packet arriving while no message is open starts a new one at offset 0,
                    // overwriting the previous message.
                    if (rx_ongoing == false)
                    {
                        input_arr_length = 0;

                        Array.Copy(rcvd_pckt.Data, 0, input_arr, input_arr_length, rcvd_pckt.DataSize);

                        input_arr_length += rcvd_pckt.DataSize;

                        rx_ongoing = true;
                    }
                    else
                    {
                        // Continuation packets are appended only if they fit in input_arr. A
                        // packet that would overflow is dropped, but the message still completes.
                        if ((input_arr_length + rcvd_pckt.DataSize) <= input_arr.Length)
                        {
                            Array.Copy(rcvd_pckt.Data, 0, input_arr, input_arr_length, rcvd_pckt.DataSize);

                            input_arr_length += rcvd_pckt.DataSize;
                        }
                    }

                    // The packet numbered PcktCount - 1 closes the message: PcktCount 3 finishes
                    // on PcktNum 2, and a single-packet message (count 1, num 0) opens and closes
                    // in one pass. Packet numbers are not otherwise checked, so packets are joined
                    // in arrival order.
                    if (rcvd_pckt.PcktCount == (rcvd_pckt.PcktNum + 1))
                    {
                        rx_empty = false;
                        rx_ongoing = false;
                    }
                }
            }
        }

        private void _tx_wrkr_DoWork(object sender, DoWorkEventArgs e)
        {
        }
        
        /// <summary>
        /// Splits byte_array into ceil(length / 57) packets. For example, 130 bytes gives (130 +
        /// 56) / 57 = 3 packets carrying 57, 57 and 16 bytes. A null array is ignored, and an empty
        /// one sends nothing but is still logged.
        /// </summary>
        public void put_tx_arr(byte[] byte_array)
        {
            if (byte_array != null)
            {
                int SendedBytes = 0;
                int DataToSend = 0;

                raw_hid_pckt_t packet = new raw_hid_pckt_t();
                packet.UsagePage = 0xFF00;
                packet.PcktCount = (UInt16)((byte_array.Length + RAWHID_MAX_DATASIZE - 1) / RAWHID_MAX_DATASIZE);
                // One Data buffer is reused for every packet, so bytes past DataSize in a short
                // last packet are left over from the previous chunk.
                packet.Data = new byte[RAWHID_MAX_DATASIZE];
                packet.PcktNum = 0;

                while (SendedBytes < byte_array.Length)
                {
                    // When exactly 57 bytes remain, the strict > sends them through the else
                    // branch, which still yields 57.
                    if ((byte_array.Length) > SendedBytes + RAWHID_MAX_DATASIZE)
                    {
                        DataToSend = RAWHID_MAX_DATASIZE;
                    }
                    else
                    {
                        DataToSend = byte_array.Length - SendedBytes;
                    }

                    Array.Copy(byte_array, SendedBytes, packet.Data, 0, DataToSend);

                    packet.DataSize = (byte)DataToSend;

                    var q = CommonUtils.MarshallStructToArray(packet);

                    // Prepends report ID 0, making a 65-byte write for the 64-byte packet.
                    var b = new byte[q.Length + 1];
                    b[0] = 0;
                    Array.Copy(q, 0, b, 1, q.Length);

                    try
                    {
                        UsbDev.WriteRawOutputReport(b);
                    }
                    catch (Exception)
                    {
                        Log.AddString("UsbHID: Error on tx buf, deinit. Device:" + DeviceInfo.ProductString);

                        // After deinit the loop still attempts the remaining packets.
                        deinit();
                    }

                    SendedBytes += DataToSend;
                    packet.PcktNum += 1;

                }

                string str = "Tx array: ";
                str += CommonUtils.ByteArrayToString(byte_array, " ");
                Log.AddString(str);
            }
        }

        /// <summary>
        /// put_tx_arr writes every packet before returning, so nothing is left pending.
        /// </summary>
        public bool empty_tx()
        {
              return true;
        }

        /// <summary>
        /// Returns a copy of the current message, or null if input_arr_length is 0, and marks rx as
        /// empty. The length resets only when the next message's first packet arrives, so a second
        /// call before then returns the same bytes again.
        /// </summary>
        public byte[] get_rx_arr()
        {
            byte[] rslt_arr = null;

            if (input_arr_length > 0)
            {
                rslt_arr = new byte[input_arr_length];
                Array.Copy(input_arr, 0, rslt_arr, 0, input_arr_length);

                string str = "Rx array: ";
                str += CommonUtils.ByteArrayToString(rslt_arr, " ");
                Log.AddString(str);
            }

            rx_empty = true;
            return rslt_arr;
        }

        public bool empty_rx()
        {
            return rx_empty; 
        }
        public void clear()
        { }

        /// <summary>
        /// The read loop checks isRxEnabled, not CancellationPending, so it stops only once its
        /// current ReadRawData call returns.
        /// </summary>
        public void deinit()
        {
            isRxEnabled = false;
            isInitiated = false;

            _rx_wrkr.CancelAsync();
        }

        /// <summary>
        /// Opens each enumerated HID device whose product string contains the fixed text below. If
        /// several match, the last one becomes DeviceInfo. The read worker starts only if it is not
        /// already busy, and any exception during enumeration or Init calls deinit.
        /// </summary>
        public void init()
        {
            try
            {
                var hid_list = SimpleHID.HIDManager.GetInfoSets();

                foreach (HIDInfoSet dev in hid_list)
                {
                    if (dev.ProductString.Contains("UES Custom Human interface"))
                    {
                        UsbDev.Init(dev.DevicePath);
                        DeviceInfo = dev;

                        Log.AddString("UsbHID successfully initiated. Device:" + DeviceInfo.ProductString);
                        
                        UsbHidDeviceInfo = dev;
                        isRxEnabled = true;
                        isInitiated = true;

                        if (!_rx_wrkr.IsBusy)
                            _rx_wrkr.RunWorkerAsync();
                    }
                }
            }
            catch (Exception)
            {
                deinit();
            }
        }

        public t_status get_status()
        {
            if (isInitiated)
                return t_status.status_success;
            else return t_status.status_error;
        }

        /// <summary>
        /// init sets this to the matched device. The rx and tx error logs read its ProductString,
        /// so it starts non-null.
        /// </summary>
        SimpleHID.HIDInfoSet DeviceInfo = new SimpleHID.HIDInfoSet(string.Empty, string.Empty, string.Empty, 0, 0, 0);

        /// <summary>
        /// The constructor creates this log; the setter can replace it.
        /// </summary>
        public CommClassLib.Utils.Log Log
        {
            get;
            set;
        }

        public LoLevelDetails GetDetails()
        {
            return new USB_HID_Details();
        }
    }
}
