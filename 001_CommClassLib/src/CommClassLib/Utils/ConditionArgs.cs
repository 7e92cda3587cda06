/*
 * Delegate signature for handlers that receive a sender and ConditionArgs.
 */
namespace CommClassLib.Utils
{
    public delegate void ConditionHandler(object sender, ConditionArgs e);
}
