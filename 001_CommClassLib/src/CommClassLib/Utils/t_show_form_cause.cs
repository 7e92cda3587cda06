/*
 * Four causes, values 0 to 3; t_SHOW_PASS_CHANGE is the default.
 */
namespace CommClassLib.Utils
{
    public enum t_show_form_cause
    {
        t_SHOW_PASS_CHANGE,
        t_SHOW_SETTINGS_EXPORT,
        t_SHOW_DEBUG,
        t_SHOW_ENDING
    }
}
