/*
 * Seven settings view kinds with implicit values 0 through 6, t_ERM_MM_SETTINGS first.
 */
namespace CommClassLib.Utils
{
    public enum t_view_settings_type
    {
        t_ERM_MM_SETTINGS,
        t_IEC101_SETTINGS,
        t_RXTX_SETTINGS,
        t_INPUT_OUTPUT_SETTINGS,
        t_AMPL_LF_SETTINGS,
        t_POWER_SUPPLY_SETTINGS,
        t_CCM_SETTINGS
    };
}
