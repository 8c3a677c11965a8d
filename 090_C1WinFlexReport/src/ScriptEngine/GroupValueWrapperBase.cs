/*
 * Base for script objects that read something from a group node. Value starts at the context's
 * current data scope and may climb to an ancestor chosen by the script argument. That scope must
 * be a group scope, and its GroupNode is handed to the subclass.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.ScriptEngine
{
	abstract class GroupValueWrapperBase
	{
		private ReportScriptContextBase _scriptContext;

		public GroupValueWrapperBase(ReportScriptContextBase scriptContext)
		{
			_scriptContext = scriptContext;
		}

		/// <summary>
		/// Walks up the Parent chain from the base scope. A string matches Name case-insensitively;
		/// any other object matches Source by reference. A null identifier returns the base scope,
		/// and no match throws.
		/// </summary>
		DataScope FindDataScope(DataScope baseDataScope, object dataScopeIdent)
		{
			if (dataScopeIdent == null)
				return baseDataScope;

			string ns = dataScopeIdent as string;
			DataScope dataScope;
			if (ns != null )
			{
				dataScope = baseDataScope;
				while (dataScope != null && string.Compare(dataScope.Name, ns, StringComparison.OrdinalIgnoreCase) != 0)
					dataScope = dataScope.Parent;
			}
			else
			{
				dataScope = baseDataScope;
				while (dataScope != null && dataScope.Source != dataScopeIdent)
					dataScope = dataScope.Parent;
			}

			if (dataScope == null)
				throw new ScriptException(Strings.ScriptEngineDataScopeNotFound, dataScopeIdent);

			return dataScope;
		}

		protected object Evaluate(ReportScriptContextBase scriptContext, Expression dataScopeExpression)
		{
			DataScope dataScope = scriptContext.DataScope;
			if (dataScopeExpression != null)
				dataScope = FindDataScope(dataScope, dataScopeExpression.Evaluate());
			GroupDataScope groupDataScope = dataScope as GroupDataScope;
			// A scope of any other type throws a ScriptException rather than reaching
			// InternalEvaluate.
			if (groupDataScope == null)
				throw new ScriptException(Strings.ScriptEngineNotGroupDataScope, dataScope);
			return InternalEvaluate(groupDataScope.GroupNode);
		}

		protected abstract object InternalEvaluate(GroupNode groupNode);

		[Obfuscation(Exclude = true), DoNotObfuscate]
		public object Value()
		{
			return Evaluate(_scriptContext, null);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		public object Value(Expression arg)
		{
			return Evaluate(_scriptContext, arg);
		}
	}
}
