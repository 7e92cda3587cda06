/*
 * Holds a device's IEC 61850 server common settings in one of two layouts, the v2 structure or an
 * older one. Its properties branch on ch: 2 for v2, 1 for the older layout and 0 when nothing is
 * loaded. Settings arrive as a binary image through TryParse, from XML through the base
 * TryDeserialize, or as a structure given to a constructor or Set; the base loader tries the
 * registered layouts in order and derives ch from each one's position. Members that one layout
 * lacks read as zero-filled defaults and ignore writes.
 */
using CommClassLib.Utils;
namespace CommClassLib.Device
{
    public class Controller_61850_Server_Common_Settings : Controller_61850_Settings
    {
        byte[] mas = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_server61850_settings_v2))];

        #region constructors
        /// <summary>
        /// Newest layout first: the base TryDeserialize sets ch to Count minus the position, so v2
        /// at position 0 becomes ch 2 and the older layout at position 1 becomes ch 1.
        /// </summary>
        public Controller_61850_Server_Common_Settings() : base()
        {
            VersionClasses.Add(typeof(Device_t.t_server61850_settings_v2));
            VersionClasses.Add(typeof(Device_t.t_server61850_settings));
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850;
        }

        /// <summary>
        /// Input that matches neither layout size leaves ch at 0.
        /// </summary>
        public Controller_61850_Server_Common_Settings(byte[] data) : this()
        {
            TryParse(data);
        }

        public Controller_61850_Server_Common_Settings(Device_t.t_server61850_settings_v2 _cnfg) : this()
        {
            Data = _cnfg;
            ch = 2;
        }

        public Controller_61850_Server_Common_Settings(Device_t.t_server61850_settings _cnfg) : this()
        {
            Data = _cnfg;
            ch = 1;
        }
        #endregion constructors

        /// <summary>
        /// Picks the layout by exact byte length, trying v2 first. Null or any other length returns
        /// false and leaves the current Data and ch as they were.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool result = false;
            if (data != null)
            {
                var cnfgStructureSize = CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_settings_v2));
                int cnfgStructureSizeByte = System.Runtime.InteropServices.Marshal.SizeOf(cnfgStructureSize);
                if (data.Length == cnfgStructureSizeByte)
                {

                    Set((Device_t.t_server61850_settings_v2)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_settings_v2)));
                    ch = 2;
                    result = true;
                }
                else
                {//Try old version
                    var cnfgStructureSize_old = CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_settings));
                    int cnfgStructureSizeByte_old = System.Runtime.InteropServices.Marshal.SizeOf(cnfgStructureSize_old);
                    if (data.Length == cnfgStructureSizeByte_old)
                    {
                        Set((Device_t.t_server61850_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_settings)));
                        ch = 1;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces Data and ch together; every property relies on this to cast Data correctly.
        /// </summary>
        public void Set(Device_t.t_server61850_settings_v2 _cnfg)
        {
            Data = _cnfg;
            ch = 2;
        }

        public void Set(Device_t.t_server61850_settings _cnfg)
        {
            Data = _cnfg;
            ch = 1;
        }

        public override object Get()
        {
            return Data;
        }

        #region attributes
        /// <summary>
        /// Only v2 has flags. In other states the getter returns a new 4-byte zero array that is
        /// not stored, and writes are ignored.
        /// </summary>
        public byte[] flags
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_settings_v2)Data).flags;
                }
                else
                    return new byte[4];
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_settings_v2).flags = value;
                }
            }
        }

        /// <summary>
        /// The same setting under two field names: iec61850_namCmd in the older layout and
        /// namCmd_inputs in v2. The default is a 64-byte zero array.
        /// </summary>
        public byte[] namCmd_inputs
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_settings)Data).iec61850_namCmd;
                }
                else if (ch == 2)
                {
                    return ((Device_t.t_server61850_settings_v2)Data).namCmd_inputs;
                }
                else
                    return new byte[64];
            }
            set
            {
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_settings).iec61850_namCmd = value;
                }
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_settings_v2).namCmd_inputs = value;
                }
            }
        }
        /// <summary>
        /// Only v2 has this member; otherwise the getter returns a new 64-byte zero array and
        /// writes are ignored.
        /// </summary>
        public byte[] namCmd_outputs
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_settings_v2)Data).namCmd_outputs;
                }
                else
                    return new byte[64];
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_settings_v2).namCmd_outputs = value;
                }
            }
        }

        /// <summary>
        /// Named iec61850_iedName in the older layout and iedName in v2. Reads as 32 zero bytes
        /// when nothing is loaded.
        /// </summary>
        public byte[] iedName
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_settings)Data).iec61850_iedName;
                }
                else if (ch == 2)
                {
                    return ((Device_t.t_server61850_settings_v2)Data).iedName;
                }
                else
                    return new byte[32];
            }
            set
            {
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_settings).iec61850_iedName = value;
                }
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_settings_v2).iedName = value;
                }
            }
        }
        /// <summary>
        /// Both layouts carry timezone. It reads as 0 when nothing is loaded, and writes are then
        /// dropped.
        /// </summary>
        public int timezone
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_settings)Data).timezone;
                }
                else if (ch == 2)
                {
                    return ((Device_t.t_server61850_settings_v2)Data).timezone;
                }
                else
                    return new int();
            }
            set
            {
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_settings).timezone = value;
                }
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_settings_v2).timezone = value;
                }
            }
        }
        #endregion attributes

        /// <summary>
        /// False with ch 0; otherwise the loaded structure's own isNotNull decides.
        /// </summary>
        public override bool IsNotNull()
        {
            bool result = false;
            if (ch != 0)
            {
                if (ch == 2)
                {
                    Device_t.t_server61850_settings_v2 _tmp = (Device_t.t_server61850_settings_v2)Data;
                    return _tmp.isNotNull();
                }
                if (ch == 1)
                {
                    Device_t.t_server61850_settings _tmp = (Device_t.t_server61850_settings)Data;
                    return _tmp.isNotNull();
                }
            }
            return result;
        }

        /// <summary>
        /// Asks the loaded structure for its IED name. Only when nothing is loaded does it return
        /// the fixed default string.
        /// </summary>
        public string GetIEDName()
        {
            string result = "KEDR2_RXTX_";
            if (ch != 0)
            {
                if (ch == 2)
                {
                    Device_t.t_server61850_settings_v2 _tmp = (Device_t.t_server61850_settings_v2)Data;
                    return _tmp.GetIEDName();
                }
                if (ch == 1)
                {
                    Device_t.t_server61850_settings _tmp = (Device_t.t_server61850_settings)Data;
                    return _tmp.GetIEDName();
                }
            }
            return result;
        }

        /// <summary>
        /// Clones the controller shallowly, then replaces Data with the structure's own DeepCopy.
        /// It compares the copy's iedName and namCmd_inputs with the original's using == on byte
        /// arrays, which compares references, and checks timezone with ReferenceEquals. It throws
        /// ArgumentException if any comparison matches. With ch 0 no checks run and Data stays
        /// shared.
        /// </summary>
        public override object DeepCopy()
        {
            var pes = (Controller_61850_Server_Common_Settings)MemberwiseClone();
            if (ch != 0)
            {
                if (ch == 2)
                {
                    pes.Data = ((Device_t.t_server61850_settings_v2)Data).DeepCopy();
                }
                else if (ch == 1)
                {
                    pes.Data = ((Device_t.t_server61850_settings)Data).DeepCopy();
                }
                int i = 0;
                if (pes.iedName == iedName)
                {
                    i++;
                }
                if (pes.namCmd_inputs == namCmd_inputs)
                {
                    i++;
                }
                if (ReferenceEquals(pes.timezone, timezone))
                {
                    i++;
                }
                if (i > 0)
                    throw new System.ArgumentException("Equal links", "Controller_61850_Server_Common_Settings");
            }
            return pes;
        }
    }
}
