namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcThemeColorBlend is a ValueConverter that converts between a ThemeColorBlend and a string or reference.
    /// </summary>
    public class VcThemeColorBlend : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a ColorBlendProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a ColorBlendProp qualifies; a plain BlendProp is rejected and is handled by
            // VcThemeBlend.
            return ti is ColorBlendProp;
        }
    }
}
