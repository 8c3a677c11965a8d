using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Chart.Finance;
using FlexChart = C1.Win.Chart.FlexChart;
using C1.Chart;
using System.Drawing.Design;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Defines a FibonacciArcs object that can be used to plot on a <see cref='FlexChart'/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FibonacciArcs : FibonacciExtension, IFibonacciExtension
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciArcs"/> class.
        /// </summary>
        public FibonacciArcs()
        {
            // The fields are written directly, so construction does not trigger Invalidate.
            _levels = new double[] { 38.2, 50.0, 61.8 };
            _labelPosition = LabelPosition.Top;
        }
        #endregion

        #region Public properties

        #endregion

        #region Protected/Internal/Private methods
        /// <summary>
        /// This re-implementation replaces the base interface mapping for this class.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType
        {
            get
            {
                return FibonacciType.Arc;
            }
        }
        #endregion
    }
}
