/*
 * Holds whole-word regex templates with the query at {0} and checks whether any regex match equals
 * a query exactly.
 */
using System.Text.RegularExpressions;

namespace C1.WinUI.Core
{
    internal static class RegexEx
    {
        public const string REGEX_CONTAINS_PATTERN = @"\b{0}\b";
        public const string REGEX_STARTSWITH_PATTERN = @"^(\b{0}\b)";
        public const string REGEX_ENDSWITH_PATTERN = @"(\b{0}(\b|.))$";

        public static bool IsMatchWord(MatchCollection matches, string query)
        {
            bool result = false;
            foreach (Match m in matches)
            {
                // string.Equals here is ordinal and case-sensitive, so a match that differs only
                // in case does not count.
                if (m.Value.Equals(query)) return true;
            }
            return result;
        }
    }
}
