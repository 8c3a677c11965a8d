/*
 * Measures and trims strings by a byte budget in which a full-width character counts as two bytes
 * and any other character as one, with width and kana tests handed to CharHelper. GetByteLength
 * sums these counts over an index range clamped to the string, and the one-argument overload
 * covers the whole string. Substring keeps the longest prefix that fits a byte limit.
 */
using System.Collections.Generic;

namespace C1.Win.Input
{
    static internal class JpnHelper
    {
        internal static bool IsSurrogate(char c)
        {
            // The range covers both high and low UTF-16 surrogate code units.
            return ((0xD800 <= c) && (c <= 0xDFFF));
        }
		
        internal static bool IsDBCS(char c)
        {
            return CharHelper.IsFullWidth(c);
        }
		
        internal static bool IsSBCS(char c)
        {
            return !CharHelper.IsFullWidth(c);
        }
		
        internal static bool IsKatakana(char c)
        {
            return CharHelper.IsKatakana(c);
        }
		
        internal static bool IsHiragana(char c)
        {
            return CharHelper.IsHiragana(c);
        }
		
        /// <summary>Returns JIS bytes length of string.</summary>
        /// <param name="str">String.</param>
        /// <param name="start">Start index.</param>
        /// <param name="length">String length.</param>
        public static int GetByteLength(string str, int start, int length)
        {
            if(str == null || str == string.Empty)
                return 0;
            int end = start + length;
            // A negative length counts backward so the range ends at start inclusive, e.g. start 5
            // and length -3 give indices 3 to 5, while a positive length gives start to
            // start+length-1.
            if (length < 0)
            {
                end++;
                int tmp = start;
                start = end;
                end = tmp;
            }
            else
            {
                end--;
            }
            // A range lying wholly outside the string gives 0, and one that only partly overlaps
            // is clamped below.
            if(start >= str.Length || end < 0)
                return 0;
			
            if(start < 0)
                start = 0;
			
            if(end >= str.Length)
                end = str.Length - 1;
			
            // Each character counts one byte, and the loop adds one more for each full-width
            // character.
            int byteLen = end - start + 1;
            for(int i=start; i<=end; i++)
            {
                if(CharHelper.IsFullWidth(str[i]))
                    byteLen++;
            }
            return byteLen;
        }

		
        /// <summary>Extracts a substring from of a string as string and length.</summary>
        /// <param name="str">String.</param>
        /// <param name="lengthInBytes">Maximum substring length in bytes.</param>
        public static string Substring(string str, int lengthInBytes)
        {
            if(str == null || str == string.Empty)
                return string.Empty;
            if(lengthInBytes <= 0)
                return string.Empty;
			
            List<char> chars = new List<char>();
            foreach(char c in str)
            {
                if(CharHelper.IsFullWidth(c))
                    lengthInBytes -= 2;
                else
                    lengthInBytes--;
                // Stops before the character that overshoots the budget, so a budget of 3 over
                // half-width, full-width and half-width characters keeps the first two.
                if(lengthInBytes < 0)
                    break;
                chars.Add(c);
            }
            return new string(chars.ToArray());
        }
		
        /// <summary>Returns JIS bytes length of string.</summary>
        /// <param name="str">String.</param>
        public static int GetByteLength(string str)
        {
            if(str == null)
                return 0;
            return GetByteLength(str, 0, str.Length);
        }
    }
}
