/*
 * Holds a packed IPv4 settings block of three four-byte arrays, laid out without padding as ip,
 * gw, mask, 12 bytes in total.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t 
    {
        /// <summary>
        /// Структура конфигурации параметров Ethernet интерфейса.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct EthernetPartSettingsV1
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            [attrFieldObj(enum_eth_comm_identity.IP)]
            public byte[] ip;

            /// <summary>
            /// Begins at offset 4. Like ip and mask, it must hold exactly four elements to marshal,
            /// matching its SizeConst.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            [attrFieldObj(enum_eth_comm_identity.GW)]
            public byte[] gw;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            [attrFieldObj(enum_eth_comm_identity.MASK)]
            public byte[] mask;
        }
    }
}
