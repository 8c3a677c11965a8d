using System;
using System.Collections;
using System.Collections.Generic;
using C1.Chart;
using C1.Chart.Finance;
using System.Dynamic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents a Bollinger Bands series.
    /// </summary>
    public class BollingerBands : IndicatorBase, C1.Chart.Finance.IBollingerBands, C1.Chart.Finance.IOverlayIndicator, C1.Chart.Finance.IFinancialSeries, C1.Chart.ISeries, C1.Chart.IStyleProvider
    {
        #region Ctors
        #endregion

        #region Dependency properties
        /// <summary>
        /// Identifies the <see cref="Multiplier"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MultiplierProperty =
            DependencyProperty.Register("Multiplier", typeof(int), typeof(BollingerBands),
                new PropertyMetadata(2, OnMultiplierChanged));

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets how far above and below the moving average prices must trade to generate trading signal. 
        /// </summary>
        /// <remarks>
        /// Default value is 2.
        /// The recommended amount is two standard deviations.
        /// </remarks>
        public int Multiplier
        {
            get { return (int)GetValue(MultiplierProperty); }
            set { SetValue(MultiplierProperty, value); }
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Runs for every Multiplier change, including one made in XAML, and casts _calc straight
        /// to BollingerBandsCalculator. It assumes _calc already exists and came from
        /// CreateCalculator. No range check is made here, so zero or a negative multiplier reaches
        /// the calculator.
        /// </summary>
        static private void OnMultiplierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as IndicatorBase)._calc as BollingerBandsCalculator).Multiplier = (int)e.NewValue;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Gives the base class this series' calculator. The property-changed handlers and the
        /// value getters all cast _calc to this exact type, so returning anything else would make
        /// those casts yield null.
        /// </summary>
        internal override C1.Chart.Finance.BaseIndicatorCalculator CreateCalculator()
        {
            return new BollingerBandsCalculator();
        }

        #endregion

        #region Overrides
        FinancialChartType? C1.Chart.Finance.IFinancialSeries.ChartType
        {
            get { return FinancialChartType.Line; }
        }
        #endregion

        #region Prediction
        /// <summary>
        /// Gets an array of lower values on the Bollinger Bands plot.
        /// </summary>
        public double[] LowerYVals
        {
            get
            {
                var calc = _calc as BollingerBandsCalculator;
                return (calc != null ? calc.LowerYVals : null);
            }
        }

        /// <summary>
        /// Gets an array of X values which correspond to the times of the closing values of the Bollinger Bands plot.
        /// </summary>
        public double[] XVals
        {
            get
            {
                var calc = _calc as BollingerBandsCalculator;
                return (calc != null ? calc.XVals : null);
            }
        }

        /// <summary>
        /// Gets an array of upper values on the Bollinger Bands plot.
        /// </summary>
        public double[] UpperYVals
        {
            get
            {
                var calc = _calc as BollingerBandsCalculator;
                return (calc != null ? calc.UpperYVals : null);
            }
        }

        /// <summary>
        /// Gets an array of middle values on the Bollinger Bands plot.
        /// </summary>
        public double[] MiddleYVals
        {
            get
            {
                var calc = _calc as BollingerBandsCalculator;
                return (calc != null ? calc.MiddleYVals : null);
            }
        }

        int C1.Chart.Finance.IOverlayIndicator.OriginalLength
        {
            get
            {
                return (_calc as BollingerBandsCalculator).OriginalLength;
            }
        }

        /// <summary>
        /// Returns dynamic object contatains original prices and indicator values.
        /// </summary>
        protected override object GetItem(int index)
        {
            // Reads the arrays through the interface, so the same getters a chart consumer sees
            // are used here.
            var prediction = this as IBollingerBands;
            var originalItem = GetOriginalItem(index);
            dynamic item = new ExpandoObject();
            var upperYVals = prediction.UpperYVals;
            var middleYVals = prediction.MiddleYVals;
            var lowerYVals = prediction.LowerYVals;
            var originalLength = _calc.OriginalLength;

            // The three arrays can differ in length, so only the shortest count is used. That
            // keeps index i inside all three arrays.
            int count = (int)MathUtils.Min(upperYVals.Length, lowerYVals.Length, middleYVals.Length);
            // If there is no source item, an empty object comes back without band values.
            if (originalItem != null)
            {
                var d = item as IDictionary<String, object>;
                var originalProperties = originalItem.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

                // Copies every public instance property of the source item onto the expando. A
                // property named Upper, Middle or Lower is then overwritten by the band values
                // below.
                foreach (var property in originalProperties)
                {
                    var value = DataUtils.GetValue(originalItem, property.Name);
                    d.Add(property.Name, value);
                }
                // Lines the source index up with the computed arrays, which end at the last
                // original point. Example: with originalLength 100 and count 81, index 99 maps to
                // 80 and index 19 maps to 0. Lower indexes give a negative i and get no band
                // values.
                var i = index + count - originalLength;
                if (i >= 0)
                {
                    item.Upper = upperYVals[i];
                    item.Middle = middleYVals[i];
                    item.Lower = lowerYVals[i];
                }
            }

            return item;
        }
        #endregion
    }
}
