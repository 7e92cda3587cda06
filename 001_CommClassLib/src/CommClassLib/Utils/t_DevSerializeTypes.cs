namespace CommClassLib.Utils
{
    /// <summary>
    /// Возможные состояния для 
    /// </summary>
    public enum t_DevSerializeTypes : int
    {
        ///структура формата 101 - только настройки
        t_101_SETTINGS,
        /// <summary>
        /// структура информации о модуле целиком
        /// </summary>
        t_CBNT_NTWRK_SPEC,
        /// <summary>
        /// Информация о сессии
        /// </summary>
        t_SESSION_INFO,
        /// <summary>
        /// структура информации о сетевой КС целиком
        /// </summary>
        t_CBNT_INFO,
        /// <summary>
        /// Параметры доступа
        /// </summary>
        t_LOGIN_INFO,
        /// <summary>
        /// Уникальный номер
        /// </summary>
        t_UID,
        /// <summary>
        /// Журнал событий
        /// </summary>
        t_EVENTS_ARR,
        /// <summary>
        /// Список уникальных номеров
        /// </summary>
        t_UIDLIST,
        /// <summary>
        /// Матрица взаимодействия одного устройства
        /// </summary>
        t_COMM_MX_ONE_DEVICE,
        /// <summary>
        /// Матрица взаимодействия одного устройства из VALBELOR
        /// </summary>
        t_COMM_MX_ONE_DEVICE_FROM_VALBELOR,
        /// <summary>
        /// Настройки одного устройства - ЭРМ
        /// </summary>
        t_ERM_SETTINGS_ONE_DEVICE,
        /// <summary>
        /// Настройки одного устройства - ММ
        /// </summary>
        t_MM_SETTINGS_ONE_DEVICE,
        /// <summary>
        /// Настройки одного устройства - параметры радиолинии
        /// </summary>
        t_RXTX_SETTINGS_ONE_DEVICE,
        /// <summary>
        /// Настройки одного устройства - параметры общих настроек
        /// </summary>
        t_COMMON_SETTINGS_ONE_DEVICE,
        /// <summary>
        /// Настройки одного устройства - ЦХК приметр
        /// </summary>
        t_CCM_SETTINGS_ONE_DEVICE,
        /// <summary>
        /// Полные настройки для ЦХК приметр
        /// </summary>
        t_WHOLE_CCM_SETTINGS,
        /// <summary>
        /// Матрица взаимодействия полная
        /// </summary>
        t_WHOLE_COMM_MX,
        /// <summary>
        /// Матрица взаимодействия полная с байтами
        /// </summary>
        t_WHOLE_COMM_MX_BYTE_ARR,
        /// <summary>
        /// Матрица взаимодействия полная с байтами из VALBELOR
        /// </summary>
        t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR,
        /// <summary>
        /// Полные настройки ЭРМ
        /// </summary>
        t_WHOLE_ERM_SETTINGS,
        /// <summary>
        /// Полные настройки ММ
        /// </summary>
        t_WHOLE_MM_SETTINGS,
        /// <summary>
        /// Настройки одного устройства - параметры НЧ радиолинии
        /// </summary>
        t_RXTX_HF_SETTINGS_ONE_DEVICE,
        /// <summary>
        /// Настройки одного устройства - параметры ВЧ радиолинии
        /// </summary>
        t_RXTX_DGTL_SETTINGS_ONE_DEVICE,
        /// <summary>
        /// Полные настройки радиолинии НЧ
        /// </summary>
        t_WHOLE_RXTX_HF_SETTINGS,
        /// <summary>
        /// Полные настройки радиолинии ВЧ
        /// </summary>
        t_WHOLE_RXTX_DGTL_SETTINGS,
        /// <summary>
        /// Полные настройки общих настроек
        /// </summary>
        t_WHOLE_COMMON_SETTINGS,
        /// <summary>
        /// Журнал событий
        /// </summary>
        t_SYNCH_EVENT_LST,
        /// <summary>
        /// Вид приложения и тип устройства для формы 4rx ЦХК
        /// </summary>
        t_CBNT_NTWRK_SPEC_APP_4rx_CCM_RAW,
        /// <summary>
        /// Поле Сетевой СХК
        /// </summary>
        t_FIELD
    }
}
