/*
 * Holds the editor state of one diagram node: its ShapeNode, its class description, a property
 * table built from that class, and several XML text fragments. The Condition, CommonVariables,
 * PortVariables and Script setters wrap plain text in a gridData element, while OutputPorts is
 * stored as given.
 */
using System;
using System.Collections;
using MindFusion.Diagramming;

namespace XtracerConsole
{
	public class NodeInfo
	{
		private ShapeNode	_parent = null;
		private	ClassInfo	_classInfo = null;
		private NodeProps	_nodeProps = null;

		private Hashtable	_map = new Hashtable();
		private bool		_debuggerOn = false;
		private string		_name = string.Empty;
		private string		_conditionXmlText = string.Empty;
		private string		_outputXmlText = string.Empty;
		private string		_commonVariables = string.Empty;
		private string		_portVariables = string.Empty;
		private string		_script = string.Empty;

		/// <summary>
		/// With this constructor the class info and property table stay null, so Class returns an
		/// empty string and Properties returns null.
		/// </summary>
		public NodeInfo() {}

		public NodeInfo(ClassInfo info)
		{
			_classInfo = info;
			_nodeProps = new NodeProps(_classInfo);
		}

		public string Class
		{
			get 
			{
				if (_classInfo == null)
					return string.Empty;
				return _classInfo.Name;
			}
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public ShapeNode Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public ClassInfo ClassInfo
		{
			get { return _classInfo; }
		}

		public NodeProps Properties
		{
			get { return _nodeProps; }
		}

		public bool DebuggerOn
		{
			get { return _debuggerOn; }
			set { _debuggerOn = value; }
		}

		public string Condition
		{
			get { return _conditionXmlText; }
			set 
			{
				// Text is wrapped only if "<gridData" appears nowhere in it; for example "x > 1"
				// becomes <gridData header="when" details="condition" format="oneLine">x >
				// 1</gridData>. A null value throws at IndexOf.
				if (value.IndexOf("<gridData") == -1)
				{
					_conditionXmlText = string.Format("<gridData header=\"when\" details=\"condition\" format=\"oneLine\">{0}</gridData>", value);
				}
				else
				{
					_conditionXmlText = value;
				}
			}
		}

		public string OutputPorts
		{
			get { return _outputXmlText; }
			set { _outputXmlText = value; }
		}

		public string CommonVariables
		{
			get { return _commonVariables; }
			set 
			{
				// Same rule as Condition with the varList header; PortVariables uses the same
				// markup.
				if (value.IndexOf("<gridData") == -1)
				{
					_commonVariables = string.Format("<gridData header=\"varList\" details=\"variable\" format=\"oneLine\">{0}</gridData>", value);
				}
				else
				{
					_commonVariables = value;
				}
			}
		}

		public string PortVariables
		{
			get { return _portVariables; }
			set 
			{
				if (value.IndexOf("<gridData") == -1)
				{
					_portVariables = string.Format("<gridData header=\"varList\" details=\"variable\" format=\"oneLine\">{0}</gridData>", value);
				}
				else
				{
					_portVariables = value;
				}
			}
		}


		public string Script
		{
			get { return _script; }
			set 
			{
				if (value.IndexOf("<gridData") == -1)
				{
					// Script text gets the script header and line details.
					_script = string.Format("<gridData header=\"script\" details=\"line\" format=\"oneLine\">{0}</gridData>", value);
				}
				else
				{
					_script = value;
				}
			}
		}
	}
}
