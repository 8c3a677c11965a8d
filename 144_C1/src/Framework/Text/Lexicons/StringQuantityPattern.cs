using System;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Provides the matching pattern of a repeat-occurring string.
	/// </summary>
	public class StringQuantityPattern : IPattern
	{
		private string _text;
		private int _minimum;
		private int _maximum;

		/// <summary>
		/// Initializes a new instance of the StringQuantityPattern class.
		/// </summary>
		/// <param name="text">The text specifying the occurring string.</param>
		/// <param name="minimum">The minimum occurring count.</param>
		/// <param name="maximum">The maximum occurring count.</param>
		public StringQuantityPattern(string text, int minimum, int maximum)
		{
			// Requires 1 <= minimum <= maximum and a non-empty text.
			if (text == null || text.Length == 0 || minimum > maximum || minimum < 1)
			{
				throw new ArgumentException();
			}
			_text = text;
			_minimum = minimum;
			_maximum = maximum;
		}

		/// <summary>
		/// Returns the length a match.
		/// </summary>
		/// <param name="text">The text for comparing.</param>
		/// <param name="startIndex">The position of the comparing text begins.</param>
		/// <returns>The pattern length.</returns>
		public int Match(string text, int startIndex)
		{
			if (text == null)
			{
				return 0;
			}
			int idx = startIndex;

			// All minimum repeats must be present, otherwise the match fails with 0.
			for (int i = 0 ; i < _minimum ; i++)
			{
				if (idx + _text.Length > text.Length)
				{
					return 0;
				}
				if (String.Compare(text, idx, _text, 0, _text.Length) != 0)
				{
					return 0;
				}
				idx += _text.Length;
			}

			// Then takes further repeats greedily up to maximum; e.g. "ab" with 2..3 on
			// "ababababx" returns 6.
			for (int i = _minimum ; i < _maximum ; i++)
			{
				if (idx + _text.Length > text.Length || String.Compare(text, idx, _text, 0, _text.Length) != 0)
				{
					break;
				}
				idx += _text.Length;
			}
			return idx - startIndex;
		}
	}
}
