/*
 * Hosts a pivot grid over either a layer's data or any raw data source, with a chart bound to the
 * pivot so it plots the pivot's aggregates rather than the raw rows. Callers add computed columns
 * as unbound fields whose formula doubles as the field name. The grid then asks
 * ComputeCustomFieldData for each source row, which compiles the formula against the current layer
 * and caches it in the field's Tag after the first success. SaveLayoutToString and
 * RestoreLayoutFromString round-trip those fields, the grid layout and the cell selection through
 * one XML string, and on restore the fields must exist before the layout is applied. GetSelected
 * and GetFocused map pivot cells back to DataTable rows, so they need a DataTable source.
 */
using DevExpress.XtraPivotGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.VU;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraLayout;

namespace BrireLix.Spatial.Controls.UserControls
{
	public class ucPivot : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Pseudo-formula, compared ignoring case, that turns a field into a row counter:
		/// ComputeCustomFieldData gives it the value 1 for every source row.
		/// </summary>
		public const string CountFieldName = "<Count>";
		private static HashSet<Type> fractionalTypes = new HashSet<Type>() { typeof (System.Double), typeof(float), typeof(System.Decimal)};
		private static HashSet<Type> integralTypes = new HashSet<Type>() { typeof(System.Int32), typeof(System.Int16), typeof(System.Int64) };
		/// <summary>
		/// Source that AddColumn and ComputeCustomFieldData compile formulas against; it is null
		/// after data arrives through the Data property.
		/// </summary>
		private Layer layer;
		/// <summary>
		/// Holds the source only when it is a DataTable; GetSelected and GetFocused look rows up
		/// through it.
		/// </summary>
		private DataTable dataTable;

		private IContainer components;
		private PivotGridControl pivotGrid;
		private LayoutControl layoutControl;
		private ChartControl chartControl;
		private PivotGridControl headerPivotGrid;
		private LayoutControlGroup rootGroup;
		private LayoutControlItem pivotGridItem;
		private LayoutControlItem headerItem;
		private LayoutControlItem chartItem;
		private SplitterItem splitterItem;

		public ucPivot()
		{
			InitializeComponent();
		}

		public Layer Layer
		{
			get => layer;
			// A null layer leaves the grid without a data source and also leaves dataTable null.
			set
			{
				layer = value;
				pivotGrid.DataSource = layer?.Data;
				pivotGrid.RetrieveFields();
				// The chart is bound to the pivot grid, not the raw data, so it shows the pivot's
				// current aggregates.
				chartControl.DataSource = pivotGrid;
				dataTable = layer?.Data as DataTable;
			}
		}

		public void ShowPrintChartPreview() { chartControl.ShowRibbonPrintPreview(); }
		public void ShowPivotPrintPreview() { pivotGrid.ShowRibbonPrintPreview(); }

		public object Data
		{
			get => pivotGrid.DataSource;
			set
			{
				// Assigning raw data detaches any layer, so compiled formulas are built against a
				// null layer.
				layer = null;
				pivotGrid.DataSource = value;
				pivotGrid.RetrieveFields();
				chartControl.DataSource = pivotGrid;
				dataTable = value as DataTable;
			}
		}

		/// <summary>
		/// Requires dataTable to be set, which happens only when the data source is a DataTable;
		/// otherwise enumeration throws.
		/// </summary>
		public IEnumerable<DataRow> GetSelected()
		{
			var cells = pivotGrid.Cells;
			PivotCellEventArgs cell;
			// Visits every cell of the selection rectangle, so a row can be yielded once per
			// matching cell; a 2x3 selection scans the table six times.
			for (var y = cells.Selection.Y; y < cells.Selection.Y + cells.Selection.Height; y++)
				for (var x = cells.Selection.X; x < cells.Selection.X + cells.Selection.Width; x++)
				{
					// Only the one row field reported for this cell is compared, so other row
					// fields and all column fields do not narrow the match.
					cell = cells.GetCellInfo(x, y);
					// A row matches when the cell has no row field or sits on the "Grand Total"
					// row; otherwise the row's value in the column named by the row field's
					// caption is compared to the cell value converted to that column's type.
					// Captions must therefore match DataTable column names, and a DBNull in that
					// column throws.
					foreach (DataRow row in dataTable.Rows)
						if (cell.RowField == null || cell.RowField.Caption == "Grand Total"
						    || (row[cell.RowField.Caption] as IComparable).CompareTo(Convert.ChangeType(cell.Value, row[cell.RowField.Caption].GetType())) == 0)
							yield return row;
				}
		}

		/// <summary>
		/// Same matching rule as GetSelected, applied to the focused cell only.
		/// </summary>
		public IEnumerable<DataRow> GetFocused()
		{
			// With dataTable null, enumeration throws here too; column fields are not checked
			// either.
			var focused = pivotGrid.Cells.FocusedCell;
			var cell = pivotGrid.Cells.GetCellInfo(focused.X, focused.Y);
			foreach (DataRow row in dataTable.Rows)
				if (cell.RowField == null || cell.RowField.Caption == "Grand Total"
				    || (row[cell.RowField.Caption] as IComparable).CompareTo(Convert.ChangeType(cell.Value, row[cell.RowField.Caption].GetType())) == 0)
					yield return row;
		}

		/// <summary>
		/// The new field starts in the filter area. For example, AddColumn("Rows", "&lt;Count&gt;")
		/// adds an Integer field yielding 1 per row, while any other formula is compiled first and
		/// typed Object.
		/// </summary>
		public void AddColumn(string name, string formula)
		{
			var isCount = false;

			// Built against the current layer, which is null when the data came through the Data
			// property.
			var computer = new DataSourceComputedValue(layer);
			// The count pseudo-formula skips compilation, so a bad formula throws here before any
			// field is added.
			if (string.Compare(formula, CountFieldName, true) != 0)
			{
				computer.Expression = formula;
				computer.Compile();
			}
			else isCount = true;

			// The formula itself is stored as the unbound field name; ComputeCustomFieldData and
			// SaveLayoutToString both rely on this to recompute and persist it.
			var pf = new PivotGridField {Caption = name, Area = PivotArea.FilterArea, UnboundFieldName = formula, UnboundType = isCount ? UnboundColumnType.Integer : UnboundColumnType.Object};

			// Count fields get no decimals and computed fields seven.
			if (isCount)
				ApplyFormat(pf, "F0");
			else ApplyFormat(pf, "F7");
			pivotGrid.Fields.Add(pf);
		}

		/// <summary>
		/// Writes the same format string into every value, cell and total format of the field.
		/// </summary>
		private static void ApplyFormat(PivotGridField field, string f, FormatType type = DevExpress.Utils.FormatType.Numeric)
		{
			field.ValueFormat.FormatType = type;
			field.ValueFormat.FormatString = f;
			field.TotalCellFormat.FormatType = type;
			field.TotalCellFormat.FormatString = f;
			field.GrandTotalCellFormat.FormatType = type;
			field.GrandTotalCellFormat.FormatString = f;
			field.CellFormat.FormatType = type;
			field.CellFormat.FormatString = f;
			field.TotalValueFormat.FormatType = type;
			field.TotalValueFormat.FormatString = f;
			field.GrandTotalCellFormat.FormatType = type;
			field.GrandTotalCellFormat.FormatString = f;
		}

		/// <summary>
		/// Matches on caption ignoring case, not on formula, and removes only the first unbound
		/// match; bound fields are never removed and an unknown name does nothing.
		/// </summary>
		public void RemoveColumn(string name)
		{
			PivotGridField col = null;

			foreach (PivotGridField c in pivotGrid.Fields)
				if (c.UnboundType != UnboundColumnType.Bound)
					if (String.Compare(name, c.Caption, true) == 0)
					{
						col = c;
						break;
					}

			if (col != null)
				pivotGrid.Fields.Remove(col);
		}

		/// <summary>
		/// Each event is re-raised from the inner grid with this control as the sender.
		/// </summary>
		public event EventHandler SelectionChanged;
		public event EventHandler CellDoubleClick;
		public event EventHandler FocusedCellChanged;

		private void RaiseSelectionChanged(object sender, EventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// The event args are still PivotCellEventArgs, so subscribers can cast e back to reach the
		/// cell.
		/// </summary>
		private void RaiseCellDoubleClick(object sender, PivotCellEventArgs e)
		{
			CellDoubleClick?.Invoke(this, e);
		}

		/// <summary>
		/// Reads the shape written by SaveLayoutToString: each add element becomes a new unbound
		/// field, then the pivot text is replayed into the grid, then the selection is set.
		/// Existing fields are not cleared, so restoring into a grid that already holds the same
		/// fields adds them again.
		/// </summary>
		public void RestoreLayoutFromString(string st)
		{
			var xdoc = new XmlDocument();
			xdoc.LoadXml(st);

			var nodes = xdoc.DocumentElement.SelectNodes("add");
			PivotGridField col;
			foreach (XmlNode node in nodes)
			{
				col = new PivotGridField();
				// The name attribute carries the formula, and Tag starts empty, so
				// ComputeCustomFieldData recompiles it the first time the grid asks for values.
				col.UnboundFieldName = XmlHelper.Attribute(node, "name", string.Empty);
				// A missing "type" attribute makes Enum.Parse throw, as does a missing format
				// child node in ReadFormatInfo.
				col.UnboundType = (UnboundColumnType)Enum.Parse(typeof(UnboundColumnType), XmlHelper.Attribute(node, "type", null));
				col.Caption = XmlHelper.Attribute(node, "heading", string.Empty);
				col.Area = (PivotArea)Enum.Parse(typeof(PivotArea), XmlHelper.Attribute(node, "position", string.Empty));
				ReadFormatInfo(col.ValueFormat, node.SelectSingleNode("ValueFormat"));
				ReadFormatInfo(col.CellFormat, node.SelectSingleNode("CellFormat"));
				ReadFormatInfo(col.ValueFormat, node.SelectSingleNode("ValueFormat"));
				ReadFormatInfo(col.TotalCellFormat, node.SelectSingleNode("TotalCellFormat"));
				ReadFormatInfo(col.TotalValueFormat, node.SelectSingleNode("TotalValueFormat"));

				// Fields are added before the stored layout is restored so the layout can place
				// them.
				pivotGrid.Fields.Add(col);
			}

			var layoutNode = xdoc.DocumentElement.SelectSingleNode("pivot");
			if (layoutNode != null)
			{
				// The layout text is written into a memory stream and rewound so the grid reads it
				// from the start.
				var ms = new MemoryStream();

				var sw = new StreamWriter(ms);
				sw.Write(layoutNode.InnerText);
				sw.Flush();
				ms.Position = 0;
				try
				{
					// A layout that fails to load is ignored and the fields keep their defaults.
					pivotGrid.RestoreLayoutFromStream(ms);
				}
				catch
				{
				}
			}

			var sel = xdoc.DocumentElement.SelectSingleNode("selection");
			if (sel != null)
			{
				// Missing selection attributes default to a 1x1 rectangle at the top-left cell.
				pivotGrid.Cells.Selection = new Rectangle(XmlHelper.AttributeInt(sel, "left", 0), XmlHelper.AttributeInt(sel, "top", 0), XmlHelper.AttributeInt(sel, "width", 1), XmlHelper.AttributeInt(sel, "height", 1));
			}
		}

		private void RaiseFocusedCellChanged(object sender, EventArgs e)
		{
			FocusedCellChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Writes one element named after the format slot, with the format type and format string
		/// as attributes; ReadFormatInfo parses the same pair.
		/// </summary>
		private static void WriteFormatInfo(FormatInfo info, string format, XmlWriter writer)
		{
			writer.WriteStartElement(format);
			writer.WriteAttributeString("type", info.FormatType.ToString());
			writer.WriteAttributeString("format", info.FormatString);
			writer.WriteEndElement();
		}

		private static void ReadFormatInfo(FormatInfo info, XmlNode format)
		{
			info.FormatType = (FormatType) Enum.Parse(typeof(FormatType), XmlHelper.Attribute(format, "type", null));
			// A missing format attribute gives an empty format string instead of throwing.
			info.FormatString = XmlHelper.Attribute(format, "format", string.Empty);
		}

		/// <summary>
		/// Produces a &lt;layout&gt; root holding one &lt;add&gt; per unbound field, the grid's own
		/// layout as escaped text inside &lt;pivot&gt;, and the cell selection;
		/// RestoreLayoutFromString reads the same shape.
		/// </summary>
		public string SaveLayoutToString()
		{
			var sb = new System.Text.StringBuilder();
			// The writer fills sb, so the string is read only after the closing element and the
			// final Flush.
			var writer = XmlWriter.Create(sb);
			writer.WriteStartElement("layout");
			// Bound fields are not listed here; their settings are carried only inside the grid
			// layout written below.
			foreach (PivotGridField c in pivotGrid.Fields)
				if (c.UnboundType != UnboundColumnType.Bound)
				{
					writer.WriteStartElement("add");
					writer.WriteAttributeString("name", c.UnboundFieldName);
					writer.WriteAttributeString("type", c.UnboundType.ToString());
					writer.WriteAttributeString("heading", c.Caption);
					writer.WriteAttributeString("position", c.Area.ToString());
					WriteFormatInfo(c.ValueFormat, "ValueFormat", writer);
					WriteFormatInfo(c.CellFormat, "CellFormat", writer);
					WriteFormatInfo(c.TotalValueFormat, "TotalValueFormat", writer);
					WriteFormatInfo(c.TotalCellFormat, "TotalCellFormat", writer);
					writer.WriteEndElement();
				}

			var ms = new MemoryStream();
			// Rewinding after the save lets the reader return the whole layout from the first
			// byte.
			pivotGrid.SaveLayoutToStream(ms);
			ms.Position = 0;

			var sr = new StreamReader(ms);

			writer.WriteStartElement("pivot");
			// The saved grid layout is XML written as element text, so it is escaped; InnerText on
			// restore returns it unescaped.
			writer.WriteString(sr.ReadToEnd());
			writer.WriteEndElement();

			// Stored as a rectangle, for example left 2, top 1, width 3 and height 2, which
			// RestoreLayoutFromString turns back into the same Selection.
			writer.WriteStartElement("selection");
			writer.WriteAttributeString("left", pivotGrid.Cells.Selection.X.ToString());
			writer.WriteAttributeString("top", pivotGrid.Cells.Selection.Y.ToString());
			writer.WriteAttributeString("width", pivotGrid.Cells.Selection.Width.ToString());
			writer.WriteAttributeString("height", pivotGrid.Cells.Selection.Height.ToString());
			writer.WriteEndElement();


			writer.WriteEndElement();
			writer.Flush();

			return sb.ToString();
		}

		/// <summary>
		/// Yields formulas rather than captions, because the formula is stored as the unbound field
		/// name; a count field yields "&lt;Count&gt;".
		/// </summary>
		public IEnumerable<string> AddedColumns()
		{
			foreach (PivotGridField c in pivotGrid.Fields)
				if (c.UnboundType != UnboundColumnType.Bound)
					yield return c.UnboundFieldName;
		}

		public PivotGridFieldCollection Fields => pivotGrid.Fields;

		public void SavePivot(string fileName)
		{
			// Chooses the format from the file-name ending, ignoring case; any other ending
			// throws.
			if (fileName.EndsWith("xlsx", StringComparison.CurrentCultureIgnoreCase))
				pivotGrid.ExportToXlsx(fileName);
			else if (fileName.EndsWith("csv", StringComparison.CurrentCultureIgnoreCase))
				pivotGrid.ExportToCsv(fileName);
			else throw new SpatialVUException("Unknown format for export pivot " + fileName);
		}

		/// <summary>
		/// Decides whether the bound chart takes its series from the pivot's columns or from its
		/// rows.
		/// </summary>
		public bool ChartByColumns
		{
			get => pivotGrid.OptionsChartDataSource.ProvideDataByColumns;
			set { pivotGrid.OptionsChartDataSource.ProvideDataByColumns = value; }
		}

		/// <summary>
		/// Evaluates unbound fields per source row. A compiled evaluator is cached in the field's
		/// Tag after its first success, so later rows skip compilation; a failed compile is retried
		/// on every row and shows the error text as the value.
		/// </summary>
		private void ComputeCustomFieldData(object sender, CustomFieldDataEventArgs e)
		{
			var preComputed = e.Field.Tag as DataSourceComputedValue;

			// The cached evaluator is tried first and the count test second, so a count field is
			// never compiled.
			if (preComputed != null)
				e.Value = preComputed.GetValue(e.ListSourceRowIndex);
			else if (string.Compare(e.Field.UnboundFieldName, CountFieldName, true) == 0)
				e.Value = 1;
			else
			{
				var computer = new DataSourceComputedValue(layer);
				computer.Expression = e.Field.UnboundFieldName;
				if (!computer.Compile())
				{
					e.Value = computer.ErrorString;
				}
				else
				{
					e.Value = computer.GetValue(e.ListSourceRowIndex);
					// The Layer and Data setters do not reset Tag, so a cached evaluator keeps the
					// layer it was compiled against.
					e.Field.Tag = computer;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a header grid on top, the pivot grid, a splitter and the chart below, and wires
		/// the grid's unbound-data, double-click, focus and selection events to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.pivotGrid = new DevExpress.XtraPivotGrid.PivotGridControl();
			this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
			this.chartControl = new DevExpress.XtraCharts.ChartControl();
			this.headerPivotGrid = new DevExpress.XtraPivotGrid.PivotGridControl();
			this.rootGroup = new DevExpress.XtraLayout.LayoutControlGroup();
			this.pivotGridItem = new DevExpress.XtraLayout.LayoutControlItem();
			this.headerItem = new DevExpress.XtraLayout.LayoutControlItem();
			this.chartItem = new DevExpress.XtraLayout.LayoutControlItem();
			this.splitterItem = new DevExpress.XtraLayout.SplitterItem();
			((System.ComponentModel.ISupportInitialize)(this.pivotGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
			this.layoutControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chartControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.headerPivotGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rootGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pivotGridItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.headerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chartItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem)).BeginInit();
			this.SuspendLayout();
			// 
			// pivotGrid
			// 
			this.pivotGrid.Location = new System.Drawing.Point(12, 36);
			this.pivotGrid.Name = "pivot";
			this.pivotGrid.OptionsBehavior.ApplyBestFitOnFieldDragging = true;
			this.pivotGrid.OptionsBehavior.UseAsyncMode = true;
			this.pivotGrid.OptionsChartDataSource.AutoTransposeChart = true;
			this.pivotGrid.OptionsChartDataSource.ProvideColumnGrandTotals = true;
			this.pivotGrid.OptionsChartDataSource.ProvideColumnTotals = true;
			this.pivotGrid.OptionsChartDataSource.ProvideDataFieldsOnSeries = true;
			this.pivotGrid.OptionsChartDataSource.ProvideRowCustomTotals = true;
			this.pivotGrid.OptionsChartDataSource.ProvideRowGrandTotals = true;
			this.pivotGrid.OptionsChartDataSource.ProvideRowTotals = true;
			this.pivotGrid.OptionsCustomization.AllowFilterInCustomizationForm = true;
			this.pivotGrid.OptionsCustomization.AllowSortInCustomizationForm = true;
			this.pivotGrid.OptionsCustomization.CustomizationFormStyle = DevExpress.XtraPivotGrid.Customization.CustomizationFormStyle.Excel2007;
			this.pivotGrid.OptionsData.AutoExpandGroups = DevExpress.Utils.DefaultBoolean.True;
			this.pivotGrid.OptionsData.CaseSensitive = false;
			this.pivotGrid.OptionsLayout.AddNewGroups = true;
			this.pivotGrid.OptionsLayout.Columns.StoreAllOptions = true;
			this.pivotGrid.OptionsLayout.Columns.StoreAppearance = true;
			this.pivotGrid.OptionsLayout.LayoutVersion = "1";
			this.pivotGrid.OptionsLayout.StoreAllOptions = true;
			this.pivotGrid.OptionsLayout.StoreAppearance = true;
			this.pivotGrid.OptionsLayout.StoreFormatRules = true;
			this.pivotGrid.OptionsLayout.StoreLayoutOptions = true;
			this.pivotGrid.OptionsMenu.EnableFormatRulesMenu = true;
			this.pivotGrid.OptionsPrint.PrintFilterHeaders = DevExpress.Utils.DefaultBoolean.False;
			this.pivotGrid.OptionsSelection.EnableAppearanceFocusedCell = true;
			this.pivotGrid.OptionsView.FilterSeparatorBarPadding = 0;
			this.pivotGrid.Size = new System.Drawing.Size(770, 252);
			this.pivotGrid.TabIndex = 0;
			this.pivotGrid.CustomUnboundFieldData += new DevExpress.XtraPivotGrid.CustomFieldDataEventHandler(this.ComputeCustomFieldData);
			this.pivotGrid.CellDoubleClick += new DevExpress.XtraPivotGrid.PivotCellEventHandler(this.RaiseCellDoubleClick);
			this.pivotGrid.FocusedCellChanged += new System.EventHandler(this.RaiseFocusedCellChanged);
			this.pivotGrid.CellSelectionChanged += new System.EventHandler(this.RaiseSelectionChanged);
			// 
			// layoutControl
			// 
			this.layoutControl.Controls.Add(this.chartControl);
			this.layoutControl.Controls.Add(this.headerPivotGrid);
			this.layoutControl.Controls.Add(this.pivotGrid);
			this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutControl.Location = new System.Drawing.Point(0, 0);
			this.layoutControl.Name = "layoutControl";
			this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1097, 260, 650, 400);
			this.layoutControl.Root = this.rootGroup;
			this.layoutControl.Size = new System.Drawing.Size(794, 517);
			this.layoutControl.TabIndex = 1;
			// 
			// chartControl
			// 
			this.chartControl.AnimationStartMode = DevExpress.XtraCharts.ChartAnimationMode.OnDataChanged;
			this.chartControl.Legend.Name = "Default Legend";
			this.chartControl.Location = new System.Drawing.Point(12, 302);
			this.chartControl.Name = "chartControl";
			this.chartControl.OptionsPrint.ImageFormat = DevExpress.XtraCharts.Printing.PrintImageFormat.Bitmap;
			this.chartControl.SelectionMode = DevExpress.XtraCharts.ElementSelectionMode.Extended;
			this.chartControl.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
			this.chartControl.Size = new System.Drawing.Size(770, 203);
			this.chartControl.TabIndex = 5;
			// 
			// headerPivotGrid
			// 
			this.headerPivotGrid.Location = new System.Drawing.Point(12, 12);
			this.headerPivotGrid.Name = "headerPivotGrid";
			this.headerPivotGrid.OptionsView.FilterSeparatorBarPadding = 0;
			this.headerPivotGrid.Size = new System.Drawing.Size(770, 20);
			this.headerPivotGrid.TabIndex = 4;
			// 
			// rootGroup
			// 
			this.rootGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.rootGroup.GroupBordersVisible = false;
			this.rootGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.pivotGridItem,
			this.headerItem,
			this.chartItem,
			this.splitterItem});
			this.rootGroup.Name = "rootGroup";
			this.rootGroup.Size = new System.Drawing.Size(794, 517);
			this.rootGroup.TextVisible = false;
			// 
			// pivotGridItem
			// 
			this.pivotGridItem.Control = this.pivotGrid;
			this.pivotGridItem.Location = new System.Drawing.Point(0, 24);
			this.pivotGridItem.MinSize = new System.Drawing.Size(52, 12);
			this.pivotGridItem.Name = "pivotGridItem";
			this.pivotGridItem.Size = new System.Drawing.Size(774, 256);
			this.pivotGridItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.pivotGridItem.TextSize = new System.Drawing.Size(0, 0);
			this.pivotGridItem.TextVisible = false;
			// 
			// headerItem
			// 
			this.headerItem.Control = this.headerPivotGrid;
			this.headerItem.Location = new System.Drawing.Point(0, 0);
			this.headerItem.Name = "headerItem";
			this.headerItem.Size = new System.Drawing.Size(774, 24);
			this.headerItem.TextSize = new System.Drawing.Size(0, 0);
			this.headerItem.TextVisible = false;
			// 
			// chartItem
			// 
			this.chartItem.Control = this.chartControl;
			this.chartItem.Location = new System.Drawing.Point(0, 290);
			this.chartItem.MinSize = new System.Drawing.Size(52, 12);
			this.chartItem.Name = "chartItem";
			this.chartItem.Size = new System.Drawing.Size(774, 207);
			this.chartItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.chartItem.TextSize = new System.Drawing.Size(0, 0);
			this.chartItem.TextVisible = false;
			// 
			// splitterItem
			// 
			this.splitterItem.AllowHotTrack = true;
			this.splitterItem.Location = new System.Drawing.Point(0, 280);
			this.splitterItem.Name = "splitterItem";
			this.splitterItem.Size = new System.Drawing.Size(774, 10);
			// 
			// ucPivot
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.layoutControl);
			this.Name = "layout";
			this.Size = new System.Drawing.Size(794, 517);
			((System.ComponentModel.ISupportInitialize)(this.pivotGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
			this.layoutControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chartControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.headerPivotGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rootGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pivotGridItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.headerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chartItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
