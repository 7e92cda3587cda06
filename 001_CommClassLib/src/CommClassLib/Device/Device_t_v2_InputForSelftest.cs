/*
 * Declares the packed settings block for input self-testing, holding the period field
 * slftst_period_ms, and the identifiers for the self-test states.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
		#region Автотестирование входов. Параметры
        /// <summary>
        /// The only field is a ushort tagged SLFTST_PERIOD, so its range is 0 to 65535 and the
        /// marshaled size is 2 bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct InputSelftestPartSettingsV1
        {
            ////////////////////////////////////////////////////////////////

            [attrFieldObj(t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD)]
            public ushort slftst_period_ms;
        }

        /// <summary>
        /// Перечисление ids в текущей пользовательской структуре.
        /// </summary>
        public enum InputForSelftestStates_Desc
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
            /// Comes after FLAGS0 through FLAGS32, so its value is 33, the same number
            /// BINARY_INDICATION has among the input state scan identifiers.
            /// </summary>
            BIN_ERR_INDI
        }

        #endregion
    }
}
