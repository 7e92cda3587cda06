/*
 * Base class for the 61850 settings controllers. It keeps the loaded structure as an untyped
 * object together with a selector ch, and lets subclasses register their structure layouts newest
 * first in VersionClasses. The shared XML loader tries each layout in turn: it first walks the
 * file to check its elements against the type's public fields, then reopens the file to
 * deserialize, and derives ch from the layout's position. Subclasses supply parsing, copying and
 * the emptiness test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CommClassLib.Device
{
    public abstract class Controller_61850_Settings
    {
        /// <summary>
        /// Boxed settings structure of whichever layout ch names; subclasses cast it according to
        /// ch.
        /// </summary>
        protected object Data;
        /// <summary>
        /// 0 means nothing is loaded. Otherwise it is VersionClasses.Count minus the layout's
        /// index, so with two layouts the first is 2 and the second is 1.
        /// </summary>
        protected int ch = 0;
        protected Device_t.BI2_settings_types settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_UNKNOWN;
        protected List<Type> VersionClasses = new List<Type>();
        /// <summary>
        /// Names are lower case, and field and element names are lowered before the lookup, so
        /// matching ignores case.
        /// </summary>
        protected List<string> FieldsToIgnore = new List<string> { "reserve" };
        /// <summary>
        /// Element names to skip while checking a file; empty unless a subclass fills it.
        /// </summary>
        protected List<string> TegInFileToIgnore = new List<string>();

        protected Controller_61850_Settings() { }

        public abstract object Get();

        public Device_t.BI2_settings_types SettingsType
        {
            get
            {
                return settings_type;
            }
        }
        public abstract object DeepCopy();

        public abstract bool TryParse(byte[] data);

        /// <summary>
        /// If deviceName is given, first moves past the subdev_type element whose text equals it.
        /// It then finds the next element named elementName anywhere later in the file. Returns
        /// false if either search runs off the end.
        /// </summary>
        protected bool ReadToElementInDevice(System.Xml.XmlReader reader, string deviceName, string elementName)
        {
            bool result = false;
            if ((deviceName != null) && (deviceName.Length > 0))
            {
                while (reader.ReadToFollowing("subdev_type"))
                {
                    if (reader.ReadElementContentAsString("subdev_type", "") == deviceName)
                    {
                        break;
                    }
                }
            }

            if (reader.ReadToFollowing(elementName))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Recursively checks that the XML under the reader has, in order, an element for each
        /// public field of type; array types are checked by their element type, and ignored names
        /// are skipped. For each field, the first element reached is compared by name, later
        /// elements are checked against the field's type, and an end element advances the reader
        /// and ends that field. Returns false at the first field whose element is not found.
        /// Primitive or fieldless types just read up to the next end element.
        /// </summary>
        private bool CheckTypesInReader(Type type, System.Xml.XmlReader reader, bool readerIsInRoot)
        {
            bool result = true;
            bool isFirstFieldInFile = true;
            // At the root, or for an array type, the first node reached is passed over unchecked;
            // in other nested calls the current element is checked at once.
            if (type.IsArray)
            {
                type = type.GetElementType();
            }
            else
                if (!readerIsInRoot)
                isFirstFieldInFile = false;

            if ((type.GetFields().Length > 0) && (!type.IsPrimitive))
            {
                foreach (FieldInfo pi in type.GetFields())
                {
                    bool fieldFound = false;
                    bool parentChecked = false;
                    if (FieldsToIgnore.Contains(pi.Name.ToLower()))
                        continue;
                    do
                    {
                        if (!isFirstFieldInFile)
                            if (reader.NodeType == System.Xml.XmlNodeType.Element)
                            {
                                // An ignored element is skipped by reading up to the next end
                                // element or the end of input.
                                if ((TegInFileToIgnore.Contains(reader.Name.ToLower())) ||
                                    (FieldsToIgnore.Contains(reader.Name.ToLower())))
                                {
                                    while (reader.Read())
                                    {
                                        if ((reader.NodeType == System.Xml.XmlNodeType.EndElement) ||
                                            (reader.NodeType == System.Xml.XmlNodeType.None))
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (parentChecked)
                                {
                                    fieldFound = CheckTypesInReader(pi.FieldType, reader, false);
                                }
                                else
                                {
                                    if (string.Compare(reader.Name, pi.Name) == 0)
                                    {
                                        fieldFound = true;
                                    }
                                    parentChecked = true;
                                }
                            }
                            else if ((reader.NodeType == System.Xml.XmlNodeType.EndElement) ||
                                     (reader.NodeType == System.Xml.XmlNodeType.None))
                            {
                                reader.Read();
                                break;
                            }
                        isFirstFieldInFile = false;
                    }
                    while (reader.Read());
                    if (!fieldFound)
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
                while (reader.Read())
                {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement) || (reader.NodeType == System.Xml.XmlNodeType.None))
                    {
                        break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Tries each registered layout in order until one loads. Each try opens the file twice,
        /// because the structure check consumes the first reader; the second reader is positioned
        /// afresh and its subtree is deserialized. With two layouts, success at i = 0 sets ch to 2
        /// and success at i = 1 sets it to 1. A layout that deserializes but fails IsNotNull leaves
        /// its Data in place, and the next layout is tried.
        /// </summary>
        public virtual bool TryDeserialize(string filename, string name, string globalval)
        {
            bool result = false;
            for (int i = 0; i < VersionClasses.Count; i++)
            {
                if (!result)
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(VersionClasses[i],
                                         new System.Xml.Serialization.XmlRootAttribute(name));
                    bool success = false;
                    using (var reader = System.Xml.XmlReader.Create(filename))
                    {
                        if (ReadToElementInDevice(reader, globalval, name))
                        {
                            success = CheckTypesInReader(VersionClasses[i], reader, true);
                        }
                    }

                    if (success)
                    {
                        using (var reader = System.Xml.XmlReader.Create(filename))
                        {
                            if (ReadToElementInDevice(reader, globalval, name))
                            {
                                System.Xml.XmlReader sr = reader.ReadSubtree();
                                if (serializer.CanDeserialize(sr))
                                {
                                    Data = serializer.Deserialize(sr);
                                    ch = (VersionClasses.Count - i);
                                    if (IsNotNull())
                                        result = true;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public abstract bool IsNotNull();


    }
}
