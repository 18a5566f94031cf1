/*
 * Shows name/value pairs as rows of a two-column details list that fills the form. Callers set
 * options through write-only properties, then call Clear and AddItem to fill it. Because ShowAll
 * is checked only as each row is added, it must be set before the rows it should filter.
 */
using System.Drawing;
using System.Windows.Forms;
using GenericUtilities;

namespace XtracerConsole
{
  /// <summary>
  /// A list of name/value items. It reports "close" through UpdateEvent when it is closed.
  /// </summary>
  public class frmViewItems : Form
  {
    private ListView lvItems = new ListView();
    private UserPreferences _preferences;
    private EventNotification _updateEvent;
    /// <summary>
    /// Starts true, so rows with empty values are kept unless a caller turns this off.
    /// </summary>
    private bool _showAll = true;

    public frmViewItems(UserPreferences preferences)
    {
      _preferences = preferences;
      lvItems.Columns.Add("Name", 160);
      lvItems.Columns.Add("Value", 380);
      lvItems.Dock = DockStyle.Fill;
      lvItems.FullRowSelect = true;
      lvItems.View = View.Details;
      Controls.Add(lvItems);
      ClientSize = new Size(560, 200);
      ShowInTaskbar = false;
      FormClosed += new FormClosedEventHandler(frmViewItems_FormClosed);
    }

    private void frmViewItems_FormClosed(object sender, FormClosedEventArgs e)
    {
      // The notification is optional; without a subscriber, closing the form reports nothing.
      if (_updateEvent != null)
        _updateEvent("close", this);
    }

    public EventNotification UpdateEvent
    {
      set { _updateEvent = value; }
    }

    /// <summary>
    /// When false, items without a value are left out.
    /// </summary>
    public bool ShowAll
    {
      set { _showAll = value; }
    }

    public string Title
    {
      set { Text = value; }
    }

    public bool InTaskbar
    {
      set { ShowInTaskbar = value; }
    }

    public void Clear()
    {
      lvItems.Items.Clear();
    }

    public void AddItem(string name, string value)
    {
      // Changing ShowAll later does not remove or restore rows already in the list.
      if (_showAll || !string.IsNullOrEmpty(value))
        lvItems.Items.Add(new ListViewItem(new string[] { name, value }));
    }
  }
}
