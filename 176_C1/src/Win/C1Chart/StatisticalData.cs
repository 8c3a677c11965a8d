using System;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// A class providing statistical analysis of the data in a chart. An instance of this class is
    /// obtainable for every <see cref="Axis"/> and every <see cref="ChartDataSeries"/> in a <see cref="C1Chart"/>.
    /// </summary>
    /// <remarks>
    /// The StatisticalData is a class that provides and caches various statistical operations on one-dimensional and two-dimensional data.
    /// This data and its properties are exposed according to the circumstances of the instance, the details of which can be found in the documentation of properties on individual instances.
    /// The class is also responsible for determining whether certain data elements are valid sample items.
    /// An example of an invalid data value would be empty and infinity values, but also can be specified by the client through the TestForDataHole property.<br />
    /// The basic form of the class returning one-dimensional data, is a delegate that returns one <see cref="Array"/> of <see cref="Double"/>. This array can then be manipulated
    /// to obtain the statistical quantities such as Mean, Media, StdDev, and Variance. In the context of C1Chart, the class is used in instances belonging to individual axes and
    /// series. The array property returns the X values on axes and Y values on series.<br />
    /// In the two-dimensional case, there is a delegate that returns two arrays in an array with holes in it being interpreted as whole holes and vice-versa. The first array
    /// holds the X values and the second the Y values. In this form, there will be measures that are only available for the two-dimensional cases such as the coefficient of
    /// determination R^2.
    /// </remarks>
    [System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.HiddenPropsTypeConverter))]
    public class StatisticalData
    {
		/// <include file='Doc/StatisticalData.xml' path='doc/ReturnsDoubleArray/*'/>
		public GetDoubleArray ReturnsDoubleArray; // data, returns DataY on a series and DataX on an axis
        /// <include file='Doc/StatisticalData.xml' path='doc/ReturnsDoubleArrayXY/*'/>
        public GetDoubleArrayXY ReturnsDoubleArrayXY; // data, returns DataX and DataY on a series
        /// <include file='Doc/StatisticalData.xml' path='doc/TestForDataHole/*'/>
        public IsHole TestForDataHole;
        //
        private IsHole testhole;
        private bool _ishole(double x) { return double.IsInfinity(x) || double.IsNaN(x);}
        /// <summary>
        /// Re-evaluated before each scan so that a TestForDataHole assigned after construction
        /// takes effect. When it is null, NaN and both infinities are the holes.
        /// </summary>
        private void setHoleTest() { testhole = TestForDataHole == null ? new IsHole(_ishole) : TestForDataHole; }

        int _nCount = -1;
        /// <summary>
        /// Recounts the valid elements into _nCount and returns the one-dimensional data. A
        /// non-null ReturnsDoubleArray takes priority over ReturnsDoubleArrayXY. When both
        /// delegates are null, or the delegate returns null, _nCount stays 0 rather than -1, so N
        /// does not call the delegate again until Reset.
        /// </summary>
        private double[] getStatData()
        {
            // Setting the count to 0 first means a null result still leaves a non-negative count,
            // which N treats as computed.
            _nCount = 0; // also resets if possibly changed
            if (ReturnsDoubleArray != null) {
                double[] data = ReturnsDoubleArray();
                if (data != null)
                {
                    _nCount = data.Length;
                    setHoleTest();
                    for (int i = 0; i < data.Length; i++)
                        if (testhole(data[i]))
                            _nCount--;
                }
                return data;
            }
            if (ReturnsDoubleArrayXY != null) {
                double[][] datapair = ReturnsDoubleArrayXY();
                // Both arrays must be present; if either is null the count stays 0. The second
                // array may still be returned below even when the first is null.
                if (datapair != null && datapair[0] != null && datapair[1] != null)
                {
                    // Only indices present in both arrays are counted. A pair is a hole if either
                    // its X or its Y tests as a hole, so N for XY data counts whole points.
                    _nCount = Math.Min(datapair[0].Length, datapair[1].Length);
                    int N = _nCount;
                    setHoleTest();
                    for (int i = 0; i < N; i++)
                    {
                        double xx = datapair[0][i], yy = datapair[1][i];
                        if (testhole(xx) || testhole(yy))
                            _nCount--;
                    }
                }
                // For XY data, the one-dimensional statistics (Mean, Median, Variance) run over
                // the Y values only.
                return datapair == null ? null : datapair[1];
            }
            return null;
        }
        /// <summary>
        /// A cached double with its own validity flag. The default struct value is invalid, so a
        /// field that has never been set reads as "not cached".
        /// </summary>
        internal struct dvalue
        {
            double value;
            bool isvalid;
            public dvalue(double x) { value = x; isvalid = true; }
            public void reset() { isvalid = false; }
            public bool valid { get { return isvalid; } }
            public double data { get { return value; } }
        }
        dvalue _mean, _median, _stdev, _var, _rsq;
        bool _gridEnabled;
        ConfidenceInterval _confidence;
        dvalue _max, _min;
        /// <summary>
        /// An enumeration defining the standard confidence levels for a confidence interval.
        /// </summary>
        public enum Level
        {
            /// <summary>99% confidence level.</summary>
            P99,
            /// <summary>98% confidence level.</summary>
            P98,
            /// <summary>95% confidence level.</summary>
            P95,
            /// <summary>90% confidence level.</summary>
            P90,
            /// <summary>80% confidence level.</summary>
            P80,
            /// <summary>60% confidence level.</summary>
            P60,
            /// <summary>50% confidence level.</summary>
            P50,
            /// <summary>40% confidence level.</summary>
            P40,
            /// <summary>20% confidence level.</summary>
            P20,
            /// <summary>10% confidence level.</summary>
            P10
        }
        /// <summary>
        /// Indexed by the ordinal of Level, so entries must stay in the same order as the enum
        /// members; adding a Level member without a matching entry makes Interval throw
        /// IndexOutOfRangeException.
        /// </summary>
        internal double[] student = { 2.57583, 2.32635, 1.95996, 1.644854, 1.281552, 0.842, 0.67449, 0.524, 0.253347, 0.126};
        /// <summary>
        /// A class that calculates the confidence interval for the data in an instance of StatisticalData.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
        public class ConfidenceInterval
        {
            internal StatisticalData sd = null;
            Level prob = Level.P95;
            internal ConfidenceInterval(StatisticalData statData) { sd = statData; }
            /// <summary>
            /// Gets or sets the percentage of the normal distribution that is covered by the confidence interval for data defined by the C1Chart instance.
            /// </summary>
            /// <remarks>
            /// The Probability property defines the confidence level for which to calculate the confidence interval, returned by the Interval property. By setting this, we specify the confidence
            /// level in percent coverage of the data set that we wish our calculations to be.
            /// </remarks>
            [C1Description("Gets or sets the desired percent confidence level used to calculate the confidence interval for the associated data.")]
            [System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
            [System.ComponentModel.DefaultValue(Level.P95)]
            public Level Probability { get { return prob; } set { prob = value; } }
            /// <summary>
            /// Gets the confidence interval for data in a C1Chart.
            /// </summary>
            /// <remarks>
            /// Using Confidence property, a StatisticalData instance can report the spread around the mean value of elements in a data set for a specified confidence level.
            /// The special values are double.Nan, double.NegativeInfinity and double.PositiveInfinity, all of which are representations of nonsense values and should be interpreted appropriately.
            /// </remarks>
            [C1Description("Gets the confidence interval for the associated data for the specified confidence level of probability.")]
            public double Interval
            {
                get
                {
                    // N of 0 or 1 leaves StdDev undefined (the Variance divisor is N - 1), so NaN
                    // is returned before dividing.
                    if (sd.N <= 1)
                        return double.NaN;
                    // Interval = student[level] * StdDev / sqrt(N). For example, with P95 (index
                    // 2), StdDev 4 and N 16, the result is 1.95996 * 4 / 4 = 1.95996.
                    return sd.student[(int)prob] * sd.StdDev / Math.Sqrt(sd.N);
                }
            }
            /// <summary>
            /// Gets the string representation of the Probability and Interval properties.
            /// </summary>
            /// <returns>A string with the Probability and Interval of this instance specified in the format "Probability_property_value,Interval_property_value".</returns>
            public override string ToString()
            {
                return Enum.GetName(typeof(Level), prob) + "," + Interval.ToString();
            }
        }
        /// <summary>
        /// Reset runs before the ConfidenceInterval is created so that every cache starts invalid
        /// and N is recomputed on first access.
        /// </summary>
        internal StatisticalData() 
        { 
            Reset();
            _confidence = new ConfidenceInterval(this);
        }
        /// <summary>
        /// A method to reset all cached values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // -1 marks the count as stale; N calls getStatData only while _nCount is negative.
            _nCount = -1;
            // Reset is the only way to invalidate the caches. After the delegates' data changes,
            // every statistic keeps returning the old value until Reset is called.
            _mean.reset(); _median.reset(); _stdev.reset(); _var.reset(); _rsq.reset(); _max.reset(); _min.reset();
        }
        /// <summary>
        /// The delegate necessary for operating with arrays of double that need to be calculated.
        /// </summary>
        public delegate double[] GetDoubleArray();
        /// <summary>
        /// The delegate for the 2-dimensional case to provide the matrix with the two arrays of same length.
        /// </summary>
        public delegate double[][] GetDoubleArrayXY();
        /// <summary>
        /// The delegate defining the double "holes". By default, the System.Double.NaN and infinity double-type values are considered holes
        /// by the StatisticalData class.
        /// </summary>
        public delegate bool IsHole(double x);

#region Properties
        /// <summary>
        /// Gets an object detailing the confidence interval of the data available to a C1Chart instance.
        /// </summary>
        /// <remarks>
        /// The type of this property is ConfidenceInterval which has a Probability and Interval properties. 
        /// </remarks>
        [C1Description("Gets an object reporting the confidence interval for the associated data.")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConfidenceInterval Confidence { get { return _confidence; } }
		/// <summary>
		/// Gets a value that tells whether the instance has data available for processing.
		/// </summary>
		/// <remarks>
		/// The reported results from the DataStatus property will be the values 'Available', 'XY available' or 'Not available'.
		/// Even if the instance has data, the number of valid elements could be zero.
		/// </remarks>
		[C1Description("Gets a string indicating whether data is available for statistical calculations.")]
        public string DataStatus { 
            get 
            { 
                // Reading N here can trigger a full recount via the data delegate. "Available"
                // means at least one valid element, not just that a delegate is set.
                if (ReturnsDoubleArray != null && N > 0) return C1Localizer.GetString("Available");
                if (ReturnsDoubleArrayXY != null && N > 0) return C1Localizer.GetString("XY available");
                return C1Localizer.GetString("Not available");
            } 
        }
		/// <summary>
		/// Gets the number of the valid data elements available for statistical calculations.
		/// </summary>
		/// <remarks>
		/// Sometimes the number of data elements available to C1Chart can be different than the number of valid sample items used in statistical calculations.
		/// For instance, for the case of axis data, if the axis Y value of a particular item in a series is infinity or NaN, then there is no available data
		/// drawn at that Y-value. If the user further specifies that the TestForDataHole delegate property returns true for a specific value, then, taking that into account,
		/// the actual valid data count might be less than the number of elements for a series.<br />
		/// Another, more subtle case, is if a series has been set to ignore its X values, then the property ChartDataSeries.X will be empty. But the N property will
		/// still report the count of possible data-items set by the Y values. This property is thus a quantity useful for further understanding of the nature of the data.
		/// </remarks>
		[C1Description("Gets the number of data elements used to compute the statistics.")]
        public int N { get { if (_nCount < 0) getStatData(); return _nCount; } }
        /// <summary>
        /// Gets or sets whether the C1Chart instance reports statistical properties in the Visual Studio PropertyGrid and by reflection.
        /// </summary>
        /// <remarks>
        /// If you program in a development environment where you have the PropertyGrid such as Visual Studio, then by toggling this property
        /// to true, you will be able to view the current cached values of the StatisticalData in a particular C1Chart's Axes/Series. This won't
        /// cause any unwanted consequences as it displays only already cached values.
        /// </remarks>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        [C1Description("Gets or sets whether statistic calculations are reported in property grids and by reflection.")]
        public bool PropertyGridEnabled { get { return _gridEnabled; } set { _gridEnabled = value;  } }

		/// <summary>
		/// Gets the mean value of the data available to a C1Chart.
		/// </summary>
		/// <remarks>
		/// In the case of axes, the statistical properties are accessible through the Axis.Statistics property. Recall that any data associated to an Axis
		/// are its X values in case of an X axis, or Y values in case of a Y axis. Hence, Mean returns the mean value of the X values for an X axis and the mean value
		/// of the Y value in case of a Y axis.<br />
		/// If the data of a given instance of StatisticalData consists of data holes, perhaps specified by the user, this relation of N to the count of actual data,
		/// may then be no longer 1-1.<br />
		/// The special values are double.Nan, double.NegativeInfinity and double.PositiveInfinity, all of which are representations of nonsense values
		/// and should be interpreted appropriately.
		/// </remarks>
		[C1Description("Gets the mean value of the associated data.")]
        public double Mean
        {
            get
            {
                if (_mean.valid)
                    return _mean.data;
                double[] data = getStatData();
                if (data == null || data.Length == 0) {
                    // Empty or missing data caches NaN for the max and min as well, so DataMax and
                    // DataMin read NaN rather than a stale value.
                    _max = _min = _mean = new dvalue(double.NaN);
                    return _mean.data;
                }
                double sum = 0;
                // Seeded with the extreme finite values so that the first valid element always
                // replaces both.
                double max = double.MinValue, min = double.MaxValue;
                setHoleTest();
                int N = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    double x = data[i];
                    if (!testhole(x))
                    {
                        sum += x;
                        if (max < x) max = x;
                        if (min > x) min = x;
                        N++;
                    }
                }
                // Max and min are cached only as a side effect of Mean. DataMax and DataMin return
                // meaningful values only after Mean has been read since the last Reset.
                if (N > 0) { _mean = new dvalue(sum / N); _max = new dvalue(max); _min = new dvalue(min); }
                else { _max = _min = _mean = new dvalue(double.NaN); }
                return _mean.data;
            }
        }

		/// <summary>
		/// Gets the median of the sample items in a C1Chart's data.
		/// </summary>
		/// <remarks>
		/// The valid sample items are sorted and the center element is taken. For a data set of even size, the median is the mean
		/// of its center two data elements.
		/// </remarks>
		[C1Description("Gets the median value of the associated data.")]
        public double Median // middlemost value
        {
            get
            {
                if (_median.valid)
                    return _median.data;
                double[] data = getStatData();
                if (data == null || data.Length == 0) {
                    _median = new dvalue(double.NaN);
                    return _median.data;
                }
                setHoleTest();
                int count = 0;
                for (int i = 0; i < data.Length; i++)
                    if (testhole(data[i]))
                        ++count;
                // Holes are removed before sorting so they cannot take part in the middle
                // elements.
                if (count != 0)
                {
                    int nn = data.Length - count;
                    if (nn == 0) return double.NaN;
                    double[] newData = new double[nn];
                    for (int i = 0, j = 0; i < data.Length; i++)
                        if (!testhole(data[i]))
                            newData[j++] = data[i];
                    data = newData;
                }
                else // since it is reordered!
                    data = (double[])data.Clone();
                Array.Sort(data);
                count = data.Length / 2;
                // Even length: average the two middle elements. For example, with sorted {1, 3, 5,
                // 7}, count is 2 and the median is (5 + 3) / 2 = 4.
                if ((data.Length & 1) == 0)
                    _median = new dvalue((data[count] + data[count - 1]) / 2);
                else
                    _median = new dvalue(data[count]);
                return _median.data;
            }
        }
        /// <summary>
        /// Gets the r-squared statistic of a least squares regression of the sample data.
        /// </summary>
        /// <remarks>
        /// This property is only available for instance of C1Chart with XY point data available. Such point data is only available for
        /// <see cref="C1.Win.C1Chart.ChartDataSeries"/> types X-Y, bubble, and scatter. The method used is the <a href="http://en.wikipedia.org/wiki/Pearson's_correlation_coefficient#For_a_sample">linear
        /// product moment coefficient of determination</a>, also known as the Pearson correlation.
        /// </remarks>
        [C1Description("Gets the R-Squared statistic of the associated XY data.")]
        public double Rsq
        {
            get
            {
                if (_rsq.valid)
                    return _rsq.data;
                // Rsq reads only the XY delegate, so a one-dimensional instance always yields NaN.
                double[][] datapair = ReturnsDoubleArrayXY == null ? null : ReturnsDoubleArrayXY();
                if (datapair == null || datapair[0] == null || datapair[0].Length == 0) {
                    _rsq = new dvalue(double.NaN);
                    return _rsq.data;
                }
                setHoleTest();
                int count = 0, N = datapair[0].Length;
                double sumx = 0, sumy = 0, sumxsq = 0, sumysq = 0, sumprod = 0;
                for (int i = 0; i < N; i++)
                {
                    double vx = datapair[0][i];
                    // Indices beyond the end of the Y array are counted as excluded, so N only
                    // counts pairs that exist in both arrays and are not holes.
                    if (i >= datapair[1].Length) {
                        count++;
                        continue;
                    }
                    double vy = datapair[1][i];
                    if (!testhole(vx) && !testhole(vy))
                    {
                        sumx += vx;
                        sumy += vy;
                        sumxsq += vx * vx;
                        sumysq += vy * vy;
                        sumprod += vx * vy;
                    }
                    else
                        count++;
                }
                N -= count;
                if (N <= 0)
                    _rsq = new dvalue(double.NaN);
                else {
                    // Using the unnormalized sums, r² = (N·Σxy − Σx·Σy)² / ((N·Σx² − (Σx)²)(N·Σy²
                    // − (Σy)²)). The 1/N² factors cancel between the numerator and the
                    // denominator.
                    double cov = N * sumprod - sumx * sumy; // the true covariance differs from this by a factor of 1/N^2
                    // When all X or all Y values are equal, a denominator factor is 0, and the
                    // result becomes NaN or infinity instead of throwing.
                    _rsq = new dvalue((cov * cov) / ((N*sumxsq - sumx*sumx) * (N*sumysq - sumy*sumy)));
                }
                return _rsq.data;
            }
        }
        /// <summary>
        /// Gets the standard deviation of the sample data.
        /// </summary>
        /// <remarks>
        /// This property delegates to Variance to compute the square root of the Variance and hence shares the remarks appearing there. The special
        /// values are double.Nan, double.NegativeInfinity and double.PositiveInfinity, all of which are representations of nonsense values.
        /// </remarks>
        [C1Description("Gets the standard deviation of the associated data.")]
        public double StdDev
        {
            get
            {
                if (_stdev.valid)
                    return _stdev.data;
                double res = Variance;
                // A NaN or infinite variance is passed through unchanged rather than
                // square-rooted, so StdDev reports the same special value as Variance.
                if (testhole != null && testhole(res) || _ishole(res))
                    _stdev = new dvalue(res);
                else
                    _stdev = new dvalue(Math.Sqrt(res));
                return _stdev.data;
            }
        }
        /// <summary>
        /// Gets the Variance of the sample data.
        /// </summary>
        /// <remarks>
        /// This statistical measure of spread/dispersion of the sample data is computed from the general formula for
        /// <see href="http://en.wikipedia.org/wiki/Variance">Variance of a data set</see>, presently: (sum_i (x_i - m)^2) / (n - 1), where x_i are the data,
        /// m is the mean, and n is the size of the data set. When all the data is exactly m, say all the data is a constant, the Variance is
        /// 0. When the data set has fewer than two valid elements, the Variance cannot be defined with the present model, so double.NaN is returned. This is also the case when
        /// all the data elements are considered holes or invalid sample data.
        /// </remarks>
        [C1Description("Gets the Variance of the associated data.")]
        public double Variance
        {
            get
            {
                if (_var.valid)
                    return _var.data;
                double[] data = getStatData();
                if (data == null || data.Length == 0) {
                    _var = new dvalue(double.NaN);
                    return _var.data;
                }
                // Reading Mean first also runs setHoleTest when the mean is not yet cached, so
                // testhole is set for the loop below.
                double mean = Mean;
                double sumsq = 0;
                int count = 0, N = data.Length;
                double err = 0;
                for (int i = 0; i < N; i++)
                {
                    if (!testhole(data[i]))
                    {
                        err = mean - data[i];
                        sumsq += err * err;
                    }
                    else
                        count++;
                }
                // The divisor is N - 1 (sample variance). For example, {2, 4, 6} has mean 4 and a
                // squared sum of 8, giving 8 / 2 = 4.
                N -= count; // accounts for any TestForDataHole usage
                // One valid element or none gives NaN; NaN is also what StdDev and Interval then
                // report.
                if (N > 1)
                    sumsq /= (N - 1);
                else
                    sumsq = double.NaN;
                _var = new dvalue(sumsq);
                return _var.data;
            }
        }
        internal double DataMax { get { return _max.data; } }
        internal double DataMin { get { return _min.data; } }
#endregion
        /// <summary>
        /// This method supports the Visual Studio development environment and is not meant for direct use through code.
        /// </summary>
        /// <returns>Returns array of statistical property names that are hidden in property grids used in development environments.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetHiddenProperties()
        {
            bool hasdoublearray = ReturnsDoubleArray != null, DoubleArrayXY = ReturnsDoubleArrayXY != null;
            // With & ranking above |, this reads _gridEnabled && (either delegate set). Without
            // the grid enabled or without data, every statistic is hidden.
            if (_gridEnabled && hasdoublearray | DoubleArrayXY)
            {
                // XY data supports every statistic, so nothing is hidden. One-dimensional data
                // hides only Rsq, which needs XY pairs.
                if (DoubleArrayXY)
                    return null;
                else
                    return new string[] { "Rsq" };
            }
            else
                return new string[] { "N", "Mean", "Median", "StdDev", "Variance", "Rsq", "Confidence" };
        }
    }
}
