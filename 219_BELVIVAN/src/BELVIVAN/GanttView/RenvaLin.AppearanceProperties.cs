using System;
using System.Resources;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

using C1.CodeGeneration;
using BELVIVAN.Ribbon;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// The Gantt View control.
    /// </summary>
    public partial class RenvaLin : Control, IComponent, IDisposable
    {
        #region ** properties
        /// <summary>
        /// Gets or sets the color style to be used for the start and finish lines.
        /// </summary>
        public Color StartFinishLineColor
        {
            // The value lives in StartFinishLineColorProperty, so styles, bindings and animations
            // can supply it. The getter's cast requires that property to be registered with type
            // Color.
            get { return (Color)GetValue(StartFinishLineColorProperty); }
            set { SetValue(StartFinishLineColorProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="StartFinishLineColor"/> property is changed.
        /// </summary>
        void OnStartFinishLineColorChanged()
        {
            // Color, font and visibility changes for the chart go through UpdateView, which
            // redraws the chart as a whole. The grid-only settings below use lighter calls
            // instead.
            UpdateView();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the start and finish lines.
        /// </summary>
        public bool ShowStartFinish
        {
            get { return (bool)GetValue(ShowStartFinishProperty); }
            set { SetValue(ShowStartFinishProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="ShowStartFinish"/> property is changed.
        /// </summary>
        void OnShowStartFinishChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the color of the highlighted background.
        /// </summary>
        public Color MarqueeColor
        {
            get { return (Color)GetValue(MarqueeColorProperty); }
            set { SetValue(MarqueeColorProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="MarqueeColor"/> property is changed.
        /// </summary>
        void OnMarqueeColorChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the color of the grid foreground.
        /// </summary>
        public Brush GridForeColor
        {
            get { return (Brush)GetValue(GridForeColorProperty); }
            set { SetValue(GridForeColorProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="GridForeColor"/> property is changed.
        /// </summary>
        void OnGridForeColorChanged()
        {
            if(_elementGridView != null)
            {
                // Runs only once the template has supplied the grid part. A value set before then
                // is not pushed here.
                _elementGridView.Foreground = GridForeColor;
                // Setting Foreground alone does not redraw rows already drawn, so Refresh is
                // called right after.
                _elementGridView.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the color of the highlighted background.
        /// </summary>
        public Brush HighlightBackColor
        {
            get { return (Brush)GetValue(HighlightBackColorProperty); }
            set { SetValue(HighlightBackColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the highlighted foreground.
        /// </summary>
        public Brush HighlightForeColor
        {
            get { return (Brush)GetValue(HighlightForeColorProperty); }
            set { SetValue(HighlightForeColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Gantt View control is read-only.
        /// </summary>
        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="ReadOnly"/> property is changed.
        /// </summary>
        void OnReadOnlyChanged()
        {
            // Toolbar item state is updated first. The header is then redrawn without a layout
            // pass (false), because read-only mode does not change the timescale range.
            UpdateToolStripItemState();
            if(_elementGanttChartView != null)
            {
                // Passing false invalidates the header without recalculating the timescale, unlike
                // the date handlers, which pass true.
                this._elementGanttChartView.InvalidateHeader(false);
            }
        }

        /// <summary>
        /// Gets or sets the color of the splitter.
        /// </summary>
        public Brush SplitterColor
        {
            get { return (Brush)GetValue(SplitterColorProperty); }
            set { SetValue(SplitterColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the tool bar background.
        /// </summary>
        public Brush ToolbarBackColor
        {
            get { return (Brush)GetValue(ToolbarBackColorProperty); }
            set { SetValue(ToolbarBackColorProperty, value); }
        }
                    
        /// <summary>
        /// Gets or sets the start date of the timescale.
        /// </summary>
        public DateTime? ChartStartDate
        {
            get { return (DateTime?)GetValue(ChartStartDateProperty); }
            set { SetValue(ChartStartDateProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="ChartStartDate"/> property is changed.
        /// </summary>
        void OnChartStartDateChanged()
        {
            if(_elementGanttChartView != null)
            {
                // The value is copied into the chart part before the header is invalidated, so the
                // redraw uses the new date. Null is passed through as is.
                _elementGanttChartView.ChartStartDate = ChartStartDate;
                // Passing true makes the header recompute the timescale, because the visible date
                // range has changed.
                _elementGanttChartView.InvalidateHeader(true);
            }
        }

        /// <summary>
        /// Gets or sets the finish date of the timescale.
        /// </summary>
        public DateTime? ChartFinishDate
        {
            get { return (DateTime?)GetValue(ChartFinishDateProperty); }
            set { SetValue(ChartFinishDateProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="ChartFinishDate"/> property is changed.
        /// </summary>
        void OnChartFinishDateChanged()
        {
            if (_elementGanttChartView != null)
            {
                // Same order as for the start date: copy the value first, then rebuild the header
                // with true.
                _elementGanttChartView.ChartFinishDate = ChartFinishDate;
                _elementGanttChartView.InvalidateHeader(true);
            }
        }

        /// <summary>
        /// Gets or sets the font family for the contents of this task bar.
        /// </summary>
        public FontFamily BarTextFontFamily
        {
            get { return (FontFamily)GetValue(BarTextFontFamilyProperty); }
            set { SetValue(BarTextFontFamilyProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="BarTextFontFamily"/> property is changed.
        /// </summary>
        void OnBarTextFontFamilyChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the font size for the contents of this task bar.
        /// </summary>
        public double BarTextFontSize
        {
            get { return (double)GetValue(BarTextFontSizeProperty); }
            set { SetValue(BarTextFontSizeProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="BarTextFontSize"/> property is changed.
        /// </summary>
        void OnBarTextFontSizeChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the font weight for the contents of this task bar.
        /// </summary>
        public FontWeight BarTextFontWeight
        {
            get { return (FontWeight)GetValue(BarTextFontWeightProperty); }
            set { SetValue(BarTextFontWeightProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="BarTextFontWeight"/> property is changed.
        /// </summary>
        void OnBarTextFontWeightChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the font family for the summary rows.
        /// </summary>
        public FontFamily SummaryFontFamily
        {
            get { return (FontFamily)GetValue(SummaryFontFamilyProperty); }
            set { SetValue(SummaryFontFamilyProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="SummaryFontFamily"/> property is changed.
        /// </summary>
        void OnSummaryFontFamilyChanged()
        {
            if (_elementGridView != null)
            {
                // Summary and group row fonts and colors are part of the grid row styles, so every
                // such change rebuilds them. Nothing happens before the grid part exists.
                _elementGridView.UpdateGridStyles();
            }
        }

        /// <summary>
        /// Gets or sets the font size for the summary rows.
        /// </summary>
        public double SummaryFontSize
        {
            get { return (double)GetValue(SummaryFontSizeProperty); }
            set { SetValue(SummaryFontSizeProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="SummaryFontSize"/> property is changed.
        /// </summary>
        void OnSummaryFontSizeChanged()
        {
            if (_elementGridView != null)
            {
                _elementGridView.UpdateGridStyles();
            }
        }

        /// <summary>
        /// Gets or sets the font weight for the summary rows.
        /// </summary>
        public FontWeight SummaryFontWeight
        {
            get { return (FontWeight)GetValue(SummaryFontWeightProperty); }
            set { SetValue(SummaryFontWeightProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="SummaryFontWeight"/> property is changed.
        /// </summary>
        void OnSummaryFontWeightChanged()
        {
            if (_elementGridView != null)
            {
                _elementGridView.UpdateGridStyles();
            }
        }

        /// <summary>
        /// Gets or sets the font family for the grouping rows.
        /// </summary>
        public FontFamily GroupFontFamily
        {
            get { return (FontFamily)GetValue(GroupFontFamilyProperty); }
            set { SetValue(GroupFontFamilyProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="GroupFontFamily"/> property is changed.
        /// </summary>
        void OnGroupFontFamilyChanged()
        {
            if (_elementGridView != null)
            {
                _elementGridView.UpdateGridStyles();
            }
        }

        /// <summary>
        /// Gets or sets the font size for the grouping rows.
        /// </summary>
        public double GroupFontSize
        {
            get { return (double)GetValue(GroupFontSizeProperty); }
            set { SetValue(GroupFontSizeProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="GroupFontSize"/> property is changed.
        /// </summary>
        void OnGroupFontSizeChanged()
        {
            if (_elementGridView != null)
            {
                _elementGridView.UpdateGridStyles();
            }
        }

        /// <summary>
        /// Gets or sets the font weight for the grouping rows.
        /// </summary>
        public FontWeight GroupFontWeight
        {
            get { return (FontWeight)GetValue(GroupFontWeightProperty); }
            set { SetValue(GroupFontWeightProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="GroupFontWeight"/> property is changed.
        /// </summary>
        void OnGroupFontWeightChanged()
        {
            if (_elementGridView != null)
            {
                _elementGridView.UpdateGridStyles();
            }
        }

        /// <summary>
        /// Gets or sets the color of the text for the contents of the task bars.
        /// </summary>
        public Brush BarTextForeColor
        {
            get { return (Brush)GetValue(BarTextForeColorProperty); }
            set { SetValue(BarTextForeColorProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="BarTextForeColor"/> property is changed.
        /// </summary>
        void OnBarTextForeColorChanged()
        {
            if(_elementGanttChartView != null)
            {
                // Only the chart part gets the new brush, and no redraw is requested here.
                _elementGanttChartView.Foreground = BarTextForeColor;
            }
        }

        /// <summary>
        /// Gets or sets the width of the grid inside GanttView.
        /// </summary>
        public double GridWidth
        {
            get { return (double)GetValue(GridWidthProperty); }
            set { SetValue(GridWidthProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="GridWidth"/> property is changed.
        /// </summary>
        void OnGridWidthChanged()
        {
            // make sure the value is valid
            if (this.GridWidth < 80.0)
            {
                // Any width below 80 is raised to 80, so 50 becomes 80. Setting the property again
                // re-enters this handler, and on that second pass the check no longer fires.
                this.GridWidth = 80.0;
            }
            // The column width is written only while the chart is visible. A width set while it is
            // hidden is stored but not applied here.
            if (_elementGanttChartView != null && _elementGanttChartView.IsVisible)
            {                
                // The grid is assumed to sit in column 0 of a parent Grid. If it has a different
                // parent, the width is silently not applied.
                System.Windows.Controls.Grid g = _elementGridView.Parent as System.Windows.Controls.Grid;
                if (g != null)
                {
                    g.ColumnDefinitions[0].Width =  new GridLength(GridWidth);
                }
            }
        }        

        /// <summary>
        /// Gets or sets the background color of the group row.
        /// </summary>
        public Brush GroupBackColor
        {
            get { return (Brush)GetValue(GroupBackColorProperty); }
            set { SetValue(GroupBackColorProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="GroupBackColor"/> property is changed.
        /// </summary>
        void OnGroupBackColorChanged()
        {
            if(_elementGridView != null)
            {
                _elementGridView.UpdateGridStyles();
            }
        }

        /// <summary>
        /// Gets or sets resource dictionary of GanttView.
        /// </summary>
        /// <remarks>
        /// To define the style to the resource dictionary with "RenvaLinTheme" key in the resource dictionary), 
        /// you can also set the "Theme" property to this resource dictionary.
        /// </remarks>
        public ResourceDictionary Theme
        {
            get { return (ResourceDictionary)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }


        /// <summary>
        /// Called when the <see cref="Theme"/> property is changed.
        /// </summary>
        void OnThemeChanged()
        {
            // A new theme can change the header brush, so the header foreground is reapplied
            // through the same path as a ViewHeaderForeground change.
            OnViewHeaderForegroundChanged();
        }

        /// <summary>
        /// Gets or sets the color of the header of the task bar chart.
        /// </summary>
        public Brush ViewHeaderForeground
        {
            get { return (Brush)GetValue(ViewHeaderForegroundProperty); }
            set { SetValue(ViewHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="ViewHeaderForeground"/> property is changed.
        /// </summary>
        void OnViewHeaderForegroundChanged()
        {
            // The header brush is applied through InvalidateChartForeground rather than set
            // directly here.
            this.InvalidateChartForeground();
        }
        #endregion
    }
}
