namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Defines enumeration gradient style elements here.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_GradientStyleEnum
    {
        /// <summary>
        /// It specifies that you want to use none gradient.
        /// </summary>
        None = 0,

        /// <summary>
        /// It specifies that you want to use horizontal gradient.
        /// </summary>
        Horizontal = 1,

        /// <summary>
        /// It specifies that you want to use horizontal centered gradient.
        /// </summary>
        HorizontalCenter = 2,

        /// <summary>
        /// It specifies that you want to use vertical gradient.
        /// </summary>
        Vertical = 3,

        /// <summary>
        /// It specifies that you want to use vertical centered gradient.
        /// </summary>
        VerticalCenter = 4,

        /// <summary>
        /// It specifies that you want to use diagonal gradient.
        /// </summary>
        Diagonal = 5,

        /// <summary>
        /// It specifies that you want to use diagonal centered gradient.
        /// </summary>
        DiagonalCenter = 6,

        /// <summary>
        /// It specifies that you want to use diagonal back gradient.
        /// </summary>
        DiagonalBack = 7,

        /// <summary>
        /// It specifies that you want to use diagonal back centered gradient.
        /// </summary>
        DiagonalBackCenter = 8,

        /// <summary>
        /// It specifies that you want to use radial gradient.
        /// </summary>
        Radial = 9,

        /// <summary>
        /// It specifies that you want to use radial centered gradient.
        /// </summary>
        FromCenter = 10
    } ;
}
