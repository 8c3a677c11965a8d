using System;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcFloat is a ValueConverter that converts between a Single and a string or reference.
    /// </summary>
    public class VcFloat : ValueConverter
    {
        /// <summary>
        /// Overriden to return false.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // A float value can never be referenced, whatever the item, so it must always be
            // written as a literal.
            return false;
        }
    }
}
