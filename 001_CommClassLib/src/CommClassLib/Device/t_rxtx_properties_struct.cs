using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    /// <summary>
    /// Three packed floats make twelve bytes with no padding.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_rxtx_properties_struct
    {
        public float self_temper;
        public float tx_i_shift;
        public float tx_q_shift;
    }
}
