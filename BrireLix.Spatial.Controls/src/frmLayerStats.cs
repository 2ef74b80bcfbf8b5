/*
 * Charts a histogram of one numeric column of a map layer's data in the ucStats control. Setting
 * Layer fills the variable list and subscribes to the layer engine's highlight and filter events.
 * Any change to the variable, the bucket count or the two check boxes, or a relevant engine event,
 * runs Calc. Calc pulls values lazily from GetValues and hands the finished Histogram to stsMain.
 * The IViewState members let a storyboard save and restore the chart layout, the window position
 * and the layer, column and bucket count.
 */
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Layers;
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.StoryBoard;

namespace BrireLix.Spatial.Controls {
    public partial class frmLayerStats : Form, IViewState {
        /// <summary>
        /// Backing field for Layer; the setter uses it to detach event handlers from the previous
        /// layer's engine.
        /// </summary>
        private Layer _Layer;
        /// <summary>
        /// True only while SetVariable runs; it keeps the spinner and check-box handlers from
        /// recalculating mid-update, so one Calc runs at the end.
        /// </summary>
        private bool busySettingVariable;
        private static readonly Type[] integralTypes = { typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal) };

        public frmLayerStats() {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the variable list from whichever data shape the layer holds: a DataTable, a
        /// GridZ or an IRowSet.
        /// </summary>
        public Layer Layer {
            get { return _Layer; }
            set {
                // Unhooks the old engine first; otherwise a replaced layer would keep calling Calc
                // on this window.
                if (_Layer != null) {
                    _Layer.Engine.HighlightedChanged -= Engine_HighlightedChanged;
                    _Layer.Engine.FilteredChanged -= Engine_FilteredChanged;
                }
                _Layer = value;
                cbVariable.Items.Clear();
                if (_Layer != null) {
                    _Layer.Engine.HighlightedChanged += Engine_HighlightedChanged;
                    _Layer.Engine.FilteredChanged += Engine_FilteredChanged;

                    Text = "Stats - " + _Layer.Description;
                    DataTable dt = _Layer.Data as DataTable;
                    if (dt != null) {
                        foreach (DataColumn col in dt.Columns) {
                            if (integralTypes.Contains(col.DataType)) cbVariable.Items.Add(col.ColumnName);
                        }

                        // Calculated columns are listed without the type check and only exist for
                        // DataTable layers.
                        foreach (var c in _Layer.CalculatedColumns) {
                            cbVariable.Items.Add(c.Name);
                        }
                    } else {
                        var gd = _Layer.Data as GridZ;
                        if (gd != null) {
                            foreach (var col in gd.Variables) {
                                if (integralTypes.Contains(col.ComponentType)) cbVariable.Items.Add(col.Name);
                            }
                        } else {
                            var row = _Layer.Data as Tabular.IRowSet;
                            if (row != null) {
                                foreach (var col in row.Table.Columns) {
                                    if (integralTypes.Contains(col.Type)) cbVariable.Items.Add(col.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filter changes only matter when the chart is limited to visible features.
        /// </summary>
        void Engine_FilteredChanged(object sender, EventArgs e) {
            if (chkVisible.Checked) Calc();
        }
        /// <summary>
        /// Highlight changes only matter when the chart is limited to selected features.
        /// </summary>
        void Engine_HighlightedChanged(object sender, EventArgs e) {
            if (chkSelected.Checked) Calc();
        }


        private void cbVariable_SelectedIndexChanged(object sender, EventArgs e) {
            Calc();
        }

        /// <summary>
        /// Yields the chosen column's values lazily. For tables the rows come from, in order of
        /// precedence, the highlighted geometries, all geometries if the layer is displayed, or
        /// every table row; the visible filter applies only to the two geometry paths. Grid layers
        /// ignore both check boxes.
        /// </summary>
        private IEnumerable<double> GetValues() {
            if (cbVariable.SelectedIndex == -1) yield break;
            DataTable dt = _Layer.Data as DataTable;
            if (dt != null) {
                // A real table column wins over a calculated one of the same name, because col is
                // tested first below.
                int calcCol = _Layer.CalculatedColumns.IndexOf(CurrentCol());
                int col = dt.Columns.IndexOf(CurrentCol());
                if (col == -1 && calcCol == -1) yield break;

                bool visible = chkVisible.Checked;
                if (chkSelected.Checked) {
                    foreach (Geometry g in _Layer.HighlightedGeometries()) {
                        if (!visible || g.Visible) {
                            var row = g.Tag as DataRow;
                            // Deleted rows are skipped because reading a field of a deleted
                            // DataRow throws.
                            if (row != null && row.RowState != DataRowState.Deleted) {
                                if (col != -1) {
                                    object o = row[col];
                                    if (o != null && o != DBNull.Value) yield return Convert.ToDouble(o);
                                } else {
                                    object o = _Layer.CalculatedColumns[calcCol].Calculation(row);
                                    if (o != null && o != DBNull.Value) yield return Convert.ToDouble(o);
                                }
                            }
                        }
                    }
                } else if (_Layer.Display) {
                    foreach (Geometry g in _Layer.AllGeometries) {
                        if (!visible || g.Visible) {
                            var row = g.Tag as DataRow;
                            if (row != null && row.RowState != DataRowState.Deleted) {
                                if (col != -1) {
                                    object o = row[col];
                                    if (o != null && o != DBNull.Value) yield return Convert.ToDouble(o);
                                } else {
                                    object o = _Layer.CalculatedColumns[calcCol].Calculation(row);
                                    if (o != null && o != DBNull.Value) yield return Convert.ToDouble(o);
                                }
                            }
                        }
                    }
                } else {
                    // With the layer not displayed there are no geometries to test, so visibility
                    // is not checked here.
                    foreach (DataRow row in dt.Rows) {
                        if (row != null && row.RowState != DataRowState.Deleted) {
                            object o = col != -1 ? row[col] : _Layer.CalculatedColumns[calcCol].Calculation(row);
                            if (o != null && o != DBNull.Value) yield return Convert.ToDouble(o);
                        }
                    }
                }
            } else {
                GridZ gd = _Layer.Data as GridZ;
                if (gd != null) {
                    IGridVariable col = gd.Variables[cbVariable.SelectedItem.ToString()];
                    if (col != null)
                        foreach (var item in col.AllValues()) yield return Convert.ToDouble(item);
                } else {
                    var row = _Layer.Data as Tabular.IRowSet;
                    if (row != null) {
                        // Columns are matched by exact name against the combo text.
                        var col = row.Table.Columns.FirstOrDefault(c => c.Name == CurrentCol());
                        if (col == null) yield break;

                        bool visible = chkVisible.Checked;
                        if (chkSelected.Checked) {
                            foreach (Geometry g in _Layer.HighlightedGeometries()) {
                                if (!visible || g.Visible) {
                                    var irow = g.Tag as IRow;
                                    if (irow != null) {
                                        object o = irow.Item[col.Name];
                                        if (o != null && o != DBNull.Value) yield return Convert.ToDouble(o);
                                    }
                                }
                            }
                        } else if (_Layer.Display) {
                            foreach (Geometry g in _Layer.AllGeometries) {
                                if (!visible || g.Visible) {
                                    var irow = g.Tag as IRow;
                                    if (irow != null) {
                                        object o = irow.Item[col.Name];
                                        if (o != null && o != DBNull.Value) yield return Convert.ToDouble(o);
                                    }
                                }
                            }
                        } else {
                            // Null values are skipped here as in the geometry paths above.
                            foreach (IRow r in row) {
                                object o = r.Item[col.Name];
                                if (o != null) yield return Convert.ToDouble(o);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws if nothing is selected, so callers check SelectedIndex first, as GetValues does.
        /// </summary>
        private string CurrentCol() {
            return cbVariable.SelectedItem.ToString();
        }

        private void Calc() {
            Cursor.Current = Cursors.WaitCursor;
            try {
                // Materialized once so Min, Max and the Add loop do not re-run the query.
                List<double> values = new List<double>(GetValues());
                if (values.Count == 0) {
                    stsMain.Histogram = null;
                } else {
                    double maxVal = values.Max();
                    // The upper bound sits just above the largest value, and one less than the
                    // spinner value is passed. For values 2, 5 and 9 with 16 buckets this gives
                    // Histogram(2, 9.00001, 15).
                    Histogram hg = new Histogram(values.Min(), maxVal + 0.00001, NumberOfBuckets() - 1);
                    foreach (var d in values) hg.Add(d);
                    stsMain.Histogram = hg;
                    stsMain.HistogramTitle = cbVariable.SelectedItem.ToString();
                }
            } catch (Exception ex) {
                MessageBox.Show("Failed: " + ex.Message);
                stsMain.Histogram = null;
                stsMain.HistogramTitle = "No Data";
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The spinner limits this to 1 through 1000.
        /// </summary>
        private int NumberOfBuckets() {
            return (int)numBuckets.Value;
        }

        private void chkSelected_CheckedChanged(object sender, EventArgs e) {
            if (busySettingVariable) return;
            Calc();
        }

        private void numBuckets_ValueChanged(object sender, EventArgs e) {
            if (busySettingVariable) return;
            Calc();
        }

        private void chkVisible_CheckedChanged(object sender, EventArgs e) {
            if (busySettingVariable) return;
            Calc();
        }

        /// <summary>
        /// The flag stops numBuckets_ValueChanged from recalculating; selecting the combo item
        /// still runs Calc through its own handler, and the final Calc then uses both new values.
        /// </summary>
        public void SetVariable(string columnName, int buckets = 16) {
            try {
                busySettingVariable = true;
                cbVariable.SelectedItem = columnName;
                numBuckets.Value = buckets;
                Calc();
            } finally {
                busySettingVariable = false;
            }
        }

        /// <summary>
        /// Opens a stats window already set to a layer, column and bucket count, owned by the
        /// engine's active scene.
        /// </summary>
        public static frmLayerStats Show(Layer layer, string columnName, int buckets, WindowPosition pos = null) {
            frmLayerStats ret = new frmLayerStats();
            ret.Layer = layer;
            // Overrides the "Stats - " title that the Layer setter just assigned.
            ret.Text = "Layer Stats: " + layer.Description;
            ret.SetVariable(columnName, buckets);
            // Position is applied before Show so the window appears in place.
            pos?.Apply(ret);
            ret.Show(layer.Engine.ActiveScene);
            return ret;
        }

        public string GetViewKey() {
            // The key combines layer key, column name and bucket count, so two windows on the same
            // layer and column with different bucket counts get different keys.
            var pl = new PropertyList(Layer?.Key, cbVariable.SelectedItem?.ToString(), NumberOfBuckets().ToString());
            return "Stats:" + pl.ToString();
        }

        public string GetViewDescription() {
            return "Stats - " + Layer?.Description + ": " + cbVariable.SelectedItem?.ToString();
        }

        public string GetViewType() {
            return "Stats";
        }

        /// <summary>
        /// Saves only the ucStats layout; the layer, column and buckets live in the view key.
        /// </summary>
        public string GetViewStateString(ViewStateItem item) {
            return stsMain.GetLayoutString();
        }

        /// <summary>
        /// A null state closes the window and an empty one hides it; anything else positions,
        /// shows, restores the layout and brings it to the front.
        /// </summary>
        public void SetViewStateString(string state, WindowPosition pos = null) {
            if (state == null) {
                Close();
                return;
            }
            if (state == "") {
                Hide();
                return;
            }

            SetPosition(pos);
            stsMain.SetLayoutString(state);
            Activate();
        }

        /// <summary>
        /// Renders the whole form at its current size, title bar and controls included.
        /// </summary>
        public Image GetThumbnail(bool useTransparentBg) {
            Bitmap thumb = new Bitmap(Width, Height);
            DrawToBitmap(thumb, new Rectangle(0, 0, Width, Height));
            return thumb;
        }

        public WindowPosition GetPosition() {
            var ret = new WindowPosition();
            ret.GetFrom(this);
            return ret;
        }

        /// <summary>
        /// Also shows the window, so restoring a position makes a hidden window visible.
        /// </summary>
        public void SetPosition(WindowPosition pos) {
            pos?.Apply(this);
            Show();
        }
    }
}
