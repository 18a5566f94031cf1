/*
 * Reads a project XML file that names a designer file, an app-server objects file, system and user
 * class-definition files and display options, then builds lookup tables of class definitions and
 * either loads the app-server objects document or starts an empty one. CreateObject turns a
 * diagram shape, whose Tag holds a NodeInfo, into an executable XML element under the objects
 * root. FindObject does the reverse: it looks up that element by the shape's text and rebuilds a
 * NodeInfo. SaveObjects writes the objects document and Save writes the project settings.
 * RecreateObjects must run before CreateObject, because only it sets the root that new elements
 * are appended to. ClassInfo parses one class definition's property list into PropertySpec
 * entries, kept both in order and by name.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using GenericUtilities;
using MindFusion.Diagramming;

namespace XtracerConsole
{
	/// <summary>
	/// This class represents a project we are currently working on. It specifies
	/// the location in file system that we have to load information 
	/// from and where to save.
	/// </summary>
	public class ProjectConfig
	{
		/// <summary>
		/// File paths read by Open; each stays empty until the project file supplies it.
		/// </summary>
		private string							_designerFileName = string.Empty;
		private string							_appServerFileName = string.Empty;
		private string							_systemTypesFileName = string.Empty;
		private string							_userTypesFileName = string.Empty;
		private string							_projectFileName = string.Empty;
		private string							_projectName = string.Empty;

		private XmlHelper						_projectDoc = null;
		/// <summary>
		/// Four tables filled by _loadClassesInfo, keyed by class name and by numeric id; system
		/// and user classes are kept apart, and a later class with the same key replaces the
		/// earlier one.
		/// </summary>
		private Hashtable						_systemClassesByName = new Hashtable();
		private Hashtable						_systemClassesByID = new Hashtable();
		private Hashtable						_userClassesByName = new Hashtable();
		private Hashtable						_userClassesByID = new Hashtable();
		/// <summary>
		/// Document of executable objects; replaced wholesale by RecreateObjects and written by
		/// SaveObjects.
		/// </summary>
		private XmlDocument						_nodesDoc = null;
		private XmlDocument						_classesDoc = null;
		/// <summary>
		/// Root element that CreateObject appends to; only RecreateObjects assigns it.
		/// </summary>
		private XmlNode							_nodes = null;
		/// <summary>
		/// Set when the app-server file is missing or fails to load, meaning the objects document
		/// was started empty.
		/// </summary>
		private bool							_needToReload = false;
		private int								_linkIndex = 0;
		private bool							_scrollByLine = false;
		/// <summary>
		/// Kept at 1 unless the project file turns line scrolling on.
		/// </summary>
		private int								_scrollByLineValue = 1;
		private bool							_debuggingEnabled = false;
		/// <summary>
		/// The bool returned by Open is dropped here, so a failed load shows only through the state
		/// Open left behind.
		/// </summary>
		public ProjectConfig(string fileName)
		{
			_projectFileName = fileName;
			Open();
		}

		public string Name
		{
			get
			{
				return _projectName;
			}
			set
			{
				_projectName = value;
			}
		}

		public string AppServerFileName
		{
			get
			{
				return _appServerFileName;
			}
			set
			{
				_appServerFileName = value;
			}
		}
		public string DesignerFileName
		{
			get
			{
				return _designerFileName;
			}
			set
			{
				_designerFileName = value;
			}
		}
		public bool NeedToReload
		{
			get
			{
				return _needToReload;
			}
			set 
			{
				_needToReload = value;
			}
		}
		public bool ScrollByLine
		{
			get
			{
				return _scrollByLine;
			}
			set
			{
				_scrollByLine = value;
			}
		}
		public int ScrollByLineValue
		{
			get
			{
				return _scrollByLineValue;
			}
			set
			{
				_scrollByLineValue = value;
			}
		}
		/// <summary>
		/// Read-only; only Open sets it, from options/debugging.
		/// </summary>
		public bool Debugging
		{
			get
			{
				return _debuggingEnabled;
			}
		}

		/// <summary>
		/// Returns true once the class definitions and the objects document are ready. Returns
		/// false if the system types file is missing or if any exception is thrown, because the
		/// outer catch swallows everything.
		/// </summary>
		public bool Open()
		{
			_projectDoc = new XmlHelper();
			
			try
			{
				_projectDoc.Load(_projectFileName);

				XmlNode projNode = _projectDoc.XML.SelectSingleNode("//project");
				
				_designerFileName = _projectDoc.GetStringValue(projNode, "files/designerFile", true);
				_appServerFileName = _projectDoc.GetStringValue(projNode, "files/appServerFile", true);
				_systemTypesFileName = _projectDoc.GetStringValue(projNode, "files/systemTypes", false);
				_userTypesFileName = _projectDoc.GetStringValue(projNode, "files/userTypes", false);
				_scrollByLine = _projectDoc.GetBooleanAttr(projNode, "options/scrollControl", "byLine", false, false);

				if (_scrollByLine)
				{
					// The step value is read only when byLine is true, and the numeric result is
					// cast to int.
					_scrollByLineValue = (int)_projectDoc.GetNumericAttr(projNode, "options/scrollControl", "value", 1, false);
				}
				_debuggingEnabled = _projectDoc.GetBooleanValue(projNode, "options/debugging", false);

				_nodesDoc = new XmlDocument();
				// With no resolver, external DTDs and entities are not fetched while loading.
				_nodesDoc.XmlResolver = null;

				// Only the system class file is required; the user class file is loaded only when
				// it exists.
				if (!File.Exists(_systemTypesFileName))
				{
					MessageBox.Show("Can't locate system classes definitions file", "Configuration error", MessageBoxButtons.OK);
					return false;
				}
				
				_loadClassesInfo(true);
				
				if (File.Exists(_userTypesFileName))
				{
					_loadClassesInfo(false);
				}

				// A bad or missing objects file does not make Open fail; it falls back to an empty
				// objects document.
				if (File.Exists(_appServerFileName))
				{
					try
					{
						_nodesDoc.Load(_appServerFileName);
						_needToReload = false;
					}
					catch(System.Exception)
					{
						_needToReload = true;
					}
				}
				else
				{
					_needToReload = true;
				}

				if (_needToReload)
				{
					RecreateObjects();
				}
				return true;
			}
			catch(System.Exception)
			{
			}
			return false;
		}
		public void Save()
		{
			// The settings Open read are written back first, so changes made through the setters
			// are kept.
			XmlNode projNode = _projectDoc.XML.SelectSingleNode("//project");
			// SelectSingleNode returns null when an element is absent, so both files elements must
			// exist in the project document; the scrollControl element is optional.
			projNode.SelectSingleNode("files/designerFile").InnerText = _designerFileName;
			projNode.SelectSingleNode("files/appServerFile").InnerText = _appServerFileName;
			XmlElement scroll = (XmlElement)projNode.SelectSingleNode("options/scrollControl");
			if (scroll != null)
			{
				scroll.SetAttribute("byLine", _scrollByLine ? "true" : "false");
				scroll.SetAttribute("value", _scrollByLineValue.ToString());
			}
			_projectDoc.XML.Save(_projectFileName);
		}
		public void SaveAs(string newFileName)
		{
		}
		/// <summary>
		/// Only the names are reset; the loaded documents, class tables and type file paths stay as
		/// they were.
		/// </summary>
		public void Clear()
		{
			_appServerFileName = string.Empty;
			_designerFileName = string.Empty;
			_projectFileName = string.Empty;
			_projectName = string.Empty;
		}

		/// <summary>
		/// With no app-server name set, one is derived from the designer file: C:\proj\flow.dgr
		/// gives C:\proj\flow.xml. If both names are empty, the save is given an empty path.
		/// </summary>
		public void SaveObjects()
		{
			if ((_appServerFileName.Length == 0) && (_designerFileName.Length > 0))
			{
				string path = Path.GetDirectoryName(_designerFileName);
				string name = Path.GetFileNameWithoutExtension(_designerFileName);

				_appServerFileName = Path.Combine(path, string.Format("{0}.xml", name));
			}
			
			_nodesDoc.Save(_appServerFileName);
		}
		/// <summary>
		/// Discards every object built so far and resets the root that CreateObject appends to.
		/// </summary>
		public void RecreateObjects()
		{
			_nodesDoc = new XmlDocument();
			_nodesDoc.LoadXml("<objects></objects>");
			_nodes = _nodesDoc.SelectSingleNode("/objects");
		}
		/// <summary>
		/// Branches on the NodeInfo class: Decision becomes a decision element, Rule a rules
		/// element, and anything else an object element with properties and output ports. Every
		/// branch then gets its incoming anchors and is appended to the root.
		/// </summary>
		public void CreateObject(DiagramNode dn)
		{
			ShapeNode shape = (ShapeNode)dn;
			NodeInfo node = (NodeInfo)shape.Tag;
			if (node == null)
			{
				MessageBox.Show(string.Format("Diagram node '{0}' is not associated with executable objects", shape.Text), "Node error", MessageBoxButtons.OK);
				return;
			}

			XmlNode obj = null;
			bool isDecisionNode = node.Class == "Decision";

			// Replace special node with appropriate executable node
			if(isDecisionNode) 
			{
				obj = _nodesDoc.CreateNode(XmlNodeType.Element, "decision", "");

				_addAttribute(obj, "name", node.Name);

				// The empty default has no gridData root, so the when lookup finds nothing and no
				// when, then or otherwise elements are written. The default is also stored back
				// into node.Condition.
				if (node.Condition.Length == 0)
				{
					node.Condition = "<when/>";
				}
				XmlDocument d = new XmlDocument();
				d.LoadXml(node.Condition);
				XmlNode n = d.SelectSingleNode("/gridData/when");
				if (n != null)
				{
					XmlNode cond = _addNode(obj, "when", "");
					
					cond.InnerXml = n.InnerXml;
					
					// Process list of outgoing links and add them
					string s = string.Empty;
					// Unlabeled links alternate starting from Yes. A labeled link uses its text,
					// and any label other than Yes becomes otherwise. For links unlabeled,
					// unlabeled and "No", the result is then, otherwise, otherwise. After a label
					// such as "Maybe", the next unlabeled link gets Yes.
					foreach (DiagramLink dl in shape.OutgoingLinks)
					{
						ShapeNode destination = (ShapeNode)dl.Destination;
						if (dl.Text.Length == 0)
						{
							if (s.Length == 0)
							{
								s = "Yes";
							}
							else
							{
								s = (s == "Yes") ? "No" : "Yes";
							}
						}
						else
						{
							s = dl.Text;
						}

						XmlNode link = _addNode(obj, (s == "Yes") ? "then" : "otherwise", "");
						XmlNode targets = _addNode(link, "targets", "");
						XmlNode target = _addNode(targets, "target", "");
						_addAttribute(target, "name", destination.Text);
					}
				}
				
				// CommonVariables and Script hold gridData XML. For a decision, their inner
				// content goes directly under the decision element.
				if (node.CommonVariables.Length > 0)
				{
					XmlDocument cd = new XmlDocument();
					cd.LoadXml(node.CommonVariables);
					XmlNode cn = cd.SelectSingleNode("/gridData/varList");
					if (cn != null)
					{
						XmlNode varlist = _addNode(obj, "varList", "");
						varlist.InnerXml = cn.InnerXml;
					}
				}

				if (node.Script.Length > 0)
				{
					XmlDocument cd = new XmlDocument();
					cd.LoadXml(node.Script);
					XmlNode cn = cd.SelectSingleNode("/gridData/script");
					if (cn != null)
					{
						XmlNode script = _addNode(obj, "script", "");
						script.InnerXml = cn.InnerXml;
					}
				}
			}
			else if (node.Class == "Rule")
			{
				// Written the way FindObject looks rules up.
				obj = _nodesDoc.CreateNode(XmlNodeType.Element, "rules", "");
				_addAttribute(obj, "name", node.Name);
			}
			else
			{
				obj = _nodesDoc.CreateNode(XmlNodeType.Element, "object", "");
				_addAttribute(obj, "class", node.Class);

				XmlNode properties = _addNode(obj, "properties", "");
				_addNode(properties, "name", node.Name);
				
				// Enumerate properties of the current object
				List<PropertySpec> props = node.ClassInfo.GetProperties();
				foreach (PropertySpec p in props)
				{
					object oval = node.Properties[p.Name];
					// A null value, or a type matched by none of the branches below, is written as
					// empty text.
					string val = string.Empty;

					if (oval is string)
					{
						val = (string)oval;
					}
					else if (oval is int)
					{
						int tmp = (int)oval;
						val = tmp.ToString();
					}
					else if (oval is long)
					{
						long tmp = (long)oval;
						val = tmp.ToString();
					}
					else if (oval is bool)
					{
						bool tmp = (bool)oval;
						val = tmp.ToString();
					}
					else if (oval is DateTime)
					{
						DateTime tmp = (DateTime)oval;
						// Both parts follow the current culture and are joined with a space.
						val = tmp.ToShortDateString() + " " + tmp.ToLongTimeString();
					}
					else if (oval is NodePropComboBox)
					{
						val = ((NodePropComboBox)oval).Value;
					}
					// The element is named after the property, so every property name must be a
					// valid XML element name.
					_addNode(properties, p.Name, val);
				}
				
				if (node.CommonVariables.Length > 0)
				{
					XmlDocument cd = new XmlDocument();
					cd.LoadXml(node.CommonVariables);
					XmlNode cn = cd.SelectSingleNode("/gridData/varList");
					if (cn != null)
					{
						// For ordinary objects the variable list is placed under properties, not
						// directly under the object.
						XmlNode varlist = _addNode(properties, "varList", "");
						varlist.InnerXml = cn.InnerXml;
					}
				}

				if (node.Script.Length > 0)
				{
					XmlDocument cd = new XmlDocument();
					cd.LoadXml(node.Script);
					XmlNode cn = cd.SelectSingleNode("/gridData/script");
					if (cn != null)
					{
						XmlNode script = _addNode(obj, "script", "");
						script.InnerXml = cn.InnerXml;
					}
				}

				// Each output element from the OutputPorts XML becomes one output child named
				// after the port.
				if (node.OutputPorts.Length > 0)
				{
					XmlDocument d = new XmlDocument();

					d.LoadXml(node.OutputPorts);
					XmlNodeList nl = d.SelectNodes("/outputPorts/output");
					if (nl != null)
					{
						foreach(XmlNode n in nl)
						{
							string s = Utilities.FindValue(n, "name");
							// Process list of outgoing links and add them. Make sure 
							// to emit links with labels equal to output name
							
							XmlNode outp = _addNode(obj, "output", "");
							_addAttribute(outp, "name", s);
							
							// The first outgoing anchor whose AnchorInfo name matches the port
							// supplies id, anchorId and style; if none matches, these attributes
							// are left out. Every outgoing anchor is expected to carry an
							// AnchorInfo in its Tag.
							foreach (AnchorPoint ap in shape.AnchorPattern.Points)
							{
								if (ap.AllowOutgoing)
								{
									AnchorInfo ai = (AnchorInfo)ap.Tag;
									if (ai.Name == s)
									{
										_addAttribute(outp, "id", ai.ID.ToString());
										_addAttribute(outp, "anchorId", ai.AnchorId.ToString());
										_addAttribute(outp, "style", ai.Style);
										break;
									}
								}
							}

							if (n.InnerXml.Length > 0)
							{
								// Process port descriptor
								XmlDocument portDoc = new XmlDocument();
								// The port is parsed as its own document, so the // queries below
								// search only within this port.
								portDoc.LoadXml(n.OuterXml);
								
								// Check for whether there is a decision associated
								// with this port

								XmlNode portWhen = portDoc.SelectSingleNode("//gridData/when");
								if (portWhen != null)
								{
									// Process list of outgoing links and add them
									XmlNode cond = _addNode(outp, "decision", "");
									XmlNode ccond = _addNode(cond, "when", "");
									
									ccond.InnerXml = portWhen.InnerXml;

									XmlNode pn = null;
									// Only links whose AnchorInfo name equals the port name become
									// targets. The targets element is created on the first match,
									// so a port with no matching link gets none. Targets are
									// written only when the port has a condition.
									foreach (DiagramLink dl in shape.OutgoingLinks)
									{
										AnchorInfo ai = (AnchorInfo)dl.Tag;
										if (ai.Name == s)
										{
											if (pn == null)
											{
												pn = _addNode(outp, "targets", "");
											}
											XmlNode target = _addNode(pn, "target", "");
											_addAttribute(target, "name", ((ShapeNode)dl.Destination).Text);
										}
									}
								}
								
								// Process object's variable list
								XmlNode ovar = portDoc.SelectSingleNode("//gridData/varList");
								if (ovar != null)
								{
									XmlNode varlist = _addNode(outp, "varList", "");
									varlist.InnerXml = ovar.InnerXml;
								}

								XmlNode os = portDoc.SelectSingleNode("//gridData/script");
								if (os != null)
								{
									XmlNode script = _addNode(outp, "script", "");
									script.InnerXml = os.InnerXml;
								}
							}
						}
					}
				}
			}
			// Process input anchors of diagram node
			foreach(AnchorPoint ap in shape.AnchorPattern.Points)
			{
				if (ap.AllowIncoming)
				{
					XmlNode input = _addNode(obj, "input", "");
					AnchorInfo ai = (AnchorInfo)ap.Tag;
					_addAttribute(input, "name", ai.Name);
					_addAttribute(input, "id", ai.ID.ToString());
					_addAttribute(input, "anchorId", ai.AnchorId.ToString());
					_addAttribute(input, "style", ai.Style);
				}
			}
			
			_nodes.AppendChild(obj);
		}
		/// <summary>
		/// Searches object elements by properties/name, then decision, distributor and rules
		/// elements by name attribute, and the first match wins. The class is looked up among
		/// system classes only. Returns null when nothing matches or the class is unknown.
		/// </summary>
		public NodeInfo FindObject(DiagramNode dn)
		{
			ShapeNode shape = (ShapeNode)dn;
			string className = string.Empty;
			XmlNode n = _nodesDoc.SelectSingleNode(string.Format("/objects/object[properties/name=\"{0}\"]", shape.Text));
			if (n == null)
			{
				n = _nodesDoc.SelectSingleNode(string.Format("/objects/decision[@name=\"{0}\"]", shape.Text));
				if (n != null)
				{
					className = "Decision";
				}
				else
				{
					n = _nodesDoc.SelectSingleNode(string.Format("/objects/distributor[@name=\"{0}\"]", shape.Text));
					if (n != null)
					{
						className = "Distributor";
					}
					else
					{
						n = _nodesDoc.SelectSingleNode(string.Format("/objects/rules[@name=\"{0}\"]", shape.Text));
						if (n != null)
						{
							className = "Rules";
						}
					}
				}
			}
			else
			{
				className = Utilities.FindValue(n, "class");
			}

			if (n != null && className.Length > 0)
			{
				ClassInfo ci = FindClassInfo(className, true);
				if (ci != null)
				{
					NodeInfo ni = new NodeInfo(ci);
					ni.Name = shape.Text;

					// The condition is rebuilt by joining the stored when, then and otherwise
					// elements, without the gridData wrapper that CreateObject reads.
					if (className == "Decision")
					{
						string s = string.Empty;
						XmlNode when = n.SelectSingleNode("when");
						if (when != null)
						{
							s += when.OuterXml;
						}
						XmlNode then = n.SelectSingleNode("then");
						if (then != null)
						{
							s += then.OuterXml;
						}
						XmlNode other = n.SelectSingleNode("otherwise");
						if (other != null)
						{
							s += other.OuterXml;
						}
						ni.Condition = s;
						
						XmlNode vl = n.SelectSingleNode("varList");
						if (vl != null)
						{
							ni.CommonVariables = vl.OuterXml;
						}
						XmlNode sc = n.SelectSingleNode("script");
						if (sc != null)
						{
							ni.Script = sc.OuterXml;
						}
					}
					else if (!(className == "Distributor") && !(className == "Rules"))
					{
						XmlNodeList nl = n.SelectNodes("properties/*");
						foreach (XmlNode xn in nl)
						{
							if (xn.Name == "varList")
							{
								ni.CommonVariables = xn.OuterXml;
							}
							else if (xn.Name != "name")
							{
								// For List-typed properties, an existing NodePropComboBox has its
								// Value set in place instead of being replaced; the stored text is
								// dropped if the current value is some other type.
								PropertySpec p = ci[xn.Name];
								if (p.TypeName == "List")
								{
									object oval = ni.Properties[xn.Name];
									
									if (oval is NodePropComboBox)
									{
										NodePropComboBox npc = (NodePropComboBox)ni.Properties[xn.Name];
										npc.Value = xn.InnerText;
									}
								}
								else
								{
									ni.Properties[xn.Name] = xn.InnerText;
								}
							}
						}

						XmlNode scriptNode = n.SelectSingleNode("script");
						if (scriptNode != null)
						{
							ni.Script = scriptNode.OuterXml;
						}

						// Ports with a condition, variables or a script are rebuilt from just
						// those parts plus the name. Ports with none of these are copied whole,
						// anchor attributes included.
						string s = "<outputPorts>";
						nl = n.SelectNodes("output");
						foreach (XmlNode xn in nl)
						{
							XmlNode op = xn.SelectSingleNode("decision/when");
							XmlNode ov = xn.SelectSingleNode("varList");
							XmlNode os = xn.SelectSingleNode("script");
							if (op != null || ov != null || os != null)
							{
								s += "<output name=\"";
								s += Utilities.FindValue(xn, "name");
								s += "\">";
								// The scratch NodeInfo only passes each part through its setter
								// before it is appended.
								NodeInfo tmp = new NodeInfo();
								if (op != null)
								{
									tmp.Condition = op.OuterXml;
									s += tmp.Condition;
								}
								if (ov != null)
								{
									tmp.PortVariables = ov.OuterXml;
									s += tmp.PortVariables;
								}
								if (os != null)
								{
									tmp.Script = os.OuterXml;
									s += tmp.Script;
								}
								s += "</output>";
							}
							else
							{
								s += xn.OuterXml;
							}
						}
						s += "</outputPorts>";
						ni.OutputPorts = s;
					}
					return ni;
				}
			}
			return null;
		}
		/// <summary>
		/// Finds the input or output child whose anchorId equals i, trying object elements first
		/// and then decisions. Missing id or anchorId attributes are read as 0.
		/// </summary>
		public AnchorInfo FindObjectAnchor(DiagramNode dn, int i, bool incoming)
		{
			ShapeNode shape = (ShapeNode)dn;
			XmlNode n = _nodesDoc.SelectSingleNode(string.Format("/objects/object[properties/name=\"{0}\"]/{1}[@anchorId=\"{2}\"]", shape.Text, incoming ? "input" : "output", i.ToString()));
			if (n == null)
			{
				n = _nodesDoc.SelectSingleNode(string.Format("/objects/decision[@name=\"{0}\"]/{1}[@anchorId=\"{2}\"]", shape.Text, (incoming ? "input" : "output"), i.ToString()));
			}
			if (n != null)
			{
				return new AnchorInfo(Utilities.FindValue(n, "style"), 
					Utilities.FindValueNumber(n, "id", 0), 
					Utilities.FindValueNumber(n, "anchorId", 0), incoming, Utilities.FindValue(n, "name"));
			}
			return null;
		}
		/// <summary>
		/// Hashtable returns null for an unknown key, so an unknown name yields null.
		/// </summary>
		public ClassInfo FindClassInfo(string name, bool system)
		{
			return system ? (ClassInfo)_systemClassesByName[name] : (ClassInfo)_userClassesByName[name];
		}
		
		public ClassInfo FindClassInfo(int id, bool system)
		{
			// Keys are boxed ints, as stored by _loadClassesInfo, so an int id finds its entry.
			return system ? (ClassInfo)_systemClassesByID[id] : (ClassInfo)_userClassesByID[id];
		}

		/// <summary>
		/// Attributes and elements are created by _nodesDoc because a node from another document
		/// cannot be appended to its elements.
		/// </summary>
		private void _addAttribute(XmlNode n, string name, string value)
		{
			XmlAttribute a = _nodesDoc.CreateAttribute(name);
			a.Value = value;
			n.Attributes.Append(a);
		}

		private XmlNode _addNode(XmlNode n, string name, string value)
		{
			XmlNode nn = _nodesDoc.CreateNode(XmlNodeType.Element, name, "");
			nn.InnerText = value;
			n.AppendChild(nn);
			return nn;
		}
		/// <summary>
		/// Replaces spaces and adds a prefix: "Send Mail" becomes "node_Send_Mail".
		/// </summary>
		private string _createNodeName(string text)
		{
			string tmp = text.Replace(' ', '_');
			return string.Format("node_{0}", tmp);
		}

		// Load class definitions
		private bool _loadClassesInfo(bool system)
		{
			// _classesDoc is replaced on each call. Load errors are not caught here and reach
			// Open's catch.
			_classesDoc = new XmlDocument();
			_classesDoc.XmlResolver = null;
			_classesDoc.Load(system ? _systemTypesFileName : _userTypesFileName);

			XmlNodeList nl = _classesDoc.SelectNodes("/classes/class");
			foreach(XmlNode n in nl)
			{
				string name = Utilities.FindValue(n, "name");
				// A class without an id is keyed under 0, and a missing connectors value counts as
				// both.
				int id = Utilities.FindValueNumber(n, "id", 0);
				string ctitle = Utilities.FindValue(n, "title", "");
				string cver = Utilities.FindValue(n, "version", "");
				string ctype = Utilities.FindValue(n, "type", "");
				string conn = Utilities.FindValue(n, "connectors", "both");
				XmlNode np = n.SelectSingleNode("properties");
				
				ClassInfo ci = new ClassInfo(name, id, ctitle, cver, ctype, conn, np);

				if (system)
				{
					_systemClassesByName[name] = ci;
					_systemClassesByID[id] = ci;
				}
				else
				{
					_userClassesByName[name] = ci;
					_userClassesByID[id] = ci;
				}
			}
			// Returns true whenever no exception was thrown.
			return true;
		}
	}
	
	/// <summary>
	/// This class holds information about class of executable body either 
	/// loaded from file or loaded from diagram node 'Tag'
	/// </summary>
	public class ClassInfo
	{
		public enum ConnectorsAllowed
		{
			/// <summary>
			/// inbound is 1, so outbound and both follow as 2 and 3.
			/// </summary>
			invalid = 0,
			inbound = 1,
			outbound,
			both
		};

		private string							_name = string.Empty;
		private int								_id = 0;
		private string							_title = string.Empty;
		private string							_version = string.Empty;
		private string							_type = string.Empty;
		private ConnectorsAllowed				_connectors = ConnectorsAllowed.both;
		private XmlNode							_props = null;
		
		private List<PropertySpec>				_list = new List<PropertySpec>();
		private Hashtable						_map = new System.Collections.Hashtable();

		public ClassInfo(string name, int id, string title, string version, string type, string conn, XmlNode props)
		{
			_name = name;
			_id = id;
			_title = title;
			_version = version;
			_type = type;
			_props = props;
						
			// Only "in", "out" and "both" are recognised; any other text, such as "none", gives
			// inbound rather than the field's default of both.
			if (conn == "in")
			{
				_connectors = ConnectorsAllowed.inbound;
			}
			else if (conn == "out")
			{
				_connectors = ConnectorsAllowed.outbound;
			}
			else if (conn == "both")
			{
				_connectors = ConnectorsAllowed.both;
			}
			else 
			{
				_connectors = ConnectorsAllowed.inbound;
			}

			// Parsing starts only if at least one property element exists, but then every child
			// node is read as a property, whatever its name.
			if ((_props != null) && (_props.ChildNodes.Count > 0))
			{
				XmlNodeList nl = _props.SelectNodes("property");
				if (nl.Count > 0)
				{
					foreach(XmlNode n in _props.ChildNodes)
					{
						string pname = Utilities.FindValue(n, "name");
						string ptype = Utilities.FindValue(n, "type");
						string choice = Utilities.FindValue(n, "choice");
						string readOnly = Utilities.FindValue(n, "readOnly");
						string desc = Utilities.FindValue(n, "description");

						// "list" maps to List and "password" maps to string; other types pass
						// through unchanged, and OriginalType keeps the source value.
						string s = ptype;
						
						if (ptype == "list")
						{
							s = "List";
						}
						else if (ptype == "password")
						{
							s = "string";
						}

						PropertySpec ps = new PropertySpec(pname, s);
						ps.OriginalType = ptype;
						ps.Description = desc;
						List<Attribute> values = new List<Attribute>();
						
						// Any non-null readOnly value, whatever its text, makes the property
						// read-only.
						values.Add((readOnly == null) ? (System.ComponentModel.ReadOnlyAttribute.No) : (System.ComponentModel.ReadOnlyAttribute.Yes));
						if (ptype == "password")
						{
							values.Add(System.ComponentModel.PasswordPropertyTextAttribute.Yes);
						}
						Attribute[] atts = new Attribute[values.Count];
						int ind = 0;
						foreach(Attribute a in values)
						{
							atts[ind++] = a;
						}
						ps.Attributes = atts;
						if (s == "List")
						{
							// "Low|Medium|High" gives three choices.
							string[] choices = choice.Split('|');
							ps.Choices = choices;
						}
						_list.Add(ps);
						
						// With duplicate names, the list keeps both entries while the map keeps
						// the last.
						_map[pname] = ps;
					}
				}
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}
		public int ID
		{
			get
			{
				return _id;
			}
		}
		public string Title
		{
			get
			{
				return _title;
			}
		}
		public string Version
		{
			get
			{
				return _version;
			}
		}
		public string Type
		{
			get
			{
				return _type;
			}
		}
		/// <summary>
		/// Returns the internal list itself, so changes made by callers change this class.
		/// </summary>
		public List<PropertySpec> GetProperties()
		{
			return _list;
		}
		public ConnectorsAllowed Connectors
		{
			get
			{
				return _connectors;
			}
		}

		/// <summary>
		/// Returns null for a name the class does not define.
		/// </summary>
		public PropertySpec this[String name] 
		{
			get 
			{
				return (PropertySpec)_map[name];
			}
		}
	}
}
