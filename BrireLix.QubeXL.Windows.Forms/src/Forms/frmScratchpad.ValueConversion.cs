/*
 * Connects a DevExpress spreadsheet scratchpad to a Model and converts values passing between
 * spreadsheet cells and outside code. Assigning the Model registers a custom function adapter and
 * reloads any workbook bytes stored on the model, and Save writes the workbook back under the same
 * property key when the form closes. The static maps pair integer codes with spreadsheet error
 * values in both directions. ConvertParameterValue and ConvertCellRange turn cell arguments into
 * plain objects and 1-based arrays, while ToParameterValue and ToCellValue turn returned objects
 * back into cell values. Dropping a tree node that holds a Table fills an array formula over a
 * range sized to that table.
 */
using DevExpress.Spreadsheet;
using DevExpress.Spreadsheet.Functions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BrireLix.QubeXL.Objects;
using BrireLix.Spatial.VU;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmScratchpad : DevExpress.XtraEditors.XtraForm
    {
        public frmScratchpad()
        {
            // The window-state helper is created and given its parent and registry path before
            // InitializeComponent runs.
            persistWindowState = new PersistWindowState();
            persistWindowState.Parent = this;
            persistWindowState.RegistryPath = ResourceStrings.fu(-550137524);
            InitializeComponent();
            spreadsheetFormulaBar1.Expanded = false;
        }

        /// <summary>
        /// Static initializers run in textual order, so this map must stay above errorValueToCode,
        /// whose builder reads it.
        /// </summary>
        static Dictionary<int, CellValue> errorCodeToValue = CreateErrorValueMap();

        static Dictionary<ErrorValueInfo, int> errorValueToCode = CreateErrorCodeMap();

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            Save();
        }

        public Model Model
        {
            get
            {
                return model;
            }
            set
            {
                // The setter registers a new adapter on each assignment and only loads a document
                // when the model's byte store holds one under the key.
                model = value;
                spreadsheetControl1.Document.CustomFunctions.Add(new CustomFunctionAdapter(Model));
                byte[] bytes;
                if (model.Properties.Bytes.TryGetValue(ResourceStrings.fu(-550137569), out bytes))
                {
                    spreadsheetControl1.LoadDocument(bytes);
                }
            }
        }

        /// <summary>
        /// Returns the first scratchpad in OpenForms order, or null when none is open.
        /// </summary>
        public static frmScratchpad GetActiveForm()
        {
            foreach (object form in System.Windows.Forms.Application.OpenForms)
            {
                var scratchpad = form as frmScratchpad;
                if (scratchpad != null)
                    return scratchpad;
            }
            return null;
        }

        public void Save()
        {
            // With no model, nothing is written; otherwise the workbook is stored as Xlsx bytes
            // under the key that the Model setter reads.
            if (model != null)
                model.Properties.Bytes[ResourceStrings.fu(-550137569)] = spreadsheetControl1.SaveDocument(DevExpress.Spreadsheet.DocumentFormat.Xlsx);
        }

        static Dictionary<int, CellValue> CreateErrorValueMap()
        {
            return new Dictionary<int, CellValue>
            {
                {-2146826281, CellValue.ErrorDivisionByZero },
                {-2146826246, CellValue.ErrorValueNotAvailable },
                {-2146826259, CellValue.ErrorName },
                {-2146826288, CellValue.ErrorNullIntersection },
                {-2146826252, CellValue.ErrorNumber },
                {-2146826265, CellValue.ErrorReference },
                {-2146826273, CellValue.ErrorInvalidValueInFunction }
            };
        }

        static Dictionary<ErrorValueInfo, int> CreateErrorCodeMap()
        {
            var codes = new Dictionary<ErrorValueInfo, int>();
            foreach (KeyValuePair<int, DevExpress.Spreadsheet.CellValue> kvp in errorCodeToValue)
                codes.Add(kvp.Value.ErrorValue, kvp.Key);
            return codes;
        }

        /// <summary>
        /// The type checks run in a fixed order, and any kind that matches none of them becomes
        /// Missing.Value. An error value that is not in the reverse map makes the dictionary lookup
        /// throw.
        /// </summary>
        static object ConvertParameterValue(ParameterValue p)
        {
            if (p.IsNumeric)
                return p.NumericValue;
            if (p.IsBoolean)
                return p.BooleanValue;
            if (p.IsText)
                return p.TextValue;
            if (p.IsError)
                return errorValueToCode[p.ErrorValue];
            if (p.IsRange)
                return ConvertCellRange(p.RangeValue);

            if (p.IsArray)
                return ConvertCellValueArray(p.ArrayValue);

            return System.Reflection.Missing.Value;
        }

        /// <summary>
        /// Builds a 1-based result, so a 2 by 3 input fills indices [1..2, 1..3]. Empty cells
        /// become null, and other cells are stored as the CellValue itself.
        /// </summary>
        static object[,] ConvertCellValueArray(CellValue[,] xls)
        {
            int rows = xls.GetLength(0);
            int cols = xls.GetLength(1);

            object[,] retval = (object[,])Array.CreateInstance(typeof(object), new int[] { rows, cols }, new int[] { 1, 1 });

            for (var row = 0; row < rows; row++)
            {
                for (var col = 0; col < cols; col++)
                {
                    var cv = xls[row, col];
                    if (cv.IsEmpty)
                    {
                        retval[row + 1, col + 1] = null;
                    }
                    else
                    {
                        retval[row + 1, col + 1] = cv;
                    }
                }
            }

            return retval;
        }

        static object[,] ConvertCellRange(CellRange rng)
        {
            int rows = rng.RowCount;
            int cols = rng.ColumnCount;
            // The result has lower bounds of 1 in both dimensions, matching ConvertCellValueArray.
            object[,] retval = (object[,])Array.CreateInstance( typeof(object), new int[] { rows, cols }, new int[] { 1, 1 });

            for (var row = 0; row < rows; row++)
            {
                for (var col = 0; col < cols; col++)
                {
                    // Indexing the range yields a single cell, and its value is converted through
                    // ConvertParameterValue.
                    ParameterValue p = ((CellRange)rng[row, col]).Value;
                    retval[row + 1, col + 1] = ConvertParameterValue(p);
                }
            }

            return retval;
        }

        /// <summary>
        /// Called from excel cell to convert an externally-received value to the internal Excel type.
        /// </summary>
        static ParameterValue ToParameterValue(object value)
        {
            // The array must be two-dimensional. Lower bounds are added back when reading, so for
            // a 1-based input, row 0 of the result reads source index 1.
            if (value is Array)
            {
                Array vvalues = ((Array)value);
                int rows = vvalues.GetLength(0);

                int firstRowOffset = vvalues.GetLowerBound(0);
                int cols = vvalues.GetLength(1);
                int firstColOffset = vvalues.GetLowerBound(1);

                CellValue[,] retval = new CellValue[rows, cols];
                for (var row = 0; row < rows; row++)
                {
                    for (var col = 0; col < cols; col++)
                    {
                        retval[row, col] = ToCellValue(vvalues.GetValue(row + firstRowOffset, col + firstColOffset));
                    }
                }

                // The CellValue[,] result is returned through an implicit conversion to
                // ParameterValue.
                return retval;
            }
            else
            {
                // The dynamic cast lets ToCellValue pick conversions from the runtime type.
                return ToCellValue((dynamic)value);
            }
        }

        static CellValue ToCellValue(dynamic value)
        {
            if ( (object) value == null)
                return CellValue.Empty;

            var geometry = value as BrireLix.Spatial.SqlServer.Geometry;
            // Geometry values reach the cell as their string form.
            if ( geometry != null )
                return geometry.ToString();

            if ( value is int )
            {
                // An int equal to a mapped code becomes that error value; any other int passes
                // through as a number.
                if (errorCodeToValue.ContainsKey(value))
                {
                    return errorCodeToValue[value];
                }
                else
                {
                    return value;
                }
            }

            return value;
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // The Copy effect is always offered, and the cell under the pointer is selected as
            // feedback.
            e.Effect = DragDropEffects.Copy;
            // Drag coordinates are in screen space and must be converted to client space before
            // the hit test.
            var p = spreadsheetControl1.PointToClient(new Point(e.X, e.Y));
            var cell = spreadsheetControl1.GetCellFromPoint(p);

            if ( cell != null  )
                spreadsheetControl1.SelectedCell = cell;
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {

            var p = spreadsheetControl1.PointToClient(new Point(e.X, e.Y));
            var cell = spreadsheetControl1.GetCellFromPoint(p);

            if (cell != null)
            {
                spreadsheetControl1.SelectedCell = cell;
                // Only a TreeListNode whose first column holds a Table produces a formula; any
                // other drop leaves the sheet unchanged apart from the selection.
                var node = e.Data.GetData("TreeListNode",true) as DevExpress.XtraTreeList.Nodes.TreeListNode;
                if ( node != null )
                {
                    var table = node.GetValue(0) as BrireLix.QubeXL.Objects.Table;
                    if (table != null)
                    {
                        // FromLTRB takes inclusive bounds, so the range spans Columns.Count
                        // columns and RowCount + 1 rows. For example, a drop on B2 of a table with
                        // 3 columns and 10 rows covers B2:D12.
                        spreadsheetControl1.ActiveWorksheet.Range.FromLTRB(cell.ColumnIndex,
                                                           cell.RowIndex,
                                                           cell.ColumnIndex + table.Columns.Count - 1, 
                                                           cell.RowIndex + (int)table.RowCount).ArrayFormula =  $"_tbl(\"" + table.FullName() + "\")";


                    }
                }

            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only during explicit disposal, before the base
            // form cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
