using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;

using BrireLix.Spatial.VU;
using System.ComponentModel;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.VU.Expressions;
using System.Diagnostics;

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Implementation of a LayerLoader that reads Datamine block model files.
	/// </summary>
	/// <remarks>Each record is output as a block geometry built from the XC,YC,ZC,XINC,YINC,ZINC columns.</remarks>
	public class DatamineBlockModelLayerLoader : ILayerLoader
	{
		public DatamineBlockModelLayerLoader()
		{
		}
		/// <summary>
		/// The instance name for the class.
		/// </summary>
		public string Name { get { return "Datamine ModelRef"; } }

		/// <summary>
		/// Indicates whether a projection can be loaded from the source.
		/// </summary>
		public bool HasLoadableProjection() { return false; }

		/// <summary>
		/// Indicates wheter this instance supports saving.
		/// </summary>
		public bool CanSave { get { return false; } }

		/// <summary>
		/// No calling this function does not do anything in the class.
		/// </summary>
		public void RefreshSource() { }                     // Used by SQLServer DBase Loader for connection Caching.

		/// <summary>
		/// Start a asynchronous load proccess.
		/// </summary>
		public void StartLoad()
		{
			Cancel();

			mLoadDuration = 0L;
			if (mCancel != null)
				mCancel.Dispose();
			mCancel = new BackgroundWorker();
			mCancel.WorkerSupportsCancellation = true;
			mCancel.DoWork += new DoWorkEventHandler(CancelAsync);
			mCancel.ProgressChanged += new ProgressChangedEventHandler(CancelAsync);
			mCancel.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CancelAsync);
			mCancel.RunWorkerAsync(mCancel);
		}

		/// <summary>
		/// Runs when the worker finishes. A replaced worker can still complete after StartLoad has
		/// started a new one, and the sender check stops it from clearing the new worker or raising
		/// Loaded.
		/// </summary>
		void CancelAsync(Object sender, RunWorkerCompletedEventArgs e)
		{
			if (mCancel != sender) // Only the current load operation can mark itself as finished.
				return;

			mCancel = null;
			// Note this function is called by the Background Thread coordinater
			// since file loads typically take a long time.
			if (mLoaded != null)
				mLoaded(this, e);
		}

		void CancelAsync(Object sender, ProgressChangedEventArgs e)
		{
			// No Progress to report.
		}

		/// <summary>
		/// Runs on the worker thread. Exceptions are stored in mLoadError rather than left to the
		/// worker, so Loaded receives no error in its args; callers must read Error.
		/// </summary>
		void CancelAsync(Object sender, DoWorkEventArgs e)
		{
			try
			{
				Load(mLayer);
				mLoadError = null;
			}
			catch (Exception ex)
			{
				mLoadError = ex;
				// An error occured during the load procces.
				// Store the exception for Feedback later.
			}
		}

		/// <summary>
		/// A boolean value indicating whether an asynchronous operation is taking place.
		/// </summary>
		public bool Busy { get { if (mCancel == null) return false; else return mCancel.IsBusy; } }

		private EventHandler mLoaded;
		private Exception mLoadError = null;
		private long mLoadDuration = 0L;
		/// <summary>
		/// This event handler is assigned to and triggered at the completion of the Asynchronous Load procedure.
		/// </summary>
		public event System.EventHandler Loaded
		{
			// Lock-free add. The combine is retried until no other thread has swapped mLoaded in
			// between, so concurrent subscriptions are not lost.
			add
			{
				EventHandler prv, curr;
				do
				{
					prv = mLoaded;
					curr = (EventHandler)Delegate.Combine(prv, value);
				}
				while (prv != System.Threading.Interlocked.CompareExchange(ref mLoaded, curr, prv));
			}

			remove
			{
				EventHandler prv, curr;
				do
				{
					prv = mLoaded;
					curr = (EventHandler)Delegate.Remove(prv, value);
				}
				while (prv != System.Threading.Interlocked.CompareExchange(ref mLoaded, curr, prv));
			}
		}

		/// <summary>
		/// Cancel any asynchronous load operation in progress.
		/// </summary>
		/// <remarks>This function is called by StartLoad prior the commencing an asynchronous operation to
		///ensure only one asynchronous operation takes place at a time.</remarks>
		public void Cancel()
		{
			if (mCancel == null)
				return;

			mCancel.CancelAsync();
		}

		/// <summary>
		/// Returns the last exception encountered or null depending on any operation results.
		/// </summary>
		public Exception Error { get { return mLoadError; } set { mLoadError = value; } }

		/// <summary>
		/// Returns the number of milliseconds that the last data load operation took.
		/// </summary>
		public long ElapsedMilliseconds { get { return mLoadDuration; } }
		private string mFilePath;                   // Points to the data file being loaded
		private List<string> mUsedColumns = new List<string>();      // The list of required columns.
		private BackgroundWorker mCancel;       // Background worker reference.
		private Layer mLayer;                   // Layer reference to load from.
		private string mUISaveConnectionString;             // The name of the session connection string to use for the save operation
		private string mUISaveCommandText;                  // The file name to save
		/// <summary>
		/// The command text is "file,column,...". For example "model.dm, XC, Au" gives the file
		/// "model.dm" and the used columns ["xc", "au"]. Both the connection string and the file
		/// part are trimmed before the path is resolved.
		/// </summary>
		private void ParseCommandText(Layer layer)
		{
			string[] parts = layer.SubstitutedCommandText().Trim().Split(',');
			mFilePath = layer.GetFullFilePath(layer.MappedConnectionString.Trim(), parts[0].Trim());
			mUsedColumns.Clear();
			for (int i = 1; i < parts.Length; i++)
				mUsedColumns.Add(parts[i].Trim().ToLower());
		}

		DataTable CreateOutputTable()
		{
			// Note if you add columns here then the Datamine block model loader may fail.
			return new DataTable();
		}
		/// <summary>
		/// Builds a table whose column 0 is the block geometry, followed by every accessor column
		/// in order. layer.Data is replaced only if the whole load succeeds.
		/// </summary>
		void Load(Layer layer)
		{
			DataTable output = CreateOutputTable();
			Stopwatch timer = Stopwatch.StartNew();
			ParseCommandText(layer);

			using (DatamineAccessor da = new DatamineAccessor())
			{
				// Must be set before Open, because the accessor reads it while opening the file.
				da.UsedColumns = mUsedColumns;
				da.Open(mFilePath, true);
				output.Columns.Add("Geometry", typeof(Geometry));
				// -1 means the column was not found. For duplicate names, the first column in file
				// order wins for the coordinate and increment columns, but the last one wins for
				// the RBIdx column.
				int cX = -1, cY = -1, cZ = -1, cSx = -1, cSy = -1, cSz = -1, RbIdx = -1;
				foreach (DataColumn c in da.DataTable.Columns)
				{
					if (string.Compare(c.ColumnName, Header.XC, true) == 0)
					{
						if (cX == -1)
							cX = c.Ordinal;
					}
					else if (string.Compare(c.ColumnName, Header.YC, true) == 0)
					{
						if (cY == -1)
							cY = c.Ordinal;
					}
					else if (string.Compare(c.ColumnName, Header.ZC, true) == 0)
					{
						if (cZ == -1)
							cZ = c.Ordinal;
					}
					else if (string.Compare(c.ColumnName, Header.RBIdx, true) == 0)
						RbIdx = c.Ordinal;
					else if (string.Compare(c.ColumnName, Header.XINC, true) == 0)
					{
						if (cSx == -1)
							cSx = c.Ordinal;
					}
					else if (string.Compare(c.ColumnName, Header.YINC, true) == 0)
					{
						if (cSy == -1)
							cSy = c.Ordinal;
					}
					else if (string.Compare(c.ColumnName, Header.ZINC, true) == 0)
					{
						if (cSz == -1)
							cSz = c.Ordinal;
					}

					// Computed source columns keep their expression, so they are recalculated in
					// the output table instead of being copied as fixed values.
					if (string.IsNullOrEmpty(c.Expression))
						output.Columns.Add(c.ColumnName, c.DataType);
					else
						output.Columns.Add(c.ColumnName, c.DataType, c.Expression);
				}

				// All six columns are required. A file without them fails here, before any rows
				// are read.
				if ((cX == -1) || (cY == -1) || (cZ == -1) || (cSx == -1) || (cSy == -1) || (cSz == -1))
					throw new SpatialVUException("Block Model Ref file does not contain the required geometric columns XC,YC,ZC,XINC,YINC,ZINC");

				object[] row = new object[output.Columns.Count];
				Layer.ArrayWrapper runner = new Layer.ArrayWrapper(output)
				{
					Array = row,
					Script = mLayer.LoadFilterScript
				};
				// Suspends notifications, index maintenance and constraints while rows are
				// bulk-added. They are restored by EndLoadData after the loop.
				output.BeginLoadData();
				for (int i = 0; i < da.RecordCount; i++)
				{
					da.RecordNumber = i;
					var r = da.CurrentRow;

					var rX = r[cX];
					var rY = r[cY];
					var rZ = r[cZ];

					// A record with any null coordinate still gets a row with an empty Geometry
					// and still goes through the filter. Only XC, YC and ZC are checked here.
					if ((rX == DBNull.Value) || (rY == DBNull.Value) || (rZ == DBNull.Value))
						row[0] = new Geometry();
					else
					{
						BlockZ g = new BlockZ(
							new SPoint3D(Convert.ToDouble(rX), Convert.ToDouble(rY), Convert.ToDouble(rZ)),
							Convert.ToDouble(r[cSx]),
							Convert.ToDouble(r[cSy]),
							Convert.ToDouble(r[cSz]));

						// Assign the render attributes if possible: This will allow Datamine layers to act
						// in a similar manner to BlockZ or DataMinePoint layers (and use internal render attributes)
						if (RbIdx != -1)
						{
							// A missing or null colour index falls back to 1, so every block gets
							// render attributes whenever the column exists.
							object o = r[RbIdx];
							if ((o == DBNull.Value) || (o == null))
								o = 1;
							int rb = Convert.ToInt32(o);

							g.SourceRenderAttributes = DatamineColours.Lookup(rb);
						}

						row[0] = g;
					}

					// Output column x holds source column x-1, because column 0 is the geometry.
					// For example, source column 0 goes to output column 1.
					for (int x = 1; x < output.Columns.Count; x++)
						row[x] = r[x - 1];

					// The filter sees the geometry and all attributes of the current record
					// through the shared buffer.
					if (runner.EvaluateBool())
						output.Rows.Add(row);
				}

				da.Close();
			}
			output.EndLoadData();
			output.AcceptChanges();
			layer.Data = output;
			mLoadDuration = timer.ElapsedMilliseconds;
		}
		/// <summary>
		/// Load the data sources from the file paths.
		/// </summary>
		public void Load()
		{
			try
			{
				Load(mLayer);
				mLoadError = null;// Just incase.
			}
			catch (Exception ex)
			{
				mLoadError = ex;
			}
		}

		/// <summary>
		/// Save the Dataset object to the destination as provided by the connection and command text properites.
		/// </summary>
		/// <param name="connectionString">A string representing the connection string for the operation.</param>
		public void Save(string connectionString, FieldList fields, string tableName)
		{
			// Preset to NotImplementedException so that Error reports saving as unsupported even
			// when the data check below passes.
			mLoadError = new NotImplementedException();
			try
			{
				if (!(mLayer.Data is System.Data.DataTable))
					throw new SpatialVUException("Data contained in the layer is not in the expected format (System.Data.DataSet).");
			}
			catch (Exception ex)
			{
				mLoadError = ex;
			}
		}

		/// <summary>
		/// Clears the stack of Error occurences in the instance.
		/// </summary>
		public void ClearErrors()
		{
			mLoadError = null;
		}

		/// <summary>
		/// Loads the schema of the Layer source.
		/// </summary>
		/// <returns>Returns the result of the schema load requested.</returns>
		public object LoadSchema()
		{
			// Has the same column layout as Load: Geometry first, then the source columns.
			// Expressions are not copied here.
			DataTable output = new DataTable();
			ParseCommandText(mLayer);
			using (DatamineAccessor da = new DatamineAccessor())
			{
				da.UsedColumns = mUsedColumns;
				da.Open(mFilePath, true);
				output.Columns.Add("Geometry", typeof(Geometry));
				foreach (DataColumn c in da.DataTable.Columns)
					output.Columns.Add(c.ColumnName, c.DataType);
			}

			return output;
		}

		/// <summary>
		/// A property which determines whether the current load operation has been cancelled or not.
		/// </summary>
		public bool IsCancellationPending { get { if (mCancel == null) return false; else return mCancel.CancellationPending; } }

		/// <summary>
		/// The parent Layer for this instance.
		/// </summary>
		public Layer Layer { get { return mLayer; } set { mLayer = value; } }

		/// <summary>
		/// Clears all internal caches.
		/// </summary>
		public void ClearCacheing()
		{
		}

		/// <summary>
		/// The User Selected connection string for the operation.
		/// </summary>
		public string UISaveConnectionString { get { return mUISaveConnectionString; } set { mUISaveConnectionString = value; } }

		/// <summary>
		/// The User Selected Command Text string for the operation.
		/// </summary>
		public string UISaveCommandText { get { return mUISaveCommandText; } set { mUISaveCommandText = value; } }

		/// <summary>
		/// Not Implemented
		/// </summary>
		/// <returns>Returns an empty fieldlist object.</returns>
		public FieldList GetFieldList() { return null; }

		/// <summary>
		/// Indicates wheter this instance supports raw data viewing.
		/// For example to support an embedded data viewer.
		/// </summary>
		public bool CanBrowseData { get { return true; } }
	}
}
