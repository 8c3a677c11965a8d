/*
 * Shows the calendar's header as one cell that fills the whole panel. Refresh takes the header
 * slots from the calendar's GetHeaders. It builds their content from each slot's date and the
 * current view mode, and gives every container the header style.
 */
#region Using

using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using BELVIVAN.Core;
using System.Windows.Media.Animation;
using C1.ScheduleCore;
using C1.CodeGeneration;
#endregion

namespace BELVIVAN.Calendar
{
    /// <summary>Represents the headers panel for the calendar.</summary>
    public class CalendarHeadersPanel : CalendarSlotsPanel<C1Calendar.CalendarHeaderSlotInfo>
    {
        #region ctor

        /// <summary>Creates a new instance of <see cref="CalendarHeadersPanel"/> class.</summary>
        public CalendarHeadersPanel()
        {
            this.Initialize();
        }

        #region Internal Methods

        private void Initialize()
        {
            // With a one-by-one grid, the header slot at row 0, column 0 takes the full width and
            // height.
            this.Rows = 1;
            this.Columns = 1;
        }

        #endregion

        #endregion

        #region Overrides

        protected override IEnumerable<C1Calendar.CalendarHeaderSlotInfo> GetSlots()
        {
            return this.Calendar.GetHeaders();
        }

        protected override CalendarSlotPresenter CreateContainer()
        {
            // Adds a 4-pixel padding on all sides to each new header container. Recycled
            // containers keep the padding they were created with.
            var container = base.CreateContainer();
            container.Padding = new Thickness(4);
            return container;
        }

        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarHeaderSlotInfo slot)
        {
            container.Style = this.Calendar.ActualHeaderStyle;
        }

        protected override FrameworkElement CreateContent(C1Calendar.CalendarHeaderSlotInfo slot)
        {
            // The header content depends on both the date and ViewMode. It is rebuilt on each
            // Refresh unless keepSlotContent is set and the slot matches.
            return this.Calendar.GetHeaderSlot(slot.Date, this.Calendar.ViewMode);
        }
        #endregion Overrides
    }
}
