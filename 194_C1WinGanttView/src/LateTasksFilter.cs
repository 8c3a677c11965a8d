using System.Xml;
using System;
using System.ComponentModel;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that will be completed after their scheduled finish date.
	/// </summary>
	[TypeConverter(typeof(LateTasksFilterConverter))]
	public class LateTasksFilter : BaseTaskFilter
	{
		private DateTime _statusDate;

		/// <summary>
		/// Gets or sets the specified date for comparison.
		/// </summary>
		public DateTime StatusDate
		{
			get
			{
				return _statusDate;
			}
			set
			{
				_statusDate = value;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "lateTasks";
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LateTasksFilter"/> class 
		/// with the specified date for comparison.
		/// </summary>
		/// <param name="statusDate"></param>
		public LateTasksFilter(DateTime statusDate)
		{
			_statusDate = statusDate;
		}

		/// <summary>
		/// Used when loading. StatusDate stays DateTime.MinValue until read.
		/// </summary>
		internal LateTasksFilter()
		{

		}

		/// <summary>
		/// Create a clone of LateTasksFilter object.
		/// </summary>
		/// <returns>Clone version of LateTasksFilter object.</returns>
		public override object Clone()
		{
			return new LateTasksFilter(_statusDate) { ID = ID };
		}
		
		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is late, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// Completed tasks are never late.
			if (task.PercentComplete < 1d)
			{
				DateTime? startDate = task.GetTimescaleStartDate();
				double completeValue = task.PercentComplete;

				// The done share of the duration is walked from the start through the task
				// calendar. The task is late if that point is before StatusDate. Example: for a
				// 10-day task 40% done, 4 working days from its start must reach StatusDate.
				if (startDate != null && Util.GetFinish(task.Calendar, task.Project.View.Schedule, startDate.Value, task.Duration * completeValue, task.DurationUnits) < _statusDate)
				{
					return true;
				}
			}
			return false;
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.WriteDateTime(writer, "statusDate", StatusDate);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			StatusDate = XmlUtil.ReadDateTime(node, "statusDate");
		}
	}
}
