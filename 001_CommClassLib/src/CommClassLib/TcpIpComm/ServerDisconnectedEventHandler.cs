/*
 * Delegate signature for handlers that receive a sender and ServerEventArgs.
 */
namespace CommClassLib.TcpIpComm
{
    public delegate void ServerDisconnectedEventHandler(object sender, ServerEventArgs e);
}
