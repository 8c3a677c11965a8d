using System;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcEnum is a ValueConverter that converts between an enumeration and a string or reference.
    /// </summary>
    public class VcEnum<T> : ValueConverter where T : struct
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents an Enumeration type.
        /// If you need a CanReference for a specific T, you can derive from VcEnum and override
        /// CanReference.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // The match is exact on T, so an EnumProp of a different enumeration type is rejected,
            // and a null item gives false.
            return ti is EnumProp<T>;
        }

        /// <summary>
        /// Overriden to return the enumeration type T.
        /// </summary>
        /// <returns></returns>
        override public Type GetEnumType()
        {
            // T itself, so a class deriving from VcEnum for a fixed enumeration gives it too.
            return typeof(T);
        }
    }
}
