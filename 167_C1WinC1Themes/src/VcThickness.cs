namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcThickness is a ValueConverter that converts between a Thickness* and a string or reference.
    /// </summary>
    public class VcThickness : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a
        /// ThicknessProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a ThicknessProp can be referenced, and a null item or another property type
            // gives false.
            return ti is ThicknessProp;
        }
    }
}
