/*
 * Offers the scene manager's layers in a drop-down list and raises SelectedLayerChanged when the
 * user picks a different one. Two check items on the context menu narrow the list to layers with
 * Data and to non-background layers. Setting Manager, toggling either check or choosing the
 * refresh item all rebuild the list through Reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucLayerChoices : UserControl
    {
        SceneManager mManager;
        EventHandler mSelectedLayerChanged;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbLayers;
        private System.Windows.Forms.ContextMenuStrip OptionsMenu;
        private System.Windows.Forms.ToolStripMenuItem cmiOnlyShowDataLayers;
        private System.Windows.Forms.ToolStripMenuItem cmiOnlyShowNonBackground;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cmiRefreshLayerList;

        public ucLayerChoices()
        {
            InitializeComponent(); //Must be before anything else

            // Each setter changes the check state, which fires its CheckedChanged handler and so
            // Reload; with no manager set yet, this only clears the list.
            ExcludeBackground = true;
            OnlyWithData = true;
        }


        /// <summary>
        /// Backed by the menu item's check state, so code and the user's menu clicks change the
        /// same flag.
        /// </summary>
        public bool OnlyWithData
        {
            get { return cmiOnlyShowDataLayers.Checked; }
            set { cmiOnlyShowDataLayers.Checked = value; }
        }

        public bool ExcludeBackground
        {
            get { return cmiOnlyShowNonBackground.Checked; }
            set { cmiOnlyShowNonBackground.Checked = value; }
        }

        /// <summary>
        /// Builds a new list on every call from the manager's layer set. For example, with
        /// OnlyWithData true and ExcludeBackground false, layers with non-null Data are kept and
        /// background layers are not excluded.
        /// </summary>
        public void Reload()
        {
            if (mManager == null)
            {
                cbLayers.DataSource = null;
                return;
            }
            // Dirty the DataSource to get it to rebind
            cbLayers.DataSource = null;

            // Restrict the list to those layers with the Data (DataTable) property set
            List<Layer> layers = new List<Layer>(mManager.LayerSet.FilterItemsPlusDescendentsReverse(l => (OnlyWithData ? l.Data != null : true) && (ExcludeBackground ? !l.IsBackgroundLayer : true), l => ExcludeBackground ? !l.IsBackgroundLayer : true));

            // DisplayMember is set before DataSource so the bound items are shown by Description.
            cbLayers.DisplayMember = nameof(Layer.Description);
            cbLayers.DataSource = layers;
        }

        private void cmiOnlyShowDataLayers_CheckedChanged(object sender, EventArgs e)
        {
            Reload();
        }

        private void cmiOnlyShowNonBackground_CheckedChanged(object sender, EventArgs e)
        {
            Reload();
        }

        public SceneManager Manager
        {
            get { return mManager; }
            set
            {
                mManager = value;
                Reload();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the list is empty.
        /// </summary>
        public Layer SelectedLayer
        {
            get { return cbLayers.SelectedItem as Layer; }
            set { cbLayers.SelectedItem = value; }
        }

        /// <summary>
        /// Custom accessors keep the handlers in mSelectedLayerChanged, which the combo handler
        /// invokes.
        /// </summary>
        public event EventHandler SelectedLayerChanged
        {
            add { mSelectedLayerChanged += value; }
            remove { mSelectedLayerChanged -= value; }
        }
        private void cbLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender is this control, not the inner combo box.
            if (mSelectedLayerChanged != null) mSelectedLayerChanged(this, EventArgs.Empty);
        }

        private void cmiRefreshLayerList_Click(object sender, EventArgs e)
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
            this.cbLayers = new System.Windows.Forms.ComboBox();
            this.OptionsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiOnlyShowDataLayers = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiOnlyShowNonBackground = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiRefreshLayerList = new System.Windows.Forms.ToolStripMenuItem();
            this.OptionsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbLayers
            // 
            this.cbLayers.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbLayers.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbLayers.ContextMenuStrip = this.OptionsMenu;
            this.cbLayers.DisplayMember = "Description";
            this.cbLayers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbLayers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLayers.FormattingEnabled = true;
            this.cbLayers.Location = new System.Drawing.Point(0, 0);
            this.cbLayers.MaxDropDownItems = 16;
            this.cbLayers.Name = StringTable.alp(-136067510);
            this.cbLayers.Size = new System.Drawing.Size(444, 21);
            this.cbLayers.TabIndex = 0;
            this.cbLayers.SelectedIndexChanged += new System.EventHandler(this.cbLayers_SelectedIndexChanged);
            // 
            // OptionsMenu
            // 
            this.OptionsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiOnlyShowDataLayers,
            this.cmiOnlyShowNonBackground,
            this.toolStripSeparator1,
            this.cmiRefreshLayerList});
            this.OptionsMenu.Name = StringTable.alp(-136067494);
            this.OptionsMenu.Size = new System.Drawing.Size(215, 76);
            // 
            // cmiOnlyShowDataLayers
            // 
            this.cmiOnlyShowDataLayers.CheckOnClick = true;
            this.cmiOnlyShowDataLayers.Name = StringTable.alp(-136067478);
            this.cmiOnlyShowDataLayers.Size = new System.Drawing.Size(214, 22);
            this.cmiOnlyShowDataLayers.Text = StringTable.alp(-136067456);
            this.cmiOnlyShowDataLayers.ToolTipText = StringTable.alp(-136067431);
            this.cmiOnlyShowDataLayers.CheckedChanged += new System.EventHandler(this.cmiOnlyShowDataLayers_CheckedChanged);
            // 
            // cmiOnlyShowNonBackground
            // 
            this.cmiOnlyShowNonBackground.CheckOnClick = true;
            this.cmiOnlyShowNonBackground.Name = StringTable.alp(-136067400);
            this.cmiOnlyShowNonBackground.Size = new System.Drawing.Size(214, 22);
            this.cmiOnlyShowNonBackground.Text = StringTable.alp(-136067367);
            this.cmiOnlyShowNonBackground.CheckedChanged += new System.EventHandler(this.cmiOnlyShowNonBackground_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringTable.alp(-136061763);
            this.toolStripSeparator1.Size = new System.Drawing.Size(211, 6);
            // 
            // cmiRefreshLayerList
            // 
            this.cmiRefreshLayerList.Name = StringTable.alp(-136067335);
            this.cmiRefreshLayerList.Size = new System.Drawing.Size(214, 22);
            this.cmiRefreshLayerList.Text = StringTable.alp(-136067820);
            this.cmiRefreshLayerList.Click += new System.EventHandler(this.cmiRefreshLayerList_Click);
            // 
            // ucLayerChoices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbLayers);
            this.Name = StringTable.alp(-136067814);
            this.Size = new System.Drawing.Size(444, 21);
            this.OptionsMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
