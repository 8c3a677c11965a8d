namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Specifies a border style for color range marker.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    enum C1GaugeBorderStyle
    {
        /// <summary>No border.</summary>
        None,

        /// <summary>Solid border.</summary>
        Solid,

        /// <summary>Dashed border.</summary>
        Dash,

        /// <summary>Dotted border.</summary>
        Dot,

        /// <summary>Dotted and dashed border.</summary>
        DashDot,

        /// <summary>Border consists of sequence of dash, dot, dot.</summary>
        DashDotDot
    }
}
