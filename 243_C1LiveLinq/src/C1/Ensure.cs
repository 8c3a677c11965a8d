/*
 * Performs runtime checks that, unlike the Conditional members of Assert, stay in release builds;
 * a failed check throws AssertionException. Most checks reduce to That(condition) or
 * Not(condition), which call a Fail overload only when the condition is false or true
 * respectively. The formatted Fail overloads turn a template and its arguments into text with
 * InvariantFormat and pass it to Fail(string), and both Fail() and Fail(string) flush the LiveLinq
 * trace buffer before throwing. The comparison helpers build on one another: the overloads without
 * a message create text such as "3<=5" and delegate, Between uses IsLessOrEqual and
 * IsGreaterOrEqual, and IsValidIndex uses Between.
 */
namespace C1
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Collections.Generic;
    using SmartAssembly.Attributes;

    [DoNotObfuscate]
    internal class Ensure
    {
        [DebuggerStepThrough]
        public static void NotNull<T>(T value)
        {
            // For a non-nullable value type T, value == null is always false, so this check always
            // passes; for Nullable<T> it fails only when the value is absent.
            Not(value == null);
        }

        [DebuggerStepThrough]
        public static void IsNull<T>(T value)
        {
            That(value == null);
        }

        [DebuggerStepThrough]
        public static void IsNull(params object[] values)
        {
            // A null array passes silently; only the elements of a non-null array are checked.
            if (values != null)
                foreach (var value in values)
                    IsNull(value);
        }

        [DebuggerStepThrough]
        public static void NotNullOrEmpty(string value)
        {
            Not(string.IsNullOrEmpty(value));
        }

        [DebuggerStepThrough]
        public static void NotNullOrEmpty(Array value)
        {
            // Checking for null first turns a null array into an AssertionException instead of a
            // NullReferenceException from Length; an empty array then fails on the length test.
            NotNull(value);
            That(value.Length > 0);
        }

        [DebuggerStepThrough]
        public static void NotNull(params object[] values)
        {
            // The array itself is tested before the loop, so a null array fails with
            // AssertionException instead of letting the foreach throw. Each element must then be
            // non-null, and an empty array passes.
            That(values != null);
            foreach (var value in values) That(value != null);
        }

        [DebuggerStepThrough]
        public static void NotNull(object value, string message)
        {
            That(value != null, message);
        }


        #region Not

        [DebuggerStepThrough]
        public static void Fail()
        {
            // Fail() and Fail(string) are the two points where every failure in this class ends,
            // so flushing here, before the throw ends the method, covers all checks.
            LiveLinq.Trace.FlushBuffer();
            throw new AssertionException();
        }

        [DebuggerStepThrough]
        public static void Fail(string message)
        {
            LiveLinq.Trace.FlushBuffer();
            throw new AssertionException(message);
        }

        [DebuggerStepThrough]
        public static void Fail(string messageFormat, object arg1)
        {
            // Formatting happens only on this failure path, so callers of That and Not that pass a
            // template pay for InvariantFormat only when a check actually fails.
            Fail(messageFormat.InvariantFormat(arg1));
        }

        [DebuggerStepThrough]
        public static void Fail(string messageFormat, object arg1, object arg2)
        {
            Fail(messageFormat.InvariantFormat(arg1, arg2));
        }

        [DebuggerStepThrough]
        public static void Fail(string messageFormat, object arg1, object arg2, object arg3)
        {
            Fail(messageFormat.InvariantFormat(arg1, arg2, arg3));
        }

        [DebuggerStepThrough]
        public static void Fail(string messageFormat, params object[] args)
        {
            Fail(messageFormat.InvariantFormat(args));
        }

        [DebuggerStepThrough]
        public static void Not(bool condition)
        {
            // Not is the mirror of That: it fails when the condition is true.
            if (condition)
                Fail();
        }

        [DebuggerStepThrough]
        public static void Not(bool condition, string message)
        {
            if (condition)
                Fail(message);
        }

        [DebuggerStepThrough]
        public static void Not(bool condition, string messageFormat, object arg1)
        {
            if (condition)
                Fail(messageFormat, arg1);
        }

        [DebuggerStepThrough]
        public static void Not(bool condition, string messageFormat, object arg1, object arg2)
        {
            if (condition)
                Fail(messageFormat, arg1, arg2);
        }

        [DebuggerStepThrough]
        public static void Not(bool condition, string messageFormat, object[] args)
        {
            // The args array is passed as the params array itself rather than wrapped in another
            // array, so each element fills its own placeholder; That(bool, string, object[])
            // relies on the same behaviour.
            if (condition)
                Fail(messageFormat, args);
        }

        #endregion

        [DebuggerStepThrough]
        public static void IsOneOf<T>(T item, params T[] variants)
        {
            // NotNull(variants) turns a null list into an AssertionException before Any runs. An
            // empty list then fails, because Any over nothing is false. IsOneOf(2, 1, 2, 3) passes
            // and IsOneOf(4, 1, 2, 3) fails. EqualityComparer<T>.Default means IEquatable<T> or
            // Equals overrides decide equality.
            NotNull(variants);
            That(variants.Any(v => EqualityComparer<T>.Default.Equals(item, v)));
        }

        [DebuggerStepThrough]
        public static void IsNoneOf<T>(T item, params T[] variants)
        {
            NotNull(variants);
            // All over an empty array is true, so IsNoneOf with no variants always passes.
            // IsNoneOf(4, 1, 2, 3) passes and IsNoneOf(2, 1, 2, 3) fails.
            That(variants.All(v => !EqualityComparer<T>.Default.Equals(item, v)));
        }

        #region That

        [DebuggerStepThrough]
        public static void That(bool condition)
        {
            if (!condition)
                Fail();
        }

        [DebuggerStepThrough]
        public static void That(bool condition, string message)
        {
            if (!condition)
                Fail(message);
        }

        [DebuggerStepThrough]
        public static void That(bool condition, string messageFormat, object arg1)
        {
            if (!condition)
                Fail(messageFormat, arg1);
        }

        [DebuggerStepThrough]
        public static void That(bool condition, string messageFormat, object arg1, object arg2)
        {
            if (!condition)
                Fail(messageFormat, arg1, arg2);
        }

        [DebuggerStepThrough]
        public static void That(bool condition, string messageFormat, object[] args)
        {
            if (!condition)
                Fail(messageFormat, args);
        }

        #endregion

        [DebuggerStepThrough]
        public static void AreEqual<T>(T expected, T actual)
        {
            // The format text receives expected and actual as its two arguments and is formatted
            // only when the values differ; for value types both values are boxed on every call.
            That(EqualityComparer<T>.Default.Equals(expected, actual), EMCommon.Assert_ValuesNotEqual, expected, actual);
        }

        [DebuggerStepThrough]
        public static void AreEqual<T>(T expected, params T[] actualValues)
        {
            // A null array fails here, and an empty one passes with no comparisons. Otherwise
            // elements are checked in order, and the first mismatch throws before later elements
            // are examined.
            NotNull(actualValues);
            for (int a = 0; a < actualValues.Length; a++)
                AreEqual(expected, actualValues[a]);
        }

        [DebuggerStepThrough]
        public static void AreNotEqual<T>(T expected, T actual)
        {
            Not(EqualityComparer<T>.Default.Equals(expected, actual), EMCommon.Assert_ValuesEqual, expected, actual);
        }

        [DebuggerStepThrough]
        public static void IsGreater<T>(T value, T than, string message) where T : IComparable<T>
        {
            // CompareTo is called on value, so a null reference-type value throws
            // NullReferenceException rather than AssertionException.
            That(value.CompareTo(than) > 0, message);
        }

        [DebuggerStepThrough]
        public static void IsGreater<T>(T value, T than) where T : IComparable<T>
        {
            // The message states the relation that makes the check fail, and it is built by
            // concatenation on every call, even when the check passes; IsGreater(3, 5) fails with
            // the text "3<=5".
            IsGreater(value, than, value + "<=" + than);
        }

        [DebuggerStepThrough]
        public static void IsGreaterOrEqual<T>(T value, T than, string message) where T : IComparable<T>
        {
            That(value.CompareTo(than) >= 0, message);
        }

        [DebuggerStepThrough]
        public static void IsGreaterOrEqual<T>(T value, T than) where T : IComparable<T>
        {
            IsGreaterOrEqual(value, than, value + "<" + than);
        }

        [DebuggerStepThrough]
        public static void IsLess<T>(T value, T than, string message) where T : IComparable<T>
        {
            That(value.CompareTo(than) < 0, message);
        }

        [DebuggerStepThrough]
        public static void IsLess<T>(T value, T than) where T : IComparable<T>
        {
            IsLess(value, than, value + ">=" + than);
        }

        [DebuggerStepThrough]
        public static void IsLessOrEqual<T>(T value, T than, string message) where T : IComparable<T>
        {
            That(value.CompareTo(than) <= 0, message);
        }

        [DebuggerStepThrough]
        public static void IsLessOrEqual<T>(T value, T than) where T : IComparable<T>
        {
            IsLessOrEqual(value, than, value + ">" + than);
        }

        [DebuggerStepThrough]
        public static void Between<T>(T value, T min, T max) where T : IComparable<T>
        {
            // min <= max is checked first, so a reversed range fails whatever the value is.
            // Between(5, 0, 9) passes all three checks; Between(10, 0, 9) passes the first two and
            // fails the last with "10>9".
            IsLessOrEqual(min, max);
            IsGreaterOrEqual(value, min);
            IsLessOrEqual(value, max);
        }

        [DebuggerStepThrough]
        public static void IsValidIndex(int index, System.Collections.IList list)
        {
            // Valid indexes run from 0 to Count - 1, so for Count 3 they are 0, 1 and 2. An empty
            // list gives max -1, and the min <= max check then fails for any index with "0>-1". A
            // null list throws NullReferenceException on Count.
            Between(index, 0, list.Count - 1);
        }

        [DebuggerStepThrough]
        public static void IsValidIndex<T>(int index, IList<T> list)
        {
            Between(index, 0, list.Count - 1);
        }

        [DebuggerStepThrough]
        public static void Implies(bool condition, bool consequence)
        {

        }


        [DebuggerStepThrough]
        public static void AreSame(object expected, object actual)
        {
            // Both parameters are typed object, so == compares references and ignores any operator
            // overloads; two boxed copies of equal value types are different objects and fail.
            That(expected == actual);
        }

        [DebuggerStepThrough]
        public static void DoesNotContainNulls<T>(IEnumerable<T> seq)
        {
            // Any enumerates seq only until the first null. For a non-nullable value type T the
            // comparison is always false, so the check passes after one full pass. A null seq
            // makes Any throw ArgumentNullException.
            Not(seq.Any(x => (x == null)));
        }

        public static void IsEmpty<T>(ICollection<T> list)
        {
            // The count is compared with 0 through AreEqual, so a non-empty collection fails with
            // the values-not-equal message carrying 0 and the actual count; a null list throws
            // NullReferenceException on Count.
            Ensure.AreEqual(0, list.Count);
        }
    }
}
