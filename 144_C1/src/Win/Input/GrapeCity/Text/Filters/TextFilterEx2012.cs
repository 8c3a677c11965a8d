/*
 * Adds three full-width keyword symbols that switch on whole character-set checks: full-width
 * non-surrogate characters, plus the JISCharSetHelper ShiftJIS and JISX0208 tests.
 * PreprocessFormatString runs the base literal extraction first, then strips these symbols into
 * flags before the rest reaches the base parser. IsValid accepts any character that an enabled
 * check matches. For other characters it either limits them to literals or falls back to the base
 * filter.
 */
using System;
using System.Text;
using C1.Win.Input.GrapeCity.Text.Filters;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	internal class TextFilterEx2012 : TextFilterEx
	{
		[Flags]
		private enum NewCharSetType
		{
			//new charset type
			None = 0,
			DBCSWithOutST = 0x1,	//1D
			ShiftJIS = 0x2,			//2M
			JISX0208 = 0x4			//4I
		}

		private const char SYMBOL_DBCSWithOutST = 'Ｄ';	//D
		private const char SYMBOL_ShiftJIS = 'Ｍ';		//M
		private const char SYMBOL_JISX0208 = 'Ｉ';		//I

		private NewCharSetType _newCharSetType;

		//just IsDBCS:Ｄ　IsSJIS:Ｍ　IsJISX0208:Ｉ
		//or Two of them combination or three of them combination, just one appear,no repeat
		private bool _onlyNewAddedKeywords;
		/// <summary>
		/// Registers the symbols as keywords, so the base preprocessing leaves them in the format
		/// for this class to read.
		/// </summary>
		static TextFilterEx2012()
		{
			_keywordChars.Add(SYMBOL_DBCSWithOutST);		//Ｄ
			_keywordChars.Add(SYMBOL_ShiftJIS);			//Ｍ
			_keywordChars.Add(SYMBOL_JISX0208);			//Ｉ
		}

		public override bool IsValid(string text, int index, out int charLength)
		{
			char c = text[index];
			charLength = 1;
			if ((_newCharSetType &NewCharSetType.DBCSWithOutST) == NewCharSetType.DBCSWithOutST)
			{
				if (IsDBCSWithOutT(c))
				{
					return true;
				}
			}
			if ((_newCharSetType & NewCharSetType.ShiftJIS) == NewCharSetType.ShiftJIS)
			{
				if (IsShiftJIS(c))
				{
					return true;
				}
			}
			if ((_newCharSetType &NewCharSetType.JISX0208)==(NewCharSetType.JISX0208))
			{
				if (IsJISX0208(c))
				{
					return true;
				}
			}

			// True only when the format held these symbols and nothing but literals or a lone '^';
			// other characters are then limited to NormalCharList, and the base filter is not
			// consulted.
			if (_onlyNewAddedKeywords)
			{
				return NormalCharList.Contains(c);
			}
			return base.IsValid(text, index, out charLength);
		}

		protected override string PreprocessFormatString(string format)
		{
			_onlyNewAddedKeywords = false;
			_newCharSetType = NewCharSetType.None;

			if (String.IsNullOrEmpty(format))
			{
				return format;
			}

			//handle  which need be handled by super first:"pecial handling for keywords."
			format = base.PreprocessFormatString(format);

			StringBuilder sb = new StringBuilder();
			for (int index = 0; index < format.Length; index++)
			{
				char ch = format[index];

				switch (ch)
				{
					case SYMBOL_DBCSWithOutST:
						_newCharSetType |= NewCharSetType.DBCSWithOutST;
						break;
					case SYMBOL_ShiftJIS:
						_newCharSetType |= NewCharSetType.ShiftJIS;
						break;
					case SYMBOL_JISX0208:
						_newCharSetType |= NewCharSetType.JISX0208;
						break;
					default:
						sb.Append(ch);
						break;
				}
			}
			string str = sb.ToString();
			// Example: "ＤＭ" leaves "" with two flags set, so this becomes true; "ＤＡ" leaves "Ａ",
			// so it stays false.
			if ((str.Length == 0) || (str == '^'.ToString()))
			{
				_onlyNewAddedKeywords = (_newCharSetType != 0);
			}
			else
			{
				_onlyNewAddedKeywords = false;
			}
			return str;
		}
		/// <summary>
		/// True for characters that CharHelper.IsFullWidth accepts, except either half of a
		/// surrogate pair.
		/// </summary>
		private static bool IsDBCSWithOutT(char c)
		{
			//code < 0xff or surrogate
			if (CharHelper.IsFullWidth(c) && (!char.IsSurrogate(c)))
			{
				return true;
			}
			return false;
		}

		private static bool IsShiftJIS(char c)
		{
			return JISCharSetHelper.IsShiftJIS(c);
		}

		private static bool IsJISX0208(char c)
		{
			return JISCharSetHelper.IsJISX0208(c);
		}
	}
}
