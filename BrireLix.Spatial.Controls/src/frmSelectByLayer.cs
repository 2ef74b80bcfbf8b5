/*
 * Toggles the highlighting of shapes in one layer when the user clicks a shape of another layer in
 * the active scene. Setting Manager hands it to both layer pickers and subscribes to the manager's
 * Click event. Each click while the form is visible hook-tests the base layer and takes the first
 * shape hit. It then highlights or clears every visible shape of the selection layer that
 * intersects that shape, refreshes the scenes and raises the highlight-changed event. A user close
 * only hides the form, while any other close clears Manager and drops the subscription.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.UserControls;
namespace BrireLix.Spatial.Controls
{
	public class frmSelectByLayer : Form
	{
		/// <summary>
		/// Changed only through the Manager setter, so the Click subscription always matches the
		/// manager held here.
		/// </summary>
		private SceneManager _Manager;
        private IContainer components;
        private Label lblLayerToSelectFrom;
		private Label lblBaseLayer;
		/// <summary>
		/// Picks the layer whose shape is clicked.
		/// </summary>
		private ucLayerChoices ucLayerChoicesBase;
		/// <summary>
		/// Picks the layer whose shapes are toggled.
		/// </summary>
		private ucLayerChoices ucLayerChoicesSelect;
		private ToolTip toolTip1;
		private Label label1;

		public frmSelectByLayer()
		{
			InitializeComponent();
		}
		public SceneManager Manager
		{
			get { return this._Manager; }
			set 
			{ 
				// Unhooks the previous manager first so a reassigned or cleared manager never
				// calls this form twice or keeps it alive.
				if (this._Manager != null )
					this._Manager.Click -= new EventHandler(ActiveScene_DoubleClick);

				this._Manager = value; 
				// Both pickers get the same manager, null included, so their layer lists follow
				// this form's manager.
				this.ucLayerChoicesBase.Manager = value;
				this.ucLayerChoicesSelect.Manager = value;


				if ( this._Manager != null )
					this._Manager.Click += new EventHandler(ActiveScene_DoubleClick);
			}
		}
		/// <summary>
		/// Handles the manager's Click event despite the name; hidden forms ignore clicks because
		/// closing only hides the form.
		/// </summary>
		private void ActiveScene_DoubleClick(object e, EventArgs a)
		{
			if ( !this.Visible )
				return;

			Layer baseLayer = this.ucLayerChoicesBase.SelectedLayer;
			Layer layerToSelectFrom = this.ucLayerChoicesSelect.SelectedLayer;
			
			// If either picker has no layer chosen, the click is ignored and nothing changes.
			if ( baseLayer == null || layerToSelectFrom == null )
				return;

			var hookList = new HookList();
			Geometry geometryClickedIn = null;

			// The base layer is made selectable just for the hook test, and the finally block puts
			// back its earlier setting even if hooking throws.
			bool wasSelectable = baseLayer.Selectable;
			try
			{
				baseLayer.Selectable = true;
				// Only the first hooked shape is used as the containing shape.
				if ( this.Manager.ActiveScene.Hook(baseLayer, hookList) && hookList.Count > 0)
					geometryClickedIn = hookList[0].Geometry;
			}
			finally
			{
				baseLayer.Selectable = wasSelectable;
			}

			if ( geometryClickedIn == null )
				return;

			List<Geometry> geometries = new List<Geometry>(); 
            int countHighlighted = 0;
            // Only an Intersects result of exactly 1 counts, and hidden shapes are skipped.
            foreach ( Geometry g in layerToSelectFrom.AllGeometries )
			{
				// Partial containment counts: every shape the clicked one intersects is taken.
				if ( g.Visible  && geometryClickedIn.Intersects(g) == 1 )
				{
					geometries.Add(g);
					if ( g.Highlighted )
						countHighlighted += 1;
				}
			}

			// Toggle rule: if any contained shape is already highlighted, all of them are cleared;
			// otherwise all are highlighted.
			if ( countHighlighted > 0 )
			{
				foreach ( Geometry g in geometries )
				{
					g.Highlighted = false;
				}
			}
			else
			{
				foreach ( Geometry g in geometries )
				{
					g.Highlighted = true;
				}
			}

			// Scenes are redrawn before listeners hear of the new highlight state.
			Manager.RefreshScenes();
			Manager.FireHighlightedChanged();
			return;
		}
		/// <summary>
		/// Lets a caller preselect the layer whose shapes are toggled, before showing the form.
		/// </summary>
		public Layer LayerToSelectFrom
		{
			get { return this.ucLayerChoicesSelect.SelectedLayer; }
			set { this.ucLayerChoicesSelect.SelectedLayer = value; }
		}

		private void ucLayerChoicesBase_SelectedLayerChanged(object sender, EventArgs e)
		{
			Layer layer1 = this.ucLayerChoicesBase.SelectedLayer;
		
			return;
		}

		private void frmSelectByLayer_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Clearing the manager unsubscribes the click handler.
			this.Manager = null;
		}

		private void frmSelectByLayer_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A close by the user is cancelled and the form hidden, so the same instance and its layer choices
			// can be shown again.
			if ( e.CloseReason != CloseReason.UserClosing )
				return;
			e.Cancel = true;
			this.Hide();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both pickers list only layers with data and exclude the background; their Manager starts
		/// null until the Manager setter passes one in.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectByLayer));
			this.lblLayerToSelectFrom = new System.Windows.Forms.Label();
			this.lblBaseLayer = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.ucLayerChoicesBase = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
			this.ucLayerChoicesSelect = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblLayerToSelectFrom
			// 
			this.lblLayerToSelectFrom.AutoSize = true;
			this.lblLayerToSelectFrom.Location = new System.Drawing.Point(4, 38);
			this.lblLayerToSelectFrom.Name = StringTable.alp(-136127094);
			this.lblLayerToSelectFrom.Size = new System.Drawing.Size(101, 13);
			this.lblLayerToSelectFrom.TabIndex = 0;
			this.lblLayerToSelectFrom.Text = StringTable.alp(-136086361);
			// 
			// lblBaseLayer
			// 
			this.lblBaseLayer.AutoSize = true;
			this.lblBaseLayer.Location = new System.Drawing.Point(4, 13);
			this.lblBaseLayer.Name = StringTable.alp(-136127580);
			this.lblBaseLayer.Size = new System.Drawing.Size(102, 13);
			this.lblBaseLayer.TabIndex = 4;
			this.lblBaseLayer.Text = StringTable.alp(-136086341);
			// 
			// ucLayerChoicesBase
			// 
			this.ucLayerChoicesBase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ucLayerChoicesBase.ExcludeBackground = true;
			this.ucLayerChoicesBase.Location = new System.Drawing.Point(116, 38);
			this.ucLayerChoicesBase.Manager = null;
			this.ucLayerChoicesBase.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.ucLayerChoicesBase.Name = StringTable.alp(-136054385);
			this.ucLayerChoicesBase.OnlyWithData = true;
			this.ucLayerChoicesBase.SelectedLayer = null;
			this.ucLayerChoicesBase.Size = new System.Drawing.Size(280, 21);
			this.ucLayerChoicesBase.TabIndex = 3;
			this.toolTip1.SetToolTip(this.ucLayerChoicesBase, StringTable.alp(-136086305));
			this.ucLayerChoicesBase.SelectedLayerChanged += new System.EventHandler(this.ucLayerChoicesBase_SelectedLayerChanged);
			// 
			// ucLayerChoicesSelect
			// 
			this.ucLayerChoicesSelect.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ucLayerChoicesSelect.ExcludeBackground = true;
			this.ucLayerChoicesSelect.Location = new System.Drawing.Point(116, 10);
			this.ucLayerChoicesSelect.Manager = null;
			this.ucLayerChoicesSelect.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.ucLayerChoicesSelect.Name = StringTable.alp(-136086769);
			this.ucLayerChoicesSelect.OnlyWithData = true;
			this.ucLayerChoicesSelect.SelectedLayer = null;
			this.ucLayerChoicesSelect.Size = new System.Drawing.Size(280, 21);
			this.ucLayerChoicesSelect.TabIndex = 7;
			this.toolTip1.SetToolTip(this.ucLayerChoicesSelect, StringTable.alp(-136086751));
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label1.Location = new System.Drawing.Point(18, 65);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = StringTable.alp(-136127604);
			this.label1.Size = new System.Drawing.Size(368, 37);
			this.label1.TabIndex = 8;
			this.label1.Text = StringTable.alp(-136086704);
			// 
			// frmSelectByLayer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(400, 107);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ucLayerChoicesBase);
			this.Controls.Add(this.ucLayerChoicesSelect);
			this.Controls.Add(this.lblLayerToSelectFrom);
			this.Controls.Add(this.lblBaseLayer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.alp(-136130261))));
			this.Name = StringTable.alp(-136086594);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = StringTable.alp(-136086569);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelectByLayer_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSelectByLayer_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
