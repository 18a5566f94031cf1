/*
 * Opens the configuration dialog from the main window's File menu, reads its four grids, edits two
 * cells and saves, then checks that a freshly built main window shows the saved value. One
 * DialogAnswerer handles only the frmConfiguration form, and a second one presses "Yes" on message
 * boxes. The menu click runs inside both answerers' lifetimes, so their timers can act while the
 * dialog's modal loop is running. Values captured in the callback are asserted only after that
 * loop has ended.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace XtracerConsole.Tests
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own TestServer,
        /// released in Dispose.
        /// </summary>
        private readonly TestServer _server = new TestServer();

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// Searches all child controls, and Single throws when the name matches no control or
        /// several, so a renamed grid fails right here.
        /// </summary>
        private static DataGridView _grid(Form form, string name)
        {
            return (DataGridView)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ConfigurationDialogListsEveryKeyAndSavesWhatTheUserChangedAcrossARestart()
        {
            // These stay null if the dialog never opens, which makes the later asserts fail rather
            // than pass silently.
            int[] rows = null;
            string help = null;
            string[] choices = null;
            // Kept in a variable outside the using list so its Messages can still be read after it
            // is disposed.
            DialogAnswerer answerer = DialogAnswerer.Answering("Yes");
            using (MainWindow window = new MainWindow(_server))
            using (answerer)
            using (new DialogAnswerer(form =>
            {
                // Returning false leaves the form unmarked, so it is offered to this callback
                // again on later ticks.
                if (!(form is frmConfiguration))
                    return false;
                rows = new[] { "gridMapping", "gridPreferences", "gridLocalStorage", "gridMiscellaneous" }.Select(n => _grid(form, n).Rows.Count).ToArray();
                DataGridView prefs = _grid(form, "gridPreferences");
                // Row 2 of the preferences grid is a combo cell, and its Items are the values the
                // user may choose.
                choices = ((DataGridViewComboBoxCell)prefs.Rows[2].Cells[1]).Items.Cast<string>().ToArray();
                help = form.Controls.Find("lblHelpTextPref", true).Single().Text;
                DataGridView misc = _grid(form, "gridMiscellaneous");
                // This value becomes the server node's prefix, seen after the restart as "Staging:
                // localhost".
                misc.Rows[0].Cells[1].Value = "Staging";
                // A cleared cell holds DBNull.
                _grid(form, "gridMapping").Rows[2].Cells[1].Value = DBNull.Value;
                ((ToolStrip)form.Controls.Find("toolStrip1", true).Single()).Items["btnSave"].PerformClick();
                // True marks the dialog as handled, so it is never acted on twice.
                return true;
            }))
            {
                ((ToolStripMenuItem)window.Find<MenuStrip>("menuStrip1").Items["mnuFile"]).DropDownItems["mnuConfiguration"].PerformClick();
            }

            // The counts are, in order, for the mapping, preferences, local storage and
            // miscellaneous grids.
            Assert.Equal(new[] { 3, 3, 7, 2 }, rows);
            Assert.Equal(new[] { "true", "false" }, choices);
            Assert.StartsWith("Background of the port", help);
            Assert.Contains(answerer.Messages, m => m.Contains("Do you wish to save them?"));
            using (MainWindow restarted = new MainWindow(_server))
            {
                // The restarted window must read the saved configuration again for the new server
                // name to appear.
                Assert.True(restarted.Form.Connect());
                Assert.Equal("Staging: localhost", restarted.Find<TreeView>("_tvProfiles").Nodes[0].Text);
            }
        }
    }
}
