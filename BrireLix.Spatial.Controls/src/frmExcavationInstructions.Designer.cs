namespace BrireLix.Spatial.Controls
{
    partial class frmExcavationInstructions
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExcavationInstructions));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            this.gdInstructions = new DevExpress.XtraGrid.GridControl();
            this.gvInstructions = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcDistance = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repDistEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcAngle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repAngleEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcOffset1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcOffset2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rbMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barBtnChooseSide1 = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnChooseSide2 = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnShowSide1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barEditTextSize = new DevExpress.XtraBars.BarEditItem();
            this.repEditTextSize = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barEditBasePoint = new DevExpress.XtraBars.BarEditItem();
            this.repTextBasePoint = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barChkChooseBase = new DevExpress.XtraBars.BarCheckItem();
            this.barEdtDirection = new DevExpress.XtraBars.BarEditItem();
            this.repEditDirectionPoint = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barChkPickDirection = new DevExpress.XtraBars.BarCheckItem();
            this.barEditInterval = new DevExpress.XtraBars.BarEditItem();
            this.repEditInterval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.batBtnAutoGenerate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnInsert = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticPrompt = new DevExpress.XtraBars.BarStaticItem();
            this.rbpMain = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgSetup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbpgGenerate = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbpView = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rbpgView = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ((System.ComponentModel.ISupportInitialize)(this.gdInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDistEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repAngleEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditTextSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextBasePoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditDirectionPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // gdInstructions
            // 
            this.gdInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdInstructions.Location = new System.Drawing.Point(0, 158);
            this.gdInstructions.MainView = this.gvInstructions;
            this.gdInstructions.Name = "gdInstructions";
            this.gdInstructions.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repDistEdit,
            this.repAngleEdit});
            this.gdInstructions.Size = new System.Drawing.Size(668, 160);
            this.gdInstructions.TabIndex = 0;
            this.gdInstructions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvInstructions});
            // 
            // gvInstructions
            // 
            this.gvInstructions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcDistance,
            this.gcAngle,
            this.gcOffset1,
            this.gcOffset2});
            this.gvInstructions.GridControl = this.gdInstructions;
            this.gvInstructions.Name = "gvInstructions";
            this.gvInstructions.NewItemRowText = "Enter data for new instruction";
            this.gvInstructions.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvInstructions.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvInstructions.OptionsFilter.AllowFilterEditor = false;
            this.gvInstructions.OptionsView.EnableAppearanceEvenRow = true;
            this.gvInstructions.OptionsView.EnableAppearanceOddRow = true;
            this.gvInstructions.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvInstructions.OptionsView.ShowGroupPanel = false;
            this.gvInstructions.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.GvInstructions_CellValueChanged);
            // 
            // gcDistance
            // 
            this.gcDistance.Caption = "Distance";
            this.gcDistance.ColumnEdit = this.repDistEdit;
            this.gcDistance.DisplayFormat.FormatString = "0.00";
            this.gcDistance.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcDistance.FieldName = "DistanceAlong";
            this.gcDistance.Name = "gcDistance";
            this.gcDistance.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcDistance.ToolTip = "Distance from last point/Instruction in degrees";
            this.gcDistance.Visible = true;
            this.gcDistance.VisibleIndex = 0;
            // 
            // repDistEdit
            // 
            this.repDistEdit.AutoHeight = false;
            this.repDistEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repDistEdit.DisplayFormat.FormatString = "0.00";
            this.repDistEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repDistEdit.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repDistEdit.Name = "repDistEdit";
            this.repDistEdit.EditValueChanged += new System.EventHandler(this.RepDistEdit_EditValueChanged);
            // 
            // gcAngle
            // 
            this.gcAngle.Caption = "Angle";
            this.gcAngle.ColumnEdit = this.repAngleEdit;
            this.gcAngle.DisplayFormat.FormatString = "0.00";
            this.gcAngle.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcAngle.FieldName = "AngleDegrees";
            this.gcAngle.Name = "gcAngle";
            this.gcAngle.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcAngle.ToolTip = "Turn angle in degrees";
            this.gcAngle.Visible = true;
            this.gcAngle.VisibleIndex = 1;
            // 
            // repAngleEdit
            // 
            this.repAngleEdit.AutoHeight = false;
            this.repAngleEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repAngleEdit.MaxValue = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.repAngleEdit.MinValue = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.repAngleEdit.Name = "repAngleEdit";
            this.repAngleEdit.EditValueChanged += new System.EventHandler(this.RepAngleEdit_EditValueChanged);
            // 
            // gcOffset1
            // 
            this.gcOffset1.Caption = "Offset1";
            this.gcOffset1.DisplayFormat.FormatString = "0.00";
            this.gcOffset1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcOffset1.FieldName = "Offset1";
            this.gcOffset1.Name = "gcOffset1";
            this.gcOffset1.OptionsColumn.AllowEdit = false;
            this.gcOffset1.OptionsColumn.AllowFocus = false;
            this.gcOffset1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcOffset1.OptionsColumn.ReadOnly = true;
            this.gcOffset1.ToolTip = "Offset to side 1";
            this.gcOffset1.Visible = true;
            this.gcOffset1.VisibleIndex = 2;
            // 
            // gcOffset2
            // 
            this.gcOffset2.Caption = "Offset2";
            this.gcOffset2.DisplayFormat.FormatString = "0.00";
            this.gcOffset2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcOffset2.FieldName = "Offset2";
            this.gcOffset2.Name = "gcOffset2";
            this.gcOffset2.OptionsColumn.AllowEdit = false;
            this.gcOffset2.OptionsColumn.AllowFocus = false;
            this.gcOffset2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcOffset2.OptionsColumn.ReadOnly = true;
            this.gcOffset2.ToolTip = "Offset to side 2";
            this.gcOffset2.Visible = true;
            this.gcOffset2.VisibleIndex = 3;
            // 
            // rbMain
            // 
            // 
            // 
            // 
            this.rbMain.ExpandCollapseItem.Id = 0;
            this.rbMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.rbMain.ExpandCollapseItem,
            this.rbMain.SearchEditItem,
            this.barBtnChooseSide1,
            this.barBtnChooseSide2,
            this.barBtnShowSide1,
            this.barButtonItem2,
            this.barEditTextSize,
            this.barEditBasePoint,
            this.barChkChooseBase,
            this.barEdtDirection,
            this.barChkPickDirection,
            this.barEditInterval,
            this.batBtnAutoGenerate,
            this.barButtonItem1,
            this.barBtnDelete,
            this.barBtnInsert,
            this.barStaticPrompt});
            this.rbMain.Location = new System.Drawing.Point(0, 0);
            this.rbMain.MaxItemId = 24;
            this.rbMain.Name = "rbMain";
            this.rbMain.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rbpMain,
            this.rbpView});
            this.rbMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repEditTextSize,
            this.repTextBasePoint,
            this.repEditDirectionPoint,
            this.repEditInterval});
            this.rbMain.Size = new System.Drawing.Size(668, 158);
            this.rbMain.StatusBar = this.ribbonStatusBar1;
            // 
            // barBtnChooseSide1
            // 
            this.barBtnChooseSide1.Caption = "Choose Side 1";
            this.barBtnChooseSide1.Id = 3;
            this.barBtnChooseSide1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnChooseSide1.ImageOptions.SvgImage")));
            this.barBtnChooseSide1.Name = "barBtnChooseSide1";
            toolTipTitleItem1.Text = "Choose side 1";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Make the selected element in graphics side 1";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barBtnChooseSide1.SuperTip = superToolTip1;
            this.barBtnChooseSide1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnChooseSide1_ItemClick);
            // 
            // barBtnChooseSide2
            // 
            this.barBtnChooseSide2.Caption = "Choose Side 2";
            this.barBtnChooseSide2.Id = 4;
            this.barBtnChooseSide2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnChooseSide2.ImageOptions.SvgImage")));
            this.barBtnChooseSide2.Name = "barBtnChooseSide2";
            toolTipTitleItem2.Text = "Choose Side 2";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Make the selected element in graphics side 2\r\n";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barBtnChooseSide2.SuperTip = superToolTip2;
            this.barBtnChooseSide2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnChooseSide2_ItemClick);
            // 
            // barBtnShowSide1
            // 
            this.barBtnShowSide1.Caption = "Highlight Side 1";
            this.barBtnShowSide1.Id = 5;
            this.barBtnShowSide1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnShowSide1.ImageOptions.SvgImage")));
            this.barBtnShowSide1.Name = "barBtnShowSide1";
            toolTipTitleItem3.Text = "Highlight Side 1";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Toggle the selected status of side 1 if it has been set up";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barBtnShowSide1.SuperTip = superToolTip3;
            this.barBtnShowSide1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnShowSide1_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Highlight Side 2";
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            toolTipTitleItem4.Text = "Highlight Side 2";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Toggle the selected status of side 2 if it has been set up";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.barButtonItem2.SuperTip = superToolTip4;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItem2_ItemClick);
            // 
            // barEditTextSize
            // 
            this.barEditTextSize.Caption = "Text Size (m):";
            this.barEditTextSize.Edit = this.repEditTextSize;
            this.barEditTextSize.EditValue = "0.5";
            this.barEditTextSize.Id = 7;
            this.barEditTextSize.Name = "barEditTextSize";
            toolTipTitleItem5.Text = "Text size (m)";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Size of text characters in metres";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.barEditTextSize.SuperTip = superToolTip5;
            this.barEditTextSize.EditValueChanged += new System.EventHandler(this.BarEditTextSize_EditValueChanged);
            // 
            // repEditTextSize
            // 
            this.repEditTextSize.AutoHeight = false;
            this.repEditTextSize.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repEditTextSize.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.repEditTextSize.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repEditTextSize.Name = "repEditTextSize";
            this.repEditTextSize.EditValueChanged += new System.EventHandler(this.BarEditTextSize_EditValueChanged);
            // 
            // barEditBasePoint
            // 
            this.barEditBasePoint.Caption = "Base";
            this.barEditBasePoint.Edit = this.repTextBasePoint;
            this.barEditBasePoint.EditWidth = 130;
            this.barEditBasePoint.Id = 14;
            this.barEditBasePoint.Name = "barEditBasePoint";
            toolTipTitleItem6.Text = "Base";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Base point. Enter the base point coordinates  seperated by spaces or use the Pick" +
    " Base button to pick from scene";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.barEditBasePoint.SuperTip = superToolTip6;
            this.barEditBasePoint.EditValueChanged += new System.EventHandler(this.BarEditBasePoint_EditValueChanged);
            // 
            // repTextBasePoint
            // 
            this.repTextBasePoint.AutoHeight = false;
            this.repTextBasePoint.Name = "repTextBasePoint";
            this.repTextBasePoint.NullValuePrompt = "Enter Base Point";
            // 
            // barChkChooseBase
            // 
            this.barChkChooseBase.Caption = "Pick Base";
            this.barChkChooseBase.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barChkChooseBase.Id = 15;
            this.barChkChooseBase.Name = "barChkChooseBase";
            this.barChkChooseBase.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.BarChkChooseBase_CheckedChanged);
            // 
            // barEdtDirection
            // 
            this.barEdtDirection.Caption = "Direction";
            this.barEdtDirection.Edit = this.repEditDirectionPoint;
            this.barEdtDirection.EditWidth = 130;
            this.barEdtDirection.Id = 16;
            this.barEdtDirection.Name = "barEdtDirection";
            toolTipTitleItem7.Text = "Direction";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Direction point. enter coordinates seperated by spaces or use the pick direction " +
    "to get from the scene";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.barEdtDirection.SuperTip = superToolTip7;
            this.barEdtDirection.EditValueChanged += new System.EventHandler(this.BarEdtDirection_EditValueChanged);
            // 
            // repEditDirectionPoint
            // 
            this.repEditDirectionPoint.AutoHeight = false;
            this.repEditDirectionPoint.Name = "repEditDirectionPoint";
            this.repEditDirectionPoint.NullValuePrompt = "Enter Direction Point";
            // 
            // barChkPickDirection
            // 
            this.barChkPickDirection.Caption = "Pick Direction";
            this.barChkPickDirection.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barChkPickDirection.Id = 17;
            this.barChkPickDirection.Name = "barChkPickDirection";
            this.barChkPickDirection.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.BarChkPickDirection_CheckedChanged);
            // 
            // barEditInterval
            // 
            this.barEditInterval.Caption = "Interval";
            this.barEditInterval.Edit = this.repEditInterval;
            this.barEditInterval.EditValue = "2";
            this.barEditInterval.Id = 18;
            this.barEditInterval.Name = "barEditInterval";
            this.barEditInterval.EditValueChanged += new System.EventHandler(this.BarEditInterval_EditValueChanged);
            // 
            // repEditInterval
            // 
            this.repEditInterval.AutoHeight = false;
            this.repEditInterval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repEditInterval.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.repEditInterval.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.repEditInterval.Name = "repEditInterval";
            // 
            // batBtnAutoGenerate
            // 
            this.batBtnAutoGenerate.Caption = "Auto Generate";
            this.batBtnAutoGenerate.Id = 19;
            this.batBtnAutoGenerate.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("batBtnAutoGenerate.ImageOptions.SvgImage")));
            this.batBtnAutoGenerate.Name = "batBtnAutoGenerate";
            toolTipTitleItem8.Text = "Auto Generate";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Autogenerate instructions using the interval specified";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.batBtnAutoGenerate.SuperTip = superToolTip8;
            this.batBtnAutoGenerate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnAutoGenerate_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Zoom fit";
            this.barButtonItem1.Id = 20;
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItem1_ItemClick);
            // 
            // barBtnDelete
            // 
            this.barBtnDelete.Caption = "Delete";
            this.barBtnDelete.Id = 21;
            this.barBtnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnDelete.ImageOptions.SvgImage")));
            this.barBtnDelete.Name = "barBtnDelete";
            this.barBtnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnDelete_ItemClick);
            // 
            // barBtnInsert
            // 
            this.barBtnInsert.Caption = "Insert";
            this.barBtnInsert.Id = 22;
            this.barBtnInsert.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnInsert.ImageOptions.SvgImage")));
            this.barBtnInsert.Name = "barBtnInsert";
            toolTipTitleItem9.Text = "Insert";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Insert Item at current position\r\n";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.barBtnInsert.SuperTip = superToolTip9;
            this.barBtnInsert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnInsert_ItemClick);
            // 
            // barStaticPrompt
            // 
            this.barStaticPrompt.Caption = "Ready";
            this.barStaticPrompt.Id = 23;
            this.barStaticPrompt.Name = "barStaticPrompt";
            // 
            // rbpMain
            // 
            this.rbpMain.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgSetup,
            this.rbpgGenerate});
            this.rbpMain.Name = "rbpMain";
            this.rbpMain.Text = "Main";
            // 
            // rpgSetup
            // 
            this.rpgSetup.ItemLinks.Add(this.barBtnChooseSide1);
            this.rpgSetup.ItemLinks.Add(this.barBtnChooseSide2);
            this.rpgSetup.ItemLinks.Add(this.barBtnShowSide1);
            this.rpgSetup.ItemLinks.Add(this.barButtonItem2);
            this.rpgSetup.ItemLinks.Add(this.barEditTextSize);
            this.rpgSetup.ItemLinks.Add(this.barChkChooseBase);
            this.rpgSetup.ItemLinks.Add(this.barChkPickDirection);
            this.rpgSetup.Name = "rpgSetup";
            this.rpgSetup.Text = "Setup";
            // 
            // rbpgGenerate
            // 
            this.rbpgGenerate.ItemLinks.Add(this.barEditInterval);
            this.rbpgGenerate.ItemLinks.Add(this.batBtnAutoGenerate);
            this.rbpgGenerate.ItemLinks.Add(this.barBtnDelete);
            this.rbpgGenerate.ItemLinks.Add(this.barBtnInsert);
            this.rbpgGenerate.Name = "rbpgGenerate";
            this.rbpgGenerate.Text = "Generation";
            // 
            // rbpView
            // 
            this.rbpView.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbpgView});
            this.rbpView.Name = "rbpView";
            this.rbpView.Text = "View";
            // 
            // rbpgView
            // 
            this.rbpgView.ItemLinks.Add(this.barButtonItem1);
            this.rbpgView.Name = "rbpgView";
            this.rbpgView.Text = "View";
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.ItemLinks.Add(this.barStaticPrompt);
            this.ribbonStatusBar1.ItemLinks.Add(this.barEditBasePoint);
            this.ribbonStatusBar1.ItemLinks.Add(this.barEdtDirection);
            this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 318);
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this.rbMain;
            this.ribbonStatusBar1.Size = new System.Drawing.Size(668, 24);
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // frmExcavationInstructions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 342);
            this.Controls.Add(this.gdInstructions);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.rbMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmExcavationInstructions.IconOptions.Icon")));
            this.IconOptions.ShowIcon = false;
            this.Name = "frmExcavationInstructions";
            this.Ribbon = this.rbMain;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.StatusBar = this.ribbonStatusBar1;
            this.Text = "Excavation Instructions";
            ((System.ComponentModel.ISupportInitialize)(this.gdInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDistEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repAngleEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditTextSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextBasePoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditDirectionPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gdInstructions;
        private DevExpress.XtraGrid.Views.Grid.GridView gvInstructions;
        private DevExpress.XtraGrid.Columns.GridColumn gcDistance;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repDistEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gcAngle;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repAngleEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gcOffset1;
        private DevExpress.XtraGrid.Columns.GridColumn gcOffset2;
        private DevExpress.XtraBars.Ribbon.RibbonControl rbMain;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbpMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSetup;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpgGenerate;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.BarButtonItem barBtnChooseSide1;
        private DevExpress.XtraBars.BarButtonItem barBtnChooseSide2;
        private DevExpress.XtraBars.BarButtonItem barBtnShowSide1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarEditItem barEditTextSize;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repEditTextSize;
        private DevExpress.XtraBars.BarEditItem barEditBasePoint;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repTextBasePoint;
        private DevExpress.XtraBars.BarCheckItem barChkChooseBase;
        private DevExpress.XtraBars.BarEditItem barEdtDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repEditDirectionPoint;
        private DevExpress.XtraBars.BarCheckItem barChkPickDirection;
        private DevExpress.XtraBars.BarEditItem barEditInterval;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repEditInterval;
        private DevExpress.XtraBars.BarButtonItem batBtnAutoGenerate;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbpView;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpgView;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barBtnDelete;
        private DevExpress.XtraBars.BarButtonItem barBtnInsert;
        private DevExpress.XtraBars.BarStaticItem barStaticPrompt;
    }
}
