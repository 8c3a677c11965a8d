#nullable disable
using C1.DataCollection;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a filter control with text box.
    /// </summary>
    public partial class TextFilter : ConditionalFilter
    {
        #region fields

        /// <summary>
        /// An empty string is the text editor's empty value; FetchValidExpressions treats it as no
        /// condition.
        /// </summary>
        internal override object DefaultValue { get => ""; }

        #endregion fields

        #region ctor

        /// <summary>
        /// Creates an instance of the TextFilter.
        /// </summary>
        public TextFilter() : base() { }

        #endregion ctor

        #region public

        /// <summary>
        /// New text conditions start as Contains, not Equals.
        /// </summary>
        internal override FilterOperation InitialFilterOperation { get => FilterOperation.Contains; }
        #endregion public
    }

}
