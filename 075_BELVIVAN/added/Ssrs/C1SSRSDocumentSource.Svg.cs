// The provider of the SSRS SVG exporter (095's Export/Ssrs/SsrsExporters.cs, read by the build step), which names it
// as the source's, as the WinForms edition's source declares it; this edition's C1SSRSDocumentSource.cs does not.
using BELVIVAN.Document.Export.Ssrs;

namespace BELVIVAN.Document
{
    public partial class C1SSRSDocumentSource
    {
        public static readonly SvgExportProvider SvgExportProvider = new SvgExportProvider();
    }
}
