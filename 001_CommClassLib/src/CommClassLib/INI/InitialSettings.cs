/*
 * Stores settings as one "name=value" line per public instance field or read-write property of the
 * runtime type, found by reflection. Write walks those members and overwrites the file. Read
 * creates a fresh object of the given type and assigns each recognized line back by member name.
 * Both directions use invariant culture, so numbers survive a change of regional settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace CommClassLib.INI
{
    /// <summary>
    /// Начальные настройки программы в ini-файле: по строке "имя=значение" на каждое
    /// открытое поле и свойство наследника
    /// </summary>
    public class InitialSettingsBase
    {
        /// <summary>
        /// Запись настроек в файл
        /// </summary>
        public void Write(string _path)
        {
            List<string> lines = new List<string>();
            foreach (MemberInfo member in GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = null;
                if (member is FieldInfo field)
                    value = field.GetValue(this);
                else if (member is PropertyInfo prop && prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                    value = prop.GetValue(this);
                else
                    continue;
                // Convert.ToString turns a null value into an empty string and an enum into its
                // member name, which Read parses back with Enum.Parse.
                lines.Add(member.Name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(_path, lines);
        }

        /// <summary>
        /// Чтение настроек из файла в новый объект типа _type
        /// </summary>
        public static InitialSettingsBase Read(string _path, Type _type)
        {
            // _type needs a public parameterless constructor and must derive from
            // InitialSettingsBase, or creation or the cast throws. Members absent from the file
            // keep their constructor values, such as blocked2save_settings = 0.
            InitialSettingsBase res = (InitialSettingsBase)Activator.CreateInstance(_type);
            foreach (string line in File.ReadAllLines(_path))
            {
                int pos = line.IndexOf('=');
                // Lines with no '=' or with '=' first are skipped. Everything after the first '='
                // is the value, so a value may itself contain '='.
                if (pos <= 0)
                    continue;
                string name = line.Substring(0, pos).Trim();
                string text = line.Substring(pos + 1).Trim();
                FieldInfo field = _type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                PropertyInfo prop = _type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                // A field is preferred when both a field and a property have the name, and names
                // that match no public member are ignored.
                Type memberType = field?.FieldType ?? prop?.PropertyType;
                if (memberType == null)
                    continue;
                // Parse failures are not caught and abort the whole read. For example,
                // "DeviceAddr=300" makes Convert.ChangeType throw OverflowException because
                // DeviceAddr is a byte, while "Port=502" sets Port to 502.
                object value = memberType.IsEnum ? Enum.Parse(memberType, text) : Convert.ChangeType(text, memberType, CultureInfo.InvariantCulture);
                if (field != null)
                    field.SetValue(res, value);
                else if (prop.CanWrite)
                    prop.SetValue(res, value);
            }
            return res;
        }
    }

    /// <summary>
    /// Начальные настройки конфигуратора 61850 (options_v2.ini)
    /// </summary>
    public class InitialSettings61850DevInfo : InitialSettingsBase
    {
        public string IPAddr;
        public int Port;
        public byte DeviceAddr;
        /// <summary>
        /// Маска типов настроек, запрещенных для записи (бит = ключ Controller_61850_Constants.SettingsSavedDescription)
        /// </summary>
        public UInt32 blocked2save_settings = 0;
    }
}
