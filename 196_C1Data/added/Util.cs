// Helpers of C1.Data (C1.Data.Util.Misc and the expression helpers) that no part holds, written from their callers:
// the paging views, the Entity Framework metadata lookup (EntityUtil), the grid handlers and the query tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.Data.Util
{
    internal static class Misc
    {
        /// <summary>Pages needed for itemCount items: 25 items of 10 give 3 pages; no items give none.</summary>
        public static int CalcPageCount(int itemCount, int pageSize)
        {
            if (itemCount <= 0) return 0;
            if (pageSize <= 0) return 1;
            return (itemCount + pageSize - 1) / pageSize;
        }

        /// <summary>
        /// Tries select; while it fails, runs the next attempt (which may make it succeed) and tries again. When
        /// every attempt is used up, the result of finalAttempt is returned (it reports the failure).
        /// </summary>
        public static T TryMany<T>(Func<Tuple<bool, T>> select, Func<T> finalAttempt, IEnumerable<Action> attempts)
        {
            var result = select();
            if (result.Item1)
                return result.Item2;
            foreach (var attempt in attempts)
            {
                attempt();
                result = select();
                if (result.Item1)
                    return result.Item2;
            }
            return finalAttempt();
        }

        /// <summary>
        /// Copies the values of the public read-write properties that target has too, except those declared on
        /// exclude or its base types.
        /// </summary>
        public static void CopyProperties(object source, object target, Type exclude = null)
        {
            var targetType = target.GetType();
            foreach (var prop in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || prop.GetIndexParameters().Length > 0)
                    continue;
                if (exclude != null && prop.DeclaringType.IsAssignableFrom(exclude))
                    continue;
                var targetProp = targetType.GetProperty(prop.Name, BindingFlags.Public | BindingFlags.Instance);
                if (targetProp == null || !targetProp.CanWrite || targetProp.GetIndexParameters().Length > 0
                    || !targetProp.PropertyType.IsAssignableFrom(prop.PropertyType))
                    continue;
                targetProp.SetValue(target, prop.GetValue(source, null), null);
            }
        }
    }

    internal static class ExpressionDependencies
    {
        /// <summary>
        /// The property paths a predicate reads from its parameter, each from the parameter outwards:
        /// x => x.Category.Name == "a" gives [Category, Name].
        /// </summary>
        public static IEnumerable<PropertyInfo[]> FindPropertyDependencies(this LambdaExpression expression)
        {
            var finder = new Finder(expression.Parameters);
            finder.Visit(expression.Body);
            return finder.Paths;
        }

        private sealed class Finder : ExpressionVisitor
        {
            private readonly ICollection<ParameterExpression> _parameters;
            public readonly List<PropertyInfo[]> Paths = new List<PropertyInfo[]>();

            public Finder(ICollection<ParameterExpression> parameters)
            {
                _parameters = parameters;
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                var path = new List<PropertyInfo>();
                Expression current = node;
                while (current is MemberExpression && ((MemberExpression)current).Member is PropertyInfo)
                {
                    var member = (MemberExpression)current;
                    path.Insert(0, (PropertyInfo)member.Member);
                    current = StripConvert(member.Expression);
                }
                var parameter = current as ParameterExpression;
                if (parameter != null && _parameters.Contains(parameter))
                {
                    if (!Paths.Any(p => p.SequenceEqual(path)))
                        Paths.Add(path.ToArray());
                    return node;
                }
                return base.VisitMember(node);
            }

            private static Expression StripConvert(Expression e)
            {
                while (e != null && (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.TypeAs))
                    e = ((UnaryExpression)e).Operand;
                return e;
            }
        }
    }
}
