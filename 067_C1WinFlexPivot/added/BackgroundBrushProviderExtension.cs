using C1.Framework;

namespace C1.Win.Themes
{
    /// <summary>
    /// Copies a themed background brush into a style's brush provider.
    /// </summary>
    internal static class BackgroundBrushProviderExtension
    {
        /// <summary>
        /// Copies the colours and image of <paramref name="source"/> into <paramref name="target"/>.
        /// </summary>
        public static void Copy(BackgroundBrushProvider target, BackgroundBrushProvider source)
        {
            if (target != null)
                target.Copy(source);
        }
    }
}
