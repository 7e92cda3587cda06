/*
 * Three event-argument types that carry no data beyond their type.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public class ClientEventArgs : EventArgs
    {
    }

    public class CommandEventArgs : EventArgs
    {
    }

    public class ServerEventArgs : EventArgs
    {
    }
}
