/*
 * Lays out the binary images of receiver and transmitter settings blocks as structs with Pack = 1
 * sequential layout, so each field sits at a fixed byte offset with no padding and the marshaller
 * can copy them directly to and from raw byte buffers. Several versioned variants of the HF and
 * digital blocks differ in which leading fields they carry, which nested settings type they embed
 * and how large the reserve area is. Fields carrying attrFieldObj tags are tied to identity enum
 * values used by the reflection helpers, and the trailing crc is tagged separately.
 */
using CommClassLib.Reflection;
using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
	public partial class Device_t
	{
		/// <summary>
		/// Backed by byte so a field of this type takes exactly one byte inside a packed struct.
		/// </summary>
		public enum transl_dir_t : byte
		{
			TRANSL_DIR_NONE = 0,
			TRANSL_DIR_DGTL_CH1 = 1,
			TRANSL_DIR_DGTL_CH2 = 2
		}
		/// <summary>
		/// Combined RX/TX HF block whose identity tags all come from
		/// enum_rxtx_hf_settings_identity, unlike the versioned structs below, which take LOCATION
		/// from CommonPartSettingsEnum and the command and alarm tags from
		/// enum_one_for_all_settings_identity.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rxtx_hf_settings_struct
		{
			/// <summary>
			/// First two bytes of every block in this file, ahead of all other fields.
			/// </summary>
			public ushort dev_version;
			[MarshalAs(UnmanagedType.Struct)]
			public t_profile_exe_pa_struct profile_exe_pa;

			[attrFieldObj(enum_rxtx_hf_settings_identity.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_hf_sett_t rx_tx_hf;
			/// <summary>
			/// ByValArray means the array is marshalled inline as exactly 88 bytes; an array of
			/// another length will not marshal.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
			[attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_rxtx_hf_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_rxtx_hf_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;
			/// <summary>
			/// Last field, so it occupies the final two bytes of the packed image.
			/// </summary>
			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}

		/// <summary>
		/// Version 000 of the HF receiver block, the only HF variant that has fault_scenario
		/// between profile_exe_pa and location_in_cbnt.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rx_hf_settings_struct_v000
		{
			public ushort dev_version;
			[MarshalAs(UnmanagedType.Struct)]
			public t_profile_exe_pa_struct profile_exe_pa;
			/// <summary>
			/// One byte at the offset just after profile_exe_pa; later HF versions leave it out,
			/// which shifts every following field down by one byte.
			/// </summary>
			[attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
			public byte fault_scenario;
			[attrFieldObj(CommonPartSettingsEnum.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_hf_sett_t_v000 rx_tx_hf;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
			[attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;

			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}

		/// <summary>
		/// Version 001 drops both profile_exe_pa and fault_scenario, so location_in_cbnt follows
		/// dev_version directly.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rx_hf_settings_struct_v001
		{
			public ushort dev_version;
			[attrFieldObj(CommonPartSettingsEnum.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_hf_sett_t_v001 rx_tx_hf;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
			[attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;
			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}

		/// <summary>
		/// Version 002 restores profile_exe_pa but keeps the v001 nested HF settings and has no
		/// fault_scenario.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rx_hf_settings_struct_v002
		{
			public ushort dev_version;
			[MarshalAs(UnmanagedType.Struct)]
			public t_profile_exe_pa_struct profile_exe_pa;
			[attrFieldObj(CommonPartSettingsEnum.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_hf_sett_t_v001 rx_tx_hf;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
			[attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;
			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}

		/// <summary>
		/// Version 000 of the digital receiver block, with the same leading layout as the HF v000
		/// block but an embedded rx_tx_dgtl_sett_t_v000.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rx_dgtl_settings_struct_v000
		{
			public ushort dev_version;
			[MarshalAs(UnmanagedType.Struct)]
			public t_profile_exe_pa_struct profile_exe_pa;
			[attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
			public byte fault_scenario;
			[attrFieldObj(CommonPartSettingsEnum.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_dgtl_sett_t_v000 rx_tx_dgtl;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
			[attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;
			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}

		/// <summary>
		/// Digital v001 drops profile_exe_pa and fault_scenario and enlarges the reserve from 88 to
		/// 114 bytes.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rx_dgtl_settings_struct_v001
		{
			public ushort dev_version;
			[attrFieldObj(CommonPartSettingsEnum.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_dgtl_sett_t_v001 rx_tx_dgtl;
			/// <summary>
			/// Marshalled inline as exactly 114 bytes, 26 more than the v000 digital reserve.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 114)]
			[attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;
			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}

		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rx_dgtl_settings_struct_v002
		{
			public ushort dev_version;
			[MarshalAs(UnmanagedType.Struct)]
			public t_profile_exe_pa_struct profile_exe_pa;
			[attrFieldObj(CommonPartSettingsEnum.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_dgtl_sett_t_v001 rx_tx_dgtl;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 114)]
			[attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;
			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}
		/// <summary>
		/// Same layout as digital v002 except that the embedded settings type is
		/// rx_tx_dgtl_sett_t_v003.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_rx_dgtl_settings_struct_v003
		{
			public ushort dev_version;
			[MarshalAs(UnmanagedType.Struct)]
			public t_profile_exe_pa_struct profile_exe_pa;
			[attrFieldObj(CommonPartSettingsEnum.LOCATION)]
			public byte location_in_cbnt;
			[MarshalAs(UnmanagedType.Struct)]
			public rx_tx_dgtl_sett_t_v003 rx_tx_dgtl;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 114)]
			[attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
			public byte[] reserve;
			[attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
			public byte cmds_process_scenario;
			[attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
			public uint global_alrm_sett;
			[attrFieldIgnoreWhenCompare(true)]
			public UInt16 crc;
		}
		#region Test structure
		/// <summary>
		/// Packed to 19 bytes: seven ushorts take 14, the state array 4 and flags 1.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_test_struct
		{
			public ushort active_phase_ms;
			public ushort passive_phase_ms;
			public ushort period_change_phase_cnt_ms;
			public ushort ms;
			public ushort duration_s;
			public ushort duration_cnt_s;
			public ushort nbr;
			/// <summary>
			/// Fixed four-byte array marshalled inline between nbr and flags.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public byte[] state;
			public byte flags;
		}
		#endregion
		/// <summary>
		/// Pairs a 32-bit voltage reading in millivolts with a SysPwrState_TypeDef state, with no
		/// padding between them.
		/// </summary>
		[Serializable]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct t_sys_cntrl_pwr_state
		{
			public UInt32 voltage_in_mV;
			public SysPwrState_TypeDef state;
		}
	}
}
