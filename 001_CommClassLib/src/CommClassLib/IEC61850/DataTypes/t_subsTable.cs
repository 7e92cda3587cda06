using System;
using System.Runtime.InteropServices;


namespace CommClassLib.IEC61850.DataTypes
{
    /// <summary>
    /// Packed layout; when marshalled, the arrays must hold exactly 32 and 256 entries, and crc
    /// follows them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_subsTable
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        /// <summary>
        /// Подписки на внешние события
        /// </summary>
        public t_userSub[] subscriptions;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        /// <summary>
        /// Список команд по подпискам
        /// </summary>
        public t_subCommands[] commands;
        /// <summary>
        /// CRC для таблицы
        /// </summary>
        public UInt16 crc;
    }

}
