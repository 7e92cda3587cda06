/*
 * Declares a serializable struct carrying one block address, a 16-bit length and a byte payload;
 * the outer class has only an empty constructor.
 */
using System;

using CommClassLib.Device;

namespace CommClassLib.Device.DevDataTypes.CommonDev.SettingsNewType.General
{
    public class SerializeCommonSettings
    {
        [Serializable]
        public struct SerializableCommonStruct
        {
            public byte block_addr;
            public UInt16 length;

            public byte[] data;
        }

        public SerializeCommonSettings()
        {
        }
    }
}
