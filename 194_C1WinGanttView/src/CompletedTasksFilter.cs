namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that are complete.
	/// </summary>
	public class CompletedTasksFilter : BaseTaskFilter
	{
		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is completed, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// Complete means PercentComplete at or above 1.0. This is the exact opposite of
			// IncompleteTasksFilter.
			return task.PercentComplete >= 1.0d;
		}

		internal override string NodeName
		{
			get
			{
				return "completedTasks";
			}
		}

		/// <summary>
		/// Create a clone of CompletedTasksFilter object.
		/// </summary>
		/// <returns>Clone version of CompletedTasksFilter object.</returns>
		public override object Clone()
		{
			return new CompletedTasksFilter { ID = ID };
		}
	}
}
