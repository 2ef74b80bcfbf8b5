/*
 * Runs the viewer's geometry and data commands on in-memory layers and checks what they do to the
 * layer tables and geometries. Each test builds a SceneManager and layers through NewLayer,
 * highlights geometries or fills columns, and then starts a command by setting its Manager, which
 * opens the command's window. RunCommand drives that window: a timer closes message boxes and
 * records their texts, a set-up delegate fills the form in, the named button is clicked through
 * the protected OnClick, and the form is pumped until an optional done predicate holds. Tests
 * whose window is modal use their own timer instead, because setting Manager only returns once
 * that window has closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's geometry and data commands started as the viewer starts them (the command is handed the scene manager), on a
	/// SceneManager and layers made here: the scene stays behind its licence check, so the windows they open have no owner.
	/// </summary>
	[Collection("WinForms")]
	public class CommandsTests
	{
		/// <summary>
		/// Builds a layer whose table has one geometry column, "Shape", and one row per WKT string
		/// in the given order; the tests rely on reading rows and AllGeometries by the same index.
		/// With no WKT the table is empty, which is how the target layers of copy and draw commands
		/// are made. AllowGraphicEditing is set so commands that count only editable geometries act
		/// on it.
		/// </summary>
		private static Layer NewLayer(SceneManager manager, string key, params string[] wkt)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			foreach (string w in wkt) table.Rows.Add(Geometry.Parse(w));
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key, AllowGraphicEditing = true };
		}

		/// <summary>
		/// Depth first, each control comes before its own children; c itself is not yielded. The
		/// enumeration is lazy, so it reads the control tree as it stands when enumerated.
		/// </summary>
		private static IEnumerable<Control> AllControls(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control d in AllControls(child)) yield return d;
			}
		}

		/// <summary>Starts the command on the manager, clicks the named button of the window it opened and closes the window.
		/// Message boxes the click shows are closed and their texts returned.</summary>
		private static List<string> RunCommand<TForm>(CommandHandlerBase command, SceneManager manager, string button, Action<TForm> setUp = null, Func<TForm, bool> done = null) where TForm : Form
		{
			// Collected across every tick of the timer, so boxes shown at any point during the run
			// are reported.
			var messages = new List<string>();
			// A Windows Forms timer ticks on the UI thread, and only while messages are pumped,
			// such as inside a message box's own modal loop or a DoEvents call; that is what lets
			// it close boxes that would otherwise block the test.
			var closer = new Timer { Interval = 50 };
			closer.Tick += (s, e) =>
			{
				// ToList copies the matching forms first, because closing a box changes
				// Application.OpenForms while it is being walked.
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
				{
					// Mono draws the text itself: it is read from the box's string fields.
					messages.Add(string.Join(" ", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
						.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))) + " " + box.Text);
					box.Close();
				}
			};
			closer.Start();
			try
			{
				// Setting Manager is what starts the command and opens its window; Single throws
				// if no such window or more than one is open, including one left over from an
				// earlier test.
				command.Manager = manager;
				TForm form = Application.OpenForms.OfType<TForm>().Single();
				try
				{
					// Runs before the click, so the form's fields hold the test's values when the
					// button's handler reads them.
					setUp?.Invoke(form);
					// Clicked as a user would, also when its tab page is not the one showing (PerformClick skips hidden buttons).
					Control target = AllControls(form).Single(c => c.Name == button);
					// Calling OnClick directly raises the Click event whatever the button's
					// visibility or tab page.
					typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, new object[] { EventArgs.Empty });
					// Lets work queued by the click run, including message boxes that the timer
					// then closes.
					Application.DoEvents();
					// A job run on a worker thread: its window is pumped until it is done (10 s at most).
					var watch = System.Diagnostics.Stopwatch.StartNew();
					// With no done predicate the loop is skipped. It stops when done returns true
					// or after 10 s; a timeout does not fail here, and the test's own asserts show
					// it.
					while (done != null && !done(form) && watch.Elapsed < TimeSpan.FromSeconds(10))
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(10);
					}
				}
				finally
				{
					// Some windows only hide on close (kept for reuse): disposing takes them away.
					if (!form.IsDisposed) { form.Close(); form.Dispose(); }
				}
			}
			finally
			{
				// Disposing stops the timer, so it cannot close boxes belonging to a later test.
				closer.Dispose();
			}
			// Each entry joins the box's private string fields and its caption with spaces, so
			// tests match messages with Contains, not equality.
			return messages;
		}

		/// <summary>
		/// Codes above 1000 are taken as 3D; the code is read from the base object behind the
		/// geometry.
		/// </summary>
		private static bool Is3D(Geometry g) => (int)g.BaseObject().GeometryCode > 1000;

		/// <summary>
		/// Reads a private instance field of the form by name; if the field is renamed, GetField
		/// returns null and the call throws.
		/// </summary>
		private static T Field<T>(Form form, string name) =>
			(T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);

		[Fact]
		public void ConvertTo2DFlattensOnlyTheHighlightedEditableGeometries()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "survey", "LINESTRING Z (0 0 5,10 0 6)", "LINESTRING Z (0 5 7,10 5 8)");
			// The first row's line, the one lying at y 0.
			Geometry first = layer.AllGeometries.First();
			first.Highlighted = true;

			// Only the first line is highlighted, so only it may lose its Z values.
			RunCommand<frmConvertTo2D>(new ConvertTo2DCommand(), manager, "cmdConvert");

			List<Geometry> after = layer.AllGeometries.ToList();
			Assert.Equal(2, after.Count);
			Assert.Single(after, g => Is3D(g));
			// The flattened line is the one that ran along y 0, so its bounds centre has Y 0; the
			// second line, at y 5, stays 3D.
			Assert.Contains(after, g => !Is3D(g) && g.Bounds().Center().Y == 0);
		}

		[Fact]
		public void ConvertTo2DWithNothingHighlightedSaysSoAndChangesNothing()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "survey", "LINESTRING Z (0 0 5,10 0 6)");

			// Nothing is highlighted, so the command is expected to refuse with a message box,
			// which the timer closes and records.
			List<string> messages = RunCommand<frmConvertTo2D>(new ConvertTo2DCommand(), manager, "cmdConvert");

			Assert.Contains(messages, m => m.Contains("No editable geometries selected"));
			Assert.True(Is3D(layer.AllGeometries.Single()));
		}

		[Fact]
		public void FilterDistanceDropsTheVerticesCloserThanThePrecision()
		{
			var manager = new SceneManager();
			// Trace with precision 1: 0 is kept, 0.1 and 0.2 lie within 1 of it and go, 10 is
			// kept, 10.05 goes, 20 is kept, leaving the three vertices asserted.
			Layer layer = NewLayer(manager, "roads", "LINESTRING(0 0,0.1 0,0.2 0,10 0,10.05 0,20 0)");
			layer.AllGeometries.Single().Highlighted = true;

			RunCommand<frmFilterDistance>(new FilterDistanceCommand(), manager, "cmdDone",
				form => Field<NumericUpDown>(form, "nudPrecision").Value = 1);

			var line = (LineString)layer.AllGeometries.Single().BaseObject();
			Assert.Equal(3, line.LineVertices.Count);
		}

		[Fact]
		public void FilterDistanceKeepsTheEndOfA3DLine()
		{
			var manager = new SceneManager();
			// 1 lies exactly 1 from 0, so it is not closer than the precision and stays; 1.5 lies
			// only 0.5 from 1 but is the line's end, which is expected to stay.
			Layer layer = NewLayer(manager, "roads", "LINESTRING Z(0 0 0,1 0 0,1.5 0 0)");
			layer.AllGeometries.Single().Highlighted = true;

			RunCommand<frmFilterDistance>(new FilterDistanceCommand(), manager, "cmdDone",
				form => Field<NumericUpDown>(form, "nudPrecision").Value = 1);

			var line = (LineStringZ)layer.AllGeometries.Single().BaseObject();
			Assert.Equal(new[] { 0, 1, 1.5 }, line.LineVertices.Select(v => v.X));
		}

		/// <summary>Extrapolate Survey with the area table not in key order (B north, A south, C north): each area takes the
		/// mean of the survey values of its own region (A 10, B 20).</summary>
		[Fact]
		public void ExtrapolateSurveyGivesEachAreaTheMeanOfItsRegion()
		{
			var manager = new SceneManager();
			Layer areas = NewLayer(manager, "areas", "POINT(0 0)", "POINT(1 0)", "POINT(2 0)");
			var area = (DataTable)areas.Data;
			area.Columns.Add("Area", typeof(string));
			area.Columns.Add("Region", typeof(string));
			area.Columns.Add("Au", typeof(double));
			// Rows in table order: row 0 is area B in the north, row 1 area A in the south, row 2
			// area C in the north; C has no survey sample of its own.
			foreach (var (row, key, region) in new[] { (0, "B", "north"), (1, "A", "south"), (2, "C", "north") }) { area.Rows[row]["Area"] = key; area.Rows[row]["Region"] = region; }
			Layer survey = NewLayer(manager, "survey", "POINT(0 0)", "POINT(1 0)");
			var samples = (DataTable)survey.Data;
			samples.Columns.Add("Area", typeof(string));
			samples.Columns.Add("Au", typeof(double));
			samples.Rows[0]["Area"] = "A"; samples.Rows[0]["Au"] = 10.0;
			samples.Rows[1]["Area"] = "B"; samples.Rows[1]["Au"] = 20.0;
			// Makes the first tick with the form open fill it in and press Extrapolate once; later
			// ticks only wait for the run to end.
			bool started = false;
			// The command shows its window modally: the timer fills it in, presses Extrapolate and closes it when the run is done.
			var fill = new Timer { Interval = 50 };
			fill.Tick += (s, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) box.Close();
				var form = Application.OpenForms.OfType<frmExtrapolateSurvey>().FirstOrDefault();
				if (form == null) return;
				if (!started)
				{
					started = true;
					form.SurveyLayer = survey;
					form.ExtrapolationLayer = areas;
					// The key columns are picked by name on both layers, so survey samples are
					// joined to areas through "Area".
					Field<ComboBox>(form, "cbSurveyAreaKey").SelectedItem = "Area";
					Field<ComboBox>(form, "cbExtrapolationAreaKey").SelectedItem = "Area";
					var values = Field<CheckedListBox>(form, "clbValueColumns");
					values.SetItemChecked(values.Items.IndexOf("Au"), true);
					var segments = Field<CheckedListBox>(form, "cbSegmentationColumns");
					segments.SetItemChecked(segments.Items.IndexOf("Region"), true);
					Field<Button>(form, "cmdExtrapolate").PerformClick();
				}
				else if (Field<System.Threading.Tasks.Task>(form, "task") == null)
				{
					fill.Stop();
					form.Close();
				}
			};
			fill.Start();

			// The command is not kept: setting Manager shows the modal window, and this line only
			// returns after the timer has closed it.
			new ExtrapolateSurveyCommand { Manager = manager };

			fill.Dispose();
			// Segmenting by Region: north holds only B's sample, 20, so both B (row 0) and C (row
			// 2) get 20; south holds only A's 10, so row 1 gets 10.
			Assert.Equal(new object[] { 20.0, 10.0, 20.0 }, area.Rows.Cast<DataRow>().Select(r => r["Au"]).ToArray());
		}

		[Fact]
		public void CreateIdsNumbersTheRowsByTheCheckedColumn()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "wells", "POINT(0 0)", "POINT(1 1)", "POINT(2 2)");
			var table = (DataTable)layer.Data;
			table.Columns.Add("Owner", typeof(string));
			table.Columns.Add("ID", typeof(int));
			table.Rows[0]["Owner"] = "b";
			table.Rows[1]["Owner"] = "a";
			table.Rows[2]["Owner"] = "b";
			// The layer to be numbered is made current before the command starts.
			manager.CurrentLayer = layer;

			// SelectedColumns is set in the form before cmdOK is clicked; Owner holds b, a, b.
			RunCommand<frmCreateIDs>(new CreateIDCommand(), manager, "cmdOK", form => form.SelectedColumns = new[] { "Owner" });

			// Distinct Owner values are numbered in sorted order, a as 0 and b as 1, so rows b, a,
			// b get 1, 0, 1.
			Assert.Equal(new object[] { 1, 0, 1 }, table.Rows.Cast<DataRow>().Select(r => r["ID"]).ToArray());
		}

		[Fact]
		public void CopyOffsetAddsShiftedCopiesToTheNewObjectsLayer()
		{
			var manager = new SceneManager();
			Layer wells = NewLayer(manager, "wells", "POINT(1 2)", "POINT(5 5)");
			Layer drawn = NewLayer(manager, "drawn");
			// Copies go to this empty layer, not to the source layer.
			manager.NewObjectlayer = drawn;
			wells.AllGeometries.First().Highlighted = true;

			RunCommand<frmCopyOffset>(new CopyOffsetCommand(), manager, "cmdCopy", form =>
			{
				form.IsShiftTransform = true;
				// The expected result is a shift of 10 in X and 20 in Y: the highlighted point at
				// (1 2) is copied to (11 22).
				form.ShiftXForm = new AffineTransform(10, 20, 0);
			});

			// The source keeps both rows, and the original point stays at X 1.
			Assert.Equal(2, wells.AllGeometries.Count());
			Assert.Equal(1, wells.AllGeometries.First().Bounds().Center().X, 6);
			SPoint3D copy = drawn.AllGeometries.Single().Bounds().Center();
			Assert.Equal(11, copy.X, 6);
			Assert.Equal(22, copy.Y, 6);
		}
			[Fact]
		public void ProjectOutDrawsOneOffsetLinePerRowOnTheNewObjectsLayer()
		{
			var manager = new SceneManager();
			Layer drawn = NewLayer(manager, "drawn");
			manager.NewObjectlayer = drawn;
			Geometry crest = Geometry.Parse("LINESTRING Z (0 0 100,100 0 100)");

			// The crest runs along the X axis at height 100; each entry row describes one offset
			// line to draw.
			RunCommand<frmProjectOut>(new ProjectOutCommand(), manager, "cmdDrawAsLines", form =>
			{
				form.BaseGeometry = crest;
				// entries is the form's private binding list; AddNew appends a row that the cast
				// exposes as a ProjectEntry.
				var rows = Field<frmProjectOut.ProjectEntries>(form, "entries");
				((frmProjectOut.ProjectEntry)rows.AddNew()).Hor = 5;
				var second = (frmProjectOut.ProjectEntry)rows.AddNew();
				second.Hor = 5;
				second.Vert = -2;
			});

			List<Geometry> lines = drawn.AllGeometries.ToList();
			Assert.Equal(2, lines.Count);
			Assert.All(lines, l => Assert.NotEqual(crest.ToString(), l.ToString()));
			// The second entry also drops by 2 vertically, so its line's centre height differs
			// from the first line's.
			Assert.NotEqual(lines[0].Bounds().Center().Z, lines[1].Bounds().Center().Z);
		}

		[Fact]
		public void AutoClusterNumbersNearbyFeaturesTogether()
		{
			var manager = new SceneManager();
			// Rows 0 and 2 lie 0.01 apart near the origin, and rows 1 and 3 lie 0.01 apart near
			// (10 10).
			Layer wells = NewLayer(manager, "wells", "POINT(0 0)", "POINT(10 10)", "POINT(0.01 0)", "POINT(10.01 10)");
			var table = (DataTable)wells.Data;
			table.Columns.Add("Cluster", typeof(int));
			table.Columns.Add("Weight", typeof(double));

			RunCommand<frmAutoCluster>(new AutoClusterCommand(), manager, "cmdCompute", form =>
			{
				form.SelectedLayer = wells;
				// The combo's item is the DataColumn itself, not its name.
				Field<ComboBox>(form, "cbField").SelectedItem = table.Columns["Cluster"];
				// Count: each feature weighs one, at most two a cluster.
				Field<ComboBox>(form, "cbAggregation").SelectedIndex = 1;
				form.AggregationLimit = 2;
			});

			object[] clusters = table.Rows.Cast<DataRow>().Select(r => r["Cluster"]).ToArray();
			// Every row must get a number, not only some of them.
			Assert.DoesNotContain(DBNull.Value, clusters);
			Assert.Equal(clusters[0], clusters[2]);
			Assert.Equal(clusters[1], clusters[3]);
			Assert.NotEqual(clusters[0], clusters[1]);
		}

		[Fact]
		public void AutoClusterNumbersNewClustersAfterTheHighestExistingOne()
		{
			var manager = new SceneManager();
			Layer wells = NewLayer(manager, "wells", "POINT(0 0)", "POINT(0.01 0)", "POINT(10 10)", "POINT(10.01 10)", "POINT(20 20)", "POINT(20.01 20)");
			var table = (DataTable)wells.Data;
			table.Columns.Add("Cluster", typeof(int));
			table.Columns.Add("Weight", typeof(double));
			// Integer division gives rows 0 to 3 the clusters 0, 0, 1, 1.
			for (int i = 0; i < 4; i++) table.Rows[i]["Cluster"] = i / 2;
			// Only the last two points, the pair near (20 20), are highlighted.
			foreach (Geometry g in wells.AllGeometries.Skip(4)) g.Highlighted = true;

			RunCommand<frmAutoCluster>(new AutoClusterCommand(), manager, "cmdCompute", form =>
			{
				form.SelectedLayer = wells;
				Field<ComboBox>(form, "cbField").SelectedItem = table.Columns["Cluster"];
				Field<ComboBox>(form, "cbAggregation").SelectedIndex = 1;
				form.AggregationLimit = 2;
				Field<CheckBox>(form, "chkSelected").Checked = true;
			});

			// With only the selected rows clustered, the existing numbers stay and the new pair
			// takes 2, one above the highest existing cluster.
			Assert.Equal(new object[] { 0, 0, 1, 1, 2, 2 }, table.Rows.Cast<DataRow>().Select(r => r["Cluster"]).ToArray());
		}

		[Fact]
		public void ReverseAndLineToPolygonChangeTheHighlightedLinesInPlace()
		{
			var manager = new SceneManager();
			Layer roads = NewLayer(manager, "roads", "LINESTRING(0 0,10 0,10 10,0 10,0 0)", "LINESTRING(5 5,6 6)");
			Geometry ring = roads.AllGeometries.First();
			ring.Highlighted = true;

			// This command opens no window: setting Manager reverses the highlighted ring at once.
			new ReverseCommand { Manager = manager };
			var reversed = (LineString)roads.AllGeometries.First().BaseObject();
			// (0 0,10 0,10 10,0 10,0 0) runs the other way round: (0 0,0 10,...).
			Assert.Equal(0, reversed.LineVertices[1].X);
			Assert.Equal(10, reversed.LineVertices[1].Y);

			new ConvertLineStringToPolygonCommand { Manager = manager };
			// The highlighted ring becomes a multipolygon, and the line that was not highlighted
			// stays a line string.
			Assert.Contains(roads.AllGeometries, g => g.BaseObject().GeometryCode == GeometryTypeCode.MULTIPOLYGON);
			Assert.Contains(roads.AllGeometries, g => g.BaseObject().GeometryCode == GeometryTypeCode.LINESTRING);
		}
			[Fact]
		public void MoveGeometriesTakesTheHighlightedFeaturesToTheTypedPoint()
		{
			var manager = new SceneManager();
			Layer wells = NewLayer(manager, "wells", "POINT(1 2)", "POINT(3 2)", "POINT(50 50)");
			foreach (Geometry g in wells.AllGeometries.Take(2)) g.Highlighted = true;

			new MoveGeometries { Manager = manager };
			// The command leaves its point window open without blocking; setting the point and
			// closing the window is what applies the move, and using disposes the window.
			using (frmPlacePoint form = Application.OpenForms.OfType<frmPlacePoint>().Single())
			{
				// The pair moves by its centroid (2 2) to (12 7).
				form.PlacePoint.Coordinates = new SPoint3D(12, 7, 0);
				form.Close();
			}

			// The offset is (12 7) minus (2 2), that is (10 5), so (1 2) goes to (11 7) and (3 2)
			// to (13 7); the unhighlighted point stays at X 50.
			var moved = wells.AllGeometries.Select(g => g.Bounds().Center()).ToList();
			Assert.Equal(11, moved[0].X, 6);
			Assert.Equal(7, moved[0].Y, 6);
			Assert.Equal(13, moved[1].X, 6);
			Assert.Equal(50, moved[2].X, 6);
		}
			[Fact]
		public void ViewRelationsKeepsTheRelationMadeInItsDialog()
		{
			var manager = new SceneManager();
			Layer wells = NewLayer(manager, "wells", "POINT(0 0)");
			((DataTable)wells.Data).Columns.Add("ID", typeof(int));
			// Made under wells.Children, so samples is a child layer of wells.
			var samples = new Layer(manager, "samples", wells.Children, true) { Description = "samples", Data = new DataTable("samples") };
			((DataTable)samples.Data).Columns.Add("WellID", typeof(int));
			manager.CurrentLayer = wells;
			bool seen = false;
			// The command shows the dialog modally: the timer fills it in and presses OK (or, failing that, closes it).
			var fill = new Timer { Interval = 50 };
			fill.Tick += (s, e) =>
			{
				var dialog = Application.OpenForms.OfType<BrireLix.Spatial.Controls.Forms.frmRelations>().FirstOrDefault();
				// seen makes the dialog be filled only once; stopping the timer keeps it from
				// ticking into later tests.
				if (dialog == null || seen) return;
				seen = true;
				fill.Stop();
				try
				{
					var buttons = AllControls(dialog).OfType<Button>().ToList();
					buttons.Single(b => b.Text == "Add").PerformClick();
					var combos = AllControls(dialog).OfType<ComboBox>().ToList();
					combos.Single(c => c.Name == "cbParent").SelectedItem = wells;
					combos.Single(c => c.Name == "cbChild").SelectedItem = samples;
					// One join row: the parent's ID column against the child's WellID column.
					AllControls(dialog).OfType<DataGridView>().Single().Rows.Add("ID", "WellID");
					buttons.Single(b => b.Text == "OK").PerformClick();
				}
				finally
				{
					// If OK did not close the dialog, or a step threw, the dialog is cancelled so
					// the modal call returns rather than hanging.
					if (dialog.Visible) dialog.DialogResult = DialogResult.Cancel;
				}
			};
			fill.Start();

			new ViewRelationsCommand { Manager = manager };

			// Proves the dialog was shown and filled, not merely that a relation exists.
			Assert.True(seen);
			var relation = wells.Relations.Single();
			Assert.Same(wells, relation.Parent);
			Assert.Same(samples, relation.Child);
			Assert.Equal("WellID", relation.Columns.Single().ChildColumn);
		}
			[Fact]
		public void AggregateLayersSumsThePointsInsideEachBlock()
		{
			var manager = new SceneManager();
			Layer wells = NewLayer(manager, "wells", "POINT(1 1)", "POINT(2 2)", "POINT(20 20)");
			var source = (DataTable)wells.Data;
			source.Columns.Add("Tonnes", typeof(double));
			// Tonnes are 2 and 3 for the two points inside the first block and 100 for the point
			// at (20 20) inside the second.
			for (int i = 0; i < 3; i++) source.Rows[i]["Tonnes"] = new[] { 2.0, 3.0, 100.0 }[i];
			Layer blocks = NewLayer(manager, "blocks", "POLYGON((0 0,10 0,10 10,0 10,0 0))", "POLYGON((15 15,30 15,30 30,15 30,15 15))");

			RunCommand<AggregateLayersForm>(new AggregateLayersCommand(), manager, "AggregateButton", form =>
			{
				Field<BrireLix.Spatial.Controls.UserControls.ucLayerChoices>(form, "LayerFromComboBox").SelectedLayer = wells;
				Field<BrireLix.Spatial.Controls.UserControls.ucLayerChoices>(form, "LayerToComboBox").SelectedLayer = blocks;
				var rows = Field<System.ComponentModel.BindingList<BrireLix.Spatial.VU.Aggregation.AggregationDataField>>(form, "_GridDataFields");
				// Default grid rows are removed, so only the Tonnes sum is computed.
				rows.Clear();
				rows.Add(new BrireLix.Spatial.VU.Aggregation.AggregationDataField { Field = "Tonnes", Aggregation = BrireLix.Spatial.VU.Aggregation.AggregationEnum.Sum, NewName = "TotalTonnes" });
			}, form => !form.Visible);

			var target = (DataTable)blocks.Data;
			Assert.Equal(5.0, Convert.ToDouble(target.Rows[0]["TotalTonnes"]), 6);
			// Sums per block: 2 + 3 = 5 in the first block and 100 in the second.
			Assert.Equal(100.0, Convert.ToDouble(target.Rows[1]["TotalTonnes"]), 6);
		}
			[Fact]
		public void MatchPointsPairsEachFeatureWithTheNearbyRecordSharingItsWords()
		{
			// The match measures distances on the earth: the scene needs its projection (here WGS 84, unprojected).
			var manager = new SceneManager { ProjectionWKT = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]" };
			Layer wells = NewLayer(manager, "wells", "POINT(0 0)", "POINT(1 1)");
			var input = (DataTable)wells.Data;
			input.Columns.Add("Name", typeof(string));
			input.Rows[0]["Name"] = "North Shaft";
			input.Rows[1]["Name"] = "South Pit";
			// Within the 500 m search radius (in degrees here) of the first well lie two records; only one shares its words.
			Layer register = NewLayer(manager, "register", "POINT(0.002 0)", "POINT(0.001 0)", "POINT(1.001 1)");
			var reference = (DataTable)register.Data;
			reference.Columns.Add("Title", typeof(string));
			reference.Rows[0]["Title"] = "Quarry East";
			reference.Rows[1]["Title"] = "shaft north";
			reference.Rows[2]["Title"] = "Pit South";
			// Set by the done predicate, which is polled until the result grid's data source is a
			// DataTable.
			DataTable results = null;

			List<string> messages = RunCommand<frmMatchPoints>(new MatchPointsCommand(), manager, "cmdMatch", form =>
			{
				Field<BrireLix.Spatial.Controls.UserControls.ucLayerChoices>(form, "cbLayerToMatchFrom").SelectedLayer = wells;
				Field<BrireLix.Spatial.Controls.UserControls.ucLayerChoices>(form, "cbUsingBaseLayer").SelectedLayer = register;
				Field<System.ComponentModel.BindingList<frmMatchPoints.MatchItem>>(form, "items")
					.Add(new frmMatchPoints.MatchItem { InMatchColumns = "Name", BaseMatchColumns = "Title" });
			}, form => (results = Field<DevExpress.XtraGrid.GridControl>(form, "gdResults").DataSource as DataTable) != null);

			// The recorded message texts are the failure message, so a box shown instead of
			// results explains the failure.
			Assert.True(results != null, string.Join(" | ", messages));
			// Words are matched regardless of case and order: "North Shaft" pairs with "shaft
			// north" rather than with the nearer-listed "Quarry East", and "South Pit" with "Pit
			// South".
			Assert.Equal(new[] { "shaft north", "Pit South" }, results.Rows.Cast<DataRow>().Select(r => (string)r["Title"]).ToArray());
			Assert.Equal(2, results.Rows[0]["Count"]);
		}
			[Fact]
		public void LoadOfflineLoadsTheLayersThatAreNotLoadedAutomatically()
		{
			var manager = new SceneManager();
			// The layer is not loaded automatically, so it is what the offline dialog should list;
			// its CommandText names a Grade column of type Double.
			var samples = new Layer(manager, "samples", manager.LayerSet, true) { Description = "samples", AutoLoad = false, CommandText = "\"Grade\",System.Double;" };
			samples.Loader = new NullLayerLoader { Layer = samples };
			bool seen = false;
			// The command shows the dialog modally: the timer presses Load, then closes it.
			var press = new Timer { Interval = 50 };
			press.Tick += (s, e) =>
			{
				var dialog = Application.OpenForms.OfType<BrireLix.Spatial.Controls.Forms.frmLoadOffline>().FirstOrDefault();
				// seen makes the dialog be handled once; the timer is stopped right after.
				if (dialog == null || seen) return;
				seen = true;
				press.Stop();
				try
				{
					Assert.Contains("samples", AllControls(dialog).OfType<ListBox>().Single().Items.Cast<object>());
					AllControls(dialog).OfType<Button>().Single(b => b.Text == "Load").PerformClick();
				}
				finally
				{
					// Cancelling ends the modal dialog after Load, or after a failed assert inside
					// the try.
					dialog.DialogResult = DialogResult.Cancel;
				}
			};
			press.Start();

			new LoadOfflineCommand { Manager = manager };

			Assert.True(seen);
			// Loading is expected to have built the table with the Grade column named in
			// CommandText.
			Assert.True(((DataTable)samples.Data).Columns.Contains("Grade"));
		}

		[Theory]
		[InlineData("LINESTRING(0 2,50 4,100 2)", "Average route deviation: 3.000\nMaximum route deviation: 4.000")]
		[InlineData("LINESTRING(0 1,20 0,100 1)", "Average route deviation: 0.500\nMaximum route deviation: 1.000")]
		[InlineData(null, "Highlight two line strings")]
		public void CompareStringsReportsTheRouteDeviationOfTheActualLineFromThePlan(string actual, string expected)
		{
			var manager = new SceneManager();
			// The planned line runs along y 0 from 0 to 100; the null case drops the actual line,
			// and the polygon is never a line string.
			Layer layer = NewLayer(manager, "haul", new[] { "LINESTRING(0 0,100 0)", actual, "POLYGON((0 0,1 0,1 1,0 0))" }.Where(w => w != null).ToArray());
			foreach (Geometry g in layer.AllGeometries) g.Highlighted = true;
			Label result = null;

			// The result label is captured in set-up and read after the click has filled it.
			RunCommand<frmCompareStrings>(new CompareStringsCommand(), manager, "cmdCompare", form => result = AllControls(form).OfType<Label>().Single());

			// The averages follow the deviation along the plan: in the first case it rises from 2
			// to 4 over x 0 to 50 and falls back, mean 3, maximum 4; in the second it falls from 1
			// to 0 and rises back, mean 0.5. A plain mean of the vertex deviations would give
			// 2.667 in the first case.
			Assert.Contains(expected, result.Text);
		}
	}
}
