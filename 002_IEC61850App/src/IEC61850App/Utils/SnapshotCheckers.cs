/*
 * Compares two saved snapshots field by field and collects one text line per difference in a
 * CheckerResult. PubsChecker matches GOOSE control blocks by reference. SubsChecker matches
 * subscriptions by reference plus APPID, and commands by position. Both report removed and added
 * entries, and report a null snapshot as an unreadable file. Arrays are flattened to strings
 * first, so Compare sees their contents rather than their references.
 */
using CommClassLib.IEC61850.DataTypes;
using IEC61850App.PubsSnapshot;
using IEC61850App.SubsSnapshot;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IEC61850App.Utils
{
    /// <summary>
    /// Результат сравнения старого и нового снимков: по строке на каждое отличие
    /// </summary>
    public class CheckerResult
    {
        /// <summary>
        /// An empty list means the snapshots match on every compared field.
        /// </summary>
        public List<string> Descriptions = new List<string>();

        public void Compare(string _name, object _old, object _new)
        {
            // Static object.Equals treats two nulls as equal and compares boxed value types by
            // value, so two equal ints match; arrays would compare by reference, hence the string
            // helpers.
            if (!Equals(_old, _new))
                Descriptions.Add(String.Format("{0}: было {1}, стало {2}", _name, _old, _new));
        }

        public static string ArrToStr<T>(T[] _arr)
        {
            // For example, bytes {1, 0, 94} become "1.0.94"; null becomes an empty string.
            return _arr == null ? "" : string.Join(".", _arr);
        }

        public static string CharsToStr(char[] _arr)
        {
            // Trailing NUL padding of fixed-size char fields is stripped, so "ABC\0\0" compares
            // equal to "ABC".
            return _arr == null ? "" : new string(_arr).TrimEnd('\0');
        }
    }

    /// <summary>
    /// Сравнение снимков публикаций (GOOSE control blocks)
    /// </summary>
    public static class PubsChecker
    {
        public static CheckerResult CompareShots(PubsSnapshot.PubsSnapshot _old, PubsSnapshot.PubsSnapshot _new)
        {
            CheckerResult res = new CheckerResult();
            // Returns right away, so the field comparisons never run on a missing snapshot.
            if (_old == null || _new == null)
            {
                res.Descriptions.Add("Не удалось прочитать файл снимка");
                return res;
            }
            res.Compare("Версия снимка", _old.Config.Version, _new.Config.Version);

            foreach (GCB_FullInfo old_gcb in _old.GooseCBs)
            {
                // Find returns the first block with that reference, so a reference repeated in the
                // new snapshot is matched only to its first block.
                GCB_FullInfo new_gcb = _new.GooseCBs.Find(x => x.GocbRef == old_gcb.GocbRef);
                if (new_gcb == null)
                {
                    res.Descriptions.Add("Удален GCB " + old_gcb.GocbRef);
                    continue;
                }
                // The prefix makes each difference line name its block, in the form "GCB <ref>.
                // APPID: было 1, стало 2".
                string name = "GCB " + old_gcb.GocbRef + ". ";
                res.Compare(name + "ConfRev", old_gcb.Gcb_settings.confRev, new_gcb.Gcb_settings.confRev);
                res.Compare(name + "IniFlags", old_gcb.Gcb_settings.startConditions, new_gcb.Gcb_settings.startConditions);
                res.Compare(name + "DstMac", CheckerResult.ArrToStr(old_gcb.Gcb_settings.dst_mac), CheckerResult.ArrToStr(new_gcb.Gcb_settings.dst_mac));
                res.Compare(name + "APPID", old_gcb.Gcb_settings.appID, new_gcb.Gcb_settings.appID);
                res.Compare(name + "TCI", old_gcb.Gcb_settings.tci, new_gcb.Gcb_settings.tci);
                res.Compare(name + "GoID", CheckerResult.CharsToStr(old_gcb.Gcb_settings.goID), CheckerResult.CharsToStr(new_gcb.Gcb_settings.goID));
                res.Compare(name + "DatSet", old_gcb.DatSet, new_gcb.DatSet);
                res.Compare(name + "Число элементов набора данных", old_gcb.Elements.Count, new_gcb.Elements.Count);
                // Elements are paired by position up to the shorter list; a count change is
                // reported once, on the line above, rather than once per missing element.
                for (int i = 0; i < Math.Min(old_gcb.Elements.Count, new_gcb.Elements.Count); i++)
                {
                    res.Compare(name + "Элемент " + (i + 1) + " (группа.индекс)",
                        old_gcb.Elements[i].elmt_group + "." + old_gcb.Elements[i].elmt_index,
                        new_gcb.Elements[i].elmt_group + "." + new_gcb.Elements[i].elmt_index);
                }
            }
            // The second pass lists the blocks present only in the new snapshot.
            foreach (GCB_FullInfo new_gcb in _new.GooseCBs.Where(x => !_old.GooseCBs.Exists(y => y.GocbRef == x.GocbRef)))
            {
                res.Descriptions.Add("Добавлен GCB " + new_gcb.GocbRef);
            }
            return res;
        }
    }

    /// <summary>
    /// Сравнение снимков подписок (подписки и команды)
    /// </summary>
    public static class SubsChecker
    {
        public static CheckerResult CompareShots(SubsSnapshot.SubsSnapshot _old, SubsSnapshot.SubsSnapshot _new)
        {
            CheckerResult res = new CheckerResult();
            if (_old == null || _new == null)
            {
                res.Descriptions.Add("Не удалось прочитать файл снимка");
                return res;
            }
            // A version change is reported but does not stop the detailed comparison.
            res.Compare("Версия снимка", _old.Config.Version, _new.Config.Version);

            foreach (t_userSub old_sub in _old.SubList)
            {
                // goCBref is a char array, so it is converted to text once per subscription and
                // compared as a string in the lookups.
                string gocbRef = CheckerResult.CharsToStr(old_sub.goCBref);
                // A subscription is identified by reference and APPID together, so a changed APPID
                // shows up as one removed and one added subscription.
                int index = _new.SubList.FindIndex(x => CheckerResult.CharsToStr(x.goCBref) == gocbRef && x.appID == old_sub.appID);
                if (index < 0)
                {
                    res.Descriptions.Add(String.Format("Удалена подписка {0} (APPID {1})", gocbRef, old_sub.appID));
                    continue;
                }
                t_userSub new_sub = _new.SubList[index];
                string name = "Подписка " + gocbRef + ". ";
                res.Compare(name + "CnfgRev", old_sub.cnfgRev, new_sub.cnfgRev);
                res.Compare(name + "State", old_sub.state, new_sub.state);
                res.Compare(name + "DstMac", CheckerResult.ArrToStr(old_sub.dst_mac), CheckerResult.ArrToStr(new_sub.dst_mac));
                res.Compare(name + "GoID", CheckerResult.CharsToStr(old_sub.goID), CheckerResult.CharsToStr(new_sub.goID));
            }
            foreach (t_userSub new_sub in _new.SubList)
            {
                string gocbRef = CheckerResult.CharsToStr(new_sub.goCBref);
                if (!_old.SubList.Exists(x => CheckerResult.CharsToStr(x.goCBref) == gocbRef && x.appID == new_sub.appID))
                    res.Descriptions.Add(String.Format("Добавлена подписка {0} (APPID {1})", gocbRef, new_sub.appID));
            }

            // Commands have no key and are compared by list position, so inserting one in the
            // middle reports changes on every later command.
            res.Compare("Число команд", _old.CommandList.Count, _new.CommandList.Count);
            for (int i = 0; i < Math.Min(_old.CommandList.Count, _new.CommandList.Count); i++)
            {
                t_subCommands old_cmd = _old.CommandList[i];
                t_subCommands new_cmd = _new.CommandList[i];
                string name = "Команда " + (i + 1) + ". ";
                res.Compare(name + "Type", old_cmd.type, new_cmd.type);
                res.Compare(name + "SlotNum", old_cmd.slotNum, new_cmd.slotNum);
                res.Compare(name + "NumTX", old_cmd.numTX, new_cmd.numTX);
                res.Compare(name + "ActValue", old_cmd.value, new_cmd.value);
                res.Compare(name + "Quality", old_cmd.quality, new_cmd.quality);
                res.Compare(name + "ValuePath", PathToStr(old_cmd.valuePath), PathToStr(new_cmd.valuePath));
                res.Compare(name + "QualityPath", PathToStr(old_cmd.qualityPath), PathToStr(new_cmd.qualityPath));
            }
            return res;
        }

        private static string PathToStr(t_pathInSub _path)
        {
            // For example, subscription 2 with 3 active levels and levels {1, 4, 0} gives
            // "2:3:1.4.0".
            return _path.subNum + ":" + _path.activLvlCount + ":" + CheckerResult.ArrToStr(_path.levelNum);
        }
    }
}
