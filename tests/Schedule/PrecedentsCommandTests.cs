using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrireLix.Spatial.ScheduleXL.Commands;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Schedule
{
	/// <summary>
	/// The schedule add-in's Add precedents command as the scene manager runs it (the add-in and its schedule window, which hand
	/// it the action that links the tasks, are left out): the last selected record is the task, the other selected ones its
	/// predecessors.
	/// </summary>
	public class PrecedentsCommandTests
	{
		[Fact]
		public void AddPrecedentsLinksTheOtherSelectedRecordsToTheLastOne()
		{
			var manager = new SceneManager();
			var table = new DataTable("tasks");
			table.Columns.Add("Shape", typeof(Geometry));
			for (int i = 0; i < 3; i++)
				table.Rows.Add(new PointZ(new SPoint3D(i * 10, 0, 0)));
			new Layer(manager, "tasks", manager.LayerSet, true) { Data = table };
			var geos = table.Rows.Cast<DataRow>().Select(r => (Geometry)r["Shape"]).ToList();
			geos.ForEach(g => g.Highlighted = true);
			manager.LastSelected = geos[2];

			Geometry target = null;
			List<Geometry> predecessors = null;
			manager.CurrentCommand = new AddPrecedentsCommand { Action = (t, p) => { target = t; predecessors = p.ToList(); } };

			Assert.Same(geos[2], target);
			Assert.Equal(new[] { geos[0], geos[1] }, predecessors);
			// The task is unselected; its predecessors stay selected.
			Assert.Equal(new[] { true, true, false }, geos.Select(g => g.Highlighted));
		}
	}
}
