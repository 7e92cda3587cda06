/*
 * Holds the shared types of RequestManager_t and two helpers for sequencing its work.
 * ActionLauncher is a FIFO of actions; each one is a public method on a sender, found by
 * reflection through its attrMethodReqManagerActionType tag. Start runs the first action. The
 * queue then advances only when ActionEndProcessing is called, and the current action is retried
 * when ActionError is called. OnEndWork fires after the last action and OnError after repeated
 * failure. ReqManagerSemaphore is a polled flag: one thread sleeps in WaitOne until another calls
 * Release, optionally with a timeout.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Device;
using CommClassLib.Controls;
using CommClassLib.Reflection;
using CommClassLib.Utils;
using CommClassLib.IEC61850.DataTypes;

namespace CommClassLib.RequestManager
{
    /// <summary>
    /// Класс, отвечающий за транзакции со стороны мастера с различными устройствами
    /// Является наиболее сложной частью разработанной программы.
    /// </summary>
    public partial class RequestManager_t
    {
        /// <summary>
        /// Состояния для интерфейса IProgress
        /// </summary>
        public enum t_mode
        {
            init,
            ready,
            error,
            processing
        }
   
        /// <summary>
        /// таймауты для различных операций
        /// </summary>
        enum t_req_timeouts
        {
            t_normal = 3500,
            t_erase_firmware = 5000,
            t_test = 300,
        }
        //Кол-во повторов запросов
        enum t_req_repeat_count
        {
            t_repeat_count_normal = 2,
            t_repeat_count_zero = 0,
        }
        /// <summary>
        /// Задержки в мс.
        /// </summary>
        public enum t_req_delay
        {
            /// <summary>
            /// после записи настроек 
            /// </summary>
            t_delay_mstr_storage_settings = 400,
            /// <summary>
            /// Запись настроек для CommMX
            /// </summary>
            t_delay_mstr_storage_comm_mx = 1600,
        }

        /// <summary>
        /// Структура результатов при тестировании скорости транзации
        /// </summary>
        public struct t_TranslTestResults
        {
            public uint Device;
            public uint BytesSended;
            public uint BytesReceived;
            public uint WriteTranslations;
            public uint WriteTranslationsPrev;
            public uint ReadTranslations;
            public uint ReadTranslationsPrev;
            public uint ReadTranslationsIn_1Sec;
            public uint WriteTranslationsIn_1Sec;
            public uint WrongAnsweredWriteRequests;
            public uint WrongAnsweredReadRequests;
            public uint ReqManagerNonAnswerRepeat;

            public float ReadTranslAverageTime;
            public float WriteTranslAverageTime;

            public TimeSpan TotalReadTranslTime;
            public TimeSpan TotalWriteTranslTime;
            public DateTime StartCurrTranslTime;
            public DateTime EndCurrTranslTime;
            public DateTime LastTranslSpeedMeasureTimeStampTX;
            public DateTime LastTranslSpeedMeasureTimeStampRX;

            public TimeSpan LastTranslSpeedMeasureTimeTX;
            public TimeSpan LastTranslSpeedMeasureTimeRX;
            public uint LastTranslSpeedMeasureBytesSended;
            public uint LastTranslSpeedMeasureBytesReceived;

            public float AverageWriteSpeed;
            public float AverageReadSpeed;

            public uint BytesToSendPerDev;
        }
        /// <summary>
        /// Аргументы для fw_erase
        /// </summary>
        struct t_fw_erase_args
        {
            public uint[] Addr;
            public uint[] Size;
        }
        /// <summary>
        /// Аргументы для fw_read
        /// </summary>
        struct t_fw_read_args
        {
            public uint ReadAddr;
            public uint ReadSize;
        }
        /// <summary>
        /// Режим
        /// </summary>
        struct test_mode_worker_arg
        {
            public byte Mode;
            public byte Device;
            public bool Read;
        }
        /// <summary>
        /// Тип записываемых настроек
        /// </summary>
        enum were_from_hwrp_enum
        {
            settings=0,
            hwrp,
        }
        /// <summary>
        /// Аргументы для IEC61850
        /// </summary>
        struct write61850Settings_arg
        {
            public List<Device_t.BI2_settings_types> types;
            public byte dev_addr;
        }
    }

    /// <summary>
    /// Runs queued actions one at a time. isEnabled gates every invoke and every advance, so Stop
    /// or Clear halts the chain at its next transition.
    /// </summary>
    public class ActionLauncher
    {
        public delegate void OnErrorDelegate();
        public event OnErrorDelegate OnError;

        public delegate void OnStartWorkDelegate();
        public event OnStartWorkDelegate OnStartWork;

        public delegate void OnEndWorkDelegate();
        public event OnEndWorkDelegate OnEndWork;

        public string Description;

        /// <summary>
        /// One queued call: Info is invoked on Sender with Parameters. On completion, the
        /// constructor used decides whether OnEndDelegate runs with OnEndArgs or the launcher waits
        /// Delay ms.
        /// </summary>
        public class CustomAction
        {
            /// <summary>
            /// Метод для выполнения в заднем плане
            /// </summary>
            public t_req_worker_handler_type MethodType;
            /// <summary>
            /// Информация об указателе метода
            /// </summary>
            public System.Reflection.MethodInfo Info;
            /// <summary>
            /// Параметры для метода
            /// </summary>
            public Object[] Parameters;
            /// <summary>
            /// Отправитель
            /// </summary>
            public Object Sender;
            /// <summary>
            /// Метод, выполняющийся после выполнения основной операции асинхронно
            /// </summary>
            public Delegate OnEndDelegate;
            /// <summary>
            /// Параметры для операции по завершению асинхронного метода
            /// </summary>
            public Object[] OnEndArgs;
            /// <summary>
            /// Фактор того, что операция обладает задержкой по окончании
            /// </summary>
            public bool DelayAfterComplete;
            /// <summary>
            /// Задержка по окончании в мс
            /// </summary>
            public int Delay;

            /// <summary>
            /// конструктор для операции с вызовом функции по завершении
            /// </summary>
            /// <param name="_method"></param>
            /// <param name="_info"></param>
            /// <param name="_prms"></param>
            /// <param name="_sender"></param>
            /// <param name="_on_end_delegate"></param>
            /// <param name="_delegate_args"></param>
            public CustomAction(t_req_worker_handler_type _method, System.Reflection.MethodInfo _info, Object[] _prms, Object _sender, Delegate _on_end_delegate, Object[] _delegate_args)
            {
                MethodType = _method;
                Info = _info;
                Parameters = _prms;
                Sender = _sender;
                OnEndDelegate = _on_end_delegate;
                OnEndArgs = _delegate_args;

                // Without a delay, the next action starts as soon as ActionEndProcessing finishes
                // the end delegate.
                DelayAfterComplete = false;
                Delay = 0;
            }
            /// <summary>
            /// конструктор для ациклической операции с искусственной задержкой
            /// </summary>
            /// <param name="_method"></param>
            /// <param name="_info"></param>
            /// <param name="_prms"></param>
            /// <param name="_sender"></param>
            /// <param name="DelayAfterEnd"></param>
            public CustomAction(t_req_worker_handler_type _method, System.Reflection.MethodInfo _info, Object[] _prms, Object _sender, int DelayAfterEnd)
            {
                MethodType = _method;
                Info = _info;
                Parameters = _prms;
                Sender = _sender;
                OnEndDelegate = null;
                OnEndArgs = null;
                // Delay-mode actions carry no end delegate, so the two completion behaviours never
                // combine.
                DelayAfterComplete = true;
                Delay = DelayAfterEnd;
            }
        }
        /// <summary>
        /// True from Start until Stop, Clear or the queue running out.
        /// </summary>
        public bool isEnabled { get; set; }

        Queue<CustomAction> _actionlist;
        /// <summary>
        /// The action being run. It is kept after it finishes so ActionRestart and
        /// ActionEndProcessing can refer to it, and it is null until the first Start.
        /// </summary>
        CustomAction _crrnt_action;

        /// <summary>
        /// Counts failures of the current action; reset to 0 each time a new action is dequeued.
        /// </summary>
        int ActionRepeatCounter = 0;
        const int ACTION_REPEAT_NUM = 3;

        public RequestManager_t Owner;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_owner"></param>
        public ActionLauncher(RequestManager_t _owner)
        {
            _actionlist = new Queue<CustomAction>();
            isEnabled = false;
            Owner = _owner;
        }

       

        /// <summary>
        /// Очистить запуск
        /// </summary>
        public void Clear()
        { 
            _actionlist.Clear(); 
            Stop(); 
        }
        /// <summary>
        /// Добавить асинхронное выполнение метода
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_method"></param>
        /// <param name="_prms"></param>
        /// <param name="_on_end_delegate"></param>
        /// <param name="_delegate_args"></param>
        public void AddAction(Object _sender, t_req_worker_handler_type _method, Object[] _prms, Delegate _on_end_delegate, Object[] _delegate_args)
        {
            //доступно только для RequestManager
            try
            {
                string attrMethodDescription = ReflectionCommon.GetMethodNameByAttr(_sender.GetType(), _sender, new attrMethodReqManagerActionType(_method));
                if (attrMethodDescription != string.Empty)
                {
                    // GetMethod(string) sees only public methods, so a tagged non-public method is
                    // never found.
                    System.Reflection.MethodInfo info = _sender.GetType().GetMethod(attrMethodDescription);
                    if (info != null)
                    {
                        _actionlist.Enqueue(new CustomAction(_method, info, _prms, _sender, _on_end_delegate, _delegate_args));
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Добавить асинхронное выполнение метода, с искусственной задержкой по окончании
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_method"></param>
        /// <param name="_prms"></param>
        /// <param name="DelayAfterEnd"></param>
        public void AddAction(Object _sender, t_req_worker_handler_type _method, Object[] _prms, int DelayAfterEnd)
        {
            //доступно только для RequestManager
            try
            {
                string attrMethodDescription = ReflectionCommon.GetMethodNameByAttr(_sender.GetType(), _sender, new attrMethodReqManagerActionType(_method));
                if (attrMethodDescription != string.Empty)
                {
                    System.Reflection.MethodInfo info = _sender.GetType().GetMethod(attrMethodDescription);
                    if (info != null)
                    {
                        _actionlist.Enqueue(new CustomAction(_method, info, _prms, _sender, DelayAfterEnd));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Окончание операции
        /// </summary>
        public void ActionEndProcessing()
        {
            if (_crrnt_action.OnEndDelegate != null)      //если есть какая то догрузка
            {
                // DynamicInvoke needs OnEndArgs to match the delegate's parameters in count and
                // type. A mismatch throws to the caller of ActionEndProcessing.
                _crrnt_action.OnEndDelegate.DynamicInvoke(_crrnt_action.OnEndArgs);
            }
            
            if (_crrnt_action.DelayAfterComplete)
            {
                System.Timers.Timer tmr = new System.Timers.Timer();
                tmr.Interval = _crrnt_action.Delay;
                tmr.AutoReset = false;
                tmr.Elapsed += (obj,e)=> //задержка перед следующей операцией, например после записи в мастер
                {
                    EndProcessAndStartNext();
                };
                tmr.Start();
            }
            else
            {
                EndProcessAndStartNext();
            }
        }
        /// <summary>
        /// Перезапустить текущую операцию
        /// </summary>
        public void ActionRestart()
        {
            ExecuteCurrentAction();
        }
        /// <summary>
        /// Завершение процесса и начать следующий
        /// </summary>
        void EndProcessAndStartNext()
        {
            if (isEnabled)
            {
                if (ActionQueueNotEmpty() == true)
                {
                    ExecuteNextAction();
                    
                }
                else
                {
                    // Stop runs before OnEndWork so that a handler which queues new actions and
                    // calls Start is not disabled afterwards.
                    Stop();
                    if (OnEndWork != null)
                    {
                        // Handler exceptions are written to the console and swallowed.
                        try
                        {
                            System.Console.WriteLine("OnEndWork_start "+OnEndWork.Method.Name);
                            OnEndWork();
                            System.Console.WriteLine("OnEndWork_end");
                        }
                        catch (Exception ex)
                        {
                            System.Console.WriteLine("OnEndWork_err " + ex.Message);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Запустить выполнение
        /// </summary>
        public void Start()
        {
            if (ActionQueueNotEmpty() == true)
            {
                isEnabled = true;
                ExecuteNextAction();
            }
        }
        /// <summary>
        /// Установить стоп
        /// </summary>
        public void Stop()
        {
            isEnabled = false;
        }
        /// <summary>
        /// При возможной ошибке
        /// </summary>
        public void ActionError()
        {
            if (isEnabled)
            {
                if (++ActionRepeatCounter > ACTION_REPEAT_NUM)
                {
                    if (OnError != null)
                    {
                        OnError();
                    }
                }
                else
                {
                    ActionRestart();
                }
            }
        }
        /// <summary>
        /// Проверка на пустоту
        /// </summary>
        /// <returns></returns>
        public bool ActionQueueNotEmpty()
        {
            if (_actionlist.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Exceptions from Invoke arrive wrapped by reflection and raise OnError at once, without
        /// passing through the repeat counter in ActionError.
        /// </summary>
        void ExecuteCurrentAction()
        {
            if (isEnabled)
            {
                try
                {
                    _crrnt_action.Info.Invoke(_crrnt_action.Sender, _crrnt_action.Parameters);
                }
                catch (Exception )
                {
                    if (OnError != null)
                    {
                        OnError();
                    }
                }
            }
        }
        /// <summary>
        /// Returns false when disabled or when the queue is empty. Otherwise it dequeues the next
        /// action, resets the repeat counter and invokes the action.
        /// </summary>
        bool ExecuteNextAction()
        {
            if (isEnabled)
            {
                if (ActionQueueNotEmpty() == true)
                {
                    _crrnt_action = _actionlist.Dequeue();
                    ActionRepeatCounter = 0;

                    ExecuteCurrentAction();

                    return true;
                }
            }
            return false;
        }
    }


    /// <summary>
    /// Синхронизацонные события
    /// </summary>
    public class ReqManagerSemaphore
    {
        RequestManager_t req_mngr;
        object _locker = new object();
        const int defsleeptime_ms = 5;
        int sleeptime;
        /// <summary>
        /// Uses the default 5 ms poll. Only this constructor stores the manager.
        /// </summary>
        public ReqManagerSemaphore(RequestManager_t _req_mngr)
        {
            sleeptime = defsleeptime_ms;
            req_mngr = _req_mngr;

        }
        public ReqManagerSemaphore() : this(defsleeptime_ms)
        {
        }
        /// <summary>
        /// Sets the poll interval; req_mngr stays null here.
        /// </summary>
        public ReqManagerSemaphore(int _sleeptime)
        {
            sleeptime = _sleeptime;
        }
        public void Release()
        {
            Ready = true;
        }
        public bool Ready { get; set; }
        /// <summary>
        /// Sleeps one interval, then polls until Ready. Ready is not cleared on entry, so a Release
        /// made before the call still counts. There is no timeout: without a Release this never
        /// returns.
        /// </summary>
        public void WaitOne()
        {
            System.Threading.Thread.Sleep(sleeptime);   //хотя бы 1 кратное окно
            while (Ready == false)
            {
                System.Threading.Thread.Sleep(sleeptime);
            }
            Ready = false;
        }
        /// <summary>
        /// Clears Ready on entry, so only a Release during the wait ends it early; otherwise it
        /// times out by releasing itself. With ms2wait 12 and 5 ms steps it sleeps three times (12,
        /// 7 and 2 remaining) and returns after about 15 ms. The caller cannot tell a timeout from
        /// a Release, and ms2wait 0 or less returns without sleeping.
        /// </summary>
        public void WaitOne(int ms2wait)
        {
            Ready = false;
            while (Ready == false)
            {
                if (ms2wait > 0)
                {
                    System.Threading.Thread.Sleep(sleeptime);
                    ms2wait -= sleeptime;
                }
                else
                {
                    Release();
                }
            }
            Ready = false;

        }
    }


}
