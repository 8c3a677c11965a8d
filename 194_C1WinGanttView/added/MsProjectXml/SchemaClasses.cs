// The MS Project XML schema classes the Gantt view's import/export (src/MsProjectXml/Project.cs)
// and the WPF edition's schema classes (219_BELVIVAN/src/MsProjectXml) name and no part holds, made
// as the schema tool makes them: a property per element their callers read or write, each raising
// PropertyChanged (Project.HandlePropertyChanged then sets the value's ...Specified flag so that
// XmlSerializer writes it).
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MsProjectXml
{
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendar : INotifyPropertyChanged
    {
        private string _uID;
        public string UID
        {
            get { return _uID; }
            set { _uID = value; RaisePropertyChanged("UID"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        private bool _isBaseCalendar;
        public bool IsBaseCalendar
        {
            get { return _isBaseCalendar; }
            set { _isBaseCalendar = value; RaisePropertyChanged("IsBaseCalendar"); }
        }
        [XmlIgnore]
        public bool IsBaseCalendarSpecified { get; set; }

        private string _baseCalendarUID;
        public string BaseCalendarUID
        {
            get { return _baseCalendarUID; }
            set { _baseCalendarUID = value; RaisePropertyChanged("BaseCalendarUID"); }
        }

        private ProjectCalendarWeekDay[] _weekDays;
        [XmlArrayItem("WeekDay", IsNullable = false)]
        public ProjectCalendarWeekDay[] WeekDays
        {
            get { return _weekDays; }
            set { _weekDays = value; RaisePropertyChanged("WeekDays"); }
        }

        private ProjectCalendarException[] _exceptions;
        [XmlArrayItem("Exception", IsNullable = false)]
        public ProjectCalendarException[] Exceptions
        {
            get { return _exceptions; }
            set { _exceptions = value; RaisePropertyChanged("Exceptions"); }
        }

        private ProjectCalendarWorkWeek[] _workWeeks;
        [XmlArrayItem("WorkWeek", IsNullable = false)]
        public ProjectCalendarWorkWeek[] WorkWeeks
        {
            get { return _workWeeks; }
            set { _workWeeks = value; RaisePropertyChanged("WorkWeeks"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarWeekDay : INotifyPropertyChanged
    {
        private ProjectCalendarWeekDayDayType _dayType;
        public ProjectCalendarWeekDayDayType DayType
        {
            get { return _dayType; }
            set { _dayType = value; RaisePropertyChanged("DayType"); }
        }
        [XmlIgnore]
        public bool DayTypeSpecified { get; set; }

        private bool _dayWorking;
        public bool DayWorking
        {
            get { return _dayWorking; }
            set { _dayWorking = value; RaisePropertyChanged("DayWorking"); }
        }
        [XmlIgnore]
        public bool DayWorkingSpecified { get; set; }

        private ProjectCalendarWeekDayWorkingTimes _workingTimes;
        public ProjectCalendarWeekDayWorkingTimes WorkingTimes
        {
            get { return _workingTimes; }
            set { _workingTimes = value; RaisePropertyChanged("WorkingTimes"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarWeekDayWorkingTimes : INotifyPropertyChanged
    {
        private ProjectCalendarWeekDayWorkingTimesWorkingTime[] _items;
        [XmlElement("WorkingTime")]
        public ProjectCalendarWeekDayWorkingTimesWorkingTime[] Items
        {
            get { return _items; }
            set { _items = value; RaisePropertyChanged("Items"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarWeekDayWorkingTimesWorkingTime : INotifyPropertyChanged
    {
        private DateTime _fromTime;
        [XmlElement(DataType = "time")]
        public DateTime FromTime
        {
            get { return _fromTime; }
            set { _fromTime = value; RaisePropertyChanged("FromTime"); }
        }
        [XmlIgnore]
        public bool FromTimeSpecified { get; set; }

        private DateTime _toTime;
        [XmlElement(DataType = "time")]
        public DateTime ToTime
        {
            get { return _toTime; }
            set { _toTime = value; RaisePropertyChanged("ToTime"); }
        }
        [XmlIgnore]
        public bool ToTimeSpecified { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarException : INotifyPropertyChanged
    {
        private bool _enteredByOccurrences;
        public bool EnteredByOccurrences
        {
            get { return _enteredByOccurrences; }
            set { _enteredByOccurrences = value; RaisePropertyChanged("EnteredByOccurrences"); }
        }
        [XmlIgnore]
        public bool EnteredByOccurrencesSpecified { get; set; }

        private ProjectCalendarExceptionTimePeriod _timePeriod;
        public ProjectCalendarExceptionTimePeriod TimePeriod
        {
            get { return _timePeriod; }
            set { _timePeriod = value; RaisePropertyChanged("TimePeriod"); }
        }

        private string _occurrences;
        public string Occurrences
        {
            get { return _occurrences; }
            set { _occurrences = value; RaisePropertyChanged("Occurrences"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        private ProjectCalendarExceptionType _type;
        public ProjectCalendarExceptionType Type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged("Type"); }
        }
        [XmlIgnore]
        public bool TypeSpecified { get; set; }

        private string _period;
        public string Period
        {
            get { return _period; }
            set { _period = value; RaisePropertyChanged("Period"); }
        }

        private string _daysOfWeek;
        public string DaysOfWeek
        {
            get { return _daysOfWeek; }
            set { _daysOfWeek = value; RaisePropertyChanged("DaysOfWeek"); }
        }

        private string _monthDay;
        public string MonthDay
        {
            get { return _monthDay; }
            set { _monthDay = value; RaisePropertyChanged("MonthDay"); }
        }

        private bool _dayWorking;
        public bool DayWorking
        {
            get { return _dayWorking; }
            set { _dayWorking = value; RaisePropertyChanged("DayWorking"); }
        }
        [XmlIgnore]
        public bool DayWorkingSpecified { get; set; }

        private ProjectCalendarExceptionWorkingTimes _workingTimes;
        public ProjectCalendarExceptionWorkingTimes WorkingTimes
        {
            get { return _workingTimes; }
            set { _workingTimes = value; RaisePropertyChanged("WorkingTimes"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarExceptionTimePeriod : INotifyPropertyChanged
    {
        private DateTime _fromDate;
        public DateTime FromDate
        {
            get { return _fromDate; }
            set { _fromDate = value; RaisePropertyChanged("FromDate"); }
        }
        [XmlIgnore]
        public bool FromDateSpecified { get; set; }

        private DateTime _toDate;
        public DateTime ToDate
        {
            get { return _toDate; }
            set { _toDate = value; RaisePropertyChanged("ToDate"); }
        }
        [XmlIgnore]
        public bool ToDateSpecified { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarExceptionWorkingTimes : INotifyPropertyChanged
    {
        private ProjectCalendarExceptionWorkingTimesWorkingTime[] _items;
        [XmlElement("WorkingTime")]
        public ProjectCalendarExceptionWorkingTimesWorkingTime[] Items
        {
            get { return _items; }
            set { _items = value; RaisePropertyChanged("Items"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarExceptionWorkingTimesWorkingTime : INotifyPropertyChanged
    {
        private DateTime _fromTime;
        [XmlElement(DataType = "time")]
        public DateTime FromTime
        {
            get { return _fromTime; }
            set { _fromTime = value; RaisePropertyChanged("FromTime"); }
        }
        [XmlIgnore]
        public bool FromTimeSpecified { get; set; }

        private DateTime _toTime;
        [XmlElement(DataType = "time")]
        public DateTime ToTime
        {
            get { return _toTime; }
            set { _toTime = value; RaisePropertyChanged("ToTime"); }
        }
        [XmlIgnore]
        public bool ToTimeSpecified { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarWorkWeek : INotifyPropertyChanged
    {
        private ProjectCalendarWorkWeekTimePeriod _timePeriod;
        public ProjectCalendarWorkWeekTimePeriod TimePeriod
        {
            get { return _timePeriod; }
            set { _timePeriod = value; RaisePropertyChanged("TimePeriod"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        private ProjectCalendarWeekDay[] _weekDays;
        [XmlArrayItem("WeekDay", IsNullable = false)]
        public ProjectCalendarWeekDay[] WeekDays
        {
            get { return _weekDays; }
            set { _weekDays = value; RaisePropertyChanged("WeekDays"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectCalendarWorkWeekTimePeriod : INotifyPropertyChanged
    {
        private DateTime _fromDate;
        public DateTime FromDate
        {
            get { return _fromDate; }
            set { _fromDate = value; RaisePropertyChanged("FromDate"); }
        }
        [XmlIgnore]
        public bool FromDateSpecified { get; set; }

        private DateTime _toDate;
        public DateTime ToDate
        {
            get { return _toDate; }
            set { _toDate = value; RaisePropertyChanged("ToDate"); }
        }
        [XmlIgnore]
        public bool ToDateSpecified { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectExtendedAttribute : INotifyPropertyChanged
    {
        private string _fieldID;
        public string FieldID
        {
            get { return _fieldID; }
            set { _fieldID = value; RaisePropertyChanged("FieldID"); }
        }

        private string _fieldName;
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; RaisePropertyChanged("FieldName"); }
        }

        private string _alias;
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; RaisePropertyChanged("Alias"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectTaskExtendedAttribute : INotifyPropertyChanged
    {
        private string _fieldID;
        public string FieldID
        {
            get { return _fieldID; }
            set { _fieldID = value; RaisePropertyChanged("FieldID"); }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set { _value = value; RaisePropertyChanged("Value"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectTaskPredecessorLink : INotifyPropertyChanged
    {
        private string _predecessorUID;
        public string PredecessorUID
        {
            get { return _predecessorUID; }
            set { _predecessorUID = value; RaisePropertyChanged("PredecessorUID"); }
        }

        private ProjectTaskPredecessorLinkType _type;
        public ProjectTaskPredecessorLinkType Type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged("Type"); }
        }
        [XmlIgnore]
        public bool TypeSpecified { get; set; }

        private string _linkLag;
        public string LinkLag
        {
            get { return _linkLag; }
            set { _linkLag = value; RaisePropertyChanged("LinkLag"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class TimephasedDataType : INotifyPropertyChanged
    {
        private TimephasedDataTypeType _type;
        public TimephasedDataTypeType Type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged("Type"); }
        }
        [XmlIgnore]
        public bool TypeSpecified { get; set; }

        private string _uID;
        public string UID
        {
            get { return _uID; }
            set { _uID = value; RaisePropertyChanged("UID"); }
        }

        private DateTime _start;
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; RaisePropertyChanged("Start"); }
        }
        [XmlIgnore]
        public bool StartSpecified { get; set; }

        private DateTime _finish;
        public DateTime Finish
        {
            get { return _finish; }
            set { _finish = value; RaisePropertyChanged("Finish"); }
        }
        [XmlIgnore]
        public bool FinishSpecified { get; set; }

        private TimephasedDataTypeUnit _unit;
        public TimephasedDataTypeUnit Unit
        {
            get { return _unit; }
            set { _unit = value; RaisePropertyChanged("Unit"); }
        }
        [XmlIgnore]
        public bool UnitSpecified { get; set; }

        private string _value;
        public string Value
        {
            get { return _value; }
            set { _value = value; RaisePropertyChanged("Value"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectTaskBaseline : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectTaskOutlineCode : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectOutlineCode : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/project")]
    public partial class ProjectWBSMasks : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
