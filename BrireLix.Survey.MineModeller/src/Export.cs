/*
 * Writes a DevExpress grid view's rows to disk in two formats, and both export only the rows
 * selected in the view. ExportToExcel asks for a path, then builds an .xls workbook with NPOI from
 * the visible columns, giving each cell a type that follows its value. The parameterless
 * ExportToCsv fills frmExportCsv with column captions, shows it, and passes the choices to the
 * second overload. That overload collects the selected PegRow records and their backsights under
 * unique PegIDs, then writes one CSV line per record through CsvFile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid.Views.Grid;
using NPOI;
using NPOI.HSSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS;
using NPOI.SS.UserModel;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Columns;
using BrireLix.Survey.MineModeller.Forms;
using BrireLix.Spatial;
using static BrireLix.Survey.MineModellerDAL.MineModellerData;
using BrireLix.Spatial.VU;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModeller.Forms;

namespace BrireLix.Survey.MineModeller
{ 
    public static partial class Export 
    {
        /// <summary>
        /// Rows go out in view order, and columns go out in visible order with their captions as
        /// the header row.
        /// </summary>
        public static void ExportToExcel(GridView vw)
        {

            // An .xls sheet holds 65536 rows, so with the header row 65535 is the most data rows
            // that fit; the check counts every view row, not only selected ones.
            if (vw.RowCount > 65535)
            {
                MessageBox.Show("Maximum of 65535 rows exceeded");
                return;
            }
            int i;
            object v;

            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.Title = "Save Report to file";
            dlgSave.Filter = "Excel file (*.xls)|*.xls";

            if (dlgSave.ShowDialog() != DialogResult.OK)
                return;

            // Maps each visible position to the column's absolute index, e.g. a column at
            // VisibleIndex 0 with AbsoluteIndex 3 makes vw.Columns[3] the first output column; the
            // loops below read positions 0 to numVisibleCols-1, so they rely on visible indices
            // running contiguously from zero.
            var indexLookup = new Dictionary<int, int>();
            int numVisibleCols = 0;
            foreach (GridColumn c in vw.Columns)
            {
                if(c.VisibleIndex>=0)
                {
                    indexLookup.Add(c.VisibleIndex, c.AbsoluteIndex);
                    numVisibleCols++;
                }
            }

            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Report");

            string[] fields = new string[numVisibleCols];

            sheet.CreateRow(0);
            for (int j = 0; j < numVisibleCols; j++)
            {
                fields[j] = vw.Columns[indexLookup[j]].Caption;
                sheet.GetRow(0).CreateCell(j).SetCellValue(fields[j]);
            }

            //create date style
            ICellStyle dateStyle = book.CreateCellStyle();
            // One style is shared by every date cell; without a date format the cell would show
            // Excel's raw serial number.
            dateStyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("m/d/yy h:mm");

            // The file is created before any data row is built and is closed when this block ends,
            // after book.Write.
            using(var fs=File.Create(dlgSave.FileName))
            { 
            // Row 0 holds the captions, so data starts at 1 and the counter advances only for
            // selected rows, leaving no gaps in the sheet.
            int row = 1;
            for (int j = 0; j < vw.RowCount; j++)
            {
                if (!vw.IsRowSelected(j))
                    continue;

                IRow xlrow = sheet.CreateRow(row);
                row++;

                for (i = 0; i < numVisibleCols; i++)
                {
                    v = (object)vw.GetRowCellValue(j, vw.Columns[indexLookup[i]]);

                    // Null and DBNull still get an empty cell, so each row has one cell per
                    // visible column.
                    if (v != null && v != DBNull.Value)
                    {
                        // Only values whose runtime type is double become numeric cells; int,
                        // decimal and other types reach the ToString branch and are stored as
                        // text.
                        if (typeof(double).IsAssignableFrom(v.GetType()))
                            xlrow.CreateCell(i).SetCellValue(Convert.ToDouble(v));
                        else if (typeof(DateTime).IsAssignableFrom(v.GetType()))
                        { 
                            ICell dtCell=xlrow.CreateCell(i);
                            dtCell.SetCellValue(Convert.ToDateTime(v));
                            dtCell.CellStyle = dateStyle;
                        }
                        else if (typeof(bool).IsAssignableFrom(v.GetType()))
                            xlrow.CreateCell(i).SetCellValue(Convert.ToBoolean(v));
                        else 
                            xlrow.CreateCell(i).SetCellValue(v.ToString());
                     }
                    else
                        xlrow.CreateCell(i);
                    
                }
            }
            book.Write(fs, false);
            }
        }

        /// <summary>
        /// Every column caption is offered, and visible columns start as chosen, sorted by
        /// on-screen position; the dialog's zeros and backsights settings are not read here, and
        /// false and 0 are passed instead.
        /// </summary>
        public static void ExportToCsv(GridView vw)
        {
            using (frmExportCsv dlg = new frmExportCsv())
            {
            List<GridColumn> chosen = new List<GridColumn>();
            List<string> allowedColumns = new List<string>();
            foreach (GridColumn c in vw.Columns)
            {
                allowedColumns.Add(c.Caption);

                if (c.Visible)
                    chosen.Add(c);

            }

            chosen.Sort((a, b) => { return a.VisibleIndex.CompareTo(b.VisibleIndex); });

            dlg.AllowedColumns = allowedColumns;
            dlg.ChosenColumns = chosen.Select((c) => { return c.Caption; });

            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            ExportToCsv(vw, dlg.ChosenColumns, dlg.Headers, dlg.Delimeter, dlg.FileName, false, 0, null);
            }
        }

        /// <summary>
        /// Each chosen caption resolves to the first column with that caption, and value i of each
        /// line comes from column idxs[i], so idxs must line up one-to-one with chosen; any
        /// exception while writing is shown in a message box rather than thrown.
        /// </summary>
        public static void ExportToCsv(GridView vw, IEnumerable<string> chosenColumns, bool headers, string delimeter, string fileName,bool outPutZerosIfMissing,int numBacksights,IEditContainer container=null)
        {
            
            var chosen = chosenColumns.ToList();

            var idxs = new List<int>();
            foreach (var s in chosen)
            {
                foreach (GridColumn c in vw.Columns)
                {
                    if (c.Caption == s)
                    { 
                        idxs.Add(c.AbsoluteIndex); 
                        break;
                    }
                }
            }

        
            try
            {
               
                using (var f = new CsvFile())
                {

                    // Maps the dialog's delimiter text to the character written; "tab" becomes \t
                    // and any other value keeps the comma default.
                    string csvdelim = ",";

                    switch (delimeter)
                    {

                        case ",":
                            csvdelim = ","; break;
                       case ";":
                            csvdelim = ";"; break;
                        case "|":
                            csvdelim = "|"; break;
                        case "tab":
                            csvdelim = "\t"; break;
                      
                    }

                    f.Delimeter = csvdelim;

                    f.HasHeader = headers;

                    f.Create(fileName, chosenColumns.ToArray());

                    // Keyed by PegID so a peg that is both selected and a backsight of another
                    // selected peg is written once; the first PegRow seen for an ID is kept.
                    var allPegs = new Dictionary<string, PegRow>();
                    for (int i = 0; i < vw.RowCount; i++)
                    {
                        if (vw.IsRowSelected(i))
                        {
                            var peg = vw.GetDataRow(i) as PegRow;

                            if (allPegs.ContainsKey(peg.PegID) == false)
                                allPegs[peg.PegID] = peg;

                           
                            foreach(var backsight in GetBacksights(peg,numBacksights))
                            { 
                                if(allPegs.ContainsKey(backsight.PegID)==false)
                                    allPegs[backsight.PegID]=backsight;
                            }
                        }
                    }


                    foreach (var peg in allPegs.Values)
                    {
                        for (int i = 0; i < chosen.Count; i++)
                        {
                           
                            // DataColumnCollection returns null for a name not in the table, which
                            // marks a grid column with no backing table column.
                            var col = peg.Table.Columns[vw.Columns[idxs[i]].FieldName];

                            if (col != null)
                            {
                                // With the option on, DBNull in a decimal, double, float or int
                                // column is written as the text "0"; other types and non-null
                                // values pass through unchanged.
                                if (outPutZerosIfMissing && (col.DataType == typeof(decimal) || col.DataType == typeof(double) || col.DataType == typeof(float) || col.DataType == typeof(int)))
                                {
                                    object v = peg[col];
                                    if (v == DBNull.Value)
                                        v = "0";
                                    f.CurrentRow[i] = v;
                                }
                                else
                                {
                                    f.CurrentRow[i] = peg[col];
                                }
                            }
                            // not a column in the table
                            else
                            {
                                // The value is read from the view using the row's position in its
                                // own DataTable, and null becomes an empty string.
                                var val = vw.GetListSourceRowCellValue(peg.Table.Rows.IndexOf(peg),vw.Columns[idxs[i]]);
                                f.CurrentRow[i] = (val == null ? string.Empty : val);
                            }

                        }
                        f.Write();
                    }

                    f.Close();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error exporting: " + ex.Message);
              
            }
        }
    }
}
