/*
 * Extends the full-width filter with two more keyword symbols that switch on emoji and IVS
 * matching, where one match may span several UTF-16 units. PreprocessFormatString runs the whole
 * base chain, then strips these symbols into this level's own flags. IsValid tries emoji, then
 * IVS, before the inherited checks; PreConvert consumes a whole emoji or passes IVS text to
 * IVSCharHelper. GetUnicode6Format merges the flags of several filters into one format for
 * TextCompositeFilter.PreConvert.
 */
using System;
using System.Text;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	internal class TextFilterForUnicode6_0 : TextFilterEx2012
	{
		[Flags]
		public enum Unicode6_0_CharSetTypes
		{
			None = 0x0,
			Emoji = 0x1,
			IVS = 0x2
		}

		private const char SYMBOL_Emoji = '\xff25';	//Emoji
		private const char SYMBOL_IVS = '\xff36';	//IVS

		/// <summary>
		/// Separate from the private fields of the same names in TextFilterEx2012; each level keeps
		/// its own flags and its own only-symbols state.
		/// </summary>
		private Unicode6_0_CharSetTypes _newCharSetType;

		//just IsDBCS:Ｄ　IsSJIS:Ｍ　IsJISX0208:Ｉ IsEmoji:Ｅ　IsIVS:Ｖ
		//or Two of them combination or three of them combination, just one appear,no repeat
		private bool _onlyNewAddedKeywords;

		/// <summary>
		/// The emoji and IVS symbols are registered as keywords, so they are kept out of
		/// the literal list by this class.
		/// </summary>
		static TextFilterForUnicode6_0()
		{
			_keywordChars.Add(SYMBOL_Emoji);	//Ｅ
			_keywordChars.Add(SYMBOL_IVS);	//Ｖ
		}

		protected override string PreprocessFormatString(string format)
		{
			_onlyNewAddedKeywords = false;
			_newCharSetType = Unicode6_0_CharSetTypes.None;

			if (String.IsNullOrEmpty(format))
			{
				return format;
			}

			//handle  which need be handled by super first:"pecial handling for keywords."
			format = base.PreprocessFormatString(format);

			// By now the base chain has moved literals into NormalCharList and removed the Ｄ, Ｍ
			// and Ｉ symbols.
			StringBuilder sb = new StringBuilder();
			for (int index = 0; index < format.Length; index++)
			{
				char ch = format[index];

				switch (ch)
				{ 
					case SYMBOL_Emoji:
						_newCharSetType |= Unicode6_0_CharSetTypes.Emoji;
						break;
					case SYMBOL_IVS:
						_newCharSetType |= Unicode6_0_CharSetTypes.IVS;
						break;
					default:
						sb.Append(ch);
						break;
				}
			}
			string str = sb.ToString();
			if ((str.Length == 0) || (str == '^'.ToString()))
			{
				// Example: "Ｅ" reduces to "" with the Emoji flag set, so only emoji and literals
				// are accepted.
				_onlyNewAddedKeywords = (_newCharSetType != 0);
			}
			else
			{
				_onlyNewAddedKeywords = false;
			}
			return str;
		}


		public override bool IsValid(string text, int index, out int charLength)
		{
			charLength = 1;

			if (((_newCharSetType & Unicode6_0_CharSetTypes.Emoji) == Unicode6_0_CharSetTypes.Emoji) ||
				((_newCharSetType & Unicode6_0_CharSetTypes.IVS) == Unicode6_0_CharSetTypes.IVS))
			{
				int emojiCharLength;
				bool emoji = false;
				if ((_newCharSetType & Unicode6_0_CharSetTypes.Emoji) == Unicode6_0_CharSetTypes.Emoji)
				{
					// EmojiHelper reports how many UTF-16 units the emoji spans, and that count
					// becomes charLength.
					emoji = IsEmoji(text, index, out emojiCharLength);
					if (emoji)
					{
						charLength = emojiCharLength;
						return true;
					}
				}

				int ivsCharLength;
				bool ivs = false;
				if ((_newCharSetType & Unicode6_0_CharSetTypes.IVS) == Unicode6_0_CharSetTypes.IVS)
				{
					ivs = IsIVS(text, index, out ivsCharLength);
					if (ivs)
					{
						charLength = ivsCharLength;
						return true;
					}
				}

				// Characters matching neither test are limited to the literals here; without this
				// flag the TextFilterEx2012 checks decide.
				if (_onlyNewAddedKeywords)
				{
					return NormalCharList.Contains(text[index]);
				}

				if (emoji)
				{
					return false;
				}
				else if (ivs)
				{
					charLength = 1;
				}

			}
			return base.IsValid(text, index, out charLength);
		}

		public override string PreConvert(string text, int index, ref int convertedCharacterNumber,out bool isHandled)
		{
			isHandled = false;
			int charLength;
			if ((_newCharSetType & Unicode6_0_CharSetTypes.Emoji) == Unicode6_0_CharSetTypes.Emoji &&
				IsEmoji(text, index, out charLength))
			{
				isHandled = true;
				convertedCharacterNumber = charLength;
				return string.Empty;
			}
			if ((_newCharSetType & Unicode6_0_CharSetTypes.IVS) == Unicode6_0_CharSetTypes.IVS)
			{
				// isHandled stays false on this path even when text is returned.
				return ConvertedWithIVS(text, index, ref convertedCharacterNumber);
			}
			return string.Empty;
		}

		private static bool IsEmoji(string text, int index, out int charLength)
		{
			return EmojiHelper.IsEmoji(text, index, out charLength);
		}

		private static bool IsIVS(string text, int index, out int charLength)
		{
			return IVSCharHelper.IsIVSElement(text, index, out charLength);
		}

		/// <summary>
		/// For an IVS element, convertedCharacterNumber gets the length IsIVSElement reports, but
		/// only the leading character is returned: two units for a surrogate pair, one otherwise.
		/// Any other text goes to IVSCharHelper.ConvertFromNormalChar.
		/// </summary>
		private static string ConvertedWithIVS(string text, int index, ref int convertedCharacterNumber)
		{
			int charLength;
			if (IsIVS(text, index, out charLength))
			{
				convertedCharacterNumber = charLength;//2 high-surrogate low-surrogate case:2
				if (char.IsHighSurrogate(text[index]) && char.IsLowSurrogate(text[index + 1]))
				{
					//return ivs element
					return text.Substring(index, 2);
				}
				else
				{
					return text.Substring(index, 1);
				}
			}
			else
			{
				return IVSCharHelper.ConvertFromNormalChar(text, index, ref convertedCharacterNumber);
			}
		}

		/// <summary>
		/// Each symbol appears at most once, in the order its flag is first met; null entries are
		/// skipped. Example: an IVS-only filter followed by an emoji-only filter gives the IVS
		/// symbol, then the Emoji symbol.
		/// </summary>
		public static string GetUnicode6Format(TextFilterForUnicode6_0[] filters)
		{
			if (filters == null || filters.Length == 0)
			{
				return string.Empty;
			}
			string format = string.Empty;
			bool hasIVSFilter=false;
			bool hasEmojiFilter=false;
			foreach (var textFilter in filters)
			{
				if (textFilter != null)
				{
					if (((textFilter._newCharSetType & Unicode6_0_CharSetTypes.Emoji)
						 == Unicode6_0_CharSetTypes.Emoji) && !hasEmojiFilter)
					{
						hasEmojiFilter = true;
						format += SYMBOL_Emoji;
					}

					if (((textFilter._newCharSetType & Unicode6_0_CharSetTypes.IVS)
						 == Unicode6_0_CharSetTypes.IVS) && !hasIVSFilter)
					{
						hasIVSFilter = true;
						format += SYMBOL_IVS;
					}
					if(hasIVSFilter && hasEmojiFilter){
						break;
					}
				}
			}
			return format;
		}
	}
}
