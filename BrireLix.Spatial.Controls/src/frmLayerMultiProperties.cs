/*
 * Shows a property grid that edits several layers at once, with a description pane below it, and
 * gives color properties a color editor that hides system colors.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Events;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
	public class frmLayerMultiProperties : Form
	{
		private IContainer components;
		private DevExpress.XtraVerticalGrid.PropertyGridControl m_pGrid;
		private DevExpress.XtraVerticalGrid.PropertyDescriptionControl m_pDesc;
		private DevExpress.XtraEditors.SplitContainerControl m_split;

		private RepositoryItemSVUColorEdit m_rpoColor = new RepositoryItemSVUColorEdit();
		/// <summary>
		/// Rows whose name matches one of these exactly, case included, are edited with m_rpoColor.
		/// </summary>
		private string[] m_propNamesOfTypeColor = new string[]
		{ 
			"FillColor", "OutlineColor", "BorderColor", "LabelColor", "LabelOutlineColor",
			"PointColor", "LineColor", "FillPatternColor", "PointOutlineColor", "LineOutlineColor", "FillPolygonPatternColor", 
			"TopBandTextColor", "BottomBandTextColor", "LabelGridColor", "ChartLineColor",
		};

		public frmLayerMultiProperties()
		{
			InitializeComponent();

			m_rpoColor.ShowSystemColors = false;
		}
		/// <summary>
		/// The setter copies the list into an array for the grid, and the getter returns the grid's
		/// selection cast to IList&lt;Layer&gt;.
		/// </summary>
		public IList<Layer> Layers
		{
			get
			{
				return m_pGrid.SelectedObjects as IList<Layer>;
			}
			set
			{
				m_pGrid.SelectedObjects = value.ToArray();
			}
		}
		/// <summary>
		/// Called by the grid when it picks a cell editor; rows not in the list keep the grid's
		/// default editor.
		/// </summary>
		private void m_pGrid_CustomRecordCellEdit(object sender, GetCustomRowCellEditEventArgs e)
		{
			if (m_propNamesOfTypeColor.Contains(e.Row.Name))
			{
				e.RepositoryItem = m_rpoColor;
			}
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLayerMultiProperties));
			m_pGrid = new DevExpress.XtraVerticalGrid.PropertyGridControl();
			m_pDesc = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
			m_split = new DevExpress.XtraEditors.SplitContainerControl();
			((System.ComponentModel.ISupportInitialize)m_pGrid).BeginInit();
			((System.ComponentModel.ISupportInitialize)m_split).BeginInit();
			m_split.SuspendLayout();
			SuspendLayout();

			m_pGrid.Dock = DockStyle.Fill;
			m_pGrid.Location = new System.Drawing.Point(0, 0);
			m_pGrid.Name = "m_pGrid";
			m_pGrid.OptionsBehavior.ResizeRowHeaders = false;
			m_pGrid.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAlways;
			m_pGrid.Size = new System.Drawing.Size(414, 302);
			m_pGrid.TabIndex = 0;
			m_pGrid.CustomRecordCellEdit += m_pGrid_CustomRecordCellEdit;
			
			m_pDesc.Dock = DockStyle.Fill;
			m_pDesc.Location = new System.Drawing.Point(0, 0);
			m_pDesc.Name = "m_pDesc";
			m_pDesc.PropertyGrid = m_pGrid;
			m_pDesc.Size = new System.Drawing.Size(414, 51);
			m_pDesc.TabIndex = 1;
			m_pDesc.TabStop = false;

			// m_split
			m_split.Dock = DockStyle.Fill;
			m_split.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			m_split.Horizontal = false;
			m_split.Location = new System.Drawing.Point(0, 0);
			m_split.Name = "m_split";
			// m_split.Panel1
			m_split.Panel1.Controls.Add(m_pGrid);
			m_split.Panel1.Text = "Panel1";
			// m_split.Panel2
			m_split.Panel2.Controls.Add(m_pDesc);
			m_split.Panel2.Text = "Panel2";
			m_split.Size = new System.Drawing.Size(414, 363);
			m_split.SplitterPosition = 51;

			m_split.TabIndex = 2;
			m_split.Text = "splitContainerControl1";
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(414, 363);
			Controls.Add(m_split);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			Name = "frmLayerMultiProperties";
			Text = "Layer Settings";
			((System.ComponentModel.ISupportInitialize)m_pGrid).EndInit();
			((System.ComponentModel.ISupportInitialize)m_split).EndInit();
			m_split.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
