/*
 * Assigns cluster numbers to features of a map layer by distance between their centres. Picking a
 * layer fills the field and category lists and sets _Data, which every later action reads. Compute
 * filters rows by the selected-only, visible-only and category options and groups their projected
 * centroids with DistanceClusterer using the scene projection. Each group gets the next free
 * integer and the leftover group gets null. A run starts numbering above the highest value already
 * in the field, and closing the form only hides it and saves the chosen field name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using System.Diagnostics;
using BrireLix;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial;


namespace BrireLix.Spatial.Controls
{
    public partial class frmDistanceCluster : Form
    {
        public frmDistanceCluster()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter passes the same manager to the layer picker, so the listed layers come from
        /// the scene whose ProjectionData Compute later needs.
        /// </summary>
        public SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;
                cbLayer.Manager = value;
            }
        }
       
        public Layer SelectedLayer
        {
            get
            {
                return cbLayer.SelectedLayer;
            }
            set
            {
                cbLayer.SelectedLayer = value;
            }
        }

        /// <summary>
        /// Null when nothing is selected in the field list.
        /// </summary>
        public DataColumn ClusterColumn
        {
            get
            {
                return cbField.SelectedItem as DataColumn;
            }
        }
        /// <summary>
        /// The "&lt;None&gt;" entry is a DataColumn that was never added to a table, so its null
        /// Table is what tells it apart from a real column.
        /// </summary>
        public DataColumn CategoryColumn
        {
            get
            {
                DataColumn dc = cbClusterCategory.SelectedItem as DataColumn;
                if(dc == null || dc.Table==null)
                {
                    // this would be a <none>
                    return null;
                }
                return dc;
            }
        }
        public double Distance
        {
            get
            {
                return this.numMaxDistance.GetValue();
            }
            set
            {
                numMaxDistance.SetValue(value);
            }
        }

        

        public delegate void LayerChangedArgs(Layer layer);

        public event LayerChangedArgs LayerChanged;

        /// <summary>
        /// Table of the current layer, set only by SetFieldOptions; null when the layer has no
        /// DataTable behind it.
        /// </summary>
        DataTable _Data;

        /// <summary>
        /// Falls back to the fixed "Cluster" name when no field has been saved yet.
        /// </summary>
        private string ClusterFieldDefault
        {
            get
            {
                string s = BrireLix.Spatial.Controls.Properties.Settings.Default.LastAutoClusterField;
                if (s == "") s = STR_DefaultClusterCol;
                return s;
            }            
        }

        /// <summary>
        /// Rebuilds both column lists for the new layer and tries to reselect the remembered
        /// cluster field.
        /// </summary>
        void cbLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            SetFieldOptions(ClusterFieldDefault);
        }

        /// <summary>
        /// Clearing the field list first means a layer without a DataTable leaves it empty instead
        /// of showing the previous layer's columns.
        /// </summary>
        private void SetFieldOptions(string clusterField)
        {
            _Layer = cbLayer.SelectedLayer;
            cbField.DataSource = null;
            if (_Layer != null)
            {
                _Data = _Layer.Data as DataTable;
            }
            else
            {
                _Data = null;
            }

            if(_Data != null)
            {

                BindingList<DataColumn> bs = new BindingList<DataColumn>();

                BindingList<DataColumn> allowedForType =new BindingList<DataColumn>();
                BindingList<DataColumn> categoryBindings = new BindingList<DataColumn>();
                // Always at index 0 and never attached to a table; CategoryColumn relies on both.
                categoryBindings.Add(new DataColumn("<None>"));

                for (int i = 0; i < _Data.Columns.Count; i++)
                {
                    // Geometry and binary columns are left out of both the cluster and the
                    // category lists.
                    if (_Data.Columns[i].DataType != typeof(Geometry) 
                        && _Data.Columns[i].DataType != typeof(byte[]))
                    {
                        bs.Add(_Data.Columns[i]);
                        categoryBindings.Add(_Data.Columns[i]);
                    }
                    if (
                        _Data.Columns[i].DataType == typeof(double)
                        || _Data.Columns[i].DataType == typeof(float)
                        || _Data.Columns[i].DataType == typeof(int)
                        || _Data.Columns[i].DataType == typeof(short)
                        || _Data.Columns[i].DataType == typeof(decimal)
                        )
                    {
                        allowedForType.Add(_Data.Columns[i]);

                    }


                }
                cbField.DataSource = bs;
                cbField.DisplayMember = "ColumnName";
                cbClusterCategory.DataSource = categoryBindings;
                cbClusterCategory.DisplayMember = "ColumnName";
                // Every rebuild turns category clustering off.
                cbClusterCategory.SelectedIndex = 0;

                // Matching is by exact column name; with no match the combo keeps the selection it
                // made on binding.
                DataColumn preferred = bs.FirstOrDefault(c => c.ColumnName == clusterField);
                if(preferred != null) cbField.SelectedItem = preferred;

            }
        }

        /// <summary>
        /// Lazy sequence of the table's current column names, handed to the new-name dialog.
        /// </summary>
        private static IEnumerable<String> ColumnNames(DataTable dt)
        {
            foreach (DataColumn dc in dt.Columns)
                yield return dc.ColumnName;
        }

        private void btnAddClusterField_Click(object sender, EventArgs e)
        {
            if (_Layer == null) return;
            DataTable dt = _Layer.Data as DataTable;
            if (dt == null) return;

            frmNewColumnName nc = new frmNewColumnName();
            nc.UsedColumns = ColumnNames(dt);
            nc.Text = "New Cluster Column";

            if (nc.ShowDialog() == DialogResult.OK)
            {
                string name = nc.ColumnName;
                // The new column holds strings, and the cluster numbers are written into it as
                // ints. Rebinding with its name selects it straight away, but it also resets the
                // category to <None>.
                dt.Columns.Add(name, typeof(string));
                SetFieldOptions(name);
            }
        }

        /// <summary>
        /// Cancelling a user's close and hiding the form keeps the instance and its choices for the
        /// next time it is shown.
        /// </summary>
        private void frmDistanceCluster_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Visible = false;
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            if (cbField.SelectedValue != null)
            {
                BrireLix.Spatial.Controls.Properties.Settings.Default.LastAutoClusterField
                    = cbField.SelectedValue.ToString();
            }
            BrireLix.Spatial.Controls.Properties.Settings.Default.Save();
        }

        private void frmDistanceCluster_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Distinct values of the category column across live rows, with all nulls counted as one
        /// category; returns an empty array when &lt;None&gt; is chosen.
        /// </summary>
        private object[] GetCategories()
        {
            DataColumn categoryCol = CategoryColumn;
            if (categoryCol == null) return new object[0];
            HashSet<object> categories = new HashSet<object>();
            foreach (DataRow dr in _Data.Rows)
            {
                // Deleted rows are skipped because reading their current values throws.
                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                object value = dr[categoryCol];
                categories.Add(value);
            }
            
            return categories.ToArray();
        }

        /// <summary>
        /// Highest value in the cluster field that converts to int. Nulls are skipped and values
        /// that fail to convert are ignored. For example, 3, "7", "abc" and null give 7. Returns
        /// null when no value converts.
        /// </summary>
        private int? MaxClusterValue()
        {
            DataColumn clusterCol = ClusterColumn;
            if (clusterCol == null) return null;
            int? max = null;
            foreach (DataRow dr in _Data.Rows)
            {
                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                object value = dr[clusterCol];
                if (value == DBNull.Value) continue;
                try
                {
                    int valueAsInt = Convert.ToInt32(value);
                    if(!max.HasValue || valueAsInt>max.Value)
                    {
                        max = valueAsInt;
                    }
                }
                catch
                { }
            }
            return max;      
        }

        void cmdCompute_Click(object sender, EventArgs e)
        {
            DataColumn clusterCol = ClusterColumn;
            DataColumn categoryCol = CategoryColumn;

            if (clusterCol == null)
            {
                System.Windows.Forms.MessageBox.Show("Please select a cluster field");
                cbField.Focus();
                return;
            }
            // Clustering needs the scene projection to measure distances, so a run without one
            // stops here before anything is changed.
            if(_Manager.ProjectionData == null)
            {
                MessageBox.Show("Please set a scene projection so that distances can be calculated");
                return;
            }                
            var categories = GetCategories();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                bool doSel = chkSelected.Checked;
                bool doVis = chkVisible.Checked; 
                double maxDist = this.numMaxDistance.GetValue();
                
                // New numbers start above existing ones: a current maximum of 7 gives start 8, and
                // an empty field gives 0.
                int? maxClusterStart = MaxClusterValue();
                int start = 0;
                if (maxClusterStart.HasValue) start = maxClusterStart.Value + 1;
                // Without a category this is a single pass with a null category, which ClusterData
                // ignores because categoryCol is also null.
                if (categories.Length == 0) categories = new object[] { null };
                foreach(object category in categories)
                {
                    // The returned value is the next free number, so categories never share one.
                    // Category A with two clusters from 8 uses 8 and 9 and hands 10 to category B.
                    start = ClusterData(clusterCol, maxDist, doSel, doVis, start, categoryCol, category);

                }               
                
                // Notifies listeners that this column changed, then reloads the layer source and
                // redraws the scenes so the new values show.
                if(_Manager!=null)
                {
                    _Manager.FireLayerColumnDataChanged(_Layer, new string[] { clusterCol.ColumnName });
                }
                if(_Layer!=null)
                {
                    _Layer.RefreshSource();
                }
                if (_Manager != null)
                {
                    _Manager.RefreshScenes();
                }
                MessageBox.Show("Done");
            }
            catch (Exception x)
            {
                System.Windows.Forms.MessageBox.Show("Failed: " + x.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;

            }
            
        }

        /// <summary>
        /// Gathers the rows that pass the filters and the category match, clusters their centroids
        /// and writes the numbers. Returns start plus the number of groups other than the last.
        /// </summary>
        private int ClusterData(DataColumn clusterCol, double maxDist, bool doSel, bool doVis, int start, DataColumn categoryCol=null, object category = null)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow dr in _Data.Rows)
            {
                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                if (doVis)
                {
                    // quick escape (I think this is necessary, but I am meh)
                    if (dr.GetGeometry() == null || !dr.GetGeometry().Visible) continue;
                }

                if (doSel)
                {
                    // quick escape (I think this is necessary, but I am meh)
                    if (dr.GetGeometry() == null || !dr.GetGeometry().Highlighted) continue;
                }

                // Rows whose category value does not equal the current category are skipped; the
                // check is boxed Equals, so the value's type must match as well.
                if(categoryCol !=null && !dr[categoryCol].Equals(category))
                {
                    // if we are not clustering using a particular category 
                    // then we just process all records
                    continue;
                }

                Geometry g = dr.GetGeometry();
                if (g == null) continue;
                if (doSel && g.Highlighted == false) continue;
                if (doVis && g.Visible==false) continue;
                rows.Add(dr);
            }

            DistanceClusterer<DataRow> clusterer = new DistanceClusterer<DataRow>();
            foreach(DataRow dr in rows)
            {
                // Each row is added under the projected point of its geometry's centroid.
                clusterer.Add(dr.GetGeometry().Centroid().UnderlyingPoint.Project(), dr);
            }
            // maxDist is the value entered in the box labelled in metres. The projection is passed
            // along with it so that distances can be worked out.
            List<List<DataRow>> clusters = clusterer.Process(maxDist, _Manager.ProjectionData);
            Trace.WriteLine(string.Format("Clustered {0} items into {1} clusters",rows.Count, clusters.Count));
            if(clusters.Count>0)
            {
                Trace.WriteLine(string.Format("Cluster 0 {0}", clusters[0].Count));
            }
            if (clusters.Count > 1)
            {
                Trace.WriteLine(string.Format("Cluster 1 {0}", clusters[1].Count));
            }
            if (clusters.Count > 2)
            {
                Trace.WriteLine(string.Format("Cluster 2 {0}", clusters[2].Count));
            }
            if (clusters.Count > 3)
            {
                Trace.WriteLine(string.Format("Cluster 3 {0}", clusters[3].Count));
            }
            // Load mode suspends notifications and constraint checks while many cells are written;
            // EndLoadData turns them back on.
            _Data.BeginLoadData();
            var unclustered = clusters.Last(); // the last cluster will be singletons
            foreach (List<DataRow> cluster in clusters)
            {
                // Starting at 8 with groups [a,b], [c,d,e], [f], a and b get 8, c, d and e get 9,
                // f gets null, and 10 is returned.
                if (cluster == unclustered)
                {
                    // singleton
                    foreach (DataRow retData in cluster)
                    {
                        retData[clusterCol] = DBNull.Value;
                    }
                }
                else
                {
                    foreach(DataRow retData in cluster)
                    {
                        retData[clusterCol] = start;
                    }
                    start ++;
                }
                
            }
            _Data.EndLoadData();
            return start;
        }

        /// <summary>
        /// Sets the cluster field to null on live rows that have geometry and pass the
        /// selected-only and visible-only filters. The category choice is not applied here.
        /// </summary>
        void cmdClearClusterValues_Click(object sender, EventArgs e)
        {
            DataColumn clusterCol = ClusterColumn;
            if (clusterCol == null)
            {
                MessageBox.Show("Please select a cluster column");
                return;
            }
            // Only an explicit Yes goes on; No and Cancel both leave the data unchanged.
            if (MessageBox.Show(
                string.Format("Are you sure you want to set all the {0} values to null?", clusterCol),
                "Clear cluster values", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                bool doSel = chkSelected.Checked;
                bool doVis = chkVisible.Checked;

                _Data.BeginLoadData();
                foreach (DataRow dr in _Data.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                    Geometry g = dr.GetGeometry();
                    if (g == null) continue;
                    if (doSel && g.Highlighted == false) continue;
                    if (doVis && g.Visible == false) continue;
                    dr[clusterCol] = System.DBNull.Value;
                }
                _Data.EndLoadData();
            }
            catch (Exception x)
            {
                System.Windows.Forms.MessageBox.Show("Failed: " + x.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;

            }
        }

        /// <summary>
        /// Fallback name used by ClusterFieldDefault when the saved setting is empty.
        /// </summary>
        const string STR_DefaultClusterCol = "Cluster";

        /// <summary>
        /// Layer whose table is in _Data, set together with it in SetFieldOptions.
        /// </summary>
        private Layer _Layer;
        SceneManager _Manager;

    }
}
