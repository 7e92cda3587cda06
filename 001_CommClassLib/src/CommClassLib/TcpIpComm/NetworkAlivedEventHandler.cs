/*
 * Delegate for network-alive notifications carrying only plain EventArgs, no details.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void NetworkAlivedEventHandler(object sender, EventArgs e);
}
