/*
 * Describes a day's working hours as up to five time-of-day intervals and turns them into minute
 * counts and date arithmetic for scheduling. Each TimeInterval stores only a start and an end time
 * of day, exposed as minutes from midnight, where an end of midnight reads as 1440. WorkingTimes
 * merges its non-empty intervals, clipped to a minute window, into disjoint ranges through
 * UpdateMinutes. It then sums those ranges, or walks them to move a date forward or backward by a
 * number of working minutes. DayWorkingTimes adds a kind setting that makes the intervals count
 * only for SpecificTimes, and a bind attribute converts a WorkingTimes to and from XML text. A
 * property change on any interval is re-raised as a change of the matching Interval_N property.
 */
using System;
using BELVIVAN.GanttView;
using C1.Schedule.Localization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Text;

#nullable enable

namespace C1.GanttView
{

    /// <summary>
    /// Represents a single working time interval of a day.
    /// </summary>
    public class TimeInterval : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the hour and minute of _from and _to are used; every minute-based method ignores
        /// the date part.
        /// </summary>
        private DateTime _from;
        private DateTime _to;
        /// <summary>
        /// An empty interval is skipped by UpdateMinutes and by WorkingTimes.IsWorkingTime,
        /// whatever its times are.
        /// </summary>
        private bool _empty = true;

        /// <summary>
        /// Copies fields directly, so the target raises no PropertyChanged.
        /// </summary>
        internal void CopyTo(object obj)
        {
            TimeInterval ti = (TimeInterval)obj;
            ti._from = _from;
            ti._to = _to;
            ti._empty = _empty;
        }

        /// <summary>
        /// Two empty intervals are equal whatever times they hold; non-empty ones must match in
        /// both start and end.
        /// </summary>
        internal bool Equals(TimeInterval ti)
        {
            return _empty == ti._empty && (_empty || _from == ti._from && _to == ti._to);
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "empty", false, true);
            XmlUtil.Write(writer, "from", FromInMinutes, 0);
            XmlUtil.Write(writer, "to", ToInMinutes, 0);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Goes through the property setters, so loading raises PropertyChanged and wraps minute
        /// values the way the setters do; true, 0 and 0 are passed as the read defaults.
        /// </summary>
        internal void Load(XmlNode node)
        {
            Empty = XmlUtil.Read(node, "empty", true);
            FromInMinutes = XmlUtil.Read(node, "from", 0);
            ToInMinutes = XmlUtil.Read(node, "to", 0);
        }

        /// <summary>
        /// Indicates whether the time interval is empty (not used).
        /// </summary>
        [C1Description("TimeInterval.Empty", "Indicates whether the time interval is empty (not used).")]
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Empty
        {
            get { return _empty; }
            set
            {
                if (_empty != value)
                {
                    _empty = value;
                    RaisePropertyChanged("Empty");
                }
            }
        }

        /// <summary>
        /// Specifies the working time start.
        /// </summary>
        [C1Description("TimeInterval.From", "Specifies the working time start.")]
        [TypeConverter(typeof(TimePortionConverter))]
        public DateTime From
        {
            get { return _from; }
            set
            {
                if (_from != value)
                {
                    _from = value;
                    RaisePropertyChanged("From");
                }
            }
        }
        private bool ShouldSerializeFrom()
        {
            return !_empty;
        }

        /// <summary>
        /// Minutes since midnight of the start, from 0 to 1439.
        /// </summary>
        internal int FromInMinutes
        {
            get { return _from.Hour * 60 + _from.Minute; }
            // Negative values become 0 and values of a whole day or more wrap around, e.g. 1500
            // becomes 60 (01:00).
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                if (value >= 24 * 60)
                {
                    value = value % (24 * 60);
                }
                // The time is stored on Util.EmptyDate, so every value set through minutes carries
                // that same date.
                From = Util.EmptyDate.AddMinutes(value);
            }
        }

        /// <summary>
        /// Specifies the working time end.
        /// </summary>
        [C1Description("TimeInterval.To", "Specifies the working time end.")]
        [TypeConverter(typeof(TimePortionConverter))]
        public DateTime To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                {
                    _to = value;
                    RaisePropertyChanged("To");
                }
            }
        }
        private bool ShouldSerializeTo()
        {
            return !_empty;
        }

        /// <summary>
        /// A stored end of 00:00 reads as 1440, so an interval ending at midnight ends at the end
        /// of its day, e.g. 22:00 to 00:00 gives 1320 to 1440. The setter wraps 1440 back to 00:00,
        /// which this getter reads as 1440 again.
        /// </summary>
        internal int ToInMinutes
        {
            get
            {
                int value = _to.Hour * 60 + _to.Minute;
                return value != 0 ? value : 24 * 60;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                if (value >= 24 * 60)
                {
                    value = value % (24 * 60);
                }
                To = Util.EmptyDate.AddMinutes(value);
            }
        }

        [Browsable(false)]
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Tests whether the interval, placed on dt0's date, overlaps the open range dt0 to dt1. An
        /// interval whose start is not before its end, such as 22:00 to 06:00, never intersects.
        /// Emptiness is not checked here; the callers check it.
        /// </summary>
        internal bool Intersects(DateTime dt0, DateTime dt1)
        {
            var minutesTo = ToInMinutes;
            var minutesFrom = FromInMinutes;
            if (minutesFrom >= minutesTo)
            {
                return false;
            }

            var date = dt0.Date;
            return date.AddMinutes(minutesFrom) < dt1 && date.AddMinutes(minutesTo) > dt0;
        }

        /// <summary>
        /// Adds this interval, clipped to fromLimit..toLimit, to the list of minute ranges held in
        /// the first count slots of fromMinutes and toMinutes. The ranges are kept disjoint, so
        /// their lengths add up to the length of their union. Each call adds at most one range, so
        /// five intervals never need more than five slots.
        /// </summary>
        internal void UpdateMinutes(ref int count, int[] fromMinutes, int[] toMinutes, int fromLimit, int toLimit)
        {
            if (_empty)
            {
                return;
            }

            var from = Math.Max(FromInMinutes, fromLimit);
            var to = Math.Min(ToInMinutes, toLimit);

            if (from >= to)
            {
                return;
            }

            for (var i = 0; i < count; ++i)
            {
                var minutesFrom = fromMinutes[i];
                var minutesTo = toMinutes[i];
                // No overlap with this existing range.
                if (minutesFrom >= to || minutesTo <= from)
                {
                    continue;
                }

                // Intervals intersect.
                if (from >= minutesFrom && to <= minutesTo)
                {
                    return;// This time interval is fully contained in an already existing working time interval.
                }
                // An existing range that lies inside the new one is removed by moving the last
                // range into its slot; --i makes the moved range be checked at this same index.
                if (minutesFrom >= from && minutesTo <= to)
                {
                    count--;
                    if (i < count)
                    {
                        fromMinutes[i] = fromMinutes[count];
                        toMinutes[i] = toMinutes[count];
                    }
                    --i;
                    continue;
                }
                // Partial intersection.
                if (minutesFrom < from)
                {
                    // The existing range covers the start, so the new range begins where the
                    // existing one ends; e.g. existing 540 to 720 and new 660 to 780 leave 720 to
                    // 780.
                    from = minutesTo;
                }
                else
                {
                    // The existing range covers the end, so the new range stops where the existing
                    // one starts.
                    to = minutesFrom;
                }
            }

            // Trimming only shrinks the new range, so ranges already checked stay disjoint from
            // it; whatever part remains is appended.
            if (from < to)
            {
                fromMinutes[count] = from;
                toMinutes[count] = to;
                ++count;
            }
        }

    }

    /// <summary>
    /// This class contains the information about the working hours of a certain day.
    /// </summary>
    public class WorkingTimes : INotifyPropertyChanged
    {
        /// <summary>
        /// Five fixed slots; Equals, XML names and event names go slot by slot, while the minute
        /// arithmetic does not depend on slot order.
        /// </summary>
        private TimeInterval _interval1;
        private TimeInterval _interval2;
        private TimeInterval _interval3;
        private TimeInterval _interval4;
        private TimeInterval _interval5;

        /// <summary>
        /// Each interval's PropertyChanged is re-raised from this object under the Interval_N name
        /// of its slot.
        /// </summary>
        public WorkingTimes()
        {
            _interval1 = new TimeInterval();
            _interval1.PropertyChanged += delegate {RaisePropertyChanged("Interval_1");};

            _interval2 = new TimeInterval();
            _interval2.PropertyChanged += delegate { RaisePropertyChanged("Interval_2"); };

            _interval3 = new TimeInterval();
            _interval3.PropertyChanged += delegate { RaisePropertyChanged("Interval_3"); };

            _interval4 = new TimeInterval();
            _interval4.PropertyChanged += delegate { RaisePropertyChanged("Interval_4"); };

            _interval5 = new TimeInterval();
            _interval5.PropertyChanged += delegate { RaisePropertyChanged("Interval_5"); };
        }

        /// <summary>
        /// Copies slot by slot into the target's existing interval objects, so its event
        /// subscriptions stay in place and no PropertyChanged is raised.
        /// </summary>
        internal virtual void CopyTo(object obj)
        {
            WorkingTimes wt = (WorkingTimes)obj;
            _interval1.CopyTo(wt._interval1);
            _interval2.CopyTo(wt._interval2);
            _interval3.CopyTo(wt._interval3);
            _interval4.CopyTo(wt._interval4);
            _interval5.CopyTo(wt._interval5);
        }

        internal bool Equals(WorkingTimes wt)
        {
            return _interval1.Equals(wt._interval1)
                && _interval2.Equals(wt._interval2)
                && _interval3.Equals(wt._interval3)
                && _interval4.Equals(wt._interval4)
                && _interval5.Equals(wt._interval5);
        }

        /// <summary>
        /// SaveAttributes runs before SaveElements, so anything a subclass writes there comes ahead
        /// of the interval elements.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            LoadAttributes(node);
            LoadElements(node);
        }

        internal virtual void SaveAttributes(XmlWriter writer)
        {
        }

        internal virtual void LoadAttributes(XmlNode node)
        {
        }

        internal virtual void SaveElements(XmlWriter writer)
        {
            if (ShouldSerializeInterval_1())
            {
                Interval_1.Save(writer, "interval_1");
            }
            if (ShouldSerializeInterval_2())
            {
                Interval_2.Save(writer, "interval_2");
            }
            if (ShouldSerializeInterval_3())
            {
                Interval_3.Save(writer, "interval_3");
            }
            if (ShouldSerializeInterval_4())
            {
                Interval_4.Save(writer, "interval_4");
            }
            if (ShouldSerializeInterval_5())
            {
                Interval_5.Save(writer, "interval_5");
            }
        }

        /// <summary>
        /// Loads all five slots from their fixed child names, whether or not Save wrote them.
        /// </summary>
        internal virtual void LoadElements(XmlNode node)
        {
            Interval_1.Load(XmlUtil.GetSubNode(node, "interval_1"));
            Interval_2.Load(XmlUtil.GetSubNode(node, "interval_2"));
            Interval_3.Load(XmlUtil.GetSubNode(node, "interval_3"));
            Interval_4.Load(XmlUtil.GetSubNode(node, "interval_4"));
            Interval_5.Load(XmlUtil.GetSubNode(node, "interval_5"));
        }

        /// <summary>
        /// Gets the first time interval.
        /// </summary>
        [C1Description("WorkingTimes.Interval_1", "Gets the first time interval.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(TimeIntervalConverter))]
        public TimeInterval Interval_1
        {
            get { return _interval1; }
        }

        internal virtual bool ShouldSerializeInterval_1()
        {
            return Util.ShouldSerializeObject(_interval1);
        }

        /// <summary>
        /// Only marks the interval empty; its times are kept.
        /// </summary>
        public void ResetInterval_1()
        {
            _interval1.Empty = true;
        }

        /// <summary>
        /// Gets the second time interval.
        /// </summary>
        [C1Description("WorkingTimes.Interval_2", "Gets the second time interval.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(TimeIntervalConverter))]
        public TimeInterval Interval_2
        {
            get { return _interval2; }
        }

        internal virtual bool ShouldSerializeInterval_2()
        {
            return Util.ShouldSerializeObject(_interval2);
        }

        public void ResetInterval_2()
        {
            _interval2.Empty = true;
        }

        /// <summary>
        /// Gets the third time interval.
        /// </summary>
        [C1Description("WorkingTimes.Interval_3", "Gets the third time interval.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(TimeIntervalConverter))]
        public TimeInterval Interval_3
        {
            get { return _interval3; }
        }

        internal virtual bool ShouldSerializeInterval_3()
        {
            return Util.ShouldSerializeObject(_interval3);
        }

        public void ResetInterval_3()
        {
            _interval3.Empty = true;
        }

        /// <summary>
        /// Gets the fourth time interval.
        /// </summary>
        [C1Description("WorkingTimes.Interval_4", "Gets the fourth time interval.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(TimeIntervalConverter))]
        public TimeInterval Interval_4
        {
            get { return _interval4; }
        }

        internal virtual bool ShouldSerializeInterval_4()
        {
            return Util.ShouldSerializeObject(_interval4);
        }

        public void ResetInterval_4()
        {
            _interval4.Empty = true;
        }

        /// <summary>
        /// Gets the fifth time interval.
        /// </summary>
        [C1Description("WorkingTimes.Interval_5", "Gets the fifth time interval.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(TimeIntervalConverter))]
        public TimeInterval Interval_5
        {
            get { return _interval5; }
        }

        internal virtual bool ShouldSerializeInterval_5()
        {
            return Util.ShouldSerializeObject(_interval5);
        }

        public void ResetInterval_5()
        {
            _interval5.Empty = true;
        }

        [Browsable(false)]
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Total working minutes inside fromLimit..toLimit, with overlapping intervals counted
        /// once. Example: 08:00 to 12:00 and 11:00 to 17:00 with limits 0 and 1440 give 480 to 720
        /// plus the trimmed range 720 to 1020, which is 240 + 300 = 540 minutes.
        /// </summary>
        internal int GetWorkingMinutes(int fromLimit, int toLimit)
        {
            var count = 0;
            // Five slots are enough because each of the five intervals adds at most one range.
            var fromMinutes = new int[5];
            var toMinutes = new int[5];
            _interval1.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
            _interval2.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
            _interval3.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
            _interval4.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
            _interval5.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);

            int minuteCount = 0;
            for (var i = 0; i < count; ++i)
            {
                minuteCount += toMinutes[i] - fromMinutes[i];
            }

            return minuteCount;
        }

        /// <summary>
        /// Moves dt forward by minuteCount working minutes within dt's day. Ranges are clipped to
        /// start at dt's time of day and sorted. Results are minute offsets from baseDate, so
        /// baseDate must be the start of dt's day. If the ranges hold enough minutes, dt becomes
        /// the target time and minuteCount becomes 0. Otherwise minuteCount is reduced by what the
        /// day held, and dt moves to the next midnight so the caller can go on. Example: 08:00 to
        /// 12:00 and 13:00 to 17:00, dt 10:00, 200 minutes: 120 are used up to 12:00, then 13:00
        /// plus 80 gives 14:20.
        /// </summary>
        internal void IncWorkingMinutes(ref DateTime dt, ref int minuteCount, DateTime baseDate)
        {
            var count = 0;
            var fromMinutes = new int[5];
            var toMinutes = new int[5];
            var minutesOfDay = dt.Hour * 60 + dt.Minute;
            _interval1.UpdateMinutes(ref count, fromMinutes, toMinutes, minutesOfDay, 24 * 60);
            _interval2.UpdateMinutes(ref count, fromMinutes, toMinutes, minutesOfDay, 24 * 60);
            _interval3.UpdateMinutes(ref count, fromMinutes, toMinutes, minutesOfDay, 24 * 60);
            _interval4.UpdateMinutes(ref count, fromMinutes, toMinutes, minutesOfDay, 24 * 60);
            _interval5.UpdateMinutes(ref count, fromMinutes, toMinutes, minutesOfDay, 24 * 60);
            SortIntervals(count, fromMinutes, toMinutes);

            for (var i = 0; i < count; ++i)
            {
                var diff = toMinutes[i] - fromMinutes[i];
                // Landing exactly at the end of a range stops there only if a later range follows;
                // at the last range the day is used up and dt moves to the next midnight with
                // minuteCount 0.
                if (diff > minuteCount || diff == minuteCount && i < count - 1)
                {
                    dt = baseDate.AddMinutes(fromMinutes[i] + minuteCount);
                    minuteCount = 0;
                    return;
                }
                minuteCount -= diff;
            }

            dt = dt.AddDays(1).Date;
        }

        /// <summary>
        /// Works like IncWorkingMinutes in reverse. Ranges are clipped to end at dt's time of day
        /// and walked from the latest one. dt becomes baseDate plus the range end minus the
        /// remaining minutes. A dt at midnight is read as the end of a whole day (1440), so
        /// baseDate must then be the start of the previous day. When the day runs out, dt is set to
        /// baseDate and the rest stays in minuteCount.
        /// </summary>
        internal void DecWorkingMinutes(ref DateTime dt, ref int minuteCount, DateTime baseDate)
        {
            var count = 0;
            var fromMinutes = new int[5];
            var toMinutes = new int[5];
            var minutesOfDay = dt.Hour * 60 + dt.Minute;
            if (0 == minutesOfDay)
            {
                minutesOfDay = 24 * 60;
            }
            _interval1.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutesOfDay);
            _interval2.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutesOfDay);
            _interval3.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutesOfDay);
            _interval4.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutesOfDay);
            _interval5.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutesOfDay);
            SortIntervals(count, fromMinutes, toMinutes);

            for (var i = count - 1; i >= 0; --i)
            {
                var diff = toMinutes[i] - fromMinutes[i];
                // An exact fit at the start of a range stops there only if an earlier range
                // exists; at the first range the loop falls through and dt becomes baseDate.
                if (diff > minuteCount || diff == minuteCount && i > 0)
                {
                    dt = baseDate.AddMinutes(toMinutes[i] - minuteCount);
                    minuteCount = 0;
                    return;
                }
                minuteCount -= diff;
            }

            dt = baseDate;
        }

        /// <summary>
        /// Exchange sort by start minute that carries each end along; each pass moves the largest
        /// remaining start into slot i.
        /// </summary>
        private void SortIntervals(int count, int[] fromMinutes, int[] toMinutes)
        {
            for (var i = count - 1; i > 0; --i)
            {
                for (var j = 0; j < i; ++j)
                {
                    if (fromMinutes[j] > fromMinutes[i])
                    {
                        var t = fromMinutes[j];
                        fromMinutes[j] = fromMinutes[i];
                        fromMinutes[i] = t;
                        t = toMinutes[j];
                        toMinutes[j] = toMinutes[i];
                        toMinutes[i] = t;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any of intervals is not empty, otherwise returns false.
        /// </summary>
        internal virtual bool IsWorkingTime()
        {
            return !Interval_1.Empty || !Interval_2.Empty || !Interval_3.Empty || !Interval_4.Empty || !Interval_5.Empty;
        }

        /// <summary>
        /// True if any non-empty interval, placed on dt0's date, overlaps the range dt0 to dt1.
        /// </summary>
        internal virtual bool IsWorkingTime(DateTime dt0, DateTime dt1)
        {
            if (!_interval1.Empty && _interval1.Intersects(dt0, dt1))
            {
                return true;
            }
            if (!_interval2.Empty && _interval2.Intersects(dt0, dt1))
            {
                return true;
            }
            if (!_interval3.Empty && _interval3.Intersects(dt0, dt1))
            {
                return true;
            }
            if (!_interval4.Empty && _interval4.Intersects(dt0, dt1))
            {
                return true;
            }
            if (!_interval5.Empty && _interval5.Intersects(dt0, dt1))
            {
                return true;
            }

            return false;
        }

    }

    /// <summary>
    /// Represents the working time intervals of some particular day of the week.
    /// </summary>
    public class DayWorkingTimes : WorkingTimes
    {
        private DayTimesKind _dayTimesKind;

        internal override void CopyTo(object obj)
        {
            base.CopyTo(obj);
            DayWorkingTimes dwt = (DayWorkingTimes)obj;
            dwt._dayTimesKind = _dayTimesKind;
        }

        /// <summary>
        /// Kind and all five intervals must match, including intervals that are ignored while the
        /// kind is not SpecificTimes.
        /// </summary>
        internal bool Equals(DayWorkingTimes dwt)
        {
            return _dayTimesKind == dwt._dayTimesKind && base.Equals(dwt);
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            XmlUtil.WriteEnum(writer, "dayTimesKind", DayTimesKind, DayTimesKind.UseDefaultTimes);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            DayTimesKind = XmlUtil.ReadEnum(node, "dayTimesKind", DayTimesKind.UseDefaultTimes);
        }

        /// <summary>
        /// Specifies the working time scheduling options.
        /// </summary>
        [C1Description("WorkingTimes.DayTimesKind", "Specifies the working time scheduling options.")]
        [DefaultValue(DayTimesKind.UseDefaultTimes)]
        public DayTimesKind DayTimesKind
        {
            get { return _dayTimesKind; }
            set
            {
                if (_dayTimesKind != value)
                {
                    _dayTimesKind = value;
                    RaisePropertyChanged("DayTimesKind");
                }
            }
        }

        /// <summary>
        /// UseDefaultTimes counts as working whatever the intervals hold; SpecificTimes needs at
        /// least one non-empty interval; any other kind gives false.
        /// </summary>
        internal bool HasWorkingTime()
        {
            return DayTimesKind == DayTimesKind.UseDefaultTimes || IsWorkingTime();
        }

        /// <summary>
        /// Intervals count only for SpecificTimes; for any other kind this method and the range
        /// overload return false.
        /// </summary>
        internal override bool IsWorkingTime()
        {
            return _dayTimesKind == DayTimesKind.SpecificTimes && base.IsWorkingTime();
        }

        internal override bool IsWorkingTime(DateTime dt0, DateTime dt1)
        {
            return _dayTimesKind == DayTimesKind.SpecificTimes && base.IsWorkingTime(dt0, dt1);
        }

        /// <summary>
        /// Intervals are written only for SpecificTimes, although LoadElements reads them for any
        /// kind.
        /// </summary>
        internal override bool ShouldSerializeInterval_1()
        {
            return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_1();
        }

        internal override bool ShouldSerializeInterval_2()
        {
            return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_2();
        }

        internal override bool ShouldSerializeInterval_3()
        {
            return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_3();
        }

        internal override bool ShouldSerializeInterval_4()
        {
            return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_4();
        }

        internal override bool ShouldSerializeInterval_5()
        {
            return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_5();
        }

    }

    /// <summary>
    /// Converts a WorkingTimes to and from its XML text through Save and Load.
    /// </summary>
    internal class WorkingTimesBindAttribute : C1BindAttribute
    {
        internal override bool UseConverter => true;

        internal override string ToString(object obj)
        {
            StringBuilder sb = new StringBuilder();
            // The writer is disposed before sb is read, so all of its buffered output is flushed
            // into sb.
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                ((WorkingTimes)obj).Save(writer, "WorkingTimes");
            }
            return sb.ToString();
        }

        internal override void FromString(object obj, string value)
        {
            // A null or empty string leaves the object unchanged; malformed XML makes LoadXml
            // throw.
            if (!string.IsNullOrEmpty(value))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                ((WorkingTimes)obj).Load(doc.DocumentElement);
            }
        }

    }

}
