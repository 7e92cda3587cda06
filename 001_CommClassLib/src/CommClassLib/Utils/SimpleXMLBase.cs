/*
 * Keeps the name of an XML file in the working directory and offers ways to check that it exists
 * and to read or overwrite the text of a single node, each reloading the file from disk. The
 * static pair CreateEventsList and LoadEventList save and read the event list of the Device_t
 * singleton as a DeviceDataContainer. The container is stamped with the session's worker surname
 * and an MD5 key computed over its Info array, and on loading that key is recomputed for
 * comparison.
 */
using CommClassLib.Containers;
using CommClassLib.Device;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace CommClassLib.Utils
{
    public class SimpleXMLBase
    {
        private string name;
        private Boolean base_finded;

        public SimpleXMLBase(string _name)
        {
            name = _name + ".xml";
        }

        public bool BaseFinded
        {
            get
            {
                return base_finded;
            }
        }

        public bool FindBase()
        {
            Boolean _finded = false;
            System.IO.FileInfo[] _files = new System.IO.DirectoryInfo(Environment.CurrentDirectory).GetFiles();
            // The stored name is used as a regex pattern found anywhere in a file name, so its dot
            // matches any character and a longer name that contains it also counts as found.
            var regex = new Regex(name);
            foreach (System.IO.FileInfo _fl in _files)
            {

                if (regex.IsMatch(_fl.Name))
                {
                    _finded = true;
                }
            }

            base_finded = _finded;
            return _finded;
        }

        public List<string> GetRecords()
        {
            List<string> _list = new List<string>();
            return _list;
        }

        private string GetNodeText(string _node)
        {
            string _ret_text = "";

            var xmlPath = GetPathToXML();

            XmlDocument xDoc = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the file are not fetched.
            xDoc.XmlResolver = null;
            xDoc.Load(xmlPath);

            XmlNode rootNode = xDoc.DocumentElement;
            // _node is an XPath evaluated relative to the root element; when nothing matches, the
            // empty string is returned.
            XmlNode found_node =  rootNode.SelectSingleNode(_node);

            if (found_node != null)
            {
                _ret_text = found_node.InnerText;
            }


            return _ret_text;
        }

        private void ReplaceNodeText(string _text,string _node)
        {
            var xmlPath = GetPathToXML();

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.Load(xmlPath);

            xDoc.Load(xmlPath);
            XmlNode rootNode = xDoc.DocumentElement;

            XmlNode nodeToInteract = rootNode.SelectSingleNode(_node);
            
            if (nodeToInteract != null)
            {
                nodeToInteract.InnerText = _text;
            }

            // The file is written back even when no node matched.
            xDoc.Save(xmlPath);

        }

        private string GetPathToXML()
        {
            string _path = Environment.CurrentDirectory + "\\" + this.name;
            return _path;
        }

        public static void CreateEventsList(string _filename)
        {
            Device_t _dev_obj = Device_t.Instance;

            string _full_filename = _filename;

            DeviceDataContainer _container = new DeviceDataContainer();
            _container.User = new string(_dev_obj.session_info.cbnt_worker_surname);
            _container.Info = new object[1];
            _container.Info[0] = (Object)_dev_obj.dev_events;
            // The key covers only the Info array, not the whole container, so the user field does
            // not affect it.
            _container.Hash = MD5HashGenerator.GenerateKey(_container.Info);


            List<Type> _types = new List<Type>();
            _types.Add(typeof(List<Device_t.t_Event>));

            // Info is an object array, so XmlSerializer must be told the extra type its element
            // may hold. LoadEventList passes the same type to read the file back.
            XmlSerializer _xstream = new XmlSerializer(typeof(DeviceDataContainer), _types.ToArray());
            FileStream _file = File.Create(_full_filename);
            _xstream.Serialize(_file, _container);
            _file.Close();

        }
        public static void LoadEventList(string _filename)
        {
            Device_t _dev_obj = Device_t.Instance;
            XmlSerializer _xstream = new XmlSerializer(typeof(DeviceDataContainer), new Type[] { typeof(List<Device_t.t_Event>) });
            FileStream _file = File.Open(_filename, System.IO.FileMode.Open);
            DeviceDataContainer _container = (DeviceDataContainer)_xstream.Deserialize(_file);

            if (_container.Info != null)
            {
                if (_container.Hash == MD5HashGenerator.GenerateKey(_container.Info))
                {
                    
                }
            }

            _file.Close();

        }
    }
}
