// PageInfo (in no part), written from its caller: C1FlexReport.AvailableHeight (126's C1FlexReport.GenerateAndLoad.cs) answers
// CURRENT_PAGE_NOT_AVAILABLE while the report is not generating, when there is no current page to measure.
namespace C1.Win.FlexReport
{
    internal static class PageInfo
    {
        /// <summary>
        /// The available height outside generation: a negative height, which no page can have.
        /// </summary>
        public const double CURRENT_PAGE_NOT_AVAILABLE = -1;
    }
}
