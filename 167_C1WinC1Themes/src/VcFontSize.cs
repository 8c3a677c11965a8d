namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcFontSize is a ValueConverter that converts between a font size (float) and a string or reference.
    /// </summary>
    public class VcFontSize : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a FontSizeProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a FontSizeProp qualifies; a plain float or double property is rejected even
            // though the value is numeric.
            return ti is FontSizeProp;
        }
    }
}
