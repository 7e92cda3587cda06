/*
 * Keeps values of type T keyed by a uint ID wrapped in DataStorageKey. Set, Get, ToArray and
 * ClearStorage take the same lock, while Contains and the Storage property read the dictionary
 * directly without it.
 */
using System;
using System.Collections.Generic;

namespace CommClassLib.Device {
    /// <summary>
    /// Keys compare by their id through default struct equality, so two keys built from the same
    /// uint address the same entry.
    /// </summary>
    public struct DataStorageKey {
        private uint id;
        public DataStorageKey(uint _id) {
            id = _id;
        }
        public uint ID {
            get { return id; }
        }
    }
    public class DeviceDataStorage<T> {
        private Dictionary<DataStorageKey, T> storage = new Dictionary<DataStorageKey, T>();
        private Object _locker = new Object();
        public DeviceDataStorage() {
        }
        /// <summary>
        /// Добавляет или обновляет данные для определённого ключа
        /// </summary>
        public void Set(DataStorageKey _key, T Value) {
            lock (_locker) {
                if (storage.ContainsKey(_key)) {
                    storage[_key] = Value;
                } else {
                    storage.Add(_key, Value);
                }
            }
        }
        /// <summary>
        /// Returns default(T) for a missing key; for a reference type that is null, which cannot be
        /// told apart from a stored null.
        /// </summary>
        public T Get(DataStorageKey _key) {
            lock (_locker) {
                if (storage.ContainsKey(_key))
                    return (storage[_key]);
                else
                    return default(T);
            }
        }
        /// <summary>
        /// Copies the values into a new array while holding the lock, in the dictionary's
        /// enumeration order.
        /// </summary>
        public Array ToArray() {
            List<T> array = new List<T>();
            lock (_locker) {
                foreach (DataStorageKey key in storage.Keys) {
                    array.Add(storage[key]);
                }
            }
            return array.ToArray();
        }
        public bool Contains(DataStorageKey _key) => storage.ContainsKey(_key);
        public void ClearStorage() {
            lock (_locker) {
                storage.Clear();
            }
        }
        /// <summary>
        /// Returns the dictionary itself, so changes made through it affect this storage.
        /// </summary>
        public Dictionary<DataStorageKey, T> Storage { get { return storage; } }
    }
}
