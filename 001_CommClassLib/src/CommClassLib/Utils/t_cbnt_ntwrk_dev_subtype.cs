namespace CommClassLib.Utils
{
    /// <summary>
    /// Values count implicitly from DEV_SUBTYPE_NONE 0 up to DEV_SUBTYPE_FPA 4, so 5 has no member.
    /// </summary>
    public enum t_cbnt_ntwrk_dev_subtype : int
    {
        /// <summary>
        /// подтип манипулятора - не определён
        /// </summary>
        DEV_SUBTYPE_NONE = 0,
        /// <summary>
        /// тип манипулятора - входной - кнопка или любой контакт
        /// </summary>
        DEV_SUBTYPE_INPUT,
        /// <summary>
        /// тип манипулятора - выходной - управляемый выход
        /// </summary>
        DEV_SUBTYPE_OUTPUT,
        /// <summary>
        /// тип манипулятора - ЛПА алгоритмический
        /// </summary>
        DEV_SUBTYPE_LPA,
        /// <summary>
        /// тип манипулятора - ФПА с выбором варианта УП кодов - не алгоритмический ЛПА
        /// </summary>
        DEV_SUBTYPE_FPA,
        /// <summary>
        /// Pinned to 6, and every member after it follows from this value, so changing it renumbers
        /// POWER_SUPPLY (7) through OTHER (13).
        /// </summary>
        DEV_SUBTYPE_TEST = 6,
        /// <summary>
        /// тип манипулятора - источник питания
        /// </summary>
        DEV_SUBTYPE_POWER_SUPPLY,
        /// <summary>
        /// тип манипулятора - радиоканал - НЧ передача
        /// </summary>
        DEV_SUBTYPE_RX_TX_HF_CHANNEL,
        /// <summary>
        /// тип манипулятора - радиоканал - ВЧ передача
        /// </summary>
        DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL,
        /// <summary>
        /// тип манипулятора - контроллер релейного манипулятора
        /// </summary>
        DEV_SUBTYPE_ERM,
        /// <summary>
        /// тип манипулятора - контроллер диалогового манипулятора
        /// </summary>
        DEV_SUBTYPE_MM,
        /// <summary>
        /// тип манипулятора - ЦХК
        /// </summary>
        DEV_SUBTYPE_CCM,
        /// <summary>
        /// другой тип устройства
        /// </summary>
        DEV_SUBTYPE_OTHER,
    }

}
