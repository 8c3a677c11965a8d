/*
 * Trims whitespace from the start, the end, both or neither, as the two flags choose. Null text,
 * or both flags false, returns the text unchanged.
 */
namespace C1.Win.Input
{
    internal static class StringEx
    {
        internal static string TrimSpaces(this string text, bool trimStart, bool trimEnd)
        {
            if (text != null)
            {
                if (trimEnd)
                {
                    return trimStart ? text.Trim() : text.TrimEnd();
                }
                else if (trimStart)
                {
                    return text.TrimStart();
                }
            }
            return text;
        }
    }
}
