using CommClassLib.Reflection;
using System;
using System.Runtime.InteropServices;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// With Pack = 1 the three blocks sit back to back. port2 starts one
        /// t_ksz8463_mib_regs_struct size in, and port_mii starts two sizes in.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Ksz8463_mib_regs_t
        {

            // mib регистры для port 1
            public t_ksz8463_mib_regs_struct port1;

            // mib регистры для port 2
            public t_ksz8463_mib_regs_struct port2;

            // mib регистры для port 3
            public t_ksz8463_mib_regs_struct port_mii;
        }
    }
}
