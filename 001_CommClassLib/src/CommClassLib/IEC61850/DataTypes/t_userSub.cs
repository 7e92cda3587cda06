/*
 * Fixed-layout structs mirroring a device's GOOSE subscription tables: a subscription record, a
 * path to a data element inside a subscription, and a command record that embeds two such paths.
 * Sequential layout with Pack = 1 places fields back to back without padding, so the offset
 * comments hold and the structs marshal to 398, 8 and 22 bytes. Plain assignment copies the value
 * fields but leaves the arrays shared between copies, so each struct has a DeepCopy.
 */
using System;
using System.Runtime.InteropServices;

namespace CommClassLib.IEC61850.DataTypes
{
    /// <summary>
    /// Подписка на GOOSE (таблица подписок устройства, 32 записи)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_userSub
    {
        public UInt32 cnfgRev;// 0
        /// <summary>
        /// бит 0 - подписка используется
        /// </summary>
        public byte state;// 4
        public UInt16 appID;// 5
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] dst_mac;// 7
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public char[] goCBref;// 13
        /// <summary>
        /// Under the default ANSI character set each char marshals as one byte. That is why goID
        /// starts at 13 + 256 = 269 and the struct ends at 269 + 129 = 398. Each array should hold
        /// exactly SizeConst elements for the marshaled layout to match these offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]
        public char[] goID;// 269     // 398

        public t_userSub DeepCopy()
        {
            // Assigning this copies the numbers, and the three arrays are then replaced by clones.
            // A null array stays null.
            t_userSub copyObj = this;
            if (dst_mac != null) copyObj.dst_mac = (byte[])dst_mac.Clone();
            if (goCBref != null) copyObj.goCBref = (char[])goCBref.Clone();
            if (goID != null) copyObj.goID = (char[])goID.Clone();
            return copyObj;
        }
    }

    /// <summary>
    /// Путь к элементу данных в подписке
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_pathInSub
    {
        public byte subNum;// 0
        public byte activLvlCount;// 1
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] levelNum;// 2     // 8

        public t_pathInSub DeepCopy()
        {
            t_pathInSub copyObj = this;
            if (levelNum != null) copyObj.levelNum = (byte[])levelNum.Clone();
            return copyObj;
        }
    }

    /// <summary>
    /// Команда по подписке (таблица команд устройства, 256 записей)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_subCommands
    {
        public byte type;// 0
        public byte slotNum;// 1
        public byte numTX;// 2
        public byte value;// 3
        public UInt16 quality;// 4
        public t_pathInSub valuePath;// 6
        public t_pathInSub qualityPath;// 14     // 22

        public t_subCommands DeepCopy()
        {
            t_subCommands copyObj = this;
            // Each nested path owns a levelNum array, so the paths are deep-copied too. With plain
            // assignment both commands would edit the same arrays.
            copyObj.valuePath = valuePath.DeepCopy();
            copyObj.qualityPath = qualityPath.DeepCopy();
            return copyObj;
        }
    }
}
