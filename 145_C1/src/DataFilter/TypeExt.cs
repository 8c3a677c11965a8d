/*
 * Unwraps Nullable<T> to T and returns any other type unchanged; for example, int? gives int.
 */
using System;

namespace C1.DataFilter
{
    internal static class TypeExt
    {
        public static Type GetUnderlyingOrOriginType(this Type type)
        {
            var underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
            {
                return underlyingType;
            }
            return type;
        }
    }
}
