using C1.WinUI.Core;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Text;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Automation.Peers;
using C1.WinUI.Filter;
using static C1.WinUI.Grid.VirtualizingPanel;
using C1.DataCollection;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a control that displays tabular data in a grid format.
    /// </summary>
    /// <remarks>
    /// The <see cref="FlexGrid"/> class provides the ability to quickly load its grid with data.
    /// </remarks>
    public partial class FlexGrid :C1GridControl, IComponent, IDisposable
    {
        #region static fields
        /// <summary>
        /// Default for TreeIndentProperty, read once when that property is registered during static
        /// initialization. It must stay declared above the registrations, because C# runs static
        /// field initializers in textual order within a file. If it were moved below them, or into
        /// another part of this partial class, the registration could read 0 instead of 14.
        /// Assigning it after the type has initialized does not change the registered default. That
        /// default lives in the property metadata, so only grids whose TreeIndent is never set pick
        /// it up.
        /// </summary>
        static double DefaultTreeIndent = 14;
        /// <summary>
        /// Default for GroupRowStyleProperty, read once when that property is registered. It is
        /// declared above the registrations so it is initialized before it is read. As written, the
        /// registered default is null, and grids without a GroupRowStyle of their own start with
        /// none. Assigning this field later does not alter the default already stored in the
        /// metadata. Any Style placed here before registration would be one instance shared by
        /// every grid that relies on the default.
        /// </summary>
        private static Style DEFAULT_GROUP_ROW_STYLE = null;
        #endregion

        #region Dependency property registrations
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
             DependencyPropertyEx.Register<FlexGrid, IEnumerable>(nameof(ItemsSource), null,
                (c, o, n) => c.OnItemsSourceChanging(o, n),
                (c, o, n) => c.OnItemsSourceChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="AutoGenerateColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(AutoGenerateColumns), true, null, (c, o, n) => c.OnAutoGenerateColumnsChanged());
        /// <summary>
        /// Identifies the <see cref="MinColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(MinColumnWidth), 0.0, null, (c, o, n) => c.OnMinColumnWidthChanged());

        /// <summary>
        /// Identifies the <see cref="MaxColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(MaxColumnWidth), double.PositiveInfinity, null, (c, o, n) => c.OnMaxColumnWidthChanged());

        /// <summary>
        /// Identifies the <see cref="MinRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(MinRowHeight), 0.0, null, (c, o, n) => c.OnMinRowHeightChanged());
        /// <summary>
        /// Identifies the <see cref="MaxRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(MaxRowHeight), double.PositiveInfinity, null, (c, o, n) => c.OnMaxRowHeightChanged());

        /// <summary>
        /// Identifies the <see cref="DefaultColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultColumnWidth), new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), null, (c, o, n) => c.OnDefaultColumnWidthChanged());
        /// <summary>
        /// Identifies the <see cref="DefaultRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultRowHeight), new GridLength(40), null, (c, o, n) => c.OnDefaultRowHeightChanged());
        /// <summary>
        /// Identifies the <see cref="DefaultColumnHeaderRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnHeaderRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultColumnHeaderRowHeight), new GridLength(40), null, (c, o, n) => c.OnDefaultColumnHeaderRowHeightChanged());
        /// <summary>
        /// Identifies the <see cref="DefaultRowHeaderColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeaderColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultRowHeaderColumnWidth), new GridLength(40), null, (c, o, n) => c.OnDefaultRowHeaderColumnWidthChanged());
        /// <summary>
        /// Identifies the <see cref="HeadersVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeadersVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridHeadersVisibility>(nameof(HeadersVisibility), GridHeadersVisibility.Column, (c, o, n) => c.OnHeadersVisibilityChanging(), (c, o, n) => c.OnHeadersVisibilityChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>(nameof(ColumnHeaderGridLinesVisibility), GridLinesVisibility.All, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="RowHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>(nameof(RowHeaderGridLinesVisibility), GridLinesVisibility.All, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>(nameof(TopLeftHeaderGridLinesVisibility), GridLinesVisibility.All, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(ColumnHeaderGridLinesBrush), null, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="RowHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(RowHeaderGridLinesBrush), null, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(TopLeftHeaderGridLinesBrush), null, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(ColumnHeaderStyle), null, null, (c, o, n) => c.OnColumnHeaderStyleChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(RowHeaderStyle), null, null, (c, o, n) => c.OnRowHeaderStyleChanged());
        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(TopLeftHeaderStyle), null, null, (c, o, n) => c.OnTopLeftHeaderStyleChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(ColumnHeaderSelectedStyle), null, null, (c, o, n) => c.OnColumnHeaderSelectedStyleChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(RowHeaderSelectedStyle), null, null, (c, o, n) => c.OnRowHeaderSelectedStyleChanged());
        /// <summary>
        /// Identifies the <see cref="AllowMerging"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowMergingProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAllowMerging>(nameof(AllowMerging), GridAllowMerging.None, null, (c, o, n) => c.OnAllowMergingChanged());

        /// <summary>
        /// Identifies the <see cref="AutoSizeMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSizeModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAutoSizeMode>(nameof(AutoSizeMode), GridAutoSizeMode.Both, null, (c, o, n) => c.OnAutoSizeModeChanged());
        /// <summary>
        /// Identifies the <see cref="FrozenRows"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenRowsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>(nameof(FrozenRows), 0, null, (c, o, n) => c.OnFrozenRowsChanged());
        /// <summary>
        /// Identifies the <see cref="FrozenColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>(nameof(FrozenColumns), 0, null, (c, o, n) => c.OnFrozenColumnsChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnOptionsMenuVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnOptionsMenuVisibilityProperty =
                    DependencyPropertyEx.Register<FlexGrid, GridColumnOptionsMenuVisibility?>(nameof(ColumnOptionsMenuVisibility), default, null, (c, o, n) => c.OnColumnOptionsMenuVisibilityChanged());
        /// <summary>
        /// Identifies the <see cref="GroupHeaderConverter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderConverterProperty =
            DependencyPropertyEx.Register<FlexGrid, IValueConverter>(nameof(GroupHeaderConverter), null, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="GroupHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderFormatProperty =
           DependencyPropertyEx.Register<FlexGrid, string>(nameof(GroupHeaderFormat), "{value} ({count:n0} items)", null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="IsReadOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
             DependencyPropertyEx.Register<FlexGrid, bool>(nameof(IsReadOnly), false, null, (c, o, n) => c.OnIsReadOnlyChanged());

        /// <summary>
        /// Identifies the <see cref="AllowSorting"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowSortingProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(AllowSorting), true, null,
                (c, o, n) =>
                {
                });
        /// <summary>
        /// Identifies the <see cref="AllowFiltering"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowFilteringProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(AllowFiltering), true, null,
                (c, o, n) =>
                {
                });
        /// <summary>
        /// Identifies the <see cref="AllowGrouping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowGroupingProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(AllowGrouping), true, null,
                (c, o, n) =>
                {
                });

        /// <summary>
        /// Identifies the <see cref="ShowSort"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSortProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(ShowSort), true, null,
                (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="TreeIndent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TreeIndentProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(TreeIndent), DefaultTreeIndent, null, (c, o, n) => c.OnTreeIndentChanged());

        /// <summary>
        /// Identifies the <see cref="RowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(RowBackground), null, null,
                (c, o, n) => c.OnRowBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="RowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(RowForeground), null, null,
                (c, o, n) => c.OnRowForegroundChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(ColumnHeaderBackground), null, null, (c, o, n) => c.OnColumnHeaderBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(ColumnHeaderForeground), null, null, (c, o, n) => c.OnColumnHeaderForegroundChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(ColumnHeaderFontSize), double.NaN, null, (c,o,n)=>c.OnColumnHeaderFontChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, FontFamily>(nameof(ColumnHeaderFontFamily), null, null, (c, o, n) => c.OnColumnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, FontWeight>(nameof(ColumnHeaderFontWeight), FontWeights.Normal, null, (c, o, n) => c.OnColumnHeaderFontChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, FontStyle>(nameof(ColumnHeaderFontStyle), FontStyle.Normal, null, (c, o, n) => c.OnColumnHeaderFontChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(RowHeaderBackground), null, null, (c, o, n) => c.OnRowHeaderBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(RowHeaderForeground), null, null, (c, o, n) => c.OnRowHeaderForegroundChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(RowHeaderFontSize), double.NaN, null, (c, o, n) => c.OnRowHeaderFontChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, FontFamily>(nameof(RowHeaderFontFamily), null, null, (c, o, n) => c.OnRowHeaderFontChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, FontWeight>(nameof(RowHeaderFontWeight), FontWeights.Normal, null, (c, o, n) => c.OnRowHeaderFontChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, FontStyle>(nameof(RowHeaderFontStyle), FontStyle.Normal, null, (c, o, n) => c.OnRowHeaderFontChanged());
        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(TopLeftHeaderBackground), null, null, (c, o, n) => c.OnTopLeftHeaderBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="AlternatingRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(AlternatingRowBackground), null, null, (c, o, n) => c.OnAlternatingRowBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="AlternatingRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(AlternatingRowForeground), null, null, (c, o, n) => c.OnAlternatingRowForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="GroupRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(GroupRowBackground), null, null, (c, o, n) => c.OnGroupRowBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="GroupRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(GroupRowForeground), null, null, (c, o, n) => c.OnGroupRowForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="NewRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(NewRowBackground), null, null, (c, o, n) => c.OnNewRowBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="NewRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(NewRowForeground), null, null, (c, o, n) => c.OnNewRowForegroundChanged());


        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(SelectionBackground), null, null,
                (c, o, n) => c.OnSelectionBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="SelectionForeground"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(SelectionForeground), null, null,
                (c, o, n) => c.OnSelectionForegroundChanged());
        /// <summary>
        /// Identifies the <see cref="CursorBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty CursorBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(CursorBackground), null, null,
                (c, o, n) => c.OnCursorBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="CursorForeground"/> property.
        /// </summary>
        public static readonly DependencyProperty CursorForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(CursorForeground), null, null,
                (c, o, n) => c.OnCursorForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(RowHeaderSelectedBackground), null, null,
                (c, o, n) => c.OnRowHeaderSelectedBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(ColumnHeaderSelectedBackground), null, null,
                (c, o, n) => c.OnColumnHeaderSelectedBackgroundChanged());
        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedForeground"/> property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(RowHeaderSelectedForeground), null, null,
                (c, o, n) => c.OnRowHeaderSelectedForegroundChanged());
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedForeground"/> property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(ColumnHeaderSelectedForeground), null, null,
                (c, o, n) => c.OnColumnHeaderSelectedForegroundChanged());
        /// <summary>
        /// Identifies the <see cref="RowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(RowStyle), null, null,
                (c, o, n) => c.OnRowStyleChanged());
        /// <summary>
        /// Identifies the <see cref="AlternatingRowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(AlternatingRowStyle), null, null,
                (c, o, n) => c.OnAlternatingRowStyleChanged());
        /// <summary>
        /// Identifies the <see cref="GroupRowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(GroupRowStyle), DEFAULT_GROUP_ROW_STYLE, null,
                (c, o, n) => c.OnGroupRowStyleChanged());
        /// <summary>
        /// Identifies the <see cref="NewRowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>(nameof(NewRowStyle), null, null,
                (c, o, n) => c.OnNewRowStyleChanged());

        /// <summary>
        /// Identifies the <see cref="GroupRowFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(GroupRowFontSize), double.NaN, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="GroupRowFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, FontFamily>(nameof(GroupRowFontFamily), null, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="GroupRowFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, FontWeight>(nameof(GroupRowFontWeight), FontWeights.Normal, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="GroupRowFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, FontStyle>(nameof(GroupRowFontStyle), FontStyle.Normal, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="DefaultGroupRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>(nameof(DefaultGroupRowHeight), new GridLength(40), null, (c, o, n) => c.OnDefaultGroupRowHeightChanged());
        /// <summary>
        /// Identifies the <see cref="ShowOutlineBar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOutlineBarProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(ShowOutlineBar), false, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="GroupRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowPositionProperty =
              DependencyPropertyEx.Register<FlexGrid, GridGroupRowPosition>(nameof(GroupRowPosition), GridGroupRowPosition.AboveData, null, (c, o, n) => c.OnGroupRowPositionChanged());
        /// <summary>
        /// Identifies the <see cref="NewRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridNewRowPosition>(nameof(NewRowPosition), GridNewRowPosition.None, null, (c, o, n) => c.OnNewRowPositionChanged());
        /// <summary>
        /// Identifies the <see cref="NewRowPlaceholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPlaceholderProperty =
            DependencyPropertyEx.Register<FlexGrid, string>(nameof(NewRowPlaceholder), default, null, (c, o, n) => c.OnNewRowPlaceholderChanged());

        /// <summary>
        /// Identifies the <see cref="SortAscendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortAscendingIconTemplateProperty =
           DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(SortAscendingIconTemplate), default, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="SortDescendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortDescendingIconTemplateProperty =
           DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(SortDescendingIconTemplate), default, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="SortIndeterminateIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIndeterminateIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(SortIndeterminateIconTemplate), default, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="SortIconPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIconPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridSortIconPosition>(nameof(SortIconPosition), GridSortIconPosition.Inline, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="GroupExpandedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupExpandedIconTemplateProperty =
             DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(GroupExpandedIconTemplate), C1IconTemplate.ChevronDown, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="GroupCollapsedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupCollapsedIconTemplateProperty =
           DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(GroupCollapsedIconTemplate), default, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="EditIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditIconTemplateProperty =
           DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(EditIconTemplate), C1IconTemplate.Edit, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="NewRowIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowIconTemplateProperty =
           DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(NewRowIconTemplate), C1IconTemplate.Asterisk, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="FilterIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterIconTemplateProperty =
           DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(FilterIconTemplate), C1IconTemplate.Funnel, null, (c, o, n) => c.Refresh());
        /// <summary>
        /// Identifies the <see cref="ColumnOptionsIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnOptionsIconTemplateProperty =
           DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(ColumnOptionsIconTemplate), C1IconTemplate.ThreeDotsHorizontal, null, (c, o, n) => c.Refresh());
            /// <summary>
            /// Identifies the <see cref="ShowSelectionMenu"/> dependency property.
            /// </summary>
        public static readonly DependencyProperty ShowSelectionMenuProperty =
           DependencyPropertyEx.Register<FlexGrid, bool>(nameof(ShowSelectionMenu), true, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="AutomationEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutomationEnabledProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(AutomationEnabled), false, null, (c, o, n) => c.OnAutomationEnabledChanged());

        #endregion


    }
}
