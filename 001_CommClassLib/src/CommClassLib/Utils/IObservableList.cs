/*
 * Read-only indexed list contract that reports Added, Removed and Changed events through
 * CollectionHandler with CollectionArgs.
 */
namespace CommClassLib.Utils
{
    public interface IObservableList<T>
    {
        int Count
        {
            get;
        }

        /// <summary>
        /// The indexer is get-only, so the interface offers no way to replace items.
        /// </summary>
        T this[int key]
        {
            get;
        }

        event CollectionHandler Added;
        event CollectionHandler Removed;
        event CollectionHandler Changed;
    }
}
