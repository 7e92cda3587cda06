/*
 * Wraps the device's general configuration record, which exists in three binary layouts, v1, v2
 * and v3. The inherited ch field names the layout held in Data (1, 2 or 3, or 0 for none);
 * constructors, TryParse and the private Set overloads assign Data and ch together. Each property
 * casts Data to the layout ch names and reads or writes the matching field. It returns 0, or
 * ignores the write, when ch is 0 or that layout lacks the field. DeepCopy copies the layout
 * object through that layout's own DeepCopy.
 */
using System;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public class Controller_61850_Config_Settings : Controller_61850_Settings
    {
        /// <summary>
        /// Holds the values 0 to 2, while ch can also be 3 for the v3 layout.
        /// </summary>
        enum _config_settings_type
        {
            _none = 0,
            _v1,
            _v2,
        };

        /// <summary>
        /// Sized to the marshalled v2 layout when the object is created.
        /// </summary>
        byte[] mas = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_server61850_config_v2))];

        /// <summary>
        /// Registers the three layouts as version classes, newest first, and sets settings_type to
        /// the configuration type. ch stays 0 until data is attached.
        /// </summary>
        public Controller_61850_Config_Settings()
        {
            VersionClasses.Add(typeof(Device_t.t_server61850_config_v3));
            VersionClasses.Add(typeof(Device_t.t_server61850_config_v2));
            VersionClasses.Add(typeof(Device_t.t_server61850_config_v1));

            ch = 0;
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG;
        }
        public Controller_61850_Config_Settings(byte[] data) : this()
        {
            TryParse(data);
        }
        /// <summary>
        /// Each typed constructor stores the given layout and sets ch to its version number: 3, 2
        /// or 1.
        /// </summary>
        public Controller_61850_Config_Settings(Device_t.t_server61850_config_v3 _cnfg) : this()
        {
            Data = _cnfg;
            ch = 3;
        }
        public Controller_61850_Config_Settings(Device_t.t_server61850_config_v2 _cnfg) : this()
        {
            Data = _cnfg;
            ch = 2;

        }
        public Controller_61850_Config_Settings(Device_t.t_server61850_config_v1 _cnfg) : this()
        {
            Data = _cnfg;
            ch = 1;
        }

        /// <summary>
        /// Accepts a buffer only if its length equals the marshalled v3 size, checked first, or the
        /// v1 size. There is no v2 branch here, so v2 data enters only through its constructor.
        /// Null or any other length returns false and leaves Data and ch as they were.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool ret = false;

            if (data != null)
            {
                Device_t.t_server61850_config_v3 t3 = (Device_t.t_server61850_config_v3)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_config_v3));
                int size = System.Runtime.InteropServices.Marshal.SizeOf<Device_t.t_server61850_config_v3>(t3);
                if (data.Length == size)
                {
                    Set((Device_t.t_server61850_config_v3)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_config_v3)));
                    ret = true;
                }
                else
                {
                    Device_t.t_server61850_config_v1 t = (Device_t.t_server61850_config_v1)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_config_v1));
                    size = System.Runtime.InteropServices.Marshal.SizeOf<Device_t.t_server61850_config_v1>(t);
                    if (data.Length == size)
                    {
                        Set((Device_t.t_server61850_config_v1)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_config_v1)));
                        ret = true;
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Private helpers that let TryParse set Data and ch in one step.
        /// </summary>
        private void Set(Device_t.t_server61850_config_v3 _cnfg)
        {
            Data = _cnfg;
            ch = 3;
        }
        private void Set(Device_t.t_server61850_config_v1 _cnfg)
        {
            Data = _cnfg;
            ch = 1;
        }
        public override object Get()
        {
            return Data;
        }
        
        /// <summary>
        /// Present in all three layouts. Reads give 0 and writes are ignored while ch is 0.
        /// </summary>
        public byte type
        {
            get
            {
                if (ch == 1)
                    return ((Device_t.t_server61850_config_v1)Data).type;
                else if (ch == 2)
                    return ((Device_t.t_server61850_config_v2)Data).type;
                else if (ch == 3)
                    return ((Device_t.t_server61850_config_v3)Data).type;
                else
                    return 0;
            }
            set
            {
                if (ch == 1)
                    (Data as Device_t.t_server61850_config_v1).type = value;
                if (ch == 2)
                    (Data as Device_t.t_server61850_config_v2).type = value;
                if (ch == 3)
                    (Data as Device_t.t_server61850_config_v3).type = value;
            }
        }
        /// <summary>
        /// v3 keeps this value in its controls field, while for v2 the property reads and writes
        /// the version field. v1 has neither, so reads return 0 and writes are dropped, as they are
        /// for ch = 0.
        /// </summary>
        public UInt32 controls
        {
            get
            {
                if (ch == 2)
                    return ((Device_t.t_server61850_config_v2)Data).version;
                else if (ch == 3)
                    return ((Device_t.t_server61850_config_v3)Data).controls;
                else
                    return 0;
            }
            set
            {
                if (ch == 1)
                { }
                if (ch == 2)
                    (Data as Device_t.t_server61850_config_v2).version = value;
                if (ch == 3)
                    (Data as Device_t.t_server61850_config_v3).controls = value;
            }
        }
        /// <summary>
        /// Present in all three layouts. With ch = 0 it reads 0 and ignores writes.
        /// </summary>
        public UInt32 functions_config
        {
            get
            {
                if (ch == 1)
                    return ((Device_t.t_server61850_config_v1)Data).functions_config;
                else if (ch == 2)
                    return ((Device_t.t_server61850_config_v2)Data).functions_config;
                else if (ch == 3)
                    return ((Device_t.t_server61850_config_v3)Data).functions_config;
                else
                    return 0;
            }
            set
            {
                if (ch == 1)
                    (Data as Device_t.t_server61850_config_v1).functions_config = value;
                if (ch == 2)
                    (Data as Device_t.t_server61850_config_v2).functions_config = value;
                if (ch == 3)
                    (Data as Device_t.t_server61850_config_v3).functions_config = value;
            }
        }

        /// <summary>
        /// Uses the same per-layout dispatch as functions_config, with a byte value. outputs_count
        /// below follows the same pattern.
        /// </summary>
        public byte inputs_count
        {
            get
            {
                if (ch == 1)
                    return ((Device_t.t_server61850_config_v1)Data).inputs_count;
                else if (ch == 2)
                    return ((Device_t.t_server61850_config_v2)Data).inputs_count;
                else if (ch == 3)
                    return ((Device_t.t_server61850_config_v3)Data).inputs_count;
                else
                    return 0;
            }
            set
            {
                if (ch == 1)
                    (Data as Device_t.t_server61850_config_v1).inputs_count = value;
                if (ch == 2)
                    (Data as Device_t.t_server61850_config_v2).inputs_count = value;
                if (ch == 3)
                    (Data as Device_t.t_server61850_config_v3).inputs_count = value;
            }
        }
        public byte outputs_count
        {
            get
            {
                if (ch == 1)
                    return ((Device_t.t_server61850_config_v1)Data).outputs_count;
                else if (ch == 2)
                    return ((Device_t.t_server61850_config_v2)Data).outputs_count;
                else if (ch == 3)
                    return ((Device_t.t_server61850_config_v3)Data).outputs_count;
                else
                    return 0;
            }
            set
            {
                if (ch == 1)
                    (Data as Device_t.t_server61850_config_v1).outputs_count = value;
                if (ch == 2)
                    (Data as Device_t.t_server61850_config_v2).outputs_count = value;
                if (ch == 3)
                    (Data as Device_t.t_server61850_config_v3).outputs_count = value;
            }
        }

        /// <summary>
        /// Delegates to the isNotNull check of the layout ch names, trying v3 first. Returns false
        /// for ch = 0 or any other value.
        /// </summary>
        public override bool IsNotNull()
        {
            bool rt = false;

            if (ch != 0)
            {
                if(ch == 3)
                {
                    Device_t.t_server61850_config_v3 _cnfg = (Device_t.t_server61850_config_v3)Data;
                    return _cnfg.isNotNull();
                }
                if (ch == 2)
                {
                    Device_t.t_server61850_config_v2 _cnfg = (Device_t.t_server61850_config_v2)Data;
                    return _cnfg.isNotNull();
                }
                if (ch == 1)
                {
                    Device_t.t_server61850_config_v1 _cnfg = (Device_t.t_server61850_config_v1)Data;
                    return _cnfg.isNotNull();
                }
            }
            return rt;
        }

        /// <summary>
        /// MemberwiseClone copies ch and the other fields, then Data is replaced with the DeepCopy
        /// of the layout ch names. Afterwards the object-cast comparison of functions_config throws
        /// ArgumentException ("Equal links") when it finds them equal. When ch is 0 the clone is
        /// returned with Data untouched.
        /// </summary>
        public override object DeepCopy()
        {
            Controller_61850_Config_Settings new_class = (Controller_61850_Config_Settings)(this.MemberwiseClone());

            if (ch != 0)
            {
                if (ch == 3)
                {
                    new_class.Data = (Data as Device_t.t_server61850_config_v3).DeepCopy();
                }
                else if (ch == 2)
                {
                    new_class.Data = ( Data as Device_t.t_server61850_config_v2 ).DeepCopy();
                }
                else if (ch == 1)
                {
                    new_class.Data = (Data as Device_t.t_server61850_config_v1).DeepCopy();
                }


                int rc = 0;
                if ((object)new_class.functions_config == (object)functions_config)
                {
                    rc++;
                }
                if (rc > 0)
                    throw new ArgumentException("Equal links", "Controller_61850_Config_Settings");
            }
            return new_class;
        }
    }
}
