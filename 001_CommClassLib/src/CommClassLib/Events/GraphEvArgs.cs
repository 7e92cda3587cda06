using System;

namespace CommClassLib.Events
{
    public class GraphEvArgs : EventArgs
    {
    }
}
