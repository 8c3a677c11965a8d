/*
 * Tells whether the character at an index splits words: symbols, separators, punctuation, CR or
 * LF, but never an underscore.
 */
using System.Runtime.CompilerServices;

namespace System
{
    internal static class StringEx
    {
        public static bool IsSplitter(this string str, int index)
        {
            char ch = str[index];
            return (char.IsSymbol(ch) && !char.IsDigit(ch) && !char.IsLetter(ch)
                || char.IsSeparator(ch) || char.IsPunctuation(ch) || ch == '\r' || ch == '\n') && ch != '_';
        }
    }
}
