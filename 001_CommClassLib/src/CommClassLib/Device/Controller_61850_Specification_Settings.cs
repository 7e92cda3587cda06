/*
 * Wraps a device specification settings record that exists in two binary layouts, v1 and v2. The
 * record is held in the inherited Data, and ch records which layout is active (1 or 2). TryParse
 * picks the layout whose marshalled size equals the buffer length. The typed properties cast Data
 * according to ch, return fallback values and ignore writes when the active layout lacks the
 * field. DeepCopy clones the wrapper and the record and refuses a copy that still shares storage
 * with the original. GetOutputNum and GetDirKeyIndex read the v2 dir_keys_cmd table with 1-based
 * indexes.
 */
using System;
using CommClassLib.Utils;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    public class Controller_61850_Specification_Settings : Controller_61850_Settings
    {
        /// <summary>
        /// Runs the parameterless setup first, then parses. If the length matches neither layout,
        /// ch and Data stay as the constructors left them.
        /// </summary>
        public Controller_61850_Specification_Settings(byte[] data) : this()
        {
            TryParse(data);
        }
        /// <summary>
        /// Registers both layout types in the inherited VersionClasses list, v2 before v1, and
        /// marks the settings type as the device specification.
        /// </summary>
        public Controller_61850_Specification_Settings()
        {
            VersionClasses.Add(typeof(Device_t.t_specification_settings_v2));
            VersionClasses.Add(typeof(Device_t.t_specification_settings_v1));
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC;
        }

        /// <summary>
        /// ch has to match the record's type, because every accessor below casts Data according to
        /// ch.
        /// </summary>
        public Controller_61850_Specification_Settings(Device_t.t_specification_settings_v1 _settings) : this()
        {
            ch = 1;
            Data = _settings;
        }
        public Controller_61850_Specification_Settings(Device_t.t_specification_settings_v2 _settings) : this()
        {
            ch = 2;
            Data = _settings;
        }

        /// <summary>
        /// Tries v2 first, then v1, each time comparing data.Length with the size of that layout.
        /// For example, a buffer exactly as long as the v2 layout ends with ch set to 2. A null
        /// buffer, or a length matching neither layout, returns false and leaves the current record
        /// in place.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool res = false;
            if (data != null)
            {
                Device_t.t_specification_settings_v2 t_prod = (Device_t.t_specification_settings_v2)
                                                             CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_specification_settings_v2));
                // Marshal.SizeOf gives the unmanaged size of the layout, which depends only on the
                // type, so the first marshalled instance only serves to measure it.
                int struct_size = Marshal.SizeOf((t_prod));
                if (data.Length == struct_size)
                {
                    Set((Device_t.t_specification_settings_v2)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_specification_settings_v2)));
                    res = true;
                }
                else
                {
                    Device_t.t_specification_settings_v1 t_committed = (Device_t.t_specification_settings_v1)
                                                                       CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_specification_settings_v1));
                    struct_size = Marshal.SizeOf((t_committed));
                    if (data.Length == struct_size)
                    {
                        Set((Device_t.t_specification_settings_v1)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_specification_settings_v1)));
                        res = true;
                    }
                }
            }
            return res;
        }
        private void Set(Device_t.t_specification_settings_v2 _publisher)
        {
            Data = _publisher;
            ch = 2;
        }
        private void Set(Device_t.t_specification_settings_v1 _publisher)
        {
            Data = _publisher;
            ch = 1;
        }
        public override object Get()
        {
            return Data;
        }
        /// <summary>
        /// Each field property casts Data by ch. For a ch other than 1 or 2 the getter returns 0 or
        /// a newly allocated array (3 keys, 6 phy entries or 8 command bytes), and the setter does
        /// nothing.
        /// </summary>
        public uint status
        {
            get
            {
                if (ch == 1)
                    return ((Device_t.t_specification_settings_v1)Data).status;
                else if (ch == 2)
                    return ((Device_t.t_specification_settings_v2)Data).status;
                else
                    return 0;
            }
            // The setters use 'as', so if Data is not of the type that ch names, the member access
            // throws NullReferenceException. The getters' direct casts throw InvalidCastException
            // in the same situation.
            set
            {
                if(ch == 1)
                    (Data as Device_t.t_specification_settings_v1).status = value;
                if(ch == 2)
                    (Data as Device_t.t_specification_settings_v2).status = value;
            }
        }
        public uint[] mm_keys
        {
            get 
            {
                if (ch == 1)
                    return ((Device_t.t_specification_settings_v1)Data).mm_keys;
                else if (ch == 2)
                    return ((Device_t.t_specification_settings_v2)Data).mm_keys;
                else
                    return new uint[3];
            }
            set 
            {
                if (ch == 1)
                    (Data as Device_t.t_specification_settings_v1).mm_keys = value;
                if (ch == 2)
                    (Data as Device_t.t_specification_settings_v2).mm_keys = value;
            }
        }
        public byte mm_count
        {
            get 
            {
                if (ch == 1)
                    return ((Device_t.t_specification_settings_v1)Data).mm_count;
                else if (ch == 2)
                    return ((Device_t.t_specification_settings_v2)Data).mm_count;
                else
                    return 0;
            }
            set 
            {
                if (ch == 1)
                    (Data as Device_t.t_specification_settings_v1).mm_count = value;
                if (ch == 2)
                    (Data as Device_t.t_specification_settings_v2).mm_count = value;
            }
        }
        public byte erm_count
        {
            get 
            {
                if (ch == 1)
                    return ((Device_t.t_specification_settings_v1)Data).erm_count;
                else if (ch == 2)
                    return ((Device_t.t_specification_settings_v2)Data).erm_count;
                else 
                    return 0;
            }
            set 
            {
                if (ch == 1)
                    (Data as Device_t.t_specification_settings_v1).erm_count = value;
                if (ch == 2)
                    (Data as Device_t.t_specification_settings_v2).erm_count = value;
            }
        }
        /// <summary>
        /// dir_keys exists only in the v2 layout. A v1 record reads as 0 and ignores writes.
        /// </summary>
        public byte dir_keys
        {
            get
            {
                if (ch == 2)
                    return ((Device_t.t_specification_settings_v2)Data).dir_keys;
                else
                    return (0);
            }
            set
            {
                if (ch == 2)
                    (Data as Device_t.t_specification_settings_v2).dir_keys = value;
            }
        }
        public Device_t.t_device_phy_settings [] phy{
            get 
            {
                if (ch == 1)
                    return ((Device_t.t_specification_settings_v1)Data).phy;
                else if (ch == 2)
                    return ((Device_t.t_specification_settings_v2)Data).phy;
                else
                    return new Device_t.t_device_phy_settings[6];
            }
            set
            {
                if (ch == 1)
                    (Data as Device_t.t_specification_settings_v1).phy = value;
                if (ch == 2)
                    (Data as Device_t.t_specification_settings_v2).phy = value;
            }
        } 
        /// <summary>
        /// For a v1 record each read returns a new zeroed 8-byte array, so writing into the
        /// elements of that array changes nothing stored.
        /// </summary>
        public byte[] dir_keys_cmd
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_specification_settings_v2)Data).dir_keys_cmd;
                }
                else
                    return new byte[8];
            }
            set
            {
                if (ch == 2)
                    (Data as Device_t.t_specification_settings_v2).dir_keys_cmd = value;
            }
        }
        /// <summary>
        /// Gives true only when ch selects a layout and that record's own isValid check passes. Any
        /// other ch gives false.
        /// </summary>
        public override bool IsNotNull()
        {
            bool result = false;
            if (ch != 0)
            {
                if (ch == 2)
                {
                    Device_t.t_specification_settings_v2 t_committed = (Device_t.t_specification_settings_v2)Data;
                    return t_committed.isValid();
                }
                else if (ch == 1)
                {
                    Device_t.t_specification_settings_v1 t_committed = (Device_t.t_specification_settings_v1)Data;
                    return t_committed.isValid();
                }
            }
            return result;
        }

        /// <summary>
        /// MemberwiseClone copies the wrapper's fields, and Data is then replaced with the active
        /// layout's own DeepCopy. For any other ch the clone keeps the Data reference from the
        /// member-wise copy.
        /// </summary>
        public override object DeepCopy()
        {
            Controller_61850_Specification_Settings tmp = (Controller_61850_Specification_Settings)this.MemberwiseClone();
            if (ch != 0)
            {
                if (ch == 2)
                {
                    tmp.Data = (Data as Device_t.t_specification_settings_v2).DeepCopy();
                }
                else
                    if (ch == 1)
                    {
                        tmp.Data = (Data as Device_t.t_specification_settings_v1).DeepCopy();
                    }
            }
            // Test to equal ref links
            int str_equal_cnt = 0;
            if ((Object)tmp.status == (Object)this.status)
            {
                str_equal_cnt++;
            }
            if (tmp.mm_keys == this.mm_keys)
            {
                str_equal_cnt++;            
            }
            if (tmp.phy == this.phy)
            {
                str_equal_cnt++;
            }
            if ((Object)tmp.phy[0].model_num == (Object)this.phy[0].model_num)
            {
                str_equal_cnt++;
            }
            if(str_equal_cnt > 0)
                throw new ArgumentException("Equal links", "Controller_61850_Specification_Settings");
            return tmp;
        }
        /// <summary>
        /// index is 1-based: GetOutputNum(1) reads dir_keys_cmd[0], and 0 or a negative index
        /// returns 0. With a v1 record, indexes 1 to 8 read the zeroed fallback array and give 0.
        /// </summary>
        public int GetOutputNum(int index)
        {
            if (index > 0)
                return dir_keys_cmd[index-1];
            else
                return 0;
        }
        /// <summary>
        /// Returns which occurrence, counting from 1, the command at the 1-based index is among the
        /// equal commands before it. For example, with dir_keys_cmd starting {3,5,3} and index 3,
        /// the value is 3 and ret starts at 1. Position 0 matches and position 1 does not, so the
        /// result is 2. An index of 0 or less returns 0.
        /// </summary>
        public int GetDirKeyIndex(int index)
        {
            int ret = 0;
            if (index > 0)
            {
                // first element
                ret++;
                for (int i=0; i<index-1;i++)
                {
                    if(dir_keys_cmd[i]==dir_keys_cmd[index-1])
                        ret++;
                }
            }
            return ret;
        }
        private enum _settings_type{_none, _v1, _v2, }
    }
}
