/*
 * Holds the editable settings for up to twelve ERM and twelve MM modules, each kept as an array of
 * device structs indexed by slot. AddModule fills a slot with fixed starting values, and
 * DeleteModule clears the slot's arrays and marks its type as none. The Location methods list each
 * module's location_in_cbnt, reading slots in order for as many addresses of that device type as
 * the network list reports, either from this object's arrays or from a Device_t.
 */
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using System.Collections.Generic;


namespace CommClassLib.Device
{
    public class Settings
    {

        /// <summary>
        /// Neither field is created here; both stay null until assigned, and the Location methods
        /// that read them need them set.
        /// </summary>
        public ERM_Settings ERM;
        public MM_Settings MM;

        /// <summary>
        /// Reads slots 0..n-1 of ERM.data, where n is the number of ERM addresses in spec; slot
        /// order, not the address values, decides the result. Returns null when spec lists no ERM,
        /// and throws if n exceeds the 12 slots.
        /// </summary>
        public byte[] ERMLocation(CbntNtwrk spec)
        {
            List<byte> addrs = spec.GetAddrsList(t_cbnt_ntwrk_dev_type.ERM);
            if (addrs.Count != 0)
            {
                byte[] ret = new byte[addrs.Count];
                for (byte i = 0; i < addrs.Count; i++)
                {
                    ret[i] = ERM.data[i].location_in_cbnt;
                }
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Same as above, but the count comes from the request manager's network spec and the
        /// values from dev.dev_erm_settings.
        /// </summary>
        public byte[] ERMLocation(RequestManager_t req_man, Device_t dev)
        {
            List<byte> addrs = req_man.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
            if (addrs.Count != 0)
            {
                byte[] ret = new byte[addrs.Count];
                for (byte i = 0; i < addrs.Count; i++)
                {
                    ret[i] = dev.dev_erm_settings[i].location_in_cbnt;
                }
                return ret;
            }
            return null;
        }

        /// <summary>
        /// MM counterpart of ERMLocation, with the same slot-order rule and a null result when no
        /// MM is listed.
        /// </summary>
        public byte[] MMLocation(CbntNtwrk spec)
        {
            List<byte> addrs = spec.GetAddrsList(t_cbnt_ntwrk_dev_type.MM);
            if (addrs.Count != 0)
            {
                byte[] ret = new byte[addrs.Count];
                for (byte i = 0; i < addrs.Count; i++)
                {
                    ret[i] = MM.data[i].location_in_cbnt;
                }
                return ret;
            }
            return null;
        }

        public byte[] MMLocation(RequestManager_t req_man, Device_t dev)
        {
            List<byte> addrs = req_man.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.MM);
            if (addrs.Count != 0)
            {
                byte[] ret = new byte[addrs.Count];
                for (byte i = 0; i < addrs.Count; i++)
                {
                    ret[i] = dev.dev_mm_settings[i].location_in_cbnt;
                }
                return ret;
            }
            return null;
        }

        public class ERM_Settings
        {

            public Device_t.t_erm_settings_struct[] data;

            public ERM_Settings()
            {
                // Twelve default structs; a slot's arrays are null until AddModule fills it.
                data = new Device_t.t_erm_settings_struct[12];
            }

            /// <summary>
            /// Prepares slot _idx (0..11) with 24 zero on and 24 zero off relay delays, type t_8R,
            /// self-test period t_1s, the slot number as location, profile ALG_Ask2 and fault
            /// scenario USE_OUTPUT. data[_idx] is an array element, so its fields are set in place
            /// rather than on a copy.
            /// </summary>
            public void AddModule(int _idx)
            {                
                data[_idx].relay_on_delay_ms = new ushort[24];                
                data[_idx].relay_off_delay_ms = new ushort[24];
                for (int i = 0; i < 24; i++)
                {
                    data[_idx].relay_on_delay_ms[i] = 0;
                    data[_idx].relay_off_delay_ms[i] = 0;
                }
                data[_idx].t_erm_type = (byte)ERM_Settings2RAW.t_erm_type.t_8R;
                data[_idx].relay_self_test_period_ms = (byte)ERM_Settings2RAW.t_relay_self_test_period_ms.t_1s;
                data[_idx].location_in_cbnt = (byte)_idx;
                data[_idx].profile_exe_pa.profile = (byte)AlgTypes.enum_Algorithms_Profiles.ALG_Ask2;
                data[_idx].fault_scenario = (byte)ERM_Settings2RAW.t_ERM_Faults_Scenario.USE_OUTPUT;
            }

            /// <summary>
            /// Marks the slot as empty with type t_NONE and drops its delay arrays; location,
            /// profile and fault scenario keep their old values.
            /// </summary>
            public void DeleteModule(int _idx)
            {
                data[_idx].relay_on_delay_ms = null;
                data[_idx].relay_off_delay_ms = null;
                data[_idx].t_erm_type = (byte)ERM_Settings2RAW.t_erm_type.t_NONE;
            }

        }

        public class MM_Settings
        {
            public Device_t.t_mm_settings_struct[] data;
            public MM_Settings()
            {
                data = new Device_t.t_mm_settings_struct[12];              
            }

            /// <summary>
            /// Prepares slot _idx with 9 key anti-bounce values of 100 and 9 lock periods of 200,
            /// plus 8 input anti-bounce values of 20 and 8 lock periods of 200. It also sets the
            /// slot number as location, profile ALG_Ask2, type t_12M and fault scenario USE_OUTPUT.
            /// </summary>
            public void AddModule(int _idx)
            {
                data[_idx].key_anti_bounce = new byte[9];
                data[_idx].key_lock_period = new byte[9];
                data[_idx].upask_input_anti_bounce = new byte[8];
                data[_idx].upask_input_lock_period = new byte[8];
                int i = 0;
                for (; i < 9; i++)
                {
                    data[_idx].key_anti_bounce[i] = 100;
                    data[_idx].key_lock_period[i] = 200;
                }
                for (i = 0; i < 8; i++)
                {
                    data[_idx].upask_input_anti_bounce[i] = 20;
                    data[_idx].upask_input_lock_period[i] = 200;
                }
                data[_idx].location_in_cbnt = (byte)_idx;
                data[_idx].profile_exe_pa.profile = (byte)AlgTypes.enum_Algorithms_Profiles.ALG_Ask2;
                data[_idx].mm_type = (byte)MM_Settings2RAW.t_mm_type.t_12M;
                data[_idx].fault_scenario = (byte)Device_t.typeFaultScenario.USE_OUTPUT;
            }

            /// <summary>
            /// Clears the four arrays and sets type t_NONE; the slot's other fields are left as
            /// they were.
            /// </summary>
            public void DeleteModule(int _idx)
            {
                data[_idx].key_anti_bounce = null;
                data[_idx].key_lock_period = null;
                data[_idx].upask_input_anti_bounce = null;
                data[_idx].upask_input_lock_period = null;
                data[_idx].mm_type = (byte)MM_Settings2RAW.t_mm_type.t_NONE;
            }            
        }
    }
}
