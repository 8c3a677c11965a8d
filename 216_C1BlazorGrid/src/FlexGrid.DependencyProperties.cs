using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    public partial class FlexGrid : C1GridControl
    {
        /// <summary>
        /// Default for TreeIndent, read once when TreeIndentProperty is registered in the static
        /// initializer. Static field initializers run in the order they are written, so this field
        /// must stay above TreeIndentProperty; placed below it, the registration would read 0
        /// instead of 14. Assigning a new value here later does not change the default already
        /// registered.
        /// </summary>
        private static double DefaultTreeIndent = 14d;
        /// <summary>
        /// Default for GroupRowStyle, handed to GroupRowStyleProperty at registration. It must stay
        /// above that field for the same ordering reason, or the registered default would be null.
        /// Unlike the other style properties, which default to null, group rows start with a
        /// non-null style. Only one instance is created for the whole type, and the same reference
        /// is passed as the default for every FlexGrid.
        /// </summary>
        private static C1Style DEFAULT_GROUP_ROW_STYLE = new C1Style();

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<FlexGrid, IEnumerable>("ItemsSource", null,
                (c, o, n) => c.OnItemsSourceChanging(o, n),
                (c, o, n) => c.OnItemsSourceChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="AutoGenerateColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>
                ("AutoGenerateColumns", true, null, (c, o, n) => c.OnAutoGenerateColumnsChanged());

        /// <summary>
        /// Identifies the <see cref="MinColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, double>
                ("MinColumnWidth", 0, null, (c, o, n) => c.OnMinColumnWidthChanged());

        /// <summary>
        /// Identifies the <see cref="MaxColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, double>
                ("MaxColumnWidth", double.PositiveInfinity, null, (c, o, n) => c.OnMaxColumnWidthChanged());

        /// <summary>
        /// Identifies the <see cref="MinRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, double>
                ("MinRowHeight", 0, null, (c, o, n) => c.OnMinRowHeightChanged());

        /// <summary>
        /// Identifies the <see cref="MaxRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, double>
                ("MaxRowHeight", double.PositiveInfinity, null, (c, o, n) => c.OnMaxRowHeightChanged());

        /// <summary>
        /// Identifies the <see cref="DefaultColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultColumnWidth",
                new GridLength(C1.Blazor.Grid.GridColumn.DEFAULT_COLUMN_WIDTH),
                null,
                (c, o, n) => c.OnDefaultColumnWidthChanged());

        /// <summary>
        /// Identifies the <see cref="DefaultRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultRowHeight",
                new GridLength(41), null, (c, o, n) => c.OnDefaultRowHeightChanged());

        /// <summary>
        /// Identifies the <see cref="DefaultColumnHeaderRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnHeaderRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultColumnHeaderRowHeight",
                new GridLength(41),
                null,
                (c, o, n) => c.OnDefaultColumnHeaderRowHeightChanged());

        /// <summary>
        /// Identifies the <see cref="DefaultRowHeaderColumnWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultRowHeaderColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>("DefaultRowHeaderColumnWidth",
                new GridLength(41),
                null,
                (c, o, n) => c.OnDefaultRowHeaderColumnWidthChanged());

        /// <summary>
        /// Identifies the <see cref="HeadersVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeadersVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridHeadersVisibility>("HeadersVisibility",
                GridHeadersVisibility.Column,
                (c, o, n) => c.OnHeadersVisibilityChanging(),
                (c, o, n) => c.OnHeadersVisibilityChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("ColumnHeaderGridLinesVisibility",
                GridLinesVisibility.Both, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="RowHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("RowHeaderGridLinesVisibility",
                GridLinesVisibility.Both, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("TopLeftHeaderGridLinesVisibility",
                GridLinesVisibility.Both, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("ColumnHeaderGridLinesBrush",
                default(C1Color), null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="RowHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("RowHeaderGridLinesBrush",
                default(C1Color), null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("TopLeftHeaderGridLinesBrush",
                default(C1Color), null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>("ColumnHeaderStyle",
                default(C1Style), null, (c, o, n) => c.OnColumnHeaderStyleChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>("RowHeaderStyle",
                default(C1Style), null, (c, o, n) => c.OnRowHeaderStyleChanged());

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>("TopLeftHeaderStyle",
                default(C1Style), null, (c, o, n) => c.OnTopLeftHeaderStyleChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>("ColumnHeaderSelectedStyle",
                default(C1Style), null, (c, o, n) => c.OnColumnHeaderSelectedStyleChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>("RowHeaderSelectedStyle",
                default(C1Style), null, (c, o, n) => c.OnRowHeaderSelectedStyleChanged());

        /// <summary>
        /// Identifies the <see cref="AllowMerging"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowMergingProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAllowMerging>("AllowMerging",
                GridAllowMerging.None,
                null,
                (c, o, n) => c.OnAllowMergingChanged());


        /// <summary>
        /// Identifies <see cref="AutoSizeMode" /> property.
        /// </summary>
        public static readonly DependencyProperty AutoSizeModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAutoSizeMode>("AutoSizeMode",
                GridAutoSizeMode.Both,
                null,
                (c, o, n) => c.OnAutoSizeModeChanged());

        /// <summary>
        /// Identifies the <see cref="FrozenRows"/> property.
        /// </summary>
        public static readonly DependencyProperty FrozenRowsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>("FrozenRows", 0, null,
                (c, o, n) => c.OnFrozenRowsChanged());

        /// <summary>
        /// Identifies the <see cref="FrozenColumns"/> property.
        /// </summary>
        public static readonly DependencyProperty FrozenColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>("FrozenColumns", 0, null,
                (c, o, n) => c.OnFrozenColumnsChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnOptionsMenuVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnOptionsMenuVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridColumnOptionsMenuVisibility?>("ColumnOptionsMenuVisibility",
                null,
                null,
                (c, o, n) => c.OnColumnOptionsMenuVisibilityChanged());

        /// <summary>
        /// Identifies the <see cref="GroupHeaderConverter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderConverterProperty =
            DependencyPropertyEx.Register<FlexGrid, IValueConverter>("GroupHeaderConverter",
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="GroupHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupHeaderFormatProperty =
            DependencyPropertyEx.Register<FlexGrid, string>("GroupHeaderFormat", 
                "{value} ({count:n0} items)", null, 
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="IsReadOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("IsReadOnly",
                false,
                null,
                (c, o, n) => c.OnIsReadOnlyChanged());

        /// <summary>
        /// Identifies the <see cref="AllowSorting"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowSortingProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("AllowSorting",
                true, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="AllowFiltering"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowFilteringProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("AllowFiltering",
                true, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="AllowGrouping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowGroupingProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("AllowGrouping",
                true, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="ShowSort"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSortProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(ShowSort), true,
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="TreeIndent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TreeIndentProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(TreeIndent), DefaultTreeIndent,
                null, (c, o, n) => c.OnTreeIndentChanged());

        /// <summary>
        /// Identifies the <see cref="RowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("RowBackground",
                default(C1Color),
                null,
                (c, o, n) => c.OnRowBackgroundChanged());

       ///<summary>
       /// Identifies the <see cref="RowForeground"/> dependency property.
       ///</summary>
       public static readonly DependencyProperty RowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("RowForeground",
                default(C1Color),
                null,
                (c, o, n) => c.OnRowForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("ColumnHeaderBackground",
                default(C1Color),
                null,
                (c, o, n) => c.OnColumnHeaderBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("ColumnHeaderForeground",
                default(C1Color),
                null,
                (c, o, n) => c.OnColumnHeaderForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontSize?>("ColumnHeaderFontSize",
                null,
                null,
                (c, o, n) => c.OnColumnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, string>("ColumnHeaderFontFamily",
                null,
                null,
                (c, o, n) => c.OnColumnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontWeight>("ColumnHeaderFontWeight",
                C1StyleFontWeight.Normal,
                null,
                (c, o, n) => c.OnColumnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontStyle>("ColumnHeaderFontStyle",
                C1StyleFontStyle.Normal,
                null,
                (c, o, n) => c.OnColumnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("RowHeaderBackground",
                default(C1Color),
                null,
                (c, o, n) => c.OnRowHeaderBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("RowHeaderForeground",
                default(C1Color),
                null,
                (c, o, n) => c.OnRowHeaderForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontSize?>("RowHeaderFontSize",
                null,
                null,
                (c, o, n) => c.OnRowHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, string>("RowHeaderFontFamily",
                null,
                null,
                (c, o, n) => c.OnRowHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontWeight>("RowHeaderFontWeight",
                C1StyleFontWeight.Normal,
                null,
                (c, o, n) => c.OnRowHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontStyle>("RowHeaderFontStyle",
                C1StyleFontStyle.Normal,
                null,
                (c, o, n) => c.OnRowHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("TopLeftHeaderBackground",
                default(C1Color),
                null,
                (c, o, n) => c.OnTopLeftHeaderBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="AlternatingRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("AlternatingRowBackground",
                default(C1Color),
                null,
                (c, o, n) => c.OnAlternatingRowBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="AlternatingRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("AlternatingRowForeground",
                default(C1Color),
                null,
                (c, o, n) => c.OnAlternatingRowForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="GroupRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("GroupRowBackground",
                default(C1Color),
                null,
                (c, o, n) => c.OnGroupRowBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="GroupRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("GroupRowForeground",
                default(C1Color),
                null,
                (c, o, n) => c.OnGroupRowForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="NewRowBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("NewRowBackground",
                default(C1Color),
                null,
                (c, o, n) => c.OnNewRowBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="NewRowForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("NewRowForeground",
                default(C1Color),
                null,
                (c, o, n) => c.OnNewRowForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("SelectionBackground",
                default(C1Color), null, (c, o, n) => c.OnSelectionBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="SelectionForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("SelectionForeground",
                default(C1Color), null, (c, o, n) => c.OnSelectionForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="CursorBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("CursorBackground",
                default(C1Color), null, (c, o, n) => c.OnCursorBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="CursorForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("CursorForeground",
                default(C1Color), null, (c, o, n) => c.OnCursorForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("RowHeaderSelectedBackground",
                default(C1Color), null, (c, o, n) => c.OnRowHeaderSelectedBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("ColumnHeaderSelectedBackground",
                default(C1Color), null, (c, o, n) => c.OnColumnHeaderSelectedBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("RowHeaderSelectedForeground",
                default(C1Color), null, (c, o, n) => c.OnRowHeaderSelectedForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Color>("ColumnHeaderSelectedForeground",
                default(C1Color), null, (c, o, n) => c.OnColumnHeaderSelectedForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="RowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>(nameof(RowStyle), default(C1Style),
                null, (c, o, n) => c.OnRowStyleChanged());

        /// <summary>
        /// Identifies the <see cref="AlternatingRowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>(nameof(AlternatingRowStyle), default(C1Style),
                null, (c, o, n) => c.OnAlternatingRowStyleChanged());

        /// <summary>
        /// Identifies the <see cref="GroupRowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>(nameof(GroupRowStyle), DEFAULT_GROUP_ROW_STYLE,
                null, (c, o, n) => c.OnGroupRowStyleChanged());

        /// <summary>
        /// Identifies the <see cref="NewRowStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1Style>(nameof(NewRowStyle), default(C1Style),
                null, (c, o, n) => c.OnNewRowStyleChanged());

        /// <summary>
        /// Identifies the <see cref="GroupRowFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontSize?>("GroupRowFontSize",
                null, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="GroupRowFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, string>("GroupRowFontFamily",
                null, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="GroupRowFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontWeight>("GroupRowFontWeight",
                C1StyleFontWeight.Normal, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="GroupRowFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, C1StyleFontStyle>("GroupRowFontStyle",
                C1StyleFontStyle.Normal, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="DefaultGroupRowHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLength>(
                "DefaultGroupRowHeight", new GridLength(41), null,
                    (c,o,n) => c.OnDefaultGroupRowHeightChanged());

        /// <summary>
        /// Identifies the <see cref="ShowOutlineBar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOutlineBarProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("ShowOutlineBar",
                false, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="GroupRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridGroupRowPosition>("GroupRowPosition",
                GridGroupRowPosition.AboveData,
                null,
                (c, o, n) => c.OnGroupRowPositionChanged());

        /// <summary>
        /// Identifies the <see cref="NewRowPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridNewRowPosition>(
                "NewRowPosition", GridNewRowPosition.None, null,
                    (c, o, n) => c.OnNewRowPositionChanged());

        /// <summary>
        /// Identifies the <see cref="NewRowPlaceholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowPlaceholderProperty =
            DependencyPropertyEx.Register<FlexGrid, string>(
                nameof(NewRowPlaceholder), default(string),
                    null, (c, o, n) => c.OnNewRowPlaceholderChanged());

        /// <summary>
        /// Identifies the <see cref="SortAscendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortAscendingIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("SortAscendingIconTemplate",
                default(RenderFragment<C1Style>),
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="SortDescendingIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortDescendingIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("SortDescendingIconTemplate",
                default(RenderFragment<C1Style>),
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="SortIndeterminateIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIndeterminateIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("SortIndeterminateIconTemplate",
                default(RenderFragment<C1Style>),
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="SortIconPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SortIconPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridSortIconPosition>(
                "SortIconPosition", GridSortIconPosition.Inline, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="GroupExpandedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupExpandedIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("GroupExpandedIconTemplate",
                C1IconTemplate.ChevronDown, null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="GroupCollapsedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupCollapsedIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("GroupCollapsedIconTemplate",
                default(RenderFragment<C1Style>),
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="EditIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("EditIconTemplate",
                C1IconTemplate.Edit,
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="NewRowIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewRowIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("NewRowIconTemplate",
                C1IconTemplate.Asterisk,
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="FilterIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("FilterIconTemplate",
                C1IconTemplate.Funnel,
                null, (c, o, n) => c.Refresh());


        /// <summary>
        /// Identifies the <see cref="ColumnOptionsIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnOptionsIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, RenderFragment<C1Style>>("ColumnOptionsIconTemplate",
                C1IconTemplate.ThreeDotsHorizontal,
                null, (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="ShowSelectionMenu"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSelectionMenuProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(ShowSelectionMenu), true,
                null, (c, o, n) => { });
    }
}
