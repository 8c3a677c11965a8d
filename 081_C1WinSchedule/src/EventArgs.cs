using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Schedule;

namespace C1.Win.Schedule
{
    /// <summary>
    /// Provides data for the <see cref="C1Schedule.SelectionChanged"/> event.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        private DateTime[] _selection;

        internal SelectionChangedEventArgs(IList<DateTime> selection)
        {
            // The list is copied element by element, so handlers get a snapshot that later changes
            // to the caller's list do not affect.
            _selection = new DateTime[selection.Count];
            for (int i = 0; i < selection.Count; i++)
                _selection[i] = selection[i];
        }

        internal SelectionChangedEventArgs(DateTime firstDate, DateTime lastDate)
        {
            // Both ends are included: 1 March to 3 March gives (3 - 1) + 1 = 3 entries. Only whole
            // days of the difference count, so times of day are ignored when sizing. If lastDate
            // is two or more days before firstDate, the length goes negative and array creation
            // throws.
            _selection = new DateTime[(lastDate - firstDate).Days + 1];
            for (int i = 0; i < _selection.Length; i++)
                _selection[i] = firstDate.AddDays(i);
        }


        /// <summary>
        /// Gets an array of <see cref="DateTime">DateTime</see> 
        /// structures representing the currently selected date range.
        /// </summary>
        public DateTime[] Selection
        {
            // The internal array itself is returned, so a handler that writes into it changes what
            // later handlers see.
            get { return _selection; }
        }

    }

    /// <summary>
    /// The TimeInterval type exposes the following members:
    /// </summary>
    public class TimeInterval
    {
        private DateTime _start;
        private DateTime _end;

        /// <summary>
        /// Creates a new instance of the TimeInterval type.
        /// </summary>
        /// <param name="start">Start of the interval.</param>
        /// <param name="end">End of the interval.</param>
        public TimeInterval(DateTime start, DateTime end)
        {
            _start = start;
            _end = end;
        }

        /// <summary>
        /// Start of the interval.
        /// </summary>
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; }
        }

        /// <summary>
        /// End of the interval.
        /// </summary>
        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// Check if the interval contains the date.
        /// </summary>
        /// <param name="date">Date to check.</param>
        /// <returns>true if the interval contains the date; false otherwise.</returns>
        public bool Contains(DateTime date)
        {
            // The interval is half-open: a date equal to Start is inside and a date equal to End
            // is outside. So with Start 09:00 and End 10:00, two adjacent intervals never both
            // contain 10:00. If End is not after Start, nothing is contained.
            return date >= _start && date < _end;
        }
    }


	/// <summary>
	/// Provides data for the SelectedIntervalChanged event.
	/// </summary>
	public class SelectedIntervalChangedEventArgs : EventArgs
	{
		private TimeInterval _interval;
		internal SelectedIntervalChangedEventArgs(TimeInterval interval)
		{
			_interval = interval;
		}

		/// <summary>
		/// Interval that is active after the selection.
		/// </summary>
		public TimeInterval Interval
		{
			get
			{
				return _interval;
			}
		}
	}

    /// <summary>
    /// Provides data for the <see cref="C1Schedule.BeforeViewChange"/> event.
    /// </summary>
    public class BeforeViewChangeEventArgs : CancelEventArgs
    {
        private ScheduleViewEnum _viewType;
        private DateTime[] _dates;

        /// <summary>
        /// Leaves ViewType at the default enum value and Dates null, so handlers must allow for a
        /// null Dates.
        /// </summary>
        internal BeforeViewChangeEventArgs()
        {
            
        }

        internal BeforeViewChangeEventArgs(ScheduleViewEnum viewType, DateTime[] dates)
        {
            _viewType = viewType;
            // The caller's array is stored as is, not copied, so writes through Dates reach it.
            _dates = dates;
        }

        internal BeforeViewChangeEventArgs(ScheduleViewEnum viewType, DateTime date)
        {
            _viewType = viewType;
            // A single date is wrapped in a one-element array. Per the Dates summary, this form
            // means the current selection is changing rather than a full range being set.
            _dates = new DateTime[] { date };
        }


        /// <summary>
        /// Gets <see cref="ScheduleViewEnum">ScheduleViewEnum</see> that specifies 
        /// the type of the view to be activated.
        /// </summary>
        public ScheduleViewEnum ViewType
        {
            get
            {
                return _viewType;
            }
            set
            {
                _viewType = value;
            }
        }


        /// <summary>
        /// Gets dates to display. If a single date is specified it's the current selection that is changing.
        /// </summary>
        public DateTime[] Dates
        {
            get { return _dates; }
            set { _dates = value; }
        }

    }


    /// <summary>
    /// Provides data for the <see cref="C1Schedule.BeforeContextMenuShow"/> event.
    /// </summary>
    public class BeforeContextMenuShowEventArgs : CancelEventArgs
    {
        internal BeforeContextMenuShowEventArgs(Appointment appointment)
        {
            Appointment = appointment;
            // A null appointment is what marks a cell selection. SelectionType is derived here
            // once, and both setters are internal, so the two values stay consistent for handlers.
            SelectionType = appointment == null ? SelectionType.Cell : SelectionType.Appointment;
        }

        /// <summary>
        /// Selected <see cref="C1.Schedule.Appointment"/> or <see langword="null"/> if it is a cell selection.
        /// </summary>
        public Appointment Appointment { get; internal set; }

        /// <summary>
        /// The type of selection that the context menu is opened for.
        /// </summary>
        public SelectionType SelectionType { get; internal set; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1Schedule.BeforeAppointmentTooltipShow"/> event.
    /// </summary>
    public class BeforeAppointmentTooltipShowEventArgs : CancelAppointmentEventArgs
    {
        /// <summary>
        /// The empty default is overwritten by the constructor argument, which may itself be null.
        /// </summary>
        private string _text = "";

        internal BeforeAppointmentTooltipShowEventArgs(Appointment appointment, string text) : base(appointment)
        {
            _text = text;
        }

        /// <summary>
        /// Appointment tooltip text.
        /// </summary>
        public string Text { get { return _text; } set { _text = value; } }
    }

    /// <summary>
    /// Provides data for the <see cref="C1Schedule.BeforeDayTooltipShow"/> event.
    /// </summary>
    public class BeforeDayTooltipShowEventArgs : CancelEventArgs
    {
        private DateTime _day;
        /// <summary>
        /// Text starts empty; whatever a handler assigns is the tooltip text.
        /// </summary>
        private string _text = string.Empty;

        internal BeforeDayTooltipShowEventArgs(DateTime day)
        {
            _day = day;
        }

        /// <summary>
        /// Day tooltip text.
        /// </summary>
        public string Text { get { return _text; } set { _text = value; } }
        /// <summary>
        /// Day.
        /// </summary>
        public DateTime Day { get { return _day; } }
    }

    /// <summary>
    /// Provides data for the <see cref="C1Schedule.BeforeDayFormat"/> event.
    /// In DayView, WeekView and WorkWeekView, formatting is
    /// applied to an entire day or weekday column.
    /// </summary>
    public class BeforeDayFormatEventArgs : EventArgs
    {
        internal BeforeDayFormatEventArgs(DateTime date, Framework.Style style)
        {
            Date = date;
            Style = style;
        }

        /// <summary>
		/// Date that is being formatted.
		/// </summary>
		public DateTime Date { get; private set; }

        /// <summary>
		/// Gets or sets the style to be applied to the element.
		/// </summary>
        public Framework.Style Style { get; set; }


    }

    /// <summary>
    /// Provides data for the <see cref="C1Schedule.BeforeAppointmentFormat"/> event.
    /// </summary>
    public class BeforeAppointmentFormatEventArgs : AppointmentEventArgs
    {
        internal BeforeAppointmentFormatEventArgs(Appointment appointment, string text, AppointmentIcons icons, DateTime date)
            : base(appointment)
        {
            Text = text;
            Icons = icons;
            // UIElementDate has only a getter, so it can be set only here and handlers cannot
            // change it.
            UIElementDate = date;
        } 

        /// <summary>
        /// Icons to draw.
        /// </summary>
        public AppointmentIcons Icons { get; set; }

        /// <summary>
        /// Appointment ui date. That is start or end date depends on appointment view (overlapping)
        /// </summary>
        public DateTime UIElementDate { get; }
        /// <summary>
        /// Appointment text.
        /// </summary>
        public string Text { get; set; } = "";
        /// <summary>
        /// The foreground color.
        /// </summary>
        public Color ForeColor { get; set; }
        /// <summary>
        /// The color of the background.
        /// </summary>
        public Color BackColor { get; set; } = Color.Empty;
        /// <summary>
        /// A secondary color used to fill linear gradient style, or to identify the desired hatch style.
        /// </summary>
        public Color BackColor2 { get; set; } = Color.Empty;
        }

	/// <summary>
	/// Provides data for the <see cref="C1Schedule.BeforeTimeFormat"/> event.
	/// </summary>
    public class BeforeTimeFormatEventArgs : EventArgs
    {
        private DateTime _start;
        private TimeSpan _duration;
        private bool _workTime;
        /// <summary>
        /// Color.Empty is the starting value while no handler has set a background.
        /// </summary>
        private Color _background = Color.Empty;
        private ScheduleGroupItem _group;

        internal BeforeTimeFormatEventArgs(ScheduleGroupItem group, DateTime start, TimeSpan duration, bool workTime)
        {
            _start = start;
            _duration = duration;
            _workTime = workTime;
            _group = group;
        }

        /// <summary>
        /// Gets <see cref="C1.Win.Schedule.ScheduleGroupItem">ScheduleGroupItem</see> which 
        /// column is being drawn.
        /// </summary>
        public ScheduleGroupItem Group { get { return _group; } }

        /// <summary>
        /// Gets the beginning of the time slot.
        /// </summary>
        public DateTime Start { get { return _start; } }

        /// <summary>
        /// Gets the duration of the time slot.
        /// </summary>
        public TimeSpan Duration { get { return _duration; } }

        /// <summary>
        /// Gets or sets the work time attribute for the time slot.
        /// </summary>
        public bool WorkTime { get { return _workTime; } set { _workTime = value; } }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Color Background { get { return _background; } set { _background = value; } }
    }

	/// <summary>
	/// Provides data for the <see cref="C1Schedule.AppointmentLinkClicked"/> event.
	/// </summary>
    public class AppointmentLinkClickedEventArgs : AppointmentEventArgs
    {
        private MouseButtons _button;
        private string _href;
        private string _target;

        internal AppointmentLinkClickedEventArgs(Appointment appointment, MouseButtons button, string hRef, string target):base(appointment)
        {
            _button = button;
            _href = hRef;
            _target = target;
        }

        /// <summary>
        /// Gets which mouse button was pressed.
        /// </summary>
        public MouseButtons Button { get { return _button; } }

        /// <summary>
        /// Gets the hyper reference.
        /// </summary>
        public string HRef { get { return _href; } }

        /// <summary>
        /// Gets the link target.
        /// </summary>
        public string Target { get { return _target; } }
    }

    /// <summary>
    /// Provides data for the <see cref="C1Schedule.BeforeGroupHeaderFormat"/> event. 
    /// </summary>
    public class BeforeGroupHeaderFormatEventArgs : EventArgs
    {
        internal BeforeGroupHeaderFormatEventArgs(ScheduleGroupItem group, Framework.Style style, GroupTabStyle tabStyle)
        {
            GroupTabStyle = tabStyle;
            Group = group;
            // A name without spaces is padded with non-breaking spaces on both sides. Names that
            // contain a space go through unchanged. group.DisplayName must not be null, or
            // Contains throws.
            if (!group.DisplayName.Contains(" "))
            {
                Html = "&nbsp;" + group.DisplayName + "&nbsp;";
            }
            else
            {
                Html = group.DisplayName;
            }
            Style = style;
        }

        /// <summary>
		/// Group that is being formatted.
		/// </summary>
		public ScheduleGroupItem Group { get; private set; }

        /// <summary>
        /// Gets or sets the text or HTML to be displayed in the element.
        /// </summary>
        public string Html { get; set; }

		/// <summary>
		/// Gets or sets whether a triangle appears in the near corner for the group header.
		/// </summary>
		[Obsolete("This property is obsolete, use GroupTabStyle property instead.")]
		public bool TriangleTab { get; set; }

		/// <summary>
		/// Gets or sets the type of the group header tab.
		/// </summary>
		public GroupTabStyle GroupTabStyle { get; set; }

		/// <summary>
        /// Gets or sets the style to be applied to the element.
        /// </summary>
        public Framework.Style Style { get; set; }


    }


	/// <summary>
	/// Provides data for the <see cref="C1Schedule.SelectedAppointmentsChanged"/> event.
	/// </summary>
	public class SelectedAppointmentsChangedEventArgs : EventArgs
    {
        private AppointmentList _appointments;

        internal SelectedAppointmentsChangedEventArgs(AppointmentList appointments)
        {
            _appointments = appointments;
        }

        /// <summary>
        /// Selected appointments.
        /// </summary>
        public AppointmentList Appointments { get { return _appointments; } }

    }


    /// <summary>
    /// Provides data for the <see cref="C1Schedule.C1Schedule.BeforeExport"/> and 
    /// <see cref="C1Schedule.C1Schedule.BeforeImport"/> events.
    /// </summary>
    public class ExchangeEventArgs : CancelEventArgs
    {
        internal ExchangeEventArgs(object data, FileFormatEnum format)
        {
            Data = data;
            Format = format;
        }

        /// <summary>
        /// In the BeforeExport event, gets the object to be exported.
        /// In the BeforeImport event, gets the imported object.
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// Gets the file format.
        /// </summary>
        public FileFormatEnum Format { get; private set; }
    }
}
