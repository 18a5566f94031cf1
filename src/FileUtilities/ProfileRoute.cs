/*
 * Turns one route XML node into an object tree: a route holds components, each component holds
 * config, parameters and ports, and each port holds its connectors. Construction runs top-down in
 * one pass. Each constructor reads its own node and builds its children, passing down what they
 * cannot read themselves: the route to its components, and the component id and port name to each
 * connector. Lookups scan lists in order and return the first match or null. After parsing,
 * Latest, X, Y, OffsetApplied and Tag are the only settable properties.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GenericUtilities;

namespace FileUtilities
{
    /// <summary>
    /// One version of a route, read from its &lt;route name version&gt; file.
    /// </summary>
    public class ProfileRouteDetails
    {
        #region Data Members
        private string _name;
        private int _version;
        private bool _latest = false;
        private List<ProfileRouteComponent> _components = new List<ProfileRouteComponent>();
        #endregion

        #region Constructors
        /// <summary>
        /// version is used when the file carries none.
        /// </summary>
        internal ProfileRouteDetails(XmlNode node, int version)
        {
            _name = Utilities.FindValue(node, "name", "");
            _version = Utilities.FindValueNumber(node, "version", version);
            // SelectNodes("component") matches only direct child elements named component, in
            // document order, so Components keeps the file's order.
            foreach (XmlNode n in node.SelectNodes("component"))
            {
                // Each component keeps this route as its back-reference. Components is only
                // complete once this loop ends.
                _components.Add(new ProfileRouteComponent(this, n));
            }
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _name; }
        }
        public int Version
        {
            get { return _version; }
        }
        /// <summary>
        /// True for the highest version of the route's name.
        /// </summary>
        public bool Latest
        {
            get { return _latest; }
            internal set { _latest = value; }
        }
        public List<ProfileRouteComponent> Components
        {
            get { return _components; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Linear scan by Name: with duplicate names the first in file order wins, and an unknown
        /// name gives null.
        /// </summary>
        public ProfileRouteComponent FindComponent(string name)
        {
            foreach (ProfileRouteComponent comp in _components)
            {
                if (comp.Name == name)
                    return comp;
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// A component of a route with its config, parameters and ports.
    /// </summary>
    public class ProfileRouteComponent
    {
        #region Data Members
        /// <summary>
        /// Back-reference to the owning route, set once at construction and never changed.
        /// </summary>
        private ProfileRouteDetails _route;
        private string _id;
        private string _name;
        private string _type;
        private int _x;
        private int _y;
        private bool _commandDriven;
        private bool _outputSupportFilter;
        /// <summary>
        /// Starts false for every freshly parsed component; nothing in this code sets it, so
        /// callers must.
        /// </summary>
        private bool _offsetApplied = false;
        private Dictionary<string, string> _config = new Dictionary<string, string>();
        private Dictionary<string, string> _parameters = new Dictionary<string, string>();
        private List<ProfileRouteComponentPort> _ports = new List<ProfileRouteComponentPort>();
        #endregion

        #region Constructors
        internal ProfileRouteComponent(ProfileRouteDetails route, XmlNode node)
        {
            _route = route;
            _id = Utilities.FindValue(node, "id", "");
            _name = Utilities.FindValue(node, "name", "");
            _type = Utilities.FindValue(node, "type", "");
            // The text is converted by GetNumericValue and then cast to int, which truncates
            // toward zero, e.g. 12.7 becomes 12 and -3.5 becomes -3.
            _x = (int)Utilities.GetNumericValue(Utilities.FindValue(node, "x"));
            _y = (int)Utilities.GetNumericValue(Utilities.FindValue(node, "y"));
            // Only the exact lowercase text "true" sets the flag; "True", "1" or any other value
            // gives false.
            _commandDriven = Utilities.FindValue(node, "commandDriven") == "true";
            _outputSupportFilter = Utilities.FindValue(node, "outputSupportFilter") == "true";
            foreach (XmlNode n in node.SelectNodes("config"))
            {
                // Keyed by the element's name value and holding its inner text. A repeated name
                // overwrites the earlier entry, so the last one in the file wins.
                _config[Utilities.FindValue(n, "name", "")] = n.InnerText;
            }
            foreach (XmlNode n in node.SelectNodes("parameter"))
            {
                _parameters[Utilities.FindValue(n, "name", "")] = n.InnerText;
            }
            foreach (XmlNode n in node.SelectNodes("port"))
            {
                // Ports receive the component id rather than the component, because a connector's
                // From end is built from that id and the port name.
                _ports.Add(new ProfileRouteComponentPort(_id, n));
            }
        }
        #endregion

        #region Properties
        public ProfileRouteDetails Route
        {
            get { return _route; }
        }
        public string ID
        {
            get { return _id; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string Type
        {
            get { return _type; }
        }
        public int X
        {
            get { return _x; }
            set { _x = value; }
        }
        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }
        public bool CommandDriven
        {
            get { return _commandDriven; }
        }
        public bool OutputSupportFilter
        {
            get { return _outputSupportFilter; }
        }
        /// <summary>
        /// Set once the designer has shifted X and Y.
        /// </summary>
        public bool OffsetApplied
        {
            get { return _offsetApplied; }
            set { _offsetApplied = value; }
        }
        public Dictionary<string, string> Config
        {
            get { return _config; }
        }
        public Dictionary<string, string> Parameters
        {
            get { return _parameters; }
        }
        public List<ProfileRouteComponentPort> Ports
        {
            get { return _ports; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The config value, or null when the component has none of that name.
        /// </summary>
        public string GetConfig(string key)
        {
            string value;
            // TryGetValue avoids the KeyNotFoundException the indexer would throw, so callers can
            // test for null instead.
            return _config.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The port a connector end names.
        /// </summary>
        public ProfileRouteComponentPort FindPort(ConnectorEnd end)
        {
            foreach (ProfileRouteComponentPort port in _ports)
            {
                // Matches by name alone, ignoring direction: if an input and an output share a
                // name, the one listed first wins. The two-argument overload also checks the type.
                if (port.Name == end.PortName)
                    return port;
            }
            return null;
        }

        public ProfileRouteComponentPort FindPort(string portName, ProfileRouteComponentPort.PortType type)
        {
            foreach (ProfileRouteComponentPort port in _ports)
            {
                if (port.Name == portName && port.Type == type)
                    return port;
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// An input or output port of a component. Output ports hold the connectors.
    /// </summary>
    public class ProfileRouteComponentPort
    {
        public enum PortType
        {
            input,
            output
        }

        #region Data Members
        private string _name;
        private PortType _type;
        private string _filter;
        private Dictionary<string, ProfileVariableEntry> _parameters = new Dictionary<string, ProfileVariableEntry>();
        private List<ProfileRouteComponentConnector> _connectors = new List<ProfileRouteComponentConnector>();
        #endregion

        #region Constructors
        internal ProfileRouteComponentPort(string compId, XmlNode node)
        {
            _name = Utilities.FindValue(node, "name", "");
            // Only the exact text "input" gives an input port; any other value makes it an output
            // port.
            _type = Utilities.FindValue(node, "type") == "input" ? PortType.input : PortType.output;
            _filter = Utilities.FindValue(node, "filter", "");
            foreach (XmlNode n in node.SelectNodes("parameter"))
            {
                string name = Utilities.FindValue(n, "name", "");
                // Port parameters become ProfileVariableEntry objects keyed by name; a repeated
                // name keeps the last one.
                _parameters[name] = new ProfileVariableEntry(name, n.InnerText);
            }
            foreach (XmlNode n in node.SelectNodes("connector"))
            {
                // Each connector takes this port's name and the owning component id, so its From
                // end is always the port it is listed under.
                _connectors.Add(new ProfileRouteComponentConnector(compId, _name, n));
            }
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _name; }
        }
        public PortType Type
        {
            get { return _type; }
        }
        /// <summary>
        /// The output filter expression, "" when there is none.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }
        public Dictionary<string, ProfileVariableEntry> Parameters
        {
            get { return _parameters; }
        }
        public List<ProfileRouteComponentConnector> Connectors
        {
            get { return _connectors; }
        }
        #endregion
    }

    /// <summary>
    /// A link from an output port to another component's port, with the bend points the
    /// server's editor saved (0, 8 or 16 numbers).
    /// </summary>
    public class ProfileRouteComponentConnector
    {
        #region Data Members
        private string _name;
        private ConnectorEnd _from;
        private ConnectorEnd _to;
        private List<double> _location = new List<double>();
        /// <summary>
        /// Free for other code to attach its own object; parsing leaves it null.
        /// </summary>
        private object _tag = null;
        #endregion

        #region Constructors
        internal ProfileRouteComponentConnector(string compId, string portName, XmlNode node)
        {
            _name = Utilities.FindValue(node, "name", "");
            _from = new ConnectorEnd(compId, portName);
            _to = new ConnectorEnd(Utilities.FindValue(node, "to", ""), Utilities.FindValue(node, "toPort", ""));
            // The location is a comma-separated list. RemoveEmptyEntries drops blanks from doubled
            // or trailing commas, so "10,20,,30," yields three numbers, and an absent location
            // leaves the list empty.
            foreach (string value in Utilities.FindValue(node, "location", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Trim removes spaces around each number, as in "10, 20".
                _location.Add(Utilities.GetNumericValue(value.Trim()));
            }
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _name; }
        }
        public ConnectorEnd From
        {
            get { return _from; }
        }
        public ConnectorEnd To
        {
            get { return _to; }
        }
        public List<double> Location
        {
            get { return _location; }
        }
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        #endregion
    }

    /// <summary>
    /// One end of a connector: a component id and a port name.
    /// </summary>
    public class ConnectorEnd
    {
        #region Data Members
        private string _compId;
        private string _portName;
        #endregion

        #region Constructors
        /// <summary>
        /// The only constructor is internal, so ends are created while connectors are parsed in
        /// this assembly.
        /// </summary>
        internal ConnectorEnd(string compId, string portName)
        {
            _compId = compId;
            _portName = portName;
        }
        #endregion

        #region Properties
        public string CompId
        {
            get { return _compId; }
        }
        public string PortName
        {
            get { return _portName; }
        }
        #endregion
    }
}
