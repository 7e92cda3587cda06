/*
 * Contract every transport implements: send bytes, fetch a received message, poll empty flags,
 * init/deinit, status and link details.
 */
using CommClassLib.Communication;
using CommClassLib.Utils;

namespace CommClassLib.Interfaces
{
    public interface i_comm_transport
    {
        void put_tx_arr(byte[] byte_array);
        bool empty_tx();

        byte[] get_rx_arr();
        bool empty_rx();
        void clear();

        void deinit();
        void init();
        t_status get_status();

        Log Log { get; set; }
        
        LoLevelDetails GetDetails();
    }
}
