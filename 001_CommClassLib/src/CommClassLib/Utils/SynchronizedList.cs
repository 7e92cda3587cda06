/*
 * A list wrapper implementing IList<T> in which adding, inserting, removing, clearing and sorting
 * all take one private lock, so two such changes never run at once. Lookups, the indexer, Count
 * and CopyTo go straight to the inner list. Enumeration walks a copy taken under the lock, so a
 * loop over the list is unaffected by changes made while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommClassLib.Utils
{
    public class SynchList<T> : IList<T>
    {
        object _locker = new object();
        private List<T> _list = new List<T>();


        public SynchList()
        {
            _list = new List<T>();
        }

        public void Sort(Comparison<T> comparer)
        {
            lock(_locker)
            {
                _list.Sort(comparer);
            }
        }

        public int FindIndex(Predicate<T> match)
        {
            return _list.FindIndex(match);
        }
        public bool Exists(Predicate<T> match)
        {
            return _list.Exists(match);
        }

        public void AddRange(IEnumerable<T> _collection)
        {
            // A null collection is ignored rather than passed to List.AddRange.
            if(_collection != null)
            lock (_locker)
            {
                _list.AddRange(_collection);
            }
        }
        
        public void Add(T _value)
        {
            lock (_locker)
            {
                _list.Add(_value);
            }
        }

        public T this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                _list[index] = value;
            }
        }

        public void Clear()
        {
            lock (_locker)
            {
                _list.Clear();
            }
        }

        public bool Contains(T _value)
        {
            return _list.Contains(_value);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
             _list.CopyTo(array,arrayIndex);
        }

        public bool Remove(T item)
        {
            lock (_locker)
            {
                return _list.Remove(item);
            }
        }

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_locker)
            { 
            // The copy is made while holding _locker, so no locked writer can change _list partway
            // through the copy.
            return (IEnumerator<T>)new List<T>(_list).GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator delegates to the generic one, so it also walks a
            // snapshot.
            return (System.Collections.IEnumerator)GetEnumerator();
        }

        public int IndexOf(T _value)
        {
            return _list.IndexOf(_value);
        }

        public void Insert(int _index, T _value)
        {
            lock (_locker)
            {
                _list.Insert(_index, _value);
            }
        }

        public void RemoveAt(int _index)
        {
            lock (_locker)
            {
                _list.RemoveAt(_index);
            }
        }

        public T[] ToArray()
        {
            // An empty list yields null, not an empty array, so callers must check for null.
            T[] array = null;

            int _size = this.Count;
            if (_size > 0)
            {
                array = new T[_size];

                lock (_locker)
                {
                    for (int i = 0; i < _size; i++)
                    {
                        // Each element goes through the indexer, e.g. three items copy indices 0,
                        // 1 and 2 into a new three-slot array.
                        array[i] = this[i];
                    }
                }
            }

            return array;
        }
    }
}
