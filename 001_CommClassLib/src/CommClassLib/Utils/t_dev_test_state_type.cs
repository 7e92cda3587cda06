namespace CommClassLib.Utils
{
    /// <summary>
    /// Возможные состояния тестовых контроллеров
    /// </summary>
    public enum t_dev_test_state_type
    {
        /// <summary>
        /// Состояние не определено
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Идет выполнение команды
        /// </summary>
        ONGOING,       
        /// <summary>
        /// Пауза в выполнении команды(а)
        /// </summary>
        PAUSE,			
        /// <summary>
        /// Готов к выполнению команды(ы)
        /// </summary>
        READY 			
    };
}
