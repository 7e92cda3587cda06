/*
 * Event-argument type that carries no data beyond EventArgs itself.
 */
using System;

namespace ClassLib.Events
{
    public class TstEvArgs : EventArgs
    {
    }
}
