namespace BrireLix.Spatial.Controls
{
    partial class frmGeometryProperties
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeometryProperties));
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpData = new System.Windows.Forms.TabPage();
            this.ctlEdit = new BrireLix.Spatial.Controls.ucEditRecord();
            this.txtLayer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpLinkedData = new System.Windows.Forms.TabPage();
            this.tabLinkedData = new System.Windows.Forms.TabControl();
            this.tpMeasurements = new System.Windows.Forms.TabPage();
            this.vgMeasurements = new DevExpress.XtraVerticalGrid.VGridControl();
            this.tpDetails = new System.Windows.Forms.TabPage();
            this.scMain = new DevExpress.XtraEditors.SplitContainerControl();
            this.pgMain = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.pdMain = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
            this.tpProfile = new System.Windows.Forms.TabPage();
            this.ucProfileCtl = new BrireLix.Spatial.Controls.ucLinestringProfile();
            this.tpVertices = new System.Windows.Forms.TabPage();
            this.ctlVertexEdit = new BrireLix.Spatial.Controls.UserControls.ucVertexEdit();
            this.tpImages = new System.Windows.Forms.TabPage();
            this.splitPicture = new DevExpress.XtraEditors.SplitContainerControl();
            this.picEdtMain = new DevExpress.XtraEditors.PictureEdit();
            this.barManIdentify = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barSubEdit = new DevExpress.XtraBars.BarSubItem();
            this.barBtnEditCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnEditGeometry = new DevExpress.XtraBars.BarButtonItem();
            this.barSubProfile = new DevExpress.XtraBars.BarSubItem();
            this.barBtnProfileCopyClipboard = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnProfileCopyClpboardNoheaders = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnSelectLayer = new DevExpress.XtraBars.BarButtonItem();
            this.chkLstPics = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.ribMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barBtnCopyGeo = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnEditGeo = new DevExpress.XtraBars.BarButtonItem();
            this.barChkHighlighted = new DevExpress.XtraBars.BarCheckItem();
            this.barBtnSelectAssocLayer = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCopyProfile = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCopyProfileNoHeaders = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnNext = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnPrev = new DevExpress.XtraBars.BarButtonItem();
            this.barChkVisible = new DevExpress.XtraBars.BarCheckItem();
            this.barStsText = new DevExpress.XtraBars.BarStaticItem();
            this.rpMain = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgSelection = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbpProfile = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbpNavigation = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbStsMain = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.toolbarFormControl1 = new DevExpress.XtraBars.ToolbarForm.ToolbarFormControl();
            this.tbFrmMgr = new DevExpress.XtraBars.ToolbarForm.ToolbarFormManager(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.tabMain.SuspendLayout();
            this.tpData.SuspendLayout();
            this.tpLinkedData.SuspendLayout();
            this.tpMeasurements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vgMeasurements)).BeginInit();
            this.tpDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgMain)).BeginInit();
            this.tpProfile.SuspendLayout();
            this.tpVertices.SuspendLayout();
            this.tpImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitPicture)).BeginInit();
            this.splitPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEdtMain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManIdentify)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLstPics)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbFrmMgr)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpData);
            this.tabMain.Controls.Add(this.tpLinkedData);
            this.tabMain.Controls.Add(this.tpMeasurements);
            this.tabMain.Controls.Add(this.tpDetails);
            this.tabMain.Controls.Add(this.tpProfile);
            this.tabMain.Controls.Add(this.tpVertices);
            this.tabMain.Controls.Add(this.tpImages);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Margin = new System.Windows.Forms.Padding(6);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1468, 584);
            this.tabMain.TabIndex = 1;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tpData
            // 
            this.tpData.Controls.Add(this.ctlEdit);
            this.tpData.Controls.Add(this.txtLayer);
            this.tpData.Controls.Add(this.label1);
            this.tpData.Location = new System.Drawing.Point(8, 39);
            this.tpData.Margin = new System.Windows.Forms.Padding(6);
            this.tpData.Name = "tpData";
            this.tpData.Padding = new System.Windows.Forms.Padding(6);
            this.tpData.Size = new System.Drawing.Size(1452, 537);
            this.tpData.TabIndex = 2;
            this.tpData.Text = "Data";
            this.tpData.UseVisualStyleBackColor = true;
            // 
            // ctlEdit
            // 
            this.ctlEdit.AddingMode = false;
            this.ctlEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlEdit.Data = null;
            this.ctlEdit.Layer = null;
            this.ctlEdit.Location = new System.Drawing.Point(12, 62);
            this.ctlEdit.Manager = null;
            this.ctlEdit.Margin = new System.Windows.Forms.Padding(12);
            this.ctlEdit.Name = "ctlEdit";
            this.ctlEdit.Size = new System.Drawing.Size(1418, 456);
            this.ctlEdit.TabIndex = 0;
            // 
            // txtLayer
            // 
            this.txtLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLayer.Location = new System.Drawing.Point(104, 12);
            this.txtLayer.Margin = new System.Windows.Forms.Padding(6);
            this.txtLayer.Name = "txtLayer";
            this.txtLayer.ReadOnly = true;
            this.txtLayer.Size = new System.Drawing.Size(1322, 33);
            this.txtLayer.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 17);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 25);
            this.label1.TabIndex = 2;
            this.label1.Text = "Layer:";
            // 
            // tpLinkedData
            // 
            this.tpLinkedData.Controls.Add(this.tabLinkedData);
            this.tpLinkedData.Location = new System.Drawing.Point(8, 39);
            this.tpLinkedData.Margin = new System.Windows.Forms.Padding(6);
            this.tpLinkedData.Name = "tpLinkedData";
            this.tpLinkedData.Padding = new System.Windows.Forms.Padding(6);
            this.tpLinkedData.Size = new System.Drawing.Size(1452, 543);
            this.tpLinkedData.TabIndex = 3;
            this.tpLinkedData.Text = "Linked Data";
            this.tpLinkedData.UseVisualStyleBackColor = true;
            // 
            // tabLinkedData
            // 
            this.tabLinkedData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabLinkedData.Location = new System.Drawing.Point(6, 6);
            this.tabLinkedData.Margin = new System.Windows.Forms.Padding(6);
            this.tabLinkedData.Name = "tabLinkedData";
            this.tabLinkedData.SelectedIndex = 0;
            this.tabLinkedData.Size = new System.Drawing.Size(1440, 531);
            this.tabLinkedData.TabIndex = 0;
            // 
            // tpMeasurements
            // 
            this.tpMeasurements.Controls.Add(this.vgMeasurements);
            this.tpMeasurements.Location = new System.Drawing.Point(8, 39);
            this.tpMeasurements.Margin = new System.Windows.Forms.Padding(6);
            this.tpMeasurements.Name = "tpMeasurements";
            this.tpMeasurements.Padding = new System.Windows.Forms.Padding(6);
            this.tpMeasurements.Size = new System.Drawing.Size(1452, 543);
            this.tpMeasurements.TabIndex = 0;
            this.tpMeasurements.Text = "Measurements";
            this.tpMeasurements.UseVisualStyleBackColor = true;
            // 
            // vgMeasurements
            // 
            this.vgMeasurements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vgMeasurements.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vgMeasurements.Location = new System.Drawing.Point(6, 6);
            this.vgMeasurements.Margin = new System.Windows.Forms.Padding(6);
            this.vgMeasurements.Name = "vgMeasurements";
            this.vgMeasurements.OptionsBehavior.Editable = false;
            this.vgMeasurements.OptionsBehavior.ResizeRowHeaders = false;
            this.vgMeasurements.OptionsBehavior.ResizeRowValues = false;
            this.vgMeasurements.OptionsView.MinRowAutoHeight = 19;
            this.vgMeasurements.RecordWidth = 30;
            this.vgMeasurements.RowHeaderWidth = 170;
            this.vgMeasurements.Size = new System.Drawing.Size(1440, 531);
            this.vgMeasurements.TabIndex = 0;
            // 
            // tpDetails
            // 
            this.tpDetails.Controls.Add(this.scMain);
            this.tpDetails.Location = new System.Drawing.Point(8, 39);
            this.tpDetails.Margin = new System.Windows.Forms.Padding(6);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Padding = new System.Windows.Forms.Padding(6);
            this.tpDetails.Size = new System.Drawing.Size(1452, 543);
            this.tpDetails.TabIndex = 1;
            this.tpDetails.Text = "Geometry";
            this.tpDetails.UseVisualStyleBackColor = true;
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.scMain.Horizontal = false;
            this.scMain.Location = new System.Drawing.Point(6, 6);
            this.scMain.Margin = new System.Windows.Forms.Padding(6);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.pgMain);
            this.scMain.Panel1.Text = "Panel1";
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.pdMain);
            this.scMain.Panel2.Text = "Panel2";
            this.scMain.Size = new System.Drawing.Size(1440, 531);
            this.scMain.SplitterPosition = 40;
            this.scMain.TabIndex = 0;
            this.scMain.Text = "splitContainerControl1";
            // 
            // pgMain
            // 
            this.pgMain.Appearance.Category.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(250)))));
            this.pgMain.Appearance.Category.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(153)))), ((int)(((byte)(182)))));
            this.pgMain.Appearance.Category.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(164)))), ((int)(((byte)(188)))));
            this.pgMain.Appearance.Category.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.pgMain.Appearance.Category.ForeColor = System.Drawing.Color.Black;
            this.pgMain.Appearance.Category.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.pgMain.Appearance.Category.Options.UseBackColor = true;
            this.pgMain.Appearance.Category.Options.UseBorderColor = true;
            this.pgMain.Appearance.Category.Options.UseFont = true;
            this.pgMain.Appearance.Category.Options.UseForeColor = true;
            this.pgMain.Appearance.CategoryExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.pgMain.Appearance.CategoryExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.pgMain.Appearance.CategoryExpandButton.ForeColor = System.Drawing.Color.Black;
            this.pgMain.Appearance.CategoryExpandButton.Options.UseBackColor = true;
            this.pgMain.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
            this.pgMain.Appearance.CategoryExpandButton.Options.UseForeColor = true;
            this.pgMain.Appearance.Empty.BackColor = System.Drawing.Color.White;
            this.pgMain.Appearance.Empty.Options.UseBackColor = true;
            this.pgMain.Appearance.ExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.pgMain.Appearance.ExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.pgMain.Appearance.ExpandButton.ForeColor = System.Drawing.Color.Black;
            this.pgMain.Appearance.ExpandButton.Options.UseBackColor = true;
            this.pgMain.Appearance.ExpandButton.Options.UseBorderColor = true;
            this.pgMain.Appearance.ExpandButton.Options.UseForeColor = true;
            this.pgMain.Appearance.FocusedRecord.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pgMain.Appearance.FocusedRecord.Options.UseBackColor = true;
            this.pgMain.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(180)))), ((int)(((byte)(191)))));
            this.pgMain.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.pgMain.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.pgMain.Appearance.FocusedRow.Options.UseBackColor = true;
            this.pgMain.Appearance.FocusedRow.Options.UseFont = true;
            this.pgMain.Appearance.FocusedRow.Options.UseForeColor = true;
            this.pgMain.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(219)))), ((int)(((byte)(226)))));
            this.pgMain.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.pgMain.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(131)))), ((int)(((byte)(161)))));
            this.pgMain.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.pgMain.Appearance.HideSelectionRow.Options.UseFont = true;
            this.pgMain.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.pgMain.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(164)))), ((int)(((byte)(188)))));
            this.pgMain.Appearance.HorzLine.Options.UseBackColor = true;
            this.pgMain.Appearance.RecordValue.BackColor = System.Drawing.Color.White;
            this.pgMain.Appearance.RecordValue.ForeColor = System.Drawing.Color.Black;
            this.pgMain.Appearance.RecordValue.Options.UseBackColor = true;
            this.pgMain.Appearance.RecordValue.Options.UseForeColor = true;
            this.pgMain.Appearance.RowHeaderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.pgMain.Appearance.RowHeaderPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.pgMain.Appearance.RowHeaderPanel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.pgMain.Appearance.RowHeaderPanel.ForeColor = System.Drawing.Color.Black;
            this.pgMain.Appearance.RowHeaderPanel.Options.UseBackColor = true;
            this.pgMain.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
            this.pgMain.Appearance.RowHeaderPanel.Options.UseFont = true;
            this.pgMain.Appearance.RowHeaderPanel.Options.UseForeColor = true;
            this.pgMain.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(164)))), ((int)(((byte)(188)))));
            this.pgMain.Appearance.VertLine.Options.UseBackColor = true;
            this.pgMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgMain.Location = new System.Drawing.Point(0, 0);
            this.pgMain.Margin = new System.Windows.Forms.Padding(6);
            this.pgMain.Name = "pgMain";
            this.pgMain.OptionsBehavior.ResizeRowHeaders = false;
            this.pgMain.OptionsView.MinRowAutoHeight = 19;
            this.pgMain.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAlways;
            this.pgMain.Size = new System.Drawing.Size(1440, 471);
            this.pgMain.TabIndex = 0;
            // 
            // pdMain
            // 
            this.pdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdMain.Location = new System.Drawing.Point(0, 0);
            this.pdMain.Margin = new System.Windows.Forms.Padding(6);
            this.pdMain.Name = "pdMain";
            this.pdMain.PropertyGrid = this.pgMain;
            this.pdMain.Size = new System.Drawing.Size(1440, 40);
            this.pdMain.TabIndex = 0;
            this.pdMain.TabStop = false;
            // 
            // tpProfile
            // 
            this.tpProfile.Controls.Add(this.ucProfileCtl);
            this.tpProfile.Location = new System.Drawing.Point(8, 39);
            this.tpProfile.Margin = new System.Windows.Forms.Padding(6);
            this.tpProfile.Name = "tpProfile";
            this.tpProfile.Padding = new System.Windows.Forms.Padding(6);
            this.tpProfile.Size = new System.Drawing.Size(1452, 543);
            this.tpProfile.TabIndex = 4;
            this.tpProfile.Text = "Profile";
            this.tpProfile.UseVisualStyleBackColor = true;
            // 
            // ucProfileCtl
            // 
            this.ucProfileCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProfileCtl.Interval = 1D;
            this.ucProfileCtl.LayoutSettings = resources.GetString("ucProfileCtl.LayoutSettings");
            this.ucProfileCtl.Location = new System.Drawing.Point(6, 6);
            this.ucProfileCtl.Margin = new System.Windows.Forms.Padding(12);
            this.ucProfileCtl.Name = "ucProfileCtl";
            this.ucProfileCtl.ShowAngle = false;
            this.ucProfileCtl.ShowAngleDegrees = false;
            this.ucProfileCtl.ShowElevation = false;
            this.ucProfileCtl.ShowSlope = false;
            this.ucProfileCtl.Size = new System.Drawing.Size(1440, 531);
            this.ucProfileCtl.TabIndex = 0;
            this.ucProfileCtl.Use3DDistance = false;
            // 
            // tpVertices
            // 
            this.tpVertices.Controls.Add(this.ctlVertexEdit);
            this.tpVertices.Location = new System.Drawing.Point(8, 39);
            this.tpVertices.Margin = new System.Windows.Forms.Padding(6);
            this.tpVertices.Name = "tpVertices";
            this.tpVertices.Padding = new System.Windows.Forms.Padding(6);
            this.tpVertices.Size = new System.Drawing.Size(1452, 543);
            this.tpVertices.TabIndex = 5;
            this.tpVertices.Text = "Vertices";
            this.tpVertices.ToolTipText = "View/Edit Geometry vertices";
            this.tpVertices.UseVisualStyleBackColor = true;
            // 
            // ctlVertexEdit
            // 
            this.ctlVertexEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlVertexEdit.Geometry = null;
            this.ctlVertexEdit.Location = new System.Drawing.Point(6, 6);
            this.ctlVertexEdit.Margin = new System.Windows.Forms.Padding(12);
            this.ctlVertexEdit.Name = "ctlVertexEdit";
            this.ctlVertexEdit.SceneManager = null;
            this.ctlVertexEdit.Size = new System.Drawing.Size(1440, 531);
            this.ctlVertexEdit.TabIndex = 0;
            // 
            // tpImages
            // 
            this.tpImages.Controls.Add(this.splitPicture);
            this.tpImages.Location = new System.Drawing.Point(8, 39);
            this.tpImages.Margin = new System.Windows.Forms.Padding(6);
            this.tpImages.Name = "tpImages";
            this.tpImages.Padding = new System.Windows.Forms.Padding(6);
            this.tpImages.Size = new System.Drawing.Size(1452, 543);
            this.tpImages.TabIndex = 6;
            this.tpImages.Text = "Images";
            this.tpImages.ToolTipText = "Show any images";
            this.tpImages.UseVisualStyleBackColor = true;
            // 
            // splitPicture
            // 
            this.splitPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitPicture.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitPicture.Location = new System.Drawing.Point(6, 6);
            this.splitPicture.Margin = new System.Windows.Forms.Padding(6);
            this.splitPicture.Name = "splitPicture";
            // 
            // splitPicture.Panel1
            // 
            this.splitPicture.Panel1.Controls.Add(this.picEdtMain);
            this.splitPicture.Panel1.Text = "Panel1";
            // 
            // splitPicture.Panel2
            // 
            this.splitPicture.Panel2.Controls.Add(this.chkLstPics);
            this.splitPicture.Panel2.Text = "Panel2";
            this.splitPicture.Size = new System.Drawing.Size(1440, 531);
            this.splitPicture.SplitterPosition = 200;
            this.splitPicture.TabIndex = 1;
            // 
            // picEdtMain
            // 
            this.picEdtMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picEdtMain.Location = new System.Drawing.Point(0, 0);
            this.picEdtMain.Margin = new System.Windows.Forms.Padding(6);
            this.picEdtMain.MenuManager = this.barManIdentify;
            this.picEdtMain.Name = "picEdtMain";
            this.picEdtMain.Properties.NullText = "No Image Specified";
            this.picEdtMain.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picEdtMain.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.True;
            this.picEdtMain.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.True;
            this.picEdtMain.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picEdtMain.Size = new System.Drawing.Size(1220, 531);
            this.picEdtMain.TabIndex = 0;
            this.picEdtMain.EditValueChanged += new System.EventHandler(this.picEdtMain_EditValueChanged);
            // 
            // barManIdentify
            // 
            this.barManIdentify.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("Profile", new System.Guid("a3e0cdc1-3c22-4afb-a677-9c403ba7b07a")),
            new DevExpress.XtraBars.BarManagerCategory("Geometry", new System.Guid("7574125d-28d4-4f41-834f-095e6bbf0a87")),
            new DevExpress.XtraBars.BarManagerCategory("General", new System.Guid("78b014e9-077e-4dbf-bb11-38194a2df6ea"))});
            this.barManIdentify.DockControls.Add(this.barDockControlTop);
            this.barManIdentify.DockControls.Add(this.barDockControlBottom);
            this.barManIdentify.DockControls.Add(this.barDockControlLeft);
            this.barManIdentify.DockControls.Add(this.barDockControlRight);
            this.barManIdentify.Form = this;
            this.barManIdentify.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubEdit,
            this.barBtnEditCopy,
            this.barBtnEditGeometry,
            this.barSubProfile,
            this.barBtnProfileCopyClipboard,
            this.barBtnProfileCopyClpboardNoheaders,
            this.barBtnSelectLayer});
            this.barManIdentify.MaxItemId = 10;
            this.barManIdentify.OptionsLayout.LayoutVersion = "1";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 62);
            this.barDockControlTop.Manager = this.barManIdentify;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControlTop.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 944);
            this.barDockControlBottom.Manager = this.barManIdentify;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControlBottom.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 62);
            this.barDockControlLeft.Manager = this.barManIdentify;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 882);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1468, 62);
            this.barDockControlRight.Manager = this.barManIdentify;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 882);
            // 
            // barSubEdit
            // 
            this.barSubEdit.Caption = "Edit";
            this.barSubEdit.CategoryGuid = new System.Guid("78b014e9-077e-4dbf-bb11-38194a2df6ea");
            this.barSubEdit.Id = 0;
            this.barSubEdit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnEditCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnEditGeometry)});
            this.barSubEdit.Name = "barSubEdit";
            // 
            // barBtnEditCopy
            // 
            this.barBtnEditCopy.Caption = "Copy";
            this.barBtnEditCopy.CategoryGuid = new System.Guid("7574125d-28d4-4f41-834f-095e6bbf0a87");
            this.barBtnEditCopy.Id = 1;
            this.barBtnEditCopy.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CopyWKTtoClipboard;
            this.barBtnEditCopy.Name = "barBtnEditCopy";
            toolTipTitleItem11.Text = "Copy";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Copy well known text (WKT) of current geometry to clipboard. You can paste it into" +
    " the scene later using the paste function";
            superToolTip7.Items.Add(toolTipTitleItem11);
            superToolTip7.Items.Add(toolTipItem7);
            this.barBtnEditCopy.SuperTip = superToolTip7;
            this.barBtnEditCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnEditCopy_ItemClick);
            // 
            // barBtnEditGeometry
            // 
            this.barBtnEditGeometry.Caption = "Edit Geometry";
            this.barBtnEditGeometry.CategoryGuid = new System.Guid("7574125d-28d4-4f41-834f-095e6bbf0a87");
            this.barBtnEditGeometry.Id = 2;
            this.barBtnEditGeometry.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Edit;
            this.barBtnEditGeometry.Name = "barBtnEditGeometry";
            toolTipTitleItem12.Text = "Edit";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Edit selected geometry by moving, adding or deleting vertices";
            superToolTip8.Items.Add(toolTipTitleItem12);
            superToolTip8.Items.Add(toolTipItem8);
            this.barBtnEditGeometry.SuperTip = superToolTip8;
            this.barBtnEditGeometry.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnEditGeometry_ItemClick);
            // 
            // barSubProfile
            // 
            this.barSubProfile.Caption = "Profile";
            this.barSubProfile.CategoryGuid = new System.Guid("a3e0cdc1-3c22-4afb-a677-9c403ba7b07a");
            this.barSubProfile.Id = 3;
            this.barSubProfile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnProfileCopyClipboard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnProfileCopyClpboardNoheaders)});
            this.barSubProfile.Name = "barSubProfile";
            // 
            // barBtnProfileCopyClipboard
            // 
            this.barBtnProfileCopyClipboard.Caption = "Copy profile to ClipBoard";
            this.barBtnProfileCopyClipboard.CategoryGuid = new System.Guid("a3e0cdc1-3c22-4afb-a677-9c403ba7b07a");
            this.barBtnProfileCopyClipboard.Id = 4;
            this.barBtnProfileCopyClipboard.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CopyProfileClipboardWithHeaders;
            this.barBtnProfileCopyClipboard.Name = "barBtnProfileCopyClipboard";
            this.barBtnProfileCopyClipboard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnProfileCopyClipboard_ItemClick);
            // 
            // barBtnProfileCopyClpboardNoheaders
            // 
            this.barBtnProfileCopyClpboardNoheaders.Caption = "Copy profile to ClipBoard W/O headers";
            this.barBtnProfileCopyClpboardNoheaders.CategoryGuid = new System.Guid("a3e0cdc1-3c22-4afb-a677-9c403ba7b07a");
            this.barBtnProfileCopyClpboardNoheaders.Id = 5;
            this.barBtnProfileCopyClpboardNoheaders.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CopyProfileClipboardWithoutHeaders;
            this.barBtnProfileCopyClpboardNoheaders.Name = "barBtnProfileCopyClpboardNoheaders";
            this.barBtnProfileCopyClpboardNoheaders.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnProfileCopyClpboardNoheaders_ItemClick);
            // 
            // barBtnSelectLayer
            // 
            this.barBtnSelectLayer.Caption = "Select Layer";
            this.barBtnSelectLayer.Id = 9;
            this.barBtnSelectLayer.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barBtnSelectLayer.ImageOptions.Image")));
            this.barBtnSelectLayer.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barBtnSelectLayer.ImageOptions.LargeImage")));
            this.barBtnSelectLayer.Name = "barBtnSelectLayer";
            toolTipTitleItem17.Text = "Select Layer";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = "Select the layer of this item in the layer control";
            superToolTip11.Items.Add(toolTipTitleItem17);
            superToolTip11.Items.Add(toolTipItem11);
            this.barBtnSelectLayer.SuperTip = superToolTip11;
            this.barBtnSelectLayer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnSelectLayer_ItemClick);
            // 
            // chkLstPics
            // 
            this.chkLstPics.CheckMode = DevExpress.XtraEditors.CheckMode.Single;
            this.chkLstPics.CheckOnClick = true;
            this.chkLstPics.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.chkLstPics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkLstPics.Location = new System.Drawing.Point(0, 0);
            this.chkLstPics.Margin = new System.Windows.Forms.Padding(6);
            this.chkLstPics.Name = "chkLstPics";
            this.chkLstPics.Size = new System.Drawing.Size(200, 531);
            this.chkLstPics.TabIndex = 0;
            this.chkLstPics.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.chkLstPics_ItemCheck);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.tabMain);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 306);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(6);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1468, 584);
            this.pnlMain.TabIndex = 2;
            // 
            // ribMain
            // 
            this.ribMain.AutoSaveLayoutToXmlPath = "";
            this.ribMain.ExpandCollapseItem.Id = 0;
            this.ribMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribMain.ExpandCollapseItem,
            this.ribMain.SearchEditItem,
            this.barBtnCopyGeo,
            this.barBtnEditGeo,
            this.barChkHighlighted,
            this.barBtnSelectAssocLayer,
            this.barBtnCopyProfile,
            this.barBtnCopyProfileNoHeaders,
            this.barBtnNext,
            this.barBtnPrev,
            this.barChkVisible,
            this.barStsText});
            this.ribMain.Location = new System.Drawing.Point(0, 62);
            this.ribMain.Margin = new System.Windows.Forms.Padding(6);
            this.ribMain.MaxItemId = 11;
            this.ribMain.Name = "ribMain";
            this.ribMain.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpMain});
            this.ribMain.SearchItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control));
            this.ribMain.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribMain.ShowPageHeadersInFormCaption = DevExpress.Utils.DefaultBoolean.True;
            this.ribMain.ShowSearchItem = true;
            this.ribMain.Size = new System.Drawing.Size(1468, 244);
            this.ribMain.StatusBar = this.rbStsMain;
            this.ribMain.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // barBtnCopyGeo
            // 
            this.barBtnCopyGeo.Caption = "Copy Geometry";
            this.barBtnCopyGeo.Id = 1;
            this.barBtnCopyGeo.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnCopyGeo.ImageOptions.SvgImage")));
            this.barBtnCopyGeo.Name = "barBtnCopyGeo";
            this.barBtnCopyGeo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnEditCopy_ItemClick);
            // 
            // barBtnEditGeo
            // 
            this.barBtnEditGeo.Caption = "Edit Geometry";
            this.barBtnEditGeo.Id = 2;
            this.barBtnEditGeo.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnEditGeo.ImageOptions.SvgImage")));
            this.barBtnEditGeo.Name = "barBtnEditGeo";
            this.barBtnEditGeo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnEditGeometry_ItemClick);
            // 
            // barChkHighlighted
            // 
            this.barChkHighlighted.Caption = "Selected";
            this.barChkHighlighted.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            this.barChkHighlighted.Id = 3;
            this.barChkHighlighted.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barChkHighlighted.ImageOptions.SvgImage")));
            this.barChkHighlighted.Name = "barChkHighlighted";
            this.barChkHighlighted.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkHighlighted_CheckedChanged);
            this.barChkHighlighted.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkSelected_ItemClick);
            // 
            // barBtnSelectAssocLayer
            // 
            this.barBtnSelectAssocLayer.Caption = "Select Layer";
            this.barBtnSelectAssocLayer.Id = 4;
            this.barBtnSelectAssocLayer.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnSelectAssocLayer.ImageOptions.SvgImage")));
            this.barBtnSelectAssocLayer.Name = "barBtnSelectAssocLayer";
            this.barBtnSelectAssocLayer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnSelectLayer_ItemClick);
            // 
            // barBtnCopyProfile
            // 
            this.barBtnCopyProfile.Caption = "Copy";
            this.barBtnCopyProfile.Id = 5;
            this.barBtnCopyProfile.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnCopyProfile.ImageOptions.SvgImage")));
            this.barBtnCopyProfile.Name = "barBtnCopyProfile";
            this.barBtnCopyProfile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnProfileCopyClipboard_ItemClick);
            // 
            // barBtnCopyProfileNoHeaders
            // 
            this.barBtnCopyProfileNoHeaders.Caption = "Copy W/O Headers";
            this.barBtnCopyProfileNoHeaders.Id = 6;
            this.barBtnCopyProfileNoHeaders.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnCopyProfileNoHeaders.ImageOptions.SvgImage")));
            this.barBtnCopyProfileNoHeaders.Name = "barBtnCopyProfileNoHeaders";
            this.barBtnCopyProfileNoHeaders.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnProfileCopyClpboardNoheaders_ItemClick);
            // 
            // barBtnNext
            // 
            this.barBtnNext.Caption = "Next";
            this.barBtnNext.Id = 7;
            this.barBtnNext.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnNext.ImageOptions.SvgImage")));
            this.barBtnNext.Name = "barBtnNext";
            this.barBtnNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnNext_ItemClick);
            // 
            // barBtnPrev
            // 
            this.barBtnPrev.Caption = "Previous";
            this.barBtnPrev.Id = 8;
            this.barBtnPrev.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnPrev.ImageOptions.SvgImage")));
            this.barBtnPrev.Name = "barBtnPrev";
            this.barBtnPrev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnPrev_ItemClick);
            // 
            // barChkVisible
            // 
            this.barChkVisible.Caption = "Visible";
            this.barChkVisible.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            this.barChkVisible.Id = 9;
            this.barChkVisible.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barChkVisible.ImageOptions.SvgImage")));
            this.barChkVisible.Name = "barChkVisible";
            this.barChkVisible.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkVisible_CheckedChanged);
            // 
            // barStsText
            // 
            this.barStsText.Caption = "Ready";
            this.barStsText.Id = 10;
            this.barStsText.Name = "barStsText";
            // 
            // rpMain
            // 
            this.rpMain.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgEdit,
            this.rpgSelection,
            this.rbpProfile,
            this.rbpNavigation});
            this.rpMain.Name = "rpMain";
            this.rpMain.Text = "Main";
            // 
            // rpgEdit
            // 
            this.rpgEdit.ItemLinks.Add(this.barBtnCopyGeo);
            this.rpgEdit.ItemLinks.Add(this.barBtnEditGeo);
            this.rpgEdit.Name = "rpgEdit";
            this.rpgEdit.Text = "Edit";
            // 
            // rpgSelection
            // 
            this.rpgSelection.ItemLinks.Add(this.barChkHighlighted);
            this.rpgSelection.ItemLinks.Add(this.barChkVisible);
            this.rpgSelection.ItemLinks.Add(this.barBtnSelectAssocLayer);
            this.rpgSelection.Name = "rpgSelection";
            this.rpgSelection.Text = "Selection";
            // 
            // rbpProfile
            // 
            this.rbpProfile.ItemLinks.Add(this.barBtnCopyProfile);
            this.rbpProfile.ItemLinks.Add(this.barBtnCopyProfileNoHeaders);
            this.rbpProfile.Name = "rbpProfile";
            this.rbpProfile.Text = "Profile";
            // 
            // rbpNavigation
            // 
            this.rbpNavigation.ItemLinks.Add(this.barBtnPrev);
            this.rbpNavigation.ItemLinks.Add(this.barBtnNext);
            this.rbpNavigation.Name = "rbpNavigation";
            this.rbpNavigation.Text = "Navigation";
            // 
            // rbStsMain
            // 
            this.rbStsMain.ItemLinks.Add(this.barStsText);
            this.rbStsMain.Location = new System.Drawing.Point(0, 890);
            this.rbStsMain.Margin = new System.Windows.Forms.Padding(6);
            this.rbStsMain.Name = "rbStsMain";
            this.rbStsMain.Ribbon = this.ribMain;
            this.rbStsMain.Size = new System.Drawing.Size(1468, 54);
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // toolbarFormControl1
            // 
            this.toolbarFormControl1.Location = new System.Drawing.Point(0, 0);
            this.toolbarFormControl1.Manager = this.tbFrmMgr;
            this.toolbarFormControl1.Margin = new System.Windows.Forms.Padding(6);
            this.toolbarFormControl1.Name = "toolbarFormControl1";
            this.toolbarFormControl1.Size = new System.Drawing.Size(1468, 62);
            this.toolbarFormControl1.TabIndex = 9;
            this.toolbarFormControl1.TabStop = false;
            this.toolbarFormControl1.ToolbarForm = this;
            // 
            // tbFrmMgr
            // 
            this.tbFrmMgr.DockControls.Add(this.barDockControl1);
            this.tbFrmMgr.DockControls.Add(this.barDockControl2);
            this.tbFrmMgr.DockControls.Add(this.barDockControl3);
            this.tbFrmMgr.DockControls.Add(this.barDockControl4);
            this.tbFrmMgr.Form = this;
            this.tbFrmMgr.OptionsLayout.LayoutVersion = "1";
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 62);
            this.barDockControl1.Manager = this.tbFrmMgr;
            this.barDockControl1.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControl1.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 944);
            this.barDockControl2.Manager = this.tbFrmMgr;
            this.barDockControl2.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControl2.Size = new System.Drawing.Size(1468, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 62);
            this.barDockControl3.Manager = this.tbFrmMgr;
            this.barDockControl3.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControl3.Size = new System.Drawing.Size(0, 882);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(1468, 62);
            this.barDockControl4.Manager = this.tbFrmMgr;
            this.barDockControl4.Margin = new System.Windows.Forms.Padding(6);
            this.barDockControl4.Size = new System.Drawing.Size(0, 882);
            // 
            // frmGeometryProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1468, 944);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.ribMain);
            this.Controls.Add(this.rbStsMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Controls.Add(this.toolbarFormControl1);            
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmGeometryProperties.IconOptions.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MinimizeBox = false;
            this.Name = "frmGeometryProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ObjectProperties";
            this.ToolbarFormControl = this.toolbarFormControl1;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGeometryProperties_FormClosing);
            this.Load += new System.EventHandler(this.frmGeometryProperties_Load);
            this.tabMain.ResumeLayout(false);
            this.tpData.ResumeLayout(false);
            this.tpData.PerformLayout();
            this.tpLinkedData.ResumeLayout(false);
            this.tpMeasurements.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vgMeasurements)).EndInit();
            this.tpDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pgMain)).EndInit();
            this.tpProfile.ResumeLayout(false);
            this.tpVertices.ResumeLayout(false);
            this.tpImages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPicture)).EndInit();
            this.splitPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picEdtMain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManIdentify)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLstPics)).EndInit();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbFrmMgr)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpMeasurements;
        private System.Windows.Forms.TabPage tpDetails;
        private System.Windows.Forms.TabPage tpData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtLayer;
        private DevExpress.XtraEditors.SplitContainerControl scMain;
        private DevExpress.XtraVerticalGrid.PropertyGridControl pgMain;
        private DevExpress.XtraVerticalGrid.PropertyDescriptionControl pdMain;
        private System.Windows.Forms.Panel pnlMain;
        private DevExpress.XtraVerticalGrid.VGridControl vgMeasurements;
        private System.Windows.Forms.TabPage tpLinkedData;
        private System.Windows.Forms.TabControl tabLinkedData;
        private DevExpress.XtraBars.BarManager barManIdentify;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem barSubEdit;
        private DevExpress.XtraBars.BarButtonItem barBtnEditCopy;
        private DevExpress.XtraBars.BarButtonItem barBtnEditGeometry;
        private System.Windows.Forms.TabPage tpProfile;
        private ucLinestringProfile ucProfileCtl;
        private DevExpress.XtraBars.BarSubItem barSubProfile;
        private DevExpress.XtraBars.BarButtonItem barBtnProfileCopyClipboard;
        private DevExpress.XtraBars.BarButtonItem barBtnProfileCopyClpboardNoheaders;
        private ucEditRecord ctlEdit;
        private System.Windows.Forms.TabPage tpVertices;
        private UserControls.ucVertexEdit ctlVertexEdit;
        private DevExpress.XtraBars.BarButtonItem barBtnSelectLayer;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribMain;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSelection;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar rbStsMain;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.ToolbarForm.ToolbarFormControl toolbarFormControl1;
        private DevExpress.XtraBars.ToolbarForm.ToolbarFormManager tbFrmMgr;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarButtonItem barBtnCopyGeo;
        private DevExpress.XtraBars.BarButtonItem barBtnEditGeo;
        private DevExpress.XtraBars.BarCheckItem barChkHighlighted;
        private DevExpress.XtraBars.BarButtonItem barBtnSelectAssocLayer;
        private DevExpress.XtraBars.BarButtonItem barBtnCopyProfile;
        private DevExpress.XtraBars.BarButtonItem barBtnCopyProfileNoHeaders;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpProfile;
        private DevExpress.XtraBars.BarButtonItem barBtnNext;
        private DevExpress.XtraBars.BarButtonItem barBtnPrev;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpNavigation;
        private DevExpress.XtraBars.BarCheckItem barChkVisible;
        private DevExpress.XtraBars.BarStaticItem barStsText;
        private System.Windows.Forms.TabPage tpImages;
        private DevExpress.XtraEditors.PictureEdit picEdtMain;
        private DevExpress.XtraEditors.SplitContainerControl splitPicture;
        private DevExpress.XtraEditors.CheckedListBoxControl chkLstPics;
    }
}
