/*
 * Loads a layer from a range of an Excel workbook outside the application (not in the sources: written from its callers, 026's
 * ExternalExcelLayerLoaderUICtl and 044's open-file table). The connection string is the workbook's path (or a named connection
 * holding it), the command text "Sheet!From[:To]"; the range's first row names the columns, each further row is a record. A column
 * whose filled cells are all numbers is a number column, else text. With no To cell the range runs to the end of the sheet's used
 * cells. The workbook is read through DevExpress.Spreadsheet (its stand-in reads .xlsx). Failures are kept in Error, not thrown.
 */
namespace BrireLix.Spatial.LayerLoaders
{
    using BrireLix.Spatial.VU;
    using BrireLix.Spatial.VU.Saving;
    using DevExpress.Spreadsheet;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;

    public class ExternalExcelLayerLoader : ILayerLoader
    {
        private BackgroundWorker _bw;
        private long _Duration;

        public string Name => "External Excel";

        public Layer Layer { get; set; }

        public event EventHandler Loaded;

        public bool Busy => _bw != null && _bw.IsBusy;

        public bool IsCancellationPending => _bw != null && _bw.CancellationPending;

        public bool CanBrowseData => true;

        public bool CanSave => false;

        public Exception Error { get; set; }

        public long ElapsedMilliseconds => _Duration;

        public string UISaveConnectionString { get; set; }

        public string UISaveCommandText { get; set; }

        public bool HasLoadableProjection() => Layer.ProjectionWKT != string.Empty;

        public void StartLoad()
        {
            Cancel();
            var bw = new BackgroundWorker { WorkerSupportsCancellation = true };
            bw.DoWork += (s, e) => Load();
            bw.RunWorkerCompleted += (s, e) => { if (_bw == s) { _bw = null; Loaded?.Invoke(this, e); } };
            _bw = bw;
            bw.RunWorkerAsync();
        }

        public void Load()
        {
            Error = null;
            try
            {
                var sw = Stopwatch.StartNew();
                Layer.Data = LoadSchemaOrData(false);
                _Duration = sw.ElapsedMilliseconds;
            }
            catch (Exception ex)
            {
                Error = ex;
            }
        }

        private DataTable LoadSchemaOrData(bool schemaOnly)
        {
            string cmd = Layer.SubstitutedCommandText().Trim();
            int k = cmd.LastIndexOf('!');
            if (k <= 0)
                throw new SpatialVUException("The command text must be Sheet!From[:To], not '" + cmd + "'");
            using (var book = new Workbook())
            {
                book.LoadDocument(Layer.ExpandPath(Layer.MappedConnectionString.Trim()));
                Worksheet sheet = book.Worksheets[cmd.Substring(0, k).Trim('\'')];
                if (sheet == null)
                    throw new SpatialVUException("The workbook has no sheet " + cmd.Substring(0, k));
                string cells = cmd.Substring(k + 1);
                CellRange range = sheet.Range[cells];
                if (!cells.Contains(":"))
                {
                    CellRange used = sheet.GetUsedRange();
                    range = range.Resize(used.BottomRowIndex - range.TopRowIndex + 1, used.RightColumnIndex - range.LeftColumnIndex + 1);
                }
                var table = new DataTable(Layer.Description);
                for (int c = 0; c < range.ColumnCount; c++)
                {
                    bool numeric = true;
                    for (int r = 1; r < range.RowCount && numeric; r++)
                        numeric = range[r, c].Value.IsEmpty || range[r, c].Value.IsNumeric;
                    string name = range[0, c].Value.ToObject()?.ToString();
                    table.Columns.Add(string.IsNullOrWhiteSpace(name) ? "Column" + (c + 1) : name, numeric ? typeof(double) : typeof(string));
                }
                for (int r = 1; r < range.RowCount && !schemaOnly; r++)
                {
                    var row = new object[range.ColumnCount];
                    for (int c = 0; c < range.ColumnCount; c++)
                    {
                        CellValue v = range[r, c].Value;
                        row[c] = v.IsEmpty ? DBNull.Value : table.Columns[c].DataType == typeof(double) ? (object)v.NumericValue : v.ToObject().ToString();
                    }
                    table.Rows.Add(row);
                }
                return table;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            Error = new SpatialVUException("The " + Name + " loader cannot save");
        }

        public object LoadSchema() => LoadSchemaOrData(true);

        public FieldList GetFieldList() => null;

        public void RefreshSource() { }

        public void ClearCacheing() { }

        public void ClearErrors() => Error = null;

        public void Cancel() => _bw?.CancelAsync();
    }
}
