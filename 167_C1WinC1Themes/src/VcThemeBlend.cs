namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcThemeBlend is a ValueConverter that converts between a ThemeBlend and a string or reference.
    /// </summary>
    public class VcThemeBlend : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a BlendProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a BlendProp qualifies; a ColorBlendProp is a separate kind and is handled by
            // VcThemeColorBlend.
            return ti is BlendProp;
        }
    }
}
