/*
 * Converts chart values between a stored double form and float, int, long, short, decimal and
 * DateTime values, for single values and for arrays. DateTime values are stored as OLE Automation
 * dates. Constructors, typed setters or fromObject fill either m_value or m_valueArray. Typed
 * getters convert the stored doubles on each read, using the instance's check and throw flags, and
 * array getters pad the result to m_minCount with m_default. Static _to/_from helpers take the
 * flags explicitly and serve _fromObject and _roundTripDouble. Chart2dDataTools fits least-squares
 * lines and quadratics to PointF data by building normal equations and solving them with Cramer's
 * rule.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Chart {
/*
 * A class for reversibly converting floating point(double) chart data points to typed chart data points.
 * This class is public to provide backward compatibility with previous releases of Chart2d.
 * It is recommended that the C1ChartDataConverter
 * member functions are no longer used after this release.
 *
 * Conversion from the specified data type to double is supported by constructors.
 * The constructor parameter contains the converted data. Converted data values are accessed
 * through public member properties. Each property returns the data cast into a data type,
 * suitable for initializing one of Chart2D chart data point members.
 *
 * Two internal flags control conversion of out-of-range values.
 * Currently supported conversion cases are between the double data type and data types:
 * float, int, long, decimal, short, and DateTime.
 *
 * Checked off       -	no out-of-range checking is performed.
 *			It uses the fundamental cast operators from float, int, long, decimal, short, and DateTime.
 *
 * Checked on        -	(default) out-of-range conversions produce no error or exception. These property
 *			conversions are implemented independently using the
 *			numeric.MaxValue and numeric.MinValue on the target data type.
 *
 * ErrorException on -	with checking on, out-of-range conversions throw
 *			a C1ChartDataConverterException along with simple diagnostic information.
 *
 */
[EditorBrowsable(EditorBrowsableState.Never)]
public class C1ChartDataConverter {

	/// <summary>
	/// When true, the instance conversions clamp out-of-range and non-finite values instead of
	/// casting directly; only the internal Checked property changes it.
	/// </summary>
	private Boolean m_checked = true;
	/// <summary>
	/// When true and checking is on, out-of-range or non-finite values throw
	/// C1ChartDataConverterException instead of being clamped.
	/// </summary>
	private bool m_throw = false;
	/// <summary>
	/// Minimum length of arrays returned by the array getters; -1 or any value not above the stored
	/// length means no padding.
	/// </summary>
	private int m_minCount = -1;
	private double m_value;
	private double[] m_valueArray;
	/// <summary>
	/// Pad value for array slots beyond the stored data. It starts at float.MaxValue, so padded
	/// Int32 slots clamp to int.MaxValue when checking is on without exceptions.
	/// </summary>
	private double m_default = float.MaxValue;

	public C1ChartDataConverter(double d) {
		m_value = d;
	}

	public C1ChartDataConverter(double d, double defval) {
		m_value = d;
		m_default = defval;
	}

	public C1ChartDataConverter(double[] d) {
		// Goes through the property setter, so the converter stores its own copy of the caller's
		// array.
		DoubleValArray = d;
	}

	public C1ChartDataConverter(double[] d, double defval) {
		DoubleValArray = d;
		m_default = defval;
	}

	public C1ChartDataConverter(double[] d, int minCount) {
		DoubleValArray = d;
		m_minCount = minCount;
	}

	public C1ChartDataConverter(double[] f, int minCount, double defval) {
		DoubleValArray = f;
		m_minCount = minCount;
		m_default = defval;
	}

	public C1ChartDataConverter(object o) {
		// An empty array leaves the converter holding m_value 0 and no array; a null argument
		// throws NullReferenceException from GetType.
		fromObject(o);
	}

	internal bool Checked
	{
		get{return m_checked;}
		set{m_checked = value;}
	}

	internal bool ErrorException
	{
		get{return m_throw;}
		set{m_throw = value;}
	}

	/// <summary>
	/// Lower bound used by _toDateTime; checked conversions below it clamp to DateTime.MinValue or
	/// throw.
	/// </summary>
	internal static double DblMinOADate = -657435.0;

	// Round significance as defined in MSExcel.
	// Internal Rounding precision is 15.
	internal static double RoundSignificance(double val, int sig)
	{
		if(val==0.0 )
		{
			return val;
		}
		// The exponent is taken from the magnitude so that negative values work; the sign stays on
		// val and survives the division below.
		double r = Math.Log10(Math.Sign(val)*val);
		// Scales so that val/r has no digits before the decimal point. For 1234.5678: log10 is
		// about 3.09, e = 4, r = 10000, and val/r = 0.12345678. With sig 3 this rounds to 0.123,
		// so the result is 1230. For 0.05: log10 is -1.30, (int) truncates to -1, no +1 is added,
		// r = 0.1, and val/r = 0.5.
		int e = (int)r + ( r>0 ? 1 : 0 );
		r = Math.Pow(10, (double)e);

		// Rounds half to even on the scaled mantissa, so 0.1235 with sig 3 gives 0.124 and 0.1225
		// gives 0.122, subject to binary representation.
		val = Math.Round ( val/r,  sig , MidpointRounding.ToEven);
		val *= r;

		// Extra rouding to 14/15 for magic number 1.  Fixed to 2 decimal places in 15.
		val = Math.Round ( val,  ( sig<15 )? 14 : 15   );

                return val;
	}

	internal static double RoundDoubleToFloatSignificance(double val)
	{
		// Rounds to 6 significant digits, the precision a float reliably carries.
		return RoundSignificance(val, 6);
	}

	// Direct internal methods to convert to and from typed data.
	// Boolean parameters control range checking and whether exceptions are thrown.
	internal static double _fromFloat(float f, bool check, bool except)
	{
		double d;
		// Whichever path is taken, infinities and NaN carry over with their sign, and finite
		// floats widen exactly; the except flag is not consulted.
		if(check)
		{
			if(float.IsInfinity(f))
			{
				if(float.IsNegativeInfinity(f))
					d = double.NegativeInfinity;
				else
					d = double.PositiveInfinity;
			}
			else if (float.IsNaN(f))
				d = double.NaN;
			else
				d = (double)f;
		}
		else
			d = (double)f;
		return d;
	}

	internal static float _toFloat(double d, bool check, bool except)
	{
		float ret;
		if(check)
		{
			// Doubles beyond the float range become signed infinity, or throw when except is set.
			// NaN fails every comparison here and passes through the final cast as NaN.
			if(d > 3.4028234663852886E+38F) {
				if(except) 
					throw new C1ChartDataConverterException( C1Localizer.GetString("Double value > Single.PositiveInfinity"), d );
				ret = float.PositiveInfinity;
			} else if(d<(-3.4028234663852886E+38F) ) { 
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Double value < Single.NegativeInfinity"), d );
				ret = float.NegativeInfinity;
			} else if ( d>0  && d <  1.401298464324817E-45f  ) {
				ret = 0;
			} else if ( d<0 && d> -1.401298464324817E-45f  ) {
				ret = 0;
			} else
				ret = (float)d;
		}
		else
			ret = (float)d;
		return ret;
	}

	internal static int _toInt32(double d, bool check, bool except)
	{
		int i = 0;
		if(check)
		{
			// Infinities clamp to the int limits and NaN becomes 0, unless except is set, in which
			// case they throw.
			if(double.IsInfinity(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Infinite value encountered"), d );
				if(double.IsNegativeInfinity(d)) {
					i = int.MinValue;
				} else
					i = int.MaxValue;
			} else if (double.IsNaN(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Undefined value encountered"), d );
				i = 0;
			} else {
				// Math.Round uses half-to-even, so 2.5 gives 2 and 3.5 gives 4. The unchecked path
				// below truncates instead, so 2.7 gives 3 here and 2 there.
				double r = Math.Round(d);
				if(r > int.MaxValue) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Largest Int32 value exceeded"), r );
					i = int.MaxValue;
				} else if (r < (int.MinValue)) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Smallest Int32 value exceeded"), r );
					i = int.MinValue;
				} else
					i = (int)r;
			}
		}
		else
			 i = (int)d;
		return i;
	}

	internal static double _fromInt32(int i, bool check, bool except)
	{
		double d = double.NaN;
		if(check)
		{
			// The int limits map to infinities, mirroring _toInt32's clamping. As a result, a
			// value clamped by _toInt32 comes back as infinity rather than as the limit.
			if(i == int.MaxValue)
				d = double.PositiveInfinity;
			else if (i == int.MinValue)
				d = double.NegativeInfinity;
			else
				d = i;
		}
		else
			d = i;
		return d;
	}

	internal static long _toInt64(double d, bool check, bool except)
	{
		long i = 0;
		if(check)
		{
			if(double.IsInfinity(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Infinite value encountered"), d );
				if(double.IsNegativeInfinity(d)) {
					i = long.MinValue;
				} else
					i = long.MaxValue;
			} else if (double.IsNaN(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Undefined value encountered"), d );
				i = 0;
			} else {
				// (double)long.MaxValue rounds up to 2^63, one past the largest long. The r ==
				// long.MaxValue branch below therefore assigns the limit directly rather than
				// casting a value that would overflow.
				double r  = (double)Math.Round(d);
				if(r > long.MaxValue) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Largest Int64 value exceeded"), r );
					i = long.MaxValue;
				} else if (r < (long.MinValue)) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Smallest Int64 value exceeded"), r );
					i = long.MinValue;
				} else if(r == long.MaxValue) {
					i = long.MaxValue;
				} else if(r == long.MinValue) 
					i = long.MinValue;
				else
					i = (long)r;
			}
		}
		else
			 i = (long)d;
		return i;
	}

	internal static double _fromInt64(long i, bool check, bool except)
	{
		double d = double.NaN;
		if(check)
		{
			// Like _fromInt32, the long limits stand for the infinities produced by clamping in
			// _toInt64.
			if(i == long.MaxValue)
				d = double.PositiveInfinity;
			else if (i == long.MinValue)
				d = double.NegativeInfinity;
			else
				d = i;
		}
		else
			d = i;
		return d;
	}

	internal static DateTime _toDateTime(double d, bool check, bool except)
	{
		DateTime dt = DateTime.MinValue;
		if(check)
		{
			if(double.IsInfinity(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Infinite value encountered"), d );
				if(double.IsNegativeInfinity(d)) {
					dt = DateTime.MinValue;
				} else
					dt = DateTime.MaxValue;
			} else if (double.IsNaN(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Undefined value encountered"), d );
				dt = DateTime.MinValue;
			} else if (d > DateTime.MaxValue.ToOADate()) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Largest DateTime value exceeded"), d );
				dt = DateTime.MaxValue;
			} else if (d < DblMinOADate) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Smallest DateTime value exceeded"), d );
				dt = DateTime.MinValue;
			} else
				dt = DateTime.FromOADate(d);
		}
		else
			dt = DateTime.FromOADate(d);
		return dt;
	}

	internal static double _fromDateTime(DateTime dt, bool check, bool except)
	{
		double d = dt.ToOADate();
		return d;
	}

	internal static double _fromObject(object obj, bool check, bool except)
	{
		// A null obj throws NullReferenceException here. The type must match exactly, so boxed
		// enums or other numeric types fall to the last branch.
		Type t = obj.GetType();
		double d = double.NaN;
		if(t.Equals(typeof(float))) {
			d = _fromFloat((float)obj, check, except);
		} else if(t.Equals(typeof(double))) {
			d = (double)obj;
		} else if(t.Equals(typeof(DateTime))) {
			d = _fromDateTime((DateTime)obj, check, except);
		} else if(t.Equals(typeof(int))) {
			d = _fromInt32((int)obj, check, except);
		} else if(t.Equals(typeof(int))) {
			d = _fromInt32((int)obj, check, except);
		} else if(t.Equals(typeof(long))) {
			d = _fromInt64((long)obj, check, except);
		} else if(t.Equals(typeof(decimal))) {
			d = _fromDecimal((decimal)obj, check, except);
		} else if(t.Equals(typeof(short))) {
			d = _fromInt16((short)obj, check, except);
		} else if (t.Equals( typeof(bool) )) {
			// Booleans map to 1 or 0; toObject offers no way back to bool.
			d = (bool)obj == true ? 1 : 0;
		} else {
			// With except off, an unsupported type yields NaN rather than an error.
			if(except)
				throw new ArgumentException( C1Localizer.GetString("Invalid data type") );
		}
		return d;
	}

	internal static decimal _toDecimal(double d, bool check, bool except)
	{
		// Unlike the integer conversions, NaN maps to decimal.MinValue rather than 0.
		decimal dec = decimal.MinValue;
		if(check)
		{
			if(double.IsInfinity(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Infinite value encountered"), d );
				if(double.IsNegativeInfinity(d)) {
					dec = decimal.MinValue;
				} else
					dec = decimal.MaxValue;
			} else if (double.IsNaN(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Undefined value encountered"), d );
				dec = decimal.MinValue;
			} else {
				// The comparisons use >= and <=, so a value equal to the converted decimal limit
				// also clamps. The unchecked cast below raises OverflowException for NaN,
				// infinities or out-of-range values.
				if(d >= (double)decimal.MaxValue) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Largest decimal value exceeded"), d );
					dec = decimal.MaxValue;
				} else if (d <= (double)decimal.MinValue) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Smallest decimal value exceeded"), d );
					dec = decimal.MinValue;
				} else
					dec = (decimal)d;
			}
		}
		else
			dec = (decimal)d;
		return dec;
	}

	internal static double _fromDecimal(decimal dc, bool check, bool except)
	{
		double d = (double) dc;
		return d;
	}

	internal static short _toInt16(double d, bool check, bool except)
	{
		short i = 0;
		if(check)
		{
			if(double.IsInfinity(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Infinite value encountered"), d );
				if(double.IsNegativeInfinity(d)) {
					i = short.MinValue;
				} else
					i = short.MaxValue;
			} else if (double.IsNaN(d)) {
				if(except)
					throw new C1ChartDataConverterException( C1Localizer.GetString("Undefined value encountered"), d );
				i = 0;
			} else {
				// Same rounding and clamping as _toInt32, with limits of -32768 and 32767.
				double r = Math.Round(d);
				if(r > (double)short.MaxValue) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Largest Int16 value exceeded"), r );
					i = short.MaxValue;
				} else if (r < (double)(short.MinValue)) {
					if(except)
						throw new C1ChartDataConverterException( C1Localizer.GetString("Smallest Int16 value exceeded"), r );
					i = short.MinValue;
				} else
					i = (short)r;
			}
		}
		else
			 i = (short)d;
		return i;
	}

	internal static double _fromInt16(short i, bool check, bool except)
	{
		double d = double.NaN;
		if(check)
		{
			// short.MaxValue and short.MinValue map to infinities, as in _fromInt32.
			if(i == short.MaxValue)
				d = double.PositiveInfinity;
			else if (i == short.MinValue)
				d = double.NegativeInfinity;
			else
				d = i;
		}
		else
			d = i;
		return d;
	}

	internal object toObject(Type t)
	{
		object obj = null;
		// An array type selects by element type; whether the result is a scalar or an array
		// depends only on whether m_valueArray is set.
		if(t.IsArray)
			t = t.GetElementType();
		if(m_valueArray == null) {
			if(t.Equals(typeof(float))) {
				obj = FloatVal;
			} else if(t.Equals(typeof(double))) {
				obj = DoubleVal;
			} else if(t.Equals(typeof(DateTime))) {
				obj = DateVal;
			} else if(t.Equals(typeof(int))) {
				obj = Int32Val;
			} else if(t.Equals(typeof(int))) {
				obj = IntVal;
			} else if(t.Equals(typeof(long))) {
				obj = Int64Val;
			} else if(t.Equals(typeof(decimal))) {
				obj = DecimalVal;
			} else if(t.Equals(typeof(short))) {
				obj = Int16Val;
			} else {
				// Types such as bool, which fromObject cannot produce, are rejected here.
				throw new ArgumentException( C1Localizer.GetString("Invalid data type") );
			}
		} else {
			if(t.Equals(typeof(float))) {
				obj = FloatValArray;
			} else if(t.Equals(typeof(double))) {
				obj = DoubleValArray;
			} else if(t.Equals(typeof(DateTime))) {
				obj = DateValArray;
			} else if(t.Equals(typeof(int))) {
				obj = Int32ValArray;
			} else if(t.Equals(typeof(int))) {
				obj = IntValArray;
			} else if(t.Equals(typeof(long))) {
				obj = Int64ValArray;
			} else if(t.Equals(typeof(decimal))) {
				obj = DecimalValArray;
			} else if(t.Equals(typeof(short))) {
				obj = Int16ValArray;
			} else {
				throw new ArgumentException( C1Localizer.GetString("Invalid data array type") );
			}
		}
		return obj;
	}

	internal void fromObject(object o)
	{
		Type t;
		// An empty array returns early and leaves the previous state unchanged. Arrays of any
		// other element type, and multidimensional arrays, reach the ArgumentException.
		if(o is Array) {
			if(((Array)o).GetLength(0) <= 0)
				return;
			// Each typed array setter converts to doubles and replaces m_valueArray, while m_value
			// is left as it was.
			t = o.GetType();
			if(t.Equals(typeof(float[]))) {
				FloatValArray = (float[])o;
			} else if(t.Equals(typeof(double[]))) {
				DoubleValArray = (double[])o;
			} else if(t.Equals(typeof(DateTime[]))) {
				DateValArray = (DateTime[])o;
			} else if(t.Equals(typeof(int[]))) {
				Int32ValArray = (int[])o;
			} else if(t.Equals(typeof(int[]))) {
				IntValArray = (int[])o;
			} else if(t.Equals(typeof(long[]))) {
				Int64ValArray = (long[])o;
			} else if(t.Equals(typeof(decimal[]))) {
				DecimalValArray = (decimal[])o;
			} else if(t.Equals(typeof(short[]))) {
				Int16ValArray = (short[])o;
			} else {
				throw new ArgumentException( C1Localizer.GetString("Invalid data array type") );
			}
		} else {
			t = o.GetType();
			if(t.Equals(typeof(float))) {
				FloatVal = (float)o;
			} else if(t.Equals(typeof(double))) {
				DoubleVal = (double)o;
			} else if(t.Equals(typeof(DateTime))) {
				DateVal = (DateTime)o;
			} else if(t.Equals(typeof(int))) {
				IntVal = (int)o;
			} else if(t.Equals(typeof(int))) {
				IntVal = (int)o;
			} else if(t.Equals(typeof(long))) {
				Int64Val = (long)o;
			} else if(t.Equals(typeof(decimal))) {
				DecimalVal = (decimal)o;
			} else if(t.Equals(typeof(short))) {
				Int16Val = (short)o;
			} else {
				throw new ArgumentException( C1Localizer.GetString("Invalid data type") );
			}
		}
	}

    public double DefaultValue
    {
        get { return m_default; }
        set { m_default = value; }
    }

	public double DoubleVal {
		get {return m_value;}
		set {m_value = value;}
	}

	public double[] DoubleValArray {
		get {
			// Padding is built on each read and never stored; m_valueArray keeps its original
			// length. For {1, 2}, a minCount of 4 and a default of 0, this returns {1, 2, 0, 0}.
			if(m_minCount > 0) {
				if(m_valueArray == null || m_valueArray.Length < m_minCount) {
					double[] ret = (double[]) Array.CreateInstance(typeof(double), m_minCount);
					if(m_valueArray != null && m_valueArray.Length > 0)
						m_valueArray.CopyTo(ret, 0);
					for(int i = (m_valueArray != null ? m_valueArray.Length : 0); i < m_minCount; i++ )
						ret[i] = m_default;
					return ret;
				}
			}
			// When no padding is needed, the stored array itself is returned, so writes to it
			// change the converter's data.
			return m_valueArray;
		}
		set {
			// null clears the array, which makes toObject fall back to the scalar value.
			if(value == null) {
				m_valueArray = null;
				return;
			}
			int c = value.Length;
			// Copies the incoming array so that later changes by the caller do not reach the
			// stored data.
			double[] ret = (double[]) Array.CreateInstance(typeof(double), c);
			value.CopyTo(ret, 0);
			m_valueArray = ret;
		}
	}

	// Conversion from double to typed members.
	internal float toFloat(double d)
	{
		return _toFloat (d, m_checked, m_throw); 
	}

	internal double fromFloat(float f)
	{
		return _fromFloat(f, m_checked, m_throw);
	}

	public float FloatVal {
		get {return toFloat(m_value);}
		set {m_value = fromFloat(value);}
	}

	public float[] FloatValArray {
		get {
			// Unlike DoubleValArray, the typed getters return null when no array is stored, even
			// with m_minCount set.
			if(m_valueArray == null) 
				return null;
			int xc = m_valueArray.Length;
			int c = xc;
			if(m_minCount > c)
				c = m_minCount;
			float[] ret = (float[]) Array.CreateInstance(typeof(float), c);
			int i = 0;
			for(i = 0; i < xc; ++i) {
				ret[i] = toFloat(m_valueArray[i]);
			}
			if(c > xc) {
				for(i = xc; i < c; ++i) {
					// Padding passes the default through the same checked conversion as the data,
					// so it can clamp or throw just like a stored value.
					ret[i] = toFloat(m_default);
				}
			}
			return ret;
		}
		set {
			if(value == null) {
				m_valueArray = null;
				return;
			}
			int c = value.Length;
			double[] ret = (double[]) Array.CreateInstance(typeof(double), c);
			for(int i = 0; i < c; i++) {
				ret[i] = fromFloat(value[i]);
			}
			m_valueArray = ret;
		}
	}

	internal int toInt32(double d)
	{
		return _toInt32(d, m_checked, m_throw);
	}

	internal double fromInt32(int i)
	{
		// A plain widening cast, unlike _fromInt32: setting int.MaxValue stores 2147483647, not
		// infinity.
		return (double)i;
	}

	public int Int32Val {
		get {return toInt32(m_value);}
		set {m_value = fromInt32(value);}
	}

	public int[] Int32ValArray {
		get {
			if(m_valueArray == null) 
				return null;
			int xc = m_valueArray.Length;
			int c = xc;
			if(m_minCount > c)
				c = m_minCount;
			int[] ret = (int[]) Array.CreateInstance(typeof(int), c);
			int i = 0;
			for(i = 0; i < xc; ++i) {
				// Each element goes through _toInt32 with the instance flags, so one out-of-range
				// element throws when ErrorException is on.
				ret[i] = toInt32(m_valueArray[i]);
			}
			if(c > xc) {
				for(i = xc; i < c; ++i) {
					ret[i] = toInt32(m_default);
				}
			}
			return ret;
		}
		set {
			if(value == null) {
				m_valueArray = null;
				return;
			}
			int c = value.Length;
			double[] ret = (double[]) Array.CreateInstance(typeof(double), c);
			for(int i = 0; i < c; i++) {
				ret[i] = fromInt32(value[i]);
			}
			m_valueArray = ret;
		}
	}

	public int IntVal {
		// Alias of Int32Val; it shares the same stored double.
		get {return Int32Val;}
		set {Int32Val = value;}
	}

	public int[] IntValArray {
		get {return Int32ValArray;}
		set {Int32ValArray = value;}
	}

	internal long toInt64(double d)
	{
		return _toInt64(d, m_checked, m_throw);
	}

	internal double fromInt64(long i)
	{
		// This cast can lose precision for longs beyond 2^53, because a double holds only 53 bits
		// of mantissa.
		return (double)i;
	}

	public long Int64Val {
		get {return toInt64(m_value);}
		set {m_value = fromInt64(value);}
	}

	public long[] Int64ValArray {
		get {
			if(m_valueArray == null) 
				return null;
			int xc = m_valueArray.Length;
			int c = xc;
			// Here the names swap roles compared with the sibling getters: c holds the stored
			// length and xc holds the padded length.
			if(m_minCount > xc)
				xc = m_minCount;
			long[] ret = (long[]) Array.CreateInstance(typeof(long), xc);
			int i = 0;
			for(i = 0; i < c; ++i) {
				ret[i] = toInt64(m_valueArray[i]);
			}
			if(xc > c) {
				for(i = c; i < xc; ++i) {
					ret[i] = toInt64(m_default);
				}
			}
			return ret;
		}
		set {
			if(value == null) {
				m_valueArray = null;
				return;
			}
			int c = value.Length;
			double[] ret = (double[]) Array.CreateInstance(typeof(double), c);
			for(int i = 0; i < c; i++) {
				ret[i] = fromInt64(value[i]);
			}
			m_valueArray = ret;
		}
	}

	internal DateTime toDateTime(double d)
	{
		return _toDateTime(d, m_checked, m_throw);
	}

	internal double fromDateTime(DateTime dt)
	{
		// Stores the OLE Automation date, so DateVal reads back through FromOADate, with any
		// precision loss that implies.
		return dt.ToOADate();
	}

	public DateTime DateVal {
		get {return toDateTime(m_value);}
		set {m_value = fromDateTime(value);}
	}

	public DateTime[] DateValArray {
		get {
			if(m_valueArray == null) 
				return null;
			int xc = m_valueArray.Length;
			int c = xc;
			if(m_minCount > c)
				c = m_minCount;
			DateTime[] ret = (DateTime[]) Array.CreateInstance(typeof(DateTime), c);
			int i = 0;
			for(i = 0; i < xc; ++i) {
				ret[i] = toDateTime(m_valueArray[i]);
			}
			if(c > xc) {
				for(i = xc; i < c; ++i) {
					ret[i] = toDateTime(m_default);
				}
			}
			return ret;
		}
		set {
			if(value == null) {
				m_valueArray = null;
				return;
			}
			int c = value.Length;
			double[] ret = (double[]) Array.CreateInstance(typeof(double), c);
			for(int i = 0; i < c; i++) {
				ret[i] = fromDateTime(value[i]);
			}
			m_valueArray = ret;
		}
	}

	internal decimal toDecimal(double d)
	{
		return _toDecimal(d, m_checked, m_throw);
	}

	internal double fromDecimal(decimal dc)
	{
		// Decimal values with more significant digits than a double holds are rounded on storage.
		return (double) dc;
	}

	public decimal DecimalVal {
		get {return toDecimal(m_value);}
		set {m_value = fromDecimal(value);}
	}

	public decimal[] DecimalValArray {
		get {
			if(m_valueArray == null) 
				return null;
			int xc = m_valueArray.Length;
			int c = xc;
			if(m_minCount > c)
				c = m_minCount;
			decimal[] ret = (decimal[]) Array.CreateInstance(typeof(decimal), c);
			int i = 0;
			for(i = 0; i < xc; ++i) {
				ret[i] = toDecimal(m_valueArray[i]);
			}
			if(c > xc) {
				for(i = xc; i < c; ++i) {
					ret[i] = toDecimal(m_default);
				}
			}
			return ret;
		}
		set {
			if(value == null) {
				m_valueArray = null;
				return;
			}
			int c = value.Length;
			double[] ret = (double[]) Array.CreateInstance(typeof(double), c);
			for(int i = 0; i < c; i++) {
				ret[i] = fromDecimal(value[i]);
			}
			m_valueArray = ret;
		}
	}

	internal short toInt16(double d)
	{
		return _toInt16(d, m_checked, m_throw);
	}

	internal double fromInt16(short i)
	{
		return (double)i;
	}

	public short Int16Val {
		get {return toInt16(m_value);}
		set {m_value = fromInt16(value);}
	}

	public short[] Int16ValArray {
		get {
			if(m_valueArray == null) 
				return null;
			int xc = m_valueArray.Length;
			int c = xc;
			if(m_minCount > c)
				c = m_minCount;
			short[] ret = (short[]) Array.CreateInstance(typeof(short), c);
			int i = 0;
			for(i = 0; i < xc; ++i) {
				ret[i] = toInt16(m_valueArray[i]);
			}
			if(c > xc) {
				for(i = xc; i < c; ++i) {
					ret[i] = toInt16(m_default);
				}
			}
			return ret;
		}
		set {
			if(value == null) {
				m_valueArray = null;
				return;
			}
			int c = value.Length;
			double[] ret = (double[]) Array.CreateInstance(typeof(double), c);
			for(int i = 0; i < c; i++) {
				ret[i] = fromInt16(value[i]);
			}
			m_valueArray = ret;
		}
	}
	// Converts a double to the given data type and back again, with range checking
	// and without exceptions. Not meant for performance, but to compare
	// representations of a value in different data types.
	internal static double _roundTripDouble(double d, Type ot)
	{
		// Checking is on and exceptions are off, so any double survives the round trip as a
		// clamped or rounded value. For example, 1e10 with int clamps to int.MaxValue, and
		// _fromObject then maps that limit back to +Infinity.
		const bool check = true;
		const bool except = false;
		// Going back through _fromObject routes the value through the checked _from helpers, whose
		// limit-to-infinity mapping the instance setters do not apply.
		if(ot.Equals(typeof(float))) {
			d = _fromObject(_toFloat(d, check, except), check, except);
		} else if(ot.Equals(typeof(DateTime))) {
			d = _fromObject(_toDateTime(d, check, except), check, except);
		} else if(ot.Equals(typeof(int))) {
			d = _fromObject(_toInt32(d, check, except), check, except);
		} else if(ot.Equals(typeof(int))) {
			d = _fromObject(_toInt32(d, check, except), check, except);
		} else if(ot.Equals(typeof(long))) {
			d = _fromObject(_toInt64(d, check, except), check, except);
		} else if(ot.Equals(typeof(decimal))) {
			d = _fromObject(_toDecimal(d, check, except), check, except);
		} else if(ot.Equals(typeof(short))) {
			d = _fromObject(_toInt16(d, check, except), check, except);
		}
		// For double or any unlisted type, d comes back unchanged.
		return d;
	}
}

/// <summary>
/// Stateless least-squares helpers for chart trend lines. The regression methods take a hole
/// sentinel and skip points that carry it.
/// </summary>
internal class Chart2dDataTools
{
	internal Chart2dDataTools() { }

	// This matrix must be augmented.
	private static double[] solve2x2( double[,] augmatrix ) {
		double[,]a = augmatrix;
		// Cramer's rule on the 2x3 matrix [A | b]. A zero determinant, such as when every valid
		// point has the same X or none are valid, gives infinite or NaN coefficients rather than
		// an exception.
		double det = a[0,0]*a[1,1]-a[0,1]*a[1,0];
		double a0 = (a[0,2] * a[1,1] - a[0,1] * a[1,2])/det;
		double a1 = (a[0,0] * a[1,2] - a[0,2] * a[1,0])/det;
		return new double[2]{a0,a1};
	}

	private static double det3x3(double[,] a) {
		return
			   a[0,0]*(a[1,1]*a[2,2] - a[1,2]*a[2,1])
			- a[0,1]*(a[1,0]*a[2,2] - a[1,2]*a[2,0])
			+ a[0,2]*(a[1,0]*a[2,1] - a[1,1]*a[2,0]);
	}

	private static void xSwapAugCol(double[,] a,int col) {
		double f;
		f = a[0,3]; a[0,3] = a[0,col]; a[0,col] = f;
		f = a[1,3]; a[1,3] = a[1,col]; a[1,col] = f;
		f = a[2,3]; a[2,3] = a[2,col]; a[2,col] = f;
	}

	private static double[] solve3x3( double[,] augmatrix ) {
		double[] ret = new double[3];
		double[,]a = augmatrix;
		double det = det3x3(a);
		int i = 0;
		// Cramer's rule: swapping column i with the constants column gives the numerator
		// determinant for unknown i. The second swap restores the matrix, which the next unknown
		// and the caller's array both depend on.
		xSwapAugCol(a,i); ret[i] = det3x3(a)/det; xSwapAugCol(a,i);
		++i;
		xSwapAugCol(a,i); ret[i] = det3x3(a)/det; xSwapAugCol(a,i);
		++i;
		xSwapAugCol(a,i); ret[i] = det3x3(a)/det; xSwapAugCol(a,i);
		return ret;
	}

	/// <summary>
	/// PointF coordinates widen to double before being compared with hole, so a hole value that a
	/// float cannot represent exactly never matches.
	/// </summary>
	private static bool isValidRegressionPoint(double hole, PointF point) {
		double px = point.X;
		double py = point.Y;
		if(double.IsNaN(px) || double.IsNaN(py))
			return false;
		if(double.IsInfinity(px) || double.IsInfinity(py))
			return false;
		if(px == hole || py == hole)
			return false;
		return true;
	}

	internal static double[] LinearRegression1(double hole, PointF[] Points) {
		// New arrays are zero-filled, so every sum starts at 0.
		double[,] matrix = (double[,])Array.CreateInstance(typeof(double), 2, 3);
		matrix.Initialize();
		foreach(PointF point in Points) {
			if(isValidRegressionPoint(hole, point)) {
				// Builds the normal equations for y = a0 + a1·x: [n, Σx | Σy] and [Σx, Σx² | Σxy].
				// For the points (0,1), (1,3) and (2,5), this gives n=3, Σx=3, Σy=9, Σx²=5 and
				// Σxy=13. Then det = 6, a0 = (45−39)/6 = 1 and a1 = (39−27)/6 = 2.
				matrix[0,0] += 1;
				matrix[0,1] += point.X;
				matrix[0,2] += point.Y;
				matrix[1,1] += point.X * point.X;
				matrix[1,2] += point.X * point.Y;
			}
		}
		// The matrix is symmetric, so the lower-left entry is copied instead of being summed
		// separately.
		matrix[1,0] = matrix[0,1];
		// Have double array of constants.
		return solve2x2( matrix );
	}

	internal static double[] LinearRegression2(double hole, PointF[] Points) {
		double[,] matrix = (double[,])Array.CreateInstance(typeof(double), 3, 4);
		matrix.Initialize();
		foreach(PointF point in Points) {
			if(isValidRegressionPoint(hole, point)) {
				double px = point.X;
				double py = point.Y;
				// px and py are repeatedly multiplied by x to step through the powers. py goes y,
				// xy, x²y, and px goes x, x², x³, x⁴. Each power is added as soon as it is
				// reached, so the order of the statements matters.
				double x = px;

				matrix[0,0] += 1;
				matrix[0,3] += py;
				py *= x;
				matrix[0,1] += px;
				px *= x;
				matrix[0,2] += px;

				matrix[1,3] += py;
				py *= x;	
				px *= x;	
				matrix[1,2] += px;
				px *= x;
				matrix[2,3] += py;
				matrix[2,2] += px;
			}
		}
		// Fills the symmetric entries of the normal equations for y = a0 + a1·x + a2·x². The entry
		// [1,1] is Σx², which equals [0,2]; that is why the loop never adds to it. The returned
		// array holds a0, a1 and a2.
		matrix[1,0] = matrix[0,1];
		matrix[2,0] = matrix[0,2];
		matrix[1,1] = matrix[0,2];
		matrix[2,1] = matrix[1,2];
		// Have double array of constants.
		return solve3x3( matrix );
	}

	internal static void DumpMatrix(string messg, Matrix matrix) {
		string s = messg;
		// Matrix.Elements holds the six affine entries. The output takes the form messg{ e0, e1,
		// ... } and appears only in builds where DEBUG is defined.
		float[] Array = matrix.Elements;
		int iCount = Array.GetLength(0);
		s = s + "{ ";
		if (0 < iCount)
		{
			s = s + Array[0];
			for (int i = 1; i < iCount; ++i)
				s = s + ", " + Array[i];
		}
		s = s + " }";
		Debug.Write(s);
	}
}
}
