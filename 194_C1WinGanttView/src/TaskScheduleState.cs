/*
 * A plain holder for one task's scheduling values: percent complete, duration, constraint type and
 * date, grid dates, and start and finish. No code here fills it in. A null date means no value was
 * stored.
 */
using System;

namespace C1.Win.GanttView
{
	internal class TaskScheduleState
	{
		#region Ctors
		public TaskScheduleState() { }
		#endregion

		#region Properties
		public double PercentComplete
		{
			get { return _percentComplete; }
			set { _percentComplete = value; }
		}

		public double Duration
		{
			get { return _duration; }
			set { _duration = value; }
		}

		public ConstraintType ConstraintType
		{
			get { return _constraintType; }
			set { _constraintType = value; }
		}

		public DateTime? ConstraintDate
		{
			get { return _constraintDate; }
			set { _constraintDate = value; }
		}

		public DateTime? GridStart
		{
			get { return _gridStart; }
			set { _gridStart = value; }
		}

		public DateTime? GridFinish
		{
			get { return _gridFinish; }
			set { _gridFinish = value; }
		}

		public DateTime? Start
		{
			get { return _start; }
			set { _start = value; }
		}

		public DateTime? Finish
		{
			get { return _finish; }
			set { _finish = value; }
		}

		/// <summary>
		/// Starts false and changes only when a caller sets it.
		/// </summary>
		public bool Initialized { get; set; }
		#endregion
		#region Fields
		private double _percentComplete;
		private double _duration;
		private ConstraintType _constraintType;
		private DateTime? _constraintDate;
		private DateTime? _gridStart;
		private DateTime? _gridFinish;
		private DateTime? _start;
		private DateTime? _finish;
		#endregion
	}
}
