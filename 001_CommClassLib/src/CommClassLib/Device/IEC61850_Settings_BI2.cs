/*
 * Wraps one COMTRADE oscillography settings block that may be in either of two binary versions,
 * and gives callers a single v2-shaped view of it. TryParse picks the version by comparing the raw
 * buffer length with each struct's marshalled size, stores the struct in the inherited Data, and
 * records the version in ch (1 or 2, 0 when nothing is loaded). Every property switches on ch: for
 * v2 it reads or writes the stored struct directly, and for v1 it remaps channel group indices and
 * converts each channel's Edge field between its single-flag v1 form and the 32-bit v2 mask.
 * Properties return placeholder values and setters do nothing while ch is 0.
 */
using CommClassLib.Reflection;
using CommClassLib.Utils;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device
{
	/// <summary>
	/// Handles only the COMTRADE settings type; the version-independent plumbing (Data, ch,
	/// VersionClasses, settings_type) lives in Controller_61850_Settings.
	/// </summary>
	public class Controller_61850_Comtrade_Settings : Controller_61850_Settings
	{
		/// <summary>
		/// Starts with ch = 0 so every accessor behaves as empty until data is loaded, and
		/// registers both struct versions, v2 first, in the inherited VersionClasses list.
		/// </summary>
		public Controller_61850_Comtrade_Settings()
		{
			ch = 0;
			settings_type = BI2_settings_types.SETTINGS_TYPE_COMTRADE;
			VersionClasses.Add(typeof(t_comtrade_v2_settings));
			VersionClasses.Add(typeof(t_comtrade_v1_settings));
		}

		/// <summary>
		/// Runs the default constructor first so the version list is registered; if the buffer
		/// matches neither size, the instance stays empty with ch = 0.
		/// </summary>
		public Controller_61850_Comtrade_Settings(byte[] data) : this()
		{
			TryParse(data);
		}
		/// <summary>
		/// Stores a ready-made v2 struct and marks it as version 2 so accessors cast Data to the
		/// right type.
		/// </summary>
		public Controller_61850_Comtrade_Settings(t_comtrade_v2_settings _cmtrd) : this()
		{
			Data = _cmtrd;
			ch = 2;
		}
		public Controller_61850_Comtrade_Settings(t_comtrade_v1_settings _cmtrd) : this()
		{
			Data = _cmtrd;
			ch = 1;
		}
		private enum _cmtrd_type
		{
			_none,
			_v1,
			_v2
		}
		/// <summary>
		/// Version is decided purely by length: the buffer is marshalled as v2 only to measure
		/// Marshal.SizeOf, and only an exact length match is accepted, then the same test is
		/// repeated for v1. Because v2 is tried first, a buffer whose length fits v2 is never read
		/// as v1. Returns false for null or for any other length, leaving the existing Data and ch
		/// untouched.
		/// </summary>
		public override bool TryParse(byte[] data)
		{
			bool res = false;

			if (data != null)
			{
				t_comtrade_v2_settings st_v2 = (t_comtrade_v2_settings)CommonUtils.MarshallArrayToStruct(data, typeof(t_comtrade_v2_settings));
				int len = Marshal.SizeOf(st_v2);
				if (data.Length == len) //v2
				{
					// Marshals the buffer a second time to produce the struct that is actually
					// stored.
					Set((t_comtrade_v2_settings)CommonUtils.MarshallArrayToStruct(data, typeof(t_comtrade_v2_settings)));
					res = true;
				}
				else
				{
					t_comtrade_v1_settings st_v1 = (t_comtrade_v1_settings)CommonUtils.MarshallArrayToStruct(data, typeof(t_comtrade_v1_settings));
					len = Marshal.SizeOf(st_v1);
					if (data.Length == len)//v1
					{
						Set((t_comtrade_v1_settings)CommonUtils.MarshallArrayToStruct(data, typeof(t_comtrade_v1_settings)));
						res = true;
					}

				}
			}
			return res;
		}
		/// <summary>
		/// Overloads keep Data and ch in step; setting Data without updating ch would make the
		/// accessors cast to the wrong struct type.
		/// </summary>
		public void Set(t_comtrade_v2_settings _publisher)
		{
			Data = _publisher;
			ch = 2;
		}
		public void Set(t_comtrade_v1_settings _publisher)
		{
			Data = _publisher;
			ch = 1;
		}
		public override object Get()
		{
			return Data;
		}

		/// <summary>
		/// Widens a v1 channel: an Edge of exactly 1 becomes the all-ones mask 0xFFFFFFFF, and any
		/// other value, including 2, becomes 0.
		/// </summary>
		private t_comtrade_osc_channels_v2_settings ConvertChanel_V1toV2(t_comtrade_osc_channels_settings v1_ch)
		{
			t_comtrade_osc_channels_v2_settings ret_val = new t_comtrade_osc_channels_v2_settings();
			ret_val.ChannelsMask = v1_ch.ChannelsMask;
			ret_val.Type = v1_ch.Type;
			if (v1_ch.Edge == 1) ret_val.Edge = 0xFFFFFFFF; else ret_val.Edge = 0x0;
			return ret_val;
		}
		/// <summary>
		/// Narrows a v2 channel: any nonzero Edge becomes 1, so a partial mask such as 0x00000004
		/// round-trips through v1 as 0xFFFFFFFF.
		/// </summary>
		private t_comtrade_osc_channels_settings ConvertChanel_V2toV1(t_comtrade_osc_channels_v2_settings v2_ch)
		{
			t_comtrade_osc_channels_settings ret_val = new t_comtrade_osc_channels_settings();
			ret_val.ChannelsMask = v2_ch.ChannelsMask;
			ret_val.Type = v2_ch.Type;
			if (v2_ch.Edge != 0x0) ret_val.Edge = 1; else ret_val.Edge = 0x0;
			return ret_val;
		}

		/// <summary>
		/// For ch 0 the getter returns a fresh one-element array, so callers always receive a
		/// non-null array.
		/// </summary>
		public char[] ID_station
		{
			get
			{
				if (ch == 1)
				{
					return ((t_comtrade_v1_settings)Data).ID_station;
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).ID_station;
				}
				else return new char[1];
			}
			// Writes only to the version currently selected by ch; with ch 0 the value is
			// discarded.
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).ID_station = value;
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).ID_station = value;
				}
			}
		}
		public char[] ID_device
		{
			get
			{
				if (ch == 1)
				{
					return ((t_comtrade_v1_settings)Data).ID_device;
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).ID_device;
				}
				else return new char[1];
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).ID_device = value;
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).ID_device = value;
				}
			}
		}
		public char[] ID_panel
		{
			get
			{
				if (ch == 1)
				{
					return ((t_comtrade_v1_settings)Data).ID_panel;
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).ID_panel;
				}
				else return new char[1];
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).ID_panel = value;
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).ID_panel = value;
				}
			}
		}
		public char[] ID_fsk_division
		{
			get
			{
				if (ch == 1)
				{
					return ((t_comtrade_v1_settings)Data).ID_fsk_division;
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).ID_fsk_division;
				}
				else return new char[1];
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).ID_fsk_division = value;
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).ID_fsk_division = value;
				}
			}
		}
		/// <summary>
		/// Exposes channels in v2 form for both versions; the per-group properties below address
		/// the same slots by name.
		/// </summary>
		public t_comtrade_osc_channels_v2_settings[] Channels
		{
			get
			{
				if (ch == 1)
				{
					// A v1 block is converted into a new 16-element array, filling only as many
					// leading slots as the v1 array holds and leaving the rest at default; edits
					// to the returned array do not reach Data, so changes must go back through the
					// setter.
					t_comtrade_osc_channels_v2_settings[] ret = new t_comtrade_osc_channels_v2_settings[16];
					for (int i = 0; i < ((t_comtrade_v1_settings)Data).Channels.Length; i++)
					{
						ret[i] = ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[i]);
					}
					return ret;
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels;
				}
				else return new t_comtrade_osc_channels_v2_settings[1];
			}
			// For v1 the incoming array must hold at least as many entries as the v1 channel
			// array, since each v1 slot i is overwritten from value[i] after Edge narrowing.
			set
			{
				if (ch == 1)
				{
					for (int i = 0; i < ((t_comtrade_v1_settings)Data).Channels.Length; i++)
					{
						((t_comtrade_v1_settings)Data).Channels[i] = ConvertChanel_V2toV1(value[i]);
					}
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels = value;
				}
			}
		}
		/// <summary>
		/// XmlIgnore keeps these per-group aliases out of XML output, since the same slots are
		/// already serialized through Channels. This group is v1 slot 4 and v2 slot 0.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_rx_cmd_1_32
		{
			get
			{
				if (ch == 1)
				{
					return ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[4]);
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[0];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).Channels[4] = ConvertChanel_V2toV1(value);
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[0] = value;
				}
			}
		}
		/// <summary>
		/// The 33–64 groups exist only in v2 (here slot 1); for v1 the getter returns a default
		/// channel and the setter ignores the value.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_rx_cmd_33_64
		{
			get
			{
				if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[1];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[1] = value;
				}
			}
		}
		/// <summary>
		/// v1 slot 5, v2 slot 2.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_tx_cmd_1_32
		{
			get
			{
				if (ch == 1)
				{
					return ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[5]);
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[2];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).Channels[5] = ConvertChanel_V2toV1(value);
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[2] = value;
				}
			}
		}
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_tx_cmd_33_64
		{
			get
			{
				if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[3];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[3] = value;
				}
			}
		}
		/// <summary>
		/// v1 slot 2, v2 slot 4.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_phy_in_1_32
		{
			get
			{
				if (ch == 1)
				{
					return ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[2]);
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[4];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).Channels[2] = ConvertChanel_V2toV1(value);
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[4] = value;
				}
			}
		}
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_phy_in_33_64
		{
			get
			{
				if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[5];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[5] = value;
				}
			}
		}
		/// <summary>
		/// v1 slot 3, v2 slot 6.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_phy_out_1_32
		{
			get
			{
				if (ch == 1)
				{
					return ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[3]);
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[6];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).Channels[3] = ConvertChanel_V2toV1(value);
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[6] = value;
				}
			}
		}
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_phy_out_33_64
		{
			get
			{
				if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[7];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[7] = value;
				}
			}
		}

		/// <summary>
		/// v1 slot 0, v2 slot 8.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_virt_in_1_32
		{
			get
			{
				if (ch == 1)
				{
					return ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[0]);
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[8];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).Channels[0] = ConvertChanel_V2toV1(value);
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[8] = value;
				}
			}
		}
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_virt_in_33_64
		{
			get
			{
				if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[9];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[9] = value;
				}
			}
		}
		/// <summary>
		/// v1 slot 1, v2 slot 10.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_virt_out_1_32
		{
			get
			{
				if (ch == 1)
				{
					return ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[1]);
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[10];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).Channels[1] = ConvertChanel_V2toV1(value);
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[10] = value;
				}
			}
		}
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_virt_out_33_64
		{
			get
			{
				if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[11];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[11] = value;
				}
			}
		}
		/// <summary>
		/// v1 slot 6, v2 slot 12, the highest index the named properties touch in either version.
		/// </summary>
		[XmlIgnore]
		public t_comtrade_osc_channels_v2_settings ch_signals
		{
			get
			{
				if (ch == 1)
				{
					return ConvertChanel_V1toV2(((t_comtrade_v1_settings)Data).Channels[6]);
				}
				else if (ch == 2)
				{
					return ((t_comtrade_v2_settings)Data).Channels[12];
				}
				else return new t_comtrade_osc_channels_v2_settings();
			}
			set
			{
				if (ch == 1)
				{
					((t_comtrade_v1_settings)Data).Channels[6] = ConvertChanel_V2toV1(value);
				}
				if (ch == 2)
				{
					((t_comtrade_v2_settings)Data).Channels[12] = value;
				}
			}
		}
		/// <summary>
		/// Delegates to the stored struct's own isNotNull for the active version; with ch 0 the
		/// result is false.
		/// </summary>
		public override bool IsNotNull()
		{
			bool ret_val = false;

			if (ch != 0)
			{
				if (ch == 2)
				{
					t_comtrade_v2_settings data = (t_comtrade_v2_settings)this.Data;
					return data.isNotNull();
				}
				if (ch == 1)
				{
					t_comtrade_v1_settings data = (t_comtrade_v1_settings)this.Data;
					return data.isNotNull();
				}
			}


			return ret_val;
		}
		/// <summary>
		/// MemberwiseClone copies ch and the Data reference, and Data is then replaced with the
		/// struct's DeepCopy for the active version so the clone does not share channel arrays with
		/// this instance. With ch 0 the shallow clone is returned as is.
		/// </summary>
		public override object DeepCopy()
		{
			Controller_61850_Comtrade_Settings ret_val = (Controller_61850_Comtrade_Settings)this.MemberwiseClone();
			if (ch != 0)
			{
				if (ch == 2)
				{
					ret_val.Data = ((t_comtrade_v2_settings)this.Data).DeepCopy();
				}
				if (ch == 1)
				{
					ret_val.Data = ((t_comtrade_v1_settings)this.Data).DeepCopy();
				}
				//Проверки на мусор
				int er = 0;
				// Each comparison that finds the same reference on both sides increments er, and
				// any hit makes the copy fail with an exception instead of returning.
				if ((object)ret_val.ch_phy_in_1_32 == (object)this.ch_phy_in_1_32)
				{
					er++;
				}
				if (ret_val.Channels == this.Channels)
				{
					er++;
				}
				if ((object)ret_val.Channels[0].ChannelsMask == (object)this.Channels[0].ChannelsMask)
				{
					er++;
				}

				if (er > 0) throw new ArgumentException("Equal links", "Controller_61850_Comtrade_Settings");
			}
			return ret_val;
		}
	}

}
