using System;
using System.Collections;
using System.Linq;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Loads a layer from a table of a table service that the host registers (an add-in such as QubeXL): the layer's
    /// ConnectionString names the service (SourceName), its CommandText the table's full name; the layer's Data becomes
    /// that table. A layer whose Data is already set keeps it.
    /// </summary>
    public class RowSetLayerLoader : ILayerLoader
    {
        public string Name => "Table Service";

        public Layer Layer { get; set; }

        /// <summary>The name of the table service the layer reads from.</summary>
        public string SourceName => Layer?.ConnectionString;

        public event EventHandler Loaded;

        public Exception Error { get; set; }

        public long ElapsedMilliseconds { get; private set; }

        public string UISaveConnectionString { get; set; }

        public string UISaveCommandText { get; set; }

        public bool Busy => false;

        public bool IsCancellationPending => false;

        public bool CanBrowseData => true;

        public bool CanSave => false;

        /// <summary>The registered table service named by the layer, or null.</summary>
        public ITableService FindService()
        {
            var services = Layer?.Engine?.ServiceProviders?.Invoke(typeof(ITableService)) as IEnumerable;
            return services?.OfType<ITableService>().FirstOrDefault(s => s.ServiceName == SourceName);
        }

        public void StartLoad() => Load();

        public void Load()
        {
            if (Layer == null)
                return;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                if (Layer.Data == null)
                    Layer.Data = FindService()?.LookupTable(Layer.CommandText);
                Error = null;
            }
            catch (Exception ex)
            {
                Error = ex;
            }
            ElapsedMilliseconds = watch.ElapsedMilliseconds;
            Loaded?.Invoke(this, EventArgs.Empty);
        }

        public object LoadSchema() => FindService()?.LookupTable(Layer?.CommandText);

        public bool HasLoadableProjection() => false;

        public void RefreshSource()
        {
            if (Layer == null)
                return;
            Layer.Data = null;
            Load();
        }

        /// <summary>A table service's table is not saved through the layer: recorded in Error, not thrown.</summary>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName) => Error = new NotImplementedException();

        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList() => null;

        public void ClearCacheing() { }

        public void Cancel() { }

        public void ClearErrors() => Error = null;
    }
}
