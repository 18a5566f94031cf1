/*
 * Exercises TraceController and TracerFolderInfo on the Sales profile of a fresh TestServer. The
 * tests cover loading the tracer folders, pairing each trace data file with its ".properties"
 * file, and loading again after a cancelled load. Each controller is built on a profile
 * ScannerNodeType. _testItems returns the Sales element of the server's testItems.xml, which
 * LoadTracers and RefreshStatus take to decide which folders are acquired.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using GenericUtilities;
using Xunit;

namespace XtracerConsole.Tests
{
    public class TraceTests : IDisposable
    {
        private readonly TestServer _server = new TestServer();
        private readonly ResourceHelper _resource;

        public TraceTests()
        {
            _resource = new ResourceHelper(_server.Preferences);
            // The profile is set before any controller is built, so the XESProfileTracerRoot paths
            // used below point into Sales.
            _resource.ProfileName = "Sales";
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        private TraceController _controller()
        {
            return new TraceController(new ScannerNodeType(ScannerNodeType.NodeType.profile, null, "Sales", _resource));
        }

        private XmlNode _testItems()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(_server.Remote, "testItems.xml"));
            // SelectSingleNode returns null if testItems.xml has no Sales profile element.
            return doc.SelectSingleNode("/testItems/profile[@name='Sales']");
        }

        [Fact]
        public void LoadTracersCopiesAndParsesTheProfilesTraces()
        {
            TraceController controller = _controller();
            XmlNode items = _testItems();

            // The wait box starts the load when shown and closes itself when it is finished.
            Assert.True(controller.LoadTracers(items, null, true));

            // The load copies the remote tracer folders into the local root, so a step file of
            // 20261201_101500 must exist there afterwards.
            Assert.True(File.Exists(Path.Combine(_resource.XESProfileTracerRootLocal, "20261201_101500", "001_Orders_From_(FileIn_out)_To_(Split).dat")));
            TracerFolderInfo express = controller.Tracers.Single(t => t.Folder.Name == "20261201_101500");
            TracerFolderInfo standard = controller.Tracers.Single(t => t.Folder.Name == "20261201_113000");
            TracerFolderInfo marked = controller.Tracers.Single(t => t.Folder.Name == "20261130_170000[7]");
            // The standard folder is not listed in testItems yet, so it starts unacquired until a
            // tracer property naming it is appended below.
            Assert.Equal(new[] { true, false, true }, new[] { express.Acquired, standard.Acquired, marked.Acquired });
            Assert.Equal(1, marked.FindService("Orders [1]").Version);
            Assert.Equal(4, standard.ListOfFiles.Count);
            // The fourth step, index 3, is the error step, which carries an ErrorTrace property
            // and the order line as its data.
            TracerFileInfo error = standard.ListOfFiles[3];
            Assert.Equal("Orders", error.RouteName);
            Assert.StartsWith("duplicate key", error.FindProperty("ErrorTrace"));
            Assert.Equal("Order 42: 2 x A-100\n", error.Data);

            // A folder recorded later is acquired when the status is refreshed.
            XmlElement property = items.OwnerDocument.CreateElement("property");
            property.SetAttribute("name", "tracer");
            property.InnerXml = "<folderName>20261201_113000</folderName>";
            items.AppendChild(property);
            Assert.True(controller.RefreshStatus(items));
            Assert.True(standard.Acquired);
        }

        [Fact]
        public void EveryStepIsPairedWithItsPropertiesWhateverTheListingOrder()
        {
            // The folder is made straight in the local root, with no server copy and no testItems
            // entry.
            string folder = Path.Combine(_resource.XESProfileTracerRootLocal, "20261203_080000");
            Directory.CreateDirectory(folder);
            string[] steps = { "001_Orders_From_(FileIn_out)_To_(Split).dat", "002_Orders_From_(Split_express)_To_(Prioritize).dat", "003_Orders_From_(Prioritize_out)_To_(Store).dat" };
            // All properties files are written before any data file, yet each data file must still
            // get the properties written for it.
            foreach (string step in steps)
                File.WriteAllText(Path.Combine(folder, step + ".properties"), "#XESRouteName=Orders\nOrderType=express\n");
            foreach (string step in steps)
                File.WriteAllText(Path.Combine(folder, step), "<order/>");

            // The same TracerFolderInfo is loaded twice. The second load sees two more
            // ".properties" files that have no data file.
            TracerFolderInfo tracer = new TracerFolderInfo(new DirectoryInfo(folder), _controller());
            Assert.True(tracer.LoadTraces());

            Assert.Equal(steps, tracer.ListOfFiles.Select(f => f.FileName));
            Assert.All(tracer.ListOfFiles, f => Assert.Equal("express", f.FindProperty("OrderType")));

            // Properties files whose data files are missing do not stop the load.
            File.WriteAllText(Path.Combine(folder, "004_Orders_From_(Store_out)_To_(Archive).dat.properties"), "#XESRouteName=Orders\n");
            File.WriteAllText(Path.Combine(folder, "005_Orders_From_(Store_error)_To_(Rejects).dat.properties"), "#XESRouteName=Orders\n");
            Assert.True(tracer.LoadTraces());
            // Five entries after the reload: the three paired steps plus the two orphan properties
            // files.
            Assert.Equal(5, tracer.ListOfFiles.Count);
        }

        [Fact]
        public void ALoadCancelledFromTheWaitBoxDoesNotStopTheNextOne()
        {
            // Enough files that the copy is still running when Cancel is pressed.
            string big = Path.Combine(_resource.XESProfileTracerRootRemote, "20261204_000000");
            Directory.CreateDirectory(big);
            // 1500 data files under a new remote folder.
            for (int i = 0; i < 1500; i++)
                File.WriteAllText(Path.Combine(big, string.Format("{0:D4}_Orders_From_(FileIn_out)_To_(Split).dat", i)), "<order/>");
            TraceController controller = _controller();

            // The handler reacts only to the wait box and presses its Cancel button. The load then
            // returns false and leaves the controller's Cancel flag set.
            using (new DialogAnswerer(form => form is frmWaitBox && DialogAnswerer.Press(form, "Cancel")))
                Assert.False(controller.LoadTracers(_testItems(), "20261204_000000", true));
            Assert.True(controller.Cancel);

            // Cancel is still true from the first load, yet a load of a single named folder must
            // succeed and list its four steps.
            Assert.True(controller.LoadTracers(_testItems(), "20261201_101500", true));
            Assert.Contains(controller.Tracers, t => t.Folder.Name == "20261201_101500" && t.ListOfFiles.Count == 4);
        }
    }
}
