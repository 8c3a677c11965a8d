/*
 * Factory signature that makes a ScriptAggregate for a given script context.
 */
namespace BELVIVAN.Report.ScriptEngine
{
	internal delegate ScriptAggregate CreateScriptAggregate(ReportScriptContextBase scriptContext);
}
