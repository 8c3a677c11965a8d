/*
 * Positions for a foreground picture relative to the control or its text, plus modes that show
 * only the picture or only the text.
 */
namespace C1.Win.C1Themes.Shared
{
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ForegroundPicturePosition
    {
        /// <summary>
        /// Near is zero, so an unset field of this type holds it.
        /// </summary>
        Near,
        Far,
        LeftOfText,
        RightOfText,
        TopOfText,
        BottomOfText,
        PictureOnly,
        TextOnly
    }
}
