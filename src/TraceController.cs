/*
 * Builds the list of tracer folders for a profile. Remote tracer folders whose local copy is empty
 * are downloaded, every local folder is parsed into a TracerFolderInfo, and each folder is marked
 * Acquired when the given XML configuration node names it. TraceController runs this on a worker
 * thread, either behind a modal wait dialog that starts and cancels it through a command callback,
 * or while the caller blocks for up to five minutes. TracerFolderInfo pairs each data file with
 * its ".properties" file as one TracerFileInfo, which reads the properties and a preview of the
 * data. Results and progress pass between threads through shared fields and AutoResetEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using FileUtilities;
using CommonControls;
using System.IO;
using GenericUtilities;
using System.Threading;
using System.Windows.Forms;

namespace XtracerConsole
{
    public class TraceController
    {
        #region Data Members
        ProfileScanner _scanner;
        ScannerNodeType _snt;
        List<TracerFolderInfo> _tracers = new List<TracerFolderInfo>();
        /// <summary>
        /// Dialog's update callback. It is set, with _control, only on the dialog path, where
        /// progress text goes through Utilities.InvokeWindowsControl.
        /// </summary>
        EventNotification _updateEvent = null;
        Control _control = null;
        Control _container = null;
        Thread _thread = null;
        /// <summary>
        /// Set by the worker when it finishes, releasing a caller blocked on the no-dialog path.
        /// </summary>
        AutoResetEvent _signalFromThread = null;
        AutoResetEvent _signalForDialog = null;
        /// <summary>
        /// Set by the worker when it ends or is cancelled, releasing a "shutdown" command waiting
        /// in _processorEventHandler.
        /// </summary>
        AutoResetEvent _signalToCancel = null;
        /// <summary>
        /// Set by the dialog's "shutdown" command; the worker and LoadTraces check it between
        /// steps.
        /// </summary>
        bool _cancel = false;
        bool _running;
        /// <summary>
        /// Five minutes, or 300000 ms: the longest the no-dialog path blocks before it reads
        /// _result.
        /// </summary>
        int _waitPeriod = 1000 * 60 * 5;
        /// <summary>
        /// Outcome of the last run: -1 not finished, 0 an exception, 1 completed, 2 cancelled.
        /// </summary>
        int _result = -1;
        #endregion

        #region Constructors
        /// <summary>
        /// The node type supplies the Resource whose local and remote tracer roots the worker
        /// reads.
        /// </summary>
        public TraceController(ScannerNodeType snt)
        {
            _snt = snt;
        }
        #endregion

        #region Properties
        public ScannerNodeType NodeType
        {
            get { return _snt; }
        }
        /// <summary>
        /// Listing of trace folders associated with the repository
        /// </summary>
        public List<TracerFolderInfo> Tracers
        {
            get { return _tracers; }
        }
        public bool Cancel
        {
            get { return _cancel; }
        }
        public Control Container
        {
            // Owner window passed to ShowDialog for the wait dialog.
            set { _container = value; }
            get { return _container; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Load the trace folders, if any, associated with the repository.
        /// The query consists of mapping the remote trace file structure to the local
        /// tracer structure.
        /// </summary>
        public bool LoadTracers(object itemKeyNode, string tracerName = null, bool showWait = false)
        {
            // With showWait the call blocks in ShowDialog while the dialog drives the worker
            // through _processorEventHandler, using args as its argument. Otherwise the worker
            // starts here and the caller waits for its signal or the timeout. The method returns
            // true only when _result is 1 at that moment, so a run still going after the timeout
            // reports false.
            object[] args = new object[] { itemKeyNode, tracerName };
            _result = -1;
            // A cancel ends only the load it was given for, so a later load runs again.
            _cancel = false;
            _signalToCancel = new AutoResetEvent(false);
            if (showWait)
            {
                _signalForDialog = new AutoResetEvent(false);
                frmWaitBox dialog = new frmWaitBox();
                _updateEvent = dialog.UpdateEvent;
                _control = dialog;
                dialog.ProcessorEvent = _processorEventHandler;
                dialog.Argument = args;
                dialog.ShowDialog(_container);
            }
            else
            {
                _signalFromThread = new AutoResetEvent(false);
                _thread = new Thread(_run);
                _thread.Start(args);
                _signalFromThread.WaitOne(_waitPeriod);
            }
            if (_result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Command callback called by the wait dialog. "start" launches the worker with the
        /// dialog's argument, and "shutdown" requests cancel and then blocks until the worker sets
        /// _signalToCancel. Every command returns true.
        /// </summary>
        private object _processorEventHandler(object cmd, object data)
        {
            switch ((string)cmd)
            {
                case "start":
                    _thread = new Thread(_run);
                    _thread.Start(data);
                    break;
                case "shutdown":
                    _cancel = true;
                    _signalToCancel.WaitOne();
                    break;
            }
            return true;
        }
        /// <summary>
        /// Step one lists the remote tracer folders (all of them, or those matching tracerName as a
        /// search pattern) and copies each one whose local folder is empty. Step two parses every
        /// local folder. Cancel is checked between steps; a cancel returns at once with _result 2
        /// and skips the signals and messages sent at the end.
        /// </summary>
        private void _run(object args)
        {
            _running = true;
            object[] argsAsObjects = null;
            object itemKeyNode = null;
            string tracerName = null;
            _result = -1;
            try
            {
                argsAsObjects = (object[])args;
                itemKeyNode = argsAsObjects[0];
                tracerName = (string)argsAsObjects[1];
                XmlNode ikn = itemKeyNode as XmlNode;
                DirectoryInfo diTracersRootRemote = new DirectoryInfo(_snt.Resource.XESProfileTracerRootRemote);
                if (_cancelHandler())
                    return;

                DirectoryInfo[] remoteTracerFolders = null;
                if (tracerName == null)
                    remoteTracerFolders = diTracersRootRemote.GetDirectories();
                else
                    remoteTracerFolders = diTracersRootRemote.GetDirectories(tracerName);

                // Plural example: one folder gives "1 remote folder identified", and three give "3
                // remote folders identified".
                if (_control != null)
                    Utilities.InvokeWindowsControl(_control, _updateEvent, "update", string.Format("downloading:\r\n{0} remote folder{1} identified", remoteTracerFolders.Length, remoteTracerFolders.Length == 1 ? "" : "s"));

                foreach (DirectoryInfo diTRemote in remoteTracerFolders)
                {
                    if (_cancelHandler())
                        return;
                    string pathTLocal = Path.Combine(_snt.Resource.XESProfileTracerRootLocal, diTRemote.Name, "temp.tmp");

                    // Only an empty local folder is filled, so a folder already downloaded is not
                    // copied again here.
                    if (Utilities.IsDirectoryEmpty(Path.Combine(_snt.Resource.XESProfileTracerRootLocal, diTRemote.Name)))
                    {
                        Utilities.CheckFolders(pathTLocal);
                        FileInfo[] files = diTRemote.GetFiles();
                        foreach (FileInfo fi in files)
                        {
                            string localFilePath = Path.Combine(_snt.Resource.XESProfileTracerRootLocal, diTRemote.Name, fi.Name);
                            Utilities.CopyFile(fi.FullName, localFilePath, true);
                            // The local copy takes the remote write time, which TracerFileInfo
                            // later exposes as FileDateTime.
                            File.SetLastWriteTime(localFilePath, fi.LastWriteTime);
                            if (_control != null)
                                Utilities.InvokeWindowsControl(_control, _updateEvent, "update", string.Format("downloading:\r\n{0} --> DONE", fi.Name));

                        }
                    }
                }
                if (_cancelHandler())
                    return;

                DirectoryInfo diTracersRootLocal = new DirectoryInfo(_snt.Resource.XESProfileTracerRootLocal);
                if (_cancelHandler())
                    return;

                DirectoryInfo[] localTracerFolders = null;
                if (tracerName == null)
                    localTracerFolders = diTracersRootLocal.GetDirectories();
                else
                    localTracerFolders = diTracersRootLocal.GetDirectories(tracerName);

                if (_control != null)
                    Utilities.InvokeWindowsControl(_control, _updateEvent, "update", string.Format("parsing:\r\n{0} local folder{1} identified", localTracerFolders.Length, localTracerFolders.Length == 1 ? "" : "s"));
                foreach (DirectoryInfo tLocal in localTracerFolders)
                {
                    if (_cancelHandler())
                        return;

                    // The folder is added before its traces are parsed, so a cancel during
                    // LoadTraces still leaves it in Tracers. Each run appends to _tracers without
                    // clearing it.
                    TracerFolderInfo tracerInfo = new TracerFolderInfo(tLocal, this);
                    _tracers.Add(tracerInfo);
                    tracerInfo.LoadTraces();

                    if (_cancelHandler())
                        return;

                    if (_control != null)
                    {
                        string text;
                        // The progress text describes the folder by its first file in name order.
                        if (tracerInfo.ListOfFiles.Count > 0)
                        {
                            TracerFileInfo tif = tracerInfo.ListOfFiles[0];

                            text = string.Format("parsing: {0} -- {1} trace{2}\r\n  route: {3}\r\n   from:  {4}.{5}\r\n   to:    {6}"
                            , tLocal.Name
                            , tracerInfo.ListOfFiles.Count
                            , tracerInfo.ListOfFiles.Count == 1 ? "" : "s"
                            , tif.RouteName
                            , tif.SourceComponentName
                            , tif.SourcePortName
                            , tif.TargetComponentName
                            );
                        }
                        else
                            text = string.Format("parsing: {0}", tLocal.Name);

                        Utilities.InvokeWindowsControl(_control, _updateEvent, "update", text);
                    }

                    // Acquired is decided only when an XmlNode was passed; otherwise it stays
                    // false.
                    if (ikn != null)
                    {
                        XmlNode servicesNode = null;
                        // A folder counts as acquired when the configuration node has a tracer
                        // property whose folderName equals the folder name. The name is quoted
                        // with '"', which a Windows folder name cannot hold, so an apostrophe in it is kept.
                        XmlNode tracerNode = ikn.SelectSingleNode(string.Format("property[@name='tracer'][folderName=\"{0}\"]", tLocal.Name));
                        if ((tracerNode == null) && tLocal.Name.EndsWith("]"))
                        {
                            //
                            // Strategy for gracefully dealing with tracer folders which  
                            // are named by (routeVersion)...(routeName)[markerNumber]
                            //
                            int index = tLocal.Name.IndexOf("[");
                            // Example: in "abc[17]" the first '[' is at index 3, so Substring(4, 7
                            // - 2 - 3) gives "17". The tracer node is then looked up by that
                            // marker, and its services text, if present, fills the folder's
                            // Services.
                            if (index != -1)
                            {
                                // Extract the marker number from the folder name
                                string marker = tLocal.Name.Substring(index + 1, tLocal.Name.Length - 2 - index);

                                // Look for the defined marker number that matches this folder name
                                tracerNode = ikn.SelectSingleNode(string.Format("property[@name='tracer'][marker='{0}']", marker));
                                servicesNode = ikn.SelectSingleNode(string.Format("property[@name='tracer'][marker='{0}']/services", marker));
                                if (servicesNode != null)
                                {
                                    tracerInfo.SetServices(servicesNode.InnerText);
                                }
                            }
                        }
                        if (tracerNode != null)
                        {
                            tracerInfo.Acquired = true;
                        }
                    }
                }
                // Reached only when every folder has been processed without a cancel.
                _result = 1;
            }
            catch (Exception)
            {
                // Any exception, such as a missing root folder making GetDirectories throw, ends
                // the run with _result 0. Folders parsed before the exception stay in Tracers.
                _result = 0;
            }
            if (_signalFromThread != null)
                _signalFromThread.Set();
            // The dialog is sent a last "update" and then "finished" with _result; after a cancel,
            // neither message is sent.
            if (!_cancel)
            {
                if (_control != null)
                    Utilities.InvokeWindowsControl(_control, _updateEvent, "update", "finished");
                if (_control != null)
                    Utilities.InvokeWindowsControl(_control, _updateEvent, "finished", _result);
            }
            if (_signalToCancel != null)
                _signalToCancel.Set();
            _running = false;
        }
        /// <summary>
        /// Polled between steps. On cancel it records _result 2 and releases the waiting "shutdown"
        /// command before the worker returns.
        /// </summary>
        private bool _cancelHandler()
        {
            if (_cancel)
            {
                _result = 2;
                _running = false;
                if (_signalToCancel != null)
                    _signalToCancel.Set();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Recomputes Acquired for every loaded folder by the folderName rule alone; the marker
        /// lookup from _run is not repeated here. When no node is given it returns false and
        /// changes nothing.
        /// </summary>
        public bool RefreshStatus(object itemKeyNode)
        {
            XmlNode ikn = itemKeyNode as XmlNode;
            if (itemKeyNode != null)
            {
                foreach (TracerFolderInfo tracerInfo in _tracers)
                {
                    XmlNode tracerNode = ikn.SelectSingleNode(string.Format("property[@name='tracer'][folderName=\"{0}\"]", tracerInfo.Folder.Name));
                    if (tracerNode != null)
                    {
                        tracerInfo.Acquired = true;
                    }
                    else
                        tracerInfo.Acquired = false;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
    /// <summary>
    /// One tracer folder: its parsed trace files, plus the services the configuration names for it.
    /// </summary>
    public class TracerFolderInfo
    {
        #region Data Members
        private TraceController _controller;
        private DirectoryInfo _folder;
        /// <summary>
        /// Lookup by data file name, used to attach a ".properties" file to the entry made for its
        /// data file.
        /// </summary>
        Dictionary<string, TracerFileInfo> _files;
        private string _folderName;
        private bool _acquired;
        private List<TracerFileInfo> _listOfFiles = new List<TracerFileInfo>();
        Dictionary<string, TracerServiceInfo> _serviceFileNames = new Dictionary<string, TracerServiceInfo>();
        #endregion

        #region Constructors
        public TracerFolderInfo(DirectoryInfo folder, TraceController controller)
        {
            _controller = controller;
            _folder = folder;
            _folderName = folder.Name;

        }
        #endregion
        #region Properties
        /// <summary>
        /// The trace folder's name, not a full path
        /// </summary>
        public string FolderName
        {
            get { return _folderName; }
        }
        public DirectoryInfo Folder
        {
            get { return _folder; }
        }
        public TraceController Controller
        {
            get { return _controller; }
        }
        /// <summary>
        /// The parsed listing of trace files.  Calling LoadTraces will 
        /// parse and list the traces associated with the current folder
        /// </summary>
        public List<TracerFileInfo> ListOfFiles
        {
            get { return _listOfFiles; }
        }
        public bool Acquired
        {
            set { _acquired = value; }
            get { return _acquired; }
        }

        /// <summary>
        /// Returns a list of Service (Component) names and version numbers that were used to fulfill the required route.
        /// </summary>
        public Dictionary<string, TracerServiceInfo> Services
        {
            get { return _serviceFileNames; }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Parses a list separated by ';'. An item such as "svcA_[3]" gives name "svcA", version 3
        /// and FileName "svcA_[3]", while "svcB" keeps version -1. A name already present keeps its
        /// first entry. A version that is not a number makes int.Parse throw FormatException.
        /// </summary>
        public void SetServices(string txt)
        {
            string[] parts = txt.Split(';');
            foreach (string item in parts)
            {
                string itemLabel = item;
                int version = -1;
                int idx = item.IndexOf("_[");
                if (idx != -1)
                {
                    itemLabel = item.Substring(0, idx);
                    int idxVersion = item.IndexOf("]", idx);
                    if (idxVersion != -1)
                    {
                        string str = item.Substring(idx + 2, idxVersion - idx - 2);
                        version = int.Parse(str);
                    }
                }
                TracerServiceInfo tst = null;
                if (!_serviceFileNames.TryGetValue(itemLabel, out tst))
                {
                    TracerServiceInfo tsi = new TracerServiceInfo();
                    tsi.Name = itemLabel;
                    tsi.Version = version;
                    tsi.FileName = item;
                    _serviceFileNames.Add(itemLabel, tsi);
                }
            }
        }
        /// <summary>
        /// Drops a "_[" suffix, or failing that a " [" suffix, so "svcA [3]" looks up "svcA". With
        /// version -1 the lookup is by name alone; otherwise name and version must both match.
        /// Returns null when nothing matches.
        /// </summary>
        public TracerServiceInfo FindService(string serviceName, int version = -1)
        {
            int idx = serviceName.IndexOf("_[");
            if (idx == -1)
                idx = serviceName.IndexOf(" [");
            if (idx != -1)
            { 
                serviceName = serviceName.Substring(0, idx);
            }
            if (version == -1)
            {
                TracerServiceInfo svc = null;
                if (_serviceFileNames.TryGetValue(serviceName, out svc))
                    return svc;
            }
            else
            {
                foreach (TracerServiceInfo tsi in _serviceFileNames.Values)
                {
                    if (tsi.Name == serviceName && tsi.Version == version)
                        return tsi;
                }
            }
            return null;
        }
        /// <summary>
        /// Scan the trace folder and parse the associated contents.
        /// </summary>
        public bool LoadTraces()
        {
            // Rebuilds both collections from scratch, so a second call replaces earlier results.
            // Returns false, with a partial list, once the controller is cancelled.
            _listOfFiles = new List<TracerFileInfo>();
            _files = new Dictionary<string, TracerFileInfo>();
            // Files are met in name order, so a data file always comes before its ".properties".
            FileInfo[] localFiles = _folder.GetFiles();
            Array.Sort(localFiles, _compareNames);
            foreach (FileInfo fileInfo in localFiles)
            {
                if (_controller.Cancel)
                    return false;

                TracerFileInfo localTracerFileInfo = null;
                if (!fileInfo.Name.EndsWith(".properties"))
                {
                    localTracerFileInfo = new TracerFileInfo(this);
                    localTracerFileInfo.DataFile = fileInfo;

                    _listOfFiles.Add(localTracerFileInfo);

                    _files.Add(localTracerFileInfo.FileName, localTracerFileInfo);

                }
                else
                {
                    // Pairs "x.txt.properties" with the entry for "x.txt", because only the
                    // ".properties" extension is removed. A properties file with no data file gets
                    // its own entry, with no DataFile.
                    string baseName = Path.GetFileNameWithoutExtension(fileInfo.Name);
                    if (!_files.TryGetValue(baseName, out localTracerFileInfo))
                    {
                        localTracerFileInfo = new TracerFileInfo(this);
                        _listOfFiles.Add(localTracerFileInfo);
                        _files.Add(baseName, localTracerFileInfo);
                    }
                    localTracerFileInfo.PropFile = fileInfo;
                }

                // Called after each file. For an entry whose properties file has not been met yet
                // it returns false at once; the files are read when the ".properties" file
                // arrives.
                localTracerFileInfo.LoadProperties();

            }
            return true;
        }
        /// <summary>
        /// Ordinal comparison ignoring case, so "x.txt" sorts before "x.txt.properties" because it
        /// is a prefix of it.
        /// </summary>
        private static int _compareNames(FileInfo a, FileInfo b)
        {
            return StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name);
        }
        /// <summary>
        /// Returns the first file with that route name, or the first file of all when name is null,
        /// or null if none matches.
        /// </summary>
        public TracerFileInfo FindTraceByRouteName(string name, int version = -1)
        {
            foreach (TracerFileInfo tfi in _listOfFiles)
            {
                if (name == null)
                    return tfi;
                if (tfi.RouteName == name)
                    return tfi;
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Name, version (-1 when none was given) and full item text of one service entry built by
    /// SetServices.
    /// </summary>
    public class TracerServiceInfo
    {
        private string _name = string.Empty;
        private string _fileName = string.Empty;
        private int _version = -1;

        #region Constructors
        public TracerServiceInfo()
        {
        }
        #endregion
        #region Properties
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public int Version
        {
            set { _version = value; }
            get { return _version; }
        }
        public string FileName
        {
            set { _fileName = value; }
            get { return _fileName; }
        }
        #endregion
    }
    /// <summary>
    /// One trace: a data file and its optional ".properties" file, with the route name, property
    /// pairs and data preview that LoadProperties reads.
    /// </summary>
    public class TracerFileInfo
    {
        #region Data Members
        private long _fileSize = 0;
        private DateTime _fileDateTime;
        private string _fileName = string.Empty;
        private string _data = string.Empty;
        private FileInfo _dataFile = null;
        private FileInfo _propFile = null;
        private string _routeName = string.Empty;
        private string _sourceComponentName = string.Empty;
        private string _sourcePortName = string.Empty;
        private string _targetComponentName = string.Empty;
        private int _sequence = -1;
        private Dictionary<string, string> _properties = new Dictionary<string, string>();
        private TracerFolderInfo _folder;
        #endregion
        #region Constructors
        public TracerFileInfo(TracerFolderInfo folder)
        {
            _folder = folder;
        }
        #endregion
        #region Properties
        /// <summary>
        /// The TracerFolderInfo object containing this object.
        /// </summary>
        public TracerFolderInfo Folder
        {
            get { return _folder; }
        }

        /// <summary>
        /// Gets or Sets the FileInfo object to be associated with this object.
        /// Setting the FileInfo object will also update the underlying file name
        /// and file date/time members.
        /// </summary>
        public FileInfo DataFile
        {
            get
            {
                return (_dataFile);
            }
            set
            {
                _dataFile = value;
                // Copies the name, size and write time only when a file is given; setting null
                // leaves the earlier values.
                if (_dataFile != null)
                {
                    _fileName = _dataFile.Name;
                    _fileSize = _dataFile.Length;
                    _fileDateTime = _dataFile.LastWriteTime;
                }
            }
        }
        /// <summary>
        /// Gets and Sets the properties file that is associated with this object.
        /// </summary>
        public FileInfo PropFile
        {
            get
            {
                return (_propFile);
            }
            set
            {
                _propFile = value;
            }
        }
        /// <summary>
        /// Gets the name of the data file
        /// </summary>
        public string FileName
        {
            get
            {
                return (_fileName);
            }

        }
        public long FileSize
        {
            get { return _fileSize; }
        }
        public DateTime FileDateTime
        {
            get { return _fileDateTime; }
        }
        /// <summary>
        /// Name of the route for the trace
        /// </summary>
        public string RouteName
        {
            get
            {
                return _routeName;
            }
        }
        public int Sequence
        {
            set { _sequence = value; }
            get { return _sequence; }
        }
        /// <summary>
        /// Name of the component that triggered the action
        /// </summary>
        public string SourceComponentName
        {
            set { _sourceComponentName = value; }
            get { return _sourceComponentName; }
        }
        /// <summary>
        /// Name of the port on the component that triggered the action
        /// </summary>
        public string SourcePortName
        {
            set { _sourcePortName = value; }
            get { return _sourcePortName; }
        }
        /// <summary>
        /// Name of the component that is the target of the route
        /// </summary>
        public string TargetComponentName
        {
            set { _targetComponentName = value; }
            get { return _targetComponentName; }
        }
        public Dictionary<string, string> Properties
        {
            get { return _properties; }
        }
        public string Data
        {
            get { return _data; }
        }
        public string FindProperty(string key)
        {
            string ret = null;
            if (_properties.TryGetValue(key, out ret))
                return ret;

            return null;
        }
        /// <summary>
        /// Needs both files, and returns false without reading anything when either one is missing.
        /// </summary>
        public bool LoadProperties()
        {
            if (_propFile == null)
                return false;

            if (_dataFile == null)
                return false;

            using (StreamReader sr = new StreamReader(_propFile.FullName))
            {
                String line;
                Hashtable hash = new Hashtable();
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                        continue;
                    string propName = string.Empty;
                    string propValue = string.Empty;
                    // A line starting with '#' is a header line, and only its "XESRouteName" value
                    // is kept, as RouteName. Blank header lines, the two header titles and lines
                    // without '=' are skipped. The value is the text between the first and the
                    // second '='.
                    if (line.StartsWith("#"))
                    {
                        line = line.Substring(1);
                        if ((line.Trim().Length == 0) ||
                            line.IndexOf("Exchange headers:") != -1 ||
                            line.IndexOf("Message Headers:") != -1)
                            continue;
                        if (line.IndexOf("=") == -1)
                            continue;
                        string[] parts = line.Split(new char[] { '=' });
                        propName = parts[0].Trim();
                        propValue = parts[1].Trim();

                        if (propName == "XESRouteName")
                        {
                            _routeName = propValue;
                        }
                    }
                    else
                    {
                        // Other lines become properties only when they hold exactly one '=';
                        // "a=b=c", for example, splits into three parts and is dropped. A repeated
                        // name keeps its first value.
                        string[] parts = line.Split(new char[] { '=' });
                        if (parts.Length == 2)
                        {
                            propName = parts[0].Trim();
                            propValue = parts[1].Trim();
                            bool addToDictionary = false;
                            // The Hashtable returns null for a name not seen before.
                            if (hash[propName] == null)
                            {
                                hash[propName] = propValue;
                                addToDictionary = true;
                            }

                            if (addToDictionary)
                                _properties.Add(propName, propValue);
                        }
                    }
                }
                sr.Close();
            }

            // Preview limit in characters. A file under 1000 bytes is read whole; a larger one
            // yields at most its first 1000 characters, so a 5000-byte file gives 1000 characters.
            int size = 1000;
            using (StreamReader sr = new StreamReader(_dataFile.FullName))
            {
                if (_fileSize < size)
                    _data = sr.ReadToEnd();
                else
                {
                    char[] buf = new char[size];
                    int n = sr.Read(buf, 0, size);
                    _data = new String(buf, 0, n);
                }
                sr.Close();
            }
            return true;
        }
        #endregion
    }
}
