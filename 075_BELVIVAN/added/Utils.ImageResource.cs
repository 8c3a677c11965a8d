// The HTML filter's embedded images (the outline's dotted lines) as this edition's image (C1ImageHelper), where the
// WinForms edition's Utils.GetImageEmbeddedResource gives a GDI+ image: in no part, written from HtmlFilterBase's
// calls (the build step reads them as GetImageHelperEmbeddedResource). "x.gif" is looked up as
// "BELVIVAN.Document.Resources.x.gif" in this assembly, as the text resources are; null when there is none.
namespace BELVIVAN.Document
{
    public static partial class Utils
    {
        internal static C1ImageHelper GetImageHelperEmbeddedResource(string name)
        {
            using (var stream = typeof(C1Document).Assembly.GetManifestResourceStream("BELVIVAN.Document.Resources." + name))
                return stream == null ? null : C1ImageHelper.FromStream(stream);
        }
    }
}
