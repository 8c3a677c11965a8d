/*
 * Shows the years of the decade view in a grid of four columns and three rows. Refresh takes the
 * year slots from the calendar, builds each cell from its year and from whether it lies outside
 * the decade, and then enables and styles each container. Years outside the decade get the
 * adjacent look.
 */
#region using

using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using BELVIVAN.Core;
using System.Windows.Media.Animation;
using C1.ScheduleCore;
using C1.CodeGeneration;

#endregion

namespace BELVIVAN.Calendar
{
    /// <summary>Represents the years panel.</summary>
    public class CalendarYearsPanel : CalendarSlotsPanel<C1Calendar.CalendarYearSlotInfo>
    {
        #region ctor

        /// <summary>
        /// Creates an instance of the <see cref="CalendarYearsPanel"/> class.
        /// </summary>
        public CalendarYearsPanel()
        {
            this.Initialize();
        }

        #region Internal Methods

        private void Initialize()
        {
            // Four columns by three rows give twelve cells, so a decade's ten years leave room for
            // the years on either side.
            this.Columns = 4;
            this.Rows = 3;
        }

        #endregion

        #endregion

        #region Overrides

        protected override IEnumerable<C1Calendar.CalendarYearSlotInfo> GetSlots()
        {
            return this.Calendar.GetYearSlots();
        }

        protected override FrameworkElement CreateContent(C1Calendar.CalendarYearSlotInfo slot)
        {
            // The second argument is true exactly when the year lies outside the decade.
            return this.Calendar.GetYearSlot(slot.Year, !slot.IsInDecade);
        }

        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarYearSlotInfo slot)
        {
            container.IsEnabled = slot.IsEnabled;
            Style style;
            // Precedence is outside the decade, then disabled, then normal. For example, a
            // disabled year outside the decade gets the adjacent style and not the disabled one.
            if (!slot.IsInDecade)
            {
                style = this.Calendar.ActualAdjacentYearStyle;
            }
            else if (!slot.IsEnabled)
            {
                style = this.Calendar.ActualDisabledYearStyle;
            }
            else
            {
                style = this.Calendar.ActualYearStyle;
            }

            // The selection style is layered over whichever style was chosen, including the
            // adjacent and disabled ones.
            if (slot.IsHighlighted)
            {
                style = this.Calendar.ActualSelectionStyle.Cascade(style);
            }

            container.Style = style;
        }
        #endregion Overrides
    }
}
