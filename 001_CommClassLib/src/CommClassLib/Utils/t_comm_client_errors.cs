/*
 * Client error categories with implicit values 0 to 5, comm_client_crc_error first.
 */
namespace CommClassLib.Utils
{
    public enum t_comm_client_errors
    {
        comm_client_crc_error,
        comm_client_no_answer_error,
        comm_client_transport_error,
        comm_client_timeout,
        comm_client_dbg,
        comm_client_non_valid_req
    };
}
