/*
 * Delegate signature for handlers that receive a sender and ClientEventArgs.
 */
namespace CommClassLib.TcpIpComm
{
    public delegate void ClientDisconnectedEventHandler(object sender, ClientEventArgs e);
}
