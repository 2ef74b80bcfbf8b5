namespace BrireLix.Spatial.Controls.UserControls {
    partial class ucPivot {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            pvMain = new DevExpress.XtraPivotGrid.PivotGridControl();
            layoutMain = new DevExpress.XtraLayout.LayoutControl();
            chartMain = new DevExpress.XtraCharts.ChartControl();
            pivotGridControl2 = new DevExpress.XtraPivotGrid.PivotGridControl();
            layoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            pivotGridControl1item = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
            ((System.ComponentModel.ISupportInitialize)pvMain).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutMain).BeginInit();
            layoutMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chartMain).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pivotGridControl2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pivotGridControl1item).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitterItem1).BeginInit();
            SuspendLayout();
            // 
            // pvMain
            // 

            pvMain.Location = new System.Drawing.Point(12, 36);
            pvMain.Name = "pvMain";
            pvMain.OptionsBehavior.ApplyBestFitOnFieldDragging = true;
            pvMain.OptionsBehavior.UseAsyncMode = true;
            pvMain.OptionsChartDataSource.AutoTransposeChart = true;
            pvMain.OptionsChartDataSource.ProvideColumnGrandTotals = true;
            pvMain.OptionsChartDataSource.ProvideColumnTotals = true;
            pvMain.OptionsChartDataSource.ProvideDataFieldsOnSeries = true;
            pvMain.OptionsChartDataSource.ProvideRowCustomTotals = true;
            pvMain.OptionsChartDataSource.ProvideRowGrandTotals = true;
            pvMain.OptionsChartDataSource.ProvideRowTotals = true;
            pvMain.OptionsCustomization.AllowFilterInCustomizationForm = true;
            pvMain.OptionsCustomization.AllowSortInCustomizationForm = true;
            pvMain.OptionsCustomization.CustomizationFormStyle = DevExpress.XtraPivotGrid.Customization.CustomizationFormStyle.Excel2007;
            pvMain.OptionsData.AutoExpandGroups = DevExpress.Utils.DefaultBoolean.True;
            pvMain.OptionsData.CaseSensitive = false;
            pvMain.OptionsLayout.AddNewGroups = true;
            pvMain.OptionsLayout.Columns.StoreAllOptions = true;
            pvMain.OptionsLayout.Columns.StoreAppearance = true;
            pvMain.OptionsLayout.LayoutVersion = "1.0";
            pvMain.OptionsLayout.StoreAllOptions = true;
            pvMain.OptionsLayout.StoreAppearance = true;
            pvMain.OptionsLayout.StoreFormatRules = true;
            pvMain.OptionsLayout.StoreLayoutOptions = true;
            pvMain.OptionsMenu.EnableFormatRulesMenu = true;
            pvMain.OptionsPrint.PrintFilterHeaders = DevExpress.Utils.DefaultBoolean.False;
            pvMain.OptionsSelection.EnableAppearanceFocusedCell = true;
            pvMain.OptionsView.FilterSeparatorBarPadding = 0;
            pvMain.Size = new System.Drawing.Size(770, 252);
            pvMain.TabIndex = 0;
            pvMain.CustomUnboundFieldData += pvMain_CustomUnboundFieldData;
            pvMain.CellDoubleClick += pvMain_CellDoubleClick;
            pvMain.FocusedCellChanged += pvMain_FocusedCellChanged;
            pvMain.CellSelectionChanged += pvMain_CellSelectionChanged;
            // 
            // layoutMain
            // 
            layoutMain.Controls.Add(chartMain);
            layoutMain.Controls.Add(pivotGridControl2);
            layoutMain.Controls.Add(pvMain);
            layoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutMain.Location = new System.Drawing.Point(0, 0);
            layoutMain.Name = "layoutMain";
            layoutMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1097, 260, 650, 400);
            layoutMain.Root = layoutControlGroup;
            layoutMain.Size = new System.Drawing.Size(794, 517);
            layoutMain.TabIndex = 1;
            // 
            // chartMain
            // 
            chartMain.AnimationStartMode = DevExpress.XtraCharts.ChartAnimationMode.OnDataLoad;
            chartMain.Legend.Name = "Default Legend";
            chartMain.Location = new System.Drawing.Point(12, 302);
            chartMain.Name = "chartMain";
            chartMain.OptionsPrint.ImageFormat = DevExpress.XtraCharts.Printing.PrintImageFormat.Png;
            chartMain.SelectionMode = DevExpress.XtraCharts.ElementSelectionMode.Extended;
            chartMain.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            chartMain.Size = new System.Drawing.Size(770, 203);
            chartMain.TabIndex = 5;
            // 
            // pivotGridControl2
            // 
            pivotGridControl2.Location = new System.Drawing.Point(12, 12);
            pivotGridControl2.Name = "pivotGridControl2";
            pivotGridControl2.OptionsView.FilterSeparatorBarPadding = 0;
            pivotGridControl2.Size = new System.Drawing.Size(770, 20);
            pivotGridControl2.TabIndex = 4;
            // 
            // layoutControlGroup
            // 
            layoutControlGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup.GroupBordersVisible = false;
            layoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { pivotGridControl1item, layoutControlItem1, layoutControlItem2, splitterItem1 });
            layoutControlGroup.Name = "layoutControlGroup";
            layoutControlGroup.Size = new System.Drawing.Size(794, 517);
            layoutControlGroup.TextVisible = false;
            // 
            // pivotGridControl1item
            // 
            pivotGridControl1item.Control = pvMain;
            pivotGridControl1item.Location = new System.Drawing.Point(0, 24);
            pivotGridControl1item.MinSize = new System.Drawing.Size(52, 12);
            pivotGridControl1item.Name = "pivotGridControl1item";
            pivotGridControl1item.Size = new System.Drawing.Size(774, 256);
            pivotGridControl1item.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            pivotGridControl1item.TextSize = new System.Drawing.Size(0, 0);
            pivotGridControl1item.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = pivotGridControl2;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(774, 24);
            layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = chartMain;
            layoutControlItem2.Location = new System.Drawing.Point(0, 290);
            layoutControlItem2.MinSize = new System.Drawing.Size(52, 12);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(774, 207);
            layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // splitterItem1
            // 
            splitterItem1.AllowHotTrack = true;
            splitterItem1.Location = new System.Drawing.Point(0, 280);
            splitterItem1.Name = "splitterItem1";
            splitterItem1.Size = new System.Drawing.Size(774, 10);
            // 
            // ucPivot
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutMain);
            Name = "ucPivot";
            Size = new System.Drawing.Size(794, 517);
            ((System.ComponentModel.ISupportInitialize)pvMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutMain).EndInit();
            layoutMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)chartMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)pivotGridControl2).EndInit();

            ((System.ComponentModel.ISupportInitialize)layoutControlGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)pivotGridControl1item).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)splitterItem1).EndInit();
            ResumeLayout(false);
            
        }

        #endregion

        private DevExpress.XtraPivotGrid.PivotGridControl pvMain;
        private DevExpress.XtraLayout.LayoutControl layoutMain;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup;
        private DevExpress.XtraLayout.LayoutControlItem pivotGridControl1item;
        private DevExpress.XtraCharts.ChartControl chartMain;
        private DevExpress.XtraPivotGrid.PivotGridControl pivotGridControl2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.SplitterItem splitterItem1;

    }
}
