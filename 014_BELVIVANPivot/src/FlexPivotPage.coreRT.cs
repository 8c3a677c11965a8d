/*
 * Registers the page's dependency properties through DependencyPropertyEx.Register, giving each a
 * name, a default value and a change callback. Properties that have a menu toggle call their
 * On...Changed method, which runs SynchronizeMenu to refresh the check marks. ShowRawData instead
 * adds or removes the raw-data tab. Most properties with empty callbacks reach the child controls
 * only through the bindings created in BindChildElements. Those bindings are TwoWay by default, so
 * a change made in a child also flows back here and fires these callbacks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BELVIVAN.Core;
using C1.Chart;
using C1.PivotEngine;
using BELVIVAN.Grid;

namespace BELVIVAN.Pivot
{
    partial class FlexPivotPage : Control
    {
        /// <summary>
        /// Bound TwoWay to the panel's DataSource and OneWay to the raw-data grid's ItemsSource, so
        /// the callback does no work.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyPropertyEx.Register<FlexPivotPage, object>(
                nameof(DataSource), // propertyName
                null, // defaultValue
                null,
                (c, o, n) => { }
                );



        /// <summary>
        /// Defaults to true, so the raw-data tab is shown. The callback has no effect until
        /// IsUIInitialized is set, which is why InitializeUI calls OnShowRawDataChanged again.
        /// </summary>
        public static readonly DependencyProperty ShowRawDataProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ShowRawData), // propertyName
                true, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnShowRawDataChanged();
                }
                );

        /// <summary>
        /// Only stores the value; no binding or callback uses it.
        /// </summary>
        public static readonly DependencyProperty ShortcutsEnabledProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ShortcutsEnabled), // propertyName
                true, // defaultValue
                null,
                (c, o, n) => { }
                );

        /// <summary>
        /// The undo and redo buttons' Visibility is bound to this through VisibilityConverter; the
        /// callback only refreshes the menu.
        /// </summary>
        public static readonly DependencyProperty ShowUndoRedoProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ShowUndoRedo), // propertyName
                true, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnShowUndoRedoChanged();
                }
                );

        /// <summary>
        /// Bound TwoWay to the chart; the callback checks the chart-type tool whose Tag equals the
        /// new value and clears the others.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyPropertyEx.Register<FlexPivotPage, ChartType>(
                nameof(ChartType), // propertyName
                ChartType.Bar, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnChartTypeChanged();
                }
                );

        public static readonly DependencyProperty StackedProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(Stacked), // propertyName
                true, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnStackedChanged();
                }
                );

        /// <summary>
        /// There is no menu toggle for the legend, so nothing needs refreshing here; the value
        /// reaches the chart only through its binding.
        /// </summary>
        public static readonly DependencyProperty ShowLegendProperty =
            DependencyPropertyEx.Register<FlexPivotPage, ShowLegend>(
                nameof(ShowLegend), // propertyName
                ShowLegend.Automatic, // defaultValue
                null,
                (c, o, n) =>
                {
                }
                );

        public static readonly DependencyProperty ShowTitleProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ShowTitle), // propertyName
                true, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnShowTitleChanged();
                }
                );

        public static readonly DependencyProperty ShowGridLinesProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ShowGridLines), // propertyName
                true, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnShowGridLinesChanged();
                }
                );

        /// <summary>
        /// Defaults to Standard; if it is set to Custom, no palette tool ends up checked.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyPropertyEx.Register<FlexPivotPage, Palette>(
                nameof(Palette), // propertyName
                Palette.Standard, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnPaletteChanged();
                }
                );

        /// <summary>
        /// Defaults to MAX_SERIES (100) and is passed to the chart's MaxSeries by binding;
        /// MaxPoints below does the same with MAX_POINTS (100).
        /// </summary>
        public static readonly DependencyProperty MaxSeriesProperty =
            DependencyPropertyEx.Register<FlexPivotPage, int>(
                nameof(MaxSeries), // propertyName
                MAX_SERIES, // defaultValue
                null,
                (c, o, n) => { }
                );

        public static readonly DependencyProperty MaxPointsProperty =
            DependencyPropertyEx.Register<FlexPivotPage, int>(
                nameof(MaxPoints), // propertyName
                MAX_POINTS, // defaultValue
                null,
                (c, o, n) => { }
                );

        /// <summary>
        /// Turning totals-only on from the menu also raises the engine's column totals from
        /// NoTotals to GrandTotals, but setting this property directly only refreshes the menu.
        /// </summary>
        public static readonly DependencyProperty ChartTotalsProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ChartTotals), // propertyName
                false, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnChartTotalsChanged();
                }
                );

        public static readonly DependencyProperty ShowDetailOnRightClickProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ShowDetailOnRightClick), // propertyName
                true, // defaultValue
                null,
                (c, o, n) => { }
                );

        /// <summary>
        /// The default brush is created once at registration, so every page that keeps the default
        /// shares that one SolidColorBrush (ARGB 255, 220, 230, 250).
        /// </summary>
        public static readonly DependencyProperty SubtotalBackgroundProperty =
            DependencyPropertyEx.Register<FlexPivotPage, Brush>(
                nameof(SubtotalBackground), // propertyName
                new SolidColorBrush(Color.FromArgb(255, 220, 230, 250)), // defaultValue
                null,
                (c, o, n) => { }
                );

        public static readonly DependencyProperty CollapsibleSubtotalsProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(CollapsibleSubtotals), // propertyName
                true, // defaultValue
                null,
                (c, o, n) => { }
                );

        /// <summary>
        /// Bound TwoWay to the panel, and FlexPivotEngine_Updated copies the engine's value back
        /// while the binding exists; the callback checks the row-totals toggle matching the value
        /// and clears the other two.
        /// </summary>
        public static readonly DependencyProperty ShowTotalsRowsProperty =
            DependencyPropertyEx.Register<FlexPivotPage, ShowTotals>(
                nameof(ShowTotalsRows), // propertyName
                ShowTotals.GrandTotals, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnShowTotalsRowsChanged();
                }
                );

        public static readonly DependencyProperty ShowTotalsColumnsProperty =
            DependencyPropertyEx.Register<FlexPivotPage, ShowTotals>(
                nameof(ShowTotalsColumns), // propertyName
                ShowTotals.GrandTotals, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnShowTotalsColumnsChanged();
                }
                );

        /// <summary>
        /// Kept in step with the engine the same way as the totals settings, and mirrored on the
        /// MenuZeros toggle.
        /// </summary>
        public static readonly DependencyProperty ShowZerosProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ShowZeros), // propertyName
                true, // defaultValue
                null,
                (c, o, n) =>
                {
c.OnShowZerosChanged();
                }
                );

        public static readonly DependencyProperty ScrollPointsProperty =
            DependencyPropertyEx.Register<FlexPivotPage, bool>(
                nameof(ScrollPoints), // propertyName
                false, // defaultValue
                null,
                (c, o, n) => { }
                );

        /// <summary>
        /// Bound to the pivot grid and panel; ShowReportOptions also reads its brushes, so with the
        /// null default the dialog falls back to a white background and black text.
        /// </summary>
        public static readonly DependencyProperty ThemeResourcesProperty =
            DependencyPropertyEx.Register<FlexPivotPage, ResourceDictionary>(
                nameof(ThemeResources), // propertyName
                null, // defaultValue
                null,
                (c, o, n) => { }
                );
    }
}
