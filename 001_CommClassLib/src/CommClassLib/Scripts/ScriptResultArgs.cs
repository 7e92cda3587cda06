using System;
using CommClassLib.Utils;

namespace CommClassLib.Scripts
{
    /// <summary>
    /// Аргументы, используемые в обработчике события Script.Finished.
    /// </summary>
    public class ScriptResultArgs: ValueEventArgs<Script>
    {
        /// <summary>
        /// Логическое значение выполнения скрипта.
        /// True - если выполнен успешно, False - если нет.
        /// </summary>
        public Boolean Success { get; set; }
        /// <summary>
        /// Объект, заполняемый выполняемым скриптом по результатам его выполнения.
        /// </summary>
        public Object[] Information {get;set;}

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ScriptResultArgs(Script script) : base(script)
        {
            // A Process that never sets Success therefore counts as a failure and is retried while
            // repeats remain. Information starts as an empty array rather than null.
            Success = false;
            Information = new Object[] { };
        }
    }
}
