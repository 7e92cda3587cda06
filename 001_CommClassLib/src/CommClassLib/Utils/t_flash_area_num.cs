namespace CommClassLib.Utils
{
    /// <summary>
    /// Номера областей памяти - для обновления ПО
    /// </summary>
    public enum t_flash_area_num
    {
        /// <summary>
        /// Начальный адрес первого приложения
        /// </summary>
        t_APP1 = 1,
        /// <summary>
        ///  Начальный адрес второго приложения
        /// </summary>
        t_APP2 = 2
    }
}
