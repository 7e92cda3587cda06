/*
 * Delegate for disconnect notifications carrying only plain EventArgs, no details.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void DisconnectedEventHandler(object sender, EventArgs e);
}
