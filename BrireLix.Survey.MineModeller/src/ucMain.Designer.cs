using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;


namespace BrireLix.Survey.MineModeller
{
    partial class ucMain
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lbl;
        private ImageList imageList1;

        private ucPegJobs pegJobs1;
        private ucPegs peg1;

        private TabControl tabControlMain;        
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage5;
        private ucWorkplace ucWorkplace1;
        private ucPegGroups ucPegGroups1;
        private ucPegTypes ucPegTypes1;
        private System.Windows.Forms.ToolStripDropDownButton cmbGroups;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ToolStripSplitButton toolCancel;
        private XtraTabControl tcCentral;
        private XtraTabPage xtpPegDetails;
        private XtraTabPage xtpPegJobs;
        private XtraTabPage xtpOffsetJobs;
        private XtraTabPage funcTab;
        
        private ucOffsetJobs offsetJobs1;

        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton16;
        private System.Windows.Forms.ToolStripMenuItem projSelection;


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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMain));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripDropDownButton16 = new System.Windows.Forms.ToolStripDropDownButton();
            this.projSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolCancel = new System.Windows.Forms.ToolStripSplitButton();
            this.cmbGroups = new System.Windows.Forms.ToolStripDropDownButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pegJobs1 = new BrireLix.Survey.MineModeller.ucPegJobs();
            this.peg1 = new BrireLix.Survey.MineModeller.ucPegs();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ucPegGroups1 = new BrireLix.Survey.MineModeller.ucPegGroups();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ucPegTypes1 = new BrireLix.Survey.MineModeller.ucPegTypes();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.ucWorkplace1 = new BrireLix.Survey.MineModeller.ucWorkplace();
            this.tcCentral = new DevExpress.XtraTab.XtraTabControl();
            this.xtpPegDetails = new DevExpress.XtraTab.XtraTabPage();
            this.xtpPegJobs = new DevExpress.XtraTab.XtraTabPage();
            this.xtpOffsetJobs = new DevExpress.XtraTab.XtraTabPage();
            this.funcTab = new DevExpress.XtraTab.XtraTabPage();
            this.offsetJobs1 = new BrireLix.Survey.MineModeller.ucOffsetJobs();
            this.statusStrip1.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcCentral)).BeginInit();
            this.tcCentral.SuspendLayout();
            this.xtpPegDetails.SuspendLayout();
            this.xtpPegJobs.SuspendLayout();
            this.xtpOffsetJobs.SuspendLayout();
            this.funcTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbl,
            this.toolStripDropDownButton16,
            this.progressBar,
            this.toolCancel,
            this.cmbGroups});
            this.statusStrip1.Location = new System.Drawing.Point(0, 418);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(708, 38);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lbl
            // 
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(517, 33);
            this.lbl.Spring = true;
            this.lbl.Text = "Ready";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripDropDownButton16
            // 
            this.toolStripDropDownButton16.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.projSelection});
            this.toolStripDropDownButton16.Name = "toolStripDropDownButton16";
            this.toolStripDropDownButton16.Size = new System.Drawing.Size(74, 36);
            this.toolStripDropDownButton16.Text = "Proj:";
            this.toolStripDropDownButton16.ToolTipText = "Peg Groups loaded";
            // 
            // projSelection
            // 
            this.projSelection.Name = "projSelection";
            this.projSelection.Size = new System.Drawing.Size(147, 22);
            this.projSelection.Text = "Set Projection";
            this.projSelection.ToolTipText = "Selects a grid projection";
            this.projSelection.Click += new System.EventHandler(this.proj_Click);
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 32);
            this.progressBar.Visible = false;
            // 
            // toolCancel
            // 
            this.toolCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolCancel.DropDownButtonWidth = 0;
            this.toolCancel.Image = (System.Drawing.Image)ImageResources.GetBitmap80();
            this.toolCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolCancel.Name = "toolCancel";
            this.toolCancel.Size = new System.Drawing.Size(37, 36);
            this.toolCancel.Text = "Cancel";
            this.toolCancel.ButtonClick += new System.EventHandler(this.btnCancel_Click);
            // 
            // cmbGroups
            // 
            this.cmbGroups.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cmbGroups.Image = ((System.Drawing.Image)(resources.GetObject("cmbGroups.Image")));
            this.cmbGroups.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmbGroups.Name = "cmbGroups";
            this.cmbGroups.Size = new System.Drawing.Size(65, 36);
            this.cmbGroups.Text = "unknown";
            this.cmbGroups.ToolTipText = "List of peg groups loaded for editing";
            this.cmbGroups.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmbGroup_SelectedChange);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            // 
            // pegJobs1
            // 
            this.pegJobs1.Data = null;
            this.pegJobs1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pegJobs1.Location = new System.Drawing.Point(0, 0);
            this.pegJobs1.Margin = new System.Windows.Forms.Padding(6);
            this.pegJobs1.Name = "pegJobs1";
            this.pegJobs1.Size = new System.Drawing.Size(706, 393);
            this.pegJobs1.TabIndex = 0;
            // 
            // peg1
            // 
            this.peg1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.peg1.Data = null;
            this.peg1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peg1.Location = new System.Drawing.Point(0, 0);
            this.peg1.Margin = new System.Windows.Forms.Padding(6);
            this.peg1.Name = "peg1";
            this.peg1.Size = new System.Drawing.Size(706, 393);
            this.peg1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(122, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(107, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancelEdit_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(6, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(110, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Load Settings";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlMain.Controls.Add(this.tabPage1);
            this.tabControlMain.Controls.Add(this.tabPage2);
            this.tabControlMain.Controls.Add(this.tabPage5);
            this.tabControlMain.Location = new System.Drawing.Point(6, 32);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(693, 339);
            this.tabControlMain.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.ucPegGroups1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(685, 313);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Peg Groups";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // ucPegGroups1
            // 
            this.ucPegGroups1.AllowEdits = false;
            this.ucPegGroups1.Data = null;
            this.ucPegGroups1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPegGroups1.Location = new System.Drawing.Point(3, 3);
            this.ucPegGroups1.Margin = new System.Windows.Forms.Padding(6);
            this.ucPegGroups1.Name = "ucPegGroups1";
            this.ucPegGroups1.Size = new System.Drawing.Size(679, 307);
            this.ucPegGroups1.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.ucPegTypes1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(685, 313);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Peg Types";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ucPegTypes1
            // 
            this.ucPegTypes1.AllowEdits = false;
            this.ucPegTypes1.Data = null;
            this.ucPegTypes1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPegTypes1.Location = new System.Drawing.Point(3, 3);
            this.ucPegTypes1.Margin = new System.Windows.Forms.Padding(6);
            this.ucPegTypes1.Name = "ucPegTypes1";
            this.ucPegTypes1.Size = new System.Drawing.Size(679, 307);
            this.ucPegTypes1.TabIndex = 0;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.ucWorkplace1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(685, 313);
            this.tabPage5.TabIndex = 3;
            this.tabPage5.Text = "Workplaces";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // ucWorkplace1
            // 
            this.ucWorkplace1.AllowEdits = false;
            this.ucWorkplace1.Data = null;
            this.ucWorkplace1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucWorkplace1.Location = new System.Drawing.Point(0, 0);
            this.ucWorkplace1.Margin = new System.Windows.Forms.Padding(6);
            this.ucWorkplace1.Name = "ucWorkplace1";
            this.ucWorkplace1.Size = new System.Drawing.Size(685, 313);
            this.ucWorkplace1.TabIndex = 0;
            // 
            // tcCentral
            // 
            this.tcCentral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcCentral.Location = new System.Drawing.Point(0, 0);
            this.tcCentral.Name = "xtraTabControl1";
            this.tcCentral.SelectedTabPage = this.xtpPegDetails;
            this.tcCentral.Size = new System.Drawing.Size(708, 418);
            this.tcCentral.TabIndex = 3;
            this.tcCentral.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpPegDetails,
            this.xtpPegJobs,
            this.xtpOffsetJobs,
            this.funcTab});
            // 
            // xtpPegDetails
            // 
            this.xtpPegDetails.Appearance.PageClient.BackColor = System.Drawing.Color.Maroon;
            this.xtpPegDetails.Appearance.PageClient.Options.UseBackColor = true;
            this.xtpPegDetails.Controls.Add(this.peg1);
            this.xtpPegDetails.Name = "xtpPegDetails";
            this.xtpPegDetails.Size = new System.Drawing.Size(706, 393);
            this.xtpPegDetails.Text = "Peg Details";
            // 
            // xtpPegJobs
            // 
            this.xtpPegJobs.Controls.Add(this.pegJobs1);
            this.xtpPegJobs.Name = "xtpPegJobs";
            this.xtpPegJobs.Size = new System.Drawing.Size(706, 393);
            this.xtpPegJobs.Text = "Pegging Jobs";
            // 
            // xtpOffsetJobs
            // 
            this.xtpOffsetJobs.Controls.Add(this.offsetJobs1);
            this.xtpOffsetJobs.Name = "xtpOffsetJobs";
            this.xtpOffsetJobs.Size = new System.Drawing.Size(706, 393);
            this.xtpOffsetJobs.Text = "Offsetting Jobs";
            // 
            // funcTab
            // 
            this.funcTab.Controls.Add(this.btnCancel);
            this.funcTab.Controls.Add(this.tabControlMain);
            this.funcTab.Controls.Add(this.btnSave);
            this.funcTab.Name = "funcTab";
            this.funcTab.Size = new System.Drawing.Size(706, 393);
            this.funcTab.Text = "Functions";
            // 
            // offsetJobs1
            // 
            this.offsetJobs1.Data = null;
            this.offsetJobs1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.offsetJobs1.Location = new System.Drawing.Point(0, 0);
            this.offsetJobs1.Name = "offsetJobs1";
            this.offsetJobs1.Size = new System.Drawing.Size(706, 393);
            this.offsetJobs1.TabIndex = 0;
            // 
            // ucMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tcCentral);
            this.Controls.Add(this.statusStrip1);
            this.Name = "ucMain";
            this.Size = new System.Drawing.Size(708, 456);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControlMain.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tcCentral)).EndInit();
            this.tcCentral.ResumeLayout(false);
            this.xtpPegDetails.ResumeLayout(false);
            this.xtpPegJobs.ResumeLayout(false);
            this.xtpOffsetJobs.ResumeLayout(false);
            this.funcTab.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
