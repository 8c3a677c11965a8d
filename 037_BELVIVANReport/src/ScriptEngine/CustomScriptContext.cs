/*
 * Looks up script names in an optional extra context first and falls back to the wrapped report
 * context, which also supplies the Report property.
 */
namespace BELVIVAN.Report.ScriptEngine
{
	internal class CustomScriptContext : ReportScriptContextBase
	{
		private ReportScriptContext _reportScriptContext;
		private IReportScriptContext _context;

		public CustomScriptContext(ReportScriptContext reportScriptContext, IReportScriptContext context)
		{
			_reportScriptContext = reportScriptContext;
			_context = context;
		}

		public override object GetObjectByName(string name)
		{
			if (_context != null && _context.IsNameDefined(name))
			{
				object o = _context.GetObjectByName(name);
				// A name that is defined but maps to null still falls through to the report
				// context.
				if (o != null)
					return o;
			}
			return _reportScriptContext.GetObjectByName(name);
		}

		public override FlexReport Report
		{
			get { return _reportScriptContext.Report; }
		}
	}
}
