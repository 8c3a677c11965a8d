using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Chart.Finance;
using FlexChart = C1.Win.Chart.FlexChart;
using C1.Chart;
using System.Drawing.Design;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Defines a FibonacciTimeZones object that can be used to plot on a <see cref='FlexChart'/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FibonacciTimeZones : FibonacciExtension, IFibonacciExtension
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciTimeZones"/> class.
        /// </summary>
        public FibonacciTimeZones()
        {
            // These levels are Fibonacci bar counts, not percentages. Unlike the sibling tools,
            // this constructor goes through the public setters, so Invalidate runs while the
            // object is being built.
            Levels = new double[] { 0, 1, 2, 3, 5, 8, 13, 21, 34 };
            LabelPosition = LabelPosition.Right;
        }
        #endregion

        #region Public properties
        #endregion

        #region Protected/Internal/Private methods
        /// <summary>
        /// Time zones use only x. Through the interface, StartY and EndY always read null, whatever
        /// the public properties hold.
        /// </summary>
        object IFibonacciExtension.StartY
        {
            get
            {
                return null;
            }
        }
        object IFibonacciExtension.EndY
        {
            get
            {
                return null;
            }
        }
        FibonacciType IFibonacciExtension.FibonacciType
        {
            get
            {
                return FibonacciType.TimeZone;
            }
        }
        #endregion
    }
}
