using System;
using System.Linq;
using System.Windows.Forms;
using GenericUtilities;
using Xunit;

namespace XtracerConsole.Tests
{
    public class ConfigurationTests : IDisposable
    {
        private readonly TestServer _server = new TestServer();

        public void Dispose()
        {
            _server.Dispose();
        }

        private static DataGridView _grid(Form form, string name)
        {
            return (DataGridView)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ConfigurationDialogListsEveryKeyAndSavesWhatTheUserChanged()
        {
            int[] rows = null;
            string help = null;
            string[] choices = null;
            DialogAnswerer answerer = DialogAnswerer.Answering("Yes");
            using (answerer)
            using (new DialogAnswerer(form =>
            {
                if (!(form is frmConfiguration))
                    return false;
                rows = new[] { "gridMapping", "gridPreferences", "gridLocalStorage", "gridMiscellaneous" }.Select(n => _grid(form, n).Rows.Count).ToArray();
                DataGridView prefs = _grid(form, "gridPreferences");
                choices = ((DataGridViewComboBoxCell)prefs.Rows[2].Cells[1]).Items.Cast<string>().ToArray();
                help = form.Controls.Find("lblHelpTextPref", true).Single().Text;
                DataGridView misc = _grid(form, "gridMiscellaneous");
                misc.Rows[0].Cells[1].Value = "Staging";
                ((ToolStrip)form.Controls.Find("toolStrip1", true).Single()).Items["btnSave"].PerformClick();
                return true;
            }))
            {
                using (frmConfiguration frm = new frmConfiguration(_server.Preferences))
                    Assert.Equal(DialogResult.OK, frm.ShowDialog());
            }

            Assert.Equal(new[] { 3, 3, 7, 2 }, rows);
            Assert.Equal(new[] { "true", "false" }, choices);
            Assert.StartsWith("Background of the port", help);
            Assert.Contains(answerer.Messages, m => m.Contains("Do you wish to save them?"));
            Assert.Equal("Staging", _server.Preferences["alias"]);
        }
    }
}
