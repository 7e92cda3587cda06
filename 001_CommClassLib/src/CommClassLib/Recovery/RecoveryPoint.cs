/*
 * Wraps one recovery file: a DeviceDataContainer with serialized device sections, their type tags,
 * the device UIDs and the author, stored as compressed XML. The static Save methods build a
 * container from a Device_t, compute its hash after all fields are set and write it through
 * DeviceDataFlow. The instance methods read a file back, check its hash and UIDs, compare its
 * sections with the live device, or push them into the device. Read errors are reported through
 * OnLoadErr rather than thrown, with the point's hash code as its ID.
 */
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Compression;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CommClassLib.Reflection;

namespace CommClassLib.Recovery
{
    public class RecoveryPoint : IDisposable
    {
        public delegate void RecoveryPointLoadErrDelegate( int id, string _desc ); 

        /// <summary>
        /// Message texts passed to OnLoadErr.
        /// </summary>
        protected const string FileUnknownFormatExcStr = "Не удалось загрузить файл!";
        protected const string ContainerHashNotValid   = "Контейнер повреждён!";
        protected const string UIDNotValid             = "UID не соответствует конфигурации";

        /// <summary>
        /// Set by the file constructor, LoadContainer and Load. The other two constructors leave it
        /// null, so the getters and comparisons throw until one of those three has run.
        /// </summary>
        protected DeviceDataContainer _container;

        protected DeviceDataFlow _flow;

        protected Device_t _device;

        /// <summary>
        /// The hash code of this instance, which is not saved with the file; RecoveryManager uses
        /// it to find the failed point in its list.
        /// </summary>
        public int ID
        {
            get
            {
                return GetHashCode();
            }
        }

        /// <summary>
        /// Checks a file without loading it: unpacks the archive into memory and asks XmlSerializer
        /// whether the root element can be read as a DeviceDataContainer. A null stream or any
        /// exception gives false.
        /// </summary>
        public static bool isRecoveryFile( string _filename )
        {
            bool retval = false;
            try
            {
                using ( MemoryStream uncompress = ICSharpZipWrapper.Decompress(_filename) )
                {
                    if (uncompress != null)
                    {
                        uncompress.Position = 0;

                        XmlSerializer xmlsrlzr = new XmlSerializer( typeof( DeviceDataContainer ) );
                        // A null XmlResolver stops the reader from fetching external DTDs or
                        // entities while probing.
                        XmlReader      xmlrdr  = new XmlTextReader( uncompress ) { XmlResolver = null };

                        retval = xmlsrlzr.CanDeserialize( xmlrdr );

                    }
                    else
                    {
                        retval = false;
                    }
                }
            }
            catch ( Exception ex ) 
            {
                retval = false;
            }
            
            return retval;
        }

        /// <summary>
        /// Set once a file has been read; Delete and CheckUIDList do nothing useful without it.
        /// </summary>
        protected bool        _loaded   = false;
        
        public String Filename = String.Empty;

        /// <summary>
        /// The device is used for comparisons and loading, and extraTypes receives the device's
        /// serializable types before any XML work.
        /// </summary>
        public RecoveryPoint( Device_t _dev )
        {
            _flow = new DeviceDataFlow();
            _flow.extraTypes = Device_t.GetSupportedSerializeableTypes();
            _device = _dev;
        }

        /// <summary>
        /// Leaves _device null, so on this instance only methods that never touch the device can be
        /// used.
        /// </summary>
        public RecoveryPoint( )
        {
            _flow = new DeviceDataFlow();
            _flow.extraTypes = Device_t.GetSupportedSerializeableTypes();
        }

        public t_ContainerType GetContainerType()
        {
            return _container.ContainerType;
        }

        public t_cbnt_ntwrk_dev_type GetContainerDevType()
        {
            return _container.DevType;
        }

        public DateTime GetSerializeTime()
        {
            return _container.SerializeTime;
        }

        public t_DevSerializeTypes[] GetSerializeTypes()
        {
            return _container.SerializeTypes;
        }

        public String GetAuthor()
        {
            return _container.User;
        }

        public Device_t.DevID[] GetUIDs()
        {
            return _container.UIDs;
        }

        /// <summary>
        /// Compares UIDs by their string form; throws when no container is loaded or its UID array
        /// is null.
        /// </summary>
        public bool ContainsUID( Device_t.UID _uid_str )
        {
            foreach (var item in _container.UIDs)
            {
                if ( Equals( _uid_str.ToString(), item.DevUID.ToString() ) )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the file at once. On failure _loaded stays false and Filename stays empty, but
        /// _container still holds the empty container created here.
        /// </summary>
        public RecoveryPoint( Device_t _dev, string _filename )
        {
            _flow            = new DeviceDataFlow();
            _flow.extraTypes = Device_t.GetSupportedSerializeableTypes();
            _device       = _dev;
            _container    = new DeviceDataContainer();

            if (_flow.LoadCompressedXml(ref _container, _filename))
            {
                _loaded  = true;
                Filename = _filename;
            }
            else
            {
                if ( OnLoadErr != null )
                    OnLoadErr( ID, FileUnknownFormatExcStr );
            }
        }

        public event RecoveryPointLoadErrDelegate OnLoadErr;

        public void Dispose()
        {
            _flow.Dispose();
        }

        /// <summary>
        /// Full-state save. Info[i] is the device object for _types[i]; with null or empty _types
        /// both arrays stay unset. UIDs lists every device, and the hash is computed after every
        /// field is set so that a later CheckHash matches.
        /// </summary>
        public static void SaveAll( Device_t _dev, string _filename, List<t_DevSerializeTypes> _types )
        {
            using (DeviceDataFlow serializer = new DeviceDataFlow())
            {
                serializer.extraTypes = Device_t.GetSupportedSerializeableTypes();

                DeviceDataContainer container = new DeviceDataContainer();
                container.User = new String( _dev.session_info.cbnt_worker_surname );
                container.SerializeTime = DateTime.Now;

                if (_types != null && _types.Count > 0)
                {
                    List<object> _info = new List<object>();

                    foreach (var item in _types)
                    {
                        _info.Add( _dev.GetSerializableObject( item ) );
                    }

                    container.Info           = _info.ToArray();
                    container.SerializeTypes = _types.ToArray();

                    _info.Clear();
                }

                container.UIDs = _dev.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);

                container.ContainerType = t_ContainerType.t_CBNT_SAVED_STATE;

                container.ComputeHash();

                serializer.Save2CompressedXml( ref container, _filename, "recovery_point.xml" );
            }
        }

        /// <summary>
        /// Saves one section per device address. Each key is a byte address and each value its type
        /// tag, and both go to the same index j in Info, UIDs and SerializeTypes.
        /// </summary>
        public static void SaveByUID( Device_t _dev, string _filename, Dictionary<byte, t_DevSerializeTypes> _saving_types_dict )
        {
            using (DeviceDataFlow serializer = new DeviceDataFlow())
            {
                serializer.extraTypes = Device_t.GetSupportedSerializeableTypes();

                DeviceDataContainer container = new DeviceDataContainer();
                container.User = new String( _dev.session_info.cbnt_worker_surname );
                container.SerializeTime = DateTime.Now;

                // Both arrays are sized from the dictionary count so that index j fills them in
                // step.
                container.UIDs                 = new Device_t.DevID[_saving_types_dict.Count];
                container.SerializeTypes       = new t_DevSerializeTypes[_saving_types_dict.Count];

                if ( _saving_types_dict != null && _saving_types_dict.Count > 0 )
                {
                    List<object> _info = new List<object>();

                    int j = 0;
                    foreach ( var item in _saving_types_dict )
                    {
                        // Two DevIDs are built from the key address and the type that
                        // CBNT_NTWRK_DEV_TYPE_GET derives from it: one is stored in UIDs, the
                        // other is used to read the device object.
                        Device_t.DevID _dev_id = new Device_t.DevID( new Device_t.UID( new UInt32[] { 0, 0, 0 } ), item.Key, (t_cbnt_ntwrk_dev_type)(Int32)Device_t.CBNT_NTWRK_DEV_TYPE_GET( item.Key ) );
                        _info.Add(_dev.GetSerializableObject(item.Value, new Device_t.DevID(new Device_t.UID(), item.Key, (t_cbnt_ntwrk_dev_type)(Int32)Device_t.CBNT_NTWRK_DEV_TYPE_GET(item.Key))));
                        container.UIDs[j] = _dev_id;
                        container.SerializeTypes[j] = item.Value;
                        j++;
                    }

                    container.Info = _info.ToArray();

                    _info.Clear();
                }

                container.ContainerType = t_ContainerType.t_DEVICE_RECOVERY;

                container.ComputeHash();

                serializer.Save2CompressedXml( ref container, _filename, "recovery_point.xml" );
            }
        }

        /// <summary>
        /// Stores a raw field array under the single t_FIELD tag with one default UID slot, and
        /// takes the author from the session info.
        /// </summary>
        public static void SaveFieldList( Device_t _dev, string _filename, object[] fields )
        {
            using (DeviceDataFlow serializer = new DeviceDataFlow())
            {
                serializer.extraTypes = Device_t.GetSupportedSerializeableTypes();

                DeviceDataContainer container = new DeviceDataContainer();
                container.User = new String( _dev.session_info.cbnt_worker_surname );
                container.SerializeTime = DateTime.Now;

                container.UIDs = new Device_t.DevID[1];
                container.SerializeTypes = new t_DevSerializeTypes[1];

                container.Info = fields;
                container.SerializeTypes[0] = t_DevSerializeTypes.t_FIELD;

                container.ContainerType = t_ContainerType.t_DEVICE_RECOVERY;

                container.ComputeHash();

                serializer.Save2CompressedXml( ref container, _filename, "recovery_point.xml" );
            }
        }

        /// <summary>
        /// Same as the overload above but without a device, so User is left unset.
        /// </summary>
        public static void SaveFieldList( string _filename, object[] fields )
        {
            using (DeviceDataFlow serializer = new DeviceDataFlow())
            {
                serializer.extraTypes = Device_t.GetSupportedSerializeableTypes();

                DeviceDataContainer container = new DeviceDataContainer();
                container.SerializeTime = DateTime.Now;

                container.UIDs = new Device_t.DevID[1];
                container.SerializeTypes = new t_DevSerializeTypes[1];

                container.Info = fields;
                container.SerializeTypes[0] = t_DevSerializeTypes.t_FIELD;

                container.ContainerType = t_ContainerType.t_DEVICE_RECOVERY;

                container.ComputeHash();

                serializer.Save2CompressedXml( ref container, _filename, "recovery_point.xml" );
            }
        }

        /// <summary>
        /// Per-device save used by RecoveryManager.SaveDiffByUID. DevType and the single UID tie
        /// the file to one device for GetRecoveryPoints, and each section is read for _uid only.
        /// </summary>
        public static void SaveByUID( Device_t _dev, string _filename, List<t_DevSerializeTypes> _types, Device_t.DevID _uid )
        {
            using (DeviceDataFlow serializer = new DeviceDataFlow())
            {
                serializer.extraTypes         = Device_t.GetSupportedSerializeableTypes();

                DeviceDataContainer container = new DeviceDataContainer();
                container.User = new String( _dev.session_info.cbnt_worker_surname );
                container.SerializeTime = DateTime.Now;
                container.DevType = _uid.DevType;

                if (_types != null && _types.Count > 0)
                {
                    List<object> _info = new List<object>();

                    foreach (var item in _types)
                    {
                        _info.Add( _dev.GetSerializableObject( item, _uid ) );
                    }

                    container.Info                  = _info.ToArray();
                    container.SerializeTypes        = _types.ToArray();

                    _info.Clear();
                }

                container.UIDs = new Device_t.DevID[]{ _uid };

                container.ContainerType = t_ContainerType.t_DEVICE_RECOVERY;

                container.ComputeHash();

                serializer.Save2CompressedXml( ref container, _filename, "recovery_point.xml" );
            }
        }

        /// <summary>
        /// Returns true when there is nothing to delete, meaning the point is not loaded or has no
        /// name, and false only when File.Delete throws. Filename and _loaded are not changed.
        /// </summary>
        public bool Delete()
        {
            bool retval = true;

            if (_loaded && !String.IsNullOrEmpty( this.Filename ))
            {
                try
                {
                    File.Delete( this.Filename );
                }
                catch (Exception ex)
                {
                    retval = false;
                }
            }

            return retval;
        }

        /// <summary>
        /// Whole-cabinet states are applied without a UID check, device points only when
        /// CheckUIDList passes, and other container types go straight on. Tags with no known type
        /// are dropped, and the remaining types are passed with Info and UIDs for the device to
        /// assign. CheckUIDList reads the _container field, not this parameter; Load passes the
        /// same object.
        /// </summary>
        public void LoadFromContainer(DeviceDataContainer _container , List<t_DevSerializeTypes> _types)
        {
            switch (_container.ContainerType)
            {
                case t_ContainerType.t_CBNT_SAVED_STATE:
                    {
                        break;
                    }

                case t_ContainerType.t_DEVICE_RECOVERY:
                    {
                        if (!CheckUIDList())
                        {
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
            }

            /// проверяем есть ли содержимое
            if (_container.Info != null && _container.Info.Length > 0)
            {
                if (_types != null && _types.Count > 0)
                {
                    /// формируем список сериализуемых полей
                    List<Type> _field_types = new List<Type>(); 
                    foreach (var item in _types)
                    {
                        Type item_type = Device_t.GetSerializableType( item );
                        if (item_type != null)
                        {
                            _field_types.Add(item_type);
                        }
                    }

                    /// присваиваем полям контроллера
                    this._device.SetSupportedSerializeableFields(ref _container.Info, _field_types.ToArray(), _container.UIDs);
                }
            }
        }

        /// <summary>
        /// Unlike Load, returns the container even when the hash fails or the file could not be
        /// read, after reporting through OnLoadErr, so the caller must check it.
        /// </summary>
        public DeviceDataContainer LoadContainer( string _filename )
        {
            _container = new DeviceDataContainer();
            if ( _flow.LoadCompressedXml( ref _container, _filename ) )
            {
                _loaded  = true;
                Filename = _filename;

                if (!_container.CheckHash())
                {
                    if ( OnLoadErr != null )
                        OnLoadErr( ID, ContainerHashNotValid );
                }
                
            }
            else
            {
                if ( OnLoadErr != null )
                    OnLoadErr( ID, FileUnknownFormatExcStr );
            }
            return _container;
        }

        /// <summary> Загружает точку в контроллер
        /// 
        /// </summary>
        /// <param name="_filename"></param>
        public void Load( string _filename, List<t_DevSerializeTypes> _types )
        {
            // The data reaches the device only when both the read and the hash check succeed.
            _container = new DeviceDataContainer();
            if ( _flow.LoadCompressedXml( ref _container, _filename ) )
            {
                _loaded  = true;
                Filename = _filename;

                if (_container.CheckHash())
                {
                    this.LoadFromContainer(_container , _types);
                }
                else
                {
                    if ( OnLoadErr != null )
                        OnLoadErr( ID, ContainerHashNotValid );
                }
            }
            else
            {
                if ( OnLoadErr != null )
                    OnLoadErr( ID, FileUnknownFormatExcStr );
            }
        }

        /// <summary>
        /// Returns the first Info entry whose runtime type is exactly the mapped type. Derived
        /// types do not match, and an unknown tag or a missing entry gives null.
        /// </summary>
        private object GetInfoFromContainer( t_DevSerializeTypes _info_type )
        {
            Type _SearchedType = Device_t.GetSerializableType( _info_type );
            if (_SearchedType != null)
            {
                foreach (var item in _container.Info)
                {
                    if (item.GetType() == _SearchedType)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true at the first section whose stored object differs from the device's object
        /// for _uid, ignoring the fields listed for that type. An invalid address or a null list
        /// gives false, meaning no difference.
        /// </summary>
        public bool HasDifferencesFromCurrent( List<t_DevSerializeTypes> _types , Device_t.DevID _uid )
        {
            if (_device.IsValidDevAddr( _uid.DevAddr, _uid.DevType ))
            {
                if (_types != null)
                {
                    foreach (var item in _types)
                    {
                        /// получаем тип
                        Type item_type = Device_t.GetSerializableType( item );
                        if (item_type != null)
                        {
                            /// получаем объект из контейнера
                            object point_val = GetInfoFromContainer( item );

                            /// получаем объект из контроллера
                            object cmp_obj = _device.GetSerializableObject(item,_uid);

                            if (!ReflectionCommon.AreObjectsEqual<object>( point_val, cmp_obj, ReflectionCommon.GetIgnoreFieldsWhenCompare( item_type ) ))
                            {
                                return true;
                            }
                        }
                    }
                } 
            }

            return false;
        }

        /// <summary>
        /// Same comparison, but against the whole-device objects, as used for full-state points.
        /// </summary>
        public bool HasDifferencesFromCurrent(List<t_DevSerializeTypes> _types)
        {
            if (_types != null)
            {
                foreach (var item in _types)
                {
                    Type item_type = Device_t.GetSerializableType(item);
                    if (item_type != null)
                    {
                        /// получаем объект из контейнера
                        object point_val = GetInfoFromContainer(item);

                        /// получаем объект из контроллера
                        object cmp_obj = _device.GetSerializableObject(item);

                        if (!ReflectionCommon.AreObjectsEqual<object>(point_val, cmp_obj, ReflectionCommon.GetIgnoreFieldsWhenCompare(item_type)))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Every container UID must match some current device UID by its Str array; extra device
        /// UIDs are allowed. Example: stored A,B checked against current A,C returns false at B. An
        /// unloaded point returns false, while a null current list or an empty stored list returns
        /// true.
        /// </summary>
        public bool CheckUIDList()
        {
            if (!_loaded)
            {
                return false;
            }
            else
            {
                Device_t.DevID[] _uids_cur = _device.GetDeviceUIDs( t_cbnt_ntwrk_dev_type.ALL );
                if (_uids_cur != null)
                {
                    List<int> tmp_verified_uids = new List<int>();

                    for (int _container_uid_idx = 0; _container_uid_idx < _container.UIDs.Length; _container_uid_idx++)
                    {
                        bool _found = false;
                        for (int _current_uid_idx = 0; _current_uid_idx < _uids_cur.Length; _current_uid_idx++)
                        {
                            if (!tmp_verified_uids.Contains( _container_uid_idx ))
                            {
                                if (ReflectionCommon.AreObjectsEqual<UInt32[]>( _container.UIDs[_container_uid_idx].DevUID.Str, _uids_cur[_current_uid_idx].DevUID.Str, new List<string>() ))
                                {
                                    _found = true;
                                    tmp_verified_uids.Add( _container_uid_idx );
                                    break;
                                } 
                            }
                        }

                        if ( _found == false )
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Lists the descriptions of the sections that differ from the device, or one fixed
        /// no-differences entry. Array types are reduced to their element type to fetch the ignore
        /// list. Device points are compared using their first stored UID, full states against the
        /// whole device, and any other container type against null.
        /// </summary>
        public string[] GetDifferencesDescription( List<t_DevSerializeTypes> _types )
        {
            List<String> _desc_lst = new List<string>();
            bool  _found = false;

            if (_types != null)
            {
                foreach (var item in _types)
                {
                    /// получаем тип
                    Type item_type = Device_t.GetSerializableType(item);
                    if (item_type != null)
                    {
                        if (item_type.IsArray)
                        {
                            item_type = item_type.GetElementType();
                        }

                        /// получаем объект из контейнера
                        object point_val = GetInfoFromContainer(item);

                        /// получаем объект из контроллера
                        object cur_object = null;

                        switch (_container.ContainerType)
                        {
                            case t_ContainerType.t_DEVICE_RECOVERY:
                                {
                                    if (_container.UIDs != null && _container.UIDs.Length > 0)
                                    {
                                        cur_object = _device.GetSerializableObject(item, _container.UIDs[0]); 
                                    }
                                    
                                    break;
                                }

                            case t_ContainerType.t_CBNT_SAVED_STATE:
                                {
                                    cur_object = _device.GetSerializableObject( item );
                                    break;
                                }
                        }
                        if (!ReflectionCommon.AreObjectsEqual<object>(point_val, cur_object, ReflectionCommon.GetIgnoreFieldsWhenCompare(item_type)))
                        {
                            _desc_lst.Add( _device.GetSerializableTypeDesc( item ) );
                            _found = true;
                        }
                    }
                }
            }

            if (!_found)
            {
                _desc_lst.Add( "Нет отличий" );
            }

            return _desc_lst.ToArray();
        }

    }

    
}
