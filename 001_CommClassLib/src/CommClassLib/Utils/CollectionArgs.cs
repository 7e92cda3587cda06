/*
 * Delegate signature for handlers that receive a sender and CollectionArgs.
 */
namespace CommClassLib.Utils
{
    public delegate void CollectionHandler(object sender, CollectionArgs e);
}
