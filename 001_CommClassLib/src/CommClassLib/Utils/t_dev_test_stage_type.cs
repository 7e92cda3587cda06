namespace CommClassLib.Utils
{
    /// <summary>
    /// Only NONE is explicit (0), so the order of the members sets the value of every other stage.
    /// </summary>
    public enum t_dev_test_stage_type
    {
        /// <summary>
        /// Не определён
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Состояние хоста
        /// </summary>
        HOST_INIT,
        /// <summary>
        /// Инициализация ЭРМа
        /// </summary>
        ERM_DEV_INIT,
        /// <summary>
        /// Установка режима ММ
        /// </summary>
        MM_DEV_INIT,
        /// <summary>
        /// Выполнение команды
        /// </summary>
        ONGOING,
        /// <summary>
        /// Запрос результата выполнения команды
        /// </summary>
        RESULT_GET,
        /// <summary>
        /// Остановка передачи
        /// </summary>
        STOP,
        /// <summary>
        /// Приведение устройства в "Контроль" - команда для отключения
        /// </summary>
        MM_DEV_RUN,
        /// <summary>
        /// Приведение устройства в "Контроль" - команда для регистрирующего
        /// </summary>
        ERM_DEV_RUN,
        /// <summary>
        /// CBNT_INIT is 9 and RESULT_PROCESSING is 10. All values here are implicit, so inserting
        /// any member renumbers every later stage.
        /// </summary>
        CBNT_INIT,
        RESULT_PROCESSING,
        /// <summary>
        /// Переход в состояние "Пауза"
        /// </summary>
        PAUSE,
        /// <summary>
        /// Продолжение выполнения после перехода из состояния "Пауза"
        /// </summary>
        CONTINUE_TEST_SEQ,
        /// <summary>
        /// Запись события, инициирующего начало теста
        /// </summary>
        ERM_DEV_EVENT_TEST_START_WRITE,
        /// <summary>
        /// Запись события об успешном результате теста
        /// </summary>
        ERM_DEV_EVENT_TEST_END_OK_WRITE,
        /// <summary>
        /// Запись события об неудачном результате теста
        /// </summary>
        ERM_DEV_EVENT_TEST_END_FAIL_WRITE,
        /// <summary>
        /// Last member, value 16.
        /// </summary>
        CHECK_TEST_RESULT
    }
}
