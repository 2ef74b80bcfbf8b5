namespace BrireLix.Spatial.Controls
{
    partial class frmExtrapolateSurvey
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExtrapolateSurvey));
            this.cmdExtrapolate = new DevExpress.XtraEditors.SimpleButton();
            this.pgMain = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.cbSurveyLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.cbSurveyAreaKey = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.layoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.grdAverages = new DevExpress.XtraGrid.GridControl();
            this.grdvAverages = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.clbValueColumns = new System.Windows.Forms.CheckedListBox();
            this.ctxValueGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unCheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbExtrapolateLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.label5 = new System.Windows.Forms.Label();
            this.cbExtrapolationAreaKey = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbSegmentationColumns = new System.Windows.Forms.CheckedListBox();
            this.cmdCreateValueColumns = new DevExpress.XtraEditors.SimpleButton();
            this.chkCalculateOnly = new System.Windows.Forms.CheckBox();
            this.layoutMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdAverages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdvAverages)).BeginInit();
            this.ctxValueGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdExtrapolate
            // 
            this.cmdExtrapolate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExtrapolate.Location = new System.Drawing.Point(600, 526);
            this.cmdExtrapolate.Name = "cmdExtrapolate";
            this.cmdExtrapolate.Size = new System.Drawing.Size(75, 23);
            this.cmdExtrapolate.TabIndex = 2;
            this.cmdExtrapolate.Text = "Extrapolate";
            this.cmdExtrapolate.Click += new System.EventHandler(this.cmdExtrapolate_Click);
            // 
            // pgMain
            // 
            this.pgMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgMain.Location = new System.Drawing.Point(3, 517);
            this.pgMain.Name = "pgMain";
            this.pgMain.Size = new System.Drawing.Size(99, 32);
            this.pgMain.TabIndex = 3;
            this.pgMain.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 33);
            this.label3.TabIndex = 4;
            this.label3.Text = "Survey Layer:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 1000;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // cbSurveyLayer
            // 
            this.cbSurveyLayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSurveyLayer.ExcludeBackground = true;
            this.cbSurveyLayer.Location = new System.Drawing.Point(111, 6);
            this.cbSurveyLayer.Manager = null;
            this.cbSurveyLayer.Margin = new System.Windows.Forms.Padding(6);
            this.cbSurveyLayer.Name = "cbSurveyLayer";
            this.cbSurveyLayer.OnlyWithData = true;
            this.cbSurveyLayer.SelectedLayer = null;
            this.cbSurveyLayer.Size = new System.Drawing.Size(274, 21);
            this.cbSurveyLayer.TabIndex = 7;
            this.cbSurveyLayer.SelectedLayerChanged += new System.EventHandler(this.cbSurveyLayer_SelectedLayerChanged);
            // 
            // cbSurveyAreaKey
            // 
            this.cbSurveyAreaKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSurveyAreaKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSurveyAreaKey.FormattingEnabled = true;
            this.cbSurveyAreaKey.Location = new System.Drawing.Point(107, 35);
            this.cbSurveyAreaKey.Margin = new System.Windows.Forms.Padding(2);
            this.cbSurveyAreaKey.Name = "cbSurveyAreaKey";
            this.cbSurveyAreaKey.Size = new System.Drawing.Size(282, 21);
            this.cbSurveyAreaKey.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(2, 33);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 25);
            this.label1.TabIndex = 9;
            this.label1.Text = "Area Key:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // layoutMain
            // 
            this.layoutMain.ColumnCount = 3;
            this.layoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutMain.Controls.Add(this.grdAverages, 0, 8);
            this.layoutMain.Controls.Add(this.cmdExtrapolate, 2, 9);
            this.layoutMain.Controls.Add(this.pgMain, 0, 9);
            this.layoutMain.Controls.Add(this.cbSurveyAreaKey, 1, 1);
            this.layoutMain.Controls.Add(this.label1, 0, 1);
            this.layoutMain.Controls.Add(this.cbSurveyLayer, 1, 0);
            this.layoutMain.Controls.Add(this.label3, 0, 0);
            this.layoutMain.Controls.Add(this.clbValueColumns, 2, 1);
            this.layoutMain.Controls.Add(this.label2, 2, 0);
            this.layoutMain.Controls.Add(this.label4, 0, 4);
            this.layoutMain.Controls.Add(this.cbExtrapolateLayer, 1, 4);
            this.layoutMain.Controls.Add(this.label5, 0, 5);
            this.layoutMain.Controls.Add(this.cbExtrapolationAreaKey, 1, 5);
            this.layoutMain.Controls.Add(this.label6, 2, 4);
            this.layoutMain.Controls.Add(this.cbSegmentationColumns, 2, 5);
            this.layoutMain.Controls.Add(this.cmdCreateValueColumns, 2, 3);
            this.layoutMain.Controls.Add(this.chkCalculateOnly, 1, 9);
            this.layoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutMain.Location = new System.Drawing.Point(0, 0);
            this.layoutMain.Margin = new System.Windows.Forms.Padding(2);
            this.layoutMain.Name = "layoutMain";
            this.layoutMain.RowCount = 10;
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutMain.Size = new System.Drawing.Size(678, 552);
            this.layoutMain.TabIndex = 10;
            // 
            // grdAverages
            // 
            this.layoutMain.SetColumnSpan(this.grdAverages, 3);
            this.grdAverages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdAverages.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.grdAverages.Location = new System.Drawing.Point(2, 255);
            this.grdAverages.MainView = this.grdvAverages;
            this.grdAverages.Margin = new System.Windows.Forms.Padding(2);
            this.grdAverages.Name = "grdAverages";
            this.grdAverages.Size = new System.Drawing.Size(674, 257);
            this.grdAverages.TabIndex = 11;
            this.grdAverages.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grdvAverages});
            // 
            // grdvAverages
            // 
            this.grdvAverages.DetailHeight = 182;
            this.grdvAverages.FixedLineWidth = 1;
            this.grdvAverages.GridControl = this.grdAverages;
            this.grdvAverages.LevelIndent = 0;
            this.grdvAverages.Name = "grdvAverages";
            this.grdvAverages.OptionsBehavior.AutoPopulateColumns = false;
            this.grdvAverages.OptionsView.ColumnAutoWidth = false;
            this.grdvAverages.OptionsView.ShowFooter = true;
            this.grdvAverages.PreviewIndent = 0;
            this.grdvAverages.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.grdvAverages_CustomUnboundColumnData);
            // 
            // clbValueColumns
            // 
            this.clbValueColumns.ContextMenuStrip = this.ctxValueGrid;
            this.clbValueColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbValueColumns.FormattingEnabled = true;
            this.clbValueColumns.Location = new System.Drawing.Point(393, 35);
            this.clbValueColumns.Margin = new System.Windows.Forms.Padding(2);
            this.clbValueColumns.Name = "clbValueColumns";
            this.layoutMain.SetRowSpan(this.clbValueColumns, 2);
            this.clbValueColumns.Size = new System.Drawing.Size(283, 76);
            this.clbValueColumns.TabIndex = 10;
            // 
            // ctxValueGrid
            // 
            this.ctxValueGrid.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxValueGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkAllToolStripMenuItem,
            this.unCheckAllToolStripMenuItem,
            this.flipToolStripMenuItem});
            this.ctxValueGrid.Name = "ctxValueGrid";
            this.ctxValueGrid.Size = new System.Drawing.Size(145, 70);
            // 
            // checkAllToolStripMenuItem
            // 
            this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
            this.checkAllToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.checkAllToolStripMenuItem.Text = "Check All";
            this.checkAllToolStripMenuItem.Click += new System.EventHandler(this.checkAllToolStripMenuItem_Click);
            // 
            // unCheckAllToolStripMenuItem
            // 
            this.unCheckAllToolStripMenuItem.Name = "unCheckAllToolStripMenuItem";
            this.unCheckAllToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.unCheckAllToolStripMenuItem.Text = "Un-Check All";
            this.unCheckAllToolStripMenuItem.Click += new System.EventHandler(this.unCheckAllToolStripMenuItem_Click);
            // 
            // flipToolStripMenuItem
            // 
            this.flipToolStripMenuItem.Name = "flipToolStripMenuItem";
            this.flipToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.flipToolStripMenuItem.Text = "Flip";
            this.flipToolStripMenuItem.Click += new System.EventHandler(this.flipToolStripMenuItem_Click);
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(393, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(283, 33);
            this.label2.TabIndex = 11;
            this.label2.Text = "Value Columns";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Location = new System.Drawing.Point(2, 140);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 33);
            this.label4.TabIndex = 12;
            this.label4.Text = "Extrapolation Layer:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbExtrapolateLayer
            // 
            this.cbExtrapolateLayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbExtrapolateLayer.ExcludeBackground = true;
            this.cbExtrapolateLayer.Location = new System.Drawing.Point(111, 146);
            this.cbExtrapolateLayer.Manager = null;
            this.cbExtrapolateLayer.Margin = new System.Windows.Forms.Padding(6);
            this.cbExtrapolateLayer.Name = "cbExtrapolateLayer";
            this.cbExtrapolateLayer.OnlyWithData = true;
            this.cbExtrapolateLayer.SelectedLayer = null;
            this.cbExtrapolateLayer.Size = new System.Drawing.Size(274, 21);
            this.cbExtrapolateLayer.TabIndex = 13;
            this.cbExtrapolateLayer.SelectedLayerChanged += new System.EventHandler(this.cbExtrapolateLayer_SelectedLayerChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Location = new System.Drawing.Point(2, 173);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(101, 25);
            this.label5.TabIndex = 14;
            this.label5.Text = "Area Key:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbExtrapolationAreaKey
            // 
            this.cbExtrapolationAreaKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbExtrapolationAreaKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExtrapolationAreaKey.FormattingEnabled = true;
            this.cbExtrapolationAreaKey.Location = new System.Drawing.Point(107, 175);
            this.cbExtrapolationAreaKey.Margin = new System.Windows.Forms.Padding(2);
            this.cbExtrapolationAreaKey.Name = "cbExtrapolationAreaKey";
            this.cbExtrapolationAreaKey.Size = new System.Drawing.Size(282, 21);
            this.cbExtrapolationAreaKey.TabIndex = 15;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label6.Location = new System.Drawing.Point(393, 140);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(283, 33);
            this.label6.TabIndex = 16;
            this.label6.Text = "Segmentation Columns";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbSegmentationColumns
            // 
            this.cbSegmentationColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSegmentationColumns.FormattingEnabled = true;
            this.cbSegmentationColumns.Location = new System.Drawing.Point(393, 175);
            this.cbSegmentationColumns.Margin = new System.Windows.Forms.Padding(2);
            this.cbSegmentationColumns.Name = "cbSegmentationColumns";
            this.layoutMain.SetRowSpan(this.cbSegmentationColumns, 2);
            this.cbSegmentationColumns.Size = new System.Drawing.Size(283, 76);
            this.cbSegmentationColumns.TabIndex = 17;
            // 
            // cmdCreateValueColumns
            // 
            this.cmdCreateValueColumns.AutoSize = true;
            this.cmdCreateValueColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdCreateValueColumns.Location = new System.Drawing.Point(393, 115);
            this.cmdCreateValueColumns.Margin = new System.Windows.Forms.Padding(2);
            this.cmdCreateValueColumns.Name = "cmdCreateValueColumns";
            this.cmdCreateValueColumns.Size = new System.Drawing.Size(283, 23);
            this.cmdCreateValueColumns.TabIndex = 18;
            this.cmdCreateValueColumns.Text = "Add Value Columns to Extrapolation";
            this.cmdCreateValueColumns.Click += new System.EventHandler(this.cmdCreateValueColumns_Click);
            // 
            // chkCalculateOnly
            // 
            this.chkCalculateOnly.AutoSize = true;
            this.chkCalculateOnly.Dock = System.Windows.Forms.DockStyle.Right;
            this.chkCalculateOnly.Location = new System.Drawing.Point(297, 516);
            this.chkCalculateOnly.Margin = new System.Windows.Forms.Padding(2);
            this.chkCalculateOnly.Name = "chkCalculateOnly";
            this.chkCalculateOnly.Size = new System.Drawing.Size(92, 34);
            this.chkCalculateOnly.TabIndex = 19;
            this.chkCalculateOnly.Text = "Calculate only";
            this.chkCalculateOnly.UseVisualStyleBackColor = true;
            // 
            // frmExtrapolateSurvey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(678, 552);
            this.Controls.Add(this.layoutMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmExtrapolateSurvey";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Extrapolate Survey";
            this.Load += new System.EventHandler(this.frmExtrapolateSurvey_Load);
            this.layoutMain.ResumeLayout(false);
            this.layoutMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdAverages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdvAverages)).EndInit();
            this.ctxValueGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton cmdExtrapolate;
        private System.Windows.Forms.ProgressBar pgMain;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer tmrProgress;
        private UserControls.ucLayerChoices cbSurveyLayer;
        private System.Windows.Forms.ComboBox cbSurveyAreaKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel layoutMain;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraGrid.GridControl grdAverages;
        private DevExpress.XtraGrid.Views.Grid.GridView grdvAverages;
        private System.Windows.Forms.Label label4;
        private UserControls.ucLayerChoices cbExtrapolateLayer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbExtrapolationAreaKey;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckedListBox cbSegmentationColumns;
        private DevExpress.XtraEditors.SimpleButton cmdCreateValueColumns;
        private System.Windows.Forms.CheckBox chkCalculateOnly;
        private System.Windows.Forms.CheckedListBox clbValueColumns;
        private System.Windows.Forms.ContextMenuStrip ctxValueGrid;
        private System.Windows.Forms.ToolStripMenuItem checkAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unCheckAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flipToolStripMenuItem;
    }
}
