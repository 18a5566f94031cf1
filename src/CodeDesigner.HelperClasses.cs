/*
 * Nested helper types and shared static state for the CodeDesigner control. NodeProps holds a
 * node's text, font and fill color, with attributes for a property grid. NodeDragItem carries an
 * integer index, and Connector pairs a head Shape with a name. The static fields below hold
 * image-list positions and node and connector arrays that every CodeDesigner instance shares.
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
	//===============================================================================
	public partial class CodeDesigner : System.Windows.Forms.UserControl
	{
		#region helper classes
		//===============================================================================
		/// <summary>
		/// just a helper class to place props nicely in prop grid
		/// </summary>
		private class NodeProps
		{
			public NodeProps()
			{
			}

			//===============================================================================
			string _text;
			/// <summary>
			/// Description and Category come from System.ComponentModel and are what a PropertyGrid
			/// reads. All three properties use the "Properties" category, so they appear together
			/// in one group.
			/// </summary>
			[Description("The text displayed within the node."),
			Category("Properties")]

			public string Text
			{
				get
				{
					return(_text);
				}
				set
				{
					_text = value;
				}
			}

			//===============================================================================
			Font _font;
			[Description("The font of the node's text."),
			Category("Properties")]

			public Font Font
			{
				get
				{
					return(_font);
				}
				set
				{
					_font = value;
				}
			}
			//===============================================================================
			Color _fillColor;
			[Description("The interior color of the node."),
			Category("Properties")]
			public Color FillColor
			{
				get
				{
					return(_fillColor);
				}
				set
				{
					_fillColor = value;
				}
			}
		}
		//===============================================================================
		private class NodeDragItem
		{
			/// <summary>
			/// The index is set only by the constructor, and Index exposes it read-only.
			/// </summary>
			int _index = 0;

			public NodeDragItem(int index)
			{
				_index = index;
			}

			/// <summary>
			/// Builds a throwaway instance with index 0 only to call GetType, so the result is the
			/// same Type as typeof(NodeDragItem).
			/// </summary>
			public static Type _GetType()
			{
				NodeDragItem item = new NodeDragItem(0);
				return item.GetType();
			}

			public int Index
			{
				get
				{
					return(_index);
				}
			}
		}
		//===============================================================================
		private class Connector
		{
			Shape _head = null;
			string _name = string.Empty;

			/// <summary>
			/// Head and name are fixed here and exposed only through getters.
			/// </summary>
			public Connector(Shape head, string name)
			{
				_head = head;
				_name = name;
			}

			public Shape Head
			{
				get
				{
					return(_head);
				}
			}

			public string Name
			{
				get
				{
					return(_name);
				}
			}
		}
		#endregion

		/// <summary>
		/// Numbering starts at 1, so conditions is 2, commonVariables is 3 and script is 4. No
		/// member has the value 0, so default(TabButtonsSelection) matches none of them.
		/// </summary>
		private enum TabButtonsSelection { ports = 1, conditions, commonVariables, script };

		/// <summary>
		/// Image-list positions 0 through 4, one for each kind of entry.
		/// </summary>
		private static int imageIndexServers = 0;
		private static int imageIndexRoutes = 1;
		private static int imageIndexServices = 2;
		private static int imageIndexProfile = 3;
		private static int imageIndexComponent = 4;

		/// <summary>
		/// Being static, these arrays are shared by every CodeDesigner instance and stay null until
		/// something assigns them.
		/// </summary>
		private static Node[]	  _nodes = null;
		private static Connector[] _connectors = null;
	}
}
