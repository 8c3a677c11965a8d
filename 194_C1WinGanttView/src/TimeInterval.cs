using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Xml;
using C1.Win.GanttView.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
	/// <summary>
	/// The class representing the time interval.
	/// </summary>
	public class TimeInterval : INotifyPropertyChanged
	{
		private DateTime _from;
		private DateTime _to;
		/// <summary>
		/// New intervals start unused; From and To carry no meaning until Empty is cleared.
		/// </summary>
		private bool _empty = true;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public TimeInterval()
		{
		}

		/// <summary>
		/// Creates an object that represents a copy of the TimeInterval.
		/// </summary>
		/// <param name="obj">A copy of the object.</param>
		internal void CopyTo(object obj)
		{
			// Fields are set directly, so the target raises no PropertyChanged.
			TimeInterval ti = (TimeInterval)obj;
			ti._from = _from;
			ti._to = _to;
			ti._empty = _empty;
		}

		internal bool Equals(TimeInterval ti)
		{
			// Two empty intervals are equal whatever their From and To.
			return _empty == ti._empty && (_empty || (_from == ti._from && _to == ti._to));
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			// Only the time of day of From and To is stored, as minutes, so the date and seconds
			// are lost. The interval's own Empty flag is written (an empty interval writes nothing).
			XmlUtil.Write(writer, "empty", Empty, true);
			XmlUtil.Write(writer, "from", FromInMinutes, 0);
			XmlUtil.Write(writer, "to", ToInMinutes, 0);
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			// Missing attributes fall back to an empty interval from 0 to 0. The setters raise
			// PropertyChanged for each changed value.
			Empty = XmlUtil.Read(node, "empty", true);
			FromInMinutes = XmlUtil.Read(node, "from", 0);
			ToInMinutes = XmlUtil.Read(node, "to", 0);
		}

		/// <summary>
		/// Indicates whether the time interval is empty (not used).
		/// </summary>
		/// <value>A Boolean value; the default is true.</value>
		[DefaultValue(true), RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("TimeInterval.Empty", "Indicates whether the time interval is empty (not used).")]
		public bool Empty
		{
			get
			{
				return _empty;
			}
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
		[Editor("C1.Win.GanttView.Design.TimePortionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public DateTime From
		{
			get
			{
				return _from;
			}
			set
			{
				if (_from != value)
				{
					_from = value;
					RaisePropertyChanged("From");
				}
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeFrom()
		{
			return !_empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int FromInMinutes
		{
			get
			{
				return _from.Hour * 60 + _from.Minute;
			}
			set
			{
				// Negative values clamp to 0 and values of 1440 or more wrap, e.g. 1500 becomes
				// 60. 1440 is stored as 0:00, which ToInMinutes reads back as 1440.
				if (value < 0)
					value = 0;
				if (value >= 24 * 60)
					value = value % (24 * 60);
				From = Util.EmptyDate.AddMinutes(value);
			}
		}

		/// <summary>
		/// Specifies the working time end.
		/// </summary>
		[C1Description("TimeInterval.To", "Specifies the working time end.")]
		[TypeConverter(typeof(TimePortionConverter))]
		[Editor("C1.Win.GanttView.Design.TimePortionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public DateTime To
		{
			get
			{
				return _to;
			}
			set
			{
				if (_to != value)
				{
					_to = value;
					RaisePropertyChanged("To");
				}
			}
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeTo()
		{
			return !_empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ToInMinutes
		{
			get
			{
				// This keeps an interval that ends at midnight after its start, e.g. 22:00–0:00
				// becomes 1320–1440.
				int t0 = _to.Hour * 60 + _to.Minute;
				// ' 0:00 should be treated as 24:00
				if (t0 == 0)
				{
					return 24 * 60;
				}
				else
				{
					return t0;
				}
			}
			set
			{
				if (value < 0)
					value = 0;
				if (value >= 24 * 60)
					value = value % (24 * 60);
				To = Util.EmptyDate.AddMinutes(value);
			}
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

		internal bool Intersects(DateTime dt0, DateTime dt1)
		{
			int t0 = ToInMinutes;
			int t1 = FromInMinutes;
			// Only an interval whose start precedes its end can intersect. It is placed on dt0's
			// date and tested for overlap with dt0..dt1, open at both ends.
			if (t1 < t0)
			{
				DateTime date0 = dt0.Date;
				return date0.AddMinutes(t1) < dt1 && date0.AddMinutes(t0) > dt0;
			}
			return false;
		}

		internal void UpdateMinutes(ref int count, int[] fromMinutes, int[] toMinutes, int fromLimit, int toLimit)
		{
			if (_empty)
				return;

			// The interval is clipped to the limits and dropped when nothing remains. The arrays
			// hold disjoint ranges and need room for count + 1 entries.
			int fromUpd = Math.Max(FromInMinutes, fromLimit);
			int toUpd = Math.Min(ToInMinutes, toLimit);
			if (fromUpd >= toUpd)
				return;

			for (int i = 0; i < count; i++)
			{
				int fromCur = fromMinutes[i];
				int toCur = toMinutes[i];
				// 'No intersection, so there is no need to subtract
				if (fromCur >= toUpd || toCur <= fromUpd)
					continue;
				// ' fromCur ^ fromUpd ^ toUpd ^ toCur
				if (fromUpd >= fromCur && toUpd <= toCur)
					return;
				// ' fromUpd ^ fromCur ^ toCur ^ toUpd -> exclude from fromMinutes/toMinutes
				if (fromCur >= fromUpd && toCur <= toUpd)
				{
					// The covered entry is replaced by the last one, and slot i is examined again.
					count--;
					if (i < count)
					{
						fromMinutes[i] = fromMinutes[count];
						toMinutes[i] = toMinutes[count];
					}
					i--;
					continue;
				}
				// On a partial overlap the bound inside the entry moves to the entry's edge, and the
				// range is added below only if it is still non-empty.
				if (fromCur < fromUpd)
					fromUpd = toCur;
				else
					toUpd = fromCur;
			}

			// 'Really nothing to subtract, just add
			if (fromUpd < toUpd)
			{
				fromMinutes[count] = fromUpd;
				toMinutes[count] = toUpd;
				count++;
			}
		}
	}
}
