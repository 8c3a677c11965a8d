using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents the collection of parts (alternating durations) of task.
	/// </summary>
	public class Parts : IEnumerable<Double>
	{
		private List<double> _parts;
		private PartDates _partDates;
		private BaseTask _task;

		/// <summary>
		/// Parts alternate work and pause: even indexes are work, odd indexes are pauses. A null
		/// list gives one work part equal to the task's Duration, so the task is not split.
		/// </summary>
		internal Parts(IEnumerable<double> parts, BaseTask task)
		{
			if (parts != null)
				_parts = new List<double>(parts);
			else
			{
				_parts = new List<double>();
				_parts.Add(task.Duration);
			}
			_task = task;
			UpdatePartDates();
		}

		/// <summary>
		/// Gets or sets a part of task.
		/// </summary>
		/// <param name="index">The index of part.</param>
		/// <remarks>To set zero value removes part just like <see cref="Parts.Remove"/>.</remarks>
		/// <returns>The durations of specified part of task.</returns>
		public double this[int index]
		{
			get { return _parts[index]; }
			set
			{
				if (value != _parts[index])
				{
					if (value < 0d)
						throw new ArgumentException();
					if (value == 0d)
					{
						// A zero part is removed and its neighbours are merged, so parts still
						// alternate. Example: [2,1,3,1,2] with index 2 set to zero becomes
						// [2,1,1,2], then the following pause is folded into the previous one,
						// giving [2,2,2]. When the last part is zeroed, the pause before it goes
						// too: [2,1,3] becomes [2].
						_parts.RemoveAt(index);
						if (index > _parts.Count - 1)
							_parts.RemoveAt(index - 1);
						else
						{
							double duration = _parts[index];
							_parts.RemoveAt(index);
							if (index > 0)
								_parts[index - 1] += duration;
						}
						_task.Duration = WorkDuration;
						// One part left means the task is no longer split.
						if (_parts.Count == 1)
							_task.Parts = null;
					}
					else
					{
						_parts[index] = value;
						// The task's Duration counts only work parts. Pauses are not included.
						_task.Duration = WorkDuration;
					}
					// Finish is recomputed from Start with no finish limit, so it always follows
					// the new parts.
					_task.Finish = UpdatePartDates(_task.Start.Value, null);
					_task.RaisePropertyChanged("Parts");
				}
			}
		}

		/// <summary>
		/// Gets the number of parts.
		/// </summary>
		/// <returns>The number of parts.</returns>
		public int Count
		{
			get { return _parts.Count; }
		}

		/// <summary>
		/// Gets the calculated <see cref="PartDates"/> collection according to calendar properties of this task.
		/// </summary>
		public PartDates PartDates
		{
			get { return _partDates; }
		}

		/// <summary>
		/// The sum of all parts, pauses included. For [2,1,3] this is 6, with work 5 and suspension
		/// 1.
		/// </summary>
		internal double CommonDuration
		{
			get
			{
				double duration = 0d;
				foreach (double item in _parts)
					duration += item;
				return duration;
			}
		}

		internal double SuspensionDuration
		{
			get
			{
				double duration = 0d;
				for (int i = 1; i < _parts.Count; i += 2)
					duration += _parts[i];
				return duration;
			}
		}

		internal double WorkDuration
		{
			get
			{
				double duration = 0d;
				for (int i = 0; i < _parts.Count; i += 2)
					duration += _parts[i];
				return duration;
			}
		}

		internal void UpdatePartDates()
		{
			// Without both dates, the previous PartDates are kept.
			if (_task.Start == null || _task.Finish == null)
				return;
			UpdatePartDates(_task.Start.Value, _task.Finish.Value);
		}

		/// <summary>
		/// Builds the boundary dates: the start, then the end of each part, walked through the task
		/// calendar, and returns the last one. With a finish given, the walk stops at the finish. A
		/// work part reaching it ends there, a pause reaching it adds nothing, and the last entry
		/// is always set to the finish.
		/// </summary>
		internal DateTime UpdatePartDates(DateTime? start, DateTime? finish)
		{
			List<DateTime> partDates = new List<DateTime>();
			partDates.Add(start.Value);
			// Without a project there is no schedule to walk, so only start and finish are stored.
			if (_parts != null && _task.Project != null)
			{
				// True while the current part is a work part (even index).
				bool isInterval = true;
				foreach (double item in _parts)
				{
					start = Util.GetFinish(_task.Calendar, _task.Project.View.Schedule, start.Value, item, _task.DurationUnits);
					if (finish != null)
					{
						if (start < finish)
							partDates.Add(start.Value);
						else if (isInterval)
						{
							partDates.Add(finish.Value);
							break;
						}
						else
							break;
					}
					else
						partDates.Add(start.Value);
					isInterval = !isInterval;
				}
				if (finish != null)
					partDates[partDates.Count - 1] = finish.Value;
			}
			else
				partDates.Add(finish ?? _task.Finish ?? start.Value);
			_partDates = new PartDates(partDates, _task);
			return partDates[partDates.Count - 1];
		}

		/// <summary>
		/// Returns an enumerator that supports a simple iteration over a collection.
		/// </summary>
		/// <returns>An enumerator that supports a simple iteration over a collection.</returns>
		public IEnumerator<double> GetEnumerator()
		{
			return _parts.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _parts.GetEnumerator();
		}
	}
}
