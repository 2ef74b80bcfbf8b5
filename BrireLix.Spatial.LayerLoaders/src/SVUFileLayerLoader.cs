/*
 * Loads a layer from a SpatialVU data file (022's SVUFile: geometries with their field values, a projection side file, and the
 * protection the file carries, whose expiry and machine lock SVUFile.OpenRead enforces, kept on Layer.Protection), or writes the
 * layer's table back to one (with the protection of the save's FieldList).
 * Not in the sources: written from its callers (044's open-file table, 026's SVUFileLayerLoaderUICtl, which edits the layer's
 * connection string and command text: the file path, resolved against the mapped connection string) on the pattern of the
 * SVU grid loader beside it. Failures are kept in Error, not thrown.
 */
namespace BrireLix.Spatial.LayerLoaders
{
    using BrireLix.Spatial.VU;
    using BrireLix.Spatial.VU.Saving;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;

    public class SVUFileLayerLoader : ILayerLoader
    {
        private BackgroundWorker _bw;
        private Exception _Error;
        private long _Duration;
        private string _FilePath;

        public string Name => "SVU File";

        public Layer Layer { get; set; }

        public event EventHandler Loaded;

        public bool Busy => _bw != null && _bw.IsBusy;

        public bool IsCancellationPending => _bw != null && _bw.CancellationPending;

        public bool CanBrowseData => true;

        public bool CanSave => true;

        public Exception Error { get => _Error; set => _Error = value; }

        public long ElapsedMilliseconds => _Duration;

        public string UISaveConnectionString { get; set; }

        public string UISaveCommandText { get; set; }

        private string[] _Columns = new string[0];

        /// <summary>The command text is "path[,columns]" (026's SVU panel): the path before the first ',' or ';', then the columns to read (none listed: all).</summary>
        private void ResolveFilePath()
        {
            string cmd = Layer.SubstitutedCommandText().Trim();
            int k = cmd.IndexOfAny(",;".ToCharArray());
            _Columns = k < 0 ? new string[0] : Array.FindAll(Array.ConvertAll(cmd.Substring(k + 1).Split(',', ';'), c => c.Trim()), c => c.Length > 0);
            _FilePath = Layer.GetFullFilePath(Layer.MappedConnectionString, k < 0 ? cmd : cmd.Substring(0, k).Trim());
        }

        public bool HasLoadableProjection()
        {
            ResolveFilePath();
            return Layer.ProjectionWKT != string.Empty || System.IO.File.Exists(System.IO.Path.ChangeExtension(_FilePath, ".prj"));
        }

        /// <summary>Opens the layer's file, with only the command text's columns active; a file that fails to open is closed.</summary>
        private SVUFile OpenRead()
        {
            ResolveFilePath();
            var svu = new SVUFile();
            try
            {
                svu.OpenRead(_FilePath);
            }
            catch
            {
                svu.Dispose();
                throw;
            }
            if (_Columns.Length > 0)
                foreach (SVUFile.Field field in svu.Fields)
                    field.Active = Array.Exists(_Columns, c => string.Equals(c, field.Name, StringComparison.OrdinalIgnoreCase));
            return svu;
        }

        public void StartLoad()
        {
            Cancel();
            _Error = null;
            _Duration = 0L;
            var bw = new BackgroundWorker { WorkerSupportsCancellation = true };
            bw.DoWork += (s, e) => Load();
            bw.RunWorkerCompleted += (s, e) =>
            {
                if (_bw == s)
                {
                    _bw = null;
                    Loaded?.Invoke(this, e);
                }
            };
            _bw = bw;
            bw.RunWorkerAsync();
        }

        public void Load()
        {
            _Error = null;
            try
            {
                var sw = Stopwatch.StartNew();
                if (!string.IsNullOrWhiteSpace(Layer.LoadFilterScript))
                    throw new SpatialVUException("The " + Name + " loader does not support a layer filter");
                var table = new DataTable(Layer.Description);
                using (SVUFile svu = OpenRead())
                {
                    svu.Fill(table);
                    if (!string.IsNullOrEmpty(svu.ProjectionWKT))
                        Layer.ProjectionWKT = svu.ProjectionWKT;
                    Layer.Protection.CopyFrom(svu.Protection);
                    svu.Close(false);
                }
                Layer.Data = table;
                _Duration = sw.ElapsedMilliseconds;
            }
            catch (Exception ex)
            {
                _Error = ex;
                Layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        /// <summary>Writes the layer's table: its geometry column as the geometries, every other column as a field.</summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            _Error = null;
            try
            {
                var table = Layer.Data as DataTable;
                if (table == null)
                    return;
                ResolveFilePath();
                int geoColumn = table.GeoColumnIndex();
                var svuFields = new List<SVUFile.Field>();
                var columns = new List<int>();
                foreach (DataColumn column in table.Columns)
                {
                    if (column.Ordinal == geoColumn)
                        continue;
                    svuFields.Add(new SVUFile.Field(column.ColumnName, column.DataType));
                    columns.Add(column.Ordinal);
                }
                using (var svu = new SVUFile())
                {
                    svu.ProjectionWKT = Layer.ProjectionWKT ?? string.Empty;
                    if (fields != null) // the protection the save's protection page set
                        svu.Protection.CopyFrom(new SVUFile.ProtectionData(fields.Protection.IsProtected) { MachineLock = fields.Protection.MachineLock, Expiry = fields.Protection.Expiry, Attribution = fields.Protection.Attribution });
                    svu.Create(_FilePath, Layer.Bounds(), svuFields);
                    foreach (DataRow row in table.Rows)
                    {
                        var geometry = row[geoColumn] as Geometry;
                        if (geometry == null)
                            continue;
                        for (int i = 0; i < columns.Count; i++)
                            svuFields[i].Value = row[columns[i]] == DBNull.Value ? null : row[columns[i]];
                        svu.Add(geometry);
                    }
                    svu.Close();
                }
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }

        /// <summary>The file's columns without its rows: the geometry column, then the file's fields (those the command text lists).</summary>
        public object LoadSchema()
        {
            var table = new DataTable(Layer.Description);
            table.Columns.Add("geometry", typeof(Geometry));
            using (SVUFile svu = OpenRead())
            {
                svu.AddColumns(table);
                svu.Close(false);
            }
            return table;
        }

        public FieldList GetFieldList() => null;

        public void RefreshSource() { }

        public void ClearCacheing() { }

        public void ClearErrors() => _Error = null;

        public void Cancel() => _bw?.CancelAsync();
    }
}
