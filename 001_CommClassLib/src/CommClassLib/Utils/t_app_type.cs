/*
 * Application types counting from t_APP_TYPE_NONE at 0; e_app_all_sections comes last with value
 * 7.
 */
namespace CommClassLib.Utils
{
    public enum t_app_type : int
    {
        t_APP_TYPE_NONE = 0,
        t_APP_TYPE_ALICE,
        t_APP_TYPE_UPASK,
        t_APP_TYPE_ACS_CONTROLLER,
        t_APP_TYPE_ACS_CONVERTER,
        t_APP_TYPE_PACS,
        APP_TYPE_IEC61850_CONFIGURATOR,
        e_app_all_sections
    }
}
