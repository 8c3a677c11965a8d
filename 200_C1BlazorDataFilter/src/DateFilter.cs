#nullable disable
using C1.DataCollection;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a filter control with calendar.
    /// </summary>
    public partial class DateFilter : ConditionalFilter
    {
        #region fields

        /// <summary>
        /// A null value means no date is chosen, and FetchValidExpressions skips null values.
        /// </summary>
        internal override object DefaultValue { get => null; }

        /// <summary>
        /// An empty format leaves the editor to its own default.
        /// </summary>
        private string _format = string.Empty;
        #endregion fields

        #region public
        /// <summary>
        /// Gets or sets the format of values in the editor.
        /// </summary>
        [Parameter]
        public string Format
        {
            get => _format;
            set => this.SetField(ref _format, value, nameof(Format));
        }
        #endregion public
    }
}
