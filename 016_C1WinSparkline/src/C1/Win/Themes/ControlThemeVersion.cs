namespace C1.Win.Themes
{
    /// <summary>
    /// Min is the lowest theme version the control will load, and Current is the version written
    /// into designer code.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class ControlThemeVersion
    {
        /// <summary>
        /// Minimum required theme version for current control build. Themes with lower version will not be found/loaded by control.
        /// </summary>
        static public readonly string Min = "1.0 5.0.20133.12";

        /// <summary>
        /// Theme version to be saved in control designer serialization code. Should be set to version of this control theme file before release.
        /// </summary>
        static public readonly string Current = "1.1 5.0.20141.20";
    }
}
