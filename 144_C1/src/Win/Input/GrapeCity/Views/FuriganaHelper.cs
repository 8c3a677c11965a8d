/*
 * Splits Japanese text into segments that pair each piece of text with its furigana reading. The
 * readings come either from a Core.IFELanguageWrapper reverse conversion of the text or from the
 * result clauses of an active Japanese IME. Each lookup asks the wrapper for candidate sentences
 * and picks one: the first, or one whose reading matches a given reading exactly, as a prefix or
 * as a suffix. It turns that sentence's words into FuriganaSegment items in a FuriganaSegments
 * list, which can join the texts or readings back into one string. ConvertString normalizes
 * readings through KataFilter and unifies spaces, and the remaining classes hold data or event
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using C1.Win.Input.GrapeCity.Editors;
using C1.Win.Input.GrapeCity.Text.Filters;

namespace C1.Win.Input.GrapeCity.Views
{
    internal static class FuriganaHelper
    {
		/// <summary>
		/// These full-width letters are appended to the KataFilter format string in ConvertString,
		/// and the KanaMode picks which ones are used.
		/// </summary>
		private static char DBCS_J = 'Ｊ';
		private static char DBCS_K = 'Ｋ';

		public const char SBCS_SPACE = ' ';
		public const char DBCS_SPACE = '　';

        /// <summary>
        /// Returns null when the wrapper gives no reverse-conversion sentence, and otherwise one
        /// segment per word in order. A word whose output equals its reading gets an empty
        /// furigana, so its Furigana property falls back to the word text itself.
        /// </summary>
        public static FuriganaSegments GetPreferredFuriganaSegments(string text)
        {
			Core.IFELanguageWrapper ifeLanguageWrapper = new Core.IFELanguageWrapper();
			SentenceDescriptor sentence = ifeLanguageWrapper.GetReversionSentenceDescriptor(text);
			if (sentence != null)
			{
				FuriganaSegments preferredFuriganaSegments = new FuriganaSegments();

				foreach (WordDescriptor word in sentence.Words)
				{
					preferredFuriganaSegments.Add(new FuriganaSegment(
						word.InputString,
						(word.OutputString == word.ReadingString) ? string.Empty : word.ReadingString));
				}

				return preferredFuriganaSegments;
			}

			return null;
        }

		/// <summary>
		/// If forward conversion of preferredFurigana yields a candidate whose output is exactly
		/// text, the whole text becomes one segment flagged FromIme with that reading, with no
		/// per-word split. Otherwise text is reverse-converted, and the first candidate whose full
		/// reading equals preferredFurigana is split into words. If none matches, the first
		/// candidate is used, so the result may carry a different reading. Returns null when both
		/// lookups give nothing.
		/// </summary>
		public static FuriganaSegments GetPreferredFuriganaSegments(string text, string preferredFurigana)
		{
			Core.IFELanguageWrapper ifeLanguageWrapper = new Core.IFELanguageWrapper();

			IList<SentenceDescriptor> outputList = ifeLanguageWrapper.GetConversionSentenceDescriptorList(preferredFurigana);

			if (outputList != null)
			{
				foreach (SentenceDescriptor sentence in outputList)
				{
					if (sentence.OutputString == text)
						return new FuriganaSegments() { new FuriganaSegment(text, preferredFurigana, true) };
				}
			}

			IList<SentenceDescriptor> sentences = ifeLanguageWrapper.GetReversionSentenceDescriptorList(text);

			if (sentences != null && sentences.Count > 0)
			{
				SentenceDescriptor sentence = sentences[0];
				foreach (SentenceDescriptor item in sentences)
				{
					if (item.ReadingString == preferredFurigana)
					{
						sentence = item;
						break;
					}
				}
				FuriganaSegments preferredFuriganaSegments = new FuriganaSegments();
				foreach (WordDescriptor word in sentence.Words)
				{
					preferredFuriganaSegments.Add(new FuriganaSegment(
						word.InputString,
						(word.OutputString == word.ReadingString) ? string.Empty : word.ReadingString));
				}
				return preferredFuriganaSegments;
			}

			return null;
		}

		/// <summary>
		/// Picks the first reverse-conversion candidate whose whole reading is a prefix of
		/// baseFurigana, falling back to the first candidate. For example, with baseFurigana
		/// "かんじです", a candidate read "かんじ" is taken. A candidate with an empty reading also counts
		/// as a prefix.
		/// </summary>
		public static FuriganaSegments GetPrefixPreferredFuriganaSegments(string text, string baseFurigana)
		{
			Core.IFELanguageWrapper ifeLanguageWrapper = new Core.IFELanguageWrapper();

			IList<SentenceDescriptor> sentences = ifeLanguageWrapper.GetReversionSentenceDescriptorList(text);

			if (sentences != null && sentences.Count > 0)
			{
				SentenceDescriptor sentence = sentences[0];
				foreach (SentenceDescriptor item in sentences)
				{
					if (baseFurigana.StartsWith(item.ReadingString))
					{
						sentence = item;
						break;
					}
				}
				FuriganaSegments preferredFuriganaSegments = new FuriganaSegments();
				foreach (WordDescriptor word in sentence.Words)
				{
					preferredFuriganaSegments.Add(new FuriganaSegment(
						word.InputString,
						(word.OutputString == word.ReadingString) ? string.Empty : word.ReadingString));
				}
				return preferredFuriganaSegments;
			}

			return null;
		}

		/// <summary>
		/// Mirrors the prefix variant: it takes the first candidate whose reading ends
		/// baseFurigana, else the first candidate, and returns null when the wrapper gives no
		/// candidates.
		/// </summary>
		public static FuriganaSegments GetSuffixPreferredFuriganaSegments(string text, string baseFurigana)
		{
			Core.IFELanguageWrapper ifeLanguageWrapper = new Core.IFELanguageWrapper();

			IList<SentenceDescriptor> sentences = ifeLanguageWrapper.GetReversionSentenceDescriptorList(text);

			if (sentences != null && sentences.Count > 0)
			{
				SentenceDescriptor sentence = sentences[0];
				foreach (SentenceDescriptor item in sentences)
				{
					if (baseFurigana.EndsWith(item.ReadingString))
					{
						sentence = item;
						break;
					}
				}
				FuriganaSegments preferredFuriganaSegments = new FuriganaSegments();
				foreach (WordDescriptor word in sentence.Words)
				{
					preferredFuriganaSegments.Add(new FuriganaSegment(
						word.InputString,
						(word.OutputString == word.ReadingString) ? string.Empty : word.ReadingString));
				}
				return preferredFuriganaSegments;
			}

			return null;
		}

		/// <summary>
		/// Builds a sentence from the IME's last composition result, only when the IME is enabled,
		/// active and set to the Japanese locale (LCID 0x411). The result and reading clause arrays
		/// must also be non-empty and equally long, because clause i of one is paired with clause i
		/// of the other. Each clause becomes a word whose input and output are the result
		/// substring, with a reading converted using KanaMode.Hiragana. Returns null in every other
		/// case.
		/// </summary>
		public static SentenceDescriptor GetImeCurrentSentenceDescriptor(
			GrapeCity.Framework.Input.Ime ime)
		{
			if (ime != null && ime.Enable && ime.IsActive && ime.Language.Culture.LCID == 0x411)
			{
				int resultClausesCount = ime.CompositionWindow.ResultClauses.Length;
				int resultReadingClausesCount = ime.CompositionWindow.ResultReadingClauses.Length;

				if (resultClausesCount > 0 && resultClausesCount == resultReadingClausesCount)
				{
					string result = ime.CompositionWindow.ResultString;
					string resultReading = ime.CompositionWindow.ResultReadingString;

					SentenceDescriptor sentenceDescriptor = new SentenceDescriptor();
					sentenceDescriptor.InputString = result;
					sentenceDescriptor.OutputString = result;
					sentenceDescriptor.ReadingString = resultReading;
					// these words are available only when IME is active
					for (int i = 0; i < resultClausesCount; i++)
					{
						Framework.Input.Ime.ImeCompositionClause resultClause = ime.CompositionWindow.ResultClauses[i];
						string inputString = result.Substring(resultClause.Start, resultClause.Length);

						Framework.Input.Ime.ImeCompositionClause resultReadingClause = ime.CompositionWindow.ResultReadingClauses[i];
						string readingString = resultReading.Substring(resultReadingClause.Start, resultReadingClause.Length);
						readingString = ConvertString(readingString, KanaMode.Hiragana);

						WordDescriptor word = new WordDescriptor();
						word.InputString = inputString;
						word.OutputString = inputString;
						word.ReadingString = readingString;

						sentenceDescriptor.Words.Add(word);
					}

					return sentenceDescriptor;
				}
			}

			return null;
		}

		/// <summary>
		/// Re-splits each IME word with the reading-matching overload, so the word's known reading
		/// is spread over its sub-words. When that lookup returns null, the word is kept whole.
		/// Every segment produced here is flagged FromIme, and the argument must not be null.
		/// </summary>
		public static FuriganaSegments GetImePreferredFuriganaSegments(SentenceDescriptor imeSentenceDescriptor)
		{
			FuriganaSegments preferredFuriganaSegments = new FuriganaSegments();

			foreach (WordDescriptor word in imeSentenceDescriptor.Words)
			{
				FuriganaSegments innerPreferredFuriganaSegments = FuriganaHelper.GetPreferredFuriganaSegments(word.OutputString, word.ReadingString);
				// there are preferred furigana, add separately
				if (innerPreferredFuriganaSegments != null)
				{
					foreach (FuriganaSegment segment in innerPreferredFuriganaSegments)
						preferredFuriganaSegments.Add(new FuriganaSegment(segment.Text, segment.PreferredFurigana, true));
				}
				else
				{
					preferredFuriganaSegments.Add(new FuriganaSegment(
						word.InputString, (word.OutputString == word.ReadingString) ? string.Empty : word.ReadingString, true));
				}
			}

			return preferredFuriganaSegments;
		}

		/// <summary>
		/// Returns null or empty input unchanged. Spaces bypass the filter: None turns either space
		/// into the single-byte one, while Katakana and Hiragana turn it into the double-byte one.
		/// Every other character goes through KataFilter.Check with the format chosen for the mode,
		/// and a null or empty result appends nothing.
		/// </summary>
		public static string ConvertString(string text, KanaMode kanaMode)
		{
			if (string.IsNullOrEmpty(text))
				return text;

			//変換フィルタ
			var filter = new KataFilter();
			if (kanaMode == KanaMode.Katakana)
				filter.Format = "^KH" + DBCS_J.ToString();     //半角カナ／全角カナ
			else if (kanaMode == KanaMode.Hiragana)
				filter.Format = "^KH" + DBCS_K.ToString();     //半角カナ／全角かな
			else if (kanaMode == KanaMode.None)
				filter.Format = "^" + DBCS_J.ToString() + DBCS_K.ToString();    //半角カナ／全角（かなカナ）

			StringBuilder convertedString = new StringBuilder();

			for (int i = 0; i < text.Length; i++)
			{
				if (IsSpace(text[i]))
				{
					switch (kanaMode)
					{
						case KanaMode.None:
							convertedString.Append(SBCS_SPACE);
							break;

						case KanaMode.Katakana:
						case KanaMode.Hiragana:
							convertedString.Append(DBCS_SPACE);
							break;

						default:
							convertedString.Append(text[i]);
							break;
					}

					continue;
				}

				int length;
				string str = filter.Check(text, ref i, out length);

				if (!string.IsNullOrEmpty(str))
					convertedString.Append(str);

				// Check takes i by reference, and this decrement cancels the loop's own increment
				// so the next pass starts at the index Check left in i.
				i--;
			}

			return convertedString.ToString();
		}

		public static bool IsSpace(char ch)
		{
			return ch == SBCS_SPACE || ch == DBCS_SPACE;
		}
	}

	#region HELPER CLASS

	/// <summary>
	/// Holds one piece of text with an optional reading. A null or empty text throws
	/// ArgumentNullException. Furigana returns the reading when present and otherwise the text
	/// itself.
	/// </summary>
	internal class FuriganaSegment
	{
		private string _text;
		private string _preferredFurigana;
		private bool _fromIme;

		public FuriganaSegment(string text, string preferredFurigana)
			: this(text, preferredFurigana, false)
		{
		}

		public FuriganaSegment(string text, string preferredFurigana, bool fromIme)
		{
			if (string.IsNullOrEmpty(text))
				throw new ArgumentNullException("text");

			_text = text;
			_preferredFurigana = preferredFurigana;
			_fromIme = fromIme;
		}

		public string Text
		{
			get { return _text; }
		}

		public string PreferredFurigana
		{
			get { return _preferredFurigana; }
		}

		public string Furigana
		{
			get
			{
				if (!string.IsNullOrEmpty(this.PreferredFurigana))
					return this.PreferredFurigana;

				return this.Text;
			}
		}

		public bool FromIme
		{
			get { return _fromIme; }
		}
	}

	/// <summary>
	/// Joins the pieces in list order. For segments ("漢字","かんじ") and ("です",""), Text is "漢字です" and
	/// Furigana is "かんじです", because the second segment falls back to its own text.
	/// </summary>
	internal class FuriganaSegments : List<FuriganaSegment>
	{
		public string Furigana
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				foreach (FuriganaSegment segment in this)
				{
					sb.Append(segment.Furigana);
				}

				return sb.ToString();
			}
		}

		public string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				foreach (FuriganaSegment segment in this)
				{
					sb.Append(segment.Text);
				}

				return sb.ToString();
			}
		}
	}

	[System.Diagnostics.DebuggerDisplay("Input={InputString}, Output={OutputString}, Reading={ReadingString}")]
	internal class SentenceDescriptor
	{
		public string InputString;
		public string OutputString;
		public string ReadingString;
		public List<WordDescriptor> Words = new List<WordDescriptor>();
	}

	[System.Diagnostics.DebuggerDisplay("Input={InputString}, Output={OutputString}, Reading={ReadingString}")]
	internal class WordDescriptor
	{
		public string InputString;
		public string OutputString;
		public string ReadingString;
	}

	#endregion HELPER CLASS

	/// <summary>
	/// Reports the long vowel mark 'ー' as one character with the filter's Include value, and leaves
	/// every other character to the base filter.
	/// </summary>
	internal class KataFilter : TextFilterEx2012
	{
		public override bool IsValid(string text, int index, out int charLength)
		{
			if (text[index] == 'ー')
			{
				charLength = 1;
				return Include;
			}

			return base.IsValid(text, index, out charLength);
		}
	}

	#region EVENT ARGS

	/// <summary>
	/// Carries a text change: the whole text before and after, the change position and replaced
	/// length, and the removed and inserted substrings.
	/// </summary>
	internal class TextSourceChangedEventArgs : EventArgs
	{
		private string _oldTextSource;
		private string _newTextSource;
		private int _changedPosition;
		private int _changedOffset;
		private string _changedOldText;
		private string _changedNewText;

		public string OldTextSource
		{
			get { return _oldTextSource; }
			set { _oldTextSource = value; }
		}

		public string NewTextSource
		{
			get { return _newTextSource; }
			set { _newTextSource = value; }
		}

		public int ChangedPosition
		{
			get { return _changedPosition; }
			set { _changedPosition = value; }
		}

		public int ChangedOffset
		{
			get { return _changedOffset; }
			set { _changedOffset = value; }
		}

		public string ChangedOldText
		{
			get { return _changedOldText; }
			set { _changedOldText = value; }
		}

		public string ChangedNewText
		{
			get { return _changedNewText; }
			set { _changedNewText = value; }
		}
	}

	#endregion
}
