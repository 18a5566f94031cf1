using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;

namespace XtracerConsole.Tests
{
    /// <summary>
    /// The program's main window on a test server, shown as Program shows it, with the controls
    /// a user sees found by name.
    /// </summary>
    public class MainWindow : IDisposable
    {
        public readonly TestServer Server;
        public readonly frmMain Form;

        public MainWindow(TestServer server)
        {
            Server = server;
            Form = new frmMain();
            Form.Show();
            Application.DoEvents();
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        public DiagramView View
        {
            get { return Find<DiagramView>("diagramView"); }
        }

        public Diagram Diagram
        {
            get { return View.Diagram; }
        }

        public ShapeNode Node(string text)
        {
            return Diagram.Nodes.Cast<ShapeNode>().Single(n => n.Text == text);
        }

        public TreeNode Profile(string name)
        {
            return Find<TreeView>("_tvProfiles").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == name);
        }

        public void Select(TreeNode node)
        {
            node.TreeView.SelectedNode = node;
            Application.DoEvents();
        }

        /// <summary>
        /// Presses and releases a mouse button over a diagram node, as a user's click does.
        /// </summary>
        public void Click(ShapeNode node, MouseButtons button, int clicks = 1)
        {
            Click(new System.Drawing.PointF(node.Bounds.X + node.Bounds.Width / 2, node.Bounds.Y + node.Bounds.Height / 2), button, clicks);
        }

        public void Click(System.Drawing.PointF point, MouseButtons button, int clicks = 1)
        {
            System.Drawing.Point at = View.DocToClient(point);
            MouseEventArgs e = new MouseEventArgs(button, clicks, at.X, at.Y, 0);
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(View, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks a cell of a grid, once or twice, through the grid's own mouse events.
        /// </summary>
        public void ClickCell(string gridName, int row, int column, int clicks = 1)
        {
            DataGridView grid = Find<DataGridView>(gridName);
            grid.Rows[row].Selected = true;
            DataGridViewCellMouseEventArgs e = new DataGridViewCellMouseEventArgs(column, row, 0, 0, new MouseEventArgs(MouseButtons.Left, clicks, 0, 0, 0));
            typeof(DataGridView).GetMethod(clicks == 1 ? "OnCellMouseClick" : "OnCellMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { e });
            Application.DoEvents();
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
