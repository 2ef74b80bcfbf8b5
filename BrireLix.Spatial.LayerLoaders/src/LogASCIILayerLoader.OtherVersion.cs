/*
 * Opens a Log ASCII Standard file named by the trimmed command text and stores its traces,
 * converted to a table, in the layer's Data. Loading runs either through Load() or on a
 * BackgroundWorker started by StartLoad. Load(Layer) catches its own failures into Error, so the
 * outer try blocks in the worker and in Load() only see what escapes it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
	public class LogASCIILayerLoader : ILayerLoader
	{
		#region properties

		public string Name
		{
			get { return "LogASCIIFile"; }
		}

		Layer _Layer;

		public Layer Layer
		{
			get { return _Layer; }
			set { _Layer = value; }
		}

		public bool HasLoadableProjection()
		{
			return false;
		}

		#endregion

		public bool CanSave { get { return false; } }

		public void RefreshSource()
		{

		}

		public void StartLoad()
		{
			Cancel();

			_ElapsedMilliseconds = 0;

			if (_Worker != null) { _Worker.Dispose(); }

			_Worker = new BackgroundWorker();
			_Worker.WorkerSupportsCancellation = true;
			_Worker.DoWork += _Worker_DoWork;
			_Worker.ProgressChanged += _Worker_DoWork;
			_Worker.RunWorkerCompleted += _Worker_DoWork;
			_Worker.RunWorkerAsync(_Worker);
		}

		/// <summary>
		/// Only the newest worker clears _Worker and raises Loaded; completions from replaced
		/// workers are ignored.
		/// </summary>
		private void _Worker_DoWork(object sender, RunWorkerCompletedEventArgs e)
		{
			if (_Worker != sender) { return; }

			_Worker = null;

			if (_Loaded != null)
				_Loaded(this, e);
		}

		private void _Worker_DoWork(object sender, ProgressChangedEventArgs e)
		{
		}

		private void _Worker_DoWork(object sender, DoWorkEventArgs e)
		{
            Error = null;

            try
			{
				Load(_Layer);
			}
            catch (System.Exception ex) { Error = ex; }

            
        }

        BackgroundWorker _Worker;

		public bool Busy { get { return _Worker == null ? false : _Worker.IsBusy; } }

		EventHandler _Loaded;

		public event EventHandler Loaded
		{
			add
			{
				EventHandler prev = _Loaded;
				EventHandler current;

				do
				{
					current = prev;
					var next = (EventHandler)System.Delegate.Combine(current, value);
					prev = System.Threading.Interlocked.CompareExchange(ref _Loaded, next, current);
				} while (prev != current);
			}
			remove
			{
				EventHandler prev = _Loaded;
				EventHandler current;

				do
				{
					current = prev;
					var next = (EventHandler)System.Delegate.Remove(current, value);
					prev = System.Threading.Interlocked.CompareExchange(ref _Loaded, next, current);
				} while (prev != current);
			}
		}

		/// <summary>
		/// Only sets CancellationPending. A null _Worker, as after a completed or never-started
		/// load, makes this a no-op.
		/// </summary>
		public void Cancel()
		{
			if (_Worker == null) { return; }
			_Worker.CancelAsync();
		}

		Exception _Error = null;

		public Exception Error { get => _Error; set => _Error = value; }

		long _ElapsedMilliseconds;

		public long ElapsedMilliseconds { get => _ElapsedMilliseconds; }

		string _FilePath;

		private void GetScriptItems(Layer l)
		{
			//line 1: filename relative to connection string a relative to data source location
			string sql = l.SubstitutedCommandText().Trim();
			 
			_FilePath = l.GetFullFilePath(l.MappedConnectionString, sql.Trim());
		}

        /// <summary>
        /// Every exception here, including the SpatialVUException for dynamic loading, is caught
        /// into Error, so this method does not throw. ElapsedMilliseconds is set even after a
        /// failure, and on failure sourceLayer.Data keeps its earlier value.
        /// </summary>
        private void Load(Layer sourceLayer)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                GetScriptItems(sourceLayer);

                if (sourceLayer.DynamicLoad)
                {
                    throw new SpatialVUException("Dynamic loading not supported for log asci files");
                }

                // The file is opened and parsed before ToDataTable runs, so Data is assigned only
                // after both succeed.
                var asciiStandardFile = new LogAsciiStandardFile();
                asciiStandardFile.Open(_FilePath);

                sourceLayer.Data = asciiStandardFile.Traces.ToDataTable();
            }
            catch (System.Exception e) 
            { 
                Error = e; 
            }

            _ElapsedMilliseconds = sw.ElapsedMilliseconds;
        }

		public void Load()
		{
			// Error is cleared before a call that catches its own exceptions, so a failure in
			// this path is kept in Error.
			Error = null;
			try
			{
				Load(_Layer);
			}
			catch (System.Exception e) { Error = e; }
		}

		/// <summary>
		/// Save records NotImplementedException in Error instead of throwing; CanSave is false.
		/// </summary>
		public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
		{
			_Error = new NotImplementedException();
		}

		public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
		{
			return null;
		}

		public void ClearErrors()
		{
			_Error = null;
		}

		/// <summary>
		/// Returns a fixed Tag, Start, Stop, Step and Value schema without reading the command text
		/// or the file.
		/// </summary>
		public object LoadSchema()
		{
			var dt = new DataTable()
			{
				Columns = {
						{ "Tag", typeof(string) },
						{ "Start", typeof(double) },
						{ "Stop", typeof(double) },
						{ "Step", typeof(double) },
						{ "Value", typeof(double) }
					}
			};

			return dt;
		}


		public bool IsCancellationPending
		{
			get { return _Worker == null ? false : _Worker.CancellationPending; }
		}

		public void ClearCacheing()
		{

		}

		public string UISaveConnectionString { get; set; }

		public string UISaveCommandText { get; set; }

		public bool CanBrowseData => true;
	}
}
