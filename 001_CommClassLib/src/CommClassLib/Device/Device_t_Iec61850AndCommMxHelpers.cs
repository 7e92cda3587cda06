/*
 * Helpers for a device's IEC 61850 configuration and its command matrices. Dataset names are
 * rebuilt for each logical device, report control block numbers are mapped to logical device and
 * dataset indices, and lookup tables of device names, time zones and event types are built.
 * Settings move between the working copy (mainInfo61850, Settings_61850) and the master and slave
 * block records. The counters and flag readers read the slave block once its info_has_gotten is
 * set, and the master block otherwise. The command matrix helpers walk sw_str as groups: a header
 * byte holding a key count in its low 6 bits and a logic type in its top 2 bits, then that many
 * key bytes, with 0xFF ending the list and a CRC over every marshalled byte but the last two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using CommClassLib.Utils;

namespace CommClassLib.Device
{
  /*включает в себя функционал получения конфигурации из устройства, изменения конфигурации в устройстве
   * помогает загружать из потоков и записывать в потоки структуру конфигурации.*/
  public partial class Device_t
  {

    #region 61850-part

    /// <summary>
    /// обновляет количество логических устройств в датасете, которые могут связываться с ним
    /// </summary>
    public void Update_dsInLDeviceList()
    {
      // Every logical device's list is emptied first, so names from an earlier configuration never
      // survive the rebuild below.
      for (int i = 0; i < _logicalDeviceList.Count; i++)
      {
        _logicalDeviceList[i].dset_names.Clear();
      }
      // With dynamic datasets supported by the firmware, names come from the configured dataset
      // list. Otherwise each logical device gets its default names.
      if (mainInfo61850.FuncIsAvailableInFW_dynamicDS())
      {// без по умолчанднвму назначнию датасетов к ЛУ
        foreach (var ds in Settings_61850.server61850_ds.ds_list)
        {
          // ld_num is 1-based: 0 means the dataset is bound to no logical device, and numbers past
          // the list are skipped rather than indexed.
          if ((ds.ld_num == 0) || (ds.ld_num > _logicalDeviceList.Count))
            continue;
          // The key is the current count, so each device's keys run 0, 1, 2… in ds_list order. The
          // name is the ASCII bytes with trailing NULs trimmed, e.g. bytes "DS1\0\0" give "DS1".
          _logicalDeviceList[ds.ld_num - 1].dset_names.Add(_logicalDeviceList[ds.ld_num - 1].dset_names.Count, (System.Text.Encoding.ASCII.GetString(ds.name)).TrimEnd('\0'));
        }
      }
      else
      {
        foreach (var ld in _logicalDeviceList)
        {
          // A new dictionary is built from the defaults rather than assigned by reference, so the
          // Clear at the top of this method empties only dset_names and never dset_def_names.
          ld.dset_names = new Dictionary<int, string>(ld.dset_def_names);
        }
      }
    }
    /// <summary>
    /// функция получения информации о dataSet пути и ln_inst для конкретного действия
    /// </summary>
    /// <param name="ld">номер ln_inst</param>
    /// <param name="ds">номер DSet</param>
    /// <param name="rcb_num">номер ddatasetcontrol block</param>
    /// <param name="startcond">битовая последовательность стартового условия dsconditions rcb</param>
    public static void GetRCBInfo_v1(ref int ld, ref int ds, int rcb_num, byte startcond)
    {
      // Maps RCB numbers 1–12 to a 0-based logical device index and dataset index. Any other
      // number leaves both ref arguments as the caller passed them. For RCBs 7, 8, 11 and 12, bit
      // 0x04 of startcond selects the alternate dataset, e.g. RCB 8 gives ld 1, ds 3 with the bit
      // and ld 1, ds 1 without it.
      switch (rcb_num)
      {
        case 1:
        case 2:
          ld = 0;
          // RCB 1 gives dataset 0 and RCB 2 gives dataset 1.
          ds = rcb_num - 1;
          break;
        case 3:
        case 4:
        case 5:
        case 6:
          //порядок: [sec][pri] но dset_def_names[0] соотв. [pri],[..] dset_def_names[5]
          ld = 0;
          // Here the dataset index equals the RCB number, so RCBs 3–6 give indices 3–6 and index 2
          // is never produced for logical device 0.
          ds = rcb_num;
          break;
        case 7:
          ld = 1;
          if ((startcond & 0x04) != 0)
            ds = 2;
          else
            ds = 0;
          break;
        case 8:
          ld = 1;
          if ((startcond & 0x04) != 0)
            ds = 3;
          else ds = 1;
          break;
        case 9:
          ld = 1;
          ds = 4;
          break;
        case 10:
          ld = 1;
          ds = 5;
          break;
        case 11:
          ld = 2;
          if ((startcond & 0x04) != 0)
            ds = 2;
          else
            ds = 0;
          break;
        case 12:
          ld = 2;
          if ((startcond & 0x04) != 0)
            ds = 3;
          else
            ds = 1;
          break;
      }
    }
    /// <summary>
    /// функция получения информации о dataSet пути и ln_inst для конкретного действия, версия 2 - функция не учитывает лог. устройства в номере RCB
    /// </summary>
    /// <param name="ds">номер DSet|номер ln_inst</param>
    /// <param name="rcb_num">номер ddatasetcontrol block</param>
    /// <param name="startcond">битовая последовательность стартового условия dsconditions rcb</param>
    public static void GetRCBInfo_v3(ref int ds, int rcb_num, byte startcond)
    {
      // Maps an RCB number to one flat dataset index. RCBs 1–6 give 0–5. RCBs 7 and 8 give 8 and 9
      // when bit 0x04 of startcond is set and 6 and 7 when it is clear. RCBs 9–12 give 10–13.
      // Other numbers leave ds unchanged.
      switch (rcb_num)
      {
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
          ds = rcb_num - 1;
          break;
        case 7:
        case 8:
          if ((startcond & 0x04) != 0)
            ds = rcb_num + 1;
          else
            ds = rcb_num - 1;
          break;
        case 9:
        case 10:
        case 11:
        case 12:
          ds = rcb_num + 1;
          break;
      }
    }

    /// <summary>
    /// Returns the name of the first logical device of the given type, or the literal "NONE" when
    /// no device in the list matches.
    /// </summary>
    public string GetLDeviceName(Controller_61850_Constants.LogicalDeviceTypes type)
    {
      foreach (var ld in _logicalDeviceList)
      {
        if (type == ld.type)
        {
          return ld.name;
        }               
      }
      return "NONE";

    }

    /// <summary>
    /// Dictionary.Add throws on a key that is already present, so this runs only once on a given
    /// dictionary instance.
    /// </summary>
    public void Dictionary61850_DeviceNames_Init()
    {
      Dictionary61850_DeviceNames.Add(Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF, "Неизвестное устр.");
      Dictionary61850_DeviceNames.Add(Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2, "БИ2");
      Dictionary61850_DeviceNames.Add(Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM, "ЦКК: Master");
      Dictionary61850_DeviceNames.Add(Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM, "ЦКК: Slave");
    }

    /// <summary>
    /// Keys are signed hour offsets. The UTC+10 and UTC+11 entries are keyed by named constants,
    /// and Add throws if either constant equals another key here or one already in the dictionary.
    /// </summary>
    public void Dictionary61850_TimeZones_Init()
    {
      Dictionary61850_TimeZones.Add(0, "UTC+0");
      Dictionary61850_TimeZones.Add(1, "UTC+1");
      Dictionary61850_TimeZones.Add(2, "UTC+2");
      Dictionary61850_TimeZones.Add(3, "UTC+3");
      Dictionary61850_TimeZones.Add(4, "UTC+4");
      Dictionary61850_TimeZones.Add(5, "UTC+5");
      Dictionary61850_TimeZones.Add(6, "UTC+6");
      Dictionary61850_TimeZones.Add(7, "UTC+7");
      Dictionary61850_TimeZones.Add(8, "UTC+8");
      Dictionary61850_TimeZones.Add(9, "UTC+9");
      Dictionary61850_TimeZones.Add(EVENT_DEV_OUT_OF_ORDER_OFF, "UTC+10");
      Dictionary61850_TimeZones.Add(EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED, "UTC+11");
      Dictionary61850_TimeZones.Add(-1, "UTC-1");
      Dictionary61850_TimeZones.Add(-2, "UTC-2");
      Dictionary61850_TimeZones.Add(-3, "UTC-3");
      Dictionary61850_TimeZones.Add(-4, "UTC-4");
      Dictionary61850_TimeZones.Add(-5, "UTC-5");
      Dictionary61850_TimeZones.Add(-6, "UTC-6");
      Dictionary61850_TimeZones.Add(-7, "UTC-7");
      Dictionary61850_TimeZones.Add(-8, "UTC-8");
      Dictionary61850_TimeZones.Add(-9, "UTC-9");
      Dictionary61850_TimeZones.Add(-10, "UTC-10");
      Dictionary61850_TimeZones.Add(-11, "UTC-11");
    }

    /// <summary>
    /// Builds a new dictionary on every call, keyed by event code. Literal codes and named
    /// constants are mixed, and Add throws on any duplicate, so none of the constants may equal one
    /// of the literal keys. Insertion order does not follow code order (32 before 31, 58 before
    /// 56), which matters to anything that enumerates the dictionary.
    /// </summary>
    public static Dictionary<int, string> Get_61850_EventTypesDictionary()
    {
      Dictionary<int, string> dev_event_types = new Dictionary<int, string>();
      //Точная копия из _d_events_types

      dev_event_types.Add(1, "[Subscriber] Начало приёма кПА во входящем goose-сообщении");
      dev_event_types.Add(2, "[Subscriber] Конец  приёма кПА во входящем goose-сообщении");
      dev_event_types.Add(3, "[Subscriber] Приём невалидного stNum во входящем gooose-сообщении");
      dev_event_types.Add(4, "[Subscriber] Изменение состояния передачи кПА в ЦС (1-32:кПА, 0:отсутствие кПА в ЦС)");
      dev_event_types.Add(5, "[Subscriber] Goose-подписка");
      dev_event_types.Add(6, "[Publisher] Начало отправки нового состояния кПА в исходящем Goose");
      dev_event_types.Add(7, "[Publisher] Начало приёма кПА во входящем ЦС");
      dev_event_types.Add(8, "[Publisher] Конец приёма кПА во входящем ЦС");
      dev_event_types.Add(9 , "[Subscriber] Принято новое Goose-сообщение, в то время как предыдущее не обработано");      
      
      dev_event_types.Add(EVENT_DEV_OUT_OF_ORDER_OFF , "[ЦС] Добавлено сообщение в очередь  ЦС");
      dev_event_types.Add(EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED , "[ЦС] Принято сообщение из очереди ЦС");
      dev_event_types.Add(EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK , "[Subscriber] Потеряно Goose-сообщение");
      dev_event_types.Add(EVENT_DEV_WAS_REPLACED , "[Subscriber] Принято Goose-сообщение с новым stNum");
      dev_event_types.Add(14 , "[Eth] Состояние eth-phy изменилось");      
      dev_event_types.Add(15, "[Subscriber] Ошибка изменения состояния входов кПА");
      dev_event_types.Add(EVENT_PA_ON, "[Eth] Link-up");
      dev_event_types.Add(EVENT_PA_OFF, "[Eth] Link-down");
      dev_event_types.Add(EVENT_PA_EXT_LOCK_IS_IN_WORK, "[Eth] Ошибка порта");
      dev_event_types.Add(EVENT_PA_EXT_LOCK_IS_NOT_IN_WORK, "[Subscriber] Ошибка при парсинге goose-сообщения");
      dev_event_types.Add(EVENT_PA_TEST_ENA_KEY_IS_TURNED_ON, "[Eth] Ошибка автоконтроля Ethernet-phy");
      dev_event_types.Add(EVENT_PA_TEST_ENA_KEY_IS_TURNED_OFF, "[System]  Рестарт");
      dev_event_types.Add(EVENT_PA_FIXED_MORE_THAN_ALLOWED_PROFILE, "[System] Устройство введено в работу");
      dev_event_types.Add(EVENT_ALARM_WAS_RESET, "[System] Устройство выведено из работы");
      dev_event_types.Add(24 , "[Eth] Неисправность Ethernet-phy");
      dev_event_types.Add(25 , "[Publisher] Обработка исходящей кПА");
      dev_event_types.Add(26 , "[System] Изменено состояние виртуального ключа на передачу кПА (ключ ВХ)");
      dev_event_types.Add(27 , "[System] Изменено состояние виртуального ключа на прием кПА (ключ ВЫХ)");
      dev_event_types.Add(28 , "[System] Изменено состояние всех виртуальных ключей на передачу кПА (Вывод ПРД)");
      dev_event_types.Add(29 , "[System] Изменено состояние всех виртуальных ключей на прием кПА (Вывод ПРМ)");
      dev_event_types.Add(30 , "[Subscriber] Результат обработки кПа из GOOSE-сообщения: VALID");
      dev_event_types.Add(32 , "[Subscriber] Результат обработки кПа из GOOSE-сообщения: INVALID (q принимаемого сигнала не соответствует режиму вирт. входа)");
      dev_event_types.Add(31 , "[Subscriber] Результат обработки кПа из GOOSE-сообщения: BLOCKED (q принимаемого сигнала questionable)");
      dev_event_types.Add(33 , "[Subscriber] Результат обработки кПа из GOOSE-сообщения: NOT PROCESSED (ключ вирт. входа (TXRTPC.Beh) или общий ключ TSAC (LSTX.Beh) выведен)");
      dev_event_types.Add(34 , "[System] Время синхронизировано");
      dev_event_types.Add(35 , "[Subscriber] Goose-подписки сброшены в состояние по-умолчанию");
      dev_event_types.Add(36 , "[Subscriber] Goose-подписки успешно применены");
      dev_event_types.Add(37 , "[Subscriber] Goose-подписки не применены");
      dev_event_types.Add(38 , "[Subscriber] Вкл/выкл режима моделирования (simulation), те изменение состояния атрибута Sim.StVal логического узла физического устройства LPHD1.");
      dev_event_types.Add(39 , "[System] Изменение параметра LocSta");
      dev_event_types.Add(40 , "[Publisher] Изменение состояния флага Sim в публикуемых GOOSE сообщениях");
      dev_event_types.Add(41 , "[System] Команда управления из АСУ ТП не исполнена");
      dev_event_types.Add(42 , "[System] Отказ в дистанционном переводе ключа при включенном местном управлении");
      dev_event_types.Add(43 , "[System] Перевод ключа «местное/дистанционное управление»");
      dev_event_types.Add(44 , "[Debug] Установка времени сетевого модуля (СР56)");
      dev_event_types.Add(45 , "[Rx] Начало приема команды");
      dev_event_types.Add(46 , "[Rx] Конец приема команды");
      dev_event_types.Add(47 , "[Subscriber] Отмена исполнения команды ввиду выведенного ключа приемника RSAC");
      dev_event_types.Add(48 , "[Subscriber] Отмена исполнения команды ввиду выведенного ключа команды SA");
      dev_event_types.Add(49 , "[Publisher] Начало замыкания виртуально выхода");
      dev_event_types.Add(EVENT_MM_KEY_FAIL, "[Publisher] Конец замыкания виртуального выхода");
      dev_event_types.Add(EVENT_MM_KEY_SELECTED, "[System] Режим «тест» включен");
      dev_event_types.Add(EVENT_MM_KEY_DESELECTED_BY_TIMEOUT, "[System] Режим «тест» выключен");
      dev_event_types.Add(53 , "[System] Обработка запроса на синхронизацию времени (фиксация метки времени до синхронизации)");
      dev_event_types.Add(54 , "[System] Сброс настроек");
      dev_event_types.Add(55 , "[System] Сервер времени ");
      dev_event_types.Add(58 , "[Comtrade] Сохранена осциллограмма");
      dev_event_types.Add(56 , "[Comtrade]  Система готова к началу записи осциллограмм");
      dev_event_types.Add(57 , "[Comtrade] Начало осциллографирования");
      dev_event_types.Add(59 , "[Subscriber] Goose-подписка");
      dev_event_types.Add(60 , "[System] Дистанционный сброс сигнализации");
      dev_event_types.Add(61 , "[System] Инициализация нового типа блока");
      dev_event_types.Add(62 , "[System] Общий старт");
      dev_event_types.Add(73 , "[Локальное подключение] ");
      dev_event_types.Add(74 , "[Control] Принят запрос на управление");
      dev_event_types.Add(75 , "[System] Изменение состояния датчика дверцы шкафа");
      dev_event_types.Add(EVENT_LPA_LOAD_BECAME_NORMAL , "[System] Изменение общей сигнализации");
      dev_event_types.Add(EVENT_LPA_INPUT_VOLTAGE_BECAME_LOW, "[System] Изменено состояние виртуального ключа направления");
      dev_event_types.Add(63 , "[System] Изменено состояние ключа");
      dev_event_types.Add(64 , "[System] Запрос на перевод ключа TSANN");
      dev_event_types.Add(65 , "[System] Запрос на перевод ключа RSANN");
      dev_event_types.Add(66 , "[System] Запрос на перевод ключа TSAC");
      dev_event_types.Add(67 , "[System] Запрос на перевод ключа RSAC");
      dev_event_types.Add(70 , "[Сервер 61850] ");
      dev_event_types.Add(71 , "[Сервер 101] ");
      dev_event_types.Add(72 , "[Сервер 104] ");
      dev_event_types.Add(EVENT_CBNT_NTWRK_UNLOST_DEVICE  , "[Debug] Последнее принятое goose-сообщение");
      dev_event_types.Add(EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE , "[Debug] Результат самотестирования ЦС");
      dev_event_types.Add(EVENT_DGTL_NO_RX_SGNL , "[Debug] Результат самотестирования eth-phy");
      dev_event_types.Add(103, "[Subscriber] Новое значение 'StNum'");
      dev_event_types.Add(104, "[Subscriber] Первый принятый SqNum после смены StNum");
      dev_event_types.Add(EVENT_BLOCK_RX_ON , "[Subscriber] Начало обработки принятой из goose-сообщения кПА");
      dev_event_types.Add(EVENT_BLOCK_RX_OFF, "[Debug] Парсинг goose-сообщения не успешен.");
      dev_event_types.Add(EVENT_BLOCK_TX_ON , "[Debug] Новое значение 'StNum'");
      dev_event_types.Add(EVENT_BLOCK_TX_OFF , "[Debug] Сменилось состояние флага 'Sim'");
      dev_event_types.Add(EVENT_EXTERNAL_TEST_END_OK , "[Debug] Установка времени устройства");
      
      return dev_event_types;

    }



    public void Set61850EventsTypes()
    {

      // Clear empties the old dictionary object itself, which any other holder of that reference
      // will also see. The field is then pointed at a freshly built table.
      devEventTypes.Clear();
      devEventTypes = Get_61850_EventTypesDictionary();
    }
    #endregion


    #region контроллерный функционал
    /// <summary>
    /// Копирует все информацию об уже установленном устройстве
    /// </summary>
    /// <param name="type_from"></param>
    public void CopyFromDevBlock(Controlle61850_DeviceTypes type_from)
    {
      // Every type other than SLAVE_CCM and UNDEF, including BI2 and MASTER_CCM, reads from the
      // master block. SLAVE_CCM reads from the slave block, and UNDEF returns with the working
      // settings unchanged.
      DeviceBlock_info _copy;
      if ((type_from != Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM) && (type_from != Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF))
        _copy = block_master.GetCopy();
      else if (type_from == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
        _copy = block_slave.GetCopy();
      else
        return;

      // The working definitions and settings are replaced with GetCopy results taken from the
      // block copy.
      mainInfo61850 = _copy.service_functions_definitions.GetCopy();
      Settings_61850 = _copy.settings.GetCopy();
    }

    public void CopyToDevBlock(Controlle61850_DeviceTypes type_from)
    {
      // Chooses the target block by the same rule as CopyFromDevBlock: UNDEF writes nothing,
      // SLAVE_CCM writes the slave block and every other type writes the master block.
      DeviceBlock_info _to;
      if ((type_from != Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM) && (type_from != Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF))
        _to = block_master;
      else if (type_from == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
        _to = block_slave;
      else
        return;

      // The block receives GetCopy results, not the working objects themselves.
      _to.service_functions_definitions = mainInfo61850.GetCopy();
      _to.settings = Settings_61850.GetCopy();

      int check_copy = 0;
      if ((object)_to.settings == (object)Settings_61850)
      {
        check_copy++;
      }
      if ((object)_to.settings.network == (object)Settings_61850.network)
      {
        check_copy++;
      }
      if (_to.settings.network.Self_ip_addr == Settings_61850.network.Self_ip_addr)
      {
        check_copy++;
      }
      // Setting this flag on the slave block is what makes the Setting_61850_Get_* and
      // IsModuleInModel readers below switch from the master block to the slave block.
      _to.info_has_gotten = true;
    }

    /// <summary>
    /// MASTER_CCM and SLAVE_CCM return the block's settings object itself, so edits to the result
    /// change that block. Any other type returns the working Settings_61850.
    /// </summary>
    public Settings_61850_t GetSubDevSettings(Controlle61850_DeviceTypes type)
    {
      if (type == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM)
        return block_master.settings;
      else if (type == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
        return block_slave.settings;
      else 
        return Settings_61850;
    }

    /// <summary>
    /// Each reader below follows one rule: read the slave block if its info has been received, and
    /// the master block otherwise.
    /// </summary>
    public int Setting_61850_Get_OutputsCount()
    {
      if (block_slave.info_has_gotten)
        return block_slave.settings.config.outputs_count;
      else
        return block_master.settings.config.outputs_count;
    }

    public int Setting_61850_Get_InputsCount()
    {
      if (block_slave.info_has_gotten)
        return block_slave.settings.config.inputs_count;
      else
        return block_master.settings.config.inputs_count;
    }

    /// <summary>
    /// The received-command count is read from the config's outputs_count field.
    /// </summary>
    public int Setting_61850_Get_CmdRxCount()
    {
      if (block_slave.info_has_gotten)
        return block_slave.settings.config.outputs_count;
      else
        return block_master.settings.config.outputs_count;
    }

    /// <summary>
    /// The transmitted-command count is read from the config's inputs_count field.
    /// </summary>
    public int Setting_61850_Get_CmdTxCount()
    {
      if (block_slave.info_has_gotten)
        return block_slave.settings.config.inputs_count;
      else
        return block_master.settings.config.inputs_count;
    }

    public int Setting_61850_Get_ERMCount()
    {
      if (block_slave.info_has_gotten)
        return block_slave.settings.spec.erm_count;
      else
        return block_master.settings.spec.erm_count;
    }
    public int Setting_61850_Get_MMCount()
    {
      if (block_slave.info_has_gotten)
        return block_slave.settings.spec.mm_count;
      else
        return block_master.settings.spec.mm_count;
    }
    /// <summary>
    /// Presence is bit 0x40 of the first common server flag byte.
    /// </summary>
    public bool Setting_61850_IsModuleInModel_CMT()
    {
      if (block_slave.info_has_gotten)
        return (block_slave.settings.server61850_common.flags[0] & 0x40) != 0;
      else
        return (block_master.settings.server61850_common.flags[0] & 0x40) != 0;
    }
    /// <summary>
    /// Presence is bit 0x20 of the first common server flag byte.
    /// </summary>
    public bool Setting_61850_IsModuleInModel_LEDs()
    {
      if (block_slave.info_has_gotten)
        return (block_slave.settings.server61850_common.flags[0] & 0x20) != 0;
      else
        return (block_master.settings.server61850_common.flags[0] & 0x20) != 0;
    }
    /// <summary>
    /// Presence is bit 0x80 of the first common server flag byte.
    /// </summary>
    public bool Setting_61850_IsModuleInModel_CmdDir()
    {
      if (block_slave.info_has_gotten)
        return (block_slave.settings.server61850_common.flags[0] & 0x80) != 0;
      else
        return (block_master.settings.server61850_common.flags[0] & 0x80) != 0;
    }

    /// <summary>
    /// True if any phy entry has bit 0x04 set in its parameters. When slave info has been received
    /// but the slave's phy array is null, the master's phy array is checked instead.
    /// </summary>
    public bool Setting_61850_IsModuleInModel_rxtx()
    {
      bool result = false;
      if (block_slave.info_has_gotten && (block_slave.settings.spec.phy != null))
      {
        for (int i = 0; i < block_slave.settings.spec.phy.Length;i++)
          if ((block_slave.settings.spec.phy[i].parameters & 0x04) != 0)
            result = true;
      }
      else
      {
        for (int i = 0; i < block_master.settings.spec.phy.Length; i++)
          if ((block_master.settings.spec.phy[i].parameters & 0x04) != 0)
            result = true;
      }
      return result;
    }

    /// <summary>
    /// Device address 0xD1 or the BI2 address stores into the master block, 0xD2 stores into the
    /// slave block, and any other address is ignored. mac.Length bytes are copied, so mac must fit
    /// into rd_MAC_addr.
    /// </summary>
    public void SetReadMACaddress(byte dev_addr, byte[] mac)
    {
      if (dev_addr == 0xD1 || dev_addr == GetAddr(Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2))
      {
        Array.Copy(mac, 0, block_master.rd_MAC_addr, 0, mac.Length);
        // A MAC read from the device replaces any file-loaded one, so the from-file flag is
        // cleared.
        SetMACaddressHasGotFromFileFlag(Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM, false);
      }
      else if (dev_addr == 0xD2)
      {
        Array.Copy(mac, 0, block_slave.rd_MAC_addr, 0, mac.Length);
        SetMACaddressHasGotFromFileFlag(Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM, false);
      }
    }

    /// <summary>
    /// BI2 shares the master block's MAC. An unknown type gets a new zero-filled 6-byte array that
    /// is not stored anywhere.
    /// </summary>
    public byte[] GetReadMACaddress(Controlle61850_DeviceTypes dev)
    {
      if (dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM || dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2)
        return block_master.rd_MAC_addr;
      else if (dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
        return block_slave.rd_MAC_addr;
      else
        return new byte[6];

    }

    public void SetMACaddressHasGotFromFileFlag(Controlle61850_DeviceTypes dev, bool state)
    {
      // BI2 writes the master block's flag, the same as MASTER_CCM. Other types are ignored.
      if (dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM || dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2)
        block_master.MAC_was_loaded_from_file = state;
      else if (dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
        block_slave.MAC_was_loaded_from_file = state;
    }

    public bool GetMACaddressHasGotFromFileFlag(Controlle61850_DeviceTypes dev)
    {
      // Unlike the setter, BI2 is not mapped here and returns false.
      if (dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM)
        return block_master.MAC_was_loaded_from_file;
      else if (dev == Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
        return block_slave.MAC_was_loaded_from_file;
      else
        return false;
    }
    #endregion

    #region общие статические функции
    /// <summary>
    /// Arrays are equal only if both are non-null, of equal length, and byte-equal element by
    /// element. Two null arrays compare unequal. The loop stops at the first mismatch.
    /// </summary>
    public static bool CommMX_PA_Compare_Arr(t_erm_pa_comm_mx_v2_struct[] _mx1, t_erm_pa_comm_mx_v2_struct[] _mx2)
    {
      bool _ret = true;
      if ((_mx1 != null) && (_mx2 != null) && (_mx1.Length == _mx2.Length))
      {
        int num = _mx1.Length;
        for (int i = 0; i < num; i++)
        {
          if (!CommMX_PA_Compare_Struct(_mx1[i], _mx2[i]))
          {
            _ret = false;
            break;
          }
        }

      }
      else
      {
        _ret = false;
      }
      return _ret;
    }

    /// <summary>
    /// Turns a bitmask into labels. Each set bit becomes prefix + (byteIndex*8 + bit number), with
    /// bit numbers starting at 1 from the least significant bit. Within a byte, labels come from
    /// the highest bit down. Convert.ToString(b, 2) drops leading zeros, so the bit number is the
    /// string length minus the index of the '1'.
    /// </summary>
    public string[] GetLabelArrayFromPaCommMatrix(string _preffix, byte[] _source_array)
    {
      string[] _ret_arr;
      List<string> _list_el = new List<string>();
      for (int i = 0; i < _source_array.Length; i++)
      {
        string pa_label = Convert.ToString(_source_array[i], 2);     
        while (pa_label.IndexOf("1") > -1)
        {
          // Example: byte 0 = 0x05 gives "101". The first '1' is at index 0 of 3 characters,
          // giving 3. After the removal "1" is left, giving 1. So the labels are prefix3 and
          // prefix1. Byte 1 = 0x80 gives 8 + 8 = prefix16.
          int idx = pa_label.IndexOf("1");
          _list_el.Add(_preffix + ((i * 8) + (pa_label.Length - (idx))).ToString());
          pa_label = pa_label.Remove(0, idx + 1);
        }
      }
      _ret_arr = new string[_list_el.Count];
      for (int i = 0; i < _ret_arr.Length; i++)
      {
        _ret_arr[i] = _list_el[i];
      }
      return _ret_arr;
    }

    public static bool CommMX_PA_Compare_Struct(t_erm_pa_comm_mx_v2_struct _mx1, t_erm_pa_comm_mx_v2_struct _mx2)
    {
      bool _ret = true;
      // Both structs are marshalled to bytes, so every field, CRC included, takes part in the
      // comparison.
      byte[] _m1_el = CommonUtils.MarshallStructToArray(_mx1);
      byte[] _m2_el = CommonUtils.MarshallStructToArray(_mx2);
      if (_m1_el.Length == _m2_el.Length)
      {
        for (int i = 0; i < _m1_el.Length; i++)
        {
          if (_m1_el[i] != _m2_el[i])
          {
            _ret = false;
            break;
          }
        }
      }
      else
      {
        _ret = false;
      }
      return _ret;
    }

    public static void CommMX_PA_GROUP_LOGIC_TYPE_SET(ref byte nbr, t_key_group_logic_type _logic)
    {
      // The value is ORed into bits 6–7 without clearing them first, so nbr's top bits must be
      // zero beforehand. For example, nbr 0x03 with a logic value of 1 becomes 0x43.
      nbr |= (byte)((byte)_logic << 6);
    }

    public static byte CommMX_PA_GROUP_LOGIC_TYPE_GET(byte nbr)
    {
       // Takes the top two bits as the logic type, e.g. 0x43 gives 1.
       return (byte)((byte)(nbr >> 6) & 3);
    }

    public static byte CommMX_PA_KEY_NBR_GET(byte nbr)
    {
      // Takes the low six bits as the key count, e.g. 0x43 gives 3.
      byte _tmp = (byte)(nbr & 0x3F);
      return (byte)_tmp;
    }

    public static bool Comm_MX_PA_IsEmpty(t_erm_pa_comm_mx_v2_struct _comm_mx)
    {
      bool _ret = true;
      byte grp_count = 0;

      // A matrix counts as empty when the walk finds no group with a non-zero key count after
      // position 0. This includes a null sw_str and an sw_str starting with 0xFF.
      grp_count = comm_mx_not_null_group_count_get(_comm_mx);

      if (grp_count > 0)
        _ret = false;

      return _ret;
    }
    /// <summary>
    /// Проверка на арихитектуру из CommClassLib.nCommMX.t_erm_pa_comm_mx_v2_struct
    /// </summary>
    /// <param name="_comm_mx"></param>
    /// <returns></returns>
    public static bool Comm_MX_PA_IsInvalid(t_erm_pa_comm_mx_v2_struct _comm_mx)
    {
      // Invalid in three cases: sw_str is null, the CRC over all marshalled bytes except the
      // trailing two differs from crc, or the first sw_str byte is the 0xFF clear marker. A matrix
      // cleared by the methods below therefore has a matching CRC but still reads as invalid.
      bool _ret = false;
      if (_comm_mx.sw_str == null)
        return true;
      byte[] tmp_arr = CommonUtils.MarshallStructToArray(_comm_mx);
      int crc_val = CrcTool.CRC16ArrTable(tmp_arr, tmp_arr.Length - 2);
      if (crc_val != (int)_comm_mx.crc)
        return true;
      if (_comm_mx.sw_str[0] == 0xFF)
        _ret = true;
      return _ret;
    }

    public void Comm_MX_PA_Clear_Command(int command_num)
    {
      // Only the upper bound is checked before indexing.
      if (command_num < current_dev_pa_comm_mx.Length)
      {
        // Writing 0xFF to the first byte marks the whole matrix as cleared, because every walker
        // stops at 0xFF. The other bytes are left in place.
        current_dev_pa_comm_mx[command_num].sw_str[0] = 0xFF;
        byte[] tmp_arr = CommonUtils.MarshallStructToArray(current_dev_pa_comm_mx[command_num]);
        // The last two bytes of the marshalled struct hold the CRC itself. They are dropped so the
        // new CRC covers the same span that Comm_MX_PA_IsInvalid checks.
        Array.Resize(ref tmp_arr, tmp_arr.Length - 2);
        current_dev_pa_comm_mx[command_num].crc = (ushort)CrcTool.CRC16ArrTable(tmp_arr, tmp_arr.Length);
      }
    }

    public static void Comm_MX_PA_Clear(ref t_erm_pa_comm_mx_v2_struct _comm_mx)
    {
      // The struct is passed by ref so the caller's copy receives the new CRC. sw_str must already
      // be allocated.
      _comm_mx.sw_str[0] = 0xFF;
      byte[] tmp_arr = CommonUtils.MarshallStructToArray(_comm_mx);
      Array.Resize(ref tmp_arr, tmp_arr.Length - 2);
      _comm_mx.crc = (ushort)CrcTool.CRC16ArrTable(tmp_arr, tmp_arr.Length);
    }

    public void CommMx_PA_Clone(int _from, int _to)
    {
      // If the source has no sw_str, nothing happens. A missing destination buffer is allocated at
      // the 66-byte matrix size before copying.
      if ((_from < current_dev_pa_comm_mx.Length) && (_to < current_dev_pa_comm_mx.Length))
      {
        if (current_dev_pa_comm_mx[_from].sw_str != null)
        {
          if (current_dev_pa_comm_mx[_to].sw_str == null)
          {
            current_dev_pa_comm_mx[_to].sw_str = new byte[66];
          }
          // Only the 66 sw_str bytes are copied. The destination's other fields stay as they were,
          // and its CRC is then recomputed over its own marshalled bytes.
          Array.Copy(current_dev_pa_comm_mx[_from].sw_str, current_dev_pa_comm_mx[_to].sw_str, 66);
          byte[] tmp_arr = CommonUtils.MarshallStructToArray(current_dev_pa_comm_mx[_to]);
          Array.Resize(ref tmp_arr, tmp_arr.Length - 2);
          current_dev_pa_comm_mx[_to].crc = (ushort)CrcTool.CRC16ArrTable(tmp_arr, tmp_arr.Length);
        }
      }
    }

    public void Comm_MX_PA_Change(int _from, int _to)
    {
      // Moves a command: copy to the target, then clear the source. Equal indices are refused
      // because the clear would wipe the matrix just copied onto itself. Both indices must be
      // below 64.
      if ((_from < 64) && (_to < 64) && (_from != _to))
      {
        CommMx_PA_Clone(_from, _to);
        Comm_MX_PA_Clear_Command(_from);
      }
    }

    /// <summary>
    /// Counts groups with a non-zero key count that start after position 0. Example: 00 02 k1 k2 01
    /// k3 FF. Position 0 is a zero header and moves to 1. Position 1 has 2 keys, counts 1 and jumps
    /// to 4. Position 4 counts 2 and jumps to 6, where FF stops the walk, so the result is 2.
    /// </summary>
    private static byte comm_mx_not_null_group_count_get(t_erm_pa_comm_mx_v2_struct _comm_mx)
    {
      byte _ret = 0;
      byte pos_counter = 0;

      if (_comm_mx.sw_str == null)
        return 0;

      while (pos_counter < 66)
      {
        if (_comm_mx.sw_str[pos_counter] != 0xff)
        {
          byte _nbr = CommMX_PA_KEY_NBR_GET(_comm_mx.sw_str[pos_counter]);
          if (_nbr != 0)
          {
            if (pos_counter > 0)
            {
              _ret++;
            }
            // The jump skips the header plus its key bytes to land on the next header. It can pass
            // 66 at most by 63, so the byte counter cannot overflow.
            pos_counter += (byte)(_nbr+1);
          }
          else
            pos_counter++;
        }
        else
          break;
      }
      return _ret;
    }

    public static int Comm_MX_PA_GetNotNullGroupsCount(t_erm_pa_comm_mx_v2_struct _comm_mx)
    {
      return comm_mx_not_null_group_count_get(_comm_mx);
    }

    /// <summary>
    /// Like the non-null count, but every header after position 0 counts, including zero-count
    /// ones. For 00 00 01 k FF this gives 2, while Comm_MX_PA_GetNotNullGroupsCount gives 1.
    /// </summary>
    public static int Comm_MX_PA_GetTotalGroupsCount(t_erm_pa_comm_mx_v2_struct _comm_mx)
    {
      byte _ret = 0;
      byte pos_counter = 0;

      if (_comm_mx.sw_str == null)
        return 0;

      while (pos_counter < 66)
      {
        if (_comm_mx.sw_str[pos_counter] != 0xff)
        {
          byte _nbr = CommMX_PA_KEY_NBR_GET(_comm_mx.sw_str[pos_counter]);
          if (pos_counter > 0)
          {
            _ret++;
          }
          pos_counter += (byte)(_nbr + 1);
        }
        else
          break;
      }
      return _ret;

    }

    /// <summary>
    /// Returns the key count of the group with the given index, or 0 for a null sw_str, an index
    /// above 25, or a group that is not found. Every header position counts toward the index,
    /// including position 0 and 0x00 bytes, so for 00 02 k1 k2 01 k3 FF group 1 gives 2 and group 2
    /// gives 1.
    /// </summary>
    public static byte Comm_MX_PA_Get_Group_Length(t_erm_pa_comm_mx_v2_struct _comm_mx, int _group)
    {
      byte pos_counter = 0;
      byte num_of_keys_counter = 0;

      if ((_comm_mx.sw_str == null) || _group > 25)
        return 0;

      while (pos_counter < 66)
      {
        if (_comm_mx.sw_str[pos_counter] != 0xff)
        {
          // A 0x00 byte is stepped over one position at a time. Its group index is still used up,
          // so asking for it returns 0.
          if (_comm_mx.sw_str[pos_counter] != 0x00)
          {
            byte _nbr = CommMX_PA_KEY_NBR_GET(_comm_mx.sw_str[pos_counter]);
            if (num_of_keys_counter == _group)
            {
              return _nbr;
            }
            pos_counter += (byte)(_nbr + 1);
          }
          else
            pos_counter++;
          num_of_keys_counter++;
        }
        else
          break;
      }
      return 0;
    }

    /// <summary>
    /// Walks the groups the same way as Comm_MX_PA_Get_Group_Length and returns the logic type from
    /// the header of the matching group. The walk stops once the counter passes _group, and a logic
    /// field matching none of the three cases ends in L_TYPE_NONE.
    /// </summary>
    public static t_key_group_logic_type Comm_MX_PA_Get_Group_Logic(t_erm_pa_comm_mx_v2_struct _comm_mx, int _group)
    {
      byte pos_counter = 0;
      byte num_of_keys_counter = 0;

      if ((_comm_mx.sw_str == null) || _group > 25)
        return t_key_group_logic_type.L_TYPE_NONE;

      while (pos_counter < 66)
      {
        if (_comm_mx.sw_str[pos_counter] != 0xff)
        {
          if (_comm_mx.sw_str[pos_counter] != 0x00)
          {
            byte _nbr = CommMX_PA_KEY_NBR_GET(_comm_mx.sw_str[pos_counter]);
            if (num_of_keys_counter == _group)
            {
              switch (CommMX_PA_GROUP_LOGIC_TYPE_GET(_comm_mx.sw_str[pos_counter]))
              {
                case (byte)t_key_group_logic_type.L_TYPE_NONE:
                  return t_key_group_logic_type.L_TYPE_NONE;
                case (byte)t_key_group_logic_type.L_TYPE_AND:
                  return t_key_group_logic_type.L_TYPE_AND;
                case (byte)t_key_group_logic_type.L_TYPE_OR:
                  return t_key_group_logic_type.L_TYPE_OR;
              }
            }
            pos_counter += (byte)(_nbr + 1);
          }
          else
            pos_counter++;
          if ((++num_of_keys_counter) > _group)
            break;
        }
        else
          break;
      }
      return t_key_group_logic_type.L_TYPE_NONE;
    }

    /// <summary>
    /// Returns a new array with the key bytes that follow the matching group's header, in order.
    /// Returns null for a null sw_str, an index above 25, a missing group, or a group with zero
    /// keys. Group indices are counted as in Comm_MX_PA_Get_Group_Length.
    /// </summary>
    public static byte[] Comm_MX_PA_Get_Group_Switches(t_erm_pa_comm_mx_v2_struct _comm_mx, int _group)
    {
      byte[] _ret = null;
      byte pos_counter = 0;
      byte num_of_keys_counter = 0;

      if ((_comm_mx.sw_str == null) || _group > 25)
        return null;

      while (pos_counter < 66)
      {
        if (_comm_mx.sw_str[pos_counter] != 0xff)
        {
          if (_comm_mx.sw_str[pos_counter] != 0x00)
          {
            byte _nbr = CommMX_PA_KEY_NBR_GET(_comm_mx.sw_str[pos_counter]);
            if ((num_of_keys_counter == _group)&&(_nbr > 0))
            {
              _ret = new byte[CommMX_PA_KEY_NBR_GET(_comm_mx.sw_str[pos_counter])];
              for (int i = 0; i < _ret.Length; i++)
              {
                // Key bytes sit right after the header, at positions pos_counter+1 through
                // pos_counter+count.
                _ret[i] = _comm_mx.sw_str[pos_counter + i + 1];
              }
            }
            pos_counter += (byte)(_nbr + 1);
          }
          else
            pos_counter++;
          num_of_keys_counter++;
        }
        else
          break;
      }
      return _ret;
    }
    #endregion

  }


}
