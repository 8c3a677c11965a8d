using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a column bound to a URL.
    /// </summary>
    public class GridHyperlinkColumn : GridColumn
    {
        private string? _contentBinding;
        /// <summary>
        /// Compiled accessor for ContentBinding, built lazily and cleared whenever the path
        /// changes.
        /// </summary>
        private Func<object, object?>? _contentBindingFunction;
        /// <summary>
        /// Creates new instance of <see cref="GridHyperlinkColumn"/>.
        /// </summary>
        public GridHyperlinkColumn() : base()
        {
            // Link cells are never edited inline.
            IsReadOnly = true;
        }

        /// <summary>
        /// Creates new instance of <see cref="GridHyperlinkColumn"/>.
        /// <param name="property">The property metadata to bind the column to.</param>
        /// </summary>
        public GridHyperlinkColumn(PropertyInfo property) : base(property)
        {
            IsReadOnly = true;
        }

        /// <summary>
        /// Gets or sets the path for generating the content of the hyperlinks in a column.
        /// If this property is not set, <see cref="GridColumn.Binding"/> is used for content instead.
        /// Property values are converted to strings using <see cref="GridColumn.ValueConverter"/>.
        /// </summary>
        [Parameter]
        public string? ContentBinding
        {
            get => _contentBinding;
            set
            {
                _contentBinding = value;
                InvalidateContentBindingFunction();
            }
        }

        private void InvalidateContentBindingFunction()
        {
            _contentBindingFunction = null;
        }

        private void CacheContentBindingFunction()
        {
            if (_contentBindingFunction != null)
                return;
            // When the item type is not known yet, nothing is cached and the next call tries
            // again.
            var itemType = Grid.DataCollection?.GetItemType();
            if (itemType == null)
                return;
            // Assumes ContentBinding is set; a null path reaches CreateBindingFunction unchecked.
            _contentBindingFunction = itemType.CreateBindingFunction(ContentBinding!);
        }
        private string? GetContentString(object dataItem, object? value)
        {
            CacheContentBindingFunction();
            if (_contentBindingFunction == null)
            {
                // With no binding function, the raw cell value supplies the text, and null becomes
                // an empty string.
                return value?.ToString() ?? "";
            }
            else
            {
                var culture = System.Globalization.CultureInfo.InvariantCulture;
                // Conversion always uses the invariant culture, whatever the page culture.
                return ValueConverter.ConvertBack(_contentBindingFunction(dataItem), typeof(string), null, culture) as string;
            }
        }

        /// <summary>
        /// Specifies the target name attribute of the hyperlink elements in the column.
        /// </summary>
        [Parameter]
        public string? TargetName { get; set; }

        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.Cell)
            {
                return (RenderTreeBuilder builder) =>
                {
                    builder.OpenElement(0, "a");

                    object? url = GetCellValue(cellType, row);
                    // The cell value itself becomes href; a null value omits the attribute.
                    builder.AddAttribute(1, "href", url);

                    if (!string.IsNullOrWhiteSpace(TargetName))
                    {
                        // A blank or whitespace TargetName leaves the default browser target.
                        builder.AddAttribute(2, "target", TargetName);
                    }

                    // The link text comes from ContentBinding through ValueConverter when set, and
                    // otherwise from the URL text. Null always renders as empty.
                    builder.AddContent(3, (string.IsNullOrWhiteSpace(ContentBinding) ? url?.ToString() : row.DataItem?.GetPropertyValue<string>(ContentBinding, ValueConverter)) ?? "");

                    builder.CloseElement();
                };
            }
            else
            {
                return base.GetCellContentRenderFragment(cellType, row);
            }
        }
    }
}
