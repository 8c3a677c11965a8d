/*
 * Turns the collection's filter tree into a LINQ predicate that EF Core can translate into SQL.
 * CanConvertToLinqExpression walks the tree and accepts only n-ary, not and operation nodes.
 * GetLinqExpression wraps the body built by BuildExpressionBody in a lambda over one parameter.
 * BuildExpressionBody recurses through the combining nodes and hands each leaf to
 * BuildOperationExpression. That method builds text matches with string methods or
 * EF.Functions.Like, comparisons with typed constants, and set membership with
 * Enumerable.Contains.
 */
using C1.Core;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Globalization;

namespace C1.DataCollection.EntityFrameworkCore
{
    class Helper
    {
        /// <summary>
        /// Enumerable.Contains closed over object, taken as the first two-parameter overload; used
        /// only for IsOneOf.
        /// </summary>
        static MethodInfo CONTAINS_METHOD = typeof(Enumerable).GetMethods().First(m => (m.Name == "Contains") && (m.GetParameters().Length == 2)).MakeGenericMethod(typeof(object));

        /// <summary>
        /// Recursive check: a combining node passes only if all its children pass, and an n-ary
        /// node with no children passes because All on an empty set is true. Predicate nodes and
        /// any other type fall through to false.
        /// </summary>
        public static bool CanConvertToLinqExpression(FilterExpression expression)
        {
            if (expression is FilterNaryExpression nary)
            {
                return nary.Expressions.All(e => CanConvertToLinqExpression(e));
            }
            else if (expression is FilterNotExpression not)
            {
                return CanConvertToLinqExpression(not.NotExpression);
            }
            else if (expression is FilterOperationExpression operation)
            {
                // Any operation node, text nodes included, is accepted whatever its operation or
                // value.
                return true;
            }

            return false;
        }

        public static Expression<Func<T, bool>> GetLinqExpression<T>(FilterExpression expression)
        {
            // Builds dataItem => body, where the body refers to this single parameter.
            var dataItemParameter = Expression.Parameter(typeof(T), "dataItem");
            return Expression.Lambda<Func<T, bool>>(BuildExpressionBody(dataItemParameter, expression), dataItemParameter);
        }

        private static Expression BuildExpressionBody(ParameterExpression param, FilterExpression expression)
        {
            if (expression is FilterNaryExpression nary)
            {
                // we will build a recursive expression structure here
                Expression recursiveExpression = null;
                // Children fold from the left: A, B, C combined with Or become (A || B) || C, and
                // any combination other than Or uses AndAlso instead.
                foreach (var e in nary.Expressions)
                {
                    var expressionBody = BuildExpressionBody(param, e);
                    if (recursiveExpression == null)
                    {
                        recursiveExpression = expressionBody;
                    }
                    else
                    {
                        recursiveExpression = nary.FilterCombination == FilterCombination.Or
                            ? Expression.OrElse(recursiveExpression, expressionBody)
                            : Expression.AndAlso(recursiveExpression, expressionBody);
                    }
                }

                // An n-ary node with no children yields constant true, so it filters nothing out.
                return recursiveExpression ?? Expression.Constant(true);
            }
            else if (expression is FilterNotExpression not)
            {
                return Expression.Not(BuildExpressionBody(param, not.NotExpression));
            }
            else if (expression is FilterTextExpression text)
            {
                // Text nodes are tested before the general operation case so that their MatchCase
                // flag is honoured; plain operation nodes always pass false.
                return BuildOperationExpression(param, text.FilterPath, text.FilterOperation, text.Value, text.MatchCase);
            }
            else if (expression is FilterOperationExpression operation)
            {
                return BuildOperationExpression(param, operation.FilterPath, operation.FilterOperation, operation.Value, false);
            }
            else if (expression is FilterPredicateExpression)
            {
                throw new NotSupportedException("FilterPredicateExpression can not be used in SQL queries.");
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        private static Expression BuildOperationExpression(ParameterExpression param, string propertyPath, FilterOperation filterOperation, object value, bool matchCase)
        {
            // The default result is constant false, which is returned for any operation the switch
            // does not handle.
            Expression expression = Expression.Constant(false, typeof(bool));

            // Resolves propertyPath against the lambda parameter through ExpressionEx.
            var propertyAccess = ExpressionEx.GetPropertyPathExpression(param, propertyPath, false);

            // The constant's type is the value's runtime type; for a null value it is the property
            // type when that type can hold null, and object otherwise.
            var sourceType = value != null ? value.GetType() : propertyAccess.Type.IsNullableType() || propertyAccess.Type.GetTypeInfo().IsClass
                ? propertyAccess.Type
                : typeof(object);

            Expression sourceValueExpression = Expression.Constant(value, sourceType);

            switch (filterOperation)
            {
                case FilterOperation.EqualText:
                case FilterOperation.NotEqualText:
                case FilterOperation.Contains:
                case FilterOperation.StartsWith:
                case FilterOperation.EndsWith:
                    {
                        // A non-string property is turned into text with ToString so that the
                        // string operations below can apply to it.
                        if (!propertyAccess.Type.Equals(typeof(string)))
                        {
                            var methodCall = Expression.Call(propertyAccess, method: typeof(object).GetMethod("ToString", Array.Empty<Type>()));
                            // Value types cannot be null, so ToString is called on them directly;
                            // reference types are wrapped in a null test that yields an empty
                            // string instead.
                            if (propertyAccess.Type.GetTypeInfo().IsValueType)
                            {
                                propertyAccess = methodCall;
                            }
                            else
                            {
                                // for strings we want to be sure that destination expression is empty, not null
                                propertyAccess = Expression.Condition(Expression.Equal(Expression.Convert(propertyAccess, typeof(object)), Expression.Constant(null)),
                                    Expression.Constant(string.Empty), methodCall);
                            }
                        }

                        // A null value becomes an empty string, and a non-string value uses its
                        // ToString, e.g. 42 becomes "42".
                        string stringValue = value != null ? value as string ?? value.ToString() : "";

                        // With matchCase the comparison is built from string methods; otherwise it
                        // goes through a LIKE pattern.
                        if (matchCase)
                        {
                            sourceValueExpression = Expression.Constant(stringValue, typeof(string));
                            if (filterOperation == FilterOperation.EndsWith || filterOperation == FilterOperation.StartsWith || filterOperation == FilterOperation.Contains)
                            {
                                // The enum member's name is used as the string method name, so
                                // Contains, StartsWith and EndsWith each map to their
                                // string(string) overload.
                                expression = Expression.Call(propertyAccess, typeof(string).GetMethod(filterOperation.ToString(), new Type[] { typeof(string) }), sourceValueExpression);
                            }
                            else if (filterOperation == FilterOperation.EqualText)
                            {
                                var equalsMethodInfo = typeof(string).GetMethod("Equals", new Type[] { typeof(string) });
                                expression = Expression.Call(propertyAccess, equalsMethodInfo, sourceValueExpression);
                            }
                            else if (filterOperation == FilterOperation.NotEqualText)
                            {
                                var equalsMethodInfo = typeof(string).GetMethod("Equals", new Type[] { typeof(string) });
                                expression = Expression.Not(Expression.Call(propertyAccess, equalsMethodInfo, sourceValueExpression));
                            }
                        }
                        else
                        {
                            // EF.Functions.Like, which EF Core translates into a SQL LIKE
                            // comparison.
                            var likeMethod = typeof(DbFunctionsExtensions).GetMethod("Like", new[] {
                                typeof(DbFunctions), typeof(string), typeof(string)
                            });

                            string valueOfLikeMethod = "";
                            if (filterOperation == FilterOperation.Contains)
                            {
                                // Example: Contains with "ab" gives the pattern "%ab%", StartsWith
                                // gives "ab%" and EndsWith gives "%ab".
                                valueOfLikeMethod = "%" + stringValue + "%";
                            }
                            else if (filterOperation == FilterOperation.StartsWith)
                            {
                                valueOfLikeMethod = stringValue + "%";
                            }
                            else if (filterOperation == FilterOperation.EndsWith)
                            {
                                valueOfLikeMethod = "%" + stringValue;
                            }
                            else if (filterOperation == FilterOperation.EqualText || filterOperation == FilterOperation.NotEqualText)
                            {
                                // we will use `p.Name = 'value'` expression which equals to the `p.Name LIKE 'value'`
                                valueOfLikeMethod = stringValue ?? "";
                            }

                            // Like is a static extension method, so EF.Functions is passed as a
                            // constant first argument.
                            expression = Expression.Call(null, likeMethod, Expression.Constant(EF.Functions), propertyAccess, Expression.Constant(valueOfLikeMethod));
                            if (filterOperation == FilterOperation.NotEqualText)
                            {
                                expression = Expression.Not(expression);
                            }
                        }

                        // After the ToString step above, the property expression is always typed
                        // string, so this null guard is added to every text operation.
                        if (propertyAccess.Type.IsClass)
                        {
                            // we should add the null check to prevent `Object reference not set to an instance of an object` exception
                            expression = Expression.AndAlso(Expression.NotEqual(propertyAccess, Expression.Constant(null, typeof(string))), expression);
                        }
                    }
                    break;

                case FilterOperation.Equal:
                case FilterOperation.NotEqual:
                case FilterOperation.GreaterThan:
                case FilterOperation.GreaterThanOrEqual:
                case FilterOperation.LessThan:
                case FilterOperation.LessThanOrEqual:
                    // Example: Equal with null on an int property gives sourceType object, so the
                    // property is lifted to int? and compared with a null of type int?.
                    if (sourceType != propertyAccess.Type && value == null)
                    {
                        // A null value against a non-nullable value type: lift the property so it
                        // can be compared with a typed null.
                        propertyAccess = Expression.Convert(propertyAccess, typeof(Nullable<>).MakeGenericType(propertyAccess.Type));
                        sourceValueExpression = Expression.Constant(null, propertyAccess.Type);
                    }
                    else if (sourceType != propertyAccess.Type)
                    {
                        // A value of a different underlying type is converted first, e.g. the
                        // string "5" against an int property becomes 5, and Convert.ChangeType
                        // throws if it cannot convert. The constant is then cast to the exact
                        // property type, such as int?.
                        var nonNullableType = propertyAccess.Type.GetNonNullableType();
                        if (sourceType.GetNonNullableType() != nonNullableType)
                        {
                            value = Convert.ChangeType(value, nonNullableType, CultureInfo.InvariantCulture);
                        }
                        sourceValueExpression = Expression.Convert(Expression.Constant(value), propertyAccess.Type);
                    }

                    if (filterOperation == FilterOperation.Equal)
                    {
                        expression = Expression.Equal(propertyAccess, sourceValueExpression);
                    }
                    else if (filterOperation == FilterOperation.NotEqual)
                    {
                        expression = Expression.NotEqual(propertyAccess, sourceValueExpression);
                    }
                    else if (filterOperation == FilterOperation.GreaterThan)
                    {
                        expression = Expression.GreaterThan(propertyAccess, sourceValueExpression);
                    }
                    else if (filterOperation == FilterOperation.GreaterThanOrEqual)
                    {
                        expression = Expression.GreaterThanOrEqual(propertyAccess, sourceValueExpression);
                    }
                    else if (filterOperation == FilterOperation.LessThan)
                    {
                        expression = Expression.LessThan(propertyAccess, sourceValueExpression);
                    }
                    else if (filterOperation == FilterOperation.LessThanOrEqual)
                    {
                        expression = Expression.LessThanOrEqual(propertyAccess, sourceValueExpression);
                    }
                    break;

                case FilterOperation.IsOneOf:
                    // Each non-null element is converted to the property's underlying type when
                    // the types differ, and an element that fails to convert is kept as it is. A
                    // value that is not IEnumerable gives a null array.
                    object[] valuesSet = (value as IEnumerable)?.Cast<object>()
                        ?.Select(i =>
                        {
                            if (i != null)
                            {
                                var valueType = i.GetType();
                                try
                                {
                                    if (valueType.GetNonNullableType() != propertyAccess.Type.GetNonNullableType())
                                    {
                                        i = Convert.ChangeType(i, propertyAccess.Type.GetNonNullableType(), CultureInfo.InvariantCulture);
                                    }
                                }
                                catch { }
                            }
                            return i;
                        })?.ToArray();

                    // Both sides must be object to match Contains<object>; value-typed properties
                    // are boxed.
                    if (propertyAccess.Type != typeof(object))
                    {
                        propertyAccess = Expression.Convert(propertyAccess, typeof(object));
                    }

                    // Produces the equivalent of valuesSet.Contains((object)dataItem.Property).
                    expression = Expression.Call(CONTAINS_METHOD, Expression.Constant(valuesSet), propertyAccess);
                    break;
            }

            return expression;
        }
    }
}
