/*
 * Maps script identifiers to report objects: a fixed set of reserved names yields page, group and
 * data-source helpers, and any other name is searched among the report's fields, sections, groups,
 * parameters and data sources before the base class lookup.
 */
namespace C1.Win.FlexReport.ScriptEngine
{
    internal class ReportScriptContext : ReportScriptContextBase
    {
        internal const string c_objPage = "page";
        internal const string c_objPages = "pages";
        internal const string c_objGroupPage = "grouppage";
        internal const string c_objGroupPages = "grouppages";
        internal const string c_objDataSources = "datasources";
        internal const string c_objGroupValue = "groupvalue";
        internal const string c_objGroupRow = "grouprow";
        internal const string c_objGroupRowCount = "grouprowcount";

        C1FlexReport _report;

        internal ReportScriptContext(C1FlexReport report)
        {
            _report = report;
        }

        /// <summary>
        /// Reserved names are tested before any collection search, so a field or section named like
        /// one of them is never reached through this method; within the collections, the first
        /// match in the order below wins.
        /// </summary>
        protected override object InternalGetObjectByName(string name)
        {
            if (ScriptEngine.CompareIdent(name, c_objDataSources) == 0)
                return Report.DataSources;

            // Page objects wrap MasterReport rather than Report, while the group wrappers below
            // use Report or this context. Each call builds a new wrapper.
            if (ScriptEngine.CompareIdent(name, c_objPage) == 0)
                return new PageWrapper(Report.MasterReport);

            if (ScriptEngine.CompareIdent(name, c_objPages) == 0)
                return new PagesWrapper(Report.MasterReport);

            if (ScriptEngine.CompareIdent(name, c_objGroupPage) == 0)
                return new GroupPageWrapper(Report);

            if (ScriptEngine.CompareIdent(name, c_objGroupPages) == 0)
                return new GroupPagesWrapper(Report);

            if (ScriptEngine.CompareIdent(name, c_objGroupRow) == 0)
                return new GroupRowWrapper(this);

            if (ScriptEngine.CompareIdent(name, c_objGroupRowCount) == 0)
                return new GroupRowCountWrapper(this);

            if (ScriptEngine.CompareIdent(name, c_objGroupValue) == 0)
                return new GroupValueWrapper(this);

            // A field and a section with the same name resolve to the field, because fields are
            // searched first.
            foreach (FieldBase fld in _report.FieldList)
            {
                if (ScriptEngine.CompareIdent(fld.Name, name) == 0)
                    return fld;
            }

            foreach (Section s in _report.Sections)
            {
                if (ScriptEngine.CompareIdent(s.Name, name) == 0)
                    return s;
            }

            foreach (Group g in _report.Groups)
            {
                if (ScriptEngine.CompareIdent(g.Name, name) == 0)
                    return g;
            }

            foreach (ReportParameter p in _report.Parameters)
            {
                if (ScriptEngine.CompareIdent(p.Name, name) == 0)
                    return p;
            }

            foreach (DataSource ds in _report.DataSources)
            {
                if (ScriptEngine.CompareIdent(ds.Name, name) == 0)
                    return ds;
            }

            // Only names that match nothing above fall through to the base lookup.
            return base.InternalGetObjectByName(name);
        }

        public override C1FlexReport Report { get { return _report; } }
    }
}
