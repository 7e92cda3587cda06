/*
 * Declares the LPA state identifiers, a hardware calibration block and a settings block inside
 * Device_t. Both structs use sequential layout with one-byte packing, so their byte images follow
 * field order with no padding. Each field is tagged through attrFieldObj with an identifier from
 * its own enum: t_lpa_work_manager_settings_nt_enum for the calibration pair and
 * enum_lpa_work_manager_identity for the settings.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Device;
using CommClassLib.Reflection;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
	    #region Линейный порогово-адаптивный усилитель. Состояния
        /// <summary>
        /// Values run implicitly from U_0 = 0 to Flags = 12; for example, Freq is 8. Adding or
        /// moving an entry renumbers every entry after it.
        /// </summary>
        public enum LpaWorkManagerStates_Desc
        {
            ////////////////////////////////////////////////////////////////
            U_0,
            U_in,
            U_LPA,
            I_LPA,
            R_LPA,

            U_LF,
            I_LF,
            R_LF,

            Freq,

            Tempr,

            TX_state,
            State,
            Flags
        };
        #endregion
		#region Линейный порогово-адаптивный усилитель. Настройки HWR
        /// <summary>
        /// Two four-byte floats, 8 bytes in all, with U_LPA_coeff at offset 0 and I_LPA_coeff at
        /// offset 4.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartHWRParametrsV1
        {
            [attrFieldObj(t_lpa_work_manager_settings_nt_enum.U_LPA_coeff)]
            public float U_LPA_coeff;

            [attrFieldObj(t_lpa_work_manager_settings_nt_enum.I_LPA_coeff)]
            public float I_LPA_coeff;
        }
        #endregion
		
		#region Линейный порогово-адаптивный усилитель. Параметры
		/// <summary>
        /// Описание параметров работы данной серии устройств.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartSettingsV1
        {
            /////////////////////////////////////////////////////////////
            /// <summary>
            /// Коффи. пересчета отношения выходных токов каналов в вых. ток (ток "летящий")
            /// </summary>
			[attrFieldObj(enum_lpa_work_manager_identity.U_LF_COEFF_1)]
            public float U_LF_coeff_1;
			[attrFieldObj(enum_lpa_work_manager_identity.U_LF_COEFF_2)]
            public float U_LF_coeff_2;
			
			[attrFieldObj(enum_lpa_work_manager_identity.I_LF_COEFF)]
            public float I_LF_coeff;

			[attrFieldObj(enum_lpa_work_manager_identity.I_LF_COEFF_0)]
            public float I_LF_coeff_0;
			
			/// <summary>
			/// U_in_coeff and U_in_coeff_0 follow the four LF coefficients, at offsets 16 and 20.
			/// </summary>
			[attrFieldObj(enum_lpa_work_manager_identity.U_IN_COEFF)]
            public float U_in_coeff;

			[attrFieldObj(enum_lpa_work_manager_identity.U_IN_COEFF_0)]
            public float U_in_coeff_0;
			
			/// <summary>
			/// After six floats (24 bytes), DDS_freq sits at offset 24. With the one-byte
			/// LF_version at offset 28, the struct is 29 bytes, since Pack = 1 adds no trailing
			/// padding.
			/// </summary>
			[attrFieldObj(enum_lpa_work_manager_identity.DDS_FREQ)]
            public UInt32 DDS_freq;
			
            /// <summary>
            /// версия платы ЛФ
            /// </summary>
			[attrFieldObj(enum_lpa_work_manager_identity.LF_VERSION)]
            public LF_block_ver_core_part_t LF_version;
        };
		
        /// <summary>
        /// версии платы ЛФ
        /// </summary>
        public enum LF_block_ver_core_part_t : byte
        {
            /// <summary>
            /// стандартная (для КСЗ)
            /// </summary>
            USK_190_023_00 = 0,

            /// <summary>
            /// ток ограничен 1 А
            /// </summary>
            USK_190_023_00_01 = 1,

            /// <summary>
            /// ток ограничен 1.5 А
            /// </summary>
            USK_190_023_00_02 = 2,
        }
		#endregion
    }
}
