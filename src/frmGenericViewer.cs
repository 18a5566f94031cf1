using System.Drawing;
using System.Windows.Forms;

namespace XtracerConsole
{
  /// <summary>
  /// Shows a piece of text, such as a component's script or template, read-only under a title.
  /// </summary>
  public class frmGenericViewer : Form
  {
    private TextBox txtData = new TextBox();

    public frmGenericViewer()
    {
      txtData.Dock = DockStyle.Fill;
      txtData.Font = new Font("Courier New", 9F);
      txtData.Multiline = true;
      txtData.ReadOnly = true;
      txtData.ScrollBars = ScrollBars.Both;
      txtData.WordWrap = false;
      Controls.Add(txtData);
      ClientSize = new Size(640, 480);
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
    }

    public string Data
    {
      set { txtData.Text = value.Replace("\r\n", "\n").Replace("\n", "\r\n"); }
    }

    public string Title
    {
      set { Text = value; }
    }
  }
}
