// The theme formats the ribbon reads, declared also where C1ThemeController of the C1.Win.Themes edition (063) looks them
// up by name in the control's assembly (202's src/C1Themes/ControlThemeVersion.cs, built here, declares the
// C1.Win.C1Themes edition's): without it the ribbon is taken as reading only the first format, and theming it (074's
// main form) shows a version warning.
namespace C1.Win.Themes
{
    /// <summary>
    /// Theme versions supported by the controls.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ControlThemeVersion
    {
        /// <summary>
        /// The first version supported by the controls.
        /// </summary>
        public static readonly string Min = "1.1.1 5.0.20141.30";
        /// <summary>
        /// The current version of the control themes.
        /// </summary>
        public static readonly string Current = "1.1.1 5.0.20141.30";
    }
}
