/*
 * Splits a task into alternating work and pause segments: durations at even positions are work and
 * those at odd positions are pauses, so 2, 1, 3 means work 2, pause 1, work 3. Parts keeps a
 * matching PartDates list of boundary dates, rebuilt whenever a duration changes. Editing a
 * duration updates the task's Duration and Finish and raises a Parts change. Editing a boundary in
 * PartDates instead reshapes the date list and then calls the task's UpdateParts. When zeroing
 * leaves one segment, the task's Parts is cleared.
 */
using System;
using System.Collections.Generic;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public class Parts : IEnumerable<double>
    {
        List<double> _parts = null;
        PartDates _partDates = null;
        BaseTask _task;

        /// <summary>
        /// With no durations given, the task starts with a single work part equal to its Duration.
        /// The dates are built at once, but only when the task has both a start and a finish.
        /// </summary>
        internal Parts(IEnumerable<double> parts, BaseTask task)
        {
            if (parts != null)
            {
                this._parts = new List<double>(parts);
            }
            else
            {
                this._parts = new List<double>();
                _parts.Add(task.Duration);
            }
            this._task = task;
            this.UpdatePartDates();
        }

        public double this[int index]
        {
            get { return this._parts[index]; }
            set
            {
                // A negative duration throws, zero removes the part and joins its neighbors, and a
                // positive value just replaces it. After either change, Duration becomes the sum
                // of the work parts and Finish is recomputed from Start.
                if (value != this._parts[index])
                {
                    if (value < 0)
                        throw new ArgumentException();

                    Double nextDuration;
                    // Traced on 2, 1, 3: zeroing the first work part also drops the pause after
                    // it, leaving 3. Zeroing the last drops the pause before it, leaving 2.
                    // Zeroing the pause adds the following work to the previous one, leaving 5. On
                    // 2, 1, 3, 1, 4, zeroing the middle work part merges the two pauses into 2.
                    if (value == 0)
                    {
                        this._parts.RemoveAt(index);
                        if (index > this._parts.Count - 1)
                        {
                            this._parts.RemoveAt(index - 1);
                        }
                        else
                        {
                            nextDuration = this._parts[index];
                            this._parts.RemoveAt(index);
                            if (index > 0)
                            {
                                this._parts[index - 1] += nextDuration;
                            }
                        }
                        _task.Duration = WorkDuration;

                        if (this._parts.Count == 1)
                        {
                            _task.Parts = null;
                        }
                    }
                    else
                    {
                        this._parts[index] = value;
                        _task.Duration = WorkDuration;
                    }

                    // A null finish makes the walk record every boundary and return the last one,
                    // which becomes the new Finish.
                    _task.Finish = UpdatePartDates(_task.Start.Value, null);
                    _task.RaisePropertyChanged("Parts");
                }
            }
        }

        public int Count
        {
            get { return this._parts.Count; }
        }

        public PartDates PartDates
        {
            get { return this._partDates; }
        }

        /// <summary>
        /// Total of all parts, work and pauses alike.
        /// </summary>
        internal double CommonDuration
        {
            get
            {
                double retVal = 0;
                foreach (double value in this._parts)
                {
                    retVal += value;
                }
                return retVal;
            }
        }

        internal double SuspensionDuration
        {
            get
            {
                double retVal = 0;
                // Odd positions hold pauses, so this sums the gaps between work segments;
                // WorkDuration below sums the even positions instead.
                for (int i = 1; i < this._parts.Count; i += 2)
                {
                    retVal += this[i];
                }
                return retVal;
            }
        }

        internal double WorkDuration
        {
            get
            {
                double retVal = 0;
                for (int i = 0; i < this._parts.Count; i += 2)
                {
                    retVal += this[i];
                }
                return retVal;
            }
        }

        internal void UpdatePartDates()
        {
            // Without both dates the existing PartDates is left as it is, which for a new Parts
            // means null.
            if (_task.Start == null || _task.Finish == null)
                return;

            UpdatePartDates(_task.Start.Value, _task.Finish.Value);
        }

        internal DateTime UpdatePartDates(DateTime? start, DateTime? finish)
        {
            // Starts from start and advances through each duration in turn on the task's calendar
            // and schedule.
            List<DateTime> dates = new List<DateTime>();
            dates.Add(start.Value);
            if (this._parts != null && _task.Project != null)
            {
                bool isWork = true;
                foreach (double duration in this._parts)
                {
                    start = Util.GetFinish(_task.Calendar, _task.Project.View.Schedule, start.Value, duration, _task.DurationUnits);
                    // With a fixed finish, boundaries past it are cut off. A finish inside a work
                    // part ends the list. The last entry is always overwritten with finish, so a
                    // finish inside a pause moves the previous work end onto it.
                    if (finish != null)
                    {
                        if (start < finish)
                        {
                            dates.Add(start.Value);
                        }
                        else
                        {
                            if (isWork)
                            {
                                dates.Add(finish.Value);
                            }
                            break;
                        }
                    }
                    else
                    {
                        // Without a finish every boundary is kept, which gives one more date than
                        // there are parts.
                        dates.Add(start.Value);
                    }
                    isWork = !isWork;
                }
                if (finish != null)
                {
                    dates[dates.Count - 1] = finish.Value;
                }
            }
            else
            {
                // With no project to consult, only start and finish are recorded; a null finish
                // falls back to the task's finish, or to start.
                dates.Add(finish ?? _task.Finish ?? start.Value);
            }

            this._partDates = new PartDates(dates, _task);
            // The last date is where the task ends under these parts.
            return dates[dates.Count - 1];
        }

        #region IEnumerable<double> Members

        public IEnumerator<double> GetEnumerator()
        {
            return this._parts.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._parts.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Boundary dates for Parts. Position 0 is the start, and each later position ends the segment
    /// before it. So even positions above 0 start a work part and odd positions start a pause.
    /// </summary>
    public class PartDates : IEnumerable<DateTime>
    {
        List<DateTime> _partDates;
        BaseTask _task;

        internal PartDates(IEnumerable<DateTime> partDates, BaseTask task)
        {
            this._partDates = new List<DateTime>(partDates);
            this._task = task;
        }

        public DateTime this[int index]
        {
            get { return this._partDates[index]; }
            internal set
            {
                if (this._partDates[index] != value)
                {
                    // The overall start and finish cannot be moved here. Such edits are ignored,
                    // and UpdateParts is not called.
                    if (index == 0 || index == (_partDates.Count - 1))
                        return;

                    if (index % 2 == 0)
                    {
                        // Moving a work start onto or before the start of the pause before it
                        // removes that pause. The work part's two dates go, and the previous work
                        // part now ends after both work durations, counted from its own start.
                        if (value <= _partDates[index - 1])
                        {
                            _partDates.RemoveAt(index);
                            _partDates.RemoveAt(index);
                            _partDates[index - 1] = Util.GetFinish(_task.Calendar, _task.Project.View.Schedule, _partDates[index - 2], _task.Parts[index - 2] + _task.Parts[index], _task.DurationUnits);
                        }
                        else if (index < (_partDates.Count - 2) && Util.GetFinish(_task.Calendar, _task.Project.View.Schedule, value, _task.Parts[index], _task.DurationUnits) >= _partDates[index + 2])
                        {
                            // Reached when the moved work part would run into the next work start.
                            // Its two dates go, and the date now at this position is recomputed
                            // with Util.GetStart from that date and _task.Parts[index].
                            this._partDates.RemoveAt(index);
                            this._partDates.RemoveAt(index);
                            this._partDates[index] = Util.GetStart(_task.Calendar, _task.Project.View.Schedule, this._partDates[index], _task.Parts[index], _task.DurationUnits);
                        }
                        else
                        {
                            // Otherwise the work part just shifts, and its end is recomputed from
                            // the new start so its duration is kept.
                            this._partDates[index] = value;
                            this._partDates[index + 1] = Util.GetFinish(_task.Calendar, _task.Project.View.Schedule, this._partDates[index], _task.Parts[index], _task.DurationUnits);
                        }
                    }
                    else
                    {
                        // An odd position is a work end. Moving it to or past the pause end
                        // removes the pause and joins the two work parts. Moving it to or before
                        // the work start removes that work part, joining the pauses around it.
                        // Otherwise only this date moves.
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
                        {
                            this._partDates[index] = value;
                        }
                    }

                    // Called after every accepted edit, whichever branch removed or moved dates.
                    _task.UpdateParts();
                }
            }
        }

        public int Count
        {
            get { return this._partDates.Count; }
        }

        #region IEnumerable<DateTime> Members

        public IEnumerator<DateTime> GetEnumerator()
        {
            return this._partDates.GetEnumerator();
        }


        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._partDates.GetEnumerator();
        }

        #endregion
    }
}
