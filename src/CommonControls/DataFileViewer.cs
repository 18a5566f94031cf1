/*
 * Builds a read-only viewer with three tabs: plain text, rich text for XML, and red error text,
 * each filling its tab. The constructor gives each tab a name key that SetFocus later looks up.
 * The properties return the boxes themselves, so callers fill them directly.
 */
using System.Windows.Forms;

namespace CommonControls
{
    /// <summary>
    /// Shows a trace step's data as text, as XML, or the error it carries, one tab each.
    /// </summary>
    public class DataFileViewer : UserControl
    {
        #region Data Members
        private TabControl _tabs = new TabControl();
        /// <summary>
        /// _newTextBox is static because a field initializer cannot call an instance method. It
        /// returns a multiline, read-only box with both scroll bars.
        /// </summary>
        private TextBox _dataText = _newTextBox();
        private RichTextBox _dataXML = new RichTextBox();
        private TextBox _errorText = _newTextBox();
        #endregion

        #region Constructors
        public DataFileViewer()
        {
            // The RichTextBox is not built by _newTextBox, so it is made read-only here.
            _dataXML.ReadOnly = true;
            _errorText.ForeColor = System.Drawing.Color.Red;
            _tabs.Dock = DockStyle.Fill;
            // The first argument becomes the TabPage name, which is the key SetFocus passes to
            // TabPages[...]; the title is only the caption the user sees.
            _addTab("text", "Data", _dataText);
            _addTab("xml", "XML", _dataXML);
            _addTab("error", "Error", _errorText);
            Controls.Add(_tabs);
        }
        #endregion

        #region Properties
        public TextBox DataText
        {
            get { return _dataText; }
        }
        public RichTextBox DataXML
        {
            get { return _dataXML; }
        }
        public TextBox ErrorText
        {
            get { return _errorText; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Brings the tab named "text", "xml" or "error" to the front.
        /// </summary>
        public void SetFocus(string which)
        {
            _tabs.SelectedTab = _tabs.TabPages[which];
        }

        private void _addTab(string name, string title, Control view)
        {
            TabPage page = new TabPage(title);
            page.Name = name;
            view.Dock = DockStyle.Fill;
            page.Controls.Add(view);
            _tabs.TabPages.Add(page);
        }

        private static TextBox _newTextBox()
        {
            TextBox box = new TextBox();
            box.Multiline = true;
            box.ReadOnly = true;
            box.ScrollBars = ScrollBars.Both;
            return box;
        }
        #endregion
    }
}
