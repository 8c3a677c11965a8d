/*
 * Returns true for a null reference or a DBNull value.
 */
using System;

namespace C1.Win.Input.Pickers
{
    internal static class Util
    {
        internal static bool IsObjectDbNull(object obj)
        {
            return (obj == null) || (obj is DBNull);
        }
    }
}
