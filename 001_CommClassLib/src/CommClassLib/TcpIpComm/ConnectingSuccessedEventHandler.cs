/*
 * Delegate for connect-success notifications carrying only plain EventArgs, no details.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void ConnectingSuccessedEventHandler(object sender, EventArgs e);
}
