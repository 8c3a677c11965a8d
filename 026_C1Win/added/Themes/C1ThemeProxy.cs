namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// The older edition's name of the theme proxy the preview's controls read their theme with: the
    /// shared proxy built once in C1.Win.Themes.Shared (176's).
    /// </summary>
    internal class C1ThemeProxy : C1.Win.Themes.Shared.C1ThemeProxy
    {
        public C1ThemeProxy(object theme)
            : base(theme)
        {
        }
    }
}
