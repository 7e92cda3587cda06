/*
 * Keeps a module network's spec as a v1 or v2 structure stored in an object field, and edits or
 * reads its two unit arrays, ERM and MM, slot by slot. A slot counts as empty when its dev_add is
 * zero or when CBNT_NTWRK_DEV_ADD_GET of it returns 0x0F. AddModule fills the first empty slot and
 * DeleteModule clears the slot just before it, so units are added and removed at the end like a
 * stack. The spec must be loaded first, for example through NtwrkSpecFromDeviceSet, because every
 * branch starts with spec.data.GetType() and a null data throws. The address and UID lists are
 * built only from occupied slots. The UID list always starts with the master UID, and the MM
 * address list always contains 0x21.
 */
using System;
using System.Collections.Generic;
using CommClassLib.RequestManager;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device {
    /// <summary>
    /// Holds one network's spec and attributes. Every method branches on the runtime type of
    /// spec.data. When data is neither the v1 nor the v2 spec, the methods do nothing, return 0,
    /// return an empty address list, or return a UID list holding only the master UID.
    /// </summary>
    public class CbntNtwrk {
        #region public fields
        /// <summary>
        /// Спецификация сети модулей
        /// </summary>
        public Specification spec;
        /// <summary>
        /// Атрибуты сети модулей со значениями, влияющими на функции модуля
        /// </summary>
        public CommClassLib.Utils.t_as_it_were_ntwrk_attr ntwrk_attr;
        #endregion
        #region methods
        public CbntNtwrk() {
            spec = new Specification();
            //default values
            ntwrk_attr = new CommClassLib.Utils.t_as_it_were_ntwrk_attr();
            // Parses the text "0" in base 10, so the prefix starts at zero.
            ntwrk_attr.prefix = Convert.ToByte((0).ToString(), 10);
        }
        /// <summary>
        /// Добавить в спецификацию информацию о подключенных модулях
        /// </summary>
        /// <param name="type">Тип модуля (колонка или модуль местной автоматики)</param>
        /// <returns>Новый адрес модуля</returns>
        public byte AddModule(CommClassLib.Utils.t_cbnt_ntwrk_dev_type type) {
            // Stays 0x00 when nothing is assigned: an unknown spec type, a type other than ERM or
            // MM, or a unit array with no empty slot left.
            byte addr = 0x00;
            // If the spec type is a struct, the cast below works on a copy. Element edits still
            // reach the shared unit array, and the write-back at the end of the branch keeps a
            // newly allocated array.
            if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1)) {
                Device_t.t_cbnt_ntwrk_spec_v1 spec_v1 = (Device_t.t_cbnt_ntwrk_spec_v1)spec.data;
                if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM) {
                    if (spec_v1.cbnt_ntwrk_unit_erm != null) {
                        for (int i = 0; i < spec_v1.cbnt_ntwrk_unit_erm.Length; i++) {
                            // Stops at the first empty slot. Occupied slots after a gap are never
                            // examined.
                            if ((spec_v1.cbnt_ntwrk_unit_erm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v1.cbnt_ntwrk_unit_erm[i].dev_add) == 0x0F)) {
                                if (i > 0) {
                                    // A new address is the previous slot's address plus one: with
                                    // ERM slots holding 0x12 and 0x13, slot 2 gets 0x14. The byte
                                    // cast wraps 0xFF + 1 to 0x00.
                                    spec_v1.cbnt_ntwrk_unit_erm[i].dev_add = (byte)(spec_v1.cbnt_ntwrk_unit_erm[i - 1].dev_add + 1);
                                    spec_v1.cbnt_ntwrk_unit_erm[i].sub_type = 0x0A;
                                    spec_v1.cbnt_ntwrk_unit_erm[i].status = 0x00000003;
                                } else {
                                    // An empty first slot restarts ERM numbering at 0x12, even if
                                    // later slots still hold addresses.
                                    spec_v1.cbnt_ntwrk_unit_erm[0].dev_add = 0x12;
                                    spec_v1.cbnt_ntwrk_unit_erm[0].sub_type = 0x0A;
                                    spec_v1.cbnt_ntwrk_unit_erm[0].status = 0x00000003;
                                }
                                // The break ends the search after one fill, so a call adds at most
                                // one unit.
                                addr = spec_v1.cbnt_ntwrk_unit_erm[i].dev_add;
                                break;
                            }
                        }
                    } else {
                        // A fresh 12-slot array has all-zero entries, which all count as empty.
                        // Its first slot gets the same start values as the branch above.
                        spec_v1.cbnt_ntwrk_unit_erm = new Device_t.t_cbnt_ntwrk_unit_spec[12];
                        spec_v1.cbnt_ntwrk_unit_erm[0].dev_add = 0x12;
                        spec_v1.cbnt_ntwrk_unit_erm[0].sub_type = 0x0A;
                        spec_v1.cbnt_ntwrk_unit_erm[0].status = 0x00000003;
                        addr = spec_v1.cbnt_ntwrk_unit_erm[0].dev_add;
                    }
                } else if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.MM) {
                    // Same rule as ERM, except that MM numbering starts at 0x21 and new units get
                    // sub_type 0x0B.
                    if (spec_v1.cbnt_ntwrk_unit_mm != null) {
                        for (int i = 0; i < spec_v1.cbnt_ntwrk_unit_mm.Length; i++) {
                            if ((spec_v1.cbnt_ntwrk_unit_mm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v1.cbnt_ntwrk_unit_mm[i].dev_add) == 0x0F)) {
                                if (i > 0) {
                                    spec_v1.cbnt_ntwrk_unit_mm[i].dev_add = (byte)(spec_v1.cbnt_ntwrk_unit_mm[i - 1].dev_add + 1);
                                    spec_v1.cbnt_ntwrk_unit_mm[i].sub_type = 0x0B;
                                    spec_v1.cbnt_ntwrk_unit_mm[i].status = 0x00000003;
                                } else {
                                    spec_v1.cbnt_ntwrk_unit_mm[0].dev_add = 0x21;
                                    spec_v1.cbnt_ntwrk_unit_mm[0].sub_type = 0x0B;
                                    spec_v1.cbnt_ntwrk_unit_mm[0].status = 0x00000003;
                                }
                                addr = spec_v1.cbnt_ntwrk_unit_mm[i].dev_add;
                                break;
                            }
                        }
                    } else {
                        spec_v1.cbnt_ntwrk_unit_mm = new Device_t.t_cbnt_ntwrk_unit_spec[12];
                        spec_v1.cbnt_ntwrk_unit_mm[0].dev_add = 0x21;
                        spec_v1.cbnt_ntwrk_unit_mm[0].sub_type = 0x0B;
                        spec_v1.cbnt_ntwrk_unit_mm[0].status = 0x00000003;
                        addr = spec_v1.cbnt_ntwrk_unit_mm[0].dev_add;
                    }
                }
                // Stores the edited spec back into spec.data, so an array allocated above becomes
                // part of the stored spec.
                spec.data = spec_v1;
            } else if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2)) {
                Device_t.t_cbnt_ntwrk_spec_v2 spec_v2 = (Device_t.t_cbnt_ntwrk_spec_v2)spec.data;
                if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM) {
                    if (spec_v2.cbnt_ntwrk_unit_erm != null) {
                        for (int i = 0; i < spec_v2.cbnt_ntwrk_unit_erm.Length; i++) {
                            if ((spec_v2.cbnt_ntwrk_unit_erm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v2.cbnt_ntwrk_unit_erm[i].dev_add) == 0x0F)) {
                                if (i > 0) {
                                    spec_v2.cbnt_ntwrk_unit_erm[i].dev_add = (byte)(spec_v2.cbnt_ntwrk_unit_erm[i - 1].dev_add + 1);
                                    spec_v2.cbnt_ntwrk_unit_erm[i].sub_type = 0x0A;
                                    spec_v2.cbnt_ntwrk_unit_erm[i].status = 0x00000003;
                                } else {
                                    spec_v2.cbnt_ntwrk_unit_erm[0].dev_add = 0x12;
                                    spec_v2.cbnt_ntwrk_unit_erm[0].sub_type = 0x0A;
                                    spec_v2.cbnt_ntwrk_unit_erm[0].status = 0x00000003;
                                }
                                addr = spec_v2.cbnt_ntwrk_unit_erm[i].dev_add;
                                break;
                            }
                        }
                    } else {
                        spec_v2.cbnt_ntwrk_unit_erm = new Device_t.t_cbnt_ntwrk_unit_spec[12];
                        spec_v2.cbnt_ntwrk_unit_erm[0].dev_add = 0x12;
                        spec_v2.cbnt_ntwrk_unit_erm[0].sub_type = 0x0A;
                        spec_v2.cbnt_ntwrk_unit_erm[0].status = 0x00000003;
                        addr = spec_v2.cbnt_ntwrk_unit_erm[0].dev_add;
                    }
                } else if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.MM) {
                    if (spec_v2.cbnt_ntwrk_unit_mm != null) {
                        for (int i = 0; i < spec_v2.cbnt_ntwrk_unit_mm.Length; i++) {
                            if ((spec_v2.cbnt_ntwrk_unit_mm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v2.cbnt_ntwrk_unit_mm[i].dev_add) == 0x0F)) {
                                if (i > 0) {
                                    spec_v2.cbnt_ntwrk_unit_mm[i].dev_add = (byte)(spec_v2.cbnt_ntwrk_unit_mm[i - 1].dev_add + 1);
                                    spec_v2.cbnt_ntwrk_unit_mm[i].sub_type = 0x0B;
                                    spec_v2.cbnt_ntwrk_unit_mm[i].status = 0x00000003;
                                } else {
                                    spec_v2.cbnt_ntwrk_unit_mm[0].dev_add = 0x21;
                                    spec_v2.cbnt_ntwrk_unit_mm[0].sub_type = 0x0B;
                                    spec_v2.cbnt_ntwrk_unit_mm[0].status = 0x00000003;
                                }
                                addr = spec_v2.cbnt_ntwrk_unit_mm[i].dev_add;
                                break;
                            }
                        }
                    } else {
                        spec_v2.cbnt_ntwrk_unit_mm = new Device_t.t_cbnt_ntwrk_unit_spec[12];
                        spec_v2.cbnt_ntwrk_unit_mm[0].dev_add = 0x21;
                        spec_v2.cbnt_ntwrk_unit_mm[0].sub_type = 0x0B;
                        spec_v2.cbnt_ntwrk_unit_mm[0].status = 0x00000003;
                        addr = spec_v2.cbnt_ntwrk_unit_mm[0].dev_add;
                    }
                }
                spec.data = spec_v2;
            }
            return addr;
        }
        /// <summary>
        /// Удалить из спецификации информацию о отключенном модуле
        /// </summary>
        /// <param name="type">Тип модуля (колонка или модуль местной автоматики)</param>
        public void DeleteModule(CommClassLib.Utils.t_cbnt_ntwrk_dev_type type) {
            // Like AddModule, this requires spec.data to be set; a null value throws at GetType.
            if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1)) {
                Device_t.t_cbnt_ntwrk_spec_v1 spec_v1 = (Device_t.t_cbnt_ntwrk_spec_v1)spec.data;
                if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM) {
                    if (spec_v1.cbnt_ntwrk_unit_erm != null) {
                        // idx stays at Length when no slot is empty, so a full 12-slot array loses
                        // its last slot, index 11.
                        int idx = spec_v1.cbnt_ntwrk_unit_erm.Length;
                        for (int i = 0; i < spec_v1.cbnt_ntwrk_unit_erm.Length; i++) {
                            if ((spec_v1.cbnt_ntwrk_unit_erm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v1.cbnt_ntwrk_unit_erm[i].dev_add) == 0x0F)) {
                                idx = i;
                                break;
                            }
                        }
                        // Clears the slot just before the first empty one, which is the unit
                        // AddModule placed last. With ERM addresses 0x12, 0x13, 0x00 the search
                        // stops at index 2 and slot 1 (0x13) is zeroed.
                        if (idx > 0) {
                            spec_v1.cbnt_ntwrk_unit_erm[idx - 1].dev_add = 0x00;
                            spec_v1.cbnt_ntwrk_unit_erm[idx - 1].sub_type = 0x00;
                            spec_v1.cbnt_ntwrk_unit_erm[idx - 1].status = 0x00000000;
                        } else {
                            // An empty first ERM slot means there is nothing to remove, so this
                            // throws. The MM branch below skips that case silently, and a null
                            // array in either branch changes nothing.
                            throw new Exception("Модуль для удаления не найден");
                        }
                    }
                } else if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.MM) {
                    if (spec_v1.cbnt_ntwrk_unit_mm != null) {
                        int idx = spec_v1.cbnt_ntwrk_unit_mm.Length;
                        for (int i = 0; i < spec_v1.cbnt_ntwrk_unit_mm.Length; i++) {
                            if ((spec_v1.cbnt_ntwrk_unit_mm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v1.cbnt_ntwrk_unit_mm[i].dev_add) == 0x0F)) {
                                idx = i;
                                break;
                            }
                        }
                        // For MM, an empty first slot leaves the spec unchanged and raises no
                        // exception.
                        if (idx > 0) {
                            spec_v1.cbnt_ntwrk_unit_mm[idx - 1].dev_add = 0x00;
                            spec_v1.cbnt_ntwrk_unit_mm[idx - 1].sub_type = 0x00;
                            spec_v1.cbnt_ntwrk_unit_mm[idx - 1].status = 0x00000000;
                        }
                    }
                }
                // Writes the edited spec back, matching AddModule.
                spec.data = spec_v1;
            } else if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2)) {
                // Mirrors the v1 branch, including the exception for ERM only.
                Device_t.t_cbnt_ntwrk_spec_v2 spec_v2 = (Device_t.t_cbnt_ntwrk_spec_v2)spec.data;
                if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM) {
                    if (spec_v2.cbnt_ntwrk_unit_erm != null) {
                        int idx = spec_v2.cbnt_ntwrk_unit_erm.Length;
                        for (int i = 0; i < spec_v2.cbnt_ntwrk_unit_erm.Length; i++) {
                            if ((spec_v2.cbnt_ntwrk_unit_erm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v2.cbnt_ntwrk_unit_erm[i].dev_add) == 0x0F)) {
                                idx = i;
                                break;
                            }
                        }
                        if (idx > 0) {
                            spec_v2.cbnt_ntwrk_unit_erm[idx - 1].dev_add = 0x00;
                            spec_v2.cbnt_ntwrk_unit_erm[idx - 1].sub_type = 0x00;
                            spec_v2.cbnt_ntwrk_unit_erm[idx - 1].status = 0x00000000;
                        } else {
                            throw new Exception("Модуль для удаления не найден");
                        }
                    }
                } else if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.MM) {
                    if (spec_v2.cbnt_ntwrk_unit_mm != null) {
                        int idx = spec_v2.cbnt_ntwrk_unit_mm.Length;
                        for (int i = 0; i < spec_v2.cbnt_ntwrk_unit_mm.Length; i++) {
                            if ((spec_v2.cbnt_ntwrk_unit_mm[i].dev_add == 0x00) ||
                                (Device_t.CBNT_NTWRK_DEV_ADD_GET(spec_v2.cbnt_ntwrk_unit_mm[i].dev_add) == 0x0F)) {
                                idx = i;
                                break;
                            }
                        }
                        if (idx > 0) {
                            spec_v2.cbnt_ntwrk_unit_mm[idx - 1].dev_add = 0x00;
                            spec_v2.cbnt_ntwrk_unit_mm[idx - 1].sub_type = 0x00;
                            spec_v2.cbnt_ntwrk_unit_mm[idx - 1].status = 0x00000000;
                        }
                    }
                }
                spec.data = spec_v2;
            }
        }
        /// <summary>
        /// Установить спецификацию сети модулей (из конкретного прибора)
        /// </summary>
        public void NtwrkSpecFromDeviceSet(Device_t dev, DeviceDataFlow flow) {
            // Both calls receive spec by ref, so the flow may fill it or replace it. The UID call
            // sees the spec exactly as the network-spec call left it.
            flow.GetCbntNtwrkSpecFromDevice(dev, ref spec);
            flow.GetMstrUIDFromDevice(dev, ref spec);
        }

        /// <summary>
        /// Получить список адресов подключенных модулей
        /// </summary>
        /// <param name="req_man">кэш запросов прибора</param>
        /// <returns>Список адресов</returns>
        public List<byte> GetAddList(RequestManager_t req_man) {
            // The addresses come from the request manager's network spec, not from this object's
            // spec field.
            return req_man.GetAddrListFromNwrkSpec();
        }
        /// <summary>
        /// Получить список адресов определенного типа подключенных модулей
        /// </summary>
        /// <param name="req_man">кэш запросов прибора</param>
        /// <param name="type">тип модулей</param>
        /// <returns>Список адресов</returns>
        public List<byte> GetAddList(RequestManager_t req_man, CommClassLib.Utils.t_cbnt_ntwrk_dev_type type) {
            // Same source as the overload above, filtered by module type inside the request
            // manager.
            return req_man.GetAddrListFromNwrkSpec(type);
        }

        /// <summary>
        /// Получить список адресов всех модулей сети
        /// </summary>
        /// <returns>Список адресов</returns>
        public List<byte> GetAddrsList() {
            List<byte> lst = new List<byte>();
            // Enum.GetValues returns the members sorted by value, and the loop starts at 1, so the
            // lowest-valued member is skipped.
            Array arr = Enum.GetValues(typeof(CommClassLib.Utils.t_cbnt_ntwrk_dev_type));
            for (int i = 1; i < arr.Length; i++) {
                CommClassLib.Utils.t_cbnt_ntwrk_dev_type type = (CommClassLib.Utils.t_cbnt_ntwrk_dev_type)arr.GetValue(i);
                // Lists are joined in enum value order. Types other than ERM and MM add nothing,
                // while MM always adds at least 0x21.
                lst.AddRange(GetAddrsList(type));
            }
            return lst;
        }
        /// <summary>
        /// Получить список адресов модулей определенного типа
        /// </summary>
        /// <param name="type">тип модулей</param>
        /// /// <returns>Список адресов</returns>
        public List<byte> GetAddrsList(CommClassLib.Utils.t_cbnt_ntwrk_dev_type type) {
            // Reads this object's spec.data, which must not be null.
            List<byte> lst = GetAddrsList(spec.data, type);
            return lst;
        }
        /// <summary>
        /// Получить список адресов модулей определенного типа
        /// </summary>
        /// <param name="data">объект, содержащий спецификацию сети модулей</param>
        /// <param name="type">тип модулей</param>
        /// <returns>Список адресов</returns>
        public static List<byte> GetAddrsList(object data, CommClassLib.Utils.t_cbnt_ntwrk_dev_type type) {
            // Collects occupied addresses in slot order. Data of any type other than the v1 or v2
            // spec gives an empty list.
            List<byte> lst = new List<byte>();
            if (data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1)) {
                if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM) {
                    if (((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm != null) {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm.Length; i++) {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm[i];
                            // Uses the same empty-slot test as AddModule and DeleteModule,
                            // inverted.
                            if ((item.dev_add != 0x00) && (Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 0x0F)) {
                                lst.Add(((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm[i].dev_add);
                            }
                        }
                    }
                } else if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.MM) {
                    if (((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm != null) {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm.Length; i++) {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm[i];
                            if ((item.dev_add != 0x00) && (Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 0x0F)) {
                                lst.Add(((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm[i].dev_add);
                            }
                        }
                    }
                    // The MM list always holds 0x21, even when the unit array is null. If no slot
                    // carries it, 0x21 is put first: slots 0x22 and 0x23 give [0x21, 0x22, 0x23].
                    // If a later slot already carries it, it keeps that position.
                    if (!lst.Exists(itm => itm == 0x21)) {
                        lst.Insert(0, 0x21);
                    }
                }
            } else if (data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2)) {
                if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.ERM) {
                    if (((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm != null) {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm.Length; i++) {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm[i];
                            if ((item.dev_add != 0x00) && (Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 0x0F)) {
                                lst.Add(((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm[i].dev_add);
                            }
                        }
                    }
                } else if (type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.MM) {
                    if (((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm != null) {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm.Length; i++) {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm[i];
                            if ((item.dev_add != 0x00) && (Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 0x0F)) {
                                lst.Add(((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm[i].dev_add);
                            }
                        }
                    }
                    // Same guarantee of 0x21 for the v2 MM list.
                    if (!lst.Exists(itm => itm == 0x21)) {
                        lst.Insert(0, 0x21);
                    }
                }
            }
            return lst;
        }
        /// <summary>
        /// Получить список UID всех модулей сети
        /// </summary>
        /// <returns>Список UID</returns>
        public List<DevUID> GetUIDsList() {
            // The master UID comes first, even for an unknown spec type. It is followed by the ERM
            // and then the MM unit ids, each in slot order.
            List<DevUID> lst = new List<DevUID>();
            lst.Add(spec.MstrUID);
            // uid must be a value type, since its field is set before any other assignment. Each
            // Add therefore stores a separate copy of the current id.
            DevUID uid;
            if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1)) {
                Device_t.t_cbnt_ntwrk_spec_v1 data = (Device_t.t_cbnt_ntwrk_spec_v1)spec.data;
                if (data.cbnt_ntwrk_unit_erm != null) {
                    for (int i = 0; i < data.cbnt_ntwrk_unit_erm.Length; i++) {
                        if ((data.cbnt_ntwrk_unit_erm[i].dev_add != 0x00) &&
                            (Device_t.CBNT_NTWRK_DEV_ADD_GET(data.cbnt_ntwrk_unit_erm[i].dev_add) != 0x0F)) {
                            uid.UID = data.cbnt_ntwrk_unit_erm[i].id;
                            lst.Add(uid);
                        }
                    }
                }
                if (data.cbnt_ntwrk_unit_mm != null) {
                    for (int i = 0; i < data.cbnt_ntwrk_unit_mm.Length; i++) {
                        if ((data.cbnt_ntwrk_unit_mm[i].dev_add != 0x00) &&
                            (Device_t.CBNT_NTWRK_DEV_ADD_GET(data.cbnt_ntwrk_unit_mm[i].dev_add) != 0x0F)) {
                            uid.UID = data.cbnt_ntwrk_unit_mm[i].id;
                            lst.Add(uid);
                        }
                    }
                }
            } else if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2)) {
                Device_t.t_cbnt_ntwrk_spec_v2 data = (Device_t.t_cbnt_ntwrk_spec_v2)spec.data;
                if (data.cbnt_ntwrk_unit_erm != null) {
                    for (int i = 0; i < data.cbnt_ntwrk_unit_erm.Length; i++) {
                        if ((data.cbnt_ntwrk_unit_erm[i].dev_add != 0x00) &&
                            (Device_t.CBNT_NTWRK_DEV_ADD_GET(data.cbnt_ntwrk_unit_erm[i].dev_add) != 0x0F)) {
                            uid.UID = data.cbnt_ntwrk_unit_erm[i].id;
                            lst.Add(uid);
                        }
                    }
                }
                if (data.cbnt_ntwrk_unit_mm != null) {
                    for (int i = 0; i < data.cbnt_ntwrk_unit_mm.Length; i++) {
                        if ((data.cbnt_ntwrk_unit_mm[i].dev_add != 0x00) &&
                            (Device_t.CBNT_NTWRK_DEV_ADD_GET(data.cbnt_ntwrk_unit_mm[i].dev_add) != 0x0F)) {
                            uid.UID = data.cbnt_ntwrk_unit_mm[i].id;
                            lst.Add(uid);
                        }
                    }
                }
            }
            return lst;
        }
        #endregion

        #region types
        /// <summary>
        /// Pairs the network spec, stored as a v1 or v2 structure in an object field, with the UID
        /// of the device the network belongs to.
        /// </summary>
        public class Specification {
            /// <summary>
            /// Спецификация сети модулей
            /// </summary>
            public object data;
            /// <summary>
            /// UID прибора, к котрому привязана сеть
            /// </summary>
            public Device_t.DevUID MstrUID;

            /// <summary>
            /// Leaves data null, so CbntNtwrk methods that read spec.data throw until a spec is
            /// loaded.
            /// </summary>
            public Specification() {
            }
        }
        #endregion
    }
}
