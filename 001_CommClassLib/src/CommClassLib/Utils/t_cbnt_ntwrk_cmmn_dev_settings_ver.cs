/*
 * Settings format versions; UNKNOWN_TYPE is 0 and thus the default.
 */
namespace CommClassLib.Utils
{
    public enum t_cbnt_ntwrk_cmmn_dev_settings_ver : int
    {
        UNKNOWN_TYPE = 0,
        NEW_TYPE = 1,
        OLD_TYPE = 2,
    }
}
