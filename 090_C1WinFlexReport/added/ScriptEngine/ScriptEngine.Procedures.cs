// The names of the procedures that scripts have declared (C1FlexReport.GetGlobalSubs/GetGlobalFunctions, written
// from those callers). Procedures are declared among the engine's globals as they are read (ProcedureWrapper: a
// Function can return a value, a Sub cannot). The flag the callers pass (true) is read as "sorted by name", the
// order a list of them is shown in; without it the names come in the order they were declared.
using System;
using System.Collections.Generic;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal partial class ScriptEngine
    {
        /// <summary>
        /// The names of the declared Subs.
        /// </summary>
        public string[] GetSubs(bool sorted)
        {
            return GetProcedures(false, sorted);
        }

        /// <summary>
        /// The names of the declared Functions.
        /// </summary>
        public string[] GetFunctions(bool sorted)
        {
            return GetProcedures(true, sorted);
        }

        private string[] GetProcedures(bool functions, bool sorted)
        {
            var names = new List<string>();
            foreach (KeyValuePair<string, object> global in _globals)
            {
                ProcedureWrapper procedure = global.Value as ProcedureWrapper;
                if (procedure != null && procedure.CanReturnValue == functions)
                    names.Add(procedure.Statement != null && procedure.Statement.Name != null ? procedure.Statement.Name : global.Key);
            }
            if (sorted)
                names.Sort(StringComparer.OrdinalIgnoreCase);
            return names.ToArray();
        }
    }
}
