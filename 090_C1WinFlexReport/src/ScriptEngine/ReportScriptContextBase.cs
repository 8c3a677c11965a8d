/*
 * Binds the report's script engine to one report: it resolves identifiers met by scripts and runs
 * parsing, evaluation and execution. Every entry point saves ScriptEngine.Context, installs this
 * context, and restores the old one in finally, so the caller's context is back afterwards.
 * Failures are unwrapped from a TargetInvocationException to its inner exception and passed to
 * Report.DoOnError, with GetFatal deciding whether they are fatal. Data scopes pushed here form
 * the Parent chain that aggregates and group wrappers climb, and resolved names are cached until
 * Reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.FlexReport.ScriptEngine
{
	/// <summary>
	/// Pairs a parsed expression with whether any identifier resolved while parsing it was a
	/// two-pass value.
	/// </summary>
	class ExpressionInfo
	{
		Expression _expression;
		bool _dependOnTwoPassIdentifiers;

		public ExpressionInfo(Expression expression, bool dependOnTwoPassIdentifiers)
		{
			_expression = expression;
			_dependOnTwoPassIdentifiers = dependOnTwoPassIdentifiers;
		}

		public Expression Expression
		{
			get { return _expression; }
		}

		public bool DependOnTwoPassIdentifiers
		{
			get { return _dependOnTwoPassIdentifiers; }
		}
	}

	abstract class ReportScriptContextBase : ScriptEngineContext
	{
		internal const string c_objReport = "report";
		internal const string c_objParameters = "parameters";

		// local members
		DataScope _dataScope;
		/// <summary>
		/// Names resolved by InternalGetObjectByName, so each aggregate or report object is built
		/// once per name until Reset clears it.
		/// </summary>
		Dictionary<string, object> _cache = new Dictionary<string, object>();
		/// <summary>
		/// Set by GetObjectByName when a resolved object is an ITwoPassIdentifier. Parse clears it
		/// before parsing and copies it into the ExpressionInfo.
		/// </summary>
		bool _dependOnTwoPassIdentifiers;

		//-------------------------------------------------------------------------------
		#region ** fatal
		bool GetFatal()
		{
			// Fatal as soon as any report in the chain does not ignore script errors. For example,
			// a child that ignores errors under a parent that does not still yields true.
			for (C1FlexReport report = Report; report != null; report = report.ParentReport)
				if (!report.IgnoreScriptErrors)
					return true;
			return false;
		}
		#endregion
		//-------------------------------------------------------------------------------
		#region ** object model
		public abstract C1FlexReport Report { get; }

		/// <summary>
		/// Resolution order: the report itself, its parameters, the aggregate registry, then the
		/// report's DoOnGetScriptObject hook.
		/// </summary>
		protected virtual object InternalGetObjectByName(string name)
		{
			if (C1.Win.FlexReport.ScriptEngine.ScriptEngine.CompareIdent(name, c_objReport) == 0)
				return Report;
			if (C1.Win.FlexReport.ScriptEngine.ScriptEngine.CompareIdent(name, c_objParameters) == 0)
				return Report.Parameters;
			foreach (ScriptAggregateInfo info in ScriptAggregateInfo.Aggregates)
				if (C1.Win.FlexReport.ScriptEngine.ScriptEngine.CompareIdent(info.Name, name) == 0)
					return info.CreateMethod((ReportScriptContextBase)ScriptEngine.Context);

			object value = Report.DoOnGetScriptObject(name);
			if (value != null)
				return value;

			return null;
		}

		/// <summary>
		/// Chains the new scope to the current one through Parent, which is the chain FindDataScope
		/// walks.
		/// </summary>
		public void PushDataScope(DataScope dataScope)
		{
			dataScope.Parent = _dataScope;
			_dataScope = dataScope;
		}

		/// <summary>
		/// Detaching the popped scope's Parent keeps it from holding onto the chain.
		/// </summary>
		public void PopDataScope()
		{
			DataScope parent = _dataScope.Parent;
			_dataScope.Parent = null;
			_dataScope = parent;
		}

		/// <summary>
		/// Replaces the current scope without touching Parent links, and returns the old one so the
		/// caller can put it back.
		/// </summary>
		public DataScope SetDataScope(DataScope dataScope)
		{
			DataScope oldValue = _dataScope;
			_dataScope = dataScope;
			return oldValue;
		}

		public virtual void Reset()
		{
			_cache.Clear();
			_dataScope = null;
		}

		public ExpressionInfo Parse(string expression)
		{
			if (String.IsNullOrEmpty(expression))
				return null;

			ScriptEngineContext oldContext = ScriptEngine.Context;
			try
			{
				ScriptEngine.Context = this;
				// Cleared here because GetObjectByName sets it while the expression is being
				// parsed.
				_dependOnTwoPassIdentifiers = false;
				return new ExpressionInfo( ScriptEngine.ParseExpression(new Script(expression)), _dependOnTwoPassIdentifiers );
			}
			catch (Exception e)
			{
				// Reflection-invoked script members wrap their failure, so the inner exception
				// carries the useful message.
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Report.DoOnError(new ArgumentException(String.Format(Strings.ScriptEngineExceptionParseExpression, expression, e.Message), e), GetFatal());
			}
			finally
			{
				ScriptEngine.Context = oldContext;
			}
			return null;
		}

		public bool PrepareForSecondPass(Expression expression, object firstPassData, ScriptEngine secondPassEngine, out string tagsString)
		{
			tagsString = null;
			ScriptEngineContext oldContext = ScriptEngine.Context;
			try
			{
				ScriptEngine.Context = this;

				// Tags are evaluated with EvaluateTags switched on and then restored. A failure
				// there is ignored and leaves tagsString null, but preparation still goes on.
				bool oldEvaluateTags = ScriptEngine.EvaluateTags;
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
					ScriptEngine.EvaluateTags = oldEvaluateTags;
				}

				expression.PrepareForSecondPass(firstPassData, secondPassEngine);
				return true;
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Report.DoOnError(new ArgumentException(String.Format(Strings.ScriptEngineExceptionEvaluateExpression, expression.Text, e.Message), e), GetFatal());
			}
			finally
			{
				ScriptEngine.Context = oldContext;
			}
			return false;
		}

		public bool Evaluate(Expression expression, object onError, out object value)
		{
			ScriptEngineContext oldContext = ScriptEngine.Context;
			try
			{
				ScriptEngine.Context = this;
				value = expression.Evaluate();
				return true;
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Report.DoOnError(new ArgumentException(String.Format(Strings.ScriptEngineExceptionEvaluateExpression, expression.Text, e.Message), e), GetFatal());
			}
			finally
			{
				ScriptEngine.Context = oldContext;
			}
			value = onError;
			return false;
		}

		/// <summary>
		/// Falls back to defValue both when evaluation fails and when the result cannot be read as
		/// a bool.
		/// </summary>
		public bool Evaluate(Expression expression, bool defValue)
		{
			object value;
			if (!Evaluate(expression, defValue, out value))
				return defValue;

			bool res;
			if (!TryAsBool(value, out res))
				return defValue;

			return res;
		}

		public bool Evaluate(string expression, object onError, out object value)
		{
			// An empty expression counts as success with a null value, not as an error.
			if (String.IsNullOrEmpty(expression))
			{
				value = null;
				return true;
			}

			ScriptEngineContext oldContext = ScriptEngine.Context;
			try
			{
				ScriptEngine.Context = this;
				value = ScriptEngine.Evaluate(expression);
				return true;
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Report.DoOnError(new ArgumentException(String.Format(Strings.ScriptEngineExceptionExpression, expression, e.Message), e), GetFatal());
			}
			finally
			{
				ScriptEngine.Context = oldContext;
			}
			value = onError;
			return false;
		}

		/// <summary>
		/// No catch here, so parse errors propagate to the caller instead of going through
		/// DoOnError.
		/// </summary>
		public Statement ParseStatement(Script script)
		{
			ScriptEngineContext oldContext = ScriptEngine.Context;
			try
			{
				ScriptEngine.Context = this;
				return ScriptEngine.ParseStatement(script, false);
			}
			finally
			{
				ScriptEngine.Context = oldContext;
			}
		}

		public void Execute(Script script, bool fireOnError)
		{
			if (String.IsNullOrEmpty(script.Expression))
				return;
			
			ScriptEngineContext oldContext = ScriptEngine.Context;
			try
			{
				ScriptEngine.Context = this;
				ScriptEngine.Execute(script);
			}
			catch (Exception e)
			{
				// With fireOnError false, the exception is swallowed and the script simply stops.
				if (fireOnError)
				{
					if (e is TargetInvocationException && e.InnerException != null)
						e = e.InnerException;

					string message;
					if (String.IsNullOrEmpty(script.ModuleName))
						message = String.Format(Strings.ScriptEngineUnnamedScriptFailedToExecute, e.Message);
					else
						message = String.Format(Strings.ScriptEngineScriptFailedToExecute, script.ModuleName, e.Message);
					Report.DoOnError(new ArgumentException(message, e), GetFatal());
				}
			}
			finally
			{
				ScriptEngine.Context = oldContext;
			}
		}

		public void Execute(string script, string scriptName, bool fireOnError)
		{
			if (String.IsNullOrEmpty(script))
				return;

			ScriptEngineContext oldContext = ScriptEngine.Context;
			try
			{
				ScriptEngine.Context = this;
				ScriptEngine.Execute(script);
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;

				if (fireOnError)
				{
					string message;
					if (String.IsNullOrEmpty(scriptName))
						message = String.Format(Strings.ScriptEngineUnnamedScriptFailedToExecute, e.Message);
					else
						message = String.Format(Strings.ScriptEngineScriptFailedToExecute, scriptName, e.Message);
					Report.DoOnError(new ArgumentException(message, e), GetFatal());
				}
			}
			finally
			{
				ScriptEngine.Context = oldContext;
			}
		}

		/// <summary>
		/// Fields of the current data scope are checked first and are neither cached nor flagged as
		/// two-pass.
		/// </summary>
		public override object GetObjectByName(string name)
		{
			if (_dataScope != null)
			{
				DataField field;
				if (_dataScope.DataHandler.Fields.m_FieldByName.TryGetValue(name, out field))
					return field;
			}

			object res;
			if (!_cache.TryGetValue(name, out res))
			{
				res = InternalGetObjectByName(name);
				// Only non-null results are cached, so an unknown name is looked up again on every
				// call.
				if (res != null)
					_cache.Add(name, res);
				else
				{
					// A value found in a parent report that exposes its script objects is returned
					// at once. It is not cached here and does not set this context's two-pass
					// flag.
					for (C1FlexReport parentReport = Report.ParentReport; parentReport != null; parentReport = parentReport.ParentReport)
					{
						if (parentReport.ExposeScriptObjects)
						{
							object val = parentReport.ScriptContext.GetObjectByName(name);
							if (val != null)
								return val;
						}
					}
				}
			}

			// Checked on cache hits too, so an expression parsed after the name was cached is
			// still flagged.
			if (res is ITwoPassIdentifier)
				_dependOnTwoPassIdentifiers = true;

			return res;
		}

		public void ParseGlobalScripts()
		{
			// Parse errors propagate, since ParseStatement does not catch them.
			ParseStatement(new Script(Report.GlobalScripts, "Report.GlobalScripts", true));
		}
		#endregion
		//-------------------------------------------------------------------------------
		#region ** properties
		public DataScope DataScope
		{
			get { return _dataScope; }
		}

		public ScriptEngine ScriptEngine
		{
			get { return Report.ScriptEngine; }
		}

		/// <summary>
		/// The culture that aggregates pass to TryToDbl when converting values to numbers.
		/// </summary>
		public override CultureInfo Culture
		{
			get { return Report.ActualCulture; }
		}

		public Dictionary<string, object> Cache
		{
			get { return _cache; }
		}
		#endregion
	}
}
