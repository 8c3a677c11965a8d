using System;
using System.Text;

namespace C1.Win.C1Chart
{
    internal class Statistics
    {
        #region ** static public methods

        ///
        ///Evaluates average value of array
        ///
        ///array
        ///Average value of array
        public static double Average(ChartDataArray arr)
        {
            if (arr == null) throw new ArgumentNullException("arr");
            // The series values are fetched through the array's parent, and the array's Hole is
            // passed on so that missing points are skipped.
            double[] vals = arr.m_parent.m_cpdata._getIndexedArray(arr.m_arrayIndex);
            double hole = ToDouble(arr.Hole);
            return Average(vals, hole);
        }

        ///
        ///Evaluates average value of array
        ///
        ///array
        ///keeps user defined value equal to Null(the data point is equal to null)
        ///
        public static double Average(double[] vals, double hole)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            double avrg = 0;
            int len = vals.Length;//length of array
            int cnt = 0;
            for (int i = 0; i < len; i++)
            {
                double val = vals[i];
                // The test is exact equality. If hole is NaN, no value ever matches it and every
                // point is counted.
                if (val != hole)
                {
                    avrg += val;
                    cnt++;
                }
            }
            // Throws when every value is the hole marker, because no points remain to average.
            if (cnt == 0) throw new ArgumentException();
            return avrg / cnt;
        }

        /// <summary>
        /// This overload skips no values, so every element counts toward the mean.
        /// </summary>
        public static double Average(double[] vals)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            double avrg = 0;
            int len = vals.Length;//length of array
            for (int i = 0; i < len; i++)
                avrg += vals[i];
            return avrg / len;
        }

        public static double Average(Array vals)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            double avrg = 0;
            int len = vals.Length;//length of array
            for (int i = 0; i < len; i++)
                avrg += ToDouble(vals.GetValue(i));
            return avrg / len;
        }

        ///
        ///Evaluates minimum value of array
        ///
        ///array
        ///Minimum value of array
        public static double Minimum(ChartDataArray arr)
        {
            if (arr == null) throw new ArgumentNullException("arr");
            double[] vals = arr.m_parent.m_cpdata._getIndexedArray(arr.m_arrayIndex);
            double hole = ToDouble(arr.Hole);
            return Minimum(vals, hole);
        }

        ///
        ///Evaluates minimum value of array
        ///
        ///array
        ///keeps user defined value equal to Null(the data point is equal to null)
        ///
        public static double Minimum(double[] vals, double hole)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            // Starting at double.MaxValue lets the first non-hole value replace it. If every value
            // is the hole, the result stays double.MaxValue.
            double min = double.MaxValue;
            int len = vals.Length;//length of array
            for (int i = 0; i < len; i++)
            {
                double val = vals[i];
                if ((val != hole) && (val < min))
                    min = val;
            }
            return min;
        }

        public static double Minimum(double[] vals)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            // Seeding with the first element, not double.MaxValue, means the loop can start at
            // index 1 and a single-element array returns that element.
            double min = vals[0];
            int len = vals.Length;//length of array
            for (int i = 1; i < len; i++)
            {
                double val = vals[i];
                if (val < min)
                    min = val;
            }
            return min;
        }

        public static double Minimum(Array vals)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            double min = ToDouble(vals.GetValue(0));
            int len = vals.Length;//length of array
            for (int i = 1; i < len; i++)
            {
                double val = ToDouble(vals.GetValue(i));
                if (val < min)
                    min = val;
            }
            return min;
        }

        ///
        ///Evaluates maximum value of array
        ///
        ///array
        ///Maximum value of array
        public static double Maximum(ChartDataArray arr)
        {
            if (arr == null) throw new ArgumentNullException("arr");
            double[] vals = arr.m_parent.m_cpdata._getIndexedArray(arr.m_arrayIndex);
            double hole = ToDouble(arr.Hole);
            return Maximum(vals, hole);
        }

        ///
        ///Evaluates maximum value of array
        ///
        ///array
        ///keeps user defined value equal to Null(the data point is equal to null)
        ///
        public static double Maximum(double[] vals, double hole)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            // Starting at double.MinValue lets the first non-hole value replace it. If every value
            // is the hole, the result stays double.MinValue.
            double max = double.MinValue;
            int len = vals.Length;//length of array
            for (int i = 0; i < len; i++)
            {
                double val = vals[i];
                if ((val != hole) && (val > max))
                    max = val;
            }
            return max;
        }

        public static double Maximum(double[] vals)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            double max = vals[0];
            int len = vals.Length;//length of array
            for (int i = 1; i < len; i++)
            {
                double val = vals[i];
                if (val > max)
                    max = val;
            }
            return max;
        }

        public static double Maximum(Array vals)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            double max = ToDouble(vals.GetValue(0));
            int len = vals.Length;//length of array
            for (int i = 1; i < len; i++)
            {
                double val = ToDouble(vals.GetValue(i));
                if (val > max)
                    max = val;
            }
            return max;
        }

        ///
        ///Evaluates variation of array
        ///
        ///array
        ///Variation of data
        public static double Variance(ChartDataArray arr)
        {
            if (arr == null) throw new ArgumentNullException("arr");
            // The hole value is always passed on, so chart-array variance skips missing points.
            double[] vals = arr.m_parent.m_cpdata._getIndexedArray(arr.m_arrayIndex);
            double hole = 0.0;
            hole = ToDouble(arr.Hole);
            return Variance(vals, hole);
        }

        ///
        ///Evaluates variation of array
        ///
        ///array
        ///Variation of data
        public static double Variance(double[] vals)
        {
            return Variance(vals, (double[])null);
        }

        public static double Variance(double[] vals, double[] fits)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();

            if ((fits != null) && (vals.Length != fits.Length))
                throw new ArgumentException();

            // Without fits, deviations are taken from the mean. With fits, each value is compared
            // with its own fitted value, and the 0 here is replaced on every iteration.
            double fit = (fits == null) ? Average(vals) : 0;
            double res = 0;
            int len = vals.Length;
            double diff = 0;
            for (int i = 0; i < len; i++)
            {
                if (fits != null) fit = fits[i];
                diff = fit - vals[i];
                res += diff * diff;
            }

            // The divisor is n-1, the sample variance. Example: 1,2,3 have mean 2 and squared
            // deviations summing to 2, giving 2/2 = 1. A single value gives 0/0, which is NaN.
            res /= (len - 1);
            return res;
        }

        ///
        ///Evaluates variation of array
        ///
        ///array
        ///keeps user defined value equal to Null(the data point is equal to null)
        ///Variation of data
        public static double Variance(double[] vals, double hole)
        {
            return Variance(vals, (double[])null, hole);
        }

        ///
        ///Evaluates variation of array
        ///
        ///array
        ///the fit values
        ///keeps user defined value equal to Null(the data point is equal to null)
        ///Variation of data
        public static double Variance(double[] vals, double[] fits, double hole)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            if ((fits != null) && (vals.Length != fits.Length))
                throw new ArgumentException();
            // The mean is taken over the values that differ from hole, so it throws when every
            // value is the hole.
            double fit = (fits == null) ? Average(vals, hole) : 0;
            double res = 0;
            int len = vals.Length;
            double diff = 0;
            int cnt = 0;
            for (int i = 0; i < len; i++)
            {
                // Values equal to hole add nothing to the sum of squares.
                if (vals[i] != hole)
                {
                    if (fits != null) fit = fits[i];
                    diff = fit - vals[i];
                    res += diff * diff;
                    cnt++;
                }
            }
            // Only the values that differ from hole are counted in the divisor.
            res /= (cnt - 1);
            return res;
        }

        public static double Variance(Array vals)
        {
            return Variance(vals, (Array)null);
        }

        public static double Variance(Array vals, Array fits)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            if ((fits != null) && (vals.Length != fits.Length))
                throw new ArgumentException();
            double fit = (fits == null) ? Average(vals) : 0;
            double res = 0;
            int len = vals.Length;
            double diff = 0;
            for (int i = 0; i < len; i++)
            {
                if (fits != null) fit = ToDouble(fits.GetValue(i));
                diff = fit - ToDouble(vals.GetValue(i));
                res += diff * diff;
            }
            res /= (len - 1);
            return res;
        }

        ///
        ///Evaluates standart deviation of array
        ///
        ///array
        ///Standart deviation of data
        public static double StDeviation(ChartDataArray arr)
        {
            if (arr == null)
                throw new ArgumentNullException("arr");
            double[] vals = arr.m_parent.m_cpdata._getIndexedArray(arr.m_arrayIndex);
            double hole = 0.0;
            hole = ToDouble(arr.Hole);
            return StDeviation(vals, hole);
        }

        ///
        ///Evaluates standart deviation of array
        ///
        ///array
        ///Standart deviation of data
        public static double StDeviation(double[] vals)
        {
            return StDeviation(vals, (double[])null);
        }

        public static double StDeviation(double[] vals, double[] fits)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            // The square root of the variance. A NaN variance stays NaN.
            return Math.Sqrt(Variance(vals, fits));
        }

        ///
        ///Evaluates standart deviation of array
        ///
        ///array
        ///keeps user defined value equal to Null(the data point is equal to null)
        ///Standart deviation of data
        public static double StDeviation(double[] vals, double hole)
        {
            return StDeviation(vals, (double[])null, hole);
        }

        ///
        ///Evaluates standart deviation of array
        ///
        ///array
        ///the fit values
        ///keeps user defined value equal to Null(the data point is equal to null)
        ///Standart deviation of data
        public static double StDeviation(double[] vals, double[] fits, double hole)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            return Math.Sqrt(Variance(vals, fits, hole));
        }

        public static double StDeviation(Array vals)
        {
            return StDeviation(vals, (Array)null);
        }

        public static double StDeviation(Array vals, Array fits)
        {
            if (vals == null || vals.Length == 0)
                throw new ArgumentException();
            return Math.Sqrt(Variance(vals, fits));
        }
        #endregion

        static private double ToDouble(object obj)
        {
            return Convert.ToDouble(obj);
        }

        static public double Slope(Array xa, Array ya)
        {
            double x = 0, y = 0;
            // The means come from the ref overload and are discarded here.
            return Slope(xa, ya, ref x, ref y);
        }

        //used in Slope and Intercept function
        static public double Slope(Array xa, Array ya, ref double xav, ref double yav)
        {
            if (xa == null || xa.Length == 0)
                throw new ArgumentException();

            // Both arrays must hold the same number of paired values. xa is checked first, so an
            // empty xa throws before ya is looked at.
            if (ya == null || xa.Length != ya.Length)
                throw new ArgumentException();

            // solve the linear least squares binomial y = a + b*x
            int count = xa.Length;
            double sumx = 0, sumy = 0, sumx2 = 0, sumxy = 0, bot;

            for (int i = 0; i < count; i++)
            {
                // x and y are paired by index, and each pair is converted independently of the
                // other arrays' element types.
                double x = ToDouble(xa.GetValue(i)),
                       y = ToDouble(ya.GetValue(i));
                sumx += x;
                sumy += y;
                sumx2 += x * x;
                sumxy += x * y;
            }

            // calculate the solution
            bot = count * sumx2 - sumx * sumx;
            // bot is count times the sum of squared deviations of x from their mean, so it is zero
            // only when every x is equal (or count is 1), and no single line can then be fitted.
            if (bot == 0) throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Solution does not exist."));
            // The means are assigned only after the zero check, so the ref arguments keep their
            // old values when the exception is thrown.
            xav = sumx / count;
            yav = sumy / count;
            // Example: x = 1,2,3 and y = 2,4,6 give sumx 6, sumy 12, sumx2 14, sumxy 28, bot
            // 3*14-36 = 6, and slope (84-72)/6 = 2.
            return (count * sumxy - sumx * sumy) / bot;
        }

        static public double Intercept(Array xa, Array ya)
        {
            double xav = 0, yav = 0;
            double b = Slope(xa, ya, ref xav, ref yav);
            // The least-squares line always passes through the point of means, so the intercept is
            // yav - b*xav. For the example above that is 4 - 2*2 = 0.
            return yav - b * xav;
        }

        static public double RSQ(Array xa, Array ya)
        {
            if (xa == null || xa.Length == 0)
                throw new ArgumentException();

            if (ya == null || xa.Length != ya.Length)
                throw new ArgumentException();

            // solve the linear least squares binomial y = a + b*x
            int count = xa.Length;
            double sumx = 0, sumy = 0, sumx2 = 0, sumy2 = 0, sumxy = 0;

            for (int i = 0; i < count; i++)
            {
                double x = ToDouble(xa.GetValue(i)),
                       y = ToDouble(ya.GetValue(i));
                sumx += x;
                sumy += y;
                sumx2 += x * x;
                sumy2 += y * y;
                sumxy += x * y;
            }

            double t = count * sumxy - sumx * sumy;
            // This is the squared correlation coefficient. For x = 1,2,3 and y = 2,4,6: t = 12,
            // sumy2 = 56, and the result is 144 / (6 * 24) = 1. No zero check is made here, so
            // equal x or equal y values make the denominator zero and the result comes from double
            // division.
            return t * t / ((count * sumx2 - sumx * sumx) * (count * sumy2 - sumy * sumy));
        }
    }
}
