/*
 * Mirrors the binary firmware header kept in the header areas, packed byte-for-byte with Pack = 1
 * so it can be marshalled to and from raw bytes. The three sector arrays are marshalled as fixed
 * 16-element blocks.
 */
using System;
using CommClassLib.Utils;
using System.Runtime.InteropServices;

namespace CommClassLib.Bootload
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public  struct t_header_struct
    {
        public byte AppType;
        public byte DevType;
        public byte DevSubType;

        public UInt16 Version;
        [MarshalAs(UnmanagedType.Struct)]
        public sCP56 Date;

        public byte SectorCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public uint[] SectorOffSet;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public uint[] SectorSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public uint[] SectorCRC;

        public byte AppArea2Start;

        public UInt16 crc16;
    }
}
