using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.ExpressionEditor.Engine;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Represents helper class for text operations.
    /// </summary>
    internal class TextHelper
    {
        /// <summary>
        /// Determines wether current char is splitter.
        /// </summary>
        /// <param name="chr">Value of char.</param>
        /// <returns>Returns the value of <see cref="bool"/> class.</returns>
        internal static bool IsSplitter(char chr)
        {
            // Underscore counts as punctuation but is excluded, so "my_field" stays one word.
            // Letters and digits never split.
            return ((char.IsSymbol(chr) && !char.IsDigit(chr) && !char.IsLetter(chr)) || char.IsSeparator(chr) || char.IsPunctuation(chr) || chr == '\r' || chr == '\n')&&chr!='_';
        }

        /// <summary>
        /// Returns the left index of word by current index.
        /// </summary>
        /// <param name="text">The input string.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the value of<see cref="int"/> class.</returns>
        internal static int GetLeftWordPosition(string text, int index)
        {
            // Scans left from the character before index. In "a+bc" with index 4 it stops at '+'
            // and returns 2. When the first character is a splitter, the result is 1.
            index--;
            for (; text.Length > index && index > 0 && !IsSplitter(text[index]); index--) ;
            if (index == 0 && text.Length > index && !IsSplitter(text[index]))
            {
                return 0;
            }
            else
            {
                return index + 1;
            }
        }

        /// <summary>
        /// Returns the right index of word by current index.
        /// </summary>
        /// <param name="text">The input string.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the value of<see cref="int"/> class.</returns>
        internal static int GetRightWordPosition(string text, int index)
        {
            // Returns the first splitter at or after index, or the text length.
            for (; text.Length > index && !IsSplitter(text[index]); index++) ;
            return index;
        }

        /// <summary>
        /// Returns substring of source string from index to left.
        /// </summary>
        /// <param name="text">The source string.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the value of <see cref="string"/> class.</returns>
        internal static string GetLeftSubstringByIndex(string text, int index)
        {
            var left = GetLeftWordPosition(text, index);
            // Clamps index to the last character. The length includes the character at index: in
            // "a+bc" with index 4, left is 2, index becomes 3, and the result is "bc".
            index = text.Length <= index ? text.Length - 1 : index;
            var len = index - left + 1;
            return text.Substring(left, len);
        }

        /// <summary>
        /// Returns the whole word that is located at current position.
        /// </summary>
        /// <param name="text">The input string.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the value of <see cref="string"/> class.</returns>
        internal static string GetWordByIndex(string text, int index)
        {
            var left = GetLeftWordPosition(text, index);
            var right = GetRightWordPosition(text, index);
            // In "a+bc" with index 3, left is 2 and right is 4, so the result is "bc".
            var len = right - left;
            return text.Substring(left, len);
        }

        /// <summary>
        /// Returns the equals count of arguments in  expression.  
        /// </summary>
        /// <param name="expr">Input expression.</param>
        /// <returns>The count of arguments.</returns>
        internal static int GetArgsCount(string expr)
        {
            var brch = 1;
            var count = 1;
            var pos = 1;
            // Amounts to: not blank, at least two characters, starts with '(' and the second
            // character is not ')'. So "()" gives 0 and "(a" gives 1.
            if (!string.IsNullOrWhiteSpace(expr) && (expr.Length >= 2 && ((expr.Length <= 1 || expr[pos] != ')') && (expr.Length <= 0 || expr[0] == '('))))
            {
                // Stops at the bracket that closes the first '(' or at the end of the text. Only
                // commas at depth 1 are counted, so "(a, f(b, c), d)" gives 3 and the unclosed
                // "(a, b" gives 2.
                while (brch != 0 && pos < expr.Length)
                {
                    if (expr[pos] == '(')
                    {
                        brch++;
                    }
                    if (expr[pos] == ')')
                    {
                        brch--;
                    }
                    if (expr[pos] == ',' && brch == 1)
                    {
                        count++;
                    }
                    pos++;
                }
                return count;
            }
            else
            {
                return 0;
            }
        }
    }

}
