using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using System.Windows.Forms;

internal sealed partial class SqlLayerEditor : UserControl, ILayerLoaderUI
{
    #region fields

    ILayerLoader _layerLoader;
    string _baseConnectionString;
    System.Windows.Forms.TextBox tbJson;
    System.ComponentModel.IContainer components;
    System.Windows.Forms.ToolTip toolTip1;
    System.Windows.Forms.Label label1;
    System.Windows.Forms.TextBox tbConnectionString;
    System.Windows.Forms.Label label3;
    SimpleButton btnSqlBuilder1;
    SimpleButton btnSqlBuilder2;

    #endregion

    #region designer code

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        label1 = new System.Windows.Forms.Label();
        this.tbConnectionString = new System.Windows.Forms.TextBox();
        tbJson = new System.Windows.Forms.TextBox();
        this.label3 = new Label();
        this.btnSqlBuilder1 = new DevExpress.XtraEditors.SimpleButton();
        this.btnSqlBuilder2 = new DevExpress.XtraEditors.SimpleButton();
        this.SuspendLayout();
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(8, 105);
        label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(178, 31);
        label1.TabIndex = 3;
        label1.Text = "SQL command";
        // 
        // tbConnectionString
        // 
        tbConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        tbConnectionString.Location = new System.Drawing.Point(341, 36);
        tbConnectionString.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        tbConnectionString.Name = "tbConnectionString";
        tbConnectionString.Size = new System.Drawing.Size(492, 38);
        tbConnectionString.TabIndex = 1;
        toolTip1.SetToolTip(tbConnectionString, "C:\\Backup\\Strategies\\ExampleRegion\\DevelopableArea.json");

        // 
        // tbJson
        // 
        tbJson.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        tbJson.Location = new System.Drawing.Point(341, 98);
        tbJson.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        tbJson.Name = StringTable.alp(-136162157);
        tbJson.Size = new System.Drawing.Size(492, 38);
        tbJson.TabIndex = 4;
        toolTip1.SetToolTip(tbJson, "SELECT TOP 1000 [id] ,[name] ,[somedate] ,[geometry2] as geo_json FROM [SomeServer].[dbo].[some_table]");
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(8, 43);
        this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.label3.Name = "label2";
        this.label3.Size = new System.Drawing.Size(168, 31);
        this.label3.TabIndex = 0;
        this.label3.Text = "Connection";
        // 
        // btnSqlBuilder1
        // 
        this.btnSqlBuilder1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnSqlBuilder1.Location = new System.Drawing.Point(856, 31);
        this.btnSqlBuilder1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.btnSqlBuilder1.Name = "btnSqlBuilder1";
        this.btnSqlBuilder1.Size = new System.Drawing.Size(72, 55);
        this.btnSqlBuilder1.TabIndex = 2;
        this.btnSqlBuilder1.Text = "Open SQL Query Builder...";
        this.toolTip1.SetToolTip(this.btnSqlBuilder1, "Click select a new file");
        this.btnSqlBuilder1.Click += new System.EventHandler(this.btnSqlBuilder1_Click);
        // 
        // btnSqlBuilder2
        // 
        this.btnSqlBuilder2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnSqlBuilder2.Location = new System.Drawing.Point(856, 93);
        this.btnSqlBuilder2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.btnSqlBuilder2.Name = StringTable.alp(-136162229);
        this.btnSqlBuilder2.Size = new System.Drawing.Size(72, 55);
        this.btnSqlBuilder2.TabIndex = 5;
        this.btnSqlBuilder2.Text = "Open SQL Query Builder...";
        this.toolTip1.SetToolTip(this.btnSqlBuilder2, StringTable.alp(-136165474));
        this.btnSqlBuilder2.Click += new System.EventHandler(this.btnSqlBuilder2_Click);
        // 
        // UcGeoJsonLayerLoader
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.btnSqlBuilder2);
        this.Controls.Add(tbJson);
        this.Controls.Add(label1);
        this.Controls.Add(btnSqlBuilder1);
        this.Controls.Add(this.tbConnectionString);
        this.Controls.Add(label3);
        this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.Name = "UcGeoJsonLayerLoader";
        this.Size = new System.Drawing.Size(944, 181);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
