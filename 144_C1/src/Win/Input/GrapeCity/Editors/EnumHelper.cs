/*
 * Provides small helpers for enum and flag checks. GetBitCount counts set bits by clearing the
 * lowest one each pass; for 1011 in binary it takes three passes (1011, 1010, 1000, 0) and returns
 * 3. IsEnumValid tests an integer against an inclusive range. ValidateEnum reports whether a
 * non-null value is a defined member of the given enum type.
 */
using System;

namespace C1.Win.Input.GrapeCity.Editors
{
    internal static class EnumHelper
    {
        public static int GetBitCount(uint x)
        {
            int count = 0;

            while (x > 0)
            {
                x &= (x - 1);
                count++;
            }

            return count;
        }

        public static bool IsEnumValid(Enum enumValue, int value, 
                                        int minValue, int maxValue)
        {
            return value >= minValue && value <= maxValue;
        }

        public static bool ValidateEnum(Type enumType, object value)
        {
            if (value == null)
                return false;

            return Enum.IsDefined(enumType, value);
        }
    }
}
