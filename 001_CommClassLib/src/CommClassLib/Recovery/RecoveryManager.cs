/*
 * Keeps zip recovery points of device settings on disk and restores them. Whole-state snapshots go
 * into the root folder. Per-device snapshots go into a subfolder named by device type and UID, and
 * a new one is written only when the newest file there differs from the current settings; the
 * oldest files are deleted once the folder holds more than sixteen. ScanRecoveryFolder rebuilds
 * the shared RecoveryPoints list on a background worker, and SaveAllDiffByDevTypes saves every
 * device the same way. PathToRecoveryFolder must be set first, since every path is built from it.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace CommClassLib.Recovery
{
    public class RecoveryManager
    {
        /// <summary>
        /// Lazily created single instance; the constructor is protected, so outside code goes
        /// through Instance, which creates the object on first access.
        /// </summary>
        private static RecoveryManager instance;
        public static RecoveryManager Instance
        {
            get
            {
                return instance ?? ( instance = new RecoveryManager() );
            }
        }
        /// <summary>
        /// Substring that selects snapshot files in a device folder; generated names start with
        /// "recovery_point_", which contains it.
        /// </summary>
        private const string DEFPOINTNAME = "recovery_point";
        /// <summary>
        /// Used both as the search pattern and as the suffix of new files, so every file written
        /// here is found by the scans.
        /// </summary>
        private const string DEFRECPOINTEXTENSION = ".zip";

        /// <summary>
        /// Pairs a file path with its file-system creation time, so the earliest and latest file
        /// can be picked and trimmed without touching the disk again.
        /// </summary>
        private struct recpointfilestruct_t
        {
            public string _filename;
            public DateTime _creation;
            public recpointfilestruct_t( string _name, DateTime _time )
            {
                _creation = _time;
                _filename = _name;
            }
        }

        /// <summary>
        /// 0x10 is 16, the number of snapshot files TrimRecoveryFolder keeps in one device folder.
        /// </summary>
        private const ushort MAX_RECOVERY_POINTS_COUNT = 0x10;
        private const int DEFCONTROLSTRINGSIZE = 10;

        /// <summary>
        /// The device taken at construction is handed to every RecoveryPoint this class creates.
        /// </summary>
        private Device_t device = Device_t.Instance;

        /// <summary>
        /// Root for all snapshot paths; while it is empty, ScanRecoveryFolder does nothing.
        /// </summary>
        public string PathToRecoveryFolder = String.Empty;

        /// <summary>
        /// Filled by ScanRecoveryFolder and shrunk by _point_OnLoadErr when a point reports a load
        /// error.
        /// </summary>
        public List<RecoveryPoint> RecoveryPoints = new List<RecoveryPoint>();

        public delegate void OnRecoveryPointsCollectionChangeDelegate();
        /// <summary>
        /// Raised after a scan that found at least one point.
        /// </summary>
        public event OnRecoveryPointsCollectionChangeDelegate RecoveryPointsCollectionChange;

        public delegate void OnRecoveryDoneDelegate();
        /// <summary>
        /// Raised after SaveAllDiffByDevTypes finishes without an exception.
        /// </summary>
        public event OnRecoveryDoneDelegate OnRecoveryDone;

        protected RecoveryManager()
        {
        }

        /// <summary>
        /// Filters only the points already cached by ScanRecoveryFolder, so it returns an empty
        /// list until a scan has run; the list created first is replaced by the FindAll result.
        /// </summary>
        public List<RecoveryPoint> GetRecoveryPoints(t_cbnt_ntwrk_dev_type _type, Device_t.UID _uid)
        {
            List<RecoveryPoint> points_lst = new List<RecoveryPoint>();

            points_lst = RecoveryPoints.FindAll(x => (x.GetContainerDevType() == _type) && x.ContainsUID(_uid));

            return points_lst;
        }

        /// <summary>
        /// Searches the root and all subfolders, so it finds both whole-state and per-device files.
        /// Any exception, such as a missing folder, is swallowed and null is returned, so callers
        /// must check for null.
        /// </summary>
        private String[] GetRecoveryFilenames(String _root_dir)
        {
            String[] files_arr = null;
            try
            {
                files_arr = Directory.GetFiles(_root_dir, "*" + DEFRECPOINTEXTENSION, SearchOption.AllDirectories);
            }
            catch (Exception ex)
            {

            }

            return files_arr;
        }

        /// <summary>
        /// Builds a point for one file without adding it to RecoveryPoints; returns null when
        /// isRecoveryFile rejects the name.
        /// </summary>
        public RecoveryPoint GetRecoveryPoint(string _filename)
        {
            if (RecoveryPoint.isRecoveryFile(_filename))
            {
                RecoveryPoint _point = new RecoveryPoint(device, _filename);
                return _point;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns at once. DoWork runs on a thread-pool thread, and RunWorkerCompleted raises the
        /// event afterwards.
        /// </summary>
        public void ScanRecoveryFolder()
        {
            if (!String.IsNullOrEmpty(PathToRecoveryFolder))
            {
                using (BackgroundWorker rec_points_worker = new BackgroundWorker())
                {
                    rec_points_worker.RunWorkerCompleted += (sndr, arg) =>
                    {
                        // A scan that finds no points raises no event.
                        if (RecoveryPointsCollectionChange != null && RecoveryPoints.Count > 0)
                        {
                            RecoveryPointsCollectionChange();
                        }
                    };

                    rec_points_worker.DoWork += (sndr, arg) =>
                    {
                        string[] filename_arr = GetRecoveryFilenames(PathToRecoveryFolder);

                        // The list is cleared only when the search succeeded, so a failed search
                        // leaves the earlier points in place.
                        if (filename_arr != null)
                        {
                            RecoveryPoints.Clear();

                            foreach (string filename in filename_arr)
                            {
                                if (RecoveryPoint.isRecoveryFile(filename))
                                {
                                    RecoveryPoint _p = new RecoveryPoint(device, filename);
                                    // Lets a point that fails to load take itself out of the list.
                                    _p.OnLoadErr += _point_OnLoadErr;
                                    RecoveryPoints.Add(_p);
                                }
                            }
                        }
                    };

                    rec_points_worker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Removes the first point with the given ID; an unknown ID is ignored.
        /// </summary>
        void _point_OnLoadErr(int id, string _desc)
        {
            int index = RecoveryPoints.FindIndex(x => x.ID == id);
            if (index != -1)
            {
                RecoveryPoints.RemoveAt(index);
            }
        }

        /// <summary>
        /// Non-recursive. The match is made on the full path returned by GetFiles. A missing
        /// directory gives an empty list, and times come from the file system, not from the name.
        /// </summary>
        private List<recpointfilestruct_t> GetPointsFilenamesFromDir(string _directory)
        {
            List<recpointfilestruct_t> files_lst = new List<recpointfilestruct_t>();
            if (Directory.Exists(_directory))
            {
                string[] filename_arr = Directory.GetFiles(_directory);
                foreach (string filename in filename_arr)
                {
                    if (filename.Contains(DEFPOINTNAME))
                    {
                        files_lst.Add(new recpointfilestruct_t(filename, File.GetCreationTime(filename)));
                    }
                }
            }
            return files_lst;
        }

        /// <summary>
        /// Collects every path under the root whose text contains the UID, which includes files
        /// inside that device's own folder.
        /// </summary>
        private string[] GetPointsFilenamesByUID(Device_t.DevID _ID)
        {
            List<String> files_lst = new List<string>();
            string [] all_files = GetRecoveryFilenames(PathToRecoveryFolder);

            foreach (string filename in all_files)
            {
                if (filename.Contains(_ID.DevUID.ToString()))
                {
                    files_lst.Add(filename);
                }
            }

            return files_lst.ToArray();
        }

        /// <summary>
        /// The search starts from DateTime.Now, so only files created before the call can be
        /// picked. With files created at 09:00 and 10:00, the 09:00 file is returned. Returns empty
        /// for a null or empty list.
        /// </summary>
        private string GetEarliestRecPointFilename(List<recpointfilestruct_t> _recpoint_lst)
        {
            String _name = String.Empty;
            recpointfilestruct_t earliest_point = new recpointfilestruct_t(String.Empty, DateTime.Now);

            if (_recpoint_lst != null && _recpoint_lst.Count > 0)
            {
                foreach (var item in _recpoint_lst)
                {
                    if (item._creation < earliest_point._creation)
                    {
                        earliest_point = item;
                    }
                }

                return earliest_point._filename;
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Seeds with the first entry, and the strict comparison keeps the earlier entry when two
        /// times are equal.
        /// </summary>
        private string GetLatestRecPointFilename(List<recpointfilestruct_t> _recpoint_lst)
        {
            if (_recpoint_lst == null || _recpoint_lst.Count == 0)
                return String.Empty;

            recpointfilestruct_t latest_point = _recpoint_lst[0];
            foreach (var item in _recpoint_lst)
            {
                if (item._creation > latest_point._creation)
                {
                    latest_point = item;
                }
            }

            return latest_point._filename;
        }

        /// <summary>
        /// With 18 files, n is 18 - 16 = 2. Each pass deletes the current oldest file and drops it
        /// from the list, so the next pass finds the next-oldest.
        /// </summary>
        private void TrimRecoveryFolder(String _directory)
        {
            List<recpointfilestruct_t> recovpoint_lst = GetPointsFilenamesFromDir(_directory);

            if (recovpoint_lst.Count > 0 && recovpoint_lst.Count > MAX_RECOVERY_POINTS_COUNT)
            {
                int n = recovpoint_lst.Count - MAX_RECOVERY_POINTS_COUNT;

                while (n > 0)
                {
                    string to_remove = GetEarliestRecPointFilename(recovpoint_lst);
                    File.Delete(to_remove);
                    recovpoint_lst.Remove(recovpoint_lst.Find(x => x._filename == to_remove));
                    n--;
                }
                recovpoint_lst.Clear();
            }
        }

        /// <summary>
        /// Fixed set of serialization types for a complete snapshot, all written by
        /// RecoveryPoint.SaveAll into a single file.
        /// </summary>
        private void _SaveWholeCbntState(String _filename)
        {
            List<t_DevSerializeTypes> _types_lst = new List<t_DevSerializeTypes>();
            _types_lst.Add(t_DevSerializeTypes.t_CBNT_NTWRK_SPEC);
            _types_lst.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR);
            _types_lst.Add(t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS);
            _types_lst.Add(t_DevSerializeTypes.t_WHOLE_MM_SETTINGS);
            _types_lst.Add(t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS);
            _types_lst.Add(t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE);
            _types_lst.Add(t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS);
            _types_lst.Add(t_DevSerializeTypes.t_WHOLE_RXTX_DGTL_SETTINGS);
            _types_lst.Add(t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS);
            _types_lst.Add(t_DevSerializeTypes.t_101_SETTINGS);
            _types_lst.Add(t_DevSerializeTypes.t_SESSION_INFO);

            RecoveryPoint.SaveAll(device, _filename, _types_lst);
        }

        /// <summary>
        /// Writes to the caller's path, with no trimming and no change to RecoveryPoints.
        /// </summary>
        public void SaveAllToOneFile(String _filename)
        {
            _SaveWholeCbntState(_filename);
        }

        public void SaveAllToOneFile()
        {
            DateTime dt = DateTime.Now;

            // Name is year, month and day joined, then an underscore, then hour, minute and
            // second, each without zero padding. Root-level files are never trimmed.
            String _filename = Path.Combine(PathToRecoveryFolder, "recovery_point_")
                                + dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString()
                                + "_" + dt.Hour.ToString() + dt.Minute.ToString() + dt.Second.ToString() + DEFRECPOINTEXTENSION;

            _SaveWholeCbntState(_filename);
        }

        /// <summary>
        /// Compares the current settings with the newest snapshot in the device folder and writes a
        /// new file only when they differ.
        /// </summary>
        public void SaveDiffByUID(Device_t.DevID id)
        {
            String _dev_dirname = Path.Combine(PathToRecoveryFolder, id.DevType.ToString(), id.DevUID.ToString());

            List<t_DevSerializeTypes> types_lst = new List<t_DevSerializeTypes>();

            // Any other device type leaves the type list empty.
            switch (id.DevType)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    {
                        types_lst.Add( t_DevSerializeTypes.t_101_SETTINGS );
                        types_lst.Add( t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE );
                        types_lst.Add( t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE );
                        break;
                    }

                case t_cbnt_ntwrk_dev_type.MM:
                    {
                        types_lst.Add( t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE );
                        break;
                    }
            }

            string last_recovery_point = this.GetLatestRecPointFilename(GetPointsFilenamesFromDir(_dev_dirname));
            // With no earlier file, the comparison is skipped and a first snapshot is always
            // written.
            if (!String.IsNullOrEmpty(last_recovery_point))
            {
                RecoveryPoint _last_point = new RecoveryPoint(device, last_recovery_point);
                if (!_last_point.HasDifferencesFromCurrent(types_lst , id))
                {
                    return;
                }
            }

            DateTime dt = DateTime.Now;
            string _filename = Path.Combine(_dev_dirname, "recovery_point_")
                                + dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString()
                                + "_" + dt.Hour.ToString() + dt.Minute.ToString() + dt.Second.ToString()
                                + DEFRECPOINTEXTENSION;

            // A new folder has nothing to trim; an existing one is trimmed before the new file is
            // written.
            if (!Directory.Exists(_dev_dirname))
            {
                Directory.CreateDirectory(_dev_dirname);
            }
            else
            {
                TrimRecoveryFolder(_dev_dirname);
            }

            RecoveryPoint.SaveByUID(device, _filename, types_lst , id);
        }

        /// <summary>
        /// An exception from any SaveDiffByUID ends the loop for the devices after it and
        /// suppresses OnRecoveryDone.
        /// </summary>
        public void SaveAllDiffByDevTypes()
        {
            using (BackgroundWorker rec_worker = new BackgroundWorker())
            {
                rec_worker.WorkerReportsProgress = false;
                rec_worker.WorkerSupportsCancellation = false;

                rec_worker.DoWork += (sndr, arg) =>
                {
                    Device_t.DevID[] uids = device.GetDeviceUIDs( t_cbnt_ntwrk_dev_type.ALL );

                    foreach (var item in uids)
                    {
                        SaveDiffByUID(item);
                    }
                };

                rec_worker.RunWorkerCompleted += (sndr, arg) =>
                    {
                        if (arg.Error == null && OnRecoveryDone != null)
                            OnRecoveryDone();
                    };

                rec_worker.RunWorkerAsync();

            }
        }

        /// <summary>
        /// Runs synchronously; a null or empty array does nothing. For each ID, the newest file in
        /// its device folder is loaded and then disposed.
        /// </summary>
        public void LoadLastRecoveryPoint(CommClassLib.Device.Device_t.DevID[] _id_arr)
        {
            if (_id_arr != null && _id_arr.Length > 0)
            {
                // The same four types are requested for every ID, whatever its device type.
                List<t_DevSerializeTypes> _types_lst = new List<t_DevSerializeTypes>();
                _types_lst.Add( t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE );
                _types_lst.Add( t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE );
                _types_lst.Add( t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE );
                _types_lst.Add( t_DevSerializeTypes.t_101_SETTINGS );

                foreach (var item in _id_arr)
                {
                    string target_renew_dir = Path.Combine(this.PathToRecoveryFolder, item.DevType.ToString(), item.DevUID.ToString());
                    // The name is empty when the folder is missing or holds no matching file;
                    // isRecoveryFile decides whether loading happens.
                    string last_point_filename = GetLatestRecPointFilename(GetPointsFilenamesFromDir(target_renew_dir));
                    if (RecoveryPoint.isRecoveryFile(last_point_filename))
                    {
                        using (RecoveryPoint _p = new RecoveryPoint(device, last_point_filename))
                        {
                            _p.Load(last_point_filename, _types_lst);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Has an empty body; calling it has no effect.
        /// </summary>
        public void CloseResources()
        {
        }

    }
}
