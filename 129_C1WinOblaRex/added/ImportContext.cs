using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex
{
    /// <summary>
    /// What the converters of one report (the main report or a subreport) share: the filter that collects the
    /// results and messages, the report's definition (layout, data definition, database), its print job, and the
    /// conversion of the report's formulas into the report engine's expressions.
    /// </summary>
    internal abstract class ImportContext
    {
        private const string DefaultDataSourceWarning = "Report's data source cannot be imported automatically; set the data source of the imported report.";

        // A field reference of a formula: {Table.Field}, {@Formula}, {?Parameter}, {#RunningTotal}.
        private static readonly Regex FieldReference = new Regex(@"\{([^{}]*)\}");
        private static readonly Regex Identifier = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");

        protected ImportContext(CrystalFilter filter, string reportName, short printJob, ReportDocument reportDocument)
        {
            Filter = filter;
            ReportName = reportName;
            PrintJob = printJob;
            ReportDocument = reportDocument;
            SpecifiedGroupName = new Dictionary<string, string>();
            PercentOfSumFields = new Dictionary<string, List<C1.Win.FlexReport.Field>>();
            CrossSectionObjects = new List<ISCRBoxObject>();
        }

        public CrystalFilter Filter { get; private set; }

        public string ReportName { get; private set; }

        /// <summary>The legacy print engine's job of the report; 0 where there is none.</summary>
        public short PrintJob { get; private set; }

        public ReportDocument ReportDocument { get; private set; }

        public abstract bool IsSubReport { get; }

        /// <summary>The main report's client document (a subreport's context answers its main report's).</summary>
        public abstract ISCDReportClientDocument CrDocument { get; }

        public abstract ISCRReportDefinition CrReportDef { get; }

        public abstract ISCRDataDefinition CrDataDef { get; }

        public abstract ISCRDatabase CrDatabase { get; }

        public abstract ISCRSummaryInfo CrSummaryInfo { get; }

        /// <summary>Whether the record source names columns Alias_Field (several tables) rather than Field.</summary>
        public bool IsFieldWithTablePrefix { get; set; }

        /// <summary>Group field name to the expression giving the name of its specified group.</summary>
        public Dictionary<string, string> SpecifiedGroupName { get; private set; }

        /// <summary>Percent-of-sum fields by the expression they total.</summary>
        public Dictionary<string, List<C1.Win.FlexReport.Field>> PercentOfSumFields { get; private set; }

        /// <summary>Boxes that run over several sections, converted once all sections exist.</summary>
        public List<ISCRBoxObject> CrossSectionObjects { get; private set; }

        public void AddWarningWhenImportDataSource(string message)
        {
            Filter.Messages.Add(ImportMessageType.Warning, message ?? DefaultDataSourceWarning);
        }

        public void AddWarningRASVersion(Exception e)
        {
            Filter.Messages.Add(ImportMessageType.Warning,
                string.Format("The report runtime {0} could not open a subreport: {1}", Utils.RASVersion, e.Message));
        }

        /// <summary>
        /// The report engine's expression of a formula: special fields (PageNumber, ...), summaries
        /// ("Sum ({Sales.Amount}, {Sales.Category})"), group names and field references.
        /// </summary>
        public string GetExpression(string formula)
        {
            if (string.IsNullOrEmpty(formula))
                return string.Empty;
            string text = formula.Trim();
            string expression;
            if (Utils.TryConvertSpecialVar(text, out expression))
                return expression;
            if (TryConvertGroupName(text, out expression))
                return expression;
            if (Utils.TryConvertAggregate(this, text, out expression))
                return expression;
            return FixFieldRef(text);
        }

        /// <summary>The value type of a formula's result, where it can be told; else crFieldValueTypeUnknownField.</summary>
        public CrFieldValueTypeEnum GetExpressionValueType(string formula)
        {
            if (string.IsNullOrEmpty(formula))
                return CrFieldValueTypeEnum.crFieldValueTypeUnknownField;
            string text = formula.Trim();
            CrFieldValueTypeEnum valueType;
            if (Utils.TryGetSpecialVarValueType(text, out valueType))
                return valueType;
            if (text.StartsWith(GroupNamePrefix))
                return CrFieldValueTypeEnum.crFieldValueTypeStringField;
            string aggregate, parameters;
            if (Utils.TryGetAggregate(text, out aggregate, out parameters))
            {
                if (aggregate == "Count")
                    return CrFieldValueTypeEnum.crFieldValueTypeNumberField;
                return GetExpressionValueType(parameters);
            }
            ISCRField field = FindField(text);
            return field == null ? CrFieldValueTypeEnum.crFieldValueTypeUnknownField : field.Type;
        }

        /// <summary>The formula text with each field reference replaced by the report engine's name of it.</summary>
        public string FixFieldRef(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            return FieldReference.Replace(text, match => ConvertFieldReference(match.Groups[1].Value));
        }

        private const string GroupNamePrefix = "GroupName";

        /// <summary>"GroupName ({Sales.Category})": the name of the group by that field (its specified group's name, if any).</summary>
        private bool TryConvertGroupName(string text, out string expression)
        {
            expression = null;
            if (!text.StartsWith(GroupNamePrefix))
                return false;
            int open = text.IndexOf('(');
            if (open < 0)
                return false;
            string argument = text.Substring(open + 1);
            int end = argument.IndexOfAny(new[] { ',', ')' });
            if (end > -1)
                argument = argument.Substring(0, end);
            argument = argument.Trim();
            ISCRField field = FindField(argument);
            if (field != null && SpecifiedGroupName.TryGetValue(field.Name, out expression))
                return true;
            expression = FixFieldRef(argument);
            return true;
        }

        private string ConvertFieldReference(string reference)
        {
            if (reference.Length == 0)
                return "{}";
            string name = reference.Substring(1);
            switch (reference[0])
            {
                case '?':
                    // A parameter.
                    return "[" + name + "]";
                case '@':
                    // A formula field: its own formula, converted.
                    int index = CrDataDef.FormulaFields.Find(name, CrFieldDisplayNameTypeEnum.crFieldDisplayNameName, CeLocale.ceLocaleUserDefault);
                    var formulaField = index >= 0 ? CrDataDef.FormulaFields[index] as FormulaField : null;
                    if (formulaField != null && !string.IsNullOrEmpty(formulaField.Text))
                        return "(" + GetExpression(formulaField.Text) + ")";
                    return Name(name);
                case '#':
                    // A running total, by its name.
                    return Name(name);
            }
            // A column: Table.Field (a qualifier after a comma, as in {Command.Industry,chr}, is dropped).
            string longName = reference;
            int comma = longName.IndexOf(',');
            if (comma > -1)
                longName = longName.Substring(0, comma);
            int dot = longName.IndexOf('.');
            if (dot < 0)
                return Name(longName);
            string alias = longName.Substring(0, dot), fieldName = longName.Substring(dot + 1);
            return Name(IsFieldWithTablePrefix ? alias + "_" + fieldName : fieldName);
        }

        private static string Name(string name)
        {
            return Identifier.IsMatch(name) ? name : "[" + name + "]";
        }

        /// <summary>The field a lone reference names: a column, a formula or a parameter field; else null.</summary>
        private ISCRField FindField(string text)
        {
            if (!text.StartsWith("{") || !text.EndsWith("}") || text.Length < 3)
                return null;
            string reference = Utils.GetFieldFormula(text);
            reference = reference.Substring(1, reference.Length - 2);
            string name = reference.Substring(1);
            int index;
            switch (reference[0])
            {
                case '@':
                    index = CrDataDef.FormulaFields.Find(name, CrFieldDisplayNameTypeEnum.crFieldDisplayNameName, CeLocale.ceLocaleUserDefault);
                    return index >= 0 ? CrDataDef.FormulaFields[index] : null;
                case '?':
                    return CrDataDef.ParameterFields.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                case '#':
                    index = CrDataDef.RunningTotalFields.Find(name, CrFieldDisplayNameTypeEnum.crFieldDisplayNameName, CeLocale.ceLocaleUserDefault);
                    return index >= 0 ? CrDataDef.RunningTotalFields[index] : null;
            }
            foreach (ISCRTable table in CrDatabase.Tables)
            {
                index = table.DataFields.Find(reference, CrFieldDisplayNameTypeEnum.crFieldDisplayNameLong, CeLocale.ceLocaleUserDefault);
                if (index >= 0)
                    return table.DataFields[index];
            }
            return null;
        }
    }

    /// <summary>The context of the main report: its engine document and client document.</summary>
    internal class MainReportImportContext : ImportContext
    {
        private readonly ISCDReportClientDocument _document;

        public MainReportImportContext(CrystalFilter filter, string reportName, short printJob, ReportDocument reportDocument)
            : base(filter, reportName, printJob, reportDocument)
        {
            _document = reportDocument.ReportClientDocument;
        }

        public override bool IsSubReport
        {
            get { return false; }
        }

        public override ISCDReportClientDocument CrDocument
        {
            get { return _document; }
        }

        public override ISCRReportDefinition CrReportDef
        {
            get { return _document.ReportDefinition; }
        }

        public override ISCRDataDefinition CrDataDef
        {
            get { return _document.DataDefinition; }
        }

        public override ISCRDatabase CrDatabase
        {
            get { return _document.Database; }
        }

        public override ISCRSummaryInfo CrSummaryInfo
        {
            get { return _document.SummaryInfo; }
        }
    }

    /// <summary>The context of a subreport: its own definition, its main report's filter and client document.</summary>
    internal class SubReportImportContext : ImportContext
    {
        private readonly ImportContext _parent;
        private readonly SubreportClientDocument _subDocument;
        // A subreport has no summary of its own; it keeps the subreport's name.
        private readonly ISCRSummaryInfo _summaryInfo = new ISCRSummaryInfo();

        public SubReportImportContext(ImportContext parent, string reportName, short printJob, ReportDocument reportDocument, SubreportClientDocument subDocument)
            : base(parent.Filter, reportName, printJob, reportDocument)
        {
            _parent = parent;
            _subDocument = subDocument;
        }

        public override bool IsSubReport
        {
            get { return true; }
        }

        public override ISCDReportClientDocument CrDocument
        {
            get { return _parent.CrDocument; }
        }

        public override ISCRReportDefinition CrReportDef
        {
            get { return _subDocument.ReportDefinition; }
        }

        public override ISCRDataDefinition CrDataDef
        {
            get { return _subDocument.DataDefinition; }
        }

        public override ISCRDatabase CrDatabase
        {
            get { return _subDocument.Database; }
        }

        public override ISCRSummaryInfo CrSummaryInfo
        {
            get { return _summaryInfo; }
        }
    }
}
