namespace XtracerConsole
{
  partial class CodeDesigner
  {
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
      this.panelTraces = new System.Windows.Forms.Panel();
      this.gridTraceFolders = new System.Windows.Forms.DataGridView();
      this.gridColTracerAcquired = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.gridColTracerDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.gridTracerDetails = new System.Windows.Forms.DataGridView();
      this.gridColDetailsDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColDetailsSequence = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColDetailsRouteName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColDetailsFrom = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColDetailsTo = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.splitter2 = new System.Windows.Forms.Splitter();
      this.panelData = new System.Windows.Forms.Panel();
      this.gridTraceProperties = new System.Windows.Forms.DataGridView();
      this.gridColTracePropName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColTracePropValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.splitter3 = new System.Windows.Forms.Splitter();
      this.dataFileViewer1 = new CommonControls.DataFileViewer();
      this.splitter4 = new System.Windows.Forms.Splitter();
      this.panelDesigner = new System.Windows.Forms.Panel();
      this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
      this.dgrMain = new MindFusion.Diagramming.Diagram();
      this.splitter5 = new System.Windows.Forms.Splitter();
      this.panelComponent = new System.Windows.Forms.Panel();
      this.gridConfig = new System.Windows.Forms.DataGridView();
      this.gridColConfigName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColConfigValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.splitter6 = new System.Windows.Forms.Splitter();
      this.gridParameters = new System.Windows.Forms.DataGridView();
      this.gridColParamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColParamValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.splitter7 = new System.Windows.Forms.Splitter();
      this.tabControl3 = new System.Windows.Forms.TabControl();
      this.tabPorts = new System.Windows.Forms.TabPage();
      this.gridOutput = new System.Windows.Forms.DataGridView();
      this.gridColOutputName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColOutputValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.panelWhen = new System.Windows.Forms.Panel();
      this.txtWhen = new System.Windows.Forms.TextBox();
      this.lblWhen = new System.Windows.Forms.Label();
      this.gridPorts = new System.Windows.Forms.DataGridView();
      this.gridColPortName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColPortData = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.btnClearDiagram = new System.Windows.Forms.ToolStripButton();
      this.btnBringToCenter = new System.Windows.Forms.ToolStripButton();
      this.lblComponentName = new System.Windows.Forms.ToolStripLabel();
      this.lblUpdates = new System.Windows.Forms.ToolStripLabel();
      this.SuspendLayout();
      // 
      // panelTraces: trace folders above their steps
      // 
      this.panelTraces.Controls.Add(this.gridTracerDetails);
      this.panelTraces.Controls.Add(this.splitter1);
      this.panelTraces.Controls.Add(this.gridTraceFolders);
      this.panelTraces.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelTraces.Name = "panelTraces";
      this.panelTraces.Width = 300;
      this._setUpGrid(this.gridTraceFolders, "gridTraceFolders", System.Windows.Forms.DockStyle.Top, this.gridColTracerAcquired, this.gridColTracerDateTime);
      this.gridTraceFolders.Height = 150;
      this.gridColTracerAcquired.HeaderText = "Test";
      this.gridColTracerAcquired.Name = "gridColTracerAcquired";
      this.gridColTracerAcquired.Width = 40;
      this._setUpColumn(this.gridColTracerDateTime, "gridColTracerDateTime", "Trace folder", 0);
      this.gridTraceFolders.SelectionChanged += new System.EventHandler(this.gridTraceFolders_SelectionChanged);
      this.gridTraceFolders.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTraceFolders_CellContentClick);
      this.gridTraceFolders.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridTraceFolders_CellMouseClick);
      this.gridTraceFolders.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridTraceFolders_CellMouseDoubleClick);
      this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter1.Name = "splitter1";
      this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
      this._setUpGrid(this.gridTracerDetails, "gridTracerDetails", System.Windows.Forms.DockStyle.Fill, this.gridColDetailsDateTime, this.gridColDetailsSequence, this.gridColDetailsRouteName, this.gridColDetailsFrom, this.gridColDetailsTo);
      this._setUpColumn(this.gridColDetailsDateTime, "gridColDetailsDateTime", "Time", 150);
      this._setUpColumn(this.gridColDetailsSequence, "gridColDetailsSequence", "Seq", 40);
      this._setUpColumn(this.gridColDetailsRouteName, "gridColDetailsRouteName", "Route", 60);
      this._setUpColumn(this.gridColDetailsFrom, "gridColDetailsFrom", "From", 110);
      this._setUpColumn(this.gridColDetailsTo, "gridColDetailsTo", "To", 100);
      this.gridTracerDetails.SelectionChanged += new System.EventHandler(this.gridTracerDetails_SelectionChanged);
      this.gridTracerDetails.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTracerDetails_CellContentClick);
      this.gridTracerDetails.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTracerDetails_CellClick);
      this.gridTracerDetails.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridTracerDetails_CellMouseClick);
      this.gridTracerDetails.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridTracerDetails_CellMouseDoubleClick);
      this.gridTracerDetails.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridTracerDetails_MouseUp);
      this.gridTracerDetails.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridTracerDetails_MouseDown);
      this.gridTracerDetails.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridTracerDetails_KeyDown);
      this.splitter2.Dock = System.Windows.Forms.DockStyle.Left;
      this.splitter2.Name = "splitter2";
      this.splitter2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter2_SplitterMoved);
      // 
      // panelData: the step's properties above its data
      // 
      this.panelData.Controls.Add(this.dataFileViewer1);
      this.panelData.Controls.Add(this.splitter3);
      this.panelData.Controls.Add(this.gridTraceProperties);
      this.panelData.Dock = System.Windows.Forms.DockStyle.Right;
      this.panelData.Name = "panelData";
      this.panelData.Width = 240;
      this._setUpGrid(this.gridTraceProperties, "gridTraceProperties", System.Windows.Forms.DockStyle.Top, this.gridColTracePropName, this.gridColTracePropValue);
      this.gridTraceProperties.Height = 200;
      this._setUpColumn(this.gridColTracePropName, "gridColTracePropName", "Property", 100);
      this._setUpColumn(this.gridColTracePropValue, "gridColTracePropValue", "Value", 0);
      this.splitter3.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter3.Name = "splitter3";
      this.splitter3.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter3_SplitterMoved);
      this.dataFileViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dataFileViewer1.Name = "dataFileViewer1";
      this.splitter4.Dock = System.Windows.Forms.DockStyle.Right;
      this.splitter4.Name = "splitter4";
      this.splitter4.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter4_SplitterMoved);
      // 
      // panelDesigner: the diagram above the selected component's config, parameters and ports
      // 
      this.panelDesigner.Controls.Add(this.diagramView);
      this.panelDesigner.Controls.Add(this.splitter5);
      this.panelDesigner.Controls.Add(this.panelComponent);
      this.panelDesigner.Controls.Add(this.toolStrip1);
      this.panelDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelDesigner.Name = "panelDesigner";
      this.diagramView.BackColor = System.Drawing.Color.White;
      this.diagramView.Diagram = this.dgrMain;
      this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.diagramView.Name = "diagramView";
      this.diagramView.DragOver += new System.Windows.Forms.DragEventHandler(this.diagramView_DragOver);
      this.dgrMain.NodeActivated += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeActivated);
      this.dgrMain.NodeClicked += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeClicked);
      this.dgrMain.NodeDoubleClicked += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.dgrMain_NodeDoubleClicked);
      this.dgrMain.LinkClicked += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.dgrMain_LinkClicked);
      this.dgrMain.LinkCreated += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.dgrMain_LinkCreated);
      this.dgrMain.LinkCreating += new System.EventHandler<MindFusion.Diagramming.LinkValidationEventArgs>(this.dgrMain_LinkCreating);
      this.dgrMain.DrawAnchorPoint += new System.EventHandler<MindFusion.Diagramming.DrawAnchorPointEventArgs>(this.dgrMain_DrawAnchorPoint);
      this.splitter5.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.splitter5.Name = "splitter5";
      this.splitter5.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter5_SplitterMoved);
      this.panelComponent.Controls.Add(this.tabControl3);
      this.panelComponent.Controls.Add(this.splitter7);
      this.panelComponent.Controls.Add(this.gridParameters);
      this.panelComponent.Controls.Add(this.splitter6);
      this.panelComponent.Controls.Add(this.gridConfig);
      this.panelComponent.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelComponent.Height = 180;
      this.panelComponent.Name = "panelComponent";
      this._setUpGrid(this.gridConfig, "gridConfig", System.Windows.Forms.DockStyle.Left, this.gridColConfigName, this.gridColConfigValue);
      this.gridConfig.Width = 180;
      this._setUpColumn(this.gridColConfigName, "gridColConfigName", "Config", 80);
      this._setUpColumn(this.gridColConfigValue, "gridColConfigValue", "Value", 0);
      this.gridConfig.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridConfig_CellContentDoubleClick);
      this.splitter6.Dock = System.Windows.Forms.DockStyle.Left;
      this.splitter6.Name = "splitter6";
      this.splitter6.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter6_SplitterMoved);
      this._setUpGrid(this.gridParameters, "gridParameters", System.Windows.Forms.DockStyle.Left, this.gridColParamName, this.gridColParamValue);
      this.gridParameters.Width = 140;
      this._setUpColumn(this.gridColParamName, "gridColParamName", "Parameter", 70);
      this._setUpColumn(this.gridColParamValue, "gridColParamValue", "Value", 0);
      this.splitter7.Dock = System.Windows.Forms.DockStyle.Left;
      this.splitter7.Name = "splitter7";
      this.splitter7.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter7_SplitterMoved);
      this.tabControl3.Controls.Add(this.tabPorts);
      this.tabControl3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl3.Name = "tabControl3";
      this.tabPorts.Controls.Add(this.gridOutput);
      this.tabPorts.Controls.Add(this.panelWhen);
      this.tabPorts.Controls.Add(this.gridPorts);
      this.tabPorts.Name = "tabPorts";
      this.tabPorts.Text = "Ports";
      this._setUpGrid(this.gridPorts, "gridPorts", System.Windows.Forms.DockStyle.Left, this.gridColPortName, this.gridColPortData);
      this.gridPorts.Width = 90;
      this._setUpColumn(this.gridColPortName, "gridColPortName", "Port", 0);
      this._setUpColumn(this.gridColPortData, "gridColPortData", "Data", 0);
      this.gridColPortData.Visible = false;
      this.gridPorts.SelectionChanged += new System.EventHandler(this.gridPorts_SelectionChanged);
      this.panelWhen.Controls.Add(this.txtWhen);
      this.panelWhen.Controls.Add(this.lblWhen);
      this.panelWhen.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelWhen.Height = 44;
      this.panelWhen.Name = "panelWhen";
      this.lblWhen.Dock = System.Windows.Forms.DockStyle.Left;
      this.lblWhen.Name = "lblWhen";
      this.lblWhen.Text = "When";
      this.lblWhen.Width = 40;
      this.txtWhen.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtWhen.Multiline = true;
      this.txtWhen.Name = "txtWhen";
      this.txtWhen.ReadOnly = true;
      this._setUpGrid(this.gridOutput, "gridOutput", System.Windows.Forms.DockStyle.Fill, this.gridColOutputName, this.gridColOutputValue);
      this._setUpColumn(this.gridColOutputName, "gridColOutputName", "Output", 80);
      this._setUpColumn(this.gridColOutputValue, "gridColOutputValue", "Value", 0);
      // 
      // toolStrip1
      // 
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClearDiagram,
            this.btnBringToCenter,
            this.lblComponentName,
            this.lblUpdates});
      this.toolStrip1.Name = "toolStrip1";
      this.btnClearDiagram.Name = "btnClearDiagram";
      this.btnClearDiagram.Text = "Clear diagram";
      this.btnClearDiagram.Click += new System.EventHandler(this.btnClearDiagram_Click);
      this.btnBringToCenter.Name = "btnBringToCenter";
      this.btnBringToCenter.Text = "Bring to center";
      this.btnBringToCenter.Click += new System.EventHandler(this.btnBringToCenter_Click);
      this.lblComponentName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
      this.lblComponentName.Name = "lblComponentName";
      this.lblUpdates.ForeColor = System.Drawing.Color.DarkGreen;
      this.lblUpdates.Name = "lblUpdates";
      // 
      // CodeDesigner
      // 
      this.Controls.Add(this.panelDesigner);
      this.Controls.Add(this.splitter4);
      this.Controls.Add(this.panelData);
      this.Controls.Add(this.splitter2);
      this.Controls.Add(this.panelTraces);
      this.Name = "CodeDesigner";
      this.Size = new System.Drawing.Size(1200, 700);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void _setUpGrid(System.Windows.Forms.DataGridView grid, string name, System.Windows.Forms.DockStyle dock, params System.Windows.Forms.DataGridViewColumn[] columns)
    {
      grid.AllowUserToAddRows = false;
      grid.AllowUserToDeleteRows = false;
      grid.AllowUserToResizeRows = false;
      grid.BackgroundColor = System.Drawing.SystemColors.Window;
      grid.Columns.AddRange(columns);
      grid.Dock = dock;
      grid.MultiSelect = false;
      grid.Name = name;
      grid.ReadOnly = true;
      grid.RowHeadersVisible = false;
      grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
    }

    private void _setUpColumn(System.Windows.Forms.DataGridViewColumn column, string name, string header, int width)
    {
      column.HeaderText = header;
      column.Name = name;
      if (width == 0)
        column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      else
        column.Width = width;
    }

    private System.Windows.Forms.Panel panelTraces;
    private System.Windows.Forms.DataGridView gridTraceFolders;
    private System.Windows.Forms.DataGridViewCheckBoxColumn gridColTracerAcquired;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColTracerDateTime;
    private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.DataGridView gridTracerDetails;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColDetailsDateTime;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColDetailsSequence;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColDetailsRouteName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColDetailsFrom;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColDetailsTo;
    private System.Windows.Forms.Splitter splitter2;
    private System.Windows.Forms.Panel panelData;
    private System.Windows.Forms.DataGridView gridTraceProperties;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColTracePropName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColTracePropValue;
    private System.Windows.Forms.Splitter splitter3;
    private CommonControls.DataFileViewer dataFileViewer1;
    private System.Windows.Forms.Splitter splitter4;
    private System.Windows.Forms.Panel panelDesigner;
    private MindFusion.Diagramming.WinForms.DiagramView diagramView;
    private MindFusion.Diagramming.Diagram dgrMain;
    private System.Windows.Forms.Splitter splitter5;
    private System.Windows.Forms.Panel panelComponent;
    private System.Windows.Forms.DataGridView gridConfig;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColConfigName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColConfigValue;
    private System.Windows.Forms.Splitter splitter6;
    private System.Windows.Forms.DataGridView gridParameters;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColParamName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColParamValue;
    private System.Windows.Forms.Splitter splitter7;
    private System.Windows.Forms.TabControl tabControl3;
    private System.Windows.Forms.TabPage tabPorts;
    private System.Windows.Forms.DataGridView gridPorts;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColPortName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColPortData;
    private System.Windows.Forms.Panel panelWhen;
    private System.Windows.Forms.Label lblWhen;
    private System.Windows.Forms.TextBox txtWhen;
    private System.Windows.Forms.DataGridView gridOutput;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColOutputName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColOutputValue;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton btnClearDiagram;
    private System.Windows.Forms.ToolStripButton btnBringToCenter;
    private System.Windows.Forms.ToolStripLabel lblComponentName;
    private System.Windows.Forms.ToolStripLabel lblUpdates;
  }
}
