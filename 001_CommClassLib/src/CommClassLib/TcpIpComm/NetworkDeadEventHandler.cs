/*
 * Delegate for network-dead notifications carrying only plain EventArgs, no details.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void NetworkDeadEventHandler(object sender, EventArgs e);
}
