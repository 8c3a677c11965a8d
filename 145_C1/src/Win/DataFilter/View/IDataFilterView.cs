using System;
using C1.DataFilter;
using C1.Win.Themes;

namespace C1.Win.DataFilter.View
{
    /// <summary>
    /// The view is linked through SetPresenter. Filters are added, removed and moved by integer
    /// position, and layout, header and styling are set through the methods below.
    /// </summary>
    internal interface IDataFilterView
    {
        /// <summary>
        /// Gets or sets whether to show filter header.
        /// </summary>
        bool ShowHeader { get; set; }

        void SetAutoWidthMode(AutoWidthMode autoWidthMode);

        void SetClearFilterButtonsVisible(bool visible);

        void SetPresenter(DataFilterPresenter presenter);

        void AddFilter(Filter filter, int position);

        void RemoveFilter(int index);

        void MoveFilter(int oldIndex, int newIndex);

        void ResetFilters();

        void SetHeaderText(string text);

        void ApplyStyle(BaseThemeProvider provider, bool theme);

        /// <summary>
        /// Occurs when the tool tip is required but before the related filter renders it. 
        /// This event provides the chance to change the tooltip's direction.
        /// </summary>
        event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;
    }
}
