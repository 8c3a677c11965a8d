using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.BarCode
{
    /// <summary>
    /// Indicates a big int.
    /// </summary>
	internal class Integer
    {
        /// <summary>
        /// Numerical error enumerator.
        /// </summary>
        public enum NumericError
        {
            /// <summary>
            /// The numeric result exceeds the capacity of the destination data type.
            /// </summary>
            Overflow = 1,
        }
        /// <summary>
        /// <see cref="NumericException"/> declaration.
        /// </summary>
        public class Defines
        {
            /// <summary>
            /// Numeric error message.
            /// </summary>
            public class NumericErrMessage
            {
                internal NumericError cd;
                internal string Message;
                /// <summary>
                /// Initializes a new instance of the <see cref="NumericErrMessage" /> class.
                /// </summary>
                /// <param name="code">Numeric Error code.</param>
                /// <param name="message">Error message for display.</param>
                internal NumericErrMessage(NumericError code, string message) { cd = code; Message = message; }
            }
            /// <summary>
            /// Numerical error list.
            /// </summary>
            public static NumericErrMessage[] MessageList = 
            { 
                new NumericErrMessage(NumericError.Overflow, "Overflow"),
            };
        }
        [Serializable]
        public class NumericException: ApplicationException
        {
            internal string m_Message;
            /// <summary>
            /// Initializes a new instance of the <see cref="NumericException"/> class.
            /// </summary>
            public NumericException()
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NumericException"/> class.
            /// </summary>
            /// <param name="message">Msg to be displayed</param>
            public NumericException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NumericException"/> class.
            /// </summary>
            /// <param name="message">Msg to be displayed</param>
            /// <param name="innerException">Additional information</param>

            public NumericException(string message, Exception innerException)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NumericException"/> class.
            /// </summary>
            protected NumericException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NumericException"/> class.
            /// </summary>
            /// <param name="cd">Error code</param>
            public NumericException(NumericError cd)
            {
                // Looks up the message for the code and falls back to "Error = " plus the code
                // name when it is not in MessageList.
                int	i;
                for (i = 0 ; i < Defines.MessageList.Length ; i++)
                {
                    if (Defines.MessageList[i].cd == cd)
                        break;
                }
                if (i < Defines.MessageList.Length)
                    m_Message = Defines.MessageList[i].Message;
                else
                    m_Message = "Error = " + cd.ToString();
            }
            /// <summary>
            /// Gets a message that describes the current exception.
            /// </summary>
            public override string Message
            {
                get
                {
                    return m_Message;
                }
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Integer"/> class.
        /// </summary>
        public Integer()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Integer"/> class.
        /// </summary>
        /// <param name="val">The val.</param>
        public Integer(string val)
        {
            SetValue(val);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Integer"/> class.
        /// </summary>
        /// <param name="val">The val.</param>
        public Integer(long val)
        {
            m_Vals.Clear();

            m_Signed = (val < 0);
            if (m_Signed == true)
                val = -val;
            do
            {
                // Splits the magnitude into base 10000 chunks, low chunk first; the loop runs at
                // least once, so zero becomes a single 0 chunk.
                m_Vals.Add((int)(val % MaxDigits));
                val = val / MaxDigits;
            } while (val != 0);
        }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            Integer	i;
            i = new Integer();
            i.m_Signed = m_Signed;
            i.m_Vals = new List<int>(m_Vals);
            return i;
        }
        /// <summary>
        /// Converts a string of numbers into a string.
        /// </summary>
        public override string ToString()
        {
            string retVal = "";
            if (m_Vals.Count == 0)
                retVal = "0";
            else
            {
                int	i;
                for (i = 0 ; i < (m_Vals.Count - 1) ; i++)
                {
                    // Every chunk except the most significant is padded to four digits, so [5, 1]
                    // prints as "10005" and not "15".
                    retVal = m_Vals[i].ToString("d4", System.Globalization.CultureInfo.CurrentCulture) + retVal;
                }
                // The top chunk is printed without padding so the result has no leading zeros.
                retVal = m_Vals[i].ToString(System.Globalization.CultureInfo.CurrentCulture) + retVal;
            }
            if (m_Signed == true)
            {
                retVal = "-" + retVal;
            }
            return retVal;
        }
        /// <summary>
        /// Addition of "a" and "b". It is a character string.
        /// </summary>
        /// <param name="a">Additional value a.</param>
        /// <param name="b">Additional value b.</param>
        /// <returns>Additional value</returns>
        public static Integer operator +(Integer a, string b)
        {
            return a + new Integer(b);
        }
        /// <summary>
        /// Addition of "a" and "b".
        /// </summary>
        /// <param name="a">Additional value a.</param>
        /// <param name="b">Additional value b.</param>
        /// <returns>Additional value</returns>
        public static Integer operator +(Integer a, long b)
        {
            return a + new Integer(b);
        }
        /// <summary>
        /// Addition of "a" and "b".
        /// </summary>
        /// <param name="a">Additional value a.</param>
        /// <param name="b">Additional value b.</param>
        /// <returns>Additional value</returns>
        public static Integer operator +(Integer a, Integer b)
        {
            // Mixed signs become a subtraction of magnitudes, and the result takes the sign of the
            // operand with the larger magnitude.
            if (a.m_Signed == false && b.m_Signed == true)
            {
                if (Comp(a, b, false) >= 0)
                {
                    return Subtract(a, b);
                }
                else
                {
                    Integer	res = Subtract(b, a);
                    res.m_Signed = true;
                    return res;
                }
            }
            else if (a.m_Signed == true && b.m_Signed == false)
            {
                if (Comp(a, b, false) <= 0)
                {
                    return Subtract(b, a);
                }
                else
                {
                    Integer	res = Subtract(a, b);
                    res.m_Signed = true;
                    return res;
                }
            }
            else
            {
                // With equal signs the magnitudes are added and the result keeps that shared sign.
                Integer	res = Add(a, b);
                res.m_Signed = a.m_Signed;
                return res;
            }
        }
        /// <summary>
        /// Addition of "a" and "b".
        /// </summary>
        /// <param name="a">Additional value a.</param>
        /// <returns>Additional value</returns>
        public static Integer operator ++(Integer a)
        {
            return a + new Integer(1);
        }
        /// <summary>
        /// Reduce
        /// </summary>
        /// <param name="a">Subtraction value</param>
        /// <param name="b">Subtraction value</param>
        /// <returns>Difference</returns>
        public static Integer operator -(Integer a, string b)
        {
            return a - new Integer(b);
        }
        /// <summary>
        /// Reduce
        /// </summary>
        /// <param name="a">Subtraction value</param>
        /// <param name="b">Subtraction value</param>
        /// <returns>Difference</returns>
        public static Integer operator -(Integer a, long b)
        {
            return a - new Integer(b);
        }
        /// <summary>
        /// Reduce
        /// </summary>
        /// <param name="a">Subtraction value</param>
        /// <param name="b">Subtraction value</param>
        /// <returns>Difference</returns>
        public static Integer operator -(Integer a, Integer b)
        {
            Integer	res;
            if (a.m_Signed == true && b.m_Signed == false)
            {
                res = Add(a, b);
                res.m_Signed = true;
                return res;
            }
            else if (a.m_Signed == false && b.m_Signed == true)
            {
                return Add(a, b);
            }
            else
            {
                // With equal signs, the smaller magnitude is taken from the larger one, and the
                // sign is flipped when |a| < |b|.
                int	flg = Comp(a, b, false);
                // Equal values return a new zero, which also avoids a negative zero.
                if (flg == 0) return new Integer(0);
                else if (flg < 0)
                {
                    res = Subtract(b, a);
                    res.m_Signed = !a.m_Signed;
                }
                else
                {
                    res = Subtract(a, b);
                    res.m_Signed = a.m_Signed;
                }
                return res;
            }
        }
        public static Integer operator --(Integer a)
        {
            return a - new Integer(1);
        }
        /// <summary>
        /// The product of "a" and "b". It is a character string.
        /// </summary>
        /// <param name="a">Product a.</param>
        /// <param name="b">Product b.</param>
        /// <returns>Product</returns>
        public static Integer operator *(Integer a, string b)
        {
            return a * new Integer(b);
        }
        /// <summary>
        /// The product of "a" and "b".
        /// </summary>
        /// <param name="a">Product a.</param>
        /// <param name="b">Product b.</param>
        /// <returns>Product</returns>
        public static Integer operator *(Integer a, long b)
        {
            return a * new Integer(b);
        }
        /// <summary>
        /// The product of "a" and "b".
        /// </summary>
        /// <param name="a">Product a.</param>
        /// <param name="b">Product b.</param>
        /// <returns>Product</returns>
        public static Integer operator *(Integer a, Integer b)
        {
            Integer	res;
            int		m = a.m_Vals.Count;
            int		n = b.m_Vals.Count;
            int		c = m + n;
            res = new Integer();
            // The product can hold at most m + n chunks, so the result list starts with that many
            // zeros.
            res.m_Vals = new List<int>(new int[c]);
            int i;
            int j;
            int k;
            for (i = 0 ; i < n ; i++)
            {
                for (j = 0 ; j < m ; j++)
                {
                    // Each chunk is below 10000, so one partial product stays below 10^8 and fits
                    // in an int.
                    k = b.m_Vals[i] * a.m_Vals[j];
                    if (k < MaxDigits)
                    {
                        res.m_Vals[i + j] = res.m_Vals[i + j] + k;
                    }
                    else
                    {
                        res.m_Vals[i + j + 1] = res.m_Vals[i + j + 1] + k / MaxDigits;
                        res.m_Vals[i + j] = res.m_Vals[i + j] + k % MaxDigits;
                    }
                }
            }
            // Normalises the summed partials in one pass from low to high, carrying each excess
            // into the next chunk.
            for (i = 0 ; i < c ; i++)
            {
                if (res.m_Vals[i] >= MaxDigits)
                {
                    res.m_Vals[i + 1] = res.m_Vals[i + 1] + res.m_Vals[i] / MaxDigits;
                    res.m_Vals[i] = res.m_Vals[i] % MaxDigits;
                }
            }
            i = c - 1;
            // High zero chunks are trimmed so the product length matches what Comp expects.
            while (i > 0 && res.m_Vals[i] == 0)
            {
                i--;
                c--;
            }
            if (res.m_Vals.Count != c)
                res.m_Vals.RemoveRange(c, res.m_Vals.Count - c);
            res.m_Signed = !(a.m_Signed == b.m_Signed) && res.m_Vals.Count > 0 && res.m_Vals[res.m_Vals.Count - 1] != 0;
            return res;
        }
        public static Integer operator /(Integer a, string b)
        {
            return a / new Integer(b);
        }
        public static Integer operator /(Integer a, long b)
        {
            return a / new Integer(b);
        }
        public static Integer operator /(Integer a, Integer b)
        {
            return Divide(a, b, true);
        }
        public static Integer operator %(Integer a, string b)
        {
            return a % new Integer(b);
        }
        public static Integer operator %(Integer a, long b)
        {
            return a % new Integer(b);
        }
        public static Integer operator %(Integer a, Integer b)
        {
            return Divide(a, b, false);
        }
        public static bool operator !=(Integer a, string b)
        {
            return a != new Integer(b);
        }
        public static bool operator !=(Integer a, long b)
        {
            return a != new Integer(b);
        }
        public static bool operator !=(Integer a, Integer b)
        {
            Integer	res = a;
            return (Comp(res, b, true) != 0);
        }
        public static bool operator ==(Integer a, string b)
        {
            return a == new Integer(b);
        }
        public static bool operator ==(Integer a, long b)
        {
            return a == new Integer(b);
        }
        public static bool operator ==(Integer a, Integer b)
        {
            Integer	res = a;
            return (Comp(res, b, true) == 0);
        }
        public static bool operator >=(Integer a, string b)
        {
            return a >= new Integer(b);
        }
        public static bool operator >=(Integer a, long b)
        {
            return a >= new Integer(b);
        }
        public static bool operator >=(Integer a, Integer b)
        {
            Integer	res = a;
            return (Comp(res, b, true) >= 0);
        }
        public static bool operator <=(Integer a, string b)
        {
            return a <= new Integer(b);
        }
        public static bool operator <=(Integer a, long b)
        {
            return a <= new Integer(b);
        }
        public static bool operator <=(Integer a, Integer b)
        {
            Integer	res = a;
            return (Comp(res, b, true) <= 0);
        }
        public static bool operator >(Integer a, string b)
        {
            return a > new Integer(b);
        }
        public static bool operator >(Integer a, long b)
        {
            return a > new Integer(b);
        }
        public static bool operator >(Integer a, Integer b)
        {
            Integer	res = a;
            return (Comp(res, b, true) > 0);
        }
        public static bool operator <(Integer a, string b)
        {
            return a < new Integer(b);
        }
        public static bool operator <(Integer a, long b)
        {
            return a < new Integer(b);
        }
        public static bool operator <(Integer a, Integer b)
        {
            Integer	res = a;
            return (Comp(res, b, true) < 0);
        }
        public static implicit operator  Integer(long val)
        {
            return new Integer(val);
        }
        public static implicit operator  Integer(string val)
        {
            return new Integer(val);
        }
        /// <summary>
        /// Conversion from  Integer to string.
        /// </summary>
        /// <param name="val">Integer val</param>
        public static implicit operator string(Integer val)
        {
            return val.ToString();
        }
        /// <summary>
        /// Conversion from  Integer to long.
        /// </summary>
        /// <param name="val">Integer val</param>
        public static explicit operator long(Integer val)
        {
            // Builds the long from the top chunk down and throws the Overflow NumericException if
            // multiplying or adding wraps.
            long result = 0;
            for (int i = val.m_Vals.Count - 1 ; i >= 0 ; i--)
            {
                long prevResult = result;
                result *= Integer.MaxDigits;
                if (prevResult != result / Integer.MaxDigits)
                {
                    throw new Integer.NumericException(NumericError.Overflow);
                }
                result += val.m_Vals[i];
                if (result < 0)
                {
                    throw new Integer.NumericException(NumericError.Overflow);
                }
            }
            if (val.m_Signed == true)
                result = -result;
            return result;
        }


        /// <summary>
        /// Equality here is by reference, while == compares values, so two Integers that are == can
        /// still differ under Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }



        /// <summary>
        /// m_Signed marks a negative value; m_Vals holds the magnitude in base 10000, least
        /// significant chunk first.
        /// </summary>
        protected bool m_Signed;
        /// <summary>
        /// Each chunk of m_Vals holds four decimal digits, so 123456789 is stored as [6789, 2345,
        /// 1].
        /// </summary>
        protected const int MaxDigits = 10000;

        protected List<int> m_Vals = new List<int>();
        /// <summary>
        ///　Save character string to numeric array
        /// </summary>
        /// <param name="val">Made a numeric value</param>
        /// <remarks>
        /// Sign of "-" is added to the initial to be numbers with sign.
        /// </remarks>
        protected void	SetValue(string val)
        {
            m_Vals.Clear();
            int strLen = val.Length;
            // place is the largest digit weight in a four digit chunk; when k passes it, the
            // finished chunk is stored and a new one begins.
            int	place = 1000;
            if (strLen > 0)
            {
                int i = (val[0] == '-' ? 1 : 0);
                if (i == 1)
                {
                    // m_Signed is only ever set here and never cleared, so a reused instance keeps
                    // an earlier negative sign.
                    m_Signed = true;
                }
                // Leading zeros are skipped, so "000" leaves only the final Add and is stored as a
                // single 0 chunk.
                for ( ; i < strLen && val[i] == '0' ; i++)
                {
                }
                int j = val.Length - 1;
                int num = 0;
                int k = 1;

                // Digits are read from the right, so each chunk collects its low digit first with
                // weight 1, then 10, 100 and 1000.
                for ( ; j >= i ; j--)
                {
                    char c = val[j];
                    if (c >= '0' && c <= '9')
                    {
                        if (k > place)	// digit overflow
                        {
                            m_Vals.Add(num);
                            k = 1;
                            num = 0;
                        }
                        num += (c - '0') * k;
                        k *= 10;
                    }
                    else
                    {
                        // A non-digit character throws away every chunk collected so far, so only
                        // the digits to its right are kept.
                        m_Vals.Clear();
                        k = 1;
                        num = 0;
                    }
                }
                // The last, possibly partial, chunk is always added, so a non-empty string never
                // leaves m_Vals empty.
                m_Vals.Add(num);
            }
        }
        /// <summary>
        /// Size comparison a and b.
        /// </summary>
        /// <returns> Major 
        /// <list type="table">
        ///    <item>
        ///        <description>
        ///            1 : a, 0 : b
        ///        </description>
        ///    </item>
        /// </list>
        /// Equal 
        /// <list type="table">
        ///    <item>
        ///        <description>
        ///            0
        ///        </description>
        ///    </item>
        /// </list>
        /// Minor 
        /// <list type="table">
        ///    <item>
        ///        <description>
        ///            - 1 : a, 0 : b
        ///        </description>
        ///    </item>
        /// </list>
        /// </returns>
        protected static int Comp(Integer a, Integer b, bool flg)
        {
            // With flg false, only magnitudes are compared and the signs are ignored; with flg
            // true, signs are checked first.
            int	m;
            int n;
            bool	sign	= false;
            if (flg == true)
            {
                sign = a.m_Signed;
                if (a.m_Signed == true && b.m_Signed == false)
                    return -1;
                else if (a.m_Signed == false && b.m_Signed == true)
                    return 1;
            }
            n = a.m_Vals.Count;
            m = b.m_Vals.Count;
            // Compares chunk counts before chunk values; this assumes neither value carries high
            // zero chunks.
            if (n > m)
            {
                // When both values are negative, the larger magnitude is the smaller value, so the
                // result is reversed.
                if (sign == false)
                    return 1;
                else
                    return -1;
            }
            else if (n < m)
            {
                if (sign == false)
                    return -1;
                else
                    return 1;
            }
            else
            {
                for (int i = n - 1 ; i >= 0 ; i--)
                {
                    if (a.m_Vals[i] > b.m_Vals[i])
                    {
                        if (sign == false)
                            return 1;
                        else
                            return -1;
                    }
                    else if (a.m_Vals[i] < b.m_Vals[i])
                    {
                        if (sign == false)
                            return -1;
                        else
                            return 1;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Addition of "a" and "b". sign is ignored
        /// </summary>
        protected static Integer Add(Integer a, Integer b)
        {
            int i;
            int k, l;
            int carry = 0;
            int m = a.m_Vals.Count;
            int n = b.m_Vals.Count;
            Integer result = new Integer();
            // The loop goes on while a carry remains, so 9999 + 1 gives [0, 1].
            for (i = 0 ; i < m || i < n || carry != 0 ; i++)
            {
                l = carry;
                carry = 0;
                if (i < m)
                    l += a.m_Vals[i];
                if (i < n)
                    l += b.m_Vals[i];
                if (l >= MaxDigits)
                {
                    carry = l / MaxDigits;
                    l = l % MaxDigits;
                }
                result.m_Vals.Add(l);
            }

            return result;
        }
        /// <summary>
        /// Reduce. sign is ignored
        /// </summary>
        private static Integer Subtract(Integer a, Integer b)
        {
            Integer c;
            int i;
            int m = a.m_Vals.Count;
            int n = b.m_Vals.Count;
            i = 0;
            // Works on a clone so that a is not changed; the caller must pass a magnitude at least
            // as large as b.
            c = (Integer)a.Clone();

            for ( ; i < m || i < n ; i++)
            {
                if (c.m_Vals[i] < 0)
                {
                    c.m_Vals[i] = MaxDigits - 1;
                    c.m_Vals[i + 1] = c.m_Vals[i + 1] - 1;
                }
                if (i < n)
                {
                    // Borrows from the next chunk by adding 10000 here; the next chunk can go
                    // negative and is fixed on the next pass.
                    if (c.m_Vals[i] < b.m_Vals[i])
                    {
                        c.m_Vals[i + 1] = c.m_Vals[i + 1] - 1;
                        c.m_Vals[i] = c.m_Vals[i] + MaxDigits;
                    }
                    c.m_Vals[i] = c.m_Vals[i] - b.m_Vals[i];
                }
            }
            i = m - 1;
            // High zero chunks are trimmed so Comp can rank values by chunk count; an exact zero
            // result keeps a single 0 chunk.
            while (i > 0 && c.m_Vals[i] == 0)
            {
                i--;
                m--;
            }
            if (c.m_Vals.Count != m)
                c.m_Vals.RemoveRange(m, c.m_Vals.Count - m);

            return c;
        }
        /// <summary>
        /// Divides "a" by "b" and returns the quotient, or the remainder when flg is false.
        /// </summary>
        private static Integer Divide(Integer a, Integer b, bool flg)
        {
            Integer	res = new Integer(0);
            Integer	rem = (Integer)a.Clone();
            int		blen = b.m_Vals.Count;

            long btop = 0;
            int i;
            int cnt;
            // btop holds the top two chunks of the divisor, and blft counts the divisor chunks
            // left below them.
            for (i = blen - 1, cnt = 0 ; i >= 0 && cnt < 2 ; cnt++)
            {
                btop = btop * MaxDigits + b.m_Vals[i--];
            }
            int blft = i + 1;
            // Repeated subtraction of a shifted estimate runs until the remainder's magnitude is
            // less than the divisor's.
            while (Comp(b, rem, false) <= 0)
            {
                int rlen = rem.m_Vals.Count;
                long rtop = 0;
                // Takes top chunks of the remainder until they reach btop, so the quotient
                // estimate rtop / btop is at least 1.
                for (i = rlen - 1 ; i >= 0 && rtop < btop ; )
                {
                    rtop = rtop * MaxDigits + rem.m_Vals[i--];
                }
                int rlft = i + 1;
                rtop /= btop;

                Integer tmpInt;
                // Shifts the estimate by four decimal zeros for each chunk of position difference
                // between remainder and divisor.
                if (rlft > blft)
                    tmpInt = new Integer(rtop.ToString() + new String('0', (rlft - blft) * 4));
                else
                    tmpInt = new Integer(rtop);
                Integer prod;
                // The estimate can be too high, so it is lowered until estimate times divisor fits
                // in the remainder.
                while (Comp(rem, prod = tmpInt * b, false) < 0)
                {
                    if (rlft > blft && rtop == 1)
                    {
                        rtop = MaxDigits;
                        rlft--;
                    }
                    rtop--;
                    if (rlft > blft)
                        tmpInt = new Integer(rtop.ToString() + new String('0', (rlft - blft) * 4));
                    else
                        tmpInt = new Integer(rtop);
                }

                rem = Subtract(rem, prod);
                res = Add(res, tmpInt);
            }
            Integer	ret = flg ? res : rem;
            // The remainder is given the sign a XOR b, the same as the quotient, rather than the
            // sign of a. A zero result stays unsigned.
            ret.m_Signed = !(a.m_Signed == b.m_Signed) && ret.m_Vals[ret.m_Vals.Count - 1] != 0;
            return ret;
        }





    }
}
