/*
 * Handles the routing control's user actions: copying a cluster's pool to other clusters, adding
 * clusters for packed values that have no pool, loading demands from the clipboard or a CSV file
 * into aln, defining named spreadsheet tables from the selection, offering point-key lookups while
 * editing cells, and writing one GPX file per vehicle instance from aln.Results. Most handlers ask
 * the user to confirm, then call aln.Validate(false) and stop when it returns false. Cluster edits
 * go into aln.Clusters, so the grid has to be refreshed or rebound after each change. GPX export
 * reads its column and folder choices from amm, which EditGpxSettings fills in and saves to
 * application settings.
 */
using DevExpress.Export;
using DevExpress.Spreadsheet;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraTab.ViewInfo;
using BrireLix.Spatial.GPX;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;
using RoutingDBControls.Routing;
using RoutingDBControls.Routing.Cluster;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RoutingDBControls;

public partial class ucQVRW : UserControl, IRoutingControl
{
    private void SetPoolOfSelected_Click(object sender, EventArgs e)
    {
        // The focused row's pool is copied to every selected row, so at least two selected rows
        // are needed for anything to change. Otherwise a message is shown and the handler returns.
        int[] array = aqn.GetSelectedRows();
        var dt = t.gf(1463222637);
        if (array.Length < 2)
        {
            MessageBox.Show(dt);
            return;
        }

        dt = t.gf(1463222444);
        if (MessageBox.Show(dt, t.gf(1463222487), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        {
            return;
        }

        try
        {
            if (!aln.Validate(false))
            {
                return;
            }
        }
        catch (Exception ex)
        {
            dt = t.gf(1463222471);
            MessageBox.Show(ex.Message ?? "", dt, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }

        // If the focused row is not a Cluster, for example when no row is focused, the handler
        // ends without changing anything.
        if (!(aqn.GetFocusedRow() is Cluster cluster))
        {
            return;
        }

        // Each row handle from GetSelectedRows is resolved to its Cluster through the view, so
        // sorting and filtering do not matter. Example: with rows 2, 5 and 7 selected and row 5 focused with pool
        // "A", all three rows get "A".
        for (int i = 0; i < array.Length; i++)
        {
            if (aqn.GetRow(array[i]) is Cluster selected)
            {
                selected.Pool = cluster.Pool;
            }
        }

        // The pools were changed in the list itself rather than through the grid, so the view must
        // refresh to show them.
        aqn.RefreshData();
    }

    private void AddMissingClusters_Click(object sender, EventArgs e)
    {
        var dt = t.gf(1463222474);
        if (MessageBox.Show(dt, t.gf(1463222285), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        {
            return;
        }

        try
        {
            if (!aln.Validate(false))
            {
                return;
            }
        }
        catch (Exception ex)
        {
            dt = t.gf(1463222471);
            MessageBox.Show(ex.Message ?? "", dt, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }

        // Each packed cluster value whose pool lookup returns an empty string gets a new cluster
        // in CurrentPool. Values that already have a pool are left as they are, so running this
        // twice adds nothing new.
        foreach (string value in aln.GetPackedClusterValuesSet())
        {
            if (aln.Clusters.Pool(value) == string.Empty)
            {
                aln.Clusters.Add(new Cluster
                {
                    Key = value,
                    Pool = CurrentPool
                });
            }
        }

        // ReIndex runs once, after all additions. The data source is then set to null and back so
        // the grid rebinds to the list's new contents.
        aln.Clusters.ReIndex(true);
        aqm.DataSource = null;
        aqm.DataSource = aln.Clusters;
    }

    private void PoolEditor_BeforePopup(object sender, EventArgs e)
    {
        // The pool list is rebuilt every time the dropdown opens, so pools added since the last
        // popup appear.
        asj.Items.Clear();
        ComboBoxItemCollection items = asj.Items;
        object[] values = aln.GetPools();
        items.AddRange(values);
    }

    private void CopyClusters_Click(object sender, EventArgs e)
    {
        aqn.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.True;
        aqn.CopyToClipboard();
    }

    private void PasteClusters_Click(object sender, EventArgs e)
    {
        // Append mode adds pasted rows as new clusters instead of overwriting the rows at the
        // focus.
        aqn.OptionsClipboard.PasteMode = PasteMode.Append;
        aqn.PasteFromClipboard();
    }

    private void PasteDemands_ItemClick(object sender, ItemClickEventArgs e)
    {
        // A null table ends the handler and leaves the demands unchanged.
        DataTable dataTable = PasteFromClipboard(true);
        if (dataTable == null)
        {
            return;
        }

        try
        {
            // If UpdateDemands throws, its message is appended to the error text and bmf is not
            // called.
            aln.UpdateDemands(dataTable);
            bmf(t.gf(1463222394), 0);
        }
        catch (Exception ex)
        {
            ucRoutingPresentation.ShowError(t.gf(1463222352) + ex.Message);
        }
    }

    private void LoadDemandsCsv_ItemClick(object sender, ItemClickEventArgs e)
    {
        // The CSV path follows the same steps as the clipboard path: a null table stops the
        // handler, and an UpdateDemands failure is reported through ShowError.
        DataTable dataTable = LoadCsv(t.gf(1463238583));
        if (dataTable == null)
        {
            return;
        }

        try
        {
            aln.UpdateDemands(dataTable);
            bmf(t.gf(1463222394), 0);
        }
        catch (Exception ex)
        {
            ucRoutingPresentation.ShowError(t.gf(1463222352) + ex.Message);
        }
    }

    private void AutoClusterMethod_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowAutoClusterControl();
    }

    private void ShowAutoClusterControl()
    {
        // Item2 and Item3 of the selected tuple are types. Item2 is created as the IAutoCluster
        // and Item3 as the UserControl that is given that instance.
        Tuple<string, Type, Type> tuple = arj.SelectedItem as Tuple<string, Type, Type>;
        // The panel is cleared even when nothing is selected, so a null selection leaves it empty.
        ari.Controls.Clear();
        if (tuple != null)
        {
            var obj = Activator.CreateInstance(tuple.Item2) as IAutoCluster;
            amk = Activator.CreateInstance(tuple.Item3) as UserControl;
            IAutoClusterCtl autoClusterCtl = amk as IAutoClusterCtl;
            autoClusterCtl.AutoCluster = obj;
            amk.Dock = DockStyle.Fill;
            ari.Controls.Add(amk);
            amk.Visible = true;
            autoClusterCtl.Manager = alz;
        }
    }

    private void ClearClusterColumn_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show(t.gf(1463238409), t.gf(1463238472), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
        {
            return;
        }

        try
        {
            // The column to blank is the item selected in arn. With no selection the name is
            // empty.
            string text = arn.SelectedItem?.ToString() ?? string.Empty;
            DataTable pointTable = aln.PointTable;
            if (pointTable == null)
            {
                return;
            }

            // Every point row gets an empty string in that column. A name that is not a column of
            // the table throws, and the catch below reports it.
            foreach (DataRow item in pointTable.Rows)
            {
                item[text] = string.Empty;
            }

            string text2 = t.gf(1463225678);
            bme(text2, text);
        }
        catch (Exception ex)
        {
            string gf = t.gf(1463254825);
            MessageBox.Show(gf + ex.Message);
        }
    }

    private void TabControl_CustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e)
    {
        // The close button on page arb shows or hides panel ask instead of closing the page, and
        // atg is moved and resized to fill the space below bkh and, when it is shown, ask.
        // Example: with bkh at top 0 and height 30, ask height 100 and arb height 500, atg sits at
        // 130 with height 370 when ask is shown, and at 30 with height 470 when it is hidden.
        if (e.ActivePage == arb && e.Button.Kind == ButtonPredefines.Close)
        {
            if (ask.Visible)
            {
                ask.Visible = false;
                atg.Top = bkh.Top + bkh.Height;
                atg.Height = arb.Height - bkh.Height;
            }
            else
            {
                atg.Top = bkh.Top + bkh.Height + ask.Height;
                atg.Height = arb.Height - bkh.Height - ask.Height;
                ask.Visible = true;
            }
        }
    }

    private void Spreadsheet_PopupMenuShowing(object sender, DevExpress.XtraSpreadsheet.PopupMenuShowingEventArgs e)
    {
        // Only menu type 7 gets the extra items; every other menu is left unchanged.
        if (e.MenuType != (SpreadsheetMenuType)7)
        {
            return;
        }

        Cell activeCell = atg.ActiveCell;
        Table table = bme();
        // The four items are added only when the active cell is on the same worksheet as the table
        // from bme() and inside that table's data range.
        if (table != null && table.DataRange.Worksheet == activeCell.Worksheet && table.DataRange.IsIntersecting(activeCell))
        {
            e.Menu.Items.Add(new DXMenuHeaderItem
            {
                Caption = t.gf(1463238313)
            });
            e.Menu.Items.Add(new DXMenuItem(t.gf(1463238303), bnm, (SvgImage)r.ckl(), (DXMenuItemPriority)0));
            e.Menu.Items.Add(new DXMenuItem(t.gf(1463238285), bnn, (SvgImage)r.ckh(), (DXMenuItemPriority)0));
            e.Menu.Items.Add(new DXMenuItem(t.gf(1463239055), bno, (SvgImage)r.ckf(), (DXMenuItemPriority)0));
            e.Menu.Items.Add(new DXMenuItem(t.gf(1463238384), bnp, (SvgImage)r.ckj(), (DXMenuItemPriority)0));
        }
    }

    private void DefineDemandTable_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            // The wait form is closed in finally, so it also closes when DefineTable or bmf
            // throws; errors are shown in a message box.
            blc.ShowWaitForm();
            blc.SetWaitFormDescription(t.gf(1463238369));
            string p2 = t.gf(1463225678);
            DefineTable(p2);
            bmf(false);
        }
        catch (Exception ex)
        {
            string caption = t.gf(1463238343);
            MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        finally
        {
            blc.CloseWaitForm();
        }
    }

    private void DefineOtherTable_ItemClick(object sender, ItemClickEventArgs e)
    {
        // This path uses only a wait cursor and has no catch, so exceptions from DefineTable or
        // bmf leave the handler.
        using var p2 = new WaitCursor(null);
        string p3 = t.gf(1463225009);
        DefineTable(p3);
        bmf(false);
    }

    private void AdvancedOptions_ItemClick(object sender, ItemClickEventArgs e)
    {
        var obj = new frmOptAdvanced
        {
            Items = aln.StrategyItems
        };
        // The dialog works on aln.StrategyItems directly, and its result is not checked.
        obj.ShowDialog(ParentForm);
    }

    private void DefineTable(string tableName)
    {
        // The selection becomes a table with a header row, so it needs at least two rows to leave
        // one data row; a smaller selection is refused.
        CellRange selection = atg.Selection;
        string gf = t.gf(1463238183);
        if (selection.RowCount < 2)
        {
            MessageBox.Show(gf);
            return;
        }

        // A selection that overlaps any other table on the same sheet is refused. Overlap with the
        // table being redefined is allowed because that table is dissolved below. The name match
        // is case-sensitive.
        foreach (Table item in clu())
        {
            if (item.Range.Worksheet == selection.Worksheet && item.Range.IsIntersecting(selection) && string.Compare(tableName, item.Name, ignoreCase: false) != 0)
            {
                var text = t.gf(1463238256);
                var gf2 = t.gf(1463238222);
                MessageBox.Show(text + item.Name + gf2 + item.Name);
                return;
            }
        }

        try
        {
            // BeginUpdate and EndUpdate sit in try/finally, so the workbook's update count stays
            // balanced even when Add throws.
            selection.Worksheet.Workbook.BeginUpdate();
            Table table = bme(tableName);
            if (table != null)
            {
                // The old table is turned back into a plain range, which keeps its cells, so its
                // name is free for the new table.
                table.ConvertToRange();
            }

            // The defined name is removed as well, so no leftover name clashes with the new table.
            atg.Document.DefinedNames.Remove(tableName);
            selection.Worksheet.Tables.Add(selection, tableName, true);
        }
        finally
        {
            selection.Worksheet.Workbook.EndUpdate();
        }
    }

    private void Spreadsheet_CustomCellEdit(object sender, SpreadsheetCustomCellEditEventArgs e)
    {
        // The cell editor is replaced with a grid lookup over aln.PointTable only for cells in the
        // data range of the table from bmf() whose column, as mapped by bme(table, name), is the
        // start or end point column. The point key is both stored and shown.
        Table table = bmf();
        if (table != null && e.Cell.Worksheet == table.Range.Worksheet && table.DataRange.IsIntersecting(e.Cell) && (e.Cell.ColumnIndex == bme(table, aln.StartPointColumn) || e.Cell.ColumnIndex == bme(table, aln.EndPointColumn)))
        {
            RepositoryItemGridLookUpEdit repositoryItem = new RepositoryItemGridLookUpEdit
            {
                DataSource = aln.PointTable,
                ValueMember = aln.PointKeyColumn,
                DisplayMember = aln.PointKeyColumn
            };
            e.RepositoryItem = repositoryItem;
        }
    }

    private void GpxSettings_ItemClick(object sender, ItemClickEventArgs e)
    {
        EditGpxSettings();
    }

    private bool EditGpxSettings()
    {
        // Returns false before the dialog opens if the point or vehicle table is missing. It
        // returns true only when the user confirms; then the four choices are written to amm and
        // its string form is saved to application settings.
        if (aln.PointTable == null || aln.VehicleTable == null)
        {
            MessageBox.Show(t.gf(1463238020));
            return false;
        }

        var frmGpxSettings = new frmGpxSettings();
        frmGpxSettings.PointColumns = from DataColumn c in aln.PointTable.Columns
            select c.ColumnName;
        frmGpxSettings.VehicleColumns = from DataColumn c in aln.VehicleTable.Columns
            select c.ColumnName;
        frmGpxSettings.PointNameColumn = amm.bom();
        frmGpxSettings.PointDescriptionColumn = amm.bon();
        frmGpxSettings.VehicleNameColumn = amm.boo();
        frmGpxSettings.ExportFolder = amm.bop();
        if (frmGpxSettings.ShowDialog() == DialogResult.OK)
        {
            amm.bom(frmGpxSettings.PointNameColumn);
            amm.bon(frmGpxSettings.PointDescriptionColumn);
            amm.boo(frmGpxSettings.VehicleNameColumn);
            amm.bop(frmGpxSettings.ExportFolder);
            Properties.Settings.rd().GpxExportSettings = amm.ToString();
            Properties.Settings.rd().Save();
            return true;
        }

        return false;
    }

    private string GetFieldText(DataRow row, string column)
    {
        // A DBNull value becomes an empty string. A column that is missing from the row's table
        // yields a fixed substitute text instead of throwing.
        if (row.Table.Columns.Contains(column))
        {
            object obj = row[column];
            if (obj == DBNull.Value)
            {
                return string.Empty;
            }

            return obj.ToString();
        }

        return t.gf(1463238123);
    }

    private void ExportGpx_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (aln.Results == null)
        {
            MessageBox.Show(t.gf(1463238084));
            return;
        }

        // When amm.cml() is false, the settings dialog opens first, and cancelling it stops the
        // export.
        if (!amm.cml() && !EditGpxSettings())
        {
            return;
        }

        try
        {
            blc.ShowWaitForm();
            blc.SetWaitFormDescription(t.gf(1463237943));
            var gPXLib = new GPXLib();
            gPXLib.Creator = t.gf(1463237929);
            // num and num2 hold the previous result's vehicle index and instance. Starting at -1
            // makes the first result begin a new route.
            int num = -1;
            int num2 = -1;
            foreach (Result result in aln.Results)
            {
                // Results are expected to be grouped by vehicle and instance. Each change writes
                // the collected route to a file named from the vehicle row and the instance, then
                // clears it. Example: results (0,0), (0,0), (1,0) give a file for vehicle 0,
                // instance 0, with two points, and a second file for vehicle 1.
                if (result.VehicleIndex != num || result.VehicalInstance != num2)
                {
                    // On the first result no route has been collected yet, and num is still -1, so
                    // saving is skipped.
                    if (gPXLib.RteList.Count > 0)
                    {
                        gPXLib.SaveToFile(Path.Combine(amm.bop(), GetFieldText(aln.VehicleTable.Rows[num], amm.boo()) + string.Format(t.gf(1463238011), num2)));
                    }

                    gPXLib.RteList.Clear();
                }

                DataRow p = aln.PointTable.Rows[result.PointIndex];
                gPXLib.AddRoutePoint(t.gf(1463237992), new Wpt((decimal)aln.GetY(p), (decimal)aln.GetX(p))
                {
                    Name = GetFieldText(p, amm.bom()),
                    Desc = GetFieldText(p, amm.bon())
                });
                num2 = result.VehicalInstance;
                num = result.VehicleIndex;
            }

            // The last group is never followed by a change, so it is written here after the loop.
            if (gPXLib.RteList.Count > 0)
            {
                gPXLib.SaveToFile(Path.Combine(amm.bop(), GetFieldText(aln.VehicleTable.Rows[num], amm.boo()) + string.Format(t.gf(1463238011), num2)));
            }
        }
        catch (Exception ex)
        {
            string gf = t.gf(1463254825);
            MessageBox.Show(gf + ex.Message);
        }
        finally
        {
            blc.CloseWaitForm();
        }
    }

    protected override void Dispose(bool disposing)
    {
        // amn is the only field disposed here; the base class handles the rest.
        if (disposing && amn != null)
        {
            amn.Dispose();
        }

        base.Dispose(disposing);
    }
}
