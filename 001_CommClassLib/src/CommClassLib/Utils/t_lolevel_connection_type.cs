/*
 * Connection kinds 0 to 3; t_lolevel_connection_none is 0 and the default.
 */
namespace CommClassLib.Utils
{
    public enum t_lolevel_connection_type
    {
        t_lolevel_connection_none,
        t_lolevel_connection_cdc,
        t_lolevel_connection_hid,
        t_lolevel_connection_eth
    }
}
