/*
 * Imports a Crystal subreport object. Each subreport is opened through both the report document
 * and the RAS subreport controller, a print-engine job is found for it, and its contents are
 * converted into a separate C1FlexReport using a child import context. On-demand subreports end up
 * as a text label showing the subreport name. Embedded ones get the converted report, plus a
 * SubreportFilter built from the Crystal record filter.
 */
using System;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using C1.Win.C1Document;
using C1.Win.Interop;
using C1.Win.FlexReport;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using CrystalDecisions.ReportAppServer.Controllers;
using System.Runtime.InteropServices;

namespace C1.Win.OblaRex.Converters
{
    internal class SubreportObjectConverter : ReportObjectConverter
    {
        internal SubreportObjectConverter(ImportContext context, ISCRReportObject crObject)
            : base(context, crObject)
        {
        }

        public override FieldBase CreateField()
        {
            // On-demand subreports become a text label instead of an embedded subreport field.
            if (((CrystalDecisions.ReportAppServer.ReportDefModel.SubreportObject)CrObject).EnableOnDemand)
            {
                return new TextField();
            }
            else
            {
                return new SubreportField();
            }
        }

        public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);

            // Inside a subreport context, only the base geometry is applied.
            if (Context.IsSubReport)
            {
                return;
            }

            var crSubreport = CrObject as CrystalDecisions.ReportAppServer.ReportDefModel.SubreportObject;

            C1FlexReport flexSubReport;
            SubReportImportContext subContext;

            bool successful = ImportFlexSubReport(crSubreport, out flexSubReport, out subContext);

            if (crSubreport.EnableOnDemand)
            {
                ImportOnDemandSubReportObject(crSubreport, flexField);
                return;
            }

            // If opening or converting failed, the field keeps its geometry but gets no Subreport.
            if (!successful)
            {
                return;
            }

            var subreportField = flexField as SubreportField;

            if (subContext != null)
            {
                ImportSubReportFilter(subContext, subreportField);
            }

            subreportField.Subreport = flexSubReport;
        }

        /// <summary>
        /// Returns false with both out values null if opening the subreport, reading it from the
        /// controller, or getting its print job throws; the exception is recorded as a warning. On
        /// success, it builds a child context named after the subreport without its file extension
        /// (for example, "Orders.rpt" gives "Orders"). It then runs a ReportRASConverter into a new
        /// C1FlexReport and closes the print job.
        /// </summary>
        private bool ImportFlexSubReport(CrystalDecisions.ReportAppServer.ReportDefModel.SubreportObject crSubreport, out C1FlexReport flexSubReport, out SubReportImportContext subContext)
        {
            flexSubReport = null;
            subContext = null;

            string subReportName = crSubreport.SubreportName;

            ReportDocument subrptDoc = null;
            SubreportClientDocument subDocument = null;

            short job = -1;
            try
            {
                subrptDoc = Context.ReportDocument.OpenSubreport(subReportName);
                subDocument = Context.CrDocument.SubreportController.GetSubreport(subReportName);
                job = GetSubReportPrintJob(subReportName, subDocument.SubreportLocation);
            }
            catch (Exception e)
            {
                Context.AddWarningRASVersion(e);
                return false;
            }

            subContext = new SubReportImportContext(Context, Path.GetFileNameWithoutExtension(subReportName), job, subrptDoc, subDocument);
            var importer = new ReportRASConverter(subContext);

            flexSubReport = new C1FlexReport();
            importer.Import(flexSubReport);
            // The print job is closed only after Import has finished.
            PrintEngine.ClosePrintJob(job);

            return true;
        }

        private void ImportSubReportFilter(SubReportImportContext subContext, SubreportField field)
        {
            // A non-empty converted filter is prefixed with "=" so FlexReport treats it as an
            // expression; for example, X > 5 becomes =X > 5. A warning then tells the user to set
            // the linking expression, quoting the original Crystal filter text.
            Filter filter = subContext.CrDataDef.RecordFilter;
            SubreportFilterConverter filterConverter = new SubreportFilterConverter(this.Context);

            string filterExpression = filterConverter.GetFilterExpression(filter);

            if (!String.IsNullOrEmpty(filterExpression))
            {
                field.SubreportFilter = "=" + filterExpression;

                string warning = string.Format(@"The sub report {0} contains filter expression ""{1}"". After importing, remember to set the SubreportFilter property to the appropriate linking expression.", field.Name, filter.ComputeText());
                Context.Filter.Messages.Add(ImportMessageType.Warning, warning);
            }
        }

        /// <summary>
        /// Shows the subreport name as blue underlined text, with the alignment taken from the
        /// Crystal object's format. The field must be the TextField that CreateField returns for
        /// on-demand subreports.
        /// </summary>
        private void ImportOnDemandSubReportObject(CrystalDecisions.ReportAppServer.ReportDefModel.SubreportObject crSubreport, FieldBase flexField)
        {
            (flexField as TextField).Align = Utils.ConvertAlignmentEnum(crSubreport.Format.HorizontalAlignment);

            (flexField as TextField).Text = crSubreport.SubreportName;
            (flexField as TextField).ForeColor = C1Colors.Blue;
            (flexField as TextField).Font.Underline = true;
        }

        /// <summary>
        /// Tries three ways to get a print job for the subreport. First, it opens the subreport by
        /// name, where a positive handle means success. Next, it finds the subreport by its
        /// position in its section and opens it under the name the engine reports. Finally, when
        /// the result is exactly 0, it opens the subreport's file location as its own print job.
        /// </summary>
        private short GetSubReportPrintJob(string reportName, string reportLocation)
        {
            short job = PrintEngine.OpenSubreport(this.Context.PrintJob, reportName);
            if (job > 0)
            {
                return job;
            }

            short index = Utils.GetSubreportIndex(Context, this.CrObject);
            short nth = PrintEngine.GetNthSubreportInSection(this.Context.PrintJob, (short)this.CrObject.SectionCode, index);
            if (nth >= 0)
            {
                PrintEngine.SubreportInfo info = new PrintEngine.SubreportInfo();
                // StructSize must hold the struct's marshalled size before GetSubreportInfo fills
                // it.
                info.StructSize = (short)Marshal.SizeOf(info);

                if (PrintEngine.GetSubreportInfo(this.Context.PrintJob, nth, ref info))
                {
                    job = PrintEngine.OpenSubreport(this.Context.PrintJob, info.Name);
                }
            }

            if (job == 0)
            {
                job = PrintEngine.OpenPrintJob(reportLocation);
            }

            return job;
        }
    }
}
