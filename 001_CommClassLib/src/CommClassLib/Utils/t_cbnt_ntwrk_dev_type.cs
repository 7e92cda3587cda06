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
    }
}
