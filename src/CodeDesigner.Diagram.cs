/*
 * Connects three views: the profile tree views, the tracer grids (gridTraceFolders for folders and
 * gridTracerDetails for their rows), and the MindFusion diagram of a route's components. Selecting
 * a tree node goes through TreeNodeSelected, which hands off to BuildProfileDetails or
 * BuildRouteDetails. These rebuild the details tree, load the route into the diagram and select
 * the matching tracer folder row. Activating a diagram node restyles it, fills the property grid
 * and finds the detail rows tied to its component. Clicking a link selects the detail row for that
 * origin and destination pair. The methods share selection state: _selectedNode, the
 * _tvSelected*Node fields and _currentRouteName/_currentProfileName, which they read and overwrite
 * in turn.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;


using System.Collections;
using FileUtilities;
using GenericUtilities;
using CommonControls;
using System.Collections.Generic;

using System.Drawing;

namespace XtracerConsole
{
	public partial class CodeDesigner : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Builds one anchor per drawn port. Inputs go on the left edge (x=0) and outputs on the
		/// right edge (x=w). Each side is spaced evenly down the height in steps of h/(n+1); for
		/// example, h=100 with 3 outputs gives y=25, 50, 75. Only command-driven components get
		/// input anchors. Non-command-driven components also drop their "original" and "error"
		/// outputs.
		/// </summary>
		private AnchorPattern _addAnchors(ProfileRouteComponent comp, CustomImage img)
		{

			List<AnchorPoint> ap = new List<AnchorPoint> ();
			System.Drawing.Color color = System.Drawing.Color.White;

			double h = img.Height;
			double w = img.Width;

			double scaleIn = 0;
			double scaleOut = 0;

			// The counts must apply the same filters as the placement loop below, or the spacing
			// would not match the number of anchors actually placed.
			int nIn  = 0;
			int nOut = 0;
			
			foreach (ProfileRouteComponentPort port in comp.Ports)
			{
				if (port.Type == ProfileRouteComponentPort.PortType.input)
				{
					if (comp.CommandDriven)
						nIn ++;
				}
				else if (comp.CommandDriven)
					nOut ++;
				else if ((port.Name != "original") && (port.Name != "error"))
					nOut ++;
			}


			// Anchors are added in comp.Ports order, skipping filtered ports, and that order is
			// the index _findAnchorPoint reports.
			foreach (ProfileRouteComponentPort port in comp.Ports)
			{
				double x = 0;
				double y = 0;

				if (port.Type == ProfileRouteComponentPort.PortType.input) 
				{
					if (!comp.CommandDriven)
						continue;		// ignore input port in non-commandDriven components

					scaleIn = scaleIn + (h / (nIn+1));
					y = scaleIn;

					color = System.Drawing.Color.Black;
				}
				else
				{
					if (!comp.CommandDriven)
					{
						if (port.Name == "original" || port.Name == "error")
							continue;		// ignore original/error port
					}

					x = w;

					scaleOut = scaleOut + (h / (nOut+1));
					y = scaleOut;

					// Outputs named "original" are blue, "error" red and others black; the blue
					// and red cases only occur on command-driven components, since other
					// components skip those ports above.
					if (port.Name == "original")
					{
						color = System.Drawing.Color.Blue;
					}
					else if (port.Name == "error")
					{
						color = System.Drawing.Color.Red;
					}
					else
					{
						color = System.Drawing.Color.Black;
					}
				}


				AnchorPoint ap1 = new AnchorPoint((float)x, (float)y, true, true, MarkStyle.Custom, color);
				// The port is kept in Tag so _findAnchorPoint and dgrMain_DrawAnchorPoint can map
				// an anchor back to its port.
				ap1.Tag = port;

				ap.Add(ap1);
			}

			return new AnchorPattern(ap.ToArray());
		}

		/// <summary>
		/// Returns the registered custom image for the name, or null when _customImages has no
		/// entry for it.
		/// </summary>
		private CustomImage _findImage(string name)
		{
			CustomImage image = null;
			if (_customImages.TryGetValue(name, out image))
			{
				return image;
			}
			return null;
		}

		/// <summary>
		/// Returns the position of the named custom image in the user environment's ImageList,
		/// matched by reference. Returns -1 when the name is unknown or the image is not in that
		/// list.
		/// </summary>
		private int _findImageIndex(string name)
		{

			CustomImage image = null;
			if (_customImages.TryGetValue(name, out image))
			{

				for (int i=0; i< _userEnvironment.ImageList.Count; i++)
				{
					if (_userEnvironment.ImageList[i] == image)
					{
						return i;
					}
				};
			}
			//User's Info does not include this one
			return -1;
		}


		/// <summary>
		/// Walks the anchors in pattern order and returns the position of the first anchor whose
		/// Tag is this very port object (reference comparison), or -1 when none matches.
		/// </summary>
		private int _findAnchorPoint (AnchorPointCollection points, ProfileRouteComponentPort port)
		{

			int n = 0;
			foreach (AnchorPoint pt in points)
			{
				// The cast relies on every anchor carrying a port in Tag, as _addAnchors sets it.
				ProfileRouteComponentPort anchorPort = (ProfileRouteComponentPort) pt.Tag;
				if (anchorPort == port)
					return n;

				n++;
			}
			return -1;
		}

		/// <summary>
		/// Refreshes the configuration, then uses only the first detail row matching the component.
		/// It optionally makes that row current, refreshes its trace properties and returns its
		/// tracer file. Returns null when comp is null or no row matches.
		/// </summary>
		private TracerFileInfo _setFocusOnNode(ProfileRouteComponent comp, bool forceRefresh = false)
		{
			if (comp == null)
				return null;

			// Find nodes
			TracerFileInfo traceFile = null;

			List<int> tr = _findNodeTrace(comp);
			if (tr != null)
			{
				_refreshConfig(comp, null);

				// Later matching rows are skipped; the loop does nothing for them except keep
				// first false.
				bool first = true;
				foreach (int inx in tr)
				{
                    if (first)
                    {
                        // The grid's current cell moves only when forceRefresh is set; otherwise
                        // it stays where it was.
                        if (forceRefresh)
                            gridTracerDetails.CurrentCell = gridTracerDetails.Rows[inx].Cells[0];

                        _refreshTraceProperties(inx, "NodeActivated");


						// A row's Tag is either a TracerFileInfo or a FileNodeConnector; for a
						// connector its File is returned instead.
						traceFile = gridTracerDetails.Rows[inx].Tag as TracerFileInfo;
						if (traceFile == null)
                        {
							FileNodeConnector c = gridTracerDetails.Rows[inx].Tag as FileNodeConnector;
							if (c != null)
								traceFile = c.File;
						}
					}

					first = false;
				}
			}


			return traceFile;
		}

		/// <summary>
		/// Scans every detail row. Connector rows match on component name and route name; file rows
		/// match on source component name and route name. Names rather than object references are
		/// compared, so a component object from a reloaded route still finds its rows.
		/// </summary>
		private List<int> _findNodeTrace(ProfileRouteComponent comp)
		{

			List<int> tr = new List<int>();

			if (gridTracerDetails.Rows.Count > 0)
			{
				// Find all instances of the component
				for (int i=0; i< gridTracerDetails.Rows.Count; i++)
				{
					FileNodeConnector connector = gridTracerDetails.Rows[i].Tag as FileNodeConnector;
					if (connector != null)
					{
						if ((comp.Name == connector.Component.Name) &&
							(comp.Route.Name == connector.Component.Route.Name))
						{
							tr.Add(i);
						}
					}
					else
					{
						TracerFileInfo info = gridTracerDetails.Rows[i].Tag as TracerFileInfo;

						if ((info != null) && 
							(info.SourceComponentName == comp.Name) &&
							(info.RouteName == comp.Route.Name))
						{
							tr.Add(i);
						}
					}
				}
			}

			// Callers test for null rather than for an empty list.
			if (tr.Count == 0)
				return null;

			return tr;
		}

		/// <summary>
		/// A click passes forceRefresh=true, so the trace rows get focus and the node's links are
		/// set.
		/// </summary>
		private void diagram_NodeActivated(object sender, MindFusion.Diagramming.NodeEventArgs e)
		{
            // Selected
            WriteLog("NodeActivated: by click");
			_nodeActivated(e.Node, true, "diagram_NodeActivated");
		}

		/// <summary>
		/// Clears trace properties and restores the previously selected node. Then selects the new
		/// node, styles it bold blue, shows its text, font and fill in the property grid and sets
		/// the label. Trace focus and _setLinks run only with forceRefresh and a component Tag.
		/// Returns the tracer file found then, otherwise null.
		/// </summary>
		private TracerFileInfo _nodeActivated(MindFusion.Diagramming.DiagramNode node, bool forceRefresh, string caller)
		{
			WriteLog(string.Format("NodeActivated: started by {0}", caller));

			_clearTraceProperties();

			TracerFileInfo retTracer = null;

			// Deselect links from selected node
			if (_selectedNode != null)
			{
				// The previous node's links and look are restored only when it carries a
				// component; other nodes keep their styling.
				ProfileRouteComponent comp = _selectedNode.Tag as ProfileRouteComponent;
				if (comp != null)
				{
					_resetLinks(comp);

					_selectedNode.TextBrush = new MindFusion.Drawing.SolidBrush (dgrMain.TextColor);
					_selectedNode.Font = new Font (dgrMain.Font, FontStyle.Regular);					
				}
			}


			// Select new
			_selectedNode = node as ShapeNode;

			if (_selectedNode != null)
			{
				_selectedNodeProperties = new CodeDesigner.NodeProps();

				_selectedNodeProperties.Text = _selectedNode.Text;
				_selectedNodeProperties.Font = _selectedNode.EffectiveFont;
				// The cast expects the node's effective brush to be a SolidBrush.
				_selectedNodeProperties.FillColor = ((MindFusion.Drawing.SolidBrush)_selectedNode.EffectiveBrush).Color;

				_propertyGrid.SelectedObject = _selectedNodeProperties;

				_selectedNode.TextBrush = new MindFusion.Drawing.SolidBrush (System.Drawing.Color.Blue);
				_selectedNode.Font = new Font (dgrMain.Font, FontStyle.Bold);


                if (_selectedNode.Tag != null)
                {
                    var sComp = _selectedNode.Tag as ProfileRouteComponent;
                    if (sComp != null)
                    {
                        lblComponentName.Text = string.Format("{0}: {1}", sComp.Type, sComp.Name);
                        if (forceRefresh)
                        {
                            // Trace focus is set before _setLinks, matching the order in which
                            // _nodeActivated restores state for the previous node.
                            retTracer = _setFocusOnNode(sComp, forceRefresh);

                            _setLinks(sComp);
                        }
                    }
                    else
                        lblComponentName.Text = _selectedNode.Text;
                }
                else
                    lblComponentName.Text = _selectedNode.Text;

                WriteLog(string.Format("NodeActivated: finished for {0}, properties: {1}", caller, gridTraceProperties.Rows.Count));
			}

			return retTracer;
		}

		private void diagramView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only drags carrying NodeDragItem data are accepted, and then as a copy.
			if (e.Data.GetDataPresent(NodeDragItem._GetType()))
				e.Effect = System.Windows.Forms.DragDropEffects.Copy;
			else
				e.Effect = System.Windows.Forms.DragDropEffects.None;
		}

        private void diagram_NodeClicked(object sender, NodeEventArgs e)
		{
			// Only a right click opens the context menu; the click position is converted from
			// diagram document coordinates to view client coordinates.
			if (e.MouseButton != System.Windows.Forms.MouseButtons.Right)
				return;

			Point pxy = diagramView.DocToClient(e.MousePosition);
			_contextMenu.Show(diagramView, pxy);
		}
		
        private void dgrMain_NodeDoubleClicked(object sender, NodeEventArgs e)
		{
            // Opens a viewer with the component's code. Groovy components show their script.string
            // config decoded from Base64. Velocity components show the template file named by
            // velocity.template, read through _getDataFromFile. Any other type, or a missing
            // value, opens nothing.
            ProfileRouteComponent comp = e.Node.Tag as ProfileRouteComponent;
            if (comp == null)
                return;

			string data = null;
				
			if (comp.Type == "Groovy")
			{
				data = comp.GetConfig("script.string");
                data = Security.ConvertFromBase64(data);

			}
			else if (comp.Type == "Velocity")
			{
				data = comp.GetConfig("velocity.template");
				if (data != null)
                {
					data = _getDataFromFile(data, "ArtifactsRepository/Templates");
                    // A failed read already showed an error box in _getDataFromFile, so nothing
                    // more is shown.
                    if (data == null)
                        return;
                }
			}


			if (data != null)
			{

				frmGenericViewer frm = new frmGenericViewer();

				frm.Data = data;
				frm.Title = comp.Name;

				frm.ShowDialog();

			}

		}

		/// <summary>
		/// Expands symbols in fileName using the server and profile environment tables, then builds
		/// a local path from RootFolderLocal, the folder parts and the file's name. For example,
		/// folder "ArtifactsRepository/Templates" and a source ending in "a.vm" give
		/// RootFolderLocal\ArtifactsRepository\Templates\a.vm. The source is copied only when that
		/// local file does not exist, so an existing local copy is read as it is.
		/// </summary>
		private string _getDataFromFile(string fileName, string folder)
		{
			string result = string.Empty;
			try
			{
				Hashtable serverEnv  = _scanner.ServerEnvironmentVariables.Symbols;
				Hashtable profileEnv = _scanner.ProfileEnvironmentVariables.Symbols;
				string fileSource = Utilities.TranslateText(fileName, null, 0, false, false, serverEnv, profileEnv); 

				string fileMaster = Path.GetFileName(fileSource);
				
				// Splitting on both slash kinds lets folder use either separator; each part
				// becomes its own Path.Combine argument.
				string[] folders    = folder.Split(new char[]{'\\', '/'});
				List<string> fo     = new List<string> ();
				fo.Add(_resource.RootFolderLocal);
				foreach (string f in folders)
					fo.Add(f);
				fo.Add(fileMaster);


				result = Path.Combine(fo.ToArray());

				if (!Utilities.CheckFile(result))
				{
					Utilities.CopyFile(fileSource, result, true);
				};

				string   contents = string.Empty;
				using(StreamReader reader = new StreamReader(result))
				{
					contents = reader.ReadToEnd();
					reader.Close();
				}
				return contents;
			}
			catch (System.Exception err)
			{
				// result holds the built local path, or the empty string if the failure came
				// before the path was built.
				MessageBox.Show(string.Format("ERROR: occurred trying to read data [{0}]\r\n{1}", result, err.Message));
			}
			// Reached only after an exception; callers treat null as a failed read.
			return null;
		}

		private void dgrMain_LinkClicked(object sender, LinkEventArgs e)
		{
			// A right click only opens the context menu, with the position converted to view
			// client coordinates.
			if (e.MouseButton == System.Windows.Forms.MouseButtons.Right)
			{
				Point pxy = diagramView.DocToClient(e.MousePosition);
				_contextMenu.Show(diagramView, pxy);
				return;
			}

			// Links whose ends are not both ShapeNodes are ignored.
			ShapeNode origin  = e.Link.Origin as ShapeNode;
			if (origin == null)
				return;

			ShapeNode dest    = e.Link.Destination as ShapeNode;
			if (dest == null)
				return;

			ProfileRouteComponent originComp = origin.Tag as ProfileRouteComponent;
			ProfileRouteComponent destComp = dest.Tag  as ProfileRouteComponent;

			// Find trace
			List<int> tr = _findNodeTrace(originComp);
			if (tr != null)
			{
				foreach (int inx in tr)
				{
					FileNodeConnector connector = gridTracerDetails.Rows[inx].Tag as FileNodeConnector;
					if (connector != null)
					{
						// Rows with an empty source or target name can never identify a link, so
						// they are skipped.
						if ((connector.File.SourceComponentName.Length == 0) ||
							(connector.File.TargetComponentName.Length == 0))
							continue;

						if ((connector.File.SourceComponentName == originComp.Name) &&
							(connector.File.TargetComponentName == destComp.Name))
						{
							gridTracerDetails.ClearSelection();
							gridTracerDetails.Rows[inx].Selected = true;
							gridTracerDetails.FirstDisplayedScrollingRowIndex = inx;
							break;
						}
					}
				}
			}
		}

		private void dgrMain_LinkCreated(object sender, LinkEventArgs e)
		{
		}

		private void dgrMain_LinkCreating(object sender, LinkValidationEventArgs e)
		{
			// A link from a node to itself, or one not starting at an anchor (OriginAnchor -1), is
			// cancelled before it is created.
			if (e.Origin == e.Destination)
			{
				e.Cancel = true;
				return;
			}

			if (e.Link.OriginAnchor == -1)
			{
				e.Cancel = true;
				return;
			}

			foreach (MindFusion.Diagramming.DiagramLink link in e.Link.Origin.OutgoingLinks)
			{
				if (link.OriginAnchor == e.Link.OriginAnchor)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Uses the given node or, when none is given, the selection of the profiles tree or the
		/// details tree, as focusInProfiles says. The node's Tag must be a ScannerNodeType, whose
		/// Node is set back to this tree node. Server nodes are only remembered and service nodes
		/// do nothing.
		/// </summary>
		public void TreeNodeSelected(bool focusInProfiles, TreeNode selNode = null, bool forceRefresh = false)
		{
			ScannerNodeType s = null;

			if (selNode == null)
			{
				if (focusInProfiles)
					selNode = _tvProfiles.SelectedNode;
				else
					selNode = _tvProfileDetails.SelectedNode;
			}
			

			s = (ScannerNodeType) selNode.Tag;
			s.Node = selNode;
			switch (s.Type)
			{
				case ScannerNodeType.NodeType.server:
					_tvSelectedProfileNode = selNode;
					break;
				case ScannerNodeType.NodeType.profile:
					BuildProfileDetails(selNode, forceRefresh);
					break;
				case ScannerNodeType.NodeType.route:
					BuildRouteDetails(selNode, forceRefresh);
					break;

				case ScannerNodeType.NodeType.service:
					break;

				case ScannerNodeType.NodeType.component:
				{
					// Errors in the component branch are swallowed, yet _currentCompName below is
					// still set.
					try
					{
						_tvSelectedCompNode = selNode;
						ProfileRouteComponent comp = (ProfileRouteComponent) s.Tag;

						TreeNode routeNode = _findRouteByComponent(_tvSelectedCompNode);
						if (routeNode != null)
						{
							// The route is reloaded only when the component belongs to a different
							// route than the one shown. The component's own route is drawn, whatever
							// version is shown. _findProfileNode is called for its side effect of
							// setting _currentProfileName.
							if (_currentRouteName != routeNode.Text)
							{
								_findProfileNode(_tvSelectedCompNode);
								_loadRoute(comp.Route, false);
							}
							_tvSelectedRouteNode   = routeNode;
							_currentRouteName = routeNode.Text;
						}



						// Find diagram Node
						foreach (ShapeNode node in dgrMain.Nodes)
						{
							ProfileRouteComponent nodeComp = (ProfileRouteComponent) node.Tag;
							if (nodeComp == comp)
                            {
								if (_selectedNode != null)
									_selectedNode.Selected = false;

								node.Selected = true;
								_selectedNode = node;
								break;
							}
						}

						gridTracerDetails.Focus();
					}
					catch (System.Exception)
					{
					}

					_currentCompName      = _tvSelectedCompNode.Text;

					break;
				}
			}
		}

		/// <summary>
		/// Does its work only when a different profile is chosen or forceRefresh is set. The
		/// profile node is copied into a fresh root of the details tree and populated, and a route
		/// is picked: the current route name, or else the first child. The route is loaded, the
		/// first tracer folder with a service or trace for its name and version is selected, and
		/// its first detail row is activated. Errors are swallowed, but _currentProfileName is
		/// still updated.
		/// </summary>
		public void BuildProfileDetails(TreeNode selNode, bool forceRefresh = false)
        {
			try
			{
				// Select profile
				if ((_tvSelectedProfileNode != selNode) || (forceRefresh))
				{
					if (selNode != null)
					{
						_tvSelectedProfileNode = selNode;
						// Clearing the route name and node means a new profile starts at its first
						// route. With selNode null the previous route name is kept, and
						// _findRouteByName(null) reselects it.
						_currentRouteName = string.Empty;
						_tvSelectedRouteNode = null;
					}

					Utilities.SetUserSymbol("XT_ProfileInFocus", _tvSelectedProfileNode.Text);
					// Create new tree with selected profile only
					TreeNode tn1 = new TreeNode(_tvSelectedProfileNode.Text);
					tn1.Tag = _tvSelectedProfileNode.Tag;

					ScannerNodeType s1 = (ScannerNodeType)tn1.Tag;
					// The copy shares the Tag object with the original profile node, so the tag's
					// Node now points at the copy.
					s1.Node = tn1;

					_tvProfileDetails.Nodes.Clear();
					_tvProfileDetails.Nodes.Add(tn1);

					lblUpdates.Text = string.Empty;

					_populateProfileNodes(s1, null, forceRefresh);

					if (_tvProfileDetails.Nodes.Count > 0)
					{
						if (selNode == null)
						{
							_tvSelectedRouteNode = _findRouteByName(null);
						}
						if (_tvSelectedRouteNode == null)
							_tvSelectedRouteNode = tn1.Nodes[0];

						ScannerNodeType s2 = _tvSelectedRouteNode.Tag as ScannerNodeType;
						if (s2 != null)
						{
							_loadRoute(s2, true);

							// Find right tracer for this route
							int version = -1;
							// RouteName splits the tree text into the bare route name and its
							// version.
							string inpName = RouteName(_tvSelectedRouteNode.Text, out version);
							int foInx = -1;
							for (int i=0;i < gridTraceFolders.Rows.Count; i++)
							{
								TracerFolderInfo tr = gridTraceFolders.Rows[i].Tag as TracerFolderInfo;
								if (tr != null)
								{
									// Within each folder, a service match is tried before a trace
									// file match; the first folder with either wins.
									TracerServiceInfo service = tr.FindService(inpName, version);
									if (service != null)
									{
										foInx = i;
										break;
									}
									else
									{
										TracerFileInfo file = tr.FindTraceByRouteName(inpName, version);
										if (file != null)
										{
											foInx = i;
											break;
										}
									}

								}
							}

							if (foInx != -1)
							{
								gridTraceFolders.ClearSelection();
								gridTraceFolders.Rows[foInx].Selected = true;
								_activateTracerDetail(-1, forceRefresh, "BuildProfileDetails");
							}
							else
							{
								lblUpdates.Text = string.Format("No tracers have been found for {0}", _tvSelectedRouteNode.Text);
							}
							_currentRouteName = _tvSelectedRouteNode.Text;
						}
					}
				}
			}
			catch (System.Exception)
			{
			}

			_currentProfileName    = _tvSelectedProfileNode.Text;
		}

		/// <summary>
		/// Works like BuildProfileDetails but always runs and repopulates with the given tracer. It
		/// reuses the existing details root and creates one only when the tree is empty. If the
		/// tracer's version of the chosen route differs from the one in the tree, the node's Tag is
		/// swapped, so the tracer's version is what gets loaded.
		/// </summary>
		public void RebuildProfileDetails(TreeNode selNode, TracerFolderInfo tracer)
		{
			try
			{
				// Select profile
				if (selNode != null)
				{
					_tvSelectedProfileNode = selNode;
					_currentRouteName = string.Empty;
				}

				// Create new tree with selected profile only
				TreeNode tn1 = null;
				ScannerNodeType s1  = null;
				if (_tvProfileDetails.Nodes.Count == 0)
				{
					tn1 = new TreeNode(_tvSelectedProfileNode.Text);
					tn1.Tag = _tvSelectedProfileNode.Tag;

					s1 = (ScannerNodeType)tn1.Tag;
					s1.Node = tn1;

					_tvProfileDetails.Nodes.Clear();
					_tvProfileDetails.Nodes.Add(tn1);
				}

				// Read back from the tree so both the new-root and the existing-root cases
				// continue with the same node.
				tn1 = _tvProfileDetails.Nodes[0];
				s1 = (ScannerNodeType)tn1.Tag;

				lblUpdates.Text = string.Empty;
				_populateProfileNodes(s1, tracer, true);
				if (_tvProfileDetails.Nodes.Count > 0)
				{
					if (selNode == null)
					{
						_tvSelectedRouteNode = _findRouteByName(null);
					}
					else
					{
						// With a node given, the route is taken from the tracer's trace rather
						// than from the current route name, in the version the trace is shown with.
						TracerFileInfo trace = tracer.FindTraceByRouteName(null, -1);
						ProfileRouteDetails shown = FindRoute(trace.RouteName, tracer);
					    _tvSelectedRouteNode = _findRouteByName(trace.RouteName, shown != null ? shown.Version : -1);
                    }

                    if (_tvSelectedRouteNode == null)
						_tvSelectedRouteNode = tn1.Nodes[0];

					ScannerNodeType s2 = _tvSelectedRouteNode.Tag as ScannerNodeType;
					if (s2 != null)
					{
						FileUtilities.ProfileRouteDetails pr = s2.Tag as FileUtilities.ProfileRouteDetails;
						if ((tracer != null) && (pr != null))
						{
							pr = FindRoute(pr.Name, tracer);
							if (pr != null)
							{
								FileUtilities.ProfileRouteDetails old = _findRouteInTree(pr.Name);
								if ((old != null) && (pr.Version != old.Version))
									s2.Tag = pr;
							}

							// The parent shows the route name only when a tracer was given and the
							// node held route details.
							_parent.ShowRouteName(this, tracer, false);

						}

						_loadRoute(s2, true);
						_currentRouteName = RouteName(_tvSelectedRouteNode.Text);
                    }
				}
			}
			catch (System.Exception)
			{
			}
			_currentProfileName    = _tvSelectedProfileNode.Text;
		}

		/// <summary>
		/// Returns null without a scanner. With a tracer, the version comes from the tracer's
		/// service for routeName. Otherwise the version parsed out of routeName is used, while the
		/// name passed to the scanner is routeName as given.
		/// </summary>
		public ProfileRouteDetails FindRoute(string routeName, TracerFolderInfo tracer = null)
		{
			if (_scanner == null)
				return null;

			ProfileRouteDetails pr = null;
			if (tracer != null)
			{
				TracerServiceInfo serviceInfo = tracer.FindService(routeName, -1);
				if (serviceInfo != null)
				{
					pr = _scanner.FindRoute(routeName, serviceInfo.Version);
				}
			}

			if (pr == null)
			{
				int version = -1;
				RouteName(routeName, out version);
				pr = _scanner.FindRoute(routeName, version);
			}
			return pr;
		}


		/// <summary>
		/// Does its work only when a different route node is chosen; forceRefresh does not bypass
		/// that check. It parses name and version, sets _currentProfileName through
		/// _findProfileNode, selects the tracer folder row unless it is already
		/// _selectedTracerIndex, and loads the route.
		/// </summary>
		public void BuildRouteDetails(TreeNode selNode, bool forceRefresh = false)
        {
			try
			{
				// Select route
				if (_tvSelectedRouteNode != selNode)
				{
					_tvSelectedRouteNode = selNode;

					// Find trace file
					int version = -1;
					string inpName = RouteName(selNode.Text, out version);

					// Find node
					ScannerNodeType s = (ScannerNodeType) selNode.Tag;

					_findProfileNode(_tvSelectedRouteNode);

					TracerFolderInfo tr = _findTracerByRouteName(inpName, version);

					if (tr != null)
					{
						int foInx = _findTracerIndex(tr);
						if ((foInx != -1) && (foInx != this._selectedTracerIndex))
						{
							gridTraceFolders.ClearSelection();
							gridTraceFolders.Rows[foInx].Selected = true;
						}
					}

					_loadRoute(s, forceRefresh);
					gridTracerDetails.Focus();
				}

			}
			catch (System.Exception)
			{
			}

			// With forceRefresh, _currentRouteName is updated even when the node was already
			// selected.
			if (forceRefresh)
				_currentRouteName = RouteName(_tvSelectedRouteNode.Text);
		}

		/// <summary>
		/// Returns the folder grid row whose Tag is this tracer object, or -1.
		/// </summary>
		private int _findTracerIndex(TracerFolderInfo tracer)
		{
			for (int i=0; i< gridTraceFolders.Rows.Count; i++)
			{
				TracerFolderInfo dr = gridTraceFolders.Rows[i].Tag as TracerFolderInfo;
				if (dr == tracer)
					return i;
			}
			return -1;
		}


		/// <summary>
		/// Makes two passes over the tracers. First it looks for a folder with a service for the
		/// name and version and a file with exactly that route name. Then it looks for any folder
		/// with a trace for the name and version. Returns null without a trace controller. A null
		/// routeName is taken from the selected route node, whose version also replaces the version
		/// argument.
		/// </summary>
		private TracerFolderInfo _findTracerByRouteName(string routeName = null, int version = -1)
		{
			if (_traceController != null)
			{
                if (routeName == null)
                    routeName = RouteName(_tvSelectedRouteNode.Text, out version);

				foreach (TracerFolderInfo tr in _traceController.Tracers)
				{

					TracerServiceInfo service = tr.FindService(routeName, version);
					if (service != null)
					{
						foreach (TracerFileInfo file in tr.ListOfFiles)
						{
							if (file.RouteName == routeName)
							{
								return tr;
							}
						}
					}
				}
				foreach (TracerFolderInfo tr in _traceController.Tracers)
                {
					TracerFileInfo file = tr.FindTraceByRouteName(routeName, version);
					if (file != null)
					{
						return tr;
					}
				}

			}
			return null;
		}

		/// <summary>
		/// Walks up from the node, checking it and then each ancestor in turn, and returns the
		/// first profile node. That node's text is stored in _currentProfileName as a side effect;
		/// returns null if none is found.
		/// </summary>
		private TreeNode _findProfileNode(TreeNode routeNode)
		{
			TreeNode tree = routeNode;
			while (tree.Parent != null)
			{
				TreeNode tn = _checkIfProfile(tree);
				if (tn != null)
					return tn;

				tree = tree.Parent;
			}
			return _checkIfProfile(tree);
		}

		private TreeNode _checkIfProfile(TreeNode tn)
		{
			// Every tree node's Tag is expected to be a ScannerNodeType.
			ScannerNodeType s = (ScannerNodeType) tn.Tag;
			if (s.Type == ScannerNodeType.NodeType.profile)
			{
				_currentProfileName = tn.Text;
				return tn;
			}
			else
				return null;		

		}

		/// <summary>
		/// Returns the nearest route-type node at or above compNode. The root itself is never
		/// tested, since the loop stops once Parent is null.
		/// </summary>
		private TreeNode _findRouteByComponent(TreeNode compNode)
		{
			TreeNode tree = compNode;
			while (tree.Parent != null)
			{
				ScannerNodeType s = (ScannerNodeType) tree.Tag;
				if (s.Type == ScannerNodeType.NodeType.route)
				{
					return tree;
				}
				tree = tree.Parent;
			}
			return null;
		}

		/// <summary>
		/// A null name means _currentRouteName, and only the direct children of the details root
		/// are searched. Version -1 takes the first child with that name; otherwise the version
		/// must match. For example, children for route R with versions 1 and 2 give the first for
		/// -1 and the second for 2.
		/// </summary>
		private TreeNode _findRouteByName(string routeName, int version = -1)
		{
            if (routeName == null)
                routeName = _currentRouteName;

            // Must have single profile (details list)
            if (_tvProfileDetails.Nodes.Count == 0)
				return null;

			TreeNode tnProfile = _tvProfileDetails.Nodes[0];
			// Find selected route
			foreach (TreeNode tn in tnProfile.Nodes)
			{
				int ver = -1;
				string name = RouteName(tn.Text, out ver);
				if (name == routeName)
				{
					if (version == -1)
					    return tn;

					if (version == ver)
						return tn;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing on an empty grid. Index -1 means the first row; the row is selected,
		/// _selectionChanged shows its properties, and the grid gets focus. Any other index must be
		/// a valid row.
		/// </summary>
		private void _activateTracerDetail(int inx, bool forceRefresh, string caller)
        {
			WriteLog(string.Format("{0}->_activateTracerDetail_1", caller), gridTracerDetails);
			WriteLog(string.Format("{0}->_activateTracerDetail_2: inx={1}", caller, inx));

			if (gridTracerDetails.Rows.Count > 0)
			{
				if (inx == -1)
					inx = 0;

				//Hightlight selected tracer
				gridTracerDetails.ClearSelection();
				gridTracerDetails.Rows[inx].Selected = true;

				// Show all properties
				_selectionChanged(inx, forceRefresh, "_activateTracerDetail");

				gridTracerDetails.Focus();
			}
		}

		/// <summary>
		/// Draws each anchor as a 1x1 rectangle, treating the anchor's X and Y as percentages of
		/// the node bounds. For example, bounds X=10, Width=50 and pt.X=100 give x=60.
		/// </summary>
		private void dgrMain_DrawAnchorPoint(object sender, DrawAnchorPointEventArgs e)
		{

			double width = 0.1;

			foreach (AnchorPoint pt in e.AnchorPattern.Points)
			{
			
				ProfileRouteComponentPort port = (ProfileRouteComponentPort) pt.Tag;
				ProfileRouteComponent comp     = (ProfileRouteComponent)     e.Node.Tag;

				RectangleF rr = e.Node.Bounds;

				int x = (int)((rr.X + (rr.Width/100F * pt.X)));
				int y = (int)((rr.Y + (rr.Height/100F * pt.Y)));
				int w = 1;
				int h = 1;

				Rectangle pp = new Rectangle (x, y, w, h);

				using (Pen pen = new Pen (pt.Color, (float)width))
					e.Graphics.DrawRectangle(pen, pp);
			}
		}

		/// <summary>
		/// Drops the trace controller, clears both tracer grids, the component and route tree
		/// selections and the diagram; _selectedNode and the current names are left as they are.
		/// </summary>
		public void ResetTraceController()
		{
			this._traceController = null;
			gridTraceFolders.Rows.Clear();
			gridTracerDetails.Rows.Clear();
			this._tvSelectedCompNode = null;
			this._tvSelectedRouteNode = null;
			dgrMain.ClearAll();
		}
	}
}
