using System.Linq;

namespace C1.Win.ExpressionEditor.Util
{
	internal class TextHelper
	{
		#region Helper methods

		/// <summary>
		/// Determines whether the specified character is a word delimiter
		/// </summary>
		/// <param name="chr">A character.</param>
		/// <returns>
		///   <c>true</c> if the specified character is a word delimiter; otherwise, <c>false</c>.
		/// </returns>
		internal static bool IsSplitter(char chr)
		{
			// Underscore counts as punctuation in .NET but is kept inside words, so identifiers
			// like a_b stay whole. Tab falls in none of these categories, so it does not split
			// words.
			return ((char.IsSymbol(chr) && (!char.IsDigit(chr) && !char.IsLetter(chr))) ||
					char.IsSeparator(chr) || char.IsPunctuation(chr) ||
					chr == '\r' || chr == '\n') && chr != '_';
		}

		/// <summary>
		/// Gets the left indent. of the word containing symbol with specified index
		/// </summary>
		/// <param name="text">The text</param>
		/// <param name="index">The index of symbol</param>
		/// <returns>Position of the start of the word</returns>
		internal static int GetLeftWordPosition(string text, int index)
		{
			// Scans left from the character before index. For "ab+cd" and index 5 it stops at '+'
			// and returns 3, and index 0 returns 0.
			index--;

			while (text.Length > index && index > 0 && !IsSplitter(text[index]))
			{
				index--;
			}

			// fix first index position if needed
			if (index == 0 && text.Length > index && !IsSplitter(text[index]))
				return 0;

			return index + 1;
		}

		/// <summary>
		/// Gets the right indent. of the word containing symbol with specified index
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="index">The index of symbol.</param>
		/// <returns>Position of the end of the word</returns>
		internal static int GetRightWordPosition(string text, int index)
		{
			// Returns the first delimiter at or after index, or the text length. For "ab+cd" and 0
			// it returns 2.
			while (text.Length > index && !IsSplitter(text[index]))
			{
				index++;
			}

			return index;
		}

		/// <summary>
		/// Gets the Word indent. of the word containing symbol with specified index
		/// </summary>
		/// <param name="text">The text</param>
		/// <param name="index">The index of symbol</param>
		/// <returns>Substring from the start of the word to the current position</returns>
		internal static string GetLeftSubstringByIndex(string text, int index)
		{
			int start = GetLeftWordPosition(text, index);
			// Clamps index to the last character, which is included. For "ab+cd" and 4 the result
			// is "cd".
			index = (text.Length <= index) ? text.Length - 1 : index;

			var len = index - start + 1;
			return text.Substring(start, len);
		}

		/// <summary>
		/// Gets the Word indent. of the word containing symbol with specified index
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="index">The index of symbol.</param>
		/// <returns>One word in the text</returns>
		internal static string GetWordByIndex(string text, int index)
		{
			int start = GetLeftWordPosition(text, index);
			int end = GetRightWordPosition(text, index);

			// Spans the word around index up to the next delimiter. For "ab+cd" and 3 the result
			// is "cd".
			var len = end - start;
			return text.Substring(start, len);
		}

		/// <summary>
		/// Gets the count of function argument.
		/// </summary>
		/// <param name="expr">The expr.</param>
		/// <returns>Count of arguments</returns>
		internal static int GetArgsCount(string expr)
		{
			int pars = 1, count = 1, index = 1;

			// expr must start at the opening parenthesis. Empty text, "()" and text not starting
			// with '(' all give 0.
			if (string.IsNullOrWhiteSpace(expr) || expr.Length < 2 || (expr.Length > 1 && expr[index] == ')') || (expr.Length > 0 && expr[0] != '('))
				return 0;

			do
			{
				if (expr[index] == '(')
					pars++;

				if (expr[index] == ')')
					pars--;

				// Only commas at depth 1 count, and the scan stops at the matching ')'. "(a, f(b,
				// c), d) + x" gives 3, and an unclosed list counts what is there.
				if (expr[index] == ',' && pars == 1)
					count++;

				index++;
			} while (pars != 0 && index < expr.Length);

			return count;
		}

		#endregion Helper methods
	}
}
