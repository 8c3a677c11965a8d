/*
 * TypeConverter that turns a string of space-separated "x,y" pairs into a C1Point array. Null
 * converts to an empty array, and other source types fall back to the base TypeConverter, which
 * throws when it cannot convert them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;

namespace C1.Blazor.Core
{

    public class PointArrayTypeConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (TryConvert(value, out C1Point[] points))
            {
                return points;
            }
            return base.ConvertFrom(context, culture, value);
        }

        private bool TryConvert(object value, out C1Point[] points)
        {
            if (value == null)
            {
                // Null becomes an empty array, not null, so callers can enumerate the result
                // directly.
                points = Array.Empty<C1Point>();
                return true;
            }

            if (value is string)
            {
                var str = value as string;
                points = Parse(str);
                return true;
            }

            points = null;
            return false;
        }

        /// <summary>
        /// Tokens that are not exactly two numbers, in the invariant culture, are skipped silently.
        /// For example, "1,2 3,4 5" gives (1,2) and (3,4). In "1, 2", "1," splits into "1" and an
        /// empty part that fails, and "2" has one part, so both are dropped. Double spaces yield
        /// empty tokens that are dropped the same way.
        /// </summary>
        public static C1Point[] Parse(string str)
        {
            var tokens = str.Split(' ').ToList();
            var points = new System.Collections.Generic.List<C1Point>();

            while (tokens.Count > 0)
            {
                var parts = tokens[0].Split(',');
                if (parts.Length == 2 &&
                    double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double x) &&
                    double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out double y))
                {
                    points.Add(new C1Point(x, y));
                }
                tokens.RemoveAt(0);
            }

            return points.ToArray();
        }
    }
}
