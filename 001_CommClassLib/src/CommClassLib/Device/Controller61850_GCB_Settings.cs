/*
 * Wraps the GOOSE publisher settings record, which comes in two binary layouts: one holds a single
 * GOOSE control block (cmd_1_32) and the other holds two (cmd_1_32 and cmd_33_64). The inherited
 * ch field records which layout Data holds: 0 for none, 1 for the 32-command layout, 2 for the
 * 64-command one. Constructors and TryParse always set Data and ch together, and every accessor
 * branches on ch before casting Data, so the two must stay in step. settings_mas presents the
 * blocks as a list, and DeepCopy uses it to copy them one by one.
 */
using System;
using System.Collections.Generic;

using CommClassLib.Utils;
using System.Xml.Serialization;

namespace CommClassLib.Device
{
    /// <summary>
    /// Конфигурация публикации GOOSE
    /// </summary>
    public class Controller61850_GCB_Settings : Controller_61850_Settings
    {


        /// <summary>
        /// Its members take the values 0, 1 and 2, the same numbers ch uses for no layout, the
        /// 32-command layout and the 64-command layout.
        /// </summary>
        enum _gcb_type
        {
            _none = 0,
            _32_cmd,
            _64_cmd,
        };

        /// <summary>
        /// Registers both publisher layouts as version classes, the 64-command one first. ch stays
        /// 0, so every accessor returns empty values until data is attached.
        /// </summary>
        public Controller61850_GCB_Settings()
        {
            VersionClasses.Add(typeof(Device_t.t_server61850_publisher_64cmd));
            VersionClasses.Add(typeof(Device_t.t_server61850_publisher_32cmd));
            

            ch = 0;
            FieldsToIgnore.Add("ds_num");
            TegInFileToIgnore.Add("goid_size");
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850;
        }

        public Controller61850_GCB_Settings(byte[] data)
            : this()
        {
            TryParse(data);
        }
        /// <summary>
        /// Each typed constructor stores the given layout in Data and sets ch to match: 2 for the
        /// 64-command layout, 1 for the 32-command one.
        /// </summary>
        public Controller61850_GCB_Settings(Device_t.t_server61850_publisher_64cmd _publisher)
            : this()
        {
            Data = _publisher;
            ch = 2;
        }
        public Controller61850_GCB_Settings(Device_t.t_server61850_publisher_32cmd _publisher)
            : this()
        {
            Data = _publisher;
            ch = 1;
        }

        /// <summary>
        /// Picks the layout by exact byte length. A buffer whose length equals the marshalled size
        /// of the 64-command layout sets ch to 2, and one matching the 32-command size sets ch to
        /// 1. Null or any other length returns false and leaves Data and ch as they were. Each
        /// candidate is marshalled once to measure its size and again to keep it.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool ret = false;

            if (data != null)
            {
                Device_t.t_server61850_publisher_64cmd _64 = (Device_t.t_server61850_publisher_64cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_publisher_64cmd));
                int size = System.Runtime.InteropServices.Marshal.SizeOf<Device_t.t_server61850_publisher_64cmd>(_64);
                if (data.Length == size)
                {
                    Data = (Device_t.t_server61850_publisher_64cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_publisher_64cmd));
                    ch = 2;
                    ret = true;
                }
                else
                {
                    Device_t.t_server61850_publisher_32cmd _32 = (Device_t.t_server61850_publisher_32cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_publisher_32cmd));
                    size = System.Runtime.InteropServices.Marshal.SizeOf<Device_t.t_server61850_publisher_32cmd>(_32);
                    if (data.Length == size)
                    {
                        Data = (Device_t.t_server61850_publisher_32cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_publisher_32cmd));
                        ch = 1;
                        ret = true;
                    }
                }
            }

            return ret;
        }

        public override object Get()
        {
            return Data;
        }

        /// <summary>
        /// The first control block, present in both layouts. With ch = 0 the getter returns a fresh
        /// empty block and the setter discards the value.
        /// </summary>
        public Device_t.t_one_gcb_settings cmd_1_32
        {
            get
            {
                if (ch == 2)
                    return ((Device_t.t_server61850_publisher_64cmd)Data).cmd_1_32;
                else if(ch == 1)
                    return ((Device_t.t_server61850_publisher_32cmd)Data).cmd_1_32;
                else
                    return new Device_t.t_one_gcb_settings();
            }
            set
            {
                if (ch == 2)
                    (Data as Device_t.t_server61850_publisher_64cmd).cmd_1_32 = value;
                if (ch == 1)
                    (Data as Device_t.t_server61850_publisher_32cmd).cmd_1_32 = value;
            }
        }
        /// <summary>
        /// The second control block exists only in the 64-command layout. For ch 0 or 1, reads
        /// return a new empty block and writes are dropped.
        /// </summary>
        public Device_t.t_one_gcb_settings cmd_33_64
        {
            get
            {
                if (ch == 2)
                    return ((Device_t.t_server61850_publisher_64cmd)Data).cmd_33_64;
                else if (ch == 1)
                    return new Device_t.t_one_gcb_settings();
                else
                    return new Device_t.t_one_gcb_settings();
            }
            set
            {
                if (ch == 2)
                    (Data as Device_t.t_server61850_publisher_64cmd).cmd_33_64 = value;
                if (ch == 1)
                {  }
            }
        }

        /// <summary>
        /// Lists the control blocks in order: none for ch = 0, one for ch = 1, two for ch = 2. The
        /// getter builds a new list on each call, so adding or removing entries in the returned
        /// list does not change Data. The setter reads value[0] and, for ch = 2, value[1], so the
        /// list must hold at least that many entries.
        /// </summary>
        [XmlIgnore()]
        public List<Device_t.t_one_gcb_settings> settings_mas
        {
            get
            {
                List<Device_t.t_one_gcb_settings> _gcb = new List<Device_t.t_one_gcb_settings>();
                if(ch == 1)
                {
                    _gcb.Add(((Device_t.t_server61850_publisher_32cmd)Data).cmd_1_32);
                }
                if (ch == 2)
                {
                    _gcb.Add(((Device_t.t_server61850_publisher_64cmd)Data).cmd_1_32);
                    _gcb.Add(((Device_t.t_server61850_publisher_64cmd)Data).cmd_33_64);
                }

                return _gcb;
            }
            set
            {
                if (ch == 1)
                    (Data as Device_t.t_server61850_publisher_32cmd).cmd_1_32 = value[0];
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_publisher_64cmd).cmd_1_32 = value[0];
                    (Data as Device_t.t_server61850_publisher_64cmd).cmd_33_64 = value[1];
                }
            }
        }

        /// <summary>
        /// Delegates to the isNotNull check of the layout ch names, and returns false when no
        /// layout is set.
        /// </summary>
        public override bool IsNotNull()
        {
            bool rt = false;

            if (ch != 0)
            {
                if(ch == 2)
                {
                    Device_t.t_server61850_publisher_64cmd _pub = (Device_t.t_server61850_publisher_64cmd)Data;
                    return _pub.isNotNull();
                }
                if (ch == 1)
                {
                    Device_t.t_server61850_publisher_32cmd _pub = (Device_t.t_server61850_publisher_32cmd)Data;
                    return _pub.isNotNull();
                }
            }
            return rt;
        }
        /// <summary>
        /// MemberwiseClone copies ch and the inherited fields. Data is then replaced with a fresh
        /// object of the same layout before settings_mas is assigned, so the setter writes the
        /// copied blocks into the new object. With ch = 0 the clone is returned without these
        /// steps.
        /// </summary>
        public override object DeepCopy()
        {
            Controller61850_GCB_Settings new_GCB = (Controller61850_GCB_Settings)this.MemberwiseClone();
            if (ch != 0)
            {
                if (ch == 2)
                    new_GCB.Data = new Device_t.t_server61850_publisher_64cmd();
                else if (ch == 1)
                    new_GCB.Data = new Device_t.t_server61850_publisher_32cmd();

                // Each block is copied through its own DeepCopy before the list is written back.
                List<Device_t.t_one_gcb_settings> temp = new List<Device_t.t_one_gcb_settings>();
                foreach (Device_t.t_one_gcb_settings d in settings_mas)
                    temp.Add((Device_t.t_one_gcb_settings)d.DeepCopy());
                new_GCB.settings_mas = temp;

                // rc counts the compared members (the first block, its appID and its dst_mac) that
                // still match the original. Any match throws ArgumentException with the message
                // "Equal links".
                int rc = 0;
                if ((object)new_GCB.cmd_1_32 == (object)cmd_1_32)
                {
                    rc++;
                }
                if((object)new_GCB.cmd_1_32.appID == (object)cmd_1_32.appID)
                {
                    rc++;
                }
                if (new_GCB.cmd_1_32.dst_mac == cmd_1_32.dst_mac)
                {
                    rc++;
                }
                if (rc > 0)
                    throw new ArgumentException("Equal links", "Controller61850_GCB_Settings");
            }
 
            return new_GCB;
        }
    }
}
