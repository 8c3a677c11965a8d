/*
 * Backs the calendar view at design time: it adds a smart-tag list of three integer properties,
 * fits a new control to its preferred size, drops six properties from the grid, and turns culture
 * and week settings into plain lists for editors. GetWorkDays and CreateWorkDays both walk seven
 * days from FirstDayOfWeek, so a position from one names the same day in the other.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.Win.Calendar.Design.Server.Util;
using C1.Win.Calendar;
using C1.Win.Calendar.Localization;
using C1.Win.Design.Server.Designers.Generic;
using C1.CalendarView;
using Microsoft.DotNet.DesignTools.Designers.Actions;

namespace C1.Win.Calendar.Design.Server.Designers
{
    internal class C1CalendarViewDesigner : C1ControlDesigner
    {
        /// <summary>
        /// Built fresh on each read, with the inherited lists first.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);
                list.Add(new CalendarViewActionList(this));
                return list;
            }
        }

        /// <summary>
        /// AutoSize is forced on only while measuring and then restored; the measured Size stays
        /// even if AutoSize goes back to false.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            var calendarView = Component as C1CalendarView;
            if (calendarView != null)
            {
                bool autoSize = calendarView.AutoSize;
                calendarView.AutoSize = true;
                calendarView.Size = calendarView.GetPreferredSize(calendarView.Size);
                calendarView.AutoSize = autoSize;
            }
        }

        /// <summary>
        /// Removes these six entries from what the base filter leaves.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            properties.Remove("BackColor");
            properties.Remove("ForeColor");
            properties.Remove("Margin");
            properties.Remove("Padding");
            properties.Remove("BackgroundImage");
            properties.Remove("BackgroundImageLayout");
        }

        /// <summary>
        /// Keeps each optional calendar's class name once, in the culture's order, since several
        /// GregorianCalendar variants can share one name. currentIndex marks the name equal to
        /// value's string form, or stays null; both parts are null when the component isn't a
        /// C1CalendarView.
        /// </summary>
        internal (IList<object>? calendarTypes, int? currentIndex) GetCalendarTypes(object value)
        {
            if (!(Component is C1CalendarView calendarView))
                return (null, null);

            int? currentIndex = null;

            var types = new List<object>();

            foreach (System.Globalization.Calendar calendar in calendarView.CurrentCulture.OptionalCalendars)
            {
                var calType = calendar.GetType().Name;

                if (!types.Contains(calType))
                {
                    types.Add(calType);

                    // Only the short class name is compared, so value must look like
                    // GregorianCalendar, not a full type name.
                    if (calType == Convert.ToString(value))
                        currentIndex = types.Count - 1;
                }
            }

            return (types, currentIndex);
        }

        /// <summary>
        /// Yields seven localized day names from FirstDayOfWeek and the positions that value marks
        /// selected; a value that isn't WorkDays gives no positions. Monday first with Monday to
        /// Friday selected gives positions 0 to 4.
        /// </summary>
        internal (IList<object>? days, IList<int>? selectedIndices) GetWorkDays(object value)
        {
            if (!(Component is C1CalendarView calendarView))
                return (null, null);

            var checkedIndices = new List<int>();
            var dayNames = new List<object>();

            var dateTimeFormat = calendarView.CurrentCulture.DateTimeFormat;
            var nextDay = calendarView.FirstDayOfWeek;

            var workDays = value as WorkDays;

            for (var i = 0; i < 7; i++)
            {
                dayNames.Add(dateTimeFormat.GetDayName(nextDay));
                
                if (workDays != null && workDays.IsSelected(nextDay))
                    checkedIndices.Add(i);
                
                // DayOfWeek runs from Sunday 0 to Saturday 6, so Saturday wraps to Sunday instead
                // of becoming 7.
                nextDay = nextDay == DayOfWeek.Saturday ? DayOfWeek.Sunday : ++nextDay;
            }

            return (dayNames, checkedIndices);
        }

        /// <summary>
        /// Reverses GetWorkDays: position i is the day i steps after FirstDayOfWeek, and all seven
        /// days are set true or false, so positions outside 0 to 6 do nothing. Sunday first with
        /// positions 1 and 5 selects Monday and Friday.
        /// </summary>
        internal WorkDays? CreateWorkDays(IList<int>? checkedIndices)
        {
            if (!(Component is C1CalendarView calendarView) || checkedIndices == null)
                return null;

            var nextDay = calendarView.FirstDayOfWeek;

            var workDays = new WorkDays();

            for (var i = 0; i < 7; i++)
            {
                workDays.SetDay(nextDay, checkedIndices.Contains(i));
                nextDay = nextDay == DayOfWeek.Saturday ? DayOfWeek.Sunday : ++nextDay;
            }

            return workDays;
        }

        /// <summary>
        /// Getters read the control, falling back to 1, 1 and 0 when it isn't a calendar view;
        /// setters go through the designer by property name, so these names must match the
        /// control's.
        /// </summary>
        internal class CalendarViewActionList : DesignerActionList
        {
            private readonly C1CalendarViewDesigner _designer;

            public CalendarViewActionList(C1CalendarViewDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
            }

            private C1CalendarView Calendar => Component as C1CalendarView;

            [System.Reflection.Obfuscation(Exclude = true)]
            public int MaxSelectionCount
            {
                get => Calendar?.MaxSelectionCount ?? 1;
                set => _designer.SetPropertyValue(value, nameof(MaxSelectionCount), "Set MaxSelectionCount");
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            public int CalendarDimensions
            {
                get => Calendar?.CalendarDimensions ?? 1;
                set => _designer.SetPropertyValue(value, nameof(CalendarDimensions), "Set CalendarDimensions");
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            public int MaxColumns
            {
                get => Calendar?.MaxColumns ?? 0;
                set => _designer.SetPropertyValue(value, nameof(MaxColumns), "Set MaxColumns");
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection();

                items.Add(new DesignerActionPropertyItem(nameof(MaxSelectionCount), DesignStrings.MaxSelectionCount, CategoryNames.Behavior, DesignStrings.MaxSelectionCountDescription));
                items.Add(new DesignerActionPropertyItem(nameof(CalendarDimensions), DesignStrings.CalendarDimensions, CategoryNames.Appearance, DesignStrings.CalendarDimensionsDescription));
                items.Add(new DesignerActionPropertyItem(nameof(MaxColumns), DesignStrings.MaxColumns, CategoryNames.Appearance, DesignStrings.MaxColumnsDescription));

                return items;
            }
        }
    }
}
