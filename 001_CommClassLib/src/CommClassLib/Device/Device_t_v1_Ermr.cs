/*
 * Declares a one-field packed settings block tagged DEV_TYPE. Its size equals the underlying size
 * of t_erm_type_enum.
 */
using CommClassLib.Reflection;
using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ErmPartSettingsV1
        {
            /// <summary>
            /// тип устройства
            /// </summary>
            [attrFieldObj(enum_erm_settings_identity.DEV_TYPE)]
            public t_erm_type_enum erm_type;
        }
    }
}
