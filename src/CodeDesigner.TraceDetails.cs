/*
 * Drives the trace-inspection side of the code designer: it loads a trace folder's files into a
 * details grid, links each file row to its route component and diagram shape, and shows the chosen
 * file's properties, data or error text. `_refreshTraceForProfile` is the entry point. It first
 * makes sure the scanner holds every route version the trace uses, then fills `gridTracerDetails`,
 * rebuilds the profile tree, swaps row tags from `TracerFileInfo` to `FileNodeConnector`, and
 * finally shows row 0 through `_refreshTraceProperties`. Port selection fills the filter and
 * output grids, a double-click opens or refreshes one shared `frmViewItems` window, and splitter
 * moves are saved to the preferences straight away.
 */
using MindFusion.Common;
using MindFusion.Diagramming;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Linq;
using FileUtilities;
using GenericUtilities;
using CommonControls;

namespace XtracerConsole
{
  public partial class CodeDesigner : UserControl
	{
    #region event handling
    /// <summary>
    /// Adds one `gridPorts` row for the port, tagged with the port and marked "normal", or "active"
    /// when its name equals `execPort`'s. It returns that row's index only when the port is active,
    /// otherwise -1. It then walks the port's filter text and highlights every
    /// `gridTraceProperties` row whose name is a key the filter refers to.
    /// </summary>
    private int _refreshFilter(ProfileRouteComponentPort port, ProfileRouteComponentPort execPort)
    {
      int inx = -1;
      int portRow = gridPorts.Rows.Add();
      gridPorts.Rows[portRow].Cells["gridColPortName"].Value = port.Name;
      gridPorts.Rows[portRow].Cells["gridColPortData"].Value = "normal";
      gridPorts.Rows[portRow].Tag = port;
      txtWhen.BackColor = Color.White;
      if (execPort != null && execPort.Name == port.Name)
      {
        inx = portRow;
        gridPorts.Rows[portRow].Cells["gridColPortData"].Value = "active";
      }

      string whenExpr = port.Filter;

      int stx;
      // Each pass looks for "{Prp" first and only then for "[PrpExists", so every "{Prp" reference
      // is handled before any "[PrpExists" one. The loop ends once neither marker is left, which
      // depends on each pass removing the reference it just handled.
      while (true)
      {
        string substStart = string.Empty;
        string substText= string.Empty;
        stx = whenExpr.IndexOf("{Prp");
        if (stx != -1)
        {
          substStart = "Prp";
          substText = "{Prp";
        }
        else
        {
          stx = whenExpr.IndexOf("[PrpExists");
          if (stx != -1)
          {
            substStart = "PrpExists";
            substText = "[PrpExists";
          }
        }
        if (stx == -1)
          break;
        string subst = _scanner.GetEmbeddedValue(whenExpr, substText, "}");
        // The property name is the part of the extracted reference that sits between square
        // brackets.
        string key = _scanner.GetEmbeddedValue(subst, "[", "]");

        string value;
        // Stops at the first row whose name matches, so a duplicate property name further down
        // stays unhighlighted.
        foreach (DataGridViewRow props in gridTraceProperties.Rows)
        {
          value = (string)props.Cells["gridColTracePropName"].Value;
          if (value == key)
          {
            props.DefaultCellStyle.BackColor = Color.FromName(_parent.Preferences["grid_ports_active_selection_bg_color"]);
            break;
          }
        }

        // Removes the marker name together with the extracted text, so the next `IndexOf` cannot
        // find the same reference again.
        whenExpr = whenExpr.Replace(string.Format("{0}{1}", substStart, subst), "");
      }
      return inx;
    }

    /// <summary>
    /// Acts only when a row is selected. It shows the selected port's filter in `txtWhen`, uses the
    /// preference highlight colour for "active" ports and the standard grid colours for others, and
    /// lists the port's parameters in `gridOutput`.
    /// </summary>
    private void gridPorts_SelectionChanged(object sender, EventArgs e)
    {
      if (gridPorts.SelectedRows.Count > 0)
      {
        int inx = gridPorts.SelectedRows[0].Index;
        txtWhen.BackColor = Color.White;
        ProfileRouteComponentPort port = gridPorts.Rows[inx].Tag as ProfileRouteComponentPort;
        if (port != null)
        {
          txtWhen.Text = port.Filter;
          if ((string)gridPorts.Rows[inx].Cells["gridColPortData"].Value == "active")
          {
            txtWhen.BackColor = Color.FromName(_parent.Preferences["grid_ports_active_selection_bg_color"]);
            gridPorts.DefaultCellStyle.SelectionBackColor = Color.FromName(_parent.Preferences["grid_ports_active_selection_bg_color"]);
          }
          else
          {
            txtWhen.BackColor = Color.White;
            Utilities.SetGridColors(gridPorts, Utilities.GetUserSymbol("XT_GridPortsSelectionColor"));
          }
        }

        // The output grid is cleared even when the row's Tag is not a port, so an earlier port's
        // parameters never stay on screen.
        gridOutput.Rows.Clear();
        if (port != null)
        {
          int outputRow;
          foreach (KeyValuePair<string, ProfileVariableEntry> arg in port.Parameters)
          {
            outputRow = gridOutput.Rows.Add();
            gridOutput.Rows[outputRow].Cells["gridColOutputName"].Value = arg.Key;
            gridOutput.Rows[outputRow].Cells["gridColOutputValue"].Value = arg.Value.Value;
          }
        }
      }
    }

    /// <summary>
    /// In DataGridView events a row index of -1 means the column header and a column index of -1
    /// means the row header, so header clicks return here.
    /// </summary>
    private void gridTracerDetails_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex == -1)
        return;
      if (e.ColumnIndex == -1)
        return;
    }

    private void gridTracerDetails_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex == -1)
        return;
      if (e.ColumnIndex == -1)
        return;
    }

    private void gridTracerDetails_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.RowIndex == -1)
        return;
      if (e.ColumnIndex == -1)
        return;
    }

    /// <summary>
    /// A row's Tag is a bare `TracerFileInfo` until `_refreshTraceForProfile` links it to a
    /// component, and a `FileNodeConnector` after that. Both kinds are handled here. Nothing is
    /// shown if the route has no node in `_tvProfileDetails`.
    /// </summary>
    private void gridTracerDetails_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.RowIndex == -1)
        return;
      if (e.ColumnIndex == -1)
        return;

      int inx = e.RowIndex;

      TracerFileInfo tfi = gridTracerDetails.Rows[inx].Tag as TracerFileInfo;
      if (tfi != null)
      {
        TreeNode node = _findTreeNode(_tvProfileDetails, tfi.RouteName, ScannerNodeType.NodeType.route);
        if (node == null)
          return;
      }
      FileNodeConnector fnc = gridTracerDetails.Rows[inx].Tag as FileNodeConnector;
      if (fnc != null)
      {
        TreeNode node = _findTreeNode(_tvProfileDetails, fnc.Route.Name, ScannerNodeType.NodeType.route);
        if (node == null)
          return;
        tfi = fnc.File;
      }
      // Passes `forceNew` so a double-click opens the window when none exists. A Tag of any other
      // type leaves `tfi` null, which `_showTracerDetails` ignores.
      _showTracerDetails(tfi, true);
    }

    /// <summary>
    /// With `forceNew` false this only refreshes a window that is already open, and it never opens
    /// a new one. The single `_frmViewItems` instance is reused and cleared before each fill.
    /// </summary>
    private void _showTracerDetails(TracerFileInfo tfi, bool forceNew = false)
    {
      if (tfi != null)
      {
        if (forceNew == false && _frmViewItems == null)
          return;

        bool newForm = false;

        if (_frmViewItems == null)
        {
          _frmViewItems = new frmViewItems(_parent.Preferences);
          // The update callback lets the form report "close", which nulls `_frmViewItems` so the
          // next double-click creates a fresh window instead of using a closed one.
          _frmViewItems.UpdateEvent = _tracerDetailsEventHandler;
          newForm = true;
        }
        _frmViewItems.Clear();
        _frmViewItems.ShowAll = true;
        _frmViewItems.Title = "Trace Details";
        _frmViewItems.AddItem("File Name", tfi.FileName);
        _frmViewItems.AddItem("Sequence", tfi.Sequence.ToString());
        _frmViewItems.AddItem("Route", tfi.RouteName);
        // Source and target lines are added only when a component name is present, so for a file
        // with no source the window lists just file name, sequence and route.
        if (tfi.SourceComponentName.Length > 0)
          _frmViewItems.AddItem("Source Component/Port", string.Format("{0} [{1}]", tfi.SourceComponentName, tfi.SourcePortName));
        if (tfi.TargetComponentName.Length > 0)
          _frmViewItems.AddItem("Target Component", tfi.TargetComponentName);

        // `Show` is called only for a newly created form, because an existing one is already
        // visible and only needs `Update`.
        if (newForm == true)
        {
          _frmViewItems.Show();
          _frmViewItems.InTaskbar = true;
        }

        _frmViewItems.Update();
      }
    }

    /// <summary>
    /// Only "close" changes state, and every command returns true. `cmd` must be a string or the
    /// cast throws.
    /// </summary>
    private object _tracerDetailsEventHandler(object cmd, object data)
    {
      string command = (string)cmd;
      switch (command)
      {
        case "close":
          _frmViewItems = null;
          break;
      }
      return true;
    }

    private void gridTracerDetails_MouseUp(object sender, MouseEventArgs e)
    {
    }

    private void gridTracerDetails_MouseDown(object sender, MouseEventArgs e)
    {
    }

    private void gridTracerDetails_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Up:
        case Keys.Down:
        case Keys.Prior:
        case Keys.Next:
        case Keys.Home:

          break;
      }
    }

    private void btnClearDiagram_Click(object sender, EventArgs e)
    {
      dgrMain.ClearAll();
    }

    /// <summary>
    /// `tracerInx` must be a valid row of `gridTraceFolders`, or indexing the row throws. A Tag
    /// that is not a `TracerFolderInfo` returns after `_selectedTracerIndex` is set but before any
    /// grid is cleared.
    /// </summary>
    private void _refreshTraceForProfile(int tracerInx, bool forceRefresh, bool forceSelection, string caller)
    {
      if (_scanner == null)
        return;
      WriteLog(string.Format("{0}->_refreshTraceForProfile_1", caller), gridTraceFolders);
      WriteLog(string.Format("{0}->_refreshTraceForProfile_2: tracerInx={1}", caller, tracerInx));
      WriteLog(string.Format("{0}->_refreshTraceForProfile_3: scanner ({1}) routes={2}", caller, _scanner.ID, _scanner.Routes.Count));

      _selectedTracerIndex = tracerInx;

      TracerFolderInfo tfi = gridTraceFolders.Rows[tracerInx].Tag as TracerFolderInfo;
      if (tfi == null)
        return;

      gridTracerDetails.Rows.Clear();
      _clearTraceProperties();

      // Load in _scanner.Routes all routes used in the trace
      bool change = false;
      int descSelected = -1;
      if (_scanner != null)
      {
        foreach (TracerServiceInfo svcInfo in tfi.Services.Values)
        {
          // A service is loaded only when its route name is already known to the scanner but the
          // exact version is not. Services whose route is unknown by name are skipped.
          ProfileRouteDetails route1 = _scanner.FindRoute(svcInfo.Name, -1);
          if (route1 != null)
          {
            ProfileRouteDetails route2 = _scanner.FindRoute(svcInfo.Name, svcInfo.Version);
            if (route2 == null)
            {
              // load the file
              string xmlName = Path.Combine(_resource.XESProfileServicesLocal, svcInfo.FileName);
              // The current route name and selected route node are cleared before the scan, so
              // neither keeps pointing at a route from before the reload.
              _currentRouteName = string.Empty;
              _tvSelectedRouteNode = null;
              _scanner.ScanService(xmlName, svcInfo.Version, false);
              _scanner.UpdateLatest(xmlName);
              route2 = _scanner.FindRoute(svcInfo.Name, svcInfo.Version);
              change = true;
            }
            // If scanning the local service file still does not yield the requested version, the
            // whole refresh aborts with an exception.
            if (route2 == null)
              throw new ApplicationException(string.Format("Failed to load version #{0} of route [{1}]", svcInfo.Version, svcInfo.Name));
          }
        }
      }

      WriteLog(string.Format("{0}->_refreshTraceForProfile_4: tracerInx={1}, loading trace files", caller, tracerInx));
      int gidx;
      // One row per trace file in `ListOfFiles` order, tagged with its `TracerFileInfo`. The
      // timestamp keeps milliseconds so files written within the same second still differ.
      foreach (TracerFileInfo file in tfi.ListOfFiles)
      {
        gidx = gridTracerDetails.Rows.Add();
        gridTracerDetails.Rows[gidx].Selected = false;
        gridTracerDetails.Rows[gidx].Cells[gridColDetailsDateTime.Index].Value = file.FileDateTime.ToString("yyyy/MM/dd HH:mm:ss.fff");
        gridTracerDetails.Rows[gidx].Cells[gridColDetailsSequence.Index].Value = file.Sequence;
        gridTracerDetails.Rows[gidx].Cells[gridColDetailsRouteName.Index].Value = file.RouteName;
        if (file.SourceComponentName.Length > 0)
          gridTracerDetails.Rows[gidx].Cells[gridColDetailsFrom.Index].Value = string.Format("{0} [{1}]", file.SourceComponentName, file.SourcePortName);
        if (file.TargetComponentName.Length > 0)
          gridTracerDetails.Rows[gidx].Cells[gridColDetailsTo.Index].Value = file.TargetComponentName;
        gridTracerDetails.Rows[gidx].Tag = file;
      }

      ShapeNodeEx node;
      List<int> traceForComponent;
      TracerFileInfo tracerData;
      FileNodeConnector connector;
      if (gridTracerDetails.Rows.Count > 0)
      {
        // select first row and assign traceRoute
        WriteLog(string.Format("{0}->_refreshTraceForProfile_5: tracerInx={1}, activating item # 0", caller, tracerInx));

        gridTracerDetails.Rows[0].Selected = true;
        ProfileRouteDetails traceRoute = null;
        // Only the first row sets the route used to link components. Its Tag is still a
        // `TracerFileInfo` here, and the `FileNodeConnector` branch covers a Tag that is already
        // linked.
        TracerFileInfo tfile = gridTracerDetails.Rows[0].Tag as TracerFileInfo;
        if (tfile == null)
        {
          FileNodeConnector fnc = gridTracerDetails.Rows[0].Tag as FileNodeConnector;
          if (fnc != null)
            tfile = fnc.File;
        }
        if (tfile != null)
        {
          // The route is looked up through `FindRoute` with the trace folder first, and through
          // the scanner with version -1 only if that fails. In both paths `change` is set when the
          // found version differs from the one held in the profile tree.
          traceRoute = FindRoute(tfile.RouteName, tfi);
          if (traceRoute != null)
          {
            ProfileRouteDetails treeRoute = _findRouteInTree(traceRoute.Name);
            if (treeRoute != null)
            {
              if (traceRoute.Version != treeRoute.Version)
                change = true;
            }
          }
          if (traceRoute == null)
          {
            traceRoute = _scanner.FindRoute(tfile.RouteName, -1);
            if (traceRoute != null)
            {
              ProfileRouteDetails treeRoute = _findRouteInTree(traceRoute.Name);
              if (treeRoute != null)
              {
                if (traceRoute.Version != treeRoute.Version)
                  change = true;
              }
            }
          }
        }

        WriteLog(string.Format("{0}->_refreshTraceForProfile_6: tracerInx={1}, {2}", caller, tracerInx, change == true ? ", version changed" : ""));
        // Both branches rebuild the profile tree, and this runs before `_installedNodes` is read
        // below.
        if (change)
          RebuildProfileDetails(_tvSelectedProfileNode, tfi);
        else
        {
          RebuildProfileDetails(_tvSelectedProfileNode, tfi);
        }

        // add to all components from traceRoute, their traces
        if (traceRoute != null)
        foreach (ProfileRouteComponent pc in traceRoute.Components)
        {
          node = null;
          // Components with no entry in `_installedNodes` get no link, so their rows keep a bare
          // `TracerFileInfo` Tag.
          if (_installedNodes.TryGetValue(pc.ID, out node))
          {
            traceForComponent = _findNodeTrace(pc);
            if (traceForComponent != null)
              foreach (int inx in traceForComponent)
              {
                tracerData = gridTracerDetails.Rows[inx].Tag as TracerFileInfo;
                if (tracerData != null)
                {
                  // assign record with node connection and entire route together
                  connector = new FileNodeConnector(tracerData, node.Shape, traceRoute, pc);
                  // Replaces the row's Tag, which is why the handlers elsewhere test for both Tag
                  // types.
                  gridTracerDetails.Rows[inx].Tag = connector;
                }
                else
                {
                  FileNodeConnector connectorData = gridTracerDetails.Rows[inx].Tag as FileNodeConnector;
                  if (connectorData != null)
                    connectorData.Node = node.Shape;
                }
              }
          }
        }

        // Runs after the linking loop, because `_refreshTraceProperties` shows nothing for a row
        // still tagged with a bare `TracerFileInfo`.
        _refreshTraceProperties(0, "_refreshTraceForProfile");
      }

      _activateTracerDetail(descSelected, forceRefresh, "_refreshTraceForProfile"); // only for Code Designer
    }

    /// <summary>
    /// Returns the route stored on the tree node's `ScannerNodeType` Tag, or null when the node,
    /// its Tag or the route is missing.
    /// </summary>
    private ProfileRouteDetails _findRouteInTree(string name)
    {
      TreeNode routeNode = _findTreeNode(_tvProfileDetails, name, ScannerNodeType.NodeType.route);
      if (routeNode != null)
      {
        ScannerNodeType snt = routeNode.Tag as ScannerNodeType;
        if (snt != null)
        {
          return snt.Tag as ProfileRouteDetails;
        }
      }
      return null;
    }

    /// <summary>
    /// Empties the properties grid and the data viewer's text and XML panes. The error pane is left
    /// as it is.
    /// </summary>
    private void _clearTraceProperties()
    {
      gridTraceProperties.Rows.Clear();
      dataFileViewer1.DataText.Text = "";
      dataFileViewer1.DataXML.Clear();
    }

    /// <summary>
    /// Saves the splitter position as soon as it moves, once `_initialized` is set. Events raised
    /// before that are ignored, so they do not overwrite the stored position. The six handlers
    /// below follow the same pattern with their own preference keys.
    /// </summary>
    private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_initialized == false)
        return;
      _parent.Preferences["code_designer_splitter1_position"] = splitter1.SplitPosition.ToString();
      _parent.Preferences.Save();
    }

    private void splitter2_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_initialized == false)
        return;
      _parent.Preferences["code_designer_splitter2_position"] = splitter2.SplitPosition.ToString();
      _parent.Preferences.Save();
    }

    private void splitter3_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_initialized == false)
        return;
      _parent.Preferences["code_designer_splitter3_position"] = splitter3.SplitPosition.ToString();
      _parent.Preferences.Save();
    }

    private void splitter4_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_initialized == false)
        return;
      _parent.Preferences["code_designer_splitter4_position"] = splitter4.SplitPosition.ToString();
      _parent.Preferences.Save();
    }

    private void splitter5_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_initialized == false)
        return;
      _parent.Preferences["code_designer_splitter5_position"] = splitter5.SplitPosition.ToString();
      _parent.Preferences.Save();
    }

    private void splitter6_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_initialized == false)
        return;
      _parent.Preferences["code_designer_splitter6_position"] = splitter6.SplitPosition.ToString();
      _parent.Preferences.Save();
    }

    private void splitter7_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_initialized == false)
        return;
      _parent.Preferences["code_designer_splitter7_position"] = splitter7.SplitPosition.ToString();
      _parent.Preferences.Save();
    }

    private void _refreshTraceProperties(int inx, string caller)
    {
      WriteLog(string.Format("_refreshTraceProperties [from {0}]: starting, properties: {1}", caller, gridTraceProperties.Rows.Count));
      // Only a row whose Tag is a FileNodeConnector shows anything. Rows still tagged with a bare
      // TracerFileInfo return here, leaving the data viewer and the properties as they are.
      FileNodeConnector fnc = gridTracerDetails.Rows[inx].Tag as FileNodeConnector;
      if (fnc == null)
        return;

      // update properties
      dataFileViewer1.DataXML.Clear();
      // A file whose source port is "error" shows its "ErrorTrace" property in the error pane and
      // clears the data text. Any other file shows its data and clears the error pane.
      if (fnc.File.SourcePortName == "error")
      {
        dataFileViewer1.DataText.Text = string.Empty;
        dataFileViewer1.ErrorText.Text = fnc.File.FindProperty("ErrorTrace");
        dataFileViewer1.SetFocus("error");
      }
      else
      {
        dataFileViewer1.DataText.Text = fnc.File.Data;
        dataFileViewer1.ErrorText.Text = string.Empty;
        dataFileViewer1.SetFocus("text");
      }

      gridTraceProperties.Rows.Clear();

      int ridx;
      // Lists the file's properties in the order `Properties` enumerates them, replacing any rows
      // from an earlier file.
      foreach (KeyValuePair<string, string> arg in fnc.File.Properties)
      {
        ridx = gridTraceProperties.Rows.Add();
        gridTraceProperties.Rows[ridx].Cells[gridColTracePropName.Index].Value = arg.Key;
        gridTraceProperties.Rows[ridx].Cells[gridColTracePropValue.Index].Value = arg.Value;
      }
      gridTraceProperties.ClearSelection();
      WriteLog(string.Format("_refreshTraceProperties [from {0}]: finished, properties: {1}", caller, gridTraceProperties.Rows.Count));
    }

    private void btnBringToCenter_Click(object sender, EventArgs e)
    {
      if (_selectedNode != null)
        diagramView.BringIntoView(_selectedNode);
    }

    /// <summary>
    /// Only Ctrl+A with no other modifier is intercepted, so Ctrl+Shift+A goes on to the base
    /// class. It returns true and consumes the key even when no node is selected.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      KeyEventArgs k = new KeyEventArgs(keyData);
      Keys keyCode = k.KeyCode;
      switch (keyCode)
      {
        case Keys.A:
          if (k.Modifiers == Keys.Control)
          {
            if (_selectedNode != null)
              diagramView.BringIntoView(_selectedNode);
            return true;
          }
          break;
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion

    #region debugging
    /// <summary>
    /// Logs the first selected row's selection state, index and Tag. With no selection it logs
    /// count 0, index -1 and an empty tag. The text is always built, but it is printed only when
    /// `_debugging` is set.
    /// </summary>
    public void WriteLog(string funcName, DataGridView grid)
    {
      int count = grid.SelectedRows.Count;
      int inx = -1;
      object tag = null;
      bool selected = false;
      if (count > 0)
      {
        selected = grid.SelectedRows[0].Selected;
        inx = grid.SelectedRows[0].Index;
        tag = grid.SelectedRows[0].Tag;
      }

      string txt = string.Format("{0}: count={1}, selected={2}, index={3}, tag={4}",
        funcName, count, selected, inx, tag);

      WriteLog(txt);
    }

    /// <summary>
    /// Writes to the console only when `_debugging` is true, prefixing the time with millisecond
    /// precision.
    /// </summary>
    public void WriteLog(string txt)
    {
      if (_debugging == true)
        Console.WriteLine(string.Format("{0} -> {1}", DateTime.Now.ToString("HH:mm:ss.fff"), txt));
    }
    #endregion

    /// <summary>
    /// Disposes the designer-created `components` container only on an explicit dispose, then lets
    /// the base control release the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
  }
}
