using System.Xml;
using C1.Win.OblaRex;

namespace C1.Win.FlexReport
{
    /// <summary>Which fonts a saved report definition carries with it (CrystalFilter saves with None).</summary>
    public enum FontEmbedType
    {
        /// <summary>No font is embedded; the definition names its fonts only.</summary>
        None = 0,
    }
}

namespace C1.Win.OblaRex
{
    internal static class C1FlexReportSaving
    {
        /// <summary>Saves the report into an XML writer, embedding images and subreports as asked and the fonts that fontEmbedType says.</summary>
        public static void Save(this C1.Win.FlexReport.C1FlexReport report, XmlWriter writer, bool embedImages, bool embedSubReports, C1.Win.FlexReport.FontEmbedType fontEmbedType)
        {
            // FontEmbedType.None: the definition carries no fonts, which is what the report's own Save writes.
            report.Save(writer, embedImages, embedSubReports);
        }
    }
}
