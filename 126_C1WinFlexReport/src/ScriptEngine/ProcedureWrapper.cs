/*
 * Wraps a script procedure statement so the engine can call it and collect a result. Call clears
 * ReturnValue, runs the statement, then returns ReturnValue as it stands afterwards, or null when
 * CanReturnValue is false.
 */
using System.Collections;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport.ScriptEngine
{
	internal class ProcedureWrapper
	{
		public ProcedureStatement Statement;
		public bool CanReturnValue;
		public object ReturnValue;

		public ProcedureWrapper(ProcedureStatement functionStatement, bool canReturnValue)
		{
			this.Statement = functionStatement;
			this.CanReturnValue = canReturnValue;
		}

		public object Call(ScriptEngine scriptEngine, ArrayList parameters)
		{
			this.ReturnValue = null;
			this.Statement.Call(scriptEngine, parameters);
			if (!this.CanReturnValue)
			{
				return null;
			}
			else
			{
				return this.ReturnValue;
			}
		}

		public override string ToString()
		{
			return Statement.Name;
		}
	}
}
