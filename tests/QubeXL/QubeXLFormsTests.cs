/*
 * Builds a model, an object and a table in code, then reads back through reflection what two
 * screens show. These are the errors window's private grid view and the scratchpad's private
 * nested GETTABLE adapter, which is evaluated directly with string arguments and returns a
 * two-dimensional cell array.
 */
using System.Linq;
using System.Reflection;
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Forms;
using Xunit;

namespace BrireLix.Tests.QubeXL
{
    /// <summary>
    /// QubeXL screens (011) over a model made here. The errors window is shown over the model's own error list, as the
    /// workspace hands it on (the workspace itself: tests/QubeXLWorkspace).
    /// </summary>
    [Collection("WinForms")]
    public class QubeXLFormsTests
    {
        [Fact]
        public void ErrorsWindowListsTheErrorOfAFaultyScript()
        {
            var model = new Model { Name = "Test" };
            var obj = new QubeXLObject("Sales");
            model.Objects.Add(obj);
            var table = new Table("Faulty");
            obj.Tables.Add(table);
            table.AddColumn("value", typeof(double));
            table.Add(new object[] { 1.0 });
            var broken = table.AddColumn("broken", typeof(double));
            // The script reads a column that does not exist, so Calculate records an error in the
            // model's Errors, which the form lists.
            broken.Script.Code = "Row.Item.CurrentValue('missing') * 2";
            broken.Calculate();

            using (var form = new frmErrors())
            {
                form.Errors = model.Errors;
                // CreateControl creates the form's controls without showing the form, so the grid
                // view has rows to count.
                form.CreateControl();
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)typeof(frmErrors)
                    .GetField("grdView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Exactly one error is listed, the broken column's, and its message names the
                // missing column.
                Assert.Equal(1, view.RowCount);
                Assert.Equal("broken", view.GetRowCellValue(0, "ObjectName"));
                Assert.Contains("missing", (string)view.GetRowCellValue(0, "Message"));
            }
        }

        /// <summary>Puts the table into object "Mine" of a model and evaluates GETTABLE with the arguments over it.</summary>
        private static DevExpress.Spreadsheet.CellValue[,] ScratchpadGetTable(Table pits, params string[] arguments)
        {
            var model = new Model { Name = "Test" };
            var obj = new QubeXLObject("Mine");
            model.Objects.Add(obj);
            obj.Tables.Add(pits);
            // The adapter class is private and nested, so it is created with Activator, passing
            // the model as its one constructor argument.
            var gettable = (DevExpress.Spreadsheet.Functions.ICustomFunction)System.Activator.CreateInstance(
                typeof(frmScratchpad).GetNestedType("CustomFunctionAdapter", BindingFlags.NonPublic), model);
            // Each string becomes a CellValue and then a ParameterValue. The context argument is
            // null, and ArrayValue takes the array result.
            return gettable.Evaluate(arguments.Select(a => (DevExpress.Spreadsheet.Functions.ParameterValue)(DevExpress.Spreadsheet.CellValue)a).ToArray(), null).ArrayValue;
        }

        [Fact]
        public void ScratchpadGetTableLeavesOutTheFieldsNamedToSkip()
        {
            var pits = new Table("Pits");
            pits.AddColumn("pit", typeof(string));
            pits.AddColumn("rock", typeof(string));
            pits.AddColumn("owner", typeof(string));
            pits.Add(new object[] { "A", "basalt", "North" });

            // GETTABLE("Mine.Pits", "rock"), as a sheet cell calls it.
            var result = ScratchpadGetTable(pits, "Mine.Pits", "rock");

            // The array flattens row by row: the header row without rock, then the data row
            // without basalt.
            Assert.Equal(new[] { "pit", "owner", "A", "North" }, result.Cast<DevExpress.Spreadsheet.CellValue>().Select(v => v.TextValue));
        }

        [Fact]
        public void ScratchpadGetTableGivesANumberCellAsItsNumber()
        {
            var pits = new Table("Pits");
            pits.AddColumn("depth", typeof(double));
            pits.Add(new object[] { 12.5 });

            // GETTABLE("Mine.Pits"): the header row, then the row's number.
            var result = ScratchpadGetTable(pits, "Mine.Pits");

            Assert.NotNull(result);
            // Row 0 holds the header, so the value sits at [1,0] and must come out as a number,
            // not as text.
            Assert.Equal(12.5, result[1, 0].NumericValue);
        }
    }
}
