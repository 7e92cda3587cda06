/*
 * Generic delegate whose payload is ChangedEventArgs of the same T.
 */
namespace CommClassLib.Utils
{
    public delegate void ChangedEventHandler<T>(object sender, ChangedEventArgs<T> e);
}
