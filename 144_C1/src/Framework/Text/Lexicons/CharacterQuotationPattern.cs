using System;
using System.Text;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Provides the definitions for a pattern with character on both ends.
	/// </summary>
	public class CharacterQuotationPattern : IPattern, ITextFilter
	{
		private char _escape;
		private char _leftSymbol;
		private char _rightSymbol;
		private bool _includeSymbol;
		private bool _includeEscape;

		/// <summary>
		/// Initializes a new instance of the CharacterQuotationPattern class.
		/// </summary>
		/// <param name="escape">The escape indentifier.</param>
		/// <param name="leftSymbol">The indentifier locates on the left.</param>
		/// <param name="rightSymbol">The indentifier locates on the right.</param>
		/// <param name="includeSymbol">The value indicate whether to include the symbol.</param>
		public CharacterQuotationPattern(char escape, char leftSymbol, char rightSymbol, bool includeSymbol) : 
			this(escape, leftSymbol, rightSymbol, includeSymbol, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CharacterQuotationPattern class.
		/// </summary>
		/// <param name="escape">The escape indentifier.</param>
		/// <param name="leftSymbol">The indentifier locates on the left.</param>
		/// <param name="rightSymbol">The indentifier locates on the right.</param>
		/// <param name="includeSymbol">The value indicate whether to include the symbol.</param>
		/// <param name="includeEscape">The value indicate whether process Escape Characters while retriving.</param>
		public CharacterQuotationPattern(char escape, char leftSymbol, char rightSymbol, bool includeSymbol, bool includeEscape)
		{
			_escape = escape;
			_leftSymbol = leftSymbol;
			_rightSymbol = rightSymbol;
			_includeSymbol = includeSymbol;
			_includeEscape = includeEscape;
		}

		/// <summary>
		/// Returns the length of the match if an assertion is passed, or 0 otherwise.
		/// </summary>
		/// <param name="text">The text for matching.</param>
		/// <param name="startIndex">The position of comparing begins.</param>
		/// <returns>The length for this pattern if suceeded, 0 otherwise.</returns>
		public int Match(string text, int startIndex)
		{
			if (text == null || startIndex >= text.Length)
			{
				return 0;
			}
			// A right symbol found where a left one is expected is treated as an unmatched quote
			// and throws instead of returning 0.
			if (text[startIndex] != _leftSymbol)
			{
				if (text[startIndex] == _rightSymbol)
				{
					throw new FormatException("Can not find the right symbol \" " + _rightSymbol + " \" to match left symbol \" " + _leftSymbol + " \".");
				}
				return 0;
			}
			for (int i = startIndex + 1 ; i < text.Length ; i ++)
			{
				// An escaped character is skipped, so an escaped right symbol does not close the
				// quote.
				if (text[i] == _escape)
				{
					i ++;
					if (i >= text.Length)
					{
						throw new FormatException("There must have a character after the ecape character.");
					}
				}
				else if (text[i] == _rightSymbol)
				{
					// Length includes both symbols, e.g. "'ab'" gives 4.
					return i - startIndex + 1;
				}
				else if (text[i] == _leftSymbol)
				{
					// An unescaped left symbol inside the quotes throws; when left and right
					// symbols are the same, the right-symbol check comes first, so it closes
					// instead.
					throw new FormatException("CharacterQuotationPattern does not support nested format!");
				}
			}
			throw new FormatException("Can not find the right symbol \" " + _rightSymbol + " \" to match left symbol \" " + _leftSymbol + " \".");
		}

		/// <summary>
		/// Filters a text with a matched format.
		/// </summary>
		/// <param name="text">The text to filter.</param>
		/// <returns>The purpose text.</returns>
		public string Filter(string text)
		{
			StringBuilder sb = new StringBuilder();
			if (_includeSymbol)
			{
				sb.Append(_leftSymbol);
			}
			if (_includeEscape)
			{
				// Expects the matched text including both symbols; the escapes inside are kept as
				// they are.
				sb.Append(text.Substring(1, text.Length - 2));
			}
			else
			{
				for (int i = 1 ; i < text.Length - 1 ; i ++)
				{
					if (text[i] == _escape)
					{
						// Drops each escape and keeps the following character; the last character
						// is never read, since the scan stops before the closing symbol.
						i ++;
					}
					sb.Append(text[i]);
				}
			}
			if (_includeSymbol)
			{
				sb.Append(_rightSymbol);
			}
			return sb.ToString();
		}
	}
}
