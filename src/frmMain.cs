using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GenericUtilities;
using FileUtilities;

namespace XtracerConsole
{
  /// <summary>
  /// The main window: the profiles, details and variables trees, the property grid and the code
  /// designer, with the connection to the server's share and its two folder monitors.
  /// </summary>
  public partial class frmMain : Form
  {
    private UserPreferences _preferences;
    private ResourceHelper _resource;
    private CodeDesigner _designer;
    private ResourceMonitorThread[] _monitors = new ResourceMonitorThread[0];
    private XmlDocument _testItems = new XmlDocument();

    public frmMain()
    {
      InitializeComponent();
      _preferences = new UserPreferences(Utilities.GetConfigString("preferencesFile", "preferences.xml", true));
      _createDesigner();
    }

    public string ModuleName
    {
      get { return "XtracerConsole"; }
    }

    public UserPreferences Preferences
    {
      get { return _preferences; }
    }

    public CodeDesigner Designer
    {
      get { return _designer; }
    }

    /// <summary>
    /// The file that records the traces taken as test items, one element per profile.
    /// </summary>
    private string _testItemsFile
    {
      get { return Path.Combine(_resource.RootFolderLocal, "testItems.xml"); }
    }

    private void _createDesigner()
    {
      // The old designer is taken off the window, not disposed: its grids report selection
      // changes while they are torn down, and its handlers would read them.
      if (_designer != null)
        panelDesigner.Controls.Remove(_designer);
      _resource = new ResourceHelper(_preferences);
      _designer = new CodeDesigner(this, _resource, _tvProfiles, _tvProfileDetails, _tvVariables, _propertyGrid, _contextMenu);
      _designer.Dock = DockStyle.Fill;
      panelDesigner.Controls.Add(_designer);
    }

    /// <summary>
    /// Builds the connection from the preferences, lists the server's profiles and starts watching
    /// the selected profile's trace and route folders.
    /// </summary>
    public bool Connect()
    {
      _shutdownMonitors();
      _tvProfiles.Nodes.Clear();
      _tvProfileDetails.Nodes.Clear();
      _createDesigner();
      if (!_designer.ConnectToServer())
        return false;

      _testItems = new XmlDocument();
      if (File.Exists(_testItemsFile))
        _testItems.Load(_testItemsFile);
      else
        _testItems.AppendChild(_testItems.CreateElement("testItems"));

      _monitors = new ResourceMonitorThread[] { new ResourceMonitorThread(1, _resource, "tracers"), new ResourceMonitorThread(2, _resource, "services") };
      foreach (ResourceMonitorThread monitor in _monitors)
      {
        monitor.ItemsChangedEvent = _itemsChangedHandler;
        monitor.Start();
      }
      return true;
    }

    /// <summary>
    /// The test-item element of a profile, made when the profile has none yet.
    /// </summary>
    public XmlElement TestItemNode(string profileName)
    {
      XmlElement node = (XmlElement)_testItems.DocumentElement.SelectSingleNode(string.Format("profile[@name='{0}']", profileName));
      if (node == null)
      {
        node = _testItems.CreateElement("profile");
        node.SetAttribute("name", profileName);
        _testItems.DocumentElement.AppendChild(node);
      }
      return node;
    }

    public void ShowRouteName(CodeDesigner designer, TracerFolderInfo tracer, bool flag)
    {
      TracerFileInfo trace = tracer.FindTraceByRouteName(null);
      string route = trace == null ? string.Empty : trace.RouteName;
      TracerServiceInfo service = tracer.FindService(route);
      if (service != null)
        route = string.Format("{0} [{1}]", route, service.Version);
      lblRouteName.Text = string.Format("Route: {0}   Trace: {1}", route, tracer.Folder.Name);
    }

    /// <summary>
    /// Asks the user to take the trace as a test item. On yes the trace folder is recorded under
    /// the profile's test-item element and the file is saved.
    /// </summary>
    public bool ViewAndEditTestItem(int index, TracerFolderInfo folder, TracerFileInfo file)
    {
      if (MessageBox.Show(this, string.Format("Take trace [{0}] as a test item of profile {1}?", folder.Folder.Name, _resource.ProfileName), ModuleName, MessageBoxButtons.YesNo) != DialogResult.Yes)
        return false;

      XmlElement property = _testItems.CreateElement("property");
      property.SetAttribute("name", "tracer");
      XmlElement folderName = _testItems.CreateElement("folderName");
      folderName.InnerText = folder.Folder.Name;
      property.AppendChild(folderName);
      TestItemNode(_resource.ProfileName).AppendChild(property);
      _testItems.Save(_testItemsFile);
      return true;
    }

    private void _tvProfiles_AfterSelect(object sender, TreeViewEventArgs e)
    {
      ScannerNodeType snt = e.Node.Tag as ScannerNodeType;
      if (snt == null || snt.Type != ScannerNodeType.NodeType.profile)
        return;
      _designer.ResetTraceController();
      _designer.TreeNodeSelected(true, e.Node, true);
      _designer.LoadProfileTracer(snt, TestItemNode(e.Node.Text));
    }

    /// <summary>
    /// Routes and components are shown; the profile node, which the tree selects when it takes
    /// focus, is left alone, since handling it would rebuild the tree without its routes.
    /// </summary>
    private void _tvProfileDetails_AfterSelect(object sender, TreeViewEventArgs e)
    {
      ScannerNodeType snt = e.Node.Tag as ScannerNodeType;
      if (snt != null && (snt.Type == ScannerNodeType.NodeType.route || snt.Type == ScannerNodeType.NodeType.component))
        _designer.TreeNodeSelected(false, e.Node);
    }

    /// <summary>
    /// An owner of a variable draws its route, redrawn even when another version of it is shown,
    /// and a component owner is then selected on the diagram.
    /// </summary>
    private void _tvVariables_AfterSelect(object sender, TreeViewEventArgs e)
    {
      ProfileVariableHandler owner = e.Node.Tag as ProfileVariableHandler;
      if (owner == null)
        return;
      ProfileRouteComponent component = owner.VarHandler as ProfileRouteComponent;
      ProfileRouteDetails route = component == null ? owner.VarHandler as ProfileRouteDetails : component.Route;
      if (route != null)
        _designer.LoadRoute(route, true);
      if (component != null)
        _designer.SetFocusOnNode(component);
    }

    /// <summary>
    /// Monitor events arrive on worker threads and are handled on the UI thread.
    /// </summary>
    private object _itemsChangedHandler(object cmd, object data)
    {
      Utilities.InvokeWindowsControl(this, _itemsChanged, (string)cmd, data);
      return true;
    }

    private object _itemsChanged(object cmd, object data)
    {
      ResourceMonitorMessage msg = (ResourceMonitorMessage)data;
      TreeNode profile = _tvProfiles.SelectedNode;
      ScannerNodeType snt = profile == null ? null : profile.Tag as ScannerNodeType;
      if (snt == null || snt.Type != ScannerNodeType.NodeType.profile)
        return false;
      switch ((string)cmd)
      {
        case "add_folder":
          _designer.LoadProfileTracer(snt, TestItemNode(profile.Text), null, -1, (string)msg.Data);
          break;
        case "add_file":
          // The scanner fetches the new route file beside the profile's other routes and reads
          // it; the profile's details are rebuilt so that its routes list shows the new version.
          ProfileScanner scanner = (ProfileScanner)snt.Tag;
          string fileName = Path.Combine(_resource.XESProfileServicesLocal, (string)msg.Data);
          scanner.ScanService(fileName, -1, false);
          scanner.UpdateLatest(fileName);
          _designer.BuildProfileDetails(null, true);
          break;
      }
      return true;
    }

    private void _shutdownMonitors()
    {
      foreach (ResourceMonitorThread monitor in _monitors)
        monitor.Shutdown();
    }

    private void mnuConnect_Click(object sender, EventArgs e)
    {
      Connect();
    }

    private void mnuConfiguration_Click(object sender, EventArgs e)
    {
      using (frmConfiguration frm = new frmConfiguration(_preferences))
      {
        if (frm.ShowDialog(this) == DialogResult.OK)
          _preferences.Save();
      }
    }

    private void mnuExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
    {
      _shutdownMonitors();
      panelDesigner.Controls.Remove(_designer);
    }
  }
}
