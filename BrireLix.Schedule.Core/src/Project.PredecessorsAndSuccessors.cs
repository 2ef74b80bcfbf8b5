using System.Data;
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireLix.Schedule.Core
{
	/// <summary>
	/// Project contains all of the tasks, task statuses and task types.
	/// </summary>
	public partial class Project : INotifyPropertyChanged
	{
		#region Predecessor Enumerator
		/// <summary>
		/// Create an enumerator that will pull predecessors of a task.
		/// </summary>
		/// <param name="task">Task for which predecessors should be found</param>
		/// <returns>An enumerator for the predecessors</returns>
		public IEnumerable<Task> Predecessors(Task task)
		{
			// Only tasks whose Tag is a DataRow can have predecessors; any other task yields
			// nothing.
			if (task.Tag is DataRow dr)
			{
				// The index is built before lookup so it reflects the current tasks; the key
				// column value is matched as a string.
				this.BuildTaskIndex();
				object lbl = dr[this.KeyColumn];
				if ((lbl != DBNull.Value) && (this.tasksByDataRowId.TryGetValue(lbl.ToString(), out List<Task> t)))
				{
					foreach (Task ts in t)
					{
						yield return ts;
					}
				}
			}
		}
		#endregion

		#region Successors
		/// <summary>
		/// Return all successors of the given tasks in a recursive
		/// enumeration, computing forward links if they are missing
		/// </summary>
		/// <param name="tasks">Tasks to find successors for</param>
		/// <returns>Yielded successor</returns>
		public IEnumerable<Task> Successors(IEnumerable<Task> tasks)
		{
			var stack = new StackDictionary<Task>();
			foreach (Task i in tasks)
			{
				// Seeds the starting tasks as already seen, so they are not yielded unless reached
				// again through PushCheck semantics of StackDictionary.
				stack.PushForCheck(i);
			}
			while (stack.Count > 0)
			{
				Task y = stack.Pop();
				// Forward links are computed for the whole project the first time any popped task
				// lacks them.
				if (y.ForwardLinks == null)
				{
					this.ComputeForwardLinks();
				}
				foreach (Link i in y.ForwardLinks)
				{
					Task u = i.LinkedTask;
					// Each task is yielded once at most; PushCheck returning false stops revisits,
					// which also keeps cycles from looping forever.
					if (stack.PushCheck(u))
					{
						yield return u;
					}
				}
			}
		}
		#endregion
	}
}
