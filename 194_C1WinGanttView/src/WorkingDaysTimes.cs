/*
 * Stores per-weekday working-time settings for a Gantt schedule, writes them to and reads them
 * from XML, and decides whether a time span counts as working time. BaseWorkWeek owns seven
 * DayWorkingTimes objects and re-raises each one's change notification as a change of its own
 * matching day property. A day left at UseDefaultTimes falls back to the owning Schedule's
 * DefaultDaysOff and DefaultWorkingTimes. WorkWeek adds a name and an inclusive date range, clips
 * the span to that range and then defers to the base check. WorkWeekCollection keeps each member's
 * Schedule in step with membership, and the two bind attributes turn an object into an XML string
 * with Save and apply one back with Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using C1.GanttView;
using C1.Win.GanttView.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Converts a WorkingTimes object to an XML string with root element WorkingTimes, and applies
    /// such a string back onto an existing object.
    /// </summary>
    internal class WorkingTimesBindAttribute : C1BindAttribute
    {
        internal override bool UseConverter
        {
            get { return true; }
        }

        internal override string ToString(object obj)
        {
            StringBuilder sb = new StringBuilder();
            // The using block disposes the writer, which flushes the XML into sb; reading sb
            // inside the block could give truncated output.
            using (XmlWriter writer = XmlWriter.Create(sb))
                ((WorkingTimes)obj).Save(writer, "WorkingTimes");
            return sb.ToString();
        }

        internal override void FromString(object obj, string value)
        {
            // Null or empty input leaves the object unchanged instead of reaching LoadXml, which
            // would throw on it; malformed XML still throws from LoadXml.
            if (!string.IsNullOrEmpty(value))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                ((WorkingTimes)obj).Load(doc.DocumentElement);
            }
        }
    }

    /// <summary>
    /// Represents a base class for collections of work hours that don't correspond
    /// to personal schedule or task.
    /// </summary>
    public class BaseWorkWeek : INotifyPropertyChanged
    {
        #region Ctors
        /// <summary>
        /// Each day object is created once here and only ever has its contents copied into it, so
        /// these subscriptions stay valid for the object's life; a change inside Monday's times,
        /// for example, surfaces as PropertyChanged with the name MondayTimes.
        /// </summary>
        public BaseWorkWeek()
        {
            _sundayTimes = new DayWorkingTimes();
            _sundayTimes.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(SundayTimes));
            _mondayTimes = new DayWorkingTimes();
            _mondayTimes.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(MondayTimes));
            _tuesdayTimes = new DayWorkingTimes();
            _tuesdayTimes.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(TuesdayTimes));
            _wednesdayTimes = new DayWorkingTimes();
            _wednesdayTimes.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(WednesdayTimes));
            _thursdayTimes = new DayWorkingTimes();
            _thursdayTimes.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(ThursdayTimes));
            _fridayTimes = new DayWorkingTimes();
            _fridayTimes.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(FridayTimes));
            _saturdayTimes = new DayWorkingTimes();
            _saturdayTimes.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(SaturdayTimes));
        }
        #endregion

        #region Public

        /// <summary>
        /// Gets the schedule containing this object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Schedule Schedule
        {
            get { return _schedule; }
        }

        /// <summary>
        /// WorkWeekCollection calls this when a week is added, replaced, removed or cleared;
        /// IsWorkingDay needs a non-null schedule whenever the queried day uses the default times.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Copies only the seven day settings into the destination's existing day objects; the
        /// schedule reference stays as it was, and a non-BaseWorkWeek argument throws
        /// InvalidCastException.
        /// </summary>
        internal virtual void CopyTo(object obj)
        {
            BaseWorkWeek dst = (BaseWorkWeek)obj;
            _sundayTimes.CopyTo(dst._sundayTimes);
            _mondayTimes.CopyTo(dst._mondayTimes);
            _tuesdayTimes.CopyTo(dst._tuesdayTimes);
            _wednesdayTimes.CopyTo(dst._wednesdayTimes);
            _thursdayTimes.CopyTo(dst._thursdayTimes);
            _fridayTimes.CopyTo(dst._fridayTimes);
            _saturdayTimes.CopyTo(dst._saturdayTimes);
        }

        /// <summary>
        /// Attributes must come before child elements, because XmlWriter only accepts attributes
        /// until the first child of the current element is started; subclasses add theirs through
        /// SaveAttributes.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }
        internal virtual void SaveAttributes(XmlWriter writer)
        {
        }
        /// <summary>
        /// Only days not at UseDefaultTimes are written, so an all-default week saves as an empty
        /// element.
        /// </summary>
        internal virtual void SaveElements(XmlWriter writer)
        {
            if (ShouldSerializeSundayTimes())
                SundayTimes.Save(writer, "sundayTimes");
            if (ShouldSerializeMondayTimes())
                MondayTimes.Save(writer, "mondayTimes");
            if (ShouldSerializeTuesdayTimes())
                TuesdayTimes.Save(writer, "tuesdayTimes");
            if (ShouldSerializeWednesdayTimes())
                WednesdayTimes.Save(writer, "wednesdayTimes");
            if (ShouldSerializeThursdayTimes())
                ThursdayTimes.Save(writer, "thursdayTimes");
            if (ShouldSerializeFridayTimes())
                FridayTimes.Save(writer, "fridayTimes");
            if (ShouldSerializeSaturdayTimes())
                SaturdayTimes.Save(writer, "saturdayTimes");
        }

        /// <summary>
        /// Mirrors Save: attributes first, then the day elements, so subclasses see their own
        /// values before the days are filled in.
        /// </summary>
        internal void Load(XmlNode node)
        {
            LoadAttributes(node);
            LoadElements(node);
        }
        internal virtual void LoadAttributes(XmlNode node)
        {
        }
        /// <summary>
        /// Each day reads the child element with the same name SaveElements wrote, so the two lists
        /// of element names must stay in step for a saved week to reload.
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

        #region DayTimes

        [C1Description("BaseWorkWeek.SundayTimes", "Specifies the working times for Sunday.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
        public DayWorkingTimes SundayTimes
        {
            get { return _sundayTimes; }
        }
        /// <summary>
        /// Designer serialization finds this method by name through reflection, pairing
        /// ShouldSerialize with the property name, so renaming it breaks that link; SaveElements
        /// uses it too, so default days are left out of both generated code and XML.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSundayTimes()
        {
            return (_sundayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes);
        }
        /// <summary>
        /// The designer also finds this reset by name; returning the day to UseDefaultTimes makes
        /// IsWorkingDay use the schedule defaults and drops the day from saved XML.
        /// </summary>
        public void ResetSundayTimes()
        {
            _sundayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }

        [C1Description("BaseWorkWeek.MondayTimes", "Specifies the working times for Monday.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
        public DayWorkingTimes MondayTimes
        {
            get { return _mondayTimes; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeMondayTimes()
        {
            return (_mondayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes);
        }
        public void ResetMondayTimes()
        {
            _mondayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }


        [C1Description("BaseWorkWeek.TuesdayTimes", "Specifies the working times for Tuesday.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
        public DayWorkingTimes TuesdayTimes
        {
            get { return _tuesdayTimes; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeTuesdayTimes()
        {
            return (_tuesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes);
        }
        public void ResetTuesdayTimes()
        {
            _tuesdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }


        [C1Description("BaseWorkWeek.WednesdayTimes", "Specifies the working times for Wednesday.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
        public DayWorkingTimes WednesdayTimes
        {
            get { return _wednesdayTimes; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeWednesdayTimes()
        {
            return (_wednesdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes);
        }
        public void ResetWednesdayTimes()
        {
            _wednesdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }


        [C1Description("BaseWorkWeek.ThursdayTimes", "Specifies the working times for Thursday.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
        public DayWorkingTimes ThursdayTimes
        {
            get { return _thursdayTimes; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeThursdayTimes()
        {
            return (_thursdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes);
        }
        public void ResetThursdayTimes()
        {
            _thursdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }


        [C1Description("BaseWorkWeek.FridayTimes", "Specifies the working times for Friday.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
        public DayWorkingTimes FridayTimes
        {
            get { return _fridayTimes; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFridayTimes()
        {
            return (_fridayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes);
        }
        public void ResetFridayTimes()
        {
            _fridayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }


        [C1Description("BaseWorkWeek.SaturdayTimes", "Specifies the working times for Saturday.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(DayWorkingTimesConverter))]
        public DayWorkingTimes SaturdayTimes
        {
            get { return _saturdayTimes; }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSaturdayTimes()
        {
            return (_saturdayTimes.DayTimesKind != DayTimesKind.UseDefaultTimes);
        }
        public void ResetSaturdayTimes()
        {
            _saturdayTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
        }
        #endregion

        #region INotifyPropertyChanged

        [Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every notification, including forwarded day changes and date changes in WorkWeek, passes
        /// through here, so an override sees them all.
        /// </summary>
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

        #region Internal

        /// <summary>
        /// dow is compared with DayOfWeek values 0 to 6. A day with its own settings answers
        /// straight from its DayWorkingTimes.IsWorkingTime; a default day records its WeekDays flag
        /// for the schedule check below. A dow outside 0 to 6 leaves wd at None, so only
        /// DefaultWorkingTimes decides.
        /// </summary>
        internal virtual bool IsWorkingDay(int dow, DateTime dt0, DateTime dt1)
        {
            WeekDays wd = WeekDays.None;
            switch (dow)
            {
                case (int)DayOfWeek.Sunday:
                    if (_sundayTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
                        wd = WeekDays.Sunday;
                    else
                        return _sundayTimes.IsWorkingTime(dt0, dt1);
                    break;
                case (int)DayOfWeek.Monday:
                    if (_mondayTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
                        wd = WeekDays.Monday;
                    else
                        return _mondayTimes.IsWorkingTime(dt0, dt1);
                    break;
                case (int)DayOfWeek.Tuesday:
                    if (_tuesdayTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
                        wd = WeekDays.Tuesday;
                    else
                        return _tuesdayTimes.IsWorkingTime(dt0, dt1);
                    break;
                case (int)DayOfWeek.Wednesday:
                    if (_wednesdayTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
                        wd = WeekDays.Wednesday;
                    else
                        return _wednesdayTimes.IsWorkingTime(dt0, dt1);
                    break;
                case (int)DayOfWeek.Thursday:
                    if (_thursdayTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
                        wd = WeekDays.Thursday;
                    else
                        return _thursdayTimes.IsWorkingTime(dt0, dt1);
                    break;
                case (int)DayOfWeek.Friday:
                    if (_fridayTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
                        wd = WeekDays.Friday;
                    else
                        return _fridayTimes.IsWorkingTime(dt0, dt1);
                    break;
                case (int)DayOfWeek.Saturday:
                    if (_saturdayTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
                        wd = WeekDays.Saturday;
                    else
                        return _saturdayTimes.IsWorkingTime(dt0, dt1);
                    break;
            }
            // wd holds one WeekDays flag, and ANDing it with DefaultDaysOff gives None only when
            // that day is not an off day. For example, Sunday at defaults with Sunday in
            // DefaultDaysOff returns false whatever the times; otherwise DefaultWorkingTimes
            // decides for dt0 to dt1.
            return ((_schedule.DefaultDaysOff & wd) == WeekDays.None) && _schedule.DefaultWorkingTimes.IsWorkingTime(dt0, dt1);
        }
        #endregion

        #region Object Model

        private Schedule _schedule;
        private DayWorkingTimes _sundayTimes;
        private DayWorkingTimes _mondayTimes;
        private DayWorkingTimes _tuesdayTimes;
        private DayWorkingTimes _wednesdayTimes;
        private DayWorkingTimes _thursdayTimes;
        private DayWorkingTimes _fridayTimes;
        private DayWorkingTimes _saturdayTimes;

        #endregion
    }

    /// <summary>
    /// A BaseWorkWeek with a name and an inclusive range of whole dates; IsWorkingDay applies its
    /// day settings only inside that range.
    /// </summary>
    [TypeConverter(typeof(WorkWeekConverter))]
    public class WorkWeek : BaseWorkWeek, ICloneable
    {
        #region Ctors

        /// <summary>
        /// Both dates start as today's date at midnight, so a new week covers exactly one day.
        /// </summary>
        public WorkWeek()
        {
            _startDate = DateTime.Today;
            _finishDate = _startDate;
        }
        #endregion

        #region Object Model

        private DateTime _startDate;
        private DateTime _finishDate;
        private string _name = string.Empty;

        #endregion

        #region ICloneable
        /// <summary>
        /// The clone gets the days, dates and name but no schedule, since CopyTo leaves the
        /// schedule alone; adding it to a WorkWeekCollection attaches one.
        /// </summary>
        object ICloneable.Clone()
        {
            WorkWeek wk = new WorkWeek();
            this.CopyTo(wk);
            return wk;
        }
        /// <summary>
        /// The base copies the days first; the dates and name are assigned to the fields directly,
        /// skipping the setter checks and change notifications.
        /// </summary>
        internal override void CopyTo(object obj)
        {
            base.CopyTo(obj);
            WorkWeek dst = (WorkWeek)obj;
            dst._startDate = _startDate;
            dst._finishDate = _finishDate;
            dst._name = _name;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// These three attribute names must match the ones LoadAttributes reads.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.WriteDateTime(writer, "startDate", StartDate);
            XmlUtil.WriteDateTime(writer, "finishDate", FinishDate);
            base.SaveAttributes(writer);
        }

        /// <summary>
        /// Values pass through the setters, so dates are cut to midnight and MinValue or MaxValue
        /// are ignored. StartDate is set first, so loading start day 10 and finish day 5 first
        /// moves finish up to day 10, then setting finish to day 5 pulls start down to day 5,
        /// leaving both at day 5.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            Name = XmlUtil.Read(node, "name", string.Empty);
            StartDate = XmlUtil.ReadDateTime(node, "startDate");
            FinishDate = XmlUtil.ReadDateTime(node, "finishDate");
            base.LoadAttributes(node);
        }

        #endregion

        #region Public

        [C1Description("WorkWeek.StartDate", "Specifies the start date of a work week.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // MinValue and MaxValue are ignored and the old date kept; the time of day is
                // dropped. Raising the finish keeps start no later than finish: with both at day
                // 1, setting start to day 5 moves finish to day 5 as well. Only StartDate is named
                // in the notification even when finish moved.
                if (value.Equals(DateTime.MinValue) || value.Equals(DateTime.MaxValue))
                    return;
                value = value.Date;
                if (_startDate != value)
                {
                    _startDate = value;
                    if (value > _finishDate)
                        _finishDate = value;    // prevent error upon binding
                    RaisePropertyChanged(nameof(StartDate));
                }
            }
        }

        [C1Description("WorkWeek.FinishDate", "Specifies the finish date of a work week.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public DateTime FinishDate
        {
            get { return _finishDate; }
            set
            {
                // Mirrors StartDate: an earlier finish pulls the start back so start never exceeds
                // finish, and only FinishDate is named in the notification.
                if (value.Equals(DateTime.MinValue) || value.Equals(DateTime.MaxValue))
                    return;
                value = value.Date;
                if (_finishDate != value)
                {
                    _finishDate = value;
                    if (value < _startDate)
                        _startDate = value;     // prevent error upon binding
                    RaisePropertyChanged(nameof(FinishDate));
                }
            }
        }

        [DefaultValue("")]
        [C1Description("WorkWeek.Name", "Specifies the name of a work week.")]
        public string Name
        {
            get { return _name; }
            // Null is stored as an empty string, so Name is never null for Search, IndexOf and
            // name generation.
            set { _name = value == null ? string.Empty : value; }
        }

        /// <summary>
        /// Clips the span to [start, finish + 1 day), so the finish day counts in full. With start
        /// day 3 and finish day 5, a span from day 5 20:00 to day 6 04:00 is checked as day 5 20:00
        /// to midnight; a span lying wholly outside the range clips to nothing and returns true.
        /// dow is not recomputed after clipping.
        /// </summary>
        internal override bool IsWorkingDay(int dow, DateTime dt0, DateTime dt1)
        {
            // take into account date range
            if (_startDate > dt0)
                dt0 = _startDate;
            if (_finishDate.AddDays(1) < dt1)
                dt1 = _finishDate.AddDays(1);
            if (dt0 >= dt1)
                return true;
            return base.IsWorkingDay(dow, dt0, dt1);
        }
        #endregion
    }

    /// <summary>
    /// Holds a schedule's WorkWeek objects; the overrides below point each item's Schedule at this
    /// collection's schedule while it is a member and set it to null once it leaves.
    /// </summary>
    [ListBindable(false)]
    public class WorkWeekCollection : BindingList<WorkWeek>
    {
        #region Ctor
        public WorkWeekCollection()
        {
        }
        #endregion

        #region Object Model

        private Schedule _schedule;

        #endregion

        #region Serialization
        /// <summary>
        /// An empty collection writes no element at all, so a reader has to handle its absence.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            if (Items.Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (WorkWeek wk in this)
                    wk.Save(writer, "workWeek");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Clearing first detaches the old weeks. Only element children named workWeek are read, so
        /// text, comments and other elements are skipped, and each Add passes through InsertItem,
        /// which attaches the schedule.
        /// </summary>
        internal void Load(XmlNode node)
        {
            Clear();
            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.NodeType == XmlNodeType.Element && subNode.Name == "workWeek")
                {
                    WorkWeek wk = new WorkWeek();
                    wk.Load(subNode);
                    Add(wk);
                }
            }
        }

        #endregion

        #region Collection Methods

        /// <summary>
        /// Linear scan with case-sensitive ordinal comparison; with duplicate names the first match
        /// wins, and null is returned when nothing matches.
        /// </summary>
        public WorkWeek Search(string name)
        {
            IList<WorkWeek> list = this.Items;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name == name)
                    return list[i];
            }
            return null;
        }

        /// <summary>
        /// Same scan as Search but returns the position, or -1 when no week has that name; it
        /// overloads the inherited IndexOf that takes a WorkWeek.
        /// </summary>
        public int IndexOf(string name)
        {
            IList<WorkWeek> list = this.Items;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name == name)
                    return i;
            }
            return -1;
        }

        protected override void InsertItem(int index, WorkWeek newItem)
        {
            // The schedule is attached before the base insert raises ListChanged, so handlers
            // already see the new item attached.
            newItem.SetSchedule(_schedule);
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, WorkWeek newItem)
        {
            // The casts force a reference comparison, so putting the same instance back does
            // nothing and raises no ListChanged, and the item is not detached from itself.
            WorkWeek oldItem = this.Items[index];
            if ((object)oldItem != (object)newItem)
            {
                newItem.SetSchedule(_schedule);
                base.SetItem(index, newItem);
                oldItem.SetSchedule(null);
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal and detached only after the base call, so handlers
            // of the removal notification still see its schedule.
            WorkWeek removedItem = this.Items[index];
            base.RemoveItem(index);
            removedItem.SetSchedule(null);
        }

        protected override void ClearItems()
        {
            // A snapshot is needed because base.ClearItems empties Items, and each former item is
            // detached only after the list is cleared.
            WorkWeek[] items = (WorkWeek[])Array.CreateInstance(typeof(WorkWeek), this.Count);
            this.Items.CopyTo(items, 0);
            base.ClearItems();
            for (int i = 0; i < items.Length; i++)
                items[i].SetSchedule(null);
        }
        #endregion

        #region Internal

        /// <summary>
        /// Storing the schedule lets InsertItem attach weeks added later; existing weeks are
        /// updated now.
        /// </summary>
        internal void SetSchedule(Schedule schedule)
        {
            _schedule = schedule;
            foreach (WorkWeek wk in this)
                wk.SetSchedule(schedule);
        }

        /// <summary>
        /// Tries n = 1, 2, 3 and so on in the localized template until no week already has that
        /// name. For example, if the names for 1 and 2 exist, the name for 3 is returned.
        /// </summary>
        internal string GenerateNewWorkWeekName()
        {
            int n = 1;

            while (true)
            {
                string name = string.Format(Strings.WorkTime.WorkWeekDefaultName, n);

                bool unique = true;

                foreach (WorkWeek wk in this)
                {
                    if (wk.Name == name)
                    {
                        unique = false;
                        break;
                    }
                }
                if (unique)
                    return name;

                n++;
            }
        }

        #endregion
    }

    /// <summary>
    /// Same string conversion as WorkingTimesBindAttribute but for a BaseWorkWeek under root
    /// WorkWeek; for a WorkWeek the virtual hooks also carry the name and dates.
    /// </summary>
    internal class WorkWeekBindAttribute : C1BindAttribute
    {
        internal override bool UseConverter
        {
            get { return true; }
        }

        internal override string ToString(object obj)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
                ((BaseWorkWeek)obj).Save(writer, "WorkWeek");
            return sb.ToString();
        }

        /// <summary>
        /// The XML is applied onto the existing object rather than a new one, so the object keeps
        /// its schedule and event subscribers, and a WorkWeek's dates still pass through its
        /// setters.
        /// </summary>
        internal override void FromString(object obj, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                ((BaseWorkWeek)obj).Load(doc.DocumentElement);
            }
        }
    }
}
