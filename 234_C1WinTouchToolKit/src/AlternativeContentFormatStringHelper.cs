/*
 * Replaces brace-delimited keywords in a text template with the current zoom factor, the way
 * composite format strings do. BuildFormatString walks the template once, turning doubled braces
 * into single ones. For each placeholder it asks FindMatchBracketPosition how long the placeholder
 * is, then hands that piece, braces included, to ParseFormatString for the replacement text. A
 * lone closing brace, an unclosed opening brace or an unknown keyword raises a FormatException.
 */
namespace C1.Win.TouchToolKit
{
    using System;
    using System.Text;
    using C1.Win.TouchToolKit.Localization;

    /// <summary>
    /// The helper for formatting string.
    /// </summary>
    internal static class AlternativeContentFormatStringHelper
    {
        /// <summary>
        /// Builds the format string.
        /// </summary>
        /// <param name="formatString">The specified format string.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <returns>A formatted result.</returns>
        public static string BuildFormatString(string formatString, float zoomFactor)
        {
            // A null or empty template yields an empty result rather than an error.
            if (string.IsNullOrEmpty(formatString))
            {
                return string.Empty;
            }

            var result = new StringBuilder();
            int start = 0;
            char c = '\0';
            while (start < formatString.Length)
            {
                c = formatString[start];
                start++;
                if (c == '}')
                {
                    // "}}" is the escape for a literal "}", so both characters are consumed and
                    // one is emitted.
                    if (start < formatString.Length && formatString[start] == '}')
                    {
                        result.Append(c);
                        start++;
                    }
                    else
                    {
                        throw new FormatException(string.Format(Strings.NotPaired, "}"));
                    }
                }
                else if (c == '{')
                {
                    // "{{" is the escape for a literal "{"; any other "{" opens a placeholder.
                    if (start < formatString.Length && formatString[start] == '{')
                    {
                        result.Append(c);
                        start++;
                    }
                    else
                    {
                        // The substring starts at the "{" itself, so the returned length covers
                        // the whole placeholder. For example, "{Zoom}x" gives 6 and the piece
                        // "{Zoom}".
                        int index = FindMatchBracketPosition(formatString.Substring(start - 1));
                        result.Append(ParseFormatString(formatString.Substring(start - 1, index), zoomFactor));
                        // start already sits one past the "{", so adding index - 1 lands just
                        // after the closing "}". In the example above, 1 + 5 = 6.
                        start += index - 1;
                    }
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Find the index of all match bracket.
        /// </summary>
        /// <param name="text">The specified text.</param>
        /// <returns>A position.</returns>
        internal static int FindMatchBracketPosition(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new FormatException(Strings.FormatException);
            }

            // The loop searches for the first "}" that is not immediately followed by another "}".
            // Doubled "}}" pairs are skipped, so they stay inside the placeholder.
            int firstIndex = 0;
            while (true)
            {
                firstIndex = text.IndexOf('}', firstIndex);
                if (firstIndex == -1)
                {
                    throw new FormatException(string.Format(Strings.NotPaired, "{"));
                }

                firstIndex++;
                // If the "}" is the last character, the length is the whole text. In "{Zoom}",
                // firstIndex steps to 6, back to 5, and 6 is returned.
                if (firstIndex >= text.Length)
                {
                    if (firstIndex == text.Length)
                    {
                        firstIndex--;
                    }
                    else
                    {
                        throw new FormatException(Strings.FormatException);
                    }

                    return firstIndex + 1;
                }

                // firstIndex is stepped back onto the "}", so the return value counts up to and
                // including it.
                if (text[firstIndex] != '}')
                {
                    firstIndex--;
                    break;
                }

                firstIndex++;
            }

            return firstIndex + 1;
        }

        /// <summary>
        /// Parses the format string and output new string.
        /// </summary>
        /// <param name="formatString">The format string.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <returns>A formated string.</returns>
        internal static string ParseFormatString(string formatString, float zoomFactor)
        {
            if (string.IsNullOrEmpty(formatString))
            {
                return string.Empty;
            }

            // Both sides are upper-cased, so keywords match regardless of case; the keyword
            // constant is compared with "}" appended.
            formatString = formatString.ToUpper();
            if (formatString.CompareTo(AlternativeContentFormatKeyword.PERCENTAGE.ToUpper() + "}") == 0)
            {
                // The percentage form is the factor times 100 with no decimals; for example, 1.25
                // gives "125".
                zoomFactor *= 100;
                return zoomFactor.ToString("0");
            }
            if (formatString.CompareTo(AlternativeContentFormatKeyword.ZOOMFACTOR.ToUpper() + "}") == 0)
            {
                // The zoom-factor form keeps two decimals; for example, 1.25 gives "1.25".
                return zoomFactor.ToString("0.00");
            }

            throw new FormatException(string.Format(Strings.ErrorKeyword, AlternativeContentFormatKeyword.PERCENTAGE.Substring(1), AlternativeContentFormatKeyword.ZOOMFACTOR.Substring(1), "{", "}"));
        }
    }
}
