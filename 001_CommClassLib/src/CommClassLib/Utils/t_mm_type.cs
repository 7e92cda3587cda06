namespace CommClassLib.Utils
{
    /// <summary>
    /// MM_TYPE_NONE is 0, so default(t_mm_type) is the undetermined type.
    /// </summary>
    public enum t_mm_type
    {
        MM_TYPE_NONE,					// тип не определён
        MM_TYPE_BUTTON,					// тип - кнопочный
        MM_TYPE_SWITCH					// тип - переключаемый
    }
}
