// The theme formats the split container reads, declared where C1ThemeController of the C1.Win.C1Themes edition looks them
// up by name in the control's assembly (src/Themes/ControlThemeVersion.cs declares the C1.Win.Themes edition's): without
// it the control is taken as reading only the first format, and theming it (the theme designer's main form) shows a
// version warning.
namespace C1.Win.C1Themes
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
        public static readonly string Min = "1.0 4.5.20133.12";
        /// <summary>
        /// The current version of the control themes.
        /// </summary>
        public static readonly string Current = "1.1 4.5.20141.20";
    }
}
