/*
 * Delegate signature for handlers that receive a sender and ResultArgs.
 */
namespace CommClassLib.Utils
{
    public delegate void ResultHandler(object sender, ResultArgs e);
}
