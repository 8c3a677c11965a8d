/*
 * Lays out the months of the year view in a grid of three rows and four columns. Refresh takes the
 * month slots from the calendar and builds each cell from its year and month. It then enables and
 * styles each container from the slot's enabled and highlighted flags.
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
    /// <summary>Represents the calendar months panel.</summary>
    public class CalendarMonthsPanel : CalendarSlotsPanel<C1Calendar.CalendarMonthSlotInfo>
    {
        #region ctors

        /// <summary>
        /// Creates an instance of the <see cref="CalendarMonthsPanel"/> class.
        /// </summary>
        public CalendarMonthsPanel()
        {
            this.Initialize();
        }

        #region Internal Methods

        private void Initialize()
        {
            // Three rows of four give twelve cells, one for each month.
            this.Rows = 3;
            this.Columns = 4;
        }

        #endregion

        #endregion

        #region Overrides

        protected override IEnumerable<C1Calendar.CalendarMonthSlotInfo> GetSlots()
        {
            return this.Calendar.GetMonthsSlots();
        }

        protected override FrameworkElement CreateContent(C1Calendar.CalendarMonthSlotInfo slot)
        {
            return this.Calendar.GetMonthSlot(slot.Year, slot.Month);
        }

        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarMonthSlotInfo slot)
        {
            // Setting IsEnabled here matters because containers are recycled, so a cell would
            // otherwise keep the enabled state of its earlier month.
            container.IsEnabled = slot.IsEnabled;
            Style style;
            if (!slot.IsEnabled)
            {
                style = this.Calendar.ActualDisabledMonthStyle;
            }
            else
            {
                style = this.Calendar.ActualMonthStyle;
            }

            // Unlike the days panel, a highlighted month gets the selection style layered over it
            // even when it is disabled.
            if (slot.IsHighlighted)
            {
                style = this.Calendar.ActualSelectionStyle.Cascade(style);
            }

            container.Style = style;
        }

        #endregion Overrides
    }
}
