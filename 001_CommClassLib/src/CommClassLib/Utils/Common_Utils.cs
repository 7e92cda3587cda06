/*
 * Holds small shared types: a key struct pairing a form designation with a dictionary name and a
 * structure type, a DateTime formatting extension, and an in-memory log with two channels. Log
 * keeps formatted strings and typed LogMessage records in separate lists, each capped at 1000
 * entries by clearing the whole list before the next add. Every add or clear raises that list's
 * event with a copy of its current contents, so subscribers see the state after the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms; 


namespace CommClassLib.Utils
{
    /// <summary>
    /// структура описывает ключевые данные визуального представления работы
    /// с формой в БД
    /// </summary>
    public struct ViewManFormKeyInfo
    {
        /// <summary>
        /// в какой форме находится списковый контрол
        /// </summary>
        public t_view_man_form_designation _des;
        /// <summary>
        /// имя словаря
        /// </summary>
        public string _name;
        /// <summary>
        /// структуры для заполнения/чтения словаря
        /// </summary>
        public System.Type _type;



        public ViewManFormKeyInfo(
                t_view_man_form_designation _des,           
                String _name,
                Type _type)
        {
            
            this._des = _des;
            this._name = _name;
            this._type = _type;

        }
    }


    /// <summary>
    /// метод расширения для класса DateTime
    /// предназначен для вывода даты и времени логов
    /// для вывода в TextBox
    /// </summary>
    public static class LogDateTimeExtention
    {
        /// <summary>
        /// метод для более дружелюбного формата даты и времени
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static String ToString(this DateTime dt)
        {
            // Milliseconds are appended without padding, so 7 ms ends the text in ":7" after the
            // long time.
            return (dt.ToShortDateString() + " " + dt.ToLongTimeString() + ":" + dt.Millisecond);
        }
    }

    /// <summary>
    /// класс описывает сообщения, которые закачиваются в журнал
    /// </summary>
    public class LogMessage
    {
        private String description;
        private DateTime time;
        private MessageTypes type;

        /// <summary>
        /// Values run from 1 to 4 with no zero member, so a default MessageTypes holds 0, which
        /// matches no name.
        /// </summary>
        public enum MessageTypes
        {
            ERROR = 1,
            WARNING = 2,
            COMMON = 3,
            DEBUG = 4
        }

        public string Description
        {
            get { return description; }
        }
        public DateTime Time
        {
            get { return time; }
        }
        public MessageTypes Type
        {
            get { return type; }
        }
        public bool IsShowed
        {
            get { return isShowed; }
            set
            {
                isShowed = value;
            }
        }
        /// <summary>
        /// Starts false for each new message; only the IsShowed setter changes it.
        /// </summary>
        private bool isShowed = false;

        public LogMessage(MessageTypes type, String desc, DateTime dt)
        {
            this.type = type;
            this.description = desc;
            this.time = dt;
        }
    }


    /// <summary>
    /// class stores logerrors
    /// </summary>
    public class Log
    {
        public String Title;

        /// <summary>
        /// Formatted lines from AddString. LogMessages holds the typed entries from AddMessage, and
        /// the two lists are capped and cleared independently.
        /// </summary>
        private List<String> LogStrings;          // messages
        private List<LogMessage> LogMessages;

        private DateTime CurrentTime;                               // last error time

        public int GetCount()
        {
            return LogStrings.Count;
        }

        public void AddString(String ErrMessage)
        {
            // At 1000 lines the whole list is cleared, not trimmed, so the 1001st call leaves one
            // line. Clear also raises OnLogChanged with an empty list before this add raises it
            // again.
            if (GetCount() >= 1000)
                Clear();

            CurrentTime = DateTime.Now;
            // Stamps the line with the current time rather than one from the caller, e.g. "Date:
            // <short date> Time: <long time>:7 Message: text" at 7 ms.
            String Message = "Date: " + CurrentTime.ToShortDateString() + " Time: " + CurrentTime.ToLongTimeString() + ":" + CurrentTime.Millisecond + " Message: " + ErrMessage;
            LogStrings.Add(Message);

            if (OnLogChanged != null)
                OnLogChanged(GetStrings());

        }

        /// <summary>
        /// Unlike AddString, the time is passed in and the entry keeps its type; the same cap of
        /// 1000 clears every message before the new one is added.
        /// </summary>
        public void AddMessage(LogMessage.MessageTypes type, String desc, DateTime dt)
        {
            if (LogMessages.Count >= 1000)
                ClearMessages();

            LogMessages.Add(new LogMessage(type, desc, dt));

            if (OnLogMessageChanged != null)
                OnLogMessageChanged(GetMessages());
        }

        public String GetString(int Index)
        {
            // An out-of-range index returns the text "NULL" instead of throwing.
            String tmp = "NULL";
            if (Index >= 0 && Index < LogStrings.Count)
                tmp = LogStrings[Index];
            return tmp;
        }

        public List<String> GetStrings()
        {
            // GetRange returns a new list, so callers and event handlers can change it without
            // touching the log.
            return LogStrings.GetRange(0, LogStrings.Count);
        }

        public LogMessage GetMessage(int Index)
        {
            // An out-of-range index gives null.
            LogMessage tmp = null;

            if (Index >= 0 && Index < LogMessages.Count)
                tmp = LogMessages[Index];
            return tmp;
        }

        public List<LogMessage> GetMessages()
        {
            return LogMessages.GetRange(0, LogMessages.Count);
        }

        public void Clear()
        {
            LogStrings.Clear();

            if (OnLogChanged != null)
                OnLogChanged(GetStrings());
        }

        public void ClearMessages()
        {
            LogMessages.Clear();

            if (OnLogMessageChanged != null)
                OnLogMessageChanged(GetMessages());
        }

        public Log()
        {
            LogStrings = new List<String>();       // init
            LogMessages = new List<LogMessage>();       // init

            CurrentTime = new DateTime();
            CurrentTime.GetDateTimeFormats();
            Title = "LogError";
        }

        /// <summary>
        /// Handlers run synchronously inside the add or clear call that changed the list.
        /// </summary>
        public delegate void LogChanged(List<String> _strings);

        public event LogChanged OnLogChanged;

        public delegate void LogMessageChanged(List<LogMessage> _msgs);

        public event LogMessageChanged OnLogMessageChanged;
    }
}
