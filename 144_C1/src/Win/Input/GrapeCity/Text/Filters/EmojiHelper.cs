/*
 * Decides whether the text at a position is an emoji and how many UTF-16 chars it spans, using
 * three static tables: two-char pairs, code point ranges and single listed code points. IsEmoji is
 * the only public entry point. It tries the two-char pair test first, then the range and list
 * tests. Those two tests work on the full code point from Char.ConvertToUtf32, so a surrogate pair
 * is matched as one value. Exceptions raised while reading the string become a false result.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	/// <summary>
	/// Emoji 判別の処理が記述されたクラスです。
	/// </summary>
	internal class EmojiHelper
	{
		/// <summary>
		/// The second char required by the two-char pair test, compared with the code point at
		/// index + 1.
		/// </summary>
		private static int _emoji_Enclosed_Alphanumeric_Symbols_Suffix = 0x20e3;
		/// <summary>
		/// The first chars allowed in a two-char pair, '#' and the ASCII digits, stored as ints so
		/// they compare directly with Char.ConvertToUtf32 results.
		/// </summary>
		private static List<int> _emoji_Enclosed_Alphanumeric_Symbols = new List<int>(new int[] { '#', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
		/// <summary>
		/// Inclusive ranges stored flat as start,end pairs, 19 in all. The length must stay even
		/// because IsEmoji_In_SpecificRange reads entries 2i and 2i+1.
		/// </summary>
		private static int[] _emoji_Range = new int[] { 0x2600, 0x26ff, 0x2700, 0x27bf, 0x2800, 0x28ff, 0x2b00, 0x2bff, 0x4dc0, 0x4dff, 0x10190, 0x101cf, 0x1d000, 0x1d0ff, 0x1d100, 0x1d1ff, 0x1d200, 0x1d24f, 0x1d300, 0x1d35f, 0x1f000, 0x1f02f, 0x1f030, 0x1f09f, 0x1f0a0, 0x1f0ff, 0x1f100, 0x1f1ff, 0x1f200, 0x1f2ff, 0x1f300, 0x1f5ff, 0x1f600, 0x1f64f, 0x1f680, 0x1f6ff, 0x1f700, 0x1f77f };
		private static List<int> _emoji_UnicodeStandard_Symbols = new List<int>(new int[] { 0x00A9/*©*/,
                                                        0x00AE/*®*/,
                                                        0x2002/*	*/,
                                                        0x2003/*	*/,
                                                        0x2005/*	*/,
                                                        0x203C/*‼*/,
                                                        0x2049/*⁉*/,
                                                        0x2122/*™*/,
                                                        0x2139/*ℹ*/,
                                                        0x2194/*↔*/,
                                                        0x2195/*↕*/,
                                                        0x2196/*↖*/,
                                                        0x2197/*↗*/,
                                                        0x2198/*↘*/,
                                                        0x2199/*↙*/,
                                                        0x21A9/*↩*/,
                                                        0x21AA/*↪*/,
                                                        0x231A/*⌚*/,
                                                        0x231B/*⌛*/,
                                                        0x23E9/*⏩*/,
                                                        0x23EA/*⏪*/,
                                                        0x23EB/*⏫*/,
                                                        0x23EC/*⏬*/,
                                                        0x23F0/*⏰*/,
                                                        0x23F3/*⏳*/,
                                                        0x24C2/*Ⓜ*/,
                                                        0x25AA/*▪*/,
                                                        0x25AB/*▫*/,
                                                        0x25B6/*▶*/,
                                                        0x25C0/*◀*/,
                                                        0x25FB/*◻*/,
                                                        0x25FC/*◼*/,
                                                        0x25FD/*◽*/,
                                                        0x25FE/*◾*/,
                                                        0x2934/*⤴*/,
                                                        0x2935/*⤵*/,
                                                        0x3030/*〰*/,
                                                        0x303D/*〽*/,
                                                        0x3297/*㊗*/,
                                                        0x3299/*㊙*/
                                                      });

		public static bool IsEmoji(string s, int index, out int emojiCharLength)
		{
			// Stays 0 whenever the result is false, including when an exception is swallowed.
			emojiCharLength = 0;

			try
			{
				// enclosed alphanumeric は、2 文字で構成されているため、最初に確認する
				if (IsEmoji_Enclosed_Alphanumeric_Symbol(s, index))
				{
					// For example, "1" followed by U+20E3 gives true with length 2, so the caller
					// steps over both chars.
					emojiCharLength = 2;
					return true;
				}
				else if (IsEmoji_In_SpecificRange(s, index) || IsEmoji_In_UnicodeStandardSymbol(s, index))
				{
					// S は高位サロゲートペアの可能性がある
					if (Char.IsHighSurrogate(s, index))
					{
						// ２文字でひとつの Unicode 文字
						emojiCharLength = 2;
					}
					else
					{
						// A BMP match such as 0x2600 spans one char. A match such as 0x1F600 was
						// read from a high/low surrogate pair and spans two.
						emojiCharLength = 1;
					}

					return true;
				}
			}
			catch
			{
				// 例外が発生した場合は絵文字ではないと判定する
			}

			// Reached when no test matches, or when IsHighSurrogate or ConvertToUtf32 throws, for
			// example on a lone low surrogate or an index outside the string.
			return false;
		}

		private static bool IsEmoji_Enclosed_Alphanumeric_Symbol(string s, int index)
		{
			// The pair needs a char at index + 1, and the last position has none.
			if (index >= s.Length - 1)
			{
				return false;
			}
			else if (Char.IsHighSurrogate(s, index))
			{
				// Every allowed first char is ASCII, so a surrogate start can never match.
				// Returning here also keeps ConvertToUtf32 from reading the pair as one code
				// point.
				return false;
			}

			if (_emoji_Enclosed_Alphanumeric_Symbols.Contains(Char.ConvertToUtf32(s, index)) && _emoji_Enclosed_Alphanumeric_Symbols_Suffix == Char.ConvertToUtf32(s, index + 1))
			{
				return true;
			}

			return false;
		}

		private static bool IsEmoji_In_SpecificRange(string s, int index)
		{
			// A high surrogate at index is combined with the next char, e.g. U+D83D U+DE00 becomes
			// 0x1F600.
			int code = Char.ConvertToUtf32(s, index);

			for (int i = 0, count = _emoji_Range.Length / 2; i < count; i++)
			{
				// Both bounds are inclusive, so 0x1F600 matches the pair 0x1F600..0x1F64F.
				if (_emoji_Range[i * 2] <= code && code <= _emoji_Range[(i * 2) + 1])
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsEmoji_In_UnicodeStandardSymbol(string s, int index)
		{
			int code = Char.ConvertToUtf32(s, index);

			return _emoji_UnicodeStandard_Symbols.Contains(code);
		}
	}
}
