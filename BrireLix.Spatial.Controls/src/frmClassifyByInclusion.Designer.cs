using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.Spatial.Controls
{
    partial class frmClassifyByInclusion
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClassifyByInclusion));
            tabSource = new System.Windows.Forms.TabControl();
            tabLayer = new System.Windows.Forms.TabPage();
            sourceLayerChoices = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            chkSourceHighlighted = new System.Windows.Forms.CheckBox();
            lblLayer = new System.Windows.Forms.Label();
            tabShapefile = new System.Windows.Forms.TabPage();
            lblShapefileStatus = new System.Windows.Forms.Label();
            btnBrowse = new DevExpress.XtraEditors.SimpleButton();
            txtShapefilePath = new System.Windows.Forms.TextBox();
            lblShapefilePath = new System.Windows.Forms.Label();
            gridColumns = new DevExpress.XtraGrid.GridControl();
            viewColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            colSource = new DevExpress.XtraGrid.Columns.GridColumn();
            colUse = new DevExpress.XtraGrid.Columns.GridColumn();
            colNewName = new DevExpress.XtraGrid.Columns.GridColumn();
            btnClassify = new DevExpress.XtraEditors.SimpleButton();
            progressClassify = new System.Windows.Forms.ProgressBar();
            lblTargetLayer = new System.Windows.Forms.Label();
            chkUseHighlighted = new System.Windows.Forms.CheckBox();
            timerProgress = new System.Windows.Forms.Timer(components);
            targetLayerChoices = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            tabSource.SuspendLayout();
            tabLayer.SuspendLayout();
            tabShapefile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(viewColumns)).BeginInit();
            SuspendLayout();
            // 
            // tabSource
            // 
            tabSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabSource.Controls.Add(tabLayer);
            tabSource.Controls.Add(tabShapefile);
            tabSource.Location = new System.Drawing.Point(2, 61);
            tabSource.Name = "tabSource";
            tabSource.SelectedIndex = 0;
            tabSource.Size = new System.Drawing.Size(411, 84);
            tabSource.TabIndex = 0;
            // 
            // tabLayer
            // 
            tabLayer.Controls.Add(sourceLayerChoices);
            tabLayer.Controls.Add(chkSourceHighlighted);
            tabLayer.Controls.Add(lblLayer);
            tabLayer.Location = new System.Drawing.Point(4, 22);
            tabLayer.Name = "tabLayer";
            tabLayer.Padding = new System.Windows.Forms.Padding(3);
            tabLayer.Size = new System.Drawing.Size(403, 58);
            tabLayer.TabIndex = 0;
            tabLayer.Text = "Use Layer";
            tabLayer.UseVisualStyleBackColor = true;
            // 
            // sourceLayerChoices
            // 
            sourceLayerChoices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            sourceLayerChoices.ExcludeBackground = true;
            sourceLayerChoices.Location = new System.Drawing.Point(47, 6);
            sourceLayerChoices.Manager = null;
            sourceLayerChoices.Name = "sourceLayerChoices";
            sourceLayerChoices.OnlyWithData = true;
            sourceLayerChoices.SelectedLayer = null;
            sourceLayerChoices.Size = new System.Drawing.Size(348, 21);
            sourceLayerChoices.TabIndex = 3;
            sourceLayerChoices.SelectedLayerChanged += SourceLayer_SelectedLayerChanged;
            // 
            // chkSourceHighlighted
            // 
            chkSourceHighlighted.AutoSize = true;
            chkSourceHighlighted.Location = new System.Drawing.Point(48, 34);
            chkSourceHighlighted.Name = "chkSourceHighlighted";
            chkSourceHighlighted.Size = new System.Drawing.Size(151, 17);
            chkSourceHighlighted.TabIndex = 2;
            chkSourceHighlighted.Text = "Use Only Highlighted Items";
            chkSourceHighlighted.UseVisualStyleBackColor = true;
            // 
            // lblLayer
            // 
            lblLayer.AutoSize = true;
            lblLayer.Location = new System.Drawing.Point(6, 9);
            lblLayer.Name = "lblLayer";
            lblLayer.Size = new System.Drawing.Size(36, 13);
            lblLayer.TabIndex = 0;
            lblLayer.Text = "Layer:";
            // 
            // tabShapefile
            // 
            tabShapefile.Controls.Add(lblShapefileStatus);
            tabShapefile.Controls.Add(btnBrowse);
            tabShapefile.Controls.Add(txtShapefilePath);
            tabShapefile.Controls.Add(lblShapefilePath);
            tabShapefile.Location = new System.Drawing.Point(4, 22);
            tabShapefile.Name = "tabShapefile";
            tabShapefile.Padding = new System.Windows.Forms.Padding(3);
            tabShapefile.Size = new System.Drawing.Size(403, 58);
            tabShapefile.TabIndex = 1;
            tabShapefile.Text = "Use Shape File";
            tabShapefile.UseVisualStyleBackColor = true;
            // 
            // lblShapefileStatus
            // 
            lblShapefileStatus.AutoSize = true;
            lblShapefileStatus.ForeColor = System.Drawing.Color.LightCoral;
            lblShapefileStatus.Location = new System.Drawing.Point(8, 33);
            lblShapefileStatus.Name = "lblShapefileStatus";
            lblShapefileStatus.Size = new System.Drawing.Size(113, 13);
            lblShapefileStatus.TabIndex = 3;
            lblShapefileStatus.Text = "No shapefile selected";
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowse.Location = new System.Drawing.Point(365, 5);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(30, 23);
            btnBrowse.TabIndex = 2;
            btnBrowse.Text = "...";
            btnBrowse.Click += BrowseShapefile_Click;
            // 
            // txtShapefilePath
            // 
            txtShapefilePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtShapefilePath.Location = new System.Drawing.Point(95, 7);
            txtShapefilePath.Name = "txtShapefilePath";
            txtShapefilePath.ReadOnly = true;
            txtShapefilePath.Size = new System.Drawing.Size(264, 20);
            txtShapefilePath.TabIndex = 1;
            // 
            // lblShapefilePath
            // 
            lblShapefilePath.AutoSize = true;
            lblShapefilePath.Location = new System.Drawing.Point(6, 10);
            lblShapefilePath.Name = "lblShapefilePath";
            lblShapefilePath.Size = new System.Drawing.Size(81, 13);
            lblShapefilePath.TabIndex = 0;
            lblShapefilePath.Text = "Path to Shapefile";
            // 
            // gridColumns
            // 
            gridColumns.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridColumns.Location = new System.Drawing.Point(4, 147);
            gridColumns.MainView = viewColumns;
            gridColumns.Name = "gridColumns";
            gridColumns.Size = new System.Drawing.Size(409, 172);
            gridColumns.TabIndex = 1;
            gridColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewColumns });
            // 
            // viewColumns
            // 
            viewColumns.Columns.AddRange(new GridColumn[] { colSource, colUse, colNewName });
            viewColumns.GridControl = gridColumns;
            viewColumns.Name = "viewColumns";
            viewColumns.OptionsView.ShowAutoFilterRow = true;
            // 
            // colSource
            // 
            colSource.Caption = "Source";
            colSource.FieldName = "Name";
            colSource.Name = "colSource";
            colSource.OptionsColumn.AllowEdit = false;
            colSource.OptionsColumn.ReadOnly = true;
            colSource.Visible = true;
            colSource.VisibleIndex = 0;
            // 
            // colUse
            // 
            colUse.Caption = "Add";
            colUse.FieldName = "Use";
            colUse.Name = "colUse";
            colUse.Visible = true;
            colUse.VisibleIndex = 1;
            // 
            // colNewName
            // 
            colNewName.Caption = "NewName";
            colNewName.FieldName = "NewName";
            colNewName.Name = "colNewName";
            colNewName.Visible = true;
            colNewName.VisibleIndex = 2;
            // 
            // btnClassify
            // 
            btnClassify.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnClassify.Location = new System.Drawing.Point(334, 325);
            btnClassify.Name = "btnClassify";
            btnClassify.Size = new System.Drawing.Size(75, 23);
            btnClassify.TabIndex = 2;
            btnClassify.Text = "Classify...";
            btnClassify.Click += Classify_Click;
            // 
            // progressClassify
            // 
            progressClassify.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            progressClassify.Location = new System.Drawing.Point(4, 325);
            progressClassify.Name = "progressClassify";
            progressClassify.Size = new System.Drawing.Size(324, 23);
            progressClassify.TabIndex = 3;
            progressClassify.Visible = false;
            // 
            // lblTargetLayer
            // 
            lblTargetLayer.AutoSize = true;
            lblTargetLayer.Location = new System.Drawing.Point(4, 13);
            lblTargetLayer.Name = "lblTargetLayer";
            lblTargetLayer.Size = new System.Drawing.Size(86, 13);
            lblTargetLayer.TabIndex = 4;
            lblTargetLayer.Text = "Use Simple Zone";
            // 
            // chkUseHighlighted
            // 
            chkUseHighlighted.AutoSize = true;
            chkUseHighlighted.Location = new System.Drawing.Point(96, 37);
            chkUseHighlighted.Name = "chkUseHighlighted";
            chkUseHighlighted.Size = new System.Drawing.Size(126, 17);
            chkUseHighlighted.TabIndex = 6;
            chkUseHighlighted.Text = "Use Highlighted Items";
            chkUseHighlighted.UseVisualStyleBackColor = true;
            // 
            // timerProgress
            // 
            timerProgress.Interval = 1000;
            timerProgress.Tick += ProgressTimer_Tick;
            // 
            // targetLayerChoices
            // 
            targetLayerChoices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            targetLayerChoices.ExcludeBackground = true;
            targetLayerChoices.Location = new System.Drawing.Point(96, 10);
            targetLayerChoices.Manager = null;
            targetLayerChoices.Name = "targetLayerChoices";
            targetLayerChoices.OnlyWithData = true;
            targetLayerChoices.SelectedLayer = null;
            targetLayerChoices.Size = new System.Drawing.Size(313, 21);
            targetLayerChoices.TabIndex = 7;
            // 
            // frmClassifyByInclusion
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(413, 355);
            Controls.Add(targetLayerChoices);
            Controls.Add(chkUseHighlighted);
            Controls.Add(lblTargetLayer);
            Controls.Add(progressClassify);
            Controls.Add(btnClassify);
            Controls.Add(gridColumns);
            Controls.Add(tabSource);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "frmClassifyByInclusion";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Classify by Inclusion";
            tabSource.ResumeLayout(false);
            tabLayer.ResumeLayout(false);
            tabLayer.PerformLayout();
            tabShapefile.ResumeLayout(false);
            tabShapefile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(gridColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(viewColumns)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private TabControl tabSource;
        private TabPage tabLayer;
        private Label lblLayer;
        private TabPage tabShapefile;
        private SimpleButton btnBrowse;
        private TextBox txtShapefilePath;
        private Label lblShapefilePath;
        private GridControl gridColumns;
        private GridColumn colSource;
        private GridColumn colUse;
        private GridView viewColumns;
        private CheckBox chkSourceHighlighted;
        private SimpleButton btnClassify;
        private ProgressBar progressClassify;
        private Label lblTargetLayer;
        private CheckBox chkUseHighlighted;
        private Timer timerProgress;
        private GridColumn colNewName;
        private Label lblShapefileStatus;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices targetLayerChoices;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices sourceLayerChoices;
    }
}
