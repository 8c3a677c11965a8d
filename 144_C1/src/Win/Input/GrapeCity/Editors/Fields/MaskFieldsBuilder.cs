/*
 * Parses a mask format string into an ordered array of fields. Each run of literal tokens becomes
 * one MaskLiteralField. Each character-subset or defined-character-set token becomes a
 * MaskPatternField, and an optional quantifier after it sets the field's length range. A format
 * made only of literals, or containing any other token kind, is rejected, and every failure
 * surfaces as an ArgumentException wrapping the inner error. A null or empty format returns an
 * empty array.
 */
using System;
using C1.Win.Input.GrapeCity.Text.Filters;

namespace C1.Win.Input.GrapeCity.Editors.Fields
{
	internal abstract class MaskFieldsBuilder
	{
		public static MaskField[] BuildFields(string format)
		{
			if (string.IsNullOrEmpty(format))
			{
				return new MaskField[0];
			}
			try
			{
				System.Collections.Generic.List<MaskField> list = new System.Collections.Generic.List<MaskField>();
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				C1.Framework.Text.Lexicons.Lexicon.MatchCollection matchCollection = MaskFormatLexicons.Lexicon.BuildMatches(format);
				for (int i = 0; i < matchCollection.Count; i++)
				{
					if (matchCollection[i].ID == MaskFormatLexicons.Keywords.Literials)
					{
						stringBuilder.Append(matchCollection[i].Text);
						continue;
					}
					// A pattern token closes the pending literal run, which keeps literals and
					// patterns in source order.
					if (stringBuilder.Length != 0)
					{
						MaskLiteralField item = new MaskLiteralField(stringBuilder.ToString());
						stringBuilder.Remove(0, stringBuilder.Length);
						list.Add(item);
					}
					if (matchCollection[i].ID != MaskFormatLexicons.Keywords.CharSubset && matchCollection[i].ID != MaskFormatLexicons.Keywords.DefinedCharacterSet)
					{
						throw new FormatException(string.Format("Format is not valid. {0}", format));
					}
					// Without a quantifier, a pattern matches exactly one character.
					int minLength = 1;
					int maxLength = 1;
					string pattern = matchCollection[i].Text;
					if (i + 1 < matchCollection.Count && matchCollection[i + 1].ID == MaskFormatLexicons.Keywords.Quantifier)
					{
						// Pre-increments i so the quantifier token is consumed and not read as the
						// next field.
						FetchMaxMinValue(matchCollection[++i].Text, out minLength, out maxLength);
					}
					MaskPatternField item2 = new MaskPatternField(pattern, minLength, maxLength);
					list.Add(item2);
				}
				if (stringBuilder.Length != 0)
				{
					MaskLiteralField item3 = new MaskLiteralField(stringBuilder.ToString());
					stringBuilder.Remove(0, stringBuilder.Length);
					list.Add(item3);
				}
				if (list.Count == 0)
				{
					throw new FormatException(string.Format("Format is not valid. {0}", format));
				}
				// At least one field must be a pattern; a format of literals alone is invalid.
				bool flag = false;
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j] as MaskLiteralField == null)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					throw new FormatException(string.Format("Format is not valid. {0}", format));
				}
				return list.ToArray();
			}
			catch (Exception exception)
			{
				// Also wraps the FormatException that MaskPatternField's filter building can
				// throw.
				throw new ArgumentException(exception.Message, exception);
			}
		}

		/// <summary>
		/// Reads a quantifier body into a length range, defaulting to 0..64. A number before the
		/// separator sets both bounds, a separator resets max to 64, and a number after the
		/// separator sets max. So "3" gives 3..3, "3" then separator gives 3..64, and separator
		/// then "5" gives 0..5. A second number before the separator, a second separator or any
		/// other token throws.
		/// </summary>
		private static void FetchMaxMinValue(string pattern, out int min, out int max)
		{
			min = 0;
			max = 64;
			if (string.IsNullOrEmpty(pattern))
			{
				return;
			}
			bool hasMin = false;
			bool hasSeparator = false;
			C1.Framework.Text.Lexicons.Lexicon.MatchCollection matchCollection = MaskFormatLexicons.QuantifierLexicon.BuildMatches(pattern);
			for (int i = 0; i < matchCollection.Count; i++)
			{
				if (matchCollection[i].ID == MaskFormatLexicons.Keywords.Literials)
				{
					if (!hasSeparator)
					{
						if (hasMin)
						{
							throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
						}
						try
						{
							min = Convert.ToInt32(matchCollection[i].Text, System.Globalization.CultureInfo.CurrentCulture);
							hasMin = true;
							max = min;
						}
						catch
						{
							throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
						}
					}
					else
					{
						try
						{
							max = Convert.ToInt32(matchCollection[i].Text, System.Globalization.CultureInfo.CurrentCulture);
						}
						catch
						{
							throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
						}
					}
				}
				else if (matchCollection[i].ID == MaskFormatLexicons.Keywords.Separator)
				{
					if (hasSeparator)
					{
						throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
					}
					hasSeparator = true;
					max = 64;
				}
				else
				{
					throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
				}
			}
			// Rejects ranges such as 5..3, and a lone zero, which leaves max at 0.
			if (max < min || min < 0 || max <= 0)
			{
				throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
			}
		}
	}
}
