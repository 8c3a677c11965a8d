using System;
using System.Text;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    internal static class FormatKeywords
    {
        public static readonly string ZoomFactorKeyword = "{ZoomFactor";
        public static readonly string PercentageKeyword = "{Percentage";
    }

    internal static class FormatParser
    {
        /// <summary>
        /// Parse the string and convert it into the expression after formating.
        /// </summary>
        /// <param name="s">
        /// The original string.
        /// </param>
        /// <returns>
        /// The formated string.
        /// </returns>
        public static string Format(string s, float zoomFactor)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;

            StringBuilder result = new StringBuilder();
            int index = 0;
            char ch = '\0';
            while (index < s.Length)
            {
                ch = s[index];
                index++;
                // A single closing brace is an error; a doubled one gives one literal brace.
                if (ch == '}')
                {
                    if (index < s.Length && s[index] == '}')
                    {
                        result.Append(ch);
                        index++;
                    }
                    else
                        throw new FormatException(string.Format(Strings.NotPaired, "}"));
                }
                else if (ch == '{')
                {
                    if (index < s.Length && s[index] == '{')
                    {
                        result.Append(ch);
                        index++;
                    }
                    else
                    {
                        // The token length counts from the opening brace through its first closing
                        // brace that is not doubled, so the loop resumes just after the token.
                        int tokenLength = FindClosingBrace(s.Substring(index - 1));
                        result.Append(FormatToken(s.Substring(index - 1, tokenLength), zoomFactor));
                        index += tokenLength - 1;
                    }
                }
                else
                    result.Append(ch);
            }
            return (result.ToString());
        }

        /// <summary>
        /// Gets the length of content which standby the token.
        /// </summary>
        /// <param name="text">
        /// The string which may include the token at the beginning of it.
        /// </param>
        /// <returns>
        /// The length of content which standby the token.
        /// </returns>
        internal static int FindClosingBrace(string text)
        {
            if (string.IsNullOrEmpty(text))
                throw new FormatException(Strings.FormatException);

            int pos = 0;
            while (true)
            {
                pos = text.IndexOf('}', pos);
                if (pos == -1)
                    throw new FormatException(string.Format(Strings.NotPaired, "{"));

                // A doubled closing brace inside a token is skipped, and the search continues
                // after it.
                pos++; // skip first }

                if (pos >= text.Length)
                {
                    if (pos == text.Length)
                        return pos;
                    throw new FormatException(Strings.FormatException);
                }

                if (text[pos] != '}')
                    return pos;

                pos++; // skip second }
            }
        }

        /// <summary>
        /// Format the token to the specify string.
        /// </summary>
        /// <param name="s">
        /// The string starts with '{'.
        /// </param>
        /// <param name="zoomFactor">
        /// The value need to be formatted.
        /// </param>
        /// <returns>
        /// The string after formatting.
        /// </returns>
        internal static string FormatToken(string s, float zoomFactor)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;

            // Keyword matching ignores case, and only the whole token with its braces can match.
            s = s.ToUpper();
            if (s.CompareTo(FormatKeywords.PercentageKeyword.ToUpper() + "}") == 0)
            {
                zoomFactor *= 100;
                // Percentage is rounded to a whole number; 1.255 gives "126" (or "125" by float
                // rounding), while ZoomFactor gives "1.25" or "1.26".
                return zoomFactor.ToString("0");
            }
            else if (s.CompareTo(FormatKeywords.ZoomFactorKeyword.ToUpper() + "}") == 0)
                return zoomFactor.ToString("0.00");
            else
                throw new FormatException(string.Format(Strings.ErrorKeyword, FormatKeywords.PercentageKeyword.Substring(1), FormatKeywords.ZoomFactorKeyword.Substring(1), "{", "}"));
        }
    }
}
