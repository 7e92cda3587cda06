/*
 * Delegate for sent notifications whose payload is only plain EventArgs.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void CommandSentEventHandler(object sender, EventArgs e);
}
