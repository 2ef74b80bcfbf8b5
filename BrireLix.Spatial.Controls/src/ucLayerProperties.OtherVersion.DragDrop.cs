/*
 * Handles colour drag-and-drop onto the two colour grids of a layer's properties control, and also
 * fills two spin editors from an expression's numeric range, builds the drape grid's popup menu
 * and disposes components. Each drop handler turns the drop point into a grid row, then either
 * recolours that one row from a single dragged colour or recolours consecutive rows from a dragged
 * colour set. The string grid writes into Layer.StringColourMapper and the number grid into
 * Layer.NumberColourMapper.Items.Values. Both grids share the drag-enter and drag-over handlers,
 * which accept the same two data formats that the drop handlers read.
 */
using System;
using System.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Menu;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Colours;

namespace BrireLix.Spatial.Controls {
    public partial class ucLayerProperties: UserControl {
        /// <summary>
        /// The single colour is tested first, so data that passes HasColour never reaches the
        /// colour-set branch. If that colour lands outside a valid data row, nothing is changed and
        /// the effect is left unset. The drop's X and Y are screen coordinates, so they are
        /// converted to colorGrid client coordinates before hit-testing the view.
        /// </summary>
        private void HandleStringGridDragDrop(object e, DragEventArgs g) {
            int x, y, i, k;
            GridHitInfo hitInfo;
            GridHitInfo dropHitInfo;
            ColorSet colorSet;
            int count;
            if (ColorSet.HasColour(g.Data)) {
                Point clientPoint = colorGrid.PointToClient(new Point(g.X, g.Y));
                hitInfo = colorGridView.CalcHitInfo(clientPoint.X, clientPoint.Y);
                if (hitInfo.InDataRow) {
                    y = hitInfo.RowHandle;
                    // A row handle is only used as an index when it lies in 0 to Count-1, which
                    // keeps negative handles and handles past the mapper out.
                    if (y >= 0 && y < Layer.StringColourMapper.Count) {
                        Layer.StringColourMapper[y].Color = ColorSet.GetColour(g.Data);
                        colorGridView.RefreshData();
                        g.Effect = DragDropEffects.All;
                        return;
                    }
                }
            }
            else if (g.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet")) {
                Point clientPoint = colorGrid.PointToClient(new Point(g.X, g.Y));
                dropHitInfo = colorGridView.CalcHitInfo(clientPoint.X, clientPoint.Y);
                // A colour set dropped outside a valid data row starts at the first row.
                i = 0;
                if (dropHitInfo.InDataRow) {
                    k = dropHitInfo.RowHandle;
                    if (k >= 0 && k < Layer.StringColourMapper.Count) {
                        i = k;
                    }
                }
                colorSet = g.Data.GetData("BrireLix.Spatial.VU.Colours.ColorSet") as ColorSet;
                // The count stops at whichever runs out first, the set or the rows from i onward.
                // For example, a 5-colour set dropped on row 6 of 8 gives count = min(5, 8-6) = 2,
                // so rows 6 and 7 take colours 0 and 1.
                for (count = Math.Min(colorSet.Count, Layer.StringColourMapper.Count - i), x = 0; x < count; x++) {
                    Layer.StringColourMapper[i + x].Color = colorSet[x];
                }
                // The view is refreshed after all rows are written, so the grid shows the new
                // colours.
                colorGridView.RefreshData();
                g.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// The effect is set only when one of the two formats the drop handlers read is present.
        /// Otherwise it is left unchanged.
        /// </summary>
        private void HandleDragEnter(object e, DragEventArgs g) {
            if (ColorSet.HasColour(g.Data) || g.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet")) {
                g.Effect = DragDropEffects.All;
            }
        }

        private void HandleDragOver(object e, DragEventArgs g) {
            if (ColorSet.HasColour(g.Data) || g.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet")) {
                g.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Works the same way as the string-grid drop, but hit-tests colorGridTwo and indexes
        /// entries by their position in NumberColourMapper.Items.Values.
        /// </summary>
        private void HandleNumberGridDragDrop(object e, DragEventArgs g) {
            int x, y, i, k;
            GridHitInfo hitInfo;
            GridHitInfo dropHitInfo;
            ColorSet colorSet;
            int count;
            if (ColorSet.HasColour(g.Data)) {
                Point clientPoint = colorGridTwo.PointToClient(new Point(g.X, g.Y));
                hitInfo = colorGridViewTwo.CalcHitInfo(clientPoint.X, clientPoint.Y);
                if (hitInfo.InDataRow) {
                    y = hitInfo.RowHandle;
                    if (y >= 0 && y < Layer.NumberColourMapper.Items.Count) {
                        Layer.NumberColourMapper.Items.Values[y].Color = ColorSet.GetColour(g.Data);
                        colorGridViewTwo.RefreshData();
                        g.Effect = DragDropEffects.All;
                        return;
                    }
                }
            }
            else if (g.Data.GetDataPresent("BrireLix.Spatial.VU.Colours.ColorSet")) {
                Point clientPoint = colorGridTwo.PointToClient(new Point(g.X, g.Y));
                dropHitInfo = colorGridViewTwo.CalcHitInfo(clientPoint.X, clientPoint.Y);
                i = 0;
                if (dropHitInfo.InDataRow) {
                    k = dropHitInfo.RowHandle;
                    if (k >= 0 && k < Layer.NumberColourMapper.Items.Count) {
                        i = k;
                    }
                }
                colorSet = g.Data.GetData("BrireLix.Spatial.VU.Colours.ColorSet") as ColorSet;
                // The count is clamped against Items.Count, so a set longer than the remaining
                // rows writes only up to the last row.
                for (count = Math.Min(colorSet.Count, Layer.NumberColourMapper.Items.Count - i), x = 0; x < count; x++) {
                    Layer.NumberColourMapper.Items.Values[i + x].Color = colorSet[x];
                }
                colorGridViewTwo.RefreshData();
                g.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Each check shows a message and returns at the first failure: the expression is blank, it
        /// does not compile, or it has no data source. Only an expression that passes all three
        /// reaches the range query.
        /// </summary>
        private void ComputeRangeFromExpression(object e, EventArgs g) {
            if (expressionEdit.Value.Trim() == string.Empty) {
                MessageBox.Show("Please enter an expression to calculate the values from ");
                return;
            }
            DataSourceComputedValue computed = new DataSourceComputedValue(currentLayer);
            computed.Expression = expressionEdit.Value;
            if (!computed.Compile()) {
                MessageBox.Show("There is a problem in this expression: " + computed.ErrorString);
                return;
            }
            if (!computed.HasData) {
                MessageBox.Show("There are no datasources to get values from, try entering a static value");
                return;
            }
            // The minimum starts at the largest double and the maximum at the smallest, the usual
            // seeds for a running range passed by reference.
            double minValue = double.MaxValue;
            double maxValue = double.MinValue;
            int count;
            computed.GetNumericRange(ref minValue, ref maxValue, out count);
            // The minimum goes to expressionSpinFour and the maximum to expressionSpinThree.
            SetClampedValue(expressionSpinFour, minValue);
            SetClampedValue(expressionSpinThree, maxValue);
        }

        private void ClearExpression(object e, EventArgs g) {
            expressionEdit.Value = string.Empty;
        }

        private void OnCustomPropertyDescriptors(object e, DevExpress.XtraVerticalGrid.Events.CustomPropertyDescriptorsEventArgs g) {
        }

        private void ShowGridPopupMenu(object e, PopupMenuShowingEventArgs g) {
            // Replaces the default menu with a new GridViewMenu for drapeGridView. It adds four
            // items, each bound to its handler and an icon.
            g.Menu = new GridViewMenu(drapeGridView);
            (g.Menu as DevExpress.Utils.Menu.DXSubMenuItem).Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Add", AddImageDrape, ImageResources.GetBitmap006()));
            (g.Menu as DevExpress.Utils.Menu.DXSubMenuItem).Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Remove", RemoveSelectedDrapes, ImageResources.GetBitmap152()));
            (g.Menu as DevExpress.Utils.Menu.DXSubMenuItem).Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Clear", ClearDrapes, ImageResources.GetBitmap042()));
            (g.Menu as DevExpress.Utils.Menu.DXSubMenuItem).Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export", SaveSelectedDrape, ImageResources.GetBitmap076()));
        }

        protected override void Dispose(bool disposing) {
            // Components are released only on an explicit dispose, not from a finalizer, and the
            // base class is always disposed afterwards.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
