using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public class PSLayerLoader : ILayerLoader, IDisposable       // VU.ILayerLoader
    {
        BackgroundWorker worker = null;
        Layer layer = null;
        EventHandler loaded = null;
        Exception error = null;
        long elapsedMilliseconds = 0;
        string scriptFileName = null;
        string scriptCommand = null;
        Runspace runspace = null;
        string uiSaveConnectionString = null;
        string uiSaveCommandText = null;
        readonly object loadLock = new object();

        public PSLayerLoader()
        {
        }


        public string Name
        {
            get
            {
                return "PowerShell script";
            }
        }


        public Layer Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }


        public bool HasLoadableProjection() { return false; }


        public bool CanSave
        {
            get
            {
                return false;
            }
        }

        public void RefreshSource()
        {
        }

        public void StartLoad()
        {
            Cancel();
            error = null;
            elapsedMilliseconds = 0;
            if (worker != null)
            {
                worker.Dispose();
            }

            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync(worker);
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (worker != sender)
            {
                return;
            }
            worker = null;
            error = e.Error;

            if (loaded != null)
            {
                loaded(this, e);
            }
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = (BackgroundWorker)sender;
            lock (loadLock)
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Load(layer);
            }
        }

        public bool Busy
        {
            get
            {
                if (worker == null)
                {
                    return false;
                }
                return worker.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add
            {
                EventHandler h = loaded;
                EventHandler h2;
                do
                {
                    h2 = h;
                    EventHandler h3 = (EventHandler)Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref loaded, h3, h2);
                }
                while (h != h2);
            }
            remove
            {
                EventHandler h = loaded;
                EventHandler h2;
                do
                {
                    h2 = h;
                    EventHandler h3 = (EventHandler)Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref loaded, h3, h2);
                }
                while (h != h2);
            }
        }

        public void Cancel()
        {
            if (worker == null)
            {
                return;
            }
            worker.CancelAsync();
        }

        public Exception Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
            }
        }

        public long ElapsedMilliseconds
        {
            get
            {
                return elapsedMilliseconds;
            }
        }

        private void GetFeatureInfo(Layer layer)
        {
            scriptFileName = layer.ExpandPath(layer.MappedConnectionString);
            scriptCommand = layer.SubstitutedCommandText().Trim();
        }

        private void Load(Layer layer)
        {
            Stopwatch sw = Stopwatch.StartNew();

            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
            {
#if !MAP_SILVERLIGHT
                throw new SpatialVUException("Load filter scripts are not supported in the '" + this.Name + "' layer.");
#endif
            }

            if (runspace == null)
            {
                RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                PSSnapInException warning;
                runspaceConfiguration.AddPSSnapIn("Microsoft.SqlServer.Management.PSSnapins", out warning);
                runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                runspace.Open();
            }


            GetFeatureInfo(layer);

            using (Pipeline pipeline = runspace.CreatePipeline())
            {
                string script = string.Empty;
                if (scriptFileName != null && scriptFileName.Trim() != string.Empty)
                {
                    script = File.ReadAllText(scriptFileName);
                }
                if (scriptCommand != null && scriptCommand.Trim() != string.Empty)
                {
                    script = script + Environment.NewLine + scriptCommand;
                }

                pipeline.Commands.AddScript(script);

                Collection<PSObject> Result = pipeline.Invoke();
                // deliver the result.

                pipeline.Stop();

                if (Result.Count == 0)
                {
                    layer.Data = null;
                }
                else if (Result.Count == 1 && Result[0] != null && Result[0].BaseObject is DataTable)
                {
                    layer.Data = Result[0].BaseObject;
                }
                else
                {
                    DataRow row = Result[0] != null ? Result[0].BaseObject as DataRow : null;
                    if (row != null)
                    {
                        DataTable tb = row.Table.Clone();
                        foreach (PSObject p in Result)
                        {
                            row = p.BaseObject as DataRow;
                            if (row != null)
                            {
                                tb.Rows.Add(row.ItemArray);
                            }
                        }
                        layer.Data = tb;
                    }
                    else
                    {
                        ArrayList geos = new ArrayList();
                        foreach (PSObject p in Result)
                        {
                            Geometry geo = p != null ? p.BaseObject as Geometry : null;
                            if (geo != null)
                            {
                                geos.Add(geo);
                            }
                        }
                        layer.Data = geos;
                    }
                }
            }

            elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            error = null;
            try
            {
                Load(layer);
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }

        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            error = new SpatialVUException("Saving is not supported for this layer type.");
        }

        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            error = null;
        }

        public void Dispose()
        {
            if (runspace != null)
            {
                runspace.Close();
                runspace = null;
            }
        }

        public object LoadSchema() { return null; }


        public bool IsCancellationPending
        {
            get
            {
                if (worker == null)
                {
                    return false;
                }
                return worker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }


        public string UISaveConnectionString
        {
            get
            {
                return uiSaveConnectionString;
            }
            set
            {
                uiSaveConnectionString = value;
            }
        }


        public string UISaveCommandText
        {
            get
            {
                return uiSaveCommandText;
            }
            set
            {
                uiSaveCommandText = value;
            }
        }
        public bool CanBrowseData { get { return true; } }
    }
}
