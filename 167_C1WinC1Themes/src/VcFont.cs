namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcFont is a VC for Font types.
    /// </summary>
    public class VcFont : ValueConverter
    {
        /// <summary>
        /// Override to return true for an FontProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a whole FontProp qualifies; separate font name and size properties use their
            // own converters.
            return ti is FontProp;
        }
    }
}
