using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace C1.Chart
{
    /// <summary>
    /// Component collection BoxWhisker render BoxData, include box points and whisker points(min, median, max, mean).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class BoxData
    {
        /// <summary>
        /// BoxData have 9 points.
        /// </summary>
        public const int ValueCount = 9;

        /// <summary>
        /// Box category.
        /// </summary>
        public object Category { get; set; }

        /// <summary>
        /// Box define data.
        /// </summary>
        public List<double> Data { get; set; }

        /// <summary>
        /// Get data minimum(not include outliner).
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// Get data maximum(not include outliner).
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// Get data minimum (including outliers).
        /// </summary>
        public double ValMin { get; set; }

        /// <summary>
        /// Get data maximum (including outliers).
        /// </summary>
        public double ValMax { get; set; }

        /// <summary>
        /// Arithmetic mean.
        /// </summary>
        public double Mean { get; set; }

        /// <summary>
        /// Get data first quartile(25%).
        /// </summary>
        public double FirstQuartile { get; set; }

        /// <summary>
        /// Get data thrid quartile(75%).
        /// </summary>
        public double ThirdQuartile { get; set; }

        /// <summary>
        /// Get data median.
        /// </summary>
        public double Median { get; set; }

        /// <summary>
        /// Data points.
        /// </summary>
        public List<double> InnerPoints { get; set; }

        /// <summary>
        /// Outlier.
        /// </summary>
        public List<double> OutlierPoints { get; set; }

        /// <summary>
        /// Create a new instance of <see cref="BoxData"/>.
        /// </summary>
        /// <param name="category">Box category.</param>
        /// <param name="data">Box define data.</param>
        /// <param name="calculation">Box quartile calculate method, get sample or whole data.</param>
        /// <param name="showOutliers">Show outliers, if data of box don't have outlier point,will set false.</param>
        public BoxData(object category, List<double> data, QuartileCalculation calculation, bool showOutliers)
        {
            Category = category;

            _quartileCalculation = calculation;
            this.InnerPoints = new List<double>();
            this.OutlierPoints = new List<double>();
            // Invalid values are dropped and the rest sorted ascending. Both quartile methods
            // index into this sorted list.
            this.Data = data.Where(i => DataUtils.IsValid(i)).ToList();
            this.Data.Sort();
            if (this.Data.Count > 0)
            {
                this.ValMin = this.Data.First();
                this.ValMax = this.Data.Last();
            }
            else
            {
                this.ValMin = double.NaN;
                this.ValMax = double.NaN;
            }
            if (calculation == QuartileCalculation.ExclusiveMedian)
            {
                this.FirstQuartile = this.QuartileEXC(this.Data, 0.25);
                this.Median = this.QuartileEXC(this.Data, 0.5);
                this.ThirdQuartile = this.QuartileEXC(this.Data, 0.75);
            }
            else
            {
                this.FirstQuartile = this.QuartileINC(this.Data, 0.25);
                this.Median = this.QuartileINC(this.Data, 0.5);
                this.ThirdQuartile = this.QuartileINC(this.Data, 0.75);
            }
            
            // This is the usual 1.5×IQR fence. For Q1=2 and Q3=6, values outside [-4, 12] become
            // outliers.
            double iqr = Math.Abs(this.FirstQuartile - this.ThirdQuartile);
            double rangeMin = this.FirstQuartile - 1.5 * iqr;
            double rangeMax = this.ThirdQuartile + 1.5 * iqr;
            foreach (var value in this.Data)
            {
                if (value < rangeMin || value > rangeMax)
                {
                    this.OutlierPoints.Add(value);
                }
                else
                {
                    this.InnerPoints.Add(value);
                }
            }
            // Min and Max are the whisker ends, taken from the non-outlier points. With no data,
            // FirstOrDefault gives 0, not NaN. IsValid still fails because the quartiles are NaN.
            this.Min = this.InnerPoints.FirstOrDefault();
            this.Max = this.InnerPoints.LastOrDefault();
            this.Mean = Data.Count > 0 ? Data.Average() : double.NaN;
        }

        QuartileCalculation _quartileCalculation;
        private double QuartileINC(IList<double> data, double percent)
        {
            int nHalf = data.Count;
            if (nHalf < 2)
            {
                return double.NaN;
            }
            // Inclusive position is (n-1)p+1, 1-based. For n=5 and p=0.25, calc=2, so the result
            // is data[1] plus zero times the gap. Needs n≥2 so data[roundDown] stays in range.
            double calc = (nHalf - 1) * percent + 1;
            int roundDown = (int)Math.Floor(calc);
            var roundDownData = data[roundDown - 1];
            var lilOverFlow = calc - roundDown;
            return roundDownData + (data[roundDown] - roundDownData) * lilOverFlow;
        }

        private double QuartileEXC(IList<double> data, double percent)
        {
            int nHalf = data.Count;
            if (nHalf < 3)
            {
                return double.NaN;
            }
            // When n+1 is divisible by 4, every quartile lands on an exact element. For n=7 and
            // p=0.25, the result is data[1].
            if ((nHalf + 1) % 4 == 0)
            {
                return data[(int)((nHalf + 1) * percent) - 1];
            }
            // Exclusive position is (n+1)p. It needs n≥3, so for p=0.25 the position is at least 1
            // and data[roundDown-1] is valid.
            double calc = (nHalf + 1) * percent;
            int roundDown = (int)Math.Floor(calc);
            var roundDownData = data[roundDown - 1];
            var lilOverFlow = calc - roundDown;
            return roundDownData + (data[roundDown] - roundDownData) * lilOverFlow;
        }

        public bool IsValid()
        {
            return DataUtils.IsValid(this.Min)
                && DataUtils.IsValid(this.Max)
                && DataUtils.IsValid(this.FirstQuartile)
                && DataUtils.IsValid(this.ThirdQuartile)
                && DataUtils.IsValid(this.Median)
                && DataUtils.IsValid(this.Mean);
        }

        public double[] Values
        {
            get
            {
                // Fixed 9-slot layout matching ValueCount. Slot 0 is NaN, and hit testing treats
                // it as having no value.
                return new double[]{
                    double.NaN,
                    this.Min,
                    this.Max,
                    this.FirstQuartile,
                    this.ThirdQuartile,
                    this.Mean,
                    this.Median,
                    ValMin,
                    ValMax,
                };
            }
        }
    }
}
