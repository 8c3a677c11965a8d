namespace BELVIVAN.Ssrs
{
    /// <summary>
    /// This class contains position of an item.
    /// </summary>
    public class ReportPosition
    {
        /// <summary>
        /// Immutable once constructed. Equality is by reference, because Equals is not overridden.
        /// </summary>
        private string _reportItemID;
        private int _pageIndex;
        public ReportPosition(string reportItemID, int pageIndex)
        {
            _reportItemID = reportItemID;
            // Not checked. Callers should pass a 0-based page index.
            _pageIndex = pageIndex;
        }
        /// <summary>
        /// ID of the report item.
        /// </summary>
        public string ReportItemID
        {
            get
            {
                return _reportItemID;
            }
        }
        /// <summary>
        /// 0-based index of a page where the item is located.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
        }
    }
}
