/*
 * Declares a packed six-byte settings block: four bytes of alarm relay usage followed by two bytes
 * of external key assignment.
 */
using CommClassLib.Reflection;
using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /////////////////////////////////////////////////////////////////////

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CcmPartSettingsV2
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4), attrFieldObj(enum_ccm_settings_identity.ALARM_RELAY)]
            public byte[] alam_relay_usage;

            /// <summary>
            /// Starts at offset 4 and must hold exactly two elements to marshal.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2), attrFieldObj(enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)]
            public byte[] external_keys_assignment;
        }
    }
}
