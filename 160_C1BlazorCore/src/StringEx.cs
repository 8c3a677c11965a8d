/*
 * Text casing helpers. One turns a camel or Pascal identifier into spaced words; the others switch
 * only the first character between lower and upper case.
 */
using System;
using System.Text;

namespace C1.Blazor.Core
{
    internal static class StringEx
    {
        /// <summary>
        /// A space goes before an upper-case letter only when the previous character was lower
        /// case. So "backColor" becomes "Back Color", while a run of capitals such as "HTMLText"
        /// stays joined. Null or whitespace input yields an empty string.
        /// </summary>
        public static string SplitCamel(this string s, bool capitalizeFirst = true)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(s))
            {
                var breakSpace = false;
                for (int i = 0; i < s.Length; i++)
                {
                    var c = s[i];
                    if (char.IsUpper(c) && breakSpace)
                    {
                        sb.Append(' ');
                    }
                    breakSpace = char.IsLower(c);
                    if (capitalizeFirst && sb.Length == 0)
                    {
                        c = char.ToUpper(c);
                    }
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static string ToCamel(this string s)
        {
            // Null, empty and whitespace input, and strings whose first character is not upper
            // case, come back as they are. Otherwise only the first character changes.
            if (string.IsNullOrWhiteSpace(s) || !char.IsUpper(s[0]))
            {
                return s;
            }
            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }

        public static string ToPascal(this string s)
        {
            if (string.IsNullOrWhiteSpace(s) || !char.IsLower(s[0]))
            {
                return s;
            }
            return char.ToUpperInvariant(s[0]) + s.Substring(1);
        }
    }
}
