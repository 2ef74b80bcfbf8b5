namespace BrireLix.Spatial.Controls
{
  partial class ucFileProtection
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucFileProtection));
      this.tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
      this.cbProtected = new DevExpress.XtraEditors.CheckEdit();
      this.edtMachineName = new DevExpress.XtraEditors.TextEdit();
      this.edtAttribution = new DevExpress.XtraEditors.TextEdit();
      this.dteExpires = new DevExpress.XtraEditors.DateEdit();
      this.lblAttribution = new System.Windows.Forms.Label();
      this.cbExpires = new System.Windows.Forms.CheckBox();
      this.lblMachineName = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).BeginInit();
      this.tablePanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cbProtected.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edtMachineName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edtAttribution.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dteExpires.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dteExpires.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // tablePanel1
      // 
      this.tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 40F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 60F)});
      this.tablePanel1.Controls.Add(this.cbProtected);
      this.tablePanel1.Controls.Add(this.edtMachineName);
      this.tablePanel1.Controls.Add(this.edtAttribution);
      this.tablePanel1.Controls.Add(this.dteExpires);
      this.tablePanel1.Controls.Add(this.lblAttribution);
      this.tablePanel1.Controls.Add(this.cbExpires);
      this.tablePanel1.Controls.Add(this.lblMachineName);
      this.tablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tablePanel1.Location = new System.Drawing.Point(0, 0);
      this.tablePanel1.Name = "tablePanel1";
      this.tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
      this.tablePanel1.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
      this.tablePanel1.Size = new System.Drawing.Size(349, 126);
      this.tablePanel1.TabIndex = 0;
      // 
      // cbProtected
      // 
      this.tablePanel1.SetColumn(this.cbProtected, 0);
      this.cbProtected.Location = new System.Drawing.Point(3, 3);
      this.cbProtected.Name = "cbProtected";
      this.cbProtected.Properties.Caption = "Protected";
      this.tablePanel1.SetRow(this.cbProtected, 0);
      this.cbProtected.Size = new System.Drawing.Size(75, 20);
      this.cbProtected.TabIndex = 10;
      this.cbProtected.ToolTip = "Protect the file against further changes";
      // 
      // edtMachineName
      // 
      this.tablePanel1.SetColumn(this.edtMachineName, 1);
      this.edtMachineName.Location = new System.Drawing.Point(84, 29);
      this.edtMachineName.Name = "edtMachineName";
      this.tablePanel1.SetRow(this.edtMachineName, 1);
      this.edtMachineName.Size = new System.Drawing.Size(262, 20);
      this.edtMachineName.TabIndex = 9;
      this.edtMachineName.ToolTip = resources.GetString("edtMachineName.ToolTip");
      // 
      // edtAttribution
      // 
      this.tablePanel1.SetColumn(this.edtAttribution, 1);
      this.edtAttribution.Location = new System.Drawing.Point(84, 81);
      this.edtAttribution.Name = "edtAttribution";
      this.tablePanel1.SetRow(this.edtAttribution, 3);
      this.edtAttribution.Size = new System.Drawing.Size(262, 20);
      this.edtAttribution.TabIndex = 7;
      this.edtAttribution.ToolTip = "Attribution shown for the data in this file";
      // 
      // dteExpires
      // 
      this.tablePanel1.SetColumn(this.dteExpires, 1);
      this.dteExpires.EditValue = null;
      this.dteExpires.Location = new System.Drawing.Point(84, 55);
      this.dteExpires.Name = "dteExpires";
      this.dteExpires.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dteExpires.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.tablePanel1.SetRow(this.dteExpires, 2);
      this.dteExpires.Size = new System.Drawing.Size(262, 20);
      this.dteExpires.TabIndex = 6;
      // 
      // lblAttribution
      // 
      this.lblAttribution.AutoSize = true;
      this.tablePanel1.SetColumn(this.lblAttribution, 0);
      this.lblAttribution.Location = new System.Drawing.Point(3, 84);
      this.lblAttribution.Name = "lblAttribution";
      this.tablePanel1.SetRow(this.lblAttribution, 3);
      this.lblAttribution.Size = new System.Drawing.Size(62, 13);
      this.lblAttribution.TabIndex = 3;
      this.lblAttribution.Text = "Attribution:";
      // 
      // cbExpires
      // 
      this.cbExpires.AutoSize = true;
      this.tablePanel1.SetColumn(this.cbExpires, 0);
      this.cbExpires.Location = new System.Drawing.Point(3, 56);
      this.cbExpires.Name = "cbExpires";
      this.tablePanel1.SetRow(this.cbExpires, 2);
      this.cbExpires.Size = new System.Drawing.Size(56, 17);
      this.cbExpires.TabIndex = 2;
      this.cbExpires.Text = "Expires";
      this.cbExpires.UseVisualStyleBackColor = true;
      // 
      // lblMachineName
      // 
      this.lblMachineName.AutoSize = true;
      this.tablePanel1.SetColumn(this.lblMachineName, 0);
      this.lblMachineName.Location = new System.Drawing.Point(3, 32);
      this.lblMachineName.Name = "lblMachineName";
      this.tablePanel1.SetRow(this.lblMachineName, 1);
      this.lblMachineName.Size = new System.Drawing.Size(74, 13);
      this.lblMachineName.TabIndex = 1;
      this.lblMachineName.Text = "Machine Lock:";
      // 
      // ucFileProtection
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tablePanel1);
      this.Name = "ucFileProtection";
      this.Size = new System.Drawing.Size(349, 126);
      ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).EndInit();
      this.tablePanel1.ResumeLayout(false);
      this.tablePanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cbProtected.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edtMachineName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edtAttribution.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dteExpires.Properties.CalendarTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dteExpires.Properties)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private DevExpress.Utils.Layout.TablePanel tablePanel1;
    private DevExpress.XtraEditors.CheckEdit cbProtected;
    private DevExpress.XtraEditors.TextEdit edtMachineName;
    private DevExpress.XtraEditors.TextEdit edtAttribution;
    private DevExpress.XtraEditors.DateEdit dteExpires;
    private System.Windows.Forms.Label lblAttribution;
    private System.Windows.Forms.CheckBox cbExpires;
    private System.Windows.Forms.Label lblMachineName;
  }
}
