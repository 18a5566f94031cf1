/*
 * Data holders that link diagram-library objects (AnchorPattern, Shape, ShapeNode) to the tracer's
 * own objects (files, profile routes, components, tree nodes). Node bundles an anchor pattern, a
 * template shape and an image, and it takes its type name from that image. FileNodeConnector and
 * ShapeNodeEx tie a diagram ShapeNode to a route component, the first one also to a file.
 * AnchorInfo describes one anchor point's style, ids, position and direction. ScannerNodeType tags
 * a tree entry with a kind, a name and optional links to a TreeNode and a TraceController.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using GenericUtilities;
using FileUtilities;
using MindFusion.Diagramming;


namespace XtracerConsole
{
	#region class Node
	public class Node
	{
		private AnchorPattern _anchor = null;
		private Shape _template = null;
		private CustomImage _image = null;

		public Node(AnchorPattern anchor, Shape template, CustomImage img)
		{
			_anchor = anchor;
			_template = template;
			_image = img;
		}

		public AnchorPattern Anchor
		{
			get { return _anchor; }
			set { _anchor = value; }
		}

		public Shape Template
		{
			get { return (_template); }
		}

		/// <summary>
		/// Reads CompType from the stored image without a null check, so a Node built with a null
		/// image throws on read.
		/// </summary>
		public string NodeType
		{
			get { return (_image.CompType); }
		}

		public CustomImage Image
		{
			get { return (_image); }
		}
	}
	#endregion

	#region class FileNodeConnector
	//===============================================================================
	/// <summary>
	/// this class represent a connector file-node
	/// </summary>
	public class FileNodeConnector
	{
		/// <summary>
		/// All four references are set by the constructor. Only Node can be replaced afterwards,
		/// through its setter.
		/// </summary>
		private TracerFileInfo _tfi = null;
		private ShapeNode _node = null;
		private ProfileRouteDetails _route = null;
		private ProfileRouteComponent _comp = null;

		public FileNodeConnector(TracerFileInfo tfi, ShapeNode node, ProfileRouteDetails route, ProfileRouteComponent comp)
		{
			_tfi = tfi;
			_node = node;
			_route = route;
			_comp = comp;
		}

		public TracerFileInfo File
		{
			get { return (_tfi); }
		}

		public ShapeNode Node
		{
			get { return (_node); }
			set { _node = value; }
		}

		public ProfileRouteDetails Route
		{
			get { return (_route); }
		}

		public ProfileRouteComponent Component
		{
			get { return (_comp); }
		}
	}
	#endregion

	#region class ShapeNodeEx
	//===============================================================================
	public class ShapeNodeEx
	{
		private ShapeNode _shape = null;
		private Node _node = null;
		private ProfileRouteComponent _component = null;
		/// <summary>
		/// The id is supplied by the caller and is read-only afterwards. Nothing here checks that
		/// it is unique.
		/// </summary>
		string _id = string.Empty;

		public ShapeNodeEx(string id, ShapeNode shape, Node node, ProfileRouteComponent comp)
		{
			_id = id;
			_shape = shape;
			_node = node;
			_component = comp;
		}

		public string ID
		{
			get { return (_id); }
		}

		public ShapeNode Shape
		{
			get { return (_shape); }
		}

		public Node Node
		{
			get { return (_node); }
		}

		public ProfileRouteComponent Component
		{
			get { return (_component); }
		}
	}
	#endregion

	#region AnchorInfo
	//===============================================================================
	public class AnchorInfo
	{
		string _style = string.Empty;
		/// <summary>
		/// The -1 defaults are always overwritten by the constructor. AnchorId is the only id that
		/// can be changed afterwards.
		/// </summary>
		int _id = -1;
		int _anchorId = -1;
		/// <summary>
		/// X and Y are not constructor parameters, so they stay 0 until their setters are called.
		/// </summary>
		float _x;
		float _y;
		bool _incoming;
		string _name = string.Empty;

		public AnchorInfo(string style, int id, int anchorId, bool incoming, string name)
		{
			_style = style;
			_id = id;
			_anchorId = anchorId;
			_incoming = incoming;
			_name = name;
		}

		public string Style
		{
			get { return (_style); }
		}

		public int ID
		{
			get { return (_id); }
		}

		public int AnchorId
		{
			get { return (_anchorId); }
			set { _anchorId = value; }
		}

		public string Name
		{
			get { return (_name); }
		}

		public float X
		{
			get { return (_x); }
			set { _x = value; }
		}

		public float Y
		{
			get { return (_y); }
			set { _y = value; }
		}

		public bool Incoming
		{
			get { return (_incoming); }
		}
	}
	#endregion

	#region ScannerNodeType
	public class ScannerNodeType
	{
		/// <summary>
		/// invalid is 0 and is also the field default below. The rest number on from it: server is
		/// 1, profile 2, route 3, service 4, component 5.
		/// </summary>
		public enum NodeType { invalid = 0, server, profile, route, service, component };
		object _tag = null;
		NodeType _type = NodeType.invalid;
		string _name = string.Empty;
		ResourceHelper _resource = null;
		/// <summary>
		/// The tree node and the controller are not constructor parameters and stay null until
		/// assigned through Node and Controller.
		/// </summary>
		System.Windows.Forms.TreeNode _node = null;
		TraceController _traceController = null;

		public ScannerNodeType(ScannerNodeType.NodeType type, object tag, string name, ResourceHelper resource)
		{
			_type = type;
			_tag = tag;
			_name = name;
			_resource = resource;
		}

		public object Tag
		{
			get { return (_tag); }
			set { _tag = value; }
		}

		public NodeType Type
		{
			get { return (_type); }
			set { _type = value; }
		}

		public string Name
		{
			get { return (_name); }
			set { _name = value; }
		}

		public GenericUtilities.ResourceHelper Resource
		{
			get { return (_resource); }
		}

		public System.Windows.Forms.TreeNode Node
		{
			get { return _node; }
			set { _node = value; }
		}

		public TraceController Controller
		{
			get { return _traceController; }
			set { _traceController = value; }
		}
	}
	#endregion
}
