// Character filters the mask fields (PatternField) and TextFilterEx2012 use and no part holds;
// written from their callers on the pattern of the other CharacterFilter subclasses.
using System.Text;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
    /// <summary>Passes a surrogate pair (a character outside the basic plane) as one character of length 2.</summary>
    internal class SurrogateCharFilter : CharacterFilter
    {
        public override bool IsValid(string text, int index, out int charLength)
        {
            if (index + 1 < text.Length && char.IsSurrogatePair(text[index], text[index + 1]))
            {
                charLength = 2;
                return true;
            }
            return base.IsValid(text, index, out charLength);
        }
    }

    /// <summary>Passes the characters from one character to another, both included.</summary>
    internal class RangeFilter : CharacterFilter
    {
        private readonly char _from, _to;

        public RangeFilter(char from, char to)
        {
            _from = from;
            _to = to;
        }

        public override bool IsValid(string text, int index, out int charLength)
        {
            char c = text[index];
            if (c >= _from && c <= _to)
            {
                charLength = 1;
                return true;
            }
            return base.IsValid(text, index, out charLength);
        }
    }

    /// <summary>Passes the characters listed in includes, except those listed in excludes.</summary>
    internal class LimitedFilter : CharacterFilter
    {
        private readonly string _includes, _excludes;

        public LimitedFilter(string includes, string excludes)
        {
            _includes = includes ?? string.Empty;
            _excludes = excludes ?? string.Empty;
        }

        public override bool IsValid(string text, int index, out int charLength)
        {
            char c = text[index];
            if (_includes.IndexOf(c) >= 0 && _excludes.IndexOf(c) < 0)
            {
                charLength = 1;
                return true;
            }
            return base.IsValid(text, index, out charLength);
        }
    }

    /// <summary>Which characters the Japanese character sets (Shift-JIS, code page 932, and its JIS X 0208 part) hold.</summary>
    internal static class JISCharSetHelper
    {
        private static Encoding s_sjis;

        private static byte[] Encode(char c)
        {
            if (s_sjis == null)
                s_sjis = Encoding.GetEncoding(932, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
            try
            {
                return s_sjis.GetBytes(new[] { c });
            }
            catch (EncoderFallbackException)
            {
                return null;
            }
        }

        public static bool IsShiftJIS(char c) => !char.IsSurrogate(c) && Encode(c) != null;

        /// <summary>A double-byte Shift-JIS character of the JIS X 0208 rows (not the vendor extensions of rows 13 and 89..92, 115..119).</summary>
        public static bool IsJISX0208(char c)
        {
            byte[] b = char.IsSurrogate(c) ? null : Encode(c);
            if (b == null || b.Length != 2)
                return false;
            int lead = b[0];
            return (lead >= 0x81 && lead <= 0x84) || (lead >= 0x88 && lead <= 0x9F) || (lead >= 0xE0 && lead <= 0xEA);
        }
    }
}
