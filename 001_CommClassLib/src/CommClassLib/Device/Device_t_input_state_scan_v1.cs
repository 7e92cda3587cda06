/*
 * Declares two things inside Device_t: the state identifiers for input state scanning and a packed
 * settings block of two per-input tables. The block uses sequential layout with one-byte packing,
 * so its bytes follow field order with no padding: 64 UInt16 values of Anti_bounce_period_ms, then
 * 64 of Disa_period_ms, 256 bytes in all.
 */
using CommClassLib.Reflection;
using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
		#region Состояния. Состояния
        /// <summary>
        /// Перечисление ids в текущей пользовательской структуре.
        /// </summary>
        public enum InputStateScanStates_Desc
        {
            ////////////////////////////////////////////////////////////////
            FLAGS0,
            FLAGS1,
            FLAGS2,
            FLAGS3,
            FLAGS4,
            FLAGS5,
            FLAGS6,
            FLAGS7,
            FLAGS8,
            FLAGS9,
            FLAGS10,
            FLAGS11,
            FLAGS12,
            FLAGS13,
            FLAGS14,
            FLAGS15,
            FLAGS16,
            FLAGS17,
            FLAGS18,
            FLAGS19,
            FLAGS20,
            FLAGS21,
            FLAGS22,
            FLAGS23,
            FLAGS24,
            FLAGS25,
            FLAGS26,
            FLAGS27,
            FLAGS28,
            FLAGS29,
            FLAGS30,
            FLAGS31,
            FLAGS32,
            /// <summary>
            /// Follows FLAGS32, so its value is 33. The thirty-three FLAGS entries take 0 through
            /// 32, and inserting another FLAGS entry shifts this value.
            /// </summary>
            BINARY_INDICATION,
        }
        #endregion
		#region Состояния. Параметры
        /// <summary>
        /// Each field carries an attrFieldObj tag with a t_input_state_scan_settings_nt_enum
        /// identifier. Byte offsets follow declaration order, so reordering the fields moves
        /// Disa_period_ms away from offset 128.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct InputStateScanPartSettingsV1

        {
            ////////////////////////////////////////////////////////////////
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64), attrFieldObj(t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD)]
            public UInt16[] Anti_bounce_period_ms;

            /// <summary>
            /// Starts at byte offset 128, right after the 64 two-byte antibounce entries. As with
            /// the array above, marshaling requires exactly 64 elements here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64), attrFieldObj(t_input_state_scan_settings_nt_enum.DISA_PERIOD)]
            public UInt16[] Disa_period_ms;

        }
        #endregion
    }

}
