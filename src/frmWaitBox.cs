using System;
using System.Drawing;
using System.Windows.Forms;
using GenericUtilities;

namespace XtracerConsole
{
  /// <summary>
  /// A modal box that starts a piece of work when shown, shows the progress text it is sent,
  /// closes itself when the work reports "finished", and asks the work to shut down on Cancel.
  /// </summary>
  public class frmWaitBox : Form
  {
    private Label lblProgress = new Label();
    private Button btnCancel = new Button();
    private EventNotification _processorEvent;
    private object _argument;

    public frmWaitBox()
    {
      lblProgress.Dock = DockStyle.Fill;
      lblProgress.Font = new Font("Courier New", 9F);
      lblProgress.Padding = new Padding(8);
      btnCancel.Dock = DockStyle.Bottom;
      btnCancel.Text = "Cancel";
      btnCancel.Click += new EventHandler(btnCancel_Click);
      Controls.Add(lblProgress);
      Controls.Add(btnCancel);
      ClientSize = new Size(420, 150);
      ControlBox = false;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Please wait";
      Shown += new EventHandler(frmWaitBox_Shown);
    }

    /// <summary>
    /// "update" shows the text given as data; "finished" closes the box.
    /// </summary>
    public EventNotification UpdateEvent
    {
      get { return _updateEventHandler; }
    }

    /// <summary>
    /// Receives "start" with the Argument when the box is shown, and "shutdown" on Cancel.
    /// </summary>
    public EventNotification ProcessorEvent
    {
      set { _processorEvent = value; }
    }

    public object Argument
    {
      set { _argument = value; }
    }

    private object _updateEventHandler(object cmd, object data)
    {
      switch ((string)cmd)
      {
        case "update":
          lblProgress.Text = (string)data;
          break;
        case "finished":
          DialogResult = DialogResult.OK;
          Close();
          break;
      }
      return true;
    }

    private void frmWaitBox_Shown(object sender, EventArgs e)
    {
      _processorEvent("start", _argument);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      _processorEvent("shutdown", null);
      DialogResult = DialogResult.Cancel;
      Close();
    }
  }
}
