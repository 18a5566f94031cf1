namespace XtracerConsole
{
  partial class frmMain
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuConnect = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuConfiguration = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.lblRouteName = new System.Windows.Forms.ToolStripStatusLabel();
      this.panelLeft = new System.Windows.Forms.Panel();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabProfiles = new System.Windows.Forms.TabPage();
      this._tvProfileDetails = new System.Windows.Forms.TreeView();
      this.splitterProfiles = new System.Windows.Forms.Splitter();
      this._tvProfiles = new System.Windows.Forms.TreeView();
      this.tabVariables = new System.Windows.Forms.TabPage();
      this._tvVariables = new CommonControls.GenericItemTreeView();
      this.splitterProperties = new System.Windows.Forms.Splitter();
      this._propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.splitterLeft = new System.Windows.Forms.Splitter();
      this.panelDesigner = new System.Windows.Forms.Panel();
      this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuContextConfiguration = new System.Windows.Forms.ToolStripMenuItem();
      this.SuspendLayout();
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuFile });
      this.menuStrip1.Name = "menuStrip1";
      this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuConnect,
            this.mnuConfiguration,
            this.mnuExit});
      this.mnuFile.Name = "mnuFile";
      this.mnuFile.Text = "&File";
      this.mnuConnect.Name = "mnuConnect";
      this.mnuConnect.Text = "&Connect";
      this.mnuConnect.Click += new System.EventHandler(this.mnuConnect_Click);
      this.mnuConfiguration.Name = "mnuConfiguration";
      this.mnuConfiguration.Text = "C&onfiguration...";
      this.mnuConfiguration.Click += new System.EventHandler(this.mnuConfiguration_Click);
      this.mnuExit.Name = "mnuExit";
      this.mnuExit.Text = "E&xit";
      this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblRouteName });
      this.statusStrip1.Name = "statusStrip1";
      this.lblRouteName.Name = "lblRouteName";
      // 
      // panelLeft: profiles and variables above the property grid
      // 
      this.panelLeft.Controls.Add(this.tabControl1);
      this.panelLeft.Controls.Add(this.splitterProperties);
      this.panelLeft.Controls.Add(this._propertyGrid);
      this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelLeft.Name = "panelLeft";
      this.panelLeft.Width = 230;
      this.tabControl1.Controls.Add(this.tabProfiles);
      this.tabControl1.Controls.Add(this.tabVariables);
      this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl1.Name = "tabControl1";
      this.tabProfiles.Controls.Add(this._tvProfileDetails);
      this.tabProfiles.Controls.Add(this.splitterProfiles);
      this.tabProfiles.Controls.Add(this._tvProfiles);
      this.tabProfiles.Name = "tabProfiles";
      this.tabProfiles.Text = "Profiles";
      this._tvProfiles.Dock = System.Windows.Forms.DockStyle.Top;
      this._tvProfiles.HideSelection = false;
      this._tvProfiles.Height = 150;
      this._tvProfiles.Name = "_tvProfiles";
      this._tvProfiles.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tvProfiles_AfterSelect);
      this.splitterProfiles.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitterProfiles.Name = "splitterProfiles";
      this._tvProfileDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tvProfileDetails.HideSelection = false;
      this._tvProfileDetails.Name = "_tvProfileDetails";
      this._tvProfileDetails.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tvProfileDetails_AfterSelect);
      this.tabVariables.Controls.Add(this._tvVariables);
      this.tabVariables.Name = "tabVariables";
      this.tabVariables.Text = "Variables";
      this._tvVariables.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tvVariables.Name = "_tvVariables";
      this._tvVariables.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tvVariables_AfterSelect);
      this.splitterProperties.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.splitterProperties.Name = "splitterProperties";
      this._propertyGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._propertyGrid.Height = 200;
      this._propertyGrid.Name = "_propertyGrid";
      this._propertyGrid.ToolbarVisible = false;
      this.splitterLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.splitterLeft.Name = "splitterLeft";
      this.panelDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelDesigner.Name = "panelDesigner";
      // 
      // _contextMenu: shown on a right click in the diagram
      // 
      this._contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuContextConfiguration });
      this._contextMenu.Name = "_contextMenu";
      this.mnuContextConfiguration.Name = "mnuContextConfiguration";
      this.mnuContextConfiguration.Text = "Configuration...";
      this.mnuContextConfiguration.Click += new System.EventHandler(this.mnuConfiguration_Click);
      // 
      // frmMain
      // 
      this.ClientSize = new System.Drawing.Size(1280, 760);
      this.Controls.Add(this.panelDesigner);
      this.Controls.Add(this.splitterLeft);
      this.Controls.Add(this.panelLeft);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.menuStrip1);
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "frmMain";
      this.Text = "X-tracer Console";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem mnuFile;
    private System.Windows.Forms.ToolStripMenuItem mnuConnect;
    private System.Windows.Forms.ToolStripMenuItem mnuConfiguration;
    private System.Windows.Forms.ToolStripMenuItem mnuExit;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel lblRouteName;
    private System.Windows.Forms.Panel panelLeft;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabProfiles;
    private System.Windows.Forms.TreeView _tvProfiles;
    private System.Windows.Forms.Splitter splitterProfiles;
    private System.Windows.Forms.TreeView _tvProfileDetails;
    private System.Windows.Forms.TabPage tabVariables;
    private CommonControls.GenericItemTreeView _tvVariables;
    private System.Windows.Forms.Splitter splitterProperties;
    private System.Windows.Forms.PropertyGrid _propertyGrid;
    private System.Windows.Forms.Splitter splitterLeft;
    private System.Windows.Forms.Panel panelDesigner;
    private System.Windows.Forms.ContextMenuStrip _contextMenu;
    private System.Windows.Forms.ToolStripMenuItem mnuContextConfiguration;
  }
}
