/*
 * Assigns cluster numbers to the rows of a map layer's data table, putting rows whose geometries
 * lie within a chosen distance of each other in the same group and writing the group number into a
 * chosen column. Picking a layer runs LoadColumns, which sets currentLayer and layerTable and
 * fills both field lists. The Cluster and Clear handlers and their helpers all read that shared
 * table. A cluster run finds the largest number already stored, then calls ClusterCategory once
 * per category value, each call carrying the numbering on from the last. Closing the window saves
 * the chosen field to settings for the next LoadColumns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.VU ;
using BrireLix.Spatial.Controls.UserControls;

namespace BrireLix.Spatial.Controls {
    public partial class frmDistanceCluster : System.Windows.Forms.Form {
        #region Fields

        /// <summary>
        /// Set together by LoadColumns and null until a layer whose Data is a DataTable is chosen;
        /// the clustering and clearing code reads layerTable without checking it.
        /// </summary>
        private Layer currentLayer ;
        private DataTable layerTable ;
        private SceneManager sceneManager ;

        #endregion

        #region Construction

        public frmDistanceCluster() {
            InitializeComponent() ;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passes the same manager to the layer picker; OnClusterClick reads
        /// sceneManager.ProjectionData directly, so this must be set before clustering.
        /// </summary>
        public SceneManager Manager {
            get { return sceneManager ; }
            set {
                sceneManager = value ;
                layerChoices.Manager = value ;
            }
        }

        public Layer SelectedLayer {
            get { return layerChoices.SelectedLayer ; }
            set { layerChoices.SelectedLayer = value ; }
        }

        public DataColumn ClusterColumn {
            get {
                return clusterComboBox.SelectedItem as DataColumn ;
            }
        }

        /// <summary>
        /// The "(None)" entry built in LoadColumns is a standalone DataColumn with no Table, so
        /// choosing it makes this return null, which means no category filtering.
        /// </summary>
        public DataColumn CategoryColumn {
            get {
                var category = categoryComboBox.SelectedItem as DataColumn ;
                if ( category == null || category.Table == null ) {
                    return null ;
                } else {
                    return category ;
                }
            }
        }

        public double Distance {
            get { return distanceBox.GetValue();  }
            set { distanceBox.SetValue( value ) ; }
        }

        /// <summary>
        /// Falls back to "Autogroup" when the saved setting is empty; LoadColumns preselects a
        /// cluster column only if one has exactly this name.
        /// </summary>
        private string GetLastClusterField() {
            string result = Properties.Settings.Default.LastAutoClusterField ;
            if ( result == string.Empty ) {
                result = "Autogroup" ;
            }
            return result ;
        }

        #endregion

        public delegate void LayerChangedArgs( Layer layer ) ;

        public event LayerChangedArgs LayerChanged ;

        #region Event Handelrs

        private void OnSelectedLayerChanged( object sender, EventArgs e ) {
            LoadColumns( GetLastClusterField() ) ;
        }

        /// <summary>
        /// Rebuilds both lists from the selected layer. Geometry and byte[] columns are left out.
        /// For columns Name (string), Shape (Geometry) and Pop (int), the cluster list is Name, Pop
        /// and the category list is (None), Name, Pop, with (None) selected. If no column is named
        /// pref, the cluster list keeps its default selection.
        /// </summary>
        private void LoadColumns( string pref ) {
            currentLayer = layerChoices.SelectedLayer ;
            clusterComboBox.DataSource = null ;
            if ( currentLayer != null ) {
                layerTable = currentLayer.Data as DataTable ;
            } else {
                layerTable = null ;
            }
            if ( layerTable != null ) {
                var collist = new BindingList<DataColumn>() ;
                DataColumn pr ;
                var numColList = new BindingList<DataColumn>() ;
                var nameList = new BindingList<DataColumn>() ;
                nameList.Add( new DataColumn( "(None)" ) ) ;
                for ( int col = 0 ; col < layerTable.Columns.Count ; col++ ) {
                    if ( layerTable.Columns[ col ].DataType != typeof( Geometry ) && layerTable.Columns[ col ].DataType != typeof( byte[] ) ) {
                        collist.Add( layerTable.Columns[ col ] ) ;
                        nameList.Add( layerTable.Columns[ col ] ) ;
                    }
                    if ( layerTable.Columns[ col ].DataType == typeof( double ) ||
                        layerTable.Columns[ col ].DataType == typeof( float ) ||
                        layerTable.Columns[ col ].DataType == typeof( int ) ||
                        layerTable.Columns[ col ].DataType == typeof( short ) ||
                        layerTable.Columns[ col ].DataType == typeof( decimal ) ) {
                        numColList.Add( layerTable.Columns[ col ] ) ;
                    }
                }
                clusterComboBox.DataSource = collist ;
                clusterComboBox.DisplayMember = "ColumnName" ;

                categoryComboBox.DataSource = nameList ;
                categoryComboBox.DisplayMember = "ColumnName" ;
                categoryComboBox.SelectedIndex = 0 ;

                pr = collist.FirstOrDefault( r => r.ColumnName == pref ) ;
                if ( pr != null ) {
                    clusterComboBox.SelectedItem = pr ;
                }
            }

        }

        /// <summary>
        /// The query is lazy, so the names are read from the table when the dialog enumerates
        /// UsedColumns.
        /// </summary>
        static IEnumerable<string> GetColumnNames( DataTable dataTable ) {
            return from dc in dataTable.Columns.OfType<DataColumn>()
                   select dc.ColumnName;
        }

        /// <summary>
        /// Adds a string column with the chosen name, then reloads the lists with that name
        /// preferred, so the new column becomes the selected cluster field.
        /// </summary>
        private void OnAddColumnClick( object sender, EventArgs e ) {
            if ( currentLayer == null ) { return ; }
            var dataTable = currentLayer.Data as DataTable;
            if ( dataTable == null ) { return ; }

            var frm = new frmNewColumnName() ;
            frm.UsedColumns = GetColumnNames( dataTable ) ;
            frm.Text = "Cluster" ;
            if ( frm.ShowDialog() == System.Windows.Forms.DialogResult.OK ) {
                var newColumnName = frm.ColumnName ;
                dataTable.Columns.Add( newColumnName, typeof( string ) ) ;
                LoadColumns( newColumnName ) ;
            }
        }

        private void OnFormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e ) {
            Visible = false ;
            // Cancels a user's close and only hides the window, so this instance and its choices
            // are reused. The chosen field is still saved on every close.
            e.Cancel = e.CloseReason == CloseReason.UserClosing ;
            // With no ValueMember set, SelectedValue is the selected DataColumn itself, so its
            // string form is what gets stored and later matched against ColumnName.
            if ( clusterComboBox.SelectedValue != null ) {
                Properties.Settings.Default.LastAutoClusterField = clusterComboBox.SelectedValue.ToString() ;
            }
            Properties.Settings.Default.Save() ;
        }

        private void OnFormLoad( object sender, EventArgs e ) {
        }

        #endregion

        /// <summary>
        /// Collects the distinct values of the category column, with DBNull counted as a value of
        /// its own. Deleted and detached rows are skipped because reading a field of a deleted row
        /// throws. Returns an empty array when no category is chosen.
        /// </summary>
        private object[] GetCategoryValues() {
            var categoryColumn = CategoryColumn ;
            if ( categoryColumn == null ) { return new object[ 0 ] ; }

            HashSet<object> vals = new HashSet<object>() ;

            foreach (DataRow row in layerTable.Rows) {
                if ( row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached ) {
                    var val = row[ categoryColumn ] ;
                    vals.Add( val ) ;
                }
            }

            return vals.ToArray() ;
        }

        /// <summary>
        /// Finds the largest value in the cluster column that Convert.ToInt32 accepts, ignoring
        /// DBNull and values that fail to convert. For values "3", "7", "x" and DBNull, the result
        /// is 7; with no convertible value, the result is null.
        /// </summary>
        private int? GetMaxClusterValue() {
            var clusterColumn = ClusterColumn ;
            if ( clusterColumn == null ) { return null ; }

            int? maxVal = null ;

            foreach ( DataRow row in layerTable.Rows ) {
                if ( row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached ) {
                    var val = row[ clusterColumn ] ;
                    if ( val != DBNull.Value ) {
                        try {
                            var intVal = Convert.ToInt32( val ) ;
                            if ( !maxVal.HasValue || intVal > maxVal ) { maxVal = intVal ; }
                        } catch { }
                    }
                }
            }

            return maxVal ;
        }

        private void OnClusterClick( object sender, EventArgs e ) {
            var clusterColumn = ClusterColumn ;

            if ( clusterColumn == null ) {
                MessageBox.Show( "Please create a field in which to save cluster numbers" ) ;
                clusterComboBox.Focus() ;
                return ;
            }

            if ( sceneManager.ProjectionData == null ) {
                MessageBox.Show( "Please assign some projection data first" ) ;
                return ;
            }

            var categoryColumn = CategoryColumn;
            var categoryValues = GetCategoryValues() ;

            try {
                Cursor.Current = Cursors.WaitCursor ;
                var highlight = onlyHighlightedCheckBox.Checked ;
                var visible = onlyVisibleCheckBox.Checked ;
                var distance = distanceBox.GetValue() ;
                var maxVal = GetMaxClusterValue() ;
                int clusterNum = 0 ;
                // Numbering carries on after the largest number already in the field, so earlier
                // runs keep their values. With no numeric values it starts at 0.
                if ( maxVal.HasValue ) { clusterNum = maxVal.Value + 1 ; }

                // With no category there is one null entry, so ClusterCategory runs once over all
                // rows; it ignores categoryVal when categoryColumn is null.
                if ( categoryValues.Length == 0 ) { categoryValues = new object[1] ; }

                // Each call returns the next unused number. Starting from 8 with two categories
                // yielding 3 and 2 groups, the first gets 8–10, the second 11–12, and clusterNum
                // ends at 13.
                foreach (var category in categoryValues) {
                    clusterNum = ClusterCategory( clusterColumn, distance, highlight, visible, clusterNum, categoryColumn, category ) ;
                }

                // After the values are written, listeners are told which column changed, then the
                // layer source and the scenes are redrawn.
                sceneManager?.FireLayerColumnDataChanged( currentLayer, new[] { clusterColumn.ColumnName } ) ;
                currentLayer?.RefreshSource() ;
                sceneManager?.RefreshScenes() ;
                MessageBox.Show("Done clustering!");
                return;
            } catch ( Exception ex ) {
                MessageBox.Show( "Error performing auto-cluster: " + ex.Message ) ;
                return ;
            } finally {
                Cursor.Current = Cursors.Default ;
            }
        }

        /// <summary>
        /// Picks live rows in the given category that have a geometry and pass the highlighted and
        /// visible filters. It clusters their projected centroids, with each point keyed to its
        /// row, and gives every group returned by Process one number, counting up from cluster. It
        /// returns the first number not used, so a call with no groups returns cluster unchanged.
        /// </summary>
        private int ClusterCategory( DataColumn column, double distance, bool highlight, bool visible, int cluster, DataColumn categoryColumn, object categoryVal ) {
            var rowsToCluster = new List<DataRow>() ;
            foreach ( DataRow row in layerTable.Rows ) {
                if ( row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached ) {
                    // Equals is used so boxed values compare by value; DBNull.Value equals itself,
                    // so rows with an empty category form a category of their own.
                    if ( categoryColumn == null || row[ categoryColumn ].Equals( categoryVal ) ) {
                        var geometry = row.GetGeometry() ;
                        if ( geometry != null ) {
                            if ( highlight == false || geometry.Highlighted == true ) {
                                if ( visible == false || geometry.Visible == true ) {
                                    rowsToCluster.Add( row ) ;
                                }
                            }
                        }
                    }
                }
            }

            var clusterer = new DistanceClusterer<DataRow>() ;
            foreach ( DataRow row in rowsToCluster ) {
                clusterer.Add( row.GetGeometry().Centroid().UnderlyingPoint.Project(), row ) ;
            }
            var groups = clusterer.Process( (double)distance, SqlServer.CoordinateTransformation.GetInfo(sceneManager.ProjectionWKT) );

            // Suspends change notifications, index upkeep and constraint checks while many cells
            // are written; EndLoadData restores them.
            layerTable.BeginLoadData() ;
            foreach ( var group in groups ) {
                foreach ( DataRow row in group ) {
                    row[ column ] = cluster ;
                }
                cluster++ ;
            }
            layerTable.EndLoadData() ;
            return cluster ;
        }

        /// <summary>
        /// Clears the cluster column to DBNull for rows passing the same highlighted and visible
        /// filters, but unlike clustering it takes no account of the category field. Only a Yes
        /// answer proceeds; No and Cancel both return. Once every value is cleared, the next run's
        /// numbering starts again at 0.
        /// </summary>
        private void OnClearClick( object sender, EventArgs e ) {
            var clusterColumn = ClusterColumn;
            if ( clusterColumn == null ) {
                MessageBox.Show( "Please choose a cluster field before clearing it" ) ;
                return ;
            }

            if ( MessageBox.Show( string.Format( "This will clear all the values in the Cluster field ({0})\n\n Are you sure you want to do this?", clusterColumn ), "Clear",
                System.Windows.Forms.MessageBoxButtons.YesNoCancel ) != System.Windows.Forms.DialogResult.Yes ) {
                return ;
            }

            try {
                Cursor.Current = Cursors.WaitCursor ;
                var highlight = onlyHighlightedCheckBox.Checked ;
                var visible = onlyVisibleCheckBox.Checked ;
                layerTable.BeginLoadData() ;
                foreach ( DataRow row in layerTable.Rows ) {
                    if ( row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached ) {
                        var geometry = row.GetGeometry() ;
                        if ( geometry != null ) {
                            if ( highlight == false || geometry.Highlighted == true ) {
                                if ( visible == false || geometry.Visible == true ) {
                                    row[ clusterColumn ] = DBNull.Value ;
                                }
                            }
                        }
                    }
                }
                layerTable.EndLoadData() ;
                return ;
            } catch ( Exception ex ) {
                MessageBox.Show( "Error performing auto-cluster: " + ex.Message ) ;
                return ;
            } finally {
                Cursor.Current = Cursors.Default ;
            }
        }
    }
}
