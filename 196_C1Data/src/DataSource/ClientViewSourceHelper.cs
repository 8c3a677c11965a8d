/*
 * Turns filter and sort descriptions into LINQ expression trees and remote query order keys, and
 * also tests a single filter operator against in-memory values. ToPredicate reads each
 * FilterDescriptor in turn. It resolves the dotted property path against a lambda parameter,
 * converts the value with ConvertValue, builds the comparison through ApplyFilterToExpression, and
 * chains the results with AndAlso or OrElse. ToOrderKeys maps sort descriptions to order-key
 * lambdas and can fall back to the entity's key properties when none are given. The overloads with
 * an out error parameter catch failures, unwrap reflection wrappers through StripError, and report
 * a ClientViewSourceException instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using C1.Data.ClientDb;
using C1.Data.ClientDb.Metadata;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using C1.LiveLinq;
using C1.Data.RemoteDb;

namespace C1.Data.DataSource
{
	/// <summary>
	/// Represents an error that occurs while building <see cref="ClientViewSource"/>'s query.
	/// </summary>
    [Serializable]
    public class ClientViewSourceException : Exception
    {
		/// <summary>
		/// Represents an error that occurs while building <see cref="ClientViewSource"/>'s query.
		/// </summary>
        public ClientViewSourceException()
        {
        }
		/// <summary>
		/// Represents an error that occurs while building <see cref="ClientViewSource"/>'s query.
		/// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ClientViewSourceException(string message)
            : base(message)
        {
        }
		/// <summary>
		/// Represents an error that occurs while building <see cref="ClientViewSource"/>'s query.
		/// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that caused this error.</param>
        public ClientViewSourceException(string message, Exception inner)
            : base(message, inner)
        {
        }
		/// <summary>
		/// Represents an error that occurs while building <see cref="ClientViewSource"/>'s query.
		/// </summary>
        protected ClientViewSourceException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Stateless static helpers; the only shared data are the two cached static fields below, which
    /// are never modified after type initialization.
    /// </summary>
    internal class ClientViewSourceHelper
    {
        /// <summary>
        /// Typed null string constant used as the right side of the null guard added to
        /// case-insensitive binary comparisons.
        /// </summary>
        private static readonly Expression NullStr = Expression.Constant(null, typeof(string));
        /// <summary>
        /// The open generic Enumerable.Contains overload with exactly two parameters (no comparer);
        /// Single throws during type initialization if that count ever differs, and the method is
        /// closed per element type with MakeGenericMethod.
        /// </summary>
        private static MethodInfo _linqContainsMethod = typeof(Enumerable).GetMember("Contains").Cast<MethodInfo>().Single(m =>
            m.GetParameters().Length == 2);

        /// <summary>
        /// Applies PropertyOrField once per dot-separated segment, so "Customer.Name" on x yields
        /// x.Customer.Name; an unknown segment makes Expression throw.
        /// </summary>
        private static Expression ResolvePropertyPath(Expression expr, string propertyPath)
        {
            return propertyPath.Split('.').Aggregate(expr, Expression.PropertyOrField);
        }

        /// <summary>
        /// Wraps the resolved path in a one-parameter lambda of the form x =&gt; x.path.
        /// </summary>
        private static LambdaExpression PropertyPathToLambda(Type argType, string propertyPath)
        {
            var parameterExpression = Expression.Parameter(argType, "x");
            return Expression.Lambda(ResolvePropertyPath(parameterExpression, propertyPath), parameterExpression);
        }

        /// <summary>
        /// Case-insensitive matching applies only to string operands; any other type is forced to
        /// case-sensitive so ToLower is never called on it.
        /// </summary>
        internal static Expression ApplyFilterToExpression(Expression expr, FilterOperator op, bool isCaseSensitive, Expression value)
        {
            var orgExpr = expr;
            if (expr.Type != typeof(string))
            {
                isCaseSensitive = true;
            }

            if (!isCaseSensitive)
            {
                // A null constant cannot be lowered, so the comparison stays case-sensitive and no
                // null guard is added.
                var constantValue = value as ConstantExpression;
                if (constantValue != null && constantValue.Value == null)
                {
                    isCaseSensitive = true;
                }
                else
                {
                    // Both sides are lowered so the comparison ignores case; the original
                    // expression is kept in orgExpr for the null guard.
                    expr = Expression.Call(expr, "ToLower", null);
                    value = Expression.Call(value, "ToLower", null);
                }
            }

            switch (op)
            {
                case FilterOperator.IsEqualTo:
                case FilterOperator.IsNotEqualTo:
                case FilterOperator.IsGreaterThan:
                case FilterOperator.IsGreaterThanOrEqualTo:
                case FilterOperator.IsLessThan:
                case FilterOperator.IsLessThanOrEqualTo:
                {
                    // Derives the ExpressionType name from the operator name:
                    // "IsGreaterThanOrEqualTo" becomes "GreaterThanOrEqualTo" and then
                    // "GreaterThanOrEqual", "IsEqualTo" becomes "Equal", and "IsLessThan" stays
                    // "LessThan"; Enum.Parse relies on these names matching.
                    var nodeType = op.ToString().Substring(2);
                    if (nodeType.EndsWith("To"))
                    {
                        nodeType = nodeType.Substring(0, nodeType.Length - 2);
                    }

                    var expr2 = Expression.MakeBinary((ExpressionType)Enum.Parse(typeof(ExpressionType), nodeType, false), expr, value);
                    // When both sides were lowered, AndAlso checks the original string for null
                    // first, so ToLower is not evaluated on a null property.
                    return isCaseSensitive ? expr2 : Expression.AndAlso(Expression.NotEqual(orgExpr, NullStr), expr2);
                }
                case FilterOperator.StartsWith:
                case FilterOperator.EndsWith:
                case FilterOperator.Contains:
                case FilterOperator.IsContainedIn:
                {
                    string methodName;
                    // "property is contained in value" is rewritten as "value contains property"
                    // by swapping the operands.
                    if (op == FilterOperator.IsContainedIn)
                    {
                        var tmp = expr;
                        expr = value;
                        value = tmp;
                        methodName = FilterOperator.Contains.ToString();
                    }
                    else
                    {
                        methodName = op.ToString();
                    }

                    var param = new Type[] { value.Type };
                    Expression expr2;
                    // StartsWith and EndsWith always call the instance method; Contains uses an
                    // instance Contains only when the target type has one taking the argument type
                    // (as string or List<T> do), otherwise it falls back to Enumerable.Cast plus
                    // Enumerable.Contains.
                    if (op != FilterOperator.Contains && op != FilterOperator.IsContainedIn || expr.Type.GetMethod(methodName, param) != null)
                    {
                        expr2 = Expression.Call(expr, methodName, null, value);
                    }
                    else
                    {
                        expr = Expression.Call(
                            typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(param),
                            expr);
                        expr2 = Expression.Call(_linqContainsMethod.MakeGenericMethod(param),
                            expr,
                            value);
                    }

                    // For IsContainedIn, expr now holds the constant collection, and no null check
                    // on the property is added.
                    if (op == FilterOperator.IsContainedIn)
                    {
                        return expr2;
                    }

                    // The remaining operators guard the original target with a null check of its
                    // own type before the method call.
                    return Expression.AndAlso(
                        Expression.NotEqual(orgExpr,
                        Expression.Constant(null, orgExpr.Type)), expr2);
                }
                // Reached for any operator not listed above.
                default:
                    Ensure.Fail();
                    return null;
            }
        }

        /// <summary>
        /// In-memory counterpart of ApplyFilterToExpression that works on two already-evaluated
        /// values. Lowering in this first step happens only when both values are strings and the
        /// operator's enum value is not above IsGreaterThan.
        /// </summary>
        internal static bool ApplyFilterOperator(FilterOperator op, bool isCaseSensitive, object a, object b)
        {
            if (!isCaseSensitive && op <= FilterOperator.IsGreaterThan && a is string && b is string)
            {
                a = ((string)a).ToLower();
                b = ((string)b).ToLower();
            }

            switch (op)
            {
                case FilterOperator.IsEqualTo:
                    return object.Equals(a, b);
                case FilterOperator.IsNotEqualTo:
                    return !object.Equals(a, b);
                case FilterOperator.IsGreaterThan:
                case FilterOperator.IsGreaterThanOrEqualTo:
                case FilterOperator.IsLessThan:
                case FilterOperator.IsLessThanOrEqualTo:
                {
                    // The sign of the invariant comparison is mapped to the operator; for example,
                    // Compare(5, 3) is positive, so IsGreaterThan is true.
                    var res = Comparer.DefaultInvariant.Compare(a, b);
                    switch (op)
                    {
                        case FilterOperator.IsGreaterThan:
                            return res > 0;
                        case FilterOperator.IsGreaterThanOrEqualTo:
                            return res >= 0;
                        case FilterOperator.IsLessThan:
                            return res < 0;
                        case FilterOperator.IsLessThanOrEqualTo:
                            return res <= 0;
                    }

                    break;
                }
                case FilterOperator.StartsWith:
                case FilterOperator.EndsWith:
                case FilterOperator.Contains:
                {
                    // A non-string sequence is also checked element by element; for anything else
                    // a1 is null and only the string forms are compared.
                    var a1 = a is IEnumerable && !(a is string) ?
                        (((IEnumerable)a).Cast<object>()) : null;
                    var s1 = Convert.ToString(a);
                    var s2 = Convert.ToString(b);
                    // Only string items are lowered; b is replaced only when it is a string, and
                    // non-string sequence items pass through unchanged.
                    if (!isCaseSensitive)
                    {
                        s1 = s1.ToLower();
                        s2 = s2.ToLower();
                        b = b is string ? s2 : b;
                        a1 = a1?.Select(x => new { x, str = x as string }).Select(g => g.str == null ? g.x :
                            g.str.ToLower());
                    }

                    switch (op)
                    {
                        case FilterOperator.StartsWith:
                            // True when the sequence's first element equals b or the text form
                            // starts with s2; for example, "Hello" and "he" ignoring case give
                            // "hello".StartsWith("he"), which is true.
                            return a1 != null && object.Equals(a1.FirstOrDefault(), b) || s1.StartsWith(s2);
                        case FilterOperator.EndsWith:
                            return a1 != null && object.Equals(a1.LastOrDefault(), b) || s1.EndsWith(s2);
                        case FilterOperator.Contains:
                            return a1 != null && a1.Contains(b) || s1.Contains(s2);
                    }

                    break;
                }
                case FilterOperator.IsContainedIn:
                {
                    // "a is contained in b" is evaluated as "b contains a" by swapping the values
                    // and jumping to the Contains case.
                    var tmp = a;
                    a = b;
                    b = tmp;
                    op = FilterOperator.Contains;
                    goto case FilterOperator.Contains;
                }
            }

            // Reached when no inner switch returned a result, and for any unknown operator.
            return false;
        }

        /// <summary>
        /// A descriptor is skipped when its Value equals IgnoredValue either before or after
        /// conversion; if every descriptor is skipped or the list is empty, the result is null
        /// rather than an always-true lambda.
        /// </summary>
        internal static Expression<Func<T, bool>> ToPredicate<T>(IList<FilterDescriptor> filters, FilterDescriptorLogicalOperator logicalOp,
            CultureInfo culture)
        {
            var paramExp = Expression.Parameter(typeof(T), "x");
            Expression predExp = null;

            for (var i = 0; i < filters.Count; i++)
            {
                var fd = filters[i];

                if (string.IsNullOrEmpty(fd.PropertyPath))
                {
                    // An empty property path is rejected with the descriptor's index in the
                    // message.
                    throw new InvalidOperationException(EMData.FilterDescriptor_PropertyPathIsNull.InvariantFormat(i));
                }

                if (Equals(fd.Value, fd.IgnoredValue))
                {
                    continue;
                }

                var propExp = ResolvePropertyPath(paramExp, fd.PropertyPath);
                // Converts the value to the property type so the constant and the member
                // expression have matching types.
                var converted = ConvertValue(fd.Value, propExp.Type, culture);

                if (Equals(converted, fd.IgnoredValue))
                {
                    continue;
                }

                // For a non-string property, IsContainedIn needs a sequence. For example, an int
                // property with object[] {1, 2} is turned into an IEnumerable<int> through
                // Cast<int>. A null value fails the IEnumerable test and throws.
                if (propExp.Type != typeof(string) && fd.Operator == FilterOperator.IsContainedIn)
                {
                    if (!(converted is IEnumerable))
                    {
                        throw new NotSupportedException(EMData.FilterDescriptor_IsContainedInNull);
                    }

                    if (!typeof(IEnumerable<>).MakeGenericType(propExp.Type).IsAssignableFrom(converted.GetType()))
                    {
                        converted = typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(propExp.Type).Invoke(null, new object[] { converted });
                    }
                }

                Expression currExp;
                try
                {
                    // The constant's declared type follows the operator. IsContainedIn uses the
                    // runtime type of the converted collection. Contains on a non-string property
                    // uses that property's element type, because the value is a single element.
                    var destType = propExp.Type;
                    if (destType != typeof(string))
                    {
                        if (fd.Operator == FilterOperator.IsContainedIn)
                        {
                            destType = converted.GetType();
                        }
                        else if (fd.Operator == FilterOperator.Contains)
                        {
                            destType = propExp.Type.GetSequenceElementType();
                        }
                    }

                    // Any failure while building this descriptor's expression is rethrown as
                    // NotSupportedException carrying the descriptor's index.
                    currExp = ApplyFilterToExpression(propExp, fd.Operator, fd.IsCaseSensitive, Expression.Constant(converted, destType));
                }
                catch (Exception ex)
                {
                    throw new NotSupportedException(EMData.FilterDescriptor_IsNotSupported.InvariantFormat(i), ex);
                }

                // concat with existing expressions
                Expression newPredExp;
                // Descriptors nest to the left, so three filters give ((a && b) && c), or the same
                // with OrElse.
                if (predExp != null)
                {
                    newPredExp = logicalOp == FilterDescriptorLogicalOperator.And ?
                        Expression.AndAlso(predExp, currExp) :
                        Expression.OrElse(predExp, currExp);
                }
                else
                {
                    newPredExp = currExp;
                }

                predExp = newPredExp;
            }

            return predExp == null ? null : Expression.Lambda<Func<T, bool>>(predExp, paramExp);
        }

        /// <summary>
        /// Same as ToPredicate, but failures are reported through error with a null return instead
        /// of being thrown.
        /// </summary>
        internal static Expression<Func<T, bool>> ToPredicate<T>(IList<FilterDescriptor> filters,
            FilterDescriptorLogicalOperator logicalOp, CultureInfo culture, out ClientViewSourceException error)
        {
            error = null;

            try
            {
                return ToPredicate<T>(filters, logicalOp, culture);
            }
            catch (Exception e)
            {
                // Unwraps TargetInvocationException layers so the message names the real cause.
                e = StripError(e);
                error = new ClientViewSourceException(EMData.ClientViewSource_ErrorInFilterDescriptors.InvariantFormat(e.Message), e);
                return null;
            }
        }

        /// <summary>
        /// Blank property names are skipped; each remaining path becomes an x =&gt; x.path lambda
        /// passed to RemoteQuery.CreateOrderKey with its direction. The sequence is lazy, so a bad
        /// path fails only when enumerated.
        /// </summary>
        internal static IEnumerable<IRemoteQueryOrderKey<T>> ToOrderKeys<T>(IEnumerable<SortDescription> descriptions)
        {
            var paramExp = Expression.Parameter(typeof(T), "x");
            return descriptions.Where(d => !string.IsNullOrWhiteSpace(d.PropertyName)).Select(d => new { d, key = ResolvePropertyPath(paramExp, d.PropertyName) })
                .Select(a => new { a, lambda = Expression.Lambda(a.key, paramExp) })
                .Select(a => RemoteQuery.CreateOrderKey<T>(a.lambda, a.a.d.Direction == ListSortDirection.Ascending));
        }

        internal static IList<IRemoteQueryOrderKey<T>> ToOrderKeys<T>(IEnumerable<SortDescription> descriptions,
            out ClientViewSourceException error)
        {
            error = null;

            try
            {
                // ToList runs the lazy sequence inside the try block so path errors are caught
                // here.
                return ToOrderKeys<T>(descriptions).ToList();
            }
            catch (Exception e)
            {
                e = StripError(e);
                error = new ClientViewSourceException(EMData.ClientViewSource_ErrorInSortDescriptors.InvariantFormat(e.Message), e);
                // The shared empty array is returned only together with a non-null error, which
                // keeps the caller below from adding to it.
                return EmptyArray<IRemoteQueryOrderKey<T>>.Instance;
            }
        }

        internal static IList<IRemoteQueryOrderKey<T>> ToOrderKeys<T>(IEnumerable<SortDescription> descriptions, ClientDatabase db, bool defaultIfEmpty,
            out ClientViewSourceException error)
        {
            var keys = ToOrderKeys<T>(descriptions, out error);

            // Key properties are used only when no sort keys were produced, no error occurred and
            // defaultIfEmpty is set; keys is then the list built by ToList, so Add succeeds.
            if (keys.Count == 0 && error == null && defaultIfEmpty)
            {
                // use db keys
                var ent = db.GetEntityType(typeof(T));
                // A type the database does not know leaves the list empty.
                if (ent != null)
                {
                    foreach (var prop in ent.KeyProperties)
                    {
                        keys.Add((IRemoteQueryOrderKey<T>)prop.RemoteQueryOrderKey);
                    }
                }
            }

            return keys;
        }

        /// <summary>
        /// Peels Nullable wrappers, so int? gives int; other types are returned as they are.
        /// </summary>
        private static Type GetNonNullableType(Type type)
        {
            while (type.IsOfGenericType(typeof(Nullable<>)))
            {
                type = type.GetGenericArguments()[0];
            }

            return type;
        }

        /// <summary>
        /// Null values and values already of the target type are returned unchanged. Conversion
        /// targets the non-nullable type, and values that are not IConvertible are also returned
        /// unchanged.
        /// </summary>
        private static object ConvertValue(object value, Type targetType, CultureInfo culture)
        {
            targetType = GetNonNullableType(targetType);

            if (value == null || value.GetType() == targetType)
            {
                return value;
            }

            try
            {
                // A non-enum value is parsed into an enum by its text ignoring case, so "red" or
                // "2" can both be parsed.
                if (targetType.IsEnum && !GetNonNullableType(value.GetType()).IsEnum)
                {
                    value = Enum.Parse(targetType, value.ToString(), true);
                }
                else if (value is IConvertible)
                {
                    // Uses the given culture, so "3,5" becomes 3.5 under a culture that uses the
                    // comma as decimal separator.
                    value = Convert.ChangeType(value, targetType, culture);
                }
            }
            catch (Exception e)
            {
                // Conversion failures become an ArgumentException naming both types; any other
                // exception is rethrown unchanged.
                if (e is FormatException || e is InvalidCastException || e is NotSupportedException || e is OverflowException
                    || e is ArgumentException)
                {
                    throw new ArgumentException(EMData.FilterDescriptor_CannotConvertValue.InvariantFormat(GetTypeName(value.GetType()), GetTypeName(targetType)));
                }

                throw;
            }

            return value;
        }

        /// <summary>
        /// Appends "?" for nullable types, so int? is shown as "Int32?".
        /// </summary>
        private static string GetTypeName(Type type)
        {
            var nonNullableType = GetNonNullableType(type);
            var str = nonNullableType.Name;

            if (type != nonNullableType)
            {
                str += "?";
            }

            return str;
        }

        /// <summary>
        /// Stops at the first exception that is not a TargetInvocationException, or at one with no
        /// inner exception.
        /// </summary>
        internal static Exception StripError(Exception error)
        {
            while (error.InnerException != null && error is TargetInvocationException)
            {
                error = error.InnerException;
            }

            return error;
        }
    }
}
