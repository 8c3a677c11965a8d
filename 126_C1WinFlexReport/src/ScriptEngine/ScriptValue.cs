/*
 * Resolves names used in report scripts to report objects and to live page values.
 * CustomScriptContext first asks an optional outer context and falls back to a
 * ReportScriptContext, which maps reserved identifiers to wrapper objects and otherwise searches
 * the report's own collections. PageWrapper and PagesWrapper serve page values during two-pass
 * rendering: on the first pass they hand back an object whose value is read later. GetValue on
 * that object reads the page number from a render fragment or the final page count.
 */
using System;
using System.Resources;
using C1.Win.C1Document.Serialization;
using System.Text.RegularExpressions;
using C1.Win.C1Document;
using C1.Win.FlexReport;
using C1.Win.FlexReport.FlexChart;
using Group = C1.Win.FlexReport.Group;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.ScriptEngine
{
  /// <summary>
  /// The context of report scripts.
  /// </summary>
  internal class CustomScriptContext : ReportScriptContextBase
  {
    /// <summary>
    /// Fallback resolver; it also supplies Report, so this context always reports on the same
    /// report as the wrapped one.
    /// </summary>
    private ReportScriptContext _reportScriptContext;
    /// <summary>
    /// Optional outer context, consulted first; may be null.
    /// </summary>
    private IReportScriptContext _context;

    public CustomScriptContext(ReportScriptContext reportScriptContext, IReportScriptContext context)
    {
      _reportScriptContext = reportScriptContext;
      _context = context;
    }

    public override object GetObjectByName(string name)
    {
      // The outer context wins only if it both defines the name and returns a non-null object; a
      // defined name that yields null still falls through to the report lookup.
      if (_context != null && _context.IsNameDefined(name))
      {
        object obj = this._context.GetObjectByName(name);
        if (obj != null)
          return obj;
      }
      return _reportScriptContext.GetObjectByName(name);
    }

    public override C1FlexReport Report
    {
      get { return _reportScriptContext.Report; }
    }
  }


  /// <summary>
  /// The context of report scripts.
  /// </summary>
  internal class ReportScriptContext : ReportScriptContextBase
	{
		C1FlexReport _report;

    internal const string c_objPage = "page";
    internal const string c_objPages = "pages";
    internal const string c_objGroupPage = "grouppage";
    internal const string c_objGroupPages = "grouppages";
    internal const string c_objDataSources = "datasources";

    internal const string c_objGroupValue = "groupvalue";
    internal const string c_objGroupRow = "grouprow";
    internal const string c_objGroupRowCount = "grouprowcount";

    internal ReportScriptContext(C1FlexReport report)
    {
      _report = report;
    }

    /// <summary>
    /// Reserved names are tested before the report's collections, so a field, section, group,
    /// parameter or data source named "page" or "grouprow" can never be reached by that name from a
    /// script.
    /// </summary>
    protected override object InternalGetObjectByName(string name)
    {
      if (ScriptEngine.CompareIdent(name, c_objDataSources) == 0)
      {
        return this.Report.DataSources;
      }
      else if (ScriptEngine.CompareIdent(name, c_objPage) == 0)
      {
        // Page and page-count wrappers are built over Report.MasterReport, while the group page
        // wrappers below take Report itself.
        return new PageWrapper(this.Report.MasterReport);
      }
      else if (ScriptEngine.CompareIdent(name, c_objPages) == 0)
      {
        return new PagesWrapper(this.Report.MasterReport);
      }
      else if (ScriptEngine.CompareIdent(name, c_objGroupPage) == 0)
      {
        return new GroupPageWrapper(this.Report);
      }
      else if (ScriptEngine.CompareIdent(name, c_objGroupPages) == 0)
      {
        return new GroupPagesWrapper(this.Report);
      }
      else if (ScriptEngine.CompareIdent(name, c_objGroupRow) == 0)
      {
        // The group row, row count and value wrappers receive this context rather than the report.
        return new GroupRowWrapper(this);
      }
      else if (ScriptEngine.CompareIdent(name, c_objGroupRowCount) == 0)
      {
        return new GroupRowCountWrapper(this);
      }
      else if (ScriptEngine.CompareIdent(name, c_objGroupValue) == 0)
      {
        return new GroupValueWrapper(this);
      }
      else
      {
        // Search order is fields, sections, groups, parameters, then data sources; the first match
        // wins, so a field hides a same-named section or group.
        foreach (FieldBase field in _report.FieldList)
        {
          if (ScriptEngine.CompareIdent(field.Name, name) == 0)
            return field;
        }
        foreach (Section section in _report.Sections)
        {
          if (ScriptEngine.CompareIdent(section.Name, name) == 0)
            return section;
        }
        foreach (Group group in _report.Groups)
        {
          if (ScriptEngine.CompareIdent(group.Name, name) == 0)
            return group;
        }
        foreach (ReportParameter param in _report.Parameters)
        {
          if (ScriptEngine.CompareIdent(param.Name, name) == 0)
            return param;
        }
        foreach (DataSource dataSource in _report.DataSources)
        {
          if (ScriptEngine.CompareIdent(dataSource.Name, name) == 0)
            return dataSource;
        }
      }
      // Names matched nowhere above are left to the base context.
      return base.InternalGetObjectByName(name);
    }

    public override C1FlexReport Report
    {
      get
      {
        return _report;
      }
    }
  }
  
  internal class PageWrapper : IScriptValue, IReadonlyScriptValue, ITwoPassIdentifier
  {
    private C1FlexReport _report;
    
    public PageWrapper(C1FlexReport report)
    {
      _report = report;
    }

    #region IScriptValue Members

    public object GetTag()
    {
      return "{Page}";
    }
    /// <summary>
    /// firstPassData must be a ReportFirstPassPosition or the cast throws; the returned wrapper
    /// keeps only its render fragment and reads the page number later.
    /// </summary>
    public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
    {
        ReportFirstPassPosition reportFirstPassPosition = (ReportFirstPassPosition)firstPassData;
        return new TwoPassWrapper() { RenderFragment = reportFirstPassPosition.RenderFragment };
    }

    public object GetValue()
    {
      return _report.Page;
    }

    public void SetValue(object value, ScriptEngine scriptEngine)
    {
      double val;
      // Accepts anything the engine can turn into a number and stores it truncated toward zero, so
      // 3.7 sets page 3 and -2.9 sets -2.
      if (!scriptEngine.TryToDbl(value, false, out val))
        throw new ArgumentException(string.Format(Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(value)));
     
      _report.Page = (int)val;
    }

    #endregion

    /// <summary>
    /// Deferred page value captured on the first pass and read once the fragment has been placed on
    /// a page.
    /// </summary>
    class TwoPassWrapper : IReadonlyScriptValue
    {
        public RenderFragment RenderFragment;

        public object GetValue()
        {
            // Returns -1 while the fragment is missing or not yet on a page.
            if (RenderFragment == null || RenderFragment.Page == null)
                return -1;

            return RenderFragment.Page.PageNo;
        }
    }
  }

  internal class PagesWrapper : IReadonlyScriptValue, ITwoPassIdentifier
  {
    private C1FlexReport _report;

    public PagesWrapper(C1FlexReport report)
    {
      _report = report;
    }

    #region IScriptValue Members

    public object GetTag()
    {
      return "{Pages}";
    }

    /// <summary>
    /// Returns itself because the total is only meaningful when GetValue runs after all pages
    /// exist.
    /// </summary>
    public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
    {
        return this;
    }

    public object GetValue()
    {
        // Counts the rendered pages at the moment of the call.
        return _report.RenderPages.Count;
    }

    #endregion
  }
}
