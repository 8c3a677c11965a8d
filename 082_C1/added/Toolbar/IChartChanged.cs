namespace C1.Win.Chart.Toolbar.Common
{
    /// <summary>
    /// Implemented by toolbar and ribbon items that show settings of a chart: called when the chart
    /// they are attached to is set or changed, so the item can rebuild what it shows.
    /// </summary>
    public interface IChartChanged
    {
        /// <summary>
        /// Called when the attached chart was set or changed.
        /// </summary>
        void OnChartChanged();
    }
}
