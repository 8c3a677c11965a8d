#nullable disable
using Microsoft.AspNetCore.Components;
using System;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a filter control, which has a customized UI and user controlled expression.
    /// </summary>
    public abstract partial class CustomFilter : Filter
    {
        #region ctor

        /// <summary>
        /// Creates an instance of the <see cref="CustomFilter" />.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        public CustomFilter(string propertyName = "") : base(propertyName, false) { }
        #endregion ctor

        #region public
        /// <summary>
        /// Gets or sets the UI template of the filter.
        /// <para><see cref="CustomFilter" /> requires to override at least one of <see cref="Template" /> or <see cref="Filter.Expression" />.</para>
        /// </summary>
        [Parameter]
        public RenderFragment Template
        {
            // The Template and Expression values given here can be replaced by a derived class.
            get => _template;
            set => this.SetField(ref _template, value, nameof(Template));
        }

        private RenderFragment _template;

        /// <summary>
        /// Represents the filter expressions of a CustomFilter. 
        /// <para>Should be overridden in derived classes to provide custom expressions.</para>
        /// </summary>
        public abstract override C1.DataCollection.Expression Expression
        {
            get;
            set;
        }
        #endregion public

        /// <summary>
        /// Not called here; kept only so existing overrides still compile.
        /// </summary>
        [Obsolete("Override Expression property instead.")]
        protected virtual void SetExpression(C1.DataCollection.Expression expression)
        {
        }
    }
}
