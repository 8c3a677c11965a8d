// Where a place of a document is on its pages, in no part: written from the preview's multi-document
// handler (026's src/BELVIVAN/C1Viewer/DocumentHandlerMultiDoc.cs: a location's page index and rectangle with its unit
// and resolution, the multi-document's page hyperlinks and anchors, a length of a resolved page in other units). The
// areas of a page's render objects are found by walking its pieces as its export walks them (added/Export; a table's
// cells are not walked into: their objects are found as the table). This engine lays its pages out in points, so a
// location's rectangle and the resolved pages' areas are in points.
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel
{
	public partial interface IDocumentLocation
	{
		/// <summary>The index (from 0) of the first page the location is on, -1 when the pages show it nowhere.</summary>
		int PageIndex { get; }

		/// <summary>The location's rectangle on that page, in <see cref="LocationUnit"/>.</summary>
		RectangleD Location { get; }

		/// <summary>The unit of <see cref="Location"/>.</summary>
		UnitTypeEnum LocationUnit { get; }

		/// <summary>The resolution of <see cref="Location"/> when its unit is pixels.</summary>
		float LocationDpi { get; }
	}

	public sealed partial class Page
	{
		/// <summary>
		/// The render objects the page shows (header, body pieces, footer, and their children) with the area of each
		/// piece, in points from the page's top left, in drawing order.
		/// </summary>
		internal IList<KeyValuePair<RenderObject, RectangleF>> GetObjectAreas()
		{
			List<KeyValuePair<RenderObject, RectangleF>> areas = new List<KeyValuePair<RenderObject, RectangleF>>();
			if (_header != null)
				_header.Fragment.CollectAreas(_header.Location.X, _header.Location.Y, _header.From, _header.To, areas);
			foreach (PageItem item in _items)
				item.Fragment.CollectAreas(item.Location.X, item.Location.Y, item.From, item.To, areas);
			if (_footer != null)
				_footer.Fragment.CollectAreas(_footer.Location.X, _footer.Location.Y, _footer.From, _footer.To, areas);
			return areas;
		}

		/// <summary>The area the page shows of <paramref name="renderObject"/> (its pieces joined), empty when none.</summary>
		internal RectangleF GetObjectBounds(RenderObject renderObject)
		{
			RectangleF bounds = RectangleF.Empty;
			bool found = false;
			foreach (KeyValuePair<RenderObject, RectangleF> area in GetObjectAreas())
			{
				if (area.Key != renderObject)
					continue;
				bounds = found ? RectangleF.Union(bounds, area.Value) : area.Value;
				found = true;
			}
			return bounds;
		}
	}

	public partial class RenderFragment
	{
		/// <summary>Adds the piece [<paramref name="from"/>, <paramref name="to"/>) with its top at (x, y) and its children's pieces (as Export places them).</summary>
		internal void CollectAreas(float x, float y, float from, float to, List<KeyValuePair<RenderObject, RectangleF>> areas)
		{
			if (RenderObject != null)
				areas.Add(new KeyValuePair<RenderObject, RectangleF>(RenderObject, new RectangleF(x, y, Width, to - from)));
			foreach (RenderFragment child in _children)
			{
				float top = Padding + child.Y;
				float bottom = top + child.Height;
				if (bottom <= from || top >= to)
					continue;
				float childFrom = System.Math.Max(0f, from - top);
				float childTo = System.Math.Min(child.Height, to - top);
				child.CollectAreas(x + Padding + child.X, y + System.Math.Max(0f, top - from), childFrom, childTo, areas);
			}
		}
	}

	public abstract partial class RenderObject
	{
		/// <summary>The first page showing this object (-1 when it is on no page).</summary>
		int IDocumentLocation.PageIndex
		{
			get
			{
				C1PrintDocument document = Document;
				return document == null ? -1 : document.FindPageIndex(this);
			}
		}

		/// <summary>The area of this object on its first page (empty when on none).</summary>
		RectangleD IDocumentLocation.Location
		{
			get
			{
				int pageIndex = ((IDocumentLocation)this).PageIndex;
				if (pageIndex < 0)
					return new RectangleD(0, 0, 0, 0);
				RectangleF bounds = Document.Pages[pageIndex].GetObjectBounds(this);
				return new RectangleD(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
		}

		UnitTypeEnum IDocumentLocation.LocationUnit
		{
			get { return UnitTypeEnum.Point; }
		}

		float IDocumentLocation.LocationDpi
		{
			get { return 72f; }
		}
	}

	public abstract partial class ParagraphObject
	{
		/// <summary>The first page showing the paragraph that holds this run (-1 when on none).</summary>
		int IDocumentLocation.PageIndex
		{
			get { return RenderParagraph == null ? -1 : ((IDocumentLocation)RenderParagraph).PageIndex; }
		}

		/// <summary>The paragraph's area on that page.</summary>
		RectangleD IDocumentLocation.Location
		{
			get { return RenderParagraph == null ? new RectangleD(0, 0, 0, 0) : ((IDocumentLocation)RenderParagraph).Location; }
		}

		UnitTypeEnum IDocumentLocation.LocationUnit
		{
			get { return UnitTypeEnum.Point; }
		}

		float IDocumentLocation.LocationDpi
		{
			get { return 72f; }
		}
	}

	public partial class C1PrintDocument
	{
		/// <summary>The document as a location is its start: the top left corner of its first page (-1 when it has no pages).</summary>
		int IDocumentLocation.PageIndex
		{
			get { return Pages.Count > 0 ? 0 : -1; }
		}

		RectangleD IDocumentLocation.Location
		{
			get { return new RectangleD(0, 0, 0, 0); }
		}

		UnitTypeEnum IDocumentLocation.LocationUnit
		{
			get { return UnitTypeEnum.Point; }
		}

		float IDocumentLocation.LocationDpi
		{
			get { return 72f; }
		}

		/// <summary>
		/// A length of the document's resolved layout (its resolved pages' areas: this engine resolves its layout in
		/// points) in <paramref name="unit"/>; <paramref name="dpi"/> is the resolution of pixels.
		/// </summary>
		public double FromRU(double value, UnitTypeEnum unit, float dpi)
		{
			return Utils.ConvertUnits(value, UnitTypeEnum.Point, unit, 72f, dpi);
		}
	}

	/// <summary>A place on a generated page is a document location too: its page and rectangle.</summary>
	public partial class DocumentLocation : IDocumentLocation
	{
		RectangleD IDocumentLocation.Location
		{
			get { return Bounds; }
		}

		UnitTypeEnum IDocumentLocation.LocationUnit
		{
			get { return Units; }
		}

		float IDocumentLocation.LocationDpi
		{
			get { return Dpi; }
		}
	}
}
