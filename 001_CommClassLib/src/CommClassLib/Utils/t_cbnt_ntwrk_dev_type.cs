namespace CommClassLib.Utils
{
    public enum t_cbnt_ntwrk_dev_type : int
    {
        NO_TYPE = 0,
        ERM,			// устройство - ЭРМ
        MM,				// устройство - ММ
        RXTX,			// устройство - РЛ
        COMMON,			// устройство - общие настройки
        CCM,            // устройство - ЦХК
        ALL,			// все устройства одновременно
        CBNT_DUMMY,     // устройство-заглушка
        MSTR,           // мастер сети модулей
        EPQM,           // устройство - ПКЭ
        OSU,            // устройство - ОСУ
        CBNT_TERMINAL,  // терминал
        CBNT_TRANSLATOR,// транслятор
        /// <summary>
        /// Pinned to 0x0F, and the implicit members end at CBNT_TRANSLATOR 12. A third member added
        /// before this one would also equal 0x0F.
        /// </summary>
        UNSTRUCTURED = 0x0F,   // прибор вне сети модулей (адрес 0x0F)
    }
}
