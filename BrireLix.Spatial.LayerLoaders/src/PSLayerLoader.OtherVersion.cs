using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Text;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// A PowerShell Layer loader.
    /// </summary>
    public class PSLayerLoader : ILayerLoader, IDisposable
    {
        BackgroundWorker _Loader;
        Layer _Layer;
        EventHandler _Loaded;
        Exception _Error;
        long _ElapsedMilliseconds;
        string _ScriptPathName;
        string _VUScript;
        Runspace _runspace;
        string _UISaveConnectionString;
        string _UISaveCommandText;
        readonly object _LoadLock = new object();


        /// <summary>
        /// The name of this layer loader.
        /// </summary>
        public string Name
        {
            get { return "Powershell Script"; }
        }
        /// <summary>
        /// The Layer associated with this loader
        /// </summary>
        public Layer Layer
        {
            get { return _Layer; }
            set { _Layer = value; }
        }
        /// <summary>
        /// Asks if the LayerLoader source has a projection that can be honoured.
        /// </summary>
        /// <returns>True if the source has a loadable projection, else false.</returns>
        public bool HasLoadableProjection()
        {
            return false;
        }
        /// <summary>
        /// Asks the LayerLoader if it supports saving.
        /// </summary>
        public bool CanSave
        {
            get { return false; }
        }
        /// <summary>
        /// Asks the LayerLoader to refresh the source.
        /// </summary>
        public void RefreshSource()
        {
        }
        /// <summary>
        /// Begin asynchronously loading the layer from the source.
        /// The Loaded and Error properties need to be checked using events.
        /// </summary>
        public void StartLoad()
        {
            // Cancellation is only requested; the previous worker may still be running when the
            // new one starts, so loads are run one at a time under _LoadLock.
            Cancel();
            _Error = null;
            _ElapsedMilliseconds = 0;
            if (_Loader != null)
                _Loader.Dispose();
            _Loader = new BackgroundWorker();
            _Loader.WorkerSupportsCancellation = true;
            _Loader.DoWork += new DoWorkEventHandler(worker_DoWork);
            _Loader.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            _Loader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // The worker is passed as its own argument; completion handlers compare the sender
            // against _Loader so that a run replaced by a later StartLoad is ignored.
            _Loader.RunWorkerAsync(_Loader);
        }
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker superseded by a newer StartLoad still completes, but only the current
            // worker clears _Loader and raises Loaded.
            if (_Loader != sender)
                return;
            _Loader = null;
            _Error = e.Error;
            if (_Loaded != null)
                _Loaded(this, e);
        }
        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Exceptions thrown here are not caught, so the BackgroundWorker places them in
        /// RunWorkerCompletedEventArgs.Error, from which the completion handler sets _Error.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            lock (_LoadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                StartLoad(_Layer);
            }
        }
        /// <summary>
        /// Is the LayerLoader busy loading data?
        /// </summary>
        public bool Busy
        {
            get { if (_Loader == null) return false; return _Loader.IsBusy; }
        }
        /// <summary>
        /// Asks the LayerLoader to fire an event when its load operation is finished.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                // Lock-free add: retries Delegate.Combine until no other thread has changed
                // _Loaded between the read and the CompareExchange.
                EventHandler handler = _Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref _Loaded, updated, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                // Same compare-and-swap retry as add, using Delegate.Remove; removing a handler
                // that is not subscribed leaves the list unchanged.
                EventHandler handler = _Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref _Loaded, updated, comparand);
                }
                while (handler != comparand);
            }
        }
        /// <summary>
        /// Cancels the asynchronous operation.
        /// </summary>
        public void Cancel()
        {
            if (_Loader == null)
                return;
            _Loader.CancelAsync();
        }
        /// <summary>
        /// The error triggered by the last load/save operation.
        /// </summary>
        public Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
        /// <summary>
        /// The number of milliseconds elapsed during the last load/save operation.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return _ElapsedMilliseconds; }
        }
        private void GetConnDetails(Layer layer)
        {
            // The connection string is used as the script file path, expanded by the layer.
            _ScriptPathName = layer.ExpandPath(layer.MappedConnectionString);
            // Trimmed here, so the emptiness checks later see only real script text.
            _VUScript = layer.SubstitutedCommandText().Trim();
        }
        private void StartLoad(Layer layer)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            // A load filter cannot be expressed as script input, so any non-blank filter is
            // rejected before the runspace is created.
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException(string.Empty + Name + " doesn't support the IN{..} template function or ${LoadFilter} parameter.");

            // The runspace is created once and reused across loads until Dispose, so variables and
            // functions defined by one script run remain visible to later runs.
            if (_runspace == null)
            {
                RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();

                PSSnapInException snapInException;
                // The snap-in failure is returned through snapInException, which is not inspected;
                // a missing snap-in surfaces only when a script uses its commands.
                runspaceConfiguration.AddPSSnapIn("VivaUnico.VuVauloikan", out snapInException);

                _runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);

                _runspace.Open();
            }

            // Get the parameters.
            GetConnDetails(layer);

            Pipeline pipeline = _runspace.CreatePipeline();

            try
            {
                StringBuilder fileContent = new StringBuilder();

                // Load the cmds from file.
                if (_ScriptPathName != null && _ScriptPathName.Trim() != string.Empty)
                    fileContent.Append(File.ReadAllText(_ScriptPathName));

                // Add any commands from the command text.
                if (_VUScript != null && _VUScript.Trim() != string.Empty)
                    fileContent.AppendLine().Append(_VUScript);

                // Add all the file text to the pipeline
                pipeline.Commands.AddScript(fileContent.ToString());

                // Execute the file and get the PSObject results back
                Collection<PSObject> results = pipeline.Invoke();

                // Close the pipeline
                pipeline.Stop();

                // The result shape decides the layer data: no output gives null, a single
                // DataTable is used directly, DataRows are gathered into one table, and anything
                // else is treated as geometries.
                if (results.Count == 0)
                {
                    layer.Data = null;
                }
                else if (results.Count == 1 && results[0].BaseObject is DataTable)
                {
                    layer.Data = results[0].BaseObject;
                }
                else
                {
                    // Check for 1 or more datarows.
                    DataRow dr = results[0].BaseObject as DataRow;
                    if (dr != null)
                    {
                        // Clone copies the schema of the first row's table, so every row must fit
                        // that column layout; ItemArray copies the values by position.
                        DataTable dt = dr.Table.Clone();
                        foreach (PSObject result in results)
                        {
                            dr = result.BaseObject as DataRow;
                            if (dr != null)
                                dt.Rows.Add(dr.ItemArray);
                        }
                        layer.Data = dt;
                    }
                    else
                    {
                        // For now, just assume its all geometries.
                        ArrayList list = new ArrayList();
                        foreach (PSObject result in results)
                        {
                            Geometry gm = result.BaseObject as Geometry;
                            if (gm != null)
                                list.Add(gm);
                        }
                        layer.Data = list;
                    }
                }
            }
            finally
            {
                if (pipeline != null)
                    pipeline.Dispose();
            }
            // Set only on success; when the script throws, the value stays at its earlier setting,
            // which is 0 after StartLoad().
            _ElapsedMilliseconds = stopWatch.ElapsedMilliseconds;
        }
        /// <summary>
        /// Loads the layer from the source. (Synchronous call.)
        /// </summary>
        public void Load()
        {
            _Error = null;
            try
            {
                StartLoad(_Layer);
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }
        /// <summary>
        /// Save changes back to the underlying data source.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="tableName"></param>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            _Error = new SpatialVUException("PowerShell scripting layer doesn't support saving of data yet.");
        }
        public FieldList GetFieldList()
        {
            return null;
        }
        /// <summary>
        /// Clears any errors that may have been held.
        /// </summary>
        public void ClearErrors()
        {
            _Error = null;
        }
        /// <summary>
        /// Dispose (Standard framework Dispose call)
        /// </summary>
        public void Dispose()
        {
            // Only the runspace is released here; a running BackgroundWorker is neither cancelled
            // nor disposed.
            if (_runspace != null)
            {
                _runspace.Close();
                _runspace = null;
            }
        }
        /// <summary>
        /// Lazy loads a schema for the DataTable.
        /// </summary>
        /// <returns>The actual schema of the DataTable, containing no rows.</returns>
        public object LoadSchema()
        {
            return null;
        }
        /// <summary>
        /// Allows importing routines to ask us if they should stop.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (_Loader == null)
                    return false;
                return _Loader.CancellationPending;
            }
        }
        /// <summary>
        /// Clears any caching that we may be doing.
        /// </summary>
        public void ClearCacheing()
        {
        }
        /// <summary>
        /// Used by the UI save dialog to temporarily hold the connection string, until it has parsed it.
        /// </summary>
        /// <exclude/>
        public string UISaveConnectionString
        {
            get { return _UISaveConnectionString; }
            set { _UISaveConnectionString = value; }
        }
        /// <summary>
        /// Used by the UI save dialog to temporarily hold the command text, until it has parsed it.
        /// </summary>
        /// <exclude/>
        public string UISaveCommandText
        {
            get { return _UISaveCommandText; }
            set { _UISaveCommandText = value; }
        }

        public bool CanBrowseData
        {
            get { return true; }
        }
    }
}
