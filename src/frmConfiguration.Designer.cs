namespace XtracerConsole
{
  partial class frmConfiguration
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
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfiguration));
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabMapping = new System.Windows.Forms.TabPage();
      this.gridMapping = new System.Windows.Forms.DataGridView();
      this.gridColMapName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColMapValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColMapSavedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.tabPreferences = new System.Windows.Forms.TabPage();
      this.gridPreferences = new System.Windows.Forms.DataGridView();
      this.gridColPrefName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColPrefValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColPrefSavedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColPrefDialog = new System.Windows.Forms.DataGridViewButtonColumn();
      this.tabLocalStorage = new System.Windows.Forms.TabPage();
      this.gridLocalStorage = new System.Windows.Forms.DataGridView();
      this.gridColStorageName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColStorageValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColStorageSavedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.tabMiscellaneous = new System.Windows.Forms.TabPage();
      this.gridMiscellaneous = new System.Windows.Forms.DataGridView();
      this.gridColMiscName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColMiscValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.gridColMiscSavedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.btnSave = new System.Windows.Forms.ToolStripButton();
      this.btnCancel = new System.Windows.Forms.ToolStripButton();
      this.panel1 = new System.Windows.Forms.Panel();
      this.lblHelpTextMap = new System.Windows.Forms.Label();
      this.panel2 = new System.Windows.Forms.Panel();
      this.lblHelpTextPref = new System.Windows.Forms.Label();
      this.panel3 = new System.Windows.Forms.Panel();
      this.lblHelpTextStorage = new System.Windows.Forms.Label();
      this.panel4 = new System.Windows.Forms.Panel();
      this.lblHelpTextMisc = new System.Windows.Forms.Label();
      this.tabControl1.SuspendLayout();
      this.tabMapping.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridMapping)).BeginInit();
      this.tabPreferences.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridPreferences)).BeginInit();
      this.tabLocalStorage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridLocalStorage)).BeginInit();
      this.tabMiscellaneous.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridMiscellaneous)).BeginInit();
      this.toolStrip1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel4.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabMapping);
      this.tabControl1.Controls.Add(this.tabPreferences);
      this.tabControl1.Controls.Add(this.tabLocalStorage);
      this.tabControl1.Controls.Add(this.tabMiscellaneous);
      this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl1.Location = new System.Drawing.Point(0, 25);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(582, 393);
      this.tabControl1.TabIndex = 0;
      // 
      // tabMapping
      // 
      this.tabMapping.Controls.Add(this.gridMapping);
      this.tabMapping.Controls.Add(this.panel1);
      this.tabMapping.Location = new System.Drawing.Point(4, 22);
      this.tabMapping.Name = "tabMapping";
      this.tabMapping.Size = new System.Drawing.Size(574, 367);
      this.tabMapping.TabIndex = 1;
      this.tabMapping.Text = "Folder Mapping";
      this.tabMapping.UseVisualStyleBackColor = true;
      // 
      // gridMapping
      // 
      this.gridMapping.AllowUserToAddRows = false;
      this.gridMapping.AllowUserToDeleteRows = false;
      this.gridMapping.AllowUserToResizeRows = false;
      this.gridMapping.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridColMapName,
            this.gridColMapValue,
            this.gridColMapSavedValue});
      this.gridMapping.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridMapping.GridColor = System.Drawing.Color.WhiteSmoke;
      this.gridMapping.Location = new System.Drawing.Point(0, 0);
      this.gridMapping.Name = "gridMapping";
      this.gridMapping.RowHeadersVisible = false;
      this.gridMapping.Size = new System.Drawing.Size(574, 318);
      this.gridMapping.TabIndex = 0;
      this.gridMapping.SelectionChanged += new System.EventHandler(this.gridMapping_SelectionChanged);
      // 
      // gridColMapName
      // 
      this.gridColMapName.HeaderText = "Map Name";
      this.gridColMapName.Name = "gridColMapName";
      this.gridColMapName.ReadOnly = true;
      this.gridColMapName.Width = 150;
      // 
      // gridColMapValue
      // 
      this.gridColMapValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.gridColMapValue.HeaderText = "Value";
      this.gridColMapValue.Name = "gridColMapValue";
      // 
      // gridColMapSavedValue
      // 
      this.gridColMapSavedValue.HeaderText = "SavedValue";
      this.gridColMapSavedValue.Name = "gridColMapSavedValue";
      this.gridColMapSavedValue.ReadOnly = true;
      this.gridColMapSavedValue.Visible = false;
      // 
      // tabPreferences
      // 
      this.tabPreferences.Controls.Add(this.gridPreferences);
      this.tabPreferences.Controls.Add(this.panel2);
      this.tabPreferences.Location = new System.Drawing.Point(4, 22);
      this.tabPreferences.Name = "tabPreferences";
      this.tabPreferences.Padding = new System.Windows.Forms.Padding(3);
      this.tabPreferences.Size = new System.Drawing.Size(574, 367);
      this.tabPreferences.TabIndex = 0;
      this.tabPreferences.Text = "Preferences";
      this.tabPreferences.UseVisualStyleBackColor = true;
      // 
      // gridPreferences
      // 
      this.gridPreferences.AllowUserToAddRows = false;
      this.gridPreferences.AllowUserToDeleteRows = false;
      this.gridPreferences.AllowUserToResizeRows = false;
      this.gridPreferences.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridPreferences.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridPreferences.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridColPrefName,
            this.gridColPrefValue,
            this.gridColPrefSavedValue,
            this.gridColPrefDialog});
      this.gridPreferences.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridPreferences.GridColor = System.Drawing.Color.WhiteSmoke;
      this.gridPreferences.Location = new System.Drawing.Point(3, 3);
      this.gridPreferences.Name = "gridPreferences";
      this.gridPreferences.RowHeadersVisible = false;
      this.gridPreferences.Size = new System.Drawing.Size(568, 312);
      this.gridPreferences.TabIndex = 1;
      this.gridPreferences.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridPreferences_CellMouseClick);
      this.gridPreferences.SelectionChanged += new System.EventHandler(this.gridPreferences_SelectionChanged);
      // 
      // gridColPrefName
      // 
      this.gridColPrefName.HeaderText = "Map Name";
      this.gridColPrefName.Name = "gridColPrefName";
      this.gridColPrefName.ReadOnly = true;
      this.gridColPrefName.Width = 150;
      // 
      // gridColPrefValue
      // 
      this.gridColPrefValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.gridColPrefValue.HeaderText = "Value";
      this.gridColPrefValue.Name = "gridColPrefValue";
      this.gridColPrefValue.ReadOnly = true;
      // 
      // gridColPrefSavedValue
      // 
      this.gridColPrefSavedValue.HeaderText = "SavedValue";
      this.gridColPrefSavedValue.Name = "gridColPrefSavedValue";
      this.gridColPrefSavedValue.ReadOnly = true;
      this.gridColPrefSavedValue.Visible = false;
      // 
      // gridColPrefDialog
      // 
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.Silver;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Gray;
      this.gridColPrefDialog.DefaultCellStyle = dataGridViewCellStyle1;
      this.gridColPrefDialog.HeaderText = "";
      this.gridColPrefDialog.Name = "gridColPrefDialog";
      this.gridColPrefDialog.ReadOnly = true;
      this.gridColPrefDialog.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.gridColPrefDialog.Width = 25;
      // 
      // tabLocalStorage
      // 
      this.tabLocalStorage.Controls.Add(this.gridLocalStorage);
      this.tabLocalStorage.Controls.Add(this.panel3);
      this.tabLocalStorage.Location = new System.Drawing.Point(4, 22);
      this.tabLocalStorage.Name = "tabLocalStorage";
      this.tabLocalStorage.Size = new System.Drawing.Size(574, 367);
      this.tabLocalStorage.TabIndex = 3;
      this.tabLocalStorage.Text = "Local Storage";
      this.tabLocalStorage.UseVisualStyleBackColor = true;
      // 
      // gridLocalStorage
      // 
      this.gridLocalStorage.AllowUserToAddRows = false;
      this.gridLocalStorage.AllowUserToDeleteRows = false;
      this.gridLocalStorage.AllowUserToResizeRows = false;
      this.gridLocalStorage.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridLocalStorage.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridLocalStorage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridColStorageName,
            this.gridColStorageValue,
            this.gridColStorageSavedValue});
      this.gridLocalStorage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridLocalStorage.GridColor = System.Drawing.Color.WhiteSmoke;
      this.gridLocalStorage.Location = new System.Drawing.Point(0, 0);
      this.gridLocalStorage.Name = "gridLocalStorage";
      this.gridLocalStorage.RowHeadersVisible = false;
      this.gridLocalStorage.Size = new System.Drawing.Size(574, 318);
      this.gridLocalStorage.TabIndex = 2;
      this.gridLocalStorage.SelectionChanged += new System.EventHandler(this.gridLocalStorage_SelectionChanged);
      // 
      // gridColStorageName
      // 
      this.gridColStorageName.HeaderText = "Map Name";
      this.gridColStorageName.Name = "gridColStorageName";
      this.gridColStorageName.ReadOnly = true;
      this.gridColStorageName.Width = 150;
      // 
      // gridColStorageValue
      // 
      this.gridColStorageValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.gridColStorageValue.HeaderText = "Value";
      this.gridColStorageValue.Name = "gridColStorageValue";
      // 
      // gridColStorageSavedValue
      // 
      this.gridColStorageSavedValue.HeaderText = "SavedValue";
      this.gridColStorageSavedValue.Name = "gridColStorageSavedValue";
      this.gridColStorageSavedValue.ReadOnly = true;
      this.gridColStorageSavedValue.Visible = false;
      // 
      // tabMiscellaneous
      // 
      this.tabMiscellaneous.Controls.Add(this.gridMiscellaneous);
      this.tabMiscellaneous.Controls.Add(this.panel4);
      this.tabMiscellaneous.Location = new System.Drawing.Point(4, 22);
      this.tabMiscellaneous.Name = "tabMiscellaneous";
      this.tabMiscellaneous.Padding = new System.Windows.Forms.Padding(3);
      this.tabMiscellaneous.Size = new System.Drawing.Size(574, 367);
      this.tabMiscellaneous.TabIndex = 2;
      this.tabMiscellaneous.Text = "Miscellaneous";
      this.tabMiscellaneous.UseVisualStyleBackColor = true;
      // 
      // gridMiscellaneous
      // 
      this.gridMiscellaneous.AllowUserToAddRows = false;
      this.gridMiscellaneous.AllowUserToDeleteRows = false;
      this.gridMiscellaneous.AllowUserToResizeRows = false;
      this.gridMiscellaneous.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridMiscellaneous.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridMiscellaneous.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.gridColMiscName,
            this.gridColMiscValue,
            this.gridColMiscSavedValue});
      this.gridMiscellaneous.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridMiscellaneous.GridColor = System.Drawing.Color.WhiteSmoke;
      this.gridMiscellaneous.Location = new System.Drawing.Point(3, 3);
      this.gridMiscellaneous.Name = "gridMiscellaneous";
      this.gridMiscellaneous.RowHeadersVisible = false;
      this.gridMiscellaneous.Size = new System.Drawing.Size(568, 312);
      this.gridMiscellaneous.TabIndex = 1;
      this.gridMiscellaneous.SelectionChanged += new System.EventHandler(this.gridMiscellaneous_SelectionChanged);
      // 
      // gridColMiscName
      // 
      this.gridColMiscName.HeaderText = "Map Name";
      this.gridColMiscName.Name = "gridColMiscName";
      this.gridColMiscName.ReadOnly = true;
      this.gridColMiscName.Width = 150;
      // 
      // gridColMiscValue
      // 
      this.gridColMiscValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.gridColMiscValue.HeaderText = "Value";
      this.gridColMiscValue.Name = "gridColMiscValue";
      // 
      // gridColMiscSavedValue
      // 
      this.gridColMiscSavedValue.HeaderText = "SavedValue";
      this.gridColMiscSavedValue.Name = "gridColMiscSavedValue";
      this.gridColMiscSavedValue.ReadOnly = true;
      this.gridColMiscSavedValue.Visible = false;
      // 
      // toolStrip1
      // 
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.btnCancel});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(582, 25);
      this.toolStrip1.TabIndex = 1;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // btnSave
      // 
      this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
      this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnSave.Name = "btnSave";
      this.btnSave.Size = new System.Drawing.Size(23, 22);
      this.btnSave.Text = "Save";
      this.btnSave.ToolTipText = "Save configuration parameters";
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
      this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(23, 22);
      this.btnCancel.Text = "Cancel";
      this.btnCancel.ToolTipText = "Ignore any changes to configuration parameters";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.lblHelpTextMap);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 318);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(574, 49);
      this.panel1.TabIndex = 2;
      // 
      // lblHelpTextMap
      // 
      this.lblHelpTextMap.BackColor = System.Drawing.SystemColors.Window;
      this.lblHelpTextMap.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblHelpTextMap.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHelpTextMap.Location = new System.Drawing.Point(0, 0);
      this.lblHelpTextMap.Name = "lblHelpTextMap";
      this.lblHelpTextMap.Size = new System.Drawing.Size(574, 49);
      this.lblHelpTextMap.TabIndex = 0;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.lblHelpTextPref);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel2.Location = new System.Drawing.Point(3, 315);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(568, 49);
      this.panel2.TabIndex = 3;
      // 
      // lblHelpTextPref
      // 
      this.lblHelpTextPref.BackColor = System.Drawing.SystemColors.Window;
      this.lblHelpTextPref.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblHelpTextPref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHelpTextPref.Location = new System.Drawing.Point(0, 0);
      this.lblHelpTextPref.Name = "lblHelpTextPref";
      this.lblHelpTextPref.Size = new System.Drawing.Size(568, 49);
      this.lblHelpTextPref.TabIndex = 0;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.lblHelpTextStorage);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel3.Location = new System.Drawing.Point(0, 318);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(574, 49);
      this.panel3.TabIndex = 3;
      // 
      // lblHelpTextStorage
      // 
      this.lblHelpTextStorage.BackColor = System.Drawing.SystemColors.Window;
      this.lblHelpTextStorage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblHelpTextStorage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHelpTextStorage.Location = new System.Drawing.Point(0, 0);
      this.lblHelpTextStorage.Name = "lblHelpTextStorage";
      this.lblHelpTextStorage.Size = new System.Drawing.Size(574, 49);
      this.lblHelpTextStorage.TabIndex = 0;
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.lblHelpTextMisc);
      this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel4.Location = new System.Drawing.Point(3, 315);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(568, 49);
      this.panel4.TabIndex = 3;
      // 
      // lblHelpTextMisc
      // 
      this.lblHelpTextMisc.BackColor = System.Drawing.SystemColors.Window;
      this.lblHelpTextMisc.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblHelpTextMisc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHelpTextMisc.Location = new System.Drawing.Point(0, 0);
      this.lblHelpTextMisc.Name = "lblHelpTextMisc";
      this.lblHelpTextMisc.Size = new System.Drawing.Size(568, 49);
      this.lblHelpTextMisc.TabIndex = 0;
      // 
      // frmConfiguration
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(582, 418);
      this.Controls.Add(this.tabControl1);
      this.Controls.Add(this.toolStrip1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmConfiguration";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Configuration";
      this.Load += new System.EventHandler(this.frmConfiguration_Load);
      this.tabControl1.ResumeLayout(false);
      this.tabMapping.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridMapping)).EndInit();
      this.tabPreferences.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridPreferences)).EndInit();
      this.tabLocalStorage.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridLocalStorage)).EndInit();
      this.tabMiscellaneous.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridMiscellaneous)).EndInit();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabPreferences;
    private System.Windows.Forms.TabPage tabMapping;
    private System.Windows.Forms.DataGridView gridMapping;
    private System.Windows.Forms.DataGridView gridPreferences;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColMapName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColMapValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColMapSavedValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColPrefName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColPrefValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColPrefSavedValue;
    private System.Windows.Forms.DataGridViewButtonColumn gridColPrefDialog;
    private System.Windows.Forms.TabPage tabMiscellaneous;
    private System.Windows.Forms.DataGridView gridMiscellaneous;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColMiscName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColMiscValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColMiscSavedValue;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton btnSave;
    private System.Windows.Forms.ToolStripButton btnCancel;
    private System.Windows.Forms.TabPage tabLocalStorage;
    private System.Windows.Forms.DataGridView gridLocalStorage;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColStorageName;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColStorageValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn gridColStorageSavedValue;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label lblHelpTextMap;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label lblHelpTextPref;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Label lblHelpTextStorage;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Label lblHelpTextMisc;
  }
}
