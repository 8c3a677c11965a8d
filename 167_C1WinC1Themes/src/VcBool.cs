namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcBool is a ValueConverter that converts between a bool and a string or reference.
    /// </summary>
    public class VcBool : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a bool type.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a BoolProp can be referenced; a null item or any other property type gives
            // false.
            return ti is BoolProp;
        }
    }
}
