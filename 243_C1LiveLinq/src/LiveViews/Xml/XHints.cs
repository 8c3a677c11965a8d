/*
 * Strips indexing hints out of expression trees that use hinted LINQ to XML lookups. XHint
 * supplies conversion operators so that a hinted value can be cast to common value types inside a
 * lambda. XmlHintConverter rewrites such expressions: it replaces an IndexedElement or
 * IndexedAttribute call with a plain Element or Attribute call, or with the bare target, and
 * returns the hint on its own. A map built by reflection, from overloads without a hint to their
 * IndexingHintAction overloads, lets variable-setting expressions be redirected to the hinted
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using C1.LiveLinq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews.Xml
{
  /// <summary>
  /// XHint has an internal constructor, so only this assembly can derive from it.
  /// </summary>
  [Hint(typeof(XmlHintConverter))]
  public abstract class XHint
  {
    internal XHint() { }

    /// <summary>
    /// Every operator throws when it is executed, so these casts work only in expressions that are
    /// inspected instead of run, where ConvertConvertOperator rebuilds the cast on the rewritten
    /// operand.
    /// </summary>
    public static explicit operator string(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator bool(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator int(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator uint(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator long(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator ulong(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator float(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator double(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator decimal(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator DateTime(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator DateTimeOffset(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator TimeSpan(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator Guid(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator bool?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator int?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator uint?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator long?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator ulong?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator float?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator double?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator decimal?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator DateTime?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator DateTimeOffset?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator TimeSpan?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
    public static explicit operator Guid?(XHint hint) { throw Hints.CalledException(MethodBase.GetCurrentMethod()); }
  }

  [DoNotObfuscate]
  internal class XmlHintConverter : HintConverterBase
  {
    /// <summary>
    /// Maps each IndexedElement or IndexedAttribute overload without a hint to the overload that
    /// has the same leading parameters plus a trailing IndexingHintAction.
    /// </summary>
    private static readonly Dictionary<MethodInfo, MethodInfo> _indexedMethodsMap;
    private static readonly Type HintContainer = typeof(XmlExtensions);

    static XmlHintConverter()
    {
      // The overloads are split by whether their last parameter is IndexingHintAction. A full
      // overload is paired with a partial one when the names match, the full one has exactly one
      // more parameter, and each partial parameter type equals the full one at the same position;
      // e.g. parameters (T1, T2) pair with (T1, T2, IndexingHintAction). ToDictionary throws if
      // one partial overload pairs with two full ones.
      var methods = from m in HintContainer.GetMethods()
                    where m.Name == "IndexedElement" || m.Name == "IndexedAttribute"
                    select new { Method = m, Parameters = m.GetParameters(), };

      var full = from m in methods
                 where m.Parameters[m.Parameters.Length - 1].ParameterType == typeof(IndexingHintAction)
                 select m;

      var partial = from m in methods
                    where m.Parameters[m.Parameters.Length - 1].ParameterType != typeof(IndexingHintAction)
                    select m;

      _indexedMethodsMap = (from fullWithPartial in
                              (from f in full
                               join p in partial on new { Name = f.Method.Name, Parameters = f.Parameters.Length, } equals
                                                    new { Name = p.Method.Name, Parameters = p.Parameters.Length + 1, }
                               select new { full = f, partial = p, })
                            where Enumerable.Range(0, fullWithPartial.partial.Parameters.Length).All(i => fullWithPartial.full.Parameters[i].ParameterType == fullWithPartial.partial.Parameters[i].ParameterType)
                            select new { full = fullWithPartial.full, partial = fullWithPartial.partial, })
                           .ToDictionary(x => x.partial.Method, x => x.full.Method);
    }

    /// <summary>
    /// Rewrites expression in place to its form without the hint and returns the hint; only Convert
    /// and Call nodes are accepted.
    /// </summary>
    public override IndexingHint Convert(ref Expression expression)
    {
      if (expression.NodeType == ExpressionType.Convert)
        return ConvertConvertOperator(ref expression);
      if (expression.NodeType == ExpressionType.Call)
        return ConvertMethodCall(ref expression);
      throw Unexpected(expression);
    }

    private static IndexingHint ConvertMethodCall(ref Expression expression)
    {
      MethodCallExpression methodCall = (MethodCallExpression)expression;
      // With two arguments the call is replaced by its first argument, and the method name is not
      // checked.
      if (methodCall.Arguments.Count == 2)
        expression = methodCall.Arguments[0];
      else if (methodCall.Arguments.Count == 3)
      {
        MethodInfo method;
        switch (methodCall.Method.Name)
        {
          case "IndexedAttribute":
            method = typeof(XElement).GetMethod("Attribute");
            break;
          case "IndexedElement":
            method = typeof(XContainer).GetMethod("Element");
            break;
          default:
            throw Unexpected(expression);
        }
        expression = Expression.Call(methodCall.Arguments[0], method, new[] { methodCall.Arguments[1] });
      }
      else
        throw Unexpected(expression);

      // The hint is always the last argument, and it is evaluated here to a concrete
      // IndexingHintAction.
      Expression hintExpression = methodCall.Arguments[methodCall.Arguments.Count - 1];
      return Hints.ToIndexingHint(hintExpression.Eval<IndexingHintAction>());
    }

    private IndexingHint ConvertConvertOperator(ref Expression expression)
    {
      UnaryExpression convertExpression = (UnaryExpression)expression;
      Expression innerExpression = convertExpression.Operand;
      // The operand is rewritten first, so nested casts around a hinted call unwind through
      // recursion.
      IndexingHint hint = Convert(ref innerExpression);
      // Expression.Convert looks up a conversion for the rewritten operand's type, so the operator
      // recorded on the original node is not reused; e.g. a string cast of a hinted element call
      // becomes a string cast of the plain Element call.
      expression = Expression.Convert(innerExpression, convertExpression.Type);
      return hint;
    }

    /// <summary>
    /// Non-call expressions pass through unchanged; a call to an overload without a hint is
    /// switched to its hinted counterpart from the map, else its own method is kept, and
    /// FixVariableSettingHelper then builds the result.
    /// </summary>
    protected override Expression FixVariableSettingCore(Expression expression)
    {
      MethodCallExpression methodCall = expression as MethodCallExpression;
      if (methodCall == null)
        return expression;

      MethodInfo method;
      if (!_indexedMethodsMap.TryGetValue(methodCall.Method, out method))
        method = methodCall.Method;
      return FixVariableSettingHelper(methodCall, method);
    }
  }
}
