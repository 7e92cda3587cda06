/*
 * Extends Dictionary so that writes through its own indexer raise Setted with the key, the
 * previous value and the new value, but only when the key is new or the stored value changes. Add,
 * Remove and the base-class indexer raise no event.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Utils;

namespace CommClassLib.Utilities
{
    /// <summary>
    /// 在集合发生改变后引发 Setted 事件的 Dictionary。
    /// </summary>
    /// <typeparam name="TKey">要使用的键的类型。</typeparam>
    /// <typeparam name="TValue">要使用的值的类型。</typeparam>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// 添加或修改键中的值后引发的事件。
        /// </summary>
        public event CollectionSetHandler<TKey, TValue> Setted;

        /// <summary>
        /// 获取、设置字典项。
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        new public TValue this[TKey key]
        {
            get
            {
                return base[key];
            }
            set
            {
                TValue new_value = value;
                TValue old_value = default(TValue);

                // For a missing key, TryGetValue leaves old_value at default, so the event reports
                // default as the old value.
                bool exists = base.TryGetValue(key, out old_value);

                // object.Equals copes with null on either side, and assigning an equal value
                // stores and raises nothing.
                if (!exists || !object.Equals(old_value, new_value))
                {
                    base[key] = value;
                    this.OnSetted(key, old_value, new_value);
                }
            }
        }
        protected virtual void OnSetted(TKey key, TValue o, TValue n)
        {
            if (this.Setted != null)
                this.Setted(this, new CollectionSetArgs<TKey, TValue>(key, o, n));
        }
    }
}
