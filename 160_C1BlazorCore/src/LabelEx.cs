/*
 * Builds HTML that shows a text with search matches highlighted. GetHighLightMatches collects
 * pairs of matched query and start index according to the mode, using GetMatches and the
 * whole-word regex patterns. GetHighlightedString sorts the pairs by start index and emits
 * alternating plain and styled spans, HTML-encoding every piece. Each span gets white-space pre,
 * so runs of spaces survive rendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Blazor.Core
{
	internal static class LabelEx
	{
		public static string GetHighlightedString(string originalText, string[] highlightingStrings, C1Style highlightStyle = null,
			HighLightMode highLightMode = HighLightMode.HighLightAll, bool isMatchCase = false, bool isMatchWholeWord = false)
		{
			// Sorting by start lets the loop walk the text once from left to right, with prevEnd
			// marking how much text has already been written.
			var parts = GetHighLightMatches(originalText, highlightingStrings, highLightMode, isMatchCase, isMatchWholeWord)
				.OrderBy(m => m.Item2).ToArray();

			if (parts.Length == 0)
			{
				return WebUtility.HtmlEncode(originalText);
			}

			var builder = new StringBuilder();
			int prevEnd = 0;

			foreach (var part in parts)
			{
				int cut = 0; // cut beginning overlapping part
				if (part.Item2 > prevEnd)
				{
					builder.AddSpan(originalText.Substring(prevEnd, part.Item2 - prevEnd));
				}
				else if (part.Item2 < prevEnd)
				{
					// A match that starts before prevEnd overlaps text already emitted. For
					// example, with prevEnd 5 and "abcd" at index 3, cut is 2, so only "cd" is
					// added.
					cut = prevEnd - part.Item2;
				}

				// A match that lies wholly inside text already emitted has length not above cut;
				// it is skipped and leaves prevEnd unchanged.
				if (part.Item1.Length > cut)
				{
					builder.AddSpan(originalText.Substring(part.Item2 + cut, part.Item1.Length - cut), highlightStyle);
					prevEnd = part.Item2 + part.Item1.Length;
				}
			}

			if (prevEnd < originalText.Length)
			{
				builder.AddSpan(originalText.Substring(prevEnd));
			}

			return builder.ToString();
		}

		private static void AddSpan(this StringBuilder builder, string text, C1Style highlightStyle = null)
		{
			var spanStyle = new C1Style(highlightStyle);
			// To keep space characters
			spanStyle.WhiteSpace = C1StyleWhiteSpace.Pre;
			builder.Append($"<span style=\"{spanStyle}\">{WebUtility.HtmlEncode(text)}</span>");
		}

		private static IEnumerable<Tuple<string, int>> GetHighLightMatches(string originalText, string[] queryParts,
			HighLightMode highLightMode, bool isMatchCase = false, bool isMatchWholeWord = false)
		{
			var result = new List<Tuple<string, int>>();
			var comparisonRule = isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

			foreach (var queryPart in queryParts)
			{
				switch (highLightMode)
				{
					case HighLightMode.HighLightAll:
						// Each query part is scanned separately, so matches of different parts may
						// overlap; the cut logic in GetHighlightedString resolves that.
						result.AddRange(GetMatches(originalText, new string[] { queryPart }, isMatchCase, isMatchWholeWord));
						break;
					case HighLightMode.HighLightFirst:
					case HighLightMode.HighLightLast:
						if (isMatchWholeWord)
						{
							// The First and Last patterns are anchored, so in whole-word mode the
							// text must begin or end with the word, rather than the first or last
							// occurrence being found.
							var reg = new Regex(GetPatternFromHighLightMode(highLightMode, queryPart), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
							if (reg.IsMatch(originalText))
							{
								foreach (Match match in reg.Matches(originalText))
								{
									result.Add(new Tuple<string, int>(queryPart, match.Index));
								}
							}
						}
						else
						{
							if (highLightMode == HighLightMode.HighLightFirst)
							{
								int index = originalText.IndexOf(queryPart, 0, comparisonRule);
								if (index != -1)
								{
									result.Add(new Tuple<string, int>(queryPart, index));
								}
							}
							else if (highLightMode == HighLightMode.HighLightLast)
							{
								// Starting at the text length, LastIndexOf searches backwards over
								// the whole text and returns the start of the last occurrence.
								int index = originalText.LastIndexOf(queryPart, originalText.Length, comparisonRule);
								if (index != -1)
								{
									result.Add(new Tuple<string, int>(queryPart, index));
								}
							}
						}
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Without whole-word matching, each pass finds the earliest occurrence of any part at or
		/// after previousIndex and then resumes after it, so yielded matches never overlap. With
		/// whole-word matching, firstIndex stays -1, so a single pass yields every regex match of
		/// every part and the loop ends.
		/// </summary>
		private static IEnumerable<Tuple<string, int>> GetMatches(string originalText, string[] queryParts, bool isMatchCase = false, bool isMatchWholeWord = false)
		{
			int previousIndex = 0;

			while (true)
			{
				int firstIndex = -1;
				string firstQueryPart = "";

				foreach (var queryPart in queryParts)
				{
					// Blank parts are skipped; an empty part would match at previousIndex with
					// length zero and never advance the scan.
					if (!string.IsNullOrWhiteSpace(queryPart))
					{
						if (isMatchWholeWord)
						{
							var reg = new Regex(GetPatternFromHighLightMode(HighLightMode.HighLightAll, queryPart), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
							if (reg.IsMatch(originalText))
							{
								var matches = reg.Matches(originalText);
								foreach (Match matche in matches)
								{
									yield return new Tuple<string, int>(queryPart, matche.Index);
								}
							}
						}
						else
						{
							int index = originalText.IndexOf(queryPart, previousIndex, isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
							if (index >= 0)
							{
								if (firstIndex == -1 || index < firstIndex)
								{
									firstIndex = index;
									firstQueryPart = queryPart;
								}
							}
						}
					}
				}

				if (firstIndex < 0)
				{
					break;
				}
				yield return new Tuple<string, int>(firstQueryPart, firstIndex);
				// For example, scanning "aaaa" for "aa" yields 0, then resumes at 2 and yields 2,
				// then finds nothing from 4.
				previousIndex = firstIndex + firstQueryPart.Length;
			}
		}

		private static string GetPatternFromHighLightMode(HighLightMode mode, string query)
		{
			string pattern = string.Empty;
			switch (mode)
			{
				case HighLightMode.HighLightAll:
					// Regex.Escape makes the query literal, and the \b anchors require a word
					// boundary on both sides.
					pattern = string.Format(@"\b{0}\b", Regex.Escape(query));
					break;
				case HighLightMode.HighLightFirst:
					pattern = string.Format(@"^(\b{0}\b)", Regex.Escape(query));
					break;
				case HighLightMode.HighLightLast:
					// One extra character is allowed before the end, so "the end." still matches
					// the query "end"; match.Index is still the start of the query.
					pattern = string.Format(@"(\b{0}(\b|.))$", Regex.Escape(query));
					break;
			}
			return pattern;
		}
	}
}
