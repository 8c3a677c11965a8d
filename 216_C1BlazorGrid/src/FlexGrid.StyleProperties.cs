using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a flexible, powerful, and customizable grid control that presents information in rows and columns.
    /// </summary>
    /// <remarks>
    /// The rows and columns are bound to items, fields, or properties of a list, and the grid displays one row 
    /// for each item, field, or property in the list; and one column for each aspect specified by the grid's 
    /// <see cref="C1GridControl.AutoGenerateColumns"/> property and <see cref="C1GridControl.Columns"/> collection 
    /// of <see cref="GridColumn"/> objects.
    /// </remarks>
    public partial class FlexGrid : C1GridControl
    {
#region Dependency Properties
        /// <summary>
        /// Every colour handler runs the same three steps in this order: freeze the new brush, drop
        /// the cached style that uses it, then refresh. Dropping the cache before Refresh lets the
        /// redraw rebuild the style from the new value; refreshing without it would redraw with the
        /// old cached style.
        /// </summary>
        private void OnRowHeaderBackgroundChanged()
        {
            FreezeBrush(RowHeaderBackground);
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of row headers.
        /// </summary>
        [Parameter]
        public C1Color RowHeaderForeground
        {
            // Values are held in the property store and read back through a cast to C1Color.
            get { return (C1Color)GetValue(RowHeaderForegroundProperty); }
            set { SetValue(RowHeaderForegroundProperty, value); }
        }

        private void OnRowHeaderForegroundChanged()
        {
            FreezeBrush(RowHeaderForeground);
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the size of the row header font.
        /// </summary>
        [Parameter]
        public C1StyleFontSize? RowHeaderFontSize
        {
            // The size is nullable, so null is a valid stored value here.
            get => (C1StyleFontSize?)GetValue(RowHeaderFontSizeProperty);
            set => SetValue(RowHeaderFontSizeProperty, value);
        }

        /// <summary>
        /// Gets or sets the row header font family.
        /// </summary>
        [Parameter]
        public string RowHeaderFontFamily
        {
            get => (string)GetValue(RowHeaderFontFamilyProperty);
            set => SetValue(RowHeaderFontFamilyProperty, value);
        }

        /// <summary>
        /// Gets or sets the row header font weight.
        /// </summary>
        [Parameter]
        public C1StyleFontWeight RowHeaderFontWeight
        {
            get => (C1StyleFontWeight)GetValue(RowHeaderFontWeightProperty);
            set => SetValue(RowHeaderFontWeightProperty, value);
        }

        /// <summary>
        /// Gets or sets the row header font style.
        /// </summary>
        [Parameter]
        public C1StyleFontStyle RowHeaderFontStyle
        {
            get => (C1StyleFontStyle)GetValue(RowHeaderFontStyleProperty);
            set => SetValue(RowHeaderFontStyleProperty, value);
        }

        /// <summary>
        /// Font values are not brushes, so nothing is frozen here. Only the cached row header style
        /// is dropped before the redraw.
        /// </summary>
        private void OnRowHeaderFontChanged()
        {
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of the top-left header cell.
        /// </summary>
        [Parameter]
        public C1Color TopLeftHeaderBackground
        {
            get => (C1Color)GetValue(TopLeftHeaderBackgroundProperty);
            set => SetValue(TopLeftHeaderBackgroundProperty, value);
        }

        /// <summary>
        /// Only the top-left header style is dropped. The row and column header styles stay cached.
        /// </summary>
        private void OnTopLeftHeaderBackgroundChanged()
        {
            FreezeBrush(TopLeftHeaderBackground);
            InvalidateTopLeftHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of alternating rows.
        /// </summary>
        [Parameter]
        public C1Color AlternatingRowBackground
        {
            get => (C1Color)GetValue(AlternatingRowBackgroundProperty);
            set => SetValue(AlternatingRowBackgroundProperty, value);
        }

        /// <summary>
        /// Alternating colours invalidate only the alternating row style, not the base row style.
        /// </summary>
        private void OnAlternatingRowBackgroundChanged()
        {
            FreezeBrush(AlternatingRowBackground);
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of alternating rows.
        /// </summary>
        [Parameter]
        public C1Color AlternatingRowForeground
        {
            get => (C1Color)GetValue(AlternatingRowForegroundProperty);
            set => SetValue(AlternatingRowForegroundProperty, value);
        }

        private void OnAlternatingRowForegroundChanged()
        {
            FreezeBrush(AlternatingRowForeground);
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of group rows.
        /// </summary>
        [Parameter]
        public C1Color GroupRowBackground
        {
            get => (C1Color)GetValue(GroupRowBackgroundProperty);
            set => SetValue(GroupRowBackgroundProperty, value);
        }

        /// <summary>
        /// Group row colours invalidate the group row style that GroupRowStyle also feeds.
        /// </summary>
        private void OnGroupRowBackgroundChanged()
        {
            FreezeBrush(GroupRowBackground);
            InvalidateGroupRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of group rows.
        /// </summary>
        [Parameter]
        public C1Color GroupRowForeground
        {
            get => (C1Color)GetValue(GroupRowForegroundProperty);
            set => SetValue(GroupRowForegroundProperty, value);
        }

        private void OnGroupRowForegroundChanged()
        {
            FreezeBrush(GroupRowForeground);
            InvalidateGroupRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of new rows.
        /// </summary>
        [Parameter]
        public C1Color NewRowBackground
        {
            get => (C1Color)GetValue(NewRowBackgroundProperty);
            set => SetValue(NewRowBackgroundProperty, value);
        }

        /// <summary>
        /// New row colours invalidate the new row style that NewRowStyle also feeds.
        /// </summary>
        private void OnNewRowBackgroundChanged()
        {
            FreezeBrush(NewRowBackground);
            InvalidateNewRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of new rows.
        /// </summary>
        [Parameter]
        public C1Color NewRowForeground
        {
            get => (C1Color)GetValue(NewRowForegroundProperty);
            set => SetValue(NewRowForegroundProperty, value);
        }

        private void OnNewRowForegroundChanged()
        {
            FreezeBrush(NewRowForeground);
            InvalidateNewRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of selected cells.
        /// </summary>
        [Parameter]
        public C1Color SelectionBackground
        {
            get => (C1Color)GetValue(SelectionBackgroundProperty);
            set => SetValue(SelectionBackgroundProperty, value);
        }

        /// <summary>
        /// A selection colour change also invalidates the current-cell style, so the current cell
        /// picks up the new selection colour. The cursor handlers below only invalidate the cursor
        /// style, so that dependency runs one way only.
        /// </summary>
        private void OnSelectionBackgroundChanged()
        {
            FreezeBrush(SelectionBackground);
            InvalidateSelectionStyle();
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of selected cells.
        /// </summary>
        [Parameter]
        public C1Color SelectionForeground
        {
            get => (C1Color)GetValue(SelectionForegroundProperty);
            set => SetValue(SelectionForegroundProperty, value);
        }

        /// <summary>
        /// Like the background handler, this invalidates both the selection and the cursor style.
        /// </summary>
        private void OnSelectionForegroundChanged()
        {
            FreezeBrush(SelectionForeground);
            InvalidateSelectionStyle();
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of the current cell.
        /// </summary>
        [Parameter]
        public C1Color CursorBackground
        {
            get => (C1Color)GetValue(CursorBackgroundProperty);
            set => SetValue(CursorBackgroundProperty, value);
        }

        /// <summary>
        /// Only the cursor style is rebuilt, because the current-cell colours don't feed the
        /// selection style.
        /// </summary>
        private void OnCursorBackgroundChanged()
        {
            FreezeBrush(CursorBackground);
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of the current cell.
        /// </summary>
        [Parameter]
        public C1Color CursorForeground
        {
            get => (C1Color)GetValue(CursorForegroundProperty);
            set => SetValue(CursorForegroundProperty, value);
        }

        private void OnCursorForegroundChanged()
        {
            FreezeBrush(CursorForeground);
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of selected row headers.
        /// </summary>
        [Parameter]
        public C1Color RowHeaderSelectedBackground
        {
            get => (C1Color)GetValue(RowHeaderSelectedBackgroundProperty);
            set => SetValue(RowHeaderSelectedBackgroundProperty, value);
        }

        /// <summary>
        /// Background and foreground of selected row headers both invalidate the same selected row
        /// header style.
        /// </summary>
        private void OnRowHeaderSelectedBackgroundChanged()
        {
            FreezeBrush(RowHeaderSelectedBackground);
            InvalidateRowHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background of selected column headers.
        /// </summary>
        [Parameter]
        public C1Color ColumnHeaderSelectedBackground
        {
            get => (C1Color)GetValue(ColumnHeaderSelectedBackgroundProperty);
            set => SetValue(ColumnHeaderSelectedBackgroundProperty, value);
        }

        /// <summary>
        /// Selected column header colours share one cached style, the same way the selected row
        /// header colours do.
        /// </summary>
        private void OnColumnHeaderSelectedBackgroundChanged()
        {
            FreezeBrush(ColumnHeaderSelectedBackground);
            InvalidateColumnHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of selected row headers.
        /// </summary>
        [Parameter]
        public C1Color RowHeaderSelectedForeground
        {
            get => (C1Color)GetValue(RowHeaderSelectedForegroundProperty);
            set => SetValue(RowHeaderSelectedForegroundProperty, value);
        }

        private void OnRowHeaderSelectedForegroundChanged()
        {
            FreezeBrush(RowHeaderSelectedForeground);
            InvalidateRowHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the foreground of selected column headers.
        /// </summary>
        [Parameter]
        public C1Color ColumnHeaderSelectedForeground
        {
            get => (C1Color)GetValue(ColumnHeaderSelectedForegroundProperty);
            set => SetValue(ColumnHeaderSelectedForegroundProperty, value);
        }

        private void OnColumnHeaderSelectedForegroundChanged()
        {
            FreezeBrush(ColumnHeaderSelectedForeground);
            InvalidateColumnHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the style of rows.
        /// </summary>
        [Parameter]
        public C1Style RowStyle
        {
            get => (C1Style)GetValue(RowStyleProperty);
            set => SetValue(RowStyleProperty, value);
        }

        /// <summary>
        /// Row style changes only drop the cached row style. Unlike the colour handlers, they
        /// freeze no brush.
        /// </summary>
        private void OnRowStyleChanged()
        {
            InvalidateRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the style of alternating rows.
        /// </summary>
        [Parameter]
        public C1Style AlternatingRowStyle
        {
            get => (C1Style)GetValue(AlternatingRowStyleProperty);
            set => SetValue(AlternatingRowStyleProperty, value);
        }

        /// <summary>
        /// Both this and the alternating colour handlers invalidate the same alternating row style.
        /// The colours and the style object therefore feed one cached result.
        /// </summary>
        private void OnAlternatingRowStyleChanged()
        {
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the style of group rows.
        /// </summary>
        [Parameter]
        public C1Style GroupRowStyle
        {
            get => (C1Style)GetValue(GroupRowStyleProperty);
            set => SetValue(GroupRowStyleProperty, value);
        }

        /// <summary>
        /// This shares the group row style cache with the group row colour handlers.
        /// </summary>
        private void OnGroupRowStyleChanged()
        {
            InvalidateGroupRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the style of new rows.
        /// </summary>
        [Parameter]
        public C1Style NewRowStyle
        {
            get => (C1Style)GetValue(NewRowStyleProperty);
            set => SetValue(NewRowStyleProperty, value);
        }

        /// <summary>
        /// This shares the new row style cache with the new row colour handlers.
        /// </summary>
        private void OnNewRowStyleChanged()
        {
            InvalidateNewRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the size of the group row font.
        /// </summary>
        [Parameter]
        public C1StyleFontSize? GroupRowFontSize
        {
            // This is nullable like the row header font size, so null passes through the cast.
            get => (C1StyleFontSize?)GetValue(GroupRowFontSizeProperty);
            set => SetValue(GroupRowFontSizeProperty, value);
        }

        /// <summary>
        /// Gets or sets the group row font family.
        /// </summary>
        [Parameter]
        public string GroupRowFontFamily
        {
            get => (string)GetValue(GroupRowFontFamilyProperty);
            set => SetValue(GroupRowFontFamilyProperty, value);
        }

        /// <summary>
        /// Gets or sets the group row font weight.
        /// </summary>
        [Parameter]
        public C1StyleFontWeight GroupRowFontWeight
        {
            get => (C1StyleFontWeight)GetValue(GroupRowFontWeightProperty);
            set => SetValue(GroupRowFontWeightProperty, value);
        }

        /// <summary>
        /// Gets or sets the group row font style.
        /// </summary>
        [Parameter]
        public C1StyleFontStyle GroupRowFontStyle
        {
            get => (C1StyleFontStyle)GetValue(GroupRowFontStyleProperty);
            set => SetValue(GroupRowFontStyleProperty, value);
        }

        /// <summary>
        /// Gets or sets the default height of group rows.
        /// </summary>
        [Parameter]
        public GridLength DefaultGroupRowHeight
        {
            get => (GridLength)GetValue(DefaultGroupRowHeightProperty);
            set => SetValue(DefaultGroupRowHeightProperty, value);
        }

        /// <summary>
        /// The requested height is copied as-is into the actual default height, so any later change
        /// to ActualDefaultGroupRowHeight is overwritten on the next change of this property.
        /// Refresh then lays the rows out again.
        /// </summary>
        private void OnDefaultGroupRowHeightChanged()
        {
            ActualDefaultGroupRowHeight = DefaultGroupRowHeight;
            Refresh();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the outline bar is enabled for group columns.
        /// </summary>
        [Parameter]
        public bool ShowOutlineBar
        {
            get => (bool)GetValue(ShowOutlineBarProperty);
            set => SetValue(ShowOutlineBarProperty, value);
        }

        /// <summary>
        /// Gets or sets the position of the group rows.
        /// </summary>
        [Parameter]
        public GridGroupRowPosition GroupRowPosition
        {
            get => (GridGroupRowPosition)GetValue(GroupRowPositionProperty);
            set => SetValue(GroupRowPositionProperty, value);
        }

        /// <summary>
        /// Only the row collection is told to move its group rows. No Refresh is called here, so
        /// any redraw comes from that update.
        /// </summary>
        private void OnGroupRowPositionChanged()
        {
            _rows.UpdateGroupRowPosition();
        }

        /// <summary>
        /// Gets or sets the new row position.
        /// </summary>
        [Parameter]
        public GridNewRowPosition NewRowPosition
        {
            get => (GridNewRowPosition)GetValue(NewRowPositionProperty);
            set => SetValue(NewRowPositionProperty, value);
        }

        /// <summary>
        /// A position change is handled as a change of new row visibility on the row collection.
        /// This handler does not call Refresh itself.
        /// </summary>
        private void OnNewRowPositionChanged()
        {
            _rows.UpdateNewRowVisibility();
        }

        /// <summary>
        /// Gets or sets the text that is used as new row placeholder.
        /// </summary>
        [Parameter]
        public string NewRowPlaceholder
        {
            get => (string)GetValue(NewRowPlaceholderProperty);
            set => SetValue(NewRowPlaceholderProperty, value);
        }

        /// <summary>
        /// The text is pushed straight onto the new row. No style is invalidated and no Refresh is
        /// called.
        /// </summary>
        private void OnNewRowPlaceholderChanged()
        {
            NewRow.Placeholder = NewRowPlaceholder;
        }

        /// <summary>
        /// The template for the ascending sort icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> SortAscendingIconTemplate
        {
            // Each icon template is a RenderFragment that receives a C1Style to render with.
            get => (RenderFragment<C1Style>)GetValue(SortAscendingIconTemplateProperty);
            set => SetValue(SortAscendingIconTemplateProperty, value);
        }

        /// <summary>
        /// The template for the descending sort icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> SortDescendingIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(SortDescendingIconTemplateProperty);
            set => SetValue(SortDescendingIconTemplateProperty, value);
        }

        /// <summary>
        /// The template for the indeterminate sort icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> SortIndeterminateIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(SortIndeterminateIconTemplateProperty);
            set => SetValue(SortIndeterminateIconTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the position of sort icons in column headers.
        /// </summary>
        [Parameter]
        public GridSortIconPosition SortIconPosition
        {
            get => (GridSortIconPosition)GetValue(SortIconPositionProperty);
            set => SetValue(SortIconPositionProperty, value);
        }

        /// <summary>
        /// The template for the group expanded icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> GroupExpandedIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(GroupExpandedIconTemplateProperty);
            set => SetValue(GroupExpandedIconTemplateProperty, value);
        }

        /// <summary>
        /// The template for the group collapsed icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> GroupCollapsedIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(GroupCollapsedIconTemplateProperty);
            set => SetValue(GroupCollapsedIconTemplateProperty, value);
        }

        /// <summary>
        /// The template for the editing mode icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> EditIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(EditIconTemplateProperty);
            set => SetValue(EditIconTemplateProperty, value);
        }

        /// <summary>
        /// The template for the new row mode icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> NewRowIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(NewRowIconTemplateProperty);
            set => SetValue(NewRowIconTemplateProperty, value);
        }

        /// <summary>
        /// The template for the filter icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> FilterIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(FilterIconTemplateProperty);
            set => SetValue(FilterIconTemplateProperty, value);
        }

        /// <summary>
        /// The template for the column options icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> ColumnOptionsIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(ColumnOptionsIconTemplateProperty);
            set => SetValue(ColumnOptionsIconTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether selection menu is shown when it is available.
        /// </summary>
        [Parameter]
        public bool ShowSelectionMenu
        {
            get => (bool)GetValue(ShowSelectionMenuProperty);
            set => SetValue(ShowSelectionMenuProperty, value);
        }

#endregion Dependency Properties

#region Methods
        /// <summary>
        /// This returns the cached field, not a font built from the four column header font
        /// properties.
        /// </summary>
        internal C1Font GetColumnHeaderFont()
        {
            return _columnHeaderFont;
        }

        /// <summary>
        /// The font is split into four separate property sets, so a non-null font is required. Each
        /// set can run its own change handling, so one call may invalidate and refresh up to four
        /// times.
        /// </summary>
        internal void SetColumnHeaderFont(C1Font font)
        {
            ColumnHeaderFontSize = font.NativeFontSize;
            ColumnHeaderFontFamily = font.FontFamily;
            ColumnHeaderFontWeight = font.FontWeight;
            ColumnHeaderFontStyle = font.FontStyle;
        }

        /// <summary>
        /// Like the column header getter, this returns the cached field and does not read the row
        /// header font properties.
        /// </summary>
        internal C1Font GetRowHeaderFont()
        {
            return _rowHeaderFont;
        }

        /// <summary>
        /// The row header font must be non-null. Each of the four assignments goes through SetValue
        /// separately, so observers see the font change one part at a time.
        /// </summary>
        internal void SetRowHeaderFont(C1Font font)
        {
            RowHeaderFontSize = font.NativeFontSize;
            RowHeaderFontFamily = font.FontFamily;
            RowHeaderFontWeight = font.FontWeight;
            RowHeaderFontStyle = font.FontStyle;
        }

        /// <summary>
        /// This returns the cached group row font field.
        /// </summary>
        internal C1Font GetGroupRowFont()
        {
            return _groupRowFont;
        }

        /// <summary>
        /// This copies the parts of the font into the four group row font properties in turn. It
        /// needs a non-null font.
        /// </summary>
        internal void SetGroupRowFont(C1Font font)
        {
            GroupRowFontSize = font.NativeFontSize;
            GroupRowFontFamily = font.FontFamily;
            GroupRowFontWeight = font.FontWeight;
            GroupRowFontStyle = font.FontStyle;
        }
#endregion Methods
    }
}
