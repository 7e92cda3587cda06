using System;
using System.Runtime.InteropServices;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region Common
        /// <summary>
        /// Описание параметров, общих для CIT и CMT.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommonPartSettingsV1
        {
            /// <summary>
            /// версия формата данной структуры
            /// </summary>
            public UInt16 dev_version;

            /// <summary>
            /// профиль исполнения
            /// </summary>
            public t_profile_exe_pa_struct profile_exe_pa;

            /// <summary>
            /// Местоположение в цепи (задает физическое положение устройства в цепи)
            /// </summary>
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;

            /// <summary>
            /// Способы контроля связи
            /// </summary>
            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public byte cmds_process_scenario;

            /// <summary>
            /// Когда флаги независимо от структры ССПА включены - значит это нужно передать всем соседям
            /// </summary>
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 glbl_alrm_sett;

            /// <summary>
            /// Сценарий отработки неисправностей
            /// </summary>
            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public t_fault_scenario fault_scenario;


        }
        #endregion

        #region Common enums
        /// <summary>
        /// Перечисление идентификаторов параметров для атрибута, общих для СИТ и СКА.
        /// </summary>
        public enum CommonPartSettingsEnum
        {
            // описатель неисправности, для которой работает сценарий
            FAULT_SCENARIO,

            // описатель места положения
            LOCATION,

            // резерв, просто чтобы было
            RESERVE
        }
        #endregion
    }
}
