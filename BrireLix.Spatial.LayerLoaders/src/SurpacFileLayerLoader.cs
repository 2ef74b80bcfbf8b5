/*
 * Loads a Surpac file named by a layer's command text into a DataTable and assigns it to the
 * layer's Data. Load does this synchronously, and StartLoad does it on a BackgroundWorker. Both
 * paths run LoadData, which parses the comma-separated command text into the shared fields
 * cFileName, dataType and descriptionColumns, then reads records one at a time and adds a row for
 * each. LoadSchema parses the same parameters and builds the same columns without adding rows.
 * Load, the background load and Save store exceptions in Error instead of throwing them, and
 * Loaded fires when the current worker completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrireLix.Spatial.VU;
using Microsoft.Data.SqlClient;

namespace BrireLix.Spatial.LayerLoaders
{
	public class SurpacFileLayerLoader : ILayerLoader
	{
		/// <summary>
		/// Current worker; the DoWork and completion handlers compare their sender against it, so a
		/// worker replaced by a later StartLoad neither loads nor raises Loaded.
		/// </summary>
		private BackgroundWorker bw;
		private Layer layer;
		/// <summary>
		/// Refers to the open reader while LoadData reads, and is reset to null after a normal
		/// close.
		/// </summary>
		private SurpacFile surpacFile;
		/// <summary>
		/// Backing delegate for Loaded, changed only through the compare-exchange loops in the
		/// event accessors.
		/// </summary>
		private System.EventHandler OnLoaded;
		private Exception FError;
		/// <summary>
		/// Serializes background loads so that two workers never run LoadData and write the shared
		/// parameter fields at the same time.
		/// </summary>
		private readonly object loadLock = new object();

		// Surpac parameters
		private string cFileName;
		private SurpacFile.DataTypeEnum dataType = SurpacFile.DataTypeEnum.Points;
		private List<string> descriptionColumns = new List<string>();

		private long FElapsedMilliseconds;

		public SurpacFileLayerLoader()
		{
		}

		#region
		public string Name
		{
			get
			{
				return Properties.Resources.ID_SURPACFILE;
			}
		}

		public Layer Layer
		{
			get { return layer; }
			set { layer = value; }
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		public bool CanSave
		{
			get { return false; }
		}

		public void RefreshSource()
		{
		}

		/// <summary>
		/// CancelAsync only raises a flag that LoadData never reads, so an old worker already
		/// inside the lock finishes its load while the new one waits on the lock, and its
		/// completion is then ignored.
		/// </summary>
		public void StartLoad()
		{
			Cancel();

			FElapsedMilliseconds = 0;
			if (bw != null)
				bw.Dispose();

			bw = new BackgroundWorker();
			bw.WorkerSupportsCancellation = true;
			bw.DoWork += new DoWorkEventHandler(bw_DoWork);
			bw.ProgressChanged += new ProgressChangedEventHandler(bw_DoWork);
			bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_DoWork);

			bw.RunWorkerAsync(bw);
		}

		/// <summary>
		/// Completion handler: only the current worker clears bw, which makes Busy false, and then
		/// raises Loaded with the completion args as the event args.
		/// </summary>
		void bw_DoWork(object p, RunWorkerCompletedEventArgs x)
		{
			if (!object.ReferenceEquals(bw, p)) return;
			bw = null;
			if (OnLoaded != null) OnLoaded(this, x);
		}

		void bw_DoWork(object p, ProgressChangedEventArgs x)
		{
		}

		void bw_DoWork(object p, DoWorkEventArgs x)
		{
			lock (loadLock)
			{
				// A worker replaced by a later StartLoad does not load.
				if (!object.ReferenceEquals(bw, p)) return;
				try
				{
					LoadData(layer);
					FError = null;
				}
				catch (System.Exception ex)
				{
					FError = ex;
				}
			}
		}

		public bool Busy
		{
			get
			{
				if (bw == null) return false;
				return bw.IsBusy;
			}
		}

		/// <summary>
		/// Each accessor combines or removes the handler on a snapshot and retries if another
		/// thread changed OnLoaded meanwhile, so concurrent subscriptions are not lost.
		/// </summary>
		public event System.EventHandler Loaded
		{
			add
			{
				System.EventHandler comparand, value2;
				System.EventHandler eventHandler = OnLoaded;
				do
				{
					comparand = eventHandler;
					value2 = (System.EventHandler)System.Delegate.Combine(comparand, value);
					eventHandler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref OnLoaded, value2, comparand);
				}
				while ((object)eventHandler != comparand);
			}
			remove
			{
				System.EventHandler comparand, value2;
				System.EventHandler eventHandler = OnLoaded;
				do
				{
					comparand = eventHandler;
					value2 = (System.EventHandler)System.Delegate.Remove(comparand, value);
					eventHandler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref OnLoaded, value2, comparand);
				}
				while ((object)eventHandler != comparand);
			}
		}

		public void Cancel()
		{
			if (bw == null)
				return;

			bw.CancelAsync();
		}

		public System.Exception Error
		{
			get { return FError; }
			set { FError = value; }
		}

		public long ElapsedMilliseconds
		{
			get { return FElapsedMilliseconds; }
		}

		/// <summary>
		/// Command text is "file,type,desc,...". For example "pit,strings,Name,name" gives the file
		/// "pit" resolved against the mapped connection string, the type Strings (parsed
		/// case-insensitively), and the description columns "name" and "name" (trimmed and
		/// lowercased). With only a file name, the type stays Points and there are no descriptions;
		/// an unknown type name makes Enum.Parse throw.
		/// </summary>
		private void GetDataParameters(Layer m)
		{
			string[] arr = m.SubstitutedCommandText().Trim().Split(',');
			if (arr.Length == 0) throw new SpatialVUException(Properties.Resources.ERR_INVALID_SURPAC);
			// arr[0] - filename
			cFileName = m.GetFullFilePath(m.MappedConnectionString, arr[0]);
			descriptionColumns.Clear();
			dataType = SurpacFile.DataTypeEnum.Points;

			if (arr.Length > 1)
			{
				dataType = (SurpacFile.DataTypeEnum)Enum.Parse(typeof(SurpacFile.DataTypeEnum), arr[1], true);

				// arr[2..] - description fields
				for (int i = 2; i < arr.Length; i++)
					descriptionColumns.Add(arr[i].Trim().ToLower());
			}

		}

		private System.Data.DataTable CreateBlankDataTable()
		{
			return new System.Data.DataTable();
		}

		/// <summary>
		/// Rejects dynamic loading and load filter scripts before reading. Strings data opens the
		/// path with its extension changed to .str and adds a TrisolationNumber column, so
		/// descriptions start at field 3 instead of 2.
		/// </summary>
		private void LoadData(Layer m)
		{
			System.Diagnostics.Stopwatch stp = System.Diagnostics.Stopwatch.StartNew();

			System.Data.DataTable dataTable = this.CreateBlankDataTable();

			if (m.DynamicLoad)
				throw new SpatialVUException(Properties.Resources.ERR_DYNAMICLOAD);

			if (!string.IsNullOrWhiteSpace(m.LoadFilterScript))
				throw new SpatialVUException(string.Format(Properties.Resources.ERR_LOADFILTERSCRIPT, this.Name));

				GetDataParameters(m);

				// The using block disposes the reader even when reading throws; surpacFile is
				// cleared only on the normal path.
				using (SurpacFile sf = surpacFile = new SurpacFile())
				{
					if (dataType == SurpacFile.DataTypeEnum.Strings)
					{
						sf.Open(System.IO.Path.ChangeExtension(cFileName, ".str"), dataType);

						// One buffer is reused for every record, since Rows.Add copies its values
						// into a new row.
						object[] fields = new object[descriptionColumns.Count + 3];

						dataTable.Columns.Add("Geometry", typeof(Geometry));
						dataTable.Columns.Add("ObjectNumber", typeof(int));
						dataTable.Columns.Add("TrisolationNumber", typeof(int));

						// Repeated names get a numeric suffix: for "name","name","name" the
						// columns become name, name_0 and name_1, because the third tries name_0
						// first and finds it taken.
						for (int i = 0; i < descriptionColumns.Count; i++)
						{
							string columnName = descriptionColumns[i];
							int dupl = 0;
							while (dataTable.Columns.Contains(columnName))
							{
								columnName = descriptionColumns[i] + "_" + dupl.ToString();
								dupl++;
							}
							dataTable.Columns.Add(columnName, typeof(string));
						}

						// BeginLoadData suspends notifications and constraint checks during the
						// bulk add, and AcceptChanges then marks every row as unchanged.
						dataTable.BeginLoadData();
						while (sf.Read())
						{
							fields[0] = sf.Geometry;
							fields[1] = sf.ObjectNumber;
							fields[2] = sf.TrisolationNumber;

							// A record with fewer descriptions than requested gets empty strings
							// for the rest; extra descriptions are ignored.
							for (int i = 0; i < descriptionColumns.Count; i++)
								if (i < sf.Descriptions.Count)
									fields[3 + i] = sf.Descriptions[i];
								else
									fields[3 + i] = String.Empty;

							dataTable.Rows.Add(fields);
						}
						dataTable.EndLoadData();
						dataTable.AcceptChanges();
					}
					else
					{
						sf.Open(cFileName, dataType);

						object[] fields = new object[descriptionColumns.Count + 2];

						dataTable.Columns.Add("Geometry", typeof(Geometry));
						dataTable.Columns.Add("ObjectNumber", typeof(int));

						for (int i = 0; i < descriptionColumns.Count; i++)
						{
							string columnName = descriptionColumns[i];
							int dupl = 0;
							while (dataTable.Columns.Contains(columnName))
							{
								columnName = descriptionColumns[i] + "_" + dupl.ToString();
								dupl++;
							}
							dataTable.Columns.Add(columnName, typeof(string));
						}

						dataTable.BeginLoadData();
						while (sf.Read())
						{
							fields[0] = sf.Geometry;
							fields[1] = sf.ObjectNumber;

							for (int i = 0; i < descriptionColumns.Count; i++)
								if (i < sf.Descriptions.Count)
									fields[2 + i] = sf.Descriptions[i];
								else
									fields[2 + i] = String.Empty;

							dataTable.Rows.Add(fields);
						}
						dataTable.EndLoadData();
						dataTable.AcceptChanges();
					}

					sf.Close();
					surpacFile = null;
				}

			// Data is replaced only after the whole file has been read, so a failure leaves the
			// layer's previous Data in place.
			m.Data = dataTable;

			FElapsedMilliseconds = stp.ElapsedMilliseconds;

		}

		public void Load()
		{
			try
			{
				LoadData(layer);
				FError = null;
			}
			catch (System.Exception ex)
			{
				FError = ex;
			}
		}

		/// <summary>
		/// A null or empty connectionString falls back to the layer's mapped one; any exception,
		/// including Data not being a DataTable, ends up in Error.
		/// </summary>
		public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
		{
			FError = null;

			try
			{
				if (!(layer.Data is System.Data.DataTable))
					throw new SpatialVUException(Properties.Resources.ERR_LAYER_DATATABLE);

				// Determine the connection string to use, by checking the destination connection string.
				// if it's blank, default to the layer's own connection string.
				if (connectionString == null || connectionString == string.Empty)
				{
					connectionString = layer.MappedConnectionString;
				}

				using (SqlConnection oSConn = new SqlConnection(connectionString))
				{
					SaveToSqlServer(layer);
				}
			}
			catch (System.Exception ex)
			{
				FError = ex;
			}

			return;

		}

		public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
		{
			return null;
		}

		private void SaveToSqlServer(Layer layer)
		{
			if (layer == null) return;
			if (layer.Data == null) return;
		}

		public void ClearErrors()
		{
			FError = null;
		}

		/// <summary>
		/// Nothing here catches exceptions, so parsing or open errors reach the caller, unlike with
		/// Load.
		/// </summary>
		public object LoadSchema()
		{
			// like CreateBlankDataTable, except adds columns to represent geometry, and the associated columns.
			System.Data.DataTable result = new System.Data.DataTable();
			GetDataParameters(layer);

			using (SurpacFile sf = new SurpacFile())
			{
				if (dataType == SurpacFile.DataTypeEnum.Strings)
				{
					sf.Open(System.IO.Path.ChangeExtension(cFileName, ".str"), dataType);

					result.Columns.Add("Geometry", typeof(Geometry));
					result.Columns.Add("ObjectNumber", typeof(int));
					result.Columns.Add("TrisolationNumber", typeof(int));

					for (int i = 0; i < descriptionColumns.Count; i++)
					{
						string columnName = descriptionColumns[i];
						int dupl = 0;
						while (result.Columns.Contains(columnName))
						{
							columnName = descriptionColumns[i] + "_" + dupl.ToString();
							dupl++;
						}
						result.Columns.Add(columnName, typeof(string));
					}
				}
				else
				{
					sf.Open(cFileName, dataType);

					result.Columns.Add("Geometry", typeof(Geometry));
					result.Columns.Add("ObjectNumber", typeof(int));

					for (int i = 0; i < descriptionColumns.Count; i++)
					{
						string columnName = descriptionColumns[i];
						int dupl = 0;
						while (result.Columns.Contains(columnName))
						{
							columnName = descriptionColumns[i] + "_" + dupl.ToString();
							dupl++;
						}
						result.Columns.Add(columnName, typeof(string));
					}
				}

				sf.Close();
			}
			return result;
		}
		#endregion

		#region Properties

		/// <summary>
		/// True only while a worker exists and CancelAsync has been called on it; false once the
		/// completion handler has cleared bw.
		/// </summary>
		public bool IsCancellationPending
		{
			get
			{
				if (bw == null) return false;
				return bw.CancellationPending;
			}
		}

		#endregion

		#region ILayerLoader Members


		public void ClearCacheing()
		{
		}

		/// <summary>
		/// Only stored and returned by the two properties below; no method here reads them.
		/// </summary>
		private string UISaveConStr, UISaveQry;
		public string UISaveConnectionString { get => UISaveConStr; set => UISaveConStr = value; }

		public string UISaveCommandText { get => UISaveQry; set => UISaveQry = value; }

		public bool CanBrowseData { get { return true; } }

		#endregion
	}
}
