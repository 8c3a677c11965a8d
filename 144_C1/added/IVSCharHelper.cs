// The ideographic variation sequence (IVS) tests TextFilterForUnicode6_0 calls; the other half of
// src/.../Filters/IVSCharHelper.cs (its selector range). No part holds the IVD table, so no base
// character gets a default selector.
namespace C1.Win.Input.GrapeCity.Text.Filters
{
    internal static partial class IVSCharHelper
    {
        private static bool IsSelectorAt(string text, int index)
        {
            if (index + 1 >= text.Length || !char.IsSurrogatePair(text[index], text[index + 1]))
                return false;
            int cp = char.ConvertToUtf32(text[index], text[index + 1]);
            return cp >= IVS_DECORATION_MIN && cp <= IVS_DECORATION_MAX;
        }

        /// <summary>Whether the text at index is part of a variation sequence: a selector (2 chars) or a base character followed by one (1 char).</summary>
        public static bool IsIVSElement(string text, int index, out int charLength)
        {
            charLength = 1;
            if (IsSelectorAt(text, index))
            {
                charLength = 2;
                return true;
            }
            return !char.IsSurrogate(text[index]) && IsSelectorAt(text, index + 1);
        }

        /// <summary>A character outside a variation sequence, unchanged.</summary>
        public static string ConvertFromNormalChar(string text, int index, ref int convertedCharacterNumber)
        {
            convertedCharacterNumber = index + 1 < text.Length && char.IsSurrogatePair(text[index], text[index + 1]) ? 2 : 1;
            return text.Substring(index, convertedCharacterNumber);
        }
    }
}
