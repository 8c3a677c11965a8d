namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that are duration-only tasks. 
	/// </summary>
	public class DurationOnlyTasksFilter : BaseTaskFilter
	{
		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is duration-only, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// Active and inactive duration-only bars both count.
			return task.IdentifyBarType() == BarType.DurationOnly || task.IdentifyBarType() == BarType.InactiveDurationOnly;
		}

		/// <summary>
		/// Create a clone of DurationOnlyTasksFilter object.
		/// </summary>
		/// <returns>Clone version of DurationOnlyTasksFilter object.</returns>
		public override object Clone()
		{
			return new DurationOnlyTasksFilter { ID = ID };
		}

		internal override string NodeName
		{
			get
			{
				return "durationOnly";
			}
		}
	}
}
