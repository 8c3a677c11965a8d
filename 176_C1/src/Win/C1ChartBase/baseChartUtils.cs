/*
 * Static helpers for the chart engine. They cover axis scaling, geometry and GDI+ drawing. On the
 * axis side they pick nice numbers and decimal precision, then build linear and logarithmic tick
 * arrays; getTickValues can hand time ticks to TimeAxis.RoundTime. On the geometry side they
 * hit-test polygons, measure distance to a segment, turn a pie slice into a polygon and clip
 * segments with Cohen-Sutherland outcodes from CScode. On the drawing side they build gradient
 * brushes, draw rounded rectangles, keep popup forms on screen and convert arrays to and from
 * invariant-culture strings. Apart from the angle conversion constants used by PieToPolygon, the
 * class holds no state, so calls may come in any order.
 */
using System;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1ChartBase
{
    #region baseChartUtils class
    /// <summary>
    /// Various general-purpose utility methods and properties.
    /// </summary>
    internal class baseChartUtils
    {
        #region methods
        /// <summary>
        /// Integer division truncates toward zero, so IntDiv(-7, 2) is -3; a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        public static int IntDiv(int num, int dvr)
        {
            return num / dvr;
        }

        /// <summary>
        /// An arithmetic shift rounds toward negative infinity, so Half(-7) is -4, while IntDiv(-7,
        /// 2) is -3.
        /// </summary>
        public static int Half(int num)
        {
            return num >> 1;
        }

        /// <summary>
        /// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        public static int AsInt(float fval)
        {
            return (int)fval;
        }

        public static int AsInt(double fval)
        {
            return (int)fval;
        }

        public static int LogAnd(int i1, int i2)
        {
            return i1 & i2;
        }

        public static int LogOr(int i1, int i2)
        {
            return i1 | i2;
        }

        /// <summary>
        /// Rounds toward zero: -2.7 gives -2 and 2.7 gives 2.
        /// </summary>
        public static double SignedFloor(double val)
        {
            if (val < 0)
            {
                return Math.Ceiling(val);
            }
            else
            {
                return Math.Floor(val);
            }
        }

        /// <summary>
        /// Rounds away from zero: -2.3 gives -3 and 2.3 gives 3.
        /// </summary>
        public static double SignedCeiling(double val)
        {
            if (val < 0)
            {
                return Math.Floor(val);
            }
            else
            {
                return Math.Ceiling(val);
            }
        }

        public static int NicePrecision(float range)
        {
            return NicePrecision((double)range);
        }
        
        /// <summary>
        /// Returns 0 for a non-positive or NaN range, which also keeps Math.Log10 away from NaN and
        /// negative infinity.
        /// </summary>
        public static int NicePrecision(double range)
        {
            if (range <= 0 || double.IsNaN(range))
            {
                return 0;
            }

            // The decimal exponent is truncated toward zero, not floored. For 0.025, Log10 is
            // -1.6, which gives -1 rather than -2.
            int prec = (int)SignedFloor(Math.Log10(range));

            // If the mantissa is below 3, the result becomes a count of decimals, -prec + 1. For
            // 250 the exponent is 2, 2.5 < 3 gives -1; for 0.025, 0.25 < 3 gives 2; for 500 the
            // mantissa 5 keeps 2.
            if (range / Math.Pow(10, prec) < 3)
            {
                prec = -prec + 1;
            }

            return prec;
        }

        /// <summary>
        /// Rounds to a given number of significant digits; PrecCeil and PrecFloor call it with 14
        /// to clear binary noise left by scaling.
        /// </summary>
        private static double roundToSignificance(double value, int digits) 
        {
            if (value == 0.0 || double.IsNaN(value))
                return value;

            // The input is kept so that it can be returned if the scaling below overflows.
            double original = value;
            // maintain sign
            bool isNeg = value < 0;
            if (value < 0)
                value = -value;

            // determine where the decimal should go
            double log10 = Math.Log10(value);
            // The exponent is rounded toward zero. With 1234.5678 and 2 digits, Log10 is 3.09,
            // which gives 3; decimalDigit is then -2, and the value becomes Round(12.35) * 100 =
            // 1200.
            log10 = (log10 > 0) ? Math.Floor(log10) : Math.Ceiling(log10);
            // round the number
            int decimalDigit = digits - 1 - (int)log10;
            // Math.Round without a MidpointRounding argument rounds halves to even.
            value = Math.Round(value * Math.Pow(10.0, decimalDigit)) * Math.Pow(10.0, -decimalDigit);

            if (isNeg)
                value = -value;

            // If the power of ten over- or underflows, the product becomes infinite or NaN, and
            // the untouched input is returned.
            if (double.IsInfinity(value) || double.IsNaN(value))
                return original;
            return value;
        }

        public static float PrecCeil(int prec, float value)
        {
            return (float)PrecCeil(prec, (double)value);
        }

        /// <summary>
        /// prec is a power-of-ten exponent and not a decimal count. With prec -1 and 2.34, the
        /// value is ceil(23.4) * 0.1 = 2.4000000000000004, and significance rounding turns it into
        /// 2.4.
        /// </summary>
        public static double PrecCeil(int prec, double value)
        {
            double mul = Math.Pow(10.0, prec);
            return roundToSignificance(Math.Ceiling(value / mul) * mul, 14);
        }

        public static float PrecFloor(int prec, float value)
        {
            return (float)PrecFloor(prec, (double)value);
        }

        /// <summary>
        /// Floors to a multiple of 10^prec. With prec 2 and 1234, the value is floor(12.34) * 100 =
        /// 1200.
        /// </summary>
        public static double PrecFloor(int prec, double value)
        {
            double mul = Math.Pow(10.0, prec);
            value = roundToSignificance(Math.Floor(value / mul) * mul, 14);
            return value;
        }


        /// <summary>
        /// Returns the larger of prec and the most digits after the decimal separator when the axis
        /// ends, their neighbours one unit inward and the unit itself are formatted in the current
        /// culture. With minv 0.5, maxv 2 and unit 0.25 under general format, "0.25" raises prec 1
        /// to 2.
        /// </summary>
        public static int minPrecisionForUnitMajor(int prec, double minv, double maxv, double unitMajor, string format)
        {
            // A null format becomes the empty string, which ToString treats as the general format.
            if (format == null)
                format = "";

            foreach (double val in new double[] { minv, maxv, minv + unitMajor, maxv - unitMajor, unitMajor })
            {
                try
                {
                    string temp = val.ToString(format);
                    // Any text containing an E or e, such as "1E-05" under general format, is left
                    // out of the digit count.
                    if (temp.IndexOf("E", StringComparison.OrdinalIgnoreCase) >= 0)
                        continue;
                    NumberFormatInfo fnm = CultureInfo.CurrentCulture.NumberFormat;
                    // Sign and group separator strings are removed, so only digits and the decimal
                    // separator remain around the point being searched for.
                    temp = val.ToString(format).Replace(fnm.NegativeSign, "").Replace(fnm.PositiveSign, "").Replace(fnm.NumberGroupSeparator, "");
                    int n = temp.IndexOf(fnm.NumberDecimalSeparator);
                    if (n >= 0)
                    {
                        // This is the number of characters after the separator.
                        n = temp.Length - n - 1;
                        if (prec < n)
                            prec = n;
                    }
                }
                catch
                {
                }
            }
            return prec;
        }

        public static float NiceNumber(float x, int exp, bool round)
        {
            return (float)NiceNumber((double)x, exp, round);
        }

        /// <summary>
        /// Maps |x| to 1, 2, 5 or 10 times 10^exp, so the result is never negative, and zero is
        /// returned unchanged. exp comes from the caller, so frac may fall outside [1, 10) and then
        /// lands on 1 or 10.
        /// </summary>
        public static double NiceNumber(double x, int exp, bool round)
        {
            if (x == 0) return x;

            if (x < 0) x = -x;
            double frac = x / Math.Pow(10, exp);
            double nice = 10;

            // With round set, the nearest nice step is taken by thresholds. With x 250 and exp 2,
            // frac 2.5 < 3 gives 200.
            if (round)
            {
                if (frac < 1.5)
                {
                    nice = 1;
                }
                else if (frac < 3)
                {
                    nice = 2;
                }
                else if (frac < 7)
                {
                    nice = 5;
                }
            }
            else
            {
                // Without round, the smallest nice step not below frac is taken, so the same 250
                // gives 500.
                if (frac <= 1)
                {
                    nice = 1;
                }
                else if (frac <= 2)
                {
                    nice = 2;
                }
                else if (frac <= 5)
                {
                    nice = 5;
                }
            }

            return nice * Math.Pow(10, exp);
        }

        public static float NiceTickNumber(float x)
        {
            return (float)NiceTickNumber((double)x);        
        }

        /// <summary>
        /// Behaves like NiceNumber without rounding, but derives the exponent itself. Zero is
        /// returned unchanged and negatives are mirrored.
        /// </summary>
        public static double NiceTickNumber(double x)
        {
            if (x == 0) return x;

            if (x < 0)
                x = -x;
            // The exponent is truncated toward zero. 0.03 has Log10 -1.52, which gives -1, frac
            // 0.3 and result 0.1; 37 gives exponent 1, frac 3.7 and result 50.
            int exp = (int)SignedFloor(Math.Log10(x));
            double frac = x / Math.Pow(10, exp);
            double nice = 10;
            if (frac <= 1)
            {
                nice = 1;
            }
            else if (frac <= 2)
            {
                nice = 2;
            }
            else if (frac <= 5)
            {
                nice = 5;
            }

            return nice * Math.Pow(10, exp);
        }

        /// <summary>
        /// Widens to double, runs the double overload with its defaults, and narrows each result
        /// back to float.
        /// </summary>
        public static float[] getTickValues(float smax, float smin, float unit, int tickprec)
        {
            double[] ad = getTickValues((double)smax, (double)smin, (double)unit, tickprec);
            float[] af = (float[])Array.CreateInstance(typeof(float), ad.Length);
            for (int i = 0; i < ad.Length; i++)
            {
                af[i] = (float)ad[i];
            }
            return af;
        }

        /// <summary>
        /// Uses round = true and no time-tick rounding.
        /// </summary>
        public static double[] getTickValues(double smax, double smin, double unit, int tickprec)
        {
            return getTickValues(smax, smin, unit, tickprec, true);
        }

        public static double[] getTickValues(double smax, double smin, double unit, int tickprec, bool round)
        {
            return getTickValues(smax, smin, unit, tickprec, round, false);
        }

        /// <summary>
        /// Builds ticks at whole multiples of unit between smin and smax. With smin 0.3, smax 10,
        /// unit 2 and tickprec 0, the result is 2, 4, 6, 8, 10. Any exception is swallowed, and the
        /// result is then whatever res held: null if the array was not yet created.
        /// </summary>
        public static double[] getTickValues(double smax, double smin, double unit, int tickprec, bool round, bool roundAsTimeTicks)
        {
            double[] res = null;
            double sminorg = smin;
            try
            {
                // A zero unit cannot step, so the two ends are returned, max first.
                if (unit == 0.0)
                    res = new double[] { smax, smin };
                else
                {
                    // Math.Round accepts only 0 to 15 fractional digits, which is why prec is
                    // clamped.
                    int prec = tickprec + 1;
                    if (prec < 0) prec = 0;
                    else if (prec > 15) prec = 15;
                    if (round)
                    {
                        // Snaps smin to a multiple of unit away from zero. For smin -3 and unit 2,
                        // SignedCeiling(-1.5) is -2, which gives -4.
                        double t = SignedCeiling(smin / unit);
                        // Above a small positive threshold the product is rounded to prec
                        // decimals. Otherwise the multiple is rounded and then scaled.
                        if (smin > 0.00001)
                            t = Math.Round(t * unit, prec);
                        else
                            t = Math.Round(t, prec) * unit;
                        // The snapped start is kept only if it still lies below smax.
                        if (t < smax)
                            smin = t;
                    }

                    long maxval, minval;

                    // The tick indexes are rounded to 5 decimals before the cast truncates them.
                    // This absorbs noise such as 4.9999999 while still dropping real fractions:
                    // 2.5 becomes 2.
                    maxval = (long)Math.Round(smax / unit, 5);
                    minval = (long)Math.Round(smin / unit, 5);
                    int n = (int)(maxval - minval + 1);

                    // Trims ends that fell outside the original range. Time ticks skip this step.
                    if (n > 1 && !roundAsTimeTicks)
                    {
                        // The snapped start lies below the original minimum, so it is dropped. For
                        // smin -3, smax 5 and unit 2, start -4 and index -2 is below -1.5, so the
                        // ticks become -2, 0, 2, 4.
                        if (minval < Math.Round(sminorg / unit, 5))
                        {
                            n--;
                            smin += unit;

                        }
                        // The last tick would pass smax, so it is dropped.
                        if (smin + (n - 1) * unit > smax)
                        {
                            n--;
                        }
                    }



                    // With no tick left, a two-tick axis spanning the original range is returned.
                    if (n < 1)
                    {
                        n = 2;
                        smin = sminorg;
                        unit = smax - smin;
                    }


                    res = (double[])Array.CreateInstance(typeof(double), n);
                    for (int i = 0; i < n; i++)
                    {
                        if (round)
                        {
                            // The rounding mirrors the snapping rule above, so values near zero
                            // are rounded as multiples of unit.
                            if (smin > 0.00001)
                                res[i] = Math.Round(smin + i * unit, prec);
                            else
                                res[i] = Math.Round((smin + i * unit) / unit, prec) * unit;
                        }
                        else
                        {
                            // Time ticks of at most one unit go through TimeAxis.RoundTime; other
                            // unrounded ticks are exact multiples added to smin.
                            if (roundAsTimeTicks && unit <= 1.0)
                                res[i] = TimeAxis.RoundTime(smin + i * unit, unit, false);
                            else
                                res[i] = smin + i * unit;
                        }
                    }
                }
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Returns the whole powers of logbase that lie inside [smin, smax]. Base 10 with smin 5
        /// and smax 2000 gives 10, 100, 1000. If an exception occurs, the initial array {smax,
        /// smin} is returned.
        /// </summary>
        public static double[] getTickValuesLog(double smax, double smin, double logbase)
        {
            double[] ad = new double[] { smax, smin };
            try
            {
                // A base of 1 or less, or exactly e, switches to natural logarithms.
                bool flagNat = (logbase <= 1.0 || logbase == Math.E);
                int a, b;
                // Ceiling at the low end and floor at the high end keep every power inside the
                // range. When no power fits, n is 0 and the array is empty.
                a = (int)Math.Ceiling(flagNat ? Math.Log(smin) : Math.Log(smin, logbase));
                b = (int)Math.Floor(flagNat ? Math.Log(smax) : Math.Log(smax, logbase));
                int n = b - a + 1;
                ad = (double[])Array.CreateInstance(typeof(double), n);
                for (int i = a; i <= b; i++)
                {
                    ad[i - a] = flagNat ? Math.Exp(i) : Math.Pow(logbase, i);
                }
            }
            catch
            {
            }
            return ad;
        }

        /// <summary>
        /// Tests whether lb is v^k for some k &gt;= 1: 100 and 10 gives true; 50 and 10 fails
        /// because 5 / 10 = 0.5; lb == v gives true.
        /// </summary>
        private static bool isPowerOf(double lb, double v)
        {
            // lb must divide evenly by v before the repeated division is tried.
            if ((lb % v) == 0)
            {
                double vv = lb / v;
                while (vv > 1)
                {
                    vv /= v;
                }
                return vv == 1;
            }

            return false;
        }

        /// <summary>
        /// Returns logarithmic ticks between smin and smax. Any exception leaves res null.
        /// </summary>
        public static double[] getTickValuesLog(double smax, double smin, double space, double logbase)
        {
            double[] res = null;
            try
            {
                // Natural-log case: only powers of e, taken outward from floor(ln smin) to ceil(ln
                // smax), so the powers on either side of the range are included.
                if (logbase <= 1.0 || logbase == Math.E)
                {
                    int a, b;
                    a = AsInt(Math.Floor(Math.Log(smin)));
                    b = AsInt(Math.Ceiling(Math.Log(smax)));
                    int n = b - a + 1;
                    res = (double[])Array.CreateInstance(typeof(double), n);
                    for (int i = 0; i < n; i++)
                    {
                        res[i] = Math.Exp(a + i);
                    }
                    return res;
                }

                int a1, b1;
                // The decade range is also rounded outward. Decades that reach past the range are
                // filtered below.
                a1 = AsInt(Math.Floor(Math.Log(smin, logbase)));
                b1 = AsInt(Math.Ceiling(Math.Log(smax, logbase)));
                // A non-integer base gives only its whole powers, with no ticks between them.
                if (logbase != Math.Round(logbase))
                {
                    int n = b1 - a1 + 1;
                    res = (double[])Array.CreateInstance(typeof(double), n);
                    for (int i = 0; i < n; i++)
                    {
                        res[i] = Math.Pow(logbase, a1 + i);
                    }
                    return res;
                }

                // Estimates the tick count: base / space per decade over all decades. This is the
                // capacity of the scratch list.
                int n1 = AsInt((b1 - a1 + 1) * logbase / space);
                // Above 128 ticks, the step is coarsened to base/10, base/5 or base/16, depending
                // on the base.
                if (n1 > 128)
                {
                    if (isPowerOf(logbase, 10))
                    {
                        space = logbase / 10;
                    }
                    else if (isPowerOf(logbase, 5))
                    {
                        // try to get tick seped with single digit
                        space = logbase / 5;
                    }
                    else
                        space = logbase / 16;

                    // If even the coarser step is too dense, only decade starts are kept.
                    n1 = AsInt((b1 - a1 + 1) * logbase / space);
                    if (n1 > 128)
                    {
                        space = logbase;
                    }
                }

                double[] list = (double[])Array.CreateInstance(typeof(double), n1);
                int n2 = 0;
                if (space > logbase)
                    space = logbase;   // Для больших space не выполняется внутренний цикл и n2 = 0.
                // A zero or negative step could never finish the inner loop, so null is returned.
                if (space <= 0)
                    return null;

                // Base 10 with space 1, smin 20 and smax 500 gives decades from 1 to 3, and within
                // each decade a * (1 + j) for j from 0 to 8. The result is 20 to 90 by 10, then
                // 100 to 500 by 100.
                for (int i = a1; i <= b1; i++)
                {
                    double a = logbase < 2 ? Math.Exp(i) : Math.Pow(logbase, i);
                    int j = 0;
                    // значения из диапазона [a, a*logbase)
                    for (j = 0; j * space < logbase - 1; j++)
                    {
                        double d = a * (1 + j * space);
                        // Candidates outside [smin, smax] are left out because the decades were
                        // rounded outward.
                        if (d >= smin && d <= smax)
                        {
                            list[n2] = d;
                            n2++;
                        }
                    }
                }
                // The list is trimmed to the number of ticks actually kept.
                res = (double[])Array.CreateInstance(typeof(double), n2);
                Array.Copy(list, res, n2);
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Grows r1 in place to the bounding box of r1 and r2; r2 is not changed. With r1 from 10
        /// to 30 and r2 from 5 to 40, r1 becomes X 5 and Width 35.
        /// </summary>
        public static void MaximizeExtentsF(ref RectangleF r1, ref RectangleF r2)
        {
            if (r2.X < r1.X)
            {
                // Moving the left edge widens by the same amount, so the right edge stays put.
                r1.Width += r1.X - r2.X;
                r1.X = r2.X;
            }
            if (r2.Right > r1.Right) r1.Width += r2.Right - r1.Right;
            if (r2.Y < r1.Y)
            {
                r1.Height += r1.Y - r2.Y;
                r1.Y = r2.Y;
            }
            if (r2.Bottom > r1.Bottom) r1.Height += r2.Bottom - r1.Bottom;
        }

        /// <summary>
        /// Integer version of MaximizeExtentsF, with the same in-place growth of r1.
        /// </summary>
        public static void MaximizeExtents(ref Rectangle r1, ref Rectangle r2)
        {
            if (r2.X < r1.X)
            {
                r1.Width += r1.X - r2.X;
                r1.X = r2.X;
            }
            if (r2.Right > r1.Right) r1.Width += r2.Right - r1.Right;
            if (r2.Y < r1.Y)
            {
                r1.Height += r1.Y - r2.Y;
                r1.Y = r2.Y;
            }
            if (r2.Bottom > r1.Bottom) r1.Height += r2.Bottom - r1.Bottom;
        }

        public static string FloatArrayToString(float[] fArray, char delim)
        {
            return FloatArrayToString(fArray, delim, "r");
        }

        /// <summary>
        /// The values are written in invariant culture, so '.' is always the decimal point. The
        /// default "r" format lets them parse back to the same float. A null or empty array yields
        /// "".
        /// </summary>
        public static string FloatArrayToString(float[] fArray, char delim, string fmt)
        {
            StringBuilder sb = new StringBuilder();
            if (fArray != null && fArray.Length > 0)
            {
                int n = fArray.Length;
                sb.Append(fArray[0].ToString(fmt, CultureInfo.InvariantCulture));
                for (int i = 1; i < n; i++)
                {
                    sb.Append(delim);
                    sb.Append(fArray[i].ToString(fmt, CultureInfo.InvariantCulture));
                }
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Returns null for null or empty text. An entry that fails to parse stays 0, so "1.5;x;3"
        /// gives {1.5, 0, 3}, and a trailing delimiter adds a final 0.
        /// </summary>
        public static float[] StringToFloatArray(string dataString, char delim)
        {
            float[] res = null;
            if (dataString != null && dataString.Length > 0)
            {
                string[] svals = dataString.Split(delim);
                int n = svals.Length;
                res = (float[])Array.CreateInstance(typeof(float), n);
                for (int i = 0; i < n; i++)
                {
                    try
                    {
                        res[i] = float.Parse(svals[i], CultureInfo.InvariantCulture);
                    }
                    catch { }
                }
            }

            return res;
        }

        public static string DoubleArrayToString(double[] dArray, char delim)
        {
            return DoubleArrayToString(dArray, delim, "r");
        }

        /// <summary>
        /// Double counterpart of FloatArrayToString, with the same invariant-culture and
        /// empty-input rules.
        /// </summary>
        public static string DoubleArrayToString(double[] dArray, char delim, string fmt)
        {
            StringBuilder sb = new StringBuilder();
            if (dArray != null && dArray.Length > 0)
            {
                int n = dArray.Length;
                sb.Append(dArray[0].ToString(fmt, CultureInfo.InvariantCulture));
                for (int i = 1; i < n; i++)
                {
                    sb.Append(delim);
                    sb.Append(dArray[i].ToString(fmt, CultureInfo.InvariantCulture));
                }
            }
            return sb.ToString();
        }

        public static double[] StringToDoubleArray(string dataString, char delim)
        {
            double[] res = null;
            if (dataString != null && dataString.Length > 0)
            {
                string[] svals = dataString.Split(delim);
                int n = svals.Length;
                res = (double[])Array.CreateInstance(typeof(double), n);
                for (int i = 0; i < n; i++)
                {
                    // On failure TryParse writes 0, so bad entries become 0. The styles accept a
                    // sign, a decimal point and an exponent, but no thousands separators.
                    double.TryParse(svals[i], NumberStyles.AllowExponent | NumberStyles.Float, CultureInfo.InvariantCulture, out res[i]);
                }
            }

            return res;
        }

        /// <summary>
        /// Computes for each edge from point i to point i + 1 (among the first n) the sign of the
        /// cross product with the test point. It returns true when every sign matches the first,
        /// meaning the point lies on one side of all edges of a convex outline. The closing edge is
        /// tested only if the last point repeats the first. With fewer than two points the loop is
        /// empty and the result is true.
        /// </summary>
        public static bool IsOnPolygon(int n, PointF[] points, float x, float y)
        {
            int sgn = 0;
            for (int i = 0; i < n - 1; ++i)
            {
                float res = points[i].X * y + x * points[i + 1].Y + points[i + 1].X * points[i].Y -
                            points[i + 1].X * y - x * points[i].Y - points[i].X * points[i + 1].Y;
                if (i == 0)
                {
                    sgn = Math.Sign(res);
                }
                else if (sgn != Math.Sign(res))
                {
                    return false;
                }
            }
            return true;
        }

        #region Determines whether a given (x; y) point is inside any polygon
        /// <summary>
        /// Uses even-odd ray casting: each edge crossed by a rightward ray from (x, y) flips the
        /// result. For the square with corners (0,0) and (10,10), the point (5, 5) crosses only the
        /// edge at x = 10, which gives true.
        /// </summary>
        public static bool IsOnAnyPolygon(int n, PointF[] p, float x, float y)
        {
            if (n < 3)
            {
                return false;
            }
            // A repeated closing vertex is dropped, because the loop already closes the outline
            // through j.
            if (n > 4 && p[0].X == p[n - 1].X && p[0].Y == p[n - 1].Y)
                n--;
            int i, j = n - 1;
            bool res = false;
            // j trails i and starts at the last vertex, so the closing edge is included.
            for (i = 0; i < n; j = i++)
            {
                // The half-open Y test counts a vertex on the ray once. It also guarantees p[i].Y
                // != p[j].Y, so the division below is never by zero.
                if ((p[i].Y <= y && y < p[j].Y) || (p[j].Y <= y && y < p[i].Y))
                {
                    if (x < (p[j].X - p[i].X) * (y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X)
                    {
                        res = !res;
                    }
                }
            }
            return res;
        }
        #endregion

        /// <summary>
        /// Returns the shortest distance from (xp, yp) to the segment. Coordinate differences below
        /// 1e-323 count as zero, which selects the point, vertical and horizontal cases.
        /// </summary>
        public static double MinDistanceToSegment(double x1, double y1, double x2, double y2, double xp, double yp)
        {
            double dx, dy;
            if (Math.Abs(x2 - x1) < 1e-323)
            {
                if (Math.Abs(y2 - y1) < 1e-323)
                {
                    dx = x1 - xp;
                    dy = y1 - yp;
                }
                else
                {
                    dx = Math.Abs(x1 - xp);
                    // When yp lies within the vertical segment's span, the horizontal gap is the
                    // distance. Otherwise the nearer endpoint's vertical gap is used with it.
                    if (y1 <= yp && yp <= y2 || y1 >= yp && yp >= y2)
                    {
                        return dx;
                    }
                    dy = Math.Abs(y1 - yp);
                    double dy2 = Math.Abs(y2 - yp);
                    if (dy2 < dy)
                        dy = dy2;
                }
                return Math.Sqrt(dx * dx + dy * dy);
            }
            if (Math.Abs(y2 - y1) < 1e-323)
            {
                dy = Math.Abs(y1 - yp);
                if (x1 <= xp && xp <= x2 || x1 >= xp && xp >= x2)
                {
                    return dy;
                }
                dx = Math.Abs(x1 - xp);
                double dx2 = Math.Abs(x2 - xp);
                if (dx2 < dx)
                    dx = dx2;
            }
            else
            {
                // The general case intersects the segment's line, y = kp x + c, with the
                // perpendicular through the point. For (0,0) to (4,4) and the point (0,4), the
                // foot is (2,2) and the distance is sqrt(8), about 2.83.
                double kp = (y2 - y1) / (x2 - x1);
                double c = y1 - kp * x1;
                double kn = -1 / kp;
                double b = yp - kn * xp;
                double x = (b - c) / (kp - kn);
                double y = kn * x + b;
                // A foot inside the X span lies on the segment. Otherwise the nearer endpoint is
                // the closest point.
                if (x1 <= x && x <= x2 || x1 >= x && x >= x2)
                {
                    dx = x - xp;
                    dy = y - yp;
                }
                else
                {
                    dx = x1 - xp;
                    dy = y1 - yp;
                    // x1 and x2 are by-value parameters, reused here to hold the endpoint
                    // distances.
                    x1 = Math.Sqrt(dx * dx + dy * dy);

                    dx = x2 - xp;
                    dy = y2 - yp;
                    x2 = Math.Sqrt(dx * dx + dy * dy);
                    if (x1 < x2)
                        x2 = x1;
                    return x2;
                }
            }
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Uses a circle of the given radius and a 15-degree step.
        /// </summary>
        public static Point[] PieToPolygon(Point center, int angle1, int angle2, int radius)
        {
            return PieToPolygon(center, angle1, angle2, radius, radius, 15);
        }

        public static Point[] PieToPolygon(Point center, int angle1, int angle2, int radius, int radiusy)
        {
            return PieToPolygon(center, angle1, angle2, radius, radiusy, 15);
        }

        // minAngle > 0 !
        public static Point[] PieToPolygon(Point center, int angle1, int angle2, int radius, int radiusy, int minAngle)
        {
            // Angles are in degrees. A non-positive step would divide by zero or never advance, so
            // it throws.
            if (minAngle <= 0)
                throw new ArgumentException(C1Localizer.GetString("Minimal angle should be positive"));
            bool full = false;
            int cx = 2;
            // Angles that differ by a nonzero multiple of 360 give a full ellipse from 0 to 360,
            // with no centre point and one extra slot so the last point closes on the first.
            if (angle1 != angle2 && ((angle2 - angle1) % 360) == 0)
            {
                angle1 = 0;
                angle2 = 360;
                full = true;
                cx = 1;
            }
            else if (angle2 < angle1)
            {
                int ta = angle2;
                angle2 = angle1;
                angle1 = ta;
            }
            // The span is reduced modulo 360, and equal angles give a span of 0.
            if (!full)
                angle2 = angle1 + ((angle2 - angle1) % 360);


            // n = span / minAngle arcs, at least 1. The array holds the centre (if not full) plus
            // n + 1 arc points. For 0 to 100 with step 15, n is 6, the step is 16.67 and there are
            // 8 points.
            int n = (angle2 - angle1) / minAngle;
            if (n == 0) n = 1;
            Point[] p = (Point[])Array.CreateInstance(typeof(Point), n + cx);
            double alpha_step = (angle2 - angle1) / (double)n;
            int index = 0;
            if (!full)
            {
                p[0] = center;
                index = 1;
            }
            double k;
            // For an ellipse, each polar angle becomes the parametric angle whose point lies on
            // that ray. The step is then recomputed and kept at 1 degree or more.
            if (radius != radiusy)
            {
                k = radius / (double)radiusy;
                // The converted angles are truncated to whole degrees by AsInt.
                angle1 = AsInt(convertAngle(angle1 * toRadian, k) * toDegree);
                angle2 = AsInt(convertAngle(angle2 * toRadian, k) * toDegree);
                if (angle2 < angle1)
                    angle2 += 360;
                alpha_step = (angle2 - angle1) / (double)n;
                if (alpha_step < 1) alpha_step = 1;
            }
            double alpha = angle1;
            // Y is added, so angles grow toward positive Y. The loop stops when the array is full
            // or alpha passes angle2.
            for (; ; )
            {
                if (index >= p.Length)
                    break;
                p[index].X = center.X + AsInt(radius * Math.Cos(alpha * toRadian));
                p[index].Y = center.Y + AsInt(radiusy * Math.Sin(alpha * toRadian));

                index++;
                alpha += alpha_step;
                if (alpha > angle2)
                    break;
            }
            // If exactly one slot is left, for example because rounding pushed alpha past angle2,
            // the final point is placed exactly at angle2.
            if (index == p.Length - 1)
            {
                p[index].X = center.X + AsInt(radius * Math.Cos(angle2 * toRadian));
                p[index].Y = center.Y + AsInt(radiusy * Math.Sin(angle2 * toRadian));
            }

            return p;
        }

        /// <summary>
        /// Maps a polar angle in radians to the ellipse parameter t with tan t = k tan(angle),
        /// where k is radius / radiusy. At 135 degrees with k 2, atan(-2) is -63.4, which becomes
        /// 116.6 degrees.
        /// </summary>
        private static double convertAngle(double angle, double k)
        {
            // The angle is first folded into [0, 2pi].
            for (; angle < 0; angle += 2.0 * Math.PI) ;
            for (; angle > 2.0 * Math.PI; angle -= 2.0 * Math.PI) ;

            double res = Math.Atan(k * Math.Tan(angle));

            // Atan only returns (-pi/2, pi/2), so angles in the left half-plane are shifted by pi
            // to the right quadrant.
            if (angle > Math.PI / 2 && angle <= Math.PI * 3 / 2)
            {
                res += Math.PI;
            }

            // Negative results are lifted, so the result lies in [0, 2pi).
            if (res < 0)
                res += 2.0 * Math.PI;

            return res;
        }

        /// <summary>
        /// Clamps val to [minv, maxv]. A NaN val fails both comparisons and is returned as is.
        /// </summary>
        public static double AdjustToLimits(double val, double minv, double maxv)
        {
            if (val < minv)
                return minv;
            if (val > maxv)
                return maxv;
            return val;
        }

        public static float AdjustToLimits(float val, float minv, float maxv)
        {
            if (val < minv)
                return minv;
            if (val > maxv)
                return maxv;
            return val;
        }

        /// <summary>
        /// Caps the size at 10000 in the font's own unit. The oversized font is disposed and
        /// replaced, so callers must use the returned font. Null comes back unchanged.
        /// </summary>
        public static Font ClampFont(Font font)
        {
            if (font != null && font.Size > 10000)  // we do not expect font sizes greater than 10000
            {
                Font tmp = new Font(font.FontFamily, 10000, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
                font.Dispose();
                font = tmp;
            }
            return font;
        }

        /// <summary>
        /// Cohen-Sutherland clipping code
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        private static int CScode(RectangleF rect, PointF pt)
        {
            // Outcode bits: 1 left, 2 right, 4 beyond Bottom (larger Y), 8 beyond Top. The
            // comparisons are strict, so points on an edge count as inside (code 0).
            int ret = 0;
            if (pt.X < rect.Left)
                ret++;
            else if (pt.X > rect.Right)
                ret += 2;
            if (pt.Y > rect.Bottom)
                ret += 4;
            else if (pt.Y < rect.Top)
                ret += 8;
            return ret;
        }

        /// <summary>
        /// Clips the segment pts[0] to pts[1] to rect. It returns the clipped copy, or null when
        /// nothing lies inside. The endpoints may come back in swapped order.
        /// </summary>
        public static PointF[] ClipSegmentCS(RectangleF rect, PointF[] pts)
        {
            // cohen-sutherland algorithm
            int k1, k2, k;
            float dx, dy;
            float kx = 0f;
            float ky = 0f;
            float d;
            bool accept = false;

            PointF A, B;
            A = new PointF(pts[0].X, pts[0].Y);
            B = new PointF(pts[1].X, pts[1].Y);

            k1 = baseChartUtils.CScode(rect, A);
            k2 = baseChartUtils.CScode(rect, B);
            dx = B.X - A.X;
            dy = B.Y - A.Y;
            // kx is the slope used for the left and right edges; ky is the inverse slope used for
            // top and bottom. A zero dx means both ends share an X, so a left or right bit is
            // always common and rejected before kx is used.
            if (dx != 0)
                kx = dy / dx;
            else if (dy == 0)
            {
                // A zero-length segment survives only if the point is inside.
                if (k1 == 0 && k2 == 0)
                    return new PointF[] { A, B };
                else
                    return null;
            }
            if (dy != 0)
                ky = dx / dy;
            // Five passes allow up to four edge moves plus a final accept check. If they run out
            // without acceptance, the result is null.
            k = 4;
            while (k >= 0)
            {
                // A shared bit puts both ends beyond the same edge, so the segment is rejected.
                if ((k1 & k2) > 0)
                    break;
                if ((k1 == 0 && k2 == 0))
                {
                    accept = true;
                    break;
                }
                // Only A is ever moved. If A is already inside, the ends are swapped so the
                // outside end is clipped.
                if (k1 == 0)
                {
                    d = k1;
                    k1 = k2;
                    k2 = (int)d;
                    d = A.X;
                    A.X = B.X;
                    B.X = d;
                    d = A.Y;
                    A.Y = B.Y;
                    B.Y = d;
                }
                // Each pass clips A to one edge along the line. For rect (0,0,10,10) and (-5,5) to
                // (5,5), A moves to (0,5) and the next pass accepts.
                if ((k1 & 1) > 0)
                {
                    A.Y += kx * (rect.Left - A.X);
                    A.X = rect.Left;
                }
                else if ((k1 & 2) > 0)
                {
                    A.Y += kx * (rect.Right - A.X);
                    A.X = rect.Right;
                }
                else if ((k1 & 4) > 0)
                {
                    A.X += ky * (rect.Bottom - A.Y);
                    A.Y = rect.Bottom;
                }
                else if ((k1 & 8) > 0)
                {
                    A.X += ky * (rect.Top - A.Y);
                    A.Y = rect.Top;
                }
                // Only A's code changes, because B was not moved in this pass.
                k1 = baseChartUtils.CScode(rect, A);
                k--;
            }

            if (accept)
                return new PointF[] { A, B };
            return null;
        }

        /// <summary>
        /// Same outcodes as the PointF overload, taking double coordinates.
        /// </summary>
        private static int CScode(RectangleF rect, double x, double y)
        {
            int ret = 0;
            if (x < rect.Left)
                ret++;
            else if (x > rect.Right)
                ret += 2;
            if (y > rect.Bottom)
                ret += 4;
            else if (y < rect.Top)
                ret += 8;
            return ret;
        }

        /// <summary>
        /// The double version of the clip. The ref arguments are written only on acceptance,
        /// possibly swapped, and are left untouched when it returns false.
        /// </summary>
        public static bool ClipSegmentCS(RectangleF rect, ref double x1, ref double y1, ref double x2, ref double y2)
        {

            // cohen-sutherland algorithm
            int k1, k2, k;
            double dx, dy;
            double kx = 0;
            double ky = 0;
            double d;
            bool accept = false;

            double xc, yc, xd, yd;

            xc = x1;
            yc = y1;
            xd = x2;
            yd = y2;

            k1 = baseChartUtils.CScode(rect, xc, yc);
            k2 = baseChartUtils.CScode(rect, xd, yd);

            dx = xd - xc;
            dy = yd - yc;
            if (dx != 0)
                kx = dy / dx;
            else if (dy == 0)
            {
                if (k1 == 0 && k2 == 0)
                {
                    x1 = xc;
                    y1 = yc;
                    x2 = xd;
                    y2 = yd;
                    return true;
                }
                else
                    return false;
            }
            if (dy != 0)
                ky = dx / dy;

            k = 4;
            while (k >= 0)
            {
                if ((k1 & k2) > 0)
                    break;
                if ((k1 == 0 && k2 == 0))
                {
                    accept = true;
                    break;
                }
                if (k1 == 0)
                {
                    d = k1;
                    k1 = k2;
                    k2 = (int)d;
                    d = xc;
                    xc = xd;
                    xd = d;
                    d = yc;
                    yc = yd;
                    yd = d;
                }
                if ((k1 & 1) > 0)
                {
                    yc += kx * (rect.Left - xc);
                    xc = rect.Left;
                }
                else if ((k1 & 2) > 0)
                {
                    yc += kx * (rect.Right - xc);
                    xc = rect.Right;
                }
                else if ((k1 & 4) > 0)
                {
                    xc += ky * (rect.Bottom - yc);
                    yc = rect.Bottom;
                }
                else if ((k1 & 8) > 0)
                {
                    xc += ky * (rect.Top - yc);
                    yc = rect.Top;
                }
                k1 = baseChartUtils.CScode(rect, xc, yc);
                k--;
            }

            if (accept)
            {
                x1 = xc;
                y1 = yc;
                x2 = xd;
                y2 = yd;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs x sorted ascending and not empty. Walks down from the binary-search index to the
        /// last element below val, or index 0. For {1,3,5,7} and val 5 the result is 1.
        /// </summary>
        public static int GetIndexMin(double[] x, double val)
        {
            int i = GetIndex(x, val);
            for (; ; )
            {
                if ((x[i] < val) || (i == 0))
                    break;
                i--;
            }
            return i;
        }

        /// <summary>
        /// Walks up from the binary-search index to the first element above val, or the last index.
        /// For {1,3,5,7} and val 4 the result is 2.
        /// </summary>
        public static int GetIndexMax(double[] x, double val)
        {
            int i = GetIndex(x, val);
            for (; ; )
            {
                if ((x[i] > val) || (i == x.Length - 1))
                    break;
                i++;
            }
            return i;
        }

        /// <summary>
        /// Binary search on an ascending array. An exact match returns its index. Otherwise the
        /// last probed midpoint is returned, which sits next to where val would go; for {1,3,5,7}
        /// and 4 this is 2. An empty array gives 0.
        /// </summary>
        public static int GetIndex(double[] x, double val)
        {
            int si = 0, sf = x.Length - 1, sm = 0;
            int result = 0;
            while (si <= sf)
            {
                sm = (si + sf) / 2;
                if (val == x[sm])
                {
                    result = sm;
                    return result;
                }
                if (val < x[sm])
                    sf = sm - 1;
                else
                    si = sm + 1;
            }
            return sm;
        }

        public static void DrawRoundRectangle(Graphics g, Brush brush, Pen pen, RectangleF rect, int r)
        {
            // Four corner arcs of diameter 2r, joined by the straight edges. GraphicsPath links
            // the segments into one figure.
            GraphicsPath path = new GraphicsPath();
            int dd = r * 2;
            path.AddArc(rect.Left, rect.Top, dd, dd, 180, 90);
            path.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
            path.AddArc(rect.Right - dd, rect.Top, dd, dd, 270, 90);
            path.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
            path.AddArc(rect.Right - dd, rect.Bottom - dd, dd, dd, 0, 90);
            path.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
            path.AddArc(rect.Left, rect.Bottom - dd, dd, dd, 90, 90);
            path.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);
            // Anti-aliasing is switched on only for this drawing, and the caller's mode is
            // restored afterwards. A null brush or pen skips the fill or the outline.
            System.Drawing.Drawing2D.SmoothingMode oldSmooth = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            if (brush != null)
                g.FillPath(brush, path);
            if (pen != null)
                g.DrawPath(pen, path);
            g.SmoothingMode = oldSmooth;
            path.Dispose();
        }

        /// <summary>
        /// Clamps the form into the working area of the owner's screen. Right is checked after left
        /// and bottom after top, so a form larger than the area is aligned to the right and bottom
        /// edges.
        /// </summary>
        public static void AdjustFormPosition(Control owner, Form form)
        {
            // adjust ToolTip form position towards the screen, if neded
            Rectangle wa = Screen.GetWorkingArea(owner);

            // left
            if (form.Location.X < wa.Left)
            {
                form.Location = new Point(wa.Left, form.Location.Y);
            }

            // right
            if (form.Location.X + form.Size.Width > wa.Right)
            {
                form.Location = new Point(wa.Right - form.Size.Width, form.Location.Y);
            }

            // top
            if (form.Location.Y < wa.Top)
            {
                form.Location = new Point(form.Location.X, wa.Top);
            }

            // bottom
            if (form.Location.Y + form.Size.Height > wa.Bottom)
            {
                form.Location = new Point(form.Location.X, wa.Bottom - form.Size.Height);
            }

        }

        public static void PlaceForm(Control owner, Form form)
        {
            if (owner != null)
            {
                Point p;

                // The form opens below the owner's bottom-left corner, in screen coordinates.
                form.Location = owner.PointToScreen(new Point(0, owner.Height));
                // adjust ToolTip form position towards the screen, if neded
                Rectangle wa = Screen.GetWorkingArea(owner);

                // left
                if (form.Location.X < wa.Left)
                {
                    form.Location = new Point(wa.Left, form.Location.Y);
                }

                // right
                if (form.Location.X + form.Size.Width > wa.Right)
                {
                    form.Location = new Point(wa.Right - form.Size.Width, form.Location.Y);
                }

                // bottom
                if (form.Location.Y + form.Size.Height > wa.Bottom)
                {
                    // If it would run off the bottom, the form is flipped above the owner so that
                    // its bottom meets the owner's top. There is no top clamp, and a null owner
                    // leaves the form where it is.
                    p = owner.PointToScreen(new Point(0, 0));

                    form.Location = new Point(form.Location.X, p.Y - form.Size.Height);
                }
            }
        }

        /// <summary>
        /// Creates gradient brush.
        /// </summary>
        /// <param name="color1">The beginning gradient color.</param>
        /// <param name="color2">The ending gradient color.</param>
        /// <param name="r">The rectangle.</param>
        /// <param name="gradtype">The gradient type.</param>
        /// <returns></returns>
        public static Brush CreateGradientBrush(Color color1, Color color2, Rectangle r,
                                                             C1.Util.Styles.GradientStyleEnum gradtype)
        {
            Point p1 = Point.Empty, p2 = Point.Empty;
            int x, y;
            PathGradientBrush pgb = null;

            // Returns null for empty colors or for a rectangle one pixel or less in width or
            // height. The caller owns and disposes any brush returned.
            if (color1.IsEmpty ||
                color2.IsEmpty ||
                r.Width <= 1 ||
                r.Height <= 1)
                return null;

            switch (gradtype)
            {
                // Linear styles only set p1 (color1) and p2 (color2) and fall through to the
                // LinearGradientBrush at the end. Diagonal runs from bottom-left to top-right, and
                // DiagonalBack from top-left to bottom-right.
                case C1.Util.Styles.GradientStyleEnum.Horizontal:
                    p1.X = r.Left;
                    p1.Y = r.Top;
                    p2.X = r.Right;
                    p2.Y = r.Top;
                    break;
                case C1.Util.Styles.GradientStyleEnum.Vertical:
                    p1.X = r.Left;
                    p1.Y = r.Top;
                    p2.X = r.Left;
                    p2.Y = r.Bottom;
                    break;
                case C1.Util.Styles.GradientStyleEnum.Diagonal:
                    p1.X = r.Left;
                    p1.Y = r.Bottom;
                    p2.X = r.Right;
                    p2.Y = r.Top;
                    break;
                case C1.Util.Styles.GradientStyleEnum.DiagonalBack:
                    p1.X = r.Left;
                    p1.Y = r.Top;
                    p2.X = r.Right;
                    p2.Y = r.Bottom;
                    break;
                case C1.Util.Styles.GradientStyleEnum.Radial:
                    x = (r.Left + r.Right) / 2;
                    y = (r.Top + r.Bottom) / 2;
                    GraphicsPath p = new GraphicsPath();
                    // ellipse version
                    double xx = (double)r.Width / r.Height;
                    xx *= xx;
                    double D1 = r.Width / 2;
                    D1 *= D1;
                    double yy = r.Height / 2;
                    yy *= yy;
                    int wt = (int)Math.Sqrt(D1 + xx * yy) + 1;
                    int ht = (int)Math.Sqrt(D1 / xx + yy) + 1;
                    p.AddEllipse(x - wt, y - ht, wt * 2, ht * 2);
                    pgb = new PathGradientBrush(p);
                    pgb.CenterPoint = new PointF(x, y);
                    pgb.CenterColor = color1;
                    pgb.SurroundColors = new Color[] { color2 };
                    return pgb;
                case C1.Util.Styles.GradientStyleEnum.FromCenter:
                    // color1 is at the centre and color2 at all four corners.
                    pgb = new PathGradientBrush(new Point[] {new Point(r.Left, r.Top),
										  new Point(r.Left, r.Bottom),
										  new Point(r.Right, r.Bottom),
										  new Point(r.Right, r.Top)});
                    pgb.CenterPoint = new Point((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
                    pgb.CenterColor = color1;
                    pgb.SurroundColors = new Color[] { color2, color2, color2, color2 };
                    return pgb;
                case C1.Util.Styles.GradientStyleEnum.VerticalCenter:
					y = (r.Top + r.Bottom) / 2;
					// Six points with the midpoints of the left and right edges in color1, so
					// color1 runs across the middle from side to side.
					pgb = new PathGradientBrush(new Point[] {new Point(r.Left, r.Top),
															 new Point(r.Left, y),
															 new Point(r.Left, r.Bottom),
															 new Point(r.Right, r.Bottom),
															 new Point(r.Right, y),
															 new Point(r.Right, r.Top)});
                    pgb.CenterColor = color1;
                    // The SurroundColors entries match the points in order, and there are no more
                    // colors than points, as PathGradientBrush requires.
                    pgb.SurroundColors = new Color[] { color2, color1, color2, color2, color1, color2 };
                    return pgb;
                case C1.Util.Styles.GradientStyleEnum.HorizontalCenter:
					x = (r.Left + r.Right) / 2;
					// Here the midpoints of the top and bottom edges carry color1, which gives a
					// band from top to bottom through the centre.
					pgb = new PathGradientBrush(new Point[] {new Point(r.Left, r.Top),
															 new Point(r.Left, r.Bottom),
															 new Point(x, r.Bottom),
															 new Point(r.Right, r.Bottom),
															 new Point(r.Right, r.Top),
															 new Point(x, r.Top)});
                    pgb.CenterColor = color1;
                    pgb.SurroundColors = new Color[] { color2, color2, color1, color2, color2, color1 };
                    return pgb;
                case C1.Util.Styles.GradientStyleEnum.DiagonalCenter:
                    pgb = new PathGradientBrush(new Point[] {new Point(r.Left, r.Top),
										  new Point(r.Left, r.Bottom),
										  new Point(r.Right, r.Bottom),
										  new Point(r.Right, r.Top)});
                    pgb.CenterColor = color1;
                    // color1 at the top-left and bottom-right corners, color2 at the other two.
                    pgb.SurroundColors = new Color[] { color1, color2, color1, color2 };
                    return pgb;
                case C1.Util.Styles.GradientStyleEnum.DiagonalBackCenter:
                    pgb = new PathGradientBrush(new Point[] {new Point(r.Left, r.Top),
										  new Point(r.Left, r.Bottom),
										  new Point(r.Right, r.Bottom),
										  new Point(r.Right, r.Top)});
                    pgb.CenterColor = color1;
                    // The mirror of DiagonalCenter: color1 at the bottom-left and top-right
                    // corners.
                    pgb.SurroundColors = new Color[] { color2, color1, color2, color1 };
                    return pgb;
                default:
                    return null;
            }
            return new LinearGradientBrush(p1, p2, color1, color2);
        }

        #endregion

        #region constants
        /// <summary>
        /// Multiplying by toRadian turns degrees into radians for Math.Cos and Math.Sin, and
        /// toDegree turns them back; PieToPolygon uses both around convertAngle.
        /// </summary>
        public static double toRadian = 0.017453292519943295;
        public static double toDegree = 57.29577951308232;
        #endregion

    }
    #endregion
}
