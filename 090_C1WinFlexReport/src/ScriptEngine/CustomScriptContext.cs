/*
 * Resolves script identifiers by asking an optional caller-supplied context first and falling back
 * to the report's own script context; the report itself always comes from that fallback context.
 */
namespace C1.Win.FlexReport.ScriptEngine
{
    internal class CustomScriptContext : ReportScriptContextBase
    {
        ReportScriptContext _reportScriptContext;
        IReportScriptContext _context;
        public CustomScriptContext(ReportScriptContext reportScriptContext, IReportScriptContext context)
        {
            _reportScriptContext = reportScriptContext;
            _context = context;
        }

        public override object GetObjectByName(string name)
        {
            if (_context != null && _context.IsNameDefined(name))
            {
                var obj = _context.GetObjectByName(name);
                if (obj != null)
                    return obj;
            }
            // Reached when there is no extra context, the name is undefined there, or it yields
            // null.
            return _reportScriptContext.GetObjectByName(name);
        }

        public override C1FlexReport Report => _reportScriptContext.Report;
    }
}
