// The hyperlinks and anchors of a C1PrintDocument's generated pages as the preview finds them, in no
// part: written from the preview's document handlers (026's src/BELVIVAN/C1Viewer/DocumentHandlerMultiDoc.cs and
// added/Viewer/DocumentHandlerC1Doc.cs: a page's hyperlinks map, an anchor by name). The multi-document
// (added/Preview/MultiDocument.cs) finds its items' links and anchors through these, with its pages' offsets.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel
{
	public sealed partial class Page
	{
		/// <summary>
		/// The hyperlinks of the render objects the page shows, each over its area in pixels of <paramref name="dpiX"/> x
		/// <paramref name="dpiY"/> on the page at <paramref name="pageIndex"/> of the preview; <paramref name="resolveLinkTarget"/>
		/// (when given) gives the target the preview goes to instead of the link's own (null keeps its own).
		/// </summary>
		internal C1HyperlinkInfoCollection GetHyperlinks(int pageIndex, float dpiX, float dpiY, Func<C1LinkTarget, C1LinkTarget> resolveLinkTarget)
		{
			C1HyperlinkInfoCollection result = new C1HyperlinkInfoCollection();
			foreach (KeyValuePair<RenderObject, RectangleF> area in GetObjectAreas())
			{
				C1Hyperlink hyperlink = area.Key.Hyperlink;
				if (hyperlink == null)
					continue;
				C1HyperlinkInfo info = new C1HyperlinkInfo(hyperlink, resolveLinkTarget == null ? null : resolveLinkTarget(hyperlink.LinkTarget));
				info.AddArea(pageIndex, new RectangleD(area.Value.X * dpiX / 72.0, area.Value.Y * dpiY / 72.0, area.Value.Width * dpiX / 72.0, area.Value.Height * dpiY / 72.0));
				result.Add(info);
			}
			return result;
		}

		/// <summary>
		/// The first anchor named <paramref name="anchorName"/> of the render objects the page shows, with the page at
		/// <paramref name="pageIndex"/> of the preview and the object's area there in points; null when none has it.
		/// </summary>
		internal C1AnchorInfo FindAnchor(string anchorName, int pageIndex)
		{
			foreach (KeyValuePair<RenderObject, RectangleF> area in GetObjectAreas())
			{
				if (!area.Key.HasAnchors)
					continue;
				foreach (C1Anchor anchor in area.Key.Anchors)
				{
					if (anchor.Name == anchorName)
						return new C1AnchorInfo(anchor, new DocumentLocation(PageNo, pageIndex,
							new RectangleD(area.Value.X, area.Value.Y, area.Value.Width, area.Value.Height), UnitTypeEnum.Point, 72f));
				}
			}
			return null;
		}
	}

	public partial class C1PrintDocument
	{
		/// <summary>
		/// The hyperlinks of the page at <paramref name="pageIndex"/>: the render objects with a hyperlink the page shows,
		/// each over its area in pixels of <paramref name="dpiX"/> x <paramref name="dpiY"/> (none for no such page).
		/// </summary>
		public C1HyperlinkInfoCollection GetPageHyperlinks(int pageIndex, float dpiX, float dpiY)
		{
			if (pageIndex < 0 || pageIndex >= Pages.Count)
				return new C1HyperlinkInfoCollection();
			return Pages[pageIndex].GetHyperlinks(pageIndex, dpiX, dpiY, null);
		}

		/// <summary>
		/// The first anchor named <paramref name="anchorName"/> of the render objects the pages show (in page order), with
		/// its page and the object's area there in points; null when none has it.
		/// </summary>
		public C1AnchorInfo FindAnchor(string anchorName)
		{
			return FindAnchor(anchorName, 0);
		}

		/// <summary>As <see cref="FindAnchor(string)"/>, the pages counted from <paramref name="firstPageIndex"/> (the document's first page's index among others').</summary>
		internal C1AnchorInfo FindAnchor(string anchorName, int firstPageIndex)
		{
			PageCollection pages = Pages;
			for (int i = 0; i < pages.Count; i++)
			{
				C1AnchorInfo anchor = pages[i].FindAnchor(anchorName, firstPageIndex + i);
				if (anchor != null)
					return anchor;
			}
			return null;
		}
	}
}
