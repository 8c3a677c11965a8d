using System;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcDouble is a ValueConverter that converts between a Double and a string or reference.
    /// </summary>
    public class VcDouble : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a Double property.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a DoubleProp can be referenced; an "is" test also gives false for a null item
            // and for any other property type.
            return ti is DoubleProp;
        }
    }
}
