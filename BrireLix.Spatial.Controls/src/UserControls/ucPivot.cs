/*
 * Hosts a pivot grid over a layer's table or any other data source, with the chart bound to the
 * grid itself so it draws from the pivot's summaries. Callers set Layer or Data first; that binds
 * the grid, rebuilds its fields and keeps a DataTable reference used to map drill-down rows back
 * to source records. Added columns are unbound fields whose per-row values come from the
 * CustomUnboundFieldData handler, either a constant 1 for counts or a compiled expression cached
 * on the field. Layouts round-trip as one XML string holding the added fields, the grid's own
 * layout and the cell selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraCharts;
using DevExpress.Utils;
using DevExpress.Data;
using System.Xml;

namespace BrireLix.Spatial.Controls.UserControls
{
    public partial class ucPivot : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Formula text that marks a count column, matched case-insensitively, so "&lt;COUNT&gt;"
        /// also counts.
        /// </summary>
        public const string CountFieldName = "<Count>";

        public ucPivot()
        {
            InitializeComponent();
        }

        Layer _Layer;

        /// <summary>
        /// Setting a layer binds its Data to the grid, regenerates the grid fields from that source
        /// and points the chart at the grid; null unbinds both.
        /// </summary>
        public Layer Layer
        {
            set
            {
                _Layer = value;
                this.pvMain.DataSource = _Layer?.Data;
                this.pvMain.RetrieveFields();
                this.chartMain.DataSource = pvMain;
                // Rows are found later by ListSourceRowIndex, so this is null unless the source is
                // a DataTable, and then the selection methods return nothing.
                layerData = _Layer?.Data as DataTable;

            }
            get { return _Layer; }
        }

        public void ShowPrintChartPreview()
        {
            chartMain.ShowRibbonPrintPreview();

        }

        public void ShowPivotPrintPreview()
        {
            pvMain.ShowRibbonPrintPreview();
        }


        public object Data
        {
            set
            {
                // Clears the layer, so computed columns built afterwards are compiled against a
                // null layer.
                _Layer = null;
                this.pvMain.DataSource = value;
                this.pvMain.RetrieveFields();
                this.chartMain.DataSource = pvMain;
                layerData = value as DataTable;
            }
            get { return this.pvMain.DataSource; }
        }

        /// <summary>
        /// Lazily yields the source rows behind every selected cell, then those behind the focused
        /// cell if it was not among them. Example: selected (0,0) and (1,0), focused (2,0) gives
        /// the rows of all three cells. A record that lies under two selected cells, such as a cell
        /// and its total, is yielded twice.
        /// </summary>
        public IEnumerable<DataRow> GetSelected()
        {
            if (layerData == null)
                yield break;

            Point fcell = this.pvMain.Cells.FocusedCell;
            bool included = false;
            foreach (Point p in this.pvMain.Cells.MultiSelection.SelectedCells)
            {
                // Tracks whether the focused cell is already covered so its rows are not added a
                // second time below.
                if (fcell.X == p.X && fcell.Y == p.Y)
                    included = true;
                using (PivotDrillDownDataSource pds = this.pvMain.CreateDrillDownDataSource(p.X, p.Y))
                foreach (PivotDrillDownDataRow row in pds)
                    yield return layerData.Rows[row.ListSourceRowIndex];
            }
            if (!included)
            {
                using (PivotDrillDownDataSource pds = this.pvMain.CreateDrillDownDataSource(fcell.X, fcell.Y))
                foreach (PivotDrillDownDataRow row in pds)
                    yield return layerData.Rows[row.ListSourceRowIndex];
            }
        }

        /// <summary>
        /// Yields the source rows summarised by the focused cell only, or nothing when the data is
        /// not a DataTable.
        /// </summary>
        public IEnumerable<DataRow> GetFocused()
        {
            if (layerData == null)
                yield break;

            Point p = this.pvMain.Cells.FocusedCell;

            using (PivotDrillDownDataSource pds = this.pvMain.CreateDrillDownDataSource(p.X, p.Y))
            foreach (PivotDrillDownDataRow row in pds)
                yield return layerData.Rows[row.ListSourceRowIndex];
        }

        /// <summary>
        /// Adds an unbound field named by caption whose per-row value is computed in
        /// pvMain_CustomUnboundFieldData from the formula stored as UnboundFieldName. It starts in
        /// the filter area, so the user moves it into place.
        /// </summary>
        public void AddColumn(string name, string formula)
        {

            bool isCount = false;
            DataSourceComputedValue csv = new DataSourceComputedValue(_Layer);
            if (string.Compare(formula, CountFieldName, true) != 0)
            {
                csv.Expression = formula;
                if (csv.Compile())
                {
                }
            }
            else
            {
                isCount = true;
            }
            PivotGridField field = new PivotGridField() { Caption = name, Area = PivotArea.FilterArea, UnboundFieldName = formula, UnboundType = isCount ? UnboundColumnType.Integer : UnboundColumnType.Decimal };
            // Counts sum whole 1s, so they show with no decimals; expression results show two.
            if (isCount)
            {
                SetFldFormats(field, "n0", FormatType.Numeric);
            }
            else
            {
                SetFldFormats(field, "n2", FormatType.Numeric);
            }
            pvMain.Fields.Add(field);
        }

        /// <summary>
        /// Applies one format to the value, cell, total and grand-total displays of a field.
        /// </summary>
        private static void SetFldFormats(PivotGridField fld, string format, FormatType type)
        {
            fld.ValueFormat.FormatType = type;
            fld.ValueFormat.FormatString = format;
            fld.TotalCellFormat.FormatType = type;
            fld.TotalCellFormat.FormatString = format;
            fld.GrandTotalCellFormat.FormatType = type;
            fld.GrandTotalCellFormat.FormatString = format;
            fld.CellFormat.FormatType = type;
            fld.CellFormat.FormatString = format;

            fld.TotalValueFormat.FormatType = type;
            fld.TotalValueFormat.FormatString = format;
            fld.GrandTotalCellFormat.FormatType = type;
            fld.GrandTotalCellFormat.FormatString = format;
        }

        /// <summary>
        /// Removes the first field whose caption matches case-insensitively, ignoring bound fields,
        /// so data columns cannot be removed this way; an unknown name does nothing.
        /// </summary>
        public void RemoveColumn(string name)
        {
            PivotGridField field = null;
            foreach (PivotGridField pgf in pvMain.Fields)
            {
                if (pgf.UnboundType != UnboundColumnType.Bound && (string.Compare(name, pgf.Caption, true) == 0))
                {
                    field = pgf;
                    break;
                }
            }

            if (field != null)
                pvMain.Fields.Remove(field);

        }

        /// <summary>
        /// These are raised with the control as sender rather than the inner grid.
        /// </summary>
        public event EventHandler SelectionChanged;
        public event EventHandler CellDoubleClick;
        public event EventHandler FocusedCellChanged;

        private void pvMain_CellSelectionChanged(object sender, EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        private void pvMain_CellDoubleClick(object sender, PivotCellEventArgs e)
        {
            CellDoubleClick?.Invoke(this, e);
        }

        /// <summary>
        /// Reads the XML written by SaveLayoutToString. Added fields are recreated first, then the
        /// grid's layout is applied, then the selection.
        /// </summary>
        public void RestoreLayoutFromString(string st)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.LoadXml(st);

            foreach (XmlNode node in xd.DocumentElement.SelectNodes("fld"))
            {
                PivotGridField field = new PivotGridField();
                field.UnboundFieldName = XmlHelper.Attribute(node, "UnboundFieldName", "");
                // If UnboundType or Area comes back null or empty, Enum.Parse throws and the
                // restore stops partway, with earlier fields already added.
                field.UnboundType = (UnboundColumnType)Enum.Parse(typeof(UnboundColumnType), XmlHelper.Attribute(node, "UnboundType", null));
                field.Caption = XmlHelper.Attribute(node, "Caption", "");
                field.Area = (PivotArea)Enum.Parse(typeof(PivotArea), XmlHelper.Attribute(node, "Area", ""));
                ReadFormat(field.ValueFormat, node.SelectSingleNode("ValueFormat"));
                ReadFormat(field.CellFormat, node.SelectSingleNode("CellFormat"));
                ReadFormat(field.ValueFormat, node.SelectSingleNode("ValueFormat"));
                ReadFormat(field.TotalCellFormat, node.SelectSingleNode("TotalCellFormat"));
                ReadFormat(field.TotalValueFormat, node.SelectSingleNode("TotalValueFormat"));
                pvMain.Fields.Add(field);
            }

            // The grid's layout is stored as escaped text; it is written back into a stream so the
            // grid can read it. A layout the grid rejects is ignored and the rest of the restore
            // goes on.
            XmlNode uuNode = xd.DocumentElement.SelectSingleNode("pvMain");
            if (uuNode != null)
            {
                MemoryStream ms = new MemoryStream();
                StreamWriter sw = new StreamWriter(ms);
                sw.Write(uuNode.InnerText);
                sw.Flush();
                ms.Position = 0;
                try
                {
                    pvMain.RestoreLayoutFromStream(ms);
                }
                catch { }

            }

            XmlNode selNode = xd.DocumentElement.SelectSingleNode("Selection");
            if (selNode != null)
            {
                // Missing attributes give a one-cell selection at 0,0.
                pvMain.Cells.Selection = new Rectangle(XmlHelper.AttributeInt(selNode, "X", 0), XmlHelper.AttributeInt(selNode, "Y", 0), XmlHelper.AttributeInt(selNode, "Width", 1), XmlHelper.AttributeInt(selNode, "Height", 1));
            }

        }

        private void pvMain_FocusedCellChanged(object sender, EventArgs e)
        {
            FocusedCellChanged?.Invoke(this, e);
        }

        private static void WriteFormat(FormatInfo info, string name, XmlWriter xw)
        {
            xw.WriteStartElement(name);
            xw.WriteAttributeString("FormatType", info.FormatType.ToString());
            xw.WriteAttributeString("FormatString", info.FormatString);
            xw.WriteEndElement();
        }

        /// <summary>
        /// Copies a saved format element onto the field's FormatInfo; an unknown or missing
        /// FormatType makes Enum.Parse throw.
        /// </summary>
        private static void ReadFormat(FormatInfo info, XmlNode node)
        {
            info.FormatType = (FormatType)Enum.Parse(typeof(FormatType), XmlHelper.Attribute(node, "FormatType", null));
            info.FormatString = XmlHelper.Attribute(node, "FormatString", "");
        }

        /// <summary>
        /// Builds one XML document with root ucPivot: an fld element per added field with its
        /// formats, a pvMain element with the grid's layout as text, and a Selection element with
        /// the selection rectangle.
        /// </summary>
        public string SaveLayoutToString()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter xw = XmlWriter.Create(sb);

            xw.WriteStartElement("ucPivot");

            // Bound fields are left out because the grid recreates them from the data source.
            foreach (PivotGridField field in pvMain.Fields)
            {
                if (field.UnboundType != UnboundColumnType.Bound)
                {
                    xw.WriteStartElement("fld");
                    xw.WriteAttributeString("UnboundFieldName", field.UnboundFieldName);
                    xw.WriteAttributeString("UnboundType", field.UnboundType.ToString());
                    xw.WriteAttributeString("Caption", field.Caption);
                    xw.WriteAttributeString("Area", field.Area.ToString());
                    WriteFormat(field.ValueFormat, "ValueFormat", xw);
                    WriteFormat(field.CellFormat, "CellFormat", xw);
                    WriteFormat(field.TotalValueFormat, "TotalValueFormat", xw);
                    WriteFormat(field.TotalCellFormat, "TotalCellFormat", xw);
                    xw.WriteEndElement();
                }
            }

            MemoryStream ms = new MemoryStream();
            pvMain.SaveLayoutToStream(ms);
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms);
            xw.WriteStartElement("pvMain");
            // The grid's layout, itself XML, is embedded as escaped text and read back from
            // InnerText on restore.
            xw.WriteString(sr.ReadToEnd());
            xw.WriteEndElement();

            xw.WriteStartElement("Selection");
            xw.WriteAttributeString("X", this.pvMain.Cells.Selection.X.ToString());
            xw.WriteAttributeString("Y", this.pvMain.Cells.Selection.Y.ToString());
            xw.WriteAttributeString("Width", this.pvMain.Cells.Selection.Width.ToString());
            xw.WriteAttributeString("Height", this.pvMain.Cells.Selection.Height.ToString());
            xw.WriteEndElement();

            xw.WriteEndElement();

            xw.Flush();

            return sb.ToString();
        }

        /// <summary>
        /// Yields each added field's formula, not its caption, lazily over the live field
        /// collection.
        /// </summary>
        public IEnumerable<string> AddedColumns()
        {
            foreach (PivotGridField field in pvMain.Fields)
            {
                if (field.UnboundType != UnboundColumnType.Bound)
                {
                    yield return field.UnboundFieldName;
                }
            }
            
        }

        /// <summary>
        /// The grid's live collection, so changes made through it act directly on the pivot.
        /// </summary>
        public PivotGridFieldCollection Fields
        {
            get
            {
                return pvMain.Fields;
            }
        }


        /// <summary>
        /// Picks the export format from the file extension, ignoring case; any extension other than
        /// .xlsx or .csv throws SpatialVUException.
        /// </summary>
        public void SavePivot(string fileName)
        {
            if (fileName.EndsWith(".xlsx", StringComparison.CurrentCultureIgnoreCase))
            {
                pvMain.ExportToXlsx(fileName);
            }
            else if (fileName.EndsWith(".csv", StringComparison.CurrentCultureIgnoreCase))
            {
                this.pvMain.ExportToCsv(fileName);
            }
            else
                throw new SpatialVUException("Unsupported pivot export type: " + fileName);
        }

        /// <summary>
        /// Chooses whether the grid feeds the chart its series by columns or by rows.
        /// </summary>
        public bool ChartByColumns
        {
            get
            {

                return pvMain.OptionsChartDataSource.ProvideDataByColumns;
            }
            set
            {
                pvMain.OptionsChartDataSource.ProvideDataByColumns = value;
            }
        }

        static HashSet<Type> numTypes = new HashSet<Type>(new Type[] { typeof(double), typeof(float), typeof(decimal) });
        static HashSet<Type> integralTypes = new HashSet<Type>(new Type[] { typeof(int), typeof(short), typeof(long) });
        DataTable layerData = null;

        /// <summary>
        /// Supplies each row's value for unbound fields. A compiled expression cached in the
        /// field's Tag is reused; otherwise count fields get 1 per row, so a Sum summary gives the
        /// record count, and other formulas are compiled on first use.
        /// </summary>
        private void pvMain_CustomUnboundFieldData(object sender, CustomFieldDataEventArgs e)
        {
            DataSourceComputedValue csv = e.Field.Tag as DataSourceComputedValue;
            if (csv != null)
                e.Value = csv.GetValue(e.ListSourceRowIndex);
            else
            {
                if (string.Compare(e.Field.UnboundFieldName, CountFieldName, true) == 0)
                {
                    e.Value = 1;
                }
                else
                {
                    csv = new DataSourceComputedValue(_Layer);
                    csv.Expression = e.Field.UnboundFieldName;
                    // A formula that fails to compile shows its error text as the cell value;
                    // nothing is cached, so the next row compiles it again.
                    if (!csv.Compile())
                        e.Value = csv.ErrorString;
                    else
                    {
                        e.Value = csv.GetValue(e.ListSourceRowIndex);
                        // Caching here means later rows of this field skip compilation.
                        e.Field.Tag = csv;
                    }
                }
            }
        }

    }
}
