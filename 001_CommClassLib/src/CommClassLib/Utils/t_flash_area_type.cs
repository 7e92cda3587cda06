/*
 * Two area kinds with implicit values: t_HEADER 0, t_APP 1.
 */
namespace CommClassLib.Utils
{
    public enum t_flash_area_type
    {
        t_HEADER,
        t_APP
    }
}
