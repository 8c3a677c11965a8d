/*
 * Fetches the named template parts whenever a template is applied and then runs InitializeUI on
 * them. On a re-template, FinalizeUI first detaches handlers from the old parts, and then the
 * fields are overwritten. A part that is missing, or of another type, becomes null through the as
 * casts.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

using CalendarDaysPanel = BELVIVAN.Calendar.CalendarDaysPanel;
using CalendarDaysOfWeekPanel = BELVIVAN.Calendar.CalendarDaysOfWeekPanel;
using CalendarMonthsPanel = BELVIVAN.Calendar.CalendarMonthsPanel;
using CalendarHeadersPanel = BELVIVAN.Calendar.CalendarHeadersPanel;
using CalendarYearsPanel = BELVIVAN.Calendar.CalendarYearsPanel;

namespace BELVIVAN.Calendar
{
    partial class C1Calendar
    {
        /// <summary>
        /// These fields stay null until a template is applied. Refresh and most property-change
        /// handlers check them for null, so property changes made earlier do not throw.
        /// </summary>
        private CalendarHeadersPanel _elementHeadersPanel;
        private CalendarDaysPanel _elementDaysPanel;
        private CalendarMonthsPanel _elementMonthsPanel;
        private CalendarDaysOfWeekPanel _elementDaysOfWeekPanel;
        private CalendarYearsPanel _elementYearsPanel;
        private C1Button _elementNextButton;
        private C1Button _elementPrevButton;
        private FrameworkElement _elementHeaderView;
        private FrameworkElement _elementDaysView;
        private FrameworkElement _elementDaysOfWeekView;
        private FrameworkElement _elementMonthView;
        private FrameworkElement _elementYearView;
        private FrameworkElement _elementDecadeView;

        /// <summary>
        /// Builds the visual tree of the control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Handlers must come off the previous parts before the fields are replaced, otherwise
            // the old buttons and helpers would still call into this control.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();
            // Set before InitializeUI so that a later Dispose or re-template knows there are
            // handlers to remove.
            IsUIInitialized = true;

            _elementHeadersPanel = GetTemplateChild("HeadersPanel") as CalendarHeadersPanel;
            _elementDaysPanel = GetTemplateChild("DaysPanel") as CalendarDaysPanel;
            _elementMonthsPanel = GetTemplateChild("MonthsPanel") as CalendarMonthsPanel;
            _elementDaysOfWeekPanel = GetTemplateChild("DaysOfWeekPanel") as CalendarDaysOfWeekPanel;
            _elementYearsPanel = GetTemplateChild("YearsPanel") as CalendarYearsPanel;
            _elementNextButton = GetTemplateChild("NextButton") as C1Button;
            _elementPrevButton = GetTemplateChild("PrevButton") as C1Button;
            _elementHeaderView = GetTemplateChild("HeaderView") as FrameworkElement;
            _elementDaysView = GetTemplateChild("DaysView") as FrameworkElement;
            _elementDaysOfWeekView = GetTemplateChild("DaysOfWeekView") as FrameworkElement;
            _elementMonthView = GetTemplateChild("MonthView") as FrameworkElement;
            _elementYearView = GetTemplateChild("YearView") as FrameworkElement;
            _elementDecadeView = GetTemplateChild("DecadeView") as FrameworkElement;

            // Must follow the lookups, because InitializeUI configures these fields and ends with
            // the first real Refresh.
            InitializeUI();
        }
    }
}
