/*
 * Loads a layer's table from a file through AvroFileAccessor, and writes the layer's DataTable
 * back out as an .avro file. Loading runs on a BackgroundWorker, via StartLoad and ending in the
 * Loaded event, or synchronously, via Load. Both paths run the same DoWork, which resolves the
 * file path into mConnectionString. Save and LoadSchema read that field, so Save writes next to
 * the file resolved by the last load or LoadSchema call. Failures are caught into Error rather
 * than thrown, except in LoadSchema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
	public class AvroFileLayerLoader : ILayerLoader, IDisposable
	{
		#region Members
		private BackgroundWorker mLoadWorker;
		private Layer mLayer;
		private EventHandler mLoadedHandler;

		private Exception mError;
		private long mElapsedMilliseconds;
		private string mConnectionString;

		private string mUISaveConnectionString;
		private string mUISaveCommandText;
		private AvroFileAccessor mOtherAccessor;


		#endregion

		#region Constructors
		public AvroFileLayerLoader()
		{
		}

		#endregion

		#region ILayerLoader Members

		public string Name
		{
			get { return "AvroFileLayerLoader"; }
		}

		public Layer Layer
		{
			get { return this.mLayer; }
			set { mLayer = value; }
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		public bool CanSave
		{
			get { return true; }
		}

		/// <summary>
		/// Cancel only requests cancellation on the previous worker, which may still be running.
		/// Its later completion is ignored by mLoadWorker_RunWorkerCompleted because mLoadWorker no
		/// longer points at it.
		/// </summary>
		public void StartLoad()
		{
			this.Cancel();

			this.mError = null;
			this.mElapsedMilliseconds = 0;

			if (this.mLoadWorker != null)
				this.mLoadWorker.Dispose();

			this.mLoadWorker = new BackgroundWorker();
			this.mLoadWorker.WorkerSupportsCancellation = true;
			this.mLoadWorker.DoWork += new DoWorkEventHandler(mLoadWorker_DoWork);
			this.mLoadWorker.ProgressChanged += new ProgressChangedEventHandler(mLoadWorker_ProgressChanged);
			this.mLoadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mLoadWorker_RunWorkerCompleted);
			this.mLoadWorker.RunWorkerAsync(this.mLoadWorker);
		}

		private void mLoadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A replaced worker's late completion is dropped here, so Loaded fires only for the
			// most recent StartLoad.
			if (this.mLoadWorker != sender)
				return;

			// The field is cleared before Loaded runs, so a handler sees Busy as false and can
			// call StartLoad again.
			this.mLoadWorker = null;
			if (this.mLoadedHandler != null)
				this.mLoadedHandler(this, e);
		}

		private void mLoadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void mLoadWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker aBackgroundWorker = sender as BackgroundWorker;

			// A thread's name can be set only once, hence the check. A pool thread keeps the name
			// given by the first layer that used it.
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = "LayerLoader_" + this.mLayer.Description;

			try
			{
				this.DoWork(aBackgroundWorker, e);

				this.mError = null;
			}
			catch (System.Exception ex)
			{
				// The exception is caught here, so Loaded handlers get RunWorkerCompletedEventArgs
				// whose Error is null and must read this loader's Error instead. The covered
				// bounds are reset so the layer claims no loaded area.
				this.mError = ex;
				this.mLayer.CurrentlyCoveredBounds = BoundingBox.Null;
			}
		}

		public bool Busy
		{
			get
			{
				if (this.mLoadWorker == null)
					return false;

				return this.mLoadWorker.IsBusy;
			}
		}

		public event EventHandler Loaded
		{
			// Lock-free subscribe: the new delegate is combined with a snapshot, and the loop
			// retries if another thread changed mLoadedHandler in between. The remove accessor
			// works the same way.
			add
			{
				EventHandler eventHandler = this.mLoadedHandler;
				EventHandler eventHandler2;

				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.mLoadedHandler, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.mLoadedHandler;
				EventHandler eventHandler2;

				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.mLoadedHandler, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		public void Cancel()
		{
			if (this.mLoadWorker == null)
				return;

			this.mLoadWorker.CancelAsync();
		}

		public System.Exception Error
		{
			get
			{
				return this.mError;
			}
			set
			{
				this.mError = value;
			}
		}

		public long ElapsedMilliseconds
		{
			get { return this.mElapsedMilliseconds; }
		}

		private void GetDataSourceProperties(Layer aLayer)
		{
			string commandtext = aLayer.SubstitutedCommandText().Trim();

			mConnectionString = aLayer.GetFullFilePath(aLayer.MappedConnectionString, commandtext.Trim());
		}

		/// <summary>
		/// Runs on the worker thread for StartLoad and on the caller's thread for Load. Neither
		/// argument is read, which is why Load can pass null. ElapsedMilliseconds is updated only
		/// when the load finishes without throwing.
		/// </summary>
		private void DoWork(BackgroundWorker aLoadWorker, DoWorkEventArgs e)
		{
			Stopwatch timer = Stopwatch.StartNew();

			if (this.mLayer.DynamicLoad)
				throw new SpatialVUException("Dynamic Loading not provided for this ILayerLoader");

			GetDataSourceProperties(this.mLayer);

			// The accessor is also kept in mOtherAccessor so Dispose can close it. The using block
			// disposes it when the load ends either way.
			using (AvroFileAccessor aAccessor = this.mOtherAccessor = new AvroFileAccessor())
			{
				aAccessor.Open(this.mConnectionString);
				DataTable aTable = aAccessor.FillTable(this.mLayer.LoadFilterScript);
				// Accepting changes marks every loaded row Unchanged, so later edits show up as
				// Added, Modified or Deleted row states.
				aTable.AcceptChanges();
				this.mLayer.Data = aTable;
			}

			this.mElapsedMilliseconds = timer.ElapsedMilliseconds;
		}

		public void RefreshSource()
		{
		}

		public void Load()
		{
			this.mError = null;

			try
			{
				this.DoWork(null, null);
			}
			catch (System.Exception ex)
			{
				this.mError = ex;
			}
		}

		public void Save(string connectionString, FieldList fields, string tableName)
		{
			this.mError = null;

			try
			{
				// When the layer's data is not a DataTable, nothing is written and Error stays
				// null.
				DataTable aTable = this.mLayer.Data as DataTable;

				if (aTable == null)
					return;

				using (AvroFileAccessor aAccessor = new AvroFileAccessor())
				{
					aAccessor.StartSpec(StringTable.GetString(-973796076), StringTable.GetString(-973796036));
					foreach (DataColumn aColumn in aTable.Columns)
					{
						aAccessor.AddSpecField(aColumn.ColumnName, aColumn.DataType);
					}
					// The output path comes from mConnectionString, not from the connectionString
					// argument. For example, a resolved C:\data\roads.csv is written as
					// C:\data\roads.avro.
					aAccessor.Create(System.IO.Path.ChangeExtension(this.mConnectionString, ".avro"), aAccessor.GetSpec());

					foreach (DataRow aRow in aTable.Rows)
					{
						// Deleted rows are skipped because reading their values would throw
						// DeletedRowInaccessibleException.
						if (aRow.RowState == DataRowState.Deleted || aRow.RowState == DataRowState.Detached)
							continue;

						for (Int32 i = 0; i < aTable.Columns.Count; i++)
						{
							DataColumn aColumn = aTable.Columns[i];
							// Values are copied by column index, so the spec fields must have been
							// added in the table's column order, as the loop above does.
							object aValue = aRow[i];

							if (aValue == System.DBNull.Value)
								aAccessor.CurrentRow[i] = null;
							else
							{
								// Geometry is written as well-known binary. DateTime is written as
								// text from ToString, which uses the current culture's format.
								if (aColumn.DataType == typeof(Geometry))
								{
									aAccessor.CurrentRow[i] = (aValue as Geometry).ToWKB();
								}
								else
								{
									if (aColumn.DataType == typeof(DateTime))
									{
										aAccessor.CurrentRow[i] = ((DateTime)aValue).ToString();
									}
									else
										aAccessor.CurrentRow[i] = aValue;
								}
							}
						}
						// Each record is written only once all of its columns have been assigned.
						aAccessor.Write();
					}

					aAccessor.Close();

					// Changes are accepted only for AutoLoad layers. Accepting removes deleted
					// rows and resets the rest to Unchanged.
					if (this.mLayer.AutoLoad)
						aTable.AcceptChanges();
				}
			}
			catch (System.Exception ex)
			{
				this.mError = ex;
			}
		}

		public FieldList GetFieldList()
		{
			return null;
		}

		public void ClearErrors()
		{
			this.mError = null;
		}

		/// <summary>
		/// Unlike Load, this lets exceptions from resolving or opening the file reach the caller.
		/// The returned table is the accessor's DataTable, taken before the accessor is disposed.
		/// </summary>
		public Object LoadSchema()
		{
			DataTable aTable = new DataTable();
			GetDataSourceProperties(this.mLayer);
			using (AvroFileAccessor aAccessor = new AvroFileAccessor())
			{
				aAccessor.Open(mConnectionString);
				aTable = aAccessor.DataTable;
			}
			return aTable;
		}

		public bool IsCancellationPending
		{
			get
			{
				// With no worker, as after Load or after a background load has completed, nothing
				// is reported as pending.
				if (this.mLoadWorker == null)
					return false;

				return this.mLoadWorker.CancellationPending;
			}
		}

		public void ClearCacheing()
		{
		}

		public string UISaveConnectionString
		{
			get
			{
				return this.mUISaveConnectionString;
			}
			set
			{
				this.mUISaveConnectionString = value;
			}
		}

		public string UISaveCommandText
		{
			get
			{
				return this.mUISaveCommandText;
			}
			set
			{
				this.mUISaveCommandText = value;
			}
		}


		/// <summary>
		/// Closes an accessor still referenced from the last load. The worker is not disposed here.
		/// </summary>
		public virtual void Dispose()
		{
			if (this.mOtherAccessor != null)
			{
				this.mOtherAccessor.Close();
				this.mOtherAccessor = null;
			}
		}

		public bool CanBrowseData
		{
			get { return true; }
		}

		#endregion
	}
}
