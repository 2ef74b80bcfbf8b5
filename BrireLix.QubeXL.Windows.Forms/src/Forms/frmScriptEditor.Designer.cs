using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Veldevik.Editor;
using BrireLix.QubeXL.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public class frmScriptEditor : RibbonForm
    {
        private SyntaxEdit syntaxEdit1;
        private string[] inserts;
        private System.Windows.Forms.Control prevParent;
        private System.Windows.Forms.DockStyle prevDock;
        private System.Windows.Forms.RichTextBoxScrollBars prevScrollBars;

        private System.ComponentModel.IContainer components = null;
        private RibbonControl ribbonControl1;
        private RibbonPage ribbonPage1;
        private RibbonPageGroup ribbonPageGroup1;
        private RibbonStatusBar ribbonStatusBar1;
        private BarButtonItem barButtonExport;
        private BarButtonItem barButtonImport;
        private BarButtonItem barButtonCopy;
        private BarButtonItem barButtonPaste;
        private BarButtonItem barButtonCut;
        private RibbonPageGroup ribbonPageGroup2;
        private BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;

        public frmScriptEditor(SyntaxEdit se)
        {
            InitializeComponent();
            SyntaxEdit = se;

        }

        public string[] Inserts
        {
            get => inserts;
            set
            {
                inserts = value;
                repositoryItemLookUpEdit1.DataSource = value;
            }
        }

        public SyntaxEdit SyntaxEdit
        {
            get { return syntaxEdit1; }
            set
            {
                syntaxEdit1 = value;
                if(syntaxEdit1 != null)
                {
                    prevParent = syntaxEdit1.Parent;
                    prevDock = syntaxEdit1.Dock;
                    prevScrollBars = syntaxEdit1.Scrolling.ScrollBars;
                    syntaxEdit1.Parent = this;
                    syntaxEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
                    syntaxEdit1.Scrolling.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
                    syntaxEdit1.BringToFront();
                }
            }
        }

        private void FrmScriptEditor_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (syntaxEdit1 != null)
            {
                syntaxEdit1.Dock = prevDock;
                syntaxEdit1.Parent = prevParent;
                syntaxEdit1.Scrolling.ScrollBars = prevScrollBars;
            }
        }
        private void BarButtonExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if( syntaxEdit1 is null) return;
            var saveDialog = new System.Windows.Forms.SaveFileDialog
            {
                Title = "Export File",
                DefaultExt = ".ts",
                Filter = "Script Files (*.ts)|*.ts|Alt Files (*.ts1)| *.ts1"
            };
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                syntaxEdit1.SaveFile(saveDialog.FileName, new System.Text.UTF8Encoding(false));
            }

        }

        private void BarButtonImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (syntaxEdit1 is null) return;
            var openDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Import File",
                DefaultExt = ".ts",
                Filter = "Script Files (*.ts)|*.ts|Alt Files (*.ts1)| *.ts1"
            };
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                syntaxEdit1.LoadFile(openDialog.FileName);
            }

        }


        private void BarButtonCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (syntaxEdit1 is null) return;
            syntaxEdit1.Selection.Copy();
        }

        private void BarButtonPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (syntaxEdit1 is null) return;
            syntaxEdit1.Selection.Paste();
        }

        private void BarButtonCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (syntaxEdit1 is null) return;
            syntaxEdit1.Selection.Cut();

        }


        private void FrmScriptEditor_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {

            var wp = new WindowPosition(this);
            Properties.Settings.Default.LastScriptWindowPosition = wp.ToString();
            Properties.Settings.Default.Save();
        }

        private void FrmScriptEditor_Load(object sender, EventArgs e)
        {
            if(!string.IsNullOrWhiteSpace(Properties.Settings.Default.LastScriptWindowPosition))
            {
                var wp = new WindowPosition(Properties.Settings.Default.LastScriptWindowPosition);
                wp.Apply(this);
            }
        }

        private void RepositoryItemLookUpEdit1_EditValueChanged(object sender, EventArgs e)
        {
            syntaxEdit1.Selection.SelectedText = barEditItem1.EditValue?.ToString() ?? string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScriptEditor));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            this.ribbonControl1 = new RibbonControl();
            this.barButtonExport = new BarButtonItem();
            this.barButtonImport = new BarButtonItem();
            this.barButtonCopy = new BarButtonItem();
            this.barButtonPaste = new BarButtonItem();
            this.barButtonCut = new BarButtonItem();
            this.barEditItem1 = new BarEditItem();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.ribbonPage1 = new RibbonPage();
            this.ribbonPageGroup1 = new RibbonPageGroup();
            this.ribbonPageGroup2 = new RibbonPageGroup();
            this.ribbonStatusBar1 = new RibbonStatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(75, 76, 75, 76);
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.Items.AddRange(new BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.ribbonControl1.SearchEditItem,
            this.barButtonExport,
            this.barButtonImport,
            this.barButtonCopy,
            this.barButtonPaste,
            this.barButtonCut,
            this.barEditItem1});
            this.ribbonControl1.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl1.Margin = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.ribbonControl1.MaxItemId = 7;
            this.ribbonControl1.Name = ResourceStrings.fu(-550220711);
            this.ribbonControl1.OptionsMenuMinWidth = 825;
            this.ribbonControl1.Pages.AddRange(new RibbonPage[] {
            this.ribbonPage1});
            this.ribbonControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemLookUpEdit1});
            this.ribbonControl1.Size = new System.Drawing.Size(2208, 384);
            this.ribbonControl1.StatusBar = this.ribbonStatusBar1;
            // 
            // barButtonExport
            // 
            this.barButtonExport.Caption = ResourceStrings.fu(-550168432);
            this.barButtonExport.Id = 1;
            this.barButtonExport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550168435))));
            this.barButtonExport.Name = ResourceStrings.fu(-550168218);
            toolTipItem1.Text = ResourceStrings.fu(-550168235);
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonExport.SuperTip = superToolTip1;
            this.barButtonExport.ItemClick += new ItemClickEventHandler(this.BarButtonExport_ItemClick);
            // 
            // barButtonImport
            // 
            this.barButtonImport.Caption = ResourceStrings.fu(-550168266);
            this.barButtonImport.Id = 2;
            this.barButtonImport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550221738))));
            this.barButtonImport.Name = ResourceStrings.fu(-550221777);
            this.barButtonImport.ItemClick += new ItemClickEventHandler(this.BarButtonImport_ItemClick);
            // 
            // barButtonCopy
            // 
            this.barButtonCopy.Caption = ResourceStrings.fu(-550217597);
            this.barButtonCopy.Id = 3;
            this.barButtonCopy.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550168283))));
            this.barButtonCopy.Name = ResourceStrings.fu(-550168066);
            this.barButtonCopy.ItemClick += new ItemClickEventHandler(this.BarButtonCopy_ItemClick);
            // 
            // barButtonPaste
            // 
            this.barButtonPaste.Caption = ResourceStrings.fu(-550217370);
            this.barButtonPaste.Id = 4;
            this.barButtonPaste.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550168083))));
            this.barButtonPaste.Name = ResourceStrings.fu(-550168123);
            this.barButtonPaste.ItemClick += new ItemClickEventHandler(this.BarButtonPaste_ItemClick);
            // 
            // barButtonCut
            // 
            this.barButtonCut.Caption = ResourceStrings.fu(-550168149);
            this.barButtonCut.Id = 5;
            this.barButtonCut.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550168159))));
            this.barButtonCut.Name = ResourceStrings.fu(-550173061);
            this.barButtonCut.ItemClick += new ItemClickEventHandler(this.BarButtonCut_ItemClick);
            // 
            // barEditItem1
            // 
            this.barEditItem1.AutoFillWidthInMenu = DevExpress.Utils.DefaultBoolean.True;
            this.barEditItem1.Caption = ResourceStrings.fu(-550173077);
            this.barEditItem1.Edit = this.repositoryItemLookUpEdit1;
            this.barEditItem1.Id = 6;
            this.barEditItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550173089))));
            this.barEditItem1.Name = ResourceStrings.fu(-550173149);
            this.barEditItem1.EditValueChanged += new System.EventHandler(this.RepositoryItemLookUpEdit1_EditValueChanged);
            // 
            // repositoryItemLookUpEdit1
            // 
            this.repositoryItemLookUpEdit1.AutoHeight = false;
            this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEdit1.Name = ResourceStrings.fu(-550173171);
            this.repositoryItemLookUpEdit1.NullText = string.Empty;
            this.repositoryItemLookUpEdit1.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.StartsWith;
            this.repositoryItemLookUpEdit1.PopupWidthMode = DevExpress.XtraEditors.PopupWidthMode.ContentWidth;
            this.repositoryItemLookUpEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup2});
            this.ribbonPage1.Name = ResourceStrings.fu(-550172942);
            this.ribbonPage1.Text = ResourceStrings.fu(-550196925);
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonExport);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonImport);
            this.ribbonPageGroup1.Name = ResourceStrings.fu(-550172960);
            this.ribbonPageGroup1.Text = ResourceStrings.fu(-550190242);
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonCopy);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonPaste);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonCut);
            this.ribbonPageGroup2.ItemLinks.Add(this.barEditItem1);
            this.ribbonPageGroup2.Name = ResourceStrings.fu(-550172981);
            this.ribbonPageGroup2.Text = ResourceStrings.fu(-550172996);
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 1080);
            this.ribbonStatusBar1.Margin = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.ribbonStatusBar1.Name = ResourceStrings.fu(-550214752);
            this.ribbonStatusBar1.Ribbon = this.ribbonControl1;
            this.ribbonStatusBar1.Size = new System.Drawing.Size(2208, 60);
            // 
            // frmScriptEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(15F, 33F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2208, 1140);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.ribbonControl1);
            this.IconOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject(ResourceStrings.fu(-550173015))));
            this.Margin = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.Name = ResourceStrings.fu(-550173050);
            this.Ribbon = this.ribbonControl1;
            this.StatusBar = this.ribbonStatusBar1;
            this.Text = ResourceStrings.fu(-550172824);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmScriptEditor_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmScriptEditor_FormClosed);
            this.Load += new System.EventHandler(this.FrmScriptEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    };
};
