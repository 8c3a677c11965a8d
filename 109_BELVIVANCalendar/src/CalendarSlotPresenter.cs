/*
 * A bordered container for one calendar slot. The owning panel sets its Slot, Content and Style,
 * and during Refresh it matches a container to a slot through that Slot's Equals.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using C1.CodeGeneration;
using C1.ScheduleCore;

namespace BELVIVAN.Calendar
{
    /// <summary>Represents a calendar slot presenter.</summary>
    [C1Control(CheckLicense = false)]
    public partial class CalendarSlotPresenter : C1Border
    {
        #region fields

        // The model representing the Slot of the CalendarPanel
        internal C1Calendar.CalendarSlotInfo Slot { get; set; }
        #endregion

        #region ctor

        static CalendarSlotPresenter()
        {
            // Points the default style key at this type, so a theme style aimed at
            // CalendarSlotPresenter applies to it.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CalendarSlotPresenter), new FrameworkPropertyMetadata(typeof(CalendarSlotPresenter)));
        }

        private void InitializeModel()
        {
        }

        #endregion
    }
}
