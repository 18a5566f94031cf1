/*
 * Drives the main window end to end against a TestServer copy: it connects, picks the Sales
 * profile and checks what the controls show as a user picks things. The controls checked are the
 * trace folder grid, the step grid, the properties and config grids, the data viewer, the toolbar
 * labels and the MindFusion diagram. The user's picks cover folders, steps, links, nodes, routes,
 * route versions and variables. The constructor copies testItems.xml from the remote root to the
 * local root before any window opens, which is where acquired traces are later read back. Helpers
 * find controls by name through MainWindow and read grid cells by column name. Selections are made
 * by setting Selected or SelectedNode, or by invoking protected handlers through reflection, each
 * followed by Application.DoEvents so the form's handlers have run before the asserts. Dispose
 * closes any open window before deleting the server folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CommonControls;
using MindFusion.Diagramming;
using Xunit;

namespace XtracerConsole.Tests
{
    public class TracingTests : IDisposable
    {
        private readonly TestServer _server = new TestServer();
        /// <summary>
        /// Null until a test opens a window. Tests that reopen replace it, so Dispose closes only
        /// the latest window.
        /// </summary>
        private MainWindow _window;

        public TracingTests()
        {
            File.Copy(Path.Combine(_server.Remote, "testItems.xml"), Path.Combine(_server.Local, "testItems.xml"));
        }

        public void Dispose()
        {
            if (_window != null)
                _window.Dispose();
            _server.Dispose();
        }

        private void _openSales()
        {
            // Connect must succeed before the profile tree holds the Sales node that Profile looks
            // for.
            _window = new MainWindow(_server);
            Assert.True(_window.Form.Connect());
            _window.Select(_window.Profile("Sales"));
        }

        private DataGridView _grid(string name)
        {
            return _window.Find<DataGridView>(name);
        }

        private int _folderRow(string folder)
        {
            // Matches the folder cell text exactly, marker included, e.g. "20261130_170000[7]".
            // Single throws if no row or several rows match.
            return _grid("gridTraceFolders").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["gridColTracerDateTime"].Value == folder).Index;
        }

        private void _showFolder(string folder)
        {
            // Pumping messages after the selection lets the grid's handlers fill the step grid and
            // redraw the diagram.
            _grid("gridTraceFolders").Rows[_folderRow(folder)].Selected = true;
            Application.DoEvents();
        }

        private object[] _step(int row)
        {
            // Skip(1) drops the first cell, so each row gives step number, route, component with
            // its port, and target, e.g. 2, "Orders", "Split [standard]", "Render".
            return _grid("gridTracerDetails").Rows[row].Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value).ToArray();
        }

        private string _label(string name)
        {
            // Looks the item up by its name in toolStrip1 and returns its current text.
            return _window.Find<ToolStrip>("toolStrip1").Items[name].Text;
        }

        /// <summary>
        /// Chooses a route in the details tree, then checks the one trace folder selected and a
        /// node drawn.
        /// </summary>
        private void _chooseRoute(string route, string folder, string node)
        {
            _window.Select(_window.Find<TreeView>("_tvProfileDetails").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == route));
            Assert.Equal(new[] { folder }, _grid("gridTraceFolders").SelectedRows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["gridColTracerDateTime"].Value));
            Assert.Contains(node, _window.Diagram.Nodes.Select(n => n.Text));
        }

        private DiagramLink _link(string from, string to)
        {
            // Single: exactly one link must join the two named nodes in that direction.
            return _window.Diagram.Links.Single(l => l.Origin.Text == from && l.Destination.Text == to);
        }

        /// <summary>
        /// Clicks the middle of a link's first segment, away from the nodes at its ends.
        /// </summary>
        private void _clickLink(string from, string to)
        {
            DiagramLink link = _link(from, to);
            // Control points are document coordinates. Points (10,20) and (50,20) give the click
            // point (30,20), which MainWindow.Click turns into client coordinates.
            PointF start = link.ControlPoints.GetAt(0);
            PointF end = link.ControlPoints.GetAt(1);
            _window.Click(new PointF((start.X + end.X) / 2, (start.Y + end.Y) / 2), MouseButtons.Left);
        }

        [Fact]
        public void SelectingAProfileListsItsTraceFoldersAndSteps()
        {
            _openSales();

            DataGridView folders = _grid("gridTraceFolders");
            // Sorted so the grid's own row order does not matter. Each entry joins folder name and
            // acquired flag, and only the standard folder is unticked.
            Assert.Equal(new[] { "20261130_170000[7]:True", "20261201_101500:True", "20261201_113000:False" },
                folders.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["gridColTracerDateTime"].Value + ":" + r.Cells["gridColTracerAcquired"].Value).OrderBy(s => s));
            Assert.Equal("3 traces are under review", _label("lblUpdates"));

            _showFolder("20261201_113000");
            // Rows 1 and 3 of the standard folder: the Split step on its standard port and the
            // Store step on its error port.
            Assert.Equal(new object[] { 2, "Orders", "Split [standard]", "Render" }, _step(1));
            Assert.Equal(new object[] { 4, "Orders", "Store [error]", "Rejects" }, _step(3));
        }

        [Fact]
        public void SelectingAStepLightsItsComponentLinksPropertiesAndData()
        {
            _openSales();
            _showFolder("20261201_113000");

            _grid("gridTracerDetails").Rows[1].Selected = true;
            Application.DoEvents();
            // The selected step's component node and its link to the next component turn blue.
            Assert.Equal(Color.Blue, ((MindFusion.Drawing.SolidBrush)_window.Node("Split").EffectiveBrush).Color);
            Assert.Equal(Color.Blue, _link("Split", "Render").Pen.Color);
            DataGridViewRow orderType = _grid("gridTraceProperties").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["gridColTracePropName"].Value == "OrderType");
            // The light green matches the grid_ports_active_selection_bg_color preference that
            // TestServer stores.
            Assert.Equal(Color.LightGreen, orderType.DefaultCellStyle.BackColor);
            Assert.Contains("id=\"42\"", _window.Find<DataFileViewer>("dataFileViewer1").DataText.Text);
            Assert.Equal("Router: Split", _label("lblComponentName"));

            _grid("gridTracerDetails").Rows[3].Selected = true;
            Application.DoEvents();
            // Step 3 is the error step, so its ErrorTrace shows in the viewer's error pane.
            Assert.StartsWith("duplicate key", _window.Find<DataFileViewer>("dataFileViewer1").ErrorText.Text);
            // The step's node, out of sight at first, is scrolled into view.
            Assert.True(_window.View.ClientToDoc(_window.View.ClientRectangle).Contains(_window.Node("Store").Bounds));

            // A node selects its first step.
            _window.Click(_window.Node("Render"), MouseButtons.Left);
            // Clicking Render selects row 2 in the step grid.
            Assert.Equal(2, _grid("gridTracerDetails").CurrentCell.RowIndex);
            // A clicked node's links that no step of the trace went along turn brown.
            _window.Click(_window.Node("Split"), MouseButtons.Left);
            // Split to Render was taken by a step of this trace and stays blue. Split to
            // Prioritize was not and turns brown.
            Assert.Equal(new[] { Color.Blue, Color.Brown }, new[] { _link("Split", "Render").Pen.Color, _link("Split", "Prioritize").Pen.Color });
        }

        [Fact]
        public void ALinkSelectsTheStepThatWentAlongItAgainAfterAnotherLinks()
        {
            _openSales();
            _showFolder("20261201_113000");

            // Clicks Split-Render, then FileIn-Split, then Split-Render again. The last click must
            // relight a link after another one was selected.
            _clickLink("Split", "Render");
            Assert.Equal(1, _grid("gridTracerDetails").SelectedRows[0].Index);
            _clickLink("FileIn", "Split");
            Assert.Equal(new[] { 0 }, _grid("gridTracerDetails").SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
            Assert.Equal(Color.Blue, ((MindFusion.Drawing.SolidBrush)_window.Node("FileIn").EffectiveBrush).Color);
            _clickLink("Split", "Render");
            Assert.Equal(Color.Blue, _link("Split", "Render").Pen.Color);
        }

        [Fact]
        public void DoubleClickingAStepShowsOneTraceDetailsWindow()
        {
            _openSales();
            _showFolder("20261201_113000");

            // Two clicks make ClickCell invoke OnCellMouseDoubleClick on row 1, column 1.
            _window.ClickCell("gridTracerDetails", 1, 1, 2);
            Form details = Application.OpenForms.OfType<frmViewItems>().Single();
            Assert.Equal("Trace Details", details.Text);
            ListView items = details.Controls.OfType<ListView>().Single();
            // SubItems[1] of each item, in order: file name, step number, route, component with
            // port, and target.
            Assert.Equal(new[] { "002_Orders_From_(Split_standard)_To_(Render).dat", "2", "Orders", "Split [standard]", "Render" },
                items.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

            // A second double-click reuses the open details window and refills its list, so the
            // same ListView now shows step 4.
            _window.ClickCell("gridTracerDetails", 3, 1, 2);
            Assert.Same(details, Application.OpenForms.OfType<frmViewItems>().Single());
            Assert.Equal("4", items.Items[1].SubItems[1].Text);

            // Once the window is closed, a double-click must open a new instance.
            details.Close();
            _window.ClickCell("gridTracerDetails", 0, 1, 2);
            Form again = Application.OpenForms.OfType<frmViewItems>().Single();
            Assert.NotSame(details, again);
            again.Close();
        }

        [Fact]
        public void ScriptsAndTemplatesOpenInTheViewer()
        {
            _openSales();
            _showFolder("20261201_101500");
            string[] seen = new string[2];
            // Handles only generic viewer windows: it records the title and the first control's
            // text, closes the viewer and returns true. For any other form it returns false.
            using (new DialogAnswerer(form =>
            {
                if (!(form is frmGenericViewer))
                    return false;
                seen[0] = form.Text;
                seen[1] = form.Controls[0].Text;
                form.Close();
                return true;
            }))
            {
                // Double-clicking the Prioritize node opens its script in the viewer.
                _window.Click(_window.Node("Prioritize"), MouseButtons.Left, 2);
                Assert.Equal("Prioritize", seen[0]);
                Assert.StartsWith("def type = message.getProperty('OrderType')", seen[1]);

                // A single click selects the node and fills gridConfig. seen[1] is cleared so the
                // next assert proves a new viewer opened.
                _window.Click(_window.Node("Prioritize"), MouseButtons.Left);
                seen[1] = null;
                DataGridView config = _grid("gridConfig");
                // Raises a content double-click on column 1, row 0 of the config grid.
                typeof(DataGridView).GetMethod("OnCellContentDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(config, new object[] { new DataGridViewCellEventArgs(1, 0) });
                Assert.StartsWith("def type", seen[1]);

                _window.Click(_window.Node("Render"), MouseButtons.Left, 2);
                Assert.Equal("Render", seen[0]);
                Assert.StartsWith("Order ${order.id}", seen[1]);
                // Opening the template also leaves a copy under the local
                // ArtifactsRepository\Templates folder.
                Assert.True(File.Exists(Path.Combine(_server.Local, "ArtifactsRepository", "Templates", "order.vm")));
            }

            // With both the local copy and the server copy deleted, the next double-click can no
            // longer read the template and reports an error, answered with OK.
            File.Delete(Path.Combine(_server.Local, "ArtifactsRepository", "Templates", "order.vm"));
            File.Delete(Path.Combine(_server.Remote, "XEServer", "templates", "order.vm"));
            DialogAnswerer answerer = DialogAnswerer.Answering("OK");
            using (answerer)
                _window.Click(_window.Node("Render"), MouseButtons.Left, 2);
            Assert.Contains(answerer.Messages, m => m.Contains("ERROR: occurred trying to read data"));
        }

        [Fact]
        public void ATraceTakenAsTestItemStaysTicked()
        {
            // A folder the server has only just made holds no steps yet.
            Directory.CreateDirectory(Path.Combine(_server.ProfileFolder("Sales"), "tracers", "20261205_080000"));
            _openSales();
            _showFolder("20261205_080000");
            // Clicking column 0 of the folder row raises a question answered Yes, after which the
            // row is ticked.
            using (DialogAnswerer.Answering("Yes"))
                _window.ClickCell("gridTraceFolders", _folderRow("20261205_080000"), 0);
            Assert.Equal(true, _grid("gridTraceFolders").Rows[_folderRow("20261205_080000")].Cells["gridColTracerAcquired"].Value);

            DialogAnswerer answerer = DialogAnswerer.Answering("Yes");
            using (answerer)
                _window.ClickCell("gridTraceFolders", _folderRow("20261201_113000"), 0);

            // The confirmation asked for a folder that already holds steps names that folder.
            Assert.Contains(answerer.Messages, m => m.Contains("20261201_113000"));
            Assert.Equal(true, _grid("gridTraceFolders").Rows[_folderRow("20261201_113000")].Cells["gridColTracerAcquired"].Value);
            XmlDocument items = new XmlDocument();
            items.Load(Path.Combine(_server.Local, "testItems.xml"));
            // The tick is kept in the local testItems.xml as a tracer property holding the folder
            // name.
            Assert.NotNull(items.SelectSingleNode("/testItems/profile[@name='Sales']/property[@name='tracer'][folderName='20261201_113000']"));

            // A new window reads the local file again and shows the folder still ticked.
            _window.Dispose();
            _openSales();
            Assert.Equal(true, _grid("gridTraceFolders").Rows[_folderRow("20261201_113000")].Cells["gridColTracerAcquired"].Value);
        }

        [Fact]
        public void NewTracesAndRouteVersionsOnTheServerAppear()
        {
            // The newest folder holds a trace of another route only.
            string other = Path.Combine(_server.ProfileFolder("Sales"), "tracers", "20261206_080000", "001_Stock_From_(Receive_out)_To_(Shelve).dat");
            Directory.CreateDirectory(Path.GetDirectoryName(other));
            File.WriteAllText(other, "<stock/>");
            File.WriteAllText(other + ".properties", "#XESRouteName=Stock\n");
            _openSales();
            // Gives the window's watching a moment before the new folder appears.
            Thread.Sleep(1000);
            string folder = Path.Combine(_server.ProfileFolder("Sales"), "tracers", "20261207_090000");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(_server.ProfileFolder("Sales"), "tracers", "20261201_101500", "001_Orders_From_(FileIn_out)_To_(Split).dat"), Path.Combine(folder, "001_Orders_From_(FileIn_out)_To_(Split).dat"));
            // Polls up to about five seconds, pumping messages so the window can add the folder,
            // until the grid has five rows.
            for (int i = 0; i < 50 && _grid("gridTraceFolders").Rows.Count < 5; i++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            DataGridViewRow row = _grid("gridTraceFolders").Rows[_folderRow("20261207_090000")];
            // A newly captured folder shows green and is announced in lblUpdates. Selecting it
            // turns it black and the label goes back to the count.
            Assert.Equal(Color.Green, row.DefaultCellStyle.ForeColor);
            Assert.Equal("New trace (20261207_090000) captured", _label("lblUpdates"));
            row.Selected = true;
            Application.DoEvents();
            Assert.Equal(Color.Black, row.DefaultCellStyle.ForeColor);
            Assert.Equal("5 traces are under review", _label("lblUpdates"));

            string services = Path.Combine(_server.ProfileFolder("Sales"), "services");
            // Makes route Returns version 1 from the text of Orders_[1] by renaming the route
            // element. The file is stored under a ".storing" name first and then renamed.
            string text = File.ReadAllText(Path.Combine(services, "Orders_[1].xml")).Replace("name=\"Orders\" version=\"1\"", "name=\"Returns\" version=\"1\"");
            File.WriteAllText(Path.Combine(services, "Returns_[1].xml.storing"), text);
            Thread.Sleep(500);
            File.Move(Path.Combine(services, "Returns_[1].xml.storing"), Path.Combine(services, "Returns_[1].xml"));
            TreeView details = _window.Find<TreeView>("_tvProfileDetails");
            // Polls up to about eight seconds for the new route to appear in the details tree.
            for (int i = 0; i < 80 && !details.Nodes[0].Nodes.Cast<TreeNode>().Any(n => n.Text == "Returns [1]"); i++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            Assert.Contains("Returns [1]", details.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The route's first trace folder is shown from its first step.
            Assert.Equal(new[] { "20261201_113000" }, _grid("gridTraceFolders").SelectedRows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["gridColTracerDateTime"].Value));
            Assert.Equal(new[] { 0 }, _grid("gridTracerDetails").SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
        }

        [Fact]
        public void ATraceOfAnOlderRouteVersionRedrawsThatVersion()
        {
            _openSales();
            _showFolder("20261130_170000[7]");
            // The version 1 drawing has only these three nodes. The latest version has seven, as
            // the end of this test shows.
            Assert.Equal(new[] { "Archive", "FileIn", "Split" }, _window.Diagram.Nodes.Select(n => n.Text).OrderBy(s => s));
            Assert.Equal("Route: Orders [1]   Trace: 20261130_170000[7]", _window.Find<StatusStrip>("statusStrip1").Items[0].Text);
            // Its steps are matched against that version, though folders of the latest come first.
            Assert.Equal(new object[] { 2, "Orders", "Split [all]", "Archive" }, _step(1));
            _grid("gridTracerDetails").Rows[1].Selected = true;
            Application.DoEvents();
            Assert.Equal(Color.Blue, ((MindFusion.Drawing.SolidBrush)_window.Node("Split").EffectiveBrush).Color);
            // Only the OrderType property is listed for this step.
            Assert.Equal(new[] { "OrderType" }, _grid("gridTraceProperties").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["gridColTracePropName"].Value));

            // Showing a folder of the latest version redraws the full seven-node route.
            _showFolder("20261201_101500");
            Assert.Equal(7, _window.Diagram.Nodes.Count);
        }

        [Fact]
        public void ChoosingARouteVersionShowsItsTraceAndDrawsThatVersion()
        {
            string services = Path.Combine(_server.ProfileFolder("Sales"), "services");
            // Version 3 copies version 1 with Archive renamed Archive3, so its drawing can be told
            // apart from version 1.
            File.WriteAllText(Path.Combine(services, "Orders_[3].xml"), File.ReadAllText(Path.Combine(services, "Orders_[1].xml"))
                .Replace("version=\"1\"", "version=\"3\"").Replace("name=\"Archive\"", "name=\"Archive3\""));
            _openSales();

            // Moves back and forth between versions, so each choice must redraw. Versions 2 and 3
            // both pick folder 20261201_113000.
            _chooseRoute("Orders [1]", "20261130_170000[7]", "Archive");
            _chooseRoute("Orders [2]", "20261201_113000", "Prioritize");
            _chooseRoute("Orders [1]", "20261130_170000[7]", "Archive");
            _chooseRoute("Orders [3]", "20261201_113000", "Archive3");
            // Version 3 keeps the three nodes of version 1.
            Assert.Equal(3, _window.Diagram.Nodes.Count);
        }

        [Fact]
        public void AComponentOfTheLatestVersionIsDrawnOverAnOlderTrace()
        {
            _openSales();
            _showFolder("20261130_170000[7]");
            // The route Orders [2] is picked from the details tree while a version 1 trace is
            // shown.
            TreeNode orders2 = _window.Find<TreeView>("_tvProfileDetails").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Orders [2]");

            _window.Select(orders2.Nodes.Cast<TreeNode>().Single(n => n.Text == "Store"));

            // Choosing the Store component redraws the seven-node latest version and selects its
            // Store node.
            Assert.Equal(7, _window.Diagram.Nodes.Count);
            Assert.True(_window.Node("Store").Selected);
        }

        [Fact]
        public void AVariablesOwnerIsDrawnInItsRouteAndSelected()
        {
            _openSales();
            _showFolder("20261130_170000[7]");
            // The Variables tab is selected before its tree is used.
            _window.Find<TabControl>("tabControl1").SelectedTab = _window.Find<TabPage>("tabVariables");
            TreeNode dbUrl = _window.Find<GenericItemTreeView>("_tvVariables").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "dbUrl");

            // Picking the owner "Orders: Store" draws that route, lights Store blue and lists the
            // owner's url and user entries in gridConfig.
            _window.Select(dbUrl.Nodes.Cast<TreeNode>().Single(n => n.Text == "Orders: Store"));

            Assert.Equal(7, _window.Diagram.Nodes.Count);
            Assert.Equal(Color.Blue, ((MindFusion.Drawing.SolidBrush)_window.Node("Store").EffectiveBrush).Color);
            Assert.Equal(new[] { "url", "user" }, _grid("gridConfig").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["gridColConfigName"].Value));
        }

        [Fact]
        public void SplitterPositionsAreSavedAndRestored()
        {
            _openSales();
            Splitter splitter = _window.Find<Splitter>("splitter1");
            // The new position is followed by raising the moved event through reflection, as a
            // drag would.
            splitter.SplitPosition = 123;
            typeof(Splitter).GetMethod("OnSplitterMoved", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(splitter, new object[] { new SplitterEventArgs(0, 123, 0, 123) });
            // Closing the window and opening a new one on the same server must bring back the
            // gridTraceFolders height of 123.
            _window.Dispose();

            _window = new MainWindow(_server);
            Assert.Equal(123, _window.Find<DataGridView>("gridTraceFolders").Height);
        }
    }
}
