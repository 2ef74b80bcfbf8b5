/*
 * Loads ranges of a worksheet into layers through ExcelLayerLoader and checks the link in both
 * directions. ExcelLayerSheet creates a workbook in a new Application, registers it with the
 * add-in and fills a sheet named Data from rows. ExcelLayer wires a loader to a fresh layer, loads
 * the range and fails on any loader error. The loaded table puts a geometry column and the sheet
 * row number before the range's fields. Table edits reach the sheet, sheet edits replace
 * geometries, and frmClassifyByInclusion writes each point's zone into a column beside the data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using SpatialXL;
using Xunit;
using Xl = Microsoft.Office.Interop.Excel;

namespace BrireLix.Tests.Excel
{
    /// <summary>
    /// The add-in's range loader as the viewer runs it, behind the licence check (the scene's licence is not asked here):
    /// a layer of a SceneManager whose command text names a range of the active workbook, on the Excel stand-in.
    /// </summary>
    [Collection("ExcelWinForms")]
    public class ExcelLayerLoaderTests
    {
        private static Xl.Worksheet ExcelLayerSheet(params object[][] rows)
        {
            var app = new Xl.Application();
            // Setting ThisAddIn.ExcelApplication makes this new workbook the one that the layer's
            // range text is resolved against.
            ThisAddIn.ExcelApplication = app;
            var sheet = (Xl.Worksheet)app.Workbooks.Add().ActiveSheet;
            sheet.Name = "Data";
            var cells = new object[rows.Length, rows[0].Length];
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++) cells[r, c] = rows[r][c];
            // The last column letter is counted from A, so rows of up to 26 cells fit: three
            // fields and four rows give A1:C4.
            sheet.Range["A1", (char)('A' + rows[0].Length - 1) + rows.Length.ToString()].Value2 = cells;
            return sheet;
        }

        private static Layer ExcelLayer(ExcelLayerLoader loader, string range)
        {
            var manager = new SceneManager();
            var layer = new Layer(manager, "xl", manager.LayerSet, true);
            layer.Loader = loader;
            // Layer and loader are linked both ways by hand before Load; CommandText holds the
            // range the loader reads.
            loader.Layer = layer;
            layer.CommandText = range;
            loader.Load();
            Assert.Null(loader.Error);
            return layer;
        }

        private static Xl.Worksheet HoleSheet() => ExcelLayerSheet(
            new object[] { "X", "Y", "Value" }, new object[] { 10.0, 20.0, "a" }, new object[] { 11.0, 21.0, "b" }, new object[] { 12.5, 22.0, "c" });

        [Fact]
        public void RangeOfXYValueRowsBecomesALayerOfPointsWithTheirFields()
        {
            HoleSheet();
            var loader = new ExcelLayerLoader();
            Layer layer = ExcelLayer(loader, "Data!A1:C4");

            var table = Assert.IsType<DataTable>(layer.Data);
            // The loader adds the first two columns: ActualGeometry holds each point and Row the
            // sheet row it came from, so with the header on row 1 the three records carry rows 2
            // to 4.
            Assert.Equal(new[] { "ActualGeometry", "Row", "X", "Y", "Value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(typeof(double), table.Columns["X"].DataType);
            Assert.Equal(typeof(string), table.Columns["Value"].DataType);
            Assert.Equal(new[] { 2, 3, 4 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Row"]));
            Assert.Equal(new[] { "a", "b", "c" }, table.Rows.Cast<DataRow>().Select(r => (string)r["Value"]));
            var points = layer.AllGeometries.ToList();
            Assert.Equal(3, points.Count);
            // Points take their coordinates from the X and Y columns, and Layer.FromObject finds
            // the owning layer from a point alone.
            Assert.Equal(new[] { 10.0, 11.0, 12.5 }, points.Select(p => p.X));
            Assert.Equal(new[] { 20.0, 21.0, 22.0 }, points.Select(p => p.Y));
            Assert.Same(layer, Layer.FromObject(points[2]));
        }

        [Fact]
        public void RangeHoldingOnlyItsHeaderGivesTheFieldsAndNoRecords()
        {
            HoleSheet();
            var loader = new ExcelLayerLoader();
            Layer layer = ExcelLayer(loader, "Data!A1:C1");

            // A range of only the header still yields the full column set, with no records and no
            // geometries.
            var table = Assert.IsType<DataTable>(layer.Data);
            Assert.Equal(new[] { "ActualGeometry", "Row", "X", "Y", "Value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Empty(table.Rows);
            Assert.Empty(layer.AllGeometries);
        }

        [Fact]
        public void EditedRecordIsWrittenBackToItsSheetRow()
        {
            Xl.Worksheet sheet = HoleSheet();
            var loader = new ExcelLayerLoader();
            var table = (DataTable)ExcelLayer(loader, "Data!A1:C4").Data;

            // Row index 1 is sheet row 3: the new Value and the point at 50, 60 are written to
            // A3:C3, while row 2 keeps its original cells.
            table.Rows[1]["Value"] = "moved";
            table.Rows[1][0] = new Point(new SPoint2D(50, 60));

            Assert.Equal(new object[] { 50.0, 60.0, "moved" }, ((object[,])sheet.Range["A3:C3"].Value2).Cast<object>());
            Assert.Equal(new object[] { 10.0, 20.0, "a" }, ((object[,])sheet.Range["A2:C2"].Value2).Cast<object>());
        }

        [Fact]
        public void SavingAFieldListWritesOnlyThoseColumnsBackOverTheRange()
        {
            Xl.Worksheet sheet = HoleSheet();
            var loader = new ExcelLayerLoader();
            Layer layer = ExcelLayer(loader, "Data!A1:C4");
            var table = (DataTable)layer.Data;
            // With change detection off, the edits stay in the table until Save, which writes only
            // the listed fields: Value reaches C2 but A2 keeps 10, not 99.
            loader.DataTableChangeDetection = false;
            table.Rows[0]["Value"] = "z";
            table.Rows[0]["X"] = 99.0;

            loader.Save("", new FieldList { new Field { SourceField = "Value" } }, "");

            Assert.Null(loader.Error);
            Assert.Equal("z", sheet.Range["C2"].Value2);
            Assert.Equal(10.0, sheet.Range["A2"].Value2);
        }

        [Fact]
        public void CellEditedInTheSheetReplacesTheGeometryOfItsRecord()
        {
            Xl.Worksheet sheet = HoleSheet();
            var loader = new ExcelLayerLoader();
            Layer layer = ExcelLayer(loader, "Data!A1:C4");
            var table = (DataTable)layer.Data;
            var before = (Geometry)table.Rows[1][0];

            // A cell written in sheet row 3 reaches the table at once: the record at index 1 gets
            // a new Geometry with Y 77, tagged with that record, and the layer's geometries
            // follow.
            sheet.Range["B3"].Value2 = 77.0;

            var after = (Geometry)table.Rows[1][0];
            Assert.NotSame(before, after);
            Assert.Equal(77.0, after.Y);
            Assert.Same(table.Rows[1], after.Tag);
            Assert.Equal(new[] { 20.0, 77.0, 22.0 }, layer.AllGeometries.Select(p => p.Y));
        }

        [Fact]
        public void ClassifyByInclusionWritesTheContainingZoneBesideEachRow()
        {
            Xl.Worksheet sheet = HoleSheet();
            var loader = new ExcelLayerLoader();
            Layer points = ExcelLayer(loader, "Data!A1:C4");
            var zones = new DataTable();
            zones.Columns.Add("Geometry", typeof(Geometry));
            zones.Columns.Add("Zone", typeof(string));
            // The shared edge at x = 10.5 splits the points: x 10 falls in west, x 11 and 12.5 in
            // east.
            zones.Rows.Add(Geometry.FromWKT("POLYGON((0 0, 10.5 0, 10.5 30, 0 30, 0 0))"), "west");
            zones.Rows.Add(Geometry.FromWKT("POLYGON((10.5 0, 30 0, 30 30, 10.5 30, 10.5 0))"), "east");
            var zoneLayer = new Layer(points.Engine, "zones", points.Engine.LayerSet, true) { Data = zones };

            using (var form = new frmClassifyByInclusion())
            using (var closeMessages = new Timer { Interval = 50 })
            {
                form.TableToClassify = (DataTable)points.Data;
                // The arguments match the cells checked at the end: sheet rows 2 to 4 and column 4
                // (D) here, and rows 2 to 3 and column 3 (C) in the next test.
                form.SetRanges(new List<int> { 2, 4 }, 4, 4);
                // The private grid's data source lists the columns to fill; its single entry is
                // pointed at the zone table's Zone field.
                var columns = (IList<frmClassifyByInclusion.ColumnSelection>)ExcelLayerField<DevExpress.XtraGrid.GridControl>(form, "gdColumns").DataSource;
                columns.Single().Column = "Zone";
                form.Show();
                // The scene's layer list (Scene) needs a licensed scene: the zones layer is ticked in the list directly.
                var layers = ExcelLayerField<CheckedListBox>(form, "cbUsingLayer");
                layers.Items.Add(zoneLayer);
                layers.SetItemChecked(0, true);
                closeMessages.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close();
                };
                closeMessages.Start();

                ExcelLayerField<Button>(form, "cmdClassify").PerformClick();
                // The loop pumps Windows messages until the last target cell D4 is filled or ten
                // seconds pass, so the work started by the click can complete before the cells are
                // read.
                var until = DateTime.Now.AddSeconds(10);
                while (sheet.Range["D4"].Value2 == null && DateTime.Now < until) Application.DoEvents();
            }

            Assert.Equal(new object[] { "west", "east", "east" }, ((object[,])sheet.Range["D2:D4"].Value2).Cast<object>());
        }

        [Fact]
        public void ARunOverTwoZoneLayersWritesTheLastLayersZoneAndEndsItsProgressAtAHundred()
        {
            Xl.Worksheet sheet = ExcelLayerSheet(new object[] { "X", "Y" }, new object[] { 1.0, 1.0 }, new object[] { 5.0, 5.0 });
            Layer points = ExcelLayer(new ExcelLayerLoader(), "Data!A1:B3");
            // Both zone layers hold the same square around both points, so every point lies inside
            // each layer.
            var zoneLayers = new[] { "inner", "outer" }.Select(name =>
            {
                var zones = new DataTable();
                zones.Columns.Add("Geometry", typeof(Geometry));
                zones.Columns.Add("Zone", typeof(string));
                zones.Rows.Add(Geometry.FromWKT("POLYGON((0 0, 10 0, 10 10, 0 10, 0 0))"), name);
                return new Layer(points.Engine, name, points.Engine.LayerSet, true) { Data = zones };
            }).ToList();

            using (var form = new frmClassifyByInclusion())
            using (var closeMessages = new Timer { Interval = 50 })
            {
                form.TableToClassify = (DataTable)points.Data;
                form.SetRanges(new List<int> { 2, 3 }, 3, 3);
                ((IList<frmClassifyByInclusion.ColumnSelection>)ExcelLayerField<DevExpress.XtraGrid.GridControl>(form, "gdColumns").DataSource).Single().Column = "Zone";
                form.Show();
                var layers = ExcelLayerField<CheckedListBox>(form, "cbUsingLayer");
                // The layers are ticked in the order inner then outer, and C2 and C3 are expected
                // to name outer, the last one ticked.
                foreach (Layer zoneLayer in zoneLayers)
                    layers.SetItemChecked(layers.Items.Add(zoneLayer), true);
                closeMessages.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close();
                };
                closeMessages.Start();

                ExcelLayerField<Button>(form, "cmdClassify").PerformClick();
                var until = DateTime.Now.AddSeconds(10);
                while (sheet.Range["C3"].Value2 == null && DateTime.Now < until) Application.DoEvents();

                Assert.Equal(new object[] { "outer", "outer" }, ((object[,])sheet.Range["C2:C3"].Value2).Cast<object>());
                // The progress handler is invoked by reflection with a null sender so the bar
                // updates now instead of on its timer; after the run it must read 100.
                form.GetType().GetMethod("tmrProgress_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal(100, ExcelLayerField<ProgressBar>(form, "pgMain").Value);
            }
        }

        /// <summary>
        /// Reads a private instance field by name; if the name is wrong, GetField returns null and
        /// the call throws a NullReferenceException.
        /// </summary>
        private static T ExcelLayerField<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }
}
