using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Chart.Finance;
using FlexChart = C1.Win.Chart.FlexChart;
using C1.Chart;
using System.Drawing.Design;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Defines a FibonacciFans object that can be used to plot on a <see cref='FlexChart'/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FibonacciFans : FibonacciExtension, IFibonacciExtension
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciFans"/> class.
        /// </summary>
        public FibonacciFans()
        {
            // The fields are written directly, so no Invalidate runs during construction.
            _levels = new double[] { 0, 23.6, 38.2, 50.0, 61.8, 100.0 };
            _labelPosition = LabelPosition.Top;
        }
        #endregion

        #region Public properties

        #endregion

        #region Protected/Internal/Private methods
        /// <summary>
        /// The interface is re-implemented so the base Arc mapping is replaced by Fan.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType
        {
            get
            {
                return FibonacciType.Fan;
            }
        }
        #endregion
    }
}
