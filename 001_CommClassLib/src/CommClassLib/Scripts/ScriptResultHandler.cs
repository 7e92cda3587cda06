/*
 * Delegate signature for handlers that receive a sender and ScriptResultArgs.
 */
namespace CommClassLib.Scripts
{
    public delegate void ScriptResultHandler(object sender, ScriptResultArgs e);
}
