namespace BrireLix.Spatial.Controls
{
  partial class ucGeneralOperation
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
      this.components = new System.ComponentModel.Container();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.edtOperations = new Veldevik.Editor.SyntaxEdit(this.components);
      this.btnTest = new DevExpress.XtraEditors.SimpleButton();
      this.btnContext = new DevExpress.XtraEditors.DropDownButton();
      this.btnField = new DevExpress.XtraEditors.DropDownButton();
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.edtOperations);
      this.groupBox1.Controls.Add(this.btnTest);
      this.groupBox1.Controls.Add(this.btnContext);
      this.groupBox1.Controls.Add(this.btnField);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.Location = new System.Drawing.Point(3, 3);
      this.groupBox1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.groupBox1.Size = new System.Drawing.Size(1478, 585);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Operation";
      // 
      // edtOperations
      // 
      this.edtOperations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.edtOperations.BackColor = System.Drawing.SystemColors.Window;
      this.edtOperations.Location = new System.Drawing.Point(27, 121);
      this.edtOperations.Name = "edtOperations";
      this.edtOperations.Size = new System.Drawing.Size(1426, 440);
      this.edtOperations.TabIndex = 5;
      this.edtOperations.Text = string.Empty;
      // 
      // btnTest
      // 
      this.btnTest.Location = new System.Drawing.Point(1160, 45);
      this.btnTest.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.btnTest.Name = "btnTest";
      this.btnTest.Size = new System.Drawing.Size(200, 55);
      this.btnTest.TabIndex = 2;
      this.btnTest.Text = "Test";
      this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
      // 
      // btnContext
      // 
      this.btnContext.Location = new System.Drawing.Point(414, 45);
      this.btnContext.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.btnContext.Name = "btnContext";
      this.btnContext.Size = new System.Drawing.Size(360, 55);
      this.btnContext.TabIndex = 1;
      this.btnContext.Text = "Context";
      // 
      // btnField
      // 
      this.btnField.Location = new System.Drawing.Point(27, 45);
      this.btnField.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.btnField.Name = "btnField";
      this.btnField.Size = new System.Drawing.Size(360, 55);
      this.btnField.TabIndex = 0;
      this.btnField.Text = "Fields";
      // 
      // panelControl1
      // 
      this.panelControl1.Controls.Add(this.groupBox1);
      this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelControl1.Location = new System.Drawing.Point(0, 0);
      this.panelControl1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.panelControl1.Name = "panelControl1";
      this.panelControl1.Size = new System.Drawing.Size(1484, 591);
      this.panelControl1.TabIndex = 9;
      // 
      // ucGeneralOperation
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelControl1);
      this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.Name = "ucGeneralOperation";
      this.Size = new System.Drawing.Size(1484, 591);
      this.groupBox1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private DevExpress.XtraEditors.DropDownButton btnContext;
    private DevExpress.XtraEditors.DropDownButton btnField;
    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraEditors.SimpleButton btnTest;
    private Veldevik.Editor.SyntaxEdit edtOperations;
  }
}
