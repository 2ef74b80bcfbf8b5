namespace BrireLix.Spatial.Controls.LayerLoaders
{
  partial class SqlLayerLoaderUICtl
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
      this.ttMain = new System.Windows.Forms.ToolTip(this.components);
      this.ucSqlConnection1 = new BrireLix.Spatial.Controls.UserControls.ucSqlConnection();
      this.cmdGeoColumns = new DevExpress.XtraEditors.SimpleButton();
      this.cmdQueryBuilder = new DevExpress.XtraEditors.SimpleButton();
      this.lblCommand = new System.Windows.Forms.Label();
      this.txtCommand = new Veldevik.Editor.SyntaxEdit(this.components);
      this.SuspendLayout();
      // 
      // ucSqlConnection1
      // 
      this.ucSqlConnection1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ucSqlConnection1.ConnectionString = "server=(local);database=;user id=;Password=";
      this.ucSqlConnection1.Location = new System.Drawing.Point(4, 4);
      this.ucSqlConnection1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.ucSqlConnection1.Name = "ucSqlConnection1";
      this.ucSqlConnection1.Size = new System.Drawing.Size(634, 132);
      this.ucSqlConnection1.TabIndex = 0;
      // 
      // cmdGeoColumns
      // 
      this.cmdGeoColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdGeoColumns.Location = new System.Drawing.Point(344, 152);
      this.cmdGeoColumns.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.cmdGeoColumns.Name = "cmdGeoColumns";
      this.cmdGeoColumns.Size = new System.Drawing.Size(158, 28);
      this.cmdGeoColumns.TabIndex = 26;
      this.cmdGeoColumns.Text = "Geometry Extraction";
      this.cmdGeoColumns.Click += new System.EventHandler(this.cmdGeoColumns_Click);
      // 
      // cmdQueryBuilder
      // 
      this.cmdQueryBuilder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdQueryBuilder.Location = new System.Drawing.Point(526, 152);
      this.cmdQueryBuilder.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.cmdQueryBuilder.Name = "cmdQueryBuilder";
      this.cmdQueryBuilder.Size = new System.Drawing.Size(110, 28);
      this.cmdQueryBuilder.TabIndex = 25;
      this.cmdQueryBuilder.Text = "Query Builder";
      this.cmdQueryBuilder.Click += new System.EventHandler(this.cmdQueryBuilder_Click);
      // 
      // lblCommand
      // 
      this.lblCommand.AutoSize = true;
      this.lblCommand.Location = new System.Drawing.Point(4, 164);
      this.lblCommand.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblCommand.Name = "lblCommand";
      this.lblCommand.Size = new System.Drawing.Size(72, 16);
      this.lblCommand.TabIndex = 24;
      this.lblCommand.Text = "Command:";
      // 
      // txtCommand
      // 
      this.txtCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtCommand.BackColor = System.Drawing.SystemColors.Window;
      this.txtCommand.Location = new System.Drawing.Point(7, 183);
      this.txtCommand.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
      this.txtCommand.Name = "txtCommand";
      this.txtCommand.Size = new System.Drawing.Size(631, 204);
      this.txtCommand.TabIndex = 27;
      this.txtCommand.Text = "";
      // 
      // SqlLayerLoaderUICtl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.txtCommand);
      this.Controls.Add(this.ucSqlConnection1);
      this.Controls.Add(this.cmdGeoColumns);
      this.Controls.Add(this.cmdQueryBuilder);
      this.Controls.Add(this.lblCommand);
      this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.Name = "SqlLayerLoaderUICtl";
      this.Size = new System.Drawing.Size(646, 394);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ToolTip ttMain;
    private DevExpress.XtraEditors.SimpleButton cmdGeoColumns;
    private DevExpress.XtraEditors.SimpleButton cmdQueryBuilder;
    private System.Windows.Forms.Label lblCommand;
    private BrireLix.Spatial.Controls.UserControls.ucSqlConnection ucSqlConnection1;
    private Veldevik.Editor.SyntaxEdit txtCommand;
  }
}
