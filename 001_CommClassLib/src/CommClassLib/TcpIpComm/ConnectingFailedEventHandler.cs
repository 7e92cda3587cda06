/*
 * Delegate for connect-failure notifications carrying only plain EventArgs, no details.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void ConnectingFailedEventHandler(object sender, EventArgs e);
}
