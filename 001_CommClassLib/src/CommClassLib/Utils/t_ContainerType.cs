namespace CommClassLib.Utils
{
    /// <summary>
    /// Only t_NONE is explicit, and the rest count on from 1, so DEVICE_EVENTS is 5. Inserting a
    /// member shifts every later value.
    /// </summary>
    public enum t_ContainerType : int
    {
        /// <summary>
        /// Значение не определено
        /// </summary>
        t_NONE = 0,
        /// <summary>
        /// события
        /// </summary>
        t_EVENTS,
        /// <summary>
        /// состояния сетевой КС
        /// </summary>
        t_CBNT_SAVED_STATE,
        /// <summary>
        /// состояния отдельных устройств, все параметры (в отдельный файл?)
        /// </summary>
        t_DEVICE_RECOVERY,
        /// <summary>
        /// состояния отдельных устройств, некоторые параметры (типа IDX, Rx, Tx)
        /// </summary>
        t_DEVICE_LIMITS,
        /// <summary>
        /// события устройства МЭК 61850 (журнал событий программы)
        /// </summary>
        DEVICE_EVENTS
    }
}
