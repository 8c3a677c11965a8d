namespace C1.Win.DataFilter.Design.Server
{
    /// <summary>
    /// The designer calls GenerateFilters(forced) of the data filter; the control of the build (145) has only
    /// the forced GenerateFilters().
    /// </summary>
    internal static class DataFilterExtensions
    {
        /// <summary>
        /// Generates the filters from the data source, replacing the generated ones; unforced only when the
        /// control generates them itself (AutoGenerateFilters, outside the designer).
        /// </summary>
        internal static void GenerateFilters(this C1DataFilter dataFilter, bool forced)
        {
            if (forced || (dataFilter.AutoGenerateFilters && !(dataFilter.Site?.DesignMode ?? false)))
                dataFilter.GenerateFilters();
        }
    }
}
