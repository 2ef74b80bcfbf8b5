/*
 * Event handlers for the layer settings panel that edit the layer's number and string colour maps,
 * its named themes, a thickness range and its draped images. Every delete handler first copies the
 * grid's selected rows into a list, asks for confirmation, then removes those objects from the
 * layer's collection. Colour drops accept either one colour, applied to the row under the cursor,
 * or a whole colour set, applied to consecutive rows starting there. Theme handlers keep the
 * layer's current theme valid: making a theme current calls LoadThemeFromControl before switching
 * and RefreshControlFromTheme after, and deleting themes always leaves at least one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraTab.ViewInfo;

using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Colours;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.Controls
{
	public partial class ucLayerProperties : UserControl
	{
		/// <summary>
		/// Acts only on the colour map tab that is showing. Rows are copied into a list before
		/// anything is removed, because removing while reading row handles would shift the handles
		/// still to be read.
		/// </summary>
		private void tsColourMapMenudelete_Click(object sender, EventArgs e)
		{
			if (tabColourMaps.SelectedTabPage == tpColourMapNumbers)
			{
				int[] SelectedRows = gvNumberTheme.GetSelectedRows();

				List<LayerThemeItem> SelectedItems = new List<LayerThemeItem>();

				foreach (int i in SelectedRows)
				{
					SelectedItems.Add(gvNumberTheme.GetRow(i) as LayerThemeItem);
				}

				if (SelectedItems.Count > 0)
				{
					// Only an explicit Yes deletes; No and Cancel both leave the map unchanged.
					if (MessageBox.Show("Are you sure", $"Delete {SelectedItems.Count} item(s)", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

					foreach (LayerThemeItem item in SelectedItems)
					{
						// Number items are removed through the mapper's Items collection, while
						// string items further down are removed from the mapper itself.
						_Layer.NumberColourMapper.Items.Remove(item);
					}
				}

			}
			else if (tabColourMaps.SelectedTabPage == tpColourMapStrings)
			{
				int[] SelectedRows = gvStringTheme.GetSelectedRows();

				List<LayerThemeItem> SelectedItems = new List<LayerThemeItem>();

				foreach (int i in SelectedRows)
				{
					SelectedItems.Add(gvStringTheme.GetRow(i) as LayerThemeItem);
				}

				if (SelectedItems.Count > 0)
				{
					if (MessageBox.Show("Are you sure", $"Delete {SelectedItems.Count} item(s)", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

					foreach (var item in SelectedItems)
					{
						_Layer.StringColourMapper.Remove(item);
					}
				}
			}
		}

		/// <summary>
		/// The rename is applied while the cell is being validated. When ChangeName returns false
		/// the edit is marked invalid, so the grid keeps the editor open and shows the error. A
		/// null value is passed as an empty string.
		/// </summary>
		private void gridViewThemes_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			var Value = e.Value?.ToString() ?? "";

			if (!_Layer.Themes.ChangeName(gridViewThemes.FocusedRowHandle, Value))
			{
				e.ErrorText = "Name already exists in themes";
				e.Valid = false;

				return;
			}

			e.ErrorText = "";
			e.Valid = true;
		}

		private void gridViewThemes_CellValueChanging(object sender, CellValueChangedEventArgs e)
		{
			// Stores the current theme's name before the edited cell value is committed.
			CurrentThemeName = _Layer.CurrentTheme.Name;
		}

		private void gridViewThemes_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
		{
			// A read-only layer set gets no extra menu items, so neither sorting nor deletion is
			// offered.
			if (_Layer.Engine.LayerSet.IsReadOnly) return;

			if (e.MenuType == GridMenuType.Column)
			{
				var SortAsc = new DevExpress.Utils.Menu.DXMenuItem("Sort Ascending");

				SortAsc.Image = Properties.Resources.SortAsc_16x16;

				SortAsc.Click += (s, ee) =>
				   {
					   // Sorts the layer's own theme list in place with a culture-aware name
					   // comparison. Setting DataSource to null and back makes the grid read the
					   // reordered list again.
					   _Layer.Themes.Sort((a, b) => string.Compare(a.Name, b.Name));
					   gridThemes.DataSource = null;
					   gridThemes.DataSource = _Layer.Themes;
				   };

				((DXSubMenuItem)e.Menu).Items.Add(SortAsc);

				var SortDesc = new DevExpress.Utils.Menu.DXMenuItem("Sort Descending");
				SortDesc.Image = Properties.Resources.SortDesc_16x16;

				SortDesc.Click += (s, ee) =>
				   {
					   // Negating the comparison reverses the order.
					   _Layer.Themes.Sort((a, b) => -string.Compare(a.Name, b.Name));
					   gridThemes.DataSource = null;
					   gridThemes.DataSource = _Layer.Themes;
				   };

				((DXSubMenuItem)e.Menu).Items.Add(SortDesc);

				return;
			}

			if (e.MenuType == GridMenuType.Row)
			{
				if (e.Menu == null) e.Menu = new GridViewMenu(gridViewThemes);

				var Delete = new DevExpress.Utils.Menu.DXMenuItem("Delete");

				Delete.Image = Properties.Resources.RemoveLayer;

				Delete.Click += (s, ee) =>
				   {
					   int[] SelectedRows = gridViewThemes.GetSelectedRows();

					   List<LayerTheme> SelectedItems = new List<LayerTheme>();

					   foreach (int i in SelectedRows)
					   {
						   SelectedItems.Add(gridViewThemes.GetRow(i) as LayerTheme);
					   }

					   // With 3 themes and all 3 selected, 3 - 3 = 0 < 1, so nothing is deleted;
					   // with 2 selected, one theme would remain and the delete goes ahead.
					   if (_Layer.Themes.Count - SelectedItems.Count < 1)
					   {
						   MessageBox.Show("All themes cannot be deleted", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
						   return;
					   }

					   if (MessageBox.Show("Are you sure you want to delete the selected themes", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes) return;

					   foreach (LayerTheme item in SelectedItems)
					   {
						   _Layer.Themes.Remove(item);
					   }

					   // The first remaining theme always becomes current, even when the old
					   // current theme survived, and the panel reloads from it.
					   _Layer.CurrentTheme = _Layer.Themes[0];
					   RefreshControlFromTheme();
				   };

				((DXSubMenuItem)e.Menu).Items.Add(Delete);

				return;
			}
		}


		private void gridViewThemes_MasterRowExpanding(object sender, MasterRowCanExpandEventArgs e)
		{
			// Theme rows never open a detail view.
			e.Allow = false;
		}

		private void cmdMakeThemeCurrent_Click(object sender, EventArgs e)
		{
			// Saves the panel into the outgoing theme before the focused row replaces it. If no
			// theme row is focused, the current theme stays and the panel just refreshes.
			LoadThemeFromControl();

			var row = gridViewThemes.GetFocusedRow() as LayerTheme;
			if (row != null)
			{
				_Layer.CurrentTheme = row;
			}

			RefreshControlFromTheme();
		}

		private Font _boldThemeFont;
		private Font _regularThemeFont;

		private void gridViewThemes_RowStyle(object sender, RowStyleEventArgs e)
		{
			if (_boldThemeFont == null)
			{
				_boldThemeFont = new Font(e.Appearance.Font, FontStyle.Bold);
				_regularThemeFont = new Font(e.Appearance.Font, FontStyle.Regular);
			}
			// Compares by reference, so only the exact current theme object is shown in bold.
			// HighPriority lets this font win over other appearance settings.
			if (gridViewThemes.GetRow(e.RowHandle) == _Layer.CurrentTheme)
			{
				e.Appearance.Font = _boldThemeFont;
			}
			else
				e.Appearance.Font = _regularThemeFont;

			e.HighPriority = true;
		}

		private void tabMain_CustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e)
		{
			if (e.Button.Kind == ButtonPredefines.Glyph)
			{
				frmColours.ShowColours(this);
			}
		}

		/// <summary>
		/// Makes a colour editor a drop target for single colours. Other drag data leaves the
		/// effect unset, so the drop is refused.
		/// </summary>
		private void SetColorDrop(ColorPickEdit edt)
		{
			edt.AllowDrop = true;
			edt.DragDrop += (s, e) =>
			{
				if (ColorSet.HasColour(e.Data)) edt.Color = ColorSet.GetColour(e.Data);
			};

			edt.DragOver += (s, e) =>
			{
				if (ColorSet.HasColour(e.Data)) e.Effect = DragDropEffects.All;
			};
		}

		/// <summary>
		/// A single colour recolours only the row under the cursor. A colour set fills rows from
		/// the row under the cursor, or from row 0 when the drop misses a data row.
		/// </summary>
		private void gcStringTheme_DragDrop(object sender, DragEventArgs e)
		{
			if (ColorSet.HasColour(e.Data))
			{
				Point isPoint = gcStringTheme.PointToClient(new Point(e.X, e.Y));
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = gvStringTheme.CalcHitInfo(isPoint.X, isPoint.Y);

				if (hi.InDataRow)
				{
					int id = hi.RowHandle;
					// Negative handles, such as group rows, fail this check, so nothing is
					// recoloured.
					if (id >= 0 && id < Layer.StringColourMapper.Count)
					{
						Layer.StringColourMapper[id].Color = ColorSet.GetColour(e.Data);

						gvStringTheme.RefreshData();

						e.Effect = DragDropEffects.All;

					}
				}
			}
			else if (e.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet"))
			{
				Point isPoint = gcStringTheme.PointToClient(new Point(e.X, e.Y));
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = gvStringTheme.CalcHitInfo(isPoint.X, isPoint.Y);

				int StartIndex = 0;

				if (hi.InDataRow)
				{
					int id = hi.RowHandle;
					if (id >= 0 && id < Layer.StringColourMapper.Count)
					{
						StartIndex = id;
					}
				}

				var Data = e.Data.GetData("BrireLix.Spatial.VU.Colours.ColorSet") as ColorSet;

				// Example: a 5-colour set dropped on row 8 of 10 rows gives Len = min(5, 10 - 8) =
				// 2, so rows 8 and 9 take the first two colours and the rest are dropped.
				var Len = Math.Min(Data.Count, Layer.StringColourMapper.Count - StartIndex);

				for (int i = 0; i < Len; i++)
				{
					Layer.StringColourMapper[StartIndex + i].Color = Data[i];
				}

				gvStringTheme.RefreshData();
				e.Effect = DragDropEffects.All;
			}
		}

		private void gcStringTheme_DragOver(object sender, DragEventArgs e)
		{
			if (ColorSet.HasColour(e.Data) || e.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet"))
			{
				e.Effect = DragDropEffects.All;
			}
		}

		/// <summary>
		/// Accepts the same two kinds of drag data as the string grid.
		/// </summary>
		private void gcNumberTheme_DragOver(object sender, DragEventArgs e)
		{
			if (ColorSet.HasColour(e.Data) || e.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet"))
			{
				e.Effect = DragDropEffects.All;
			}
		}

		/// <summary>
		/// Same two cases as the string grid, but each row handle is used as a position in
		/// Items.Values.
		/// </summary>
		private void gcNumberTheme_DragDrop(object sender, DragEventArgs e)
		{
			if (ColorSet.HasColour(e.Data))
			{
				Point isPoint = gcNumberTheme.PointToClient(new Point(e.X, e.Y));
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = gvNumberTheme.CalcHitInfo(isPoint.X, isPoint.Y);

				if (hi.InDataRow)
				{
					int id = hi.RowHandle;
					if (id >= 0 && id < Layer.NumberColourMapper.Items.Count)
					{
						Layer.NumberColourMapper.Items.Values[id].Color = ColorSet.GetColour(e.Data);

						gvNumberTheme.RefreshData();

						e.Effect = DragDropEffects.All;

					}
				}
			}
			else if (e.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet"))
			{
				Point isPoint = gcNumberTheme.PointToClient(new Point(e.X, e.Y));
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = gvNumberTheme.CalcHitInfo(isPoint.X, isPoint.Y);

				int StartIndex = 0;

				if (hi.InDataRow)
				{
					int id = hi.RowHandle;
					if (id >= 0 && id < Layer.NumberColourMapper.Items.Count)
					{
						StartIndex = id;
					}
				}

				var Data = e.Data.GetData("BrireLix.Spatial.VU.Colours.ColorSet") as ColorSet;

				var Len = Math.Min(Data.Count, Layer.NumberColourMapper.Items.Count - StartIndex);

				for (int i = 0; i < Len; i++)
				{
					Layer.NumberColourMapper.Items.Values[StartIndex + i].Color = Data[i];
				}

				gvNumberTheme.RefreshData();
				e.Effect = DragDropEffects.All;
			}
		}





		/// <summary>
		/// Fills the minimum and maximum thickness boxes from the range of the thickness
		/// expression's values. A blank expression, a compile failure or a layer without data stops
		/// with a message and leaves both boxes unchanged.
		/// </summary>
		private void cmdAutosetThickmessRange_Click(object sender, EventArgs e)
		{
			if (ctlExpressionThickness.Value.Trim() == "")
			{
				MessageBox.Show("Please choose an thickness column");
				return;
			}

			var dsce = new DataSourceComputedValue(_Layer);


			dsce.Expression = ctlExpressionThickness.Value;

			if (!dsce.Compile())
			{
				MessageBox.Show("Thickness column is invalid:" + dsce.ErrorString);
				return;
			}


			if (!dsce.HasData)
			{
				MessageBox.Show("No data to work with, or layer does not support this feature");
				return;
			}

			// Seeded with the opposite extremes, as a running minimum and maximum need. The item
			// count returned below is not used.
			double min = double.MaxValue;
			double max = double.MinValue;
			int numDataItems;

			dsce.GetNumericRange(ref min, ref max, out numDataItems);

			SetNumericUpdownSafeValue(numMinThicknessValue, min);
			SetNumericUpdownSafeValue(numMaxThicknessValue, max);
		}

		private void cmdClearThicknessColumn_Click(object sender, EventArgs e)
		{
			// Clears only the expression; the minimum and maximum thickness values are left as
			// they are.
			ctlExpressionThickness.Value = "";
		}

		private void pgMain_CustomPropertyDescriptors(object sender, DevExpress.XtraVerticalGrid.Events.CustomPropertyDescriptorsEventArgs e)
		{
		}

		private void gvDrapeImages_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
		{
			// Replaces the grid's default menu with four drape commands: Add, Remove, Clear and
			// Export.
			e.Menu = new GridViewMenu(gvDrapeImages);

			((DXSubMenuItem)e.Menu).Items.Add(new DXMenuItem("Add", (s, ee) =>
			{
				// The filter joins ImageFilePatterns with semicolons and uses the result both in
				// the label and as the pattern.
				var SelectFile = new OpenFileDialog()
				{
					AddExtension = true,
					CheckFileExists = true,
					CheckPathExists = true,
					Filter = $"Image files ({ImageFileLayerLoader.ImageFilePatterns.Aggregate((s1, s2) => s1 + ";" + s2)})|{ImageFileLayerLoader.ImageFilePatterns.Aggregate((s1, s2) => s1 + ";" + s2)}",
				};

				if (SelectFile.ShowDialog() == DialogResult.OK)
				{
					try
					{
						(Image3D imageData, string wktProjection) = ImageFileLayerLoader.GetImage(SelectFile.FileName);

						var DrapeItem = new DrapeItem()
						{
							Image = imageData.Image as Image,
							ProjectionWKT = wktProjection,
							Name = System.IO.Path.GetFileName(SelectFile.FileName),
							Location = imageData.Location,
							Vx = imageData.Vx3D,
							Vy = imageData.Vy3D
						};

						Layer.DrapeSet.Add(DrapeItem);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

			}, Properties.Resources.AddRecord));

			((DXSubMenuItem)e.Menu).Items.Add(new DXMenuItem("Remove", (s, ee) =>
			{
				int[] SelectedRows = gvDrapeImages.GetSelectedRows();

				List<DrapeItem> SelectedItems = new List<DrapeItem>();

				foreach (int i in SelectedRows)
				{
					SelectedItems.Add(gvDrapeImages.GetRow(i) as DrapeItem);
				}

				if (SelectedItems.Count > 0)
				{
					if (MessageBox.Show("Are you sure", $"Delete {SelectedItems.Count} item(s)", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;

					foreach (var item in SelectedItems)
					{
						Layer.DrapeSet.Remove(item);
					}
				}

			}, Properties.Resources.RemoveLayer));

			((DXSubMenuItem)e.Menu).Items.Add(new DXMenuItem("Clear", (s, ee) =>
			{
				// Clears every drape image without asking for confirmation.
				Layer.DrapeSet.Clear();
			}, Properties.Resources.Clear_32x32));

			((DXSubMenuItem)e.Menu).Items.Add(new DXMenuItem("Export", (s, ee) =>
			{
				// Exports only the focused row, even when several rows are selected.
				var SelectedRow = gvDrapeImages.GetFocusedRow() as DrapeItem;

				if (SelectedRow != null)
				{
					var SelectFile = new SaveFileDialog()
					{
						Filter = "Png files (*.png)|*.png",
					};

					if (SelectFile.ShowDialog() == DialogResult.OK)
					{
						try
						{
							// Writes the PNG first, then a world file for the same file name. The
							// world file is built from an Image3D rebuilt from the drape item's
							// location and vectors.
							SelectedRow.Image.Save(SelectFile.FileName, System.Drawing.Imaging.ImageFormat.Png);

							var Position = new Image3D() { BasePoint3D = SelectedRow.Location, Vx3D = SelectedRow.Vx, Vy3D = SelectedRow.Vy };

							BrireLix.Spatial.LayerLoaders.ImageFileLayerLoader.WriteWorldFile(Position, SelectFile.FileName);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}

			}, Properties.Resources.Export_16x16));
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's components only on explicit disposal, not during
			// finalisation.
			if (disposing && (components != null)) components.Dispose();

			if (disposing)
			{
				_boldThemeFont?.Dispose();
				_regularThemeFont?.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
