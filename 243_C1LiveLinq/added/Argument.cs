// Written for the build: argument checks the files call as Argument.* (no part holds the class).
using System;
using System.Collections.Generic;

namespace C1
{
    internal static class Argument
    {
        public static void NotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        public static void NotNullOrEmpty<T>(ICollection<T> value, string name)
        {
            NotNull(value, name);
            if (value.Count == 0)
                throw new ArgumentException(name);
        }
    }

    /// <summary>
    /// Thrown when the library's own invariants are broken.
    /// </summary>
    [Serializable]
    internal class InternalException : Exception
    {
        public InternalException(string message) : base(message) { }
    }
}
