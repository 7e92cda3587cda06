namespace CommClassLib.Utils
{
    /// <summary>
    /// Статус - для отображения в интерфейсе
    /// </summary>
    public enum t_status
    {
        /// <summary>
        /// Успешно выполнена
        /// </summary>
        status_success,
        /// <summary>
        /// Готов к выполнению, ожидает операций
        /// </summary>
        status_ready,
        /// <summary>
        /// Выполняется
        /// </summary>
        status_busy,
        /// <summary>
        /// Выполнение завершилось ошибкой
        /// </summary>
        status_error,
        /// <summary>
        /// Нет данных
        /// </summary>
        status_none
    }
}
