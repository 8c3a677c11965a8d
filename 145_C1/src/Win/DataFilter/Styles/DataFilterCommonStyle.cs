using C1.Win.Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Contains style information common for all elements.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BasePropStyle" />
    public class DataFilterCommonStyle : BasePropStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterCommonStyle"/> class.
        /// </summary>
        public DataFilterCommonStyle()
        {
        }
    }
}
