/*
 * Assigns cluster numbers to the rows of a layer's data table, grouping them either spatially by
 * projected centroid or by angle around a typed or picked center point. SetFieldOptions fills the
 * column choices and sets _Layer and _Data, which every other method reads. CalculateValues reruns
 * on each option change to show the filtered total and an estimated cluster count. Compute calls
 * ClusterData once per distinct category and passes a running cluster number between calls, so
 * each category gets its own number range after the highest number already in the column.
 * Everywhere, a row is used only if it is not deleted or detached and has a geometry. With
 * "Selected only" checked it must also be highlighted, and with "Visible only" checked it must
 * also be visible.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.Spatial.Controls
{
	public partial class frmAutoCluster : System.Windows.Forms.Form
	{
		public delegate void LayerChangedArgs(Layer layer);
		private BrireLix.Spatial.VU.Layer _Layer;
		private System.Data.DataTable _Data;
		/// <summary>
		/// Fallback cluster column name, used when no field name has been saved in the settings.
		/// </summary>
		private const string STR_DefaultClusterCol = "Cluster";

		public frmAutoCluster()
		{
			InitializeComponent();
		}

		private SceneManager _Manager;
		/// <summary>
		/// The setter also hands the manager to the layer chooser. The Pick handlers subscribe to
		/// this manager's mouse clicks, so it must be set before Pick is checked.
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

		public DataColumn ClusterColumn
		{
			get
			{
				return cbField.SelectedItem as DataColumn;
			}
		}

		public DataColumn CategoryColumn
		{
			get
			{
				var dcCat = cbClusterCategory.SelectedItem as DataColumn;
				// The "<None>" entry is a DataColumn that belongs to no table, so its Table is
				// null; this is how choosing none becomes a null category.
				if (dcCat == null || dcCat.Table == null)
				{
					return null;
				}
				else
				{
					return dcCat;
				}
			}
		}

		public DataColumn AggregateColumn
		{
			get
			{
				return cbAggregationField.SelectedItem as DataColumn;
			}
		}

		public double AggregationLimit
		{
			get
			{
				return numAggLimit.GetValue();
			}
			set
			{
				numAggLimit.SetValue(value);
			}
		}

		public double AggregationTotal
		{
			get
			{
				return numAggTotal.GetValue();
			}
			set
			{
				numAggTotal.SetValue(value);
			}
		}

		public int ClusterCount
		{
			get
			{
				return numAproxClusters.GetIntValue();
			}
			set
			{
				numAproxClusters.SetIntValue(value);
			}
		}

		/// <summary>
		/// Used to reselect the last cluster column after the layer changes. An empty saved setting
		/// falls back to "Cluster".
		/// </summary>
		private string ClusterFieldDefault
		{
			get
			{
				var val = Properties.Settings.Default.LastAutoClusterField;
				if (val == "")
					val = STR_DefaultClusterCol;
				return val;
			}
		}

		public event LayerChangedArgs LayerChanged;

		private void cbLayer_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetFieldOptions(ClusterFieldDefault);
			CalculateValues();
		}

		private void SetFieldOptions(string clusterField)
		{
			// _Layer and _Data are set only here, so every other method works on the layer chosen
			// last.
			_Layer = cbLayer.SelectedLayer;
			cbField.DataSource = null;
			if (_Layer != null)
			{
				_Data = _Layer.Data as System.Data.DataTable;
			}
			else
			{
				_Data = null;
			}

			if (_Data != null)
			{
				System.ComponentModel.BindingList<System.Data.DataColumn> clusterCols = new System.ComponentModel.BindingList<System.Data.DataColumn>();
				System.ComponentModel.BindingList<System.Data.DataColumn> aggregateCols = new System.ComponentModel.BindingList<System.Data.DataColumn>();
				System.ComponentModel.BindingList<System.Data.DataColumn> categoryCols = new System.ComponentModel.BindingList<System.Data.DataColumn>();
				// Placeholder first entry, selected below, so a newly loaded layer starts with no
				// category.
				categoryCols.Add(new DataColumn("<None>"));
				for (int i = 0; i <= _Data.Columns.Count - 1; i++)
				{
					// Geometry and binary columns cannot hold cluster numbers or categories, so
					// they are left out. Only the numeric types below are offered for aggregation.
					if (_Data.Columns[i].DataType != typeof(Geometry) && _Data.Columns[i].DataType != typeof(byte[]))
					{
						clusterCols.Add(_Data.Columns[i]);
						categoryCols.Add(_Data.Columns[i]);
					}

					if (_Data.Columns[i].DataType == typeof(double) || _Data.Columns[i].DataType == typeof(float) || _Data.Columns[i].DataType == typeof(int) || _Data.Columns[i].DataType == typeof(short) || _Data.Columns[i].DataType == typeof(decimal))
					{
						aggregateCols.Add(_Data.Columns[i]);
					}
				}

				cbField.DataSource = clusterCols;
				cbField.DisplayMember = "ColumnName";
				cbAggregationField.DataSource = aggregateCols;
				cbAggregationField.DisplayMember = "ColumnName";
				cbClusterCategory.DataSource = categoryCols;
				cbClusterCategory.DisplayMember = "ColumnName";
				cbClusterCategory.SelectedIndex = 0;
				// Reselect the requested column if this table has it. Otherwise the binding keeps
				// its default selection.
				var hold = clusterCols.FirstOrDefault(c => c.ColumnName == clusterField);
				if (hold != null)
					cbField.SelectedItem = hold;
			}
		}

		/// <summary>
		/// Yields names lazily. The dialog receives them as UsedColumns.
		/// </summary>
		private static IEnumerable<string> ColumnNames(DataTable dt)
		{
			foreach (DataColumn dc in dt.Columns)
				yield return dc.ColumnName;
		}

		private void btnAddClusterField_Click(object sender, EventArgs e)
		{
			if (_Layer == null)
				return;
			var dt = _Layer.Data as System.Data.DataTable;
			if (dt == null)
				return;
			var dlg = new frmNewColumnName();
			dlg.UsedColumns = ColumnNames(dt);
			dlg.Text = "New Cluster Column";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string name = dlg.ColumnName;
				// The new column is string-typed. After the options are rebuilt with its name, it
				// becomes the selected cluster field.
				dt.Columns.Add(name, typeof(string));
				SetFieldOptions(name);
			}
		}

		private void frmAutoCluster_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Cancelling the close and hiding instead keeps this instance and its state for reuse.
			// The settings are saved on every close.
			Visible = false;
			e.Cancel = true;
			Properties.Settings.Default.LastAutoClusterAggregation = cbAggregation.SelectedIndex;
			// With no ValueMember set, SelectedValue is the DataColumn itself, and its string form
			// is what gets saved.
			if (cbAggregationField.SelectedValue != null)
				Properties.Settings.Default.LastAutoClusterAggregationField = cbAggregationField.SelectedValue.ToString();
			if (cbField.SelectedValue != null)
				Properties.Settings.Default.LastAutoClusterField = cbField.SelectedValue.ToString();
			Properties.Settings.Default.LastAutoClusterLimit = AggregationLimit;
			Properties.Settings.Default.Save();
		}

		private void frmAutoCluster_Load(object sender, EventArgs e)
		{
			cbAggregation.SelectedIndex = Properties.Settings.Default.LastAutoClusterAggregation;
			AggregationLimit = Properties.Settings.Default.LastAutoClusterLimit;
		}

		/// <summary>
		/// Returns the distinct category values of live rows, with DBNull counted as one category,
		/// or an empty array when none is chosen. It ignores the selected and visible filters, so a
		/// category may yield no qualifying rows in ClusterData.
		/// </summary>
		private object[] GetCategories()
		{
			DataColumn clusterCatCol = CategoryColumn;
			if (clusterCatCol == null)
				return new object[] { };
			HashSet<object> categories = new HashSet<object>();
			foreach (DataRow dr in _Data.Rows)
			{
				if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
				{
					var cat = dr[clusterCatCol];
					categories.Add(cat);
				}
			}

			return categories.ToArray();
		}

		/// <summary>
		/// Returns the highest cluster value that converts to an int, skipping nulls and values
		/// that fail conversion. For example, "3", "7", "abc" and null give 7; with no convertible
		/// value the result is null.
		/// </summary>
		private int? MaxClusterValue()
		{
			DataColumn clusterCol = ClusterColumn;
			if (clusterCol == null)
				return null;
			int? max = null;
			foreach (DataRow dr in _Data.Rows)
			{
				if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
				{
					var cluster = dr[clusterCol];
					if (cluster != System.DBNull.Value)
					{
						try
						{
							int c = Convert.ToInt32(cluster);
							if (!max.HasValue || c > max.Value)
							{
								max = c;
							}
						}
						catch
						{
						}
					}
				}
			}

			return max;
		}

		/// <summary>
		/// In Sum mode the total adds the non-null values that convert to double. In Count mode
		/// each qualifying row adds 1, so the total equals the row count.
		/// </summary>
		private void CalculateValues()
		{
			DataColumn aggregateCol = AggregateColumn;
			if (aggregateCol == null || _Data == null)
				return;
			bool isCount = cbAggregation.SelectedIndex == 1;
			bool doSel = chkSelected.Checked;
			bool doVis = chkVisible.Checked;
			int count = 0;
			double? total = null;
			// After a layer change, the selected aggregate column may belong to a different table.
			// In that case no rows are counted and the total shows 0.
			if (_Data.Columns.IndexOf(aggregateCol) >= 0)
			{
				foreach (DataRow dr in _Data.Rows)
				{
					if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
					{
						Geometry geo = dr.GetGeometry();
						if (geo != null)
						{
							if (!(doSel && !geo.Highlighted))
							{
								if (!(doVis && !geo.Visible))
								{
									count += 1;
									if (!isCount)
									{
										var val = dr[aggregateCol];
										if (val != System.DBNull.Value)
										{
											try
											{
												if (!total.HasValue)
												{
													total = Convert.ToDouble(val);
												}
												else
												{
													total = total + Convert.ToDouble(val);
												}
											}
											catch
											{
											}
										}
									}
									else
									{
										if (!total.HasValue)
										{
											total = 0.0;
										}

										total = total + 1;
									}
								}
							}
						}
					}
				}
			}

			AggregationTotal = total.HasValue ? total.Value : 0;
			ClusterCount = count;
			// The estimate is the total divided by the limit, truncated: a total of 1250 with
			// limit 300 gives 4. A zero limit leaves the plain row count.
			if (AggregationLimit != 0)
			{
				ClusterCount = (int)(AggregationTotal / AggregationLimit);
			}
		}

		private void cmdCompute_Click(object sender, EventArgs e)
		{
			DataColumn clusterCol = ClusterColumn;
			DataColumn aggColl = AggregateColumn;
			DataColumn clusterCatCol = CategoryColumn;
			if (cbAggregation.SelectedIndex == -1)
			{
				MessageBox.Show("Please select an aggregation");
				cbAggregation.Focus();
				return;
			}

			if (clusterCol == null)
			{
				MessageBox.Show("Please select a cluster field");
				cbField.Focus();
				return;
			}

			if (aggColl == null && cbAggregation.SelectedIndex != 1)
			{
				MessageBox.Show("Please select an aggregation field");
				cbAggregationField.Focus();
				return;
			}

			var categories = GetCategories();

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				bool isCount = cbAggregation.SelectedIndex == 1;
				bool doSel = chkSelected.Checked;
				bool doVis = chkVisible.Checked;
				double aggLimit = numAggLimit.GetValue();
				int? maxCluster = MaxClusterValue();
				// The counter starts after the highest existing number, so new clusters continue
				// after existing ones instead of reusing their numbers.
				int start = 0;
				if (maxCluster != null)
				{
					start = (int)maxCluster + 1;
				}

				// With no category column, a single null entry makes one pass over all rows. In
				// that pass categoryCol is null, so the category filter admits everything.
				if (categories.Length == 0)
				{
					categories = new object[1];
				}

				foreach (object category in categories)
				{
					// Each pass returns the advanced counter, which keeps the number ranges of the
					// categories from overlapping.
					start = ClusterData(clusterCol, aggColl, isCount, doSel, doVis, aggLimit, start, clusterCatCol, category);
				}

				// Notify listeners that the cluster column changed, then redraw the layer and
				// scenes.
				_Manager?.FireLayerColumnDataChanged(_Layer, new string[] { clusterCol.ColumnName });
				_Layer?.RefreshSource();
				_Manager?.RefreshScenes();
				MessageBox.Show("Done");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Failed: " + ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private int ClusterData(DataColumn clusterCol, DataColumn aggColl, bool isCount, bool doSel, bool doVis, double aggLimit, int start, DataColumn categoryCol = null, object category = null)
		{
			List<DataRow> rows = new List<DataRow>();
			foreach (DataRow dr in _Data.Rows)
			{
				if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
				{
					// Boxed values are compared with Equals. DBNull.Value is a single instance, so
					// the DBNull category matches rows whose category is null.
					if (categoryCol == null || dr[categoryCol].Equals(category))
					{
						Geometry geo = dr.GetGeometry();
						if (geo != null)
						{
							if (!(doSel && !geo.Highlighted))
							{
								if (!(doVis && !geo.Visible))
								{
									rows.Add(dr);
								}
							}
						}
					}
				}
			}

			// Rectangular mode: each row is added at its projected centroid with a weight of 1 for
			// Count or its value for Sum, where null counts as 0. Renumber advances start through
			// the ref parameter.
			if (tabClusterType.SelectedTab == tpRectangular)
			{
				AutoCluster<DataRow> ac = new AutoCluster<DataRow>();
				foreach (DataRow r in rows)
				{
					var h = isCount ? (object)1 : r[aggColl];
					if (h == System.DBNull.Value)
						h = 0;
					ac.RootNode.Add(r, r.GetGeometry().Centroid().UnderlyingPoint.Project(), isCount ? 1 : Convert.ToDouble(h));
				}

				ac.Process(aggLimit);
				ac.RootNode.Renumber(ref start);
				// Change events are suspended during the bulk write and restored afterwards.
				_Data.BeginLoadData();
				_Data.RespondToEvents(false);
				try
				{
					foreach (AutoCluster<DataRow>.Node node in ac.RootNode.LeafNodes)
					{
						foreach (AutoCluster<DataRow>.Item item in node.Items)
						{
							// Tag is the DataRow that was added, so this writes the leaf node's number
							// into the row.
							item.Tag[clusterCol] = node.Number;
						}
					}
				}
				finally
				{
					_Data.RespondToEvents(true);
					_Data.EndLoadData();
				}
			}
			else
			{
				LinearAutoCluster<DataRow> lac = new LinearAutoCluster<DataRow>();
				// The center text is parsed from the same form that the Pick handler writes with
				// ToString.
				var centerPt = SPoint2D.Parse(new System.Data.SqlTypes.SqlString(txtCenterPoint.Text));
				Func<SPoint2D, double> calcAngle = (SPoint2D pt) =>
				{
					// Each row is keyed by the azimuth from the center to its centroid, so
					// clusters are runs of rows that lie next to each other around the center.
					return (pt - centerPt).Azimuth();
				};


				foreach (DataRow r in rows)
				{
					var h = isCount ? (object)1 : r[aggColl];
					if (h == System.DBNull.Value)
						h = 0;
					lac.RootNode.Add(r, calcAngle(r.GetGeometry().Centroid().UnderlyingPoint.Project()), isCount ? 1 : Convert.ToDouble(h));
				}
				// The root number carries the counter in, and after Process it is read back as the
				// new counter.
				lac.RootNode.Number = start;
				lac.Process(aggLimit);
				_Data.BeginLoadData();
				_Data.RespondToEvents(false);
				try
				{
					foreach (LinearAutoCluster<DataRow>.Node node in lac.Nodes)
					{
						foreach (LinearAutoCluster<DataRow>.Item item in node.Items)
						{
							item.Tag[clusterCol] = node.Number;
						}
					}
				}
				finally
				{
					_Data.RespondToEvents(true);
					_Data.EndLoadData();
				}
				start = lac.RootNode.Number;
			}

			return start;
		}

		private void cmdClearClusterValues_Click(object sender, EventArgs e)
		{
			DataColumn clusterCol = ClusterColumn;
			if (clusterCol == null)
			{
				MessageBox.Show("Please select a cluster column");
				return;
			}

			// Only the cluster column is cleared, for rows that pass the selected and visible
			// filters. Categories are not considered.
			var dlg = MessageBox.Show(string.Format("Are you sure you want to set all the {0} values to null?", clusterCol), "Clear cluster values", MessageBoxButtons.YesNoCancel);
			if (dlg != DialogResult.Yes)
				return;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				bool doSel = chkSelected.Checked;
				bool doVis = chkVisible.Checked;
				_Data.BeginLoadData();
				_Data.RespondToEvents(false);
				try
				{
					foreach (DataRow dr in _Data.Rows)
					{
						if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
						{
							Geometry geo = dr.GetGeometry();
							if (geo != null)
							{
								if (!(doSel && !geo.Highlighted))
								{
									if (!(doVis && !geo.Visible))
									{
										dr[clusterCol] = System.DBNull.Value;
									}
								}
							}
						}
					}
				}
				finally
				{
					_Data.RespondToEvents(true);
					_Data.EndLoadData();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Failed: " + ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void cbAggregation_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The aggregation field only matters for Sum (index 0), because Count weighs every row
			// as 1.
			cbAggregationField.Enabled = cbAggregation.SelectedIndex == 0;
			CalculateValues();
		}

		/// <summary>
		/// Runs on Leave, so the estimate updates when focus leaves the box rather than on every
		/// keystroke.
		/// </summary>
		private void numAggLimit_Leave(object sender, EventArgs e)
		{
			CalculateValues();
		}

		private void cbField_SelectedIndexChanged(object sender, EventArgs e)
		{
			CalculateValues();
		}

		private void chkSelected_CheckedChanged(object sender, EventArgs e)
		{
			CalculateValues();
		}

		private void chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			CalculateValues();
		}

		private void cbAggregationField_SelectedIndexChanged(object sender, EventArgs e)
		{
			CalculateValues();
		}

        private void chkPickCenter_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPickCenter.Checked)
			{
				// Removing first keeps the handler from being attached twice.
				_Manager.MouseClick -= _Manager_MouseClick;
				_Manager.MouseClick += _Manager_MouseClick;
			} else
			{
				_Manager.MouseClick -= _Manager_MouseClick;
			}
        }

        private void _Manager_MouseClick(object sender, MouseEventArgs e)
        {
            if (chkPickCenter.Checked)
			{
				// The pick is one-shot: unchecking Pick raises CheckedChanged, which unsubscribes
				// this handler.
				txtCenterPoint.Text = _Manager.MouseWorldLocation().Project().ToString();
				chkPickCenter.Checked = false;
            }
        }

    }
}
