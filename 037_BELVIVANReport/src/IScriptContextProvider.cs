using System.Linq;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Util;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Allows to propagate ReportScriptContext through the chain of report objects,
	/// so it can be shared among them without requesting it from the report each time.
	/// </summary>
	internal interface IScriptContextProvider
	{
		/// <summary>
		/// Shared context, so each object in the chain reuses it instead of asking the report
		/// again.
		/// </summary>
		ReportScriptContextBase ScriptContext { get; }
		void OnChanged(object sender);
	}
}
