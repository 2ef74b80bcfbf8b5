/*
 * Builds a wireframe layer from two Datamine tables: a points table with XC, YC and ZC columns and
 * a triangles table whose I1, I2 and I3 columns hold 1-based point record numbers. GetCommandInfo
 * splits the command text into the two paths, and DoLoadAsTable keeps the points table open in a
 * field while it walks the triangle records, so GetPoint can look up each corner. Each triangle
 * record becomes one row whose first column holds a TinZ, followed by the triangle table's other
 * columns. StartLoad runs DoLoad on a BackgroundWorker that checks for cancellation once per
 * triangle, while Load and the static LoadAsTable run on the calling thread.
 */
using System;
using System.Data;
using System.Diagnostics;
using BrireLix.Spatial.VU;
using BrireLix.Spatial;
using System.Collections.Generic;
using BrireLix.Spatial.VU.Saving;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireLix.Spatial.LayerLoaders
{
	public class DatamineWireframeFileLayerLoader : ILayerLoader
	{
		#region	declarations
		private BackgroundWorker m_BackgroundWorker = null;
		private Layer m_layer = null;
		private EventHandler m_handlers;
		private Exception m_error = null;
		private long m_elapsedMilliseconds = 0;
		private string m_SourceFilePath_Tr;
		private string m_SourceFilePath_Pt;
		private string m_UISaveConnectionString;
		private string m_UISaveCommandText;
		/// <summary>
		/// Column positions of XC, YC and ZC in the points table; DoLoadAsTable sets them and
		/// GetPoint reads them.
		/// </summary>
		private int m_XOrd = -1, m_YOrd = -1, m_ZOrd = -1;
		/// <summary>
		/// Holds the points accessor that DoLoadAsTable opens, so GetPoint can move through it
		/// while the triangle table is being read.
		/// </summary>
		private DatamineAccessor _gOcbOleDbAccessorPt;
		/// <summary>
		/// Serialises background loads so that only one worker uses the shared fields at a time.
		/// </summary>
		private readonly object m_loadLock = new object();
		#endregion

		public DatamineWireframeFileLayerLoader()
		{
		}

		/// <summary>
		/// Name of the loader
		/// </summary>
		public string Name
		{
			get { return "Datamine Wireframe File"; }
		}

		public bool CanBrowseData
		{
			get { return true; }
		}

        /// <summary>
        /// Handle to the layer that owns this loader/saver
        /// </summary>
        public Layer Layer
        {
			get { return m_layer; }
			set { m_layer = value; }
        }

		public bool CanSave
		{
			get { return false; }
		}
		public bool HasLoadableProjection()
		{
			return false;
		}
		/// <summary>
		/// Refresh the source in the layer associated with this loader
		/// </summary>
		public void RefreshSource()
		{
		}

		public string UISaveConnectionString
		{
			get { return m_UISaveConnectionString; }
			set { m_UISaveConnectionString = value; }
		}

		public string UISaveCommandText
		{
			get { return m_UISaveCommandText; }
			set { m_UISaveCommandText = value; }
		}

		#region ILayerLoader Members

		/// <summary>
		/// Cancels and disposes any current worker before making a new one; that worker's
		/// completion is then ignored because it no longer matches m_BackgroundWorker.
		/// </summary>
		public void StartLoad()
		{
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
			m_BackgroundWorker.RunWorkerAsync(m_BackgroundWorker);
		}

		private void Backgroundworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Drops completions from a worker that StartLoad has already replaced, and clears the
			// field before raising Loaded, so Busy reads false inside the handlers.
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

		private void Backgroundworker_DoWork(object sender, DoWorkEventArgs e)
		{
			lock (m_loadLock)
			{
				try
				{
					this.DoLoad(m_layer);
					m_error = null;
				}
				catch (OperationCanceledException)
				{
					// A cancelled load leaves Layer.Data and Error as they were.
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
				// Lock-free update: the combined delegate is stored only if m_handlers still holds
				// the value that was read, and the loop retries when another thread changed it in
				// between.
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
		/// parse command text and extract parameters for wireframe load
		/// </summary>
		private void GetCommandInfo(Layer layer)
		{
			// The command text must have exactly two comma-separated parts, points path first and
			// triangles path second; for example "pts.dm,tr.dm" resolves both names against the
			// mapped connection string.
			string[] s = layer.SubstitutedCommandText().Trim().Split(',');

			// 1st element is source file path names
			if (s == null || s.Length != 2) throw new SpatialVUException("Expected drill path in CommandText: pointpath,trianglepath");
			m_SourceFilePath_Pt = layer.GetFullFilePath(layer.MappedConnectionString.Trim(), s[0].Trim());
			m_SourceFilePath_Tr = layer.GetFullFilePath(layer.MappedConnectionString.Trim(), s[1].Trim());
		}

		private SPoint3D GetPoint(int recNo)
		{
			// Triangle indices count from 1, so index 5 reads record 4 of the points table.
			_gOcbOleDbAccessorPt.RecordNumber = recNo - 1; // ID 1 is in row 0
			DataRow curRow = _gOcbOleDbAccessorPt.CurrentRow;
			return new SPoint3D(Convert.ToDouble(curRow[m_XOrd]), Convert.ToDouble(curRow[m_YOrd]), Convert.ToDouble(curRow[m_ZOrd]));
		}

		private DataTable NewDataTable()
		{
			return new DataTable();
		}

		private void DoLoad(Layer layer)
		{
			// Layer.Data is replaced only after the whole table is built, and any exception thrown
			// before that leaves the previous data in place.
			Stopwatch sw = Stopwatch.StartNew();
			if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
				throw new SpatialVUException(string.Format("Load filter script is not supported by layer loader: {0}", this.Name));
			this.GetCommandInfo(layer);
			DataTable dataTable = this.DoLoadAsTable();
			layer.Data = dataTable;
			m_elapsedMilliseconds = sw.ElapsedMilliseconds;
		}

		private DataTable DoLoadAsTable()
		{
			DataTable dataTable = NewDataTable();
			int ordinal_I1 = -1, ordinal_I2 = -1, ordinal_I3 = -1, ordinal_Code = -1;
			//Need to read datamine points file with all the coordinates and then
			//build the table
			using (_gOcbOleDbAccessorPt = new DatamineAccessor())
			{
				_gOcbOleDbAccessorPt.Open(m_SourceFilePath_Pt, true);

				foreach (DataColumn item in _gOcbOleDbAccessorPt.DataTable.Columns)
				{
					// Matches column names without regard to case.
					if (string.Compare(item.ColumnName, "XC", true) == 0)
					{
						m_XOrd = item.Ordinal;
					}
					else if (string.Compare(item.ColumnName, "YC", true) == 0)
					{
						m_YOrd = item.Ordinal;
					}
					else if (string.Compare(item.ColumnName, "ZC", true) == 0)
					{
						m_ZOrd = item.Ordinal;
					}
				}

				using (DatamineAccessor accessor = new DatamineAccessor())
				{
					accessor.Open(m_SourceFilePath_Tr, true);
					dataTable.Columns.Add("_GEOM_", typeof(Geometry));

					foreach (DataColumn item in accessor.DataTable.Columns)
					{
						if (string.Compare(item.ColumnName, "I1", true) == 0)
						{
							ordinal_I1 = item.Ordinal;
							continue;
						}

						if (string.Compare(item.ColumnName, "I2", true) == 0)
						{
							ordinal_I2 = item.Ordinal;
							continue;
						}

						if (string.Compare(item.ColumnName, "I3", true) == 0)
						{
							ordinal_I3 = item.Ordinal;
							continue;
						}

						// ICODE and RGBCODE both set ordinal_Code, so whichever comes later in
						// column order supplies the colour code.
						if (string.Compare(item.ColumnName, "ICODE", true) == 0)
						{
							ordinal_Code = item.Ordinal;
							dataTable.Columns.Add(item.ColumnName, item.DataType);
							continue;
						}

						if (string.Compare(item.ColumnName, "RGBCODE", true) == 0)
						{
							ordinal_Code = item.Ordinal;
							dataTable.Columns.Add(item.ColumnName, item.DataType);
							continue;
						}

						dataTable.Columns.Add(item.ColumnName, item.DataType);
					}

					// Only I1, I2 and I3 are required. A table without a code column still loads,
					// with no render attributes set.
					if (ordinal_I1 == -1 || ordinal_I2 == -1 || ordinal_I3 == -1)
						throw new SpatialVUException("Item ID data is incomplete in source table.");

					// One buffer is reused for every record. Rows.Add copies its values into a new
					// row, so overwriting the buffer on the next record does not change rows that
					// were already added.
					object[] row = new object[dataTable.Columns.Count];

					dataTable.BeginLoadData();

					for (int i = 0; i < accessor.RecordCount; i++)
					{
						// Checked once per triangle record. With no worker, as in Load or
						// LoadAsTable, this is false and the loop runs to the end.
						if (IsCancellationPending)
							throw new OperationCanceledException();
						accessor.RecordNumber = i;
						DataRow drh = accessor.CurrentRow;

						object II1 = drh[ordinal_I1];
						object II2 = drh[ordinal_I2];
						object II3 = drh[ordinal_I3];

						if (II1 == DBNull.Value || II2 == DBNull.Value || II3 == DBNull.Value)
						{
							// A triangle with a null index still produces a row, with an empty
							// Geometry, so its attributes stay in the table.
							row[0] = new Geometry();
						}
						else
						{
							TinZ face = new TinZ();

							int iI1 = Convert.ToInt32(II1);
							int iI2 = Convert.ToInt32(II2);
							int iI3 = Convert.ToInt32(II3);
							// Indices below 1 leave the TinZ with no vertices. A facet is added
							// only when the three returned vertices are distinct objects, so
							// corners that resolve to the same vertex give a face with no facet.
							if (iI1 >= 1 && iI2 >= 1 && iI3 >= 1)
							{
								TinZ.Vertex v1 = face.AddVertex(GetPoint(iI1));
								TinZ.Vertex v2 = face.AddVertex(GetPoint(iI2));
								TinZ.Vertex v3 = face.AddVertex(GetPoint(iI3));
								if (!object.ReferenceEquals(v1, v2) && !object.ReferenceEquals(v2, v3) && !object.ReferenceEquals(v3, v1))
								{
									face.AddFacet(v1, v2, v3);
								}
							}
							if (ordinal_Code != -1)
							{
								object code = drh[ordinal_Code];
								// A missing code falls back to 1, so a null ICODE is looked up as
								// DatamineColours.Lookup(1).
								if (code == DBNull.Value || code == null)
									code = 1;
								int zi = Convert.ToInt32(code);
								face.SourceRenderAttributes = DatamineColours.Lookup(zi);
							}

							row[0] = face;
						}
						int j = 1;
						// Skips the same three columns the schema loop skipped, so source and
						// target line up. For example, source columns I1,I2,I3,ICODE,NAME map to
						// row[1]=ICODE and row[2]=NAME after _GEOM_.
						for (int k = 0; k < accessor.DataTable.Columns.Count; k++)
						{
							if (k != ordinal_I1 && k != ordinal_I2 && k != ordinal_I3)
							{
								row[j] = drh[k];
								j += 1;
							}
						}
						dataTable.Rows.Add(row);
					}
				}

				_gOcbOleDbAccessorPt.Close();
			}
			dataTable.EndLoadData();
			dataTable.AcceptChanges();
			return dataTable;
		}

		/// <summary>
		/// Load this layer as a datatable from the supplied point and triangle file paths (no dependence on the layer object) assuming file path and format deosn't change
		/// </summary>
		/// <param name="pointPath"></param>
		/// <param name="trianglePath"></param>
		/// <returns></returns>
		public static DataTable LoadAsTable(string pointPath, string trianglePath)
		{
			// Shares one static instance, so concurrent calls take turns rather than overwrite each
			// other's paths and point accessor.
			lock (s_loaderLock)
			{
				// The shared instance is created on first use. Each call sets both paths before
				// loading, so the previous call's paths are never reused.
				if (s_loader == null)
					s_loader = new DatamineWireframeFileLayerLoader();
				s_loader.m_SourceFilePath_Pt = pointPath;
				s_loader.m_SourceFilePath_Tr = trianglePath;
				return s_loader.DoLoadAsTable();
			}
		}

		private static DatamineWireframeFileLayerLoader s_loader = null;
		private static readonly object s_loaderLock = new object();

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
		public void Save(string connectionString, FieldList fields, string tableName)
		{
			// No file is written; the call only sets Error to NotImplementedException, in line
			// with CanSave returning false.
			m_error = new NotImplementedException();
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
		/// Opens only the triangles table and returns its columns with _GEOM_ first and I1 to I3
		/// removed, without reading any records or the points table.
		/// </summary>
		public object LoadSchema()
		{
			DataTable dataTable = NewDataTable();
			this.GetCommandInfo(m_layer);
			using (DatamineAccessor gOcbOleDbAccessor = new DatamineAccessor())
			{
				gOcbOleDbAccessor.Open(m_SourceFilePath_Tr, true);

				dataTable.Columns.Add("_GEOM_", typeof(Geometry));

				foreach (DataColumn item in gOcbOleDbAccessor.DataTable.Columns)
				{
					if (string.Compare(item.ColumnName, "I1", true) == 0)
					{
						continue;
					}

					if (string.Compare(item.ColumnName, "I2", true) == 0)
					{
						continue;
					}

					if (string.Compare(item.ColumnName, "I3", true) == 0)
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
				// False when no background worker exists, so synchronous loads are never treated
				// as cancelled.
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
