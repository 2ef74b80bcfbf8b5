using System.ComponentModel;

internal sealed partial class FileLayerEditor2 {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private global::System.ComponentModel.IContainer components;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        this.components = new global::System.ComponentModel.Container();
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::FileLayerEditor2));
        this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
        this.browseDatabase = new global::DevExpress.XtraEditors.SimpleButton();
        this.browseTable = new global::DevExpress.XtraEditors.SimpleButton();
        this.ConnectionText = new global::System.Windows.Forms.TextBox();
        this.DatabaseName = new global::System.Windows.Forms.TextBox();
        this.TableName = new global::System.Windows.Forms.TextBox();
        this.FileNameLabel = new global::System.Windows.Forms.Label();
        this.TableNameLabel = new global::System.Windows.Forms.Label();
        this.ConnectionStringLabel = new global::System.Windows.Forms.Label();
        this.ConversionMethodLabel = new global::System.Windows.Forms.Label();
        this.ConversionMethod = new global::System.Windows.Forms.ComboBox();
        this.SuspendLayout();
        // 
        // browseDatabase
        // 
        this.browseDatabase.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
        this.browseDatabase.Location = new global::System.Drawing.Point(331, 13);
        this.browseDatabase.Name = "browseDatabase";
        this.browseDatabase.Size = new global::System.Drawing.Size(27, 23);
        this.browseDatabase.TabIndex = 2;
        this.browseDatabase.Text = resources.GetString("browseDatabase.Text");
        this.toolTip1.SetToolTip(this.browseDatabase, resources.GetString("browseDatabase.ToolTip"));
        this.browseDatabase.Click += new global::System.EventHandler(this.browseDatabase_Click);
        // 
        // browseTable
        // 
        this.browseTable.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
        this.browseTable.Location = new global::System.Drawing.Point(331, 39);
        this.browseTable.Name = "browseTable";
        this.browseTable.Size = new global::System.Drawing.Size(27, 23);
        this.browseTable.TabIndex = 5;
        this.browseTable.Text = resources.GetString("browseTable.Text");
        this.toolTip1.SetToolTip(this.browseTable, resources.GetString("browseTable.ToolTip"));
        this.browseTable.Click += new global::System.EventHandler(this.browseTable_Click);
        // 
        // ConnectionText
        // 
        this.ConnectionText.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
        this.ConnectionText.Location = new global::System.Drawing.Point(128, 101);
        this.ConnectionText.Multiline = true;
        this.ConnectionText.Name = "ConnectionText";
        this.ConnectionText.Size = new global::System.Drawing.Size(197, 80);
        this.ConnectionText.TabIndex = 9;
        this.toolTip1.SetToolTip(this.ConnectionText, resources.GetString("ConnectionText.ToolTip"));
        // 
        // DatabaseName
        // 
        this.DatabaseName.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
        this.DatabaseName.Location = new global::System.Drawing.Point(128, 15);
        this.DatabaseName.Name = "DatabaseName";
        this.DatabaseName.Size = new global::System.Drawing.Size(197, 20);
        this.DatabaseName.TabIndex = 1;
        this.toolTip1.SetToolTip(this.DatabaseName, resources.GetString("DatabaseName.ToolTip"));
        // 
        // TableName
        // 
        this.TableName.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
        this.TableName.Location = new global::System.Drawing.Point(128, 41);
        this.TableName.Name = "TableName";
        this.TableName.Size = new global::System.Drawing.Size(197, 20);
        this.TableName.TabIndex = 4;
        this.toolTip1.SetToolTip(this.TableName, resources.GetString("TableName.ToolTip"));
        // 
        // FileNameLabel
        // 
        this.FileNameLabel.AutoSize = true;
        this.FileNameLabel.Location = new global::System.Drawing.Point(3, 18);
        this.FileNameLabel.Name = "FileNameLabel";
        this.FileNameLabel.Size = new global::System.Drawing.Size(105, 13);
        this.FileNameLabel.TabIndex = 0;
        this.FileNameLabel.Text = resources.GetString("FileNameLabel.Text");
        // 
        // TableNameLabel
        // 
        this.TableNameLabel.AutoSize = true;
        this.TableNameLabel.Location = new global::System.Drawing.Point(3, 44);
        this.TableNameLabel.Name = "TableNameLabel";
        this.TableNameLabel.Size = new global::System.Drawing.Size(71, 13);
        this.TableNameLabel.TabIndex = 3;
        this.TableNameLabel.Text = resources.GetString("TableNameLabel.Text");
        // 
        // ConnectionStringLabel
        // 
        this.ConnectionStringLabel.AutoSize = true;
        this.ConnectionStringLabel.Location = new global::System.Drawing.Point(3, 104);
        this.ConnectionStringLabel.Name = "ConnectionStringLabel";
        this.ConnectionStringLabel.Size = new global::System.Drawing.Size(106, 13);
        this.ConnectionStringLabel.TabIndex = 8;
        this.ConnectionStringLabel.Text = resources.GetString("ConnectionStringLabel.Text");
        // 
        // ConversionMethodLabel
        // 
        this.ConversionMethodLabel.AutoSize = true;
        this.ConversionMethodLabel.Location = new global::System.Drawing.Point(3, 70);
        this.ConversionMethodLabel.Name = "ConversionMethodLabel";
        this.ConversionMethodLabel.Size = new global::System.Drawing.Size(66, 13);
        this.ConversionMethodLabel.TabIndex = 6;
        this.ConversionMethodLabel.Text = resources.GetString("ConversionMethodLabel.Text");
        // 
        // ConversionMethod
        // 
        this.ConversionMethod.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ConversionMethod.FormattingEnabled = true;
        this.ConversionMethod.Items.AddRange(new object[] {
        global::BrireLix.Spatial.Controls.Resources.LayerLoaders.SQLiteUI_Form_ConversionMethod_Items,
        global::BrireLix.Spatial.Controls.Resources.LayerLoaders.SQLiteUI_Form_ConversionMethod_Items1,
        global::BrireLix.Spatial.Controls.Resources.LayerLoaders.SQLiteUI_Form_ConversionMethod_Items2,
        global::BrireLix.Spatial.Controls.Resources.LayerLoaders.SQLiteUI_Form_ConversionMethod_Items3});
        this.ConversionMethod.Location = new global::System.Drawing.Point(128, 67);
        this.ConversionMethod.Name = "ConversionMethod";
        this.ConversionMethod.Size = new global::System.Drawing.Size(121, 21);
        this.ConversionMethod.TabIndex = 7;
        // 
        // FileLayerEditor2
        // 
        this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.ConversionMethod);
        this.Controls.Add(this.ConversionMethodLabel);
        this.Controls.Add(this.ConnectionText);
        this.Controls.Add(this.ConnectionStringLabel);
        this.Controls.Add(this.browseTable);
        this.Controls.Add(this.TableName);
        this.Controls.Add(this.TableNameLabel);
        this.Controls.Add(this.browseDatabase);
        this.Controls.Add(this.DatabaseName);
        this.Controls.Add(this.FileNameLabel);
        this.Name = "FileLayerEditor2";
        this.Size = new global::System.Drawing.Size(364, 184);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private global::System.Windows.Forms.ToolTip toolTip1;
    private global::System.Windows.Forms.Label FileNameLabel;
    private global::System.Windows.Forms.TextBox DatabaseName;
    private global::DevExpress.XtraEditors.SimpleButton browseDatabase;
    private global::System.Windows.Forms.Label TableNameLabel;
    private global::System.Windows.Forms.TextBox TableName;
    private global::DevExpress.XtraEditors.SimpleButton browseTable;
    private global::System.Windows.Forms.Label ConnectionStringLabel;
    private global::System.Windows.Forms.TextBox ConnectionText;
    private global::System.Windows.Forms.Label ConversionMethodLabel;
    private global::System.Windows.Forms.ComboBox ConversionMethod;
}
