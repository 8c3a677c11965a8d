using C1.Win.Themes;
using C1.Win.DataFilter.Localization;
using System.ComponentModel;
using C1.Framework;
using C1.Win.DataFilter.Design.TypeConverters;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Contains header display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseTextElementStyle" />
    public class DataFilterHeaderStyle : BaseTextElementStyle
    {
        /// <summary>
        /// False has to match the value in ResetWordWrap, otherwise a new header style would count
        /// as non-default and be serialized.
        /// </summary>
        internal DataFilterHeaderStyle()
        {
            WordWrap = false;
        }
        /// <summary>
        /// Gets or sets whether the text should be wrapped when it reaches the border of the column.
        /// </summary>
        /// <value>
        /// Whether text in the cell should be wrapped.
        /// </value>
        [C1Description("Style.WordWrap", "Gets or sets whether text should be allowed to wrap."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool WordWrap
        {
            get { return (bool)GetProperty("WordWrap"); }
            set { SetProperty(value, "WordWrap"); }
        }
        /// <summary>
        /// Indicates whether WordWrap should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeWordWrap()
        {
            // Returns false once the value is back to false, whether it was set or reset.
            return !IsDefaultProperty("WordWrap");
        }
        /// <summary>
        /// Reset WordWrap to default value.
        /// </summary>
        protected void ResetWordWrap()
        {
            // Uses the same false default as the constructor.
            ResetProperty("WordWrap", false);
        }
    }
}
