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

        public static T ArgNotNull<T>(T value, string name)
        {
            NotNull(value, name);
            return value;
        }

        public static void NotLess<T>(T value, T min, string name) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                throw new ArgumentOutOfRangeException(name, value, null);
        }

        public static void NotGreater<T>(T value, T max, string name) where T : IComparable<T>
        {
            if (value.CompareTo(max) > 0)
                throw new ArgumentOutOfRangeException(name, value, null);
        }

        public static void Between<T>(T value, T min, T max, string name) where T : IComparable<T>
        {
            NotLess(value, min, name);
            NotGreater(value, max, name);
        }

        public static void ThrowIf(bool condition, string name)
        {
            if (condition)
                throw new ArgumentException(null, name);
        }

        public static void NotNullOrEmpty(string value, string name)
        {
            NotNull(value, name);
            if (value.Length == 0)
                throw new ArgumentException(name);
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
        public InternalException() : base("An internal check of the library failed.") { }

        public InternalException(string message) : base(message) { }

        public InternalException(string message, Exception innerException) : base(message, innerException) { }

        protected InternalException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
