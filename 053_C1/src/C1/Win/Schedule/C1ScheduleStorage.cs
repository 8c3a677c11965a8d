/*
 * Adapts the shared schedule storage to Windows Forms. It registers the Windows Forms C1Brush with
 * C1BrushFactory and, outside design mode, listens to SystemEvents.TimeChanged. When the system
 * time, date or zone changes, it clears cached culture data, reloads appointments, updates
 * reminders and actions, and then raises SystemTimeChanged. Dispose removes the subscription.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Schedule;
using C1.Util.Licensing;
using Microsoft.Win32;
using SmartAssembly.Attributes;

namespace C1.Win.Schedule
{
    /// <summary>
    /// Lets you keep schedule data including appointments.
    /// </summary>
    /// <c1group>Data</c1group>
    [DesignTimeVisible(false), ToolboxItem(false), DesignerCategory("Data"), C1LicensedControl()]
    public class C1ScheduleStorage : C1.Schedule.C1ScheduleStorage
    {
        #region fields

        /// <summary>
        /// Guards against re-entry while a time change is being processed.
        /// </summary>
        private bool _isInChange;

        #endregion fields

        #region events

        /// <summary>
        /// Occurs when user changes the system timezone, date or time.
        /// </summary>
        public event EventHandler SystemTimeChanged;

        #endregion events

        #region constructors

        /// <summary>
        /// Runs once for the type before its first use, so the registration is in place before any
        /// storage exists.
        /// </summary>
        static C1ScheduleStorage()
        {
            C1BrushFactory.Register<C1Brush>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ScheduleStorage"/> class.
        /// </summary>
        public C1ScheduleStorage()
        {
            // The static SystemEvents subscription keeps this instance reachable until Dispose
            // unsubscribes it. A failure to subscribe is ignored, and the storage then gets no
            // time-change refresh.
            if (!DesignMode)
            {
                try { Subscribe(); }
                catch { }
            }
        }

        #endregion constructors

        #region protected override methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!DesignMode)
                {
                    try { Unsubscribe(); }
                    catch { }
                }
            }
            base.Dispose(disposing);
        }
        #endregion protected override methods

        #region private methods

        private void Subscribe()
        {
            SystemEvents.TimeChanged += SystemEvents_TimeChanged;
        }

        private void Unsubscribe()
        {
            SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
        }

        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            if (_isInChange)
                return;

            _isInChange = true;

            // Culture caches are cleared first so the refreshed appointments, reminders and
            // actions see the new date and time-zone data.
            CalendarInfo.Culture.ClearCachedData();
            Info.CultureInfo.ClearCachedData();
            // Bindings are reset only when stored times are in UTC.
            if (Info.DateTimeKind == DateTimeKind.Utc)
                AppointmentStorage.ResetBindings(false);
            AppointmentStorage.Appointments.RefreshData(false);
            Reminders.UpdateAll();
            Actions.UpdateAll();
            OnSystemTimeChanged();

            _isInChange = false;
        }

        #endregion private methods

        #region internal methods

        internal void OnSystemTimeChanged()
        {
            var eh = SystemTimeChanged;
            if (eh != null)
            {
                // Raised with null EventArgs, so handlers must not read the argument.
                eh(this, null);
            }
        }

        #endregion internal methods
    }
}
