/*
 * Lets the user give tree nodes custom back and fore colours and a description through a beak
 * flyout. ShowPropertiesFlyout loads the editors from SelectedObject. The Apply and Reset handlers
 * write editor values, or Color.Empty, back to that object and call RefreshDataSource.
 * ApplyNodeCellStyle reads each node's object from dataColumn and paints the colours that are set,
 * and ShowCellToolTip shows the description over name cells. Each handler checks the object
 * against Column, Table and QubeXLObject in that order, and the first match wins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using BrireLix.QubeXL.Objects;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
	public partial class frmQubeXLWorkSpace : RibbonForm, IUIUpdate, IStoryBoard, IViewState
	{
		private void ShowPropertiesFlyout(object sender, EventArgs e)
		{
			if (SelectedObject is Column column)
			{
				BackColorEdit.EditValue = column.BackColor;
				ForeColorEdit.EditValue = column.Color;
				ColorNameEdit.EditValue = column.Description;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.Table table)
			{
				BackColorEdit.EditValue = table.BackColor;
				ForeColorEdit.EditValue = table.Color;
				ColorNameEdit.EditValue = table.Description;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.QubeXLObject @object)
			{
				BackColorEdit.EditValue = @object.BackColor;
				ForeColorEdit.EditValue = @object.Color;
				ColorNameEdit.EditValue = @object.Description;
			}
			// If SelectedObject matches none of the types, the editors keep their previous values,
			// but the flyout still opens. anchorBounds is converted from tree coordinates to
			// screen coordinates because the flyout is positioned on the screen.
			Rectangle bounds = ((Control)treeList).RectangleToScreen(this.anchorBounds);
			Point location = bounds.Location;
			// The beak points at the middle of the anchor's top edge. For example, bounds at x=100
			// with width 40 put the beak at x=120.
			location.Offset(bounds.Width / 2, 0);
			ColorFlyout.ShowBeakForm(location);
		}

		/// <summary>
		/// Color.Empty means "no custom colour", so that channel keeps the tree's default
		/// appearance, and a node can override just one of its two colours.
		/// </summary>
		private void ApplyNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			object value = e.Node.GetValue(dataColumn);
			if (value is Column column)
			{
				if (column.BackColor != Color.Empty)
				{
					e.Appearance.BackColor = column.BackColor;
				}
				if (column.Color != Color.Empty)
				{
					e.Appearance.ForeColor = column.Color;
				}
			}
			else if (value is BrireLix.QubeXL.Objects.Table table)
			{
				if (table.BackColor != Color.Empty)
				{
					e.Appearance.BackColor = table.BackColor;
				}
				if (table.Color != Color.Empty)
				{
					e.Appearance.ForeColor = table.Color;
				}
			}
			else if (value is BrireLix.QubeXL.Objects.QubeXLObject @object && (@object.BackColor != Color.Empty || @object.Color != Color.Empty))
			{
				if (@object.BackColor != Color.Empty)
				{
					e.Appearance.BackColor = @object.BackColor;
				}
				if (@object.Color != Color.Empty)
				{
					e.Appearance.ForeColor = @object.Color;
				}
			}
		}

		private void ApplyDescriptionEdit(object sender, EventArgs e)
		{
			if (SelectedObject is Column column)
			{
				// A null EditValue is stored as an empty string, so Description is never set to
				// null here.
				column.Description = ColorNameEdit.EditValue?.ToString() ?? string.Empty;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.Table table)
			{
				table.Description = ColorNameEdit.EditValue?.ToString() ?? string.Empty;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.QubeXLObject @object)
			{
				@object.Description = ColorNameEdit.EditValue?.ToString() ?? string.Empty;
			}
			// Refreshing makes the tree re-read its nodes, so the edit shows up in cell styles and
			// tooltips.
			treeList.RefreshDataSource();
		}

		private void ApplyForeColorEdit(object sender, EventArgs e)
		{
			if (SelectedObject is Column column)
			{
				// EditValue must hold a Color, because the unboxing cast fails on null or any
				// other type.
				column.Color = (Color)ForeColorEdit.EditValue;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.Table table)
			{
				table.Color = (Color)ForeColorEdit.EditValue;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.QubeXLObject @object)
			{
				@object.Color = (Color)ForeColorEdit.EditValue;
			}
			treeList.RefreshDataSource();
		}

		private void ApplyBackColorEdit(object sender, EventArgs e)
		{
			if (SelectedObject is Column column)
			{
				column.BackColor = (Color)BackColorEdit.EditValue;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.Table table)
			{
				table.BackColor = (Color)BackColorEdit.EditValue;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.QubeXLObject @object)
			{
				@object.BackColor = (Color)BackColorEdit.EditValue;
			}
			treeList.RefreshDataSource();
		}

		/// <summary>
		/// Setting Color.Empty returns the node to the default fore colour, since
		/// ApplyNodeCellStyle skips empty colours.
		/// </summary>
		private void ResetForeColor(object sender, EventArgs e)
		{
			if (SelectedObject is Column column)
			{
				column.Color = Color.Empty;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.Table table)
			{
				table.Color = Color.Empty;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.QubeXLObject @object)
			{
				@object.Color = Color.Empty;
			}
			treeList.RefreshDataSource();
		}

		private void ResetBackColor(object sender, EventArgs e)
		{
			if (SelectedObject is Column column)
			{
				column.BackColor = Color.Empty;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.Table table)
			{
				table.BackColor = Color.Empty;
			}
			else if (SelectedObject is BrireLix.QubeXL.Objects.QubeXLObject @object)
			{
				@object.BackColor = Color.Empty;
			}
			treeList.RefreshDataSource();
		}

		private void ShowCellToolTip(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl is TreeList tree)
			{
				TreeListHitInfo hitInfo = tree.CalcHitInfo(e.ControlMousePosition);
				// Only cells in NameColumn get a tooltip. Elsewhere e.Info stays unset, so nothing
				// is shown.
				if (hitInfo.HitInfoType == HitInfoType.Cell && hitInfo.Column == NameColumn)
				{
					object value = hitInfo.Node.GetValue(dataColumn);
					string text = string.Empty;
					// A value of none of the three types gives an empty tooltip text.
					if (value is Column column)
					{
						text = column.Description;
					}
					else if (value is BrireLix.QubeXL.Objects.Table table)
					{
						text = table.Description;
					}
					else if (value is BrireLix.QubeXL.Objects.QubeXLObject @object)
					{
						text = @object.Description;
					}
					// The cell info object gives the tooltip its identity, which tells the
					// controller when the mouse has moved to a different cell.
					object cellInfo = new TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);
					e.Info = new ToolTipControlInfo(cellInfo, text);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Components is disposed only on explicit disposal, not when the method runs from a
			// finalizer.
			if (disposing && Components != null)
			{
				Components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
