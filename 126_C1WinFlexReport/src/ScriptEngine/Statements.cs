/*
 * Runs script statements as a linked chain: each node does its own work and then calls the base
 * Execute, which hands control to _next, so one call on the first node runs the whole sequence.
 * The assignment, conditional and loop nodes evaluate Expression objects and treat any value that
 * ScriptEngine.ToDbl turns into a nonzero number as true. Assignment targets and loop variables
 * are UserExpression instances, and writes go through their SetObjectValue. A procedure node binds
 * argument values into its parameter expressions, runs its body, and then copies parameter values
 * back into caller variables for some pass types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Win.C1Document;

namespace C1.Win.FlexReport.ScriptEngine
{
    //------------------------------------------------------------------------------
    /// <summary>
    /// Internal.
    /// </summary>
    internal class Statement
    {
        /// <summary>
        /// The following statement in the sequence; null ends the chain.
        /// </summary>
        internal Statement _next;

        public virtual void Execute(ScriptEngine scriptEngine)
        {
            // Every override calls this last, so a node's own work always finishes before the rest
            // of the chain runs, and each statement adds one level of call depth.
            if (_next != null)
                _next.Execute(scriptEngine);
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Internal.
    /// </summary>
    internal class AssignStatement : Statement
    {
        internal UserExpression _lValue;
        internal Expression _expr;

        public override void Execute(ScriptEngine scriptEngine)
        {

            // With no target, the expression is evaluated only for its side effects and the result
            // is discarded.
            if (_lValue != null)
            {
                _lValue.SetObjectValue(_expr.Evaluate());
            }
            else
            {
                _expr.Evaluate();
            }
            base.Execute(scriptEngine);
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Internal.
    /// </summary>
    internal class IfStatement : Statement
    {
        /// <summary>
        /// Parallel lists: _tests[i] guards _blocks[i], so _blocks needs at least as many entries
        /// as _tests.
        /// </summary>
        internal List<Expression> _tests = new List<Expression>();
        internal List<Statement> _blocks = new List<Statement>();

        public override void Execute(ScriptEngine scriptEngine)
        {
            int cnt = _tests.Count;
            for (int i = 0; i < cnt; i++)
            {
                // Tests are evaluated in order and the first one that gives a nonzero number runs
                // its block; later tests are not evaluated, and if none passes no block runs.
                if (scriptEngine.ToDbl(_tests[i].Evaluate()) != 0)
                {
                    _blocks[i].Execute(scriptEngine);
                    break;
                }

            }
            base.Execute(scriptEngine);
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Internal.
    /// </summary>
    internal class ForStatement : Statement
    {
        internal AssignStatement _for;
        internal Expression _to;
        internal Expression _step;
        internal Statement _body;

        public override void Execute(ScriptEngine scriptEngine)
        {
            double stepValue;
            // The initial assignment runs once, and the step and limit are evaluated once after
            // it, so changes the body makes to their source values do not affect this loop.
            _for.Execute(scriptEngine);
            stepValue = _step == null ? 1 : scriptEngine.ToDbl(_step.Evaluate());
            double dblTo = scriptEngine.ToDbl(_to.Evaluate());

            // A zero step would never move the variable toward the limit, so the loop is refused
            // before it starts.
            if (stepValue == 0)
            {
                throw new System.Exception(Strings.ScriptEngineExceptionInfiniteLoop);
            }
            while (true)
            {
                double val = scriptEngine.ToDbl(_for._lValue.Evaluate());
                // The limit is inclusive in the direction of the step: from 1 to 3 with step 1 the
                // body runs for 1, 2 and 3 and the loop exits when the variable reaches 4; from 3
                // to 1 with step -1 it runs for 3, 2 and 1.
                if (stepValue > 0 && val > dblTo || stepValue < 0 && val < dblTo)
                    break;
                _body.Execute(scriptEngine);
                // The variable is read again after the body, so a body that changes it shifts the
                // following iterations.
                _for._lValue.SetObjectValue(scriptEngine.ToDbl(_for._lValue.Evaluate()) + stepValue);
            }
            base.Execute(scriptEngine);
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Internal.
    /// </summary>
    internal class WhileStatement : Statement
    {
        internal Expression _expr;
        internal Statement _body;

        public override void Execute(ScriptEngine scriptEngine)
        {
            // The test comes before each pass, so a condition that is zero at the start never runs
            // the body.
            while (scriptEngine.ToDbl(_expr.Evaluate()) != 0)
            {
                _body.Execute(scriptEngine);
            }
            base.Execute(scriptEngine);
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Internal.
    /// </summary>
    internal class ProcedureStatement : Statement
    {
        internal string Name;
        internal ArrayList Params;
        internal Statement Body;

        //------------------------------------------------------------------------------
        public void Call(ScriptEngine scriptEngine, ArrayList parameters)
        {
            // Only the last element of the incoming list is used as the argument list, and only
            // when it is itself an ArrayList; otherwise the procedure runs with no arguments.
            ArrayList actualParams = parameters != null && parameters.Count > 0 && parameters[parameters.Count - 1] is ArrayList
                ? parameters[parameters.Count - 1] as ArrayList
                : new ArrayList();
            // Arguments bind to formal parameters by position, and the count of actual arguments
            // drives the loop, so Params must hold at least that many UserExpression entries.
            for (int i = 0; i < actualParams.Count; i++)
            {
                object val = (actualParams[i] as Expression).Evaluate();
                (Params[i] as UserExpression).SetObjectValue(val);
            }
            Body.Execute(scriptEngine);
            // The copy-back runs after the body, so a caller variable receives the parameter's
            // final value.
            for (int i = 0; i < actualParams.Count; i++)
            {
                Expression fparm = Params[i] as Expression;
                if (actualParams[i] is UserExpression)
                {
                    // The value is written back only when the actual argument is a UserExpression
                    // and the formal parameter's _argPassType is 0 or 1; other arguments and pass
                    // types keep their caller values.
                    if (fparm._argPassType == 0 || fparm._argPassType == 1)
                    {
                        object val = fparm.Evaluate();
                        (actualParams[i] as UserExpression).SetObjectValue(val);
                    }
                }
            }
        }
    }
}
