// Written for the build: the exceptions the files throw through Error.* (no part holds the class).
using System;

namespace C1.LiveLinq
{
    internal static class Error
    {
        /// <summary>
        /// The exception for an operation the object does not carry out: NotSupportedException when it says so
        /// (supported is false), an internal fault when it claims the operation and still lacks it.
        /// </summary>
        public static Exception NoImplementation(bool supported)
        {
            return supported
                ? (Exception)new InternalException("The operation is reported as supported but is not implemented.")
                : new NotSupportedException();
        }

        /// <summary>The exception for an enum value a switch does not handle.</summary>
        public static Exception UnexpectedEnumValue(object value)
        {
            return new InternalException("Unexpected value " + value + (value == null ? "" : " of " + value.GetType().Name) + ".");
        }
    }
}
