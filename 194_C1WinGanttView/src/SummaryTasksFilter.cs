namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that are summary tasks.
	/// </summary>
	public class SummaryTasksFilter : BaseTaskFilter
	{
		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is filterd, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// Group tasks are left out even when Summary is set.
			return task is GroupTask ? false : task.Summary;
		}

		/// <summary>
		/// Create a clone of SummaryTasksFilter object.
		/// </summary>
		/// <returns>Clone version of SummaryTasksFilter object.</returns>
		public override object Clone()
		{
			return new SummaryTasksFilter { ID = ID };
		}

		internal override string NodeName
		{
			get
			{
				return "summaryTasks";
			}
		}
	}
}
