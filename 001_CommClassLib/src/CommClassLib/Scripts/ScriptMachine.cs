/*
 * Queues scripts and runs them one at a time on a single background thread, mirroring the running
 * script's Text and Progress into its own properties and events. Queue inserts into the list under
 * _StackLock and calls Run, which starts the Process thread only when no thread is working.
 * Process repeatedly takes the head of the list, calls it to completion and then removes it,
 * stopping when the list is empty. Each change of ExecutableScript moves the text and progress
 * subscriptions, through two handlers the constructor installs, from the previous script to the
 * new one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Scripts
{

    /// <summary>
    /// Скрипт-машина.
    /// </summary>
    /// <remarks>
    /// Класс, выполняющий скрипт и отчитывающийся о его выполении при помощи событий.
    /// </remarks>
    public class ScriptMachine
    {
        #region Свойство Text

        protected string _Text = "...";
        
        public string Text
        {
            get
            {
                return _Text;
            }
            protected set
            {
                string old_value = _Text;
                string new_value = value;
                if (old_value != new_value)
                {
                    // Any text listed in TextFilter is ignored: _Text keeps its previous value and
                    // no TextChanged fires, so a filtered message from a script leaves the last
                    // accepted text in place.
                    if (!TextFilter.Contains(new_value))
                    {
                        _Text = value;
                        OnTextChanged(old_value, new_value);
                    }
                }
            }
        }
        
        /// <summary>
        /// Created empty by the constructor; List.Contains matches whole strings exactly, with
        /// case-sensitive comparison.
        /// </summary>
        public List<string> TextFilter { get; protected set; }

        /// <summary>
        /// Событие изменения текущего выполняемого текста.
        /// </summary>
        public event ChangedEventHandler<string> TextChanged;
        /// <summary>
        /// Вызов события изменения текущего выполняемого текста.
        /// </summary>
        /// <param name="old_value">Старый текст.</param>
        /// <param name="new_value">Новый текст.</param>
        protected virtual void OnTextChanged(string old_value, string new_value)
        {
            if (TextChanged != null)
                TextChanged(this, new ChangedEventArgs<string>(old_value, new_value));
        }

        /// <summary>
        /// Moves the TextChanged subscription from the previous script to the new one and copies
        /// the new script's current text at once, so the value does not wait for the script's next
        /// change. With no script the "..." placeholder is set again, unless it is filtered.
        /// </summary>
        protected void ExecutableScriptChanged_ChangeText(object sender, ChangedEventArgs<Script> e)
        {
            if (e.Old != null)
                e.Old.TextChanged -= new ChangedEventHandler<string>(ExecutableScriptTextChanged_ChangeText);
            if (e.New != null)
            {
                this.Text = e.New.Text;
                e.New.TextChanged += new ChangedEventHandler<string>(ExecutableScriptTextChanged_ChangeText);
            }
            else this.Text = "...";
        }
        /// <summary>
        /// Runs on the thread that changed the script's text, so the machine's TextChanged fires on
        /// that same thread, which for text set inside a script's Process is a background thread.
        /// </summary>
        protected void ExecutableScriptTextChanged_ChangeText(object sender, ChangedEventArgs<string> e)
        {
            this.Text = e.New;
        } 
        #endregion Свойство Text
        #region Свойство Progress

        private float _Progress = 0;
        /// <summary>
        /// Возвращает текущий прогресс процесса обработки.
        /// </summary>
        public float Progress
        {
            get
            {
                return _Progress;
            }
            protected set
            {
                float new_value = value;
                float old_value = _Progress;
                // No clamping here: the value is taken as the running script reports it, and
                // Script.Progress is already clamped to 0..100.
                if (old_value != new_value)
                {
                    _Progress = new_value;
                    OnProgressChanged(old_value, new_value);
                }
            }
        }

        /// <summary>
        /// Событие изменения прогресса выполняемой операции.
        /// </summary>
        public event ChangedEventHandler<float> ProgressChanged;
        /// <summary>
        /// Вызов события изменения прогресса выполняемой операции.
        /// </summary>
        /// <param name="old_value">Старое значение прогресса выполняемой операции.</param>
        /// <param name="new_value">Новое значение прогресса выполняемой операции.</param>
        protected virtual void OnProgressChanged(float old_value, float new_value)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, new ChangedEventArgs<float>(old_value, new_value));
        }

        /// <summary>
        /// Same hand-over as for text: unsubscribe from the old script, take the new one's current
        /// progress, subscribe to it. With no script the progress drops to 0.
        /// </summary>
        protected void ExecutableScriptChanged_ChangeProgress(object sender, ChangedEventArgs<Script> e)
        {
            if (e.Old != null)
                e.Old.ProgressChanged -= new ChangedEventHandler<float>(ExecutableScriptProgressChanged_ChangeProgress);
            if (e.New != null)
            {
                this.Progress = e.New.Progress;
                e.New.ProgressChanged += new ChangedEventHandler<float>(ExecutableScriptProgressChanged_ChangeProgress);
            }
            else this.Progress = 0f;

        }
        protected void ExecutableScriptProgressChanged_ChangeProgress(object sender, ChangedEventArgs<float> e)
        {
            this.Progress = e.New;
        } 
        #endregion Свойство Progress

        #region Свойство ExecutableScript
        /// <summary>
        /// Возвращает текущий выполняемый скрипт.
        /// </summary>
        protected Script _ExecutableScript;
        public Script ExecutableScript
        {
            get
            {
                return _ExecutableScript;
            }
            protected set
            {
                Script new_value = value;
                Script old_value = _ExecutableScript;
                // Setting the same script again raises nothing, so the text and progress
                // subscriptions made for it stay as they are.
                if (old_value != new_value)
                {
                    _ExecutableScript = value;
                    OnExecutableScriptChanged(old_value, new_value);
                }
            }
        }
        
        /// <summary>
        /// Событие изменения текущего выполняемого скрипта.
        /// </summary>
        public event ChangedEventHandler<Script> ExecutableScriptChanged;
        /// <summary>
        /// Вызов события изменения текущего выполняемого скрипта.
        /// </summary>
        /// <param name="old_value">Старый скрипт.</param>
        /// <param name="new_value">Новый скрипт.</param>
        /// 
        protected void OnExecutableScriptChanged(Script old_value, Script new_value)
        {
            ChangedEventArgs<Script> e = new ChangedEventArgs<Script>(old_value, new_value);
            if (ExecutableScriptChanged != null)
                ExecutableScriptChanged(this, e);
        }
// =====================================================
        /// <summary>
        /// Событие начала выполнения текущего скрипта.
        /// </summary>
        public event ValueEventHandler<Script> ExecutableScriptStarted;
        /// <summary>
        /// Вызов события начала выполнения текущего скрипта.
        /// </summary>
        /// <param name="op">Выполняемый скрипт.</param>
        /// 
        protected void OnExecutableScriptStarted(Script op)
        {
            ValueEventArgs<Script> e = new ValueEventArgs<Script>(op);
            if (ExecutableScriptStarted != null)
            {
                ExecutableScriptStarted(this, e);
            }
        }
// ------------------------------------------------------
        /// <summary>
        /// Событие окончания выполнения текущего скрипта.
        /// </summary>
        public event ValueEventHandler<Script> ExecutableScriptFinished;
        /// <summary>
        /// Вызов события окончания выполнения текущего скрипта.
        /// </summary>
        /// <param name="op">Выполненный скрипт.</param>
        /// 
        protected void OnExecutableScriptFinished(Script op)
        {
            ValueEventArgs<Script> e = new ValueEventArgs<Script>(op);
            if (ExecutableScriptFinished != null)
            {
                ExecutableScriptFinished(this, e);
            }
        }
        #endregion Свойство ExecutableScript
// =======================================================
        #region Стек операций 

// -------------------------------
// Основная локальная очередь.
        public IObservableList<Script> Stack { get; protected set; }
        /// <summary>
        /// _Stack is the concrete list that is changed; Stack exposes the same object through the
        /// interface. Every insert, read of the head, removal and clear below holds _StackLock.
        /// </summary>
        protected ObservableList<Script> _Stack;
        private readonly object _StackLock = new object();

// -------------------------------
        #endregion Стек операций 
// =======================

        #region События запуска и окончания выполнения Script
        public event ValueEventHandler<Script> ScriptStarted;
        public event ScriptResultHandler ScriptFinished;
        private void OnScriptStarted(object sender, ValueEventArgs<Script> e)
        {
            if (ScriptStarted != null) ScriptStarted(this, e);
        }
        void OnScriptFinished(object sender, ScriptResultArgs e)
        {
            if (ScriptFinished != null) ScriptFinished(this, e);
        }
        #endregion События запуска и окончания выполнения Script

        #region Обработчики событий стэка очередей

        /// <summary>
        /// Same forwarding as in ScriptContainer: queued scripts and the inner scripts of queued
        /// containers report through ScriptStarted and ScriptFinished, with this machine as sender.
        /// </summary>
        void Stack_Added(object sender, CollectionArgs e)
        {
            Script o = (Script)e.Item;
            o.Started += OnScriptStarted;
            o.Finished += OnScriptFinished;
            if (o is ScriptContainer)
            {
                ScriptContainer dev = (ScriptContainer)e.Item;
                dev.ScriptStarted += OnScriptStarted;
                dev.ScriptFinished += OnScriptFinished;
            }
        }
        void Stack_Removed(object sender, CollectionArgs e)
        {
            Script o = (Script)e.Item;
            o.Started -= OnScriptStarted;
            o.Finished -= OnScriptFinished;
            if (o is ScriptContainer)
            {
                ScriptContainer dev = (ScriptContainer)e.Item;
                dev.ScriptStarted -= OnScriptStarted;
                dev.ScriptFinished -= OnScriptFinished;
            }
        } 

        #endregion Обработчики событий стэка очередей

        #region Конструктор
        /// <summary>
        /// Конструктор.
        /// </summary>
        public ScriptMachine()
        {
            _Stack = new ObservableList<Script>();
            Stack = _Stack;
            // The handlers are attached before any item can be inserted, so every queued script
            // has its events forwarded.
            Stack.Added += Stack_Added;
            Stack.Removed += Stack_Removed;
            TextFilter = new List<string>();
            

            // These two handlers are what make Text and Progress follow the running script; both
            // run every time Process switches scripts.
            ExecutableScriptChanged += ExecutableScriptChanged_ChangeText;
            ExecutableScriptChanged += ExecutableScriptChanged_ChangeProgress;
        }
        #endregion Конструктор

        #region Методы Queue, Execute, Break

        /// <summary>
        /// Добавляет скрипт в конец стэка.
        /// </summary>
        /// <param name="operation">Скрипт для добавления.</param>
        public void Queue(Script operation)
        {
            // The count is read and the insert made under one lock, so a concurrent Queue cannot
            // slip in between. The nested locks in the other overload and in Run re-enter the same
            // monitor on the same thread.
            lock (_StackLock) Queue(operation, Stack.Count);
        }
        /// <summary>
        /// Добавляет скрипт в стэк по указанному индексу.
        /// </summary>
        /// <param name="operation">Скрипт для добавления.</param>
        /// <param name="index">Индекс для добавления.</param>
        public void Queue(Script operation, int index)
        {
            // Inserting at an index pushes later items, including the running head, back by one.
            // Process removes the finished script by reference, not by position, so the right item
            // still leaves the list.
            lock (_StackLock) _Stack.Insert(index, operation);
            Run();
        }

        /// <summary>
        /// Исполняет операцию с вытеснением прочих из стека 
        /// </summary>
        /// <param name="operation">Операция.</param>
        public void Execute(Script operation)
        {
            // Index 0 puts the script before everything still waiting. The running script also
            // sits at index 0 until it finishes, so after the insert it moves to 1. The new script
            // runs next once that Call returns; the running script is not interrupted.
            Queue(operation, 0);
        }

        /// <summary>
        /// Прерывает выполнение операции и очищает стэк.
        /// </summary>
        public void Break()
        {
            // Does nothing when the worker is idle. Clearing before aborting means that when the
            // aborted script's Call returns, Process finds the list empty and stops instead of
            // starting another script.
            if (Working)
            {
                lock (_StackLock) _Stack.Clear();
                if (ExecutableScript != null)
                {
                    ExecutableScript.Abort();
                }
            }
        }
        /// <summary>
        /// Отображает диалог с необходимостью выбора прервать выполняемый скрипт.
        /// </summary>
        public bool ShowBreakDialog()
        {            
            bool result = false;
            // Returns true when nothing is queued, or when the user agreed and Break was called,
            // and false when the user declined. MessageBox.Show blocks the calling thread until
            // the user answers.
            if (this.Stack.Count > 0)
            {
                Script current = this.ExecutableScript;
                // Uses the running script's own text; between scripts, when ExecutableScript is
                // null, the machine's last accepted Text is shown instead.
                string msg = "В данный момент выполняется операция ''" + (current != null ? current.Text : this.Text) + "''. Прервать её?";
                DialogResult r = MessageBox.Show(msg, "Предупреждение",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (r == DialogResult.Yes)
                {
                    Break();
                    result = true;
                }
            }
            else result = true;            
            return result;
        }

        #endregion Методы Queue, Execute, Break

        #region Запуск и выполнение Run и Proccess
        /// <summary>
        /// Признак текущего выполнения операции.
        /// </summary>
        public bool Working { get; protected set; }

        /// <summary>
        /// Метод запуска выполнения скриптов (Process) в отдельном потоке.
        /// </summary>
        protected void Run()
        {
            lock (_StackLock)
            {
                // Working is tested and set under the same lock that Process holds when it sees an
                // empty list and clears Working. A script queued at that moment is either picked
                // up by the running loop or makes Run start a new thread.
                if (!Working)
                {
                    Working = true;
                    Thread = new System.Threading.Thread(Process);
                    Thread.Name = "ScriptMachineThread";
                    Thread.IsBackground = true;
                    Thread.Start();
                }
            }
        }
        protected Thread Thread;

        /// <summary>
        /// Выполняет скрипты из стэка по очереди до его опустошения.
        /// </summary>
        protected void Process()
        {
            while (true)
            {
                Script next;
                lock (_StackLock)
                {
                    // The head is read under the lock but Call runs outside it, so Queue and Break
                    // are not blocked while a script executes. ExecutableScript is cleared before
                    // Working goes false.
                    if (_Stack.Count == 0)
                    {
                        this.ExecutableScript = null;
                        Working = false;
                        break;
                    }
                    next = _Stack[0];
                }
                this.ExecutableScript = next;
                // Start and finish events, and the text and progress events they lead to, fire on
                // this background thread or on the script's worker thread. WinForms subscribers
                // have to marshal to the UI thread before touching controls.
                this.OnExecutableScriptStarted(ExecutableScript);
                // The return value is not used here; success or failure reaches listeners through
                // the script's Finished, forwarded as ScriptFinished.
                this.ExecutableScript.Call();
                this.OnExecutableScriptFinished(ExecutableScript);
                // After Break the list is already empty, so Remove finds nothing and the next pass
                // of the loop ends it.
                lock (_StackLock) _Stack.Remove(ExecutableScript);
            }
        }
        #endregion Запуск и выполнение Run и Proccess
    }
}
