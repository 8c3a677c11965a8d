using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using C1.Schedule.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Holds one DayWorkingTimes per weekday. Any change inside a day is re-raised as a change of
    /// that day's property, such as "MondayTimes".
    /// </summary>
    public class BaseWorkWeek : INotifyPropertyChanged
    {
		#region ** Fields
        // Schedule this week belongs to.
        Schedule    _schedule;
        // Working times for Sunday.
        DayWorkingTimes _sundayTimes;
        // Working times for Monday.
        DayWorkingTimes _mondayTimes;
        // Working times for Tuesday.
        DayWorkingTimes _tuesdayTimes;
        // Working times for Wednesday.
        DayWorkingTimes _wednesdayTimes;
        // Working times for Thursday.
        DayWorkingTimes _thursdayTimes;
        // Working times for Friday.
        DayWorkingTimes _fridayTimes;
        // Working times for Saturday.
        DayWorkingTimes _saturdayTimes;
		#endregion

		#region ** ctor
		/// <summary>   
        /// Initializes a new instance of the BaseWorkWeek class.
		/// </summary>
        public BaseWorkWeek()
		{
            // Each day object is created once and never replaced, so the forwarding handlers
            // attached here never need detaching.
            _sundayTimes = new DayWorkingTimes();
            // Listeners receive the day property name, not the inner property name that changed.
            _sundayTimes.PropertyChanged += (s, e) => { RaisePropertyChanged("SundayTimes"); };
            _mondayTimes = new DayWorkingTimes();
            _mondayTimes.PropertyChanged += (s, e) => { RaisePropertyChanged("MondayTimes"); };
            _tuesdayTimes = new DayWorkingTimes();
            _tuesdayTimes.PropertyChanged += (s, e) => { RaisePropertyChanged("TuesdayTimes"); };
            _wednesdayTimes = new DayWorkingTimes();
            _wednesdayTimes.PropertyChanged += (s, e) => { RaisePropertyChanged("WednesdayTimes"); };
            _thursdayTimes = new DayWorkingTimes();
            _thursdayTimes.PropertyChanged += (s, e) => { RaisePropertyChanged("ThursdayTimes"); };
            _fridayTimes = new DayWorkingTimes();
            _fridayTimes.PropertyChanged += (s, e) => { RaisePropertyChanged("FridayTimes"); };
            _saturdayTimes = new DayWorkingTimes();
            _saturdayTimes.PropertyChanged += (s, e) => { RaisePropertyChanged("SaturdayTimes"); };
		}
		#endregion

		#region ** internals
        /// <summary>
        /// The argument must be a BaseWorkWeek, or the cast throws. Day times are copied into the
        /// target's existing day objects, so the target's forwarding handlers stay attached.
        /// </summary>
        internal virtual void CopyTo(object obj)
        {
            BaseWorkWeek source = (BaseWorkWeek)obj;
            // The schedule reference is not copied; the target keeps its own.
            _sundayTimes.CopyTo(source._sundayTimes);
            _mondayTimes.CopyTo(source._mondayTimes);
            _tuesdayTimes.CopyTo(source._tuesdayTimes);
            _wednesdayTimes.CopyTo(source._wednesdayTimes);
            _thursdayTimes.CopyTo(source._thursdayTimes);
            _fridayTimes.CopyTo(source._fridayTimes);
            _saturdayTimes.CopyTo(source._saturdayTimes);
        }

        /// <summary>
        /// Attributes are written before child elements because XmlWriter cannot add attributes
        /// once element content has started.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in the same order Save writes: attributes, then day elements.
        /// </summary>
        internal void Load(XmlNode node)
        {
            LoadAttributes(node);
            LoadElements(node);
        }

        /// <summary>
        /// Hook for derived weeks; the base week has no attributes.
        /// </summary>
        internal virtual void SaveAttributes(XmlWriter writer)
        {
        }

        internal virtual void LoadAttributes(XmlNode node)
        {
        }

        /// <summary>
        /// Only days whose kind is not UseDefaultTimes are written, so a missing day element stands
        /// for default times.
        /// </summary>
        internal virtual void SaveElements(XmlWriter writer)
        {
            if (ShouldSerializeSundayTimes())
            {
                SundayTimes.Save(writer, "sundayTimes");
            }
            if (ShouldSerializeMondayTimes())
            {
                MondayTimes.Save(writer, "mondayTimes");
            }
            if (ShouldSerializeTuesdayTimes())
            {
                TuesdayTimes.Save(writer, "tuesdayTimes");
            }
            if (ShouldSerializeWednesdayTimes())
            {
                WednesdayTimes.Save(writer, "wednesdayTimes");
            }
            if (ShouldSerializeThursdayTimes())
            {
                ThursdayTimes.Save(writer, "thursdayTimes");
            }
            if (ShouldSerializeFridayTimes())
            {
                FridayTimes.Save(writer, "fridayTimes");
            }
            if (ShouldSerializeSaturdayTimes())
            {
                SaturdayTimes.Save(writer, "saturdayTimes");
            }
        }

        /// <summary>
        /// Day elements are found by name, so their order in the XML does not matter. Each day gets
        /// whatever GetSubNode returns, including for a day element that was never written.
        /// </summary>
        internal virtual void LoadElements(XmlNode node)
        {
            SundayTimes.Load(XmlUtil.GetSubNode(node, "sundayTimes"));
            MondayTimes.Load(XmlUtil.GetSubNode(node, "mondayTimes"));
            TuesdayTimes.Load(XmlUtil.GetSubNode(node, "tuesdayTimes"));
            WednesdayTimes.Load(XmlUtil.GetSubNode(node, "wednesdayTimes"));
            ThursdayTimes.Load(XmlUtil.GetSubNode(node, "thursdayTimes"));
            FridayTimes.Load(XmlUtil.GetSubNode(node, "fridayTimes"));
            SaturdayTimes.Load(XmlUtil.GetSubNode(node, "saturdayTimes"));
        }
		#endregion

		#region ** public properties

		/// <summary>
        /// Schedule this week belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Schedule Schedule
		{
			get
			{
				return _schedule;
			}
		}

        /// <summary>
        /// Set by WorkWeekCollection when the week is added, and cleared to null when it is removed
        /// or replaced.
        /// </summary>
        internal void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
        }

        /// <summary>
        /// Gets the <see cref="DayWorkingTimes" /> instance for Sunday.
        /// </summary>
        /// <language>Visual Basic.NET uses SundayTimes for .NET 2.0 and
        /// Me.SundayTimes for .NET 3.5/4.0 in the examples here.</language>
        /// <remarks>
        /// <para>The <b>SundayTimes</b> property lets you specify the working times 
        /// for Sunday.</para>
        /// </remarks>
        /// <example>
        /// This example shows how to customize the working times.
        /// <code>
        /// this.BaseWorkWeek.SundayTimes.DayTimesKind = DayTimesKind.SpecificTimes;
        /// this.BaseWorkWeek.SundayTimes[0].From = new BusinessHour(new TimeSpan(8, 0, 0));
        /// this.BaseWorkWeek.SundayTimes[0].To = new BusinessHour(new TimeSpan(19, 0, 0));
        /// </code>
        /// <code lang="VB">
        /// Me.BaseWorkWeek.SundayTimes.DayTimesKind = DayTimesKind.SpecificTimes
        /// Me.BaseWorkWeek.SundayTimes(0).From = new BusinessHour(new TimeSpan(8, 0, 0))
        /// Me.BaseWorkWeek.SundayTimes(0).To = new BusinessHour(new TimeSpan(19, 0, 0))
        /// </code>
        /// </example>
		[C1Description("BaseWorkWeek.SundayTimes", "Specifies the working times for Sunday.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
		public DayWorkingTimes SundayTimes
		{
			get
			{
                return _sundayTimes;
			}
		}

        /// <summary>
        /// The designer finds ShouldSerializeX and ResetX by name through reflection, so renaming
        /// the property, this method or the reset method breaks that pairing. The same holds for
        /// the other six days.
        /// </summary>
        private bool ShouldSerializeSundayTimes()
        {
            return _sundayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Resets the <see cref="SundayTimes" /> property to its default value.
        /// </summary>
        public void ResetSundayTimes()
        {
            // Resetting only switches the kind back; the stored intervals remain but are ignored
            // while the kind is UseDefaultTimes.
            _sundayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Gets the <see cref="DayWorkingTimes" /> instance for Monday.
        /// </summary>
        /// <language>Visual Basic.NET uses MondayTimes for .NET 2.0 and
        /// Me.MondayTimes for .NET 3.5/4.0 in the examples here.</language>
        /// <remarks>
        /// <para>The <b>MondayTimes</b> property lets you specify the working times 
        /// for Monday.</para>
        /// </remarks>
        /// <example>
        /// This example shows how to customize the working times.
        /// <code>
        /// this.BaseWorkWeek.MondayTimes.DayTimesKind = DayTimesKind.SpecificTimes;
        /// this.BaseWorkWeek.MondayTimes[0].From = new BusinessHour(new TimeSpan(8, 0, 0));
        /// this.BaseWorkWeek.MondayTimes[0].To = new BusinessHour(new TimeSpan(19, 0, 0));
        /// </code>
        /// <code lang="VB">
        /// Me.BaseWorkWeek.MondayTimes.DayTimesKind = DayTimesKind.SpecificTimes
        /// Me.BaseWorkWeek.MondayTimes(0).From = new BusinessHour(new TimeSpan(8, 0, 0))
        /// Me.BaseWorkWeek.MondayTimes(0).To = new BusinessHour(new TimeSpan(19, 0, 0))
        /// </code>
        /// </example>
		[C1Description("BaseWorkWeek.MondayTimes", "Specifies the working times for Monday.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
		public DayWorkingTimes MondayTimes
		{
			get
			{
                return _mondayTimes;
			}
		}

        private bool ShouldSerializeMondayTimes()
        {
            return _mondayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Resets the <see cref="MondayTimes" /> property to its default value.
        /// </summary>
        public void ResetMondayTimes()
        {
            _mondayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Gets the <see cref="DayWorkingTimes" /> instance for Tuesday.
        /// </summary>
        /// <language>Visual Basic.NET uses TuesdayTimes for .NET 2.0 and
        /// Me.TuesdayTimes for .NET 3.5/4.0 in the examples here.</language>
        /// <remarks>
        /// <para>The <b>TuesdayTimes</b> property lets you specify the working times 
        /// for Tuesday.</para>
        /// </remarks>
        /// <example>
        /// This example shows how to customize the working times.
        /// <code>
        /// this.BaseWorkWeek.TuesdayTimes.DayTimesKind = DayTimesKind.SpecificTimes;
        /// this.BaseWorkWeek.TuesdayTimes[0].From = new BusinessHour(new TimeSpan(8, 0, 0));
        /// this.BaseWorkWeek.TuesdayTimes[0].To = new BusinessHour(new TimeSpan(19, 0, 0));
        /// </code>
        /// <code lang="VB">
        /// Me.BaseWorkWeek.TuesdayTimes.DayTimesKind = DayTimesKind.SpecificTimes
        /// Me.BaseWorkWeek.TuesdayTimes(0).From = new BusinessHour(new TimeSpan(8, 0, 0))
        /// Me.BaseWorkWeek.TuesdayTimes(0).To = new BusinessHour(new TimeSpan(19, 0, 0))
        /// </code>
        /// </example>
		[C1Description("BaseWorkWeek.TuesdayTimes", "Specifies the working times for Tuesday.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
		public DayWorkingTimes TuesdayTimes
		{
			get
			{
                return _tuesdayTimes;
			}
		}

        private bool ShouldSerializeTuesdayTimes()
        {
            return _tuesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Resets the <see cref="TuesdayTimes" /> property to its default value.
        /// </summary>
        public void ResetTuesdayTimes()
        {
            _tuesdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Gets the <see cref="DayWorkingTimes" /> instance for Wednesday.
        /// </summary>
        /// <language>Visual Basic.NET uses WednesdayTimes for .NET 2.0 and
        /// Me.WednesdayTimes for .NET 3.5/4.0 in the examples here.</language>
        /// <remarks>
        /// <para>The <b>WednesdayTimes</b> property lets you specify the working times 
        /// for Wednesday.</para>
        /// </remarks>
        /// <example>
        /// This example shows how to customize the working times.
        /// <code>
        /// this.BaseWorkWeek.WednesdayTimes.DayTimesKind = DayTimesKind.SpecificTimes;
        /// this.BaseWorkWeek.WednesdayTimes[0].From = new BusinessHour(new TimeSpan(8, 0, 0));
        /// this.BaseWorkWeek.WednesdayTimes[0].To = new BusinessHour(new TimeSpan(19, 0, 0));
        /// </code>
        /// <code lang="VB">
        /// Me.BaseWorkWeek.WednesdayTimes.DayTimesKind = DayTimesKind.SpecificTimes
        /// Me.BaseWorkWeek.WednesdayTimes(0).From = new BusinessHour(new TimeSpan(8, 0, 0))
        /// Me.BaseWorkWeek.WednesdayTimes(0).To = new BusinessHour(new TimeSpan(19, 0, 0))
        /// </code>
        /// </example>
		[C1Description("BaseWorkWeek.WednesdayTimes", "Specifies the working times for Wednesday.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
		public DayWorkingTimes WednesdayTimes
		{
			get
			{
                return _wednesdayTimes;
			}
		}

        private bool ShouldSerializeWednesdayTimes()
        {
            return _wednesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Resets the <see cref="WednesdayTimes" /> property to its default value.
        /// </summary>
        public void ResetWednesdayTimes()
        {
            _wednesdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Gets the <see cref="DayWorkingTimes" /> instance for Thursday.
        /// </summary>
        /// <language>Visual Basic.NET uses ThursdayTimes for .NET 2.0 and
        /// Me.ThursdayTimes for .NET 3.5/4.0 in the examples here.</language>
        /// <remarks>
        /// <para>The <b>ThursdayTimes</b> property lets you specify the working times 
        /// for Thursday.</para>
        /// </remarks>
        /// <example>
        /// This example shows how to customize the working times.
        /// <code>
        /// this.BaseWorkWeek.ThursdayTimes.DayTimesKind = DayTimesKind.SpecificTimes;
        /// this.BaseWorkWeek.ThursdayTimes[0].From = new BusinessHour(new TimeSpan(8, 0, 0));
        /// this.BaseWorkWeek.ThursdayTimes[0].To = new BusinessHour(new TimeSpan(19, 0, 0));
        /// </code>
        /// <code lang="VB">
        /// Me.BaseWorkWeek.ThursdayTimes.DayTimesKind = DayTimesKind.SpecificTimes
        /// Me.BaseWorkWeek.ThursdayTimes(0).From = new BusinessHour(new TimeSpan(8, 0, 0))
        /// Me.BaseWorkWeek.ThursdayTimes(0).To = new BusinessHour(new TimeSpan(19, 0, 0))
        /// </code>
        /// </example>
		[C1Description("BaseWorkWeek.ThursdayTimes", "Specifies the working times for Thursday.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
		public DayWorkingTimes ThursdayTimes
		{
			get
			{
                return _thursdayTimes;
			}
		}

        private bool ShouldSerializeThursdayTimes()
        {
            return _thursdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Resets the <see cref="ThursdayTimes" /> property to its default value.
        /// </summary>
        public void ResetThursdayTimes()
        {
            _thursdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Gets the <see cref="DayWorkingTimes" /> instance for Friday.
        /// </summary>
        /// <language>Visual Basic.NET uses FridayTimes for .NET 2.0 and
        /// Me.FridayTimes for .NET 3.5/4.0 in the examples here.</language>
        /// <remarks>
        /// <para>The <b>FridayTimes</b> property lets you specify the working times 
        /// for Friday.</para>
        /// </remarks>
        /// <example>
        /// This example shows how to customize the working times.
        /// <code>
        /// this.BaseWorkWeek.FridayTimes.DayTimesKind = DayTimesKind.SpecificTimes;
        /// this.BaseWorkWeek.FridayTimes[0].From = new BusinessHour(new TimeSpan(8, 0, 0));
        /// this.BaseWorkWeek.FridayTimes[0].To = new BusinessHour(new TimeSpan(19, 0, 0));
        /// </code>
        /// <code lang="VB">
        /// Me.BaseWorkWeek.FridayTimes.DayTimesKind = DayTimesKind.SpecificTimes
        /// Me.BaseWorkWeek.FridayTimes(0).From = new BusinessHour(new TimeSpan(8, 0, 0))
        /// Me.BaseWorkWeek.FridayTimes(0).To = new BusinessHour(new TimeSpan(19, 0, 0))
        /// </code>
        /// </example>
		[C1Description("BaseWorkWeek.FridayTimes", "Specifies the working times for Friday.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
		public DayWorkingTimes FridayTimes
		{
			get
			{
                return _fridayTimes;
			}
		}

        private bool ShouldSerializeFridayTimes()
        {
            return _fridayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Resets the <see cref="FridayTimes" /> property to its default value.
        /// </summary>
        public void ResetFridayTimes()
        {
            _fridayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Gets the <see cref="DayWorkingTimes" /> instance for Saturday.
        /// </summary>
        /// <language>Visual Basic.NET uses SaturdayTimes for .NET 2.0 and
        /// Me.SaturdayTimes for .NET 3.5/4.0 in the examples here.</language>
        /// <remarks>
        /// <para>The <b>SaturdayTimes</b> property lets you specify the working times 
        /// for Saturday.</para>
        /// </remarks>
        /// <example>
        /// This example shows how to customize the working times.
        /// <code>
        /// this.BaseWorkWeek.SaturdayTimes.DayTimesKind = DayTimesKind.SpecificTimes;
        /// this.BaseWorkWeek.SaturdayTimes[0].From = new BusinessHour(new TimeSpan(8, 0, 0));
        /// this.BaseWorkWeek.SaturdayTimes[0].To = new BusinessHour(new TimeSpan(19, 0, 0));
        /// </code>
        /// <code lang="VB">
        /// Me.BaseWorkWeek.SaturdayTimes.DayTimesKind = DayTimesKind.SpecificTimes
        /// Me.BaseWorkWeek.SaturdayTimes(0).From = new BusinessHour(new TimeSpan(8, 0, 0))
        /// Me.BaseWorkWeek.SaturdayTimes(0).To = new BusinessHour(new TimeSpan(19, 0, 0))
        /// </code>
        /// </example>
		[C1Description("BaseWorkWeek.SaturdayTimes", "Specifies the working times for Saturday.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
		public DayWorkingTimes SaturdayTimes
		{
			get
			{
                return _saturdayTimes;
			}
		}

        private bool ShouldSerializeSaturdayTimes()
        {
            return _saturdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes;
        }

        /// <summary>
        /// Resets the <see cref="SaturdayTimes" /> property to its default value.
        /// </summary>
        public void ResetSaturdayTimes()
        {
            _saturdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

		#endregion

		#region ** notification
		/// <summary>
		/// Notification that some property has changed.
		/// </summary>
		[Browsable(false)]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Fires the <see cref="PropertyChanged"/> event.
		/// </summary>
        /// <param name="e">
        /// A <see cref="PropertyChangedEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
            if (PropertyChanged != null)
                PropertyChanged(this, e);
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));	
		}
		#endregion

        /// <summary>
        /// dow runs from 0 for Sunday to 6 for Saturday. A day whose kind is not UseDefaultTimes
        /// decides entirely by its own times. Otherwise the schedule's default days off and default
        /// working times decide, which needs a non-null schedule. A dow outside 0..6 leaves
        /// weekDays as None, so only the default times are checked.
        /// </summary>
        internal virtual bool IsWorkingDay(int dow, DateTime dt0, DateTime dt1)
        {
            WeekDays weekDays = WeekDays.None;
            switch (dow)
            {
                case 0: // Sunday
                    if (_sundayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
                        return _sundayTimes.IsWorkingTime(dt0, dt1);
                    weekDays = WeekDays.Sunday;
                    break;
                case 1: // Monday
                    if (_mondayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
                        return _mondayTimes.IsWorkingTime(dt0, dt1);
                    weekDays = WeekDays.Monday;
                    break;
                case 2: // Tuesday
                    if (_tuesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
                        return _tuesdayTimes.IsWorkingTime(dt0, dt1);
                    weekDays = WeekDays.Tuesday;
                    break;
                case 3: // Wednesday
                    if (_wednesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
                        return _wednesdayTimes.IsWorkingTime(dt0, dt1);
                    weekDays = WeekDays.Wednesday;
                    break;
                case 4: // Thursday
                    if (_thursdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
                        return _thursdayTimes.IsWorkingTime(dt0, dt1);
                    weekDays = WeekDays.Thursday;
                    break;
                case 5: // Friday
                    if (_fridayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
                        return _fridayTimes.IsWorkingTime(dt0, dt1);
                    weekDays = WeekDays.Friday;
                    break;
                case 6: // Saturday
                    if (_saturdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
                        return _saturdayTimes.IsWorkingTime(dt0, dt1);
                    weekDays = WeekDays.Saturday;
                    break;
            }
            // Example: Sunday uses defaults and DefaultDaysOff includes Sunday, so the result is
            // false without looking at any times.
            return ((_schedule.DefaultDaysOff & weekDays) == 0) && _schedule.DefaultWorkingTimes.IsWorkingTime(dt0, dt1);
        }
    }
}
