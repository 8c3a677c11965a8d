using System;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Used to find a special string in the given text.
	/// </summary>
	public class ExcludeStringsPattern : IPattern
	{
		private string[] _textList;
		private string _message;

		/// <summary>
		/// Initializes a new instance of the ExcludeStringsPattern class.
		/// </summary>
		/// <param name="textList">The group of strings or it's readed sense to exclude.</param>
		/// <param name="message">The message used to handle the exception.</param>
		public ExcludeStringsPattern(string[] textList, string message)
		{
			if (textList == null)
			{
				_textList = new string[0];
			}
			else
			{
				// The array is copied so later changes to the caller's array do not affect the
				// pattern.
				_textList = (string[])textList.Clone();
			}
			_message = message;
		}

		/// <summary>
		/// Returns a value indicating whether the text is matched the pattern.
		/// </summary>
		/// <param name="text">The text to used to match for.</param>
		/// <param name="startIndex">The position in the text to begin the search.</param>
		/// <returns>The text length being matched.</returns>
		public int Match(string text, int startIndex)
		{
			// This pattern never matches: it returns 0 or throws, so it only serves to forbid
			// strings.
			bool found = false;
			for (int i = 0 ; i < _textList.Length ; i ++)
			{
				if (_textList[i] == null || _textList[i].Length == 0)
				{
					continue;
				}
				// Unlike the other patterns, a null text throws here, as the length is read
				// without a check.
				if (startIndex + _textList[i].Length > text.Length)
				{
					continue;
				}
				if (String.Compare(text, startIndex, _textList[i], 0, _textList[i].Length) == 0)
				{
					found = true;
					break;
				}
			}
			if (found)
			{
				// Throws a plain Exception with the given message as soon as any listed string
				// starts at this position.
				throw new Exception(_message);
			}
			return 0;
		}
	}
}
