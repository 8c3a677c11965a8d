// What the schedule and calendar controls (081) need of the data layer besides the calendar settings and
// Appointment's members (CalendarInfo.Settings.cs, Appointment.EditState.cs), which no part holds: the number of
// available days, a brush's GDI+ brush, the list of selected appointments that follows its collection, the
// occurrences of one group or one series, and the collection's calendar, storage and recurrence-state
// notification.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Schedule
{
    /// <summary>Colour checks that hold on every platform.</summary>
    internal static class PlatformIndependenceHelper
    {
        /// <summary>Whether the colour is not set.</summary>
        internal static bool IsEmptyColor(Color color)
        {
            return color.IsEmpty;
        }
    }

    public partial class CalendarInfo
    {
        /// <summary>The first day of the week of <paramref name="date"/> by <see cref="WeekStart"/>.</summary>
        public DateTime GetFirstWeekDay(DateTime date)
        {
            int shift = ((int)date.DayOfWeek - (int)WeekStart + 7) % 7;
            // The week of the earliest date starts at that date.
            return (date.Date - DateTime.MinValue).TotalDays < shift ? DateTime.MinValue : date.Date.AddDays(-shift);
        }
    }

    public partial class DayCollection
    {
        /// <summary>The number of available days: from the calendar's FirstDate to its LastDate.</summary>
        public int Count
        {
            get
            {
                CalendarInfo info = _storage.Info;
                if (info.LastDate < info.FirstDate)
                    return 0;
                double days = (info.LastDate.Date - info.FirstDate.Date).TotalDays + 1;
                return days > int.MaxValue ? int.MaxValue : (int)days;
            }
        }
    }

    public partial class C1Brush
    {
        /// <summary>A GDI+ brush of the style and colours: hatched in ForeColor over BackColor, or solid BackColor.</summary>
        public Brush Brush
        {
            get
            {
                switch (Style)
                {
                    case C1BrushStyleEnum.Empty:
                    case C1BrushStyleEnum.None:
                        return new SolidBrush(Color.Transparent);
                    case C1BrushStyleEnum.Solid:
                        return new SolidBrush(BackColor);
                    case C1BrushStyleEnum.BackwardDiagonal: return new HatchBrush(HatchStyle.BackwardDiagonal, ForeColor, BackColor);
                    case C1BrushStyleEnum.Cross: return new HatchBrush(HatchStyle.Cross, ForeColor, BackColor);
                    case C1BrushStyleEnum.DiagonalCross: return new HatchBrush(HatchStyle.DiagonalCross, ForeColor, BackColor);
                    case C1BrushStyleEnum.ForwardDiagonal: return new HatchBrush(HatchStyle.ForwardDiagonal, ForeColor, BackColor);
                    case C1BrushStyleEnum.Horizontal: return new HatchBrush(HatchStyle.Horizontal, ForeColor, BackColor);
                    case C1BrushStyleEnum.Vertical: return new HatchBrush(HatchStyle.Vertical, ForeColor, BackColor);
                    case C1BrushStyleEnum.DottedGrid: return new HatchBrush(HatchStyle.DottedGrid, ForeColor, BackColor);
                    case C1BrushStyleEnum.DottedDiamond: return new HatchBrush(HatchStyle.DottedDiamond, ForeColor, BackColor);
                    case C1BrushStyleEnum.Percent10: return new HatchBrush(HatchStyle.Percent10, ForeColor, BackColor);
                    case C1BrushStyleEnum.Percent20: return new HatchBrush(HatchStyle.Percent20, ForeColor, BackColor);
                    case C1BrushStyleEnum.Wave: return new HatchBrush(HatchStyle.Wave, ForeColor, BackColor);
                    case C1BrushStyleEnum.ZigZag: return new HatchBrush(HatchStyle.ZigZag, ForeColor, BackColor);
                    default: return new SolidBrush(BackColor);
                }
            }
        }
    }

    public partial class AppointmentList
    {
        public AppointmentList()
        {
        }

        /// <summary>A list of some appointments of <paramref name="owner"/>; an appointment removed from it leaves the list.</summary>
        public AppointmentList(AppointmentCollection owner)
        {
            if (owner != null)
                owner.AppointmentRemoved += (s, e) => Remove(e.Appointment);
        }
    }

    public partial class AppointmentCollection
    {
        /// <summary>Occurs when an appointment becomes a series master or a single appointment again.</summary>
        public event EventHandler<AppointmentEventArgs> AppointmentRecurrenceStateChanged;

        /// <summary>The calendar settings of the storage.</summary>
        public CalendarInfo CalendarInfo { get; internal set; }

        internal C1ScheduleStorage Storage { get; set; }

        internal void OnAppointmentRecurrenceStateChanged(Appointment appointment)
        {
            AppointmentRecurrenceStateChanged?.Invoke(this, new AppointmentEventArgs(appointment));
        }

        /// <summary>
        /// The appointments and occurrences of [start, end) that belong to the group of <paramref name="owner"/> in the
        /// grouping <paramref name="groupBy"/>; with <paramref name="includeAllDay"/> false, all-day events are left out.
        /// </summary>
        public AppointmentList GetOccurrences(BaseObject owner, string groupBy, DateTime start, DateTime end, bool includeAllDay)
        {
            AppointmentList list = new AppointmentList();
            foreach (Appointment app in GetOccurrences(start, end))
            {
                if (!includeAllDay && app.AllDayEvent)
                    continue;
                if (string.IsNullOrEmpty(groupBy) || app.IsGroupMember(owner, groupBy))
                    list.Add(app);
            }
            return list;
        }

        /// <summary>The occurrences of [start, end) of the series of <paramref name="appointment"/> (the appointment itself when it is single).</summary>
        public AppointmentList GetOccurrences(Appointment appointment, DateTime start, DateTime end)
        {
            AppointmentList list = new AppointmentList();
            Appointment master = appointment.ParentRecurrence ?? appointment;
            if (master.RecurrenceState == RecurrenceStateEnum.Master)
                list.AddRange(master.GetRecurrencePattern().GetOccurrences(start, end));
            else if (master.Start < end && master.End > start)
                list.Add(master);
            return list;
        }
    }

    public partial class Appointment
    {
        /// <summary>The last date the appointment covers (an end at midnight belongs to the day before).</summary>
        public DateTime EndDate
        {
            get
            {
                DateTime end = End;
                return end.TimeOfDay == TimeSpan.Zero && end > Start ? end.Date.AddDays(-1) : end.Date;
            }
        }

        /// <summary>The pending reminder of the appointment in its storage, or null.</summary>
        public Reminder Reminder
        {
            get
            {
                C1ScheduleStorage storage = _parentCollection?.Storage;
                if (storage == null)
                    return null;
                foreach (Reminder reminder in storage.Reminders)
                    if (reminder.Appointment == this)
                        return reminder;
                return null;
            }
        }

        // A new appointment that only knows its collection (an open appointment form's) is not reported, as in SetDirty.
        private void OnRecurrenceStateChanged()
        {
            if (_parentCollection != null && _parentCollection.Contains(this))
                _parentCollection.OnAppointmentRecurrenceStateChanged(this);
        }
    }
}
