/*
 * Separates a format into literal characters, which go into NormalCharList, and keyword
 * characters, which are passed on to the TextFilter base parser. Subclasses extend the shared
 * keyword list and override PreprocessFormatString to strip their own symbols. IsValid accepts
 * listed literals first, rejects everything else when the format held nothing but literals, and
 * otherwise defers to the base filter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	internal class TextFilterEx : TextFilter
	{
		/// <summary>
		/// Static and shared by TextFilterEx and every subclass; subclass static constructors add
		/// their symbols here, which changes what IsNormalChar treats as literal.
		/// </summary>
		protected static List<char> _keywordChars = new List<char>
			(new char[] {
							'Ａ', 'A', 'ａ', 'a', 'Ｋ', 'K', '９', '9', '＃', '#', '＠', '@',
							'Ｂ', 'B', 'Ｘ', 'X', 'Ｊ', 'Ｚ', 'H', 'Ｎ', 'N', 'Ｇ', 'Ｔ' });

		private List<char> _normalCharList;

		private bool _formatOnlyIncludeNormalChar;

		public List<char> NormalCharList
		{
			get
			{
				if (_normalCharList == null)
				{
					_normalCharList = new List<char>();
				}
				return _normalCharList;
			}
		}

		protected override void ParseFormat(string format)
		{
			_formatOnlyIncludeNormalChar = false;
			string formatString = PreprocessFormatString(format);
			// When only literals remain, optionally with a lone '^', the base parser is skipped
			// and IsValid accepts just the listed literals.
			if (NormalCharList.Count != 0)
			{
				if (String.IsNullOrEmpty(formatString) || (formatString == '^'.ToString()))
				{
					_formatOnlyIncludeNormalChar = true;
					return;
				}
			}
			base.ParseFormat(formatString);
		}

		public override bool IsValid(string text, int index, out int charLength)
		{
			if (NormalCharList.Contains(text[index]))
			{
				charLength = 1;
				return true;
			}
			if (_formatOnlyIncludeNormalChar)
			{
				charLength = 1;
				return false;
			}
			return base.IsValid(text, index, out charLength);
		}

		/// <summary>
		/// A backslash must be followed by a non-literal, non-space character, which is then stored
		/// as a literal; a trailing backslash throws. Example: "Ａx\^" adds 'x' and '^' to
		/// NormalCharList and returns "Ａ".
		/// </summary>
		protected virtual string PreprocessFormatString(string format)
		{
			if (String.IsNullOrEmpty(format))
			{
				return format;
			}

			StringBuilder sb = new StringBuilder();
			for (int index = 0; index < format.Length; index++)
			{
				char ch = format[index];
				if (ch == '\\')
				{
					if (index == format.Length - 1)
					{
						throw new ArgumentException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString(CultureInfo.CurrentUICulture, "Exception.TextFilter.Format.Invalid"));
					}
					if (IsNormalChar(format[index + 1]) || format[index + 1] == '\u3000' || format[index + 1] == ' ')
					{
						throw new ArgumentException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString(CultureInfo.CurrentUICulture, "Exception.TextFilter.Format.Invalid"));
					}
					if (!NormalCharList.Contains(format[index + 1]))
					{
						NormalCharList.Add(format[index + 1]);
					}
					index++;
				}
				else if (IsNormalChar(ch))
				{
					if (!NormalCharList.Contains(ch))
					{
						NormalCharList.Add(ch);
					}
				}
				else
				{
					sb.Append(ch);
				}
			}
			return sb.ToString();
		}

		private static bool IsNormalChar(char c)
		{
			//Backslash, caret and whitespace chars are all not normal chars.
			if ((c == '\\') || (c == '^') || (c == ' ') || (c == '\u3000'))
			{
				return false;
			}

			for (int index = 0; index < _keywordChars.Count; index++)
			{
				if (c == _keywordChars[index])
				{
					return false;
				}
			}
			return true;
		}

	}
}
