using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GenericUtilities;
using System.IO;
using System.Drawing;

namespace XtracerConsole
{
  public partial class frmConfiguration : Form
  {
    /// <summary>
    /// A blend of window parameters and tooltip text.  This tool gives the user more information
    /// about the parameter he is modifying.
    /// </summary>
    class ConfigHelper
    {
      public string GridName;
      public string Key;
      public string HelpText;
      public string Option = string.Empty;
      public string Values = string.Empty;
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="gridName">The grid that the preference parameter belongs to.</param>
      /// <param name="key">The preference parameter name.</param>
      /// <param name="helpText">Help text in the form Some text~option~choice1,choice2,...,choicen</param>
      public ConfigHelper(string gridName, string key, string helpText)
      {
        GridName = gridName;
        Key = key;
        // Example: "Text colour~color" gives HelpText "Text colour", Option "color" and an empty
        // Values; "Mode~choice~a,b" gives Option "choice" and Values "a,b".
        string[] parts = helpText.Split('~');
        HelpText = parts[0];
        if (parts.Length > 1)
        {
          Option = parts[1];
        }
        if (parts.Length > 2)
        {
          Values = parts[2];
        }
      }
    }
    private UserPreferences _preferences;
    /// <summary>
    /// Static, so the help file is read once per process and shared by every instance of this
    /// dialog.
    /// </summary>
    private static Dictionary<string, ConfigHelper> _help;
    private bool _initialized = false;
                              
    /// <summary>
    /// A constructor.
    /// </summary>
    /// <param name="pref">All the preferences managed by our session.</param>
    public frmConfiguration(UserPreferences pref)
    {
      InitializeComponent();
      _preferences = pref;
    }

    /// <summary>
    /// Read in the file we use to give more information about the configuration parameters.
    /// Put them into the grid associated with each parameter.
    /// </summary>
    private void frmConfiguration_Load(object sender, EventArgs e)
    {
      if (_help == null)
      {
        string filePath = Path.Combine(Utilities.TranslateText(Utilities.GetSystemSymbol("X_HelpFilesRootPath"), false, false), "config_help.txt");
        try
        {
          _help = new Dictionary<string, ConfigHelper>();
          using (StreamReader fileIn = new StreamReader(filePath))
          {
            string line;
            while ((line = fileIn.ReadLine()) != null)
            {
              // Blank lines are skipped; every other line must hold at least three '|'-separated
              // fields (grid, key, help text), or the indexing throws.
              if (line.Trim().Length == 0)
                continue;
              string[] parts = line.Split('|');
              ConfigHelper helper = new ConfigHelper(parts[0], parts[1], parts[2]);
              // A key repeated in the file makes Add throw, which ends up in the catch below.
              _help.Add(parts[1], helper);
            }
            fileIn.Close();
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(string.Format("Failed process information in [{0}] file\r\nERROR: {1}", filePath, ex.Message));
          // Ends the whole application, not just this dialog.
          Environment.Exit(1);
        }
      }
      foreach (ConfigHelper hlp in _help.Values)
      {
        switch (hlp.GridName)
        {
          case "map":
            _addGridLine(this.gridMapping, hlp);
            break;
          case "pref":
            _addGridLine(this.gridPreferences, hlp);
            break;
          case "storage":
            _addGridLine(this.gridLocalStorage, hlp);
            break;
          case "misc":
            _addGridLine(this.gridMiscellaneous, hlp);
            break;
        }
      }
      // Set only after all grids are filled, so selection events raised while rows are added do
      // not look up help for half-built grids.
      _initialized = true;

      // Each grid needs at least one entry in the help file, or Rows[0] throws; selecting here
      // shows the first row's help text.
      this.gridMapping.Rows[0].Selected = true;
      this.gridPreferences.Rows[0].Selected = true;
      this.gridLocalStorage.Rows[0].Selected = true;
      this.gridMiscellaneous.Rows[0].Selected = true;
    }

    /// <summary>
    /// This function adds one line to a grid using one of three different grid views defined
    /// by the -Designer methods.
    /// </summary>
    /// <param name="grid">The grid to add the line to.</param>
    /// <param name="hlp">The configuration parameter and the data to fill into the reference line columns.</param>
    private void _addGridLine(DataGridView grid, ConfigHelper hlp)
    {
      string paramValue = _preferences[hlp.Key];
      int idx = grid.Rows.Add();
      grid.Rows[idx].Cells[0].Value = hlp.Key;
      // The hidden column keeps the load-time value that btnSave_Click compares against.
      grid.Rows[idx].Cells[2].Value = paramValue;
      if (hlp.Option == "color")
      {
        grid.Rows[idx].Cells[1].Value = paramValue;
        // Only gridPreferences has a fourth column (the swatch button), so the "color" option fits
        // only entries for the "pref" grid.
        grid.Rows[idx].Cells[3].Style.BackColor = Color.FromName(paramValue);
      }
      else if (hlp.Option == "choice")
      {
        DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
        string[] choices = hlp.Values.Split(',');
        if (choices.Length > 0)
        {
          for (int icnt = 0; icnt < choices.Length; icnt++)
          {
            cell.Items.Add(choices[icnt]);
          }
          cell.Value = paramValue;
          // Replaces the plain text cell in the value column with a drop-down holding the listed
          // choices.
          grid.Rows[idx].Cells[1] = cell;
        }
      }
      else
      {
        grid.Rows[idx].Cells[1].Value = paramValue;
      }
    }

    /// <summary>
    /// If we made changes, before the window closes, ask the user if he wants to save his changes.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
      // Stays Cancel on every path except a confirmed save, so the caller sees OK only when
      // preferences were written.
      DialogResult = DialogResult.Cancel;
      bool changeMade = false;
      // Two passes over the same four grids: pass 0 only detects whether any value differs from
      // its load-time copy, and pass 1, reached only after the user answers Yes, writes every row
      // back to the preferences, changed or not. A cleared cell reads as "".
      for (int pass = 0; pass < 2; pass++)
      {
        for (int idx = 0; idx < this.gridMapping.Rows.Count; idx++)
        {
          string paramName = (string)this.gridMapping.Rows[idx].Cells[0].Value;
          string paramVal = Convert.ToString(this.gridMapping.Rows[idx].Cells[1].Value);
          // Column 2 is the hidden SavedValue column filled at load, so this compares against the
          // value shown when the dialog opened.
          string oldVal = (string)this.gridMapping.Rows[idx].Cells[2].Value;
          if (pass == 1)
          {
            _preferences[paramName] = paramVal;
          }
          if (!paramVal.Equals(oldVal))
          {
            changeMade = true;
          }
        }
        for (int idx = 0; idx < this.gridPreferences.Rows.Count; idx++)
        {
          string paramName = (string)this.gridPreferences.Rows[idx].Cells[0].Value;
          string paramVal = Convert.ToString(this.gridPreferences.Rows[idx].Cells[1].Value);
          string oldVal = (string)this.gridPreferences.Rows[idx].Cells[2].Value;
          if (pass == 1)
          {
            _preferences[paramName] = paramVal;
          }
          if (!paramVal.Equals(oldVal))
          {
            changeMade = true;
          }
        }
        for (int idx = 0; idx < this.gridLocalStorage.Rows.Count; idx++)
        {
          string paramName = (string)this.gridLocalStorage.Rows[idx].Cells[0].Value;
          string paramVal = Convert.ToString(this.gridLocalStorage.Rows[idx].Cells[1].Value);
          string oldVal = (string)this.gridLocalStorage.Rows[idx].Cells[2].Value;
          if (pass == 1)
          {
            _preferences[paramName] = paramVal;
          }
          if (!paramVal.Equals(oldVal))
          {
            changeMade = true;
          }
        }
        for (int idx = 0; idx < this.gridMiscellaneous.Rows.Count; idx++)
        {
          string paramName = (string)this.gridMiscellaneous.Rows[idx].Cells[0].Value;
          string paramVal = Convert.ToString(this.gridMiscellaneous.Rows[idx].Cells[1].Value);
          string oldVal = (string)this.gridMiscellaneous.Rows[idx].Cells[2].Value;
          if (pass == 1)
          {
            _preferences[paramName] = paramVal;
          }
          if (!paramVal.Equals(oldVal))
          {
            changeMade = true;
          }
        }
        // With no change, pass 1 never runs and nothing is written.
        if (!changeMade)
          break;
        if (pass == 0)
        {
          if (MessageBox.Show("Configuration parameters have been changed.\r\nDo you wish to save them?", "Confirm", MessageBoxButtons.YesNo) != DialogResult.Yes)
          {
            // Reset so the dialog still returns Cancel when the user declines.
            changeMade = false;
            break;
          }
        }
      }
      if (changeMade)
      {
        MessageBox.Show("You will need to re-connect your server connections\r\nfor the changes to take effect");
        DialogResult = DialogResult.OK;
      }
      Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Display the color dialog and then update the color swatch in the preferences grid.
    /// </summary>
    private void gridPreferences_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      // An index of -1 means a header was clicked, not a cell.
      if (e.RowIndex == -1 || e.ColumnIndex == -1)
        return;
      if (e.ColumnIndex == 3)
      {
        ColorDialog dlg = new ColorDialog();
        dlg.Color = Color.FromName((string)this.gridPreferences.Rows[e.RowIndex].Cells[1].Value);
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          // Name gives the known colour name, or the ARGB value in hex for a custom colour.
          this.gridPreferences.Rows[e.RowIndex].Cells[1].Value = dlg.Color.Name;
          this.gridPreferences.Rows[e.RowIndex].Cells[3].Style.BackColor = dlg.Color;
        }
      }
    }

    private void _showHelpText(DataGridView grid, Label lbl)
    {
      if (!_initialized)
        return;
      // Falls back to the first row when the grid has no current row yet.
      int selectedRow = grid.CurrentRow != null ? grid.CurrentRow.Index : 0;
      string paramName = (string)grid.Rows[selectedRow].Cells[0].Value;
      ConfigHelper hlp = null;
      // Keys missing from the help file clear the label instead of leaving the previous text.
      if (!_help.TryGetValue(paramName, out hlp))
      {
        lbl.Text = string.Empty;
        return;
      }
      lbl.Text = hlp.HelpText;
    }

    /// <summary>
    /// The user has selected a new line in the grid.  Show the help text that goes with that parameter.
    /// </summary>
    private void gridLocalStorage_SelectionChanged(object sender, EventArgs e)
    {
      this._showHelpText(this.gridLocalStorage, this.lblHelpTextStorage);
    }
    private void gridMapping_SelectionChanged(object sender, EventArgs e)
    {
      this._showHelpText(this.gridMapping, this.lblHelpTextMap);
    }
    private void gridPreferences_SelectionChanged(object sender, EventArgs e)
    {
      this._showHelpText(this.gridPreferences, this.lblHelpTextPref);
    }
    private void gridMiscellaneous_SelectionChanged(object sender, EventArgs e)
    {
      this._showHelpText(this.gridMiscellaneous, this.lblHelpTextMisc);
    }
  }
}
