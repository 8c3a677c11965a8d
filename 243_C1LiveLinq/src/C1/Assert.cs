/*
 * Provides static check methods whose calls, through [Conditional("DEBUG")], are compiled only
 * into callers built with the DEBUG symbol. Without that symbol neither the call nor its argument
 * expressions run. Fail(string) flushes the LiveLinq trace buffer and then either breaks into an
 * attached debugger or throws AssertionException. The params overloads of IsNull, NotNull and
 * AreEqual fan out over their arrays and hand each element to a single-value overload. IsNullOrIs
 * and IsValidEnum carry no Conditional attribute, so calls to them stay in every build.
 */
namespace C1
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using SmartAssembly.Attributes;

    /// <summary>
    /// The class has no fields and keeps no state between calls; callers use its static methods
    /// directly.
    /// </summary>
    [DoNotObfuscateType]
    [DoNotPruneType]
    internal class Assert
    {
        /// <summary>
        /// Conditional("DEBUG") removes each call at compile time from any caller compiled without
        /// DEBUG, and the call's arguments are then not evaluated either. Expressions passed to
        /// these methods must therefore not have side effects that release code depends on.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsDefault<T>(T value)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NotNull<T>(T value)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NotNull<T>(T value, string message)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsNull<T>(T value)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsNull(params object[] values)
        {
            // A null array is skipped rather than reported; otherwise each element is checked in
            // turn through a single-value call.
            if (values != null)
                foreach (var value in values)
                    IsNull(value);
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NotNullOrEmpty(string value)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NotNullOrEmpty<T>(T[] array)
        {

        }
        
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NotNullOrEmpty<T>(IEnumerable<T> list)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NotNull(params object[] values)
        {
            // Unlike IsNull(params object[]), the array is not tested for null first, so passing a
            // null array makes the foreach throw NullReferenceException in DEBUG builds before any
            // element is examined.
            foreach (var value in values) NotNull(value);
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NotNull(object value, string message)
        {

        }

        /// <summary>
        /// This method has no Conditional attribute, so calls to it are kept in release builds too.
        /// </summary>
        public static void IsNullOrIs<TRequired>(object value)
        {

        }


        #region Unexpected values

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void UnexpectedEnumValue<T>(T value)
        {

        }

        #endregion

        #region Not

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Fail()
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Fail(string message)
        {
            // The flush comes first so that it happens on all three outcomes below, including the
            // debugger break, which returns control to the caller.
            LiveLinq.Trace.FlushBuffer();

            // With a debugger attached, the method breaks and then returns normally, so execution
            // continues past the failed check. Without a debugger it throws, using the
            // parameterless constructor when the message is null or empty and the message
            // constructor otherwise.
            if (Debugger.IsAttached)
                Debugger.Break();
            else if (string.IsNullOrEmpty(message))
                throw new AssertionException();
            else
                throw new AssertionException(message);
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Fail(string messageFormat, object arg1)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Fail(string messageFormat, object arg1, object arg2)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Fail(string messageFormat, object arg1, object arg2, object arg3)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Fail(string messageFormat, params object[] args)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Not(bool condition)
        {


        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Not(bool condition, string message)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Not(bool condition, string messageFormat, object arg1)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Not(bool condition, string messageFormat, object arg1, object arg2)
        {


        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Not(bool condition, string messageFormat, object[] args)
        {

        }

        #endregion

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsOneOf<T>(T item, params T[] variants)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsNoneOf<T>(T item, params T[] variants)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void NoneOf<T>(T[] values, Func<T, bool> predicate)
        {

        }

        #region That

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void That(bool condition)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void That(bool condition, string message)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void That(bool condition, string messageFormat, object arg1)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void That(bool condition, string messageFormat, object arg1, object arg2)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void That(bool condition, string messageFormat, object[] args)
        {

        }

        #endregion

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void AreEqual<T>(T expected, T actual)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void AreEqual<T>(T expected, params T[] actualValues)
        {

            // Each element is compared with the same expected value through the two-argument
            // overload, so AreEqual(5, a, b, c) makes three calls: (5, a), (5, b) and (5, c). A
            // null actualValues throws NullReferenceException on Length, and an empty one makes no
            // calls.
            for (int a = 0; a < actualValues.Length; a++)
            {
                AreEqual(expected, actualValues[a]);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void ContentsAreEqual<T>(IEnumerable<T> expected, IEnumerable<T> actual)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void AreNotEqual<T>(T expected, T actual)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsGreater<T>(T value, T than, string message) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsGreater<T>(T value, T than) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsGreaterOrEqual<T>(T value, T than, string message) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsGreaterOrEqual<T>(T value, T than) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsLess<T>(T value, T than, string message) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsLess<T>(T value, T than) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsLessOrEqual<T>(T value, T than, string message) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsLessOrEqual<T>(T value, T than) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Between<T>(T value, T min, T max) where T : IComparable<T>
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsValidIndex<T>(int index, T[] array)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsValidIndex(int index, System.Collections.IList list)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsValidIndex<T>(int index, IList<T> list)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void IsValidIndex<T>(int ordinal, IList<T> list, T expectedItem)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void Implies(bool condition, bool consequence)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void AreSame(object expected, object actual)
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void AreNotSame<T>(T value, T actual) where T : class
        {

        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void DoesNotContainNulls<T>(IEnumerable<T> seq)
        {

        }

        /// <summary>
        /// Like IsNullOrIs, this method has no Conditional attribute, so its calls survive release
        /// builds; the struct constraint limits callers to value types.
        /// </summary>
        public static void IsValidEnum<T>(T enumValue) where T : struct
        {

        }

    }

    /// <summary>
    /// The [Serializable] attribute together with the protected serialization constructor below
    /// follows the runtime's ISerializable pattern, which lets the exception be rebuilt after it is
    /// serialized, for example when crossing an AppDomain boundary.
    /// </summary>
    [Serializable]
    internal class AssertionException : InternalException
    {
        /// <summary>
        /// Fail(string) uses this constructor for a null or empty message, and Ensure.Fail() uses
        /// it as well.
        /// </summary>
        public AssertionException()
        {
        }

        public AssertionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The runtime calls this constructor during deserialization, not user code; it hands the
        /// stored state to the InternalException base so the base can restore what it saved.
        /// </summary>
        protected AssertionException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
