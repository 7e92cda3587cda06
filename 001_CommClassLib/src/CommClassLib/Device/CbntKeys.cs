/*
 * Holds one key-state reading for a device together with a list of short names.
 * KeyStateFromDeviceSet passes the KeyState object by reference to a DeviceDataFlow, which fills
 * it from the given device.
 */
#region Using directives


using CommClassLib.Device;
using System;
using System.Collections.Generic;

#endregion

namespace CommClassLib.Device
{
    public class CbntKey
    {


        public KeyState cbnt_key;

        public KeyShortName short_name;


        public CbntKey()
        {
            cbnt_key = new KeyState();

            short_name = new KeyShortName();
        }

        public void KeyStateFromDeviceSet(Device_t dev, DeviceDataFlow flow)
        {
            // Because it is passed by ref, the flow may fill the existing KeyState or replace it
            // with another instance.
            flow.GetCbntKeyStateFromDevice(dev, ref cbnt_key);
        }




        public class KeyState
        {
            public Device_t.t_cbnt_key_state_struct data;

            public KeyState()
            {
                // The struct's array field starts as null, so the 12-byte buffer must be allocated
                // here before the flow can write into it.
                data.bKey = new Byte[12];
            }
        }


        public class KeyShortName
        {
            public List<string> data;
            public KeyShortName()
            {
                data = new List<string>();
            }

            public void Set(List<string> _name)
            {
                // The caller's list is stored itself, not copied, so later changes the caller
                // makes show up through Get.
                data = _name;
            }

            public List<string> Get()
            {
                return data;
            }

        }

    }
}
