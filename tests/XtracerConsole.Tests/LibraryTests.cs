/*
 * Tests the library classes without the main window. ProfileScanner reads a profile's routes,
 * components, ports, connectors and variables, and FindRoute picks a route version from a name and
 * a number. Utilities.TranslateText substitutes ${...} symbols from tables, and
 * UserInfo.CheckImage copies a component graphic to the local folder or throws when the file is
 * missing. _scan builds the scanner from the test server's preferences and must set ProfileName
 * before calling ScanProfile.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using FileUtilities;
using GenericUtilities;
using Xunit;

namespace XtracerConsole.Tests
{
    public class LibraryTests : IDisposable
    {
        private readonly TestServer _server = new TestServer();

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// ScanProfile reads whichever profile ProfileName names, so the name is set first.
        /// </summary>
        private ProfileScanner _scan(string profile)
        {
            ResourceHelper resource = new ResourceHelper(_server.Preferences);
            ProfileScanner scanner = new ProfileScanner(new UserInfo("XtracerConsole", resource, "userInfo"), 1);
            scanner.Resource.ProfileName = profile;
            scanner.ScanProfile();
            return scanner;
        }

        [Fact]
        public void ScanProfileReadsRoutesComponentsAndVariables()
        {
            ProfileScanner scanner = _scan("Sales");

            // Scanning copies the route files into the profile's local services folder.
            Assert.True(File.Exists(Path.Combine(scanner.Resource.XESProfileServicesLocal, "Orders_[2].xml")));
            // Only version 2 is flagged as the latest.
            Assert.Equal(new[] { "1:False", "2:True" }, scanner.Routes.Select(r => r.Version + ":" + r.Latest).OrderBy(s => s));
            // A version of -1 asks for the latest one, here version 2.
            ProfileRouteDetails route = scanner.FindRoute("Orders", -1);
            Assert.Equal(7, route.Components.Count);
            ProfileRouteComponent split = route.FindComponent("Split");
            Assert.True(split.OutputSupportFilter);
            Assert.Equal("{Prp[OrderType]} == 'express'", split.FindPort("express", ProfileRouteComponentPort.PortType.output).Filter);
            // Connector point lists in this profile hold 0, 8 or 16 entries.
            Assert.Equal(new[] { 0, 8, 16 }, route.Components.SelectMany(c => c.Ports).SelectMany(p => p.Connectors).Select(connector => connector.Location.Count).Distinct().OrderBy(n => n));
            ProfileRouteComponent store = route.FindComponent("Store");
            Assert.True(store.CommandDriven);
            ProfileRouteComponentConnector error = store.FindPort("error", ProfileRouteComponentPort.PortType.output).Connectors[0];
            Assert.Equal("c5", error.From.CompId);
            Assert.Equal("Rejects", route.Components.First(c => c.ID == error.To.CompId).Name);
            Assert.Equal("${dbUrl}", store.GetConfig("url"));
            Assert.Equal("${ordersTable}", store.Parameters["table"]);
            // The script is stored in base64, and decoding it gives back the script text.
            Assert.StartsWith("def type", Security.ConvertFromBase64(route.FindComponent("Prioritize").GetConfig("script.string")));

            // The profile's value wins over the server's; each user of the variable owns it.
            ProfileVariableEntry dbUrl = scanner.Variables.Single(v => v.ItemName == "dbUrl");
            // The profile's value replaces the server's, and Store, which uses the variable, is
            // listed among its owners.
            Assert.Equal("jdbc:postgresql://sales-db.local:5432/sales", dbUrl.Value);
            Assert.Contains(dbUrl.Owners, o => o.VarHandler == store);
            Assert.Equal("/data/errors", scanner.Variables.Single(v => v.ItemName == "errorDir").Value);
        }

        [Fact]
        public void FindRouteTakesTheNamedOrLatestVersion()
        {
            ProfileScanner scanner = _scan("Sales");

            // A "[1]" suffix in the name, written with a space or an underscore, selects version 1
            // even when -1 is passed.
            Assert.Equal(1, scanner.FindRoute("Orders [1]", 1).Version);
            Assert.Equal(1, scanner.FindRoute("Orders_[1]", -1).Version);
            Assert.Equal(2, scanner.FindRoute("Orders", -1).Version);
            // Asking for a version the route doesn't have returns null.
            Assert.Null(scanner.FindRoute("Orders", 5));
            // The text contains "_From_(" but not the start marker "_From_[", so the result is an
            // empty string.
            Assert.Equal("", scanner.GetEmbeddedValue("1_From_(Split_express)_To_(Prioritize)", "_From_[", ")"));
        }

        [Fact]
        public void TranslateTextResolvesKnownSymbolsOnly()
        {
            Hashtable server = new Hashtable { { "dir", "/srv" } };
            Hashtable profile = new Hashtable { { "dir", "/profile" }, { "name", "a.vm" } };
            // The user symbol is set globally, not through the tables passed below.
            Utilities.SetUserSymbol("user", "me");

            // For "dir" the server table's value wins over the profile's, the profile supplies
            // "name", and the unknown ${nowhere} is left as it is.
            Assert.Equal("/srv/a.vm by me in ${nowhere}", Utilities.TranslateText("${dir}/${name} by ${user} in ${nowhere}", null, 0, false, false, server, profile));
        }

        [Fact]
        public void CheckImageCopiesGraphicsAndRefusesAMissingOne()
        {
            ResourceHelper resource = new ResourceHelper(_server.Preferences);
            UserInfo info = new UserInfo("XtracerConsole", resource, "userInfo");
            // The image path is relative to the server root, and the graphic is declared as 60 by
            // 60.
            CustomImage router = new CustomImage("Router", "Router", @"XEServer\features\route-engine\components\router\resources\images\router.base.img.gif", 60, 60, "IN:0.5?;OUT:0.30,0.70", false);
            info.CheckImage(router);
            info.SetUpList();

            Assert.Equal(60, router.Image.Width);
            Assert.Same(router, info.ImageList.Single());
            Assert.True(File.Exists(Path.Combine(_server.Local, "XEServer", "features", "route-engine", "components", "router", "resources", "images", "router.base.img.gif")));
            // A graphic missing on the server makes CheckImage throw FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => info.CheckImage(new CustomImage("None", "None", @"XEServer\features\none.gif", 10, 10, "", true)));
        }
    }
}
