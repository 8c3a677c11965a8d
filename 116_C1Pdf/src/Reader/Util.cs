namespace C1.Pdf.Reader
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using C1.Win.Interop;

    /// <summary>
    /// Provides static the utility methods
    /// </summary>
    internal static partial class Util
    {
        /// <summary>
        /// Resolution of PDF user space, in units per inch
        /// </summary>
        public const double PdfDpi = 72d;

        /// <summary>
        /// Rectangle with zero size
        /// </summary>
        public static readonly Rect ZeroRect = new Rect(0, 0, 0, 0);

        /// <summary>
        /// Point with zero coordinates
        /// </summary>
        public static readonly Point ZeroPoint = new Point(0, 0);

        /// <summary>
        /// Indicates whether the specified unicode character is a UTF-16 surrogate character.
        /// </summary>
        /// <param name="uc"></param>
        /// <returns></returns>
        private static bool IsSurrogate(int uc)
        {
            // The bounds are inclusive, so 0xDC00-0xDCFF also counts and goes on to the pairing
            // check.
            return uc >= 0xD800 & uc <= 0xDCFF;
        }

        /// <summary>
        /// Indicates whether the specified unicode character is a UTF-16 high-surrogate character.
        /// </summary>
        /// <param name="uc"></param>
        /// <returns></returns>
        private static bool IsHighSurrogate(int uc)
        {
            // The mask keeps the top six bits of the 16-bit unit, so 0xD800-0xDBFF matches.
            return (uc & 0xFFFFFC00) == 0xD800;
        }

        /// <summary>
        /// Indicates whether the specified unicode character is a UTF-16 low-surrogate character.
        /// </summary>
        /// <param name="uc"></param>
        /// <returns></returns>
        private static bool IsLowSurrogate(int uc)
        {
            return (uc & 0xFFFFFC00) == 0xDC00;
        }

        /// <summary>
        /// Converts UTF-16 surrogate character pair <paramref name="high"/> and <paramref name="low"/>
        /// into UTF-32 unicode character.
        /// </summary>
        /// <param name="high"></param>
        /// <param name="low"></param>
        /// <returns></returns>
        private static int SurrogateToUTF32(int high, int low)
        {
            // The constant is (0xD800 << 10) + 0xDC00 - 0x10000. Example: D83D, DE00 gives
            // 0x1F600.
            return (high << 10) + low - 0x35fdc00;
        }

        /// <summary>
        /// Converts UTF-16 characters that may contain surrogate characters into a list of UTF-32 characters.
        /// Surrogate character pairs are replaced with their UTF-32 counterparts.
        /// </summary>
        /// <param name="utf16"></param>
        /// <returns>List of UTF-32 characters</returns>
        public static IList<int> ToUTF32(string utf16)
        {
            // Returns null rather than throwing when a surrogate is unpaired, reversed, or comes
            // last.
            List<int> chars = new List<int>(utf16.Length);
            for (int i = 0; i < utf16.Length; i++)
            {
                int uc = utf16[i];
                if (IsSurrogate(uc))
                {
                    if (i >= utf16.Length - 1)
                        return null;
                    // The low half is consumed here, so the loop skips it.
                    i++;
                    int low = utf16[i];
                    if (IsHighSurrogate(uc) && IsLowSurrogate(low))
                    {
                        chars.Add(SurrogateToUTF32(uc, low));
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    chars.Add(uc);
                }
            }
            return chars;
        }

        /// <summary>
        /// Converts the specified array of bytes into <see cref="uint"/>
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static uint ReadUInt(byte[] bytes)
        {
            return ReadUInt(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Convert a sub array of byte array of the specified length from a particular index into <see cref="uint"/>.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index">Start index of the sub array.</param>
        /// <param name="length">Length of the sub array (1, 2, 3 or 4)</param>
        /// <returns></returns>
        public static uint ReadUInt(byte[] bytes, int index, int length)
        {
            // Big-endian: bytes 01 02 give 0x0102. More than four bytes shift the leading ones out
            // of the result.
            uint result = 0;
            for (int i = 0; i < length; i++)
            {
                result <<= 8;
                result |= bytes[i + index];
            }
            return result;
        }

        /// <summary>
        /// Returns <see cref="ushort"/> value formed from 2 bytes at the specified <paramref name="index"/> in the specified array
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static ushort ReadUShort(byte[] bytes, int index)
        {
            return (ushort)((bytes[index] << 8) | bytes[index + 1]);
        }

        /// <summary>
        /// <para>Converts array of bytes to array of characters assuming the byte array represents Unicode text stream with UTF-16 encoding.</para>
        /// <para>This means that the specified byte array is in big-endian order and represents an array of <see cref="ushort"/> values.</para>
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static char[] ReadUTF16(byte[] bytes, int index, int length)
        {
            // An odd trailing byte is ignored; 5 bytes give 2 chars.
            char[] result = new char[length / 2];
            for (int i = 0; i + 1 < length; i += 2)
            {
                result[i / 2] = (char)ReadUShort(bytes, i + index);
            }
            return result;
        }

        /// <summary>
        /// <para>Converts array of bytes to array of characters assuming the byte array represents Unicode text stream with UTF-16 encoding.</para>
        /// <para>This means that the specified byte array is in big-endian order and represents an array of <see cref="ushort"/> values.</para>
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static char[] ReadUTF16(byte[] bytes)
        {
            return ReadUTF16(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reports the first backwards occurence of a specified byte pattern starting from a specified index
        /// </summary>
        /// <param name="array"></param>
        /// <param name="pattern"></param>
        /// <param name="initialIndex"></param>
        /// <returns></returns>
        public static int LastIndexOf(byte[] array, byte[] pattern, int initialIndex)
        {
            int pattLength = pattern.Length;

            // Index 0 is never a possible end position, so a match ending there is not found.
            if (initialIndex < pattLength)
                return -1;

            // i is the position of the last pattern byte; the match start i - (pattLength - 1) is
            // returned.
            for (int i = initialIndex; i >= pattLength; i--)
            {
                int j = pattLength - 1;
                for (; j >= 0; j--)
                {
                    if (pattern[j] != array[i - (pattLength - 1 - j)])
                    {
                        break;
                    }
                }
                if (j < 0)
                {
                    return i - (pattLength - 1);
                }
            }
            return -1;
        }

        /// <summary>
        /// Parses a <see cref="double" /> value from the specified string, using <see cref="CultureInfo.InvariantCulture"/>.
        /// If the string contains "non-cultural" characters like percent sign, dollar symbol, etc., they will be ignored.
        /// </summary>
        /// <param name="inputstring"></param>
        /// <returns></returns>
        public static double ParseDouble(string inputstring)
        {
            double res = default(double);
            // The invariant culture with NumberStyles.Any is tried first; the current culture is
            // the fallback, and 0 is returned if both fail.
            if (!double.TryParse(inputstring, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
            {
                double.TryParse(inputstring, out res);
            }
            return res;
        }

        /// <summary>
        /// Calculates the shortest distance between a point and a rectangle.
        /// The distance is zero if the point is within the rectangle.
        /// </summary>
        /// <param name="point">The point from which to calculate the distance.</param>
        /// <param name="rect">The rectangle to which to calculate the distance.</param>
        /// <returns></returns>
        public static double Distance(Point point, Rect rect)
        {
            var p1 = new Point(rect.Left, rect.Top);//left top
            var p2 = new Point(rect.Right, rect.Top);//right top
            var p3 = new Point(rect.Left, rect.Bottom);//left bottom
            var p4 = new Point(rect.Right, rect.Bottom);//right bottom

            // The inside test assumes Top <= Bottom, i.e. y grows downward. Points on the edge
            // count as inside.
            if (p1.X <= point.X && p1.Y <= point.Y && p4.X >= point.X && p4.Y >= point.Y)
                return 0;

            var dist1 = PointToSegmentDist(p1, p2, point);
            var dist2 = PointToSegmentDist(p3, p4, point);
            var dist3 = PointToSegmentDist(p1, p3, point);
            var dist4 = PointToSegmentDist(p2, p4, point);
            return Math.Min(Math.Min(Math.Min(dist1, dist2), dist3), dist4);
        }

        /// <summary>
        /// Calculates dot product of two vectors represented by the specified points
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static double dot(Point a, Point b, Point c)
        {
            var ab = new Point();
            var bc = new Point();
            ab.X = b.X - a.X;
            ab.Y = b.Y - a.Y;
            bc.X = c.X - b.X;
            bc.Y = c.Y - b.Y;
            return ab.X * bc.X + ab.Y * bc.Y;
        }

        /// <summary>
        /// Calculates cross product of two vectors represented by the specified points
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static double cross(Point a, Point b, Point c)
        {
            var ab = new Point();
            var ac = new Point();
            ab.X = b.X - a.X;
            ab.Y = b.Y - a.Y;
            ac.X = c.X - a.X;
            ac.Y = c.Y - a.Y;
            return ab.X * ac.Y - ab.Y * ac.X;
        }

        /// <summary>
        /// Calculates distance between the specified points
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private static double distance(Point a, Point b)
        {
            var dx = a.X - b.X;
            var dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Given a segment (created from the <paramref name="a"/> and <paramref name="b"/> points) and a third <paramref name="c"/> point,
        /// computes the distance from the third <paramref name="c"/> point to the segment.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static double PointToSegmentDist(Point a, Point b, Point c)
        {
            return LinePointDist(a, b, c, true);
        }

        /// <summary>
        /// Given a line (created from the <paramref name="a"/> and <paramref name="b"/> points)
        /// or segment (depending of the <paramref name="isSegment"/> property) and a third <paramref name="c"/> point,
        /// computes the distance from the third <paramref name="c"/> point to the
        /// line or segment respectively.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="isSegment">Identifies, whether the first two points form
        /// segment (true) or line (false).</param>
        /// <returns></returns>
        public static double LinePointDist(Point a, Point b, Point c, bool isSegment)
        {
            // If a equals b, the distance from c to that single point is returned.
            var len = distance(a, b);
            if (len == 0)
                return distance(a, c);
            var dist = cross(a, b, c) / len;
            if (isSegment)
            {
                // A positive dot product means c lies beyond b, so the nearest point is the
                // endpoint b.
                if (dot(a, b, c) > 0)
                    return distance(b, c);
                if (dot(b, a, c) > 0)
                    return distance(a, c);
            }
            return Math.Abs(dist);
        }

        /// <summary>
        /// Given two <see cref="Stream"/> objects copies bytes from
        /// the current stream to the target stream. This method is intended to support .NET 3.5 projects.
        /// </summary>
        /// <param name="source">Source stream.</param>
        /// <param name="destination">Target stream.</param>
        public static void CopyTo(Stream source, Stream destination)
        {
            int read;
            var buffer = new byte[4096];
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Parses the specified object to <see cref="string"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ParseString(object obj)
        {
            if (TryParseString(obj, out var res)) return res;
            throw new Exception("Cannot parse string.");
        }

        /// <summary>
        /// Tries to parse the specified object to <see cref="string"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryParseString(object obj, out string value)
        {
            // A PdfObject is unwrapped first, so its content is what gets parsed.
            if (obj is PdfObject o) obj = o.Content;
            if (obj is byte[] bytesValue)
            {
                // Bytes are decoded with Encoding.Default, which is UTF-8 on .NET 6.
                value = Encoding.Default.GetString(bytesValue);
                return true;
            }

            value = obj as string;
            return value != null;
        }

        /// <summary>
        /// Parses the specified object to <see cref="int"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int ParseInt(object obj)
        {
            if (TryParseInt(obj, out var result)) return result;
            throw new Exception("Cannot parse int.");
        }

        /// <summary>
        /// Tries to parse the specified object to <see cref="int"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryParseInt(object obj, out int value)
        {
            if (obj is int)
            {
                value = (int)obj;
                return true;
            }

            // Parsing as long and then casting lets values outside the int range wrap silently
            // instead of failing. A null obj throws here.
            if (!long.TryParse(obj.ToString(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out long res))
            {
                value = default(int);
                return false;
            }

            value = (int)res;
            return true;
        }

        /// <summary>
        /// Parses the specified object to <see cref="double"/>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double ParseDouble(object obj)
        {
            if (TryParseDouble(obj, out var result)) return result;
            throw new Exception("Cannot parse double.");
        }

        /// <summary>
        /// Tries to parse the specified object to <see cref="double"/>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool TryParseDouble(object obj, out double d)
        {
            if (obj is float)
            {
                d = (float)(obj);
                return true;
            }
            if (obj is int)
            {
                d = (int)(obj);
                return true;
            }

            if (obj is double)
            {
                d = (double)(obj);
                return true;
            }

            // Boxed types other than float, int and double fall back to parsing their string form;
            // a null obj throws.
            return double.TryParse(obj.ToString(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out d);
        }
    }
}
