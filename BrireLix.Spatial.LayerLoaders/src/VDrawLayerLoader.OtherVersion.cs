/*
 * Loads a VDraw file named by the layer's command text into the layer's Data via
 * VDraw.LoadVdclIntoDataTable. Load does this synchronously, and StartLoad does it on a
 * BackgroundWorker. The completion handler ignores replaced workers and raises Loaded only for the
 * current one. DoWork has no lock or current-worker check, so a replaced worker still runs
 * LoadData. Save only records NotImplementedException in Error.
 */
using System;
using System.Data;
using System.ComponentModel;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	public class VDrawLayerLoader : ILayerLoader
	{
		private BackgroundWorker bw;
		private Layer layer;
		private EventHandler OnLoaded;
		private Exception FError;

		private long FElapsedMilliseconds;

		private string file;

		public VDrawLayerLoader()
		{
		}

		#region
		public string Name
		{
			get
			{
				return Properties.Resources.ID_VDRAWFILE;
			}
		}

		public Layer Layer
		{
			get { return layer; }
			set { layer = value; }
		}

		public void RefreshSource()
		{
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		/// <summary>
		/// Requests cancellation of the old worker and disposes it before starting a new one;
		/// LoadData never checks the cancellation flag.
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

		void bw_DoWork(object p, RunWorkerCompletedEventArgs x)
		{
			if (!object.ReferenceEquals(bw, p)) return;
			bw = null;
			if (OnLoaded != null) OnLoaded(this, x);
		}

		void bw_DoWork(object p, ProgressChangedEventArgs x)
		{
		}

		/// <summary>
		/// Runs for any worker, current or replaced, and stores the outcome in FError instead of
		/// throwing.
		/// </summary>
		void bw_DoWork(object p, DoWorkEventArgs x)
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

		public bool Busy
		{
			get
			{
				if (bw == null) return false;
				return bw.IsBusy;
			}
		}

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

		private void GetDataParameters(Layer m)
		{
			// The whole command text is treated as one path, with no comma-separated options.
			file = m.GetFullFilePath(m.MappedConnectionString, m.SubstitutedCommandText());
		}

		/// <summary>
		/// The path is resolved before the filter-script and dynamic-load checks, so a rejected
		/// layer still updates file; dynamic load reports feature-not-supported.
		/// </summary>
		private void LoadData(Layer m)
		{
			System.Diagnostics.Stopwatch stp = System.Diagnostics.Stopwatch.StartNew();

			GetDataParameters(m);

			if (!string.IsNullOrWhiteSpace(m.LoadFilterScript))
				throw new SpatialVUException(string.Format(Properties.Resources.ERR_LOADFILTERSCRIPT, this.Name));

			if (m.DynamicLoad)
				throw new SpatialVUException(Properties.Resources.ERR_FEATURENOTSUPPORTED);

			VDraw v = new VDraw();
			m.Data = v.LoadVdclIntoDataTable(file);
			// The forced collection runs before the stopwatch is read, so ElapsedMilliseconds
			// includes it.
			System.GC.Collect();

			// Set only on success; after a failed background load it stays at the 0 written by
			// StartLoad.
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

		public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
		{
			// Does not throw; callers see the failure only through Error.
			FError = new NotImplementedException();
		}

		public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
		{
			return null;
		}

		public void ClearErrors()
		{
			FError = null;
		}

		public bool CanSave
		{
			get { return false; }
		}

		/// <summary>
		/// Returns two fixed columns; GetDataParameters only updates file, which is not opened
		/// here.
		/// </summary>
		public object LoadSchema()
		{
			GetDataParameters(layer);

			DataTable result = new DataTable()
			{
				Columns = {
				{ "Geometry", typeof(Geometry) },
				{ "recordType", typeof(string) }
			}
			};

			return result;
		}
		#endregion

		#region Properties

		/// <summary>
		/// True only while a worker exists and cancellation has been requested on it.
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
		/// Only stored and returned by the two properties below.
		/// </summary>
		private string UISaveConStr, UISaveQry;
		public string UISaveConnectionString { get => UISaveConStr; set => UISaveConStr = value; }

		public string UISaveCommandText { get => UISaveQry; set => UISaveQry = value; }

		public bool CanBrowseData { get { return true; } }

		#endregion
	}
}
