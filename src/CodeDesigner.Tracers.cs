/*
 * Drives the trace-review side of the designer. LoadProfileTracer asks a TraceController for a
 * profile's trace folders, lists them in gridTraceFolders and selects the row that matches a
 * requested route. _resolveComponentReferences then tags each trace file with the source
 * component, port and target that its file name encodes. The _populate methods build the profile's
 * route tree and its variable database from the ProfileScanner kept in the node's Tag. Selecting a
 * row in gridTracerDetails loads the route when it changes, activates the matching diagram node,
 * colours the link the traced data took and fills the config, port and output grids through
 * _refreshConfig. _scanner, _traceController, _selectedNode and _currentRouteName are shared by
 * these methods, so the grid handlers work on whatever state the loaders left behind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Drawing;
using MindFusion.Common;
using GenericUtilities;
using FileUtilities;
using CommonControls;

namespace XtracerConsole
{
    public partial class CodeDesigner : UserControl
    {
        /// <summary>
        /// Returns at once when the node carries no scanner. routeName and version choose which
        /// folder row gets selected. A non-null traceName marks the call as the arrival of a new
        /// trace: new rows are shown green and the detail view is left as it is.
        /// </summary>
        public void LoadProfileTracer(ScannerNodeType snt, object itemKeyNode, string routeName = null, int version = -1, string traceName = null)
        {
            // loads the selected profile details into the form
            _scanner = (ProfileScanner)snt.Tag;
            if (_scanner == null)
                return;

            _traceController = snt.Controller;
            // The controller is reused only when the node already holds one built for this very
            // node. Otherwise both grids and the property view are cleared, and a new controller
            // is built and stored back on the node.
            if (_traceController == null || _traceController.NodeType != snt)
            {
                // storing these details under the 'controller'(this is different than the profile 'node') to keep them around in case node gets deleted
                // and then re-added to the tree view
                gridTraceFolders.Rows.Clear();
                gridTracerDetails.Rows.Clear();
                _clearTraceProperties();

                _traceController = new TraceController(snt);
                _traceController.Container = this;
                // the following call will take care of populating the folders(this happens when profile is originally loaded or a new trace has shown up)
                // as well as the individual files that make up a trace
                _traceController.LoadTracers(itemKeyNode, traceName, true);
                snt.Controller = _traceController;

                // Runs after LoadTracers so that every loaded file gets its source and target
                // component names before any row refers to it.
                _resolveComponentReferences();
            }
            else
            {
                // The reused controller reloads its tracers, which can pick up traces added since
                // the last call, and references are resolved again over the reloaded list.
                _traceController.LoadTracers(itemKeyNode, traceName, true);
                _resolveComponentReferences();
            }

            // index is the grid row that already shows a folder. matchedTracerIndex stays -1 until
            // a folder containing routeName is found.
            int index = -1, matchedTracerIndex = -1, newIndex;
            foreach (TracerFolderInfo tfi in _traceController.Tracers)
            {
                index = -1;
                // Rows are matched to folders by the folder name in the date-time column, so a
                // folder already listed is not added twice.
                for (int i = 0; i < gridTraceFolders.Rows.Count; i++)
                {
                    string value = (string)gridTraceFolders.Rows[i].Cells["gridColTracerDateTime"].Value;
                    if (value == tfi.Folder.Name)
                    {
                        index = i;
                        break;
                    }
                }
                if (index == -1)
                {
                    // this is a tracer record that hasn't been loaded yet, let's load it
                    newIndex = gridTraceFolders.Rows.Add();
                    // Left unselected here; the row to select is chosen only after all folders are
                    // listed.
                    gridTraceFolders.Rows[newIndex].Selected = false;
                    gridTraceFolders.Rows[newIndex].Cells["gridColTracerDateTime"].Value = tfi.Folder.Name;
                    gridTraceFolders.Rows[newIndex].Cells["gridColTracerAcquired"].Value = tfi.Acquired;
                    // The Tag keeps the folder object that the route search below and the grid
                    // click and selection handlers read back.
                    gridTraceFolders.Rows[newIndex].Tag = tfi;

                    if (traceName != null)
                    {
                        // Green marks a trace not looked at yet. gridTraceFolders_SelectionChanged
                        // turns it black once the row has been selected.
                        gridTraceFolders.Rows[newIndex].DefaultCellStyle.ForeColor = Color.Green;

                        lblUpdates.Text = string.Format("New trace ({0}) captured", traceName);
                    }
                }
            }

            if (routeName != null)
            {
                // The first pass looks for a folder that has the route as a service with the given
                // version. Only if no folder has it does the second pass search the files' route
                // names. In both passes the first row in grid order wins.
                for (int i = 0; i < gridTraceFolders.Rows.Count; i++)
                {
                    TracerFolderInfo tfi = gridTraceFolders.Rows[i].Tag as TracerFolderInfo;
                    if (tfi != null)
                    {
                        TracerServiceInfo tsi = tfi.FindService(routeName, version);
                        if (tsi != null)
                        {
                            matchedTracerIndex = i;
                            break;
                        }
                    }
                }
                if (matchedTracerIndex == -1)
                {
                    for (int i = 0; i < gridTraceFolders.Rows.Count; i++)
                    {
                        TracerFolderInfo tfi = gridTraceFolders.Rows[i].Tag as TracerFolderInfo;
                        if (tfi != null)
                        {
                            TracerFileInfo tfii = tfi.FindTraceByRouteName(routeName, version);
                            if (tfii != null)
                            {
                                matchedTracerIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

            WriteLog(string.Format("LoadProfileTracer_2: routeName={0}, version={1}, traceName={2}, matchedTracerIndex={3}", routeName, version, traceName, matchedTracerIndex));

            // When no route was requested or none was found, the first row is used.
            if (matchedTracerIndex == -1)
                matchedTracerIndex = 0;
            // On an empty grid nothing is selected, even though index 0 was chosen above.
            if (gridTraceFolders.Rows.Count > 0)
            {
                WriteLog(string.Format("LoadProfileTracer_3: activating tracer # {0}", matchedTracerIndex));

                // Setting Selected changes the grid's selection, which is what
                // gridTraceFolders_SelectionChanged reacts to.
                gridTraceFolders.Rows[matchedTracerIndex].Selected = true;
                // For a newly captured trace the detail selection is left alone, so the view the
                // user is on is kept.
                if (traceName == null)
                    _activateTracerDetail(0, false, "LoadProfileTracer");
            }
            // Skipped for new traces so that a "New trace" message set above is not replaced.
            if (traceName == null)
                _updateTracerNotification();
        }

        /// <summary>
        /// Writes the number of listed traces with a verb that agrees with it: 1 gives "1 trace is
        /// under review" and 3 gives "3 traces are under review". An empty grid clears the label.
        /// </summary>
        private void _updateTracerNotification()
        {
            if (gridTraceFolders.Rows.Count > 0)
            {
                lblUpdates.Text = string.Format("{0} trace{1} under review", gridTraceFolders.Rows.Count, gridTraceFolders.Rows.Count == 1 ? " is" : "s are");
            }
            else
            {
                lblUpdates.Text = string.Empty;
            }
        }

        /// <summary>
        /// Fills in Sequence, source component, source port and target component for each trace
        /// file of each folder. Always returns true. Files whose route or component cannot be
        /// matched are left as they were.
        /// </summary>
        private bool _resolveComponentReferences()
        {
            foreach (TracerFolderInfo tfi in _traceController.Tracers)
            {
                ProfileRouteDetails cachedRoute = null;
                foreach (TracerFileInfo tfii in tfi.ListOfFiles)
                {
                    // The route found is reused for the next files of the folder, and looked up
                    // again only when the route name changes. A file whose route is not found is
                    // skipped, and the next file tries again.
                    if (cachedRoute == null)
                    {
                        cachedRoute = FindRoute(tfii.RouteName, tfi);
                        if (cachedRoute == null)
                            continue;
                    }
                    // When the route name changes, a file with an empty route name is skipped; any
                    // other name causes a new route lookup.
                    if (cachedRoute.Name != tfii.RouteName)
                    {
                        if (tfii.RouteName.Length == 0)
                            continue;
                        cachedRoute = FindRoute(tfii.RouteName, tfi);
                        if (cachedRoute == null)
                            continue;
                    }
                    bool found = false;
                    // The sequence is the number before the first underscore of the file name, so
                    // a name starting with "12_" gives 12. A name with no underscore keeps its
                    // current Sequence.
                    int index = tfii.FileName.IndexOf("_");
                    if(index != -1)
                      tfii.Sequence = (int)Utilities.GetNumericValue(tfii.FileName.Substring(0, index));
                    // value is matched below as a component name followed by "_" and a port name.
                    string value = _scanner.GetEmbeddedValue(tfii.FileName, "_From_(", ")");
                    foreach (ProfileRouteComponent comp in cachedRoute.Components)
                    {
                        // StartsWith only narrows the candidates. The exact compare below stops
                        // component "Comp" from claiming "CompA_out", because cutting off "_out"
                        // leaves "CompA". For "Comp_out" with port "out", the suffix is "_out" and
                        // the remaining "Comp" matches.
                        if (value.StartsWith(comp.Name))
                        {
                            foreach (ProfileRouteComponentPort port in comp.Ports)
                            {
                                string portSuffix = string.Format("_{0}", port.Name);

                                if (value.EndsWith(portSuffix))
                                {
                                    string compName = value.Substring(0, value.Length - portSuffix.Length);
                                    if (compName == comp.Name)
                                    {
                                        found = true;
                                        tfii.SourceComponentName = comp.Name;
                                        tfii.SourcePortName = port.Name;
                                        tfii.TargetComponentName = _scanner.GetEmbeddedValue(tfii.FileName, "_To_(", ")");
                                        break;
                                    }
                                }
                            }
                        }
                        // The first component and port that match win, and later components are
                        // not tried.
                        if (found)
                            break;
                    }
                }
            }

            return true;
        }

        #region Populating profile nodes
        /// <summary>
        /// Starts the profile view over. The diagram and variable tree are cleared, and a new
        /// variable database is made with one root folder named after the profile node, stored
        /// under the key "default". Then the profile node and each existing route child are
        /// populated. forceRefresh is passed on as the rebuild flag, so with false the routes and
        /// variables are built only on the scanner's first pass.
        /// </summary>
        private void _populateProfileNodes(ScannerNodeType snt, TracerFolderInfo tracer, bool forceRefresh = false)
        {
            // clear the diagram and the "Variables" tree view
            dgrMain.ClearAll();
            _tvVariables.Clear();

            _dbVariables = new GenericItemDatabase();

            var itemKey = Guid.NewGuid().ToString();
            var itemRoute = new GenericItem(itemKey, null, snt.Node.Text) { ItemType = GenericItem.ItemTypes.Base, Description = null };
            _dbVariables.AddFolder(snt.Node.Text, itemRoute, false);

            _variableDatabases = new Dictionary<string, GenericItemDatabase>();
            _variableDatabases.Add("default", _dbVariables);

            _populateProfileNode(snt.Node, tracer, itemRoute, forceRefresh);

            foreach (TreeNode tn in snt.Node.Nodes)
            {
                _populateRouteNode(snt.Node, tn, tracer);
            }
        }

        /// <summary>
        /// Scans the profile when its node has no scanner yet and caches the scanner on the node's
        /// ScannerNodeType. On that first pass, or when rebuild is set, it adds a tree node per
        /// route. If rootFolder is given, it also adds a folder per profile variable, with one
        /// child per place that uses it, and then reloads the variable tree.
        /// </summary>
        private void _populateProfileNode(TreeNode profNode, TracerFolderInfo tracer, GenericItem rootFolder = null, bool rebuild = true)
        {
            WriteLog("_populateProfileNode_1: starting");

            // Reads the user setting that lets route versions other than the latest be listed.
            bool showAll = Utilities.GetUserSymbol("configAccessAllVersions") == "true";
            ScannerNodeType snt = (ScannerNodeType)profNode.Tag;
            _scanner = (ProfileScanner)snt.Tag;
            bool firstPass = false;
            if (_scanner == null)
            {
                _scanner = _scanProfile(profNode.Text);
                snt.Tag = _scanner;
                firstPass = true;
            }
            else
            {
                // For an already scanned profile, only the profile name kept in the test data is
                // refreshed.
                _userTestData.Resource.ProfileName = profNode.Text;
            }

            if (firstPass || rebuild)
            {
                WriteLog(string.Format("_populateProfileNode_2: scanner ({0}) routes={1}", _scanner.ID, _scanner.Routes.Count));
                // populates both the "Profile" tab nodes and Varables in the second tab based on the selected profile
                foreach (ProfileRouteDetails prd_i in _scanner.Routes)
                {
                    var prd = prd_i;
                    // With a tracer, the tracer's copy of the route replaces the scanned one when
                    // the versions agree, and no latest-version filter applies. Without a tracer,
                    // older versions are hidden unless showAll is set.
                    if (tracer != null)
                    {
                        var lprd = FindRoute(prd.Name, tracer);
                        if (lprd.Version == prd.Version)
                            prd = lprd;
                    }
                    else
                    {
                        if (!showAll && !prd.Latest)
                            continue;
                    }
                    // A route already in the tree under this name and version is not added again.
                    // New nodes read "Name [Version]", for example "Orders [3]".
                    TreeNode tn = _findRouteByName(prd.Name, prd.Version);
                    if (tn == null)
                    {
                        var tnNew = profNode.Nodes.Add(string.Format("{0} [{1}]", prd.Name, prd.Version));
                        tnNew.ImageIndex = tnNew.SelectedImageIndex = imageIndexRoutes;
                        // The route node's ScannerNodeType starts with a null Tag, which
                        // _populateRouteNode later fills with the route details.
                        tnNew.Tag = new ScannerNodeType(ScannerNodeType.NodeType.route, null, prd.Name, snt.Resource);
                        WriteLog(string.Format("_populateProfileNode_3: route {0} [{1}], total count = {2}", prd.Name, prd.Version, profNode.Nodes.Count));
                    }
                }
                if (rootFolder != null)
                {
                    // set variables for application level
                    foreach (var pve in _scanner.Variables)
                    {
                        // A variable whose folder already exists is skipped entirely, including
                        // its owners.
                        var varEntry = (ProfileVariableEntry)rootFolder.FindChildFolderByName(pve.ItemName);
                        if (varEntry == null)
                        {
                            varEntry = new ProfileVariableEntry(pve, true);
                            varEntry.RootID = rootFolder.ItemID;
                            varEntry.Description = null;
                            varEntry.ItemType = GenericItem.ItemTypes.Folder;
                            rootFolder.AddChild(varEntry);
                            // add an entry for each variable that is used throughout the profile
                            foreach (var vh in varEntry.Owners)
                            {
                                // The child key says where the variable is used. It is "Route:
                                // Component" for a component, such as "Orders: Parse", and "Route
                                // <route>" for a route. Otherwise it is the handler's ItemName, or
                                // its Name when ItemName is empty.
                                string key = null;
                                ProfileRouteComponent prc = vh.VarHandler as ProfileRouteComponent;
                                if (prc != null)
                                {
                                    key = string.Format("{0}: {1}", prc.Route.Name, prc.Name);
                                }
                                else
                                {
                                    ProfileRouteDetails prd = vh.VarHandler as ProfileRouteDetails;
                                    if (prd != null)
                                    {
                                        key = string.Format("{0} <route>", prd.Name);
                                    }
                                }
                                if (key == null)
                                {
                                    if (vh.ItemName.Length > 0)
                                        key = vh.ItemName;
                                    else
                                        key = vh.Name;
                                }
                                // Owners that produce the same key share one child entry.
                                var handler = (ProfileVariableHandler)varEntry.FindChildItemByName(key);
                                if (handler == null)
                                {
                                    handler = new ProfileVariableHandler(vh, true);
                                    handler.ItemName = key;
                                    handler.Description = null;
                                    handler.RootID = varEntry.ItemID;
                                    handler.ItemType = GenericItem.ItemTypes.Item;
                                    varEntry.AddChild(handler);
                                }
                            }
                        }
                    }

                    // Reloads the tree from every database in _variableDatabases once all folders
                    // have been added.
                    _tvVariables.LoadItems(_variableDatabases);
                }
            }
            WriteLog("_populateProfileNode_4: finished");
        }

        /// <summary>
        /// Throws when the profile has not been scanned. The route details are stored on the route
        /// node's Tag the first time. If they are already there the method returns, so component
        /// child nodes are added only once per route node.
        /// </summary>
        private void _populateRouteNode(TreeNode profNode, TreeNode routeNode, TracerFolderInfo tracer)
        {
            ScannerNodeType snt = (ScannerNodeType)profNode.Tag;
            ProfileScanner scanner = (ProfileScanner)snt.Tag;
            if (scanner == null)
            {
                throw new ApplicationException("Profile scanner object is missing");
            }

            ScannerNodeType sntRoute = routeNode.Tag as ScannerNodeType;
            var route = sntRoute.Tag as ProfileRouteDetails;
            if (route != null)
                return;

            // Looked up by the tree node's own text, with the tracer passed on to FindRoute.
            route = FindRoute(routeNode.Text, tracer);
            sntRoute.Tag = route;

            // Each component becomes a child node whose tag carries the component itself.
            foreach (ProfileRouteComponent comp in route.Components)
            {
                TreeNode node = routeNode.Nodes.Add(comp.Name);
                node.ImageIndex = node.SelectedImageIndex = imageIndexComponent;
                node.Tag = new ScannerNodeType(ScannerNodeType.NodeType.component, comp, comp.Name, _resource);
            }
        }
        #endregion

        #region Tracer details
        /// <summary>
        /// Only the first selected row is used, and rows without a folder tag are ignored. A green
        /// row turns black once it is viewed, and the label is rewritten with the current count.
        /// </summary>
        private void gridTraceFolders_SelectionChanged(object sender, EventArgs e)
        {
            WriteLog("gridTraceFolders_SelectionChanged_1", gridTraceFolders);

            if (gridTraceFolders.SelectedRows.Count > 0)
            {
                int i = gridTraceFolders.SelectedRows[0].Index;
                if (gridTraceFolders.Rows[i].Tag != null)
                {
                    _refreshTraceForProfile(i, true, true, "gridTraceFolders_SelectionChanged");
                    if (gridTraceFolders.Rows[i].DefaultCellStyle.ForeColor == Color.Green)
                    {
                        gridTraceFolders.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                        _updateTracerNotification();
                    }
                }
            }
        }

        private void gridTraceFolders_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void gridTraceFolders_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks arrive with -1 as the row or column index and are ignored.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
                return;

            // The Test column takes a trace over as a test item. A trace already acquired is not
            // offered again.
            if (e.ColumnIndex == gridColTracerAcquired.Index)
            {
                // check to see if the acquired flag is set
                bool acquired = false;
                // A null cell counts as not acquired.
                if (gridTraceFolders.Rows[e.RowIndex].Cells["gridColTracerAcquired"].Value != null)
                {
                    acquired = (bool)gridTraceFolders.Rows[e.RowIndex].Cells["gridColTracerAcquired"].Value;
                }
                if (acquired)
                    return;

                TracerFolderInfo tfi = gridTraceFolders.Rows[e.RowIndex].Tag as TracerFolderInfo;
                TracerFileInfo tfii = null;
                // Falls back to the first details row when none is selected. A file is passed only
                // when that row's tag is a FileNodeConnector, so an empty details grid passes none.
                int index = 0;
                if(gridTracerDetails.SelectedRows.Count > 0)
                {
                    index = gridTracerDetails.SelectedRows[0].Index;
                }
                FileNodeConnector fnc = gridTracerDetails.Rows.Count > index ? gridTracerDetails.Rows[index].Tag as FileNodeConnector : null;
                if (fnc != null)
                {
                    tfii = fnc.File;
                }

                // The folder is marked acquired, both in the object and in the cell, only when
                // ViewAndEditTestItem returns true. Otherwise the trace can still be taken over on
                // a later click.
                if (_parent.ViewAndEditTestItem(-1, tfi, tfii))
                {
                    tfi.Acquired = true;
                    gridTraceFolders.Rows[e.RowIndex].Cells["gridColTracerAcquired"].Value = true;
                }
            }
        }

        private void gridTraceFolders_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void gridConfig_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }

            // Only the "script.string" config row opens a viewer. Its value is decoded from Base64
            // first, and the title is the selected component's name when the selected node holds a
            // component.
            if ((string)gridConfig.Rows[e.RowIndex].Cells["gridColConfigName"].Value == "script.string")
            {
                string value = (string)gridConfig.Rows[e.RowIndex].Cells["gridColConfigValue"].Value;
                frmGenericViewer frmGen = new frmGenericViewer();
                frmGen.Data = Security.ConvertFromBase64(value);
                if (_selectedNode != null)
                {
                    var comp = _selectedNode.Tag as ProfileRouteComponent;
                    if (comp != null)
                    {
                        frmGen.Title = comp.Name;
                    }
                }
                // The modal viewer is disposed as soon as it closes.
                frmGen.ShowDialog();
                frmGen.Dispose();
            }
        }

        /// <summary>
        /// Losing the selection clears the property view. A selected row without a tag does
        /// nothing.
        /// </summary>
        private void gridTracerDetails_SelectionChanged(object sender, EventArgs e)
        {
            WriteLog("gridTracerDetails_SelectionChanged_1", gridTracerDetails);

            if (gridTracerDetails.SelectedRows.Count > 0)
            {
                int i = gridTracerDetails.SelectedRows[0].Index;
                if (gridTracerDetails.Rows[i].Tag != null)
                {
                    _selectionChanged(i, true, "gridTracerDetails_SelectionChanged");
                }
            }
            else
            {
                _clearTraceProperties();
            }
        }

        /// <summary>
        /// With forceRefresh, the row's tag decides the work. A TracerFileInfo only switches the
        /// loaded route when its route differs from _currentRouteName. A FileNodeConnector also
        /// switches the route, activates its diagram node, highlights the link to the target
        /// component and refreshes the property, config and detail panels. If the needed route has
        /// no node in the profile tree, the method returns early. Without forceRefresh, only the
        /// trace properties are cleared and refreshed.
        /// </summary>
        private void _selectionChanged(int inx, bool forceRefresh, string caller)
        {
            WriteLog(string.Format("{0}->_selectionChanged_1", caller, gridTracerDetails));

            WriteLog(string.Format("{0}->_selectionChanged_2: inx={1}, forceRefresh={2}", caller, inx, forceRefresh));

            if (forceRefresh)
            {
                TracerFileInfo tfi = gridTracerDetails.Rows[inx].Tag as TracerFileInfo;
                if (tfi != null)
                {
                    if (tfi.RouteName != _currentRouteName)
                    {
                        var tn = _findTreeNode(_tvProfileDetails, tfi.RouteName, ScannerNodeType.NodeType.route);
                        if (tn == null)
                            return;
                        ScannerNodeType snt = tn.Tag as ScannerNodeType;
                        _tvSelectedRouteNode = tn;
                        _loadRoute(snt, forceRefresh);
                        _parent.ShowRouteName(this, tfi.Folder, false);
                    }
                }

                FileNodeConnector fnc = gridTracerDetails.Rows[inx].Tag as FileNodeConnector;
                if (fnc != null)
                {
                    if (_selectedNode != null)
                    {
                        // Deselects the previous node so that only one shape shows as selected.
                        _selectedNode.Selected = false;
                    }

                    if (fnc.Route.Name != _currentRouteName)
                    {
                        var tn = _findTreeNode(_tvProfileDetails, fnc.Route.Name, ScannerNodeType.NodeType.route);
                        if (tn == null)
                            return;
                        ScannerNodeType snt = tn.Tag as ScannerNodeType;
                        _tvSelectedRouteNode = tn;
                        _loadRoute(snt, forceRefresh);
                        _parent.ShowRouteName(this, fnc.File.Folder, false);
                    }

                    _nodeActivated(fnc.Node, false, "_selectionChanged");
                    _selectedNode = fnc.Node;
                    // Square handles mark the node that the current trace file belongs to.
                    fnc.Node.HandlesStyle = HandlesStyle.SquareHandles;

                    ProfileRouteComponent connectedComp = null;
                    // Panels are refreshed only for files with a known source port. The link is
                    // coloured only when the target component is also known, and only connectors
                    // ending at that component turn blue.
                    if (fnc.File.SourcePortName.Length > 0)
                    {
                        ProfileRouteComponentPort port = null;
                        if (fnc.File.TargetComponentName.Length > 0)
                        {
                            connectedComp = fnc.Route.FindComponent(fnc.File.TargetComponentName);
                            port = fnc.Component.FindPort(fnc.File.SourcePortName, ProfileRouteComponentPort.PortType.output);
                            _changeLink(port, false, Color.Blue, connectedComp);
                        }

                        _refreshTraceProperties(inx, "_selectionChanged_1");
                        _refreshConfig(fnc.Component, port);
                        _showTracerDetails(fnc.File, false);
                    }
                    // A target with no shape on the diagram is treated as unknown. With
                    // auto-centering on, the view scrolls to the source node when either end is
                    // not fully in view.
                    if (connectedComp != null)
                    {
                        var passedShape = _findNodeOnDiagram(connectedComp);
                        if (passedShape == null)
                        {
                            connectedComp = null;
                        }
                        else
                        {
                            if (_autoCenterAlign)
                            {
                                if (!_isVisible(fnc.Node) || !_isVisible(passedShape.Shape))
                                {
                                    diagramView.BringIntoView(fnc.Node);
                                }
                            }
                        }
                    }
                    // With no usable target, only the source node's visibility decides the scroll.
                    if (connectedComp == null && _autoCenterAlign && !_isVisible(fnc.Node))
                    {
                        diagramView.BringIntoView(fnc.Node);
                        return;
                    }
                }
            }
            else
            {
                _clearTraceProperties();
                _refreshTraceProperties(inx, "_selectionChanged_2");
            }
        }

        /// <summary>
        /// True only when the item's repaint rectangle lies wholly inside the visible document
        /// area, so a partly hidden item counts as not visible. A null item gives false.
        /// </summary>
        private bool _isVisible(DiagramItem item)
        {
            if (item != null)
            {
                // Client coordinates are converted to document coordinates so that both rectangles
                // use the same units.
                RectangleF visibleRect = diagramView.ClientToDoc(diagramView.ClientRectangle);
                RectangleF itemRect = item.GetRepaintRect(false);
                if (itemRect.Left < visibleRect.Left || itemRect.Right > visibleRect.Right ||
                    itemRect.Top < visibleRect.Top || itemRect.Bottom > visibleRect.Bottom)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private TreeNode _findTreeNode(TreeView tv, string name, ScannerNodeType.NodeType nodeType)
        {
            return _findTreeNode(tv.Nodes, name, nodeType);
        }
        /// <summary>
        /// Depth-first search that returns the first node whose ScannerNodeType has the given type
        /// and name. Children are searched only under nodes that carry a ScannerNodeType and do not
        /// match themselves.
        /// </summary>
        private TreeNode _findTreeNode(TreeNodeCollection nodes, string name, ScannerNodeType.NodeType nodeType)
        {
            foreach (TreeNode tn in nodes)
            {
                ScannerNodeType snt = tn.Tag as ScannerNodeType;
                if (snt != null)
                {
                    if (snt.Type == nodeType && snt.Name == name)
                    {
                        return tn;
                    }
                    else if (tn.Nodes.Count > 0)
                    {
                        TreeNode tn2 = _findTreeNode(tn.Nodes, name, nodeType);
                        if (tn2 != null)
                            return tn2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Restores every connector leaving each output port of the component to the diagram's
        /// default pen. A null component does nothing.
        /// </summary>
        private void _resetLinks(ProfileRouteComponent comp)
        {
            if (comp == null)
            {
                return;
            }
            foreach (ProfileRouteComponentPort port in comp.Ports)
            {
                // White is the value _changeLink reads as the diagram's default link colour.
                _changeLink(port, true, Color.White);
            }
        }

        /// <summary>
        /// Only output ports are touched. With reset, every connector gets the diagram's default
        /// pen colour, width and font. Otherwise connectors get col, a pen 0.7 wide and a bold
        /// font, and when dest is given only connectors whose To end is dest are restyled.
        /// Connectors without a DiagramLink in their Tag are skipped.
        /// </summary>
        private void _changeLink(ProfileRouteComponentPort port, bool reset, Color col, ProfileRouteComponent dest = null)
        {
            if (port == null)
                return;
            if (port.Type != ProfileRouteComponentPort.PortType.output)
                return;

            // Color.White is replaced by the diagram's own link colour, so callers can ask for the
            // default without knowing it.
            if (col == Color.White)
            {
                col = dgrMain.LinkPen.Color;
            }

            // iterates all connectors leaving the port and setting the color for the link
            foreach (ProfileRouteComponentConnector rcc in port.Connectors)
            {
                var link = (DiagramLink)rcc.Tag;
                if (link != null)
                {
                    double width = 0.7;
                    Color textColor = col;
                    Color penColor = col;
                    System.Drawing.Font font = new System.Drawing.Font(dgrMain.Font, FontStyle.Bold);
                    if (reset)
                    {
                        penColor = dgrMain.LinkPen.Color;
                        textColor = dgrMain.LinkPen.Color;
                        width = dgrMain.LinkPen.Width;
                        font = dgrMain.Font;
                    }
                    else if (dest != null && rcc.To.CompId != dest.ID)
                    {
                        // skip the connector if its TO destination is NOT the passed component
                        continue;
                    }
                    link.Pen = new MindFusion.Drawing.Pen(penColor, (float)width);
                    link.TextBrush = new MindFusion.Drawing.SolidBrush(textColor);
                    link.Font = font;
                }
            }
        }

        #region Refresh config & properties
        /// <summary>
        /// Clears and refills the config, parameter and port grids for a component. For
        /// filter-capable components, _refreshFilter handles each output port, the last index it
        /// returns other than -1 becomes the port row to select, and the When panel is shown. For
        /// other components, each output port is listed in blue for "original", red for "error" and
        /// black otherwise. The port named like the given port is marked "active" and selected. The
        /// output grid shows the parameters of the first output port only.
        /// </summary>
        private void _refreshConfig(ProfileRouteComponent comp, ProfileRouteComponentPort port)
        {
            // config
            gridConfig.Rows.Clear();
            gridPorts.Rows.Clear();
            gridParameters.Rows.Clear();

            foreach (KeyValuePair<string, string> param in comp.Config)
            {
                int newRow = gridConfig.Rows.Add();
                gridConfig.Rows[newRow].Cells["gridColConfigName"].Value = param.Key;
                gridConfig.Rows[newRow].Cells["gridColConfigValue"].Value = param.Value;
            }

            foreach (KeyValuePair<string, string> param in comp.Parameters)
            {
                int newRow = gridParameters.Rows.Add();
                gridParameters.Rows[newRow].Cells["gridColParamName"].Value = param.Key;
                gridParameters.Rows[newRow].Cells["gridColParamValue"].Value = param.Value;
            }

            int index = 0, index2;
            // The two filter branches differ only in whether the traced port is passed to
            // _refreshFilter.
            if (port != null)
            {
                if (comp.OutputSupportFilter)
                {
                    foreach (ProfileRouteComponentPort pp in comp.Ports)
                    {
                        if (pp.Type == ProfileRouteComponentPort.PortType.input)
                            continue;

                        index2 = _refreshFilter(pp, port);
                        if (index2 != -1)
                            index = index2;
                    }
                }
            }
            else if (comp.OutputSupportFilter)
            {
                foreach (ProfileRouteComponentPort pp in comp.Ports)
                {
                    if (pp.Type == ProfileRouteComponentPort.PortType.input)
                        continue;

                    index2 = _refreshFilter(pp, null);
                    if (index2 != -1)
                        index = index2;
                }
            }

            gridConfig.ClearSelection();
            gridPorts.ClearSelection();
            // Cleared here so that only the non-filter branch below refills it.
            gridOutput.Rows.Clear();

            if (comp.OutputSupportFilter)
            {
                tabControl3.SelectedTab = tabPorts;
                panelWhen.Visible = true;
            }
            else
            {
                bool first = true;
                foreach (ProfileRouteComponentPort pp in comp.Ports)
                {
                    if (pp.Type == ProfileRouteComponentPort.PortType.input)
                        continue;

                    int idx = gridPorts.Rows.Add();
                    gridPorts.Rows[idx].Cells["gridColPortName"].Value = pp.Name;
                    gridPorts.Rows[idx].Cells["gridColPortData"].Value = "normal";
                    gridPorts.Rows[idx].Tag = pp;
                    Color color;
                    if (pp.Name == "original")
                    {
                        color = Color.Blue;
                    }
                    else if (pp.Name == "error")
                    {
                        color = Color.Red;
                    }
                    else
                    {
                        color = Color.Black;
                    }
                    gridPorts.Rows[idx].DefaultCellStyle.ForeColor = color;

                    if (port != null)
                    {
                        if (pp.Name == port.Name)
                        {
                            index = idx;
                            gridPorts.Rows[idx].Cells["gridColPortData"].Value = "active";
                        }
                    }
                    if (first)
                    {
                        foreach (KeyValuePair<string, ProfileVariableEntry> output in pp.Parameters)
                        {
                            index2 = gridOutput.Rows.Add();
                            gridOutput.Rows[index2].Cells["gridColOutputName"].Value = output.Key;
                            gridOutput.Rows[index2].Cells["gridColOutputValue"].Value = output.Value.Value;
                        }
                    }
                    first = false;
                }
                tabControl3.SelectedTab = tabPorts;
                panelWhen.Visible = false;
            }
            // index stays 0 when no port matched, so the first port row is selected.
            if (gridPorts.Rows.Count > 0)
            {
                gridPorts.Rows[index].Selected = true;
            }
            // Focus returns to the trace details grid after the other grids have been refilled.
            gridTracerDetails.Focus();
        }
        #endregion

        #region Accessing nodes
        /// <summary>
        /// Looks up the component's shape by component ID among the installed nodes, and returns
        /// null when it has none.
        /// </summary>
        private ShapeNodeEx _findNodeOnDiagram(ProfileRouteComponent comp)
        {
            ShapeNodeEx node = null;
            if (_installedNodes.TryGetValue(comp.ID, out node))
            {
                return node;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the component has no shape. Otherwise it deselects the previous node,
        /// activates the shape and colours the component's links. If activation yields no trace
        /// file, _setFocusOnNode is tried with forceRefresh.
        /// </summary>
        public TracerFileInfo SetFocusOnNode(ProfileRouteComponent comp, bool forceRefresh = false)
        {
            // find & scroll to component node on the diagram
            ShapeNodeEx sne = _findNodeOnDiagram(comp);
            if (sne == null)
            {
                return null;
            }

            if (_selectedNode != null)
            {
                _selectedNode.Selected = false;
            }
            TracerFileInfo tfi = _nodeActivated(sne.Shape, false, "SetFocusOnNode");
            _selectedNode = sne.Shape;
            _setLinks(comp);

            if (tfi == null)
                tfi = _setFocusOnNode(comp, forceRefresh);
            return tfi;
        }

        /// <summary>
        /// Recolours the links of every port of the component. Each port starts brown and turns
        /// blue when one of its connectors ends at the target component of any trace row that
        /// _findNodeTrace returns for the component. Config is refreshed without a selected port
        /// first.
        /// </summary>
        private void _setLinks(ProfileRouteComponent comp)
        {
            _resetLinks(comp);
            _refreshConfig(comp, null);

            // handle port connectors
            var inxList = _findNodeTrace(comp);

            foreach (ProfileRouteComponentPort port in comp.Ports)
            {
                Color col = Color.Brown;
                string log = string.Empty;
                if (inxList != null)
                {
                    bool found = false;
                    // The search for a port stops at the first trace row whose target is reached
                    // by one of that port's connectors.
                    foreach (int inx in inxList)
                    {
                        FileNodeConnector fnc = gridTracerDetails.Rows[inx].Tag as FileNodeConnector;
                        if (fnc != null)
                        {
                            var targetComp = fnc.Route.FindComponent(fnc.File.TargetComponentName);
                            if (targetComp != null)
                            {
                                foreach (ProfileRouteComponentConnector rcc in port.Connectors)
                                {
                                    if (rcc.To.CompId == targetComp.ID)
                                    {
                                        log = string.Format(", [conn={0}, comp.ID={1}, comp.Name={2}]", rcc.Name, rcc.To.CompId, targetComp.Name);
                                        col = Color.Blue;
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (found)
                                break;
                        }
                    }
                }

                // _changeLink ignores input ports, so only output-port links change colour,
                // although every port is logged.
                _changeLink(port, false, col);

                WriteLog(string.Format("_setLinks: port={0}, color={1}{2}", port.Name, col, log));
            }
        }
        #endregion
        #endregion
    }
}
