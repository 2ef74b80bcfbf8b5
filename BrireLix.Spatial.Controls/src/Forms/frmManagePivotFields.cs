/*
 * Shows a PivotGridFieldCollection in an editable grid, one row per field, with columns bound to
 * the fields' AreaIndex, Caption, Area, AreaValue and Visible properties. Callers assign Fields
 * before showing the form. A right-click "Fill Down" item copies the focused cell's value down its
 * column.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraPivotGrid;

namespace BrireLix.Spatial.Controls.Forms {
	public class frmManagePivotFields : System.Windows.Forms.Form {
		System.ComponentModel.IContainer components;
		DevExpress.XtraGrid.GridControl ationGridControl3;
		DevExpress.XtraGrid.Views.Grid.GridView ationGridView3;
		DevExpress.XtraGrid.Columns.GridColumn gColAttribute;
		DevExpress.XtraGrid.Columns.GridColumn gColArea;
		DevExpress.XtraGrid.Columns.GridColumn gColFilter;
		DevExpress.XtraGrid.Columns.GridColumn gColData;
		DevExpress.XtraGrid.Columns.GridColumn gColRow;
		DevExpress.XtraGrid.Columns.GridColumn gColColumn;
		DevExpress.XtraGrid.Columns.GridColumn gColIndex;
		ContextMenuStrip contextMenu;
		ToolStripMenuItem fillDownItem;

		public frmManagePivotFields() {
			InitializeComponent();
		}

		/// <summary>
		/// The getter yields null when the data source is not a PivotGridFieldCollection, because
		/// of the as cast.
		/// </summary>
		public PivotGridFieldCollection Fields {
			get { return ationGridControl3.DataSource as PivotGridFieldCollection; }
			set { ationGridControl3.DataSource = value; }
		}

		/// <summary>
		/// Copies the focused column's value into every row the loop reaches. The focused row is
		/// included, and rows whose visible index is negative are skipped.
		/// </summary>
		void btnFillDown_Click(object sender, EventArgs e) {
			DevExpress.XtraGrid.Columns.GridColumn column = ationGridView3.FocusedColumn;
			object value = ationGridView3.FocusedValue;

			for (int i = 0; i < ationGridView3.RowCount; i++) {

				// Get the visual handle of the next row.
				int rowHandle = ationGridView3.GetRowHandle(i);

				if (ationGridView3.GetVisibleIndex(rowHandle) >= 0) {
					ationGridView3.SetRowCellValue(rowHandle, column, value);
				}

			}
		}

		/// <summary>
		/// The components container owns the context menu, so disposing it releases the menu.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
		/// <summary>
		/// The context menu is attached to the grid control, so the Fill Down item only opens over
		/// the grid.
		/// </summary>
		void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmManagePivotFields));
			this.ationGridControl3 = new DevExpress.XtraGrid.GridControl();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.fillDownItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ationGridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gColIndex = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gColAttribute = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gColArea = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gColRow = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gColColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gColData = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gColFilter = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this.ationGridControl3)).BeginInit();
			this.contextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ationGridView3)).BeginInit();
			this.SuspendLayout();
			// 
			// ationGridControl3
			// 
			this.ationGridControl3.ContextMenuStrip = this.contextMenu;
			this.ationGridControl3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ationGridControl3.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
			this.ationGridControl3.Location = new System.Drawing.Point(0, 0);
			this.ationGridControl3.MainView = this.ationGridView3;
			this.ationGridControl3.Margin = new System.Windows.Forms.Padding(2);
			this.ationGridControl3.Name = "ationGridControl3";
			this.ationGridControl3.Size = new System.Drawing.Size(412, 234);
			this.ationGridControl3.TabIndex = 0;
			this.ationGridControl3.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ationGridView3});
			// 
			// contextMenu
			// 
			this.contextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fillDownItem});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.Size = new System.Drawing.Size(194, 42);
			// 
			// fillDownItem
			// 
			this.fillDownItem.Image = global::ImageResources.GetBitmap135();
			this.fillDownItem.Name = "fillDownItem";
			this.fillDownItem.Size = new System.Drawing.Size(193, 38);
			this.fillDownItem.Text = "Fill Down";
			this.fillDownItem.Click += new System.EventHandler(this.btnFillDown_Click);
			// 
			// ationGridView3
			// 
			this.ationGridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gColIndex,
            this.gColAttribute,
            this.gColArea,
            this.gColRow,
            this.gColColumn,
            this.gColData,
            this.gColFilter});
			this.ationGridView3.DetailHeight = 182;
			this.ationGridView3.FixedLineWidth = 1;
			this.ationGridView3.GridControl = this.ationGridControl3;
			this.ationGridView3.LevelIndent = 0;
			this.ationGridView3.Name = "ationGridView3";
			this.ationGridView3.OptionsSelection.MultiSelect = true;
			this.ationGridView3.OptionsView.EnableAppearanceEvenRow = true;
			this.ationGridView3.OptionsView.EnableAppearanceOddRow = true;
			this.ationGridView3.OptionsView.ShowAutoFilterRow = true;
			this.ationGridView3.PreviewIndent = 0;
			// 
			// gColIndex
			// 
			this.gColIndex.Caption = "Index";
			this.gColIndex.FieldName = "AreaIndex";
			this.gColIndex.MinWidth = 10;
			this.gColIndex.Name = "gColIndex";
			this.gColIndex.Visible = true;
			this.gColIndex.VisibleIndex = 0;
			this.gColIndex.Width = 37;
			// 
			// gColAttribute
			// 
			this.gColAttribute.Caption = "Attribute";
			this.gColAttribute.FieldName = "Caption";
			this.gColAttribute.MinWidth = 10;
			this.gColAttribute.Name = "gColAttribute";
			this.gColAttribute.Visible = true;
			this.gColAttribute.VisibleIndex = 1;
			this.gColAttribute.Width = 37;
			// 
			// gColArea
			// 
			this.gColArea.Caption = "Area";
			this.gColArea.FieldName = "Area";
			this.gColArea.MinWidth = 10;
			this.gColArea.Name = "gColArea";
			this.gColArea.Visible = true;
			this.gColArea.VisibleIndex = 2;
			this.gColArea.Width = 37;
			// 
			// gColRow
			// 
			this.gColRow.Caption = "Row";
			this.gColRow.FieldName = "Row";
			this.gColRow.MinWidth = 10;
			this.gColRow.Name = "gColRow";
			this.gColRow.Visible = true;
			this.gColRow.VisibleIndex = 3;
			this.gColRow.Width = 37;
			// 
			// gColColumn
			// 
			this.gColColumn.Caption = "Column";
			this.gColColumn.FieldName = "AreaValue";
			this.gColColumn.MinWidth = 10;
			this.gColColumn.Name = "gColColumn";
			this.gColColumn.Visible = true;
			this.gColColumn.VisibleIndex = 4;
			this.gColColumn.Width = 37;
			// 
			// gColData
			// 
			this.gColData.Caption = "Data";
			this.gColData.FieldName = "Area";
			this.gColData.MinWidth = 10;
			this.gColData.Name = "gColData";
			this.gColData.Visible = true;
			this.gColData.VisibleIndex = 5;
			this.gColData.Width = 37;
			// 
			// gColFilter
			// 
			this.gColFilter.Caption = "Filter";
			this.gColFilter.FieldName = "Visible";
			this.gColFilter.MinWidth = 10;
			this.gColFilter.Name = "gColFilter";
			this.gColFilter.Visible = true;
			this.gColFilter.VisibleIndex = 6;
			this.gColFilter.Width = 37;
			// 
			// frmManagePivotFields
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(412, 234);
			this.Controls.Add(this.ationGridControl3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "frmManagePivotFields";
			this.Text = "Manage Fields";
			((System.ComponentModel.ISupportInitialize)(this.ationGridControl3)).EndInit();
			this.contextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ationGridView3)).EndInit();
			this.ResumeLayout(false);

		}
#endregion
	}
}
