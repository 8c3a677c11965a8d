using System;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Provides the definitions for a pattern with character on both ends.
	/// </summary>
	public class LexiconCharacterQuotationPattern : IPattern, ITextFilter
	{
		private char _escape;
		private char _leftSymbol;
		private char _rightSymbol;
		private Lexicon _content;

		/// <summary>
		/// Initializes a new instance of the LexiconCharacterQuotationPattern class.
		/// </summary>
		/// <param name="escape">The escape indentifier.</param>
		/// <param name="leftSymbol">The indentifier locates on the left.</param>
		/// <param name="rightSymbol">The indentifier locates on the right.</param>
		/// <param name="content">The lexicon that be qualified in the inner scope.</param>
		public LexiconCharacterQuotationPattern(char escape, char leftSymbol, char rightSymbol, Lexicon content)
		{
			_escape = escape;
			_leftSymbol = leftSymbol;
			_rightSymbol = rightSymbol;
			_content = content;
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
				if (text[i] == _escape)
				{
					i ++;
					if (i >= text.Length)
					{
						throw new FormatException("There must have a character after the ecape character.");
					}
				}
				else
				{
					int j = 0;
					for (; j < _content.Count ; j ++)
					{
						// Inner lexicon items are tried at each position; a match skips its whole
						// length, so symbols inside it neither close nor nest the quote.
						int l = _content[j].Pattern.Match(text, i);
						if (l != 0)
						{
							i += l - 1;
							break;
						}
					}
					// Only when no inner item matched is the character tested as a closing or
					// nested symbol.
					if (j >= _content.Count)
					{	
						if (text[i] == _rightSymbol)
						{
							return i - startIndex + 1;
						}
						else if (text[i] == _leftSymbol)
						{
							throw new FormatException("CharacterQuotationPattern does not support nested format!");
						}
					}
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
			// Strips one character from each end; the inner text keeps its escapes.
			return text.Substring(1, text.Length - 2);
		}
	}
}
