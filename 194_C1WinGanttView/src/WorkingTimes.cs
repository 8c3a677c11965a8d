/*
 * Holds five fixed time-of-day intervals and answers working-time questions about one day from
 * them. Each interval's PropertyChanged is relayed as a change of its Interval_N property, so
 * listeners of this object see edits made through the intervals. Save and Load pass through
 * virtual attribute and element hooks that a subclass such as DayWorkingTimes extends. The minute
 * calculations call TimeInterval.UpdateMinutes on all five slots to build up to five ranges
 * clipped to a window. They then sum those ranges, or walk them forward or backward to move a
 * DateTime by a count of working minutes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using C1.Win.GanttView.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
	/// <summary>
	/// The class representing time intervals.
	/// </summary>
	/// <seealso cref="DayWorkingTimes"/>
	public class WorkingTimes : INotifyPropertyChanged
	{
		private TimeInterval _interval1;
		private TimeInterval _interval2;
		private TimeInterval _interval3;
		private TimeInterval _interval4;
		private TimeInterval _interval5;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public WorkingTimes()
		{
			_interval1 = new TimeInterval();
			// The handler ignores which interval property changed and reports only the slot name.
			// Because the subscriptions belong to these instances, the intervals are never
			// replaced: CopyTo and Load fill them in place.
			_interval1.PropertyChanged += new PropertyChangedEventHandler((s, e) => { RaisePropertyChanged("Interval_1"); });
			_interval2 = new TimeInterval();
			_interval2.PropertyChanged += new PropertyChangedEventHandler((s, e) => { RaisePropertyChanged("Interval_2"); });
			_interval3 = new TimeInterval();
			_interval3.PropertyChanged += new PropertyChangedEventHandler((s, e) => { RaisePropertyChanged("Interval_3"); });
			_interval4 = new TimeInterval();
			_interval4.PropertyChanged += new PropertyChangedEventHandler((s, e) => { RaisePropertyChanged("Interval_4"); });
			_interval5 = new TimeInterval();
			_interval5.PropertyChanged += new PropertyChangedEventHandler((s, e) => { RaisePropertyChanged("Interval_5"); });
		}

		internal virtual void CopyTo(object obj)
		{
			WorkingTimes wt = (WorkingTimes)obj;
			// Values are copied into the target's existing intervals, so its relay handlers stay
			// attached; TimeInterval.CopyTo writes fields directly and raises no PropertyChanged.
			_interval1.CopyTo(wt._interval1);
			_interval2.CopyTo(wt._interval2);
			_interval3.CopyTo(wt._interval3);
			_interval4.CopyTo(wt._interval4);
			_interval5.CopyTo(wt._interval5);
		}

		internal bool Equals(WorkingTimes wt)
		{
			// TimeInterval.Equals treats two empty intervals as equal whatever their From and To,
			// so leftover times in unused slots do not make two objects differ.
			return _interval1.Equals(wt._interval1)
				&& _interval2.Equals(wt._interval2)
				&& _interval3.Equals(wt._interval3)
				&& _interval4.Equals(wt._interval4)
				&& _interval5.Equals(wt._interval5);
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// Attributes must come before SaveElements, because XmlWriter cannot add attributes to
			// an element once child content has been written.
			SaveAttributes(writer);
			SaveElements(writer);

			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			// Mirrors Save: the virtual attribute hook first, then the five interval children.
			LoadAttributes(node);
			LoadElements(node);
		}

		/// <summary>
		/// Empty hooks here; DayWorkingTimes overrides SaveAttributes and LoadAttributes to store
		/// its day kind.
		/// </summary>
		internal virtual void SaveAttributes(XmlWriter writer)
		{
		}

		internal virtual void LoadAttributes(XmlNode node)
		{
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			// Each slot is written under its own fixed name only when its virtual ShouldSerialize
			// check allows it, so a subclass can suppress all intervals at once.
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

		internal virtual void LoadElements(XmlNode node)
		{
			// Every slot is loaded from its named child, in the same order as written.
			XmlNode node2 = XmlUtil.GetSubNode(node, "interval_1");
			Interval_1.Load(node2);
			node2 = XmlUtil.GetSubNode(node, "interval_2");
			Interval_2.Load(node2);
			node2 = XmlUtil.GetSubNode(node, "interval_3");
			Interval_3.Load(node2);
			node2 = XmlUtil.GetSubNode(node, "interval_4");
			Interval_4.Load(node2);
			node2 = XmlUtil.GetSubNode(node, "interval_5");
			Interval_5.Load(node2);
		}

		/// <summary>
		/// Gets the first time interval.
		/// </summary>
		[C1Description("WorkingTimes.Interval_1", "Gets the first time interval.")]
		[TypeConverter(typeof(TimeIntervalConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public TimeInterval Interval_1
		{
			get
			{
				return _interval1;
			}
		}

		/// <summary>
		/// Follows the designer ShouldSerializeX naming convention; the attributes keep the method
		/// name intact so it can still be found by reflection.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal virtual bool ShouldSerializeInterval_1()
		{
			return Util.ShouldSerializeObject(_interval1);
		}

		/// <summary>
		/// Resets the Interval 1 to the empty state.
		/// </summary>
		public void ResetInterval_1()
		{
			// Only clears Empty; From and To keep their old values.
			_interval1.Empty = true;
		}

		/// <summary>
		/// Gets the second time interval.
		/// </summary>
		[C1Description("WorkingTimes.Interval_2", "Gets the second time interval.")]
		[TypeConverter(typeof(TimeIntervalConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public TimeInterval Interval_2
		{
			get
			{
				return _interval2;
			}
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal virtual bool ShouldSerializeInterval_2()
		{
			return Util.ShouldSerializeObject(_interval2);
		}

		/// <summary>
		/// Resets the Interval 2 to the empty state.
		/// </summary>
		public void ResetInterval_2()
		{
			_interval2.Empty = true;
		}

		/// <summary>
		/// Gets the third time interval.
		/// </summary>
		[C1Description("WorkingTimes.Interval_3", "Gets the third time interval.")]
		[TypeConverter(typeof(TimeIntervalConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public TimeInterval Interval_3
		{
			get
			{
				return _interval3;
			}
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal virtual bool ShouldSerializeInterval_3()
		{
			return Util.ShouldSerializeObject(_interval3);
		}

		/// <summary>
		/// Resets the Interval 3 to the empty state.
		/// </summary>
		public void ResetInterval_3()
		{
			_interval3.Empty = true;
		}

		/// <summary>
		/// Gets the fourth time interval.
		/// </summary>
		[C1Description("WorkingTimes.Interval_4", "Gets the fourth time interval.")]
		[TypeConverter(typeof(TimeIntervalConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public TimeInterval Interval_4
		{
			get
			{
				return _interval4;
			}
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal virtual bool ShouldSerializeInterval_4()
		{
			return Util.ShouldSerializeObject(_interval4);
		}

		/// <summary>
		/// Resets the Interval 4 to the empty state.
		/// </summary>
		public void ResetInterval_4()
		{
			_interval4.Empty = true;
		}

		/// <summary>
		/// Gets the fifth time interval.
		/// </summary>
		[C1Description("WorkingTimes.Interval_5", "Gets the fifth time interval.")]
		[TypeConverter(typeof(TimeIntervalConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public TimeInterval Interval_5
		{
			get
			{
				return _interval5;
			}
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal virtual bool ShouldSerializeInterval_5()
		{
			return Util.ShouldSerializeObject(_interval5);
		}

		/// <summary>
		/// Resets the Interval 5 to the empty state.
		/// </summary>
		public void ResetInterval_5()
		{
			_interval5.Empty = true;
		}
		
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value is changed.
		/// </summary>
		[Browsable(false)]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="E:PropertyChanged"/> event.
		/// </summary>
		/// <param name="e">Instance containing the event data.</param>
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

		#endregion

		/// <summary>
		/// Gets total working time interval in minutes of this day <see cref="WorkingTimes"/>,
		/// limited by the specificated range.
		/// </summary>
		/// <param name="fromLimit">The start of time range in minutes.</param>
		/// <param name="toLimit">The end of time range in minutes.</param>
		/// <returns>The total working time interval of the day in minutes.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetWorkingMinutes(int fromLimit, int toLimit)
		{
			// Each UpdateMinutes call adds at most one range, so five slots fit in arrays of five;
			// count tracks how many entries are in use.
			int count = 0;
			int[] fromMinutes = new int[5];
			int[] toMinutes = new int[5];

			_interval1.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
			_interval2.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
			_interval3.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
			_interval4.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);
			_interval5.UpdateMinutes(ref count, fromMinutes, toMinutes, fromLimit, toLimit);

			// Example: intervals 8:00-12:00 and 13:00-17:00 with limits 600 and 900 clip to
			// 600-720 and 780-900, giving 120 + 120 = 240 minutes.
			int wtMinutes = 0;
			for (int i = 0; i < count; i++)
			{
				wtMinutes += toMinutes[i] - fromMinutes[i];
			}
			return wtMinutes;
		}

		// 'Increments the dt DateTime value by the specified number of delimited working time minutes.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void IncWorkingMinutes(ref DateTime dt, ref int minuteCount, DateTime baseDate)
		{
			int count = 0;
			int[] fromMinutes = new int[5];
			int[] toMinutes = new int[5];
			// Only the hours and minutes of dt are used; the window runs from that time of day to
			// the end of the day (1440).
			int minutes = dt.Hour * 60 + dt.Minute;

			_interval1.UpdateMinutes(ref count, fromMinutes, toMinutes, minutes, 1440);
			_interval2.UpdateMinutes(ref count, fromMinutes, toMinutes, minutes, 1440);
			_interval3.UpdateMinutes(ref count, fromMinutes, toMinutes, minutes, 1440);
			_interval4.UpdateMinutes(ref count, fromMinutes, toMinutes, minutes, 1440);
			_interval5.UpdateMinutes(ref count, fromMinutes, toMinutes, minutes, 1440);

			// The forward walk needs the ranges in order of start time.
			SortIntervals(count, fromMinutes, toMinutes);

			for (int i = 0; i < count; i++)
			{
				int wtMinutes = toMinutes[i] - fromMinutes[i];
				// A range that exactly uses up the remaining minutes ends the walk only if it is
				// not the last one; on the last range the minutes are consumed and dt moves to the
				// next midnight instead.
				if (wtMinutes > minuteCount || (wtMinutes == minuteCount && i < count - 1))
				{
					// Example: ranges 600-720 and 780-1020 with minuteCount 200: the first takes
					// 120, leaving 80, and the second gives 780 + 80 = 860 minutes after baseDate,
					// that is 14:20.
					dt = baseDate.AddMinutes(fromMinutes[i] + minuteCount);
					minuteCount = 0;
					return;
				}
				else
				{
					minuteCount -= wtMinutes;
				}
			}

			// All working time left in the day was used up; minuteCount holds the remainder still
			// to add and dt moves to midnight of the following day.
			dt = dt.AddDays(1.0).Date;
		}

		// 'Decrements the dt DateTime value by the specified number of delimited working time minutes.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DecWorkingMinutes(ref DateTime dt, ref int minuteCount, DateTime baseDate)
		{
			int count = 0;
			int[] fromMinutes = new int[5];
			int[] toMinutes = new int[5];
			int minutes = dt.Hour * 60 + dt.Minute;

			// Midnight counts as the end of the day (1440), so the whole day's intervals are
			// available when stepping backward from 0:00.
			if (minutes == 0)
				minutes = 24 * 60;

			_interval1.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutes);
			_interval2.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutes);
			_interval3.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutes);
			_interval4.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutes);
			_interval5.UpdateMinutes(ref count, fromMinutes, toMinutes, 0, minutes);

			SortIntervals(count, fromMinutes, toMinutes);

			for (int i = count - 1; i >= 0; i--)
			{
				int wtMinutes = toMinutes[i] - fromMinutes[i];
				// Mirrored tie rule: an exact fit ends the walk except on the earliest range,
				// after which dt becomes baseDate.
				if (wtMinutes > minuteCount || (wtMinutes == minuteCount && i > 0))
				{
					// Example: ranges 480-720 and 780-840 (clipped at 14:00) with minuteCount 90:
					// the later gives 60, leaving 30, and the earlier gives 720 - 30 = 690 minutes
					// after baseDate, that is 11:30.
					dt = baseDate.AddMinutes(toMinutes[i] - minuteCount);
					minuteCount = 0;
					return;
				}
				else
				{
					minuteCount -= wtMinutes;
				}
			}

			// No range was large enough; minuteCount keeps what is still to subtract.
			dt = baseDate;
		}

		/// <summary>
		/// Sorts the parallel arrays by start minute: each outer pass moves the largest start among
		/// the first i+1 entries to position i, swapping the matching end along with it.
		/// </summary>
		private void SortIntervals(int count, int[] fromMinutes, int[] toMinutes)
		{
			for (int i = count - 1; i > 0; i--)
			{
				for (int j = 0; j < i; j++)
				{
					if (fromMinutes[j] > fromMinutes[i])
					{
						int t1 = fromMinutes[j];
						fromMinutes[j] = fromMinutes[i];
						fromMinutes[i] = t1;

						t1 = toMinutes[j];
						toMinutes[j] = toMinutes[i];
						toMinutes[i] = t1;
					}
				}
			}
		}

		internal virtual bool IsWorkingTime()
		{
			// Any non-empty interval counts, whatever its From and To.
			return !Interval_1.Empty || !Interval_2.Empty || !Interval_3.Empty || !Interval_4.Empty || !Interval_5.Empty;
		}

		internal virtual bool IsWorkingTime(DateTime dt0, DateTime dt1)
		{
			// Intersects compares only times of day placed on dt0's date, and is false for an
			// interval whose From is not before its To (an end of 0:00 counts as 1440).
			if (!_interval1.Empty && _interval1.Intersects(dt0, dt1))
				return true;
			if (!_interval2.Empty && _interval2.Intersects(dt0, dt1))
				return true;
			if (!_interval3.Empty && _interval3.Intersects(dt0, dt1))
				return true;
			if (!_interval4.Empty && _interval4.Intersects(dt0, dt1))
				return true;
			if (!_interval5.Empty && _interval5.Intersects(dt0, dt1))
				return true;
			return false;
		}
	}
}
