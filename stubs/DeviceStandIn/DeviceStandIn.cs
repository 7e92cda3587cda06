// Stands in for the device (a host): a UDP peer on 127.0.0.1 that speaks the comm_client frames
// (CommClassLib's own pc2device_frame and CRC code), keeps what is written to it and answers reads from that state.
// Start: DeviceStandIn.exe [port] [block type] [folder]   (default 7777, 3 - БИ2, without a folder one journal file); tests: new DeviceStandIn().Start(port) / Stop().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using Frame = CommClassLib.Comm_client.comm_client.pc2device_frame;
using Msg = CommClassLib.Comm_client.comm_client.eCommPc2DevMsgTypes;

namespace DeviceStandIn
{
    public class DeviceStandIn
    {
        const ushort ACK = (ushort)comm_client.t_command_param_DEV2PC.ACK;
        const ushort WR_ONE_PACKET = 1, WR_END = 255;           // RequestManager_t PC_PROTO_SETTINGS_WR_*
        const uint AREA_SIZE = 0x40000, APP_OFFSET = 0x1000;    // флеш: область = заголовок + приложение

        UdpClient udp;
        Thread thread;
        volatile bool run;
        readonly object locker = new object();

        // --- состояние устройства ---
        public readonly Dictionary<ushort, byte[]> Settings = new Dictionary<ushort, byte[]>();   // по BI2_settings_types
        readonly Dictionary<ushort, List<byte>> pending = new Dictionary<ushort, List<byte>>();
        readonly Dictionary<ushort, int> partBlock = new Dictionary<ushort, int>();
        public readonly Dictionary<string, byte[]> Stored = new Dictionary<string, byte[]>();     // прочие записи: "type/addr"
        public byte[] Subscriptions = new byte[0];
        List<byte> subsIn = new List<byte>();
        public byte TestMode, SimPub, SimRcv;
        public TimeSpan ClockOffset;
        public readonly List<byte[]> Events = new List<byte[]>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        string openFile; int filePos;
        public readonly byte[] Flash = Enumerable.Repeat((byte)0xFF, (int)(2 * AREA_SIZE)).ToArray();
        uint flashWrAddr;
        public string FirmwareVersion = "1.3.0";
        public byte DeviceType = (byte)Device_t.Controller_61850_checkTypes.MAIN_61850_TYPE_3;   // тип блока в журнале состава

        public DeviceStandIn()
        {
            var versions = typeof(Controller_61850_Settings).GetField("VersionClasses", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var s in new Device_t.Settings_61850_t().SettingsAsList)                       // настройки по умолчанию: нулевая структура новейшей версии
                if (s != null && ((List<Type>)versions.GetValue(s)).Count > 0)
                    Settings[(ushort)s.SettingsType] = new byte[Marshal.SizeOf(((List<Type>)versions.GetValue(s))[0])];
            Settings[(ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE] = new byte[Marshal.SizeOf(typeof(Device_t.t_server61850_keys_state))];   // группа без списка версий
            Settings[(ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK] = new byte[] { 0x02, 0x00, 0x5E, 0x61, 0x85, 0x01,   // сеть: MAC, IP, шлюз, маска
                192, 168, 0, 10, 192, 168, 0, 1, 255, 255, 255, 0 };
            Encoding.ASCII.GetBytes("STANDIN").CopyTo(Settings[(ushort)Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850],   // имя IED задано
                (int)Marshal.OffsetOf(typeof(Device_t.t_server61850_settings_v2), "iedName"));
            for (ushort i = 1; i <= 3; i++)
            {
                var ev = new Device_t.t_Event_simple { num_ev = i, obj_ie = (byte)i, time = CommonUtils.GetCP56FromDateTime(DateTime.Now.AddMinutes(-i)) };
                byte[] b = CommonUtils.MarshallStructToArray(ev);
                ev.crc = (ushort)CrcTool.CRC16ArrTable(b, b.Length - 2);
                Events.Add(CommonUtils.MarshallStructToArray(ev));
            }
            Files["journal.txt"] = Encoding.ASCII.GetBytes("device stand-in journal\r\n");
        }

        /// <summary> Файлы устройства - файлы папки (вместо журнала) </summary>
        public void LoadFiles(string folder)
        {
            lock (locker)
            {
                Files.Clear();
                foreach (string f in Directory.GetFiles(folder).OrderBy(f => f)) Files[Path.GetFileName(f)] = File.ReadAllBytes(f);
            }
        }

        public void Start(int port)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            run = true;
            thread = new Thread(Loop) { IsBackground = true, Name = "DeviceStandIn" };
            thread.Start();
        }

        public void Stop()
        {
            run = false;
            udp?.Close();
            thread?.Join(1000);
        }

        void Loop()
        {
            while (run)
            {
                try
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] rx = udp.Receive(ref from);
                    byte[] tx = Process(rx);
                    if (tx != null) udp.Send(tx, tx.Length, from);
                }
                catch (Exception) { if (!run) return; }
            }
        }

        /// <summary> Разбор кадра и ответ (null - кадр отвергнут по CRC) </summary>
        public byte[] Process(byte[] raw)
        {
            Frame rq = new Frame();
            rq.ToStruct(raw);
            if (!rq.CheckCRC()) return null;
            byte[] data = rq.data == null ? new byte[0] : rq.data.Take(rq.size).ToArray();
            Frame an = new Frame { to_device = rq.to_device, id = rq.id, type = rq.type, addr = rq.addr, param = rq.param };
            if (rq.type == 0x82 || rq.type == 0x86) an.type = (byte)Msg.FIRMWARE_WRITE;   // адрес записи и ключ ВПО: ответ как на запись (res_write_param)
            lock (locker) an.data = Answer(rq, data, ref an.param);
            if (rq.type == 0x89) { an.type = 0x70; an.param = ACK; }                  // верификация ВПО: MSTR_ANS_OK, DEV_FWV_OK
            if ((rq.type == (byte)Msg.EVENTS_REQUEST || rq.type == (byte)Msg.LOG_REQUEST) && an.data == null) an.type = 0;   // журнал прочитан: ответ другого типа (res_get_logs) завершает чтение
            an.size = (ushort)(an.data == null ? 0 : an.data.Length);
            an.PutCRC();
            return an.ToArray();
        }

        byte[] Answer(Frame rq, byte[] data, ref ushort param)
        {
            switch (rq.type)
            {
                case (byte)Msg.FILE_REQUEST: return ReadFile(rq.addr, rq.param);
                case (byte)Msg.TIME: return CommonUtils.MarshallStructToArray(CommonUtils.GetCP56FromDateTime(DateTime.Now + ClockOffset));
                case (byte)Msg.FILE_PART_WRITE:                                         // чтение настроек по частям
                    byte[] all = Settings.TryGetValue(rq.addr, out var s) ? s : new byte[0];
                    if (rq.param == 0) partBlock[rq.addr] = rq.size;
                    int off = rq.param * (partBlock.TryGetValue(rq.addr, out var blk) ? blk : rq.size);
                    return all.Skip(off).Take(rq.size).Concat(new byte[rq.size]).Take(rq.size).ToArray();   // часть полного размера
                case 0x29:                                                             // запись настроек: addr - тип, param - флаг
                    if (!pending.ContainsKey(rq.addr) || rq.param == 0 || rq.param == WR_ONE_PACKET) pending[rq.addr] = new List<byte>();
                    pending[rq.addr].AddRange(data);
                    if (rq.param == WR_ONE_PACKET || rq.param == WR_END) Settings[rq.addr] = pending[rq.addr].ToArray();
                    param = ACK; return null;
                case 0x31:                                                             // таблица подписок по пакетам по 48 байт, addr - номер пакета (повтор пакета не сдвигает таблицу)
                    if (subsIn.Count > rq.addr * 48) subsIn.RemoveRange(rq.addr * 48, subsIn.Count - rq.addr * 48);
                    subsIn.AddRange(data); param = ACK; return null;
                case 0x8C: param = ACK; return Command(rq.addr, rq.param, data);
                case (byte)Msg.LOG_REQUEST: return null;                                // тестовых событий нет (номер - в addr)
                case (byte)Msg.EVENTS_REQUEST:
                    return rq.param < Events.Count ? Events.Skip(rq.param).SelectMany(e => e).ToArray() : null;
                case (byte)Msg.LOG_REQUEST_EXT:                                        // состав устройства: тип блока; мониторинг: нулевые счетчики
                    if (rq.addr == (ushort)Defs61850_2.device_logs_types.LOG_T_STATE_BD_DEVIECES) return CommonUtils.MarshallStructToArray(new Device_t.DevState_Device_Info_t { type = DeviceType });
                    return new byte[64];
                case (byte)Msg.LOG_REQUEST_EXT2: param = 0; return null;               // журнал моста пуст
                case (byte)Msg.FILE_DIR_READ: return FileService(rq.addr, data);
                case (byte)Msg.FIRMWARE_INFO_READ:
                    uint ra = BitConverter.ToUInt32(data, 0), rs = BitConverter.ToUInt32(data, 4);
                    return Flash.Skip((int)(ra % Flash.Length)).Take((int)Math.Min(rs, 1024)).ToArray();
                case 0x82: flashWrAddr = BitConverter.ToUInt32(data, 0); param = 16; return null;
                case (byte)Msg.FIRMWARE_WRITE:
                    Array.Copy(data, 0, Flash, (flashWrAddr + rq.addr) % Flash.Length, Math.Min(data.Length, Flash.Length - (int)((flashWrAddr + rq.addr) % Flash.Length)));
                    param = 16; return null;
                case 0x84:                                                             // стирание: адреса, затем размеры
                    for (int i = 0; i < data.Length / 8; i++)
                    {
                        uint ea = BitConverter.ToUInt32(data, i * 4) % (uint)Flash.Length, es = BitConverter.ToUInt32(data, data.Length / 2 + i * 4);
                        for (uint k = 0; k < es && ea + k < Flash.Length; k++) Flash[ea + k] = 0xFF;
                    }
                    param = ACK; return null;
                case 0x85: return BitConverter.GetBytes(AREA_SIZE - APP_OFFSET);
                case (byte)Msg.FIRMWARE_READ: return BitConverter.GetBytes(rq.param * AREA_SIZE + (rq.addr == 1 ? APP_OFFSET : 0));
                case (byte)Msg.BOOTLOADER_COMMAND_EXEC: return new byte[] { 0 };
                case 0x8D:                                                             // верификация по строке: строки сравниваются с флешем по адресу param:addr
                    uint va = (uint)(rq.param << 16 | rq.addr) % (uint)Flash.Length;
                    param = (ushort)(va + data.Length <= Flash.Length && Flash.Skip((int)va).Take(data.Length).SequenceEqual(data)
                        ? comm_client.t_command_param_DEV2PC.ACK_FW_VERIFY_SUCC : comm_client.t_command_param_DEV2PC.ACK_FW_VERIFY_FAIL);
                    return null;
                case 0x86: param = 16; return null;
                case 0x01:                                                             // чтение ранее записанного (матрица и т.п.)
                    return Stored.TryGetValue("33/" + rq.addr, out var m) ? m : null;
                default:                                                               // записи контекста, информации, сессии
                    if (data.Length > 0) Stored[(rq.type == 0x21 ? 0x33 : rq.type) + "/" + rq.addr] = data;
                    param = ACK; return null;
            }
        }

        byte[] ReadFile(ushort fileId, ushort param)
        {
            switch (fileId)
            {
                case (ushort)Defs61850_2.fileId.FILEID_BI2_SETTINGS: return Settings.TryGetValue(param, out var s) ? s : null;
                case (ushort)Defs61850_2.fileId.FILEID_TEST_MODE: return new[] { TestMode };
                case (ushort)Defs61850_2.fileId.FILEID_TEST_MODE_SIM_PUB: return new[] { SimPub };
                case (ushort)Defs61850_2.fileId.FILEID_TEST_MODE_SIM_RCV: return new[] { SimRcv };
                case (ushort)Defs61850_2.fileId.FILEID_UPDATE_FIRMWARE_INFO: return Encoding.ASCII.GetBytes(FirmwareVersion + "\0");
                case (ushort)Defs61850_2.fileId.FILEID_SUBSTITUTION:
                    int n = Marshal.SizeOf(typeof(CommClassLib.IEC61850.DataTypes.t_userSub));
                    return Subscriptions.Skip(param * n).Take(n).Concat(new byte[n]).Take(n).ToArray();
                case (ushort)Defs61850_2.fileId.FILEID_62351SUBS_COLL:                 // команды таблицы подписок: 16 начиная с param
                    int u = 32 * Marshal.SizeOf(typeof(CommClassLib.IEC61850.DataTypes.t_userSub)), k = 16 * Marshal.SizeOf(typeof(CommClassLib.IEC61850.DataTypes.t_subCommands));
                    return Subscriptions.Skip(u + param * k / 16).Take(k).Concat(new byte[k]).Take(k).ToArray();
                default: return Stored.TryGetValue("0/" + fileId, out var d) ? d : null;
            }
        }

        byte[] Command(ushort cmd, ushort param, byte[] data)
        {
            switch (cmd)
            {
                case 0x01:                                                             // синхронизация часов
                    ClockOffset = CommonUtils.GetDateTimeFromCP56((sCP56)CommonUtils.MarshallArrayToStruct(data, typeof(sCP56))) - DateTime.Now; break;
                case (ushort)RequestManager_t.CmdType_t.PC_PROTO_CMD_INSTALL_SUBSCRIBES_BEGIN: subsIn = new List<byte>(); break;
                case (ushort)RequestManager_t.CmdType_t.PC_PROTO_CMD_INSTALL_SUBSCRIBES_END: Subscriptions = subsIn.ToArray(); break;
                case (ushort)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_TEST_SET: TestMode = 1; break;
                case (ushort)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_TEST_CLEAR: TestMode = 0; break;
                case (ushort)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_SIM_PUB_SET: SimPub = 1; break;
                case (ushort)Defs61850_2.command_type.COMMAND_TYPE_61850_SERVER_SIM_PUB_CLEAR: SimPub = 0; break;
                case (ushort)Defs61850_2.command_type.COMMAND_TYPE_61850_CLIENT_SIM_RCV_WRITE: SimRcv = 1; break;
                case (ushort)Defs61850_2.command_type.COMMAND_TYPE_61850_CLIENT_SIM_RCV_CLEAR: SimRcv = 0; break;
                case 0x21: return new byte[Marshal.SizeOf(typeof(Device_t.server61850_dbg_monitor))]; // чтение отладки
                default: Stored["140/" + cmd] = data; break;                            // ключи, тесты, сброс
            }
            return null;
        }

        byte[] FileService(ushort req, byte[] data)
        {
            switch (req)
            {
                case 1:                                                                // каталог: ASN.1 имя, размер, время
                    var dir = new List<byte>();
                    if (data.Length > 0) return null;                                    // продолжение списка: больше нет
                    foreach (var f in Files)
                    {
                        dir.Add((byte)RequestManager_t.ASN1.TAG_ASN1_VISIBLE_STRING); dir.Add((byte)f.Key.Length); dir.AddRange(Encoding.ASCII.GetBytes(f.Key));
                        dir.Add((byte)RequestManager_t.ASN1.TAG_ASN1_INTEGER); dir.Add(4); dir.AddRange(BitConverter.GetBytes((uint)f.Value.Length));
                        dir.Add((byte)RequestManager_t.ASN1.TAG_ASN1_RELALIVE_TIME); dir.Add(0);
                    }
                    return dir.ToArray();
                case 2: openFile = Encoding.ASCII.GetString(data); filePos = 0;       // открыть: размер
                    return BitConverter.GetBytes((uint)(Files.TryGetValue(openFile, out var c) ? c.Length : 0));
                case 3:
                    byte[] part = Files.TryGetValue(openFile ?? "", out var fc) ? fc.Skip(filePos).Take(256).ToArray() : new byte[0];
                    filePos += part.Length; return part;
                default: openFile = null; return null;
            }
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7777;
            var dev = new DeviceStandIn();
            if (args.Length > 1) dev.DeviceType = byte.Parse(args[1]);                  // тип блока: 3 - БИ2, 5 и 6 - ЦКК
            if (args.Length > 2) dev.LoadFiles(args[2]);                                // папка с файлами устройства
            dev.Start(port);
            Console.WriteLine("Device stand-in on 127.0.0.1:" + port + " (Ctrl+C to stop)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
