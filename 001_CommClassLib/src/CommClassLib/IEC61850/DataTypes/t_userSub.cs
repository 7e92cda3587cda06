using System;
using System.Runtime.InteropServices;

namespace CommClassLib.IEC61850.DataTypes
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_userSub
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_subCommands
    {
    }
}
