using System;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Used to find a special string in the given text.
	/// </summary>
	public class StringPattern : IPattern
	{
		private string _text;

		/// <summary>
		/// Initializes a new instance of the StringPattern class.
		/// </summary>
		/// <param name="text">The text to find.</param>
		public StringPattern(string text)
		{
			// An empty pattern is rejected, since a zero-length match would be treated as no
			// match.
			if (text == null || text.Length == 0)
			{
				throw new ArgumentException();
			}
			_text = text;
		}

		/// <summary>
		/// Returns a value indicating whether the text is matched the pattern.
		/// </summary>
		/// <param name="text">The text to used to match for.</param>
		/// <param name="startIndex">The position in the text to begin the search.</param>
		/// <returns>The text length being matched.</returns>
		public int Match(string text, int startIndex)
		{
			if (text == null)
			{
				return 0;
			}
			if (startIndex + _text.Length > text.Length)
			{
				return 0;
			}
			// Compares with the current culture, not ordinally, so result depends on culture
			// rules.
			if (String.Compare(text, startIndex, _text, 0, _text.Length) != 0)
			{
				return 0;
			}
			return _text.Length;
		}
	}
}
