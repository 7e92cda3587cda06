using System;
using System.Threading;
using CommClassLib.Utils;

namespace CommClassLib.Scripts
{
    /// <summary>
    /// Base for a unit of work whose Process runs on its own worker thread while Call blocks the
    /// caller. It adds repeats, pause and abort, and raises Status, Text and Progress change
    /// events.
    /// </summary>
    public abstract class Script
    {


        private Object[] _Arguments;
        /// <summary>
        /// Аргументы, передаваемые в метод this.Entry() при его вызове. Передача аргументов может быть реализована по-разному.
        /// </summary>
        public Object[] Arguments
        {
            get
            {
                return _Arguments;
            }
            set
            {
                // Arguments can be set in any state except Process, which includes Paused and
                // Aborted.
                if (Status != ScriptStatus.Process)
                {
                    _Arguments = value;
                }
                else throw new Exception("Изменение аргументов невозможно: скрипт уже запущен.");
            }
        }
        /// <summary>
        /// Возвращает или задает уникальную сигнатуру скрипта.
        /// </summary>
        public UInt32 Signature { get;set; }

        /// <summary>
        /// While this is true, Call skips the run entirely and returns false without raising
        /// Started or Finished.
        /// </summary>
        public Boolean Aborted { get { return (ScriptStatus.Aborted == this.Status); } }

        private ScriptStatus _Status;

        public event ChangedEventHandler<ScriptStatus> StatusChanged;		// Событие

        protected virtual void OnStatusChanged(ScriptStatus o, ScriptStatus n)
        {
            if (StatusChanged != null)
                StatusChanged(this, new ChangedEventArgs<ScriptStatus>(o, n));
        }

        /// <summary>
        /// Возвращает или задает состояние скрипта.
        /// </summary>
        public ScriptStatus Status
        {
            get { return _Status; }
            protected set
            {
                ScriptStatus o = this._Status;
                ScriptStatus n = value;
                // StatusChanged fires only on a real change and runs on whichever thread set the
                // status: the Call caller, a Pause/Resume/Abort caller, or a derived worker.
                if (o != n)
                {
                    _Status = value;
                    OnStatusChanged(o, n);
                }
            }
        }
        /// <summary>
        /// Возвращает текущий номер повторения.
        /// </summary>
        public int RepeatNum { get;private set; }

        /// <summary>
        /// 0 means a single pass. Call loops while RepeatNum &lt;= RepeatCount, so RepeatCount = 2
        /// allows up to 3 passes. A negative value gives no pass, and the script ends with Status
        /// Error.
        /// </summary>
        private int _RepeatCount = 0;

        /// <summary>
        /// Возвращает или задает количество повторений.
        /// </summary>
        public int RepeatCount 
        {
            get
            {
                return _RepeatCount;
            }
            set
            {
                if (Status != ScriptStatus.Process)
                {
                    _RepeatCount = value;              
                }
                else throw new Exception("Изменение количества повторений невозможно: скрипт уже запущен.");
            }
        }


        protected string _Text = "";
        public event ChangedEventHandler<string> TextChanged;		// Событие

        protected virtual void OnTextChanged(string o, string n)
        {
            if (TextChanged != null)
                TextChanged(this, new ChangedEventArgs<string>(o, n));
        }

        public string Text { get { return _Text; } 
            set
            {
                String o = this._Text;
                String n = value;
                if (o != n)
                {
                    _Text = n;
                    OnTextChanged(o, n);
                }
            }
        }
        private float _Progress = 0;
        protected static float _MinProgress = 0f;
        protected static float _MaxProgress = 100f;
        /// <summary>
        /// Возвращает или задает текущий прогресс процесса обработки.
        /// </summary>
        public virtual float Progress { get { return _Progress; } 
            protected set
            {
                // The value is clamped to [_MinProgress, _MaxProgress] before comparing, so 120 is
                // stored as 100 and -5 as 0. The event fires only if the clamped value differs.
                // The limits are static and shared by every script.
                float temp_value = value;
                float temp_progress = _Progress;
                /// Устанавливаем значения прогресса, находящегося в опреденных границах.
                if( _MinProgress >= temp_value)
                    temp_value = _MinProgress;
                else if ( _MaxProgress <= temp_value)
                    temp_value = _MaxProgress;

                if(temp_progress != temp_value)
                {
                    _Progress = temp_value;
                    OnProgressChanged(temp_progress, temp_value);
                }
            }
        }

        protected virtual void OnProgressChanged(float o, float n)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, new ChangedEventArgs<float>(o, n));
        }
        /// <summary>
        /// Событие изменения прогресса обработки.
        /// </summary>
        public event ChangedEventHandler<float> ProgressChanged;
        /// <summary>
        /// Progress per second of run time. TimeElapsed is 0 at the start of a run, and float
        /// division by zero yields Infinity or NaN rather than throwing.
        /// </summary>
        public float Power { get { return Progress / TimeElapsed; } }

        /// <summary>
        /// Возвращает прошедшее время.
        /// </summary>
        public float TimeElapsed { get;protected set; }


        System.Timers.Timer TimeElapsedTimer;
        DateTime TimeElapsedTimer_PrevDateTime;
        /// <summary>
        /// Runs on a thread-pool thread every 100 ms. Milliseconds is the sub-second part of the
        /// gap, which covers the whole gap as long as ticks arrive less than a second apart. For
        /// example, a 105 ms gap adds 0.105 s.
        /// </summary>
        private void TimeElapsedTimer_Tick(object sender, EventArgs e)
        {
            DateTime elapsed1 = (DateTime) TimeElapsedTimer_PrevDateTime;
            DateTime elapsed2 = DateTime.Now;
            TimeSpan delay = elapsed2 - elapsed1;
            TimeElapsed += delay.Milliseconds / 1000f;
            TimeElapsedTimer_PrevDateTime = elapsed2;
        }

        /// <summary>
        /// A fresh start resets the elapsed time and its baseline. Entering Process from Paused
        /// keeps the accumulated time. Leaving Process for any state stops the timer.
        /// </summary>
        private void TimeElapsedTimer_StatusChanged(object sender, ChangedEventArgs<ScriptStatus> e)
        {
            if (e.New == ScriptStatus.Process)
            {
                if (e.Old != ScriptStatus.Paused)
                {
                    TimeElapsed = 0f;
                    TimeElapsedTimer_PrevDateTime = DateTime.Now;

                }
                TimeElapsedTimer.Start();
            }
            else if (e.Old == ScriptStatus.Process) TimeElapsedTimer.Stop();
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        protected virtual void Construct()
        {
            #region TimeElapsedTimer
            TimeElapsedTimer = new System.Timers.Timer();
            TimeElapsedTimer.Interval = 100;
            TimeElapsedTimer.Elapsed += new System.Timers.ElapsedEventHandler(TimeElapsedTimer_Tick);
            StatusChanged += new ChangedEventHandler<ScriptStatus>(TimeElapsedTimer_StatusChanged);
            #endregion
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        protected Script()
        {
        }

        /// <summary>
        /// Задействует поток в качестве основного для процесса обработки.
        /// </summary>
        protected Thread WorkThread;

        /// <summary>
        /// Осуществляет вызов (вход в) скрипт.
        /// </summary>
        /// <returns>Возвращает логическое значение выполнения скрипта.
        /// True - если выполнен успешно, False - если нет.
        /// </returns>
        public bool Call()
        {
            if (Status != ScriptStatus.Process)                                                   //процесс ещё не запущен
            {                
                // One result object is shared by all passes, and Success starts false. A pass that
                // leaves it false is retried while repeats remain.
                ScriptResultArgs result = new ScriptResultArgs(this);
                if (!Aborted)
                {

                    Status = ScriptStatus.Process;
                    OnStarted();
                    // The calling thread drops to Lowest while it only waits in Join, and each
                    // worker gets the caller's original priority. That priority is restored after
                    // the loop.
                    ThreadPriority priority = System.Threading.Thread.CurrentThread.Priority;
                    for (System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Lowest; RepeatNum <= RepeatCount; RepeatNum++)
                    {

                        // A new thread is needed for each pass because a started Thread cannot be
                        // restarted.
                        WorkThread = new Thread(new ThreadStart(() => Process(result)));
                        WorkThread.Name = "Script [" + Signature.ToString() + "]";
                        WorkThread.IsBackground = true;
                        WorkThread.Priority = priority;
                        WorkThread.Start();

                        WorkThread.Join();
                        // Stops on the first successful pass or once Abort has set Aborted.
                        // Otherwise the next pass runs.
                        if (result.Success == true || Aborted) 
                        {
                            break;
                        }
                    }
                    System.Threading.Thread.CurrentThread.Priority = priority;
                    // After an abort, Status stays Aborted and WorkThread is left set. Success is
                    // forced to false even if the last pass had set it.
                    if (!Aborted)
                    {
                        WorkThread = null;
                        Status = result.Success == true ? ScriptStatus.Success : ScriptStatus.Error;
                    }
                    else result.Success = false;
                    // Finished is raised here for success, error and abort alike, on the thread
                    // that called Call.
                    OnFinished(result);
                    // Reset so the next Call counts passes from 0 again.
                    RepeatNum = 0;
                }
                return result.Success;
            }
            else throw new Exception("Невозможно осуществить вызов: скрипт уже запущен.");
        }

        /// <summary>
        /// Приостанавливает работу любого скрипта (поток приостанавливается в том месте, где он был вызван, что может сопровождаться соответствующими сообщениями пользователю).
        /// </summary>
        public void Pause()
        {
            if (Status == ScriptStatus.Process)//если процесс запущен, то его можно приостановить
            {
                // Status changes before the thread is suspended, so Paused listeners run while the
                // worker is still live.
                Status = ScriptStatus.Paused;
                WorkThread.Suspend();
            }
        }

        /// <summary>
        /// Возобновляет работу любого скрипта (поток возобновляется в том месте, где он был приостановлен, что также может сопровождаться соответствующими сообщениями пользователю).
        /// </summary>
        public void Resume()
        {
            if (Status == ScriptStatus.Paused)
            {
                Status = ScriptStatus.Process;
                WorkThread.Resume();
            }
        }

        /// <summary>
        /// Экстренное прерывание любого скрипта (выполняется мгновенно).
        /// </summary>
        public void Abort()
        {
            if (!Aborted)
            {
                // Aborted is set before aborting the worker, so the Call loop sees it after Join
                // and breaks instead of starting another pass.
                Status = ScriptStatus.Aborted;
                if (WorkThread != null)
                {
                    WorkThread.Abort();
                    WorkThread.Join();
                }
                else
                {
                    // WorkThread is null before the first Call and after a normal finish. No Call
                    // loop will raise Finished then, so it is raised here with Success false.
                    ScriptResultArgs e = new ScriptResultArgs(this);
                    OnFinished(e);
                }
            }
        }


        #region События возникновения и завершения скрипта

        protected void OnStarted()
        {
            // Если есть объекты-слушатели
            ValueEventArgs<Script> e = new ValueEventArgs<Script>(this);
            // Raised on the caller's thread after Status becomes Process and before the first
            // worker starts.
            if (Started != null) Started(this, e);
        }
        /// <summary>
        /// Событие, возникающее перед самым началом выполнения скрипта.
        /// </summary>
        public event ValueEventHandler<Script> Started;

        protected void OnFinished(ScriptResultArgs args)
        {
            // Если есть объекты-слушатели
            if (Finished != null) Finished(this, args);
        }

        /// <summary>
        /// Событие, возникающее при завершении выполнения скрипта.
        /// </summary>
        public event ScriptResultHandler	Finished;

        #endregion

        /// <summary>
        /// Объявляет основной метод скрипта.
        /// </summary>
        /// <param name="result">Параметры результата выполнения скрипта.</param>
        protected abstract void Process(ScriptResultArgs result);
    }
}
