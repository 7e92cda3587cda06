namespace CommClassLib.Utils
{
    /// <summary>
    /// события
    /// </summary>
    public enum t_event_group_type
    {
        /// <summary>
        /// Values are implicit, running from none 0 and all 1 up to test 7. There is no Flags
        /// attribute, so all is a single value, not a combination of the others.
        /// </summary>
        t_event_group_type_none,                        // событие не определено
        t_event_group_type_all,							// Все
        t_event_group_type_restart,					    // Перезагрузка
        t_event_group_type_inf_security,		        // Информационная безопасность
        t_event_group_type_commands_routine,            // Выполнение команд
        t_event_group_type_on_off_operate_mode,		    // Выведение из/введение в работу
        t_event_group_type_errors,						// Ошибки
        t_event_group_type_test,						// Тестирование

    }
}
