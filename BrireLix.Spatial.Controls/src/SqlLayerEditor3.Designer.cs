using System;
using System.Windows.Forms;

partial class SqlLayerEditor3
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.cmbTable = new System.Windows.Forms.ComboBox();
        this.lblCommand = new System.Windows.Forms.Label();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.btnTest = new DevExpress.XtraEditors.SimpleButton();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.lblTable = new System.Windows.Forms.Label();
        this.txtGeometryColumnName = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.chkStandard = new System.Windows.Forms.CheckBox();
        this.txtFileTablePath = new System.Windows.Forms.TextBox();
        this.lblDataSource = new System.Windows.Forms.Label();
        this.btnQueryBuilder = new DevExpress.XtraEditors.SimpleButton();
        this.btnGeometry = new DevExpress.XtraEditors.SimpleButton();
        this.edtCommandText = new Veldevik.Editor.SyntaxEdit(this.components);
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // lblCommand
        // 
        this.lblCommand.AutoSize = true;
        this.lblCommand.Location = new System.Drawing.Point(16, 229);
        this.lblCommand.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.lblCommand.Name = "lblCommand";
        this.lblCommand.Size = new System.Drawing.Size(152, 32);
        this.lblCommand.TabIndex = 2;
        this.lblCommand.Text = "Command Text";
        // 
        // btnTest
        // 
        this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnTest.Location = new System.Drawing.Point(621, 7);
        this.btnTest.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.btnTest.Name = "btnTest";
        this.btnTest.Size = new System.Drawing.Size(307, 55);
        this.btnTest.TabIndex = 1;
        this.btnTest.Text = "Test Connection";
        this.toolTip.SetToolTip(this.btnTest, "Test the connection provided. If successful the columns and other data will be a" +
    "ccessible.");
        this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
        // 
        // cmbTable
        // 
        this.cmbTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.tableLayoutPanel1.SetColumnSpan(this.cmbTable, 3);
        this.cmbTable.FormattingEnabled = true;
        this.cmbTable.Location = new System.Drawing.Point(168, 59);
        this.cmbTable.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.cmbTable.Name = "cmbTable";
        this.cmbTable.Size = new System.Drawing.Size(744, 39);
        this.cmbTable.TabIndex = 5;
        this.toolTip.SetToolTip(this.cmbTable, "Name of the data-source - '.csv' file.");
        // 
        // lblTable
        // 
        this.lblTable.AutoSize = true;
        this.lblTable.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblTable.Location = new System.Drawing.Point(8, 0);
        this.lblTable.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.lblTable.Name = "label1";
        this.lblTable.Size = new System.Drawing.Size(144, 52);
        this.lblTable.TabIndex = 0;
        this.lblTable.Text = "File Table Path";
        this.lblTable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // chkStandard
        // 
        this.chkStandard.AutoSize = true;
        this.chkStandard.Location = new System.Drawing.Point(19, 17);
        this.chkStandard.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.chkStandard.Name = "chkStandard";
        this.chkStandard.Size = new System.Drawing.Size(290, 36);
        this.chkStandard.TabIndex = 0;
        this.chkStandard.Text = "Standard CSV Format";
        this.toolTip.SetToolTip(this.chkStandard, "Standard file is Text File delimited with \',\'. The first row contains column name" +
    "s. If a geometry is available it is named \'GEOM\'.");
        this.chkStandard.UseVisualStyleBackColor = true;
        this.chkStandard.CheckedChanged += new System.EventHandler(this.chkStandard_CheckedChanged);
        // 
        // txtFileTablePath
        // 
        this.txtFileTablePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtFileTablePath.Location = new System.Drawing.Point(629, 7);
        this.txtFileTablePath.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.txtFileTablePath.Name = "txtFileTablePath";
        this.txtFileTablePath.Size = new System.Drawing.Size(283, 38);
        this.txtFileTablePath.TabIndex = 3;
        this.toolTip.SetToolTip(this.txtFileTablePath, "Specify the path to the data-source folder.");
        // 
        // txtGeometryColumnName
        // 
        this.txtGeometryColumnName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtGeometryColumnName.Location = new System.Drawing.Point(168, 7);
        this.txtGeometryColumnName.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.txtGeometryColumnName.Name = "txtGeometryColumnName";
        this.txtGeometryColumnName.Size = new System.Drawing.Size(283, 38);
        this.txtGeometryColumnName.TabIndex = 1;
        this.toolTip.SetToolTip(this.txtGeometryColumnName, "Name of the geometry field in the data-source. Defaults to \'GEOM\'");
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
        this.label3.Location = new System.Drawing.Point(467, 0);
        this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(146, 52);
        this.label3.TabIndex = 2;
        this.label3.Text = "Geometry";
        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.tableLayoutPanel1.ColumnCount = 4;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.tableLayoutPanel1.Controls.Add(this.lblDataSource, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.lblTable, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.txtGeometryColumnName, 1, 0);
        this.tableLayoutPanel1.Controls.Add(this.label3, 2, 0);
        this.tableLayoutPanel1.Controls.Add(this.txtFileTablePath, 3, 0);
        this.tableLayoutPanel1.Controls.Add(this.cmbTable, 1, 1);
        this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 72);
        this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 2;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.Size = new System.Drawing.Size(920, 136);
        this.tableLayoutPanel1.TabIndex = 1;
        // 
        // lblDataSource
        // 
        this.lblDataSource.AutoSize = true;
        this.lblDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblDataSource.Location = new System.Drawing.Point(8, 52);
        this.lblDataSource.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.lblDataSource.Name = StringTable.alp(-136127556);
        this.lblDataSource.Size = new System.Drawing.Size(144, 84);
        this.lblDataSource.TabIndex = 4;
        this.lblDataSource.Text = StringTable.alp(-136156748);
        this.lblDataSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // btnQueryBuilder
        // 
        this.btnQueryBuilder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnQueryBuilder.Location = new System.Drawing.Point(712, 215);
        this.btnQueryBuilder.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.btnQueryBuilder.Name = StringTable.alp(-136151682);
        this.btnQueryBuilder.Size = new System.Drawing.Size(213, 55);
        this.btnQueryBuilder.TabIndex = 4;
        this.btnQueryBuilder.Text = StringTable.alp(-136151660);
        this.btnQueryBuilder.Click += new System.EventHandler(this.btnQueryBuilder_Click);
        // 
        // btnGeometry
        // 
        this.btnGeometry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnGeometry.Location = new System.Drawing.Point(371, 215);
        this.btnGeometry.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.btnGeometry.Name = StringTable.alp(-136162556);
        this.btnGeometry.Size = new System.Drawing.Size(325, 55);
        this.btnGeometry.TabIndex = 5;
        this.btnGeometry.Text = StringTable.alp(-136162544);
        this.btnGeometry.Click += new System.EventHandler(this.btnGeometry_Click);
        // 
        // edtCommandText
        // 
        this.edtCommandText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.edtCommandText.BackColor = System.Drawing.SystemColors.Window;
        this.edtCommandText.Location = new System.Drawing.Point(22, 280);
        this.edtCommandText.Name = StringTable.alp(-136165796);
        this.edtCommandText.Size = new System.Drawing.Size(898, 337);
        this.edtCommandText.TabIndex = 6;
        this.edtCommandText.Text = string.Empty;
        // 
        // OLEDBLayerLoaderControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.edtCommandText);
        this.Controls.Add(this.btnGeometry);
        this.Controls.Add(this.btnQueryBuilder);
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.btnTest);
        this.Controls.Add(this.chkStandard);
        this.Controls.Add(this.lblCommand);
        this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.Name = "OLEDBLayerLoaderControl";
        this.Size = new System.Drawing.Size(952, 630);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ComboBox cmbTable;
    private System.Windows.Forms.Label lblCommand;
    private System.Windows.Forms.ToolTip toolTip;
    private DevExpress.XtraEditors.SimpleButton btnTest;
    private System.Windows.Forms.Label lblTable;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TextBox txtGeometryColumnName;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox chkStandard;
    private System.Windows.Forms.TextBox txtFileTablePath;
    private System.Windows.Forms.Label lblDataSource;
    private DevExpress.XtraEditors.SimpleButton btnQueryBuilder;
    private DevExpress.XtraEditors.SimpleButton btnGeometry;
    private Veldevik.Editor.SyntaxEdit edtCommandText;

}
