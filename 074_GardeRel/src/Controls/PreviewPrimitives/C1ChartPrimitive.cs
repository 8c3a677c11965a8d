/*
 * A user control that previews sample data in two charts placed in a split container: a FlexChart
 * with four random series and a FlexPie with one random list. The constructor fills both charts,
 * sets localized titles, then applies the starting 2D and 3D views. The chosen views are kept in
 * the _view2D and _view3D fields, which the View2D and View3D setters compare against before
 * calling SetView2D or SetView3D. The remaining properties switch header, footer, legend, grid and
 * side-by-side layout directly on the chart controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Chart;
using C1.Win.SplitContainer;

namespace GardeRel.Controls.PreviewPrimitives
{
    public partial class C1ChartPrimitive : PreviewPrimitiveUserControl
    {
        /// <summary>
        /// Holds the last value passed to SetView2D and is the only source for the View2D getter,
        /// since the chart type is never read back from the chart.
        /// </summary>
        ChartView2D _view2D;
        ChartView3D _view3D;

        public C1ChartPrimitive()
        {
            InitializeComponent();

            // Clearing first means the chart holds exactly the four series added below.
            ccChart2D.Series.Clear();
            // Each point's X drives the horizontal axis, and each series binds Y as its value.
            ccChart2D.BindingX = "X";
            // Each series gets its own list; for example CreateDataList(10, 1, 10) yields ten
            // points with X from 0 to 9 and Y from 1 to 9.
            ccChart2D.Series.Add(new Series()
            {
                Name = "X",
                Binding = "Y",
                LegendGroup = Strings.C1ChartPrimitive.Series0,
                DataSource = CreateDataList(10, 1, 10)
            });

            ccChart2D.Series.Add(new Series()
            {
                Name = "X",
                Binding = "Y",
                LegendGroup = Strings.C1ChartPrimitive.Series1,
                DataSource = CreateDataList(10, 20, 46)
            });

            ccChart2D.Series.Add(new Series()
            {
                Name = "X",
                Binding = "Y",
                LegendGroup = Strings.C1ChartPrimitive.Series2,
                DataSource = CreateDataList(10, 30, 77)
            });

            ccChart2D.Series.Add(new Series()
            {
                Name = "X",
                Binding = "Y",
                LegendGroup = Strings.C1ChartPrimitive.Series3,
                DataSource = CreateDataList(10, 50, 97)
            });

            ccChart3D.Binding = "Y";
            ccChart3D.BindingName = "X";
            // The label shows the slice's X value and its share of the total, formatted as a
            // whole-number percentage.
            ccChart3D.DataLabel.Content = "{x} : {p:0}%";
            ccChart3D.InnerRadius = 0.6;
            ccChart3D.DataSource = CreateDataList(10, 50, 97);

            ccChart2D.Header.Content = Strings.C1ChartPrimitive.ChartHeader;
            ccChart2D.Footer.Content = Strings.C1ChartPrimitive.ChartFooter;
            ccChart2D.AxisX.Title = Strings.C1ChartPrimitive.AxisX;
            ccChart2D.AxisY.Title = Strings.C1ChartPrimitive.AxisY;
            ccChart3D.Header.Content = Strings.C1ChartPrimitive.ChartHeader;
            ccChart3D.Footer.Content = Strings.C1ChartPrimitive.ChartFooter;

            // These are called directly rather than through View2D and View3D. Those setters
            // return early when the value equals the field, which could skip applying the view if
            // it matched the field's default.
            SetView2D(ChartView2D.Area);
            SetView3D(ChartView3D.Pie);
        }

        /// <summary>
        /// Builds total points with X = 0..total-1 and a random Y. Random.Next excludes max, so Y
        /// lies in min..max-1. A total of 0 gives an empty list, and min greater than max throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private List<Point> CreateDataList(int total, int min, int max)
        {
            var list = new List<Point>();
            var rnd = new Random();
            for (var i = 0; i < total; i++)
            {
                list.Add(new Point(i, rnd.Next(min, max)));
            }

            return list;
        }

        private void SetView2D(ChartView2D value)
        {
            _view2D = value;
            // A value not handled below is still stored in the field but leaves the chart type
            // unchanged.
            switch (_view2D)
            {
                case ChartView2D.Area:
                    this.ccChart2D.ChartType = C1.Chart.ChartType.Area;
                    break;

                case ChartView2D.Bar:
                    this.ccChart2D.ChartType = C1.Chart.ChartType.Bar;
                    break;

                case ChartView2D.Scatter:
                    // Scatter is drawn with the Line chart type.
                    this.ccChart2D.ChartType = C1.Chart.ChartType.Line;
                    break;

            }
        }

        private void SetView3D(ChartView3D value)
        {
            _view3D = value;
            // Pie uses no hole and labels that follow the circle. Doughnut leaves a half-radius
            // hole and centers its labels.
            switch (_view3D)
            {
                case ChartView3D.Pie:
                    ccChart3D.DataLabel.Position = C1.Chart.PieLabelPosition.Circular;
                    ccChart3D.InnerRadius = 0;
                    break;

                case ChartView3D.Doughnut:
                    ccChart3D.DataLabel.Position = C1.Chart.PieLabelPosition.Center;
                    ccChart3D.InnerRadius = 0.5;
                    break;
            }
        }

        public override void ApplyTheme(C1.Win.Themes.C1Theme theme)
        {
            base.ApplyTheme(theme);

            // The theme is passed on to the split container and both charts so that all of them
            // match the themed control.
            this.cscContainer.ThemeChanged(theme);
            this.ccChart2D.ThemeChanged(theme);
            this.ccChart3D.ThemeChanged(theme);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool SideBySide
        {
            // Reports side-by-side only while the 2D panel is docked left. Setting it false
            // undocks that panel by setting Dock to None.
            get => cspChart2D.Dock == PanelDockStyle.Left;
            set
            {
                if (this.SideBySide == value)
                {
                    return;
                }

                this.cspChart2D.Dock = value ? PanelDockStyle.Left : PanelDockStyle.None;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartView2D View2D
        {
            get => this._view2D;
            set
            {
                if (this._view2D == value)
                {
                    return;
                }

                SetView2D(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool FooterVisible2D
        {
            get
            {
                // Counts as visible when any footer text exists. Setting it true writes the fixed
                // "Chart Footer" literal, not the localized text set in the constructor.
                return !string.IsNullOrEmpty(this.ccChart2D.Footer.Content);
            }
            set
            {
                if (value)
                {
                    this.ccChart2D.Footer.Content = "Chart Footer";
                }
                else
                {
                    this.ccChart2D.Footer.Content = string.Empty;
                }                
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HeaderVisible2D
        {
            get
            {
                // Turning the header back on replaces the localized header with the literal "Chart
                // Header".
                return !string.IsNullOrEmpty(this.ccChart2D.Header.Content);
            }
            set
            {
                if (value)
                {
                    this.ccChart2D.Header.Content = "Chart Header";
                }
                else
                {
                    this.ccChart2D.Header.Content = string.Empty;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool LegendVisible2D
        {
            get
            {
                // Only the first series is checked, so this assumes the setter keeps every series
                // in step. It throws if the chart has no series.
                if (this.ccChart2D.Series[0].Visibility == SeriesVisibility.Visible)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Hiding uses SeriesVisibility.Plot rather than Hidden, so the data stays drawn
                // and only the legend entries go away.
                foreach(var series in this.ccChart2D.Series)
                {
                    if (value)
                    {
                        series.Visibility = SeriesVisibility.Visible;
                    }
                    else
                    {
                        series.Visibility = SeriesVisibility.Plot;
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool MinorGridVisible2D
        {
            get
            {
                // The getter reads only the X axis, relying on the setter to keep both axes equal.
                return this.ccChart2D.AxisX.MinorGrid;
            }
            set
            {
                this.ccChart2D.AxisX.MinorGrid = value;
                this.ccChart2D.AxisY.MinorGrid = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartView3D View3D
        {
            // Works like View2D: repeating the current value makes no change to the pie.
            get => this._view3D;
            set
            {
                if (this._view3D == value)
                {
                    return;
                }

                SetView3D(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool FooterVisible3D
        {
            get
            {
                // Works like FooterVisible2D, applied to the pie chart's footer.
                return !string.IsNullOrEmpty(this.ccChart3D.Footer.Content);
            }
            set
            {
                if (value)
                {
                    this.ccChart3D.Footer.Content = "Chart Footer";
                }
                else
                {
                    this.ccChart3D.Footer.Content = string.Empty;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HeaderVisible3D
        {
            get
            {
                // Works like HeaderVisible2D, applied to the pie chart's header.
                return !string.IsNullOrEmpty(this.ccChart3D.Header.Content);
            }
            set
            {
                if (value)
                {
                    this.ccChart3D.Header.Content = "Chart Header";
                }
                else
                {
                    this.ccChart3D.Header.Content = string.Empty;
                }
            }
        }
    }
}
