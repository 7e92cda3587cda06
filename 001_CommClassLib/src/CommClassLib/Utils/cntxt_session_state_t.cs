namespace CommClassLib.Utils
{
    /// <summary>
    /// Возможные состояния для подключения к устройству
    /// </summary>
    public enum cntxt_session_state_t
    {
        /// <summary>
        /// Нет сессии
        /// </summary>
        t_LINK_SESSION_NONE,
        /// <summary>
        /// устройство требует пароль
        /// </summary>
        t_LINK_SESSION_WAIT_4_PSSWRD,
        /// <summary>
        /// Разрешено только чтение
        /// </summary>
        t_LINK_SESSION_READONLY,
        /// <summary>
        /// Небольшие настройки ЭРМ - доступ СОСТАВИТЕЛЮ ПРОЕКТОВ
        /// </summary>
        t_LINK_SESSION_WRITE_SWITCHES,
        /// <summary>
        /// Параметры ЭРМов - доступ НАЛАДЧИКУ
        /// </summary>
        t_LINK_SESSION_READWRITE,
        /// <summary>
        /// Полный доступ - разработчик
        /// </summary>
        t_LINK_SESSION_ADMIN,
        /// <summary>
        /// Полный доступ - персонал завода
        /// </summary>
        t_LINK_SESSION_STAFF
    }
}
