namespace BrireLix.Spatial.Controls {
    partial class frmColours {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel1 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel2 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel3 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel4 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel5 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel6 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel7 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel8 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel9 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel10 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Repository.TrackBarLabel trackBarLabel11 = new DevExpress.XtraEditors.Repository.TrackBarLabel();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmColours));
            this.splPalette = new System.Windows.Forms.SplitContainer();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.pbColours = new System.Windows.Forms.PictureBox();
            this.tbLuminosity = new DevExpress.XtraEditors.TrackBarControl();
            this.pbPick = new System.Windows.Forms.PictureBox();
            this.pbCurrColour = new System.Windows.Forms.PictureBox();
            this.xtraTabPalettes = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageBold = new DevExpress.XtraTab.XtraTabPage();
            this.ctlColourListBold = new BrireLix.Spatial.Controls.ucColourList();
            this.xtraTabPageUnique = new DevExpress.XtraTab.XtraTabPage();
            this.ctlColourListUnique = new BrireLix.Spatial.Controls.ucColourList();
            this.tscMain = new System.Windows.Forms.ToolStripContainer();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResetColours = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertColourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteColourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyColourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteColourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splPalette)).BeginInit();
            this.splPalette.Panel1.SuspendLayout();
            this.splPalette.Panel2.SuspendLayout();
            this.splPalette.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbColours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbLuminosity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbLuminosity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCurrColour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabPalettes)).BeginInit();
            this.xtraTabPalettes.SuspendLayout();
            this.xtraTabPageBold.SuspendLayout();
            this.xtraTabPageUnique.SuspendLayout();
            this.tscMain.ContentPanel.SuspendLayout();
            this.tscMain.TopToolStripPanel.SuspendLayout();
            this.tscMain.SuspendLayout();
            this.menuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // splPalette
            // 
            this.splPalette.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splPalette.Location = new System.Drawing.Point(0, 0);
            this.splPalette.Name = "splPalette";
            // 
            // splPalette.Panel1
            // 
            this.splPalette.Panel1.Controls.Add(this.pnlLeft);
            // 
            // splPalette.Panel2
            // 
            this.splPalette.Panel2.Controls.Add(this.xtraTabPalettes);
            this.splPalette.Size = new System.Drawing.Size(825, 670);
            this.splPalette.SplitterDistance = 309;
            this.splPalette.TabIndex = 6;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.pbColours);
            this.pnlLeft.Controls.Add(this.tbLuminosity);
            this.pnlLeft.Controls.Add(this.pbPick);
            this.pnlLeft.Controls.Add(this.pbCurrColour);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(309, 670);
            this.pnlLeft.TabIndex = 4;
            // 
            // pbColours
            // 
            this.pbColours.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbColours.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbColours.Location = new System.Drawing.Point(0, 3);
            this.pbColours.Name = "pbColours";
            this.pbColours.Size = new System.Drawing.Size(306, 515);
            this.pbColours.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbColours.TabIndex = 0;
            this.pbColours.TabStop = false;
            this.pbColours.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbColours_MouseDown);
            this.pbColours.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbColours_MouseMove);
            // 
            // tbLuminosity
            // 
            this.tbLuminosity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLuminosity.EditValue = 70;
            this.tbLuminosity.Location = new System.Drawing.Point(3, 538);
            this.tbLuminosity.Name = "tbLuminosity";
            this.tbLuminosity.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.tbLuminosity.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            trackBarLabel1.Label = "0";
            trackBarLabel2.Label = "10";
            trackBarLabel2.Value = 10;
            trackBarLabel3.Label = "20";
            trackBarLabel3.Value = 20;
            trackBarLabel4.Label = "30";
            trackBarLabel4.Value = 30;
            trackBarLabel5.Label = "40";
            trackBarLabel5.Value = 40;
            trackBarLabel6.Label = "50";
            trackBarLabel6.Value = 50;
            trackBarLabel7.Label = "60";
            trackBarLabel7.Value = 60;
            trackBarLabel8.Label = "70";
            trackBarLabel8.Value = 70;
            trackBarLabel9.Label = "80";
            trackBarLabel9.Value = 80;
            trackBarLabel10.Label = "90";
            trackBarLabel10.Value = 90;
            trackBarLabel11.Label = "100";
            trackBarLabel11.Value = 100;
            this.tbLuminosity.Properties.Labels.AddRange(new DevExpress.XtraEditors.Repository.TrackBarLabel[] {
            trackBarLabel1,
            trackBarLabel2,
            trackBarLabel3,
            trackBarLabel4,
            trackBarLabel5,
            trackBarLabel6,
            trackBarLabel7,
            trackBarLabel8,
            trackBarLabel9,
            trackBarLabel10,
            trackBarLabel11});
            this.tbLuminosity.Properties.Maximum = 100;
            this.tbLuminosity.Properties.ShowLabels = true;
            this.tbLuminosity.Size = new System.Drawing.Size(205, 129);
            this.tbLuminosity.TabIndex = 1;
            this.tbLuminosity.Value = 70;
            this.tbLuminosity.EditValueChanged += new System.EventHandler(this.tbLuminosity_EditValueChanged);
            // 
            // pbPick
            // 
            this.pbPick.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbPick.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbPick.Image = global::BrireLix.Spatial.Controls.Properties.Resources.eye;
            this.pbPick.Location = new System.Drawing.Point(237, 627);
            this.pbPick.Name = "pbPick";
            this.pbPick.Size = new System.Drawing.Size(32, 31);
            this.pbPick.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbPick.TabIndex = 3;
            this.pbPick.TabStop = false;
            this.ttMain.SetToolTip(this.pbPick, "Drag from here to select any colour on the screen");
            this.pbPick.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPick_MouseDown);
            this.pbPick.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbPick_MouseMove);
            this.pbPick.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbPick_MouseUp);
            // 
            // pbCurrColour
            // 
            this.pbCurrColour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCurrColour.Location = new System.Drawing.Point(214, 538);
            this.pbCurrColour.Name = "pbCurrColour";
            this.pbCurrColour.Size = new System.Drawing.Size(81, 73);
            this.pbCurrColour.TabIndex = 2;
            this.pbCurrColour.TabStop = false;
            this.pbCurrColour.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbCurrColour_MouseDown);
            this.pbCurrColour.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbCurrColour_MouseMove);
            // 
            // xtraTabPalettes
            // 
            this.xtraTabPalettes.AllowDrop = true;
            serializableAppearanceObject1.Image = ((System.Drawing.Image)(resources.GetObject("serializableAppearanceObject1.Image")));
            serializableAppearanceObject1.Options.UseImage = true;
            this.xtraTabPalettes.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Grid/List", -1, true, true, editorButtonImageOptions1, serializableAppearanceObject1, "Toggle Grid/List display", null, null)});
            this.xtraTabPalettes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabPalettes.HeaderButtons = ((DevExpress.XtraTab.TabButtons)((DevExpress.XtraTab.TabButtons.Close | DevExpress.XtraTab.TabButtons.Default)));
            this.xtraTabPalettes.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
            this.xtraTabPalettes.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.xtraTabPalettes.Location = new System.Drawing.Point(0, 0);
            this.xtraTabPalettes.Name = "xtraTabPalettes";
            this.xtraTabPalettes.SelectedTabPage = this.xtraTabPageBold;
            this.xtraTabPalettes.Size = new System.Drawing.Size(512, 670);
            this.xtraTabPalettes.TabIndex = 1;
            this.xtraTabPalettes.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageBold,
            this.xtraTabPageUnique});
            this.xtraTabPalettes.Transition.AllowTransition = DevExpress.Utils.DefaultBoolean.True;
            this.xtraTabPalettes.CustomHeaderButtonClick += new DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler(this.xtraTabPalettes_CustomHeaderButtonClick);
            this.xtraTabPalettes.HeaderButtonClick += new DevExpress.XtraTab.ViewInfo.HeaderButtonEventHandler(this.xtraTabPalettes_HeaderButtonClick);
            this.xtraTabPalettes.DragDrop += new System.Windows.Forms.DragEventHandler(this.xtraTabPalettes_DragDrop);
            this.xtraTabPalettes.DragOver += new System.Windows.Forms.DragEventHandler(this.xtraTabPalettes_DragOver);
            this.xtraTabPalettes.MouseDown += new System.Windows.Forms.MouseEventHandler(this.xtraTabPalettes_MouseDown);
            this.xtraTabPalettes.MouseMove += new System.Windows.Forms.MouseEventHandler(this.xtraTabPalettes_MouseMove);
            // 
            // xtraTabPageBold
            // 
            this.xtraTabPageBold.Controls.Add(this.ctlColourListBold);
            this.xtraTabPageBold.Name = "xtraTabPageBold";
            this.xtraTabPageBold.Size = new System.Drawing.Size(413, 658);
            this.xtraTabPageBold.Tag = "";
            this.xtraTabPageBold.Text = "Bold";
            // 
            // ctlColourListBold
            // 
            this.ctlColourListBold.ActiveIndex = -1;
            this.ctlColourListBold.AllowDrop = true;
            this.ctlColourListBold.CellHeight = 32;
            this.ctlColourListBold.CellWidth = 32;
            this.ctlColourListBold.Colors = null;
            this.ctlColourListBold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlColourListBold.ItemPadding = 10;
            this.ctlColourListBold.Location = new System.Drawing.Point(0, 0);
            this.ctlColourListBold.Name = "ctlColourListBold";
            this.ctlColourListBold.Size = new System.Drawing.Size(413, 658);
            this.ctlColourListBold.TabIndex = 0;
            this.ctlColourListBold.Text = "ctlColourListBold";
            // 
            // xtraTabPageUnique
            // 
            this.xtraTabPageUnique.Controls.Add(this.ctlColourListUnique);
            this.xtraTabPageUnique.Name = "xtraTabPageUnique";
            this.xtraTabPageUnique.Size = new System.Drawing.Size(413, 660);
            this.xtraTabPageUnique.Tag = "";
            this.xtraTabPageUnique.Text = "Unique";
            // 
            // ctlColourListUnique
            // 
            this.ctlColourListUnique.ActiveIndex = -1;
            this.ctlColourListUnique.AllowDrop = true;
            this.ctlColourListUnique.CellHeight = 32;
            this.ctlColourListUnique.CellWidth = 32;
            this.ctlColourListUnique.Colors = null;
            this.ctlColourListUnique.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlColourListUnique.ItemPadding = 10;
            this.ctlColourListUnique.Location = new System.Drawing.Point(0, 0);
            this.ctlColourListUnique.Name = "ctlColourListUnique";
            this.ctlColourListUnique.Size = new System.Drawing.Size(413, 660);
            this.ctlColourListUnique.TabIndex = 0;
            this.ctlColourListUnique.Text = "ucColourList2";
            // 
            // tscMain
            // 
            // 
            // tscMain.ContentPanel
            // 
            this.tscMain.ContentPanel.AutoScroll = true;
            this.tscMain.ContentPanel.Controls.Add(this.splPalette);
            this.tscMain.ContentPanel.Size = new System.Drawing.Size(825, 670);
            this.tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tscMain.Location = new System.Drawing.Point(0, 0);
            this.tscMain.Name = "tscMain";
            this.tscMain.Size = new System.Drawing.Size(825, 712);
            this.tscMain.TabIndex = 7;
            this.tscMain.Text = "Main";
            // 
            // tscMain.TopToolStripPanel
            // 
            this.tscMain.TopToolStripPanel.Controls.Add(this.menuMain);
            // 
            // menuMain
            // 
            this.menuMain.Dock = System.Windows.Forms.DockStyle.None;
            this.menuMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(825, 42);
            this.menuMain.TabIndex = 0;
            this.menuMain.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.newToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.mnuResetColours,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(64, 38);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Open;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(268, 38);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SaveAs_16x16;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(268, 38);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.newFile;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(268, 38);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Edit;
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(268, 38);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // mnuResetColours
            // 
            this.mnuResetColours.Image = global::BrireLix.Spatial.Controls.Properties.Resources.refresh;
            this.mnuResetColours.Name = "mnuResetColours";
            this.mnuResetColours.Size = new System.Drawing.Size(268, 38);
            this.mnuResetColours.Text = "Reset Colours";
            this.mnuResetColours.ToolTipText = "Reset all coulors to the default colour set";
            this.mnuResetColours.Click += new System.EventHandler(this.mnuResetColours_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Close_16x16;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(268, 38);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertColourToolStripMenuItem,
            this.deleteColourToolStripMenuItem,
            this.copyColourToolStripMenuItem,
            this.pasteColourToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(67, 38);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // insertColourToolStripMenuItem
            // 
            this.insertColourToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Insert_16x16;
            this.insertColourToolStripMenuItem.Name = "insertColourToolStripMenuItem";
            this.insertColourToolStripMenuItem.Size = new System.Drawing.Size(330, 38);
            this.insertColourToolStripMenuItem.Text = "Insert Colour";
            this.insertColourToolStripMenuItem.Click += new System.EventHandler(this.insertColourToolStripMenuItem_Click);
            // 
            // deleteColourToolStripMenuItem
            // 
            this.deleteColourToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Cancel_16x16;
            this.deleteColourToolStripMenuItem.Name = "deleteColourToolStripMenuItem";
            this.deleteColourToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteColourToolStripMenuItem.Size = new System.Drawing.Size(330, 38);
            this.deleteColourToolStripMenuItem.Text = "Delete Colour";
            this.deleteColourToolStripMenuItem.Click += new System.EventHandler(this.deleteColourToolStripMenuItem_Click);
            // 
            // copyColourToolStripMenuItem
            // 
            this.copyColourToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Copy_16x16;
            this.copyColourToolStripMenuItem.Name = "copyColourToolStripMenuItem";
            this.copyColourToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyColourToolStripMenuItem.Size = new System.Drawing.Size(330, 38);
            this.copyColourToolStripMenuItem.Text = "Copy Colour";
            this.copyColourToolStripMenuItem.Click += new System.EventHandler(this.copyColourToolStripMenuItem_Click);
            // 
            // pasteColourToolStripMenuItem
            // 
            this.pasteColourToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Paste_16x16;
            this.pasteColourToolStripMenuItem.Name = "pasteColourToolStripMenuItem";
            this.pasteColourToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteColourToolStripMenuItem.Size = new System.Drawing.Size(330, 38);
            this.pasteColourToolStripMenuItem.Text = "Paste Colour";
            this.pasteColourToolStripMenuItem.Click += new System.EventHandler(this.pasteColourToolStripMenuItem_Click);
            // 
            // frmColours
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 712);
            this.Controls.Add(this.tscMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.Name = "frmColours";
            this.ShowInTaskbar = false;
            this.Text = "Colour Pallette";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmColours_FormClosing);
            this.Load += new System.EventHandler(this.frmColours_Load);
            this.splPalette.Panel1.ResumeLayout(false);
            this.splPalette.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splPalette)).EndInit();
            this.splPalette.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbColours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbLuminosity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbLuminosity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCurrColour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabPalettes)).EndInit();
            this.xtraTabPalettes.ResumeLayout(false);
            this.xtraTabPageBold.ResumeLayout(false);
            this.xtraTabPageUnique.ResumeLayout(false);
            this.tscMain.ContentPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.PerformLayout();
            this.tscMain.ResumeLayout(false);
            this.tscMain.PerformLayout();
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbColours;
        private DevExpress.XtraEditors.TrackBarControl tbLuminosity;
        private System.Windows.Forms.PictureBox pbCurrColour;
        private System.Windows.Forms.SplitContainer splPalette;
        private ucColourList ctlColourListBold;
        private ucColourList ctlColourListUnique;
        private System.Windows.Forms.ToolStripContainer tscMain;
        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private DevExpress.XtraTab.XtraTabControl xtraTabPalettes;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageBold;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageUnique;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertColourToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteColourToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyColourToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteColourToolStripMenuItem;
        private System.Windows.Forms.PictureBox pbPick;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.ToolStripMenuItem mnuResetColours;
        private System.Windows.Forms.Panel pnlLeft;
    }
}
