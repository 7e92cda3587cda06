/*
 * Compares two objects by value through reflection, recursing into fields and sequences.
 * AreObjectsEqual handles nulls, the type check and simple values, then walks the fields.
 * AreValuesEqual walks sequences element by element and hands everything else back to
 * AreObjectsEqual, with an ignore list read from attrFieldIgnoreWhenCompare on that value's type.
 * GetMethodNameByAttr finds a method by an attribute instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace CommClassLib.Reflection
{
    public static class ReflectionCommon
    {
        /// <summary>
        /// Имена полей типа, помеченных attrFieldIgnoreWhenCompare(true)
        /// </summary>
        public static List<string> GetIgnoreFieldsWhenCompare(Type _type)
        {
            List<string> ret = new List<string>();
            // Non-public fields are scanned because AreObjectsEqual compares them too.
            foreach (FieldInfo field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (object attr in field.GetCustomAttributes(typeof(attrFieldIgnoreWhenCompare), true))
                {
                    if (((attrFieldIgnoreWhenCompare)attr).Ignore)
                        ret.Add(field.Name);
                }
            }
            return ret;
        }

        /// <summary>
        /// Сравнение объектов по значениям полей (массивы - поэлементно), кроме полей из _ignore
        /// </summary>
        public static bool AreObjectsEqual<T>(T _obj1, T _obj2, List<string> _ignore)
        {
            if (_obj1 == null || _obj2 == null)
                return _obj1 == null && _obj2 == null;

            Type type = _obj1.GetType();
            // Runtime types must match exactly here, so a derived object never equals an otherwise
            // identical base-type object. Sequences reached through AreValuesEqual skip this
            // check, so an int[] {1} field equals a List<int> {1} field.
            if (type != _obj2.GetType())
                return false;

            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
                return _obj1.Equals(_obj2);

            if (_obj1 is IEnumerable)
                return AreValuesEqual(_obj1, _obj2);

            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // _ignore covers only this type's own fields, and nested values get their own list
                // in AreValuesEqual.
                if (_ignore != null && _ignore.Contains(field.Name))
                    continue;
                if (!AreValuesEqual(field.GetValue(_obj1), field.GetValue(_obj2)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Сравнение значений: массивы и коллекции поэлементно, структуры и классы по полям
        /// </summary>
        public static bool AreValuesEqual(object _val1, object _val2)
        {
            if (_val1 == null || _val2 == null)
                return _val1 == null && _val2 == null;

            // Sequences are equal only when they have the same length and pairwise equal elements
            // in enumeration order. Comparing [1, 2] with [1, 2, 3] fails at the third MoveNext,
            // which is true for one side only.
            if (_val1 is IEnumerable en1 && _val2 is IEnumerable en2 && !(_val1 is string))
            {
                IEnumerator e1 = en1.GetEnumerator();
                IEnumerator e2 = en2.GetEnumerator();
                while (true)
                {
                    bool next1 = e1.MoveNext();
                    if (next1 != e2.MoveNext())
                        return false;
                    if (!next1)
                        return true;
                    if (!AreValuesEqual(e1.Current, e2.Current))
                        return false;
                }
            }
            // Primitive values have no fields, so the attribute scan is skipped for them.
            return AreObjectsEqual(_val1, _val2, _val1.GetType().IsPrimitive ? null : GetIgnoreFieldsWhenCompare(_val1.GetType()));
        }

        /// <summary>
        /// Имя метода объекта, помеченного атрибутом, равным _attr ("" если такого нет)
        /// </summary>
        public static string GetMethodNameByAttr(Type _type, object _obj, Attribute _attr)
        {
            // Matching uses _attr.Equals, so the attribute type decides what counts as equal, and
            // attrMethodReqManagerActionType compares only ActionType. The first match in
            // GetMethods order wins, an empty string means no match, and a null _attr throws.
            foreach (MethodInfo method in _type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
            {
                foreach (object attr in method.GetCustomAttributes(_attr.GetType(), true))
                {
                    if (_attr.Equals(attr))
                        return method.Name;
                }
            }
            return string.Empty;
        }
    }
}
