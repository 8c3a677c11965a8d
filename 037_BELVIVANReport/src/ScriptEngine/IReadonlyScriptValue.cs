namespace BELVIVAN.Report.ScriptEngine
{
	/// <summary>
	/// Interface for read-only scripting data.
	/// </summary>
	internal interface IReadonlyScriptValue
	{
		/// <summary>
		/// Read-only view. Setting a value needs IScriptValue.
		/// </summary>
		object GetValue();
	}
}
