using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmLayerStats : Form, IViewState
    {
        /// <summary>
        /// Numeric values of the selected column for statistics. Handles DataTable, GridZ and
        /// IRowSet data; any other data kind yields nothing.
        /// </summary>
        private IEnumerable<double> GetValues()
        {
            // With no selection the sequence is empty, and the histogram is cleared.
            if (this.columnComboBox.SelectedIndex == -1)
                yield break;

            var table = this.currentLayer.Data as DataTable;
            if (table != null)
            {
                // The name may be a real column or a calculated column; a real column wins when
                // both match.
                int calculatedIndex = this.currentLayer.CalculatedColumns.IndexOf(this.GetSelectedColumnName());
                int columnIndex = table.Columns.IndexOf(this.GetSelectedColumnName());
                // A name that is neither stored nor calculated gives an empty sequence rather than
                // an error.
                if (columnIndex == -1 && calculatedIndex == -1)
                    yield break;

                // For example, with both boxes checked and three highlighted geometries of which
                // one is hidden, at most two values are returned.
                bool visibleOnly = this.filterCheckBox.Checked;
                // Source of rows: highlighted geometries if chosen, else all geometries of a
                // displayed layer, else every table row when the layer is hidden.
                if (this.highlightCheckBox.Checked)
                {
                    foreach (Geometry geometry in this.currentLayer.HighlightedGeometries())
                    {
                        // With the filter checked, hidden geometries are left out.
                        if (visibleOnly && !geometry.Visible)
                            continue;
                        var row = geometry.Tag as DataRow;
                        // Geometries without a DataRow tag and deleted rows are skipped; reading a
                        // deleted row would throw.
                        if (row == null || row.RowState == DataRowState.Deleted)
                            continue;
                        if (columnIndex != -1)
                        {
                            // The column is read by position, which was resolved once above rather
                            // than per row.
                            object value = row[columnIndex];
                            if (value == null || value == DBNull.Value)
                                continue;
                            yield return Convert.ToDouble(value);
                        }
                        else
                        {
                            // The calculated value is computed afresh for each row by passing the
                            // DataRow to the column's Calculation delegate.
                            object value = this.currentLayer.CalculatedColumns[calculatedIndex].Calculation(row);
                            if (value == null || value == DBNull.Value)
                                continue;
                            yield return Convert.ToDouble(value);
                        }
                    }
                }
                else if (this.currentLayer.Display)
                {
                    // This visits geometries, not table rows, so rows that have no geometry do not
                    // contribute.
                    foreach (Geometry geometry in this.currentLayer.AllGeometries)
                    {
                        if (visibleOnly && !geometry.Visible)
                            continue;
                        var row = geometry.Tag as DataRow;
                        if (row == null || row.RowState == DataRowState.Deleted)
                            continue;
                        if (columnIndex != -1)
                        {
                            object value = row[columnIndex];
                            if (value == null || value == DBNull.Value)
                                continue;
                            yield return Convert.ToDouble(value);
                        }
                        else
                        {
                            object value = this.currentLayer.CalculatedColumns[calculatedIndex].Calculation(row);
                            if (value == null || value == DBNull.Value)
                                continue;
                            yield return Convert.ToDouble(value);
                        }
                    }
                }
                else
                {
                    // Hidden layer: geometry visibility plays no part, so the filter checkbox is
                    // ignored here.
                    foreach (DataRow row in table.Rows)
                    {
                        if (row == null || row.RowState == DataRowState.Deleted)
                            continue;
                        // The same rule as above: a stored column is used when one matched, else
                        // the calculated column.
                        object value = columnIndex != -1
                            ? row[columnIndex]
                            : this.currentLayer.CalculatedColumns[calculatedIndex].Calculation(row);
                        if (value == null || value == DBNull.Value)
                            continue;
                        yield return Convert.ToDouble(value);
                    }
                }
                // This ends the sequence so that a table is never also tested as a grid or a row
                // set.
                yield break;
            }

            var grid = this.currentLayer.Data as GridZ;
            if (grid != null)
            {
                // Grid variables are looked up by the combo box text, not through
                // GetSelectedColumnName.
                IGridVariable variable = grid.Variables[this.columnComboBox.SelectedItem.ToString()];
                if (variable == null)
                    yield break;
                // Grid values are not null-checked, unlike table values.
                foreach (object value in variable.AllValues())
                    yield return Convert.ToDouble(value);
                yield break;
            }

            var rowSet = this.currentLayer.Data as BrireLix.Spatial.Tabular.IRowSet;
            if (rowSet == null)
                yield break;

            // The column is matched by exact name; if names repeat, the first match is used.
            BrireLix.Spatial.Tabular.IColumn column = rowSet.Table.Columns.FirstOrDefault(this.IsSelectedColumn);
            if (column == null)
                yield break;

            bool visible = this.filterCheckBox.Checked;
            if (this.highlightCheckBox.Checked)
            {
                foreach (Geometry geometry in this.currentLayer.HighlightedGeometries())
                {
                    if (visible && !geometry.Visible)
                        continue;
                    // Row-set rows have no deleted state to check, so only a missing IRow tag is
                    // skipped.
                    var row = geometry.Tag as BrireLix.Spatial.Tabular.IRow;
                    if (row == null)
                        continue;
                    // The value is looked up by the matched column's name through the row's Item
                    // indexer.
                    object value = row.Item[column.Name];
                    if (value == null)
                        continue;
                    yield return Convert.ToDouble(value);
                }
            }
            else if (this.currentLayer.Display)
            {
                foreach (Geometry geometry in this.currentLayer.AllGeometries)
                {
                    if (visible && !geometry.Visible)
                        continue;
                    var row = geometry.Tag as BrireLix.Spatial.Tabular.IRow;
                    if (row == null)
                        continue;
                    object value = row.Item[column.Name];
                    if (value == null)
                        continue;
                    yield return Convert.ToDouble(value);
                }
            }
            else
            {
                // Null values are skipped for row sets, as in the branches above.
                foreach (BrireLix.Spatial.Tabular.IRow row in rowSet)
                {
                    object value = row.Item[column.Name];
                    if (value == null)
                        continue;
                    yield return Convert.ToDouble(value);
                }
            }
        }
    }
}
