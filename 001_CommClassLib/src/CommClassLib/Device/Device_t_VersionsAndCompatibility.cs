/*
 * Keeps per-device version records and answers compatibility and address queries for the shared
 * Device_t instance. Firmware, hardware and supported-link-version payloads are parsed into
 * dictionaries keyed by device address, and the lookups return "N/A" or 0 when nothing was stored.
 * The structure version stored for an address decides which versioned settings array the RX HF
 * getters and setters use, and static tables of accepted versions per device type are checked
 * against it. Address lists come from the cabinet network spec, and a lock-guarded singleton
 * provides the instance.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;

namespace CommClassLib.Device
{
	// Establish the common structure of all the devices

	public partial class Device_t
	{
		/// <summary>
		/// The specific-settings version recorded for _addr (0, 1 or 2) chooses the target array,
		/// and val must be the matching struct type or the cast throws. The index is _addr minus
		/// EVENT_MM_KEY_FAIL, so _addr must not be below that base. An unknown address or any other
		/// version stores nothing.
		/// </summary>
		public void SetRxHfSettingsObj(byte _addr, object val)
		{
			if (this.DictBlockStructureVersion.ContainsKey(_addr))
			{
				if (this.DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
				{
					dev_rx_hf_v000_settings[_addr - EVENT_MM_KEY_FAIL] = (t_rx_hf_settings_struct_v000)val;
				}
				else if (this.DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
				{
					dev_rx_hf_v001_settings[_addr - EVENT_MM_KEY_FAIL] = (t_rx_hf_settings_struct_v001)val;
				}
				else if (this.DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
				{
					dev_rx_hf_v002_settings[_addr - EVENT_MM_KEY_FAIL] = (t_rx_hf_settings_struct_v002)val;
				}
			}
		}

		public object GetRxHfSettingsObj(byte _addr)
		{
			// This one-byte zero array is returned when _addr has no recorded structure version or
			// its version is not 0 to 2, so callers must check the type before casting.
			object _obj = new byte[1] { 0x00 };

			if (this.DictBlockStructureVersion.ContainsKey(_addr))
			{
				if (this.DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
				{
					_obj = dev_rx_hf_v000_settings[_addr - EVENT_MM_KEY_FAIL];
				}
				else if (this.DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
				{
					_obj = dev_rx_hf_v001_settings[_addr - EVENT_MM_KEY_FAIL];
				}
				else if (this.DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
				{
					_obj = dev_rx_hf_v002_settings[_addr - EVENT_MM_KEY_FAIL];
				}
			}

			return _obj;
		}

		/// <summary>
		/// An entry is stored only when the payload parses, replacing any earlier entry for that
		/// address. A failed parse leaves the previous record untouched.
		/// </summary>
		public void FirmwareVersionRead(byte to_device, byte[] data)
		{
			FirmwareVersion item = new FirmwareVersion(data);

			if (item.IsParsed)
			{
				if (BlocksFirmwareDict.ContainsKey(to_device))
				{
					BlocksFirmwareDict[to_device] = item;
				}
				else
				{
					BlocksFirmwareDict.Add(to_device, item);
				}

			}
		}
		public void ClearFirmwareDict()
		{
			BlocksFirmwareDict.Clear();
		}
		/// <summary>
		/// Returns true exactly when a parsed firmware record exists for the address.
		/// </summary>
		public bool IsFirmwareWasRead(byte to_device)
		{
			bool res = false;

			if (BlocksFirmwareDict.ContainsKey(to_device))
			{
				res = true;
			}

			return res;
		}
		/// <summary>
		/// This and the next two getters return "N/A" when FirmwareVersionRead has not stored a
		/// record for the address.
		/// </summary>
		public string GetFirmwareVerString(byte to_device)
		{
			if (BlocksFirmwareDict.ContainsKey(to_device))
			{
				return BlocksFirmwareDict[to_device].FWstring;
			}
			else return "N/A";
		}
		public string GetOffFirmwareVerString(byte to_device)
		{
			if (BlocksFirmwareDict.ContainsKey(to_device))
			{
				return BlocksFirmwareDict[to_device].OffFWstring;
			}
			else return "N/A";
		}
		public string GetFirmwareBuildFolderString(byte to_device)
		{
			if (BlocksFirmwareDict.ContainsKey(to_device))
			{
				return BlocksFirmwareDict[to_device].BuildFolderString;
			}
			else return "N/A";
		}


		/// <summary>
		/// Works like FirmwareVersionRead: only a parsed payload is stored, as an insert or a
		/// replacement keyed by address.
		/// </summary>
		public void HardwareVersionRead(byte to_device, byte[] data)
		{
			HardwareVersion item = new HardwareVersion(data);

			if (item.IsParsed)
			{
				if (BlocksHardwareDict.ContainsKey(to_device))
				{
					BlocksHardwareDict[to_device] = item;
				}
				else
				{
					BlocksHardwareDict.Add(to_device, item);
				}

			}
		}
		public void ClearHardwareDict()
		{
			BlocksHardwareDict.Clear();
		}
		public bool IsHardwareWasRead(byte to_device)
		{
			bool res = false;

			if (BlocksHardwareDict.ContainsKey(to_device))
			{
				res = true;
			}

			return res;
		}
		public string GetHardwareVerString(byte to_device)
		{
			if (BlocksHardwareDict.ContainsKey(to_device))
			{
				return BlocksHardwareDict[to_device].HWVersionString;
			}
			else return "N/A";
		}
		public string GetHardwareRendString(byte to_device)
		{
			if (BlocksHardwareDict.ContainsKey(to_device))
			{
				return BlocksHardwareDict[to_device].HWRenditionString;
			}
			else return "N/A";
		}

		/// <summary>
		/// Returns 0 when no record exists, which cannot be told apart from a stored version of 0;
		/// use IsHardwareWasRead to check.
		/// </summary>
		public byte GetHardwareVersion(byte to_device)
		{
			if (BlocksHardwareDict.ContainsKey(to_device))
			{
				return BlocksHardwareDict[to_device].HWVersion;
			}
			else return 0;
		}
		public UInt16 GetHardwareRendition(byte to_device)
		{
			if (BlocksHardwareDict.ContainsKey(to_device))
			{
				return BlocksHardwareDict[to_device].HWRendition;
			}
			else return 0;
		}

		/// <summary>
		/// With no record, a new default HardwareVersion is returned and nothing is added to the
		/// dictionary.
		/// </summary>
		public HardwareVersion GetHardwareVersionItem(byte to_device)
		{
			if (BlocksHardwareDict.ContainsKey(to_device))
			{
				return BlocksHardwareDict[to_device];
			}
			else return new HardwareVersion();
		}



		/// <summary>
		/// Stores the parsed supported link version per address on the same insert-or-replace rule
		/// as the firmware and hardware readers.
		/// </summary>
		public void SupportedLinkVerRead(byte to_device, byte[] data)
		{
			SupportedLinkVersion item = new SupportedLinkVersion(data);

			if (item.IsParsed)
			{
				if (SupportedLinkVerDict.ContainsKey(to_device))
				{
					SupportedLinkVerDict[to_device] = item;
				}
				else
				{
					SupportedLinkVerDict.Add(to_device, item);
				}

			}
		}//функция чтения поддерживаемой версии протокола устройства

		public void ClearSupportedLinkVerDict()
		{
			SupportedLinkVerDict.Clear();
		}

		public bool IsSupportedLinkVerWasRead(byte to_device)
		{
			bool res = false;

			if (SupportedLinkVerDict.ContainsKey(to_device))
			{
				res = true;
			}

			return res;
		}

		/// <summary>
		/// Returns -1 when no link versions were read, or as soon as any device reports -1.
		/// Otherwise it returns 0 if at least one device reports 0, else 1. Example: results {0, 1}
		/// give 0, {1, 1} give 1, and {0, -1} give -1. For devices that do not report 0,
		/// CheckLinkCompability is called twice.
		/// </summary>
		public int CheckAllDevicesCompability(int major, int minor, int revision)
		{
			if (SupportedLinkVerDict.Count != 0)
			{
				bool _is_comp = false;
				foreach (byte dev_addr in this.SupportedLinkVerDict.Keys)
				{
					if (this.SupportedLinkVerDict[dev_addr].CheckLinkCompability(major, minor, revision) == 0)
					{
					  _is_comp = true;
					}
					else if(this.SupportedLinkVerDict[dev_addr].CheckLinkCompability(major, minor, revision) == -1)
					{
					  return -1;
					}
				}

				if(_is_comp) return 0;
				else return 1;
			}
			else return -1;
		}//контроллер совместим по версии протокола со всеми свойтройствами



		/// <summary>
		/// Copies the six shared fields; any other t_Event members keep their default values.
		/// </summary>
		public static t_Event CopyStructEvent(t_Event_simple _event_simple)
		{
			t_Event exst_info = new t_Event()
			{
				num_ev = _event_simple.num_ev,
				hb_add_ie = _event_simple.hb_add_ie,
				lb_add_ie = _event_simple.lb_add_ie,
				obj_ie = _event_simple.obj_ie,
				crc = _event_simple.crc,
				time = _event_simple.time
			};
			return exst_info;
		}



		/// <summary>
		/// Gives an empty list when the master address equals the UNSTRUCTURED type value.
		/// Otherwise it starts with the master address, appends the addresses of every type from
		/// GetDeviceTypesList, and sorts ascending. Sorting does not remove repeated addresses.
		/// </summary>
		public List<byte> GetAddrListFromNwrkSpec()
		{
			List<byte> _list = new List<byte>();

			if (MstrDevID.DevAddr != (byte)t_cbnt_ntwrk_dev_type.UNSTRUCTURED)
			{
				_list.Add(MstrDevID.DevAddr);

				List<t_cbnt_ntwrk_dev_type> _types = GetDeviceTypesList();

				foreach (var _type in _types)
				{
					_list.AddRange(GetAddrListFromNwrkSpec(_type).ToArray());
				}

				_list.Sort();
			}
			return _list;
		}

		/// <summary>
		/// Keeps units that do not have the SERVICE status bit and whose address lies in the
		/// inclusive range from GetStartAddrForDevtype to GetEndAddrForDevtype. The VALID bit is
		/// not checked here. The result is sorted ascending.
		/// </summary>
		public List<byte> GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type dev_type)
		{
			List<byte> _list = new List<byte>();

			if (this.CbntNtwrkSpec.ContainsDevType(dev_type))
			{
				t_cbnt_ntwrk_unit_spec[] cbnt_rxtx_spec = this.CbntNtwrkSpec.GetSpecUnits(dev_type);

				if (cbnt_rxtx_spec != null)
				{
					for (int i = 0; i < cbnt_rxtx_spec.Length; i++)
					{
						if ((cbnt_rxtx_spec[i].status & (uint)t_cbnt_ntwrk_unit_spec_status.UNIT_STTS_SERVICE) == 0)//bypass service spec.units
							if ((cbnt_rxtx_spec[i].dev_add >= GetStartAddrForDevtype(dev_type)) && !(cbnt_rxtx_spec[i].dev_add > GetEndAddrForDevtype(dev_type)))
							{
								_list.Add(cbnt_rxtx_spec[i].dev_add);
							}
					}
				}
			}
			_list.Sort();
			return _list;
		}//Возвращает список addr из Cbnt network Spec по типу

		/// <summary>
		/// A unit must have the VALID bit set and the SERVICE bit clear, and the subtype derived
		/// from its address must match. The master address is appended last if its type and subtype
		/// match, and the list is not sorted.
		/// </summary>
		public List<byte> GetAllAddrByTypeAndSubtype(t_cbnt_ntwrk_dev_type _dev, t_cbnt_ntwrk_dev_subtype _dev_subtype)
		{
			List<byte> _list = new List<byte>();

			t_cbnt_ntwrk_unit_spec[] dev_spec = this.CbntNtwrkSpec.GetSpecUnits(_dev);

			if (dev_spec != null)
			{
				for (int i = 0; i < dev_spec.Length; i++)
				{
					if ((dev_spec[i].status & (uint)t_cbnt_ntwrk_unit_spec_status.UNIT_STTS_VALID) != 0 && (dev_spec[i].status & (uint)t_cbnt_ntwrk_unit_spec_status.UNIT_STTS_SERVICE) == 0)
					{
						if (GetDeviceSubTypeFromDevAdd(dev_spec[i].dev_add) == _dev_subtype)
						{
							_list.Add(dev_spec[i].dev_add);
						}
					}
				}
			}

			if(CBNT_NTWRK_DEV_TYPE_GET(MstrDevID.DevAddr) == (int)_dev && GetDeviceSubTypeFromDevAdd(MstrDevID.DevAddr) == _dev_subtype)
			{
				_list.Add(MstrDevID.DevAddr);
			}

			return _list;
		}



		/// <summary>
		/// Inserts or replaces the structure version for the address. The RX HF settings accessors
		/// and the three version checks below read this entry.
		/// </summary>
		public void SetStructureVersion(byte _addr, StructuresVersion sv)
		{
			if (this.DictBlockStructureVersion.ContainsKey(_addr))
			{
				this.DictBlockStructureVersion[_addr] = sv;
			}
			else
			{
				this.DictBlockStructureVersion.Add(_addr, sv);
			}

		}


		/// <summary>
		/// The device type comes from the address. Returns true only when the address has a stored
		/// structure version and its spec version appears in the supported list for that type. A
		/// type with no list gives false.
		/// </summary>
		public bool IsStructureVersion_SpecificationVerEqual(byte _addr)
		{
			bool equal = false;

			t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_addr);

			if (this.DictBlockStructureVersion.ContainsKey(_addr))
			{
				Device_t.StructuresVersion sv = this.DictBlockStructureVersion[_addr];

				if (this.DictSupportedVersionsStruct_Specifications.ContainsKey(dev_type))
				{
					List<ushort> _support = this.DictSupportedVersionsStruct_Specifications[dev_type];

					if (_support.Contains(sv.GetSpecVer()))
					{
						equal = true;
					}
				}
			}

			return equal;
		}

		/// <summary>
		/// Same membership test against the specific-settings table. For RXTX, versions 0 to 2
		/// pass, matching the three arrays used by the RX HF settings accessors.
		/// </summary>
		public bool IsStructureVersion_SpecificSettingsVerEqual(byte _addr)
		{
			bool equal = false;
			t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_addr);

			if (this.DictBlockStructureVersion.ContainsKey(_addr))
			{
				Device_t.StructuresVersion sv = this.DictBlockStructureVersion[_addr];

				if (this.DictSupportedVersionsStruct_SpecificSettings.ContainsKey(dev_type))
				{
					List<ushort> _support = this.DictSupportedVersionsStruct_SpecificSettings[dev_type];

					if (_support.Contains(sv.GetSpecificSettingsVer()))
					{
						equal = true;
					}
				}
			}

			return equal;
		}

		/// <summary>
		/// Same membership test against the generalized-settings table, where every listed type
		/// accepts only version 0.
		/// </summary>
		public bool IsStructureVersion_GeneralizedSettingsVerEqual(byte _addr)
		{
			bool equal = false;
			t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_addr);

			if (this.DictBlockStructureVersion.ContainsKey(_addr))
			{
				Device_t.StructuresVersion sv = this.DictBlockStructureVersion[_addr];

				if (this.DictSupportedVersionsStruct_GeneralizedSettings.ContainsKey(dev_type))
				{
					List<ushort> _support = this.DictSupportedVersionsStruct_GeneralizedSettings[dev_type];

					if (_support.Contains(sv.GetGeneralizedSettingsVer()))
					{
						equal = true;
					}
				}
			}

			return equal;
		}

		/// <summary>
		/// Builds the accepted specification versions per device type. A type left out of this
		/// table fails IsStructureVersion_SpecificationVerEqual.
		/// </summary>
		private static Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> FillDictStructuresVersion_SpecificationsSupported()
		{
			Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> dict = new Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>>();
			List<ushort> listSpecVer;

			// For CCM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			listSpecVer.Add(0x0001); // v1
			dict.Add(t_cbnt_ntwrk_dev_type.CCM, listSpecVer);

			// For ERM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			listSpecVer.Add(0x0001); // v1
			dict.Add(t_cbnt_ntwrk_dev_type.ERM, listSpecVer);

			// For MM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.MM, listSpecVer);

			// For RXTX structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.RXTX, listSpecVer);

			// For COMMON structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.COMMON, listSpecVer);

			return dict;
		}
		/// <summary>
		/// Builds the accepted specific-settings versions. CCM accepts v0 and v1, RXTX accepts v0
		/// to v2, and the other types accept only v0.
		/// </summary>
		private static Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> FillDictStructuresVersion_SpecificSettingsSupported()
		{
			Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> dict = new Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>>();
			List<ushort> listSpecVer;

			// For CCM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			listSpecVer.Add(0x0001); // v1
			dict.Add(t_cbnt_ntwrk_dev_type.CCM, listSpecVer);

			// For ERM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.ERM, listSpecVer);

			// For MM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.MM, listSpecVer);

			// For RXTX structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			listSpecVer.Add(0x0001); // v1
			listSpecVer.Add(0x0002); // v2
			dict.Add(t_cbnt_ntwrk_dev_type.RXTX, listSpecVer);

			// For COMMON structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.COMMON, listSpecVer);

			return dict;
		}
		/// <summary>
		/// Builds the accepted generalized-settings versions, with v0 alone for each of the five
		/// types.
		/// </summary>
		private static Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> FillDictStructuresVersion_GeneralizedSettingsSupported()
		{
			Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> dict = new Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>>();
			List<ushort> listSpecVer;

			// For CCM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.CCM, listSpecVer);

			// For ERM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.ERM, listSpecVer);

			// For MM structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.MM, listSpecVer);

			// For RXTX structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.RXTX, listSpecVer);

			// For COMMON structure
			listSpecVer = new List<ushort>();
			listSpecVer.Add(0x0000); // v0
			dict.Add(t_cbnt_ntwrk_dev_type.COMMON, listSpecVer);

			return dict;
		}

		/// <summary>
		/// static Instance property block, returns an instance of the singleton 
		/// </summary>
		public static Device_t Instance
		{
			get
			{
				// After creation the instance is returned without taking the lock.
				if (instance != null)
					return instance;
				System.Threading.Monitor.Enter(s_lock);
				// A second check under s_lock stops two threads that both missed the fast path
				// from each creating an instance.
				if (instance == null)
				{
					Device_t temp = new Device_t();
					// Interlocked.Exchange publishes the fully built object with a full memory
					// barrier. Because of that, readers on the unlocked fast path do not see a
					// partly initialised instance.
					System.Threading.Interlocked.Exchange(ref instance, temp);
				}
				System.Threading.Monitor.Exit(s_lock);

				return instance;
			}
		}
	};
}
