/*
 * Delegate signature for handlers that receive a sender and CommandEventArgs.
 */
namespace CommClassLib.TcpIpComm
{
    public delegate void CommandReceivedEventHandler(object sender, CommandEventArgs e);
}
