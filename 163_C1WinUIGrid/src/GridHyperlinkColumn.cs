using System;
using System.Reflection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using C1.WinUI.Core;
using C1.DataCollection;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a column that displays values as <see cref="Uri"/> using <see cref="HyperlinkButton"/>.
    /// </summary>
    public class GridHyperlinkColumn : GridColumn
    {
        private string _contentBinding;
        private Func<object, object> _contentBindingFunction;

        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="GridHyperlinkColumn"/> class.
        /// </summary>
        public GridHyperlinkColumn()
        {
            // Hyperlink cells are shown as buttons and have no editor, so the column starts
            // read-only.
            IsReadOnly = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridHyperlinkColumn"/> class based on the specified <see cref="PropertyInfo"/>.
        /// </summary>
        /// <param name="property">
        /// A <see cref="PropertyInfo"/> instance representing the property to bind to hyperlink values.
        /// </param>
        public GridHyperlinkColumn(PropertyInfo property) : base(property)
        {
            IsReadOnly = true;
        }

        /// <summary>
        /// Gets or sets the string representing the property or path to bind to for the content of the hyperlink.
        /// </summary>
        public string ContentBinding
        {
            get
            {
                return _contentBinding;
            }
            set
            {
                _contentBinding = value;
                // The compiled accessor depends on the path, so it is dropped here and rebuilt
                // lazily on next use.
                InvalidateContentBindingFunction();
            }
        }

        #endregion Public Interface

        #region Implementation

        private void InvalidateContentBindingFunction()
        {
            _contentBindingFunction = null;
        }

        private void CacheContentBindingFunction()
        {
            if (_contentBindingFunction != null || ContentBinding == null)
                return;

            // With no data collection or item type, nothing is cached and the next call tries
            // again.
            var dataType = Grid.DataCollection?.GetItemType();
            if (dataType == null)
                return;

            _contentBindingFunction = ExpressionEx.CreateBindingFunction(dataType, ContentBinding);
        }

        private string GetContentString(object dataItem, object value)
        {
            CacheContentBindingFunction();
            if (_contentBindingFunction == null)
            {
                // Without a ContentBinding accessor the link text is the cell value itself, or
                // empty for null.
                return value?.ToString() ?? "";
            }
            var language = Grid.Language;
            return ValueConverter.ConvertBack(_contentBindingFunction(dataItem), typeof(string), null, language) as string;
        }

        ///<inheritdoc/>
        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    return typeof(HyperlinkButton);
                default:
                    return base.GetCellContentType(cellType, row);
            }
        }

        /// <summary>
        /// Creates an element for the cell based on a given content type.
        /// </summary>
        /// <param name="cellType">
        /// The type of cell.
        /// </param>
        /// <param name="cellContentType">
        /// An object kind or type that must be handled when creating the element.
        /// </param>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell.
        /// </param>
        /// <returns>
        /// The element to use.
        /// </returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    return new HyperlinkButton()
                    {
                        Margin = new Thickness(0),
                        Padding = new Thickness(0),
                    };
                default:
                    return base.CreateCellContent(cellType, cellContentType, row);
            }
        }

        /// <summary>
        /// Prepares the content element based on the specified cell type and associated data.
        /// </summary>
        /// <param name="cellContent">
        /// The content element to bind to.
        /// </param>
        /// <param name="cellType">
        /// The <see cref="GridCellType"/> that owns the element.
        /// </param>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell.
        /// </param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    var item = cellContent as HyperlinkButton;
                    var value = GetCellValue(cellType, row);
                    var language = Grid?.Language ?? "";
                    // A value that cannot be converted to a Uri leaves NavigateUri null, so the
                    // button shows its text but does not navigate.
                    item.NavigateUri = ValueConverter.ConvertBack(value, typeof(Uri), null, language) as System.Uri;
                    item.Content = GetContentString(row.DataItem, value);
                    item.SetMargin(Grid.CellPadding);
                    item.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
                    break;
                default:
                    base.BindCellContent(cellContent, cellType, row);
                    break;
            }
        }

        #endregion Implementation
    }
}
