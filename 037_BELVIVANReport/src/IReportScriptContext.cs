namespace BELVIVAN.Report
{
	/// <summary>
	/// An interface agnostic to the underlying scripting environment. Used in expression evaluation.
	/// </summary>
	public interface IReportScriptContext
	{
		/// <summary>
		/// GetObjectByName and IsNameDefined look names up in whatever script environment sits
		/// behind this interface.
		/// </summary>
		object GetObjectByName(string name);
		bool IsNameDefined(string name);
	}
}
