/*
 * Declares read-only and writable script value contracts; the writable one adds to GetValue a
 * SetValue that also receives the script engine.
 */
using System.Reflection;
using GrapeCity.FlexReport.Definitions.ScriptInternal;
using System.Runtime;
using GrapeCity.FlexReport;

namespace C1.Win.FlexReport.ScriptEngine
{
	#region IReadOnlyScriptValue
	internal interface IReadonlyScriptValue
	{
		object GetValue();
	}
	#endregion

	#region IScriptValue
	[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
	internal interface IScriptValue : IReadonlyScriptValue
	{
		void SetValue( object value, ScriptEngine scriptEngine );
	}
	#endregion
}
