namespace C1.TalreNex
{
	// A paragraph's run as a place in the document: the preview pane (026) names the page of a link's target
	// through IDocumentLocation.PageNo.
	internal abstract partial class ParagraphObject
	{
		/// <summary>The number of the first page showing the paragraph that holds this run (0 when on none).</summary>
		int IDocumentLocation.PageNo
		{
			get
			{
				RenderParagraph paragraph = RenderParagraph;
				return paragraph == null ? 0 : ((IDocumentLocation)paragraph).PageNo;
			}
		}
	}
}
