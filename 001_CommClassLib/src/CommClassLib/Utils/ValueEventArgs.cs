/*
 * Generic delegate whose payload is ValueEventArgs of the same T.
 */
namespace CommClassLib.Utils
{
    public delegate void ValueEventHandler<T>(object sender, ValueEventArgs<T> e);
}
