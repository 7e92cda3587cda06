/*
 * Wraps an existing array and raises Setted with the index, old and new value when an element is
 * written through the indexer.
 */
namespace CommClassLib.Utils
{
    /// <summary>
    /// Массив с событием изменения элемента
    /// </summary>
    /// <typeparam name="T">тип змлемента</typeparam>
    public class ObservableArray<T>
    {
        #region Fields

        /// <summary>
        /// The array passed in is kept itself, so writes through ToArray or the caller's array
        /// raise no event.
        /// </summary>
        protected readonly T[] InnerArray;

        #endregion

        #region Properties

        public int Length => InnerArray.Length;

        public T[] ToArray()
        {
            return InnerArray;
        }

        public T this[int key]
        {
            get { return InnerArray[key]; }
            set
            {
                var vOld = InnerArray[key];
                var vNew = value;
                // Skipped only when both values are non-null and Equal; if either is null the
                // event fires, even for null over null.
                if ((vOld != null && vNew != null) && vOld.Equals(vNew)) return;
                InnerArray[key] = vNew;
                OnSetted(key, vOld, vNew);
            }
        }

        #endregion

        #region Events

        protected virtual void OnSetted(int index, T o, T n)
        {
            var arg = new CollectionSetArgs<int, T>(index, o, n);
            Setted?.Invoke(this, arg);
        }

        public event CollectionSetHandler<T> Setted;

        #endregion

        #region Constructer

        public ObservableArray(T[] array) => InnerArray = array;

        #endregion
    }
}
