using System.Collections.Generic;
using System.IO;

namespace GenericUtilities
{
    /// <summary>
    /// The server a connection points at.
    /// </summary>
    public class ServerInfo
    {
        #region Data Members
        private string _type = string.Empty;
        private string _ipAddress;
        #endregion

        #region Constructors
        public ServerInfo(string ipAddress)
        {
            _ipAddress = ipAddress;
        }
        #endregion

        #region Properties
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public string IpAddress
        {
            get { return _ipAddress; }
        }
        #endregion
    }

    /// <summary>
    /// A named connection to a server.
    /// </summary>
    public class ConnectionInfo
    {
        #region Data Members
        private string _aliasName;
        private ServerInfo _server;
        #endregion

        #region Constructors
        public ConnectionInfo(string aliasName, ServerInfo server)
        {
            _aliasName = aliasName;
            _server = server;
        }
        #endregion

        #region Properties
        public string AliasName
        {
            get { return _aliasName; }
        }
        public ServerInfo Server
        {
            get { return _server; }
        }
        #endregion
    }

    /// <summary>
    /// The folders of the server share (remote root R) and of the user's copies (local root L)
    /// for the connection and the current profile.
    /// </summary>
    public class ResourceHelper
    {
        #region Data Members
        private UserPreferences _preferences;
        private ConnectionInfo _connInfo;
        private string _rootRemote;
        private string _rootLocal;
        private string _profileName = string.Empty;
        #endregion

        #region Constructors
        public ResourceHelper(UserPreferences preferences)
        {
            _preferences = preferences;
            _connInfo = new ConnectionInfo(_preference("alias"), new ServerInfo(_preference("serverAddress")));
            _rootRemote = _preference("remoteRootFolder");
            _rootLocal = _preference("localRootFolder");
        }
        #endregion

        #region Properties
        public ConnectionInfo ConnInfo
        {
            get { return _connInfo; }
        }
        public string RootFolderRemote
        {
            get { return _rootRemote; }
        }
        public string RootFolderLocal
        {
            get { return _rootLocal; }
        }
        /// <summary>
        /// R/XEServer, or "" when R is not set.
        /// </summary>
        public string XESRoot
        {
            get { return _rootRemote.Length == 0 ? "" : Path.Combine(_rootRemote, "XEServer"); }
        }
        /// <summary>
        /// The profiles folder relative to a root.
        /// </summary>
        public string XESProfiles
        {
            get { return Path.Combine("XEServer", "profiles"); }
        }
        public string XESProfilesRemote
        {
            get { return Path.Combine(_rootRemote, XESProfiles); }
        }
        /// <summary>
        /// Under the mapLocalProfiles folder when set, else under L.
        /// </summary>
        public string XESProfilesLocal
        {
            get { return BuildPathEx(true, "mapLocalProfiles", XESProfiles); }
        }
        public string XESProfileServicesRemote
        {
            get { return Path.Combine(XESProfilesRemote, _profileName, "services"); }
        }
        public string XESProfileServicesLocal
        {
            get { return Path.Combine(XESProfilesLocal, _profileName, "services"); }
        }
        public string XESProfileTracerRootRemote
        {
            get { return Path.Combine(XESProfilesRemote, _profileName, "tracers"); }
        }
        public string XESProfileTracerRootLocal
        {
            get { return Path.Combine(XESProfilesLocal, _profileName, "tracers"); }
        }
        public string ProfileName
        {
            get { return _profileName; }
            set { _profileName = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Joins parts under the folder named by the preference mapName when it is set, else under
        /// L (local) or R (remote).
        /// </summary>
        public string BuildPathEx(bool local, string mapName, params string[] parts)
        {
            string root = _preference(mapName);
            if (root.Length == 0)
            {
                root = local ? _rootLocal : _rootRemote;
            }
            List<string> all = new List<string>();
            all.Add(root);
            all.AddRange(parts);
            return Path.Combine(all.ToArray());
        }

        /// <summary>
        /// A preference with its ${...} symbols resolved.
        /// </summary>
        private string _preference(string key)
        {
            return Utilities.TranslateText(_preferences[key], false, false);
        }
        #endregion
    }
}
