using System;

namespace C1.Win.FlexGrid.Util
{
    /// <summary>
    /// Enums util class. Handles enums flags.
    /// </summary>
    internal static class EnumUtil
    {
        /// <summary>
        /// Check if an enum flag is set in a variable.
        /// Only for flags!
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="value">The flag to check within the variable.</param>
        /// <returns>True if the flag is set in the variable.</returns>
        internal static bool HasFlag(Enum variable, Enum value)
        {
            // check if from the same type.
            if (variable.GetType() != value.GetType())
            {
                throw new ArgumentException("The checked flag is not from the same type as the checked variable.");
            }

            // Both values are widened to ulong, so any flag enum width works. A zero flag always
            // returns true. For example, variable 6 with flag 4 returns true.
            ulong num = Convert.ToUInt64(value);
            ulong num2 = Convert.ToUInt64(variable);
            return ((num2 & num) == num);
        }
    }
}
