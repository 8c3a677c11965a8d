using System;
using System.Collections;
using System.Collections.Generic;
using C1.Chart;
using C1.Chart.Finance;
using MovingAverageType = C1.Chart.Finance.MovingAverageType;
using System.Dynamic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents an Envelopes series.
    /// </summary>
    public class Envelopes : IndicatorBase, C1.Chart.Finance.IEnvelopes, C1.Chart.Finance.IOverlayIndicator, C1.Chart.Finance.IFinancialSeries, C1.Chart.ISeries, C1.Chart.IStyleProvider
    {
        #region Ctors
        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="Type"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = 
            DependencyProperty.Register("Type", typeof(MovingAverageType), typeof(Envelopes), 
                new PropertyMetadata(MovingAverageType.Simple, OnTypeChanged));

        /// <summary>
        /// Identifies the <see cref="Size"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size",
            typeof(double), typeof(Envelopes), new PropertyMetadata(0.025, OnSizeChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the method of averaging prices.
        /// </summary>
        public MovingAverageType Type
        {
            get { return (MovingAverageType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the percentage of amplitude between the average price and its Envelopes.
        /// </summary>
        public double Size
        {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Assumes _calc is an EnvelopesCalculator; anything else throws NullReferenceException.
        /// </summary>
        static private void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as IndicatorBase)._calc as EnvelopesCalculator).Type = (MovingAverageType)e.NewValue;
        }
        /// <summary>
        /// Passes the new size straight to the calculator with no range check. Size is a fraction,
        /// so the default 0.025 places the bands 2.5% away from the average.
        /// </summary>
        static private void OnSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as IndicatorBase)._calc as EnvelopesCalculator).Size = (double)e.NewValue;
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
        /// Gets an array of upper values on the Envelopes plot.
        /// </summary>
        public double[] UpperYVals
        {
            get
            {
                // Unlike BollingerBands, this getter has no null check for the calculator cast.
                return (_calc as EnvelopesCalculator).UpperYVals;
            }
        }

        /// <summary>
        /// Gets an array of lower values on the Envelopes plot.
        /// </summary>
        public double[] LowerYVals
        {
            get
            {
                return (_calc as EnvelopesCalculator).LowerYVals;
            }
        }

        int C1.Chart.Finance.IOverlayIndicator.OriginalLength
        {
            get
            {
                return (_calc as EnvelopesCalculator).OriginalLength;
            }
        }

        internal override C1.Chart.Finance.BaseIndicatorCalculator CreateCalculator()
        {
            return new EnvelopesCalculator();
        }

        /// <summary>
        /// Returns dynamic object contatains original prices and indicator values.
        /// </summary>
        protected override object GetItem(int index)
        {
            var prediction = this as IEnvelopes;
            var originalItem = GetOriginalItem(index);
            dynamic item = new ExpandoObject();
            var upperYVals = prediction.UpperYVals;
            var lowerYVals = prediction.LowerYVals;
            var originalLength = _calc.OriginalLength;

            // Only the shorter band array is used, so the index stays valid in both arrays.
            int count = Math.Min(upperYVals.Length, lowerYVals.Length);
            if (originalItem != null)
            {
                var d = item as IDictionary<String, object>;
                var originalProperties = originalItem.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

                // Copies the source item's public properties first; Upper and Lower written
                // afterwards replace any of the same name.
                foreach (var property in originalProperties)
                {
                    var value = DataUtils.GetValue(originalItem, property.Name);
                    d.Add(property.Name, value);
                }
                // Maps the source index onto the computed arrays, which end at the last original
                // point. Example: with originalLength 50 and count 31, index 49 maps to 30.
                // Indexes inside the warm-up stretch give a negative i and get no band values.
                var i = index + count - originalLength;
                if (i >= 0)
                {
                    item.Upper = upperYVals[i];
                    item.Lower = lowerYVals[i];
                }
            }

            return item;
        }
        #endregion
    }
}
