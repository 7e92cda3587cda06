/*
 * Static helpers with no shared state, in several groups. Some parse "x;y" text into Point and
 * Size and MAC text into bytes. Others convert BCD bytes and sCP56 time values, and copy byte
 * arrays to and from structs through unmanaged memory. Others scale between a double range and a
 * byte, fit a font to a box, and render any object into a TreeNode tree by reflection. The Try
 * methods report bad input through their return value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;


namespace CommClassLib.Utils
{
    public static class CommonUtils
    {
        public static bool IsEven(int a)
        {
            return (a % 2) == 0;
        }

        /// <summary>
        /// Splits at the first semicolon, so "12;-5" gives X=12 and Y=-5. Any exception returns
        /// false: null input, no semicolon (IndexOf gives -1 and Substring throws), or a part that
        /// is not an integer. p is passed by ref, so X may already be changed when the Y part
        /// fails.
        /// </summary>
        public static bool TryParsePoint(string s, ref Point p)
        {
            bool bres = false;
            try
            {
                int delimiter_index = s.IndexOf(";");
                p.X = int.Parse(s.Substring(0, delimiter_index));
                p.Y = int.Parse(s.Substring(delimiter_index + 1));
                bres = true;
            }
            catch
            {
                bres = false;
            }
            return bres;
        }

        /// <summary>
        /// Parses through a temporary point, so "640;480" gives Width 640 and Height 480, and size
        /// is left untouched on failure.
        /// </summary>
        public static bool TryParseSize(string s, ref Size size)
        {
            bool bres = false;
            Point p = new Point();
            if (TryParsePoint(s, ref p))
            {
                size.Width = p.X;
                size.Height = p.Y;
                bres = true;
            }
            return bres;
        }

        /// <summary>
        /// Accepts octets separated by '-' or ':'. For example, "0a:1b:2c" becomes "0A-1B-2C" and
        /// then {0x0A, 0x1B, 0x2C}. The octet count is whatever the split yields, and empty or
        /// separator-only input returns null.
        /// </summary>
        public static byte[] ToMACBytes(string mac)
        {
            byte[] bytes = null;

            string mac_to_convert = mac.ToUpper();

            if (mac_to_convert.IndexOf(':') > 0) // для строки, включающей ":"
                mac_to_convert = mac_to_convert.Replace(':', '-');

            string[] arr = mac_to_convert.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);

            if (arr.Length > 0)
            {
                bytes = new byte[arr.Length];

                for (var i = 0; i < bytes.Length; ++i)
                {
                    try
                    {
                        // A part that is not hex or is larger than 0xFF, such as "1FF", is stored
                        // as 0 and the other octets are still converted.
                        bytes[i] = Convert.ToByte(arr[i], 16);
                    }
                    catch (Exception)
                    {
                        bytes[i] = 0;
                    }
                }
            }
            else
            {
                return null;
            }

            return bytes;
        }

        /// <summary>
        /// Copies raw memory, so each ushort yields two bytes in the platform's byte order;
        /// {0x1234} gives {0x34, 0x12} on little-endian machines. _len is a byte count, which is
        /// what Buffer.BlockCopy expects.
        /// </summary>
        public static byte[] ToByteArrayConv(this ushort[] _arr)
        {
            int _len = _arr.Length * 2;
            byte[] _res = new byte[_len];
            Buffer.BlockCopy(_arr, 0, _res, 0, _len);
            return _res;
        }

        /// <summary>
        /// An empty array returns true and null returns false.
        /// </summary>
        public static bool WholeCharArrConsistOfValue(char _value, char[] _arr)
        {
            bool bRes = true;
            if (_arr != null)
            {
                foreach (char _c in _arr)
                {
                    if (_c != _value)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return bRes;
        }

        /// <summary>
        /// Reads the high nibble as tens and the low nibble as ones: 0x47 gives 4*10 + 7 = 47.
        /// </summary>
        public static int BCDtoByte(byte _value)
        {
            return ((_value & 0xF0) >> 4) * 10 + (_value & 0x0F);
        }

        /// <summary>
        /// Counts tens into _add by repeated subtraction and leaves the ones in _value, then puts
        /// the tens in the high nibble. For 47 this gives _add 4 and _value 7, so the result is
        /// 0x47. Only 0..99 fit in two BCD digits.
        /// </summary>
        public static int ByteToBCD(int _value)
        {
            uint _add = 0;
            while (_value >= 10)
            {
                _add++;
                _value -= 10;
            }

            return (byte)(_add << 4) | _value;
        }

        /// <summary>
        /// Always returns exactly length characters. With length 4, "ab" becomes "ab  ", "abcdef"
        /// becomes "abcd", and null becomes four spaces.
        /// </summary>
        public static char[] GetFixedLengthSubstring(string _string, int length)
        {
            string _newstr = new string(' ', length);

            if (_string != null)
            {
                if (_string.Length <= length)
                {
                    _newstr = _string;

                    for (int i = _newstr.Length; i < length; i++)
                    {
                        _newstr += " ";
                    }
                }
                else
                {
                    _newstr = _string.Substring(0, length);
                }
            }
            return _newstr.ToCharArray();
        }
        /// <summary>
        /// The year is stored as an offset from 2000 in one byte, and seconds and milliseconds
        /// share mSec: 12.345 s becomes 12345.
        /// </summary>
        public static sCP56 GetCurrentTimeInCP56()
        {
            sCP56 _time;
            DateTime _now = DateTime.Now;
            _time.Year = (byte)(_now.Year - 2000);
            _time.Month = (byte)_now.Month;
            _time.Day = (byte)_now.Day;
            _time.Hour = (byte)_now.Hour;
            _time.Min = (byte)_now.Minute;
            _time.mSec = (UInt16)(_now.Second * 1000 + _now.Millisecond);
            return _time;
        }
        public static sCP56 GetCP56FromDateTime(DateTime _time)
        {
            sCP56 _res;
            _res.Year = (byte)(_time.Year - 2000);
            _res.Month = (byte)_time.Month;
            _res.Day = (byte)_time.Day;
            _res.Hour = (byte)_time.Hour;
            _res.Min = (byte)_time.Minute;
            _res.mSec = (UInt16)(_time.Second * 1000 + _time.Millisecond);
            return _res;
        }

        /// <summary>
        /// Writes each byte in decimal, not hex, and follows every byte with the splitter. So {10,
        /// 255} with "-" gives "10-255-", and an empty array gives "".
        /// </summary>
        public static string ByteArrayToString(byte[] ba, string _splitter)
        {
            string hex = "";
            foreach (byte b in ba)
            {
                hex += b.ToString();
                hex += _splitter;
            }
            return hex.ToString();
        }


        /// <summary>
        /// When the sCP56 value fails validation, _time keeps its initial value and the current
        /// local time is returned.
        /// </summary>
        public static DateTime GetDateTimeFromCP56(sCP56 _sCP56_time)
        {
            DateTime _time = DateTime.Now;
            TryParseTimeFromCP56(_sCP56_time, ref _time);

            return _time;
        }

        /// <summary>
        /// Checks every field before building the DateTime, so bad input returns false instead of
        /// throwing. mSec 12345 splits into second 12 and millisecond 345.
        /// </summary>
        public static bool TryParseTimeFromCP56(sCP56 _sCP56_time, ref DateTime _time)
        {
            int sec = (byte)(_sCP56_time.mSec / 1000);

            // mSec can reach 65535, which gives second 65, so seconds above 59 are rejected here.
            if (sec > 59)
                return false;

            int millisec = (int)_sCP56_time.mSec % 1000;
            if (millisec > 999)
                return false;

            if (_sCP56_time.Min > 59)
                return false;

            if (_sCP56_time.Hour > 23)
                return false;

            if (_sCP56_time.Month > 12 || _sCP56_time.Month < 1)
                return false;

            int year_val = (int)_sCP56_time.Year + 2000;
            if (year_val > 9999 || year_val < 1)
                return false;

            // Day is checked against the real month length, so day 29 of February passes only in a
            // leap year.
            if (_sCP56_time.Day < 1 || _sCP56_time.Day > DateTime.DaysInMonth(year_val, _sCP56_time.Month))
                return false;

            try
            {
                _time = new DateTime(year_val, _sCP56_time.Month, _sCP56_time.Day, _sCP56_time.Hour, _sCP56_time.Min, sec, millisec);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Picks from 36 uppercase letters and digits with a new Random on each call; a length of
        /// zero or less returns an empty string.
        /// </summary>
        public static string GetRandomString(int length)
        {
            string _rand_string = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
            string _newstring = string.Empty;
            if (length > 0)
            {
                Random random = new Random();

                for (int i = 0; i < length; i++)
                {
                    _newstring += _rand_string[random.Next(0, _rand_string.Length)];
                }
            }

            return _newstring;
        }
        public static void MarshallArrayToStruct(byte[] _array, int start_index, int size, int struct_str_index)
        {
            IntPtr buf = Marshal.AllocHGlobal(size);

            Marshal.Copy(_array, start_index, buf, size);
            Marshal.FreeHGlobal(buf);
        }

        /// <summary>
        /// Activator.CreateInstance runs before the null check, so _dest_type must be creatable
        /// without arguments. A null array returns null. If PtrToStructure throws, the caller gets
        /// the default instance instead of an exception. The bytes go through unmanaged memory
        /// because PtrToStructure reads from a pointer.
        /// </summary>
        public static object MarshallArrayToStruct(byte[] _array, Type _dest_type)
        {
            object _res = null;
            object _buf = Activator.CreateInstance(_dest_type);
            int _size = 0;
            if (_array != null)
            {
                _size = _array.Length;
            }
            else
            {
                return _res;
            }

            IntPtr ptr = Marshal.AllocHGlobal(_size);

            Marshal.Copy(_array, 0, ptr, _size);

            try
            {
                _buf = Marshal.PtrToStructure(ptr, _dest_type);
            }
            catch (Exception)
            {
            }
            _res = _buf;
            Marshal.FreeHGlobal(ptr);

            return _res;
        }

        /// <summary>
        /// Marshal.SizeOf gives the unmanaged layout size, which can differ from the managed size,
        /// and the returned array has exactly that length.
        /// </summary>
        public static byte[] MarshallStructToArray(object _struct)
        {
            Int32 size = Marshal.SizeOf(_struct);
            byte[] _buf = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.Copy(_buf, 0, ptr, size);   // память AllocHGlobal не очищена: хвосты char[] ByValArray не должны попасть в массив
            // fDeleteOld is false because the block holds no earlier structure whose owned fields
            // would need freeing.
            Marshal.StructureToPtr(_struct, ptr, false);
            Marshal.Copy(ptr, _buf, 0, size);
            Marshal.FreeHGlobal(ptr);

            return _buf;
        }

        /// <summary>
        /// Compares lengths, then bytes in order, and returns at the first difference; null
        /// arguments throw.
        /// </summary>
        public static bool ByteArraysAreEqual(byte[] p_BytesLeft, byte[] p_BytesRight)
        {
            if (p_BytesLeft.Length != p_BytesRight.Length)
                return false;
            int _length = p_BytesLeft.Length;

            for (int i = 0; i < _length; i++)
            {
                if (p_BytesLeft[i] != p_BytesRight[i])
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Maps value onto a byte: min gives 0x01, max gives 0xFE, and values strictly between them
        /// scale as (value - min) / ((max - min) / 254), truncated. With min 0, max 10 and value 5
        /// the result is 127. Other values, or any value when max is not above min, give 0 unless
        /// they equal an endpoint exactly.
        /// </summary>
        public static byte TresholdDoubleToByte(double max, double min, double value)
        {
            byte _ret = 0;

            if (value == min)
            {
                return 0x01;
            }
            else
                if (value == max)
                {
                    return 0xFE;
                }
                else
                    if (value > min && value < max && max > min)
                    {
                        double _delt = max - min;
                        _ret = (byte)((value - min) / (_delt / 254));
                    }
            return _ret;
        }

        /// <summary>
        /// Reverses TresholdDoubleToByte. 0x01 and 0xFE return min and max unrounded, and other
        /// codes give min + (max - min) / 254 * code. With min 0 and max 10, code 127 gives 5.0.
        /// Codes 0 and 0xFF, or max not above min, give 0.
        /// </summary>
        public static double TresholdByteToDouble(double max, double min, byte value)
        {
            double _ret = 0;

            if (value == 0x01)
                return min;
            else
                if (value == 0xFE)
                    return max;
                else
                    if (value > 0 && value < 0xff && max > min)
                    {
                        double _delt = max - min; // значение -70 до -20
                        _ret = min + (_delt / 254) * value;
                    }

            return Math.Round(_ret, 2);
        }

        public static Font FontFitSize(Font font, Graphics g, string str, SizeF maxsize)
        {
            return FontFitSize(font, g, str, maxsize.Width, maxsize.Height);
        }

        public static Font FontFitSize(Font font, Graphics g, string str, float maxw, float maxh)
        {
            // Passes copies of the bounds, so the caller does not get back the measured size.
            return FontFitSize(font, g, str, ref maxw, ref maxh);
        }

        /// <summary>
        /// Grows the size in 0.1 steps while the text fits strictly inside both bounds, then
        /// shrinks in 0.1 steps while either bound is exceeded and the size stays above 0.1. maxw
        /// and maxh receive the final measured size. Trial fonts are built from family and size
        /// only, so they have the regular style. If neither loop runs, the font passed in is
        /// returned itself.
        /// </summary>
        public static Font FontFitSize(Font font, Graphics g, string str, ref float maxw, ref float maxh)
        {
            Font tmpfont = font;
            float tmpFontSize = font.Size;

            SizeF sz = g.MeasureString(str, font);
            while ((maxw > sz.Width) && (maxh > sz.Height))
            {
                tmpFontSize += 0.1F;
                tmpfont = new Font(font.FontFamily, tmpFontSize);
                sz = g.MeasureString(str, tmpfont);
            }
            while (((maxw < sz.Width) || (maxh < sz.Height)) && tmpFontSize - 0.1F > 0)
            {
                tmpFontSize -= 0.1F;
                tmpfont = new Font(font.FontFamily, tmpFontSize);
                sz = g.MeasureString(str, tmpfont);
            }
            maxw = sz.Width;
            maxh = sz.Height;
            return tmpfont;
        }

        /// <summary>
        /// Compares every element with the first through Equals; an empty or one-element array
        /// counts as homogeneous.
        /// </summary>
        public static bool IsArrayHomogeneous<T>(T[] arr)
        {
            bool _res = true;
            if (arr.Length > 0)
            {
                T first = arr[0];
                for (int i = 1; i < arr.Length; i++)
                {
                    T item = arr[i];
                    if (!first.Equals(item))
                    {
                        _res = false;
                        break;
                    }
                }

            }
            return _res;
        }

        /// <summary>
        /// Only a strictly longer item replaces _res, so the first string of the greatest length
        /// wins and an empty sequence gives "".
        /// </summary>
        public static string GetBiggestString(IEnumerable<string> arr)
        {
            string _res = "";
            foreach (string item in arr)
            {
                if (_res.Length < item.Length)
                {
                    _res = item;
                }
            }
            return _res;
        }

        /// <summary>
        /// Recursive. Arrays and other ICollection objects get one child per element, labelled [0],
        /// [1] and so on. Any other object gets a child for each public instance field and then for
        /// each public instance property. A null object becomes a leaf with ": (null)" appended.
        /// </summary>
        public static TreeNode ObjectToTreeNode(string name, object obj)
        {
            // root node
            TreeNode node = new TreeNode();
            node.Text = name;
            if (obj != null)
            {
                Type t = obj.GetType();
                if (t.IsArray)
                {
                    Array arr = (Array)obj;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        object child_obj = arr.GetValue(i);
                        TreeNode child = CommonUtils.ObjectToTreeNode("[" + i.ToString() + "]", child_obj);
                        node.Nodes.Add(child);
                    }
                }
                else
                {
                    if (obj is System.Collections.ICollection)
                    {
                        int counter = 0;
                        System.Collections.ICollection col = (System.Collections.ICollection)obj;
                        foreach (var value in col)
                        {
                            TreeNode child = CommonUtils.ObjectToTreeNode("[" + counter.ToString() + "]", value);
                            node.Nodes.Add(child);
                            counter++;
                        }
                    }
                    else
                    {
                        System.Reflection.FieldInfo[] fields = t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                        System.Reflection.PropertyInfo[] props = t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                        // value of node should be only for primite data composition
                        // for custom objects - only name and type
                        string val = obj.ToString();
                        // A ToString that returns the full type name means there is no override,
                        // so only objects with their own text show a value. For example, a string
                        // "abc" under the name s becomes "s: abc".
                        if (!val.Equals(t.FullName))
                        {
                            node.Text += ": " + val;
                        }
                        if (!t.IsPrimitive || fields.Length > 0 || props.Length > 0)
                        {

                            for (int i = 0; i < fields.Length; i++)
                            {
                                System.Reflection.FieldInfo info = fields[i];
                                object child_obj = info.GetValue(obj);
                                TreeNode child = CommonUtils.ObjectToTreeNode(info.Name, child_obj);
                                node.Nodes.Add(child);


                            }
                            for (int i = 0; i < props.Length; i++)
                            {
                                System.Reflection.PropertyInfo info = props[i];
                                // Indexers cannot be read without arguments. A property of the
                                // object's own type, such as DateTime.Date, would otherwise
                                // recurse without end.
                                if (info.GetIndexParameters().Length > 0 || info.PropertyType == t)
                                    continue;
                                object child_obj = info.GetValue(obj, null);
                                TreeNode child = CommonUtils.ObjectToTreeNode(info.Name, child_obj);
                                node.Nodes.Add(child);
                            }
                        }
                    }
                }

            }
            else
            {
                node.Text += ": (null)";
            }
            return node;
        }
    }
}
