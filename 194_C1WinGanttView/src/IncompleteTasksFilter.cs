namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that are incomplete.
	/// </summary>
	public class IncompleteTasksFilter : BaseTaskFilter
	{
		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is incompleted, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// Incomplete means PercentComplete below 1.0. This is the exact opposite of
			// CompletedTasksFilter.
			return task.PercentComplete < 1.0d;
		}

		internal override string NodeName
		{
			get
			{
				return "incompleteTasks";
			}
		}

		/// <summary>
		/// Create a clone of IncompleteTasksFilter object.
		/// </summary>
		/// <returns>Clone version of IncompleteTasksFilter object.</returns>
		public override object Clone()
		{
			return new IncompleteTasksFilter { ID = ID };
		}
	}
}
