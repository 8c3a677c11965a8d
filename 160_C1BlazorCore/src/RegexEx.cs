/*
 * Holds word-matching regular expression templates, plus a check for whether any match from a
 * search equals a query word exactly.
 */
using System.Text.RegularExpressions;

namespace C1.Blazor.Core
{
    internal static class RegexEx
    {
        public const string REGEX_CONTAINS_PATTERN = @"\b{0}\b";
        public const string REGEX_STARTSWITH_PATTERN = @"^(\b{0}\b)";
        public const string REGEX_ENDSWITH_PATTERN = @"(\b{0}(\b|.))$";
        /// <summary>
        /// Comparison is ordinal and case-sensitive, and an empty collection returns false.
        /// </summary>
        public static bool IsMatchWord(MatchCollection matches, string query)
        {
            bool result = false;
            foreach (var match in matches)
            {
                if (((Match)match).Value.Equals(query))
                {
                    return true;
                }
            }
            return result;
        }
    }
}
