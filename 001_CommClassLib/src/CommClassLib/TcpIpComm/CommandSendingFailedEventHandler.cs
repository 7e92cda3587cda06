/*
 * Delegate for send-failure notifications whose payload is only plain EventArgs.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void CommandSendingFailedEventHandler(object sender, EventArgs e);
}
