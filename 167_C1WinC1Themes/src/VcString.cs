namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcString is a ValueConverter that converts between a string and a string or reference.
    /// </summary>
    public class VcString : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a StringProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a StringProp qualifies, so font names and other text-like properties are not
            // accepted here.
            return ti is StringProp;
        }
    }
}
