/*
 * Builds an XML device-info string from settings that subclasses supply, asks the document
 * source's report session for content in the subclass's format, and writes the returned bytes to
 * the main stream. Subclasses implement GetDevInfo and GetFormat, and can use the AddValue helpers
 * to build the elements that GetDevInfo returns.
 */
using System;
using System.Text;
using System.Globalization;

namespace C1.Win.Document.Export.Ssrs
{
    /// <summary>
    /// Exporting filter used by <see cref="C1SSRSDocumentSource"/>.
    /// </summary>
    public abstract partial class Exporter : ExportFilter
    {
        protected abstract string GetDevInfo();
        protected abstract string GetFormat();
        protected void AddValue(StringBuilder sb, string tag, string value)
        {
            sb.Append(String.Format("<{0}>{1}</{0}>", tag, value));
        }
        protected void AddValue(StringBuilder sb, string tag, Unit value)
        {
            // Converts the value to inches and formats it with two decimals in the invariant
            // culture, so 1.5 inches gives "1.50in".
            AddValue(
                sb, tag, 
                value.Convert(UnitTypeEnum.Inch).ToString("0.00", CultureInfo.InvariantCulture) + "in");
        }
        protected void AddValuePreserve(StringBuilder sb, string tag, string value)
        {
            sb.Append(String.Format("<{0} xml:space=\"preserve\">{1}</{0}>", tag, value));
        }

        internal override void InternalExport(IExecutionContext context)
        {
            string devinfo;
            // StartPage and EndPage from the range are sent only when a page list or page range
            // can be exported; otherwise the device info holds just the subclass settings.
            if (this.CanExportRange(OutputRangeType.PageList) || this.CanExportRange(OutputRangeType.PageRange))
            {
                devinfo = String.Format(
                    "<DeviceInfo>{0}<StartPage>{1}</StartPage><EndPage>{2}</EndPage></DeviceInfo>",
                        this.GetDevInfo(), this.Range.GetMinPage(1), this.Range.GetMaxPage(int.MaxValue));
            }
            else
            {
                devinfo = String.Format(
                "<DeviceInfo>{0}</DeviceInfo>", this.GetDevInfo());
            }
            var arr = this.DocumentSource.ReportSession.GetContent(this.GetFormat(), devinfo, context.CancellationToken);
            // A null or empty result leaves the main stream unwritten.
            if (arr == null || arr.Length == 0)
                return;

            this.GetMainStream().Write(arr, 0, arr.Length);
        }

        internal new C1SSRSDocumentSource DocumentSource
        {
            get { return (C1SSRSDocumentSource)base.DocumentSource; }
            set { base.DocumentSource = value; }
        }
    }
}
