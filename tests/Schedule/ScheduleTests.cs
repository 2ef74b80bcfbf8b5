using System;
using System.IO;
using System.Linq;
using BrireLix.Schedule.Core;
using Xunit;
using Task = BrireLix.Schedule.Core.Task;

namespace BrireLix.Tests.Schedule
{
	/// <summary>
	/// The schedule core as the schedule window drives it: efforts from the resource's duration script, then
	/// scheduling with dependencies and levelling on a day calendar whose crew is off at weekends.
	/// </summary>
	public class ScheduleTests
	{
		/// <summary>
		/// Four weeks of days from Monday 1 January 2024. One crew (duration script "task.Value", available 1 on
		/// weekdays and 0 at weekends). A (3 days, priority 2); B (4 days) after A; C (2 days) unlinked; B and C
		/// priority 1, B in the lower group.
		/// </summary>
		private static Project ScheduleProject(double crews = 1.0)
		{
			var p = new Project { ID = "Works" };
			p.ProjectCalendar.ScheduleUnit = Calendar.UnitType.Day;
			p.ProjectCalendar.StartDate = new DateTime(2024, 1, 1);
			p.ProjectCalendar.Count = 28;
			var crew = (Resource)p.Resources.AddNew();
			crew.ID = "Crew";
			crew.DurationScript = "task.Value";
			for (int i = 0; i < p.ProjectCalendar.Count; i++)
			{
				DayOfWeek day = p.ProjectCalendar[i].DayOfWeek;
				crew.CalendarAvailability[i] = day == DayOfWeek.Saturday || day == DayOfWeek.Sunday ? 0.0 : crews;
			}
			Task a = AddTask(p, "A", 3, 2, 0), b = AddTask(p, "B", 4, 1, 0), c = AddTask(p, "C", 2, 1, 1);
			b.Links.Add(new Link(b) { LinkedTask = a });
			p.CurrentSchedule = (ProjectSchedule)p.Schedules.AddNew();
			return p;
		}

		private static Task AddTask(Project p, string id, double value, int priority, int group)
		{
			var t = new Task(p) { ID = id, Description = "Task " + id, Value = value, Priority = priority, Group = group };
			t.ResourceUsages.Add(new ResourceUsage(t) { Resource = p.Resources["Crew"], Rate = 1.0 });
			p.Tasks.Add(t);
			return t;
		}

		private static int Level(Project p)
		{
			p.ClearScheduling();
			p.CurrentSchedule.CalculateEfforts(p.Tasks);
			return p.CurrentSchedule.ScheduleWithDependenciesAndLevelling(p.Tasks, null);
		}

		[Fact]
		public void LinkedTasksAreLevelledAroundWeekends()
		{
			Project p = ScheduleProject();
			Assert.Equal(0, Level(p));
			Task a = p.Tasks["A"], b = p.Tasks["B"], c = p.Tasks["C"];
			Assert.Equal(3.0, a.Effort);
			// A Mon-Wed; B from Thursday after A, over the weekend, to Tuesday; C waits for the crew until Wednesday.
			Assert.Equal(new DateTime(2024, 1, 1), a.StartDate);
			Assert.Equal(3.0, a.Duration);
			Assert.Equal(new DateTime(2024, 1, 4), b.StartDate);
			Assert.Equal(new[] { 1.0, 1, 0, 0, 1, 1 }, p.CurrentSchedule.TaskSchedules["B"].Fraction);
			Assert.Equal(new DateTime(2024, 1, 10), b.EndDate);
			Assert.Equal(new DateTime(2024, 1, 10), c.StartDate);
			Assert.Equal(new DateTime(2024, 1, 11), p.CurrentSchedule.EndDate());
		}

		[Fact]
		public void DependenciesWithoutLevellingIgnoreTheCrew()
		{
			Project p = ScheduleProject();
			p.CurrentSchedule.CalculateEfforts(p.Tasks);
			Assert.True(p.CurrentSchedule.ScheduleWithDependencies(p.Tasks, 0));
			// Whole periods from the effort: B right after A, C alongside A.
			Assert.Equal(3, p.Tasks["B"].StartingUnitNo);
			Assert.Equal(4.0, p.Tasks["B"].Duration);
			Assert.Equal(0, p.Tasks["C"].StartingUnitNo);
			// A task that would run past the calendar stops the run.
			p.Tasks["C"].Effort = 40;
			Assert.False(p.CurrentSchedule.ScheduleWithDependencies(p.Tasks, 0));
		}

		[Fact]
		public void ResourceUsageTotalsFollowTheSchedule()
		{
			// Two crews on weekdays: C runs beside B instead of waiting for it.
			Project p = ScheduleProject(2.0);
			Assert.Equal(0, Level(p));
			ProjectSchedule s = p.CurrentSchedule;
			Resource crew = p.Resources["Crew"];
			Assert.Equal(3, p.Tasks["C"].StartingUnitNo);
			var totals = s.ResourcePeriodTotals[crew];
			Assert.Equal(9.0, totals.Values.Sum(), 6);
			Assert.Equal(new[] { 1.0, 1, 1, 2, 2, 0, 0, 1, 1 }, Enumerable.Range(0, 9).Select(i => totals.TryGetValue(i, out double v) ? v : 0.0));
			Assert.Equal(1.0, s.GetResourceUsageAmount(p.Tasks["B"], 7, crew), 6);
			s.CalcPeriodTasks();
			Assert.Equal(2.0, s.ResourceUsage(4, crew), 6);
			// Unscheduling takes a task's bookings out again.
			s.UnSchedule(new[] { p.Tasks["C"] });
			Assert.Equal(7.0, s.ResourcePeriodTotals[crew].Values.Sum(), 6);
			// A crew never available leaves every task unplaced.
			for (int i = 0; i < p.ProjectCalendar.Count; i++)
				crew.CalendarAvailability[i] = 0.0;
			Assert.Equal(3, Level(p));
		}

		[Fact]
		public void LevellingNeverBooksMoreTrucksThanADayHolds()
		{
			// Three trucks a day; two tasks each need two trucks: on the first day the second gets the one truck left.
			var p = new Project { ID = "Haul" };
			p.ProjectCalendar.ScheduleUnit = Calendar.UnitType.Day;
			p.ProjectCalendar.StartDate = new DateTime(2024, 1, 1);
			p.ProjectCalendar.Count = 14;
			var truck = (Resource)p.Resources.AddNew();
			truck.ID = "Truck";
			truck.DurationScript = "task.Value";
			for (int i = 0; i < p.ProjectCalendar.Count; i++)
				truck.CalendarAvailability[i] = 3.0;
			foreach (string id in new[] { "A", "B" })
			{
				var t = new Task(p) { ID = id, Value = 2 };
				t.ResourceUsages.Add(new ResourceUsage(t) { Resource = truck, Rate = 2.0 });
				p.Tasks.Add(t);
			}
			p.CurrentSchedule = (ProjectSchedule)p.Schedules.AddNew();
			Assert.Equal(0, Level(p));
			var totals = p.CurrentSchedule.ResourcePeriodTotals[truck];
			Assert.All(totals.Values, v => Assert.InRange(v, 0.0, 3.0 + 1e-9));
			Assert.Equal(3.0, totals[0], 6);
		}

		[Fact]
		public void CircularLinkStillSchedulesAndEnds()
		{
			Project p = ScheduleProject();
			Task a = p.Tasks["A"], b = p.Tasks["B"];
			a.Links.Add(new Link(a) { LinkedTask = b });
			var order = p.TopologicalSort(p.Tasks);
			// C is free; A and B wait on each other and are added at the end anyway.
			Assert.Equal(new[] { "C", "A", "B" }, order.Select(t => t.ID));
			// The walk over successors meets A again through B and stops there.
			Assert.Equal(new[] { "B" }, p.Successors(new[] { a }).Select(t => t.ID).ToArray());
			Assert.Equal(0, Level(p));
		}

		[Fact]
		public void WholeProjectSortKeepsTasksOnACycle()
		{
			Project p = ScheduleProject();
			Task a = p.Tasks["A"], b = p.Tasks["B"];
			a.Links.Add(new Link(a) { LinkedTask = b });
			p.TopologicalSort();
			Assert.Equal(new[] { "C", "A", "B" }, p.Tasks.Select(t => t.ID));
		}

		[Fact]
		public void MonthAndHourCalendarsCountWholeUnits()
		{
			var p = new Project { ID = "Units" };
			p.ProjectCalendar.ScheduleUnit = Calendar.UnitType.Month;
			p.ProjectCalendar.StartDate = new DateTime(2024, 1, 1);
			p.ProjectCalendar.EndDate = new DateTime(2024, 6, 30);
			var t = new Task(p) { ID = "T", StartDate = new DateTime(2024, 5, 31) };
			Assert.Equal(4, t.StartingUnitNo);
			Assert.Equal(5, p.ProjectCalendar.GetUnit(new DateTime(2024, 6, 30)));
			Assert.Equal(1, new DateTime(2024, 4, 1).GetDuration(new DateTime(2024, 5, 1), Calendar.UnitType.Month), 9);
			Assert.Equal(15, new DateTime(2024, 3, 1).GetDuration(new DateTime(2025, 6, 1), Calendar.UnitType.Month), 9);
			// Monday 07:00 to Tuesday 09:00.
			Assert.Equal(26, new DateTime(2024, 1, 1, 7, 0, 0).GetDuration(new DateTime(2024, 1, 2, 9, 0, 0), Calendar.UnitType.Hour), 9);
		}

		[Fact]
		public void YearCalendarsCountCalendarYearsAndPartYears()
		{
			var p = new Project { ID = "Years" };
			p.ProjectCalendar.ScheduleUnit = Calendar.UnitType.Year;
			p.ProjectCalendar.StartDate = new DateTime(2024, 1, 1);
			p.ProjectCalendar.EndDate = new DateTime(2027, 12, 31);
			var t = new Task(p) { ID = "T", StartDate = new DateTime(2024, 12, 31) };
			Assert.Equal(0, t.StartingUnitNo);
			Assert.Equal(new DateTime(2024, 1, 1), t.StartDate);
			var u = new Task(p) { ID = "U", StartDate = new DateTime(2025, 1, 1) };
			u.EndDate = new DateTime(2025, 7, 2);
			Assert.Equal(182 / 365.0, u.Duration, 9);
			Assert.Equal(new DateTime(2025, 7, 2), u.EndDate);
		}

		private static void AssertSameProject(Project p, Project q)
		{
			Assert.Equal(p.ID, q.ID);
			Assert.Equal(new[] { "A", "B", "C" }, q.Tasks.Select(t => t.ID));
			Assert.Equal("A", q.Tasks["B"].Links.Single().LinkedTask.ID);
			Assert.Same(q.Resources["Crew"], q.Tasks["C"].ResourceUsages.Single().Resource);
			Assert.Equal("task.Value", q.Resources["Crew"].DurationScript);
			Assert.Equal(p.Tasks.Select(t => t.StartingUnitNo), q.Tasks.Select(t => t.StartingUnitNo));
			Assert.Equal(p.CurrentSchedule.TaskSchedules["B"].Fraction, q.CurrentSchedule.TaskSchedules["B"].Fraction);
		}

		[Fact]
		public void SavedProjectReloadsFromBinary()
		{
			Project p = ScheduleProject();
			Level(p);
			string dir = Path.Combine(Path.GetTempPath(), "s19-schedule-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				p.SaveBinary(Path.Combine(dir, "works.bin"));
				var q = new Project();
				q.LoadBinary(Path.Combine(dir, "works.bin"));
				AssertSameProject(p, q);
				Assert.True(p.ProjectCalendar.ConformsWith(q.ProjectCalendar));
				Assert.Equal(p.Resources["Crew"].CalendarAvailability.Value, q.Resources["Crew"].CalendarAvailability.Value);
				// The reloaded project schedules to the same dates.
				Assert.Equal(0, Level(q));
				Assert.Equal(new DateTime(2024, 1, 10), q.Tasks["C"].StartDate);
			}
			finally { Directory.Delete(dir, true); }
		}
	}
}
