using System;
using System.Xml;
using System.ComponentModel;
using C1.Schedule.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
	/// <summary>
	/// Contains properties that describe the working times for each day of week. A week that 
    /// contains working times is specified between the <see cref="StartDate" /> and <see cref="FinishDate" />.
	/// </summary>
    [TypeConverter(typeof(WorkWeekConverter))]
    public class WorkWeek : BaseWorkWeek, ICloneable
    {
        //------------------------------------------------------------------------
		#region ** fields
        // The first date of a week.
        DateTime    _startDate;
        // The latest date of a week. If _finishDate equals to _startDate, 
        // the week is a special week. For example, year 2005: 5/1/2005 0:00:00
        // and 10/1/2005 0:00:00 are work days, but all hours of the two days are 
        // nonworking time. And it will be shown in the WorkingTimeDialog as a
        // specified interval(5/1/2005 - 10/1/2005)
        DateTime    _finishDate;
        // The name of a work week.
        string      _name = string.Empty;
		#endregion

        //------------------------------------------------------------------------
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the WorkWeek class.
		/// </summary>
        public WorkWeek()
        {
            // A new week covers one day, today, so StartDate equals FinishDate.
            _startDate = DateTime.Today;
            _finishDate = _startDate;
        }
		#endregion ctor

        //------------------------------------------------------------------------
        #region ** interfaces
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        object ICloneable.Clone()
        {
            // The copy is built through CopyTo, so it gets the day times, dates and name but no
            // schedule.
            WorkWeek copy = new WorkWeek();
            CopyTo(copy);
            return copy;
        }
        #endregion

        //------------------------------------------------------------------------
		#region ** internals
        internal override void CopyTo(object obj)
        {
            // The base call copies the seven day objects first; then the range and name are
            // copied.
            base.CopyTo(obj);
            WorkWeek source = (WorkWeek)obj;
            source._startDate = _startDate;
            source._finishDate = _finishDate;
            source._name = _name;
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            // Passes the empty string as the default value for the name attribute.
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.WriteDateTime(writer, "startDate", StartDate);
            XmlUtil.WriteDateTime(writer, "finishDate", FinishDate);

            base.SaveAttributes(writer);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            Name = XmlUtil.Read(node, "name", string.Empty);
            // StartDate is set before FinishDate. Each setter moves the other bound when needed,
            // so the loaded range always ends with start on or before finish.
            StartDate = XmlUtil.ReadDateTime(node, "startDate");
            FinishDate = XmlUtil.ReadDateTime(node, "finishDate");

            base.LoadAttributes(node);
        }
		#endregion

		//------------------------------------------------------------------------
		#region ** public properties
		/// <summary>
		/// Specifies the start day of a week.
		/// </summary>
		/// <value>
		/// A <see cref="DateTime"/> value that specifies the start day of a week.
		/// </value>
        [C1Description("WorkWeek.StartDate", "Specifies the start date of a work week.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // 如果value的值为DateTime.MinValue或者DateTime.MaxValue的话，
                // 不应改变该属性的值。
                if (value.Equals(DateTime.MinValue) || value.Equals(DateTime.MaxValue))
                {
                    return;
                }

                // Only the date part is kept. For example, 3/5 14:30 is stored as 3/5 0:00.
                value = value.Date;
                if (_startDate != value)
                {
                    _startDate = value;

                    // Keeps StartDate <= FinishDate by moving the finish forward to the new start.
                    if (value > _finishDate)
                    {
                        _finishDate = value;
                    }
                    RaisePropertyChanged("StartDate");
                }
            }
        }

		/// <summary>
		/// Specifies the finish day of a week.
		/// </summary>
		/// <value>
		/// A <see cref="DateTime"/> value that specifies the finish day of a week.
		/// </value>
        [C1Description("WorkWeek.FinishDate", "Specifies the finish date of a work week.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime FinishDate
        {
            get
            {
                return _finishDate;
            }
            set
            {
                // 如果value的值为DateTime.MinValue或者DateTime.MaxValue的话，
                // 不应改变该属性的值。
                if (value.Equals(DateTime.MinValue) || value.Equals(DateTime.MaxValue))
                {
                    return;
                }
                
                value = value.Date;
                if (_finishDate != value)
                {
                    _finishDate = value;

                    // Keeps StartDate <= FinishDate by moving the start back to the new finish.
                    if (value < _startDate)
                    {
                        _startDate = value;
                    }

                    RaisePropertyChanged("FinishDate");
                }
            }
        }

		/// <summary>
		/// Specifies the name of a work week.
		/// </summary>
		/// <value>
		/// A string value that specifies the name of a work week.
		/// </value>
		[C1Description("WorkWeek.Name", "Specifies the name of a work week.")]
        [DefaultValue("")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Null is stored as the empty string, so Name is never null.
                _name = value != null ? value : string.Empty;
            }
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** internal methods
        internal override bool IsWorkingDay(int dow, DateTime dt0, DateTime dt1)
        {
            // Clips the queried interval to this week's range. For example, with a week of 5/1 to
            // 5/8 and a query from 4/30 to 5/2, the query becomes 5/1 to 5/2.
            if (_startDate > dt0)
                dt0 = _startDate;
            if (_finishDate.AddDays(1) < dt1)
                dt1 = _finishDate.AddDays(1);
            // If clipping leaves no interval (start not before end), the result is true without
            // consulting the day times.
            return !(dt0 < dt1) || base.IsWorkingDay(dow, dt0, dt1);
        }
        #endregion
    }
}
