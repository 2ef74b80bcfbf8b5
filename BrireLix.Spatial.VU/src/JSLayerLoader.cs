using System;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

using BrireLix.Spatial.Scripting;
using Jint;
using Jint.Native;
using Jint.Runtime.Interop;

namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// This is a script component to load data into a layer by running JavaScript;
    /// the connection string may name a script file and the command text may hold further script
    /// </summary>
    public class JSLayerLoader : ILayerLoader, IDisposable
    {
        private BackgroundWorker _bgw;
        private Layer _layer;
        private Exception _ex;
        private long _elapsedms;
        private string _con;
        private string _cmd;
        private Engine _engine;

        /// <summary>
        /// Construct a new JSLayerLoader
        /// </summary>
        public JSLayerLoader()
        {
        }

        public string Name => "JavaScript";

        /// <summary>
        /// The layer that is to be loaded or saved
        /// </summary>
        public Layer Layer
        {
            get => _layer;
            set => _layer = value;
        }

        /// <summary>
        /// Allows deactivation of save controls - temporarily as a way to get rid of ODBC save until it works reliable
        /// </summary>
        public bool CanSave => false;

        /// <summary>
        /// This allows the layerloader to refresh the RefreshModifiedDate field
        /// </summary>
        public void RefreshSource()
        {
        }

        /// <summary>
        /// This triggers the loader to attempt to load on a separate thread during which the
        /// Busy property is true - after which it indicates if it worked or not - and raises Loaded event
        /// </summary>
        public void StartLoad()
        {
            Cancel();
            _ex = null;
            _elapsedms = 0;
            _bgw?.Dispose();
            _bgw = new BackgroundWorker();
            _bgw.WorkerSupportsCancellation = true;
            _bgw.DoWork += bgw_DoWork;
            _bgw.ProgressChanged += bgw_ProgressChanged;
            _bgw.RunWorkerCompleted += bgw_RunWorkerCompleted;
            // The worker is passed as the argument so the completion handler can tell it apart
            // from a worker that has since been replaced.
            _bgw.RunWorkerAsync(_bgw);
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completions from an older worker, replaced by a later StartLoad, are ignored, so
            // Loaded fires only for the current load.
            if (_bgw != sender)
            {
                return;
            }

            // The worker is cleared before Loaded is raised, so handlers see Busy as false.
            _bgw = null;
            Loaded?.Invoke(this, e);
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            _ex = null;
            try
            {
                DoLoad(_layer);
            }
            catch (Exception ex)
            {
                // Script errors are kept in Error rather than rethrown. RunWorkerCompleted
                // therefore reports no error, and handlers must check Error.
                _ex = ex;
            }
        }

        /// <summary>
        /// Indicates if the loader is currently loading in a background thread
        /// </summary>
        public bool Busy
        {
            get
            {
                if (_bgw == null)
                {
                    return false;
                }

                return _bgw.IsBusy;
            }
        }

        /// <summary>
        /// Raised when the loader has completed loading in the background
        /// </summary>
        public event EventHandler Loaded;

        /// <summary>
        /// Cancels an assync load opertion in the background
        /// </summary>
        public void Cancel()
        {
            if (_bgw == null)
            {
                return;
            }
            // This only sets CancellationPending. DoLoad never checks it, so a script that is
            // already running keeps going to the end.
            _bgw.CancelAsync();
        }

        public Exception Error
        {
            get => _ex;
            set => _ex = value;
        }

        /// <summary>
        /// Indicates that the background loader is trying to cancel - and the asyncloader should observe this
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (_bgw == null)
                {
                    return false;
                }
                return _bgw.CancellationPending;
            }
        }

        public long ElapsedMilliseconds => _elapsedms;

        private void ParseConCommand(Layer layer)
        {
            _con = layer.MappedConnectionString.Trim();
            if (_con.StartsWith("~"))
            {
                // A leading "~" makes the script path relative to the layer's associated folder.
                var apath = _layer.AssociatedPath() + "\\";
                _con = Path.Combine(apath, _con.Substring(1));
            }
            _cmd = layer.SubstitutedCommandText().Trim();
        }

        public static Engine NewJSEngine()
        {
            return new Engine(cfg =>
            {
                cfg.AllowClr(typeof(Type).Assembly, typeof(System.Text.RegularExpressions.Regex).Assembly,
                             typeof(System.Linq.Expressions.Expression).Assembly, typeof(System.Data.DataTable).Assembly, typeof(ExecutionCache).Assembly);
                cfg.SetTypeResolver(new TypeResolver
                    {
                        MemberFilter = member => member is not System.Reflection.ConstructorInfo { IsStatic: true }
                    }).AddObjectConverter(new JSConversion());
            });
        }

        private void DoLoad(Layer layer)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Connection and command are parsed only when one of them is missing. Values cached
            // from an earlier load are reused as long as both are set.
            if (_con == null || _con == string.Empty || _cmd == null || _cmd == string.Empty)
            {
                ParseConCommand(layer);
            }

            string scriptCode = string.Empty;

            if (_con != null && _con.Trim() != string.Empty)
            {
                scriptCode = File.ReadAllText(_con);
            }

            if (_cmd != null && _cmd.Trim() != string.Empty)
            {
                // File script and command text run as one program, so the command text can use
                // functions the file declares, and its last expression becomes the result.
                scriptCode = scriptCode + "\n" + _cmd;
            }

            JsValue result;

            try
            {
                // A fresh engine is made for each load, so script globals never carry over between
                // loads. The script reaches the layer through the global "layer".
                _engine = NewJSEngine().SetValue("layer", _layer);
                result   = _engine.Evaluate(scriptCode);
            }
            catch (Exception ex)
            {
                string s;
                // The inner exception is preferred because it usually holds the script or CLR
                // error rather than the wrapper raised by the engine.
                if (ex.InnerException != null)
                {
                    s = ex.InnerException.Message;
                }
                else
                {
                    s = ex.Message;
                }

                throw new SpatialVUException("Caught exception from javascript script: " + s);
            }

            if (result.ToObject() is DataTable)
            {
                layer.Data = result.ToObject();
            }
            else
            {
                throw new SpatialVUException("Script did not produce a 'DataTable' when invoked from command text");
            }

            // Elapsed time is recorded only when a load succeeds. A failed load leaves it at the
            // value set before the load started.
            _elapsedms = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Loads all the layer from the data sources - synchronous load - so your code will hang until load is complete
        /// </summary>
        public void Load()
        {
            _ex = null;
            try
            {
                DoLoad(_layer);
            }
            catch (Exception ex)
            {
                _ex = ex;
            }
        }

        /// <summary>
        /// Save the data back.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="tableName"></param>
        public void Save(string connectionString, Saving.FieldList fields, string tableName)
        {
            _ex = new SpatialVUException("Cannot save back to ODBC layers");
        }

        public Saving.FieldList GetFieldList()
        {
            return null;
        }



        /// <summary>
        /// This is a general rule - load or save operations will clear errors from the last operation
        /// </summary>
        public void ClearErrors()
        {
            _ex = null;
        }

        /// <summary>
        /// Disposes the layer loader.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Loads the schema and obtains the DataTable for the current schema definition
        /// </summary>
        public object LoadSchema()
        {
            return null;
        }

        /// <summary>
        /// Clears any cached data; this loader keeps none
        /// </summary>
        public void ClearCacheing()
        {
        }

        /// <summary>
        /// Can this loader load from a dynamic projection - this is used by the navigator to see if the loader us suitable
        /// for saving a sync file
        /// </summary>
        /// <returns></returns>
        public bool HasLoadableProjection()
        {
            return false;
        }

        public string UISaveConnectionString { get; set; }

        public string UISaveCommandText { get; set; }

        public bool CanBrowseData => true;
    }
}
