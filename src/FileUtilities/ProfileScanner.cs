using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using GenericUtilities;

namespace FileUtilities
{
    /// <summary>
    /// Reads one profile of the server: its environment files and its route (service) files,
    /// copied first from the remote profile folder to the local one.
    /// </summary>
    public class ProfileScanner
    {
        #region Data Members
        private UserInfo _userInfo;
        private int _id;
        private bool _formatHTML;
        private bool _includeComponents;
        private bool _includeComponentDetails;
        private bool _includeComponentPortParameters;
        private bool _includeComponentRelations;
        private bool _generateReport;
        private List<ProfileRouteDetails> _routes = new List<ProfileRouteDetails>();
        private List<ProfileVariableEntry> _variables = new List<ProfileVariableEntry>();
        private SymbolTable _serverEnvironmentVariables = new SymbolTable();
        private SymbolTable _profileEnvironmentVariables = new SymbolTable();
        /// <summary>
        /// Route name of each scanned file, by file path.
        /// </summary>
        private Dictionary<string, string> _fileRoutes = new Dictionary<string, string>();
        private static readonly Regex _variablePattern = new Regex(@"\$\{([^}]+)\}");
        #endregion

        #region Constructors
        public ProfileScanner(UserInfo userInfo, int id)
        {
            _userInfo = userInfo;
            _id = id;
        }
        #endregion

        #region Properties
        public ResourceHelper Resource
        {
            get { return _userInfo.Resource; }
        }
        public int ID
        {
            get { return _id; }
        }
        public bool FormatHTML
        {
            set { _formatHTML = value; }
        }
        public bool IncludeComponents
        {
            set { _includeComponents = value; }
        }
        public bool IncludeComponentDetails
        {
            set { _includeComponentDetails = value; }
        }
        public bool IncludeComponentPortParameters
        {
            set { _includeComponentPortParameters = value; }
        }
        public bool IncludeComponentRelations
        {
            set { _includeComponentRelations = value; }
        }
        public bool GenerateReport
        {
            set { _generateReport = value; }
        }
        public List<ProfileRouteDetails> Routes
        {
            get { return _routes; }
        }
        public List<ProfileVariableEntry> Variables
        {
            get { return _variables; }
        }
        public SymbolTable ServerEnvironmentVariables
        {
            get { return _serverEnvironmentVariables; }
        }
        public SymbolTable ProfileEnvironmentVariables
        {
            get { return _profileEnvironmentVariables; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies the profile's environment.properties and services/*.xml to the local profile
        /// folder, then reads the environment files and every local route file.
        /// </summary>
        public void ScanProfile()
        {
            ResourceHelper resource = Resource;
            string profileLocal = Path.Combine(resource.XESProfilesLocal, resource.ProfileName);
            _copyFiles(Path.Combine(resource.XESProfilesRemote, resource.ProfileName), profileLocal, "environment.properties");
            _copyFiles(resource.XESProfileServicesRemote, resource.XESProfileServicesLocal, "*.xml");

            _serverEnvironmentVariables.Load(Path.Combine(resource.XESRoot, "environment.properties"));
            _profileEnvironmentVariables.Load(Path.Combine(profileLocal, "environment.properties"));

            if (Directory.Exists(resource.XESProfileServicesLocal))
            {
                string[] files = Directory.GetFiles(resource.XESProfileServicesLocal, "*.xml");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    ScanService(file, -1, false);
                    UpdateLatest(file);
                }
            }
        }

        /// <summary>
        /// Reads one route file of the local services folder (".xml" is added to a name without
        /// it; a file missing locally is copied from the remote services folder) and adds the
        /// route and its variables. version is used when the file carries none; flag is not used.
        /// </summary>
        public void ScanService(string xmlFile, int version, bool flag)
        {
            string file = _xmlPath(xmlFile);
            if (!File.Exists(file))
            {
                Utilities.CopyFile(Path.Combine(Resource.XESProfileServicesRemote, Path.GetFileName(file)), file, false);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            ProfileRouteDetails route = new ProfileRouteDetails(doc.DocumentElement, version);
            _routes.Add(route);
            _fileRoutes[file] = route.Name;

            // Each ${name} in a config or parameter value belongs to the component holding it,
            // or to the route when it sits outside any component.
            foreach (XmlNode node in doc.SelectNodes("//config|//parameter"))
            {
                XmlNode compNode = node.SelectSingleNode("ancestor::component");
                ProfileRouteComponent comp = null;
                if (compNode != null)
                {
                    string id = Utilities.FindValue(compNode, "id", "");
                    foreach (ProfileRouteComponent c in route.Components)
                    {
                        if (c.ID == id)
                        {
                            comp = c;
                            break;
                        }
                    }
                }
                foreach (Match m in _variablePattern.Matches(node.InnerText))
                {
                    _addVariable(m.Groups[1].Value, comp == null ? (object)route : comp, comp == null ? route.Name : comp.Name);
                }
            }
        }

        /// <summary>
        /// Marks the highest version of the route read from xmlFile as the latest.
        /// </summary>
        public void UpdateLatest(string xmlFile)
        {
            string name = _fileRoutes[_xmlPath(xmlFile)];
            ProfileRouteDetails latest = null;
            foreach (ProfileRouteDetails route in _routes)
            {
                if (route.Name == name)
                {
                    route.Latest = false;
                    if (latest == null || route.Version > latest.Version)
                    {
                        latest = route;
                    }
                }
            }
            latest.Latest = true;
        }

        /// <summary>
        /// Finds a route by name ("Name", "Name [n]" or "Name_[n]") and version. Version -1 takes
        /// the suffix's version when there is one, else the latest. Null when none matches.
        /// </summary>
        public ProfileRouteDetails FindRoute(string routeName, int version)
        {
            int idx = routeName.IndexOf("_[");
            if (idx == -1)
            {
                idx = routeName.IndexOf(" [");
            }
            if (idx != -1)
            {
                int suffixVersion;
                int end = routeName.IndexOf("]", idx);
                if (version == -1 && end != -1 && int.TryParse(routeName.Substring(idx + 2, end - idx - 2), out suffixVersion))
                {
                    version = suffixVersion;
                }
                routeName = routeName.Substring(0, idx);
            }
            foreach (ProfileRouteDetails route in _routes)
            {
                if (route.Name == routeName && (version == -1 ? route.Latest : route.Version == version))
                    return route;
            }
            return null;
        }

        /// <summary>
        /// The text between the first startToken and the next endToken after it; "" when either
        /// is missing.
        /// </summary>
        public string GetEmbeddedValue(string text, string startToken, string endToken)
        {
            int start = text.IndexOf(startToken);
            if (start == -1)
            {
                return "";
            }
            start += startToken.Length;
            int end = text.IndexOf(endToken, start);
            return end == -1 ? "" : text.Substring(start, end - start);
        }

        private void _addVariable(string name, object owner, string ownerName)
        {
            ProfileVariableEntry entry = null;
            foreach (ProfileVariableEntry v in _variables)
            {
                if (v.ItemName == name)
                {
                    entry = v;
                    break;
                }
            }
            if (entry == null)
            {
                // The profile's value comes first, then the server's, then the environment's.
                string value = (string)_profileEnvironmentVariables.Symbols[name];
                if (value == null)
                    value = (string)_serverEnvironmentVariables.Symbols[name];
                if (value == null)
                    value = Environment.GetEnvironmentVariable(name);
                if (value == null)
                    value = "";
                entry = new ProfileVariableEntry(name, value);
                _variables.Add(entry);
            }
            foreach (ProfileVariableHandler h in entry.Owners)
            {
                if (h.VarHandler == owner)
                    return;
            }
            entry.Owners.Add(new ProfileVariableHandler(owner, ownerName));
        }

        private static void _copyFiles(string sourceFolder, string destFolder, string pattern)
        {
            if (Directory.Exists(sourceFolder))
            {
                foreach (string file in Directory.GetFiles(sourceFolder, pattern))
                {
                    Utilities.CopyFile(file, Path.Combine(destFolder, Path.GetFileName(file)), true);
                }
            }
        }

        private static string _xmlPath(string xmlFile)
        {
            return xmlFile.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? xmlFile : xmlFile + ".xml";
        }
        #endregion
    }
}
