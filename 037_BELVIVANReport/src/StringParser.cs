using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BELVIVAN.Document;

namespace BELVIVAN.Report
{
    using System.ComponentModel;
    /// <summary>
    /// Implements static methods that search/replace substrings inside a string.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class StringParser
    {
        /// <summary>
        /// Contains string parsing options.
        /// </summary>
        public struct Params
        {
            /// <summary>
            /// True to ignore case when comparing strings.
            /// </summary>
            public bool IgnoreCase;
            /// <summary>
            /// Quote character (',")
            /// </summary>
            public char[] QuotesChar;
            /// <summary>
            /// With QuotesChar null, nothing counts as a quote, so quoted text is searched like any
            /// other text.
            /// </summary>
            public bool IsQuotes(char c)
            {
                if (QuotesChar == null)
                    return false;
                return QuotesChar.Contains(c);
            }
            /// <summary>
            /// Open bracket character (for identifiers [ident])
            /// </summary>
            public char IdentOpenBracket;
            /// <summary>
            /// Close bracket character (for identifiers [ident])
            /// </summary>
            public char IdentCloseBracket;

            /// <summary>
            /// Default parameters for identifier replacement. Don't parse strings inside quotes, ignore case, no parsing 
            /// inside brackets ([ident]).
            /// </summary>
            static public readonly Params DefaultIgnoreCase = new Params() { IgnoreCase = true, QuotesChar = new char[] { '\'', '"' }, IdentOpenBracket = '[', IdentCloseBracket = ']' };
            /// <summary>
            /// Default parameters for search and replace. Don't parse strings inside quotes, no ignore case, no parsing 
            /// inside brackets ([ident]).
            /// </summary>
            static public readonly Params Default = new Params() { IgnoreCase = false, QuotesChar = new char[] { '\'', '"' }, IdentOpenBracket = '[', IdentCloseBracket = ']' };
        }

        /// <summary>
        /// Return true if character can be an identifier start.
        /// </summary>
        /// <param name="c">Character</param>
        /// <returns>True if character can be an identifier start.</returns>
        public static bool IsIdentStartChar(char c)
        {
            return c == '_' || char.IsLetter(c);
        }
        /// <summary>
        /// Return true if character can be an identifier body.
        /// </summary>
        /// <param name="c">Character</param>
        /// <returns>True if character can be an identifier body.</returns>
        public static bool IsIdentChar(char c)
        {
            return c == '_' || char.IsLetterOrDigit(c);
        }
        /// <summary>
        /// Return true if string contains a certain identifier.
        /// </summary>
        /// <param name="s">String</param>
        /// <param name="ident">Identifier</param>
        /// <returns>True if string contains a certain identifier</returns>
        public static bool ContainsIdent(string s, string ident)
        {
            // Uses DefaultIgnoreCase, so "total" matches "Total" and "[TOTAL]".
            return IndexOfIndent(s, ident, Params.DefaultIgnoreCase) >= 0;
        }
        /// <summary>
        /// Return index of a certain identifier in the string. -1 if identifier wasn't found.
        /// </summary>
        /// <param name="s">String</param>
        /// <param name="ident">Identifier</param>
        /// <param name="prms">Parameters</param>
        /// <returns>-1 of index of a certain identifier</returns>
        public static int IndexOfIndent(string s, string ident, Params prms)
        {
            if (string.IsNullOrEmpty(s))
                return -1;
            for (int i = 0; i < s.Length; i++)
            {
                // check string
                if (prms.IsQuotes(s[i]))
                {
                    // Skips to the closing quote; an unclosed quote consumes the rest of the
                    // string.
                    for (char quotedChar = s[i++]; i < s.Length && s[i] != quotedChar; i++)
                    {
                    }
                }
                // check bracketed identifier
                else if (s[i] == prms.IdentOpenBracket)
                {
                    // start
                    int identStart = i;
                    for (; i < s.Length && s[i] != prms.IdentCloseBracket; i++)
                    {
                    }
                    if (i >= s.Length)
                    {
                        return -1;
                    }
                    else
                    {
                        // The length check comes first, so Compare only runs on bracket contents
                        // of exactly ident's length; the returned index is just after '['.
                        if (i - identStart - 1 == ident.Length && Document.Utils.Compare(s, identStart + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
                        {
                            return identStart + 1;
                        }
                    }
                }
                // check common identifier
                else if (IsIdentStartChar(s[i]))
                {
                    // start
                    int identStart = i;
                    // On exit i is on the first non-identifier character; it is stepped back
                    // below so the outer i++ lands on it and a quote or bracket there is handled.
                    for (; i < s.Length && IsIdentChar(s[i]); i++)
                    {
                    }
                    if (i - identStart == ident.Length && Document.Utils.Compare(s, identStart, ident, 0, ident.Length, prms.IgnoreCase) == 0)
                    {
                        return identStart;
                    }
                    i--;
                }
            }
            return -1;
        }
        /// <summary>
        /// Replace certain identifier in the string with another string.
        /// </summary>
        /// <param name="s">String</param>
        /// <param name="ident">Identifier</param>
        /// <param name="newStr">New string identifier will be replaced with.</param>
        /// <param name="prms">Parameters</param>
        /// <returns>String with ident replaced with newStr.</returns>
        public static string ReplaceIdent(string s, string ident, string newStr, Params prms)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            StringBuilder builder = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                // check string
                if (prms.IsQuotes(s[i]))
                {
                    char quotedChar = s[i];
                    builder.Append(quotedChar);
                    for (i++; i < s.Length && s[i] != quotedChar; i++)
                    {
                        builder.Append(s[i]);
                    }
                    // The closing quote is appended only if present, so unclosed quoted text is
                    // copied as is.
                    if (i < s.Length)
                        builder.Append(quotedChar);
                }
                // check bracketed identifier
                else if (s[i] == prms.IdentOpenBracket)
                {
                    // start
                    int identStart = i;
                    for (; i < s.Length && s[i] != prms.IdentCloseBracket; i++)
                    {
                    }
                    // An unclosed bracket copies the remainder verbatim and stops processing.
                    if (i >= s.Length)
                    {
                        // unfinished identifier
                        builder.Append(s.Substring(identStart));
                        break;
                    }
                    else
                    {
                        if (i - identStart - 1 == ident.Length && Document.Utils.Compare(s, identStart + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
                        {
                            // found
                            builder.Append(newStr);
                        }
                        else
                        {
                            // append string
                            builder.Append(s, identStart, i - identStart + 1);
                        }
                    }
                }
                // check common identifier
                else if (IsIdentStartChar(s[i]))
                {
                    // start
                    int identStart = i;
                    for (; i < s.Length && IsIdentChar(s[i]); i++)
                    {
                    }
                    if (i - identStart == ident.Length && Document.Utils.Compare(s, identStart, ident, 0, ident.Length, prms.IgnoreCase) == 0)
                    {
                        // found
                        builder.Append(newStr);
                    }
                    else
                    {
                        // append string
                        builder.Append(s, identStart, i - identStart);
                    }
                    // Step back so the character that ended the identifier is handled by the next
                    // iteration, because the loop's i++ moves past it.
                    i--;
                }
                else
                {
                    // append char
                    builder.Append(s[i]);
                }

            }
            return builder.ToString();
        }
        /// <summary>
        /// Replace a string in a string with another string. Prms.IdentOpenBracket and Prms.IdentCloseBracket doesn't matter,
        /// only Prms.IsQuotes and Prms.IgnoreCase.
        /// </summary>
        /// <param name="s">String</param>
        /// <param name="oldStr">String will be replaced.</param>
        /// <param name="newStr">String will be printed instead of oldStr.</param>
        /// <param name="prms">Parameters</param>
        /// <returns>String with oldStr replaced with newStr. Prms.IdentOpenBracket and Prms.IdentCloseBracket doesn't matter,
        /// only Prms.IsQuotes and Prms.IgnoreCase.</returns>
        public static string Replace(string s, string oldStr, string newStr, Params prms)
        {
            if (string.IsNullOrEmpty(s))
                return s;

            StringBuilder builder = new StringBuilder();
            char? quotedChar = null;
            for (int i = 0; i < s.Length; )
            {
                if (quotedChar != null)
                {
                    // quoted string
                    if (s[i] == quotedChar)
                        quotedChar = null;
                }
                else
                {
                    // look for the start of quoted string
                    if (prms.IsQuotes(s[i]))
                    {
                        quotedChar = s[i];
                    }
                    else if (Document.Utils.Compare(s, i, oldStr, 0, oldStr.Length, prms.IgnoreCase) == 0)
                    {
                        builder.Append(newStr);
                        i += oldStr.Length;
                        continue;
                    }
                }
                // Quote characters themselves are always copied, both opening and closing.
                builder.Append(s[i]);
                i++;
            }
            return builder.ToString();
        }
        /// <summary>
        /// Finds substring in the string.
        /// </summary>
        /// <param name="s">String</param>
        /// <param name="str">String to find</param>
        /// <param name="prms">Parameters</param>
        /// <returns>Position of the substring. -1 if not found</returns>
        public static int IndexOf(string s, string str, Params prms)
        {
            if (string.IsNullOrEmpty(s))
                return -1;

            char? quotedChar = null;
            for (int i = 0; i < s.Length; i++)
            {
                if (quotedChar != null)
                {
                    // quoted string
                    if (s[i] == quotedChar)
                        quotedChar = null;
                }
                else
                {
                    // look for the start of quoted string
                    if (prms.IsQuotes(s[i]))
                    {
                        quotedChar = s[i];
                    }
                    else if (Document.Utils.Compare(s, i, str, 0, str.Length, prms.IgnoreCase) == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Bracket wraps a name only if it has a character from s_NeedBrackets and none from
        /// s_NoBrackets: "Order Date" gives "[Order Date]", and "a+b" or "[x y]" is returned
        /// unchanged.
        /// </summary>
        static char[] s_NeedBrackets = new char[] { ' ', '.', '-', '$', '#' };
        static char[] s_NoBrackets = new char[] { '[', ']', '(', ')', '+', '*', '/', ',' };

        public static string Bracket(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;

            if (s.IndexOfAny(s_NeedBrackets) < 0)
                return s;
            if (s.IndexOfAny(s_NoBrackets) > -1)
                return s;

            return '[' + s + ']';
        }

        public static bool IsBracket(string s)
        {
            return s != null && s.StartsWith("[") && s.EndsWith("]");
        }

        public static string Unbracket(string s)
        {
            if (IsBracket(s))
                return s.Substring(1, s.Length - 2);
            return s;
        }

        /// <summary>
        /// Brackets each dotted part on its own after trimming: "dbo.Order Items" gives "dbo.[Order
        /// Items]". s must not be null.
        /// </summary>
        public static string BracketSqlObject(string s)
        {
            // split by dot
            var sa = s.Split('.');
            var sb = new StringBuilder();
            foreach (var si in sa)
            {
                sb.Append(Bracket(si.Trim()));
                sb.Append('.');
            }
            // Removes the trailing dot added after the last part; Split always yields at least one
            // part, so a dot is always there.
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Compares names case-insensitively, so "[Order Date]" equals "order date". Only the
        /// unbracketed side is bracketed, and only when the two sides differ.
        /// </summary>
        internal static bool BracketEqual(string s1, string s2)
        {
            var b1 = s1 != null && s1.Length > 0 && s1[0] == '[';
            var b2 = s2 != null && s2.Length > 0 && s2[0] == '[';
            if (b1 != b2)
            {
                if (!b1)
                    s1 = StringParser.Bracket(s1);
                if (!b2)
                    s2 = StringParser.Bracket(s2);
            }
            return string.Compare(s1, s2, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
        }
    }
}
