// Stand-in for the outside report runtime's controllers (CrystalDecisions.ReportAppServer.Controllers): the print
// output controller that answers the report's print options, and the subreport controller that answers a subreport's
// client document (its layout, data definition and database) by name. Plain objects; only the members that
// 129 (C1.Win.OblaRex) calls, and those a program needs to build a definition.
using System;
using System.Collections.Generic;
using System.Reflection;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;

[assembly: AssemblyVersion("13.0.4000.0")]

namespace CrystalDecisions.ReportAppServer.Controllers
{
    [Serializable]
    public class ISCRPrintOutputController
    {
        private PrintOptions _printOptions = new PrintOptions();

        public PrintOptions GetPrintOptions()
        {
            return _printOptions;
        }

        public void ModifyPrintOptions(PrintOptions printOptions)
        {
            _printOptions = printOptions;
        }
    }

    [Serializable]
    public class PrintOutputController : ISCRPrintOutputController
    {
    }

    /// <summary>A subreport's definition, held by the main report's client document.</summary>
    [Serializable]
    public class SubreportClientDocument
    {
        public SubreportClientDocument()
        {
            ReportDefinition = new ISCRReportDefinition();
            DataDefinition = new ISCRDataDefinition();
            Database = new ISCRDatabase();
        }

        public string Name { get; set; }
        /// <summary>The file the subreport was imported from, if any.</summary>
        public string SubreportLocation { get; set; }
        public ISCRReportDefinition ReportDefinition { get; set; }
        public ISCRDataDefinition DataDefinition { get; set; }
        public ISCRDatabase Database { get; set; }
    }

    [Serializable]
    public class SubreportController
    {
        private readonly Dictionary<string, SubreportClientDocument> _subreports = new Dictionary<string, SubreportClientDocument>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The subreport of that name; an unknown name throws, as the runtime does.</summary>
        public SubreportClientDocument GetSubreport(string name)
        {
            SubreportClientDocument subreport;
            if (!_subreports.TryGetValue(name, out subreport))
                throw new ArgumentException("No subreport named '" + name + "'.", "name");
            return subreport;
        }

        public SubreportClientDocument ImportSubreport(string name)
        {
            var subreport = new SubreportClientDocument { Name = name };
            _subreports[name] = subreport;
            return subreport;
        }
    }
}
