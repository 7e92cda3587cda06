namespace CommClassLib.Utils
{
    /// <summary>
    /// Implicit values give LOG_TECHNO 0, LOG_OPER 1 and LOG_WARN 2, so LOG_TECHNO is the default.
    /// </summary>
    public enum t_dev_events_journal_type
    {
        /// <summary>
        /// Технологический журнал
        /// </summary>
        LOG_TECHNO,
        /// <summary>
        /// Журнал работы в режиме оператора
        /// </summary>
        LOG_OPER,
        /// <summary>
        /// Журнал предупреждений
        /// </summary>
        LOG_WARN
    }
}
