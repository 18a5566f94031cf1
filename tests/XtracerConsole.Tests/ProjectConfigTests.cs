/*
 * Checks that ProjectConfig reads a project file with its options and system classes, saves
 * diagram objects to the application server file, reads them back, and refuses to open when the
 * system classes file is absent. Each test instance works in its own temporary folder. The
 * constructor seeds that folder with a system.xml defining Decision, Rule and an Order class with
 * typed properties, and Dispose deletes the folder with everything in it. _project writes a
 * project.xml whose file paths all point into that folder. The other helpers build MindFusion
 * shape nodes tagged with NodeInfo, anchors tagged with AnchorInfo, and links tagged with an
 * AnchorInfo or with null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using MindFusion.Diagramming;
using Xunit;

namespace XtracerConsole.Tests
{
    public class ProjectConfigTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder under the temp path, so test instances never share files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "xt-" + Guid.NewGuid().ToString("N"));

        public ProjectConfigTests()
        {
            Directory.CreateDirectory(_folder);
            // "secret" is declared as a read-only password. The first test expects it read back
            // with type "string" and PasswordPropertyTextAttribute.Yes.
            File.WriteAllText(_path("system.xml"),
                "<classes><class name=\"Decision\" id=\"1\"/><class name=\"Rule\" id=\"3\"/><class name=\"Order\" id=\"2\" title=\"Order\"><properties>" +
                "<property name=\"customer\" type=\"string\" description=\"Who ordered\"/><property name=\"express\" type=\"bool\"/>" +
                "<property name=\"quantity\" type=\"int\"/><property name=\"total\" type=\"long\"/><property name=\"due\" type=\"DateTime\"/>" +
                "<property name=\"channel\" type=\"list\" choice=\"web|phone\"/><property name=\"secret\" type=\"password\" readOnly=\"yes\"/>" +
                "</properties></class></classes>");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string _path(string name)
        {
            return Path.Combine(_folder, name);
        }

        /// <summary>
        /// The options set scrolling by line with value 3 and turn debugging on. Only the system
        /// types file name varies, so a test can point it at a file that does not exist.
        /// </summary>
        private string _project(string systemTypes)
        {
            string file = _path("project.xml");
            File.WriteAllText(file, string.Format("<project><files><designerFile>{0}</designerFile><appServerFile>{1}</appServerFile>" +
                "<systemTypes>{2}</systemTypes></files><options><scrollControl byLine=\"true\" value=\"3\"/><debugging>true</debugging></options></project>",
                _path("flow.diagram"), _path("flow.xml"), _path(systemTypes)));
            return file;
        }

        /// <summary>
        /// Node text and NodeInfo.Name get the same name, and the given anchors become the node's
        /// anchor pattern.
        /// </summary>
        private static ShapeNode _node(Diagram diagram, string name, NodeInfo info, params AnchorPoint[] anchors)
        {
            ShapeNode node = diagram.Factory.CreateShapeNode(new PointF(0, 0), new SizeF(50, 50));
            node.Text = info.Name = name;
            node.Tag = info;
            node.AnchorPattern = new AnchorPattern(anchors);
            return node;
        }

        private static AnchorPoint _anchor(bool incoming, AnchorInfo info)
        {
            // Incoming anchors sit at x 0 and outgoing ones at x 100, both at y 50 in
            // AnchorPoint's percent coordinates. Each anchor accepts links in one direction only.
            return new AnchorPoint(incoming ? 0 : 100, 50, incoming, !incoming, MarkStyle.Custom, Color.Black) { Tag = info };
        }

        private static void _link(Diagram diagram, ShapeNode from, ShapeNode to, object tag)
        {
            diagram.Links.Add(new DiagramLink(diagram, from, to) { Tag = tag });
        }

        [Fact]
        public void ObjectsOfADiagramAreSavedAndReadBack()
        {
            ProjectConfig config = new ProjectConfig(_project("system.xml"));
            // A freshly read project reports NeedToReload. The reopened one below does not.
            Assert.True(config.ScrollByLine && config.Debugging && config.NeedToReload);
            Assert.Equal(3, config.ScrollByLineValue);
            ClassInfo order = config.FindClassInfo("Order", true);
            // Looking a class up by name and by its id 2 yields the very same ClassInfo.
            Assert.Same(order, config.FindClassInfo(2, true));
            Assert.Equal(new[] { "web", "phone" }, order["channel"].Choices);
            Assert.Equal("string", order["secret"].TypeName);
            Assert.Contains(PasswordPropertyTextAttribute.Yes, order["secret"].Attributes);

            Diagram diagram = new Diagram();
            NodeInfo intakeInfo = new NodeInfo(order);
            intakeInfo.Properties["customer"] = "ACME";
            intakeInfo.Properties["quantity"] = 5;
            intakeInfo.Properties["due"] = new DateTime(2026, 12, 1, 9, 30, 0);
            ((NodePropComboBox)intakeInfo.Properties["channel"]).Value = "phone";
            intakeInfo.OutputPorts = "<outputPorts><output name=\"ok\"><gridData><when>total &gt; 10</when></gridData></output></outputPorts>";
            // Read back below as Name "ok", Style "out" and ID 2, found as the outgoing anchor at
            // index 1 of Intake.
            AnchorInfo ok = new AnchorInfo("out", 2, 1, false, "ok");
            ShapeNode intake = _node(diagram, "Intake", intakeInfo, _anchor(true, new AnchorInfo("in", 1, 0, true, "in")), _anchor(false, ok));
            NodeInfo checkInfo = new NodeInfo(config.FindClassInfo("Decision", true));
            checkInfo.Condition = "<when>quantity &gt; 1</when>";
            ShapeNode check = _node(diagram, "Check", checkInfo);
            ShapeNode ship = _node(diagram, "Ship", new NodeInfo(order));
            // Only the Intake link carries an anchor tag. Check's two untagged links end up under
            // then (Ship) and otherwise (Intake) in the saved file.
            _link(diagram, intake, check, ok);
            _link(diagram, check, ship, null);
            _link(diagram, check, intake, null);

            // Ship is never passed to CreateObject, while the Rule node "Checks" is, and it is
            // saved as a rules element.
            config.CreateObject(intake);
            config.CreateObject(check);
            config.CreateObject(_node(diagram, "Checks", new NodeInfo(config.FindClassInfo("Rule", true))));
            config.SaveObjects();
            // Changed after SaveObjects, so the 5 read back later shows that Save writes the
            // options.
            config.ScrollByLineValue = 5;
            config.Save();

            System.Xml.XmlDocument saved = new System.Xml.XmlDocument();
            saved.Load(_path("flow.xml"));
            // The escaped "total &gt; 10" must be saved as decision text "total > 10" under the ok
            // output, with anchorId 1 and target Check.
            Assert.NotNull(saved.SelectSingleNode("/objects/object[@class='Order']/output[@name='ok'][@anchorId='1'][decision/when='total > 10']/targets/target[@name='Check']"));
            Assert.NotNull(saved.SelectSingleNode("/objects/decision[@name='Check'][then/targets/target/@name='Ship'][otherwise/targets/target/@name='Intake']"));
            Assert.NotNull(saved.SelectSingleNode("/objects/rules[@name='Checks']"));

            ProjectConfig reopened = new ProjectConfig(_path("project.xml"));
            Assert.False(reopened.NeedToReload);
            Assert.Equal(5, reopened.ScrollByLineValue);
            NodeInfo read = reopened.FindObject(intake);
            Assert.Equal("Order", read.Class);
            Assert.Equal("ACME", read.Properties["customer"]);
            // Values are read back as strings: quantity 5 returns as "5", and the due date is
            // compared after parsing its string.
            Assert.Equal("5", read.Properties["quantity"]);
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0), DateTime.Parse((string)read.Properties["due"]));
            Assert.Equal("phone", ((NodePropComboBox)read.Properties["channel"]).Value);
            Assert.Contains("<when>total &gt; 10</when>", read.OutputPorts);
            Assert.Contains("Ship", reopened.FindObject(check).Condition);
            AnchorInfo anchor = reopened.FindObjectAnchor(intake, 1, false);
            Assert.Equal(new object[] { "ok", "out", 2 }, new object[] { anchor.Name, anchor.Style, anchor.ID });
            Assert.Equal("in", reopened.FindObjectAnchor(intake, 0, true).Name);
        }

        [Fact]
        public void AProjectWithoutItsSystemClassesDoesNotOpen()
        {
            ProjectConfig config;
            // Dialogs raised inside the using block are answered with OK, and their messages are
            // collected for the check after it.
            DialogAnswerer answerer = DialogAnswerer.Answering("OK");
            using (answerer)
            {
                config = new ProjectConfig(_project("missing.xml"));
                Assert.False(config.Open());
            }
            Assert.Contains(answerer.Messages, m => m.Contains("Can't locate system classes definitions file"));
        }
    }
}
