/*
 * Gives report scripts their evaluation context, group and page values, and aggregate functions.
 * ReportScriptContextBase is the hub: each parse, evaluate or execute call makes itself the
 * engine's current context and restores the previous one afterwards, and it reports failures
 * through the report. Name lookups go through GetObjectByName. It checks the current data scope's
 * fields first, then a per-context cache, then the report, its parameters, the aggregate registry
 * and the report's own handler, then exposing parent reports. Aggregates scan the chosen data
 * scope's records, and each result is cached on that scope. Group wrappers read values from the
 * nearest matching group data scope.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BELVIVAN.Document;
namespace BELVIVAN.Report.ScriptEngine
{
internal class GroupPageWrapper : GroupPageValueWrapperBase
{
/// <summary>
/// Defers the lookup until the value is read, so the page number comes from GroupPageInfo at that
/// time rather than when the wrapper is created.
/// </summary>
private class TwoPassWrapper : IReadonlyScriptValue
{
public BELVIVAN.Document.RenderFragment RenderFragment;

public GroupPageInfo GroupPageInfo;

public object GetValue()
{
return this.GroupPageInfo.GetPageNo(RenderFragment);
}
}

public GroupPageWrapper(FlexReport report) : base(report)
{
}

protected override object CreateTwoPassValue(BELVIVAN.Document.RenderFragment renderFragment, GroupPageInfo groupPageInfo)
{
return new GroupPageWrapper.TwoPassWrapper(){RenderFragment = renderFragment, GroupPageInfo = groupPageInfo};
}
}

internal class GroupPagesWrapper : GroupPageValueWrapperBase
{
/// <summary>
/// Same deferred pattern as GroupPageWrapper's wrapper, but it yields the page count for the
/// fragment instead of the page number.
/// </summary>
private class TwoPassWrapper : IReadonlyScriptValue
{
public BELVIVAN.Document.RenderFragment RenderFragment;

public GroupPageInfo GroupPageInfo;

public object GetValue()
{
return this.GroupPageInfo.GetPageCount(RenderFragment);
}
}

public GroupPagesWrapper(FlexReport report) : base(report)
{
}

protected override object CreateTwoPassValue(BELVIVAN.Document.RenderFragment renderFragment, GroupPageInfo groupPageInfo)
{
return new GroupPagesWrapper.TwoPassWrapper(){RenderFragment = renderFragment, GroupPageInfo = groupPageInfo};
}
}

/// <summary>
/// Pairs a rendered fragment with its group page info so that both can be handed on together.
/// </summary>
internal class ReportFirstPassPosition
{
public BELVIVAN.Document.RenderFragment RenderFragment;

public GroupPageInfo GroupPageInfo;

public ReportFirstPassPosition(BELVIVAN.Document.RenderFragment renderFragment, GroupPageInfo groupPageInfo)
{
RenderFragment = renderFragment;
this.GroupPageInfo = groupPageInfo;
}
}

/// <summary>
/// Records a parsed expression together with whether any identifier that GetObjectByName resolved
/// during parsing was an ITwoPassIdentifier.
/// </summary>
internal class ExpressionInfo
{
private Expression _expression;

private bool _dependOnTwoPassIdentifiers;

public Expression Expression
{
get
{
return _expression;
}
}

public bool DependOnTwoPassIdentifiers
{
get
{
return _dependOnTwoPassIdentifiers;
}
}

public ExpressionInfo(Expression expression, bool dependOnTwoPassIdentifiers)
{
_expression = expression;
_dependOnTwoPassIdentifiers = dependOnTwoPassIdentifiers;
}
}

internal abstract class ReportScriptContextBase : ScriptEngineContext
{
internal const string c_objReport = "report";

internal const string c_objParameters = "parameters";

/// <summary>
/// Top of a stack of scopes linked through DataScope.Parent. PushDataScope and PopDataScope keep
/// the links, while SetDataScope replaces the top without touching them.
/// </summary>
private DataScope _dataScope;

/// <summary>
/// Reset by Parse before parsing, and set by GetObjectByName while the parse is running, so it only
/// reflects the most recent parse.
/// </summary>
private bool _dependOnTwoPassIdentifiers;

/// <summary>
/// Holds non-null results of InternalGetObjectByName by name. An aggregate object created for a
/// name is therefore reused on later lookups until Reset.
/// </summary>
private Dictionary<string, object> _cache = new Dictionary<string, object>();

public abstract FlexReport Report
{
get;
}

public DataScope DataScope
{
get
{
return _dataScope;
}
}

public ScriptEngine ScriptEngine
{
get
{
return Report.ScriptEngine;
}
}

public override CultureInfo Culture
{
get
{
return Report.ActualCulture;
}
}

public Dictionary<string, object> Cache
{
get
{
return _cache;
}
}

/// <summary>
/// Walks up the chain of parent reports. An error is fatal if any report in the chain does not
/// ignore script errors. For example, a child that ignores errors under a parent that does not
/// gives true, and it gives false only when every report ignores them.
/// </summary>
private bool GetFatal()
{
FlexReport i = this.Report;
while (i != null)
{
if (!i.IgnoreScriptErrors)
{
return true;
}
i = i.ParentReport;
}
return false;
}

/// <summary>
/// The lookup order is the reserved names "report" and "parameters", then the first aggregate whose
/// name matches under the engine's identifier comparison, then the report's script-object handler.
/// Null means the name is unknown here.
/// </summary>
protected virtual object InternalGetObjectByName(string name)
{
if (ScriptEngine.CompareIdent(name, c_objReport) == 0)
{
return Report;
}
if (ScriptEngine.CompareIdent(name, c_objParameters) == 0)
{
return Report.Parameters;
}
foreach (ScriptAggregateInfo i in ScriptAggregateInfo.Aggregates)
{
if (ScriptEngine.CompareIdent(i.Name, name) == 0)
{
// Binds the new aggregate object to the engine's current context, which is this context whenever
// the lookup happens during one of this class's parse or evaluate calls.
return i.CreateMethod((ReportScriptContextBase)ScriptEngine.Context);
}
}
object value = Report.DoOnGetScriptObject(name);
if (value != null)
{
return value;
}
return null;
}

/// <summary>
/// Links the new scope under the current one. Scopes therefore form a stack, and FindDataScope can
/// walk from the top towards the outermost scope.
/// </summary>
public void PushDataScope(DataScope dataScope)
{
dataScope.Parent = _dataScope;
_dataScope = dataScope;
}

/// <summary>
/// Requires a pushed scope. It detaches the popped scope's Parent link before restoring the parent
/// as current.
/// </summary>
public void PopDataScope()
{
DataScope parent = _dataScope.Parent;
_dataScope.Parent = null;
_dataScope = parent;
}

/// <summary>
/// Returns the scope it replaced, so the caller can put it back later with another SetDataScope
/// call.
/// </summary>
public DataScope SetDataScope(DataScope dataScope)
{
DataScope result = _dataScope;
_dataScope = dataScope;
return result;
}

public virtual void Reset()
{
_cache.Clear();
_dataScope = null;
}

/// <summary>
/// Returns null both for empty text and for a parse failure; a failure is reported through
/// Report.DoOnError first. The engine context is swapped for this context only for the duration of
/// the call.
/// </summary>
public ExpressionInfo Parse(string expression)
{
if (string.IsNullOrEmpty(expression))
{
return null;
}
ScriptEngineContext context = ScriptEngine.Context;
try
{
ScriptEngine.Context = this;
_dependOnTwoPassIdentifiers = false;
return new ExpressionInfo(ScriptEngine.ParseExpression(new Script(expression)), _dependOnTwoPassIdentifiers);
}
catch (Exception ex)
{
// Reflection wraps failures of invoked members, so the inner exception is used to give the message
// the real cause.
if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
{
ex = ex.InnerException;
}
Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionParseExpression, expression, ex.Message), ex), GetFatal());
}
finally
{
ScriptEngine.Context = context;
}
return null;
}

/// <summary>
/// The expression is first evaluated with EvaluateTags on so that it produces tagsString. A failure
/// in that step is ignored and leaves tagsString null. Only a failure in
/// expression.PrepareForSecondPass is reported, and that makes the method return false.
/// </summary>
public bool PrepareForSecondPass(Expression expression, object firstPassData, ScriptEngine secondPassEngine, out string tagsString)
{
tagsString = null;
ScriptEngineContext context = ScriptEngine.Context;
try
{
ScriptEngine.Context = this;
bool evaluateTags = ScriptEngine.EvaluateTags;
try
{
ScriptEngine.EvaluateTags = true;
tagsString = ValueToString(expression.Evaluate());
}
catch
{
}
finally
{
ScriptEngine.EvaluateTags = evaluateTags;
}
expression.PrepareForSecondPass(firstPassData, secondPassEngine);
return true;
}
catch (Exception ex)
{
if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
{
ex = ex.InnerException;
}
Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionEvaluateExpression, expression.Text, ex.Message), ex), GetFatal());
}
finally
{
ScriptEngine.Context = context;
}
return false;
}

/// <summary>
/// Returns true with the evaluated value. On failure it reports the error and returns false with
/// onError as the value.
/// </summary>
public bool Evaluate(Expression expression, object onError, out object value)
{
ScriptEngineContext context = ScriptEngine.Context;
try
{
ScriptEngine.Context = this;
value = expression.Evaluate();
return true;
}
catch (Exception ex)
{
if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
{
ex = ex.InnerException;
}
Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionEvaluateExpression, expression.Text, ex.Message), ex), GetFatal());
}
finally
{
ScriptEngine.Context = context;
}
value = onError;
return false;
}

/// <summary>
/// Falls back to defValue in two cases: evaluation fails, or the result is not accepted by
/// TryAsBool.
/// </summary>
public bool Evaluate(Expression expression, bool defValue)
{
object onError;
if (!Evaluate(expression, defValue, out onError))
{
return defValue;
}
if (!TryAsBool(onError, out var value))
{
return defValue;
}
return value;
}

/// <summary>
/// Empty text counts as a successful evaluation with a null result. Otherwise the text is evaluated
/// directly, without a cached Expression.
/// </summary>
public bool Evaluate(string expression, object onError, out object value)
{
if (string.IsNullOrEmpty(expression))
{
value = null;
return true;
}
ScriptEngineContext context = ScriptEngine.Context;
try
{
ScriptEngine.Context = this;
value = ScriptEngine.Evaluate(expression);
return true;
}
catch (Exception ex)
{
if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
{
ex = ex.InnerException;
}
Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionExpression, expression, ex.Message), ex), GetFatal());
}
finally
{
ScriptEngine.Context = context;
}
value = onError;
return false;
}

/// <summary>
/// Has no catch, so parse errors reach the caller; the previous context is still restored.
/// </summary>
public Statement ParseStatement(Script script)
{
ScriptEngineContext context = ScriptEngine.Context;
try
{
ScriptEngine.Context = this;
return ScriptEngine.ParseStatement(script, false);
}
finally
{
ScriptEngine.Context = context;
}
}

/// <summary>
/// Empty scripts are skipped. When fireOnError is false, failures are swallowed silently. When it
/// is true, the message uses the named-script format if the script has a module name and the
/// unnamed format otherwise.
/// </summary>
public void Execute(Script script, bool fireOnError)
{
if (string.IsNullOrEmpty(script.Expression))
{
return;
}
ScriptEngineContext context = ScriptEngine.Context;
try
{
ScriptEngine.Context = this;
ScriptEngine.Execute(script);
}
catch (Exception ex)
{
if (fireOnError)
{
if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
{
ex = ex.InnerException;
}
string message = (string.IsNullOrEmpty(script.ModuleName) ? string.Format(Strings.ScriptEngineUnnamedScriptFailedToExecute, ex.Message) : string.Format(Strings.ScriptEngineScriptFailedToExecute, script.ModuleName, ex.Message));
Report.DoOnError(new ArgumentException(message, ex), GetFatal());
}
}
finally
{
ScriptEngine.Context = context;
}
}

public void Execute(string script, string scriptName, bool fireOnError)
{
if (string.IsNullOrEmpty(script))
{
return;
}
ScriptEngineContext context = ScriptEngine.Context;
try
{
ScriptEngine.Context = this;
ScriptEngine.Execute(script);
}
catch (Exception ex)
{
if (fireOnError)
{
if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
{
ex = ex.InnerException;
}
string message = (string.IsNullOrEmpty(scriptName) ? string.Format(Strings.ScriptEngineUnnamedScriptFailedToExecute, ex.Message) : string.Format(Strings.ScriptEngineScriptFailedToExecute, scriptName, ex.Message));
Report.DoOnError(new ArgumentException(message, ex), GetFatal());
}
}
finally
{
ScriptEngine.Context = context;
}
}

/// <summary>
/// Fields of the current data scope win over everything else and are never cached. Null results are
/// not cached either, so unknown names go through the full lookup each time.
/// </summary>
public override object GetObjectByName(string name)
{
if (_dataScope != null && _dataScope.DataHandler.Fields.m_FieldByName.TryGetValue(name, out DataField value))
{
return value;
}
if (!_cache.TryGetValue(name, out var value2))
{
value2 = InternalGetObjectByName(name);
if (value2 != null)
{
_cache.Add(name, value2);
}
else
{
// Only parent reports that set ExposeScriptObjects are asked. A hit there is returned at once,
// without being cached and without passing the two-pass check below.
FlexReport flexReport = Report.ParentReport;
for (; flexReport != null; flexReport = flexReport.ParentReport)
{
if (flexReport.ExposeScriptObjects)
{
object objectByName = flexReport.ScriptContext.GetObjectByName(name);
if (objectByName != null)
{
return objectByName;
}
}
}
}
}
// Also runs for values taken from the cache, so a cached two-pass identifier still marks the
// expression currently being parsed.
if (value2 is ITwoPassIdentifier)
{
_dependOnTwoPassIdentifiers = true;
}
return value2;
}

public void ParseGlobalScripts()
{
// Parses the report's global scripts under the module name "Report.GlobalScripts" with the global
// flag set. Parse errors reach the caller, because ParseStatement does not catch them.
ParseStatement(new Script(Report.GlobalScripts, "Report.GlobalScripts", isGlobal: true));
}
}

/// <summary>
/// Base for script values computed from a group node. Value() uses the current data scope;
/// Value(arg) first selects an enclosing scope by name or by source object.
/// </summary>
internal abstract class GroupValueWrapperBase
{
private ReportScriptContextBase _scriptContext;

protected abstract object InternalEvaluate(GroupNode groupNode);

public GroupValueWrapperBase(ReportScriptContextBase scriptContext)
{
_scriptContext = scriptContext;
}

/// <summary>
/// A string ident is compared with scope names case-insensitively. Any other ident is compared with
/// each scope's Source by reference. The walk goes outwards through Parent links and throws when
/// nothing matches, while a null ident means the base scope.
/// </summary>
private DataScope FindDataScope(DataScope baseDataScope, object dataScopeIdent)
{
if (dataScopeIdent == null)
{
return baseDataScope;
}
DataScope result;
if (dataScopeIdent is string b)
{
result = baseDataScope;
while (result != null && string.Compare(result.Name, b, StringComparison.OrdinalIgnoreCase) != 0)
{
result = result.Parent;
}
}
else
{
result = baseDataScope;
while (result != null && result.Source != dataScopeIdent)
{
result = result.Parent;
}
}
if (result == null)
{
throw new ScriptException(Strings.ScriptEngineDataScopeNotFound, new object[1] { dataScopeIdent });
}
return result;
}

protected object Evaluate(ReportScriptContextBase scriptContext, Expression dataScopeExpression)
{
DataScope dataScope = scriptContext.DataScope;
if (dataScopeExpression != null)
{
dataScope = FindDataScope(dataScope, dataScopeExpression.Evaluate());
}
// The selected scope must be a group scope. A data scope of any other kind, or no scope, raises a
// ScriptException.
if (!(dataScope is GroupDataScope groupDataScope))
{
throw new ScriptException(Strings.ScriptEngineNotGroupDataScope, new object[1] { dataScope });
}
return InternalEvaluate(groupDataScope.GroupNode);
}

[System.Reflection.Obfuscation(Exclude = true)]
[SmartAssembly.Attributes.DoNotObfuscate]
public object Value()
{
return Evaluate(_scriptContext, null);
}

[System.Reflection.Obfuscation(Exclude = true)]
[SmartAssembly.Attributes.DoNotObfuscate]
public object Value(Expression arg)
{
return Evaluate(_scriptContext, arg);
}
}

internal class GroupValueWrapper : GroupValueWrapperBase
{
public GroupValueWrapper(ReportScriptContextBase scriptContext) : base(scriptContext)
{
}

protected override object InternalEvaluate(GroupNode groupNode)
{
return groupNode.Value;
}
}

internal class GroupRowWrapper : GroupValueWrapperBase
{
public GroupRowWrapper(ReportScriptContextBase scriptContext) : base(scriptContext)
{
}

/// <summary>
/// One-based position among the node's siblings; for example, the third node in its parent list
/// gives 3.
/// </summary>
protected override object InternalEvaluate(GroupNode groupNode)
{
return groupNode.ParentList.IndexOf(groupNode) + 1;
}
}

internal class GroupRowCountWrapper : GroupValueWrapperBase
{
public GroupRowCountWrapper(ReportScriptContextBase scriptContext) : base(scriptContext)
{
}

/// <summary>
/// Number of sibling group nodes in the same parent list, including this one.
/// </summary>
protected override object InternalEvaluate(GroupNode groupNode)
{
return groupNode.ParentList.Count;
}
}

/// <summary>
/// Registry entry for a script aggregate function. HasSecondArgument changes how
/// ScriptAggregate.Value maps its positional arguments.
/// </summary>
internal class ScriptAggregateInfo
{
public string Name;

public CreateScriptAggregate CreateMethod;

public bool HasSecondArgument;

public static readonly ScriptAggregateInfo Sum = new ScriptAggregateInfo
{
Name = "Sum",
CreateMethod = (ReportScriptContextBase scriptContext) => new SumAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Min = new ScriptAggregateInfo
{
Name = "Min",
CreateMethod = (ReportScriptContextBase scriptContext) => new MinAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Max = new ScriptAggregateInfo
{
Name = "Max",
CreateMethod = (ReportScriptContextBase scriptContext) => new MaxAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Avg = new ScriptAggregateInfo
{
Name = "Avg",
CreateMethod = (ReportScriptContextBase scriptContext) => new AvgAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Count = new ScriptAggregateInfo
{
Name = "Count",
CreateMethod = (ReportScriptContextBase scriptContext) => new CountAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo CountDistinct = new ScriptAggregateInfo
{
Name = "CountDistinct",
CreateMethod = (ReportScriptContextBase scriptContext) => new CountDistinctAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Range = new ScriptAggregateInfo
{
Name = "Range",
CreateMethod = (ReportScriptContextBase scriptContext) => new RangeAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Var = new ScriptAggregateInfo
{
Name = "Var",
CreateMethod = (ReportScriptContextBase scriptContext) => new VarAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo VarP = new ScriptAggregateInfo
{
Name = "VarP",
CreateMethod = (ReportScriptContextBase scriptContext) => new VarPAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo StDev = new ScriptAggregateInfo
{
Name = "StDev",
CreateMethod = (ReportScriptContextBase scriptContext) => new StDevAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo StDevP = new ScriptAggregateInfo
{
Name = "StDevP",
CreateMethod = (ReportScriptContextBase scriptContext) => new StDevPAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Median = new ScriptAggregateInfo
{
Name = "Median",
CreateMethod = (ReportScriptContextBase scriptContext) => new MedianAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Mode = new ScriptAggregateInfo
{
Name = "Mode",
CreateMethod = (ReportScriptContextBase scriptContext) => new ModeAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo NthLargest = new ScriptAggregateInfo
{
Name = "NthLargest",
HasSecondArgument = true,
CreateMethod = (ReportScriptContextBase scriptContext) => new NthLargestAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo NthSmallest = new ScriptAggregateInfo
{
Name = "NthSmallest",
HasSecondArgument = true,
CreateMethod = (ReportScriptContextBase scriptContext) => new NthSmallestAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo NthMostFrequent = new ScriptAggregateInfo
{
Name = "NthMostFrequent",
HasSecondArgument = true,
CreateMethod = (ReportScriptContextBase scriptContext) => new NthMostFrequentAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Percentile = new ScriptAggregateInfo
{
Name = "Percentile",
HasSecondArgument = true,
CreateMethod = (ReportScriptContextBase scriptContext) => new PercentileAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Covariance = new ScriptAggregateInfo
{
Name = "Covariance",
HasSecondArgument = true,
CreateMethod = (ReportScriptContextBase scriptContext) => new CovarianceAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo Correlation = new ScriptAggregateInfo
{
Name = "Correlation",
HasSecondArgument = true,
CreateMethod = (ReportScriptContextBase scriptContext) => new CorrelationAggregate
{
ScriptContext = scriptContext
}
};

public static readonly ScriptAggregateInfo WeightedAvg = new ScriptAggregateInfo
{
Name = "WeightedAvg",
HasSecondArgument = true,
CreateMethod = (ReportScriptContextBase scriptContext) => new WeightedAvgAggregate
{
ScriptContext = scriptContext
}
};

/// <summary>
/// InternalGetObjectByName scans this array in order and returns the first name match.
/// </summary>
public static readonly ScriptAggregateInfo[] Aggregates = new ScriptAggregateInfo[20] { Sum, Min, Max, Avg, Count, CountDistinct, Range, Var, VarP, StDev, StDevP, Median, Mode, NthLargest, NthSmallest, NthMostFrequent, Percentile, Covariance, Correlation, WeightedAvg };
}

internal abstract class ScriptAggregate
{
/// <summary>
/// Cache key for an aggregate result. Two calls share a cached result only when the aggregate and
/// the texts of both expressions and the filter are all equal.
/// </summary>
private class ValueKey
{
public ScriptAggregateInfo Info;

public string Expression1;

public string Expression2;

public string Filter;

public override int GetHashCode()
{
return Info.GetHashCode() ^ Expression1.GetHashCode() ^ Expression2.GetHashCode() ^ Filter.GetHashCode();
}

public override bool Equals(object obj)
{
if (obj is ValueKey valueKey && Info == valueKey.Info && Expression1 == valueKey.Expression1 && Expression2 == valueKey.Expression2)
{
return Filter == valueKey.Filter;
}
return false;
}
}

public ReportScriptContextBase ScriptContext;

/// <summary>
/// Identifies the aggregate, both for the cache key and for argument mapping in Value.
/// </summary>
public abstract ScriptAggregateInfo Info
{
get;
}

protected abstract object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression);

private DataScope FindDataScope(DataScope baseDataScope, object dataScopeIdent)
{
if (dataScopeIdent == null)
{
return baseDataScope;
}
DataScope dataScope;
if (dataScopeIdent is string b)
{
dataScope = baseDataScope;
while (dataScope != null && string.Compare(dataScope.Name, b, StringComparison.OrdinalIgnoreCase) != 0)
{
dataScope = dataScope.Parent;
}
}
else
{
dataScope = baseDataScope;
while (dataScope != null && dataScope.Source != dataScopeIdent)
{
dataScope = dataScope.Parent;
}
}
if (dataScope == null)
{
throw new ScriptException(Strings.ScriptEngineDataScopeNotFound, new object[1] { dataScopeIdent });
}
return dataScope;
}

/// <summary>
/// Runs only when the report enables aggregates on report fields. It resets detail-section fields,
/// so each record's evaluation does not carry over field state from the previous record.
/// </summary>
private void ResetDetailsReportFields(ReportScriptContextBase context)
{
FlexReport report = context.Report;
if (!report.BehaviorOptions.EnableAggregatesOnReportFields)
{
return;
}
foreach (FieldBase field in report.Fields)
{
if (field.Section == FieldSections.Details)
{
field.ResetState();
}
}
}

/// <summary>
/// Missing second expressions and filters are keyed as empty strings, so absent and empty compare
/// equal. A cached result on the scope is returned without scanning. Otherwise the scope's data
/// handler is rewound and scanned inside a BookmarkHolder, and the result is stored on that same
/// scope.
/// </summary>
public object Evaluate(ReportScriptContextBase context, Expression aggregateExpression1, Expression aggregateExpression2, Expression dataScopeExpression, Expression filterExpression)
{
DataScope dataScope = context.DataScope;
if (dataScopeExpression != null)
{
dataScope = FindDataScope(dataScope, dataScopeExpression.Evaluate());
}
ValueKey key = new ValueKey
{
Info = Info,
Expression1 = aggregateExpression1.Text,
Expression2 = ((aggregateExpression2 == null) ? string.Empty : aggregateExpression2.Text),
Filter = ((filterExpression == null) ? string.Empty : filterExpression.Text)
};
if (dataScope.TryGetCachedValue(key, out var result))
{
return result;
}
using (new BookmarkHolder(dataScope.DataHandler))
{
dataScope.DataHandler.MoveFirst();
result = InternalEvaluate(context, dataScope.DataHandler, aggregateExpression1, aggregateExpression2, filterExpression);
}
dataScope.AddCachedValue(key, result);
return result;
}

/// <summary>
/// Records pass when there is no filter, and also when the filter result is not accepted by
/// TryAsBool. Only a filter result read as false excludes a record.
/// </summary>
protected bool ProcessRecord(Expression filterExpression)
{
if (filterExpression == null)
{
return true;
}
if (ScriptEngineContext.TryAsBool(filterExpression.Evaluate(), out var value))
{
return value;
}
return true;
}

/// <summary>
/// Produces count, sum and sum of squares over the filtered records. For example, values 2 and 3
/// give count 2, sum 5 and sum2 13.
/// </summary>
protected void DoAggregate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression, Expression filterExpression, out int count, out double sum, out double sum2)
{
count = 0;
sum = 0.0;
sum2 = 0.0;
dataHandler.MoveFirst();
while (!dataHandler.EOF())
{
ResetDetailsReportFields(context);
// Conversion uses the report culture, as the min, max and two-expression paths do. Values that fail
// to convert are skipped and do not count.
if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression.Evaluate(), context.Culture, nullAsZero: false, out var num))
{
count++;
sum += num;
sum2 += num * num;
}
dataHandler.MoveNext();
}
}

/// <summary>
/// Keeps a record only when both X and Y convert, so the pairs stay aligned. It then returns sums
/// of products of deviations from the means. For example, X 1,2,3 and Y 2,4,6 have means 2 and 4,
/// which gives sumxy 4, sumx2 2 and sumy2 8. When no record is kept, count is zero and all three
/// sums are zero.
/// </summary>
protected void DoAggregate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateXExpression, Expression aggregateYExpression, Expression filterExpression, out int count, out double sumxy, out double sumx2, out double sumy2)
{
List<double> list = new List<double>();
List<double> list2 = new List<double>();
dataHandler.MoveFirst();
while (!dataHandler.EOF())
{
ResetDetailsReportFields(context);
if (ProcessRecord(filterExpression))
{
double value;
bool flag = ScriptEngine.TryToDbl(aggregateXExpression.Evaluate(), context.Culture, nullAsZero: false, out value);
double value2;
bool flag2 = ScriptEngine.TryToDbl(aggregateYExpression.Evaluate(), context.Culture, nullAsZero: false, out value2);
if (flag && flag2)
{
list.Add(value);
list2.Add(value2);
}
}
dataHandler.MoveNext();
}
sumxy = 0.0;
sumx2 = 0.0;
sumy2 = 0.0;
count = list.Count;
if (count == 0)
{
return;
}
double num = list.Average();
double num2 = list2.Average();
for (int i = 0; i < count; i++)
{
double num3 = list[i] - num;
double num4 = list2[i] - num2;
sumxy += num3 * num4;
sumx2 += num3 * num3;
sumy2 += num4 * num4;
}
}

[System.Reflection.Obfuscation(Exclude = true)]
[SmartAssembly.Attributes.DoNotObfuscate]
public object Value(Expression arg1)
{
return Value(arg1, null, null, null);
}

[System.Reflection.Obfuscation(Exclude = true)]
[SmartAssembly.Attributes.DoNotObfuscate]
public object Value(Expression arg1, Expression arg2)
{
return Value(arg1, arg2, null, null);
}

[System.Reflection.Obfuscation(Exclude = true)]
[SmartAssembly.Attributes.DoNotObfuscate]
public object Value(Expression arg1, Expression arg2, Expression arg3)
{
return Value(arg1, arg2, arg3, null);
}

/// <summary>
/// For two-argument aggregates the order is (expr1, expr2, filter, scope). For the others it is
/// (expr, filter, scope) and arg4 is ignored. For example, Sum(x, f, s) filters by f within scope
/// s.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
[SmartAssembly.Attributes.DoNotObfuscate]
public object Value(Expression arg1, Expression arg2, Expression arg3, Expression arg4)
{
if (Info.HasSecondArgument)
{
return Evaluate(ScriptContext, arg1, arg2, arg4, arg3);
}
return Evaluate(ScriptContext, arg1, null, arg3, arg2);
}
}

internal class SumAggregate : ScriptAggregate
{
public override ScriptAggregateInfo Info => ScriptAggregateInfo.Sum;

protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
{
DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out var _, out var sum, out var _);
return sum;
}
}

internal class MinAggregate : ScriptAggregate
{
public override ScriptAggregateInfo Info => ScriptAggregateInfo.Min;

/// <summary>
/// Tracks minimums separately for numbers, dates and strings. The result prefers a numeric minimum,
/// then a date, then a string. The type-specific branches exclude each other, so a date is never
/// converted to a number. When no value is non-null it returns int 0, not a double.
/// </summary>
protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
{
bool flag = false;
bool flag2 = false;
string text = null;
DateTime dateTime = new DateTime(0L);
double num = double.MaxValue;
int num2 = 0;
dataHandler.MoveFirst();
while (!dataHandler.EOF())
{
if (ProcessRecord(filterExpression))
{
object obj = aggregateExpression1.Evaluate();
if (!Utils.IsNull(obj))
{
num2++;
if (obj is DateTime)
{
if (!flag2 || DateTime.Compare(dateTime, (DateTime)obj) > 0)
{
dateTime = (DateTime)obj;
}
flag2 = true;
}
else if (ScriptEngine.TryToDbl(obj, context.Culture, nullAsZero: false, out var value))
{
if (value < num)
{
num = value;
}
flag = true;
}
else
{
string text2 = obj.ToString();
// Strings are compared with the report culture's rules, not ordinally.
if (text == null || context.Culture.CompareInfo.Compare(text, text2) > 0)
{
text = text2;
}
}
}
}
dataHandler.MoveNext();
}
if (num2 == 0)
{
return 0;
}
if (flag)
{
return num;
}
if (flag2)
{
return dateTime;
}
return text;
}
}

internal class MaxAggregate : ScriptAggregate
{
public override ScriptAggregateInfo Info => ScriptAggregateInfo.Max;

/// <summary>
/// Mirrors MinAggregate with every comparison reversed and double.MinValue as the start value. It
/// uses the same priority of number, then date, then string, and returns int 0 when no value is
/// non-null.
/// </summary>
protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
{
bool flag = false;
bool flag2 = false;
string text = null;
DateTime dateTime = new DateTime(0L);
double num = double.MinValue;
int num2 = 0;
dataHandler.MoveFirst();
while (!dataHandler.EOF())
{
if (ProcessRecord(filterExpression))
{
object obj = aggregateExpression1.Evaluate();
if (!Utils.IsNull(obj))
{
num2++;
if (obj is DateTime)
{
if (!flag2 || DateTime.Compare(dateTime, (DateTime)obj) < 0)
{
dateTime = (DateTime)obj;
}
flag2 = true;
}
else if (ScriptEngine.TryToDbl(obj, context.Culture, nullAsZero: false, out var value))
{
if (value > num)
{
num = value;
}
flag = true;
}
else
{
string text2 = obj.ToString();
if (text == null || context.Culture.CompareInfo.Compare(text, text2) < 0)
{
text = text2;
}
}
}
}
dataHandler.MoveNext();
}
if (num2 == 0)
{
return 0;
}
if (flag)
{
return num;
}
if (flag2)
{
return dateTime;
}
return text;
}
}

internal class AvgAggregate : ScriptAggregate
{
public override ScriptAggregateInfo Info => ScriptAggregateInfo.Avg;

/// <summary>
/// Divides the converted sum by the count of converted values, for example 5 / 2 = 2.5. With no
/// converted values it returns 0.0 rather than dividing by zero.
/// </summary>
protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
{
DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out var count, out var sum, out var _);
if (count != 0)
{
return sum / count;
}
return 0.0;
}
}
}
