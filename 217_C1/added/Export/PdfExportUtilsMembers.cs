// The engine members 062's PDF export helpers (src/PdfExportUtils.cs) read and no part holds, written from their
// calls: a hyperlink's target as the URL of a PDF link (a file's name, "#" and an anchor's name in this document, or a
// document's file name, "#" and the anchor's name in it; empty for targets a URL cannot name), and the location a
// document-location target resolves to in its own document.
namespace C1.FenleVel
{
	public partial class C1Hyperlink
	{
		/// <summary>The target as the URL of a PDF link; empty when a URL cannot name it.</summary>
		internal string PdfURL
		{
			get
			{
				C1LinkTargetFile file = LinkTarget as C1LinkTargetFile;
				if (file != null)
					return file.PdfURL ?? string.Empty;
				C1LinkTargetExternalAnchor external = LinkTarget as C1LinkTargetExternalAnchor;
				if (external != null)
					return (external.DocumentFileName ?? string.Empty) + "#" + external.AnchorName;
				C1LinkTargetAnchor anchor = LinkTarget as C1LinkTargetAnchor;
				if (anchor != null)
					return "#" + anchor.AnchorName;
				return string.Empty;
			}
		}
	}

	public partial class C1LinkTargetDocumentLocation
	{
		/// <summary>
		/// Where the target is in the document of the render object it names: its page (null when the object is on no
		/// page, or the location is no render object).
		/// </summary>
		internal DocumentLocation Location
		{
			get
			{
				RenderObject renderObject = DocumentLocation as RenderObject;
				return renderObject == null ? null : GetDocumentLocation(-1, renderObject.Document);
			}
		}
	}
}
