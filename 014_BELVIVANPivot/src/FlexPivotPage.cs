using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using BELVIVAN.Pivot;
using BELVIVAN.Grid;
using System.Windows.Resources;
using BELVIVAN.Core;
using BELVIVAN.Chart;
using BELVIVAN.Ribbon;
using BELVIVAN.TabControl;
using System.Windows.Media;
using C1.Chart;
using C1.PivotEngine;

namespace BELVIVAN.Pivot
{
    partial class FlexPivotPage : IComponent
    {
        // ** object model

        /// <summary>
        /// Gets or sets the data source for this <see cref="FlexPivotPage"/> control.
        /// </summary>
        public object DataSource
        {
            // Stored in a dependency property so BindChildElements can bind the panel's DataSource
            // and the raw data grid's ItemsSource to it; the change callback does nothing here.
            get { return GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }




        /// <summary>
        /// Gets or sets whether the page should include a tab showing the raw data.
        /// </summary>
        [Category("Behavior")]
        [Description("Whether the page should include a tab showing the raw data.& quot")]
        [DefaultValue(true)]
        public bool ShowRawData
        {
            get { return (bool)GetValue(ShowRawDataProperty); }
            set { SetValue(ShowRawDataProperty, value); }
        }
        /// <summary>
        /// Adds or removes the raw data tab item itself rather than hiding it, so the tab strip
        /// shows no empty tab; it does nothing until a template has been applied.
        /// </summary>
        void OnShowRawDataChanged()
        {
            if (this.IsUIInitialized)
            {
                if (this.ShowRawData)
                {
                    // Contains guards against adding the same tab item twice when the property is
                    // set to true again or the template is reapplied.
                    if (!this._elementTab.Items.Contains(this._elementTabRawData))
                    {
                        this._elementTab.Items.Add(this._elementTabRawData);
                    }
                }
                else
                {
                    // The tab item reference stays in _elementTabRawData after removal, so a later
                    // change back to true can add the same item again.
                    if (this._elementTab.Items.Contains(this._elementTabRawData))
                    {
                        this._elementTab.Items.Remove(this._elementTabRawData);
                    }
                }
            }
        }



        /// <summary>
        /// Gets or sets whether the page should handle shortcut keys(open / save / undo / redo).
        /// </summary>
        [Description("Whether the page should handle shortcut keys(open / save / undo / redo).")]
        [DefaultValue(true)]
        public bool ShortcutsEnabled
        {
            get { return (bool)GetValue(ShortcutsEnabledProperty); }
            set { SetValue(ShortcutsEnabledProperty, value); }
        }



        /// <summary>
        /// Gets or sets whether the toolbar should include undo / redo buttons.
        /// </summary>
        [Description("Whether the toolbar should include undo / redo buttons.")]
        [DefaultValue(true)]
        public bool ShowUndoRedo
        {
            get { return (bool)GetValue(ShowUndoRedoProperty); }
            set { SetValue(ShowUndoRedoProperty, value); }
        }
        /// <summary>
        /// Visibility of the undo and redo buttons comes from a binding made in BindChildElements,
        /// not from this call; this only refreshes the toggle states.
        /// </summary>
        void OnShowUndoRedoChanged()
        {
            this.SynchronizeMenu();
        }



        /// <summary>
        /// Gets or sets the type of chart to create.
        /// </summary>
        [Category("Chart")]
        [Description("Determines the type of chart to create.")]
        [DefaultValue(ChartType.Bar)]
        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }
        /// <summary>
        /// Each chart option change refreshes every toggle so the menu matches the value whether it
        /// was set by code, by binding or by a click.
        /// </summary>
        void OnChartTypeChanged()
        {
            this.SynchronizeMenu();
        }

        /// <summary>
        /// Gets or sets whether series should be stacked or placed side-by-side.
        /// </summary>
        [Category("Chart")]
        [Description("Whether series should be stacked or placed side - by - side.")]
        [DefaultValue(true)]
        public bool Stacked
        {
            get { return (bool)GetValue(StackedProperty); }
            set { SetValue(StackedProperty, value); }
        }
        void OnStackedChanged()
        {
            this.SynchronizeMenu();
        }

        /// <summary>
        /// Gets or sets whether the chart should include a legend.
        /// </summary>
        [Category("Chart")]
        [Description("Whether the chart should include a legend.")]
        [DefaultValue(ShowLegend.Automatic)]
        public ShowLegend ShowLegend
        {
            get { return (ShowLegend)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the chart should include a title.
        /// </summary>
        [Category("Chart")]
        [Description("Whether the chart should include a title.")]
        [DefaultValue(true)]
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
        void OnShowTitleChanged()
        {
            this.SynchronizeMenu();
        }

        /// <summary>
        /// Gets or sets whether the chart should include gridlines along the X axis.
        /// </summary>
        [Category("Chart")]
        [Description("Whether the chart should include gridlines along the X axis.")]
        [DefaultValue(true)]
        public bool ShowGridLines
        {
            get { return (bool)GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }
        void OnShowGridLinesChanged()
        {
            this.SynchronizeMenu();
        }

        /// <summary>
        /// Gets or sets the color scheme for the chart.
        /// </summary>
        [Category("Chart")]
        [Description("Determines the color scheme for the chart.")]
        [DefaultValue(Palette.Standard)]
        public Palette Palette
        {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }
        void OnPaletteChanged()
        {
            this.SynchronizeMenu();
        }



        /// <summary>
        /// MAX_SERIES is shared with the registered default, so the designer default and the
        /// runtime default stay the same at 100.
        /// </summary>
        [DefaultValue(MAX_SERIES)]
        public int MaxSeries
        {
            get { return (int)GetValue(MaxSeriesProperty); }
            set { SetValue(MaxSeriesProperty, value); }
        }

        [DefaultValue(MAX_POINTS)]
        public int MaxPoints
        {
            get { return (int)GetValue(MaxPointsProperty); }
            set { SetValue(MaxPointsProperty, value); }
        }



        /// <summary>
        /// Gets or sets whether the chart should include only totals.
        /// </summary>
        [Description("Gets or sets whether the chart should include only totals.")]
        [DefaultValue(false)]
        public bool ChartTotals
        {
            get { return (bool)GetValue(ChartTotalsProperty); }
            set { SetValue(ChartTotalsProperty, value); }
        }
        void OnChartTotalsChanged()
        {
            this.SynchronizeMenu();
        }



        /// <summary>
        /// Gets or sets whether to show the detail records when the user right-clicks a cell.
        /// </summary>
        [Category("Grid")]
        [Description("Whether to show the detail records when the user right - clicks a cell.")]
        [DefaultValue(true)]
        public bool ShowDetailOnRightClick
        {
            get { return (bool)GetValue(ShowDetailOnRightClickProperty); }
            set { SetValue(ShowDetailOnRightClickProperty, value); }
        }



        /// <summary>
        /// This string must match the registered default brush, ARGB 255, 220, 230, 250 (hex ff,
        /// dc, e6, fa), or the designer will treat the default as a changed value.
        /// </summary>
        [DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
        public Brush SubtotalBackground
        {
            get { return (Brush)GetValue(SubtotalBackgroundProperty); }
            set { SetValue(SubtotalBackgroundProperty, value); }
        }



        [DefaultValue(true)]
        public bool CollapsibleSubtotals
        {
            get { return (bool)GetValue(CollapsibleSubtotalsProperty); }
            set { SetValue(CollapsibleSubtotalsProperty, value); }
        }



        /// <summary>
        /// The page value is two-way bound to the panel, and FlexPivotEngine_Updated copies the
        /// engine value back, so a loaded view keeps the menu in step.
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsRows
        {
            get { return (ShowTotals)GetValue(ShowTotalsRowsProperty); }
            set { SetValue(ShowTotalsRowsProperty, value); }
        }
        void OnShowTotalsRowsChanged()
        {
            this.SynchronizeMenu();
        }



        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsColumns
        {
            get { return (ShowTotals)GetValue(ShowTotalsColumnsProperty); }
            set { SetValue(ShowTotalsColumnsProperty, value); }
        }
        void OnShowTotalsColumnsChanged()
        {
            this.SynchronizeMenu();
        }



        [DefaultValue(true)]
        public bool ShowZeros
        {
            get { return (bool)GetValue(ShowZerosProperty); }
            set { SetValue(ShowZerosProperty, value); }
        }
        /// <summary>
        /// ShowZeros is also written back from the engine after every update while its binding is
        /// active.
        /// </summary>
        void OnShowZerosChanged()
        {
            this.SynchronizeMenu();
        }



        /// <summary>
        /// Gets or sets whether the chart should display an axis scroll bar when the number of data points is greater than MaxPoints.
        /// </summary>
        [Category("Chart")]
        [Description("Whether the chart should display an axis scroll bar when the number of data points is greater than MaxPoints.")]
        [DefaultValue(false)]
        public bool ScrollPoints
        {
            get { return (bool)GetValue(ScrollPointsProperty); }
            set { SetValue(ScrollPointsProperty, value); }
        }



        /// <summary>
        /// Gets or sets theme resources.
        /// </summary>
        public ResourceDictionary ThemeResources
        {
            get { return (ResourceDictionary)GetValue(ThemeResourcesProperty); }
            set { SetValue(ThemeResourcesProperty, value); }
        }
    }
}
