/*
 * Draws the row of weekday headings above the day grid as one row of seven cells. The base panel's
 * Refresh takes the slots from the calendar's GetDayOfWeekSlots, builds each cell's content here,
 * and then styles each container.
 */
#region Using

using System.Windows;
using System.Collections.Generic;
using BELVIVAN.Core;
using C1.ScheduleCore;
using C1.CodeGeneration;

#endregion

namespace BELVIVAN.Calendar
{
    /// <summary>Represents the days of week panel.</summary>
    public class CalendarDaysOfWeekPanel : CalendarSlotsPanel<C1Calendar.CalendarDayOfWeekSlotInfo>
    {
        #region ctors
        /// <summary>
        /// Creates an instance of the <see cref="CalendarDaysOfWeekPanel"/> class.
        /// </summary>
        public CalendarDaysOfWeekPanel()
        {
            this.Initialize();
        }

        #region Internal Methods

        private void Initialize()
        {
            // Layout gives each heading a seventh of the width and the full height, and places it
            // by the slot's own Row and Column.
            this.Columns = 7;
            this.Rows = 1;
        }

        #endregion

        #endregion

        #region Overrides

        protected override IEnumerable<C1Calendar.CalendarDayOfWeekSlotInfo> GetSlots()
        {
            return this.Calendar.GetDayOfWeekSlots();
        }

        protected override FrameworkElement CreateContent(C1Calendar.CalendarDayOfWeekSlotInfo slot)
        {
            // The second argument is true only for Saturday and Sunday.
            return this.Calendar.GetDayOfWeekSlot(
                slot.DayOfWeek,
                slot.DayOfWeek == System.DayOfWeek.Saturday || slot.DayOfWeek == System.DayOfWeek.Sunday);
        }

        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDayOfWeekSlotInfo slot)
        {
            // Every heading gets the same style, whatever its slot.
            container.Style = this.Calendar.ActualDayOfWeekStyle;
        }

        #endregion Overrides
    }
}
