/*
 * Binds the routing problem object aln to a panel of combo boxes, ribbon items, grids and a pivot
 * table. Column lists are refilled from the point and vehicle tables, and then the mapped column
 * names are selected back into them. Edits flow the other way through bms into aln. Grid and pivot
 * layouts and the pivot selection are stored as strings in aln's property bag and restored from
 * it. A history of highlighted point row indexes (list ama, cursor amb) lets the user step back
 * and forth, and amc suppresses recording while an entry is replayed. Cluster columns are mirrored
 * as ribbon combos and as unbound grid columns tagged by index, and tables move to and from CSV
 * files and the clipboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using BrireLix.Routing;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.Routing;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.RoutingDB.Routing;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Addins;
using BrireLix.Spatial.VU.Data;
using BrireLix.Spatial.VU.Filtering;
using BrireLix.Spatial.VU.Rendering;
using BrireLix.Spatial.VU.SceneManagement;
using RoutingDBControls.Routing;
using RoutingDBControls.Routing.Cluster;


namespace RoutingDBControls
{
    public partial class ucQVRW : UserControl, IRoutingControl
    {
        /// <summary>
        /// Copies the selected cells of ant without column headers, so the clipboard holds only
        /// values.
        /// </summary>
        void bmi(object sender, EventArgs e)
        {
            ant.OptionsBehavior.CopyToClipboardWithColumnHeaders=false;
            ant.CopyToClipboard();
        }

        /// <summary>
        /// Raised with null to clear any shown arc when the user leaves tab page ard.
        /// </summary>
        public event ShowArcDelegate ShowArc;

        /// <summary>
        /// Takes no action on selection changes.
        /// </summary>
        void bme(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Fires only when a subscriber exists and the newly selected page is not ard, so switching
        /// onto ard leaves any arc shown.
        /// </summary>
        void bme(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (ShowArc != null && ara.SelectedTabPage != ard)
            {
                ShowArc(null);
            }
        }

        /// <summary>
        /// Setting the host also caches its scene manager in alz and hands it to amk when amk
        /// implements IAutoClusterCtl. alz is used later for highlight refreshes, so Host must be
        /// set before any selection is replayed.
        /// </summary>
        public ISpatialUIHost Host
        {
            get
            {
                return aly;
            }

            set
            {
                aly = value;
                alz = aly.SceneManager;
                IAutoClusterCtl autoCluster = amk as IAutoClusterCtl;
                if (autoCluster != null)
                {
                    autoCluster.Manager = alz;
                }
            }
        }

        /// <summary>
        /// Refills a plain combo with the column names of table and keeps the previous selection by
        /// name. With addEmpty, a placeholder entry goes first. With numericOnly, only float,
        /// double, int and decimal columns are listed, so a long or short column is left out. A
        /// null table leaves only the placeholder, if any.
        /// </summary>
        void bme(ComboBox combo, DataTable table, bool addEmpty, bool numericOnly)
        {
            // Captured before Clear, because clearing the items drops the selection.
            string selected = combo.SelectedItem?.ToString();
            combo.Items.Clear();

            if (addEmpty)
            {
                combo.Items.Add(t.gf(1463245169));
            }

            if (table != null)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (!numericOnly || (numericOnly && (column.DataType == typeof(float) || column.DataType == typeof(double) || column.DataType == typeof(int) || column.DataType == typeof(decimal))))
                    {                           
                        combo.Items.Add(column.ColumnName);
                    }
                }
            }

            // Assigning by string selects the item again only when a column of that name is still
            // listed.
            if (selected != null)
            {
                combo.SelectedItem = selected;
            }
        }

        /// <summary>
        /// Same refill for a checked combo edit, but with no placeholder entry; the previous
        /// EditValue is put back afterwards.
        /// </summary>
        void bme(DevExpress.XtraEditors.CheckedComboBoxEdit combo, DataTable table, bool numericOnly)
        {
            object selected = combo.EditValue;
            combo.Properties.Items.Clear();

            if (table != null)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (!numericOnly || (numericOnly && (column.DataType == typeof(float) || column.DataType == typeof(double) || column.DataType == typeof(int) || column.DataType == typeof(decimal))))
                    {                           
                        combo.Properties.Items.Add(column.ColumnName);
                    }
                }
            }

            // Restoring a value that no longer matches the new items may throw; any such failure
            // is swallowed, and the edit keeps whatever state it has.
            try
            {
                combo.EditValue = selected;
            }
            catch
            {}
        }

        // Overload for ribbon item
        void bme(string message, bool isError)
        {
            // Shows the message in ribbon item blb with two fixed substrings stripped out, and
            // paints the item red for errors and white otherwise.
            blb.ItemAppearance.SetWordWrap(DevExpress.Utils.WordWrap.Wrap);
            blb.Caption = message.Replace(t.gf(1463224519), string.Empty).Replace(t.gf(1463254232), string.Empty);
            blb.ItemAppearance.Normal.BackColor = isError ? Color.Red : Color.White;
        }

        /// <summary>
        /// Pushes the model state into the whole panel. It optionally reloads the input data,
        /// rebuilds the input sheet, refills every column combo from the current tables, and then
        /// selects each mapped column name from aln. This order matters because a combo can select
        /// only a name that its refill has just listed. Pools, cluster widgets, vehicle ID columns
        /// and cluster values are rebuilt last.
        /// </summary>
        void bmf(bool reloadData)
        {
            if (reloadData) LoadInputSheetData();

            // A status message is shown first. If LoadInputSheet throws, the error text replaces
            // it in red, and the rest of the refresh still runs.
            bme(t.gf(1463224527), false);
            try
            {
                LoadInputSheet();
            }
            catch (Exception ex)
            {
                bme(ex.Message ?? string.Empty, true);
            }

            bmv();
            bmw();

            arx.Checked = aln.AutoLevel;
            bkx.Checked = aln.HandleAsManyAsPossible;
            asb.EditValue = aln.AutoLevelTolerancePercentage;
            arz.EditValue = aln.MaxTrips;

            ana.SelectedItem = aln.PointKeyColumn;
            aql.EditValue = aln.ClusterColumn;
            anm.SelectedItem = aln.DelayColumn;
            ank.SelectedItem = aln.DemandColumn;
            ani.SelectedItem = aln.StartTimeColumn;
            anf.SelectedItem = aln.EndTimeColumn;
            blz.SelectedItem = aln.AllowedVehicleTypesColumn;
            anc.SelectedItem = aln.XCoordColumn;
            amz.SelectedItem = aln.YCoordColumn;
            ano.SelectedItem = aln.LoadTimeFactorColumn;
            aqa.SelectedItem = aln.PointVehicleColumn;
            aqu.SelectedItem = aln.PointPoolColumn;
            arv.SelectedItem = aln.PointVisitsColumn;
            ate.EditValue = aln.VehicleKeyColumn;
            asq.SelectedItem = aln.CapacityColumn;
            asv.SelectedItem = aln.TravelTimeFactorColumn;
            asr.SelectedItem = aln.ShiftTimeColumn;
            asw.SelectedItem = aln.StartPointColumn;
            asz.SelectedItem = aln.EndPointColumn;
            atb.SelectedItem = aln.VehiclePoolColumn;
            blx.SelectedItem = aln.VehicleTypeColumn;
            atd.SelectedItem = aln.PriorityColumn;
            aso.SelectedItem = aln.CountColumn;
            blf.SelectedItem = aln.VehicleTimeCostFactorColumn;
            blg.SelectedItem = aln.VehicleDistanceCostFactorColumn;
            // TimeLimitSecs is cast to decimal for the edit bkn; bms converts it back with
            // Convert.ToInt32.
            bkn.EditValue = (decimal)aln.TimeLimitSecs;
            bkr.EditValue = aln.WeightsIndex;

            bmr();
            bnd();
            bnf();
            bne();
        }

        /// <summary>
        /// Restores the saved layout of grid view aqn from the property bag, and then the result
        /// views.
        /// </summary>
        void bmp()
        {
            bme(aqn, aln.SafegetProperty(t.gf(1463224371)));
            bmq();
        }

        /// <summary>
        /// Restores the layouts of any and the pivot ash, then the pivot cell selection. bmu writes
        /// under the same keys, so the two methods must change together.
        /// </summary>
        void bmq()
        {
            bme(any, aln.SafegetProperty(t.gf(1463224352)));
            bme(ash, aln.SafegetProperty(t.gf(1463224342)));
            bmf(ash, aln.SafegetProperty(t.gf(1463224346)));
        }

        /// <summary>
        /// Fills both pool lists, aqj and arl, from aln.GetPools and restores the current pool on
        /// aqi. The pool picker is hidden when no vehicle pool column is mapped or when its name
        /// starts with a fixed prefix.
        /// </summary>
        void bmr()
        {
            // Read before the lists are cleared, so the current pool survives the refill.
            string pool = CurrentPool;
            aqj.Items.Clear();
            arl.Items.Clear(); 
            foreach (string poolName in aln.GetPools())
            {
                aqj.Items.Add(poolName);
                arl.Items.Add(poolName);
            }

            aqi.EditValue = pool;

            if (string.IsNullOrWhiteSpace(aln.VehiclePoolColumn) || aln.VehiclePoolColumn.StartsWith(t.gf(1463224433)))
            {
                aqh.Visible = false;
                aqi.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            else
            {
                aqh.Visible = true;
                aqi.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            }
        }

        /// <summary>
        /// Copies every combo selection back into aln's column mappings; a combo with nothing
        /// selected gives null. The time limit and weights index go through Convert.ToInt32, which
        /// throws on non-numeric values. The input sheet is rebuilt afterwards so that it reflects
        /// the new mapping.
        /// </summary>
        void bms()
        {
            aln.PointKeyColumn = ana.SelectedItem?.ToString();
            aln.ClusterColumn = aql.EditValue?.ToString();
            aln.DelayColumn = anm.SelectedItem?.ToString();
            aln.DemandColumn = ank.SelectedItem?.ToString();
            aln.StartTimeColumn = ani.SelectedItem?.ToString();
            aln.EndTimeColumn = anf.SelectedItem?.ToString();
            aln.XCoordColumn = anc.SelectedItem?.ToString();
            aln.YCoordColumn = amz.SelectedItem?.ToString();
            aln.LoadTimeFactorColumn = ano.SelectedItem?.ToString();
            aln.PointVehicleColumn = aqa.SelectedItem?.ToString();
            aln.PointPoolColumn = aqu.SelectedItem?.ToString();
            aln.AllowedVehicleTypesColumn = blz.SelectedItem?.ToString();
            aln.PointVisitsColumn = arv.SelectedItem?.ToString();

            aln.VehicleKeyColumn = ate.EditValue?.ToString();
            aln.CapacityColumn = asq.SelectedItem?.ToString();
            aln.TravelTimeFactorColumn = asv.SelectedItem?.ToString();
            aln.ShiftTimeColumn = asr.SelectedItem?.ToString();
            aln.StartPointColumn = asw.SelectedItem?.ToString();
            aln.EndPointColumn = asz.SelectedItem?.ToString();
            aln.VehiclePoolColumn = atb.SelectedItem?.ToString();
            aln.PriorityColumn = atd.SelectedItem?.ToString();
            aln.CountColumn = aso.SelectedItem?.ToString();
            aln.VehicleTypeColumn = blx.SelectedItem?.ToString();
            aln.VehicleDistanceCostFactorColumn = blg.SelectedItem?.ToString();
            aln.VehicleTimeCostFactorColumn = blf.SelectedItem?.ToString();

            aln.TimeLimitSecs = Convert.ToInt32(bkn.EditValue);
            aln.WeightsIndex = Convert.ToInt32(bkr.EditValue);

            LoadInputSheet();
        }

        /// <summary>
        /// Saves the input sheet data, then the layout of aqn and the result layouts, into aln's
        /// property bag.
        /// </summary>
        void bmt()
        {
            SaveInputSheetData();
            aln.PropertyBag[t.gf(1463224371)] = bme(aqn);
            bmu();
        }

        /// <summary>
        /// Writes the layouts of ash and any and the pivot selection rectangle under the keys that
        /// bmq reads back.
        /// </summary>
        void bmu()
        {
            aln.PropertyBag[t.gf(1463224342)] = bme(ash);
            aln.PropertyBag[t.gf(1463224346)] = bmf(ash);
            aln.PropertyBag[t.gf(1463224352)] = bme(any);
        }

        /// <summary>
        /// Serializes the grid view layout to a UTF-8 string, tagged with a fixed layout version,
        /// so it can be kept in the property bag.
        /// </summary>
        string bme(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            MemoryStream memoryStream = new MemoryStream();
            view.SaveLayoutToStream(memoryStream, new DevExpress.Utils.OptionsLayoutBase { LayoutVersion=t.gf(1463224441) });
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }

        /// <summary>
        /// Same serialization, for the pivot control.
        /// </summary>
        string bme(DevExpress.XtraPivotGrid.PivotGridControl pivot)
        {
            MemoryStream memoryStream = new MemoryStream();
            pivot.SaveLayoutToStream(memoryStream, new DevExpress.Utils.OptionsLayoutBase { LayoutVersion = t.gf(1463224441) });
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }

        /// <summary>
        /// Restores a layout string unless it is null or Shift alone is held. Shift combined with
        /// another modifier still restores.
        /// </summary>
        void bme(DevExpress.XtraGrid.Views.Grid.GridView view, string layout)
        {
            if (layout != null && Control.ModifierKeys != Keys.Shift)
            {
                MemoryStream mem = new MemoryStream(Encoding.UTF8.GetBytes(layout));
                mem.Position = 0;
                view.RestoreLayoutFromStream(mem);
            }
        }

        /// <summary>
        /// Pivot counterpart of the grid restore, with the same null and Shift rules.
        /// </summary>
        void bme(DevExpress.XtraPivotGrid.PivotGridControl pivot, string layout)
        {
            if (layout != null && Control.ModifierKeys != Keys.Shift)
            {
                MemoryStream mem = new MemoryStream(Encoding.UTF8.GetBytes(layout));
                mem.Position = 0;
                pivot.RestoreLayoutFromStream(mem);
            }
        }

        /// <summary>
        /// Encodes the pivot cell selection as X, Y, width and height in a formatted string, read
        /// back by the overload below.
        /// </summary>
        string bmf(DevExpress.XtraPivotGrid.PivotGridControl pivot)
        {
            Rectangle selection = pivot.Cells.Selection;
            return string.Format(t.gf(1463224417), selection.X, selection.Y, selection.Width, selection.Height);
        }

        /// <summary>
        /// Parses four semicolon-separated integers as X, Y, Width and Height and selects that cell
        /// rectangle. For example, 2;0;3;1 selects three cells in row 0, starting at column 2. A
        /// null string leaves the selection alone, while fewer than four parts or a non-number
        /// throws.
        /// </summary>
        void bmf(DevExpress.XtraPivotGrid.PivotGridControl pivot, string selection)
        {
            if (selection != null)
            {
                string[] parts = selection.Split(';');
                var rect = new Rectangle(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]));
                pivot.Cells.Selection = rect;
            }
        }

        /// <summary>
        /// Refills all point-column combos from PointTable. The key and coordinate combos get no
        /// placeholder entry. Delay, demand, the two times, the coordinates, the load time factor
        /// and visits list numeric columns only.
        /// </summary>
        void bmv()
        {
            bme(ana, aln.PointTable, false, false);
            bme(anm, aln.PointTable, true, true);
            bme(ank, aln.PointTable, true, true);
            bme(ani, aln.PointTable, true, true);
            bme(anf, aln.PointTable, true, true);
            bme(anc, aln.PointTable, false, true);
            bme(amz, aln.PointTable, false, true);
            bme(ano, aln.PointTable, true, true);
            bme(aqa, aln.PointTable, true, false);
            bme(aqu, aln.PointTable, true, false);
            bme(blz, aln.PointTable, true, false);
            // ami is held true during the refill of the cluster combo aql and set back to its
            // prior value in finally, even on an exception.
            bool tmp = ami;
            try
            {
                ami = true;

                bme(aql, aln.PointTable, false);
            }
            finally
            {
                ami=tmp;
            }

            bme(arv, aln.PointTable, true, true);
            bme(arn, aln.PointTable, false, false);
            bme(arp, aln.PointTable, true, false);
            bme(anq, aln.PointTable, false, false);
        }

        /// <summary>
        /// Refills the vehicle-column combos from VehicleTable; the key uses the checked combo ate,
        /// which has no placeholder.
        /// </summary>
        void bmw()
        {
            bme(ate, aln.VehicleTable, false);
            bme(asq, aln.VehicleTable, true, true);
            bme(asv, aln.VehicleTable, true, true);
            bme(asw, aln.VehicleTable, true, false);
            bme(asz, aln.VehicleTable, true, false);
            bme(asr, aln.VehicleTable, true, true);
            bme(atb, aln.VehicleTable, true, false);
            bme(blx, aln.VehicleTable, true, false);
            bme(atd, aln.VehicleTable, true, false);
            bme(aso, aln.VehicleTable, true, false);
            bme(blf, aln.VehicleTable, true, true);
            bme(blg, aln.VehicleTable, true, true);
        }

        /// <summary>
        /// Yields each highlighted, visible point row once per visit. A row with 3 visits appears
        /// three times, and a row with 0 visits does not appear.
        /// </summary>
        IEnumerable<DataRow> clo()
        {
            foreach (DataRow row in aln.PointTable.Rows)
            {
                Geometry g = row.GetGeometry();
                if (g != null && g.Visible && g.Highlighted)
                {
                    for (int i = 0; i < aln.GetPointVisits(row); i++)
                    {
                        yield return row;
                    }
                }
            }
        }

        /// <summary>
        /// Yields highlighted, visible vehicle rows once each; rows without geometry are skipped.
        /// </summary>
        IEnumerable<DataRow> clz()
        {
            foreach (DataRow row in aln.VehicleTable.Rows)
            {
                Geometry g = row.GetGeometry();
                if (g != null && g.Visible && g.Highlighted)
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Builds the active subset from highlighted, visible points by row index. The subset is
        /// sized one larger than the point count, and each point is added as many times as its
        /// visit count.
        /// </summary>
        BrireLix.Spatial.RoutingDB.QVRW.QvrwProblem.Subset clp()
        {
            BrireLix.Spatial.RoutingDB.QVRW.QvrwProblem.Subset active = new BrireLix.Spatial.RoutingDB.QVRW.QvrwProblem.Subset(aln.PointTable.Rows.Count + 1);

            var rows = aln.PointTable.Rows;
            int hi = rows.Count;
            for (int i = 0; i < hi; i++)
            {
                Geometry g = rows[i].GetGeometry();
                if (g != null && g.Visible && g.Highlighted)
                {
                    // Append multiple occurrences of this point
                    active.AddMulti(i, aln.GetPointVisits(rows[i]));
                }
            }

            return active;
        }

        // update availability of left/right arrows on delay screen
        void bmx()
        {
            // aps follows the forward check and apr the backward check.
            aps.Enabled = cmj();
            apr.Enabled = cmi();
        }

        /// <summary>
        /// True when an entry exists before the cursor amb; for amb 0 it is false.
        /// </summary>
        bool cmi()
        {
            int left = amb - 1;
            return left >= 0 && left < ama.Count;
        }

        /// <summary>
        /// True when an entry exists after the cursor. With 3 entries it is true for amb 1 and
        /// false for amb 2.
        /// </summary>
        bool cmj()
        {
            return amb + 1 < ama.Count;
        }

        /// <summary>
        /// Steps back one entry and replays it. amc is set during the replay so that bnb does not
        /// record the resulting highlight change again, and it is cleared in finally.
        /// </summary>
        void bmy()
        {
            amc = true;
            try
            {
                int left = amb - 1;
                if (left >= 0 && left < ama.Count)
                {
                    // The selection is applied before amb moves, so if applying it throws, the
                    // cursor stays where it was.
                    bme(ama[left]);
                    amb = left;
                }
                bmx();
            }
            finally
            {
                amc = false;
            }
        }

        /// <summary>
        /// Steps forward one entry, with the same replay guard and cursor rules as bmy.
        /// </summary>
        void bmz()
        {
            amc = true;
            try
            {
                if (amb + 1 < ama.Count)
                {
                    bme(ama[amb + 1]);
                    amb++;
                }
                bmx();
            }
            finally
            {
                amc = false;
            }
        }

        /// <summary>
        /// Empties the history and resets the cursor to 0, which disables both arrows.
        /// </summary>
        void bna()
        {
            ama.Clear();
            amb = 0;
            bmx();
        }

        // capture the current selected ponits, add to the history list
        void bnb()
        {
            // Records the highlighted points as a new entry, but does nothing while a step is
            // being replayed.
            if (amc) return;
            HashSet<int> set = clq();

            // cut history at current location
            if (amb < (ama.Count-1))
            {
                // For example, with 5 entries and amb 2, entries 3 and 4 are removed, so the new
                // set directly follows entry 2.
                ama.RemoveRange(amb+1, ama.Count-amb-1);
            }

            // truncate the history list
            while (ama.Count >= 1000)
            {
                // Drops the oldest entries until fewer than 1000 remain, so the list never holds
                // more than 1000 after the append. amb is recomputed below, so removing from the
                // front cannot leave it stale.
                ama.RemoveAt(0);
            }

            // append the current selection set
            ama.Add(set);
            amb = ama.Count - 1;
            bmx();
        }

        /// <summary>
        /// Collects the row indexes of highlighted, visible points; the set is empty when there is
        /// no point table.
        /// </summary>
        HashSet<int> clq()
        {
            HashSet<int> set = new HashSet<int>();
            if (aln.PointTable != null)
            {
                foreach (DataRow row in aln.PointTable.Rows)
                {
                    Geometry g = row.GetGeometry();
                    if (g != null && g.Highlighted && g.Visible)
                    {
                        set.Add(row.Table.Rows.IndexOf(row));
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// Applies a saved index set: every row with geometry is highlighted exactly when its index
        /// is in the set, including rows that are now hidden. Indexes are row positions, so they
        /// point at other rows if rows were inserted or removed after capture.
        /// </summary>
        void bme(HashSet<int> set)
        {
            if (aln.PointTable != null)
            {
                foreach (DataRow row in aln.PointTable.Rows)
                {
                    Geometry g = row.GetGeometry();
                    if (g != null)
                    {
                        g.Highlighted = set.Contains(row.Table.Rows.IndexOf(row));
                    }
                }
            }
            // Updates the layer visibility when cll returns a layer, raises the highlight change
            // on the scene manager and redraws the scenes.
            Layer layer = cll();
            if (layer != null)
            { 
                Manager.UpdateLayerVisibility(layer);
            }
            alz.FireHighlightedChanged();
            alz?.RefreshScenes();
        }

        /// <summary>
        /// Handler that steps the selection history back.
        /// </summary>
        void bme(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bmy();
        }

        /// <summary>
        /// Handler that steps the selection history forward.
        /// </summary>
        void bmf(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bmz();
        }


        /// <summary>
        /// Refreshes the panel without reloading data; while amd is set, the event is ignored.
        /// </summary>
        void bmj(object sender, EventArgs e)
        {
            if (!amd) bmf(false);
        }

        /// <summary>
        /// A fractional value is rounded to the nearest integer, with halves going to even.
        /// </summary>
        void bmk(object sender, EventArgs e)
        {
            aln.AutoLevelTolerancePercentage = Convert.ToInt32(asb.EditValue);
        }

        void bmg(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            aln.AutoLevel = arx.Checked;
        }

        void bmh(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            aln.HandleAsManyAsPossible = bkx.Checked;
        }

        /// <summary>
        /// Gives every column of ant a number format whose decimal separator comes from a fixed
        /// string, in place of the culture default.
        /// </summary>
        void bml(object sender, EventArgs e)
        {
            NumberFormatInfo format = new NumberFormatInfo { NumberDecimalSeparator = t.gf(1463240086) };
            foreach(DevExpress.XtraGrid.Columns.GridColumn column in ant.Columns)
            {
                column.DisplayFormat.Format = format;
            }
        }

        /// <summary>
        /// Rebuilds the ID list and refreshes the grid ans.
        /// </summary>
        void bmm(object sender, EventArgs e)
        {
            bnh();
            ans.RefreshDataSource();
        }

        void bmn(object sender, EventArgs e)
        {
            LoadInputSheet();
        }

        /// <summary>
        /// Exports the point table through SaveCsv with a fixed dialog title.
        /// </summary>
        void bmo(object sender, EventArgs e)
        {
            SaveCsv(aln.PointTable, t.gf(1463225732));
        }

        /// <summary>
        /// Asks for a file name and writes every column of dt as CSV. It returns true only after
        /// the write completes. It returns false when the user cancels or when any step throws, and
        /// in that case the error is shown in a message box.
        /// </summary>
        public bool SaveCsv(DataTable dt, string title = "Save to CSV")
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog { Title = title, Filter = t.gf(1463230240) };

            try
            {
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    bmf(t.gf(1463230322) + saveFileDialog.FileName, 1);

                    List<int> columnsToWrite = new List<int>();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        columnsToWrite.Add(i);
                    }

                    using (StreamWriter writer = File.CreateText(saveFileDialog.FileName))
                    {
                        dt.WriteCSV(columnsToWrite.ToArray(), writer);
                        writer.Close();
                    }

                    bmf(t.gf(1463230313), 0);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(t.gf(1463254825) + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads a user-chosen CSV file into a new table: the parsed schema is cloned, every row is
        /// copied in, and changes are accepted so that the rows count as unchanged. Returns null on
        /// cancel, or after showing the error when the read fails.
        /// </summary>
        public DataTable LoadCsv(string title = "Open CSV File")
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog { Title = title, Filter = t.gf(1463230240) };
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    using (CsvFile csv = new CsvFile()) // Do not use SmartCsvFile here as it sometimes doesn't parse table names correctly
                    {
                        // Column types are inferred from up to 100000 rows.
                        csv.MaxRowsForTypeInference = 100000;
                        csv.Open(openFileDialog.FileName);
                        DataTable table = csv.DataTable.Clone();
                        while (csv.Read() != null)
                        {
                            table.Rows.Add(csv.CurrentRow.ItemArray);
                        }
                        table.AcceptChanges();

                        foreach (DataColumn column in table.Columns)
                        {
                            column.ColumnName = column.ColumnName.Trim();
                        }

                        return table;
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                MessageBox.Show(t.gf(1463254825) + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Parses clipboard text as CSV into a new table, the same way LoadCsv reads a file. Empty
        /// or whitespace text shows an error and returns null. With warnLoseData, any answer other
        /// than Yes also returns null. Parse failures are shown as an error and give null too.
        /// </summary>
        public DataTable PasteFromClipboard(bool warnLoseData = true)
        {
            string text = Clipboard.GetText();
            if (string.IsNullOrWhiteSpace(text))
            {
                ucRoutingPresentation.ShowError(t.gf(1463230301));
                return null;
            }

            if (warnLoseData && MessageBox.Show(t.gf(1463224415), t.gf(1463244939), MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return null;
            }

            try
            {
                // The text is turned into UTF-8 bytes so the CSV reader can consume it as a
                // stream.
                MemoryStream mem = new MemoryStream(new System.Text.UTF8Encoding().GetBytes(text));

                using (CsvFile csv = new CsvFile()) // Do not use SmartCsvFile here as it sometimes doesn't parse table names correctly
                {
                    csv.MaxRowsForTypeInference = 100000;
                    csv.Open(mem, 512000);
                    DataTable table = csv.DataTable.Clone();
                    while (csv.Read() != null)
                    {
                        table.Rows.Add(csv.CurrentRow.ItemArray);
                    }
                    table.AcceptChanges();

                    foreach (DataColumn column in table.Columns)
                    {
                        table.TableName = table.TableName.Trim();
                    }

                    return table;
                }
            }
            catch (Exception e)
            {
                ucRoutingPresentation.ShowError(t.gf(1463224309) + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates a right-aligned ribbon combo with the given caption and width. It is tracked in
        /// ame, and its repository item is registered with aot, so bme can remove both later.
        /// </summary>
        DevExpress.XtraBars.BarEditItem cle(string caption, int width)
        {
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmb = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            DevExpress.XtraBars.BarEditItem bar = new DevExpress.XtraBars.BarEditItem(aot.Manager);
            bar.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            bar.Caption = caption;
            bar.Edit = cmb;
            bar.EditWidth = width;
            ame.Add(bar);

            aot.RepositoryItems.Add(cmb);
            return bar;
        }

        /// <summary>
        /// Reverses cle by removing the repository item, the bar item and the ame entry.
        /// </summary>
        void bme(DevExpress.XtraBars.BarEditItem item)
        {
            aot.RepositoryItems.Remove(item.Edit);
            aot.Items.Remove(item);
            ame.Remove(item);
        }

        /// <summary>
        /// Removes every dynamic combo. It always takes index 0 because each removal shrinks ame.
        /// </summary>
        void bnc()
        {
            while (ame.Count > 0)
            {
                bme(ame[0]);
            }
        }

        /// <summary>
        /// Rebuilds the cluster widgets from aln.GetClusterColumns. Each non-blank name gets a
        /// ribbon combo inserted in order at the front of aow, and an unbound string column in any,
        /// tagged with its position in the list. aqn gets the same columns, but there blank names
        /// are not skipped.
        /// </summary>
        void bnd()
        {

            string[] res = aln.GetClusterColumns();
            bnc();
            int x = 0;
            foreach (string clusterColumnName in res)
            {
                if (!string.IsNullOrWhiteSpace(clusterColumnName))
                {
                    var bar = cle(clusterColumnName, 200);
                    aow.ItemLinks.Insert(x, bar);
                    x++;
                }
            }
            // In any, tags of 0 and up mark cluster columns and negative tags mark vehicle ID
            // columns (see bnf), so only non-negative tags are removed here.
            int i = 0;
            // i advances only when nothing is removed, because RemoveAt shifts the next column
            // into position i.
            while (i < any.Columns.Count) 
            {
                if (any.Columns[i].Tag != null && Convert.ToInt32(any.Columns[i].Tag) >= 0)
                {
                    any.Columns.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            for (i = 0; i < res.Length; i++) 
            { 
                if (!string.IsNullOrWhiteSpace(res[i]))
                {
                    DevExpress.XtraGrid.Columns.GridColumn column = any.Columns.AddVisible(res[i], res[i]);
                    column.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    // The tag keeps the index into res even when an earlier name was blank; for
                    // names a, blank, c the tags are 0 and 2.
                    column.Tag = i;
                    column.VisibleIndex = i;
                }
            }

            i = 0;
            while (i < aqn.Columns.Count) 
            {
                // Every tagged column of aqn is removed, because aqn only ever receives cluster
                // columns.
                if (aqn.Columns[i].Tag != null)
                {
                    aqn.Columns.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            for (int j = 0; j < res.Length; j++) 
            {
                DevExpress.XtraGrid.Columns.GridColumn column = aqn.Columns.AddVisible(res[j], res[j]);
                column.UnboundType = DevExpress.Data.UnboundColumnType.String;
                column.Tag = j;
                column.VisibleIndex = j;
            }
        }

        /// <summary>
        /// Refills each dynamic cluster combo with the values of its cluster column and keeps the
        /// current value. Each combo receives the values of the non-blank name it was created for,
        /// and names beyond ame's count are ignored.
        /// </summary>
        void bne()
        {
            string[] res = aln.GetClusterColumns();
            int k = 0;
            for (int x = 0; x < res.Length; x++)
            {
                if (string.IsNullOrWhiteSpace(res[x])) continue;
                if (k < ame.Count)
                {
                    DevExpress.XtraBars.BarEditItem bar = ame[k++];
                    DevExpress.XtraEditors.Repository.RepositoryItemComboBox rcombo = bar.Edit as DevExpress.XtraEditors.Repository.RepositoryItemComboBox;
                    object val = bar.EditValue;
                    rcombo.Items.Clear();
                    rcombo.Items.AddRange(aln.GetClusterValues(res[x]));
                    bar.EditValue = val;
                }
            }
        }

        /// <summary>
        /// Rebuilds the vehicle ID columns in any after the cluster columns. Tags are -1, -2 and so
        /// on, so they never collide with cluster tags. Visible positions start at the cluster
        /// count plus one: with 2 cluster columns and IDs v1 and v2, the tags are -1 and -2 at
        /// visible indexes 3 and 4.
        /// </summary>
        void bnf()
        {
            string[] res = aln.GetVehicleIDColumns();
            int idx = aln.GetClusterColumns().Length + 1;

            int i = 0;
            while (i < any.Columns.Count) 
            { 
                if (any.Columns[i].Tag != null && Convert.ToInt32(any.Columns[i].Tag) < 0)
                {
                    any.Columns.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            for (i = 0; i < res.Length; i++) 
            { 
                DevExpress.XtraGrid.Columns.GridColumn column = any.Columns.AddVisible(res[i], res[i]);
                column.UnboundType = DevExpress.Data.UnboundColumnType.String;
                column.Tag = -i-1;
                column.VisibleIndex = idx + i;
            }
        }

        /// <summary>
        /// Setting null first makes the grid rebind even when PointTable is the same object; the ID
        /// list is rebuilt afterwards.
        /// </summary>
        void bng()
        {
            ans.DataSource = null;
            ans.DataSource = aln.PointTable;
            bnh();
        }

        /// <summary>
        /// Fills aqf with one value per point row. Values come from the column named in anq, or
        /// from the first column when that name is empty or absent. With no point table, aqf is
        /// cleared.
        /// </summary>
        void bnh()
        {
            if (aln.PointTable != null)
            {
                DataColumn id = aln.PointTable.Columns[0];
                string sel = anq.SelectedItem?.ToString() ?? string.Empty;
                if (aln.PointTable.Columns.Contains(sel))
                {
                    id = aln.PointTable.Columns[sel];
                }

                List<object> data = aln.PointTable.AsEnumerable().Select(row => row[id]).ToList();
                aqf.DataSource = data;
                return;
            }
            else
            {
                aqf.DataSource = null;
            }
        }

        /// <summary>
        /// Clears both result views, then binds aln.Results to the grid and its table form to the
        /// pivot. If either result getter throws, the views stay cleared and the error is
        /// swallowed.
        /// </summary>
        void bni()
        {
            SetResults(null, null);
            try
            {
                SetResults(aln.Results, aln.ResultsAsDataTable());
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Binds result data to the grid anx and the pivot ash. If the pivot already had data, its
        /// layout and selection are saved first. Fields are then regenerated, and the saved layout
        /// and selection are reapplied through bmq.
        /// </summary>
        public void SetResults(object gridVal, object pivotVal)
        {
            anx.DataSource = gridVal;
            anx.RefreshDataSource();

            if (ash.DataSource != null)
            {
                bmu();
            }

            ash.DataSource = pivotVal;
            ash.RetrieveFields();

            bmq();
        }

        /// <summary>
        /// Rebinds aqm to aln.Clusters, clearing it first to force a rebind. Failures are ignored
        /// and can leave aqm empty.
        /// </summary>
        void bnj()
        {
            try
            {
                aqm.DataSource = null;
                aqm.DataSource = aln.Clusters;
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Refreshes the point grid, then the results, then the clusters.
        /// </summary>
        void bnk()
        {
            bng();
            bni();
            bnj();
        }

        /// <summary>
        /// Rebinding through bni clears and resets both result views.
        /// </summary>
        void bmp(object sender, EventArgs e)
        {
            // Force a re-draw of the table as they can have raw html in the cells that screw up the row height
            try
            {
                bni();
            }
            catch
            {
                ; // nothing I can do.
            }
        }

        /// <summary>
        /// Asks for a file name, starting from the name held in amf, and passes the chosen path to
        /// clf; cancelling does nothing.
        /// </summary>
        void bnl()
        {
            SaveFileDialog dialog;
            dialog = new SaveFileDialog { Title = t.gf(1463224273), DefaultExt = t.gf(1463224265), Filter = t.gf(1463224114) };
            dialog.FileName = amf;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                clf(dialog.FileName);
            }
        }
    }
}
