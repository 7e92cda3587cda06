/*
 * Runs a list of child scripts one after another as a single script, tracking which child is
 * current and showing that child's text and progress as the container's own. Scripts added to
 * Stack have their start and finish events forwarded through this container's ScriptStarted and
 * ScriptFinished, including events from nested containers. Process walks the stack, hooks the
 * current child's ProgressChanged to refresh Text and Progress, calls the child, and stops at the
 * first failure unless IgnoreStackErrors is set. Pause, resume and abort on the container are
 * passed on to the running child.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Utils;

namespace CommClassLib.Scripts
{
    public class ScriptContainer: Script
    {
        /// <summary>
        /// Set only by Process; it holds the stack item being run, or null between runs.
        /// </summary>
        protected Script _ExecutableScript;
        /// <summary>
        /// Возвращает или задает текущий выполняемый скрипт.
        /// </summary>
        public Script ExecutableScript
        {
            get { return _ExecutableScript; }
            // ExecutableScriptChanged fires only when the reference actually changes, so setting
            // the same script twice raises nothing.
            protected set
            {
                Script o = this._ExecutableScript;
                Script n = value;
                if (n != o)
                {
                    _ExecutableScript = value;
                    OnExecutableScriptChanged(o, n);
                }
            }
        }

        /// <summary>
        /// Zero-based position of ExecutableScript in Stack while Process runs, and -1 once the
        /// loop has ended.
        /// </summary>
        protected int _ExecutableScriptIndex;
        /// <summary>
        /// Возвращает или задает индекс текущего выполняемого скрипта.
        /// </summary>
        public int ExecutableScriptIndex
        {
            get { return _ExecutableScriptIndex; }
            protected set
            {
                int o = value;
                int n = this._ExecutableScriptIndex;
                if (o != n)
                {
                    _ExecutableScriptIndex = value;
                }
                
            }
        }

        /// <summary>
        /// Событие, возникающее при изменении текущего выполняемого скрипта.
        /// </summary>
        public event ChangedEventHandler<Script> ExecutableScriptChanged;
        /// <summary>
        /// Процедура, возникающая при изменении текущего выполняемого скрипта.
        /// </summary>
        /// <param name="o">Старое значение.</param>
        /// <param name="n">Новое значение.</param>
        protected void OnExecutableScriptChanged(Script o, Script n)
        {
            ChangedEventArgs<Script> e = new ChangedEventArgs<Script>(o, n);
            if (ExecutableScriptChanged != null)
                ExecutableScriptChanged(this, e);
        }

        /// <summary>
        /// Read by Process after each child finishes; it can change only while the container is not
        /// in the Process status.
        /// </summary>
        private bool _IgnoreStackErrors;
        /// <summary>
        /// Возвращает или задает способ обработки ошибок в стеке скриптов. 
        /// True - если при ошибке в одном из скриптов выполнение скриптов из стека продолжается, 
        /// False - если при ошибке в одном из скриптов выполнение всех скриптов из стека останавливается.
        /// </summary>
        public bool IgnoreStackErrors
        {
            get { return _IgnoreStackErrors; }
            set
            {
                if (this.Status != ScriptStatus.Process)
                {
                    _IgnoreStackErrors = value;
                }
                else throw new Exception("Изменение параметра невозможно: скрипт уже запущен.");
            }
        }

        /// <summary>
        /// Возвращает или задает стек (очередь) скриптов.
        /// </summary>
        public ObservableList<Script> Stack { get; protected set; }

        //=================================================
        public event ValueEventHandler<Script> ScriptStarted;		
        public event ScriptResultHandler ScriptFinished;
        /// <summary>
        /// The original event args are passed on unchanged, but the sender becomes this container.
        /// </summary>
        private void OnScriptStarted(object sender, ValueEventArgs<Script> e)
        {
            if(ScriptStarted != null) ScriptStarted(this, e);
        }
        void OnScriptFinished(object sender, ScriptResultArgs e)
        {
            if (ScriptFinished != null) ScriptFinished(this, e);
        }
        
        
        /// <summary>
        /// A nested container's ScriptStarted and ScriptFinished are also subscribed, so events
        /// from any depth reach this container's subscribers.
        /// </summary>
        void Stack_Added(object sender, CollectionArgs e)
        {
            Script o = (Script)e.Item;
            o.Started += new ValueEventHandler<Script>(OnScriptStarted);
            o.Finished += new ScriptResultHandler(OnScriptFinished);
            if (o is ScriptContainer)
            {
                ScriptContainer dev = (ScriptContainer)e.Item;
                dev.ScriptStarted += new ValueEventHandler<Script>(OnScriptStarted);
                dev.ScriptFinished += new ScriptResultHandler(OnScriptFinished);
            }
        }

        /// <summary>
        /// Mirrors Stack_Added; a new delegate over the same handler method still removes the
        /// earlier subscription.
        /// </summary>
        void Stack_Removed(object sender, CollectionArgs e)
        {
            Script o = (Script)e.Item;
            o.Started -= new ValueEventHandler<Script>(OnScriptStarted);
            o.Finished -= new ScriptResultHandler(OnScriptFinished);
            if (o is ScriptContainer)
            {
                ScriptContainer dev = (ScriptContainer)e.Item;
                dev.ScriptStarted -= new ValueEventHandler<Script>(OnScriptStarted);
                dev.ScriptFinished -= new ScriptResultHandler(OnScriptFinished);
            }
        }

        /// <summary>
        /// Copies the running child's Text into the container, or clears it when no child is
        /// running.
        /// </summary>
        private void Text_Refresh(object sender, EventArgs e)
        {
            if (ExecutableScript != null)
            {
                Text = ExecutableScript.Text;
            }
            else Text = "";
        }

        protected bool _SeparateProgress = false;
        /// <summary>
        /// Возвращает или задает признак раздельного вычисления прогресса.
        /// </summary>
        public bool SeparateProgress
        {

            get
            {
                return _SeparateProgress;
            }
            set
            {
                if (_SeparateProgress != value)
                {
                    _SeparateProgress = value;
                }
            }
        }
        /// <summary>
        /// With SeparateProgress off, each finished script counts as one full _MaxProgress share.
        /// For example, with 4 scripts, index 2, _MaxProgress 100 and child progress 50, the result
        /// is (200 + 50) / 4 = 62.5.
        /// </summary>
        private void Progress_Refresh(object sender, EventArgs e)
        {
            //Если стек работ выполняет задачу, то вычисляем прогресс как сумму отдельных прогрессов, распределенных по индексу.
            if (ExecutableScript != null)
            {
                float progress;
                if (!SeparateProgress)
                {
                    progress = ExecutableScriptIndex * _MaxProgress;
                    progress = (progress + ExecutableScript.Progress) / Stack.Count;
                }
                else progress = ExecutableScript.Progress;                
                Progress = progress;
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ScriptContainer()
        {
            // The list is created and its handlers attached in the constructor, so every script
            // added later gets its events forwarded.
            this.Construct();
            Stack = new ObservableList<Script>();
            Stack.Added += new CollectionHandler(Stack_Added);
            Stack.Removed += new CollectionHandler(Stack_Removed);
        }

        /// <summary>
        /// Приостановка, возобновление и прерывание контейнера передаются выполняемому скрипту (он работает в своём потоке).
        /// </summary>
        protected override void OnStatusChanged(ScriptStatus o, ScriptStatus n)
        {
            Script executable = ExecutableScript;
            if (executable != null)
            {
                if (n == ScriptStatus.Paused) executable.Pause();
                else if (o == ScriptStatus.Paused && n == ScriptStatus.Process) executable.Resume();
                else if (n == ScriptStatus.Aborted)
                {
                    // These handlers are detached before Abort so the aborting child no longer
                    // drives the container's Text and Progress.
                    executable.ProgressChanged -= Text_Refresh;
                    executable.ProgressChanged -= Progress_Refresh;
                    executable.Abort();
                }
            }
            // The base handler is called only after the child has been paused, resumed or aborted.
            base.OnStatusChanged(o, n);
        }

        protected override void Process(ScriptResultArgs result)
        {
            Boolean lastSuccessfulResult = true;
            // Stack.Count is read on every pass, so scripts added during the run are also
            // executed.
            for (int index = 0; index < Stack.Count; index++)
            {
                // The index is set before the script, so handlers that run on
                // ExecutableScriptChanged already see the matching index.
                ExecutableScriptIndex = index;
                ExecutableScript = Stack[index];
                ExecutableScript.ProgressChanged += Text_Refresh;
                ExecutableScript.ProgressChanged += Progress_Refresh;
                // Call blocks until the child finishes and returns its success flag.
                lastSuccessfulResult = ExecutableScript.Call();
                ExecutableScript.ProgressChanged -= Text_Refresh;
                ExecutableScript.ProgressChanged -= Progress_Refresh;
                // When IgnoreStackErrors is true the loop continues, and a later result overwrites
                // an earlier failure.
                if (!IgnoreStackErrors && (lastSuccessfulResult == false)) break;
            }
            // Resetting to null raises ExecutableScriptChanged with a null new value, which marks
            // the end of the run.
            ExecutableScriptIndex = -1;
            ExecutableScript = null;
            // The success flag is taken from the last script run. An empty stack reports true.
            result.Success = lastSuccessfulResult;
        }
    }
}
