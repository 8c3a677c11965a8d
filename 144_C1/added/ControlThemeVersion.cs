// The theme formats the controls of the input library (C1.Win.Input) read, declared where both editions of the theme library
// look them up by name in the control's assembly (C1.Win.C1Themes for C1ThemeController, C1.Win.Themes for the other
// edition): without them a control is taken as reading only the first format, and theming it shows a version warning.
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
        public static readonly string Min = "1.0 5.0.20133.12";
        /// <summary>
        /// The current version of the control themes.
        /// </summary>
        public static readonly string Current = "1.1 5.0.20141.20";
    }
}
