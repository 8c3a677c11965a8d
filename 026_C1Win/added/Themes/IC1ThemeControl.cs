namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// The older edition's name of the theme interface the preview's controls implement: the shared
    /// interface (C1.Win.Themes.Shared, built once), under which theme controllers find the controls.
    /// </summary>
    internal interface IC1ThemeControl : C1.Win.Themes.Shared.IC1ThemeControl
    {
    }
}
