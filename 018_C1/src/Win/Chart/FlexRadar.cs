/*
 * FlexRadar is a FlexChart that keeps three radar settings: the radar chart type, the start angle
 * and the plotting direction. Each setter calls Redraw only when the stored value actually
 * changes. CreateChartRenderer builds a RadarRenderer, hands it to the base chart and keeps a
 * reference to it. The IRadarChart members Center, Radius, Convert, ConvertAngle and IsPolar
 * forward to that reference, so they rely on CreateChartRenderer having run. At design time, when
 * there is no DataSource and no BindingX, GetXItems returns placeholder x items instead of bound
 * ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;

using C1.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a charting control that renders radar chart and polar chart.
    /// </summary>
    /// <seealso cref="C1.Win.Chart.FlexChart" />
    /// <seealso cref="C1.Chart.IRadarChart" />
    [C1Description("FlexRadar", "Represents a charting control that renders radar chart and polar chart.")]
    [ToolboxBitmap(typeof(FlexRadar), "FlexChart.png")]
    [ToolboxItem(true)]
    [Designer("C1.Win.Chart.Design.FlexRadarDesigner, C1.Win.FlexChart.6.Design.Server, Version=6.0.20223.584")]
    public class FlexRadar : FlexChart, IRadarChart
    {
        #region Fields

        private bool _reversed;
        private double _startAngle;
        private RadarChartType _radarChartType;
        /// <summary>
        /// Set in CreateChartRenderer; the same instance is returned to the base class, so geometry
        /// queries read the renderer that draws the chart.
        /// </summary>
        private RadarRenderer _radarRenderer;

        /// <summary>
        /// Design-time placeholders: GetXItems returns designTimeXItems when nothing is bound, and
        /// RadarSeries reads designTimeYValues as its default y data for dimension 0.
        /// </summary>
        internal System.Collections.Generic.List<object> designTimeXItems;
        internal double[] designTimeYValues;
        #endregion

        #region IRadarChart Members

        _Point IRadarChart.Center
        {
            get { return _radarRenderer.Center; }
        }

        double IRadarChart.Radius
        {
            get { return _radarRenderer.Radius; }
        }

        /// <summary>
        /// Maps each of the four radar types to the ChartType of the same name, and any other value
        /// falls back to Line.
        /// </summary>
        C1.Chart.ChartType IChart.ChartType
        {
            get
            {
                switch (this.ChartType)
                {
                    case RadarChartType.Area:
                        return C1.Chart.ChartType.Area;
                    case RadarChartType.Line:
                        return C1.Chart.ChartType.Line;
                    case RadarChartType.LineSymbols:
                        return C1.Chart.ChartType.LineSymbols;
                    case RadarChartType.Scatter:
                        return C1.Chart.ChartType.Scatter;
                }

                return C1.Chart.ChartType.Line;
            }
            // Assignments through the interface are discarded, so the type can only be changed
            // through the public ChartType property.
            set
            {
            }
        }

        #endregion

        internal override ChartRenderer CreateChartRenderer()
        {
            _radarRenderer = new RadarRenderer(this);
            return _radarRenderer;
        }

        _Point IRadarChart.Convert(_Point pt)
        {
            // Passes the chart's current AxisX and AxisY, so the result follows the axis ranges at
            // the moment of the call.
            return _radarRenderer.Convert(pt, this.AxisX, this.AxisY);
        }

        double IRadarChart.ConvertAngle(double val)
        {
            return _radarRenderer.ConvertAngle(val);
        }

        bool IRadarChart.IsPolar
        {
            get { return _radarRenderer.IsPolar; }
        }
        #region Properties
        /// <summary>
        /// Gets or sets chart type.
        /// </summary>
        [C1Description("FlexRadar.ChartType", "Gets or sets chart type.")]
        public C1.Chart.RadarChartType ChartType
        {
            get
            {
                return this._radarChartType;
            }
            set
            {
                // The equality check skips Redraw when the same type is assigned again.
                if (this._radarChartType != value)
                {
                    this._radarChartType = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or set the starting angle.
        /// </summary>
        [C1Description("FlexRadar.StartAngle", "Gets or set the starting angle.")]
        public double StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                // No range check or normalisation is done, so any double is stored as given.
                if (_startAngle != value)
                {
                    _startAngle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating direction of plotting.
        /// </summary>
        /// <value>
        /// true if reversed; otherwise, false.
        /// </value>
        [C1Description("FlexRadar.Reversed", "Gets or sets a value indicating direction of plotting.")]
        public bool Reversed
        {
            get
            {
                return _reversed;
            }
            set
            {
                if (_reversed != value)
                {
                    _reversed = value;
                    Redraw();
                }
            }
        }
        #endregion

        #region IChart

        System.Collections.Generic.List<object> IChart.GetXItems()
        {
            // All three conditions must hold. For example, at design time with a DataSource set,
            // the real bound items are returned.
            if (isDesignTime() && DataSource == null && string.IsNullOrEmpty(BindingX))
            {
                return designTimeXItems;
            }
            return GetXItemsInternal();
        }
        #endregion
    }
}
