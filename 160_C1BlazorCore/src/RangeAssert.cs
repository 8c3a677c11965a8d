/*
 * Argument guard helpers that throw ArgumentException or ArgumentNullException when a check fails
 * and return quietly otherwise. DebuggerStepThrough makes the debugger step over them. The string
 * and array emptiness overloads each pass to a version that takes a parameter name, passing null
 * when none is given.
 */
using System;
using System.Diagnostics;

namespace C1.Blazor.Core
{
    [DebuggerStepThrough]
    internal static class RangeAssert
    {
        /// <summary>
        /// Throws when the condition holds. The name passed in becomes the exception message, not
        /// its ParamName.
        /// </summary>
        public static void IsFalse(string paramName, bool condition)
        {
            if (condition)
            {
                throw new ArgumentException(paramName);
            }
        }

        public static void IsTrue(string paramName, bool condition)
        {
            if (!condition)
            {
                throw new ArgumentException(paramName);
            }
        }

        public static void NotNull(string paramName, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        public static void NotNull(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }
        }

        public static void NotEmpty(string paramName, string value)
        {
            NotEmpty(paramName, value, false);
        }

        public static void NotEmpty(string value)
        {
            NotEmpty(null, value, false);
        }

        public static void NotEmpty(string value, bool trim)
        {
            NotEmpty(null, value, trim);
        }

        /// <summary>
        /// A null string passes, and only a zero-length string throws. With trim set, the trimmed
        /// value is checked again, so "  " throws but " a " passes.
        /// </summary>
        public static void NotEmpty(string paramName, string value, bool trim)
        {
            if (value != null)
            {
                if (trim)
                {
                    NotEmpty(paramName, value.Trim(), false);
                }
                else if (value.Length == 0)
                {
                    throw new ArgumentException(paramName);
                }
            }
        }

        public static void NotEmpty<T>(T[] values)
        {
            NotEmpty<T>(null, values);
        }

        public static void NotEmpty<T>(string paramName, T[] values)
        {
            // A null array passes, and only an array of length zero throws.
            if (values != null && values.Length == 0)
            {
                throw new ArgumentException(paramName);
            }
        }
    }
}
