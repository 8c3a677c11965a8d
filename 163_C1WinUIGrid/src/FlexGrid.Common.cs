using C1.WinUI.Core;
using C1.WinUI.Input;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using Windows.UI;
using Windows.UI.Core;
using Windows.Graphics;
using Windows.System;
using Windows.Foundation;
using Windows.UI.Text;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a control that displays data in a grid.
    /// </summary>
    public partial class FlexGrid : C1GridControl
    {
        /// <summary>
        /// The <see cref="Style"/> used to format column header cells.
        /// </summary>
        public Style ColumnHeaderStyle
        {
            get { return (Style)GetValue(ColumnHeaderStyleProperty); }
            set { SetValue(ColumnHeaderStyleProperty, value); }
        }
        /// <summary>
        /// Drops the cached column header style so Refresh rebuilds it from the new Style.
        /// </summary>
        private void OnColumnHeaderStyleChanged()
        {
            InvalidateColumnHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Style"/> used to format row header cells.
        /// </summary>
        public Style RowHeaderStyle
        {
            get { return (Style)GetValue(RowHeaderStyleProperty); }
            set { SetValue(RowHeaderStyleProperty, value); }
        }
        /// <summary>
        /// Drops the cached row header style, then redraws.
        /// </summary>
        private void OnRowHeaderStyleChanged()
        {
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Style"/> used to format top left header cells.
        /// </summary>
        public Style TopLeftHeaderStyle
        {
            get { return (Style)GetValue(TopLeftHeaderStyleProperty); }
            set { SetValue(TopLeftHeaderStyleProperty, value); }
        }
        /// <summary>
        /// Drops the cached top left header style, then redraws.
        /// </summary>
        private void OnTopLeftHeaderStyleChanged()
        {
            InvalidateTopLeftHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Style"/> used to format a selected <see cref="FlexGrid"/> column header cells.
        /// </summary>
        public Style ColumnHeaderSelectedStyle
        {
            get { return (Style)GetValue(ColumnHeaderSelectedStyleProperty); }
            set { SetValue(ColumnHeaderSelectedStyleProperty, value); }
        }
        /// <summary>
        /// The selected header style change invalidates the general column header cache, not
        /// InvalidateColumnHeaderSelectedStyle, which the selected header brush handlers use.
        /// </summary>
        private void OnColumnHeaderSelectedStyleChanged()
        {
            InvalidateColumnHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Style"/> used to format a selected <see cref="FlexGrid"/> row header cells.
        /// </summary>
        public Style RowHeaderSelectedStyle
        {
            get { return (Style)GetValue(RowHeaderSelectedStyleProperty); }
            set { SetValue(RowHeaderSelectedStyleProperty, value); }
        }
        /// <summary>
        /// Invalidates the general row header cache, the same one RowHeaderStyle uses.
        /// </summary>
        private void OnRowHeaderSelectedStyleChanged()
        {
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// A <see cref="GridAllowMerging"/> value that determines which cells in the <see cref="FlexGrid"/> allow merging.
        /// </summary>
        public GridAllowMerging AllowMerging
        {
            get { return (GridAllowMerging)GetValue(AllowMergingProperty); }
            set { SetValue(AllowMergingProperty, value); }
        }
        /// <summary>
        /// Writes the new value through ActualAllowMerging. Rendering is assumed to read that
        /// property, so the dependency property and its Actual copy have to be kept in step here.
        /// </summary>
        private void OnAllowMergingChanged()
        {
            ActualAllowMerging = AllowMerging;
            Refresh();
        }

        /// <summary>
        /// A <see cref="GridAutoSizeMode"/> value that determines how the grid handles column and row auto-sizing.
        /// </summary>
        public GridAutoSizeMode AutoSizeMode
        {
            get { return (GridAutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }
        /// <summary>
        /// Updates the Actual copy only and does not call Refresh, so the new mode takes effect the
        /// next time sizing runs.
        /// </summary>
        private void OnAutoSizeModeChanged()
        {
            ActualAutoSizeMode = AutoSizeMode;
        }

        /// <summary>
        /// An integer that specifies the number of fixed (non-scrolling) rows.
        /// </summary>
        public int FrozenRows
        {
            // The cast to int needs a non-null int default. Range checks, if any, are not made in
            // this getter.
            get { return (int)GetValue(FrozenRowsProperty); }
            set { SetValue(FrozenRowsProperty, value); }
        }
        /// <summary>
        /// Frozen row handling is handed to the adapter. No Refresh is called here, so any redraw
        /// is left to the adapter.
        /// </summary>
        private void OnFrozenRowsChanged()
        {
            base.Adapter.OnFrozenRowsChanged();
        }

        /// <summary>
        /// An integer that specifies the number of fixed (non-scrolling) columns.
        /// </summary>
        public int FrozenColumns
        {
            get { return (int)GetValue(FrozenColumnsProperty); }
            set { SetValue(FrozenColumnsProperty, value); }
        }
        /// <summary>
        /// Handed to the adapter, like FrozenRows, with no Refresh here.
        /// </summary>
        private void OnFrozenColumnsChanged()
        {
            base.Adapter.OnFrozenColumnsChanged();
        }

        /// <summary>
        /// A <see cref="GridColumnOptionsMenuVisibility"/> determine the visibility of options menu in the column header.
        /// </summary>
        public GridColumnOptionsMenuVisibility? ColumnOptionsMenuVisibility
        {
            // Read as a nullable enum. Null is a valid value here and means no explicit visibility
            // is set on the grid.
            get { return (GridColumnOptionsMenuVisibility?)GetValue(ColumnOptionsMenuVisibilityProperty); }
            set { SetValue(ColumnOptionsMenuVisibilityProperty, value); }
        }
        /// <summary>
        /// A null value is allowed. Only the column header cells are refreshed, because the options
        /// menu appears only there.
        /// </summary>
        private void OnColumnOptionsMenuVisibilityChanged()
        {
            Refresh(GridCellType.ColumnHeader, null);
        }

        /// <summary>
        /// <see cref="IValueConverter"/> used to provide custom formatting for group header.
        /// </summary>
        public IValueConverter GroupHeaderConverter
        {
            // No change handler is shown for this property. Setting it does not force a redraw
            // from this file.
            get { return (IValueConverter)GetValue(GroupHeaderConverterProperty); }
            set { SetValue(GroupHeaderConverterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="string"/> used to format the group header.
        /// </summary>
        public string GroupHeaderFormat
        {
            // No change handler is shown. A new format is not applied to group rows already drawn
            // until something else refreshes them.
            get { return (string)GetValue(GroupHeaderFormatProperty); }
            set { SetValue(GroupHeaderFormatProperty, value); }
        }

        /// <summary>
        /// A Boolean value indicating whether the <see cref="FlexGrid"/> is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
		
		/// <summary>
        /// A Boolean value that determines whether the user can sort the
        /// <see cref="FlexGrid" /> by clicking the column headers.
        /// </summary>
        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        /// <summary>
        /// A Boolean value that determines whether the user is allowed
        /// to apply filter conditions.
        /// </summary>
        public bool AllowFiltering
        {
            get { return (bool)GetValue(AllowFilteringProperty); }
            set { SetValue(AllowFilteringProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can drag column headers in order to form groups.
        /// </summary>
        public bool AllowGrouping
        {
            get { return (bool)GetValue(AllowGroupingProperty); }
            set { SetValue(AllowGroupingProperty, value); }
        }

        /// <summary>
        /// A Boolean value that determines whether to show the 
        /// sorting icons in column headers.
        /// </summary>
        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        /// <summary>
        /// A <see cref="double"/> that indicates the distance between nested levels of the tree grid.
        /// </summary>
        public double TreeIndent
        {
            get { return (double)GetValue(TreeIndentProperty); }
            set { SetValue(TreeIndentProperty, value); }
        }
        /// <summary>
        /// Mirrors the value into ActualTreeIndent before Refresh, so the redraw uses the new
        /// indent.
        /// </summary>
        private void OnTreeIndentChanged()
        {
            ActualTreeIndent = TreeIndent;
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> describing the row background.
        /// </summary>
        public Brush RowBackground
        {
            get { return (Brush)GetValue(RowBackgroundProperty); }
            set { SetValue(RowBackgroundProperty, value); }
        }
        /// <summary>
        /// The row brush is the base for both normal and alternating rows. Both cached styles are
        /// dropped so alternating rows do not keep the old brush.
        /// </summary>
        private void OnRowBackgroundChanged()
        {
            FreezeBrush(RowBackground);
            InvalidateRowStyle();
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> describing the row foreground.
        /// </summary>
        public Brush RowForeground
        {
            get { return (Brush)GetValue(RowForegroundProperty); }
            set { SetValue(RowForegroundProperty, value); }
        }
        /// <summary>
        /// Invalidates both the row and alternating row styles, as for the row background.
        /// </summary>
        private void OnRowForegroundChanged()
        {
            FreezeBrush(RowForeground);
            InvalidateRowStyle();
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Brush"/> used to color column header background.
        /// </summary>
        public Brush ColumnHeaderBackground
        {
            get { return (Brush)GetValue(ColumnHeaderBackgroundProperty); }
            set { SetValue(ColumnHeaderBackgroundProperty, value); }
        }
        /// <summary>
        /// Each brush handler follows the same order: freeze the new brush, drop the cached style
        /// that uses it, then Refresh. Refresh has to come last so the redraw builds styles from
        /// the new brush and not from the stale cache.
        /// </summary>
        private void OnColumnHeaderBackgroundChanged()
        {
            FreezeBrush(ColumnHeaderBackground);
            InvalidateColumnHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Brush"/> used to color column header foreground.
        /// </summary>
        public Brush ColumnHeaderForeground
        {
            get { return (Brush)GetValue(ColumnHeaderForegroundProperty); }
            set { SetValue(ColumnHeaderForegroundProperty, value); }
        }
        private void OnColumnHeaderForegroundChanged()
        {
            FreezeBrush(ColumnHeaderForeground);
            InvalidateColumnHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="double"/> font size in points of column header text.
        /// </summary>
        public double ColumnHeaderFontSize
        {
            get { return (double)GetValue(ColumnHeaderFontSizeProperty); }
            set { SetValue(ColumnHeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Specifies the font family for column header text.
        /// </summary>
        public FontFamily ColumnHeaderFontFamily
        {
            get { return (FontFamily)GetValue(ColumnHeaderFontFamilyProperty); }
            set { SetValue(ColumnHeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Specifies the <see cref="FontWeight"/> for column header text. 
        /// </summary>
        /// <remarks>
        /// Property value is only applied if the specified weight exists for the current font family.
        /// </remarks>
        public FontWeight ColumnHeaderFontWeight
        {
            // Per the remarks, a weight the current family lacks is not applied, so setting it can
            // leave the text unchanged.
            get { return (FontWeight)GetValue(ColumnHeaderFontWeightProperty); }
            set { SetValue(ColumnHeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Specifies the <see cref="FontStyle"/> for column header text. 
        /// </summary>
        /// <remarks>
        /// Property value is only applied if the specified style exists for the current font family.
        /// </remarks>
        public FontStyle ColumnHeaderFontStyle
        {
            get { return (FontStyle)GetValue(ColumnHeaderFontStyleProperty); }
            set { SetValue(ColumnHeaderFontStyleProperty, value); }
        }
        /// <summary>
        /// Shared handler for the column header font properties. Font values live in the cached
        /// header style, so the cache is dropped before the redraw.
        /// </summary>
        private void OnColumnHeaderFontChanged()
        {
            InvalidateColumnHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> describing row header background.
        /// </summary>
        public Brush RowHeaderBackground
        {
            get { return (Brush)GetValue(RowHeaderBackgroundProperty); }
            set { SetValue(RowHeaderBackgroundProperty, value); }
        }
        /// <summary>
        /// Row header brushes drop only the row header cache, not the selected row header cache.
        /// </summary>
        private void OnRowHeaderBackgroundChanged()
        {
            FreezeBrush(RowHeaderBackground);
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> describing the row header foreground.
        /// </summary>
        public Brush RowHeaderForeground
        {
            get { return (Brush)GetValue(RowHeaderForegroundProperty); }
            set { SetValue(RowHeaderForegroundProperty, value); }
        }
        private void OnRowHeaderForegroundChanged()
        {
            FreezeBrush(RowHeaderForeground);
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="double"/> font size in points of row header text.
        /// </summary>
        public double RowHeaderFontSize
        {
            get { return (double)GetValue(RowHeaderFontSizeProperty); }
            set { SetValue(RowHeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Specifies the <see cref="FontFamily"/> for row header text.
        /// </summary>
        public FontFamily RowHeaderFontFamily
        {
            get { return (FontFamily)GetValue(RowHeaderFontFamilyProperty); }
            set { SetValue(RowHeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Specifies the <see cref="FontWeight"/> for row header text. 
        /// </summary>
        /// <remarks>
        /// Property value is only applied if the specified weight exists for the current font family.
        /// </remarks>
        public FontWeight RowHeaderFontWeight
        {
            get { return (FontWeight)GetValue(RowHeaderFontWeightProperty); }
            set { SetValue(RowHeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Specifies the <see cref="FontStyle"/> for row header text. 
        /// </summary>
        /// <remarks>
        /// Property value is only applied if the specified style exists for the current font family.
        /// </remarks>
        public FontStyle RowHeaderFontStyle
        {
            get { return (FontStyle)GetValue(RowHeaderFontStyleProperty); }
            set { SetValue(RowHeaderFontStyleProperty, value); }
        }
        /// <summary>
        /// Shared handler for the row header font properties. It drops the row header style cache,
        /// then redraws.
        /// </summary>
        private void OnRowHeaderFontChanged()
        {
            InvalidateRowHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> describing top left header background.
        /// </summary>
        public Brush TopLeftHeaderBackground
        {
            get { return (Brush)GetValue(TopLeftHeaderBackgroundProperty); }
            set { SetValue(TopLeftHeaderBackgroundProperty, value); }
        }
        /// <summary>
        /// Freezes the brush, drops the top left header cache, then redraws.
        /// </summary>
        private void OnTopLeftHeaderBackgroundChanged()
        {
            FreezeBrush(TopLeftHeaderBackground);
            InvalidateTopLeftHeaderStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the background color to use for alternate rows.
        /// </summary>
        public Brush AlternatingRowBackground
        {
            get { return (Brush)GetValue(AlternatingRowBackgroundProperty); }
            set { SetValue(AlternatingRowBackgroundProperty, value); }
        }
        /// <summary>
        /// Only alternating rows use this brush, so the normal row style stays cached.
        /// </summary>
        private void OnAlternatingRowBackgroundChanged()
        {
            FreezeBrush(AlternatingRowBackground);
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the foreground color to use for alternate rows.
        /// </summary>
        public Brush AlternatingRowForeground
        {
            get { return (Brush)GetValue(AlternatingRowForegroundProperty); }
            set { SetValue(AlternatingRowForegroundProperty, value); }
        }
        private void OnAlternatingRowForegroundChanged()
        {
            FreezeBrush(AlternatingRowForeground);
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the background color to use 
        /// for the group rows. 
        /// </summary>
        public Brush GroupRowBackground
        {
            get { return (Brush)GetValue(GroupRowBackgroundProperty); }
            set { SetValue(GroupRowBackgroundProperty, value); }
        }
        /// <summary>
        /// Group row brushes affect only the group row cache.
        /// </summary>
        private void OnGroupRowBackgroundChanged()
        {
            FreezeBrush(GroupRowBackground);
            InvalidateGroupRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the foreground color to use 
        /// for the group rows. 
        /// </summary>
        public Brush GroupRowForeground
        {
            get { return (Brush)GetValue(GroupRowForegroundProperty); }
            set { SetValue(GroupRowForegroundProperty, value); }
        }
        private void OnGroupRowForegroundChanged()
        {
            FreezeBrush(GroupRowForeground);
            InvalidateGroupRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the background color to use 
        /// for the new row.
        /// </summary>
        public Brush NewRowBackground
        {
            get { return (Brush)GetValue(NewRowBackgroundProperty); }
            set { SetValue(NewRowBackgroundProperty, value); }
        }
        /// <summary>
        /// New row brushes affect only the new row cache.
        /// </summary>
        private void OnNewRowBackgroundChanged()
        {
            FreezeBrush(NewRowBackground);
            InvalidateNewRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the foreground color to use 
        /// for the new row.
        /// </summary>
        public Brush NewRowForeground
        {
            get { return (Brush)GetValue(NewRowForegroundProperty); }
            set { SetValue(NewRowForegroundProperty, value); }
        }
        private void OnNewRowForegroundChanged()
        {
            FreezeBrush(NewRowForeground);
            InvalidateNewRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the background color used 
        /// to highlight selected cells.
        /// </summary>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }
        /// <summary>
        /// Selection brushes also feed the cursor style, so the cursor style is invalidated too.
        /// Without that call, the current cell keeps the old selection colors until something else
        /// invalidates it.
        /// </summary>
        private void OnSelectionBackgroundChanged()
        {
            FreezeBrush(SelectionBackground);
            InvalidateSelectionStyle();
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the foreground color used
        /// to highlight selected cells.
        /// </summary>
        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }
        /// <summary>
        /// Invalidates the cursor style as well as the selection style, for the same reason as the
        /// selection background.
        /// </summary>
        private void OnSelectionForegroundChanged()
        {
            FreezeBrush(SelectionForeground);
            InvalidateSelectionStyle();
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the background color used 
        /// to highlight the current cell.
        /// </summary>
        public Brush CursorBackground
        {
            get { return (Brush)GetValue(CursorBackgroundProperty); }
            set { SetValue(CursorBackgroundProperty, value); }
        }
        /// <summary>
        /// Only the cursor style depends on this brush, so the selection style is left cached.
        /// </summary>
        private void OnCursorBackgroundChanged()
        {
            FreezeBrush(CursorBackground);
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> containing the foreground color used
        /// to highlight the current cell.
        /// </summary>
        public Brush CursorForeground
        {
            get { return (Brush)GetValue(CursorForegroundProperty); }
            set { SetValue(CursorForegroundProperty, value); }
        }
        private void OnCursorForegroundChanged()
        {
            FreezeBrush(CursorForeground);
            InvalidateCursorStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Brush"/> used to color the background of selected row header cells.
        /// </summary>
        public Brush RowHeaderSelectedBackground
        {
            get { return (Brush)GetValue(RowHeaderSelectedBackgroundProperty); }
            set { SetValue(RowHeaderSelectedBackgroundProperty, value); }
        }
        /// <summary>
        /// Selected row header brushes use their own cache, InvalidateRowHeaderSelectedStyle,
        /// separate from the row header style.
        /// </summary>
        private void OnRowHeaderSelectedBackgroundChanged()
        {
            FreezeBrush(RowHeaderSelectedBackground);
            InvalidateRowHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Brush"/> used to color the background of selected column header cells.
        /// </summary>
        public Brush ColumnHeaderSelectedBackground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedBackgroundProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundProperty, value); }
        }
        /// <summary>
        /// Selected column header brushes drop only the selected column header cache.
        /// </summary>
        private void OnColumnHeaderSelectedBackgroundChanged()
        {
            FreezeBrush(ColumnHeaderSelectedBackground);
            InvalidateColumnHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Brush"/> used to color the foreground of selected row header cells.
        /// </summary>
        public Brush RowHeaderSelectedForeground
        {
            get { return (Brush)GetValue(RowHeaderSelectedForegroundProperty); }
            set { SetValue(RowHeaderSelectedForegroundProperty, value); }
        }
        private void OnRowHeaderSelectedForegroundChanged()
        {
            FreezeBrush(RowHeaderSelectedForeground);
            InvalidateRowHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="Brush"/> used to color the foreground of selected column header cells.
        /// </summary>
        public Brush ColumnHeaderSelectedForeground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedForegroundProperty); }
            set { SetValue(ColumnHeaderSelectedForegroundProperty, value); }
        }
        private void OnColumnHeaderSelectedForegroundChanged()
        {
            FreezeBrush(ColumnHeaderSelectedForeground);
            InvalidateColumnHeaderSelectedStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Style"/> instance that defines style settings for
        /// the row cells.
        /// </summary>
        public Style RowStyle
        {
            get { return (Style)GetValue(RowStyleProperty); }
            set { SetValue(RowStyleProperty, value); }
        }
        /// <summary>
        /// Only normal rows are invalidated. The alternating row style is left cached.
        /// </summary>
        private void OnRowStyleChanged()
        {
            InvalidateRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Style"/> instance that defines style settings for
        /// the alternating row cells.
        /// </summary>
        public Style AlternatingRowStyle
        {
            get { return (Style)GetValue(AlternatingRowStyleProperty); }
            set { SetValue(AlternatingRowStyleProperty, value); }
        }
        /// <summary>
        /// Only the alternating row cache is dropped.
        /// </summary>
        private void OnAlternatingRowStyleChanged()
        {
            InvalidateAlternatingRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Style"/> instance that defines style settings for
        /// the group row cells.
        /// </summary>
        public Style GroupRowStyle
        {
            get { return (Style)GetValue(GroupRowStyleProperty); }
            set { SetValue(GroupRowStyleProperty, value); }
        }
        /// <summary>
        /// Drops the group row cache before the redraw.
        /// </summary>
        private void OnGroupRowStyleChanged()
        {
            InvalidateGroupRowStyle();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a <see cref="Style"/> instance that defines style settings for
        /// the new row cells.
        /// </summary>
        public Style NewRowStyle
        {
            get { return (Style)GetValue(NewRowStyleProperty); }
            set { SetValue(NewRowStyleProperty, value); }
        }
        /// <summary>
        /// Drops the new row cache before the redraw.
        /// </summary>
        private void OnNewRowStyleChanged()
        {
            InvalidateNewRowStyle();
            Refresh();
        }

        /// <summary>
        /// The <see cref="double"/> font size in points of cells in group rows.
        /// </summary>
        public double GroupRowFontSize
        {
            get { return (double)GetValue(GroupRowFontSizeProperty); }
            set { SetValue(GroupRowFontSizeProperty, value); }
        }

        /// <summary>
        /// Specifies the font family for cells in group rows.
        /// </summary>
        public FontFamily GroupRowFontFamily
        {
            get { return (FontFamily)GetValue(GroupRowFontFamilyProperty); }
            set { SetValue(GroupRowFontFamilyProperty, value); }
        }

        /// <summary>
        /// Specifies the <see cref="FontWeight"/> for cells in group rows. 
        /// </summary>
        /// <remarks>
        /// Property value is only applied if the specified weight exists for the current font family.
        /// </remarks>
        public FontWeight GroupRowFontWeight
        {
            // Group row font properties have no handler in this file, so changing them does not
            // invalidate the group row style here.
            get { return (FontWeight)GetValue(GroupRowFontWeightProperty); }
            set { SetValue(GroupRowFontWeightProperty, value); }
        }

        /// <summary>
        /// Specifies the <see cref="FontStyle"/> for cells in group rows. 
        /// </summary>
        /// <remarks>
        /// Property value is only applied if the specified style exists for the current font family.
        /// </remarks>
        public FontStyle GroupRowFontStyle
        {
            get { return (FontStyle)GetValue(GroupRowFontStyleProperty); }
            set { SetValue(GroupRowFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default height of the group row.
        /// </summary>
        public GridLength DefaultGroupRowHeight
        {
            // GridLength is a struct, so the cast needs a GridLength default, not null.
            get { return (GridLength)GetValue(DefaultGroupRowHeightProperty); }
            set { SetValue(DefaultGroupRowHeightProperty, value); }
        }
        /// <summary>
        /// ActualDefaultGroupRowHeight has to be set before Refresh, or the redraw lays out group
        /// rows with the old height.
        /// </summary>
        private void OnDefaultGroupRowHeightChanged()
        {
            ActualDefaultGroupRowHeight = DefaultGroupRowHeight;
            Refresh();
        }

        /// <summary>
        /// A Boolean value that determines whether an outline (tree) bar is displayed 
        /// in the left edge of the grid.
        /// </summary>
        public bool ShowOutlineBar
        {
            get { return (bool)GetValue(ShowOutlineBarProperty); }
            set { SetValue(ShowOutlineBarProperty, value); }
        }

        /// <summary>
        /// A <see cref="GridGroupRowPosition"/> value that determines how the group rows are displayed.
        /// </summary>
        public GridGroupRowPosition GroupRowPosition
        {
            get { return (GridGroupRowPosition)GetValue(GroupRowPositionProperty); }
            set { SetValue(GroupRowPositionProperty, value); }
        }
        /// <summary>
        /// Row collection repositions group rows itself. No Refresh is called here.
        /// </summary>
        private void OnGroupRowPositionChanged()
        {
            _rows.UpdateGroupRowPosition();
        }

        /// <summary>
        /// A <see cref="GridNewRowPosition"/> value that determines how the new rows are displayed.
        /// </summary>
        public GridNewRowPosition NewRowPosition
        {
            get { return (GridNewRowPosition)GetValue(NewRowPositionProperty); }
            set { SetValue(NewRowPositionProperty, value); }
        }
        /// <summary>
        /// Only the new row's visibility is recomputed through the row collection, with no full
        /// Refresh.
        /// </summary>
        private void OnNewRowPositionChanged()
        {
            _rows.UpdateNewRowVisibility();
        }

        /// <summary>
        /// A <see cref="string"/> value that determines the placeholder of the new row.
        /// </summary>
        public string NewRowPlaceholder
        {
            get { return (string)GetValue(NewRowPlaceholderProperty); }
            set { SetValue(NewRowPlaceholderProperty, value); }
        }
        /// <summary>
        /// Pushes the text straight to the new row object. No style is invalidated and no Refresh
        /// is called.
        /// </summary>
        private void OnNewRowPlaceholderChanged()
        {
            NewRow.Placeholder = NewRowPlaceholder;
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the sorting ascending.
        /// </summary>
        public DataTemplate SortAscendingIconTemplate
        {
            get { return (DataTemplate)GetValue(SortAscendingIconTemplateProperty); }
            set { SetValue(SortAscendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the sorting descending.
        /// </summary>
        public DataTemplate SortDescendingIconTemplate
        {
            get { return (DataTemplate)GetValue(SortDescendingIconTemplateProperty); }
            set { SetValue(SortDescendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the sorting indeterminate.
        /// </summary>
        public DataTemplate SortIndeterminateIconTemplate
        {
            get { return (DataTemplate)GetValue(SortIndeterminateIconTemplateProperty); }
            set { SetValue(SortIndeterminateIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="GridSortIconPosition"/> value that determines the positions of the sorting icons.
        /// </summary>
        public GridSortIconPosition SortIconPosition
        {
            get { return (GridSortIconPosition)GetValue(SortIconPositionProperty); }
            set { SetValue(SortIconPositionProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the group expanded.
        /// </summary>
        public DataTemplate GroupExpandedIconTemplate
        {
            get { return (DataTemplate)GetValue(GroupExpandedIconTemplateProperty); }
            set { SetValue(GroupExpandedIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the group collapsed.
        /// </summary>
        public DataTemplate GroupCollapsedIconTemplate
        {
            get { return (DataTemplate)GetValue(GroupCollapsedIconTemplateProperty); }
            set { SetValue(GroupCollapsedIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the editing cell row.
        /// </summary>
        public DataTemplate EditIconTemplate
        {
            get { return (DataTemplate)GetValue(EditIconTemplateProperty); }
            set { SetValue(EditIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the new row.
        /// </summary>
        public DataTemplate NewRowIconTemplate
        {
            get { return (DataTemplate)GetValue(NewRowIconTemplateProperty); }
            set { SetValue(NewRowIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the filter.
        /// </summary>
        public DataTemplate FilterIconTemplate
        {
            get { return (DataTemplate)GetValue(FilterIconTemplateProperty); }
            set { SetValue(FilterIconTemplateProperty, value); }
        }

        /// <summary>
        /// A <see cref="DataTemplate"/> value that determines the icons of the column options.
        /// </summary>
        public DataTemplate ColumnOptionsIconTemplate
        {
            get { return (DataTemplate)GetValue(ColumnOptionsIconTemplateProperty); }
            set { SetValue(ColumnOptionsIconTemplateProperty, value); }
        }

        /// <summary>
        /// A Boolean value that determines whether the selection menu is shown or not.
        /// </summary>
        public bool ShowSelectionMenu
        {
            get { return (bool)GetValue(ShowSelectionMenuProperty); }
            set { SetValue(ShowSelectionMenuProperty, value); }
        }

        /// <summary>
        /// A Boolean value that determines whether the grid provides data that can be consumed by UI Automation clients.
        /// </summary>
        public bool AutomationEnabled
        {
            // The cast to bool needs the property's default to be a bool. A null default would
            // throw here.
            get { return (bool) GetValue(AutomationEnabledProperty); }
            set { SetValue(AutomationEnabledProperty, value); }
        }
        /// <summary>
        /// Clears the cached automation peer so nothing keeps using a peer created under the
        /// previous AutomationEnabled value. Nothing is redrawn here.
        /// </summary>
        private void OnAutomationEnabledChanged()
        {
            _peer = null;
        }

        /// <summary>
        /// Returns the cached _columnHeaderFont field rather than building a font from the four
        /// ColumnHeaderFont* properties. SetColumnHeaderFont only writes those properties, so what
        /// this returns after a set depends on where that field is refreshed.
        /// </summary>
        internal C1Font GetColumnHeaderFont()
        {
            return _columnHeaderFont;
        }
        /// <summary>
        /// Copies the font into the four dependency properties one at a time. WinUI raises a change
        /// notification only when a value really changes, so a font that differs in several parts
        /// can trigger several invalidate-and-refresh passes. A null font throws on the first read,
        /// before any property is changed.
        /// </summary>
        internal void SetColumnHeaderFont(C1Font font)
        {
            ColumnHeaderFontSize = font.FontSize;
            ColumnHeaderFontFamily = font.NativeFontFamily;
            ColumnHeaderFontWeight = font.FontWeight;
            ColumnHeaderFontStyle = font.FontStyle;
        }
        /// <summary>
        /// Returns the cached _rowHeaderFont field, not a value built from the RowHeaderFont*
        /// properties.
        /// </summary>
        internal C1Font GetRowHeaderFont()
        {
            return _rowHeaderFont;
        }
        /// <summary>
        /// Writes size, family, weight and style as separate properties, in that order. A null font
        /// throws before any of them is set.
        /// </summary>
        internal void SetRowHeaderFont(C1Font font)
        {
            RowHeaderFontSize = font.FontSize;
            RowHeaderFontFamily = font.NativeFontFamily;
            RowHeaderFontWeight = font.FontWeight;
            RowHeaderFontStyle = font.FontStyle;
        }
        /// <summary>
        /// Returns the cached _groupRowFont field, not a value built from the GroupRowFont*
        /// properties.
        /// </summary>
        internal C1Font GetGroupRowFont()
        {
            return _groupRowFont;
        }
        /// <summary>
        /// Splits the font into the four group row font properties. A null font throws before any
        /// property is changed.
        /// </summary>
        internal void SetGroupRowFont(C1Font font)
        {
            GroupRowFontSize = font.FontSize;
            GroupRowFontFamily = font.NativeFontFamily;
            GroupRowFontWeight = font.FontWeight;
            GroupRowFontStyle = font.FontStyle;
        }

    }
}
