/*
 * Shows a server's profiles in a tree and draws a chosen route as a diagram of component nodes and
 * port links. ConnectToServer must run first. It loads the tree images and registers each
 * component type's image with _userEnvironment. It then builds one node template per image in
 * _nodes, at the same index as the image list, and fills the tree with profile folders. _loadRoute
 * then reads a route's components and shifts their coordinates into view. It places a node for
 * each component through _addNode, keyed by component ID in _installedNodes, and uses that
 * dictionary to join output ports to input ports with links. _currentRouteName and _currentRoute
 * remember what is drawn, so reselecting the same route does not redraw it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.Layout;
using MindFusion.Drawing;
using GenericUtilities;
using FileUtilities;
using CommonControls;

namespace XtracerConsole
{
   public partial class CodeDesigner : UserControl
   {
      #region Data Members
      /// <summary>
      /// Supplies Preferences for the saved splitter positions and ModuleName for every UserInfo
      /// store created in ConnectToServer.
      /// </summary>
      private frmMain _parent;
      private ResourceHelper _resource;
      private TreeView _tvProfiles;
      private TreeView _tvProfileDetails;
      private GenericItemTreeView _tvVariables;
      private PropertyGrid _propertyGrid;
      private ContextMenuStrip _contextMenu;
      private ImageList _genericImages;
      /// <summary>
      /// Created in ConnectToServer; its ImageList is indexed in step with _nodes, and _addNode
      /// reads both by the same index.
      /// </summary>
      private UserInfo _userEnvironment;
      /// <summary>
      /// Store named "testData", saved in ConnectToServer with item name "profile" and the server's
      /// IP address.
      /// </summary>
      private UserInfo _userTestData;
      /// <summary>
      /// Store named "sourceCode", set up the same way as _userTestData.
      /// </summary>
      private UserInfo _profileDatabase;
      /// <summary>
      /// Server root of the profiles tree; set back to null when the profile folders cannot be
      /// read.
      /// </summary>
      private TreeNode _tvRoot;
      private TreeNode _tvSelectedProfileNode;
      private TreeNode _tvSelectedRouteNode;
      private TreeNode _tvSelectedCompNode;
      /// <summary>
      /// Pre-incremented in _scanProfile, so the first scanner gets ID 1 and every later one a new
      /// number.
      /// </summary>
      private int _scannerID;
      /// <summary>
      /// Set together with _currentRoute only after a route has been fully drawn; _loadRoute
      /// compares both to skip redrawing.
      /// </summary>
      private string _currentRouteName = string.Empty;
      private ProfileRouteDetails _currentRoute;
      private string _currentProfileName = string.Empty;
      private string _currentCompName = string.Empty;
      /// <summary>
      /// Maps a component ID, or a generated GUID for nodes with no component, to its drawn node.
      /// Replaced for each route, so link lookups only find nodes of the route now drawn.
      /// </summary>
      private Dictionary<string, ShapeNodeEx> _installedNodes = new Dictionary<string, ShapeNodeEx>();
      /// <summary>
      /// Keyed by CompType; rebuilt on each connect, and Add throws if two registered images share
      /// a CompType.
      /// </summary>
      private Dictionary<string, CustomImage> _customImages = new Dictionary<string, CustomImage>();
      private ShapeNode _selectedNode;
      private NodeProps _selectedNodeProperties;
      private ProfileScanner _scanner;
      private int _selectedTracerIndex = -1;
      private TraceController _traceController;
      private GenericItemDatabase _dbVariables;
      private Dictionary<string, GenericItemDatabase> _variableDatabases;
      private frmViewItems _frmViewItems;
      /// <summary>
      /// Set only at the end of the constructor, so it is still false while InitializeComponent
      /// runs and the saved splitter positions are applied.
      /// </summary>
      private bool _initialized;
      private bool _debugging;
      private bool _autoCenterAlign;
      #endregion

      /// <summary>
      /// The main window hands in its trees, property grid and context menu, which this control
      /// fills and reads. Saved splitter positions are applied before moves start to be saved.
      /// </summary>
      public CodeDesigner(frmMain parent, ResourceHelper resource, TreeView tvProfiles, TreeView tvProfileDetails, GenericItemTreeView tvVariables, PropertyGrid propertyGrid, ContextMenuStrip contextMenu)
      {
         // The handed-in controls are stored before InitializeComponent runs.
         _parent = parent;
         _resource = resource;
         _tvProfiles = tvProfiles;
         _tvProfileDetails = tvProfileDetails;
         _tvVariables = tvVariables;
         _propertyGrid = propertyGrid;
         _contextMenu = contextMenu;
         InitializeComponent();

         // The array order ties each splitter to a preference key: index i reads
         // "code_designer_splitter{i+1}_position", so splitter1 uses ...splitter1_position and
         // splitter7 uses ...splitter7_position.
         Splitter[] splitters = { splitter1, splitter2, splitter3, splitter4, splitter5, splitter6, splitter7 };
         for (int i = 0; i < splitters.Length; i++)
         {
            // An empty value leaves the designer's own position in place; a non-numeric value
            // makes int.Parse throw out of the constructor.
            string position = _parent.Preferences[string.Format("code_designer_splitter{0}_position", i + 1)];
            if (position.Length > 0)
               splitters[i].SplitPosition = int.Parse(position);
         }
         // Auto centre alignment starts switched on for every new designer.
         _autoCenterAlign = true;
         _initialized = true;
      }

      /// <summary>
      /// Splits a route node text such as "Orders [3]" into "Orders" and 3; without a " [n]"
      /// suffix the text is the name and the version is -1.
      /// </summary>
      public string RouteName(string text, out int version)
      {
         // The out value must be assigned on every path; it is reset at the failure branch because
         // a failed TryParse writes 0.
         version = -1;
         int index = text.LastIndexOf(" [");
         // Example "Orders [3]": index is 6, and the substring starts at 8 with length 10-6-3=1,
         // giving "3". "Orders [x]", "Orders [3" or plain "Orders" fail and return the whole text
         // with -1. LastIndexOf means "A [1] [2]" gives "A [1]" and 2.
         if (index == -1 || !text.EndsWith("]") || !int.TryParse(text.Substring(index + 2, text.Length - index - 3), out version))
         {
            version = -1;
            return text;
         }
         return text.Substring(0, index);
      }

      /// <summary>
      /// Same split as the two-argument overload, with the version discarded.
      /// </summary>
      public string RouteName(string text)
      {
         int version;
         return RouteName(text, out version);
      }

      // Packaging stuff
      public bool ConnectToServer()
      {
         // The caller's cursor is saved so every return path below can restore it after the wait
         // cursor.
         Cursor cursor = Cursor.Current;
         Cursor.Current = Cursors.WaitCursor;

         // Marks the shared connection as an xengine server before any store or folder is built
         // from it.
         _resource.ConnInfo.Server.Type = "xengine";

         // Build profile and routes roots
         if (_tvProfiles.ImageList == null)
         {
            // The OBJ_MGR_IMAGES environment variable takes priority; the "imageFiles" config
            // setting is used only when it is unset.
            string imageDir = Environment.GetEnvironmentVariable("OBJ_MGR_IMAGES");
            if (imageDir == null)
            {
               imageDir = Utilities.GetConfigString("imageFiles", "", true);
            }

            try
            {
               // The order of these Adds fixes image indices 0 to 4, and the imageIndex constants
               // given to tree nodes below must match it.
               _genericImages = new ImageList();
               _genericImages.Images.Add(Image.FromFile(Path.Combine(imageDir, "common", "servers.png")));
               _genericImages.Images.Add(Image.FromFile(Path.Combine(imageDir, "routes.jpg")));
               _genericImages.Images.Add(Image.FromFile(Path.Combine(imageDir, "services.jpg")));
               _genericImages.Images.Add(Image.FromFile(Path.Combine(imageDir, "common", "folder.jpg")));
               _genericImages.Images.Add(Image.FromFile(Path.Combine(imageDir, "components.jpg")));

               // Always sync up
               _tvProfiles.ImageList = _genericImages;
               // Both trees share one ImageList, so profile and detail nodes use the same indices.
               _tvProfileDetails.ImageList = _genericImages;
            }
            catch (Exception err)
            {
               Cursor.Current = cursor;
               MessageBox.Show(string.Format("X-tracer failed to load images\r\nERROR: {0}", err.Message));
               // A missing or unreadable image file ends the whole process with exit code 1, not
               // just this call.
               Environment.Exit(1);
            }
         }

         // From Define Routes form  
         try
         {
            // Everything from here to the end of the try fails as one block: the first exception
            // from a registration stops the ones after it.
            _userEnvironment = new UserInfo(_parent.ModuleName, _resource, "userInfo");

            // Each registration passes a component type, display name, image path under XEServer,
            // width, height, a port layout string and a flag. The type string is later matched
            // against route component types, and the width and height size the drawn node.
            _userEnvironment.CheckImage(new CustomImage("Alert", "Alert", @"XEServer\features\route-engine\components\alert\resources\images\alert.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("FilesystemIn", "FS Inbound", @"XEServer\features\route-engine\components\filesystem\resources\images\filesystemin.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("FilesystemOut", "FS Outbound", @"XEServer\features\route-engine\components\filesystem\resources\images\filesystemout.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("Aggregator", "Aggregator", @"XEServer\features\route-engine\components\aggregator\resources\images\aggregator.base.img.gif", 60, 60, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("Router", "Router", @"XEServer\features\route-engine\components\router\resources\images\router.base.img.gif", 60, 60, "IN:0.5?;OUT:0.30,0.70", false));
            _userEnvironment.CheckImage(new CustomImage("DataStorageIn", "DS Inbound", @"XEServer\features\route-engine\components\datastorage\resources\images\datastoragein.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("DataStorageOut", "DS Outbound", @"XEServer\features\route-engine\components\datastorage\resources\images\datastorageout.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("BCountersInboundEndpoint", "BCounter Inbound", @"XEServer\features\bcounters\resources\images\bcountersinboundendpoint.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("BCountersOutboundEndpoint", "BCounter Outbound", @"XEServer\features\bcounters\resources\images\bcountersoutboundendpoint.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("Groovy", "Groovy", @"XEServer\features\route-engine\components\groovy\resources\images\groovy.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("DBReader", "DB Reader", @"XEServer\features\route-engine\components\db-connector\resources\images\dbreader.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("DBWriter", "DB Writer", @"XEServer\features\route-engine\components\db-connector\resources\images\dbwriter.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("Splitter", "Splitter", @"XEServer\features\route-engine\components\splitter\resources\images\splitter.base.img.gif", 60, 60, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("XMLSplitter", "XML Splitter", @"XEServer\features\route-engine\components\splitter\resources\images\xmlsplitter.base.img.gif", 60, 60, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("Velocity", "Velocity", @"XEServer\features\route-engine\components\velocity\resources\images\velocity.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("Datascrubber", "Data Scrubber", @"XEServer\features\route-engine\components\datascrubber\resources\images\datascrubber.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("JMSInbound", "JMS Inbound", @"XEServer\features\route-engine\components\jms\resources\images\jmsinbound.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("JMSOutbound", "JMS Outbound", @"XEServer\features\route-engine\components\jms\resources\images\jmsoutbound.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("IBMMQInbound", "IBMMQ Inbound", @"XEServer\features\route-engine\components\ibmmq\resources\images\ibmmqinbound.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("IBMMQOutbound", "IBMMQ Outbound", @"XEServer\features\route-engine\components\ibmmq\resources\images\ibmmqoutbound.base.img.gif", 83, 57, "IN:0.5?;OUT:0.30,0.70", true));
            // Unlike the other entries, the subroute inbound image lists only an OUT part in its
            // layout string, and the outbound one below only an IN part.
            _userEnvironment.CheckImage(new CustomImage("SubrouteIn", "Parent Inbound", @"XEServer\features\route-engine\components\subroute\resources\images\subroutein.base.img.gif", 83, 57, "OUT:0.5", true));
            _userEnvironment.CheckImage(new CustomImage("SubrouteOut", "Parent Outbound", @"XEServer\features\route-engine\components\subroute\resources\images\subrouteout.base.img.gif", 83, 57, "IN:0.5", true));
            _userEnvironment.CheckImage(new CustomImage("SubrouteProcessor", "Subroute", @"XEServer\features\route-engine\components\subroute\resources\images\subrouteprocessor.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("KafkaInbound", "Kafka Inbound", @"XEServer\features\kafka\resources\images\kafkainbound.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", false));
            _userEnvironment.CheckImage(new CustomImage("KafkaOutbound", "Kafka Outbound", @"XEServer\features\kafka\resources\images\kafkaoutbound.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", false));

            // Xengine
            _userEnvironment.CheckImage(new CustomImage("Zip", "Zip", @"XEServer\features\route-engine\components\zip\resources\images\zip.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("UnZip", "UnZip", @"XEServer\features\route-engine\components\zip\resources\images\unzip.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));

            _userEnvironment.CheckImage(new CustomImage("Native2XData", "Native To XData", @"XEServer\features\xengine\components\n2x\resources\images\native2xdata.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("XData2Native", "XData To Native", @"XEServer\features\xengine\components\x2n\resources\images\xdata2native.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("JData2Native", "JData To Native", @"XEServer\features\xengine\components\j2n\resources\images\jdata2native.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("Translator", "Translator", @"XEServer\features\xengine\components\translator\resources\images\translator.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("XMLTransformer", "XML Transformer", @"XEServer\features\route-engine\components\xmltransformer\resources\images\xmltransformer.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("StatReporter", "Statistic Reporter", @"XEServer\features\route-engine\components\stat-reporter\resources\images\statreporter.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("JSON2XML", "JSON To XML", @"XEServer\features\route-engine\components\stat-reporter\resources\images\statreporter.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("XML2JSON", "XML To JSON", @"XEServer\features\route-engine\components\stat-reporter\resources\images\statreporter.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("JsonProcessor", "Json Value Extractor", @"XEServer\features\route-engine\components\jsonpath\resources\images\jsonprocessor.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("XPathprocessor", "XML Value Extractor", @"XEServer\features\route-engine\components\xpath\resources\images\xpathprocessor.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("DupCheckComponent", "Duplicates Check", @"XEServer\features\dupcheck\resources\images\dupcheckcomponent.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("HashCalculator", "Hash Calculator", @"XEServer\features\dupcheck\resources\images\hashcalculator.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("RESTfulClient", "RESTful Web Service Client", @"XEServer\features\route-engine\components\restful-client\resources\images\restfulclient.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("SOAPCall", "SOAP Web Service Call", @"XEServer\features\route-engine\components\soap-call\resources\images\soapcall.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("RESTfulWebServiceInbound", "RESTful Web Service Inbound", @"XEServer\features\route-engine\components\restful-ws\resources\images\restfulwebserviceinbound.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
            _userEnvironment.CheckImage(new CustomImage("RESTfulWebServiceOutbound", "RESTful Web Service Outbound", @"XEServer\features\route-engine\components\restful-ws\resources\images\restfulwebserviceoutbound.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
 
            // 7.7
            _userEnvironment.CheckImage(new CustomImage("ErrorChannel", "Error Channel Inbound", @"XEServer\features\route-engine\components\errorchannel\resources\images\errorchannel.base.img.gif", 100, 90, "IN:0.5?;OUT:0.30,0.70", true));
         }
         catch (Exception ex)
         {
            // Returns false with the cursor restored; _userEnvironment stays assigned, and _nodes
            // and the tree are left as they were.
            Cursor.Current = cursor;
            MessageBox.Show(string.Format("Failed to copy route graphics\r\nERROR: {0}", ex.Message));
            return false;
         }
         // The image list is only read after SetUpList; its count sizes _nodes.
         _userEnvironment.SetUpList();
         // Images are found by component type, and each has a diagram node template of its own
         // at the same index as in the image list.
         _customImages = new Dictionary<string, CustomImage>();
         // Node template i is built from image i, so an index from the image list can be used
         // directly on _nodes in _addNode.
         _nodes = new Node[_userEnvironment.ImageList.Count];
         for (int i = 0; i < _nodes.Length; i++)
         {
            CustomImage image = _userEnvironment.ImageList[i];
            // This Add is outside any try, so a duplicate CompType throws out of ConnectToServer.
            _customImages.Add(image.CompType, image);
            _nodes[i] = new Node(null, new Shape(), image);
         }

         // Both stores are created and saved again on every connect, using the server address
         // current at that time.
         _userTestData = new UserInfo(_parent.ModuleName, _resource, "testData");
         _userTestData.ItemName = "profile";
         _userTestData.ServerAddress = _resource.ConnInfo.Server.IpAddress;
         _userTestData.Save();

         _profileDatabase = new UserInfo(_parent.ModuleName, _resource, "sourceCode");
         _profileDatabase.ItemName = "profile";
         _profileDatabase.ServerAddress = _resource.ConnInfo.Server.IpAddress;
         _profileDatabase.Save();

         // Root text is "alias: address". Its tag marks it as the server node, carrying the XES
         // root path.
         _tvRoot = new TreeNode(string.Format("{0}: {1}", _resource.ConnInfo.AliasName, _resource.ConnInfo.Server.IpAddress));
         _tvRoot.NodeFont = new Font("Arial", 8, FontStyle.Bold);
         _tvRoot.ForeColor = Color.Blue;
         _tvRoot.ImageIndex = _tvRoot.SelectedImageIndex = imageIndexServers;
         _tvRoot.Tag = new ScannerNodeType(ScannerNodeType.NodeType.server, null, _resource.XESRoot, _resource);
         _tvProfiles.Nodes.Add(_tvRoot);

         // 6.0.3 - Use XES folders to build
         if (_resource.XESRoot.Length > 0)
         {
            try
            {
               // For each remote profile folder, a local path ending in "test.tmp" under that
               // profile's name is built and handed to Utilities.CheckFolders.
               DirectoryInfo folder = new DirectoryInfo(_resource.XESProfilesRemote);
               DirectoryInfo[] folders = folder.GetDirectories();
               foreach (DirectoryInfo remoteFolder in folders)
               {
                  string files = _resource.BuildPathEx(true, "mapLocalProfiles", _resource.XESProfiles, remoteFolder.Name, "test.tmp");
                  Utilities.CheckFolders(files);
               }

               // Profile nodes come from the local profile folders, not the remote ones; each is
               // tagged as a profile node with its folder name.
               folder = new DirectoryInfo(_resource.XESProfilesLocal);
               folders = folder.GetDirectories();
               foreach (DirectoryInfo pfolder in folders)
               {
                  string profileName = pfolder.Name;
                  TreeNode nodeProfile = _tvRoot.Nodes.Add(profileName);
                  nodeProfile.ImageIndex = nodeProfile.SelectedImageIndex = imageIndexProfile;
                  nodeProfile.Tag = new ScannerNodeType(ScannerNodeType.NodeType.profile, null, profileName, _resource);
               }
            }
            catch (Exception e)
            {
               Cursor.Current = cursor;
               MessageBox.Show(string.Format("Failed to locate root folder [{0}] for {1}\r\nERROR: {2}", _resource.XESRoot, _resource.ConnInfo.AliasName, e.Message));
               // Removing the root also drops any profile nodes added to it before the failure, so
               // the tree shows nothing for this server.
               _tvProfiles.Nodes.Remove(_tvRoot);
               _tvRoot = null;
               return false;
            }
         }

         Cursor.Current = cursor;
         return true;
      }

      private ProfileScanner _scanProfile(string profileName)
      {
         // 6.7.1
         ProfileScanner profileScanner = new ProfileScanner(_userEnvironment, ++_scannerID);
         profileScanner.Resource.ProfileName = profileName;
         profileScanner.FormatHTML = false;
         profileScanner.IncludeComponents = true;
         profileScanner.IncludeComponentDetails = true;
         profileScanner.IncludeComponentPortParameters = true;
         profileScanner.IncludeComponentRelations = true;
         profileScanner.GenerateReport = true;
         profileScanner.ScanProfile();
         return profileScanner;
      }

      // Load a specific route
      private bool _loadRoute(ScannerNodeType snt, bool refresh = false)
      {
         // Each route overload writes its own log tag, so the log shows which entry point was
         // used.
         WriteLog("_loadRoute_1");
         // The node's Tag must hold a ProfileRouteDetails; any other type makes this cast throw.
         ProfileRouteDetails pr = (ProfileRouteDetails)snt.Tag;
         return _loadRoute(pr, refresh);
      }

      public bool LoadRoute(FileUtilities.ProfileRouteDetails route, bool refresh = false)
      {
         // The selected route node is updated only when drawing succeeded, looked up by name with
         // version -1.
         if (_loadRoute(route, refresh))
         {
            _tvSelectedRouteNode = _findRouteByName(route.Name, -1);
            return true;
         }

         return false;
      }

      private bool _loadRoute(ProfileRouteDetails route, bool refresh = false)
      {
         WriteLog("_loadRoute_2");
         // Reselecting the very route already drawn returns early without redrawing, unless refresh
         // is set; another version of it is drawn.
         if (!refresh && _currentRouteName == route.Name && _currentRoute == route)
         {
            return true;
         }

         int totalXOffset = 0;
         int totalYOffset = 0;
         // The old diagram and node map are dropped first, so the nodes and links of the previous
         // route never mix with this one.
         dgrMain.ClearAll();
         _installedNodes = new Dictionary<string, ShapeNodeEx>();

         // Traverse child nodes in profile.  We first need to
         // figure out the offset based on negative coordinates.
         foreach (ProfileRouteComponent comp in route.Components)
         {
            int imageIndex = _findImageIndex(comp.Type);
            if (imageIndex != -1)
            {
               if (comp.X < totalXOffset)
               {
                  totalXOffset = comp.X;
               }
               if (comp.Y < totalYOffset)
               {
                  totalYOffset = comp.Y;
               }
            }
         }

         // The offset puts the leftmost and topmost negative component at 400. For example, with a
         // minimum X of -50 it becomes -450 and then 450, so -50 moves to 400. With no negative X
         // the minimum stays 0, the offset is 400, and X=120 lands at 520.
         totalXOffset = totalXOffset - 400;
         totalYOffset = totalYOffset - 400;
         totalXOffset = totalXOffset * -1;
         totalYOffset = totalYOffset * -1;

         // Traverse child nodes in route, shift them by the offset once
         // and add them to the designer.
         foreach (ProfileRouteComponent comp in route.Components)
         {
            int imageIndex = _findImageIndex(comp.Type);
            if (imageIndex != -1)
            {
               // OffsetApplied stops a reload or refresh from shifting a component twice. Later
               // loads still compute an offset, but it only applies to components not yet shifted.
               if (!comp.OffsetApplied)
               {
                  comp.X = comp.X + totalXOffset;
                  comp.Y = comp.Y + totalYOffset;
                  comp.OffsetApplied = true;
               }

               // The return value is not needed because _addNode always returns true; a repeated
               // component ID makes its dictionary Add throw.
               _addNode(imageIndex, comp.X, comp.Y, comp);
            }
         }

         // Traverse each component and look at the input/output ports with connectors
         foreach (ProfileRouteComponent comp in route.Components)
         {
            ShapeNodeEx sne1 = null;
            if (_installedNodes.TryGetValue(comp.ID, out sne1))
            {
               // Trace grid rows belonging to this component get tied to its new node. A row still
               // holding a TracerFileInfo is wrapped in a FileNodeConnector. A row converted on an
               // earlier load keeps its connector and only gets the new shape, since the previous
               // shape was cleared.
               List<int> traceRows = _findNodeTrace(comp);
               if (traceRows != null)
               {
                  foreach (int index in traceRows)
                  {
                     TracerFileInfo traceFile = gridTracerDetails.Rows[index].Tag as TracerFileInfo;
                     if (traceFile != null)
                     {
                        FileNodeConnector fnode = new FileNodeConnector(traceFile, sne1.Shape, route, comp);
                        gridTracerDetails.Rows[index].Tag = fnode;
                     }
                     else
                     {
                        FileNodeConnector fnode = gridTracerDetails.Rows[index].Tag as FileNodeConnector;
                        if (fnode != null)
                        {
                           fnode.Node = sne1.Shape;
                        }
                     }
                  }
               }

               foreach (ProfileRouteComponentPort port in comp.Ports)
               {
                  // Links are drawn only from non-input ports, so each connector is handled once
                  // from its source side.
                  if (port.Type != ProfileRouteComponentPort.PortType.input)
                  {
                     foreach (ProfileRouteComponentConnector connector in port.Connectors)
                     {
                        // The "original" and "error" ports are drawn only for command-driven
                        // components; other ports are always drawn.
                        if (comp.CommandDriven || (port.Name != "original" && port.Name != "error"))
                        {
                           ShapeNodeEx sne2 = null, sne3 = null;
                           // Both ends must have been drawn; a connector touching an unimaged
                           // component is skipped without a link.
                           if (_installedNodes.TryGetValue(connector.From.CompId, out sne2) && _installedNodes.TryGetValue(connector.To.CompId, out sne3))
                           {
                              ShapeNode from = sne2.Shape;
                              ShapeNode to = sne3.Shape;
                              // Anchor indices are looked up by port on each shape's anchor
                              // pattern, so the link starts at the output port's anchor and ends
                              // at the matching input port's anchor.
                              int outIndex = _findAnchorPoint(from.AnchorPattern.Points, port);
                              int inIndex = _findAnchorPoint(to.AnchorPattern.Points, sne3.Component.FindPort(connector.To));

                              // 1st link
                              DiagramLink link = new DiagramLink(dgrMain, from, to);
                              link.CascadeOrientation = MindFusion.Diagramming.Orientation.Auto;
                              link.SegmentCount = 1;
                              link.OriginAnchor = outIndex;
                              link.DestinationAnchor = inIndex;
                              link.TextAlignment = StringAlignment.Near;

                              // Links into a Router get a pointer arrowhead; links into any other
                              // component get a triangle.
                              if (sne3.Component.Type == "Router")
                              {
                                 link.HeadShape = ArrowHeads.PointerArrow;
                              }
                              else
                              {
                                 link.HeadShape = ArrowHeads.Triangle;
                              }

                              // 2nd link
                              DiagramLink link2 = new DiagramLink(dgrMain, to, from);
                              link2.SegmentCount = 1;
                              link2.OriginAnchor = inIndex;
                              link2.DestinationAnchor = outIndex;

                              RectangleF r1 = from.Bounds;
                              RectangleF r2 = to.Bounds;
                              PointF pt1 = link.ControlPoints.GetAt(0);
                              PointF ptLink2 = link2.ControlPoints.GetAt(0);

                              // Not real Y height, but the link draws alittle off
                              // on my browser.  Adjusting for the red dot.
                              double h = ptLink2.Y - pt1.Y;
                              if (h < 0)
                              {
                                 h = h * -1;
                              }

                              // This just keeps it from looking ugly in the designer.
                              if (h <= 1)
                              {
                                 if (link.SegmentCount == 2)
                                 {
                                    PointF pt2 = link.ControlPoints.GetAt(1);
                                    pt2.X = pt1.X;
                                    pt2.Y = pt1.Y;
                                    link.ControlPoints.SetAt(1, pt2);

                                    link.TextStyle = LinkTextStyle.MiddleSegment;
                                    link.TextAlignment = StringAlignment.Center;
                                    link.Text = port.Name;
                                 }
                              }
                              else if (connector.Location.Count == 8)
                              {
                                 link.SegmentCount = 3;
                                 pt1 = link.ControlPoints.GetAt(0);
                                 PointF pt2 = link.ControlPoints.GetAt(1);
                                 PointF pt3 = link.ControlPoints.GetAt(2);

                                 double x = connector.Location[0] * 0.2673;
                                 pt2.X = pt1.X + (float)x;
                                 pt2.Y = pt1.Y;

                                 pt3.X = pt2.X;
                                 pt3.Y = ptLink2.Y;

                                 link.ControlPoints.SetAt(1, pt2);
                                 link.ControlPoints.SetAt(2, pt3);

                                 link.TextStyle = LinkTextStyle.MiddleSegment;
                                 link.TextAlignment = StringAlignment.Center;
                                 link.Text = port.Name;
                              }
                              else if (connector.Location.Count == 16)
                              {
                                 link.SegmentCount = 5;
                                 pt1 = link.ControlPoints.GetAt(0);
                                 PointF pt2 = link.ControlPoints.GetAt(1);
                                 PointF pt3 = link.ControlPoints.GetAt(2);
                                 PointF pt4 = link.ControlPoints.GetAt(3);
                                 PointF pt5 = link.ControlPoints.GetAt(4);

                                 // These numbers appear to be absolute. No need to 
                                 // acctually grab X or Y, just [0], [5], [14]
                                 double x1 = connector.Location[0] * 0.2673;
                                 double y1 = connector.Location[5] * 0.2673;
                                 double x2 = connector.Location[14] * 0.2673;

                                 pt2.X = pt1.X + (float)x1;
                                 pt2.Y = pt1.Y;

                                 pt3.X = pt2.X;
                                 pt3.Y = pt2.Y + (float)y1;

                                 pt5.X = ptLink2.X + (float)x2;
                                 pt5.Y = ptLink2.Y;

                                 pt4.X = pt5.X;
                                 pt4.Y = pt3.Y;


                                 link.ControlPoints.SetAt(1, pt2);
                                 link.ControlPoints.SetAt(2, pt3);
                                 link.ControlPoints.SetAt(3, pt4);
                                 link.ControlPoints.SetAt(4, pt5);

                                 // 16 entries, 5 bends. Nice :)  Note:  We only draw the arrow, not
                                 // where it goes.  Hence only grabbing the X position. The port numbering is
                                 // mostly used.

                                 link.TextStyle = LinkTextStyle.MiddleSegment;
                                 link.TextAlignment = StringAlignment.Center;
                                 link.Text = port.Name;

                                 // First pair needs to be X,Y
                                 // Second pair just X and Y
                                 // Third pair needs to be X,Y
                                 // Fourth pair just X and Y
                                 // Anything past 16 we probably need to add another node

                                 // First pair X, Y
                                 // X coordinate, Y zero
                                 // Y coordinate,  X value seems to be a repeat of the pair above
                                 // X coordinate, Y zero value seems to be a repeat of the first pair
                                 // X = 0.2673 x what X that was a match, Y  is always zero
                                 // ==== Jump down 5 pairs
                                 // [5] = Y offset modifier
                                 // ==== jump down 9 more pairs
                                 // [14] = the pair in the middle = the X from the label we added earlier (wow),
                                 // but this one uses Y X.  So 6442.45 becomes 464.244. Moving on...
                                 // 5 bends in these are basically the 5 first items modified.  So
                                 // seems weird to me, but at least this makes it more consistent across
                                 // all Xengine components.  464.244 becomes 260.29.  Weird, but will take it :)
                              }

                              // The connector keeps its drawn link, so code holding the route data
                              // can reach the link on the diagram.
                              connector.Tag = link;

                              dgrMain.Links.Add(link);
                           }
                        }
                     }
                  }
               }
            }
         }

         // Recorded only after every node and link is drawn; these are the values the early-return
         // check compares.
         _currentRouteName = route.Name;
         _currentRoute = route;
         // Focus moves to the trace grid only when it has rows.
         if (gridTracerDetails.Rows.Count > 0)
         {
            gridTracerDetails.Focus();
         }

         return true;
      }

      private bool _addNode(int index, int X, int Y, ProfileRouteComponent comp = null)
      {
         // X and Y are the component's own coordinates, taken as a point of the view, so the
         // node lands in the same place wherever the window sits on screen.
         PointF dpf = diagramView.ClientToDoc(new System.Drawing.Point(X, Y));
         // The index must be valid in both _nodes and the image list, which ConnectToServer built
         // in parallel.
         Node node = _nodes[index];
         CustomImage imageInfo = _userEnvironment.ImageList[index];

         string id = string.Empty;
         // The node is created at the image's registered width and height, then ResizeToFitImage
         // adjusts it to the image itself.
         ShapeNode sn = dgrMain.Factory.CreateShapeNode(dpf, new SizeF(imageInfo.Width, imageInfo.Height));
         sn.Shape = node.Template;
         sn.Shape.Image = imageInfo.Image;
         sn.ImageAlign = MindFusion.Drawing.ImageAlign.Absolute;
         sn.Shape.EnableOutline = false;
         sn.ResizeToFitImage();
         sn.HandlesStyle = HandlesStyle.Custom;
         sn.EnabledHandles = AdjustmentHandles.Resize;
         sn.Tag = comp;

         if (comp != null)
         {
            // The four lines bound a text box spanning -1000 to 1100 across and -40 to -10 down,
            // outside the shape's own frame. This places the component name beside the shape's top
            // edge rather than over the image.
            int textBottom = -10;
            int textTop = -40;
            sn.Shape.TextArea = new ElementTemplate[] {
               new LineTemplate(-1000f, textBottom, 1100f, textBottom),
               new LineTemplate(1100f, textBottom, 1100f, textTop),
               new LineTemplate(1100f, textTop, -1000f, textTop),
               new LineTemplate(-1000f, textTop, -1000f, textBottom)};

            sn.TextFormat.LineAlignment = StringAlignment.Near;
            sn.Text = comp.Name;
            id = comp.ID;
            // Component nodes take anchors built from their ports by _addAnchors, which
            // _findAnchorPoint later searches when links are drawn.
            sn.AnchorPattern = _addAnchors(comp, imageInfo);
         }
         else
         {
            // A node without a component uses the template's anchors and a new GUID as its key, so
            // it cannot clash with a component ID.
            sn.AnchorPattern = node.Anchor;
            id = Guid.NewGuid().ToString();
         }

         ShapeNodeEx sne = new ShapeNodeEx(id, sn, node, comp);
         // Throws if the key is already installed, for example when two components in a route
         // share an ID.
         _installedNodes.Add(id, sne);
         return true;
      }

   }
}
