using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using System;
using System.Windows.Forms;

internal sealed partial class SqlLayerSaveEditor : UserControl, ILayerLoaderSaveUI
{
    #region fields

    ILayerLoader _layerLoader;
    string _baseConnectionString = null;
    bool _fillDatabases;
    bool _fillTables;
    TableLayoutPanel tableLayoutPanel1;
    Label lbToTable;
    SimpleButton btnTestConnection;
    ToolTip toolTip1;
    ComboBox tbServers;
    Label label4;
    ComboBox tbDatabases;
    Label label3;
    TextBox tbUserId;
    Label label2;
    TextBox tbPassword;
    Label label1;
    CheckBox cbUseWindowsIdentification;
    System.ComponentModel.IContainer components;
    ComboBox comboBoxTableName;
    Label label6;
    ComboBox cbGeoType;

    #region Designer generated code

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        lbToTable = new Label();
        btnTestConnection = new SimpleButton();
        tbServers = new ComboBox();
        label4 = new Label();
        tbDatabases = new ComboBox();
        label3 = new Label();
        tbUserId = new TextBox();
        label2 = new Label();
        tbPassword = new TextBox();
        label1 = new Label();
        cbUseWindowsIdentification = new CheckBox();
        tableLayoutPanel1 = new TableLayoutPanel();
        comboBoxTableName = new ComboBox();
        label6 = new Label();
        cbGeoType = new ComboBox();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // lbToTable
        // 
        lbToTable.AutoSize = true;
        lbToTable.Location = new System.Drawing.Point(6, 96);
        lbToTable.Name = "lbToTable";
        lbToTable.Size = new System.Drawing.Size(37, 13);
        lbToTable.TabIndex = 8;
        lbToTable.Text = StringTable.alp(-136156010);
        // 
        // btnTestConnection
        // 
        btnTestConnection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnTestConnection.Location = new System.Drawing.Point(222, 3);
        btnTestConnection.Name = "btnTestConnection";
        btnTestConnection.Size = new System.Drawing.Size(115, 23);
        btnTestConnection.TabIndex = 19;
        btnTestConnection.Text = "Test connection";
        toolTip1.SetToolTip(btnTestConnection, "Click to test the database connection.");
        btnTestConnection.Click += new System.EventHandler(btnTestConnection_Click);
        // 
        // tbServers
        // 
        tbServers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbServers.FormattingEnabled = true;
        tbServers.Location = new System.Drawing.Point(55, 29);
        tbServers.Name = StringTable.alp(-136155981);
        tbServers.Size = new System.Drawing.Size(104, 21);
        tbServers.TabIndex = 16;
        toolTip1.SetToolTip(tbServers, "Server name");
        tbServers.DropDown += new System.EventHandler(tbServers_DropDown);
        tbServers.TextChanged += new System.EventHandler(tbServers_TextChanged);
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Dock = DockStyle.Fill;
        label4.Location = new System.Drawing.Point(165, 26);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(56, 31);
        label4.TabIndex = 17;
        label4.Text = "Database";
        label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // tbDatabases
        // 
        tbDatabases.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbDatabases.FormattingEnabled = true;
        tbDatabases.Location = new System.Drawing.Point(227, 29);
        tbDatabases.Name = StringTable.alp(-136156840);
        tbDatabases.Size = new System.Drawing.Size(105, 21);
        tbDatabases.TabIndex = 18;
        toolTip1.SetToolTip(tbDatabases, "Database name");
        tbDatabases.DropDown += new System.EventHandler(tbDatabases_DropDown);
        tbDatabases.TextChanged += new System.EventHandler(tbDatabases_TextChanged);
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Dock = DockStyle.Fill;
        label3.Location = new System.Drawing.Point(3, 26);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(46, 31);
        label3.TabIndex = 15;
        label3.Text = "Server";
        label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // tbUserId
        // 
        tbUserId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbUserId.Location = new System.Drawing.Point(55, 3);
        tbUserId.Name = StringTable.alp(-136126754);
        tbUserId.Size = new System.Drawing.Size(104, 20);
        tbUserId.TabIndex = 12;
        toolTip1.SetToolTip(tbUserId, "User ID");
        tbUserId.TextChanged += new System.EventHandler(tbUserId_TextChanged);
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Dock = DockStyle.Fill;
        label2.Location = new System.Drawing.Point(3, 0);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(46, 26);
        label2.TabIndex = 11;
        label2.Text = "Login";
        label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // tbPassword
        // 
        tbPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbPassword.Location = new System.Drawing.Point(227, 3);
        tbPassword.Name = StringTable.alp(-136127212);
        tbPassword.PasswordChar = '*';
        tbPassword.Size = new System.Drawing.Size(105, 20);
        tbPassword.TabIndex = 14;
        toolTip1.SetToolTip(tbPassword, "Password");
        tbPassword.TextChanged += new System.EventHandler(tbPassword_TextChanged);
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Dock = DockStyle.Fill;
        label1.Location = new System.Drawing.Point(165, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(56, 26);
        label1.TabIndex = 13;
        label1.Text = "Password";
        label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // cbUseWindowsIdentification
        // 
        cbUseWindowsIdentification.AutoSize = true;
        cbUseWindowsIdentification.Location = new System.Drawing.Point(7, 7);
        cbUseWindowsIdentification.Name = "cbUseWindowsIdentification";
        cbUseWindowsIdentification.Size = new System.Drawing.Size(115, 17);
        cbUseWindowsIdentification.TabIndex = 10;
        cbUseWindowsIdentification.Text = "Use Windows login";
        toolTip1.SetToolTip(cbUseWindowsIdentification, "Use windows login or SQL server login");
        cbUseWindowsIdentification.UseVisualStyleBackColor = true;
        cbUseWindowsIdentification.CheckedChanged += new System.EventHandler(cbUseWindowsIdentification_CheckedChanged);
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tableLayoutPanel1.ColumnCount = 4;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.Controls.Add(label2, 0, 0);
        tableLayoutPanel1.Controls.Add(tbUserId, 1, 0);
        tableLayoutPanel1.Controls.Add(tbDatabases, 3, 1);
        tableLayoutPanel1.Controls.Add(label1, 2, 0);
        tableLayoutPanel1.Controls.Add(label4, 2, 1);
        tableLayoutPanel1.Controls.Add(tbPassword, 3, 0);
        tableLayoutPanel1.Controls.Add(tbServers, 1, 1);
        tableLayoutPanel1.Controls.Add(label3, 0, 1);
        tableLayoutPanel1.Location = new System.Drawing.Point(3, 30);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 2;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel1.Size = new System.Drawing.Size(335, 57);
        tableLayoutPanel1.TabIndex = 20;
        // 
        // comboBoxTableName
        // 
        comboBoxTableName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        comboBoxTableName.FormattingEnabled = true;
        comboBoxTableName.Location = new System.Drawing.Point(56, 93);
        comboBoxTableName.Name = "comboBoxTableName";
        comboBoxTableName.Size = new System.Drawing.Size(281, 21);
        comboBoxTableName.TabIndex = 21;
        toolTip1.SetToolTip(comboBoxTableName, "Database name");
        comboBoxTableName.DropDown += new System.EventHandler(comboBoxTableName_DropDown);
        comboBoxTableName.TextChanged += new System.EventHandler(comboBoxTableName_TextChanged);
        // 
        // label6
        // 
        label6.AutoSize = true;
        label6.Location = new System.Drawing.Point(6, 119);
        label6.Margin = new Padding(2, 0, 2, 0);
        label6.Name = "label6";
        label6.Size = new System.Drawing.Size(95, 13);
        label6.TabIndex = 22;
        label6.Text = "Save geometry as";
        // 
        // cbGeoType
        // 
        cbGeoType.FormattingEnabled = true;
        cbGeoType.Items.AddRange(new object[] {
            StringTable.alp(-136179425),
            StringTable.alp(-136179405),
            StringTable.alp(-136179371),
            StringTable.alp(-136179345)});
        cbGeoType.Location = new System.Drawing.Point(106, 116);
        cbGeoType.Margin = new Padding(2, 2, 2, 2);
        cbGeoType.Name = StringTable.alp(-136179316);
        cbGeoType.Size = new System.Drawing.Size(161, 21);
        cbGeoType.TabIndex = 23;
        toolTip1.SetToolTip(cbGeoType, StringTable.alp(-136179297));
        cbGeoType.SelectedIndexChanged += new System.EventHandler(cbGeoType_SelectedIndexChanged);
        // 
        // UcSqlServerLayerLoader
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(cbGeoType);
        Controls.Add(label6);
        Controls.Add(comboBoxTableName);
        Controls.Add(tableLayoutPanel1);
        Controls.Add(btnTestConnection);
        Controls.Add(cbUseWindowsIdentification);
        Controls.Add(lbToTable);
        Name = "UcSqlServerLayerLoader";
        Size = new System.Drawing.Size(354, 145);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();

    }

    #endregion

    #endregion
}
