namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcGradientCenter is a ValueConverter for centered radial gradients.
    /// </summary>
    public class VcGradientCenter : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a GradientCenterProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a GradientCenterProp qualifies; other gradient or blend properties need their
            // own converters.
            return ti is GradientCenterProp;
        }
    }
}
