namespace C1.Win.C1Themes
{
    /// <summary>
    /// The version of styles to initialize. This should static declaration and must correspond to the required version of control.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class ControlThemeVersion
    {
        /// <summary>
        /// Theme version strings: Min is the oldest theme version accepted, and Current is the
        /// version new themes are written with.
        /// </summary>
        public static readonly string Min = "1.0 4.5.20133.12";
        public static readonly string Current = "1.1 4.5.20141.20";
    }
}
