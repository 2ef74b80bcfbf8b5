using System.ComponentModel;

internal sealed partial class SqlLayerEditor4 {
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
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::SqlLayerEditor4));
        this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
        this.PickDatabase = new global::DevExpress.XtraEditors.SimpleButton();
        this.DatabaseName = new global::System.Windows.Forms.TextBox();
        this.SpecifyColumnSpecs = new global::DevExpress.XtraEditors.SimpleButton();
        this.SpecifyText = new global::DevExpress.XtraEditors.SimpleButton();
        this.TextLabel = new global::System.Windows.Forms.Label();
        this.DatabaseLabel = new global::System.Windows.Forms.Label();
        this.textEditor = new global::Veldevik.Editor.SyntaxEdit(this.components);
        this.SuspendLayout();
        // 
        // PickDatabase
        // 
        this.PickDatabase.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
        this.PickDatabase.Location = new global::System.Drawing.Point(813, 29);
        this.PickDatabase.Margin = new global::System.Windows.Forms.Padding(8, 7, 8, 7);
        this.PickDatabase.Name = "PickDatabase";
        this.PickDatabase.Size = new global::System.Drawing.Size(72, 55);
        this.PickDatabase.TabIndex = 30;
        this.PickDatabase.Text = resources.GetString("PickDatabase.Text");
        this.toolTip1.SetToolTip(this.PickDatabase, resources.GetString("PickDatabase.ToolTip"));
        this.PickDatabase.Click += new global::System.EventHandler(this.PickDatabase_Click);
        // 
        // DatabaseName
        // 
        this.DatabaseName.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
        this.DatabaseName.Location = new global::System.Drawing.Point(240, 33);
        this.DatabaseName.Margin = new global::System.Windows.Forms.Padding(8, 7, 8, 7);
        this.DatabaseName.Name = "DatabaseName";
        this.DatabaseName.Size = new global::System.Drawing.Size(551, 38);
        this.DatabaseName.TabIndex = 29;
        this.toolTip1.SetToolTip(this.DatabaseName, resources.GetString("DatabaseName.ToolTip"));
        // 
        // SpecifyColumnSpecs
        // 
        this.SpecifyColumnSpecs.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
        this.SpecifyColumnSpecs.Location = new global::System.Drawing.Point(272, 100);
        this.SpecifyColumnSpecs.Margin = new global::System.Windows.Forms.Padding(8, 7, 8, 7);
        this.SpecifyColumnSpecs.Name = "SpecifyColumnSpecs";
        this.SpecifyColumnSpecs.Size = new global::System.Drawing.Size(347, 55);
        this.SpecifyColumnSpecs.TabIndex = 26;
        this.SpecifyColumnSpecs.Text = resources.GetString("SpecifyColumnSpecs.Text");
        this.SpecifyColumnSpecs.Click += new global::System.EventHandler(this.SpecifyColumnSpecsClick);
        // 
        // SpecifyText
        // 
        this.SpecifyText.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
        this.SpecifyText.Location = new global::System.Drawing.Point(635, 100);
        this.SpecifyText.Margin = new global::System.Windows.Forms.Padding(8, 7, 8, 7);
        this.SpecifyText.Name = "SpecifyText";
        this.SpecifyText.Size = new global::System.Drawing.Size(248, 55);
        this.SpecifyText.TabIndex = 25;
        this.SpecifyText.Text = resources.GetString("SpecifyText.Text");
        this.SpecifyText.Click += new global::System.EventHandler(this.SpecifyTextClicked);
        // 
        // TextLabel
        // 
        this.TextLabel.AutoSize = true;
        this.TextLabel.Location = new global::System.Drawing.Point(8, 124);
        this.TextLabel.Margin = new global::System.Windows.Forms.Padding(8, 0, 8, 0);
        this.TextLabel.Name = "TextLabel";
        this.TextLabel.Size = new global::System.Drawing.Size(152, 32);
        this.TextLabel.TabIndex = 24;
        this.TextLabel.Text = resources.GetString("TextLabel.Text");
        // 
        // DatabaseLabel
        // 
        this.DatabaseLabel.AutoSize = true;
        this.DatabaseLabel.Location = new global::System.Drawing.Point(8, 41);
        this.DatabaseLabel.Margin = new global::System.Windows.Forms.Padding(8, 0, 8, 0);
        this.DatabaseLabel.Name = "DatabaseLabel";
        this.DatabaseLabel.Size = new global::System.Drawing.Size(210, 32);
        this.DatabaseLabel.TabIndex = 28;
        this.DatabaseLabel.Text = resources.GetString("DatabaseLabel.Text");
        // 
        // textEditor
        // 
        this.textEditor.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
        this.textEditor.BackColor = global::System.Drawing.SystemColors.Window;
        this.textEditor.Location = new global::System.Drawing.Point(14, 183);
        this.textEditor.Name = "textEditor";
        this.textEditor.Size = new global::System.Drawing.Size(871, 478);
        this.textEditor.TabIndex = 31;
        this.textEditor.Text = string.Empty;
        // 
        // SqlLayerEditor4
        // 
        this.AutoScaleDimensions = new global::System.Drawing.SizeF(16F, 31F);
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.textEditor);
        this.Controls.Add(this.PickDatabase);
        this.Controls.Add(this.DatabaseName);
        this.Controls.Add(this.DatabaseLabel);
        this.Controls.Add(this.SpecifyColumnSpecs);
        this.Controls.Add(this.SpecifyText);
        this.Controls.Add(this.TextLabel);
        this.Margin = new global::System.Windows.Forms.Padding(8, 7, 8, 7);
        this.Name = "SqlLayerEditor4";
        this.Size = new global::System.Drawing.Size(904, 682);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private global::System.Windows.Forms.ToolTip toolTip1;
    private global::DevExpress.XtraEditors.SimpleButton SpecifyColumnSpecs;
    private global::DevExpress.XtraEditors.SimpleButton SpecifyText;
    private global::System.Windows.Forms.Label TextLabel;
    private global::DevExpress.XtraEditors.SimpleButton PickDatabase;
    private global::System.Windows.Forms.TextBox DatabaseName;
    private global::System.Windows.Forms.Label DatabaseLabel;
    private global::Veldevik.Editor.SyntaxEdit textEditor;
}
