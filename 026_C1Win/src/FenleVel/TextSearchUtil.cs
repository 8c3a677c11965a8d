/*
 * Finds the start indexes of a substring within a range of text, searching forward or backward,
 * with optional case folding and whole-word filtering.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.FenleVel
{
    internal class TextSearchUtil
    {
        public static int[] FindTextInstances(string what, string where, int fromIdx, int length, int maxCount, bool forward, bool matchCase, bool word)
        {
            List<int> found = new List<int>();

            if (!matchCase)
            {
                what = what.ToLower();
                where = where.ToLower();
            }

            // int.MaxValue means the whole text length. Searching backward, this makes stop -1, so
            // the search runs down to index 0.
            if (length == int.MaxValue)
                length = where.Length;

            if (forward)
            {
                int stop = Math.Min(where.Length, fromIdx + length);
                int startIdx = fromIdx;

                for (int i = 0; i < maxCount; i++)
                {
                    int instance = where.IndexOf(what, startIdx, stop - startIdx);

                    if (instance < 0)
                        break;
                    else if(!word || IsWholeWord(what, where, instance))
                        found.Add(instance);
                    // Advancing past the whole match keeps hits non-overlapping. A match rejected
                    // as not a whole word still uses up one of maxCount iterations. For example,
                    // 'cat' in 'cat concat' finds 0, then 7, which is rejected because 'n'
                    // precedes it.
                    startIdx = instance + what.Length;
                }
            }
            else
            {
                // stop is exclusive. LastIndexOf's count, startIdx - stop, covers startIdx down to
                // stop+1, so a match must lie wholly inside the range.
                int stop = Math.Max(-1, fromIdx - length);
                int startIdx = fromIdx;

                for (int i = 0; i < maxCount && startIdx >= 0; i++)
                {
                    int instance = where.LastIndexOf(what, startIdx, startIdx - stop);

                    if (instance < 0)
                        break;
                    else if(!word || IsWholeWord(what, where, instance))
                        found.Add(instance);
                    // Stepping back one character from the match start lets overlapping matches be
                    // found when searching backward.
                    startIdx = instance - 1;
                }
            }

            return found.ToArray();
        }

        public static bool IsWholeWord(string word, string text, int idx)
        {
            if (idx > 0 && Char.IsLetterOrDigit(text, idx - 1))
                return false;

            // A match touching the end of the text has no following character to check, so it
            // passes.
            if (idx + word.Length < text.Length && Char.IsLetterOrDigit(text, idx + word.Length))
                return false;

            return true;
        }
    }
}
