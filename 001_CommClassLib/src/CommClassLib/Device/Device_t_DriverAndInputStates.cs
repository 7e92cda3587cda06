/*
 * Parses state reports that a controller sends for several device utilities, and turns them back
 * into bytes. Each nested class takes a utility number, a length byte and a payload. Its
 * constructor stores them and calls TryParse, which in some classes runs only when the device
 * properties list is non-empty. TryParse checks the payload size and then reads fields in a fixed
 * order from a MemoryStream into a state struct, and its result is stored in isParsed. The ToArray
 * overrides build a buffer that starts with the utility number and length bytes, followed by the
 * same fields in the same order, with multi-byte values taken from BitConverter. Classes given
 * CommonDevProperties look up the properties entry with the same utility number to learn input or
 * LED counts, so those properties must be parsed before the state is built.
 */
using CommClassLib.Utils;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;  
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    #region State_t
    /// <summary>
    /// Класс хранит информацию о результе разбора полученного от контроллера массива байт НЕСУЩЕГО
    /// информацию о состоянии модуля FPA_LCD
    /// </summary>
    public partial class Device_t
    {
        public partial class FpaLcdDriverStates_t : UtilityStates
        {
            #region Поля, методы   
            /// <summary>
            /// Set once in the constructor from TryParse. It is true only when the payload had
            /// exactly Length bytes and every field was read without an exception.
            /// </summary>
            public readonly bool isParsed = false;
            public FpaLcdDriverStates_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                // Here Length is the payload length. The received length counts the utility number
                // and length bytes, so 2 is subtracted: 14 becomes 12, the size of the fields read
                // below. A received length below 2 wraps around in the byte cast.
                Length = (byte)(_length - (2));
                data = _data;
                // TryParse reads data, so data is assigned before this call, and the result is
                // fixed in the readonly flag.
                isParsed = TryParse();
            }

            #endregion "Поля, методы"

            #region Методы
            /// <summary>
            /// функция, пытаящаяя распарсить массив байт полученный от контроллера
            /// </summary>
            /// <returns></returns>
            override public bool TryParse()
            {
                bool tryResult = false;
                // A missing payload, or one whose size differs from Length, is rejected without
                // reading anything, and the result stays false.
                if ((data != null) && (data.Length == Length))
                {
                    try
                    {
                        // Fields are read in wire order: eight single bytes, some of them signed,
                        // then two 16-bit debug counters, 12 bytes in all. ToArray writes them in
                        // the same order.
                        using (MemoryStream memStream = new MemoryStream(data))
                        {
                            FPA_Lcd_driver_state = new t_fpa_lcd_state();
                            FPA_Lcd_driver_state.rx_guard_pow = memStream.MemStreamReadSByte();
                            FPA_Lcd_driver_state.rx_guard_snr = memStream.MemStreamReadSByte();
                            FPA_Lcd_driver_state.tx_out_lvl = memStream.MemStreamReadByte();
                            FPA_Lcd_driver_state.opp_rx_guard_snr = memStream.MemStreamReadSByte();
                            FPA_Lcd_driver_state.opp_rx_guard_pow = memStream.MemStreamReadSByte();
                            FPA_Lcd_driver_state.opp_tx_out_scale = memStream.MemStreamReadByte();
                            FPA_Lcd_driver_state.opp_last_rxd_com = memStream.MemStreamReadByte();
                            FPA_Lcd_driver_state.opp_last_txd_com = memStream.MemStreamReadByte();
                            // The counter array is created again on every parse, so both slots
                            // exist after a successful parse.
                            FPA_Lcd_driver_state.dbg_cntr = new ushort[2];
                            FPA_Lcd_driver_state.dbg_cntr[0] = memStream.MemStreamReadUInt16();
                            FPA_Lcd_driver_state.dbg_cntr[1] = memStream.MemStreamReadUInt16();
                        }
                        tryResult = true;
                    }
                    catch (Exception e)
                    {
                        // Any exception during the reads makes the parse report failure. Fields
                        // assigned before the exception keep their values.
                        tryResult = false;
                    }
                }
                return tryResult;
            }   // bool TryParse()

            override public byte[] ToArray()
            {
                // This stays null only if the allocation inside the try throws, and then null is
                // returned after the message box.
                byte[] array = null;
                int currentPos = 0;

                try
                {
                    // The buffer holds the payload plus one byte each for the utility number and
                    // length, since Marshal.SizeOf of byte is 1. For Length 12 that gives 14
                    // bytes.
                    array = new byte[Length + Marshal.SizeOf(Length.GetType()) +
                                           Marshal.SizeOf(UtilityNum.GetType()) ];
                    byte[] value_ = new byte[] { UtilityNum };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    // The header carries Length, which in this class is the payload length, not
                    // the value passed to the constructor.
                    value_ = new byte[] { Length };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;

                    // Signed values are cast back to byte, which keeps their two's-complement bit
                    // pattern and mirrors the signed reads in TryParse.
                    array[currentPos++] = (byte)FPA_Lcd_driver_state.rx_guard_pow;
                    array[currentPos++] = (byte)FPA_Lcd_driver_state.rx_guard_snr;
                    array[currentPos++] = FPA_Lcd_driver_state.tx_out_lvl;
                    array[currentPos++] = (byte)FPA_Lcd_driver_state.opp_rx_guard_snr;
                    array[currentPos++] = (byte)FPA_Lcd_driver_state.opp_rx_guard_pow;
                    array[currentPos++] = FPA_Lcd_driver_state.opp_tx_out_scale;
                    array[currentPos++] = FPA_Lcd_driver_state.opp_last_rxd_com;
                    array[currentPos++] = FPA_Lcd_driver_state.opp_last_txd_com;
                    // BitConverter emits the bytes in the machine's byte order, so each counter
                    // takes two bytes.
                    value_ = BitConverter.GetBytes(FPA_Lcd_driver_state.dbg_cntr[0]);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(FPA_Lcd_driver_state.dbg_cntr[1]);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                }
                catch
                {
                    // A failure part-way leaves the array partly filled, and that array is still
                    // returned after the message.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return array;
            }
            public static int GetLength()
            {
                int length;
                length = Marshal.SizeOf<t_fpa_indi_state>(new t_fpa_indi_state());
                return length;
            }
            #endregion  "Методы"
        }
        /// <summary>
        /// Holds the short-circuit scan state, a single flags byte. Unlike FpaLcdDriverStates_t,
        /// its Length keeps the two header bytes.
        /// </summary>
        public class InputShortCircuitStates_t : UtilityStates
        {
            #region "Поля, методы"
            /// <summary>
            /// The parsed state is assigned only by a parse that passes the length check.
            /// </summary>
            public t_inputs_short_circuit_cntrl_state InputShortCircuitScan_state;

            public readonly bool isParsed = false;
            public InputShortCircuitStates_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                // Length is kept as received, header included, so TryParse and GetLength account
                // for the header themselves.
                Length = (_length);
                data = _data;
                isParsed = TryParse();
            }
            #endregion " Поля, методы"

            #region Методы
            /// <summary>
            /// функция, пытаящаяя распарсить массив байт полученный от контроллера
            /// </summary>
            /// <returns></returns>
            override public bool TryParse()
            {
                bool tryResult = false;
                // The payload must be Length minus the two one-byte header fields. A received
                // length of 3 leaves exactly the one flags byte.
                if ((data != null) && (data.Length == Length - (Marshal.SizeOf(Length.GetType()) +
                                           Marshal.SizeOf(UtilityNum.GetType()))))
                {
                    try
                    {
                        using (MemoryStream memStream = new MemoryStream(data))
                        {
                            InputShortCircuitScan_state = new t_inputs_short_circuit_cntrl_state();
                            InputShortCircuitScan_state.flags = memStream.MemStreamReadByte();
                        }
                        tryResult = true;
                    }
                    catch (Exception e)
                    {
                        // Any read failure becomes a false result instead of an exception.
                        tryResult = false;
                    }
                }
                return tryResult;
            }   // bool TryParse()

            override public byte[] ToArray()
            {
                byte[] array = new byte[Length + Marshal.SizeOf(Length.GetType()) +
                                           Marshal.SizeOf(UtilityNum.GetType())];
                int currentPos = 0;

                try
                {
                    // Writes the utility number, then the length byte as received, then the flags
                    // byte.
                    byte[] value_ = new byte[] { UtilityNum };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = new byte[] { Length };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = new byte[] { (byte)InputShortCircuitScan_state.flags };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;

                }
                catch
                {
                    // Exceptions are not rethrown, so callers get the array in whatever state it
                    // reached.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return array;
            }

            /// <summary>
            /// Returns the full length including the two header bytes, because this class does not
            /// subtract them.
            /// </summary>
            public int GetLength()
            {
                int length = Length;

                return length;
            }

            #endregion "Методы"
        }
        /// <summary>
        /// Holds per-input voltage readings. The number of inputs comes from the matching
        /// InputForVolCntrlProps_t entry in the device properties.
        /// </summary>
        public class InputVolCntrlStates_t : UtilityStates
        {
            #region Поля, методы
            public t_inputs_vol_cntrl_state InputVolCntrlScan_state;

            /// <summary>
            /// These are the shared device properties used to look up the input count for this
            /// utility. The reference must be non-null, because the constructor reads its list.
            /// </summary>
            CommonDevProperties DevProperties;

            /// <summary>
            /// The input count is copied from the properties on each parse or serialisation. It
            /// stays 0 when no parsed entry matches.
            /// </summary>
            public byte inputs_for_vol_cntrl_amnt = 0;

            public readonly bool isParsed = false;
            public InputVolCntrlStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;

                DevProperties = _dev_properties;

                // An empty properties list gives nothing to size the arrays from, so TryParse is
                // skipped and isParsed stays false.
                if (DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    isParsed = TryParse();
                }
            }

            #endregion "Поля, методы"

            #region Методы
            /// <summary>
            /// функция, пытаящаяя распарсить массив байт полученный от контроллера
            /// </summary>
            /// <returns></returns>
            override public bool TryParse()
            {
                bool tryResult = false;
                // As in InputShortCircuitStates_t, Length includes the header, so two bytes are
                // taken off before comparing with the payload size.
                if ((data != null) && (data.Length == Length - (Marshal.SizeOf(Length.GetType()) +
                                           Marshal.SizeOf(UtilityNum.GetType()))))
                {
                    try
                    {
                        // Matches the properties entry by utility number. Find returns null when
                        // no entry matches.
                        Predicate<UtilityProperties> pr = p => p.UtilityNum == UtilityNum;
                        // The explicit cast throws if the matched entry is a different properties
                        // type, and the catch below turns that into a false result.
                        InputForVolCntrlProps_t rUtilProps = (InputForVolCntrlProps_t)DevProperties.BlockUtilityPropertiesLst.Find(pr);

                        // Without a parsed properties entry, no fields are read and the state
                        // object is not created, so the result then depends only on the length
                        // check.
                        if ((rUtilProps != null) && (rUtilProps.is_parsed == true))
                        {
                            inputs_for_vol_cntrl_amnt = rUtilProps.InputForVolCntrl_prop.inputs_for_vol_cntrl_amnt;
                            using (MemoryStream memStream = new MemoryStream(data))
                            {
                                InputVolCntrlScan_state = new t_inputs_vol_cntrl_state();
                                // Both arrays are sized from the input count before reading, so
                                // the layout is n flag bytes followed by n 16-bit voltages.
                                InputVolCntrlScan_state.inputs_flags = new byte[inputs_for_vol_cntrl_amnt];
                                InputVolCntrlScan_state.inputs_voltage = new UInt16[inputs_for_vol_cntrl_amnt];
                                for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                                {
                                    InputVolCntrlScan_state.inputs_flags[i] = memStream.MemStreamReadByte();
                                }
                                for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                                {
                                    InputVolCntrlScan_state.inputs_voltage[i] = memStream.MemStreamReadUInt16();
                                }
                                // The source voltage follows the per-input data as one 16-bit
                                // value.
                                InputVolCntrlScan_state.source_voltage = memStream.MemStreamReadUInt16();
                                // The error bitmask has one bit per input, so its width is the
                                // smallest of 1, 2 or 4 bytes that fits the count: up to 8 inputs
                                // take 1 byte, 9 to 16 take 2, and 17 to 32 take 4. With 4 inputs
                                // the payload is 4 + 8 + 2 + 1 + 1 = 16 bytes, so Length is 18.
                                // With 33 or more inputs no bitmask bytes are read.
                                if(inputs_for_vol_cntrl_amnt < 9)
                                {
                                    InputVolCntrlScan_state.inputs_vol_err_bin_indi = memStream.MemStreamReadByte();
                                }
                                else if (inputs_for_vol_cntrl_amnt < 17)
                                {
                                    InputVolCntrlScan_state.inputs_vol_err_bin_indi = memStream.MemStreamReadUInt16();
                                }
                                else if (inputs_for_vol_cntrl_amnt < 33)
                                {
                                    InputVolCntrlScan_state.inputs_vol_err_bin_indi = memStream.MemStreamReadUInt32();
                                }
                                // The last byte holds the source flags.
                                InputVolCntrlScan_state.vol_source_flags = memStream.MemStreamReadByte();
                            }
                        }
                        tryResult = true;
                    }
                    catch (Exception e)
                    {
                        tryResult = false;
                    }
                }
                return tryResult;
            }   // bool TryParse()

            override public byte[] ToArray()
            {
                byte[] array = new byte[Length + Marshal.SizeOf(Length.GetType()) +
                                          Marshal.SizeOf(UtilityNum.GetType())];
                int currentPos = 0;

                try
                {
                    // The lookup is repeated here instead of reusing the count cached by TryParse,
                    // so the output follows the current properties.
                    Predicate<UtilityProperties> pr = p => p.UtilityNum == UtilityNum;
                    InputForVolCntrlProps_t rUtilProps = (InputForVolCntrlProps_t)DevProperties.BlockUtilityPropertiesLst.Find(pr);
                    // With no parsed properties entry, the allocated array is returned all zeros,
                    // without even the header.
                    if ((rUtilProps != null) && (rUtilProps.is_parsed))
                    {
                        inputs_for_vol_cntrl_amnt = rUtilProps.InputForVolCntrl_prop.inputs_for_vol_cntrl_amnt;
                        byte[] value_ = new byte[] { UtilityNum };
                        value_.CopyTo(array, currentPos);
                        currentPos += value_.Length;
                        value_ = new byte[] { Length };
                        value_.CopyTo(array, currentPos);
                        currentPos += value_.Length;

                        for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                        {
                            array[currentPos++] = InputVolCntrlScan_state.inputs_flags[i];
                        }
                        for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                        {
                            value_ = BitConverter.GetBytes(InputVolCntrlScan_state.inputs_voltage[i]);
                            value_.CopyTo(array, currentPos);
                            currentPos += value_.Length;
                        }

                        value_ = BitConverter.GetBytes(InputVolCntrlScan_state.source_voltage);
                        value_.CopyTo(array, currentPos);
                        currentPos += value_.Length;

                        // The bitmask is converted at its full field width and then cut down,
                        // keeping only the first source_size bytes of the BitConverter output.
                        value_ = BitConverter.GetBytes(InputVolCntrlScan_state.inputs_vol_err_bin_indi);
                        int source_size;
                        // For up to 32 inputs these widths match the ones TryParse reads: 1, 2 or
                        // 4 bytes.
                        if (inputs_for_vol_cntrl_amnt < 9) source_size = 1;
                        else if (inputs_for_vol_cntrl_amnt < 17) source_size = 2;
                        else source_size = 4;
                        Array.Resize<byte>(ref value_, source_size);
                        value_.CopyTo(array, currentPos);
                        currentPos += value_.Length;

                        value_ = new byte[] { (byte)InputVolCntrlScan_state.vol_source_flags };
                        value_.CopyTo(array, currentPos);
                        currentPos += value_.Length;
                    }
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return array;
            }

            /// <summary>
            /// Returns Length, which in this class includes the two header bytes.
            /// </summary>
            public int GetLength()
            {
                int length = Length;
                return length;
            }
            #endregion  "Методы"
        }
        /// <summary>
        /// Holds the system power control state: a 32-bit voltage value and a one-byte state
        /// enumeration.
        /// </summary>
        public class SysPwrCntrlStates_t : UtilityStates
        {
            #region Поля, методы
            /// <summary>
            /// Filled only by a parse that passes the length check.
            /// </summary>
            public t_sys_cntrl_pwr_state SysCntrlPwrState;

            public readonly bool isParsed = false;
            public SysPwrCntrlStates_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                // Payload length is the received length minus the two header bytes, so a 5-byte
                // payload arrives with length 7.
                Length = (byte)(_length - (2));
                data = _data;
                isParsed = TryParse();
            }

            #endregion "Поля, методы"

            #region Методы
            /// <summary>
            /// функция, пытаящаяя распарсить массив байт полученный от контроллера
            /// </summary>
            /// <returns></returns>
            override public bool TryParse()
            {
                bool tryResult = false;
                // Requires exactly Length payload bytes: 4 for the voltage and 1 for the state.
                if ((data != null) && (data.Length == Length))
                {
                    try
                    {
                        using (MemoryStream memStream = new MemoryStream(data))
                        {
                            SysCntrlPwrState = new t_sys_cntrl_pwr_state();
                            SysCntrlPwrState.voltage_in_mV = memStream.MemStreamReadUInt32();                          
                            // The byte is cast to SysPwrState_TypeDef without a range check, so an
                            // unknown code is kept as a raw enum value.
                            SysCntrlPwrState.state = (SysPwrState_TypeDef)memStream.MemStreamReadByte();
                        }
                        tryResult = true;
                    }
                    catch (Exception e)
                    {
                        tryResult = false;
                    }
                }
                return tryResult;
            }   // bool TryParse()

            override public byte[] ToArray()
            {
                // Header plus payload, so for Length 5 the buffer is 7 bytes.
                byte[] array = new byte[Length + Marshal.SizeOf(Length.GetType()) +
                                          Marshal.SizeOf(UtilityNum.GetType())];
                int currentPos = 0;

                try
                {
                    byte[] value_ = new byte[] { UtilityNum };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = new byte[] { Length };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes( SysCntrlPwrState.voltage_in_mV);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    // The enum is narrowed back to one byte, the same width TryParse reads.
                    value_ = new byte[] { (byte)SysCntrlPwrState.state };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return array;
            }
            public static int GetLength()
            {
                int length;
                // Computed from the struct declaration alone; it does not look at Length or the
                // received data.
                length = Marshal.SizeOf<t_sys_cntrl_pwr_state>(new t_sys_cntrl_pwr_state());
                return length;
            }

            #endregion  "Методы"
        }
        /// <summary>
        /// Holds the LPA work manager telemetry: eight floats, two 32-bit values, two enum bytes
        /// and a 16-bit flags word.
        /// </summary>
        public class LpaWorkManagerStates_t : UtilityStates
        {
            #region Поля, методы
            public t_lpa_work_manager_state LPA_Work_Manager_state;

            /// <summary>
            /// No initializer is needed, because the constructor always assigns this from TryParse.
            /// </summary>
            public readonly bool isParsed;
            public LpaWorkManagerStates_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                // The payload is 8 × 4 + 2 × 4 + 1 + 1 + 2 = 44 bytes, so the received length
                // should be 46.
                Length = (byte)(_length - (2));
                data = _data;
                isParsed = TryParse();
            }

            #endregion "Поля, методы"

            #region Методы
            /// <summary>
            /// функция, пытаящаяя распарсить массив байт полученный от контроллера
            /// </summary>
            /// <returns></returns>
            override public bool TryParse()
            {
                bool tryResult = false;
                if ((data != null) && (data.Length == Length))
                {
                    try
                    {
                        using (MemoryStream memStream = new MemoryStream(data))
                        {
                            LPA_Work_Manager_state = new t_lpa_work_manager_state();
                            // The floats are read in a fixed order that ToArray repeats exactly,
                            // so reordering either side changes the wire format.
                            LPA_Work_Manager_state.U_0 = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.U_in = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.U_LPA = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.I_LPA = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.R_LPA = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.U_LF = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.I_LF = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.R_LF = memStream.MemStreamReadFloat();
                            LPA_Work_Manager_state.Freq = memStream.MemStreamReadUInt32();
                            LPA_Work_Manager_state.Tempr = memStream.MemStreamReadUInt32();
                            // Both enum fields come from single bytes without validation.
                            LPA_Work_Manager_state.TX_state = (lpa_tx_state_e)memStream.MemStreamReadByte();
                            LPA_Work_Manager_state.State = (lpa_state_e)memStream.MemStreamReadByte();
                            LPA_Work_Manager_state.Flags = memStream.MemStreamReadUInt16();
                        }
                        tryResult = true;
                    }
                    catch (Exception e)
                    {
                        tryResult = false;
                    }
                }
                return tryResult;
            }   // bool TryParse()

            override public byte[] ToArray()
            {
                // Header plus payload, so with Length 44 the buffer is 46 bytes.
                byte[] array = new byte[Length + Marshal.SizeOf(Length.GetType()) +
                                          Marshal.SizeOf(UtilityNum.GetType())];
                int currentPos = 0;

                try
                {
                    byte[] value_ = new byte[] { UtilityNum };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = new byte[] { Length };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    // BitConverter turns each float into its 4 IEEE 754 bytes in the machine's
                    // byte order.
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.U_0);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.U_in);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.U_LPA);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.I_LPA);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.R_LPA);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.U_LF);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.I_LF);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.R_LF);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.Freq);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.Tempr);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = new byte[] { (byte)LPA_Work_Manager_state.TX_state };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = new byte[] { (byte)LPA_Work_Manager_state.State };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    // The flags go last as two bytes, closing the 44-byte payload.
                    value_ = BitConverter.GetBytes(LPA_Work_Manager_state.Flags);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return array;
            }
            public static int GetLength()
            {
                int length;
                length = Marshal.SizeOf<t_fpa_indi_state>(new t_fpa_indi_state());
                return length;
            }

            #endregion  "Методы"
        }
        /// <summary>
        /// Holds LED command state. Its field widths depend on the LED counts from the matching
        /// FpaIndiDriverProps_t entry.
        /// </summary>
        public class FpaIndiDriverStates_t : UtilityStates
        {
            #region "Поля, методы"
            /// <summary>
            /// Filled only after a successful properties lookup in TryParse.
            /// </summary>
            public t_fpa_indi_state FPA_Indi_driver_state;
            CommonDevProperties DevProperties;

            /// <summary>
            /// LED counts cached by TryParse and reused by ToArray. They stay 0 until a successful
            /// lookup, and then ToArray uses 1-byte widths.
            /// </summary>
            public byte rx_cmd_leds_amnt = 0;
            public byte tx_cmd_leds_amnt = 0;

            public readonly bool isParsed = false;
            public FpaIndiDriverStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                // Payload length, with the two header bytes removed as in FpaLcdDriverStates_t.
                Length = (byte)(_length - (2));
                data = _data;
                DevProperties = _dev_properties;

                // Parsing needs the properties list for the LED counts. When the list is empty,
                // isParsed stays false and the counts stay 0.
                if(DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    isParsed = TryParse();
                }
            }
            #endregion "Поля, методы"

            #region Методы
            /// <summary>
            /// функция, пытаящаяя распарсить массив байт полученный от контроллера
            /// </summary>
            /// <returns></returns>
            override public bool TryParse()
            {
                bool tryResult = false;
                // The payload must match Length exactly before any properties lookup happens.
                if ((data != null) && (data.Length == Length))
                {
                    try
                    {
                        Predicate<UtilityProperties> pr = p => p.UtilityNum == UtilityNum;
                        // The cast throws if the entry with this utility number is not
                        // FpaIndiDriverProps_t, and the catch turns that into false.
                        FpaIndiDriverProps_t tmpUdiProps = (FpaIndiDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(pr);
                        if ((tmpUdiProps != null) && (tmpUdiProps.is_parsed))
                        {
                            rx_cmd_leds_amnt = tmpUdiProps.FPA_Indi_driver_props.rx_cmd_leds_amnt;
                            tx_cmd_leds_amnt = tmpUdiProps.FPA_Indi_driver_props.tx_cmd_leds_amnt;
                            using (MemoryStream memStream = new MemoryStream(data))
                            {
                                FPA_Indi_driver_state = new t_fpa_indi_state();
                                // Each LED bitmask takes the smallest width that holds one bit per
                                // LED: up to 8 take 1 byte, 9 to 16 take 2, 17 to 32 take 4, and
                                // 33 to 64 take 8. With 65 or more LEDs nothing is read for that
                                // field.
                                if (tx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.tx_cmds = memStream.MemStreamReadByte();
                                }
                                else if (tx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.tx_cmds = memStream.MemStreamReadUInt16();
                                }
                                else if (tx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.tx_cmds = memStream.MemStreamReadUInt32();
                                }
                                else if (tx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.tx_cmds = memStream.MemStreamReadUInt64();
                                }

                                // The rx widths follow the rx LED count, independently of the tx
                                // count.
                                if (rx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.rx_cmds = memStream.MemStreamReadByte();
                                }
                                else if (rx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.rx_cmds = memStream.MemStreamReadUInt16();
                                }
                                else if (rx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.rx_cmds = memStream.MemStreamReadUInt32();
                                }
                                else if (rx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.rx_cmds = memStream.MemStreamReadUInt64();
                                }

                                // The display copies come next, repeating the tx and rx widths in
                                // the same order.
                                if (tx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = memStream.MemStreamReadByte();
                                }
                                else if (tx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = memStream.MemStreamReadUInt16();
                                }
                                else if (tx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = memStream.MemStreamReadUInt32();
                                }
                                else if (tx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = memStream.MemStreamReadUInt64();
                                }
                                if (rx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = memStream.MemStreamReadByte();
                                }
                                else if (rx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = memStream.MemStreamReadUInt16();
                                }
                                else if (rx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = memStream.MemStreamReadUInt32();
                                }
                                else if (rx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = memStream.MemStreamReadUInt64();
                                }

                                // Two one-byte fields and two 32-bit words follow. With 12 tx and
                                // 5 rx LEDs the payload is 2 + 1 + 2 + 1 + 1 + 1 + 4 + 4 = 16
                                // bytes.
                                FPA_Indi_driver_state.tx_cf = memStream.MemStreamReadByte();
                                FPA_Indi_driver_state.rx_cf = memStream.MemStreamReadByte();
                                FPA_Indi_driver_state.device_state = memStream.MemStreamReadUInt32();
                                FPA_Indi_driver_state.com_keys = memStream.MemStreamReadUInt32();
                            }
                        }
                        tryResult = true;
                    }
                    catch (Exception e)
                    {
                        tryResult = false;
                    }
                }
                return tryResult;
            }   // bool TryParse()

            /// <summary>
            /// Uses the LED counts cached by TryParse, so a successful parse must come first for
            /// the widths to match the received layout.
            /// </summary>
            override public byte[] ToArray()
            {
                byte[] array = new byte[Length + Marshal.SizeOf(Length.GetType()) +
                                          Marshal.SizeOf(UtilityNum.GetType())];
                int currentPos = 0;

                try
                {
                    byte[] value_ = new byte[] { UtilityNum };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = new byte[] { Length };
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    // Converts the field at its full width, then Array.Resize keeps only the first
                    // source_size bytes.
                    value_ = BitConverter.GetBytes(FPA_Indi_driver_state.tx_cmds);
                    int source_size;
                    // Counts of 33 or more give an 8-byte width here.
                    if (tx_cmd_leds_amnt < 9) source_size = 1;
                    else if (tx_cmd_leds_amnt < 17) source_size = 2;
                    else if (tx_cmd_leds_amnt < 33) source_size = 4;
                    else  source_size = 8;
                    Array.Resize<byte>(ref value_, source_size);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(FPA_Indi_driver_state.rx_cmds);
                    if (rx_cmd_leds_amnt < 9) source_size = 1;
                    else if (rx_cmd_leds_amnt < 17) source_size = 2;
                    else if (rx_cmd_leds_amnt < 33) source_size = 4;
                    else source_size = 8;
                    Array.Resize<byte>(ref value_, source_size);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;

                    value_ = BitConverter.GetBytes(FPA_Indi_driver_state.disp_tx_cmds);
                    if (tx_cmd_leds_amnt < 9) source_size = 1;
                    else if (tx_cmd_leds_amnt < 17) source_size = 2;
                    else if (tx_cmd_leds_amnt < 33) source_size = 4;
                    else source_size = 8;
                    Array.Resize<byte>(ref value_, source_size);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(FPA_Indi_driver_state.disp_rx_cmds);
                    if (rx_cmd_leds_amnt < 9) source_size = 1;
                    else if (rx_cmd_leds_amnt < 17) source_size = 2;
                    else if (rx_cmd_leds_amnt < 33) source_size = 4;
                    else source_size = 8;
                    Array.Resize<byte>(ref value_, source_size);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;

                    // The two one-byte fields are copied directly, followed by the two 32-bit
                    // words.
                    array[currentPos++] = FPA_Indi_driver_state.tx_cf;
                    array[currentPos++] = FPA_Indi_driver_state.rx_cf;
                    value_ = BitConverter.GetBytes(FPA_Indi_driver_state.device_state);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                    value_ = BitConverter.GetBytes(FPA_Indi_driver_state.com_keys);
                    value_.CopyTo(array, currentPos);
                    currentPos += value_.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return array;
            }
            public static int GetLength()
            {
                int length;
                // The marshalled size comes from the struct declaration and does not depend on the
                // LED counts.
                length = Marshal.SizeOf<t_fpa_indi_state>(new t_fpa_indi_state());
                return length;
            }
            #endregion  "Методы"
        }
        public partial class InputForSelftestStates_t : UtilityStates
        {
            #region Поля, методы
            /// <summary>
            /// Self-test input state, read by TryParse when the properties allow it.
            /// </summary>
            public t_input_for_selftest_state InputForSelftest_state;
            CommonDevProperties DevProperties;

            /// <summary>
            /// Count of self-test inputs, which starts at 0.
            /// </summary>
            public byte inputs_for_selftest_amnt = 0;

            public readonly bool isParsed = false;
            public InputForSelftestStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                // Length is kept as received, header included, as in InputVolCntrlStates_t.
                Length = _length;
                data = _data;
                DevProperties = _dev_properties;

                // TryParse runs only when the properties list has entries. Otherwise isParsed
                // stays false.
                if (DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    isParsed = TryParse();
                }
            }

            #endregion "Поля, методы"

        }
        #endregion "State_t"
    }
}
