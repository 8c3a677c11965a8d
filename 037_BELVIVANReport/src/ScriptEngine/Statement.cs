/*
 * Runs parsed script statements, which are chained into blocks through _next. Each Execute does
 * its own work and then calls base.Execute, which runs the next statement, so a block runs by
 * executing its first statement. Conditions count as true when ScriptEngine.ToDbl gives a nonzero
 * number. A procedure call binds its arguments to parameter expressions, runs the body, and then
 * copies parameter values back into argument variables.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BELVIVAN.Report.ScriptEngine
{
	class Statement
	{
		/// <summary>
		/// The statement that follows in the same block, or null at the end of it. Execution
		/// recurses down this chain, so stack depth grows with the length of a block.
		/// </summary>
		internal Statement _next;

		public virtual void Execute(ScriptEngine scriptEngine)
		{
			if (_next != null)
				_next.Execute(scriptEngine);
		}
	}

	class AssignStatement : Statement 
	{
		internal UserExpression _lValue;
		internal Expression _expr;

		public override void Execute(ScriptEngine scriptEngine)
		{
			// With no target, the expression is evaluated only for its side effects.
			if (_lValue != null)
				_lValue.SetObjectValue(_expr.Evaluate());
			else
				_expr.Evaluate();
			base.Execute(scriptEngine);
		}
	}

	class IfStatement : Statement 
	{
		/// <summary>
		/// Each _tests[i] guards _blocks[i], so both lists stay the same length and keep the same
		/// order.
		/// </summary>
		internal List<Expression> _tests = new List<Expression>();
		internal List<Statement> _blocks = new List<Statement>();
		public override void Execute(ScriptEngine scriptEngine)
		{
			int n = _tests.Count;
			for (int i = 0; i < n; i++)
			{
				// Only the first nonzero test runs its block; the tests after it are not
				// evaluated.
				if (scriptEngine.ToDbl(_tests[i].Evaluate()) != 0)
				{
					_blocks[i].Execute(scriptEngine);
					break;
				}
			}
			base.Execute(scriptEngine);
		}
	}

	class ForStatement : Statement 
	{
		internal AssignStatement _for;
		internal Expression _to;
		internal Expression _step;
		internal Statement _body;

		public override void Execute(ScriptEngine scriptEngine)
		{
			_for.Execute(scriptEngine);
			// The step defaults to 1. The step and the limit are evaluated once, before the loop,
			// so changing them in the body has no effect.
			double step = (_step == null) ? 1 : scriptEngine.ToDbl(_step.Evaluate());
			double to = scriptEngine.ToDbl(_to.Evaluate());
			// A zero step never moves the counter past the limit.
			if (step == 0) throw new Exception(Strings.ScriptEngineExceptionInfiniteLoop);
			while (true)
			{
				double d = scriptEngine.ToDbl(_for._lValue.Evaluate());
				// For example, starting at 1 with a limit of 3 and a step of 1, the body runs for
				// 1, 2 and 3, and the loop stops at 4. Starting at 3 with a limit of 1 and a step
				// of -1, it runs for 3, 2 and 1.
				if (step > 0 && d > to || step < 0 && d < to) break;
				_body.Execute(scriptEngine);
				// The counter is read again after the body, so any assignment to it inside the
				// body carries into the next value.
				_for._lValue.SetObjectValue(scriptEngine.ToDbl(_for._lValue.Evaluate()) + step);
			}
			base.Execute(scriptEngine);
		}
	}

	class WhileStatement : Statement 
	{
		internal Expression _expr;
		internal Statement _body;

		public override void Execute(ScriptEngine scriptEngine)
		{
			while (scriptEngine.ToDbl(_expr.Evaluate()) != 0)
			{
				_body.Execute(scriptEngine);
			}
			base.Execute(scriptEngine);
		}		
	}

	class ProcedureStatement : Statement 
	{
		internal string Name;
		internal ArrayList Params;
		internal Statement Body;

		public void Call(ScriptEngine scriptEngine, ArrayList parameters)
		{
			// Arguments come only from the last entry of parameters, and only when that entry is
			// an ArrayList of expressions; otherwise the call has no arguments.
			var ar = parameters != null 
				&& parameters.Count > 0
				&& parameters[parameters.Count-1] is ArrayList
				? parameters[parameters.Count-1] as ArrayList
				: new ArrayList();
			for (int i = 0; i < ar.Count; i++)
			{
				var val = (ar[i] as Expression).Evaluate();
				(Params[i] as UserExpression).SetObjectValue(val);
			}

			Body.Execute(scriptEngine);

			// Writing back into argument variables lets the procedure change the caller's
			// variables.
			for (int i = 0; i < ar.Count; i++)
			{
                var e = Params[i] as Expression;
				if (ar[i] is UserExpression &&
					// if argument pass type not specified or expicitly defined as ByRef restore it
					// else let script fail
					(e._argPassType == 0 || e._argPassType == 1))
				{
					var val = e.Evaluate();
					(ar[i] as UserExpression).SetObjectValue(val);
				}
			}
		}
	}
}
