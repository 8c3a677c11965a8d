using System;
using System.Linq;
using C1.Chart;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents a trend line series.
    /// </summary>
    public class TrendLine : Series, IDataLabelProvider
    {
        /// <summary>
        /// All fit settings live in the calculator; its PropertyChanged is the single path by which
        /// their changes invalidate the series.
        /// </summary>
        TrendLineCalculator _calc;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrendLine"/> class.
        /// </summary>
        public TrendLine()
            : base()
        {
            _calc = new TrendLineCalculator();
            _calc.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
        }

        #region object model

        /// <summary>
        /// Gets or sets a value that specifies the way the trend line is calculated.
        /// </summary>
        [Parameter]
        public FitType FitType
        {
            get { return _calc.FitType; }
            set { _calc.FitType = value; }
        }

        /// <summary>
        /// Gets or sets the order of the polynomial fit.
        /// </summary>
        /// <remarks>
        /// The order property only applies when the <see cref="FitType"/> is set to Polynomial.
        /// </remarks>
        [Parameter]
        public int Order
        {
            get { return _calc.Order; }
            set { _calc.Order = value; }
        }

        /// <summary>
        /// Gets or sets the sample count used in calculations.
        /// </summary>
        [Parameter]
        public int SampleCount
        {
            get { return _calc.SampleCount; }
            set { _calc.SampleCount = value; }
        }

        /// <summary>
        /// Gets or sets the minimum value of the X axis. Values lower than this are not included in the fit.
        /// </summary>
        [Parameter]
        public double MinX
        {
            get { return _calc.MinX; }
            set { _calc.MinX = value; }
        }

        /// <summary>
        /// Gets or sets the maximum value of the X axis. Values higher than this are not included in the fit.
        /// </summary>
        [Parameter]
        public double MaxX
        {
            get { return _calc.MaxX; }
            set { _calc.MaxX = value; }
        }

        /// <summary>
        /// Gets the coefficients found by the trend line algorithm
        ///  </summary>
        public double[] Coefficients
        {
            get
            {
                return _calc.Coeffs;
            }
        }

        #endregion

        #region ** overrides

        /// <inheritdoc />
        public override double[] GetValues(int dim)
        {
            // The base series stores Y at index 0 and X at index 1, so the calculator gets them in
            // that order. The fit is recomputed on every call, whichever dimension is asked for.
            _calc.Calculate(base.GetValues(1), base.GetValues(0));
            if (dim == 0)
            {
                return _calc.YVals;
            }
            else if (dim == 1)
            {
                return _calc.XVals;
            }
            // Dimensions other than 0 and 1 have no trend values.
            return null;
        }

        /// <inheritdoc />
        protected override void OnDataSourceChanged()
        {
            // The calculator cache is cleared before the base notifies, so a redraw caused by the
            // change never reads a fit from the old data.
            _calc.ClearCache();
            base.OnDataSourceChanged();
        }

        /// <inheritdoc />
        protected override ChartType? GetChartType()
        {
            return C1.Chart.ChartType.Line;
        }

        #endregion

        #region IDataLabelProvider

        /// <summary>
        /// Labels go only on fitted points whose X, rounded to six decimals, is one of the source X
        /// values exactly.
        /// </summary>
        bool IDataLabelProvider.IsDataLabel(DataPoint pt)
        {
            var xVals = base.GetValues(1);
            return xVals != null && xVals.Contains(Math.Round(pt.DataX, 6));
        }

        #endregion
    }
}
