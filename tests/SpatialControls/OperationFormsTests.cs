/*
 * Starts operation windows the way their commands and callers do, then checks the effect on the
 * data. The four cases are a join limited to highlighted source features, deleting two selected
 * instruction rows, a progress window started again after a close, and the orientation window on a
 * manager with no scene. Private controls and handlers are reached by reflection.
 * Application.DoEvents pumps the message loop so shown forms load and queued work runs. Message
 * boxes are answered by a polling timer, since a modal box would otherwise hold the test thread.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's operation windows as their commands and callers start them, on a SceneManager made here (its scene stays behind the
	/// licence check): the join's source selection, the instruction list's delete, the progress window reused after a close and
	/// the orientation window without a scene.
	/// </summary>
	[Collection("WinForms")]
	public class OperationFormsTests
	{
		/// <summary>
		/// Forwards to LayerPropertiesTests.Field so every test here reads private fields the same
		/// way.
		/// </summary>
		private static T Field<T>(object owner, string name) => LayerPropertiesTests.Field<T>(owner, name);

		/// <summary>Answers Yes to every message box the job shows.</summary>
		private static void AnsweringYes(Action job)
		{
			// A WinForms timer ticks on the UI thread's message loop, which a modal message box
			// keeps running, so every 50 ms a tick can find the open box and answer it while job
			// still waits on it.
			using (var yes = new Timer { Interval = 50 })
			{
				yes.Tick += (s, e) =>
				{
					// ToList copies the matches first, since setting DialogResult on a modal form
					// closes it and OpenForms changes during the loop.
					foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
						box.DialogResult = DialogResult.Yes;
				};
				yes.Start();
				job();
			}
		}

		[Fact]
		public void JoinWithUseSelectedTakesOnlyTheSelectedSourceFeatures()
		{
			var manager = new SceneManager();
			var wells = new DataTable("wells");
			wells.Columns.Add("ID", typeof(int));
			wells.Rows.Add(1);
			wells.Rows.Add(2);
			var owners = new DataTable("owners");
			owners.Columns.Add("Shape", typeof(Geometry));
			owners.Columns.Add("WellID", typeof(int));
			owners.Columns.Add("Owner", typeof(string));
			owners.Rows.Add(Geometry.Parse("POINT(0 0)"), 1, "Ann");
			owners.Rows.Add(Geometry.Parse("POINT(1 1)"), 2, "Bob");
			Layer target = new Layer(manager, "wells", manager.LayerSet, true) { Data = wells, Description = "wells" };
			Layer source = new Layer(manager, "owners", manager.LayerSet, true) { Data = owners, Description = "owners" };
			// Only the owner at X = 1 (Bob, WellID 2) is highlighted, so it is the one feature
			// chkUseSelected lets the join use.
			source.AllGeometries.Single(g => g.Bounds().Center().X == 1).Highlighted = true;

			using (var form = new frmJoin())
			{
				form.Manager = manager;
				form.Show();
				Application.DoEvents();
				Field<ucLayerChoices>(form, "cbLayerToJoin").SelectedLayer = target;
				Field<ucLayerChoices>(form, "cbUsingLayer").SelectedLayer = source;
				// The column grid is bound to the form's list of ColumnSelection rows, so editing
				// those rows has the same effect as editing the grid.
				var columns = (System.Collections.Generic.IList<frmJoin.ColumnSelection>)Field<DevExpress.XtraGrid.GridControl>(form, "gdColumns").DataSource;
				// WellID in the source is linked to ID in the target, and Owner is the one column
				// taken across.
				columns.Single(c => c.Name == "WellID").LinkName = "ID";
				columns.Single(c => c.Name == "Owner").Use = true;
				// With chkCreateLayer off, the join writes into the target's own table, which is
				// why the assertions read wells directly.
				Field<CheckBox>(form, "chkCreateLayer").Checked = false;
				Field<CheckBox>(form, "chkUseSelected").Checked = true;
				// The private OK handler is invoked by reflection; the loop then pumps messages
				// until the form hides itself or 10 seconds pass.
				typeof(frmJoin).GetMethod("cmdJoin_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
				var watch = Stopwatch.StartNew();
				while (form.Visible && watch.Elapsed < TimeSpan.FromSeconds(10)) Application.DoEvents();
			}

			// Ann's row was not highlighted, so well 1 gets DBNull: the Owner column exists but
			// holds no value there.
			Assert.Equal(DBNull.Value, wells.Rows[0]["Owner"]);
			Assert.Equal("Bob", wells.Rows[1]["Owner"]);
		}

		[Fact]
		public void DeletingTwoInstructionsRemovesTheTwoSelected()
		{
			var manager = new SceneManager();
			manager.NewObjectlayer = LayerPropertiesTests.NewLayer(manager, "survey");
			manager.NewObjectlayer.AllowGraphicEditing = true;
			// Setting Manager on the command is what opens frmExcavationInstructions; Single then
			// also checks that exactly one window was opened.
			new ExcavationInstructionCommand().Manager = manager;
			var form = Application.OpenForms.OfType<frmExcavationInstructions>().Single();
			try
			{
				var items = Field<ExcavationInstruction>(form, "instruction").Items;
				// Items at distances 1, 2 and 3; DoEvents lets the grid show them before rows are
				// selected.
				foreach (double d in new[] { 1.0, 2.0, 3.0 }) items.Add(new ExcavationInstruction.InstructionItem { DistanceAlong = d });
				Application.DoEvents();
				var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(form, "gvInstructions");
				// Rows 0 and 1 (distances 1 and 2) are selected, so after the confirmed delete
				// only 3.0 should be left.
				view.SelectRow(0);
				view.SelectRow(1);
				AnsweringYes(() => Field<DevExpress.XtraBars.BarItem>(form, "barBtnDelete").PerformClick());
				Assert.Equal(new[] { 3.0 }, items.Select(i => i.DistanceAlong));
			}
			finally { form.Close(); }
		}

		[Fact]
		public void ProgressWindowClosedByTheUserStartsAgain()
		{
			// One window serves every run of its owner (LayerOperations keeps it): shown, started, closed, then started again.
			using (var worker = new frmBackGroundWorker())
			{
				worker.CancelClicked = () => worker.ActionComplete = true;
				worker.Show();
				worker.Start();
				// Closed while started; Visible after the second Start shows that the same
				// instance can be shown again.
				worker.Close();
				Application.DoEvents();
				worker.Start();
				Assert.True(worker.Visible);
			}
		}

		[Fact]
		public void OrientationWindowOpensOnAManagerWithoutAScene()
		{
			var manager = new SceneManager();
			try
			{
				// The argument "0.00" is passed as it stands; the assertion checks that the opened
				// form got this manager although the manager has no scene.
				new SetViewOrientationCommand("0.00").Manager = manager;
				Assert.Same(manager, Application.OpenForms.OfType<frmGetOrientation>().Single().Manager);
			}
			finally
			{
				// Disposed rather than only closed, so no frmGetOrientation stays in OpenForms for
				// tests that look windows up with Single.
				foreach (Form f in Application.OpenForms.OfType<frmGetOrientation>().ToList()) f.Dispose();
			}
		}
	}
}
