/*
 * Extends List<T>, hiding its indexer and add, insert and remove members with versions that raise
 * Added or Removed, then Changed with the same CollectionArgs. Because these members are hidden
 * with new, not overridden, calls through a List<T> reference reach the base methods and raise
 * nothing. Add, AddRange, Remove, RemoveAll and Clear all go through Insert or RemoveAt, so each
 * element gets its own events.
 */
using System;
using System.Collections.Generic;

namespace CommClassLib.Utils
{
  /// <summary>
  /// Коллекция с событиями
  /// </summary>
  /// <typeparam name="T">тип элемента коллекции</typeparam>
  public class ObservableList<T> : List<T>, IObservableList<T>
    {
        #region Collection<T> simulation
        public new T this[int key]
        {
            get { return base[key]; }
            set
            {
                // Removed and Added fire before the store, so handlers still find the old value at
                // that index.
                OnRemoved(key, base[key]);
                OnAdded(key, value);
                base[key] = value;
            }
        }
        #region Insert

        public virtual new void Add(T item) => Insert(Count, item);

        public new void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }

        public virtual new void Insert(int index, T item)
        {
            base.Insert(index, item);
            OnAdded(index, item);
        }

        #endregion
        #region RmoveMethods
        public virtual new void Remove(T item)
        {
            int index = IndexOf(item);
            if (index > -1) RemoveAt(index);
        }

        public virtual new void RemoveAt(int index)
        {
            // The element is read before removal so Removed can report it with its former index.
            var item = this[index];
            base.RemoveAt(index);
            OnRemoved(index, item);
        }

        public virtual new void RemoveAll(Predicate<T> predicate)
        {
            // FindAll collects the matches first, so the loop does not walk the list it shrinks;
            // each Remove deletes the first equal element, one per match, duplicates included.
            var items = FindAll(predicate);
            for (int i = 0; i < items.Count; i++)
                Remove(items[i]);
        }

        public virtual new void Clear()
        {
            // Removing from the end means each Removed event reports index Count - 1 and no
            // remaining element shifts.
            while (Count > 0)
                RemoveAt(Count - 1);
        }
        #endregion
        #endregion

        #region Events

        public event CollectionHandler Changed;

        protected virtual void OnAdded(int index, T item)
        {
            var arg = new CollectionArgs(index, item);
            Added?.Invoke(this, arg);
            Changed?.Invoke(this, arg);
        }

        public event CollectionHandler Added;

        protected virtual void OnRemoved(int index, T item)
        {
            var arg = new CollectionArgs(index, item);
            Removed?.Invoke(this, arg);
            Changed?.Invoke(this, arg);
        }

        public event CollectionHandler Removed;

        #endregion
    }
}
