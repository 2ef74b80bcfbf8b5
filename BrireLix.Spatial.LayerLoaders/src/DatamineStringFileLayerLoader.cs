using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Diagnostics;
using BrireLix.Spatial.VU;
using BrireLix.Spatial;
using System.Collections.Generic;
using BrireLix.Spatial.VU.Saving;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Loader for datamine string file
	/// </summary>
    public class DatamineStringFileLayerLoader : ILayerLoader
    {
        #region	declarations
		/// <summary>
		/// Recreated on each StartLoad; set back to null only by the completion handler of the
		/// worker that is still current.
		/// </summary>
		private BackgroundWorker m_BackgroundWorker = null;
		private Layer m_layer = null;
		private EventHandler m_handlers;
		private Exception m_error = null;
		private long m_elapsedMilliseconds = 0;
		private string m_SourceFilePath;
		private string m_UISaveConnectionString;
		private string m_UISaveCommandText;
		/// <summary>
		/// Lower-cased optional field names from the command text after the path; the accessor is
		/// told to use only these.
		/// </summary>
		private List<string> m_fieldlist = new List<string>();
		private readonly object m_loadLock = new object();
        #endregion

        public DatamineStringFileLayerLoader()
		{
		}

        /// <summary>
        /// Name of the loader
        /// </summary>
        public string Name
		{
			get { return "Datamine String Image File"; }
		}

		public bool CanBrowseData
		{
			get { return true; }
		}
		/// <summary>
		/// Loaders may also support saving to a different (suggested) connection string and command text
		/// </summary>
		public string UISaveConnectionString
		{
			get { return m_UISaveConnectionString; }
			set { m_UISaveConnectionString = value; }
		}
		/// <summary>
		/// Loaders may also support saving to a different (suggested) connection string and command text
		/// </summary>
		public string UISaveCommandText
		{
			get { return m_UISaveCommandText; }
			set { m_UISaveCommandText = value; }
		}

        /// <summary>
        /// Handle to the layer that owns this loader/saver
        /// </summary>
        public Layer Layer
        {
			get { return m_layer; }
			set { m_layer = value; }
        }

		public bool HasLoadableProjection()
		{
			return false;
		}
		/// <summary>
		/// True if the layer supports saving back to its filesource in some binary  format
		/// </summary>
		public bool CanSave
		{
			get { return false; }
		}

		/// <summary>
		/// Refresh the source in the layer associated with this loader
		/// </summary>
		public void RefreshSource()
		{
		}

		#region ILayerLoader Members

		public void StartLoad()
		{
			// Asks any running worker to stop first. DoLoad never checks for cancellation, so the
			// old worker runs to the end before the new one loads, and its completion is dropped
			// because it is no longer m_BackgroundWorker.
			this.Cancel();
			m_elapsedMilliseconds = 0;
			if (m_BackgroundWorker != null)
			{
				m_BackgroundWorker.Dispose();
			}
			m_BackgroundWorker = new BackgroundWorker();
			m_BackgroundWorker.WorkerSupportsCancellation = true;
			m_BackgroundWorker.DoWork += this.Backgroundworker_DoWork;
			m_BackgroundWorker.ProgressChanged += this.Backgroundworker_ProgressChanged;
			m_BackgroundWorker.RunWorkerCompleted += this.Backgroundworker_RunWorkerCompleted;
			// The worker passes itself as the argument, but DoWork reads the layer from m_layer
			// and does not use it.
			m_BackgroundWorker.RunWorkerAsync(m_BackgroundWorker);
		}

		private void Backgroundworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A superseded worker finishing late must neither clear the current worker nor raise
			// Loaded a second time.
			if (m_BackgroundWorker != sender)
				return;
			m_BackgroundWorker = null;
			if (m_handlers != null)
			{
				m_handlers(this, e);
			}
		}

		private void Backgroundworker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		/// <summary>
		/// Exceptions are stored in Error, not rethrown, so RunWorkerCompleted sees no error in its
		/// args and callers must check Error after Loaded.
		/// </summary>
		private void Backgroundworker_DoWork(object sender, DoWorkEventArgs e)
		{
			lock (m_loadLock)
			{
				if (((BackgroundWorker)sender).CancellationPending)
					return;
				try
				{
					this.DoLoad(m_layer);
					m_error = null;
				}
				catch (Exception ex)
				{
					m_error = ex;
				}
			}
		}

		public bool Busy
		{
			get
			{
				if (m_BackgroundWorker == null)
					return false;
				return m_BackgroundWorker.IsBusy;
			}
		}

		/// <summary>
		/// Raised when the load completes
		/// </summary>
		public event EventHandler Loaded
		{
			add
			{
				// Lock-free add: retries until no other thread has swapped the handler list
				// between the read and the CompareExchange.
				EventHandler tmp = m_handlers;
				EventHandler tmp1;
				do
				{
					tmp1 = tmp;
					EventHandler tmp2 = (EventHandler)Delegate.Combine(tmp1, value);
					tmp = System.Threading.Interlocked.CompareExchange(ref m_handlers, tmp2, tmp1);
				} while (tmp != tmp1);
			}
			remove
			{
				EventHandler tmp = m_handlers;
				EventHandler tmp1;
				do
				{
					tmp1 = tmp;
					EventHandler tmp2 = (EventHandler)Delegate.Remove(tmp1, value);
					tmp = System.Threading.Interlocked.CompareExchange(ref m_handlers, tmp2, tmp1);
				} while (tmp != tmp1);
			}
		}

		public void Cancel()
		{
			if (m_BackgroundWorker == null)
				return;
			m_BackgroundWorker.CancelAsync();
		}

		public Exception Error
		{
			get
			{
				return m_error;
			}
			set
			{
				m_error = value;
			}
		}

		public long ElapsedMilliseconds
		{
			get { return m_elapsedMilliseconds; }
		}

		/// <summary>
		/// parse command text and extract parameters for string file load
		/// </summary>
		private void GetCommandInfo(Layer layer)
		{
			// Command text has the form "path[,field,...]". An empty command still yields one
			// element, so s[0] always exists.
			string[] s = layer.SubstitutedCommandText().Trim().Split(',');

			// 1st element is source file path name
			m_SourceFilePath = layer.GetFullFilePath(layer.MappedConnectionString.Trim(), s[0].Trim());
			m_fieldlist.Clear();
			// subsequent elements are optional and can be included in any order
			for(int i = 1; i < s.Length; i++)
			{
				m_fieldlist.Add(s[i].Trim().ToLower());
			}
		}

		private DataTable NewDataTable()
		{
			return new DataTable();
		}

		private void DoLoad(Layer layer)
		{
			Stopwatch stopwatch = Stopwatch.StartNew();
			if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
				throw new SpatialVUException(string.Format("Load filter script is not supported by layer loader: {0}", this.Name));
			DataTable dataTable = NewDataTable();
			this.GetCommandInfo(layer);

			using (DatamineAccessor drillHoleDataAccessor = new DatamineAccessor())
			{
                drillHoleDataAccessor.UsedColumns = this.m_fieldlist;
				drillHoleDataAccessor.Open(m_SourceFilePath, true);

				dataTable.Columns.Add("_GEOM_", typeof(Geometry));

                // ordinal_HOLEID holds the RGBCODE column, not a hole id; it stays -1 when the
                // file has no RGBCODE, and then no colour is set.
                int ordinal_XFROM = -1, ordinal_YFROM = -1, ordinal_ZFROM = -1, ordinal_SEGID = -1, ordinal_HOLEID = -1;

				foreach (DataColumn item in drillHoleDataAccessor.DataTable.Columns)
				{
					if (string.Compare(item.ColumnName, "XFROM", true) == 0)
					{
						// Only the first matching column is used if a name repeats under a
						// different case.
						if (ordinal_XFROM == -1)
							ordinal_XFROM = item.Ordinal;
						continue;
					}

					if (string.Compare(item.ColumnName, "YFROM", true) == 0)
					{
						if (ordinal_YFROM == -1)
							ordinal_YFROM = item.Ordinal;
						continue;
					}

					if (string.Compare(item.ColumnName, "ZFROM", true) == 0)
					{
						if (ordinal_ZFROM == -1)
							ordinal_ZFROM = item.Ordinal;
						continue;
					}

					if (string.Compare(item.ColumnName, "SEGID", true) == 0)
					{
						if (ordinal_SEGID == -1)
							ordinal_SEGID = item.Ordinal;

						// SEGID is kept as an attribute as well as serving as the break key
						// between line strings.
						dataTable.Columns.Add(item.ColumnName, item.DataType);
						continue;
					}

					if (string.Compare(item.ColumnName, "RGBCODE", true) == 0)
					{
						ordinal_HOLEID = item.Ordinal;
						dataTable.Columns.Add(item.ColumnName, item.DataType);
						continue;
					}

					// The output columns are _GEOM_ followed by every source column except XFROM,
					// YFROM and ZFROM, in source order. The copy loop below depends on this same
					// order.
					dataTable.Columns.Add(item.ColumnName, item.DataType);
				}

				// RGBCODE is optional; the three coordinates and SEGID are required.
				if (ordinal_XFROM == -1 || ordinal_YFROM == -1 || ordinal_ZFROM == -1 || ordinal_SEGID == -1)
					throw new SpatialVUException("Hole position data is incomplete in source table.");

                
				object[] row = new object[dataTable.Columns.Count];
				int j = 0;
                // Sentinel that no real SEGID is expected to equal, so the first valid record
                // starts a new line string.
                double lastHole = double.MaxValue;
				LineStringZ lineStringZ = null;

				dataTable.BeginLoadData();

                for (int i = 0; i < drillHoleDataAccessor.RecordCount; i++)
				{
					drillHoleDataAccessor.RecordNumber = i;
					DataRow drh = drillHoleDataAccessor.CurrentRow;

					object XFROM = drh[ordinal_XFROM];
					object YFROM = drh[ordinal_YFROM];
					object ZFROM = drh[ordinal_ZFROM];
					object hole = drh[ordinal_SEGID];

                    // Records with any null coordinate or SEGID are skipped and do not break the
                    // current line string.
                    if (XFROM != DBNull.Value && YFROM != DBNull.Value && ZFROM != DBNull.Value && hole != DBNull.Value)
					{
						SPoint3D sp = new SPoint3D(Convert.ToDouble(XFROM), Convert.ToDouble(YFROM), Convert.ToDouble(ZFROM));
						double nhole = Convert.ToDouble(hole);
						// A new line string starts whenever SEGID changes between consecutive
						// valid records, not only at new values. For example, SEGID 1,1,2,1 gives
						// three lines: 2 points, 1 point, 1 point.
						if (nhole != lastHole)
						{
							// Flushes the previous line before reusing the row buffer. Rows.Add
							// copies the values, so overwriting row afterwards is allowed.
							if (lineStringZ != null)
							{
                                dataTable.Rows.Add(row);
							}
							lastHole = nhole;
							lineStringZ = new LineStringZ(new SPoint3D[] { sp });
							if (ordinal_HOLEID != -1)
							{
								object hc = drh[ordinal_HOLEID];
								// A missing colour code falls back to code 1.
								if (hc == DBNull.Value || hc == null)
									hc = 1;
								int zi = Convert.ToInt32(hc);
								lineStringZ.SourceRenderAttributes = DatamineColours.Lookup(zi);
							}
							
							row[0] = lineStringZ;
							j = 1;
							// Attributes are taken from the first record of each line; later
							// records only add vertices.
							for (int k = 0; k < drillHoleDataAccessor.DataTable.Columns.Count; k++)
							{
								if (k != ordinal_XFROM && k != ordinal_YFROM && k != ordinal_ZFROM)
								{
									row[j] = drh[k];
									j += 1;
								}
							}
						}
						else
						{
							lineStringZ.Add(sp);
						}
					}
				}
				// Flushes the last line string, which the loop only writes when the next SEGID
				// appears.
				if (lineStringZ != null && lineStringZ.VertexCount > 0)
				{
                    dataTable.Rows.Add(row);
				}

				drillHoleDataAccessor.Close();
			}

			dataTable.EndLoadData();
			dataTable.AcceptChanges();
			layer.Data = dataTable;

			m_elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
        }

		/// <summary>
		/// Fully load the object defined by the properties in the Layer including geometry and any other properties defined in the loader.
		/// </summary>
		public void Load()
		{
			try
			{
				this.DoLoad(m_layer);
				m_error = null;
			}
			catch (Exception x)
			{
				m_error = x;
			}
		}

        /// <summary>
        /// Save the layer back to its file source (if CanSave is true), making use of the fields that have been allocated to this layer by the system (overriding this by setting fields to null).
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="tableName"></param>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
			m_error = new NotImplementedException();
			try
			{
				DataTable dt = (m_layer.Data as DataTable);
				if (dt == null)
					throw new SpatialVUException("No data in layer");
			}
			catch (Exception x)
			{
				m_error = x;
			}
		}

		public FieldList GetFieldList()
		{
			return null;
		}

		public void ClearErrors()
		{
			m_error = null;
		}

		/// <summary>
		/// Builds the column layout without reading records. Unlike DoLoad, it does not restrict
		/// columns to the field list and does not require the coordinate columns.
		/// </summary>
		public object LoadSchema()
		{
			DataTable dataTable = NewDataTable();
			this.GetCommandInfo(m_layer);
			using (DatamineAccessor gOcbOleDbAccessor = new DatamineAccessor())
			{
				gOcbOleDbAccessor.Open(m_SourceFilePath, true);

				dataTable.Columns.Add("_GEOM_", typeof(Geometry));

                foreach (DataColumn item in gOcbOleDbAccessor.DataTable.Columns)
				{
					if (string.Compare(item.ColumnName, "XFROM", true) == 0)
					{
						continue;
					}

					if (string.Compare(item.ColumnName, "YFROM", true) == 0)
					{
						continue;
					}

					if (string.Compare(item.ColumnName, "ZFROM", true) == 0)
					{
						continue;
					}

					if (string.Compare(item.ColumnName, "RGBCODE", true) == 0)
					{
						dataTable.Columns.Add(item.ColumnName, item.DataType);
						continue;
					}

					dataTable.Columns.Add(item.ColumnName, item.DataType);
				}
			}

			return dataTable;
		}

		public bool IsCancellationPending
		{
			get
			{
				if (m_BackgroundWorker == null)
					return false;
				return m_BackgroundWorker.CancellationPending;
			}
		}

		public void ClearCacheing()
		{
		}
		#endregion
	}
}
