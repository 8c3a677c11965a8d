/*
 * Fills the month view with day cells in a seven-by-six grid. On each Refresh the base panel
 * reuses the container whose Slot equals an incoming slot, or else takes a spare or new one. It
 * then sets that container's content and calls PrepareContainer here. PrepareContainer decides
 * whether the cell is shown, whether it is enabled and which style it gets.
 */
#region Using

using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using BELVIVAN.Core;
using C1.ScheduleCore;
using C1.CodeGeneration;

#endregion

namespace BELVIVAN.Calendar
{
    /// <summary>Represents the days panel.</summary>
    public class CalendarDaysPanel : CalendarSlotsPanel<C1Calendar.CalendarDaySlotInfo>
    {
        #region ctor

        /// <summary>Creates an instance of the <see cref="CalendarDaysPanel"/> class.</summary>
        public CalendarDaysPanel()
        {
            this.Initialize();
        }

        #region Internal Methods

        private void Initialize()
        {
            // Six rows of seven give 42 cells. Without layout rounding, a 700 by 300 area gives
            // cells of 100 by 50.
            this.Columns = 7;
            this.Rows = 6;
        }

        #endregion

        #endregion

        #region Overrides

        protected override IEnumerable<C1Calendar.CalendarDaySlotInfo> GetSlots()
        {
            return this.Calendar.GetDaysSlots(false);
        }

        protected override FrameworkElement CreateContent(C1Calendar.CalendarDaySlotInfo slot)
        {
            return this.Calendar.GetDaySlot(slot.Date, slot.IsAdjacent);
        }

        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDaySlotInfo slot)
        {
            container.IsEnabled = slot.IsEnabled;
            // An adjacent day is hidden when the calendar turns adjacent days off or the slot's
            // own _showAdjacent is false. Visibility only changes when the content is a TextBlock.
            if (slot.IsAdjacent && (!this.Calendar.ShowAdjacentDay || !slot._showAdjacent))
            {
                if (container.Content is TextBlock tb)
                {
                    tb.SetVisible(false);
                    container.SetVisible(false);
                }
            }
            else
            {
                // This branch shows the cell again. It is needed because a recycled container may
                // still be hidden from the slot it showed before.
                if (container.Content is TextBlock tb)
                {
                    tb.SetVisible(true);
                    container.SetVisible(true);
                }
            }

            // Precedence is adjacent, then disabled, then today, then normal. For example, an
            // adjacent day that is also disabled gets the adjacent style.
            Style style;
            if (slot.IsAdjacent)
            {
                style = this.Calendar.ActualAdjacentStyle;
            }
            else if (!slot.IsEnabled)
            {
                style = this.Calendar.ActualDisabledStyle;
            }
            else if (slot.IsToday)
            {
                style = this.Calendar.ActualTodayStyle;
            }
            else
            {
                style = this.Calendar.ActualDayStyle;
            }

            // A selected day that is disabled keeps its base style. Only enabled selected days get
            // the selection style layered over it.
            if (slot.IsSelected && slot.IsEnabled)
            {
                style = this.Calendar.ActualSelectionStyle.Cascade(style);
            }

            container.Style = style;
        }
        #endregion Overrides
    }
}
