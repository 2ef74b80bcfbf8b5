// The point import form's main half, which the first commit lacks (its other half, frmImportPoints.Designer.cs, reads the
// file and the preview grid): the plainest working form from what ucMain's point import reads of it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.Survey.MineModeller
{
    public partial class frmImportPoints : Form
    {
        private IEditContainer _ic;
        /// <summary>
        /// The file that ImportGLData opens and reads lazily through AllPoints. DisposeData closes
        /// it.
        /// </summary>
        private CsvFile _csvFile;
        /// <summary>
        /// The row the point just produced came from. The readers set it before each point is
        /// yielded, and NewGeometry and GetValue read it.
        /// </summary>
        private DataRow currentrow;
        /// <summary>
        /// The row of the point before, kept by Track. It is null for the first point of an
        /// enumeration.
        /// </summary>
        private DataRow previousrow;
        private string fileName;
        /// <summary>
        /// Up to 100 rows read from the file. LoadPreview replaces it with a new table each time,
        /// and PreviewPoints walks its rows.
        /// </summary>
        private DataTable previewTable = new DataTable();
        /// <summary>
        /// Null when no conversion is set. SetTargetProjection builds it and ParsePoint applies it.
        /// </summary>
        private BrireLix.Spatial.SqlServer.CoordinateTransformation transformation;

        private readonly CheckBox chkHasHeader = new CheckBox { Text = "First row holds the column names", Checked = true, AutoSize = true };
        private readonly NumericUpDown RowsToSkip = new NumericUpDown { Maximum = 1000 };
        private readonly ComboBox cmbX = new ComboBox(), cmbY = new ComboBox(), cmbZ = new ComboBox(), cmbString = new ComboBox(), cmbLayer = new ComboBox();
        private readonly NumericUpDown numSymbolSize = new NumericUpDown { DecimalPlaces = 2, Maximum = 1000, Value = 1 };
        private readonly NumericUpDown numCircles = new NumericUpDown { Maximum = 2, Value = 1 };
        private readonly CheckedListBox lstLeft = new CheckedListBox(), lstRight = new CheckedListBox();
        private readonly CheckBox chkLeftBorder = new CheckBox { Text = "Left border", AutoSize = true }, chkRightBorder = new CheckBox { Text = "Right border", AutoSize = true };
        private readonly ucShowProjection ucProjection = new ucShowProjection();
        private readonly DevExpress.XtraGrid.GridControl gridControl1 = new DevExpress.XtraGrid.GridControl();
        private readonly DevExpress.XtraGrid.Views.Grid.GridView gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();

        public frmImportPoints()
        {
            Text = "Import points";
            Size = new System.Drawing.Size(700, 560);
            var table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 4, AutoSize = true };
            void Row(string a, Control ca, string b, Control cb)
            {
                table.Controls.Add(new Label { Text = a, AutoSize = true }); table.Controls.Add(ca);
                table.Controls.Add(new Label { Text = b, AutoSize = true }); table.Controls.Add(cb);
            }
            Row("Rows to skip", RowsToSkip, "", chkHasHeader);
            Row("X column", cmbX, "Y column", cmbY);
            Row("Z column", cmbZ, "String column", cmbString);
            Row("Layer", cmbLayer, "Projection", ucProjection);
            Row("Symbol size", numSymbolSize, "Circles", numCircles);
            Row("Left columns", lstLeft, "Right columns", lstRight);
            Row("", chkLeftBorder, "", chkRightBorder);
            // The X, Y, Z and string columns are pick-only, so their Text is a column name or
            // empty, which ParsePoint and NewGeometry rely on.
            foreach (ComboBox c in new[] { cmbX, cmbY, cmbZ, cmbString })
                c.DropDownStyle = ComboBoxStyle.DropDownList;
            gridControl1.Dock = DockStyle.Fill;
            gridControl1.MainView = gridView1;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var btnOK = new Button { Text = "OK" };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += BtnOK_Click;
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            // The grid is added first, and WinForms docks the last-added controls first, so the
            // filling grid takes what the table and button bar leave.
            Controls.Add(gridControl1);
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // Changing the header flag or the rows to skip rereads the preview, which also clears
            // the chosen columns.
            chkHasHeader.CheckedChanged += (s, e) => LoadPreview();
            RowsToSkip.ValueChanged += (s, e) => LoadPreview();
        }

        public void SetContainer(IEditContainer ic)
        {
            _ic = ic;
        }

        public void SetLayers(IGraphics graphics)
        {
            cmbLayer.Items.Clear();
            for (int i = 0; i < graphics.Layers.Count; i++)
                cmbLayer.Items.Add(graphics.Layers[i].Name);
        }

        /// <summary>Setting the file reads it into the preview grid and offers its columns.</summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; LoadPreview(); }
        }

        /// <summary>The first 100 rows of the file, shown in the grid; the instrument import reads its points from here.</summary>
        private void LoadPreview()
        {
            // Nothing is read until a file name is set, so the handlers wired in the constructor
            // do nothing before then.
            if (string.IsNullOrEmpty(fileName))
                return;
            previewTable = new DataTable();
            using (var csv = new CsvFile { HasHeader = chkHasHeader.Checked, RowsToSkip = (int)RowsToSkip.Value })
            {
                csv.Open(fileName);
                DataRow row;
                // Stops at 100 rows or at the end of the file. Rows are read with the current
                // header flag and skip count.
                while (previewTable.Rows.Count < 100 && (row = csv.Read()) != null)
                {
                    // Columns are copied from the first row's table as object columns, so values
                    // stay as the reader gave them and ParsePoint converts them.
                    if (previewTable.Columns.Count == 0)
                        foreach (DataColumn c in row.Table.Columns)
                            previewTable.Columns.Add(c.ColumnName, typeof(object));
                    previewTable.Rows.Add(row.ItemArray);
                }
            }
            gridControl1.DataSource = previewTable;
            // An empty file leaves no columns, so every list is emptied and no X, Y or Z is
            // chosen.
            var names = new List<string>();
            foreach (DataColumn c in previewTable.Columns)
                names.Add(c.ColumnName);
            foreach (ComboBox c in new[] { cmbX, cmbY, cmbZ })
            {
                c.Items.Clear();
                c.Items.AddRange(names.ToArray());
            }
            cmbString.Items.Clear();
            // The leading empty entry means no string column, for which NewGeometry is always
            // false.
            cmbString.Items.Add(string.Empty);
            cmbString.Items.AddRange(names.ToArray());
            lstLeft.Items.Clear();
            lstRight.Items.Clear();
            lstLeft.Items.AddRange(names.ToArray());
            lstRight.Items.AddRange(names.ToArray());
            // X, Y and Z default to the first three columns.
            if (names.Count >= 3)
            {
                // A file with fewer than three columns leaves these unselected.
                cmbX.SelectedIndex = 0;
                cmbY.SelectedIndex = 1;
                cmbZ.SelectedIndex = 2;
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The layer is the only field checked before closing. A blank one shows a message and
            // keeps the dialog open.
            if (string.IsNullOrEmpty(cmbLayer.Text))
            {
                MessageBox.Show("You must specify the layer to import the points into", _ic?.AppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Reads X, Y and Z from the chosen columns of a row, into the drawing's projection when one is set.</summary>
        private void ParsePoint(DataRow row, out double x, out double y, out double z)
        {
            x = Convert.ToDouble(row[cmbX.Text]);
            y = Convert.ToDouble(row[cmbY.Text]);
            z = string.IsNullOrEmpty(cmbZ.Text) ? 0.0 : Convert.ToDouble(row[cmbZ.Text]);
            if (transformation != null)
            {
                SPoint3D p = transformation.Transform3D(new SPoint3D(x, y, z));
                x = p.X; y = p.Y; z = p.Z;
            }
        }

        /// <summary>The points are transformed from the chosen projection into the drawing's, when both are known.</summary>
        public void SetTargetProjection(string targetWkt)
        {
            // Cleared first, so a call with either projection blank turns any earlier conversion
            // off. For example, a target WKT with no source projection chosen gives untransformed
            // points.
            transformation = null;
            if (!string.IsNullOrEmpty(targetWkt) && !string.IsNullOrEmpty(ucProjection.ProjectionWKT))
                transformation = new BrireLix.Spatial.SqlServer.CoordinateTransformation(ucProjection.ProjectionWKT, targetWkt);
        }

        /// <summary>
        /// Each enumeration reopens the file and reads every row, not just the 100 previewed.
        /// </summary>
        public IEnumerable<SPoint3D> AllPoints { get { return Track(ImportGLData()); } }

        /// <summary>
        /// Walks the preview rows the grid shows, skipping rows its filter hides.
        /// </summary>
        public IEnumerable<SPoint3D> PreviewPoints { get { return Track(ImportGLDataFromGLGrid()); } }

        /// <summary>Keeps the row before the current one, so NewGeometry can compare their string values.</summary>
        private IEnumerable<SPoint3D> Track(IEnumerable<SPoint3D> points)
        {
            // These resets run when enumeration starts, not when AllPoints or PreviewPoints is
            // read, because this is an iterator.
            previousrow = null;
            currentrow = null;
            DataRow last = null;
            foreach (SPoint3D p in points)
            {
                // Set before the point is handed out, while currentrow already holds the new row.
                // For rows r0 and r1, the caller sees previousrow null with r0, then r0 with r1.
                previousrow = last;
                yield return p;
                // Taken after the caller has finished with the point, because the inner reader's
                // next step overwrites currentrow.
                last = currentrow;
            }
        }

        /// <summary>The current point starts a new string when its string column's value differs from the point before.</summary>
        public bool NewGeometry
        {
            get
            {
                // The first point of each enumeration, with previousrow null, never starts a new
                // string.
                if (string.IsNullOrEmpty(cmbString.Text) || previousrow == null)
                    return false;
                // object.Equals compares the cell values, so two equal boxed numbers or two DBNull
                // cells count as the same string.
                return !Equals(previousrow[cmbString.Text], currentrow[cmbString.Text]);
            }
        }

        public object GetValue(string column)
        {
            // Returns null, rather than throwing, when no point has been read yet or the file has
            // no such column.
            return currentrow == null || !currentrow.Table.Columns.Contains(column) ? null : currentrow[column];
        }

        public string Layer { get { return cmbLayer.Text; } }
        public double SymbolSize { get { return (double)numSymbolSize.Value; } }
        public int NumCircles { get { return (int)numCircles.Value; } }
        public bool LeftBorder { get { return chkLeftBorder.Checked; } }
        public bool RightBorder { get { return chkRightBorder.Checked; } }
        public IList<PegPlotTypeParameters.ColumnData> LeftColumns { get { return Columns(lstLeft); } }
        public IList<PegPlotTypeParameters.ColumnData> RightColumns { get { return Columns(lstRight); } }

        /// <summary>
        /// One ColumnData per ticked item, in the list's order, carrying only the column name.
        /// </summary>
        private static IList<PegPlotTypeParameters.ColumnData> Columns(CheckedListBox list)
        {
            var result = new List<PegPlotTypeParameters.ColumnData>();
            foreach (object item in list.CheckedItems)
                result.Add(new PegPlotTypeParameters.ColumnData { Name = item.ToString() });
            return result;
        }

        /// <summary>Closes the file and drops the preview rows.</summary>
        public void DisposeData()
        {
            _csvFile?.Dispose();
            _csvFile = null;
            // Clears the rows but keeps the columns, so the grid stays bound to an empty table.
            previewTable.Clear();
        }
    }
}
