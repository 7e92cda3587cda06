/*
 * A UDP transport behind i_comm_transport. init opens a socket on a free local port, put_tx_arr
 * sends each byte array as one datagram to RemoteIP:RemotePort, and get_rx_arr reads one waiting
 * datagram without blocking. RemoteIP and RemotePort must be set before init, and udp is null
 * before init and after deinit. A send error closes the socket and leaves the status at
 * status_error.
 */
using System;
using System.Net;
using System.Net.Sockets;
using CommClassLib.Interfaces;
using CommClassLib.Utils;
using CommClassLib.Communication;

namespace CommClassLib.TcpIpComm
{
    /// <summary>
    /// Транспорт UDP: один кадр comm_client - одна датаграмма на RemoteIP:RemotePort
    /// </summary>
    public class sockets_transport : i_comm_transport
    {
        UdpClient udp;
        IPEndPoint remote_ep;
        t_status current_status = t_status.status_none;

        public string RemoteIP { get; set; }
        public int RemotePort { get; set; }

        public Log Log { get; set; }

        public sockets_transport()
        {
            Log = new Log();
            Log.Title = "sockets_transport log created";
            Log.AddString(Log.Title);
        }

        public void init()
        {
            // Closing any previous socket first lets init run again after the address changes.
            deinit();
            try
            {
                remote_ep = new IPEndPoint(IPAddress.Parse(RemoteIP), RemotePort);
                // Port 0 lets the system pick the local port, and the address family follows the
                // remote address, so an IPv6 target gets an IPv6 socket. A bad or null RemoteIP
                // lands in the catch.
                udp = new UdpClient(0, remote_ep.AddressFamily);
                current_status = t_status.status_success;
                Log.AddString("Socket opened: " + RemoteIP + ":" + RemotePort);
            }
            catch (Exception ex)
            {
                Log.AddString("Exception : init " + ex.Message);
                current_status = t_status.status_error;
            }
        }

        public void deinit()
        {
            if (udp != null)
            {
                udp.Close();
                udp = null;
                Log.AddString("Socket closed: " + RemoteIP + ":" + RemotePort);
            }
            current_status = t_status.status_error;
        }

        public void put_tx_arr(byte[] byte_array)
        {
            // Before init, udp is null, so a send throws and is handled like any other send
            // failure, by closing the socket.
            try { udp.Send(byte_array, byte_array.Length, remote_ep); }
            catch (Exception) { Log.AddString("Exception : send"); deinit(); }
            Log.AddString("Tx array: " + CommonUtils.ByteArrayToString(byte_array, " "));
        }

        public bool empty_tx()
        {
            // UdpClient.Send returns only after the datagram is handed to the socket, so nothing
            // waits in a transmit queue.
            return true;
        }

        public byte[] get_rx_arr()
        {
            byte[] rx = null;
            try
            {
                // Checking Available keeps Receive from blocking, and null is returned when
                // nothing is waiting. The socket is not connected, so datagrams from any sender
                // are accepted.
                if (udp.Available > 0)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    rx = udp.Receive(ref from);
                }
            }
            catch (Exception) { Log.AddString("Exception : get rx buffer"); }
            if (rx != null) Log.AddString("Rx array: " + CommonUtils.ByteArrayToString(rx, " "));
            return rx;
        }

        public bool empty_rx()
        {
            // A missing socket or a failing check counts as empty, which lets clear's loop end.
            try { return udp == null || udp.Available == 0; }
            catch (Exception) { return true; }
        }

        public void clear()
        {
            while (!empty_rx()) { get_rx_arr(); }
        }

        public t_status get_status()
        {
            return current_status;
        }

        public LoLevelDetails GetDetails()
        {
            return new Eth_Details() { IP = RemoteIP, Port = RemotePort };
        }
    }

    /// <summary>
    /// Транспорт клиента: тот же UDP-обмен, подключение без проверки ping
    /// </summary>
    public class ClientCommTransport : sockets_transport
    {
    }
}
