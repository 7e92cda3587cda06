/*
 * Form designations with implicit values 0 to 6; view_man_form_types_none is 0 and the default.
 */
namespace CommClassLib.Utils
{
    public enum t_view_man_form_designation
    {
        view_man_form_types_none,
        view_man_form_types_start,
        view_man_form_types_main,
        view_man_form_types_debug,
        view_man_form_types_passw,
        view_man_form_types_export,
        view_man_form_types_ending
    }

}
