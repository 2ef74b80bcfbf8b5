/*
 * Offers the scene's layers in a drop-down list, filtered by two checkable context-menu options:
 * only layers with data, and excluding background layers. Assigning Manager, toggling either
 * option or choosing Refresh rebuilds the list through Reload. A change of selection is passed on
 * to the host as SelectedLayerChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucLayerChoices : UserControl
    {
        private SceneManager _Manager;
        private System.ComponentModel.IContainer components;
        private ComboBox cmbLayers;
        private ContextMenuStrip ctxLayers;
        private ToolStripMenuItem mnuItemWithData;
        private ToolStripMenuItem mnuItemExcludeBackground;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuItemRefresh;

        public ucLayerChoices()
        {
            InitializeComponent();
            // Setting these Checked values fires their CheckedChanged handlers. Because Manager is
            // still null at this point, Reload only clears the list.
            ExcludeBackground = true;
            OnlyWithData = true;
        }

        public bool OnlyWithData
        {
            get { return mnuItemWithData.Checked; }
            set { mnuItemWithData.Checked = value; }
        }

        public bool ExcludeBackground
        {
            get { return mnuItemExcludeBackground.Checked; }
            set { mnuItemExcludeBackground.Checked = value; }
        }

        public void Reload()
        {
            if (_Manager == null)
            {
                cmbLayers.DataSource = null;
                return;
            }
            // The data source is cleared before it is rebuilt, so the list never shows layers from
            // an earlier filter.
            cmbLayers.DataSource = null;
            // The first predicate applies both options. The second applies only the background
            // rule, so the "with data" choice never affects it.
            List<Layer> LayerList = new List<Layer>(_Manager.LayerSet.FilterItemsPlusDescendentsReverse(L => ((OnlyWithData) ? (L.Data != null) : true) && ((ExcludeBackground) ? (!L.IsBackgroundLayer) : true), L => (ExcludeBackground) ? (!L.IsBackgroundLayer) : true ));
            cmbLayers.DisplayMember = "IndentedDescription";
            // Assigning a new data source can change the selection, which is then reported through
            // SelectedLayerChanged.
            cmbLayers.DataSource = LayerList;
        }

        public SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;
                Reload();
            }
        }

        private void mnuItemExcludeBackground_CheckedChanged(object sender, EventArgs e)
        {
            Reload();
        }

        private void mnuItemWithData_CheckedChanged(object sender, EventArgs e)
        {
            Reload();
        }

        public Layer SelectedLayer
        {
            get { return cmbLayers.SelectedItem as Layer; }
            set { cmbLayers.SelectedItem = value; }
        }

        public event EventHandler SelectedLayerChanged;

        private void cmbLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedLayerChanged != null)
                SelectedLayerChanged(this, EventArgs.Empty);
        }

        private void mnuItemRefresh_Click(object sender, EventArgs e)
        {
            Reload();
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
            this.components = new System.ComponentModel.Container();
            this.cmbLayers = new ComboBox();
            this.ctxLayers = new ContextMenuStrip(this.components);
            this.mnuItemWithData = new ToolStripMenuItem();
            this.mnuItemExcludeBackground = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.mnuItemRefresh = new ToolStripMenuItem();
            this.ctxLayers.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbLayers
            // 
            this.cmbLayers.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.cmbLayers.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbLayers.ContextMenuStrip = this.ctxLayers;
            this.cmbLayers.DisplayMember = "IndentedDescription";
            this.cmbLayers.Dock = DockStyle.Fill;
            this.cmbLayers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLayers.FormattingEnabled = true;
            this.cmbLayers.Location = new Point(0, 0);
            this.cmbLayers.MaxDropDownItems = 16;
            this.cmbLayers.Name = "cmbLayers";
            this.cmbLayers.Size = new Size(444, 21);
            this.cmbLayers.TabIndex = 0;
            this.cmbLayers.SelectedIndexChanged += new System.EventHandler(this.cmbLayers_SelectedIndexChanged);
            // 
            // ctxLayers
            // 
            this.ctxLayers.Items.AddRange(new ToolStripItem[] {
            this.mnuItemWithData,
            this.mnuItemExcludeBackground,
            this.toolStripSeparator1,
            this.mnuItemRefresh});
            this.ctxLayers.Name = "ctxLayers";
            this.ctxLayers.Size = new Size(215, 76);
            // 
            // mnuItemWithData
            // 
            this.mnuItemWithData.CheckOnClick = true;
            this.mnuItemWithData.Name = "mnuItemWithData";
            this.mnuItemWithData.Size = new Size(214, 22);
            this.mnuItemWithData.Text = "Layers with data";
            this.mnuItemWithData.ToolTipText = "Show only layers with data";
            this.mnuItemWithData.CheckedChanged += new System.EventHandler(this.mnuItemWithData_CheckedChanged);
            // 
            // mnuItemExcludeBackground
            // 
            this.mnuItemExcludeBackground.CheckOnClick = true;
            this.mnuItemExcludeBackground.Name = "mnuItemExcludeBackground";
            this.mnuItemExcludeBackground.Size = new Size(214, 22);
            this.mnuItemExcludeBackground.Text = "Exclude background layers";
            this.mnuItemExcludeBackground.CheckedChanged += new System.EventHandler(this.mnuItemExcludeBackground_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(211, 6);
            // 
            // mnuItemRefresh
            // 
            this.mnuItemRefresh.Name = "mnuItemRefresh";
            this.mnuItemRefresh.Size = new Size(214, 22);
            this.mnuItemRefresh.Text = "Refresh";
            this.mnuItemRefresh.Click += new System.EventHandler(this.mnuItemRefresh_Click);
            // 
            // ucLayerChoices
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cmbLayers);
            this.Name = "ucLayerChoices";
            this.Size = new Size(444, 21);
            this.ctxLayers.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
