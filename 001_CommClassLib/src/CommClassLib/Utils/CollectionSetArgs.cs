/*
 * Two delegates overloaded by type-parameter count; the one-parameter form fixes the key type to
 * int.
 */
namespace CommClassLib.Utils
{
    public delegate void CollectionSetHandler<T>(object sender, CollectionSetArgs<int, T> e);
    public delegate void CollectionSetHandler<TKey, TValue>(object sender, CollectionSetArgs<TKey, TValue> e);
}
