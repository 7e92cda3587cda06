using System.Collections.Generic;

namespace CommClassLib.ValbelorComponents
{
    /// <summary>
    /// Explicit values fix On at 1 and Off at 0, whatever the declaration order.
    /// </summary>
    public enum KeyCondition
    {
        On = 1,
        Off = 0
    }
    public enum SchGdType
    {
        SchGroup,
        Relay,
        SchLogic,
        CmdPort
    }
    public enum LogicTypes
    {
        NONE,//пустое значение, когда невыбрано
        OR,//Или
        AND,//И
        NOKEYS,//Нет ключей
    }

    public struct SchGuideStruct
    {
        public LogicTypes CommonGroupLogType;
        public bool isGrpExist;
        public List<SchGudeSchGrp_n_RelayStruct> RelayGrpLst;
    }
    public struct SchGudeSchGrp_n_RelayStruct
    {
        public int NumRelay;//если это реле - указатель на список реле a_mprot405M1Device.RelayList
        public bool isGrpExist;//если это группа - тут проверка сущ.она ил нет.Ибо могли изменить режим
        public LogicTypes CommonGroupLogicType;//если это группа, то какая у нее логика внутри
    }

    /// <summary>
    /// Explicit values: Active is -1, while the other states run from 0 to 2.
    /// </summary>
    public enum State
    {
        Active = -1,
        NActive = 0,
        Shadowed = 1,
        SemiShadowed = 2
    }
}
