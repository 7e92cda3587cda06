/*
 * WinForms TextBox handlers: four KeyPress filters decide per keystroke which characters reach the
 * text, and a LostFocus/GotFocus pair checks the value against limits. On LostFocus the TextBox
 * Tag is the key into SettingsLimitsManager for maximum, minimum and default; LimitValidCheck
 * first normalizes these, then TryParseValueAndCheck parses the text with the limits' type and
 * compares. A bad entry shows a message with the range, puts the default back and colors the box
 * Tomato, and GotFocus turns it white again. Every handler casts sender to TextBox, so it may only
 * be attached to TextBoxes.
 */
using CommClassLib.Device.DevDataTypes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Utils
{
    public static class TextUtils
    {
        public static void textBoxFloatFormat_TextChanged(object sender, KeyPressEventArgs e)
        {
            // The separator comes from the current thread culture, the same culture float.TryParse
            // uses later; Convert.ToChar needs that separator string to be exactly one character.
            char sep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            char stepen = 'E';
            // Both '.' and ',' are rewritten to the separator, so under a culture using ',' a
            // typed '.' lands as ','; 'e' is likewise stored as 'E'.
            if ((e.KeyChar == '.') || (e.KeyChar == ','))
            {
                e.KeyChar = sep;
            }
            if ((e.KeyChar == 'e') || (e.KeyChar == 'E'))
            {
                e.KeyChar = stepen;
            }
            // A second separator or a second 'E' anywhere in the text is rejected; their order
            // relative to each other is not checked.
            if ((e.KeyChar == sep) && (((TextBox)sender).Text.IndexOf(sep) != -1))
            {
                e.Handled = true;
                return;
            }
            if ((e.KeyChar == stepen) && (((TextBox)sender).Text.IndexOf(stepen) != -1))
            {
                e.Handled = true;
                return;
            }
            // A minus is rejected when the caret is past the start and the text already holds one,
            // or when the caret is at the start and the text already begins with one. So "1E"
            // accepts "1E-", and "1E-5" with the caret at 0 still accepts a leading minus, giving
            // at most two.
            if ((e.KeyChar == '-') && (((((TextBox)sender).SelectionStart != 0) && (((TextBox)sender).Text.IndexOf('-') != -1)) || ((((TextBox)sender).SelectionStart == 0) && (((TextBox)sender).Text.IndexOf('-') == 0))))
            {
                e.Handled = true;
                return;
            }
            // Every other key must be a control key such as Backspace, a digit, the separator or
            // E, lowercase 'e' having already become 'E'.
            if (e.KeyChar != '-')
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != sep) && e.KeyChar != 'e' && e.KeyChar != 'E')
                {
                    e.Handled = true;
                    return;
                }
        }

        public static void textBoxUNumericFormat_TextChanged(object sender, KeyPressEventArgs e)
        {
            // Digits and control keys only, so neither sign nor separator can be typed.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
                return;
            }
        }
        public static void textBoxNumericFormat_TextChanged(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '-'))
            {
                e.Handled = true;
                return;
            }
            else
            {
                // The minus is never inserted at the caret: it toggles the sign by removing every
                // '-' if one is present or prepending one otherwise, then the key is dropped. E.g.
                // "42" becomes "-42", and a second '-' gives "42" again.
                if (e.KeyChar == '-')
                {
                    if (((TextBox)sender).Text.IndexOf('-') != -1)
                    {
                        ((TextBox)sender).Text = ((TextBox)sender).Text.Replace("-", string.Empty);
                    }
                    else
                    {
                        ((TextBox)sender).Text = '-' + ((TextBox)sender).Text;
                    }
                    e.Handled = true;
                    return;
                }
            }
        }

        public static void textBoxWordsFormat_TextChanged(object sender, KeyPressEventArgs e)
        {
            // Letters, '-' and control keys only; char.IsLetter accepts any Unicode letter,
            // Cyrillic included.
            if (!char.IsControl(e.KeyChar) && !char.IsLetter(e.KeyChar) && (e.KeyChar != '-'))
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Outcome of TryParseValueAndCheck; invalid covers text that does not parse for the
        /// limits' type and limits of a type it has no branch for.
        /// </summary>
        private enum value_check_state_enum: Int32
        {
            valid = 0,
            less_than_min = 1,
            larger_than_max = 2,
            invalid = 3
        }

        public static void textBoxLimitsCheck_LostFocus(object sender, EventArgs e)
        {
            // Boxes without a Tag are not checked, and nothing happens unless the manager returns
            // all three of maximum, minimum and default.
            if (((TextBox)sender).Tag != null)
            {
                SettingsLimitsManager sm = SettingsLimitsManager.Instance;
                object txtboxmax = sm.GetMax(((TextBox)sender).Tag);
                object txtboxmin = sm.GetMin(((TextBox)sender).Tag);
                object txtboxdef = sm.GetDef(((TextBox)sender).Tag);
                if (txtboxmax != null && txtboxdef != null && txtboxmin != null)
                {
                    value_check_state_enum valueState = value_check_state_enum.invalid;
                    // The limits go by ref because LimitValidCheck may replace them; the
                    // normalized values are what the text is compared with, what the messages show
                    // and what is written back as the default.
                    LimitValidCheck(ref txtboxmin, ref txtboxdef, ref txtboxmax); //принудительная корректировка значений по умолчанию, min и max
                    valueState = TryParseValueAndCheck(((TextBox)sender).Text, txtboxmin, txtboxmax);
                    // Only valid keeps the typed text; each failure shows the range, resets the
                    // text to the default and marks the box Tomato until it gets focus again.
                    switch (valueState)
                    {
                        case value_check_state_enum.valid:
                            ((TextBox)sender).BackColor = Color.White;
                            break;
                        case value_check_state_enum.less_than_min:
                            MessageBox.Show("Значение параметра меньше минимально допустимого значения. Значение должно лежать в диапазоне от " +
                            txtboxmin.ToString() + " до " + txtboxmax.ToString());
                            ((TextBox)sender).Text = txtboxdef.ToString();
                            ((TextBox)sender).BackColor = Color.Tomato;
                            break;
                        case value_check_state_enum.larger_than_max:
                            MessageBox.Show("Превышено максимальное значение параметра. Значение должно лежать в диапазоне от " +
                            txtboxmin.ToString() + " до " + txtboxmax.ToString());
                            ((TextBox)sender).Text = txtboxdef.ToString();
                            ((TextBox)sender).BackColor = Color.Tomato;
                            break;
                        case value_check_state_enum.invalid:
                            MessageBox.Show("Неверный ввод параметра. Значение должно лежать в диапазоне от " + 
                                txtboxmin.ToString() + " до " + txtboxmax.ToString());
                            ((TextBox)sender).Text = txtboxdef.ToString();
                            ((TextBox)sender).BackColor = Color.Tomato;
                            break;
                    }
                }
            }
        }

        private static value_check_state_enum TryParseValueAndCheck(string s, object min, object max)
        {
            value_check_state_enum res = value_check_state_enum.invalid;
            // The branch follows min's runtime type; for any max type LimitValidCheck handles, it
            // leaves min and max of one type, so the unboxing casts match. Each branch parses with
            // that type's TryParse, so text beyond the type's own range counts as invalid, not
            // over or under: with byte limits 0..100, "150" is larger_than_max but "300" is
            // invalid.
            if (min.GetType() == typeof(byte))
            {
                byte val;
                if (byte.TryParse(s, out val))
                {
                    if (val > (byte)max)
                    {
                        res = value_check_state_enum.larger_than_max;
                    }
                    else
                        if (val < (byte)min)
                    {
                        res = value_check_state_enum.less_than_min;
                    }
                    else
                    {
                        res = value_check_state_enum.valid;
                    }
                }
            }
            else if (min.GetType() == typeof(sbyte))
            {
                sbyte val;
                if (sbyte.TryParse(s, out val))
                {
                    if (val > (sbyte)max)
                    {
                        res = value_check_state_enum.larger_than_max;
                    }
                    else
                        if (val < (sbyte)min)
                    {
                        res = value_check_state_enum.less_than_min;
                    }
                    else
                    {
                        res = value_check_state_enum.valid;
                    }
                }
            }
            else if (min.GetType() == typeof(Int16))
            {
                Int16 val;
                if (Int16.TryParse(s, out val))
                {
                    if (val > (Int16)max)
                    {
                        res = value_check_state_enum.larger_than_max;
                    }
                    else
                        if (val < (Int16)min)
                    {
                        res = value_check_state_enum.less_than_min;
                    }
                    else
                    {
                        res = value_check_state_enum.valid;
                    }
                }
            }
            else if (min.GetType() == typeof(UInt16))
            {
                UInt16 val;
                if (UInt16.TryParse(s, out val))
                {
                    if (val > (UInt16)max)
                    {
                        res = value_check_state_enum.larger_than_max;
                    }
                    else
                        if (val < (UInt16)min)
                    {
                        res = value_check_state_enum.less_than_min;
                    }
                    else
                    {
                        res = value_check_state_enum.valid;
                    }
                }
            }
            else if (min.GetType() == typeof(Int32))
            {
                Int32 val;
                if (Int32.TryParse(s, out val))
                {
                    if (val > (Int32)max)
                    {
                        res = value_check_state_enum.larger_than_max;
                    }
                    else
                        if (val < (Int32)min)
                    {
                        res = value_check_state_enum.less_than_min;
                    }
                    else
                    {
                        res = value_check_state_enum.valid;
                    }
                }
            }
            else if (min.GetType() == typeof(UInt32))
            {
                UInt32 val;
                if (UInt32.TryParse(s, out val))
                {
                    if (val > (UInt32)max)
                    {
                        res = value_check_state_enum.larger_than_max;
                    }
                    else
                        if (val < (UInt32)min)
                    {
                        res = value_check_state_enum.less_than_min;
                    }
                    else
                    {
                        res = value_check_state_enum.valid;
                    }
                }
            }
            // float.TryParse uses the current culture, matching the separator the float KeyPress
            // filter inserts, so "1,5" parses under a culture that uses ','.
            if (min.GetType() == typeof(Single))
            {
                float val;
                if (float.TryParse(s, out val))
                {
                    if (val > (Single)max)
                    {
                        res = value_check_state_enum.larger_than_max;
                    }
                    else
                        if (val < (Single)min)
                    {
                        res = value_check_state_enum.less_than_min;
                    }
                    else
                    {
                        res = value_check_state_enum.valid;
                    }
                }
            }
            return res;
        }

        enum limits_check_enum: Int32
        {
            correct = 0, uncorrect = 1
        }

        private static void LimitValidCheck(ref object min, ref object def, ref object max)
        {
            // maxminsetted stays uncorrect unless a branch accepts the limits; a max whose type no
            // branch handles leaves all three values unchanged.
            limits_check_enum maxminsetted = limits_check_enum.uncorrect;
            // Dispatch is on max's runtime type. Limits are kept only if min and def have exactly
            // that type, min is strictly below max and def lies in [min, max]; otherwise all three
            // become the type's full range with def at the minimum. E.g. min 10, def 5, max 20 as
            // Int16 fails because 5 < 10 and becomes -32768, -32768, 32767; equal min and max fail
            // too.
            if (max.GetType() == typeof(byte))
            {
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType())
                    if (((byte)min < (byte)max) && ((byte)def <= (byte)max) && (byte)def >= (byte)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    min = Convert.ToByte(0);
                    def = Convert.ToByte(0);
                    max = Convert.ToByte(255);
                }
            }
            else if (max.GetType() == typeof(Single))
            {
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType())
                {
                    if (((Single)min < (Single)max) && ((Single)def <= (Single)max) && (Single)def >= (Single)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    // After this reset every finite parsed float lies within the limits, so only
                    // unparsable text is rejected.
                    min = Convert.ToSingle(float.MinValue);
                    def = Convert.ToSingle(float.MinValue);
                    max = Convert.ToSingle(float.MaxValue);
                }
            }
            else if (max.GetType() == typeof(Int16))
            {
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType())
                {
                    if (((Int16)min < (Int16)max) && ((Int16)def <= (Int16)max) && (Int16)def >= (Int16)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    min = Convert.ToInt16(-32768);
                    def = Convert.ToInt16(-32768);
                    max = Convert.ToInt16(32767);
                }
            }
            else if (max.GetType() == typeof(Int32))
            {
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType())
                {
                    if (((Int32)min < (Int32)max) && ((Int32)def <= (Int32)max) && (Int32)def >= (Int32)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    min = Convert.ToInt32(int.MinValue);
                    def = Convert.ToInt32(int.MinValue);
                    max = Convert.ToInt32(2147483647);
                }
            }
            else if (max.GetType() == typeof(UInt16))
            {
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType())
                {
                    if (((UInt16)min < (UInt16)max) && ((UInt16)def <= (UInt16)max) && (UInt16)def >= (UInt16)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    min = Convert.ToUInt16(0);
                    def = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(65535);
                }
            }
            else if (max.GetType() == typeof(UInt32))
            {
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType())
                {
                    if (((UInt32)min < (UInt32)max) && ((UInt32)def <= (UInt32)max) && (UInt32)def >= (UInt32)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    min = Convert.ToUInt32(0);
                    def = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(4294967295);
                }
            }
            else if (max.GetType() == typeof(sbyte))
            {
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType())
                {
                    if (((sbyte)min < (sbyte)max) && ((sbyte)def <= (sbyte)max) && (sbyte)def >= (sbyte)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    min = Convert.ToSByte(-128);
                    def = Convert.ToSByte(-128);
                    max = Convert.ToSByte(127);
                }
            }
            else if (max.GetType() == typeof(byte[]))
            {
                // Non-empty byte[] limits are reduced to their first elements as boxed bytes
                // before the range test, so TryParseValueAndCheck later takes its byte branch;
                // empty or mismatched arrays fall back to bytes 0, 0, 255.
                if (max.GetType() == min.GetType() && max.GetType() == def.GetType() && 
                    ((byte[])max).Length > 0 && ((byte[])min).Length > 0 && ((byte[])def).Length > 0)
                {
                    max = ((byte[])max)[0];
                    min = ((byte[])min)[0];
                    def = ((byte[])def)[0];
                    if (((byte)min < (byte)max) && ((byte)def <= (byte)max) && (byte)def >= (byte)min)
                    {
                        maxminsetted = limits_check_enum.correct;
                    }
                }
                if (maxminsetted == limits_check_enum.uncorrect)
                {
                    min = Convert.ToByte(0);
                    def = Convert.ToByte(0);
                    max = Convert.ToByte(255);
                }
            }
        }

        /// <summary>
        /// Clears the Tomato mark from textBoxLimitsCheck_LostFocus when the box is entered again,
        /// setting white whatever the previous color was.
        /// </summary>
        public static void textBoxLimitsCheck_GotFocus(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = Color.White;
        }
    }
}
