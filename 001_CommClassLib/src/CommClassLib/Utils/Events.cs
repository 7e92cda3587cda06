/*
 * Event-argument classes: ObservableList raises CollectionArgs for each add and remove, and
 * ObservableArray raises CollectionSetArgs with index, old and new element. CollectionArgs and
 * CollectionSetArgs are fixed at construction; the others can be changed by handlers.
 */
using System;
using CommClassLib.Device.DevDataTypes;

namespace CommClassLib.Utils
{
  #region EventArgs

    public class ConditionArgs : EventArgs
    {
        // ReSharper disable InconsistentNaming
        private bool _Result;

        public ConditionArgs()
        {
            _Result = true;
        }

        public bool Result
        {
            get { return _Result; }
            // Result can only move from true to false: with handlers setting true, false, true in
            // turn, the sender reads false.
            set { if (_Result != value) if (_Result == true) _Result = value; }
        }
    }

    public class ResultArgs : EventArgs
    {

        public ResultArgs(bool success)
        {
            Success = success;
        }
        public bool Success { get; set; }
        /// <summary>
        /// Data is not set by the constructor and stays null until assigned.
        /// </summary>
        public object[] Data {get; set;}
    }

    /// <summary>
    /// Аргументы для обработки создания, удаления итемов коллекции
    /// </summary>
    public class CollectionArgs : EventArgs
    {
        public CollectionArgs(int index, object item)
        {
            Item = item;
            Index = index;
        }

        public object Item { get; }

        public int Index { get; }
    }

    /// <summary>
    /// Аргументы для обработки изменения итема коллекции
    /// </summary>
    /// <typeparam name="TKey">тип ключа</typeparam>
    /// <typeparam name="TValue">тип значения</typeparam>
    public class CollectionSetArgs<TKey, TValue> : EventArgs
    {
        public CollectionSetArgs(TKey key, TValue o, TValue n)
        {
            Key = key;
            OldValue = o;
            NewValue = n;
        }

        public TKey Key { get; }

        public TValue OldValue { get; }

        public TValue NewValue { get; }
    }

    public class ChangedEventArgs<T> : EventArgs
    {
        public T Old;

        public T New;

        public ChangedEventArgs(T o, T n)
        {
            Old = o;
            New = n;
        }
    }

    public class ValueEventArgs<T> : EventArgs
    {
        public T Value;

        public ValueEventArgs(T o)
        {
            Value = o;
        }
    }

    #endregion
}
