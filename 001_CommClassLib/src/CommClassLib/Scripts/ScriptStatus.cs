namespace CommClassLib.Scripts
{
    /// <summary>
    /// Idle is 0, so a default ScriptStatus value means the script has not started.
    /// </summary>
    public enum ScriptStatus : int
    {
        Idle = 0,										// Скрипт не запущен
        Process = 1,									// Скрипт запущен
        Paused = 2,										// Скрипт на паузе
        Aborted = 3,									// Скрипт прерван
        Error = 4,										// Возникла ошибка при выполнении скрипта
        Success = 5,									// Скрипт выполнен без ошибок

    }
}
