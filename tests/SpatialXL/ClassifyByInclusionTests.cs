using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using SpatialXL;
using Xunit;
using Xl = Microsoft.Office.Interop.Excel;

namespace BrireLix.Tests.SpatialXL
{
    /// <summary>
    /// The worksheet menu's "Classify by inclusion" form on a range layer of the Excel stand-in (the add-in opens it only after
    /// its licensed map starts, so the form is opened here as the menu does).
    /// </summary>
    [Collection("ExcelWinForms")]
    public class ClassifyByInclusionTests
    {
        private static T ClassifyField<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void ARunOverTwoZoneLayersWritesTheLastLayersZoneAndEndsItsProgressAtAHundred()
        {
            var app = new Xl.Application();
            ThisAddIn.ExcelApplication = app;
            var sheet = (Xl.Worksheet)app.Workbooks.Add().ActiveSheet;
            sheet.Name = "Data";
            sheet.Range["A1", "B3"].Value2 = new object[,] { { "X", "Y" }, { 1.0, 1.0 }, { 5.0, 5.0 } };
            var manager = new SceneManager();
            var points = new Layer(manager, "xl", manager.LayerSet, true);
            var loader = new ExcelLayerLoader { Layer = points };
            points.Loader = loader;
            points.CommandText = "Data!A1:B3";
            loader.Load();
            var zoneLayers = new[] { "inner", "outer" }.Select(name =>
            {
                var zones = new DataTable();
                zones.Columns.Add("Geometry", typeof(Geometry));
                zones.Columns.Add("Zone", typeof(string));
                zones.Rows.Add(Geometry.FromWKT("POLYGON((0 0, 10 0, 10 10, 0 10, 0 0))"), name);
                return new Layer(manager, name, manager.LayerSet, true) { Data = zones };
            }).ToList();

            using (var form = new frmClassifyByInclusion())
            using (var closeMessages = new Timer { Interval = 50 })
            {
                form.TableToClassify = (DataTable)points.Data;
                form.SetRanges(new List<int> { 2, 3 }, 3, 3);
                ((IList<frmClassifyByInclusion.ColumnSelection>)ClassifyField<DevExpress.XtraGrid.GridControl>(form, "gdColumns").DataSource).Single().Column = "Zone";
                form.Show();
                var layers = ClassifyField<CheckedListBox>(form, "cbUsingLayer");
                foreach (Layer zoneLayer in zoneLayers)
                    layers.SetItemChecked(layers.Items.Add(zoneLayer), true);
                closeMessages.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close();
                };
                closeMessages.Start();

                ClassifyField<Button>(form, "cmdClassify").PerformClick();
                var until = System.DateTime.Now.AddSeconds(10);
                while (sheet.Range["C3"].Value2 == null && System.DateTime.Now < until) Application.DoEvents();

                Assert.Equal(new object[] { "outer", "outer" }, ((object[,])sheet.Range["C2:C3"].Value2).Cast<object>());
                form.GetType().GetMethod("tmrProgress_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, System.EventArgs.Empty });
                Assert.Equal(100, ClassifyField<ProgressBar>(form, "pgMain").Value);
            }
        }
    }
}
