namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Specifies how to align background image.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_AlignImageEnum
    {
        /// <summary>
        /// Do not draw background image.
        /// </summary>
        Hide = 0,

        /// <summary>
        /// Align the image to the left border.
        /// </summary>
        Left = 1,

        /// <summary>
        /// Align the image to the right border.
        /// </summary>
        Right = 2,

        /// <summary>
        /// Align the image to the top border.
        /// </summary>
        Top = 3,

        /// <summary>
        /// Align the image to the bottom border.
        /// </summary>
        Bottom = 4,

        /// <summary>
        /// Align the image to the center.
        /// </summary>
        Center = 5,

        /// <summary>
        /// Scale the image to fit area.
        /// </summary>
        Scale = 6,

        /// <summary>
        /// Stretch the image to fill area.
        /// </summary>
        Stretch = 7,

        /// <summary>
        /// Fill specified area with the image.
        /// </summary>
        Tile = 8
    } ;
}
