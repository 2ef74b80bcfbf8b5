/*
 * Opens a LogASCII standard file with LogAsciiStandardFile and stores its Traces, converted by
 * ToDataTable, as the layer's Data. The command text is only the file path, resolved against the
 * mapped connection string. StartLoad runs the load on a BackgroundWorker and raises Loaded when
 * it completes, while Load() runs it inline. The private Load catches its own exceptions into
 * Error and records the elapsed time even after a failure, so callers learn of failures through
 * Error.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Imaging;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
	public class LogASCIILayerLoader : ILayerLoader
	{
		public string Name => "Loads LogASCII Standard LAS>=2.0 files with data arrays of interest";
        public Layer Layer { get { return _layer; } set { _layer = value; } }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave => false;
        public void RefreshSource()
        {
        }

        /// <summary>
        /// Current worker, cleared by the completed handler.
        /// </summary>
        private BackgroundWorker _backgroundWorker;
        private Layer _layer;
        private EventHandler _LoadedHandler;
        private Exception _error;
        private long _elapsedMilliseconds = 0;
        private readonly object _loadLock = new object();

        private string _filename;

		public void StartLoad()
		{
            // Cancels and then supersedes any earlier run; its completion is ignored later.
            Cancel();
			_elapsedMilliseconds = 0;

			if (_backgroundWorker != null)
			{
				_backgroundWorker.Dispose();
			}

			_backgroundWorker = new BackgroundWorker();
			_backgroundWorker.WorkerSupportsCancellation = true;
			_backgroundWorker.DoWork += _backgroundWorker_DoWork;
			_backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
			_backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;

			_backgroundWorker.RunWorkerAsync(_backgroundWorker);
		}

		private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Skips completions from workers that a newer StartLoad has replaced.
			if (_backgroundWorker != sender) return;

			_backgroundWorker = null;
			if (this._LoadedHandler != null)
			{
				this._LoadedHandler(this, e);
			}
		}

		private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
            lock (_loadLock)
            {
            if (((BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            // Cleared before the run, so only a failure during this run leaves an exception.
            _error = null;
            try
			{
                Load(_layer);
			}
			catch (Exception ex)
			{
                _error = ex;
			}
            }
		}

		public bool Busy
		{
			get
			{
				if (_backgroundWorker == null) return false;
				return _backgroundWorker.IsBusy;
			}
		}

		public event EventHandler Loaded
		{
			add
			{
				// Compare-and-swap retry so that concurrent subscriptions are all kept.
				EventHandler handler = _LoadedHandler;
				EventHandler expected;
				do
				{
					expected = handler;
					EventHandler newEvent = (EventHandler)Delegate.Combine(expected, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _LoadedHandler, newEvent, expected);
				} while (handler != expected);
			}
			remove
			{
				EventHandler handler = _LoadedHandler;
				EventHandler expected;
				do
				{
					expected = handler;
					EventHandler removeEvent = (EventHandler)Delegate.Remove(expected, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _LoadedHandler, removeEvent, expected);
				} while (handler != expected);
			}
		}
		public void Cancel()
		{
			if (_backgroundWorker == null) return;
			_backgroundWorker.CancelAsync();
		}
		public Exception Error { get { return _error; } set { _error = value; } }
		public long ElapsedMilliseconds { get { return _elapsedMilliseconds; } }

		private void ExtractLayerParts(Layer layer)
		{
            // The whole trimmed command text is taken as the file name.
            string columnPart = layer.SubstitutedCommandText().Trim();
		    _filename = _layer.GetFullFilePath(layer.MappedConnectionString, columnPart.Trim());
		}

        private void Load(Layer layer)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Everything, including the dynamic-layer check, is inside this try, so exceptions
            // from these steps end up in Error and do not reach the callers' catch blocks.
            try
            {
                ExtractLayerParts(layer);
                if (this._layer.DynamicLoad)
                {
                    throw new SpatialVUException("Programming error. A LogAscii Std Format layer loader class was passed a dynamic layer.");
                }
                var sfile = new LogAsciiStandardFile();
                sfile.Open(_filename);
                // layer.Data stays unchanged when opening or conversion fails.
                layer.Data = sfile.Traces.ToDataTable();
            }
            catch (Exception ex)
            {
                this._error = ex;
            }
            // Recorded even after a failure, so it may time a failed attempt.
            _elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

		public void Load()
		{
            // Reset first, so a successful run leaves Error null.
            _error = null;
            try
            {
                Load(_layer);
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // Recorded in Error, not thrown.
            this._error = new NotImplementedException();
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            _error = null;
        }

        public object LoadSchema()
        {
            // Fixed five-column schema returned without reading the file.
            return new DataTable()
            {
                Columns =
             {
                 { "Name", typeof(string) },
                 { "FirstStart", typeof(double) },
                 { "LastStart", typeof(double) },
                 { "FirstStop", typeof(double) },
                 { "LastStop", typeof(double) }
             }
            };
        }

        public bool IsCancellationPending { get { if (_backgroundWorker == null) return false; return _backgroundWorker.CancellationPending; } }


        public void ClearCacheing()
        {

        }

        private string _uiSaveConnectionString;
        public string UISaveConnectionString
        {
            get { return _uiSaveConnectionString; }
            set { _uiSaveConnectionString = value; }
        }

        private string _uiSaveCommandText;
        public string UISaveCommandText
        {
            get { return _uiSaveCommandText; }
            set { _uiSaveCommandText = value; }
        }

        public bool CanBrowseData => true;
    }
}
