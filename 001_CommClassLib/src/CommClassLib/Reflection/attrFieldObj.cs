using System;

namespace CommClassLib.Reflection
{
    /// <summary>
    /// Метка поля структуры значением перечисления (ищется по значению в SettingsLimitsManager, SavingSettingsClass)
    /// </summary>
    public class attrFieldObj : Attribute
    {
        private readonly object obj;

        public attrFieldObj(object _obj)
        {
            obj = _obj;
        }

        public object GetObj()
        {
            return obj;
        }
    }

    /// <summary>
    /// Описание поля для пользователя
    /// </summary>
    public class attrFieldDescription : Attribute
    {
        public string Description { get; }

        public attrFieldDescription(string _description)
        {
            Description = _description;
        }
    }

    /// <summary>
    /// Поле не участвует в сравнении объектов (ReflectionCommon.AreObjectsEqual)
    /// </summary>
    public class attrFieldIgnoreWhenCompare : Attribute
    {
        public bool Ignore { get; }

        public attrFieldIgnoreWhenCompare(bool _ignore)
        {
            Ignore = _ignore;
        }
    }

    /// <summary>
    /// Тип действия RequestManager, который выполняет помеченный метод (ActionLauncher.AddAction)
    /// </summary>
    public class attrMethodReqManagerActionType : Attribute
    {
        public Utils.t_req_worker_handler_type ActionType { get; }

        public attrMethodReqManagerActionType(Utils.t_req_worker_handler_type _type)
        {
            ActionType = _type;
        }

        public override bool Equals(object obj)
        {
            return obj is attrMethodReqManagerActionType other && other.ActionType == ActionType;
        }

        public override int GetHashCode()
        {
            return ActionType.GetHashCode();
        }
    }
}
