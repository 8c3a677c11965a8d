using System;
using System.Linq;
using System.ComponentModel;
using C1.Chart;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents a standalone Radar chart control.
    /// </summary>
    [ToolboxItem(true)]
    [LicenseProvider]
    public class FlexRadar : FlexChart, IRadarChart
    {
        private bool _reversed;
        private double _startAngle;
        private RadarChartType _radarChartType;
        private RadarRenderer _radarRenderer;

        _Point IRadarChart.Center
        {
            get
            {
                return _radarRenderer.Center;
            }
        }

        double IRadarChart.Radius
        {
            get
            {
                return _radarRenderer.Radius;
            }
        }

        ChartType IChart.ChartType
        {
            get
            {
                // A radar chart maps its own type onto the base chart types; unknown values fall
                // back to Line, and setting ChartType through the interface has no effect.
                switch (this.RadarChartType)
                {
                    case RadarChartType.Area:
                        return ChartType.Area;
                    case RadarChartType.Line:
                        return ChartType.Line;
                    case RadarChartType.LineSymbols:
                        return ChartType.LineSymbols;
                    case RadarChartType.Scatter:
                        return ChartType.Scatter;
                    default:
                        return ChartType.Line;
                }
            }
            set { }
        }
        /// <inheritdoc/>
        internal override ChartRenderer CreateChartRenderer()
        {
            // The renderer is also kept as a RadarRenderer so the radar-specific members can reach
            // its centre, radius and angle conversion without casting.
            _radarRenderer = new RadarRenderer(this);
            return _radarRenderer;
        }

        _Point IRadarChart.Convert(_Point pt)
        {
            return _radarRenderer.Convert(pt, this.AxisX, this.AxisY);
        }

        double IRadarChart.ConvertAngle(double val)
        {
            return _radarRenderer.ConvertAngle(val);
        }

        bool IRadarChart.IsPolar
        {
            get
            {
                return _radarRenderer.IsPolar;
            }
        }

        private ChartType ChartType { get; set; }

        /// <summary>
        /// Gets or sets the type of RadarChart. 
        /// </summary>
        /// <remarks>
        /// Default is <see cref="RadarChartType.Line"/>.
        /// </remarks>
        [Parameter]
        public RadarChartType RadarChartType
        {
            get
            {
                return _radarChartType;
            }
            set
            {
                if (_radarChartType != value)
                {
                    _radarChartType = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets initial angle of rotation, in degrees clockwise from 12 o'clock, of the first X axis value.  
        /// </summary>
        /// <remarks>
        /// Value can be between 0 and 360. Default is <c>0</c>.
        /// </remarks>
        [Parameter]
        public double StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                if (_startAngle != value)
                {
                    _startAngle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to draw the Y axis counter-clockwise.
        /// </summary>
        [Parameter]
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
    }
}
