using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents the collection of part dates.
	/// </summary>
	public class PartDates : IEnumerable<DateTime>
	{
		private List<DateTime> _partDates;
		private BaseTask _task;

		/// <summary>
		/// Index 0 is the task start and the last index is its finish. For the parts between, an
		/// even index starts a work part and an odd index ends it, so date[i] begins part[i] for
		/// even i.
		/// </summary>
		internal PartDates(IEnumerable<DateTime> partDates, BaseTask task)
		{
			_partDates = new List<DateTime>(partDates);
			_task = task;
		}

		/// <summary>
		/// Gets a part date.
		/// </summary>
		/// <param name="index">The index of part date.</param>
		/// <returns>The part date of task.</returns>
		public DateTime this[int index]
		{
			get { return _partDates[index]; }
			internal set
			{
				if (_partDates[index] != value)
				{
					// The task start and finish cannot be moved through this indexer. Such changes
					// are ignored.
					if (index == 0 || index == _partDates.Count - 1)
						return;
					if (index % 2 == 0)
					{
						// The work start moved to or before the previous work end. The pause is
						// dropped and the two work parts join, ending after the sum of both
						// durations.
						if (value <= _partDates[index -1])
						{
							_partDates.RemoveAt(index);
							_partDates.RemoveAt(index);
							_partDates[index - 1] = Util.GetFinish(_task.Calendar, _task.Project.View.Schedule,
								_partDates[index - 2], _task.Parts[index - 2] + _task.Parts[index], _task.DurationUnits);
						}
						else if (index < _partDates.Count - 2 && Util.GetFinish(_task.Calendar,
							_task.Project.View.Schedule, value, _task.Parts[index], _task.DurationUnits) >= _partDates[index + 2])
						{
							_partDates.RemoveAt(index);
							_partDates.RemoveAt(index);
							_partDates[index] = Util.GetStart(_task.Calendar, _task.Project.View.Schedule,
								_partDates[index], _task.Parts[index], _task.DurationUnits);
						}
						else
						{
							// Shifts the work part and keeps its duration.
							_partDates[index] = value;
							_partDates[index + 1] = Util.GetFinish(_task.Calendar, _task.Project.View.Schedule,
								_partDates[index], _task.Parts[index], _task.DurationUnits);
						}
					}
					else
					{
						// An end moved past the next start merges into the following work part. An
						// end moved to or before its own start drops that part's dates.
						if (value >= _partDates[index + 1])
						{
							_partDates.RemoveAt(index);
							_partDates.RemoveAt(index);
						}
						else if (value <= _partDates[index - 1])
						{
							_partDates.RemoveAt(index - 1);
							_partDates.RemoveAt(index - 1);
						}
						else
							_partDates[index] = value;
					}
					// The parts are rebuilt from these edited dates.
					_task.UpdateParts();
				}
			}
		}

		/// <summary>
		/// Returns the number of part dates.
		/// </summary>
		public int Count
		{
			get { return _partDates.Count; }
		}

		/// <summary>
		/// Returns an enumerator that supports a simple iteration over a collection.
		/// </summary>
		/// <returns>An enumerator that supports a simple iteration over a collection.</returns>
		public IEnumerator<DateTime> GetEnumerator()
		{
			return _partDates.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _partDates.GetEnumerator();
		}
	}
}
