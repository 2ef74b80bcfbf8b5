using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace BrireLix.Spatial.Controls
{
	/// <summary>
	/// Hosts a ucProjection editor and feeds it a layer's known projections and a name lookup; with
	/// no ContextLayer set, lookups return null and the known list stays empty.
	/// </summary>
	public class ucLayerProjection : UserControl
	{
		private Layer mLayer;// Reference to the mLayer whos projection we are editing
		private System.ComponentModel.IContainer components;
		private ucProjection ucProjection1;
		private System.Windows.Forms.Panel pnlButtons;
		private SimpleButton ccpBrowseProjections;
		private ComboBox cboExistingProjections;
		private Label label1;
		private SimpleButton ccpApply;

		public ucLayerProjection()
		{
			InitializeComponent();
			// Wired once here so every lookup from the inner editor goes through the current
			// mLayer, even when ContextLayer is changed later.
			ucProjection1.OnLookupProjection += LookupProjection;			
		}

		/// <summary>
		/// Handler to lookup a projection from a name or SRSID
		/// </summary>
		/// <param name="pName">Name or SRSID of the projection to lookup</param>
		/// <returns>WKT of the projection definition</returns>
		private string LookupProjection(string pName)
		{
			if (mLayer == null)
			{
				return null;
			}else			
				return mLayer.LookupProjection(pName);
			
		}

		public string ProjectionWKT
		{
			get
			{
				return ucProjection1.ProjectionWKT;
			}// get
			set
			{
				ucProjection1.ProjectionWKT = value;
			}// set
		}// ProjectionWKT

		public int SRID
		{
			get
			{
				return ucProjection1.SRID;
			}// get
			set
			{
				ucProjection1.SRID = value;
			}// set
		}// SRID

		/// <summary>
		/// The mLayer whos projection is being edited
		/// </summary>
		public Layer ContextLayer
		{
			get {return mLayer;}//get
			// Replacing the layer clears the known list first, so items from an earlier layer
			// never remain; setting null leaves it empty.
			set {mLayer = value;
				cboExistingProjections.Items.Clear();
				
				if(mLayer != null)
				{
					foreach(string projection in mLayer.ContextProjections)
					{
						cboExistingProjections.Items.Add(projection);
					}// next projection
				}// not null
			}// set
		}// ContextLayer

		/// <summary>
		/// Handles the button click to apply the selected known projection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is picked, including straight after ContextLayer
			// clears the list, so Apply then changes nothing.
			if (cboExistingProjections.SelectedIndex != -1)
			{
				// The picked entry is copied as text straight into ProjectionWKT, so each
				// ContextProjections entry must already be a projection definition.
				ucProjection1.ProjectionWKT = cboExistingProjections.SelectedItem.ToString();
			}// Projection selected?
		}// btnApply_Click

		/// <summary>
		/// Opens a dialog to allow selection of a projection from the global list
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// The dialog needs a layer to list projections for, and its title uses
			// mLayer.Description.
			if (mLayer == null)
				return;

			frmLayerProjections ofrmLayerProjections = new frmLayerProjections();
			ofrmLayerProjections.Layer = mLayer;
			ofrmLayerProjections.Text = "Select a layer projection for this " + mLayer.Description;
			ofrmLayerProjections.ShowDialog(this);
			ofrmLayerProjections.Dispose();
		}// btnBrowse_Click

		/// <summary>
		/// Handles the selected index changed event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CboExistingProjectionsSelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetApplyEnabled();
		}// CboExistingProjectionsSelectedIndexChanged

		/// <summary>
		/// Enables the buttons according to the current selection and layer
		/// </summary>
		private void SetApplyEnabled()
		{
			ccpApply.Enabled = cboExistingProjections.SelectedIndex != -1;
			// This runs only on a selection change, so Browse is enabled or disabled by the layer
			// as it stood at that moment.
			ccpBrowseProjections.Enabled = mLayer != null;
		}// SetApplyEnabled

		/// <summary>
		/// Disposal
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}// Dispose

		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.ccpApply = new DevExpress.XtraEditors.SimpleButton();
            this.cboExistingProjections = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ccpBrowseProjections = new DevExpress.XtraEditors.SimpleButton();
            this.ucProjection1 = new BrireLix.Spatial.Controls.ucProjection();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.ccpApply);
            this.pnlButtons.Controls.Add(this.cboExistingProjections);
            this.pnlButtons.Controls.Add(this.label1);
            this.pnlButtons.Controls.Add(this.ccpBrowseProjections);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 456);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(644, 71);
            this.pnlButtons.TabIndex = 1;
            // 
            // ccpApply
            // 
            this.ccpApply.Location = new System.Drawing.Point(275, 4);
            this.ccpApply.Name = "ccpApply";
            this.ccpApply.Size = new System.Drawing.Size(53, 23);
            this.ccpApply.TabIndex = 2;
            this.ccpApply.Text = "Apply";
            this.ccpApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // cboExistingProjections
            // 
            this.cboExistingProjections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExistingProjections.FormattingEnabled = true;
            this.cboExistingProjections.Location = new System.Drawing.Point(148, 6);
            this.cboExistingProjections.Name = "cboExistingProjections";
            this.cboExistingProjections.Size = new System.Drawing.Size(121, 21);
            this.cboExistingProjections.TabIndex = 1;
            this.cboExistingProjections.SelectedIndexChanged += new System.EventHandler(this.CboExistingProjectionsSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select from list of known:";
            // 
            // ccpBrowseProjections
            // 
            this.ccpBrowseProjections.Location = new System.Drawing.Point(5, 30);
            this.ccpBrowseProjections.Name = "ccpBrowseProjections";
            this.ccpBrowseProjections.Size = new System.Drawing.Size(185, 23);
            this.ccpBrowseProjections.TabIndex = 3;
            this.ccpBrowseProjections.Text = "Select from global list of projections...";
            this.ccpBrowseProjections.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // ucProjection1
            // 
            this.ucProjection1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucProjection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProjection1.Location = new System.Drawing.Point(0, 0);
            this.ucProjection1.Margin = new System.Windows.Forms.Padding(6);
            this.ucProjection1.Name = "ucProjection1";
            this.ucProjection1.ProjectionWKT = "";
            this.ucProjection1.Size = new System.Drawing.Size(644, 456);
            this.ucProjection1.SRID = 0;
            this.ucProjection1.TabIndex = 0;
            // 
            // ucLayerProjection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucProjection1);
            this.Controls.Add(this.pnlButtons);
            this.Name = "ucLayerProjection";
            this.Size = new System.Drawing.Size(644, 527);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ResumeLayout(false);

		}// InitializeComponent
		#endregion
	}// ucLayerProjection
}// namespace BrireLix.Spatial.Controls
