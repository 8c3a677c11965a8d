namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that are milestones based on its duration.
	/// </summary>
	public class MilestoneTasksFilter : BaseTaskFilter
	{
		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is  milestone, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// Plain and duration-only milestones both count.
			BarType type = task.IdentifyBarType();
			if (type == BarType.Milestone || type == BarType.DurationOnlyMilestone)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Create a clone of MilestoneTasksFilter object.
		/// </summary>
		/// <returns>Clone version of MilestoneTasksFilter object.</returns>
		public override object Clone()
		{
			return new MilestoneTasksFilter { ID = ID };
		}

		internal override string NodeName
		{
			get
			{
				return "milestoneTasks";
			}
		}
	}
}
