using System.Xml;
using System;
using System.ComponentModel;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that occur between the two specified dates.
	/// </summary>
	[TypeConverter(typeof(DateRangeFilterConverter))]
	public class DateRangeFilter : BaseTaskFilter
	{
		private DateRangeFilterEditor _editor;

		private DateTime _startRange;

		private DateTime _endRange;

		/// <summary>
		/// Used when loading. Both bounds stay DateTime.MinValue until the attributes are read.
		/// </summary>
		internal DateRangeFilter()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DateRangeFilter"/> class 
		/// with the specified beginning date and ending date,
		/// </summary>
		/// <param name="startRange">beginning date</param>
		/// <param name="endRange">ending date</param>
		public DateRangeFilter(DateTime startRange, DateTime endRange)
		{
			_startRange = startRange;
			_endRange = endRange;
		}

		/// <summary>
		/// Gets or sets the specified beginning date.
		/// </summary>
		public DateTime StartRange
		{
			get
			{
				return _startRange;
			}
			set
			{
				_startRange = value;
			}
		}

		/// <summary>
		///	Gets or sets the specified ending date.
		/// </summary>
		public DateTime EndRange
		{
			get
			{
				return _endRange;
			}
			set
			{
				_endRange = value;
			}
		}

		internal override string NodeName
		{
			get
			{
				return "dateRange";
			}
		}

		/// <summary>
		/// Applies filter on the start and finish of specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is filtered, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// Judges the date of start.
			DateTime? startTime = task.GetTimescaleStartDate();
			// Both bounds are inclusive. The task matches if its start or its finish falls inside
			// the range. Example: with range 10 to 20, a task from 5 to 25 has neither end inside,
			// so it is not matched.
			if (startTime != null && startTime >= _startRange && startTime <= _endRange)
			{
				return true;
			}
			// Judges the date of finish.
			DateTime? finishTime = task.GetTimescaleFinishDate();
			if (finishTime != null && finishTime >= _startRange && finishTime <= _endRange)
			{
				return true;
			}
			return false;
		}

		internal override ITaskFilterEditor GetEditor()
		{
			// One editor is created per filter and then reused.
			if (_editor == null)
				_editor = new DateRangeFilterEditor();
			return _editor;
		}

		/// <summary>
		/// Create a clone of DateRangeFilter object.
		/// </summary>
		/// <returns>Clone version of DateRangeFilter object.</returns>
		public override object Clone()
		{
			// The clone keeps the same ID, so it can stand in for this filter where IDs are
			// compared.
			return new DateRangeFilter(_startRange, _endRange) { ID = ID };
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.WriteDateTime(writer, "startRange", StartRange);
			XmlUtil.WriteDateTime(writer, "endRange", EndRange);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			StartRange = XmlUtil.ReadDateTime(node, "startRange");
			EndRange = XmlUtil.ReadDateTime(node, "endRange");
		}
	}
}
