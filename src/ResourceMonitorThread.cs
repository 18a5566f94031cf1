/*
 * Watches a profile's remote folder on a background thread and reports new items through an
 * EventNotification callback, passing a ResourceMonitorMessage. Start creates the shared
 * AutoResetEvent and launches one worker for the current mode. Shutdown sets a flag and signals
 * that event so a sleeping worker wakes and exits. In watching mode a FileSystemWatcher reports
 * creations and is rebuilt whenever the profile's folder changes. In pulling mode the folder's
 * subdirectories are rescanned every interval and compared with the last scan to raise add and
 * remove events. Start must run before Shutdown, because Shutdown uses the event that Start
 * creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GenericUtilities;

namespace XtracerConsole
{
    public class ResourceMonitorThread
    {
        #region Data Members
        private Thread _thread = null;
        private int _id = -1;
        /// <summary>
        /// Set only by Shutdown and polled by the workers after each wait; nothing here clears it
        /// again.
        /// </summary>
        private bool _shutdown;
        /// <summary>
        /// True while a worker method runs, false once it has returned.
        /// </summary>
        private bool _running;
        private ResourceHelper _resource = null;
        /// <summary>
        /// Milliseconds per wait: the pulling rescan period, the watcher's recheck of its folder,
        /// and the retry delay after a failure.
        /// </summary>
        private int _interval = 3000;
        /// <summary>
        /// Set true by the pulling worker once a folder's first scan has filled _folders; while
        /// false, _scanFolder records subdirectories without raising events.
        /// </summary>
        private bool _initialized;

        private string _monitorType = string.Empty;

        /// <summary>
        /// Subdirectories seen by the last scan, keyed by name; each new scan is compared against
        /// it.
        /// </summary>
        Dictionary<string, DirectoryInfo> _folders = new Dictionary<string, DirectoryInfo>();

        /// <summary>
        /// Callback taking a command and a ResourceMonitorMessage; the commands raised are
        /// "add_folder", "add_file" and "remove_folder". It runs on the worker thread or the
        /// watcher's event thread, not on the thread that set it.
        /// </summary>
        EventNotification _itemsChangedEvent = null;
        /// <summary>
        /// Wakes a waiting worker early; created by Start and set by Shutdown.
        /// </summary>
        AutoResetEvent _signal;

        /// <summary>
        /// Starts as watching; Start chooses the worker from it.
        /// </summary>
        OperatingMode _mode = OperatingMode.watching;
        /// <summary>
        /// Kept in a field so Shutdown can switch off its events from another thread.
        /// </summary>
        FileSystemWatcher _watcher;
        #endregion

        #region Constructors

        /// <summary>
        /// Only the monitor types "tracers" and "services" select a folder in the workers below.
        /// </summary>
        public ResourceMonitorThread(int id, ResourceHelper resource, string monitorType)
        {
            _id = id;
            _resource = resource;
            _monitorType = monitorType;
        }
        #endregion

        #region Properties

        public int ID
        {
            get { return _id; }
        }
        public bool Initialized
        {
            get { return _initialized; }
        }
        public ResourceHelper Resource
        {
            get { return _resource; }
        }
        public string MonitorType
        {
            get { return _monitorType; }
        }
        public EventNotification ItemsChangedEvent
        {
            set { _itemsChangedEvent = value; }
            get { return _itemsChangedEvent; }
        }
        public bool Running
        {
            get { return _running; }
        }
        
        public OperatingMode Mode
        {
            get { return _mode; }
        }
        #endregion

        #region Methods
        #region Public Methods

        /// <summary>
        /// Sets the stop flag before signalling, so the worker sees _shutdown as soon as its wait
        /// ends. In watching mode watcher events are switched off before the wake-up, so no further
        /// creations are reported while the worker unwinds. Shutdown does not wait for the worker;
        /// Running turns false once it has returned.
        /// </summary>
        public void Shutdown()
        {
            _shutdown = true;

            switch (_mode)
            {
                case OperatingMode.pulling:
                    _signal.Set();
                    break;
                case OperatingMode.watching:
                    if (_watcher != null)
                        _watcher.EnableRaisingEvents = false;
                    _signal.Set();
                    break;
            }
        }

        /// <summary>
        /// Creates the signal before the thread, so the worker's first wait has an event to wait
        /// on. An invalid mode starts no thread.
        /// </summary>
        public void Start()
        {
            _signal = new AutoResetEvent(false);
            switch (_mode)
            {
                case OperatingMode.pulling:
                    _thread = new Thread(_runPulling);
                    _thread.Start(this);
                    break;
                case OperatingMode.watching:
                    _thread = new Thread(_runWatching);
                    _thread.Start(this);
                    break;
            }
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Blocks, polling every 100 ms, until the profile has a name or shutdown is requested,
        /// then keeps one FileSystemWatcher on the current folder until shutdown.
        /// </summary>
        private void _runWatching(object obj)
        {
            _initialized = false;
            _running = true;

            while ((_resource.ProfileName.Length == 0) && !_shutdown)
                Thread.Sleep(100);

            if (!_shutdown)
            {
                // Each pass builds a new watcher. An empty or missing folder makes the
                // FileSystemWatcher constructor throw, which lands in the catch and is retried
                // after one interval.
                while (true)
                {
                    bool failed = false;
                    try
                    {
                        string folder = _watchedFolder();
                        using (_watcher = new FileSystemWatcher(folder))
                        {
                            // Only the Created handler acts on events; subdirectories are not
                            // watched, since IncludeSubdirectories keeps its default of false.
                            _watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName |
                               NotifyFilters.Size | NotifyFilters.LastWrite;

                            _watcher.Changed += new
                            FileSystemEventHandler(watcher_Changed);
                            _watcher.Created += new
                            FileSystemEventHandler(watcher_Created);

                            _watcher.EnableRaisingEvents = true;

                            // Each pass waits at most _interval ms. The loop ends on shutdown or
                            // when the profile's folder, read afresh, is no longer the watched one.
                            // The watcher is then disposed and rebuilt on the new folder.
                            do
                            {
                                _signal.WaitOne(_interval);
                                // Clears a signal that arrived after the wait returned, so the
                                // next pass waits a full interval.
                                _signal.Reset();
                            } while (!_shutdown && (folder == _watchedFolder()));

                            // Leaving the using block disposes the watcher. Breaking here ends the
                            // outer loop, while a folder change falls through so a new watcher is
                            // built.
                            if (_shutdown)
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        failed = true;
                    }

                    if (failed)
                    {
                        // After a failure the worker pauses one interval (3000 ms by default)
                        // before retrying, unless shutdown arrives.
                        _signal.WaitOne(_interval);
                        _signal.Reset();
                        if (_shutdown)
                            break;
                    }
                }
            }
            _running = false;
        }
        /// <summary>
        /// The remote folder this monitor type watches for the current profile; empty for an
        /// unknown type.
        /// </summary>
        private string _watchedFolder()
        {
            string folder = string.Empty;
            switch (_monitorType)
            {
                case "tracers":
                    folder = _resource.XESProfileTracerRootRemote;
                    break;
                case "services":
                    folder = _resource.XESProfileServicesRemote;
                    break;
            }
            return folder;
        }
        void watcher_Changed(object sender, FileSystemEventArgs e)
        {
        }
        /// <summary>
        /// Runs on the watcher's event thread. For "tracers" the created name is reported as
        /// "add_folder" at once. For "services" a name ending in ".storing" is reported by its base
        /// name, so "x.dat.storing" gives Data "x.dat".
        /// </summary>
        void watcher_Created(object sender, FileSystemEventArgs e)
        {
            // raised when an item (file or directory) is created
            if (_itemsChangedEvent != null)
            {
                ResourceMonitorMessage msg = new ResourceMonitorMessage(this, e.Name);
                switch (_monitorType)
                {
                    case "tracers":
                        _itemsChangedEvent("add_folder", msg);
                        break;

                    case "services":
                        string dataFile = e.Name;
                        string extension = Path.GetExtension(e.Name);
                        if (extension == ".storing")
                        {
                            dataFile = Path.GetFileNameWithoutExtension(e.Name);
                            msg.Data = dataFile;
                        }
                        // Polls up to 20 times, 250 ms apart (about 5 s at most), while
                        // Utilities.CheckFile returns true for the created path, and stops as soon
                        // as it returns false; "add_file" is raised in either case.
                        for (int i = 0, n = 20; i < n; i++)
                        {
                            string path = Path.Combine(msg.Monitor.Resource.XESProfileServicesRemote, e.Name);
                            if (!Utilities.CheckFile(path))
                                break;
                            Thread.Sleep(250);
                        }
                        _itemsChangedEvent("add_file", msg);
                        break;
                }
            }
        }

        /// <summary>
        /// Each pass waits one interval, exits on shutdown, and skips the scan while no profile is
        /// selected. Any exception from the scan is swallowed, and the next pass tries again.
        /// </summary>
        private void _runPulling(object obj)
        {
            string currentFolder = string.Empty;

            _initialized = false;
            _running = true;
            while (true)
            {
                _signal.WaitOne(_interval);
                _signal.Reset();

                if (_shutdown)
                    break;

                try
                {
                    switch (_monitorType)
                    {
                        case "tracers":
                            if (_resource.ProfileName.Length == 0)
                                break;
                            // A folder different from the last one scanned empties _folders and
                            // clears _initialized, so the next scan seeds silently. For example,
                            // after a switch from folder A to folder B, the subdirectories already
                            // in B raise no "add_folder"; only later changes do.
                            if (currentFolder != _resource.XESProfileTracerRootRemote)
                            {
                                _folders.Clear();
                                _initialized = false;
                            }
                            _scanFolder();
                            // Recorded only after a scan completes, so a failed scan leaves the
                            // old value and the comparison is repeated on the next pass.
                            currentFolder = _resource.XESProfileTracerRootRemote;
                            _initialized = true;
                            break;

                        case "services":
                            if (_resource.ProfileName.Length == 0)
                                break;
                            if (currentFolder != _resource.XESProfileServicesRemote)
                            {
                                _folders.Clear();
                                _initialized = false;
                            }
                            _scanFolder();
                            currentFolder = _resource.XESProfileServicesRemote;
                            _initialized = true;
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
            _running = false;
        }

        /// <summary>
        /// Compares the folder's current subdirectories with _folders. While _initialized is false,
        /// each one is stored with no event. Afterwards a new name is stored and raised as
        /// "add_folder", and a name that has disappeared is raised as "remove_folder"; both carry
        /// the DirectoryInfo as Data.
        /// </summary>
        private void _scanFolder()
        {
            string folder = _resource.XESProfileTracerRootRemote;
            DirectoryInfo dir = new DirectoryInfo(folder);
            DirectoryInfo[] subDirs = dir.GetDirectories();
            // Names present in this scan; a missing key reads back as null, which marks a removed
            // folder.
            Hashtable hash = new Hashtable();

            foreach (DirectoryInfo subDir in subDirs)
            {
                hash[subDir.Name] = true;
                if (_initialized)
                {
                    DirectoryInfo tst = null;
                    if (!_folders.TryGetValue(subDir.Name, out tst))
                    {
                        _folders.Add(subDir.Name, subDir);
                        if (_itemsChangedEvent != null)
                        {
                            ResourceMonitorMessage msg = new ResourceMonitorMessage(this, subDir);
                            _itemsChangedEvent("add_folder", msg);
                        }
                    }
                }
                else
                    _folders.Add(subDir.Name, subDir);
            }

            // Removals are collected and applied after the loop, because _folders cannot change
            // while its Values are being enumerated.
            List<DirectoryInfo> remove = new List<DirectoryInfo>();

            foreach (DirectoryInfo check in _folders.Values)
            {
                if (hash[check.Name] == null)
                {
                    remove.Add(check);
                    if (_itemsChangedEvent != null)
                    {
                        ResourceMonitorMessage msg = new ResourceMonitorMessage(this, check);
                        _itemsChangedEvent("remove_folder", msg);
                    }
                }
            }

            foreach (DirectoryInfo item in remove)
                _folders.Remove(item.Name);
        }
        #endregion
        #endregion
        #region Utility Nested Classes
        /// <summary>
        /// Start launches no worker for invalid.
        /// </summary>
        public enum OperatingMode
        {
            invalid,
            pulling,
            watching,
        }
        #endregion

    }

    /// <summary>
    /// Payload passed with each notification: the monitor that raised it, plus context data, which
    /// is a name string from the watcher or a DirectoryInfo from a scan.
    /// </summary>
    public class ResourceMonitorMessage
    {
        #region Data Members
        ResourceMonitorThread _monitor;
        object _data;  // This may contain various data depending on context
        #endregion

        #region Constructors
        public ResourceMonitorMessage(ResourceMonitorThread monitor, object data)
        {
            _monitor = monitor;
            _data = data;
        }
        #endregion
        #region Properties
        public ResourceMonitorThread Monitor
        {
            get { return _monitor; }
        }
        public object Data
        {
            set { _data = value; }
            get { return _data; }
        }
        #endregion
    }
}
