/*
 * Maps index-hint calls inside key-selector expressions to IndexingHint values. ReadHint peels an
 * outer conversion and handles the NotIndexed marker. It then finds the member the expression
 * calls or accesses and looks up a converter by that member's declaring type. The converter
 * unwraps one hint layer, and ReadHint recurses on the rest, rejecting conflicting chains. At run
 * time the Indexed methods only return their value, and they throw when the action forces
 * indexing.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Reflection;

using C1.LiveLinq.Expressions;
using C1.LiveLinq.Optimization;

namespace C1.LiveLinq
{
    // Used in LiveView implementations
    [Hint(typeof(Converter))]
    public static class Hints
    {
        #region IHintConverter cache

        /// <summary>
        /// Keyed by declaring type, so a lookup succeeds only for members declared directly on one
        /// of these four types. The two XML entries hold separate converter instances.
        /// </summary>
        private static readonly Dictionary<Type, IHintConverter> _hintConverters = new Dictionary<Type, IHintConverter>
		{
			{ typeof(Hints),                             new Converter() },
            { typeof(C1.LiveLinq.AdoNet.AdoNetExtensions),            new C1.LiveLinq.AdoNet.AdoNetExtensions.AdoNetHintConverter() },
            { typeof(C1.LiveLinq.LiveViews.Xml.XHint),                new C1.LiveLinq.LiveViews.Xml.XmlHintConverter() },
            { typeof(C1.LiveLinq.LiveViews.Xml.XmlExtensions),        new C1.LiveLinq.LiveViews.Xml.XmlHintConverter() }
        };

        /// <summary>
        /// Returns null both when no member can be extracted and when the member's declaring type
        /// has no registered converter.
        /// </summary>
        internal static IHintConverter GetConverter(Expression expr)
        {
            var member = MemberInfoExtracter.Extract(expr);
            if (member == null) return null;

            IHintConverter converter;
            _hintConverters.TryGetValue(member.DeclaringType, out converter);

            return converter;
        }

        #endregion

        #region Reading hint out of keySelector

        /// <summary>
        /// The lambda is rebuilt only when ReadHint replaced the body, reusing the original
        /// parameter, so an unhinted selector comes back as the same instance.
        /// </summary>
        internal static IndexingHint ReadHint<T, TKey>(ref Expression<Func<T, TKey>> keySelector)
        {
            Expression key = keySelector.Body;
            var hint = ReadHint(ref key);
            if (!ReferenceEquals(key, keySelector.Body))
                keySelector = Lambda.Function<T, TKey>(key, keySelector.Parameters[0]);
            return hint;
        }

        internal static IndexingHint ReadHint(ref Expression key)
        {
            // savedKey keeps the untouched input for the error message. notIndexedTest is taken
            // from the input before any conversion is stripped from key.
            var savedKey = key;
            var notIndexedTest = key as MethodCallExpression;
            var typeConversion = new TypeConversionEncapsulation(ref key);
            try
            {
                if (IsNotIndexed(notIndexedTest))
                {
                    // NotIndexed's argument becomes the key, and a forcing hint nested inside it
                    // contradicts the marker, so it is rejected.
                    key = notIndexedTest.Arguments[0];
                    if (key.ContainsIndexingForcer())
                        throw new QueryOptimizationException(EMOptimization.Linq_NotIndexedContainsIndexingHint);
                    return IndexingHint.NotIndexed;
                }

                var converter = GetConverter(key);
                if (converter == null)
                    return IndexingHint.None;

                // The converter replaces key with the hinted inner expression, and the recursive
                // call reads any hint wrapped further inside. The outermost hint is returned. For
                // example, Optional over Optional passes. Mandatory inside Optional throws,
                // because the two hints differ and one of them forces indexing.
                var hint = converter.Convert(ref key);
                var recursiveHint = ReadHint(ref key);
                if (recursiveHint != IndexingHint.None && recursiveHint != hint 
                    && (hint.IsIndexingForcer() || recursiveHint.IsIndexingForcer()))
                    throw new QueryOptimizationException(EMOptimization.Linq_InvalidIndexingHintsChain.InvariantFormat(hint, recursiveHint, savedKey));
                return hint;
            }
            finally
            {
                // Runs on every return, so the caller's key keeps the outer conversion stripped at
                // the start.
                typeConversion.Restore(ref key);
            }
        }

        // Checks if the expr is a call to Hints.NotIndexed method
        private static bool IsNotIndexed(Expression expr)
        {
            if (expr == null) return false;
            if (expr.NodeType != ExpressionType.Call) return false;
            var call = expr as MethodCallExpression;
            return call.Method.DeclaringType == typeof(Hints) && call.Method.Name == "NotIndexed";
        }

        #endregion

        #region Indexing hint helpers

        private static bool IsIndexingForcer(Expression expr)
        {
            // Runs the full ReadHint on a single expression. ContainsIndexingForcer applies it to
            // each expression that Expand yields.
            return ReadHint(ref expr).IsIndexingForcer();
        }

        internal static bool IsIndexingForcer(this IndexingHint hint)
        {
            // Mandatory and UseExistingIndex force index use; Optional does not.
            return hint == IndexingHint.Mandatory || hint == IndexingHint.UseExistingIndex;
        }

        internal static bool IndexShouldBeCreated(this IndexingHint hint)
        {
            // Only Mandatory and Optional lead to creating an index; UseExistingIndex does not.
            return hint == IndexingHint.Mandatory || hint == IndexingHint.Optional;
        }

        internal static bool ContainsIndexingForcer(this Expression predicate)
        {
            return predicate.Expand().Any(IsIndexingForcer);
        }

        internal static IndexingHint ToIndexingHint(this IndexingHintAction action)
        {
            // Any value other than the three named actions throws.
            switch (action)
            {
                case IndexingHintAction.Mandatory:          return IndexingHint.Mandatory;
                case IndexingHintAction.UseExistingIndex:   return IndexingHint.UseExistingIndex;
                case IndexingHintAction.Optional:           return IndexingHint.Optional;
                default:                                    throw new ArgumentOutOfRangeException("action");
            }
        }

        #endregion

        #region Exceptions

        internal static QueryOptimizationException ForcedIndexingFailed(Expression expr1, Expression expr2)
        {
            string expression1 = expr1.ToString();
            // The long message, naming both expressions, is used only for a second distinct
            // expression whose text differs. Otherwise the short message names expr1 alone.
            if (expr2 != null && !ReferenceEquals(expr1, expr2))
            {
                string expression2 = expr2.ToString();
                if (expression1 != expression2) // this check is not really necessary, but needs less memory
                    return new QueryOptimizationException(EMOptimization.Linq_ForcedIndexingFailed_Long.InvariantFormat(expression1, expression2));
            }
            return new QueryOptimizationException(EMOptimization.Linq_ForcedIndexingFailed_Short.InvariantFormat(expression1));
        }
        
        internal static QueryOptimizationException CalledException(string expression)
        {
            return new QueryOptimizationException(EMOptimization.Linq_ForcedIndexingFailed_Short.InvariantFormat(expression));
        }

        internal static QueryOptimizationException CalledException(System.Reflection.MethodBase method)
        {
            return new QueryOptimizationException(EMOptimization.Linq_ForcedIndexingFailed_Short.InvariantFormat(method.Name));
        }

        #endregion        

        #region Hint stuff

        /// <summary>
        /// At run time an Optional hint passes the value through unchanged. Mandatory or
        /// UseExistingIndex throw, reporting this method's name.
        /// </summary>
        public static T Indexed<T>(this T value, IndexingHintAction action)
        {
            if (action.ToIndexingHint().IsIndexingForcer())
                throw CalledException(MethodBase.GetCurrentMethod());
            return value;
        }

        public static T Indexed<T>(this T value)
        {
            // DefaultAction is read at call time, so with a forcing default even this one-argument
            // form throws.
            return Indexed<T>(value, DefaultAction);
        }

        internal static T NotIndexed<T>(this T value)
        {
            return value;
        }

        /// <summary>
        /// Shared static setting, set to Optional by the static constructor. It is also what
        /// FixVariableSettingHelper appends to shorter hint calls.
        /// </summary>
        public static IndexingHintAction DefaultAction { get; set; }

        static Hints() { DefaultAction = IndexingHintAction.Optional; }

        #region Converter

        // Converts Hint into IndexingHint
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal class Converter : HintConverterBase
        {
            /// <summary>
            /// Expects a two-argument hint call. The first argument becomes the new expression, and
            /// the second is evaluated to an action and mapped to its IndexingHint.
            /// </summary>
            public override IndexingHint Convert(ref Expression expression)
            {
                var methodCall = expression as MethodCallExpression;
                expression = methodCall.Arguments[0];
                return methodCall.Arguments[1].Eval<IndexingHintAction>().ToIndexingHint();
            }
            /// <summary>
            /// Peels one more conversion layer beyond the one FixVariableSetting removes. It then
            /// rewrites the call against the two-parameter Indexed overload.
            /// </summary>
            protected override Expression FixVariableSettingCore(Expression expression)
            {
                var typeConversion = new TypeConversionEncapsulation(ref expression);
                expression = FixVariableSettingHelper(expression as MethodCallExpression, _indexedMethod2.ToMethodInfo());
                return typeConversion.Restore(expression);
            }

            /// <summary>
            /// Handle of the two-parameter Indexed overload; Single requires exactly one such
            /// overload.
            /// </summary>
            private static RuntimeMethodHandle _indexedMethod2 =
                typeof(Hints).GetMember("Indexed").Cast<MethodInfo>().Where(m => m.GetParameters().Length == 2).Single().MethodHandle;
        }

        #endregion        

        #region MemberInfoExtracter

        // Extracts a MemberInfo which is related to the expr.
        // Actually it extracts from expr the method, which is measured by Indexing Hints. 
        private class MemberInfoExtracter : ExpressionVisitor<MemberInfo>
        {
            /// <summary>
            /// One shared visitor instance serves every Extract call.
            /// </summary>
            private static readonly MemberInfoExtracter _instance = new MemberInfoExtracter();

            public static MemberInfo Extract(Expression e)
            {
                return _instance.Visit(e);
            }

            protected override MemberInfo DefaultVisit(Expression exp)
            {
                return null;
            }

            protected override MemberInfo VisitBinary(BinaryExpression exp)
            {
                return exp.Method;
            }

            protected override MemberInfo VisitMemberAccess(MemberExpression exp)
            {
                return exp.Member;
            }

            protected override MemberInfo VisitMethodCall(MethodCallExpression exp)
            {
                return exp.Method;
            }

            protected override MemberInfo VisitNew(NewExpression nex)
            {
                return nex.Constructor;
            }

            protected override MemberInfo VisitUnary(UnaryExpression exp)
            {
                // Conversions are looked through to their operand. Other unary nodes, like binary
                // ones, report their operator method, which is null for built-in operators.
                if (exp.NodeType == ExpressionType.Convert ||
                    exp.NodeType == ExpressionType.ConvertChecked)
                    return Visit(exp.Operand);
                return exp.Method;
            }
        }

        #endregion        

        #endregion        
    }
}
