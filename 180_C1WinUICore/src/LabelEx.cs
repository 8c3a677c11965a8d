/*
 * Wraps TextBlock property setters and adds search highlighting. Highlight reads the label's text
 * and gets (query, start index) pairs from GetHighLightMatches, which, for each query part, either
 * calls GetMatches (highlight all) or finds one first or last occurrence. Highlight sorts the
 * pairs by start and splits the text into plain spans and highlighted spans carrying the given
 * brush and font. It hands the resulting FormattedString to SetFormattedText, which replaces the
 * label's inlines. The case and whole-word options choose between an ordinal comparison and a
 * regex built by GetPatternFromHighLightMode.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text.RegularExpressions;

namespace C1.WinUI.Core
{
    internal static class LabelEx
    {
        public static string GetText(this TextBlock label) => label.Text;

        public static void SetText(this TextBlock label, string text) => label.Text = text;

        public static void SetLineBreakMode(this TextBlock label, LineBreakModeEx lineBreakMode)
        {
            // WordWrap wraps at whole words without trimming, TailTruncation keeps one line ending
            // in a word ellipsis, and any other mode neither wraps nor trims.
            label.TextWrapping = lineBreakMode == LineBreakModeEx.WordWrap ? TextWrapping.WrapWholeWords : TextWrapping.NoWrap;
            label.TextTrimming = lineBreakMode == LineBreakModeEx.TailTruncation ? TextTrimming.WordEllipsis : TextTrimming.None;
        }

        public static void SetForeground(this TextBlock label, Brush brush)
        {
            // A null brush removes the local value, so the styled or inherited foreground applies
            // again, rather than setting the foreground to null.
            if (brush == null)
                label.ClearValue(TextBlock.ForegroundProperty);
            else
                label.Foreground = brush;
        }

        public static void SetTextAlignment(this TextBlock label, Microsoft.UI.Xaml.TextAlignment alignement)
        {
            label.TextAlignment = alignement;
        }

        public static void SetAlignments(this TextBlock label, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            label.HorizontalAlignment = horizontalAlignment;
            label.VerticalAlignment = verticalAlignment;
        }

        public static void SetMargin(this TextBlock label, Thickness thickness)
        {
            label.Margin = thickness;
        }

        public static void SetFormattedText(this TextBlock label, FormattedString formattedText)
        {
            // Existing inlines are cleared first, so new formatted text replaces earlier content
            // instead of being appended to it.
            label.Inlines.Clear();
            foreach(var inline in formattedText)
            {
                label.Inlines.Add(inline);
            }
        }

        public static void SetFont(this TextBlock label, C1Font font)
        {
            // A size that fails IsFinite, such as NaN, means no size: a local value is cleared
            // only when one was set, leaving styled or inherited sizes alone. The font family
            // follows the same rule for blank names, while weight and style are always assigned.
            if (font.FontSize.IsFinite())
            {
                label.FontSize = font.FontSize;
            }
            else if (label.ReadLocalValue(TextBlock.FontSizeProperty) != DependencyProperty.UnsetValue)
            {
                label.ClearValue(TextBlock.FontSizeProperty);
            }

            if (!string.IsNullOrWhiteSpace(font.FontFamily))
            {
                label.FontFamily = new FontFamily(font.FontFamily);
            }
            else if (label.ReadLocalValue(TextBlock.FontFamilyProperty) != DependencyProperty.UnsetValue)
            {
                label.ClearValue(TextBlock.FontFamilyProperty);
            }

            label.FontWeight = font.FontWeight;
            label.FontStyle = font.FontStyle;
        }

        public static void Highlight(this TextBlock label, string[] highlightingStrings, Brush highlightingColor,
            C1Font highlighingtFont, HighLightMode highLightMode = HighLightMode.HighLightAll,
            bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            string originalText = GetText(label);
            // Matches from different query parts may overlap, so they are sorted by start index
            // and the loop below trims the overlaps. With no match, the label keeps its text and
            // inlines untouched.
            var matches = GetHighLightMatches(originalText, highlightingStrings, highLightMode, isMatchCase, isMatchWholeWord).OrderBy(m => m.Item2).ToArray();
            if (matches.Length == 0)
            {
                return;
            }
            var formattedString = new FormattedString();
            var originStartIndex = 0;

            foreach (var match in matches)
            {
                // pos is how many leading characters of this match an earlier match already
                // highlighted. Example: in "abcdef" with ("bcd",1) then ("cde",2), the first match
                // adds "a" and highlights "bcd", moving originStartIndex to 4; the second gets pos
                // 2 and highlights only "e", moving it to 5.
                var pos = 0;

                if (match.Item2 > originStartIndex)
                {
                    formattedString.AddSpan(originalText.Substring(originStartIndex, match.Item2 - originStartIndex));
                }
                else if (match.Item2 < originStartIndex)
                {
                    pos = originStartIndex - match.Item2;
                }
                if (match.Item1.Length > pos)
                {
                    var highlightingText = originalText.Substring(match.Item2 + pos, match.Item1.Length - pos);
                    formattedString.AddSpan(highlightingText, highlightingColor, highlighingtFont);
                    originStartIndex = match.Item2 + match.Item1.Length;
                }
            }

            if (originStartIndex < originalText.Length)
            {
                formattedString.AddSpan(originalText.Substring(originStartIndex));
            }
            label.SetFormattedText(formattedString);
        }

        private static IEnumerable<Tuple<string, int>> GetHighLightMatches(string originalText, string[] queryParts, HighLightMode highLightMode, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            List<Tuple<string, int>> matches = new List<Tuple<string, int>>();

            StringComparison cmp = isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            foreach (var queryPart in queryParts)
            {
                switch (highLightMode)
                {
                    case HighLightMode.HighLightAll:
                        // Each part is passed to GetMatches alone, so matches of different parts
                        // can overlap; Highlight resolves that.
                        matches.AddRange(GetMatches(originalText, new[] { queryPart }, isMatchCase, isMatchWholeWord));
                        break;

                    case HighLightMode.HighLightFirst:
                    case HighLightMode.HighLightLast:
                        // With whole-word matching, the anchored patterns mean that First matches
                        // only when the query starts the text, and Last only when the query, plus
                        // at most one trailing character, ends it; at most one match results.
                        if (isMatchWholeWord)
                        {
                            var regexOptions = isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
                            var regex = new Regex(GetPatternFromHighLightMode(highLightMode, queryPart), regexOptions);

                            if (regex.IsMatch(originalText))
                            {
                                var foundMatches = regex.Matches(originalText);
                                foreach (var match in foundMatches)
                                {
                                    matches.Add(new Tuple<string, int>(queryPart, ((Match)match).Index));
                                }
                            }
                        }
                        else
                        {
                            // Without whole-word matching, the first or last occurrence anywhere
                            // is taken; for "abcabc" and "bc", First gives 1 and Last gives 4.
                            if (highLightMode == HighLightMode.HighLightFirst)
                            {
                                var index = originalText.IndexOf(queryPart, 0, cmp);
                                if (index != -1)
                                {
                                    matches.Add(new Tuple<string, int>(queryPart, index));
                                }
                                break;
                            }

                            if (highLightMode == HighLightMode.HighLightLast)
                            {
                                var index = originalText.LastIndexOf(queryPart, originalText.Length, cmp);
                                if (index != -1)
                                {
                                    matches.Add(new Tuple<string, int>(queryPart, index));
                                }
                                break;
                            }
                        }
                        break;
                }
            }
            return matches;
        }

        private static IEnumerable<Tuple<string, int>> GetMatches(string originalText, string[] queryParts, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            // Without whole-word matching, each pass finds the earliest occurrence of any part at
            // or after previousIndex, yields it and resumes after its end, so results ascend and
            // never overlap.
            int previousIndex = 0;

            while (true)
            {
                int firstIndex = -1;
                string firstQueryPart = "";

                foreach (var queryPart in queryParts)
                {
                    // An empty part would match at previousIndex with length zero and never
                    // advance it, so the loop would not end.
                    if (string.IsNullOrWhiteSpace(queryPart))
                    {
                        continue; // skip empty string.
                    }

                    // Whole-word matching sends every part here, so firstIndex stays -1 and the
                    // loop ends after one pass, with each regex match yielded once.
                    if (isMatchWholeWord)
                    {
                        var regexOptions = isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
                        var regex = new Regex(GetPatternFromHighLightMode(HighLightMode.HighLightAll, queryPart), regexOptions);

                        if (regex.IsMatch(originalText))
                        {
                            var matches = regex.Matches(originalText);
                            foreach (var match in matches)
                            {
                                yield return new Tuple<string, int>(queryPart, ((Match)match).Index);
                            }
                        }
                        continue;
                    }
                    var cmp = isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                    var index = originalText.IndexOf(queryPart, previousIndex, cmp);
                    if (index < 0)
                    {
                        continue; // not found
                    }

                    // Strict less-than lets the earlier part in queryParts win a tie: for "abc"
                    // with parts "ab" and "abc", both at 0, "ab" is yielded and the search resumes
                    // at 2.
                    if (firstIndex == -1 || index < firstIndex)
                    {
                        firstIndex = index;
                        firstQueryPart = queryPart;
                    }
                }

                if (firstIndex < 0)
                {
                    break;
                }
                yield return new Tuple<string, int>(firstQueryPart, firstIndex);
                previousIndex = firstIndex + firstQueryPart.Length;
            }
        }

        /// <summary>
        /// Regex.Escape makes the query literal inside word-boundary anchors. HighLightAll matches
        /// the query anywhere as a whole word, HighLightFirst only at the start of the text, and
        /// HighLightLast only at the end or one character before it.
        /// </summary>
        private static string GetPatternFromHighLightMode(HighLightMode mode, string query)
        {
            string pattern = string.Empty;
            switch (mode)
            {
                case HighLightMode.HighLightAll:
                    pattern = $"\\b{Regex.Escape(query)}\\b";
                    break;
                case HighLightMode.HighLightFirst:
                    pattern = $"^(\\b{Regex.Escape(query)}\\b)";
                    break;
                case HighLightMode.HighLightLast:
                    pattern = $"(\\b{Regex.Escape(query)}(\\b|.))$";
                    break;
            }
            return pattern;
        }

    }
}
