/*
 * Loads a KML document, either a plain file or the first .KML entry inside a zip archive, into a
 * DataTable that becomes the layer's Data. StartLoad runs the private Load(Layer) on a
 * BackgroundWorker, and Load() runs it on the caller's thread. Neither path throws: any exception
 * is kept in Error. Load first splits the layer's command text into a file line, a worksheet line
 * and column lines. It then reads the text, sets Kml.WorkingFolder, and hands text, worksheet and
 * columns to Kml.LoadKmlIntoDataTable. Loaded subscribers are told when a background run finishes,
 * after which Error and ElapsedMilliseconds hold the outcome.
 */
using Ionic.Zip;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class KmlFileLayerLoader : ILayerLoader
    {
        public string Name => "Loads a KML or Zipped KML file file";
        public Layer Layer { get { return _layer; } set { _layer = value; } }

        public bool CanBrowseData => true;

        /// <summary>
        /// True only when the current Layer has non-blank projection WKT, so Layer must be set
        /// before this is called.
        /// </summary>
        public bool HasLoadableProjection()
        {
            return !string.IsNullOrWhiteSpace(Layer.ProjectionWKT);
        }

        /// <summary>
        /// Saving is not supported here; Save below only records a NotImplementedException in
        /// Error.
        /// </summary>
        public bool CanSave => false;
        public void RefreshSource()
        {
            
        }

        /// <summary>
        /// Worker of the latest StartLoad. It is set to null when its run completes, and Busy and
        /// IsCancellationPending treat null as idle.
        /// </summary>
        private BackgroundWorker _backgroundWorker;
        private Layer _layer;
        private EventHandler _LoadedHandler;
        private Exception _error;
        private long _elapsedMilliseconds = 0;

        /// <summary>
        /// These three fields are refilled by ExtractLayerParts on every Load or LoadSchema call
        /// and are read straight after it.
        /// </summary>
        private string _filename;
        private string[] _columns;
        private string _worksheet = string.Empty;

        public void StartLoad()
        {
            // Cancel only requests cancellation of an earlier run. That worker is then disposed
            // and replaced, and the sender check in the completed handler ignores its later
            // completion.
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
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completion of a worker that a newer StartLoad has replaced must not clear the
            // current worker or raise Loaded for the newer run.
            if (_backgroundWorker != sender) return;

            _backgroundWorker = null;
            if (this._LoadedHandler != null)
            {
                // Handlers receive the RunWorkerCompletedEventArgs typed as plain EventArgs.
                // Because DoWork catches every exception, a failure shows up in Error rather than
                // in e.Error.
                this._LoadedHandler(this, e);
            }
		}

        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a pool thread. Error is cleared only after a successful load, so a
                // failed run leaves its exception there.
                Load(_layer);
                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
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
                // Lock-free subscribe: combine against a snapshot and publish only if the field
                // still holds that snapshot, otherwise retry with the value another thread wrote.
                // This way concurrent subscriptions are not lost.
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
            // Example: "roads.kmz\r\nFolder A\r\nName:n\r\nKind:k" gives a filename resolved from
            // "roads.kmz", worksheet "Folder A", and columns {"Name:n","Kind:k"}. The split is
            // only on CRLF, so lines separated by a bare LF stay in one element.
            string[] query = layer.SubstitutedCommandText().Trim().Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // query = { filename, worksheetname, column1, column2, ... }
            _filename = _layer.GetFullFilePath(layer.MappedConnectionString, query[0]);
            if (query.Length > 1)
                _worksheet = query[1];
            else
                _worksheet = String.Empty;
            // With one line the count would be -1. Clamping it to 0 gives an empty column array
            // instead of an exception.
            var columnCount = query.Length - 2;
            if (columnCount < 0) columnCount = 0;
            _columns = new string[columnCount];
            for (int i = 0; i < _columns.Length; i++)
            {
                _columns[i] = query[i + 2];
            }
        }

		private void Load(Layer layer)
		{
            Stopwatch sw = Stopwatch.StartNew();
            // Load filter scripts are refused before the command text is even parsed.
            if (!String.IsNullOrWhiteSpace(layer.LoadFilterScript))
            {
                throw new SpatialVUException($"Programming error. You should not use the load filter with the {Name}");
            }
            ExtractLayerParts(layer);
            if (this._layer.DynamicLoad)
            {
                throw new SpatialVUException("Programming error. An Excel layer loader class was passed a dynamic layer.");
            }

            string kmlStr = string.Empty;
            // DotNetZip detects an archive by the file's content, not by its extension.
            if (ZipFile.IsZipFile(_filename))
            {
                using (var zipFile = ZipFile.Read(_filename))
                {
                // Only the first entry whose extension is .KML, in any case, is read. If there is
                // none, kmlStr stays empty and that empty text is still passed on below.
                var kmlFile = zipFile.FirstOrDefault(f => Path.GetExtension(f.FileName).ToUpperInvariant() == ".KML");
                if (kmlFile != null)
                {
                    // The path is the temp folder, then the current UTC tick count, then the
                    // archive name without its extension, for example
                    // ...\Temp\638000000000000000\roads. Repeated loads of one archive therefore
                    // extract into separate folders.
                    var extractPath = Path.Combine(Path.GetTempPath(), DateTime.UtcNow.Ticks.ToString(), Path.GetFileNameWithoutExtension(_filename));
                    // This must run before ExtractAll, so that nothing is written if any entry
                    // would land outside extractPath.
                    EnsureEntriesInsideFolder(zipFile, extractPath);
                    zipFile.ExtractAll(extractPath, ExtractExistingFileAction.OverwriteSilently);
                    kmlStr = System.IO.File.ReadAllText(Path.Combine(extractPath, kmlFile.FileName));
                    // References inside the KML resolve against the extraction folder for
                    // archives, or against the file's own folder otherwise.
                    Kml.WorkingFolder = extractPath;
                }
                }
            }
            else
            {
                kmlStr = System.IO.File.ReadAllText(_filename);
                Kml.WorkingFolder = Path.GetDirectoryName(_filename);
            }

            var dataTable = Kml.LoadKmlIntoDataTable(kmlStr, _worksheet,_columns);
			layer.Data = dataTable;
			// Reached only on success; a thrown exception leaves the previous value in place.
			_elapsedMilliseconds = sw.ElapsedMilliseconds;
		}

        private static void EnsureEntriesInsideFolder(ZipFile zipFile, string folder)
        {
            // The trailing separator makes the prefix test exact. With root C:\T\a\, a target of
            // C:\T\ab\x.kml fails, which a bare C:\T\a prefix would have let through.
            var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (var entry in zipFile)
            {
                // GetFullPath collapses ".." segments. For example, entry "..\..\x.kml" under
                // C:\T\a\ resolves to C:\x.kml, which does not start with root, so the method
                // throws.
                var target = Path.GetFullPath(Path.Combine(root, entry.FileName));
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    throw new SpatialVUException($"The archive entry '{entry.FileName}' points outside the extraction folder.");
                }
            }
        }

		/// <summary>
		/// Synchronous counterpart of StartLoad. It raises no Loaded event and leaves any exception
		/// in Error.
		/// </summary>
		public void Load()
        {
            try
            {
                Load(_layer);
                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // Does not throw; callers see the failure only through Error.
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
            // Re-parses the command text, so the schema follows the current layer settings without
            // reading the file.
            ExtractLayerParts(_layer);

            var dt = new DataTable();
            dt.Columns.Add("Geometry", typeof(Geometry));
            foreach (var col in _columns)
            {
                // A column line "Label:spec" adds a string column named by the text before the
                // first colon, so "Name:n" adds "Name". Lines with no colon, or with a leading
                // colon, add nothing. Geometry is always the first column.
                var i = col.IndexOf(":");
                if (i > 0) dt.Columns.Add(col.Substring(0, i), typeof(string));
            }
            return dt;
        }

        /// <summary>
        /// False when no worker exists; otherwise the pending-cancellation flag that Cancel sets on
        /// the current worker.
        /// </summary>
        public bool IsCancellationPending { get { if (_backgroundWorker == null) return false; return _backgroundWorker.CancellationPending; } }

        public void ClearCacheing()
        {

        }
    }
}
