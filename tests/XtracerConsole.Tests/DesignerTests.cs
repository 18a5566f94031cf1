/*
 * Drives the main window and its MindFusion designer against a TestServer. Connecting lists the
 * server's profiles and copies route graphics to the local folder. Selecting profile, route or
 * component nodes in the trees draws a route into the diagram, and clicking a diagram node fills
 * the property grid and the detail grids. The last test checks how route names are parsed and how
 * drawn nodes are placed. The constructor deletes the Sales profile's tracers folder before each
 * test, and _connected gives a window that has already connected.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonControls;
using FileUtilities;
using GenericUtilities;
using MindFusion.Diagramming;
using Xunit;

namespace XtracerConsole.Tests
{
    public class DesignerTests : IDisposable
    {
        private readonly TestServer _server = new TestServer();

        /// <summary>
        /// Runs before every test on its own fresh server, because xUnit constructs the class once
        /// per test.
        /// </summary>
        public DesignerTests()
        {
            // Without traces the profile's routes are listed as they are on the server.
            Directory.Delete(Path.Combine(_server.ProfileFolder("Sales"), "tracers"), true);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// Asserting here makes a failed connect stop the test at its cause instead of at a later
        /// lookup; the caller must dispose the window.
        /// </summary>
        private MainWindow _connected()
        {
            MainWindow window = new MainWindow(_server);
            Assert.True(window.Form.Connect());
            return window;
        }

        private static string[] _texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void MainWindowOpensWithTreesPropertiesAndDesigner()
        {
            using (MainWindow window = new MainWindow(_server))
            {
                Assert.True(window.Find<TreeView>("_tvProfiles").Visible);
                Assert.Equal("Variables", window.Find<TabPage>("tabVariables").Text);
                Assert.NotNull(window.Find<PropertyGrid>("_propertyGrid"));
                Assert.True(window.Form.Designer.Visible);
            }
        }

        [Fact]
        public void ConnectListsTheServersProfilesAndCopiesTheRouteGraphics()
        {
            using (MainWindow window = _connected())
            {
                TreeNode server = window.Find<TreeView>("_tvProfiles").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Test: localhost", server.Text);
                // Sorted, because only the set of profile names is checked, not their order in the
                // tree.
                Assert.Equal(new[] { "Sales", "Warehouse" }, _texts(server.Nodes).OrderBy(s => s));
                // Connect copies the profile folders and feature images from the remote tree into
                // _server.Local.
                Assert.True(Directory.Exists(Path.Combine(_server.Local, "XEServer", "profiles", "Warehouse")));
                Assert.True(File.Exists(Path.Combine(_server.Local, "XEServer", "features", "kafka", "resources", "images", "kafkainbound.base.img.gif")));
            }
        }

        [Fact]
        public void ConnectWithoutTheProfilesRootLeavesNoServerNode()
        {
            // Removing the remote profiles root makes Connect fail; the "OK" answerer closes the
            // error box and records its text.
            Directory.Delete(Path.Combine(_server.Remote, "XEServer", "profiles"), true);
            DialogAnswerer answerer = DialogAnswerer.Answering("OK");
            using (answerer)
            using (MainWindow window = new MainWindow(_server))
            {
                Assert.False(window.Form.Connect());
                Assert.Empty(window.Find<TreeView>("_tvProfiles").Nodes);
            }
            Assert.Contains(answerer.Messages, m => m.Contains("Failed to locate root folder"));
        }

        [Fact]
        public void SelectingAProfileListsItsRoutesAndVariablesAndDrawsTheFirstRoute()
        {
            using (MainWindow window = _connected())
            {
                window.Select(window.Profile("Sales"));

                TreeNode profile = window.Find<TreeView>("_tvProfileDetails").Nodes.Cast<TreeNode>().Single();
                // With default preferences only the latest version, [2], is listed; the test below
                // turns on configAccessAllVersions to list both.
                Assert.Equal(new[] { "Orders [2]" }, _texts(profile.Nodes));
                Assert.Equal(new[] { "FileIn", "Split", "Prioritize", "Render", "Store", "Archive", "Rejects" }, _texts(profile.Nodes[0].Nodes));
                // The variables tree lists, under dbUrl, each route component that uses it, as
                // "route: component".
                TreeNode dbUrl = window.Find<GenericItemTreeView>("_tvVariables").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "dbUrl");
                Assert.Equal(new[] { "Orders: Store" }, _texts(dbUrl.Nodes));

                // Orders [2] draws one node for each of its 7 components and 7 links between them.
                Assert.Equal(7, window.Diagram.Nodes.Count);
                ShapeNode store = window.Node("Store");
                // Store is command driven: its input on the left, "original" blue and "error" red on the right.
                Assert.Equal(new[] { "0:Black", "100:Blue", "100:Red" }, store.AnchorPattern.Points.Select(p => p.X + ":" + p.Color.Name));
                Assert.Equal(7, window.Diagram.Links.Count);
                DiagramLink express = window.Diagram.Links.Single(l => l.Destination == window.Node("Prioritize"));
                // The link into Prioritize leaves Split's "express" port, so it is labelled with
                // that port name and drawn with 3 segments.
                Assert.Equal(new object[] { 3, "express" }, new object[] { express.SegmentCount, express.Text });
                Assert.Equal(5, window.Diagram.Links.Single(l => l.Destination == window.Node("Render")).SegmentCount);
            }
        }

        [Fact]
        public void SelectingARouteOrComponentDrawsItAndSelectsTheNode()
        {
            // Saved before the window is created, so connecting already sees the preference.
            _server.Preferences["configAccessAllVersions"] = "true";
            _server.Preferences.Save();
            using (MainWindow window = _connected())
            {
                window.Select(window.Profile("Sales"));
                TreeNode profile = window.Find<TreeView>("_tvProfileDetails").Nodes[0];
                // The details tree selects its profile node when it takes focus; its routes stay.
                window.Select(profile);
                // Both versions are sorted before comparing, since the tree's order is not what is
                // tested.
                Assert.Equal(new[] { "Orders [1]", "Orders [2]" }, _texts(window.Find<TreeView>("_tvProfileDetails").Nodes[0].Nodes).OrderBy(s => s));

                window.Select(profile.Nodes.Cast<TreeNode>().Single(n => n.Text == "Orders [1]"));
                // Version 1 of Orders draws only 3 nodes, against 7 for version 2.
                Assert.Equal(3, window.Diagram.Nodes.Count);

                // A component of another version of the shown route draws that version.
                TreeNode orders2 = profile.Nodes.Cast<TreeNode>().Single(n => n.Text == "Orders [2]");
                window.Select(orders2.Nodes.Cast<TreeNode>().Single(n => n.Text == "Store"));
                Assert.Equal(7, window.Diagram.Nodes.Count);
                Assert.True(window.Node("Store").Selected);
            }
        }

        [Fact]
        public void ClickingANodeShowsItsDetails()
        {
            using (MainWindow window = _connected())
            {
                window.Select(window.Profile("Sales"));
                ShapeNode split = window.Node("Split");

                // A left click highlights the node and loads its details into the side panels.
                window.Click(split, MouseButtons.Left);

                // The selected node is shown with a blue brush and a bold font.
                Assert.Equal(Color.Blue, ((MindFusion.Drawing.SolidBrush)split.EffectiveBrush).Color);
                Assert.True(split.EffectiveFont.Bold);
                Assert.NotNull(window.Find<PropertyGrid>("_propertyGrid").SelectedObject);
                Assert.Equal("Router: Split", window.Find<ToolStrip>("toolStrip1").Items["lblComponentName"].Text);
                DataGridView ports = window.Find<DataGridView>("gridPorts");
                // Split's ports come from its output ports; selecting the "standard" row shows its
                // filter in txtWhen.
                Assert.Equal(new[] { "express", "standard" }, ports.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["gridColPortName"].Value));
                ports.Rows[1].Selected = true;
                // This is the opposite of the "express" port's filter checked in LibraryTests.
                Assert.Equal("{Prp[OrderType]} != 'express'", window.Find<TextBox>("txtWhen").Text);
                Assert.True(window.Find<Panel>("panelWhen").Visible);

                window.Click(window.Node("Store"), MouseButtons.Left);
                Assert.Equal(new[] { "url", "user" }, window.Find<DataGridView>("gridConfig").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["gridColConfigName"].Value));
                Assert.Equal("${ordersTable}", window.Find<DataGridView>("gridParameters").Rows[0].Cells["gridColParamValue"].Value);

                window.Click(split, MouseButtons.Right);
                // The context menu is held in a private field and read by reflection, so renaming
                // that field breaks this line.
                ContextMenuStrip menu = (ContextMenuStrip)typeof(frmMain).GetField("_contextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window.Form);
                Assert.True(menu.Visible);
                // Closing the menu keeps it from staying open while the diagram is cleared.
                menu.Close();
                window.Find<ToolStrip>("toolStrip1").Items["btnClearDiagram"].PerformClick();
                Assert.Empty(window.Diagram.Nodes);
            }
        }

        [Fact]
        public void RouteDrawingRules()
        {
            // Writes a Warehouse route with a FilesystemIn component linked by k1 to a component
            // of the unknown type Mystery at 0,0.
            File.WriteAllText(Path.Combine(_server.ProfileFolder("Warehouse"), "services", "Count_[1].xml"),
                "<route name=\"Count\" version=\"1\">" +
                "<component id=\"a\" name=\"Take\" type=\"FilesystemIn\" x=\"-300\" y=\"-20\"><port name=\"out\" type=\"output\"><connector name=\"k1\" to=\"b\" toPort=\"in\" location=\"\"/></port></component>" +
                "<component id=\"b\" name=\"Odd\" type=\"Mystery\" x=\"0\" y=\"0\"><port name=\"in\" type=\"input\"/></component>" +
                "</route>");
            using (MainWindow window = _connected())
            {
                CodeDesigner designer = window.Form.Designer;
                int version;
                // RouteName splits "Name [n]" into the name and the version number.
                Assert.Equal("Count", designer.RouteName("Count [12]", out version));
                Assert.Equal(12, version);
                // Without a suffix the version comes back as -1.
                Assert.Equal("Count", designer.RouteName("Count", out version));
                Assert.Equal(-1, version);
                // A suffix that is not a number is not split off, so the whole text is returned.
                Assert.Equal("Count [x]", designer.RouteName("Count [x]"));

                window.Select(window.Profile("Warehouse"));
                TreeNode count = window.Find<TreeView>("_tvProfileDetails").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Count [1]");
                window.Select(count);

                // The unknown type gets no node and its link is dropped; the lowest coordinate
                // moves 400 in from the edge.
                ShapeNode take = window.Diagram.Nodes.Cast<ShapeNode>().Single();
                ProfileRouteComponent component = (ProfileRouteComponent)take.Tag;
                // Both components count toward the minimum: x shifts by 400-(-300)=700 and y by
                // 400-(-20)=420, so Take lands at 400,400.
                Assert.Equal(new[] { 400, 400 }, new[] { component.X, component.Y });
                // Where the window sits on screen does not move the node.
                Assert.Equal(window.View.ClientToDoc(new Point(400, 400)), take.Bounds.Location);
                Assert.Empty(window.Diagram.Links);
            }
        }
    }
}
