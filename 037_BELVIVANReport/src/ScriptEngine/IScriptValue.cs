using System.Reflection;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report.ScriptEngine
{
	/// <summary>
	/// Interface for scripting data that can both be get and set.
	/// </summary>
	[Obfuscation(Exclude = true)]
	[DoNotObfuscate]
	internal interface IScriptValue : IReadonlyScriptValue
	{
		/// <summary>
		/// The engine is passed in with the value, so a setter can use engine state.
		/// </summary>
		void SetValue(object value, ScriptEngine scriptEngine);
	}
}
