/*
 * Tests for the schedule add-in as a viewer loads it, run against an in-memory host and a
 * three-record layer. ScheduleXLTestHost stands in for the viewer: it records ribbon items and
 * gives the add-in a dock manager. ScheduleXLData.LinkedProject builds a keyed table, registers it
 * as a layer in the scene manager and points a project at it, giving one Dig task per record. Each
 * test then drives the add-in, the schedule list or a frmSchedule window over that project,
 * reaching private controls and handlers through reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraGantt;
using BrireLix.Schedule.Core;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.ScheduleXL;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;
using Task = BrireLix.Schedule.Core.Task;

namespace BrireLix.Tests.ScheduleXL
{
	/// <summary>
	/// The schedule add-in as the viewer loads it: Startup docks the schedule list in the host's dock manager and adds its
	/// ribbon toggle; the list opens a project in the schedule window, whose chart shows the project's tasks and whose
	/// Add precedents button links tasks through the records selected in the scene.
	/// </summary>
	[Collection("WinForms")]
	public class ScheduleXLAddinTests
	{
		[Fact]
		public void StartupDocksTheScheduleListOnceAndItsToggleHidesIt()
		{
			var host = new ScheduleXLTestHost(new SceneManager());
			var addin = new ScheduleXLAddin();

			Assert.True(addin.Startup(host));
			// The host's own root panel holds no UcSchedules, so Single proves that Startup docked
			// exactly one schedule list.
			var panel = host.DockManager.Panels.Single(p => p.Controls.OfType<UcSchedules>().Any());
			// AddItemToRibbonPage only appends to RibbonItems, so this finds the one item the
			// add-in placed on page "BrireLix", group "Project Management".
			var toggle = Assert.IsType<BarCheckItem>(host.RibbonItems.Single(i => i.Page == "BrireLix" && i.Group == "Project Management").Item);
			Assert.Equal("Schedule XL", panel.Text);

			// The toggle is checked and then unchecked so that it really changes state, and
			// unchecking must hide the panel.
			toggle.Checked = true;
			toggle.Checked = false;
			Assert.Equal(DockVisibility.Hidden, panel.Visibility);
			// This runs the other way: showing the panel must check the toggle again.
			panel.Visibility = DockVisibility.Visible;
			Assert.True(toggle.Checked);

			// A second start finds the panel by its ID and adds nothing.
			Assert.True(new ScheduleXLAddin().Startup(host));
			Assert.Single(host.DockManager.Panels, p => p.Controls.OfType<UcSchedules>().Any());
			Assert.Single(host.RibbonItems);
			// Only the first add-in instance is shut down, and the panel it docked must leave the
			// dock manager.
			addin.ShutDown();
			Assert.DoesNotContain(panel, host.DockManager.Panels);
		}

		[Fact]
		public void TheListOpensAProjectInTheScheduleWindowShowingItsTasks()
		{
			var host = new ScheduleXLTestHost(new SceneManager());
			var addin = new ScheduleXLAddin();
			addin.Startup(host);
			var list = host.DockManager.Panels.SelectMany(p => p.Controls.OfType<UcSchedules>()).Single();
			// AddProjectAsync puts a project in addin.ProjectList, and LinkedProject then gives
			// that same project its table, task type and tasks.
			list.AddProjectAsync().Wait();
			var project = ScheduleXLData.LinkedProject(host.SceneManager, addin.ProjectList.Single());

			// OpenProjectAsync shows a frmSchedule, which the test finds among the application's
			// open forms and disposes when it is done.
			list.OpenProjectAsync().Wait();
			using (var form = Application.OpenForms.OfType<frmSchedule>().Single())
			{
				Assert.Same(project, form.Project);
				var chart = ScheduleXLData.Descendants(form).OfType<GanttControl>().Single();
				// The chart has one node per project task, which is three here.
				Assert.Equal(project.Tasks.Count, chart.AllNodesCount);
				// GetDataRecordByNode returns an index into project.Tasks, so node order maps to
				// task IDs built as key plus "_" plus the task type ID.
				Assert.Equal(new[] { "K1_Dig", "K2_Dig", "K3_Dig" }, chart.NodesIterator.All.Select(n => project.Tasks[(int)chart.GetDataRecordByNode(n)].ID));
			}
		}

		[Fact]
		public void AddPrecedentsLinksTheLastSelectedRecordsTaskToTheOthers()
		{
			var manager = new SceneManager();
			var addin = new ScheduleXLAddin();
			addin.Startup(new ScheduleXLTestHost(manager));
			var project = ScheduleXLData.LinkedProject(manager, new Project());
			using (var form = new frmSchedule { Addin = addin, Project = project })
			{
				var geos = project.DataTable.Rows.Cast<DataRow>().Select(r => r.GetGeometry()).ToList();
				// Every record is highlighted, and the record set as LastSelected is the third
				// one, K3.
				geos.ForEach(g => g.Highlighted = true);
				manager.LastSelected = geos[2];

				// The button is read from the private field zoomInButton and clicked. The asserts
				// below show that this click links K3_Dig to K1_Dig and K2_Dig.
				var button = (BarButtonItem)typeof(frmSchedule).GetField("zoomInButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
				button.PerformClick();

				// The links are sorted because their order is not part of the check. K1_Dig must
				// gain no links, so links go one way only, from the last selected record's task.
				Assert.Equal(new[] { "K1_Dig", "K2_Dig" }, project.Tasks["K3_Dig"].Links.Select(l => l.LinkedTask.ID).OrderBy(s => s));
				Assert.Empty(project.Tasks["K1_Dig"].Links);
			}
		}

		[Fact]
		public void DeleteSchedulesRemovesTheScheduleSelectedInTheScheduleList()
		{
			var manager = new SceneManager();
			var addin = new ScheduleXLAddin();
			addin.Startup(new ScheduleXLTestHost(manager));
			var project = ScheduleXLData.LinkedProject(manager, new Project());
			project.Schedules.AddNew();
			project.Schedules.AddNew();
			var second = project.Schedules[1];
			using (var form = new frmSchedule { Addin = addin, Project = project })
			using (var yes = new Timer { Interval = 50 })
			{
				form.Show();
				var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
				((DevExpress.XtraGrid.Views.Grid.GridView)typeof(frmSchedule).GetField("calendarGridView2", flags).GetValue(form)).FocusedRowHandle = 1;
				// Every 50 ms, any open window whose type name contains "MessageBox" is answered
				// Yes. A confirmation shown inside the invoked method therefore cannot block the
				// test.
				yes.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) box.DialogResult = DialogResult.Yes; };
				yes.Start();
				// The private handler is called directly, with a null sender and empty event
				// arguments.
				typeof(frmSchedule).GetMethod("DeleteSelectedSchedules", flags).Invoke(form, new object[] { null, EventArgs.Empty });

				// The asserts expect exactly one schedule to be removed, and that it is the
				// focused one.
				Assert.Equal(2, project.Schedules.Count);
				Assert.DoesNotContain(second, project.Schedules);
			}
		}

		[Fact]
		public void TasksForTheSelectedRecordsAreGeneratedWhileAnUnselectedOneNamesAPredecessor()
		{
			var project = ScheduleXLData.LinkedProject(new SceneManager(), new Project());
			DataTable table = project.DataTable;
			// The predecessor column is added after LinkedProject has already generated tasks, and
			// only row K2 gets a value.
			table.Columns.Add("After", typeof(string));
			table.Rows[1]["After"] = "K1";
			project.PredecessorsColumn = "After";
			table.Rows[0].GetGeometry().Highlighted = true;
			table.Rows[2].GetGeometry().Highlighted = true;

			// Only K1 and K3 are highlighted, and the result holds only their tasks. K2, which is
			// unselected, names K1 as its predecessor but is still not generated.
			project.GenerateTasks(true, false);

			Assert.Equal(new[] { "K1_Dig", "K3_Dig" }, project.Tasks.Select(t => t.ID));
		}
	}

	internal static class ScheduleXLData
	{
		/// <summary>A layer of three keyed records and the project over it: one task type, one task per record.</summary>
		internal static Project LinkedProject(SceneManager manager, Project project)
		{
			var table = new DataTable("works");
			table.Columns.Add("Key", typeof(string));
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("Duration", typeof(TimeSpan));
			table.PrimaryKey = new[] { table.Columns["Key"] };
			for (int i = 1; i <= 3; i++)
				table.Rows.Add("K" + i, new PointZ(new SPoint3D(i * 10, 0, 0)), new DateTime(2026, 1, i), TimeSpan.FromDays(2));
			// The layer joins the manager's layer set, and its Key becomes the project's
			// DataTableRef below.
			var layer = new Layer(manager, "works", manager.LayerSet, true) { Data = table };

			project.KeyColumn = "Key";
			project.StartDateColumn = "Start";
			project.DurationColumn = "Duration";
			project.DataTableRef = layer.Key;
			project.ProjectCalendar.StartDate = new DateTime(2026, 1, 1);
			project.ProjectCalendar.EndDate = new DateTime(2026, 2, 1);
			var dig = new TaskType(project) { ID = "Dig", Description = "Dig" };
			// The Dig type lists itself as a link predecessor. The Add precedents test links Dig
			// tasks to other Dig tasks.
			dig.LinkPredecessors.Add(dig);
			project.TaskTypes.Add(dig);
			project.DataTable = table;
			// An existing current schedule is kept, and a new one is added only when there is
			// none.
			project.CurrentSchedule = project.CurrentSchedule ?? (ProjectSchedule)project.Schedules.AddNew();
			// With both flags false, one task is made per record: K1_Dig, K2_Dig and K3_Dig.
			project.GenerateTasks(false, false);
			return project;
		}

		/// <summary>
		/// Walks the control tree depth-first and yields each control before its children, skipping
		/// the root itself.
		/// </summary>
		internal static IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
	}

	/// <summary>The viewer's side of the add-in contract: its scene manager, a dock manager with one root panel, the ribbon.</summary>
	internal sealed class ScheduleXLTestHost : ISpatialUIHost
	{
		/// <summary>
		/// The left-docked root panel exists before Startup runs, so the add-in docks into a dock
		/// manager that is not empty.
		/// </summary>
		public ScheduleXLTestHost(SceneManager manager) { SceneManager = manager; DockManager.AddPanel(DockingStyle.Left); }
		public List<(string Page, string Group, BarItem Item)> RibbonItems { get; } = new List<(string, string, BarItem)>();
		public SceneManager SceneManager { get; }
		public DockManager DockManager { get; } = new DockManager();
		public string HostName { get; set; } = "ScheduleXL test host";
		/// <summary>
		/// Both ShowMessage overloads answer at once without showing a window: OK for the plain
		/// form and Yes when buttons are given.
		/// </summary>
		public DialogResult ShowMessage(string msg, MessageBoxIcon icon = MessageBoxIcon.Asterisk) => DialogResult.OK;
		public DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Warning) => DialogResult.Yes;
		public void AddItemToRibbonPage(string pageName, string groupName, BarItem item) => RibbonItems.Add((pageName, groupName, item));
		/// <summary>
		/// Members that throw NotSupportedException make any call to them fail the test instead of
		/// passing silently.
		/// </summary>
		public bool AddLayer(Layer layer, Layer associated = null, bool addUnder = false, bool prompt = true, bool addBottom = false) => throw new NotSupportedException();
		public void SetProgressPercentage(int perc) { }
		public void StatusMessage(string text) { }
		public ucLayerSet LayerControl => throw new NotSupportedException();
		public BarManager BarManager => throw new NotSupportedException();
		public object ExternalHost => null;
		public IList<AddinEntry> Addins => new List<AddinEntry>();
		public string LayoutRegistryKey => null;
		public BarManagerCategory AddBarManagerCategory(string name) => throw new NotSupportedException();
		public void AddRibbonPage(string pageName, int pageIndex, string groupName, int groupIndex) => throw new NotSupportedException();
		public Bar AddToolBar(string name, BarDockStyle dock = BarDockStyle.Top) => throw new NotSupportedException();
		public BarButtonItem AddToolBarButton(Bar tb, string category, string caption, Image glyph, string script) => throw new NotSupportedException();
		public BarButtonItem AddToolBarButton(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
		public BarButtonItem AddSubItemButton(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
		public BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
		public BarCheckItem AddSubItemCheckItem(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
		public void AddItemToRibbonQuickToolbar(BarItem item) => throw new NotSupportedException();
		public void InsertItemToRibbonQuickToolbar(BarItem item, int position) => throw new NotSupportedException();
	}
}
