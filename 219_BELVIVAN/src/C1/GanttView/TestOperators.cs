using BELVIVAN.Localization;
using System;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// TestOperators contates available text operators.
    /// </summary>
    public static class TestOperators
    {
        /// <summary>
        /// One shared instance per operator: ConditionTaskFilter tests operators by type, and the
        /// loader returns these instances, so they hold no per-filter state.
        /// </summary>
        private static DoesNotEqualOperator _doesNotEqual = new DoesNotEqualOperator();
        private static EqualOperator _equal = new EqualOperator();
        private static IsGreaterThanOperator _isGreaterThan = new IsGreaterThanOperator();
        private static IsGreaterThanOrEqualToOperator _isGreaterThanOrEqualTo = new IsGreaterThanOrEqualToOperator();
        private static IsLessThanOperator _isLessThan = new IsLessThanOperator();
        private static IsLessThanOrEqualToOperator _isLessThanOrEqualTo = new IsLessThanOrEqualToOperator();
        private static IsNotWithinOperator _isNotWithin = new IsNotWithinOperator();
        private static IsWithinOperator _isWithin = new IsWithinOperator();
        private static ContainOperator _contain = new ContainOperator();
        private static DoesNotContainOperator _doesNotContain = new DoesNotContainOperator();
        private static ContainExactlyOperator _containExactly = new ContainExactlyOperator();

        /// <summary>
        /// Returns an object that represents 'DoesNotEqual' operator.
        /// </summary>
        public static DoesNotEqualOperator DoesNotEqual
        {
            get { return _doesNotEqual; }
        }

        /// <summary>
        /// Returns an object that represents 'Equal' operator.
        /// </summary>
        public static EqualOperator Equal
        {
            get { return _equal; }
        }

        /// <summary>
        /// Returns an object that represents 'IsGreaterThan' operator.
        /// </summary>
        public static IsGreaterThanOperator IsGreaterThan
        {
            get { return _isGreaterThan; }
        }

        /// <summary>
        /// Returns an object that represents 'IsGreaterThanOrEqualTo' operator.
        /// </summary>
        public static IsGreaterThanOrEqualToOperator IsGreaterThanOrEqualTo
        {
            get { return _isGreaterThanOrEqualTo; }
        }

        /// <summary>
        /// Returns an object that represents 'IsLessThan' operator.
        /// </summary>
        public static IsLessThanOperator IsLessThan
        {
            get { return _isLessThan; }
        }

        /// <summary>
        /// Returns an object that represents 'IsLessThanOrEqualTo' operator.
        /// </summary>
        public static IsLessThanOrEqualToOperator IsLessThanOrEqualTo
        {
            get { return _isLessThanOrEqualTo; }
        }

        /// <summary>
        /// Returns an object that represents 'IsNotWithin' operator.
        /// </summary>
        public static IsNotWithinOperator IsNotWithin
        {
            get { return _isNotWithin; }
        }

        /// <summary>
        /// Returns an object that represents 'IsWithin' operator.
        /// </summary>
        public static IsWithinOperator IsWithin
        {
            get { return _isWithin; }
        }

        /// <summary>
        /// Returns an object that represents 'Contain' operator.
        /// </summary>
        public static ContainOperator Contain
        {
            get { return _contain; }
        }

        /// <summary>
        /// Returns an object that represents 'DoesNotContain' operator.
        /// </summary>
        public static DoesNotContainOperator DoesNotContain
        {
            get { return _doesNotContain; }
        }

        /// <summary>
        /// Returns an object that represents 'ContainExactly' operator.
        /// </summary>
        public static ContainExactlyOperator ContainExactly
        {
            get { return _containExactly; }
        }
    }

    /// <summary>
    /// Operator for test whether the values are not equal or not.
    /// </summary>
    public class DoesNotEqualOperator : BaseTestOperator
    {
        /// <summary>
        /// Returns true if obj object is not equal to target object, false if equal.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <param name="target">Object to compare.</param>
        /// <returns>Returns true if the objects are not equal, false if equal.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // Either value null, or either not IComparable, gives false; so a filter that fails to
            // parse never matches, even for not-equal.
            if (obj != null && target != null)
            {
                IComparable comparable1 = obj as IComparable;
                IComparable comparable2 = target as IComparable;
                if (comparable1 != null && comparable2 != null)
                {
                    // CompareTo on values of different types may throw, so both sides must already
                    // be parsed to the same type.
                    return comparable1.CompareTo(comparable2) != 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_DoesNotEqual", "Does Not Equal");
            }
        }

        internal override string NodeName
        {
            get { return "doesNotEqual"; }
        }
    }

    /// <summary>
    /// Operator for test whether the values are equal.
    /// </summary>
    public class EqualOperator : BaseTestOperator
    {
        /// <summary>
        ///  Determines whether objects are the same.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <param name="target">Object to compare.</param>
        /// <returns>Returns true if objects are the same, false if not.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // Null or non-comparable operands never count as equal, so an empty field never equals
            // anything.
            if (obj != null && target != null)
            {
                IComparable comparable1 = obj as IComparable;
                IComparable comparable2 = target as IComparable;
                if (comparable1 != null && comparable2 != null)
                {
                    return comparable1.CompareTo(comparable2) == 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_Equal", "Equal");
            }
        }

        internal override string NodeName
        {
            get { return "equal"; }
        }
    }

    /// <summary>
    /// Operator for test whether the value of obj bigger than the target.
    /// </summary>
    public class IsGreaterThanOperator : BaseTestOperator
    {
        /// <summary>
        /// Returns true if the value of obj object is bigger than the target, false if not.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <param name="target">Object to compare.</param>
        /// <returns>Returns true if the value of obj object is bigger than the target, false if not.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // Returns false rather than throwing when either side is null or not IComparable.
            if (obj != null && target != null)
            {
                IComparable comparable1 = obj as IComparable;
                IComparable comparable2 = target as IComparable;
                if (comparable1 != null && comparable2 != null)
                {
                    return comparable1.CompareTo(comparable2) > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_IsGreaterThan", "Is Greater Than");
            }
        }

        internal override string NodeName
        {
            get { return "isGreaterThan"; }
        }
    }

    /// <summary>
    /// Operator for test whether the value of obj is bigger than the target or are equal.
    /// </summary>
    public class IsGreaterThanOrEqualToOperator : BaseTestOperator
    {
        /// <summary>
        /// Returns true if the value of obj object is bigger than or equal to the target, false if not.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <param name="target">Object to compare.</param>
        /// <returns>Returns true if the value of obj object is bigger than or equal to the target, false if not.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            if (obj != null && target != null)
            {
                IComparable comparable1 = obj as IComparable;
                IComparable comparable2 = target as IComparable;
                if (comparable1 != null && comparable2 != null)
                {
                    return comparable1.CompareTo(comparable2) >= 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_IsGreaterThanOrEqualTo", "Is Greater Than Or Equal To");
            }
        }

        internal override string NodeName
        {
            get { return "isGreaterThanOrEqualTo"; }
        }
    }

    /// <summary>
    /// Operator for test whether the value of obj less than the target.
    /// </summary>
    public class IsLessThanOperator : BaseTestOperator
    {
        /// <summary>
        /// Returns true if the value of the obj object is less than the target, false if not.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <param name="target">Object to compare.</param>
        /// <returns>Returns true if the value of the obj object is less than the target, false if not.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            if (obj != null && target != null)
            {
                IComparable comparable1 = obj as IComparable;
                IComparable comparable2 = target as IComparable;
                if (comparable1 != null && comparable2 != null)
                {
                    return comparable1.CompareTo(comparable2) < 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_IsLessThan", "Is Less Than");
            }
        }

        internal override string NodeName
        {
            get { return "isLessThan"; }
        }
    }

    /// <summary>
    /// Operator for test whether the value of obj is less than the target or are equal.
    /// </summary>
    public class IsLessThanOrEqualToOperator : BaseTestOperator
    {
        /// <summary>
        /// Returns true if the value of the obj object is less than or equal to the target, false if not.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <param name="target">Object to compare.</param>
        /// <returns>Returns true if the value of the obj object is less than or equal to the target, false if not.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            if (obj != null && target != null)
            {
                IComparable comparable1 = obj as IComparable;
                IComparable comparable2 = target as IComparable;
                if (comparable1 != null && comparable2 != null)
                {
                    return comparable1.CompareTo(comparable2) <= 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_IsLessThanOrEqualTo", "Is Less Than Or Equal To");
            }
        }

        internal override string NodeName
        {
            get { return "isLessThanOrEqualTo"; }
        }
    }

    /// <summary>
    /// Operator for test whether a string contains a substring.
    /// </summary>
    public class ContainOperator : BaseTestOperator
    {
        /// <summary>
        /// Determines whether the obj contains the specified string in target.
        /// </summary>
        /// <param name="obj">String to get the string in it.</param>
        /// <param name="target">String to find.</param>
        /// <returns>Returns true if the obj string contains the value of the parameter target, false if not.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // Both operands must be strings; other types, such as a parsed number, give false.
            if (obj != null && target != null)
            {
                string objString = obj as string;
                string targetString = target as string;
                if (objString != null && targetString != null)
                {
                    // Lower-casing both sides makes the match case-insensitive; for example
                    // "Design Review" contains "review".
                    objString = objString.ToLower();
                    targetString = targetString.ToLower();
                    return objString.Contains(targetString);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_Contains", "Contains");
            }
        }

        internal override string NodeName
        {
            get { return "contain"; }
        }
    }

    /// <summary>
    /// Operator for test whether a string doesn't contain a substring.
    /// </summary>
    public class DoesNotContainOperator : BaseTestOperator
    {
        /// <summary>
        /// Determines whether the obj Doesn't contain the specified string in target.
        /// </summary>
        /// <param name="obj">String to get the string in it.</param>
        /// <param name="target">String to find.</param>
        /// <returns>Returns true if the obj string doesn't contain the value of the parameter target, false otherwise.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // Null or non-string operands give false, so a task with no text does not pass the
            // does-not-contain test on that path.
            if (obj != null && target != null)
            {
                string objString = obj as string;
                string targetString = target as string;
                if (objString != null && targetString != null)
                {
                    objString = objString.ToLower();
                    targetString = targetString.ToLower();
                    // Same case-insensitive test as ContainOperator, negated.
                    return !objString.Contains(targetString);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_DoesNotContain", "Does Not Contain");
            }
        }

        internal override string NodeName
        {
            get { return "doesNotContain"; }
        }
    }

    /// <summary>
    /// Operator for test where a string contains the entire substring.
    /// </summary>
    public class ContainExactlyOperator : BaseTestOperator
    {
        /// <summary>
        /// Determines whether the obj is equal with the specified string in target.
        /// </summary>
        /// <param name="obj">String to get the string in it.</param>
        /// <param name="target">String to find.</param>
        /// <returns>Returns true if the obj string is equal with the value of the parameter target, false otherwise.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // Unlike Contain, this is a whole-string, case-sensitive equality and not a substring
            // test.
            if (obj != null && target != null)
            {
                string objString = obj as string;
                string targetString = target as string;
                if (objString != null && targetString != null)
                {
                    return objString.Equals(targetString);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_ContainsExactly", "Contains Exactly");
            }
        }

        internal override string NodeName
        {
            get { return "containExactly"; }
        }
    }

    /// <summary>
    /// Operator for test whether the value of obj is within the specified range.
    /// </summary>
    public class IsWithinOperator : BaseTestOperator
    {
        /// <summary>
        /// Determines whether the obj falls the range given in the target as a pair.
        /// </summary>
        /// <param name="obj">IComparable to compare.</param>
        /// <param name="target">Pair of two values given to find if obj falls in.</param>
        /// <returns>Returns true if the value of obj is within the range, false otherwise.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // The target must be a Pair from Pair.MakePair; a single value or a failed parse gives
            // false.
            if (obj != null && target != null)
            {
                Pair pair = target as Pair;
                if (pair != null)
                {
                    IComparable comparable1 = obj as IComparable;
                    IComparable comparable2 = pair.First as IComparable;
                    IComparable comparable3 = pair.Second as IComparable;

                    if (comparable1 != null && comparable2 != null && comparable3 != null)
                    {
                        // Both ends are inclusive; for example with the pair (10, 20), 10 and 20
                        // are within and 21 is not. A pair given high-to-low matches nothing.
                        return comparable1.CompareTo(comparable2) >= 0 && comparable1.CompareTo(comparable3) <= 0;
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_IsWithin", "Is Within");
            }
        }

        internal override string NodeName
        {
            get { return "isWithin"; }
        }
    }

    /// <summary>
    /// Operator for test whether the value of obj is not within the specified range.
    /// </summary>
    public class IsNotWithinOperator : BaseTestOperator
    {
        /// <summary>
        /// Determines  if the obj do not fall the range given in the target as a pair.
        /// </summary>
        /// <param name="obj">IComparable to compare.</param>
        /// <param name="target">Pair of two values given to find if obj falls in.</param>
        /// <returns>Returns true if the value of obj is not within the range, false otherwise.</returns>
        public override bool PerformOperation(object obj, object target)
        {
            // A missing or unparsed range gives false, so a bad range does not turn into "match
            // everything".
            if (obj != null && target != null)
            {
                Pair pair = target as Pair;
                if (pair != null)
                {
                    IComparable comparable1 = obj as IComparable;
                    IComparable comparable2 = pair.First as IComparable;
                    IComparable comparable3 = pair.Second as IComparable;

                    if (comparable1 != null && comparable2 != null && comparable3 != null)
                    {
                        // Both ends are excluded from the result; with (10, 20), 9 and 21 match
                        // and 10 does not.
                        return comparable1.CompareTo(comparable2) < 0 || comparable1.CompareTo(comparable3) > 0;
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        public override string Name
        {
            get
            {
                return C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "Operators_IsNotWithin", "Is Not Within");
            }
        }

        internal override string NodeName
        {
            get { return "isNotWithin"; }
        }
    }

    internal class Pair
    {
        private Object _first;
        private Object _second;

        public Pair(object first, object second)
        {
            _first = first;
            _second = second;
        }

        public object First
        {
            get { return _first; }
        }

        public object Second
        {
            get { return _second; }
        }

        /// <summary>
        /// Returns null unless the text splits into exactly two non-empty parts and both parse to
        /// non-null values of the type. For example "3,7" with int gives (3, 7), and "3" or "3,7,9"
        /// gives null.
        /// </summary>
        public static Pair MakePair(string str, Type type)
        {
            var strs = GetStrings(str);
            if (strs != null && strs.Length == 2)
            {
                var first = Util.ParseValue(strs[0], type);
                var second = Util.ParseValue(strs[1], type);
                if (first != null && second != null)
                {
                    return new Pair(first, second);
                }
            }

            return null;
        }

        private static string[] GetStrings(string str)
        {
            // Empty entries are dropped, so "3,,7" still yields two parts and ",7" yields one.
            return str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
