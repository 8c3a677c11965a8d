/*
 * Splits an editor's text around a caret into separator-delimited parts: the piece under the caret
 * (the tag candidate), everything before it, and everything after it. All three use two index
 * helpers. The left helper returns the position just after the separator before the caret. The
 * right helper returns the index of the next separator at or after caret plus selection, or the
 * text length.
 */
namespace C1.Win.Input
{
    internal class TextWorkerService
    {
        /// <summary>
        /// Example: for text "a,bc,d" with separator "," and position 3, the left index is 2 and
        /// the right index is 4, so the result is "bc"; GetLeftTags gives "a," and GetRightTags
        /// gives ",d".
        /// </summary>
        public static string GetTagCandidate(string text, string separator, int position, int selection = 0)
        {
            if (!string.IsNullOrEmpty(text))
            {
                int leftIndex = GetLeftSeparatorIndex(text, separator, position);
                int rightIndex = GetRightSeparatorIndex(text, separator, position, selection);

                // An empty or reversed span gives an empty string, for example when the caret sits
                // between two adjacent separators.
                if (rightIndex > leftIndex && leftIndex <= position)
                {
                    string str = text.Substring(leftIndex, rightIndex - leftIndex);
                    if (!str.Contains(separator))
                    {
                        return str;
                    }
                }
            }
            return string.Empty;
        }

        public static string GetLeftTags(string text, string separator, int position)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            int lastIndex = GetLeftSeparatorIndex(text, separator, position);

            return text.Substring(0, lastIndex);
        }

        public static string GetRightTags(string text, string separator, int position, int selection = 0)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            int lastIndex = GetRightSeparatorIndex(text, separator, position, selection);

            return text.Substring(lastIndex, text.Length - lastIndex);
        }

        private static int GetRightSeparatorIndex(string text, string separator, int position, int selection)
        {
            int rightIndex = text.IndexOf(separator, position + selection);
            if (rightIndex == -1)
            {
                rightIndex = text.Length;
            }
            return rightIndex;
        }

        private static int GetLeftSeparatorIndex(string text, string separator, int position)
        {
            if (position == 0)
            {
                return 0;
            }
            int leftIndex = text.LastIndexOf(separator, position);
            // When the caret sits right on a separator, the search restarts before it, so the
            // caret counts as inside the piece on its left. Example: "a,bc,d" at position 4 still
            // gives a left index of 2.
            if (leftIndex == position)
            {
                leftIndex = text.LastIndexOf(separator, position >= separator.Length ? position - separator.Length : position);
            }

            // No earlier separator means the piece starts at the beginning of the text.
            if (leftIndex > -1)
            {
                leftIndex += separator.Length;
            }
            else
            {
                leftIndex = 0;
            }

            return leftIndex;
        }
    }
}
