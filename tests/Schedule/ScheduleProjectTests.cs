/*
 * Checks the schedule core's project round trips through binary and XML files, the task list's ID
 * index when tasks are replaced by position, the property bag's change tracking, and a date parse
 * that reports failure instead of throwing. CrewProject builds the small scheduled project the
 * file and list tests start from; each file test writes a uniquely named temp file and deletes it
 * in a finally block.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using BrireLix.Schedule.Core;
using Xunit;
using Task = BrireLix.Schedule.Core.Task;

namespace BrireLix.Tests.Schedule
{
	/// <summary>
	/// The schedule core: saving and reloading a project, its ID lists and its property bag.
	/// </summary>
	public class ScheduleProjectTests
	{
		/// <summary>A one-day calendar from Monday 1 January 2024, a crew (duration script "task.Value", rate 1.5) and a task A
		/// of value 0.5 on it, scheduled; the task and the task type "Ore" are given no description.</summary>
		private static Project CrewProject()
		{
			var p = new Project { ID = "Works" };
			p.ProjectCalendar.ScheduleUnit = Calendar.UnitType.Day;
			p.ProjectCalendar.StartDate = new DateTime(2024, 1, 1);
			p.ProjectCalendar.Count = 1;
			var crew = (Resource)p.Resources.AddNew();
			crew.ID = "Crew";
			crew.DurationScript = "task.Value";
			crew.MaximumRate = 1.5;
			for (int i = 0; i < p.ProjectCalendar.Count; i++)
				crew.CalendarAvailability[i] = 1.0;
			((TaskType)p.TaskTypes.AddNew()).ID = "Ore";
			var a = new Task(p) { ID = "A", Value = 0.5 };
			a.ResourceUsages.Add(new ResourceUsage(a) { Resource = crew, Rate = 1.0 });
			p.Tasks.Add(a);
			p.CurrentSchedule = (ProjectSchedule)p.Schedules.AddNew();
			// Efforts are calculated before scheduling, and the new schedule is made current first
			// so both calls work on it.
			p.CurrentSchedule.CalculateEfforts(p.Tasks);
			p.CurrentSchedule.ScheduleWithDependenciesAndLevelling(p.Tasks, null);
			return p;
		}

		[Fact]
		public void ProjectWithoutDescriptionsSavesToBinaryAndReloads()
		{
			Project p = CrewProject();
			string file = Path.Combine(Path.GetTempPath(), "s86-schedule-" + Guid.NewGuid().ToString("N") + ".bin");
			try
			{
				p.SaveBinary(file);
				var q = new Project();
				q.LoadBinary(file);
				// A task saved without a description reloads with an empty string, not null.
				Assert.Equal("", q.Tasks["A"].Description);
				Assert.Equal(new[] { "Ore" }, q.TaskTypes.Select(t => t.ID));
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void ProjectSavedAsXmlUnderACommaCultureReloads()
		{
			// Culture is thread state shared with later tests, so it is saved here and restored in
			// the finally block.
			System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			string file = Path.Combine(Path.GetTempPath(), "s86-schedule-" + Guid.NewGuid().ToString("N") + ".xml");
			// German formatting writes 1.5 as 1,5, so the reload checks that writer and reader
			// agree on the decimal separator.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Project p = CrewProject();
				p.SaveXml(file);
				var q = new Project();
				q.LoadXml(file);
				Assert.Equal(1.5, q.Resources["Crew"].MaximumRate);
				Assert.Equal(p.CurrentSchedule.Value, q.Schedules[0].Value);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
				File.Delete(file);
			}
		}

		[Fact]
		public void ReplacingATaskByPositionKeepsTheIdIndexInStep()
		{
			Project p = CrewProject();
			p.Tasks.Add(new Task(p) { ID = "B" });
			// Replacing by index also updates the ID index: A leaves it and C enters.
			p.Tasks[0] = new Task(p) { ID = "C" };
			Assert.False(p.Tasks.ContainsID("A"));
			Assert.Same(p.Tasks[0], p.Tasks["C"]);
			// A bound grid writes through IList.
			string seen = null;
			p.Tasks.ListChanged += (s, e) => seen = e.ListChangedType + " " + e.NewIndex;
			((IList)p.Tasks)[1] = new Task(p) { ID = "D" };
			Assert.Equal("ItemChanged 1", seen);
			Assert.Same(p.Tasks[1], p.Tasks["D"]);
			Assert.False(p.Tasks.ContainsID("B"));
		}

		[Fact]
		public void BagReadFromTextIsUnmodifiedUntilItChanges()
		{
			// Key a appears twice and the later value wins.
			var bag = new PropertyBag("\"a\" : \"1\", \"b\":\"x\", \"a\":\"2\"");
			Assert.Equal("2", bag["a"]);
			// Loading from text does not count as a change.
			Assert.False(bag.IsModified());
			bag["b"] = "y";
			Assert.True(bag.IsModified());
		}

		[Fact]
		public void DateOutOfRangeIsRefusedNotThrown()
		{
			// Month 13 makes the parse return false instead of throwing.
			Assert.False(NumberFormatter.TryParse("2024/13/01 00:00:00", out DateTime _));
			Assert.True(NumberFormatter.TryParse("2024/12/01 00:00:00", out DateTime d));
			Assert.Equal(new DateTime(2024, 12, 1), d);
		}
	}
}
