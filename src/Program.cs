using System;
using System.Windows.Forms;

namespace XtracerConsole
{
  static class Program
  {
    /// <summary>
    /// Opens the main window. Relative paths of the settings (help files) are read from the
    /// program's folder.
    /// </summary>
    [STAThread]
    static void Main()
    {
      Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
      Application.EnableVisualStyles();
      Application.Run(new frmMain());
    }
  }
}
