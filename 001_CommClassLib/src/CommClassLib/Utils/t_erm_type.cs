namespace CommClassLib.Utils
{
    /// <summary>
    /// Типы ЭРМ
    /// </summary>
    public enum t_erm_type
    {
        /// <summary>
        /// Value 0, so default(t_erm_type) reads as not determined.
        /// </summary>
        ERM_TYPE_NONE,					// тип не определён
        ERM_TYPE_LEFT,					// ЭРМ - левая
        ERM_TYPE_RIGHT,					// ЭРМ - правая
    }
}
