/*
 * Loads a rectangular worksheet range, given as "Sheet!A1:F200" in the layer's command text, into
 * a DataTable. Column 0 of that table holds a built Geometry, column 1 holds the Excel row number,
 * and one further column follows for each range column, named from the header row. Geometry comes
 * from layer.ColumnSpecs or from columns found by name: a Geometry text column, possibly continued
 * in Geometry_1, Geometry_2 and so on, or X/Y/Z columns. After loading, row edits and deletions in
 * the table are written back to the sheet, and sheet edits are read back into the table, with two
 * flags stopping each side from echoing the other. AutoFilter state is reduced to a signature
 * string and a set of visible Excel rows, which the filter manager queries. Excel COM calls are
 * wrapped in a retry that waits while Excel reports it is busy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using BrireLix.Spatial.VU;
using System.Data;
using BrireLix.Spatial;
using System.Threading;
using DevExpress.XtraEditors;
using BrireLix.OfficeTools;
using System.Runtime.InteropServices;
using Action = System.Action;
using Application = System.Windows.Forms.Application;
using Control = System.Windows.Forms.Control;
using DataTable = System.Data.DataTable;
using Point = BrireLix.Spatial.SqlServer.Point;

namespace SpatialXL
{
    [ComVisible(false)]
    public partial class ExcelLayerLoader : ILayerLoader, BrireLix.Spatial.VU.Filtering.IFormDataFilter
    {
        #region privates
        /// <summary>
        /// Holds the last load, refresh or save error. Load and Save store exceptions here instead
        /// of throwing them, and ClearErrors resets it.
        /// </summary>
        Exception _Error = null;
        long _ElapsedMilliseconds = 0;
        /// <summary>
        /// Backing field for Layer. Most members dereference it without a null check, so they
        /// assume a layer has been assigned first.
        /// </summary>
        Layer layer = null;
        /// <summary>
        /// Taken from the active workbook on the first load when not set through WorkBook, then
        /// reused on later loads.
        /// </summary>
        Workbook _WorkBook = null;
        /// <summary>
        /// Stays null until a load resolves the sheet by name. Several methods treat null as "table
        /// not loaded" and return early.
        /// </summary>
        Worksheet _WorkSheet = null;
        /// <summary>
        /// Set by ParseRangeSpec from the command text on every load. The two cell names may then
        /// have row numbers appended or be capped to a row limit.
        /// </summary>
        string _SheetName;
        string _FirstCellName;
        string _SecondCellName;
        /// <summary>
        /// Excel row of the header row, which is range.Row. Data rows start one below it.
        /// </summary>
        int _TopRow;
        /// <summary>
        /// Set to range.Row + Rows.Count, so for A1:F10 it is 1 + 10 = 11, one past the last data
        /// row (10).
        /// </summary>
        int _BottomRow;
        /// <summary>
        /// Letter part of each cell name. It is upper-cased only when the cell name contains a
        /// digit.
        /// </summary>
        string _FirstColumn;
        string _LastColumn;
        /// <summary>
        /// All four indices are reset to -1 at the start of each load and filled in by
        /// SetGeoColumns. They index DataTable columns, so they include the two generated columns;
        /// -1 means absent.
        /// </summary>
        int geoCol = -1; // index of Geometry column  in the datatable
        int xCol = -1;	// spec of x column in workbook range
        int yCol = -1;
        int zCol = -1;	// optional zcol
        /// <summary>
        /// Counts the Geometry_1, Geometry_2... columns that directly follow geoCol.
        /// ExtractGeometry and ReplicateGeometryText treat them as continuation chunks.
        /// </summary>
        int extraGeoColCount = 0;   //Excel limits the size of each value in a cell.   This means that longer geometries need to be split over several cells. 
        /// <summary>
        /// When false, Dt_RowChanged and Dt_RowDeleting ignore table events. It is cleared while
        /// the loader itself writes into the table, so those writes are not copied back to the
        /// sheet.
        /// </summary>
        bool dataTableChangeDetection = true;
        /// <summary>
        /// The AutoFilter signature captured at load. TestIfFilterChanged compares it with a fresh
        /// one to detect filter or sort changes.
        /// </summary>
        string filterSignature = "";
        /// <summary>
        /// True during Save, so the sheet-change handler ignores the cells that Save writes.
        /// </summary>
        bool _Saving = false;

        /// <summary>
        /// Excel row numbers of the visible cells in the loaded range. Null marks it as stale, and
        /// IsVisible rebuilds it on demand.
        /// </summary>
        HashSet<int> visibleIndicators;
        /// <summary>
        /// Cleared while the table event handlers write to or delete from the sheet, so the
        /// sheet-change handler does not re-read those changes.
        /// </summary>
        bool _SheetChangeEnabled = true;

        /// <summary>
        /// Cached control returned by UIControl. GetLoadUIControl keeps its own separate instance
        /// in ctl.
        /// </summary>
        ExcelLayerLoaderUICtl _UIControl = null;
        ExcelLayerLoaderUICtl ctl;
        List<string> _GeneratedColumns = new List<string>() { "ActualGeometry", "Row" };

        /// <summary>
        /// Minimum number of characters of geometry text placed in each cell when the text is split
        /// across Geometry and Geometry_n columns.
        /// </summary>
        const int geoColSizeLimit = 32000;
        #endregion
        public ExcelLayerLoader()
        {
        }
        public string Name => "Microsoft Excel 2007/10/13/16";
        /// <summary>
        /// On every assignment the loader first removes itself from the filter manager's external
        /// handlers. It is added back only for a non-null layer, so a new assignment replaces the
        /// old registration.
        /// </summary>
        public Layer Layer { get => layer;
            set {
                BrireLix.Spatial.VU.Filtering.Manager.ExternalFilterhandlers.Remove(this);
                layer = value; 
                if(layer is not null)
                {
                    BrireLix.Spatial.VU.Filtering.Manager.ExternalFilterhandlers.Add(this);
                }
            }
        }
        public bool CanSave => false;

        /// <summary>
        /// Runs the whole load synchronously on the calling thread. Loaded fires even when the load
        /// failed, because Load records failures in Error instead of throwing.
        /// </summary>
        public void StartLoad()
        {
            // Pumps pending window messages before the long, blocking load starts.
            Application.DoEvents();
            ThisAddIn.ExcelApplication.StatusBar = $"Loading {layer.Description}...";
            Load();
            Loaded?.Invoke(this, EventArgs.Empty);
            ThisAddIn.ExcelApplication.StatusBar = "";
        }

        public bool Busy => false;

        public event EventHandler Loaded;

        /// <summary>
        /// Does nothing, because the load is synchronous and offers no point at which to stop.
        /// </summary>
        public void Cancel()
        {
        }

        public Exception Error { get => _Error; set => _Error = value; }
        public long ElapsedMilliseconds => _ElapsedMilliseconds;

        #region public properties
        public string SheetName => _SheetName;

        public string FirstCellName => _FirstCellName;

        public string SecondCellName => _SecondCellName;

        public int TopRow => _TopRow;

        public int BottomRow => _BottomRow;

        public string FirstColumn => _FirstColumn;

        public string LastColumn => _LastColumn;
        #endregion

        #region private properties
        /// <summary>
        /// Zero-based sheet column of the range's first column, for example "C" gives 2.
        /// </summary>
        public int FirstColumnIndex => GetColumnIndex(_FirstColumn);

        public int lastColumnIndex => GetColumnIndex(_LastColumn);
        #endregion

        #region private methods
        /// <summary>
        /// Re-reads the range from the layer's substituted command text. Any row numbers appended
        /// to the cell names by an earlier load are discarded.
        /// </summary>
        private void ParseParameters()
        {
            string cmd = layer.SubstitutedCommandText();
            cmd = cmd.Trim();
            ParseRangeSpec(cmd);


        }
        /// <summary>
        /// Get the zero based column index of a string reference
        /// </summary>
        public static int GetColumnIndex(string colName)
        {
            // Letters accumulate in base 26 with a=1. For "AB": a gives 1, then b gives 26*1+2 =
            // 28, and the final decrement returns 27. Any digit returns -1, so a full cell
            // reference such as "A1" is rejected. Other characters are skipped, and an empty
            // string returns -1.
            colName = colName.Replace("$", "");
            int col = 0;
            for (int i = 0; i < colName.Length; i++)
            {
                char ch = char.ToLower(colName[i]);
                if (char.IsLetter(ch))
                {
                    col = (26 * col) + ((int)ch - (int)'a') + 1;
                }
                else if (char.IsDigit(ch))
                {
                    return -1;
                }
            }
            col--;
            return col;
        }
        /// <summary>
        /// Parses a cell reference into zero-based row and column. For "$B$12": B gives col 2 and
        /// the digits give row 12, so the result is row 11, col 1. It returns false when the text
        /// starts with a digit, a letter follows a digit, or another character appears. It also
        /// returns false when no digits are present, because row then ends at -1.
        /// </summary>
        public static bool GetRowCol(string cellRef, out int row, out int col)
        {
            cellRef = cellRef.Replace("$", "");
            row = 0;
            col = 0;
            bool foundDigits = false;
            for(int i=0;i<cellRef.Length;i++)
            {
                char ch = char.ToLower(cellRef[i]);
                if(char.IsLetter(ch))
                {
                    if (foundDigits)
                        return false;
                    col = (26 * col) + ((int)ch - (int)'a') + 1;
                }
                else if(char.IsDigit(ch))
                {
                    if (i == 0)
                        return false;
                    foundDigits = true;
                    row = (10 * row) + ((int)ch - (int)'0');
                }
                else
                {
                    return false;
                }
            }
            col -= 1;
            row -= 1;
            return row >= 0 ;
        }
        /// <summary>
        /// Returns the one-based row number written from the first digit onward, for example "C15"
        /// gives 15. It falls back to 1 when there is no digit or the remainder does not parse, as
        /// in "A1B".
        /// </summary>
        public static int GetRowIndex(string cellRef)
        {
            int i = cellRef.IndexOfAny("0123456789".ToCharArray());
            if (i == -1)
                return 1;
            int rc;
            if(int.TryParse(cellRef.Substring(i),out rc))
                return rc;
            return 1;
        }
        /// <summary>
        /// Keeps the text before the first digit and appends the new row, for example ("C15", 40)
        /// gives "C40". Anything after the digits is dropped.
        /// </summary>
        public static string SetRowIndex(string cellRef,int newIndex)
        {
            string left;
            int i = cellRef.IndexOfAny("0123456789".ToCharArray());
            if (i == -1)
                left = cellRef;
            else
                left = cellRef.Substring(0, i);
            return left + newIndex.ToString();
        }
        /// <summary>
        /// Splits "Data!A1:F200" into sheet "Data", cells "A1" and "F200", and columns "A" and "F".
        /// It requires exactly one '!' and exactly one ':', so a sheet name containing '!' is
        /// rejected. "$A$1" yields the column "$A$"; GetColumnIndex strips the dollar signs later.
        /// </summary>
        private void ParseRangeSpec(string cmd)
        {
            cmd = cmd.Trim();
            if (cmd == "")
                throw new Exception("Expected a range specification");
            string[] parts = cmd.Split('!');
            if (parts == null || parts.Length != 2)
                throw new Exception("Range must contain sheet name followed by !");

            _SheetName = parts[0];
            string[] parts2 = parts[1].Split(':');
            if (parts2 == null || parts2.Length != 2)
                throw new Exception("A cell range must be of the form RC:RC");
            _FirstCellName = parts2[0];
            _SecondCellName = parts2[1];
            int i = _FirstCellName.IndexOfAny("0123456789".ToCharArray());
            if (i >= 0)
                _FirstColumn = _FirstCellName.Substring(0, i).ToUpper();
            else
                _FirstColumn = _FirstCellName;
            i = _SecondCellName.IndexOfAny("0123456789".ToCharArray());
            if (i >= 0)
                _LastColumn = _SecondCellName.Substring(0, i).ToUpper();
            else
                _LastColumn = _SecondCellName;
        }


        public Workbook WorkBook { get => _WorkBook; set => _WorkBook = value; }

        /// <summary>
        /// Updates rows in the datatable from the excel worksheet.
        /// </summary>
        public void RefreshRange(ref int col1,ref int col2, ref int row1, ref int row2)
        {
            if (row1 > _BottomRow || row2 < _TopRow  || col1 > col2)
                return;
            if(row1 > row2)
                return;

            // Keeps the header row out of the data. With _TopRow 1 and _BottomRow 11, a change to
            // rows 1..3 becomes rows 2..3.
            row1 = Math.Max(row1, _TopRow+ 1);
            row2 = Math.Min(row2, _BottomRow);
            if (_WorkBook == null)
                return;
            Worksheet ws = _WorkSheet;
            if (ws == null || layer is null)
                return;
            DataTable dt = layer.Data as DataTable;
            if (dt == null || !dt.RespondToEvents())
                return;

            // Find where the data is
            string topLeft = _FirstCellName;
            string bottomRight = _SecondCellName;
            int i = topLeft.IndexOfAny("0123456789".ToCharArray());
            if (i != -1)
                topLeft = topLeft.Substring(0, i);
            i = bottomRight.IndexOfAny("0123456789".ToCharArray());
            if (i != -1)
                bottomRight = bottomRight.Substring(0, i);
            topLeft += row1.ToString();
            bottomRight += row2.ToString();
            Range r = ws.Range[topLeft, bottomRight];
            int startColumn = r.Column;
            List<DataRow> drs = new List<DataRow>();
            try
            {
                // Stops the cell values written into the rows from triggering Dt_RowChanged, which
                // would write them back to the sheet. The finally block restores it.
                dataTableChangeDetection = false;
                object[,] vvals = GetRangeData(r);
                int rowNo = r.Row;
                int rowIndx = rowNo - _TopRow;
                int rows = r.Rows.Count;
                int cols = r.Columns.Count;
                // The loop starts at 1 when the range begins on the header row, so header text is
                // never copied into a data row.
                for (int y = vvals.GetLowerBound(0), rrow = (rowIndx == 0) ? 1:0; rrow < rows; rrow++)
                {
                    // find corresponding datarow
                    int excelRow = rowNo + rrow;
                    DataRow dr;
                    // Matches on the stored Excel row number, not on position. Rows that the load
                    // filter script left out of the table have no match and are skipped.
                    DataRow[] drx = dt.Select("row=" + excelRow.ToString());
                    if (drx.Length == 0)
                        continue;
                    dr = drx[0];
                    drs.Add(dr);
                    for (int x = vvals.GetLowerBound(1), c = 0; c < cols; ++c)
                    {
                        // now replace values in row with ones from vvals
                        object vval = vvals[rrow + y, c + x];
                        if (vval == null || string.IsNullOrWhiteSpace(vval.ToString()))
                            vval = DBNull.Value;
                        // The +2 skips the generated geometry and row-number columns, so range
                        // column c maps to table column c+2.
                        dr[c + 2] = vval;
                    }
                }
                // Second pass: builds each updated row's geometry from its new values. The
                // geometry is transformed first to the engine's coordinate system and then by the
                // layer's input transform. It replaces the row's previous geometry in the layer,
                // or is added when the row had none.
                DataRow fdr = null;
                try
                {
                    foreach (DataRow dr in drs)
                    {
                        fdr = dr;
                        Geometry oldGeom = dr[0] as Geometry;
                        if (layer.ColumnSpecs.GeoType != GeoColumnSpecs.GeoTypeEnum.Default)
                            dr[0] = layer.ColumnSpecs.ExtractGeometry(dr);
                        else
                            ExtractGeometry(dr);
                        Geometry geom = dr[0] as Geometry;
                        if (layer.CoordinateTransformation != null)
                            geom = geom.TransformCoordinateSystem(new BrireLix.Spatial.SqlServer.CoordinateTransformation(layer.ProjectionWKT, layer.Engine.ProjectionWKT));
                        if (layer.InputTransform != null)
                            geom = geom.Transform(layer.InputTransform.Result);
                        // Tags the geometry with its DataRow, linking the layer geometry back to
                        // its table row.
                        geom.Tag = dr;
                        if(oldGeom is not null)
                            layer.ReplaceGeometry(oldGeom,geom);
                        else
                            layer.AddGeometry(geom,null);
                    }
                    dt.AcceptChanges();
                }
                catch (Exception ex)
                {
                    // A failure in the geometry pass is recorded in _Error rather than thrown, and
                    // AcceptChanges is then skipped. The message uses the row's Excel row number
                    // from column 1.
                    _Error = new SpatialVUException($"Unable to extract geometry for row: {fdr[1].ToString()} in worksheet {_SheetName}: {ex.Message}", ex);
                }
            }
            finally
            {
                dataTableChangeDetection = true;
            }
        }

        /// <summary>
        /// Returns -1 unless geoCol was found by name or ColumnSpecs is WKT with a WKT column. From
        /// ColumnSpecs, WktColumnIndex 4 with a range starting at column C (index 2) gives 1 + 4 -
        /// 2 + 2 = 5. From geoCol the value is 1 + geoCol + first column index.
        /// </summary>
        public int WKTColumnIndex
        {
            get
            {
                if (geoCol == -1)
                {
                    if (layer.ColumnSpecs.GeoType != GeoColumnSpecs.GeoTypeEnum.WKT)
                        return -1;
                    if (layer.ColumnSpecs.WktColumnIndex == -1)
                        return -1;
                    return 1 + layer.ColumnSpecs.WktColumnIndex - 2 + GetColumnIndex(_FirstColumn);
                }
                else
                    return 1 + geoCol + GetColumnIndex(_FirstColumn);
            }
        }

        /// <summary>
        /// Value2 of a multi-cell range is an object[,]. For a single cell it is a scalar, which is
        /// wrapped in a 1x1 zero-based array so callers always index a 2-D array.
        /// </summary>
        object[,] GetRangeData(Range range)
        {
            object[,] rslt = null;
            DoBusyComAction(() =>
            {
                rslt = range.Value2 as object[,];
            });
            if (rslt == null)
            {
                rslt = new object[1, 1];
                DoBusyComAction(() =>
                {
                    rslt[0, 0] = range.Value2;
                });
            }
            return rslt;
        }

        /// <summary>
        /// Returns false, with no reload, when the active sheet has no pivot table.
        /// </summary>
        public bool RefreshPivot()
        {
            if(GetPivotTableRangeIfAny())
            {
                LoadExcelRangeIntoData(-1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the layer's command text with the first pivot table's range. When there is
        /// none, the command text is set to an empty string.
        /// </summary>
        private bool GetPivotTableRangeIfAny()
        {
            Worksheet ws = GetWorksheet();
            string cmd = GetFirstPivotCommand(ws);
            layer.CommandText = cmd;
            return cmd != "";
        }

        /// <summary>
        /// Builds "Sheet!&lt;col&gt;&lt;row&gt;:&lt;col&gt;&lt;row&gt;" for the first pivot table,
        /// or returns "" when there is none. The range starts at the row range's top-left cell and
        /// is as wide as TableRange2. For a row range starting at row 3 with 10 rows, rowCount is 9
        /// and the end row is 3 + 9 - 1 = 11.
        /// </summary>
        public static string GetFirstPivotCommand(Worksheet ws)
        {
            string cmd = "";
            PivotTables pt = ws.PivotTables() as PivotTables;
            if (pt.Count > 0)
            {
                PivotTable p = pt.Item(1);
                Range rowrng = p.RowRange;
                Range rng = p.TableRange2 as Range;
                int rowTop = rowrng.Row;
                int colLeft = rowrng.Column;
                int rowCount = rowrng.Rows.Count - 1;
                int cols = rng.Columns.Count;
                cmd = ws.Name + "!"
                     + ThisAddIn.ColRef(colLeft) + rowTop.ToString() + ":"
                     + ThisAddIn.ColRef(colLeft + cols - 1) + (rowTop + rowCount - 1).ToString();
            }
            return cmd;
        }

        /// <summary>
        /// rowIndex is a DataTable row position. The row is visible when its stored Excel row
        /// number is among the visible sheet rows. It returns true when nothing is loaded, so no
        /// row is hidden, and false for an index outside the table.
        /// </summary>
        bool IsVisible(int rowIndex)
        {
            if (layer == null)
                return true;
            if (_WorkSheet == null)
                return true;
            DataTable dataTable = layer.Data as DataTable;
            if (dataTable == null)
            {
                return true;
            }
            if (visibleIndicators == null)
            {
                UpdateVisibleArray();
            }

            if (rowIndex < 0 || rowIndex >= dataTable.Rows.Count)
                return false;
            return visibleIndicators.Contains(Convert.ToInt32( dataTable.Rows[rowIndex][1])); 
        }

        /// <summary>
        /// Rebuilds the set from the visible cells of the whole loaded range, header row included.
        /// Each visible area adds its rows, so an area covering rows 5..7 adds 5, 6 and 7, and rows
        /// hidden by a filter are absent. If the range cannot be built, the set is left as it was.
        /// </summary>
        private void UpdateVisibleArray()
        {
            if (_WorkSheet == null) // Table not yet loaded
                return ;
            Range range;
            try
            {
                range = _WorkSheet.Range[_FirstCellName, _SecondCellName];
            }
            catch
            {
                return ;
            }

            Range visibleCells = GetVisibleCells(range);
            if (visibleIndicators == null)
                visibleIndicators = new HashSet<int>();
            else
                visibleIndicators.Clear();

            int areaCount = visibleCells.Areas.Count;
            foreach (Range area in visibleCells.Areas)
            {
                int row = area.Row;
                int areaRowCount = area.Rows.Count;
                for(int rr=0;rr<areaRowCount;rr++)
                {
                    int rr2 = rr + row;
                    if (rr2 < 0)
                        continue;
                    visibleIndicators.Add(rr2);
                }
            }
        }

        /// <summary>
        /// Runs the COM action and retries only when the HRESULT marked as Excel busy is raised.
        /// Each retry pumps messages and sleeps for one second, up to 5 retries (6 attempts, about
        /// 5 seconds). After that a plain Exception with a user message is thrown. Other COM errors
        /// are rethrown, and non-COM exceptions pass straight through.
        /// </summary>
        static void DoBusyComAction(Action action)
        {
            int count = 5;
            for (; ; )
            {
                try
                {
                    action();
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    if (ex.HResult == -2146777998) // Excel busy
                    {
                        if (count > 0)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1000);
                            count--;
                        }
                        else
                        {
                            throw new Exception("Excel was busy in a dialog so couldnt complete the operation. Please close the dialog(s) and retry.");
                        }

                    }
                    else
                        throw ex;
                    continue;
                }
                break; // no exception
            }

        }
        /// <summary>
        /// Returns the visible cells of the range through SpecialCells, wrapped in the busy retry.
        /// </summary>
        static Range GetVisibleCells(Range range)
        {
            Range vrange =null;
            DoBusyComAction(() =>
            {
                vrange = range.SpecialCells(XlCellType.xlCellTypeVisible, System.Reflection.Missing.Value);
            });
            return vrange;
        }

        /// <summary>
        /// Builds the layer table from the sheet. maxRows of -1 reads the whole range; otherwise
        /// the range is capped to maxRows sheet rows including the header. Steps in order:
        /// generated columns, range parsing, workbook and sheet lookup, header-named typed columns,
        /// geometry column detection, filtered row copy, a geometry pass, and finally the
        /// write-back event hooks.
        /// </summary>
        private DataTable LoadIntoDataTable(int maxRows = -1)
        {
            // Clears geometry column indices from any earlier load so stale positions are not
            // reused before SetGeoColumns runs.
            geoCol = -1;
            xCol = -1;
            yCol = -1;
            zCol = -1;
            _Error = null;
            DataTable dt = new DataTable();
            // These two generated columns always occupy indices 0 and 1. Every +2 and -2 offset in
            // this class depends on that.
            dt.Columns.Add("ActualGeometry", typeof(Geometry));
            dt.Columns.Add("Row", typeof(int));
            layer.SetTableLayer(dt); // avoids infinite looping when this is a table layer
            ParseParameters();
            // First of all ensure that we are loading from the same excel workbook that the user is currently working with.
            if (_WorkBook == null)
                DoBusyComAction(() =>
                {
                    _WorkBook = ThisAddIn.ExcelApplication.ActiveWorkbook;
                });
            if (_WorkBook == null)
                throw new System.Exception("There is no active workbook");
            //// Then find the correct worksheet.
            Worksheet ws = null;
            DoBusyComAction(() =>
            {
                ws = GetWorksheet();
            });
            _WorkSheet = ws;
            // Captures the current AutoFilter state so later filter changes can be detected.
            filterSignature = FilterSignature(_WorkSheet);
            // if the top or bottom cell names do not contain a row no, complete them with 1 and usedrange.Rows.Count.ToString() respectively
            if (_FirstCellName.Length > 0 && !char.IsDigit(_FirstCellName[_FirstCellName.Length - 1]))
                _FirstCellName = _FirstCellName + "1";
            if (_SecondCellName.Length > 0 && !char.IsDigit(_SecondCellName[_SecondCellName.Length - 1]))
                DoBusyComAction(() =>
                {
                    _SecondCellName = _SecondCellName + ws.UsedRange.Rows.Count.ToString();
                });
            // Caps the range height. For A1:F200 and maxRows 11: rrow is 1 and the zero-based
            // rrow2 of 199 is incremented to 200. 200 rows is not fewer than 11, so rrow2 becomes
            // 1 + 11 - 1 = 11 and the second cell becomes "F11". A range with fewer rows keeps its
            // real height.
            if (maxRows != -1)
            {
                int rrow = GetRowIndex(_FirstCellName);
                int rrow2, ccol2;
                GetRowCol(_SecondCellName, out rrow2, out ccol2);
                rrow2 += 1;
                if (rrow2 - rrow + 1 < maxRows)
                    maxRows = rrow2 - rrow + 1; // load the actual number of rows we have rather than an error value
                rrow2 = rrow + maxRows - 1;
                _SecondCellName = ThisAddIn.ColRef(ccol2 + 1) + rrow2.ToString();
            }
            //// Then find the correct range
            Range range = null;
            DoBusyComAction(() =>
            {
                range = ws.Range[_FirstCellName, _SecondCellName];
            });
            // For A1:F10, _TopRow is 1 and _BottomRow is 1 + 10 = 11.
            _TopRow = range.Row;
            DoBusyComAction(() =>
            {
                _BottomRow = range.Row + range.Rows.Count;
            });
            int startColumn = range.Column;
            List<object[,]> colVals = new List<object[,]>();
            List<Pair<string, Type>> columns = new List<Pair<string, Type>>();
            bool allObject = true;
            // If there is more than one cell then this is a block of cells.  We will use the first row as the column names.
            object[,] vvals =  GetRangeData(range);
            int cols = 0;
            DoBusyComAction(() =>
            {
                cols = range.Columns.Count;
            });
            var lb0 = vvals.GetLowerBound(0);
            var lb1 = vvals.GetLowerBound(1);
            for (int x = 0; x < cols; x++)
            {
                object o = vvals[lb0, x + lb1];
                if (o == null)
                    o = ThisAddIn.ColRef(x+ lb1);
                string colName = o.ToString().Trim();
                if (range.Rows.Count > 1)
                    columns.Add(new Pair<string, Type>(colName, GetDataType(x, 1, vvals)));
                else
                {
                    allObject = false;
                    columns.Add(new Pair<string, Type>(colName, typeof(object)));
                }
            }
            if (!allObject)
                for (int x = 0; x < cols; x++)
                {
                    Pair<string, Type> pair = columns[x];
                    if (pair.Right == typeof(object))
                        pair.Right = GetDataType(x, 0, vvals);
                }


            // Makes names unique by appending 1, 2, ... on a clash, for example two "Name" headers
            // give "Name" and "Name1". Contains ignores case, so a header "row" clashes with the
            // generated "Row" column and becomes "row1".
            foreach (Pair<string, Type> pair in columns)
            {
                string colName = pair.Left;
                int colno = 1;
                while (true)
                {
                    if (!dt.Columns.Contains(colName))
                        break;
                    colName = pair.Left + colno.ToString();
                    colno++;
                }
                dt.Columns.Add(colName, pair.Right);
            }
            // The Default geometry type finds the columns by name. Any other type hands the table
            // to ColumnSpecs, and a failed setup aborts the load.
            if (layer.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default)
                SetGeoColumns(dt);
            else if (!layer.ColumnSpecs.Setup(dt))
                throw new Exception("Unable to extract geometry: " + layer.ColumnSpecs.ErrorMessage);

            // One buffer is reused for every row. Rows.Add copies its values into a new DataRow,
            // so the next sheet row can overwrite it.
            object[] itemArray = new object[dt.Columns.Count];
            // Wraps the buffer so the layer's load filter script can judge each row before it is
            // added.
            Layer.ArrayWrapper aw = new Layer.ArrayWrapper(dt) { Array = itemArray, Script = layer.LoadFilterScript };
            dt.BeginLoadData();

            //Excel provides a range of source data to us.  This range is a system.array.  We index directly into the Array.  
            int dimensionLength = vvals.GetLength(1);
            int startRow = vvals.GetLowerBound(0);
            int dimension0Length = vvals.GetLength(0);
            int vvalsLBnd1 = vvals.GetLowerBound(1);
            int row0 = 1;
            // Starts at array row 1 to skip the header. Column 1 gets the Excel row, so with
            // _TopRow 1 the first data row stores 2.
            for (int rowIndex = row0; rowIndex < dimension0Length; rowIndex+=1)
            {
                itemArray[1] = _TopRow + rowIndex;
                for (int colIndex = 0; colIndex < dimensionLength; colIndex+=1)
                {
                    object cellVal = vvals[rowIndex + startRow,colIndex + vvalsLBnd1];
                    if (cellVal == null || string.IsNullOrWhiteSpace(cellVal.ToString()))
                        cellVal = DBNull.Value;
                    try
                    {
                        // Converts each cell to its column's type. Strings in double columns have
                        // their spaces removed before NumberFormatter parses them, so "1 234.5"
                        // becomes "1234.5". In DateTime columns, strings are parsed, doubles are
                        // read as OLE Automation dates, DateTime values are kept, and anything
                        // else becomes DateTime.MinValue.
                        if (dt.Columns[colIndex + 2].DataType == typeof(double) && cellVal != DBNull.Value)
                        {
                            if (cellVal.GetType() == typeof(string))
                                itemArray[colIndex + 2] = NumberFormatter.StringToDouble((cellVal as string).Replace(" ", ""));
                            else
                                itemArray[colIndex + 2] = Convert.ToDouble(cellVal);
                        }
                        else if (dt.Columns[colIndex + 2].DataType == typeof(DateTime) && cellVal != DBNull.Value)
                        {
                            if (cellVal.GetType() == typeof(string))
                            {
                                DateTime date;
                                if (DateTime.TryParse(cellVal.ToString(), out date))
                                    itemArray[colIndex + 2] = date;
                                else
                                    itemArray[colIndex + 2] = DateTime.MinValue;
                            }
                            else if (cellVal.GetType() == typeof(double))
                                itemArray[colIndex + 2] = DateTime.FromOADate(Convert.ToDouble(cellVal));
                            else if (cellVal.GetType() == typeof(DateTime))
                                itemArray[colIndex + 2] = cellVal;
                            else
                                itemArray[colIndex + 2] = DateTime.MinValue;
                        }
                        else
                            itemArray[colIndex + 2] = cellVal;
                    }
                    catch (Exception ex)
                    {
                        // A conversion failure records an error and loading continues, so only the
                        // last such error survives. The row and column numbers are one-based
                        // within the range, with the header counted as row 1.
                        _Error = new SpatialVUException(string.Format("Value in Row: {0}, Column: {1} : '{2}' is invalid for a number. You may need to force the excel values to be strings", rowIndex + 1, colIndex + 1, cellVal));
                    }
                }
                if (aw.EvaluateBool()) // true or null = no filter
                    dt.Rows.Add(itemArray);
            }
            dt.EndLoadData();
            // Geometry is built only after all rows are loaded. Any failure aborts the whole load
            // and reports the failing row's Excel row number.
            int row = 0;
            try
            {
                int rows = dt.Rows.Count;
                if (layer.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Default)
                {
                    row = 0;
                    for (; row < rows; row++)
                        ExtractGeometry(dt.Rows[row]);
                }
                else
                {
                    row = 0;
                    for (; row < rows; row++)
                    {
                        DataRow dr = dt.Rows[row];
                        dr[0] = layer.ColumnSpecs.ExtractGeometry(dr);
                    }
                }

                // Commits the built geometries so they do not count as pending row changes.
                dt.AcceptChanges();
            }
            catch (Exception ex)
            {
                throw new SpatialVUException($"Unable to extract geometry for row: {dt.Rows[row][1]} in worksheet {_SheetName}: {ex.Message}", ex);
            }

            // Locks the row-number column so the table-to-sheet mapping cannot be edited. The
            // handlers unlock it only while they renumber rows. They are attached only after the
            // table is filled, so loading never writes back to the sheet.
            dt.Columns["row"].ReadOnly = true;
            dt.RowChanged += Dt_RowChanged;
            dt.RowDeleting += Dt_RowDeleting;
            return dt;
        }

        /// <summary>
        /// Deletes the whole Excel row behind the deleted DataRow. Later DataRows are then
        /// renumbered down by one to match the rows Excel shifted up, so deleting row 5 turns row 6
        /// into 5. Renumbering starts after the deleted row's position, so it relies on table order
        /// following sheet row order.
        /// </summary>
        private void Dt_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            if (!dataTableChangeDetection)
                return;
            DataTable dt = sender as DataTable;
            try
            {
                _SheetChangeEnabled = false;
                int excelRow = Convert.ToInt32(e.Row["row"]);
                // Excel rows shift after the delete, so the visible-row set is dropped and rebuilt
                // on next use.
                visibleIndicators = null; // will reset when required
                _WorkSheet.Rows[excelRow].EntireRow.Delete();
                // Renumbering the rows must not re-enter Dt_RowChanged and write to the sheet. The
                // flags and the read-only lock are restored in finally, even when the delete
                // fails.
                dataTableChangeDetection = false;
                dt.Columns["row"].ReadOnly = false;
                for (int i = e.Row.Table.Rows.IndexOf(e.Row) + 1; i < e.Row.Table.Rows.Count; i++)
                {
                    DataRow dr = e.Row.Table.Rows[i];
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Deleted)
                    {
                        dr["row"] = Convert.ToInt32(dr["row"]) - 1;

                    }
                }
            }
            finally
            {
                dt.Columns["row"].ReadOnly = true;
                dataTableChangeDetection = true;
                _SheetChangeEnabled = true;
            }
        }

        /// <summary>
        /// Writes the row's geometry back into its text columns, but only while the layer is
        /// displayed. With a Geometry column, the text is cut into chunks of at least 32000
        /// characters. Each chunk is extended to the next space so no number is split, and unused
        /// continuation columns are set to DBNull. Without one, the X, Y and Z columns receive the
        /// point's coordinates, or DBNull for a null geometry.
        /// </summary>
        private void ReplicateGeometryText(DataRow dr)
        {
            if(layer.Display)
            { 
                Geometry geom = dr[0] as Geometry;
                // the geom col replicates the geometry as text
                if (geoCol >= 0)
                {
                    string txt;
                    if (geom == null)
                        txt = "";
                    else
                        txt = geom.ToString();
                    int pos = 0;
                    for (int i = 0; i < 1 + extraGeoColCount; i++)
                    {
                        if (pos < txt.Length)
                        {
                            // Tracing 40000 characters: the first chunk grows from 32000 to the
                            // next space, say position 32005. The second chunk then starts on that
                            // space, so ExtractGeometry, which appends later chunks untrimmed,
                            // rejoins the text with its separator.
                            int len = Math.Min(geoColSizeLimit, txt.Length - pos);
                            bool neg = false;
                            if (txt[pos] == '-')
                                neg = true;
                            while (len + pos < txt.Length && txt[pos + len] != ' ')
                                len++;
                            // A chunk that begins with '-' is written with a leading space added.
                            if(neg)
                                dr[i + geoCol] = " "+ txt.Substring(pos, len);
                            else
                                dr[i + geoCol] = txt.Substring(pos, len);
                            pos += len;
                        }
                        else
                            dr[i + geoCol] = DBNull.Value;
                    }
                }
                else
                {
                    if (xCol >= 0)
                    {
                        if (geom == null || geom.IsNull)
                            dr[xCol] = DBNull.Value;
                        else
                            dr[xCol] = geom.X;
                    }
                    if (yCol >= 0)
                    {
                        if (geom == null || geom.IsNull)
                            dr[yCol] = DBNull.Value;
                        else
                            dr[yCol] = geom.Y;
                    }
                    if (zCol >= 0)
                    {
                        if (geom == null || geom.IsNull)
                            dr[zCol] = DBNull.Value;
                        else
                            dr[zCol] = geom.Z;
                    }
                } // geoCol < 0
            }
        }
        /// <summary>
        /// Copies the sheet-backed columns, skipping the two generated ones, into an array as wide
        /// as the range. DBNull becomes "" so the matching cells are cleared.
        /// </summary>
        object[] CopyDataRow(DataRow dr)
        {
            object[] rslt = new object[dr.Table.Columns.Count - 2];
            for (int i = 2; i < dr.Table.Columns.Count; i++)
                rslt[i-2] = (dr[i] == DBNull.Value ? "" : dr[i]);
            return rslt;
        }
        /// <summary>
        /// Respond to markings of a row as dirty by updating the excel worksheet
        /// </summary>
        private void Dt_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            DataTable dt = sender as DataTable;
            if (!dt.RespondToEvents())
                return;
            if (!dataTableChangeDetection)
                return;
            try
            {
                if (e.Row.RowState == DataRowState.Deleted || e.Row.RowState == DataRowState.Detached)
                    return;

                // Stops the sheet-change handler from re-reading the cells this handler writes.
                _SheetChangeEnabled = false;
                int Row;
                try
                {
                    dataTableChangeDetection = false;
                    ReplicateGeometryText(e.Row);
                    if (e.Action == DataRowAction.Add)
                    {
                        // Note that when another provider loaded the table, Row is already set to its new value
                        Row = _TopRow + dt.Rows.Count;
                        visibleIndicators = null; // will reset when required
                        dt.Columns["row"].ReadOnly = false;
                        e.Row["Row"] = Row;   // replace Row so that it agrees with the real row
                        _BottomRow = _TopRow + dt.Rows.Count;
                        _SecondCellName = LastColumn + _BottomRow.ToString();
                    }
                    else
                        Row = Convert.ToInt32(e.Row["row"]);
                }
                finally
                {
                    // The lock is restored only when the Add branch removed it.
                    if (!dt.Columns["row"].ReadOnly)
                        dt.Columns["row"].ReadOnly = true;
                    dataTableChangeDetection = true;
                }
                object[] vals = CopyDataRow(e.Row);
                // Writes exactly one sheet row, from the first to the last loaded column, at the
                // row's stored Excel row number.
                Range rng = _WorkSheet.Range[_FirstColumn + Row.ToString(), _LastColumn + Row.ToString()];
                rng.Value2 = vals;
            }
            finally
            {
                _SheetChangeEnabled = true;
            }
        }

        /// <summary>
        /// Matches the sheet name ignoring case. A missing sheet throws, naming the workbook's
        /// path.
        /// </summary>
        Worksheet GetWorksheet()
        {
            foreach (Worksheet ws in _WorkBook.Sheets)
            {
                if (string.Compare(ws.Name, _SheetName, true) == 0)
                    return ws;
            }
            throw new System.Exception(string.Format("Layer references non existant worksheet {0} in workbook {1}", _SheetName, _WorkBook.Path));
        }

        /// <summary>
        /// Sets the layer's dimension and projection from a sample of at most maxRows data rows. It
        /// loads maxRows+1 sheet rows because that count includes the header. Any exception is
        /// swallowed, and Dimension then keeps whatever value it had reached, -1 at first. An
        /// existing table is reused without reloading.
        /// </summary>
        public void SetLayerDimensionAndProjection(int maxRows)
        {
            try
            {
                layer.Dimension = -1;
                DataTable load = layer.Data as DataTable;
                if (load == null)
                    load = LoadIntoDataTable(maxRows+1);
                if (load == null)
                    return;

                // The first row holding a Geometry object decides the dimension, including empty
                // geometries created for blank cells. A TinZ counts as 3.
                for (int i = 0; i < Math.Min(maxRows, load.Rows.Count); i++)
                {
                    Geometry geom = load.Rows[i][0] as Geometry;
                    if (geom != null)
                    {
                        if (geom is TinZ)
                        {
                            layer.Dimension = 3;
                        }
                        else
                            layer.Dimension = geom.Dimension;
                        break;
                    }
                }
                // Chooses the lat/long projection only when the X column is named "long" or
                // "longitude" (ignoring case). Otherwise, including when no X column exists, the
                // engine's projection is used.
                string col = "X";
                if (xCol != -1)
                {
                    col = load.Columns[xCol].ColumnName;
                }
                else
                {
                    if (layer.ColumnSpecs.GeoType == GeoColumnSpecs.GeoTypeEnum.Point)
                        col = layer.ColumnSpecs.PointXColumn;
                }

                if (string.Compare(col, "long", true) == 0 ||
                            string.Compare(col, "longitude", true) == 0)
                    layer.ProjectionWKT = CoordinateTransformation.LatLongWKT;
                else
                    layer.ProjectionWKT = layer.Engine.ProjectionWKT;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Flattens an array of any rank by concatenating each element's string form.
        /// </summary>
        private string MakeString(Array arr)
        {
            if (arr == null)
                return "null";
            StringBuilder sb = new StringBuilder();
            foreach (object obj in arr)
            {
                sb.Append(MakeString(obj));
            }
            return sb.ToString();
        }
        private string MakeString(object[] arr)
        {
            if (arr == null)
                return "null";
            StringBuilder sb = new StringBuilder();
            foreach (object obj in arr)
            {
                sb.Append(MakeString(obj));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Recursively flattens nested arrays into one string. Null becomes "null", and a ToString
        /// that throws becomes "??".
        /// </summary>
        private static string MakeString(object obj)
        {
            if (obj == null)
                return "null";
            string s;
            if (obj is object[])
            {
                object[] arr = obj as object[];
                StringBuilder sb = new StringBuilder();
                foreach (object o in arr)
                {
                    sb.Append(MakeString(o));
                }
                return sb.ToString();
            }
            else if (obj is Array)
            {
                Array arr = obj as Array;
                StringBuilder sb = new StringBuilder();
                foreach (object o in arr)
                {
                    sb.Append(MakeString(o));
                }
                return sb.ToString();
            }
            else
            {
                s = "?";
                try
                {
                    s = obj.ToString();
                }
                catch
                {
                    s = "??";
                }
            }
            return s;
        }

        /// <summary>
        /// Concatenates the AutoFilter mode, every filter's On flag and each active filter's
        /// criteria and operator, followed by the sort header, case and orientation and each sort
        /// field's settings. Equal strings mean no detected change. A sheet without an AutoFilter
        /// gives "".
        /// </summary>
        public static string FilterSignature(Worksheet ws)
        {
            StringBuilder sb = new StringBuilder();
            AutoFilter af = ws.AutoFilter;
            if (af != null)
            {
                sb.Append(af.FilterMode.ToString());
                foreach (Filter f in af.Filters)
                {
                    sb.Append(f.On);
                    if (f.On && f.Count > 0)
                    {
                        object crit = f.Criteria1;
                        if (crit is Array)
                        {
                            Array arr = crit as Array;
                            foreach (object obj in arr)
                            {
                                sb.Append(MakeString(obj));
                            }
                        }
                        else
                            sb.Append(MakeString(crit));
                        sb.Append(f.Operator.ToString());
                    }
                }
                Sort srt = af.Sort;
                if (srt != null)
                {
                    sb.Append(srt.Header.ToString());
                    sb.Append(srt.MatchCase.ToString());
                    sb.Append(srt.Orientation.ToString());
                    foreach (SortField field in srt.SortFields)
                    {
                        sb.Append(field.DataOption.ToString());
                        sb.Append(field.Order.ToString());
                        sb.Append(field.Priority.ToString());
                        sb.Append(field.SortOn.ToString());
                        if (field.SortOn != XlSortOn.xlSortOnValues) // this causes hangs inside MS excel
                            sb.Append(field.SortOnValue.ToString());
                    }
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Re-finds the worksheet by name on every call, ignoring case. If the sheet is gone,
        /// _WorkSheet becomes null and this and later calls return false until a reload. On a
        /// changed signature it stores the new one and rebuilds the visible rows. When refresh is
        /// true it also tells the engine to re-filter and redraw.
        /// </summary>
        public bool TestIfFilterChanged(bool refresh)
        {
            if (_WorkSheet == null) // Table not yet loaded
                return false;
            Worksheet newWS = null;
            foreach (Worksheet ws in _WorkBook.Sheets)
            {
                if (string.Compare(_SheetName, ws.Name, true) == 0)
                {
                    newWS = ws;
                    break;
                }
            }
            _WorkSheet = newWS;
            if (_WorkSheet == null) // Table not yet loaded
                return false;

            string newSignature = FilterSignature(_WorkSheet);
            if (newSignature != filterSignature)
            {
                filterSignature = newSignature;
                UpdateVisibleArray();
                if (refresh)
                {
                    layer.Engine.FireFilteredChanged();
                    layer.Engine.RefreshScenes();
                }
                return true; // changed
            }
            return false; // unchanged
        }
        /// <summary>
        /// Ignores the change while table handlers are writing, when the changed sheet has a pivot
        /// table, while saving, without a layer, or for another sheet. This sheet-name comparison
        /// is case-sensitive.
        /// </summary>
        private void Workbook_SheetChange(object Sh, Range changedRange)
        {
            if (!_SheetChangeEnabled)
                return;

            if (!string.IsNullOrWhiteSpace(GetFirstPivotCommand(changedRange.Worksheet)))
                return;
            if (_Saving) // to avoid unwanted recursion
                return;
            if (layer == null)
                return;
            Worksheet ws = Sh as Worksheet;
            var name = ws.Name;
            if (name.CompareTo(_SheetName) != 0) return;
            int row1 = changedRange.Row;
            int row2 = changedRange.Row + changedRange.Rows.Count-1;
            int col1 = changedRange.Column;
            int col2 = changedRange.Column + changedRange.Columns.Count - 1;
            int tlRow = TopRow;
            // Taking the larger of BottomRow and row2 lets edits below the loaded range still pass
            // this test, so newly appended rows are not ignored.
            int brRow = Math.Max(BottomRow, row2);
            int tlCol = ExcelLayerLoader.GetColumnIndex(FirstColumn);
            int brCol = ExcelLayerLoader.GetColumnIndex(LastColumn);
            // Adds 1 because GetColumnIndex is zero-based while Range.Column is one-based. For
            // loaded columns A..F, tlCol is 0 and brCol is 5. An edit in column G (7) fails 5 + 1
            // >= 7 and is ignored.
            if (tlRow > row2 || brRow < row1 || tlCol + 1 > col2 || brCol + 1 < col1)
                return;
            int c1 = col1, c2 = col2, r1 = row1, r2 = row2;

            if (c1 > c2 || r1 > r2)
                return;
            // A span of up to 100 rows is refreshed in place: rows 2..101 give 99 and refresh.
            // Rows 2..102 give 100 and reload the whole range. During a full reload, Excel
            // calculation is switched to manual and restored in finally.
            if (Math.Max(0,r2 - r1) < 100)
            {
                RefreshRange(ref c1,ref c2, ref r1, ref r2);
                Layer.RefreshSource();
                layer.Engine.RefreshScenes();
            }
            else
            {
                XlCalculation savecalc = _WorkBook.Application.Calculation;
                try
                {
                    _WorkBook.Application.Calculation = XlCalculation.xlCalculationManual;
                    layer.Data = LoadIntoDataTable(); // start load a new table and replace the old one
                }
                finally
                {
                    _WorkBook.Application.Calculation = savecalc;
                }
                layer.Engine.RefreshScenes();
            }
        }
        /// <summary>
        /// Scans one column from startRow. Numbers and blanks are counted and skipped, and the
        /// first non-blank non-numeric value ends the scan. Any text that is not a date gives
        /// string; otherwise any number gives double, a parsable date gives DateTime, and an
        /// all-blank column gives string. For example [1.5, "abc"] gives string and ["", 3] gives
        /// double. rowCount is the upper bound + 1, which suits both 0-based and 1-based arrays.
        /// </summary>
        private Type GetDataType(int col, int startRow, object[,] vvals)
        {
            int countNonObj = 0;
            int countObj = 0;
            int countEmpty = 0;
            int countDate = 0;

            int rowCount = vvals.GetUpperBound(0) + 1;
            col = vvals.GetLowerBound(1) + col;
            for (int rr = vvals.GetLowerBound(0) + startRow; rr < rowCount; rr++)
            {
                object val = vvals[rr, col];
                if (val == null || val == DBNull.Value)
                {
                    countEmpty++;
                    continue;
                }
                Type type = val.GetType();
                if (type == typeof(double) || type == typeof(float)
                || type == typeof(int) || type == typeof(long)
                || type == typeof(decimal))
                {
                    countObj++;
                    continue; // same as object non string
                }

                if (val.ToString().Replace(" ", "") == "")
                {
                    countEmpty++;
                    continue;
                }
                string str = val.ToString().Trim();
                DateTime date;
                if (DateTime.TryParse(str, out date))
                {
                    countDate++;
                }
                else
                {
                    countNonObj++;
                }
                break; // we need no more loop
            }
            if (countNonObj > 0)
                return typeof(string);
            if (countObj > 0)
                return typeof(double);
            if (countDate > 0)
                return typeof(DateTime);

            return typeof(string);
        }
        /// <summary>
        /// Fills column 0 from the row's values. From the Geometry column, the chunks are joined
        /// until the first empty continuation, with only the first chunk trimmed. Text beginning
        /// with an upper-case "0X" is read as hex, empty text gives an empty Geometry, and anything
        /// else is read as WKT. From X/Y, a Point is built, or a PointZ when Z also parses. Without
        /// usable columns, column 0 is left untouched.
        /// </summary>
        private void ExtractGeometry(DataRow dr)
        {
            if (geoCol != -1)
            {
                // Extract geometry and calculate bounding box
                object obj = dr[geoCol];
                if (obj == null || obj == DBNull.Value)
                    dr[0] = new Geometry();
                else
                {
                    string txt;
                    if (extraGeoColCount == 0)
                        txt = obj.ToString().Trim();
                    else
                    {
                        StringBuilder sb = new StringBuilder(obj.ToString().Trim());
                        for (int i = 0; i < extraGeoColCount; i++)
                        {
                            object o = dr[geoCol + 1 + i];
                            if (o == null || o == DBNull.Value)
                                break;
                            sb.Append(o.ToString());

                        }
                        txt = sb.ToString();
                    }
                    if (txt.StartsWith("0X"))
                    {
                        dr[0] = Geometry.FromHex(txt);
                    }
                    else
                    {
                        if (txt == "")
                            dr[0] = new Geometry();
                        else
                            dr[0] = Geometry.FromWKT(txt);
                    }
                }
            }
            else if (xCol != -1 && yCol != -1)
            {
                double x = 0, y = 0;
                bool gotX = false, gotY = false;
                // Doubles are used directly. Other values are parsed by NumberFormatter after
                // removing spaces, and a missing or unparsable X or Y yields an empty Geometry.
                object o = dr[xCol];
                if (o != null && o != DBNull.Value)
                {
                    if (o.GetType() == typeof(double))
                    {
                        x = (double)o;
                        gotX = true;
                    }
                    else
                    {
                        gotX = NumberFormatter.TryParse(o.ToString().Replace(" ", ""), out x);
                    }
                }
                o = dr[yCol];
                if (o != null && o != DBNull.Value)
                {
                    if (o.GetType() == typeof(double))
                    {
                        y = (double)o;
                        gotY = true;
                    }
                    else
                        gotY = NumberFormatter.TryParse(o.ToString().Replace(" ", ""), out y);
                }
                if (zCol == -1)
                {
                    if (gotX && gotY)
                        dr[0] = new Point(new SPoint2D(x, y));
                    else
                        dr[0] = new Geometry();
                }
                else
                {
                    double z = 0;
                    bool gotZ = false;
                    o = dr[zCol];
                    if (o != null && o != DBNull.Value)
                    {
                        if (o.GetType() == typeof(double))
                        {
                            z = (double)o;
                            gotZ = true;
                        }
                        else
                            gotZ = NumberFormatter.TryParse(o.ToString().Replace(" ", ""), out z);
                    }
                    // An unparsable Z still yields a 2-D Point from X and Y.
                    if (gotX && gotY && gotZ)
                        dr[0] = new PointZ(new SPoint3D(x, y, z));
                    else if (gotX && gotY)
                        dr[0] = new Point(new SPoint2D(x, y));
                    else
                        dr[0] = new Geometry();
                }
            }
        }

        public bool HasvalidDefaultGeoColumns()
        {
            // True when name-based detection found a Geometry column, or both an X and a Y column.
            return geoCol != -1 || (xCol != -1 && yCol != -1);
        }

        /// <summary>
        /// Finds geometry columns by name in table order. A "Geometry" column (ignoring case)
        /// claims the run of consecutive Geometry_1, Geometry_2... after it, so Geometry,
        /// Geometry_1, Geometry_2, Name gives extraGeoColCount 2. A later Geometry column replaces
        /// an earlier one. The first column matching each X, Y or Z test wins.
        /// </summary>
        private void SetGeoColumns(DataTable dt)
        {
            geoCol = -1;
            xCol = -1;
            yCol = -1;
            zCol = -1;
            extraGeoColCount = 0;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (string.Compare(dt.Columns[i].ColumnName, "Geometry", true) == 0)
                {
                    geoCol = i;
                    extraGeoColCount = 0;
                    for (; extraGeoColCount < dt.Columns.Count - i - 1; extraGeoColCount++)
                    {
                        if (string.Compare(dt.Columns[i + 1 + extraGeoColCount].ColumnName, "Geometry_" + (extraGeoColCount + 1).ToString(), true) != 0)
                            break;
                    }
                    continue;
                }
                if (GeoColumnSpecs.IsXColumnName(dt.Columns[i].ColumnName))
                {
                    if (xCol == -1)
                        xCol = i;
                    continue;
                }
                if (GeoColumnSpecs.IsYColumnName(dt.Columns[i].ColumnName))
                {
                    if (yCol == -1)
                        yCol = i;
                    continue;
                }
                if (GeoColumnSpecs.IsZColumnName(dt.Columns[i].ColumnName))
                {
                    if (zCol == -1)
                        zCol = i;
                    continue;
                }
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Keeps table writes during the load from reaching the sheet, and records any failure in
        /// Error instead of throwing. A successful load clears Error.
        /// </summary>
        public void Load()
        {
            try
            {
                dataTableChangeDetection = false;
                LoadExcelRangeIntoData(-1);
                _Error = null;
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
            finally
            {
                dataTableChangeDetection = true;
            }
        }
        /// <summary>
        /// Reuses one control across calls and rebinds it to this loader each time.
        /// </summary>
        public Control UIControl(bool editCommandText)
        {
            if (_UIControl == null)
                _UIControl = new ExcelLayerLoaderUICtl(this);
            else
                _UIControl.Loader = this;
            return _UIControl;
        }
        public bool UIValidate()
        {
            if (_UIControl != null)
                return _UIControl.Validate();
            return true;
        }
        public bool UISave()
        {
            if (_UIControl != null)
                return _UIControl.Save();
            return true;
        }
        public string UIConnectionString
        {
            get { return _UIControl.ConnectionString; }
            set
            {
                if (_UIControl != null)
                {
                    _UIControl.ConnectionString = value;
                }
            }
        }
        public string UICommandText
        {
            get { return _UIControl.CommandText; }
            set { _UIControl.CommandText = value; }
        }
        public void ClearErrors()
        {
            _Error = null;
        }
        /// <summary>
        /// Returns an empty copy of the loaded table's columns when one exists. Otherwise it builds
        /// the same header-named, typed columns as LoadIntoDataTable from a sample of up to 1000
        /// rows, without rows, geometry detection, event hooks or busy retries. The sheet, the cell
        /// names, _TopRow, _BottomRow and the filter signature are updated as a side effect and
        /// stay changed.
        /// </summary>
        public object LoadSchema()
        {
            DataTable dt = layer.Data as DataTable;
            if(dt != null)
                return dt.Clone();
            _Error = null;
            dt = new DataTable();
            dt.Columns.Add("ActualGeometry", typeof(Geometry));
            dt.Columns.Add("Row", typeof(int));
            layer.SetTableLayer(dt); // avoids infinite looping when this is a table layer
            ParseParameters();
            // First of all ensure that we are loading from the same excel workbook that the user is currently working with.
            if (_WorkBook == null)
                _WorkBook = ThisAddIn.ExcelApplication.ActiveWorkbook;
            if (_WorkBook == null)
                throw new System.Exception("There is no active workbook");
            //// Then find the correct worksheet.
            Worksheet ws = GetWorksheet();
            _WorkSheet = ws;
            filterSignature = FilterSignature(_WorkSheet);
            // if the top or bottom cell names do not contain a row no, complete them with 1 and usedrange.Rows.Count.ToString() respectively
            if (_FirstCellName.Length > 0 && !char.IsDigit(_FirstCellName[_FirstCellName.Length - 1]))
                _FirstCellName = _FirstCellName + "1";
            if (_SecondCellName.Length > 0 && !char.IsDigit(_SecondCellName[_SecondCellName.Length - 1]))
                _SecondCellName = _SecondCellName + ws.UsedRange.Rows.Count.ToString();
            int maxRows = 1000;
            if(maxRows != -1)
            {
                int rrow=GetRowIndex(_FirstCellName);
                int rrow2,ccol2;
                GetRowCol(_SecondCellName, out rrow2, out ccol2);
                if (rrow2 - rrow + 1 < maxRows)
                    maxRows = rrow2-rrow+1; // load the actual number of rows we have rather than an error value
                rrow2 = rrow + maxRows - 1;
                _SecondCellName = ThisAddIn.ColRef(ccol2+1)+rrow2.ToString();
            }
            //// Then find the correct range
            Range range = ws.Range[_FirstCellName, _SecondCellName];
            _TopRow = range.Row;
            _BottomRow = range.Row + range.Rows.Count;
            int startColumn = range.Column;
            List<object[,]> colVals = new List<object[,]>();
            List<Pair<string, Type>> columns = new List<Pair<string, Type>>();
            bool allObject = true;
            // If there is more than one cell then this is a block of cells.  We will use the first row as the column names.
            object[,] vvals = GetRangeData(range);
            int cols = range.Columns.Count;
            for (int x = 0; x < cols; x++)
            {
                object o = vvals[vvals.GetLowerBound(0), x + vvals.GetLowerBound(1)];
                if (o == null)
                    o = ThisAddIn.ColRef(x + vvals.GetLowerBound(1));
                string colName = o.ToString().Trim();
                if (range.Rows.Count > 1)
                    columns.Add(new Pair<string, Type>(colName, GetDataType(x, 1, vvals)));
                else
                {
                    allObject = false;
                    columns.Add(new Pair<string, Type>(colName, typeof(object)));
                }
            }
            if (!allObject)
                for (int x = 0; x < cols; x++)
                {
                    Pair<string, Type> pair = columns[x];
                    if (pair.Right == typeof(object))
                        pair.Right = GetDataType(x, 0, vvals);
                }


            foreach (Pair<string, Type> pair in columns)
            {
                string colName = pair.Left;
                int colno = 1;
                while (true)
                {
                    if (!dt.Columns.Contains(colName))
                        break;
                    colName = pair.Left + colno.ToString();
                    colno++;
                }
                dt.Columns.Add(colName, pair.Right);
            }
            return dt;
        }
        public bool IsCancellationPending => false;
        public void ClearCacheing()
        {

        }
        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            throw new NotSupportedException();
        }
        public Control GetLoadUIControl(bool editCommandText)
        {
            if (ctl == null)
                ctl = new ExcelLayerLoaderUICtl(this);
            else
                ctl.Loader = this;
            return ctl;
        }

        public Control GetSaveUIControl()
        {
            return null;
        }

        /// <summary>
        /// Writes the table back to the sheet, starting at the first cell's row and column. With no
        /// field list, every sheet-backed column from index 2 is written. With a field list,
        /// columns are found by source field name, and the start column is shifted by the first
        /// field's offset. Errors go to Error, and _Saving blocks sheet-change re-reads meanwhile.
        /// </summary>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            _Error = null;
            _Saving = true;
            try
            {
                DataTable dt = layer.Data as DataTable;
                if (dt == null)
                    return;

                int rst;
                int cst;
                ExcelReference.GetRowCol(_FirstCellName, out rst, out cst);
                if (fields == null)
                {
                    List<int> alist = new List<int>();
                    for (int x = 2; x < dt.Columns.Count; x++)
                        alist.Add(x);
                    ExcelTools.DisplayTable(_WorkSheet, dt, true, rst, cst);
                    ExcelTools.DisplayTableColumns(_WorkSheet, dt, alist, true, rst, cst);
                }
                else
                {
                    List<int> alist = new List<int>();
                    for (int x = 0; x < fields.Count; x++)
                        alist.Add(dt.Columns.IndexOf(fields[x].SourceField));
                    // A first field at table column 5 is range column 3, so the write starts 3
                    // columns to the right. An empty field list fails on alist[0], and the failure
                    // is recorded in Error.
                    cst += alist[0] - 2; // replace columns
                    ExcelTools.DisplayTableColumns(_WorkSheet, dt, alist, true, rst, cst);
                }
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
            _Saving = false;
        }

        /// <summary>
        /// Passes through to the load control, returning "" and ignoring writes when no control has
        /// been created.
        /// </summary>
        public string UILoadCommandText
        {
            get
            {
                if (ctl != null)
                    return ctl.CommandText;
                return "";
            }
            set
            {
                if (ctl != null)
                    ctl.CommandText = value;
            }
        }

        public string UILoadConnectionString
        {
            get
            {
                if (ctl != null)
                    return ctl.ConnectionString;
                return "";
            }
            set
            {
                if (ctl != null)
                    ctl.ConnectionString = value;
            }
        }

        public bool UILoadSave()
        {
            if (ctl != null)
                return ctl.Save();
            return true;
        }
        public bool UILoadValidate()
        {
            return true;
        }

        public bool HasLoadableProjection()
        {
            return true;   // this loader supports projection info in the work sheet
        }

        /// <summary>
        /// dataSourceIndex is a DataTable row position. True means the row's sheet row is visible
        /// under the current AutoFilter.
        /// </summary>
        public bool IsRowFiltered(int dataSourceIndex)
        {
            return IsVisible(dataSourceIndex);
        }

        public void RefreshSource()
        {
            return;
        }

        public string UISaveCommandText { get => ""; set => throw new NotSupportedException(); }
        public string UISaveConnectionString { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public object DataFiltered
        {
            get => layer?.Data as DataTable; // use the current table to pass through filters, for other formats it would be one specific to the loader
            set
            {
            }
        }

        public bool CanBrowseData => true;

        /// <summary>
        /// Lets callers suspend writing table edits back to the sheet, as the loader does itself
        /// during loads and refreshes.
        /// </summary>
        public bool DataTableChangeDetection { get => dataTableChangeDetection; set => dataTableChangeDetection = value; }

        #endregion
    }
}
