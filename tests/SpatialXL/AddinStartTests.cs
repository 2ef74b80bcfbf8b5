using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using SpatialXL;
using Xunit;
using Office = Microsoft.Office.Core;
using Xl = Microsoft.Office.Interop.Excel;

namespace BrireLix.Tests.SpatialXL
{
    /// <summary>
    /// The add-in as VSTO starts it on the Excel stand-in. Its map (044's viewer) is made only after the licence check, which
    /// refuses here, so these jobs are the ones that run before the map: the worksheet menus and the worksheet functions.
    /// </summary>
    [Collection("ExcelWinForms")]
    public class AddinStartTests
    {
        // VSTO loads an add-in once per process (its Globals take one add-in and one factory): the tests share it.
        private static readonly System.Lazy<ThisAddIn> SharedAddIn = new System.Lazy<ThisAddIn>(() =>
        {
            var excel = new Xl.Application();
            var services = new ServiceContainer();
            services.AddService(typeof(Xl.Application), excel);
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Excel.ApplicationFactory(), services);
            IEntryPoint entry = addIn;
            entry.Initialize();
            entry.InitializeDataBindings();
            entry.FinishInitialization();
            // The add-in lives on in the shared test run: its process-wide error reports (a modal window) and its 1 s filter
            // poll are taken off again, so other areas' WinForms faults are not reported through it.
            const BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
            System.Windows.Forms.Application.ThreadException -= (System.Threading.ThreadExceptionEventHandler)System.Delegate.CreateDelegate(
                typeof(System.Threading.ThreadExceptionEventHandler), addIn, typeof(ThisAddIn).GetMethod("Application_ThreadException", own));
            System.AppDomain.CurrentDomain.UnhandledException -= (System.UnhandledExceptionEventHandler)System.Delegate.CreateDelegate(
                typeof(System.UnhandledExceptionEventHandler), addIn, typeof(ThisAddIn).GetMethod("CurrentDomain_UnhandledException", own));
            ((System.Windows.Forms.Timer)typeof(ThisAddIn).GetField("clTimer", own).GetValue(addIn)).Stop();
            return addIn;
        });

        private static ThisAddIn StartedAddIn(out Xl.Application excel)
        {
            ThisAddIn addIn = SharedAddIn.Value;
            // Startup pointed the add-in's static at its Excel; other areas' tests point it at theirs meanwhile.
            excel = ThisAddIn.ExcelApplication = addIn.Application;
            return addIn;
        }

        private static string[] MenuCaptions(Xl.Application excel, string bar) =>
            excel.CommandBars[bar].Controls.Cast<Office.CommandBarControl>().Where(c => c.Tag == "SpatialXL").Select(c => c.Caption).ToArray();

        [Fact]
        public void EachOpenedWorkbookRebuildsTheAddinsRightClickMenusOnce()
        {
            ThisAddIn addIn = StartedAddIn(out Xl.Application excel);
            Assert.Same(addIn, ThisAddIn.SpatialAddin);

            excel.RaiseWorkbookOpen(excel.Workbooks.Add());
            excel.RaiseWorkbookOpen(excel.Workbooks.Add());

            string[] cell = MenuCaptions(excel, "Cell");
            Assert.Equal(9, cell.Length);
            Assert.Equal("SpatialXL: Add Excel layer", cell[0]);
            Assert.Equal(cell.Skip(1), MenuCaptions(excel, "Row"));
            Assert.Equal(cell.Skip(1), MenuCaptions(excel, "Column"));
        }

        [Fact]
        public void WorksheetFunctionsMeasureTheWktHeldInCells()
        {
            StartedAddIn(out Xl.Application excel);
            var sheet = (Xl.Worksheet)excel.Workbooks.Add().ActiveSheet;
            sheet.Range["A1:A3"].Value2 = new object[,] { { "POLYGON((0 0,4 0,4 3,0 3,0 0))" }, { "LINESTRING(0 0,3 4,3 10)" }, { "POINT(1 1)" } };
            var functions = new Functions();

            Assert.Equal(12.0, functions.AreaWKT((string)sheet.Range["A1"].Value2), 6);
            Assert.Equal(14.0, functions.LengthWKT((string)sheet.Range["A1"].Value2), 6);
            Assert.Equal(11.0, functions.LengthWKT((string)sheet.Range["A2"].Value2), 6);
            Assert.Equal(0.0, functions.AreaWKT((string)sheet.Range["A3"].Value2), 6);
        }
    }
}
