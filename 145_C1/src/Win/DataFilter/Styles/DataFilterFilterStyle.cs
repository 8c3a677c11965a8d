using C1.Win.Themes;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Contains the data filter filter image display style information at various times.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseTextElementStyle" />
    public class DataFilterFilterStyle : BaseTextElementStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterFilterStyle"/> class.
        /// </summary>
        public DataFilterFilterStyle()
        {
        }
    }
}
