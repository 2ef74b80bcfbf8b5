/*
 * Drives the data forms and the script executor against layers built from in-memory DataTables on
 * a fresh SceneManager. Each form test shows the form and sets its private controls by reflection
 * through FormsField. It then calls a private click handler through FormsInvoke, with the form as
 * sender, and pumps the message loop with FormsPump until the result shows or ten seconds pass.
 * The script tests skip the forms and call JavaScriptExecutor directly. The class belongs to the
 * "ControlsWindows" collection, whose definition turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Consolidation;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Scripting;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The data forms and scripting of 026, begun behind the scene licence check (the scene itself is
	/// refused here): a SceneManager with table layers made in the test, run through the forms as the
	/// user would (under Xvfb), and through the script executor the viewer installs.
	/// </summary>
	[Collection("ControlsWindows")]
	public class FormsJobsTests
	{
		/// <summary>
		/// Reads a private instance field by reflection. A wrong name makes GetField return null,
		/// so GetValue throws NullReferenceException. A wrong T throws InvalidCastException.
		/// </summary>
		private static T FormsField<T>(object owner, string name) =>
			(T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		/// <summary>
		/// Calls a private handler with (owner, EventArgs.Empty), as the control itself would. The
		/// return value is dropped, so a handler that awaits returns at its first incomplete await,
		/// and the caller must pump afterwards.
		/// </summary>
		private static void FormsInvoke(object owner, string name) =>
			owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });

		/// <summary>Runs the message loop until done says so (10 s at most).</summary>
		private static void FormsPump(Func<bool> done)
		{
			// done is checked before each pass, so a condition that is already true returns at
			// once without pumping.
			var sw = Stopwatch.StartNew();
			while (!done() && sw.Elapsed < TimeSpan.FromSeconds(10))
			{
				Application.DoEvents();
				// The short sleep keeps the wait from spinning the CPU. On timeout the loop just
				// ends, and the test's asserts then report what did not happen.
				System.Threading.Thread.Sleep(10);
			}
		}


		/// <summary>
		/// Handing manager.LayerSet to the constructor puts the layer in the set; the later
		/// LayerSet counts and the script's LookupDescription('wells') rely on this. Description is
		/// set to the name because the script looks layers up by description.
		/// </summary>
		private static Layer FormsTableLayer(SceneManager manager, string name, DataTable table) =>
			new Layer(manager, name, manager.LayerSet, true) { Data = table, Description = name };

		[Fact]
		public void JoinByKeyCopiesTheMatchingSourceValuesIntoTheTargetLayer()
		{
			var manager = new SceneManager();
			var wells = new DataTable("wells");
			wells.Columns.Add("ID", typeof(int));
			wells.Columns.Add("Depth", typeof(double));
			wells.Rows.Add(1, 10.0);
			wells.Rows.Add(2, 20.0);
			wells.Rows.Add(3, 30.0);
			var owners = new DataTable("owners");
			owners.Columns.Add("WellID", typeof(int));
			owners.Columns.Add("Owner", typeof(string));
			// The owner keys come out of order and include 4, which no well has, so only a match
			// by key can give the expected result. Well 1 gets DBNull, well 2 gets Bob, well 3
			// gets Carol, and owner 4 is dropped.
			owners.Rows.Add(3, "Carol");
			owners.Rows.Add(2, "Bob");
			owners.Rows.Add(4, "Dave");
			Layer target = FormsTableLayer(manager, "wells", wells);
			Layer source = FormsTableLayer(manager, "owners", owners);

			using (var form = new frmJoin())
			{
				form.Manager = manager;
				form.Show();
				Application.DoEvents();
				// The target is chosen before the source; the column grid then lists the source's
				// columns, WellID and Owner.
				FormsField<ucLayerChoices>(form, "cbLayerToJoin").SelectedLayer = target;
				FormsField<ucLayerChoices>(form, "cbUsingLayer").SelectedLayer = source;
				// WellID is linked to the target's ID as the join key, and only Owner is marked
				// for copying.
				var columns = (IList<frmJoin.ColumnSelection>)FormsField<DevExpress.XtraGrid.GridControl>(form, "gdColumns").DataSource;
				columns.Single(c => c.Name == "WellID").LinkName = "ID";
				columns.Single(c => c.Name == "Owner").Use = true;
				// With no new layer made, the join writes into the wells table itself, which is
				// what the asserts read.
				FormsField<CheckBox>(form, "chkCreateLayer").Checked = false;

				FormsInvoke(form, "cmdJoin_Click");
				// The form hides itself when the join ends.
				FormsPump(() => !form.Visible);
			}

			Assert.True(wells.Columns.Contains("Owner"));
			Assert.Equal(DBNull.Value, wells.Rows[0]["Owner"]);
			Assert.Equal("Bob", wells.Rows[1]["Owner"]);
			Assert.Equal("Carol", wells.Rows[2]["Owner"]);
		}

		/// <summary>
		/// Samples give A = 1.5 + 2.5 = 4.0 and B = 2.0, two keys from three rows.
		/// </summary>
		[Fact]
		public void ConsolidationMakesOneRowPerKeyWithTheSums()
		{
			var manager = new SceneManager();
			var samples = new DataTable("samples");
			samples.Columns.Add("Hole", typeof(string));
			samples.Columns.Add("Grade", typeof(double));
			samples.Rows.Add("A", 1.5);
			samples.Rows.Add("B", 2.0);
			samples.Rows.Add("A", 2.5);
			Layer layer = FormsTableLayer(manager, "samples", samples);

			using (var form = new ConsolidateLayerForm())
			{
				form.Manager = manager;
				form.Show();
				Application.DoEvents();
				FormsField<ucLayerChoices>(form, "LayerFromComboBox").SelectedLayer = layer;
				// The form's own consolidator is emptied and given a single Sum item, so Grade is
				// the only aggregated column.
				var consolidator = FormsField<DataTableConsolidator>(form, "_LayerConsolidator");
				consolidator.KeyColumnName = "Hole";
				consolidator.Items.Clear();
				consolidator.Items.Add(new DataTableConsolidatorItem { ColumnName = "Grade", NewColumnName = "GradeSum", Type = DataTableConsolidationTypeEnum.Sum });

				// The new layer passes through its properties dialog, accepted here.
				var accept = new Timer { Interval = 50 };
				// The tick runs on the UI thread during the DoEvents calls in FormsPump. Setting
				// DialogResult on a modal form closes it, which lets the click go on.
				accept.Tick += (s, e) =>
				{
					foreach (var dialog in Application.OpenForms.OfType<frmLayerProperties>().ToList())
						dialog.DialogResult = DialogResult.OK;
				};
				accept.Start();
				// The click awaits the consolidation and goes on on the UI thread's context, as under Application.Run
				// (the test runner's own context would send it to another thread).
				var context = System.Threading.SynchronizationContext.Current;
				// The previous context is saved on the line above and put back once the new layer
				// has appeared.
				System.Threading.SynchronizationContext.SetSynchronizationContext(new WinFormsFormContext(form));
				FormsInvoke(form, "ConsolidateButton_Click");
				// More than one layer means the consolidated layer has joined the set, since the
				// sample layer is already in it.
				FormsPump(() => manager.LayerSet.Count() > 1);
				System.Threading.SynchronizationContext.SetSynchronizationContext(context);
				accept.Stop();
			}

			// Single fails if the consolidation added no layer or more than one.
			Layer consolidated = manager.LayerSet.Single(l => l != layer);
			var table = (DataTable)consolidated.Data;
			Assert.Equal(2, table.Rows.Count);
			// Sums are read by column position 1 rather than by name, because the key column comes
			// first.
			var sums = table.Rows.Cast<DataRow>().ToDictionary(r => r["Hole"].ToString(), r => Convert.ToDouble(r[1]));
			Assert.Equal(4.0, sums["A"]);
			Assert.Equal(2.0, sums["B"]);
			// The key column comes first: it keeps its format, and the sums column is formatted.
			Assert.Equal("", consolidated.ColumnProperties["Hole"].Format);
			Assert.Equal("n3", consolidated.ColumnProperties[table.Columns[1].ColumnName].Format);
		}

		[Fact]
		public void ScriptRunsOverALayersRecordsAndKeepsItsEnvironment()
		{
			var manager = new SceneManager();
			var wells = new DataTable("wells");
			wells.Columns.Add("Depth", typeof(double));
			wells.Rows.Add(10.0);
			wells.Rows.Add(25.0);
			FormsTableLayer(manager, "wells", wells);
			// The script doubles every Depth value, so two runs give 10 → 20 → 40 and 25 → 50 →
			// 100.
			var executor = new JavaScriptExecutor(manager);
			var item = new ScriptItem
			{
				Script = "var t = Manager.LayerSet.LookupDescription('wells').Data;" +
					"for (var i = 0; i < t.Rows.Count; i++) { var r = t.Rows[i]; r['Depth'] = r['Depth'] * 2; }"
			};

			executor.Execute(item);
			// The environment made by the first run is kept, so Assert.Same can show that the
			// second run reuses it.
			var environment = item.Environment;
			executor.Execute(item);

			Assert.Equal(new[] { 40.0, 100.0 }, wells.Rows.Cast<DataRow>().Select(r => (double)r["Depth"]));
			Assert.Same(environment, item.Environment);
		}

		[Fact]
		public void WrongScriptsAreReportedWithTheirLine()
		{
			var executor = new JavaScriptExecutor(new SceneManager());

			// The second line, "var = ;", does not parse. Validate reports it without running the
			// script, with 1-based line numbers.
			IList<ScriptExecutionException> errors = executor.Validate(new ScriptItem { Script = "var a = 1;\nvar = ;" });
			var item = new ScriptItem { Script = "\n\nundefinedFunction();" };
			var thrown = Assert.Throws<ScriptExecutionException>(() => executor.Execute(item));

			Assert.Equal(2, Assert.Single(errors).Line);
			Assert.Equal(3, thrown.Line);
			// The thrown exception is also stored as LastException on the item's environment.
			Assert.Same(thrown, ((JavaScriptEnvironment)item.Environment).LastException);
		}

		[Fact]
		public void RecordEditorShowsTheChosenRowOfTheLayer()
		{
			var manager = new SceneManager();
			var wells = new DataTable("wells");
			wells.Columns.Add("Name", typeof(string));
			wells.Columns.Add("Depth", typeof(double));
			wells.Rows.Add("north", 10.0);
			wells.Rows.Add("south", 25.0);
			Layer layer = FormsTableLayer(manager, "wells", wells);

			using (var form = new Form())
			{
				// Manager is set before the Layer, and the Layer is set only after the form is
				// shown.
				var editor = new ucEditRecord { Dock = DockStyle.Fill, Manager = manager };
				form.Controls.Add(editor);
				form.Show();
				editor.Layer = layer;
				// Index 1 is the second row, "south".
				editor.CurrentRecordIndex = 1;
				Application.DoEvents();

				// The pump before this lets the bindings push their values; only data-bound
				// controls are checked, so labels are ignored.
				var texts = FormsAllControls(editor).Where(c => c.DataBindings.Count > 0).Select(c => c.Text).ToList();
				Assert.Contains("south", texts);
				Assert.DoesNotContain("north", texts);
			}
		}

		[Fact]
		public void VertexPanelWithoutAGeometryStaysEmptyWhenAnEditIsRecorded()
		{
			var manager = new SceneManager();
			var roads = new DataTable("roads");
			roads.Columns.Add("Shape", typeof(Geometry));
			// One three-point line gives the layer exactly one geometry, which
			// AllGeometries.Single relies on.
			roads.Rows.Add(Geometry.Parse("LINESTRING(0 0,10 10,20 0)"));
			Layer layer = FormsTableLayer(manager, "roads", roads);
			Geometry road = layer.AllGeometries.Single();

			using (var form = new Form())
			{
				var editor = new ucVertexEdit { Dock = DockStyle.Fill };
				form.Controls.Add(editor);
				// The manager is set after the editor is on the form and before the form is shown.
				editor.SceneManager = manager;
				form.Show();
				Application.DoEvents();

				// An edit elsewhere records its undo step while the vertex panel shows no geometry.
				manager.SetUndoRow(UndoItem.State.Modified, road, "Move");
				Application.DoEvents();

				// The undo row for another geometry must not load that geometry into the panel.
				Assert.Null(editor.Geometry);
				// Assert.Empty throws on null, so the grid's data source must be set and empty.
				Assert.Empty((System.Collections.IList)FormsField<DevExpress.XtraGrid.GridControl>(editor, "gcView").DataSource);
			}
		}

		[Fact]
		public void CharacterChooserShowsThePixelUnitOfAPixelSpecAndUsesPointsForPt()
		{
			using (var form = new frmChooseChar())
			{
				// The path reads font, size with unit, then character code; a Pixel unit must show
				// as "px".
				form.Path = "Arial, 12 Pixel, 65";
				form.Show();
				Application.DoEvents();
				var unit = FormsField<ComboBox>(form, "cbUnit");

				Assert.Equal("px", unit.Text);

				// Choosing "pt" must switch the character grid's font unit to GraphicsUnit.Point.
				unit.SelectedIndex = unit.Items.IndexOf("pt");
				Application.DoEvents();
				Assert.Equal(System.Drawing.GraphicsUnit.Point, FormsField<DataGridView>(form, "dgvMapChars").Font.Unit);
			}
		}

		[Fact]
		public void CharacterPickedInTheChooserOpensItAgainWithItsSizeAndUnit()
		{
			string picked;
			using (var first = new frmChooseChar())
			{
				// An empty path starts the form on its defaults; reopening shows these are 12 pt.
				first.Path = "";
				first.Show();
				Application.DoEvents();
				var grid = FormsField<DataGridView>(first, "dgvMapChars");
				// Making a grid cell current rewrites Path, which is read back before the form is
				// disposed.
				grid.CurrentCell = grid.Rows[8].Cells[1];
				picked = first.Path;
			}

			using (var again = new frmChooseChar())
			{
				again.Path = picked;
				again.Show();
				Application.DoEvents();
				Assert.EndsWith(", 65", picked);
				Assert.Equal("pt", FormsField<ComboBox>(again, "cbUnit").Text);
				Assert.Equal(12m, FormsField<NumericUpDown>(again, "nudSize").Value);
			}
		}

		/// <summary>
		/// Walks the tree depth first, each control before its children, leaving out the parent
		/// itself.
		/// </summary>
		private static IEnumerable<Control> FormsAllControls(Control parent) =>
			parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(FormsAllControls(c)));
	}
}
