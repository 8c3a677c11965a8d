/*
 * Builds a text range over laid-out document pages. It records the start and end text positions,
 * collects the text inside a selection shape, and stores per-fragment highlight data. The Create
 * overloads choose the shape: one whole page, the whole document, a span across pages (partial
 * first page, whole middle pages, partial last page), or part of one page. Each pass creates a
 * SelectionContext subclass and hands its ProcessFragment to a page's EnumerateFragments. For each
 * text fragment, ProcessFragment either selects all of its text or moves the page-unit selection
 * area into the fragment's pixel space and lets the fragment call back through the
 * IC1TextSelectionBuilder members. The callbacks fill the context's block map, which GetText
 * joins, and the owner's highlight dictionary, which GetFragmentRange reads later.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Text;

namespace BELVIVAN.Document
{
	using BELVIVAN.Document.Util;

	internal class C1FreeLayoutDocumentRange : C1DocumentRange
	{
		/// <summary>
		/// Computed once by whichever Create overload built the instance; GetText only returns it.
		/// </summary>
		string _text;
		private C1DocumentTextPosition _startPosition;
		private C1DocumentTextPosition _endPosition;
		/// <summary>
		/// Filled during Create through SelectionContext.AddHighlight. Dictionary.Add throws if the
		/// same fragment is added twice within one range.
		/// </summary>
		Dictionary<RenderFragment, object> _fragments = new Dictionary<RenderFragment, object>();

		/// <summary>
		/// Private, so instances come only from the static Create overloads, which set both
		/// positions and the text.
		/// </summary>
		private C1FreeLayoutDocumentRange()
		{
		}

		/// <summary>
		/// TryGetValue leaves data null when the fragment received no highlight, so callers get
		/// null rather than an exception.
		/// </summary>
		public override object GetFragmentRange(RenderFragment fragment)
		{
			object data;
			_fragments.TryGetValue(fragment, out data);
			return data;
		}

		public override string GetText()
		{
			return _text;
		}

		public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
		{
			start = _startPosition;
			end = _endPosition;
		}
		/// <summary>
		/// Skips null or empty page text; any other text is followed by a line break, the last
		/// page's included. For example, page texts "A", "" and "B" give "A", newline, "B",
		/// newline.
		/// </summary>
		static void Append(string s, StringBuilder sb)
		{
			if (string.IsNullOrEmpty(s))
				return;
			sb.Append(s);
			sb.Append(Environment.NewLine);
		}

		/// <summary>
		/// Hit-tests the page origin and the far corner (FullWidth, FullHeight) to find the first
		/// and last text positions. Returns null if either test finds none. The whole page's text
		/// is then gathered by a WholePageSelectionContext.
		/// </summary>
		public static C1FreeLayoutDocumentRange Create(IC1TextMeasurementContext tmc, C1Page page)
		{
			var p1 = page.HitTest(tmc, Utils.ZeroPoint).TextPosition;
			if (p1 == null)
				return null;
			var p2 = page.HitTest(tmc, new Point(page.FullWidth, page.FullHeight)).TextPosition;
			if (p2 == null)
				return null;
			var ret = new C1FreeLayoutDocumentRange();
			ret._startPosition = p1;
			ret._endPosition = p2;
			// Measurement units come from the document of the first position's fragment, so every
			// conversion in the context uses that document's units.
			using (var sc = new WholePageSelectionContext(ret, tmc, p1.RenderFragment.Document.MeasurementUnits))
			{
				page.EnumerateFragments<IC1TextFragment>(sc.ProcessFragment);
				ret._text = sc.GetText();
			}
			return ret;
		}

		/// <summary>
		/// Searches forward from page 0 for the first page whose origin hit test yields a position,
		/// and backward from the last page for the first corner hit that does. Null is returned
		/// when no page yields one, which includes a PageCount of 0.
		/// </summary>
		public static C1FreeLayoutDocumentRange Create(
			IC1TextMeasurementContext tmc, 
			C1DocumentSource documentSource)
		{
			var c = documentSource.PageCount;
			C1DocumentTextPosition p1 = null;
			for (int n = 0; n < c && p1 == null; n++)
				p1 = documentSource.GetPage(n).HitTest(tmc, Utils.ZeroPoint).TextPosition;
			if (p1 == null)
				return null;
			C1DocumentTextPosition p2 = null;
			for (int n = c - 1; n >= 0 && p2 == null; n-- )
			{
				var page = documentSource.GetPage(n);
				p2 = page.HitTest(tmc, new Point(page.FullWidth, page.FullHeight)).TextPosition;
			}
			if (p2 == null)
				return null;
			var ret = new C1FreeLayoutDocumentRange();
			ret._startPosition = p1;
			ret._endPosition = p2;
			var sb = new StringBuilder();
			// Walks page indices from the start position's page to the end position's page. For
			// example, with hits on pages 1 and 3 of five pages, it reads pages 1, 2 and 3. A
			// fresh context per page keeps each page's blocks apart, while highlights all go to
			// ret.
			for (int page = p1.RenderFragment.Page.PageIndex; page <= p2.RenderFragment.Page.PageIndex; page++)
			{
				using (WholePageSelectionContext sc = new WholePageSelectionContext(ret, tmc, p1.RenderFragment.Document.MeasurementUnits))
				{
					documentSource.GetPage(page).EnumerateFragments<IC1TextFragment>(sc.ProcessFragment);
					Append(sc.GetText(), sb);
				}
			}
			ret._text = sb.ToString();
			return ret;
		}

		/// <summary>
		/// Handles start and end on different pages; if they share a page, it delegates to the
		/// single-page overload. The positions are stored as the caller passed them, before any
		/// swap.
		/// </summary>
		public static C1FreeLayoutDocumentRange Create(C1DocumentTextPosition startPosition, C1DocumentTextPosition endPosition, IC1TextMeasurementContext tmc, C1DocumentSource documentSource)
		{
			if (startPosition.RenderFragment.Page != endPosition.RenderFragment.Page)
			{
				var ret = new C1FreeLayoutDocumentRange();
				ret._startPosition = startPosition;
				ret._endPosition = endPosition;
				var measurementUnits = startPosition.RenderFragment.Document.MeasurementUnits;
				// Only the local variables are swapped, so the text is read from the lower page
				// index to the higher. For example, a start on page 4 and an end on page 2 read
				// page 2 partially, page 3 whole, then page 4 partially.
				if (startPosition.RenderFragment.Page.PageIndex > endPosition.RenderFragment.Page.PageIndex)
				{
					Utils.Swap<C1DocumentTextPosition>(ref startPosition, ref endPosition);
				}
				// Bounds of each position in page coordinates; their top-left corners and bottom
				// edges define the partial areas.
				var sc1 = startPosition.PageCoords.GetBounds();
				var sc2 = endPosition.PageCoords.GetBounds();
				
				// The first page's area runs from the start position's top-left corner along its
				// line (top P1.Y to bottom Y2) and continues over everything below Y2.
				var pageSelectionArea = new FirstPageSelectionContext.SelectionArea()
				{
					P1 = new Point(sc1.Left, sc1.Top),
					Y2 = sc1.Bottom,
				};
				var sb = new StringBuilder();
				using (var sc = new FirstPageSelectionContext(ret, tmc, measurementUnits, pageSelectionArea))
				{
					var firstPage = startPosition.RenderFragment.Page;
					// Only fragments within a full-width band from the start position's top to the
					// page bottom are visited; the selection area then trims the start line.
					firstPage.EnumerateFragments<IC1TextFragment>(new Rect(0, sc1.Y, firstPage.FullWidth, firstPage.FullHeight - sc1.Y), sc.ProcessFragment);
					Append(sc.GetText(), sb);
				}
				// The loop is empty when the two pages are adjacent; each page strictly between
				// them is read whole.
				for (int i = startPosition.RenderFragment.Page.PageIndex + 1; i <= endPosition.RenderFragment.Page.PageIndex - 1; i++)
				{
					using (var sc = new WholePageSelectionContext(ret, tmc, measurementUnits))
					{
						documentSource.GetPage(i).EnumerateFragments<IC1TextFragment>(sc.ProcessFragment);
						Append(sc.GetText(), sb);
					}
				}

				// The last page's area covers everything above the end position's top, plus its
				// line (P3.Y to Y4) up to P3.X.
				var pageSelectionArea2 = new LastPageSelectionContext.SelectionArea()
				{
					P3 = new Point(sc2.Left, sc2.Top),
					Y4 = sc2.Bottom,
				};
				using (var sc = new LastPageSelectionContext(ret, tmc, measurementUnits, pageSelectionArea2))
				{
					var lastPage = endPosition.RenderFragment.Page;
					// Visits fragments from the page top down to the end position's bottom edge.
					lastPage.EnumerateFragments<IC1TextFragment>(new Rect(0, 0, lastPage.FullWidth, sc2.Bottom), sc.ProcessFragment);
					Append(sc.GetText(), sb);
				}
				ret._text = sb.ToString();
				return ret;
			}
			else
				return Create(startPosition, endPosition, tmc);
		}

		/// <summary>
		/// Single-page case. Fragments come from the start position's page, so the end position is
		/// expected to lie on that page too.
		/// </summary>
		public static C1FreeLayoutDocumentRange Create(C1DocumentTextPosition startPosition, C1DocumentTextPosition endPosition, IC1TextMeasurementContext tmc)
		{
			var ret = new C1FreeLayoutDocumentRange();
			ret._startPosition = startPosition;
			ret._endPosition = endPosition;
			var measurementUnits = startPosition.RenderFragment.Document.MeasurementUnits;
			var p = startPosition.RenderFragment.Page;
			var sc1 = startPosition.PageCoords.GetBounds();
			var sc2 = endPosition.PageCoords.GetBounds();
			// If the two positions' vertical extents intersect, they count as one line and a plain
			// bounding rectangle is used. For example, (100,50,10,12) and (40,52,10,12) give X=40,
			// Y=50, width 110−40=70, height 64−50=14.
			if (FC.AreIntersecting(sc1.Top, sc1.Bottom, sc2.Top, sc2.Bottom))
			{
				var selectionArea = new Rect(Math.Min(sc1.Left, sc2.Left), Math.Min(sc1.Top, sc2.Top), Math.Max(sc1.Right, sc2.Right) - Math.Min(sc1.Left, sc2.Left), Math.Max(sc1.Bottom, sc2.Bottom) - Math.Min(sc1.Top, sc2.Top));
				using (var sc = new RectSelectionContext(ret, tmc, measurementUnits, selectionArea))
				{
					p.EnumerateFragments<IC1TextFragment>(selectionArea, sc.ProcessFragment);
					ret._text = sc.GetText();
				}
			}
			else
			{
				// Otherwise the upper rectangle is moved into sc1, so P1/Y2 describe the start
				// line and P3/Y4 the end line. The stored positions keep the caller's order.
				if (sc1.Top > sc2.Top)
				{
					Utils.Swap<Rect>(ref sc1, ref sc2);
				}
				var pageSelectionArea = new ComplexSelectionContext.SelectionArea()
				{
					P1 = new Point(sc1.Left, sc1.Top),
					Y2 = sc1.Bottom,

					P3 = new Point(sc2.Left, sc2.Top),
					Y4 = sc2.Bottom,
				};

				using (var sc = new ComplexSelectionContext(ret, tmc, measurementUnits, pageSelectionArea))
				{
					// Fragments are taken from a band spanning the page bounds' full width, from
					// the upper line's top to the lower line's bottom.
					Rect pageCoords = new Rect(p.Bounds.Left, sc1.Top, p.Bounds.Width, sc2.Bottom - sc1.Top);
					p.EnumerateFragments<IC1TextFragment>(pageCoords, sc.ProcessFragment);
					ret._text = sc.GetText();
				}
			}
			return ret;
		}

		/// <summary>
		/// Base for one selection pass over one page. Per-fragment state is overwritten by each
		/// ProcessFragment call, and the geometric tests of subclasses read it during the
		/// fragment's callbacks. Dispose releases nothing.
		/// </summary>
		private abstract class SelectionContext : IDisposable, IC1TextSelectionBuilder
		{
			#region Fields
			protected class TextBlock : Block
			{
				public string Text;
			}
			/// <summary>
			/// Blocks in page units. GetText calls Build before reading them by index and uses each
			/// block's EndOfLine flag.
			/// </summary>
			protected BlockMap<TextBlock> m_Ranges = new BlockMap<TextBlock>();

			public C1FreeLayoutDocumentRange Owner;
			public IC1TextMeasurementContext TextMeasurementContext;
			public UnitTypeEnum DocumentUnits;
			/// <summary>
			/// The fragment currently being processed; AddHighlight keys the owner's dictionary by
			/// its Fragment.
			/// </summary>
			public IC1TextFragment Fragment;
			protected Size FragmentSizePx;
			/// <summary>
			/// Top-left of the current fragment's content in page units. It converts between
			/// fragment-local and page coordinates in AddTextBlock and
			/// BuildPartialFragmentSelection.
			/// </summary>
			public Point FragmentOffs;
			#endregion

			public SelectionContext(
				C1FreeLayoutDocumentRange owner, 
				IC1TextMeasurementContext tmc,
				UnitTypeEnum documentUnits)
			{
				this.Owner = owner;
				this.TextMeasurementContext = tmc;
				this.DocumentUnits = documentUnits;
			}

			#region IDisposable Members

			public void Dispose()
			{
			}

			#endregion

			protected abstract void BuildPartialFragmentSelection();

			protected abstract bool ContainsFragment(Rect fragmentBounds);

			/// <summary>
			/// Turns a pixel rectangle local to the fragment's content area into document units,
			/// then shifts it by FragmentOffs into page coordinates. For example, a converted (2,3)
			/// with FragmentOffs (10,20) becomes (12,23).
			/// </summary>
			public void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx)
			{
				Rect bounds = this.TextMeasurementContext.FromPixels(boundsInFragmentContentAreaPx, this.DocumentUnits);
				bounds.X += this.FragmentOffs.X;
				bounds.Y += this.FragmentOffs.Y;
				this.m_Ranges.Add(
					new TextBlock()
					{
						Text = text,
						Bounds = bounds,
					});
			}

			public void AddHighlight(object highlightInfo)
			{
				this.Owner._fragments.Add(Fragment.Fragment, highlightInfo);
			}

			public abstract bool ContainsChar(Rect rectPx);
			public abstract bool Contains(ref C1TextBlockCoords tbcPx);
			public abstract bool IntersectsWith(ref C1TextBlockCoords tbcPx);
			public abstract bool ContainsTextBlock(Rect rectPx);
			public abstract bool IntersectsWithTextBlock(Rect rectPx);

			/// <summary>
			/// Shifts the content bounds by the enumerator's offsets into page coordinates, and
			/// stores the size in pixels and the page offset for the callbacks. A fragment that
			/// lies wholly inside the area has all its text taken; any other fragment goes to the
			/// subclass's partial selection. Both paths return true.
			/// </summary>
			public bool ProcessFragment(IC1TextFragment fragment, double offsX, double offsY)
			{
				Fragment = fragment;
				var bounds = fragment.Fragment.GetContentBounds();
				bounds.X += offsX;
				bounds.Y += offsY;
				this.FragmentSizePx = new Size(this.TextMeasurementContext.ToPixelsX(bounds.Width, DocumentUnits), this.TextMeasurementContext.ToPixelsY(bounds.Height, DocumentUnits));
				this.FragmentOffs = new Point(bounds.X, bounds.Y);
				if (this.ContainsFragment(bounds))
				{
					fragment.SelectAllText(this);
					return true;
				}
				this.BuildPartialFragmentSelection();
				return true;
			}


			/// <summary>
			/// Returns an empty string when nothing was collected. Between blocks it puts a newline
			/// if the previous block is marked EndOfLine, otherwise a space. For example, "Hello"
			/// (end of line), "big" and "world" give "Hello", newline, "big world".
			/// </summary>
			public string GetText()
			{
				if (m_Ranges.Count <= 0)
					return string.Empty;
				m_Ranges.Build();
				StringBuilder sbuilder = new StringBuilder(m_Ranges[0].Text);
				for (int i = 1; i < m_Ranges.Count; i++)
				{
					if (m_Ranges[i - 1].EndOfLine)
						sbuilder.Append(Environment.NewLine);
					else
						sbuilder.Append(" ");
					sbuilder.Append(m_Ranges[i].Text);
				}
				return sbuilder.ToString();
			}

			#region IC1TextSelectionBuilder Members

			/// <summary>
			/// Explicit interface members expose the pixel size and measurement context to the
			/// fragment during SelectText and SelectAllText.
			/// </summary>
			Size IC1TextSelectionBuilder.FragmentSizePx
			{
				get { return FragmentSizePx; }
			}

			IC1TextMeasurementContext IC1TextSelectionBuilder.TextMeasurementContext
			{
				get { return TextMeasurementContext; }
			}

			#endregion
		}

		/// <summary>
		/// Selects an axis-aligned rectangle given in page units.
		/// </summary>
		private class RectSelectionContext : SelectionContext
		{
			public Rect PageSelectionArea;
			public Rect FragmentSelectionAreaPx;

			public RectSelectionContext(
				C1FreeLayoutDocumentRange owner,
				IC1TextMeasurementContext tmc,
				UnitTypeEnum documentUnits,
				Rect pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				this.PageSelectionArea = pageSelectionArea;
			}

			/// <summary>
			/// Subtracts the fragment offset in document units before converting to pixels, so the
			/// area is relative to the fragment's content. For example, an area X of 40 with
			/// FragmentOffs.X of 30 becomes 10 units, then ToPixelsX. Width and height are
			/// converted without offset.
			/// </summary>
			protected override void BuildPartialFragmentSelection()
			{
				this.FragmentSelectionAreaPx = new Rect(
					TextMeasurementContext.ToPixelsX(PageSelectionArea.X - FragmentOffs.X, DocumentUnits),
					TextMeasurementContext.ToPixelsY(PageSelectionArea.Y - FragmentOffs.Y, DocumentUnits),
					TextMeasurementContext.ToPixelsX(PageSelectionArea.Width, DocumentUnits),
					TextMeasurementContext.ToPixelsY(PageSelectionArea.Height, DocumentUnits));
				Fragment.SelectText(this);
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return FC.Contains(PageSelectionArea, fragmentBounds);
			}

			/// <summary>
			/// Judges a character's horizontal span and vertical span separately against the pixel
			/// area.
			/// </summary>
			public override bool ContainsChar(Rect rectPx)
			{
				return FC.Contains(FragmentSelectionAreaPx.Left, FragmentSelectionAreaPx.Right, rectPx.Left, rectPx.Right)
					&& FC.AreIntersecting(FragmentSelectionAreaPx.Top, FragmentSelectionAreaPx.Bottom, rectPx.Top, rectPx.Bottom);
			}

			/// <summary>
			/// A block counts as contained only if all four of its corners pass the test.
			/// </summary>
			public override bool Contains(ref C1TextBlockCoords tbcPx)
			{
				return (
					FC.Contains(FragmentSelectionAreaPx, tbcPx.TL) &&
					FC.Contains(FragmentSelectionAreaPx, tbcPx.TR) &&
					FC.Contains(FragmentSelectionAreaPx, tbcPx.BR) &&
					FC.Contains(FragmentSelectionAreaPx, tbcPx.BL));
			}

			public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
			{
				return FC.IntersectsWith(this.FragmentSelectionAreaPx, ref tbcPx);
			}


			public override bool ContainsTextBlock(Rect rectPx)
			{
				return FC.Contains(FragmentSelectionAreaPx, rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return FC.AreIntersecting(this.FragmentSelectionAreaPx, rectPx);
			}
		}

		/// <summary>
		/// Selects a three-part shape on one page: the start line from P1.X rightwards (P1.Y to
		/// Y2), the rows between Y2 and P3.Y, and the end line (P3.Y to Y4) up to P3.X.
		/// </summary>
		private class ComplexSelectionContext : SelectionContext
		{
			public struct SelectionArea
			{
				public Point P1;
				public double Y2;

				public Point P3;
				public double Y4;

				/// <summary>
				/// Classifies a point. The tests against P1.Y, and against Y2 together with P1.X,
				/// give 0. The tests against P3.Y, and against Y4 together with P3.X, give 1.
				/// Anything left gives 2. IntersectsWith treats code 1 as inside.
				/// </summary>
				private int GetPointPositionCode(Point p)
				{
					if (FC.L(p.Y, P1.Y))
					{
						return 0;
					}

					if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X))
					{
						return 0;
					}

					if (FC.LEQ(p.Y, P3.Y))
					{
						return 1;
					}

					if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X))
					{
						return 1;
					}

					return 2;
				}

				public bool ContainsChar(Rect rect)
				{
					// A character qualifies on the start line if its left edge is compared past
					// P1.X, on the end line if its right edge is compared against P3.X, or if it
					// lies between Y2 and P3.Y.
					return FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom) && FC.GEQ(rect.Left, P1.X) ||
						FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom) && FC.LEQ(rect.Right, P3.X) ||
						FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, P3.Y);
				}

				public bool Contains(Point p)
				{
					return FC.GEQ(p.Y, P1.Y) && FC.LEQ(p.Y, P3.Y) && FC.GEQ(p.X, P1.X) ||
						FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X) ||
						FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, P3.Y);
				}
				public bool Contains(ref C1TextBlockCoords tbc)
				{
					return Contains(tbc.TL) && Contains(tbc.TR) && Contains(tbc.BR) && Contains(tbc.BL);
				}
				public bool IntersectsWith(Point p1, Point p2)
				{
					int pos1 = GetPointPositionCode(p1);
					int pos2 = GetPointPositionCode(p2);
					// A segment intersects if its ends fall in different classes or both fall in
					// class 1.
					return pos1 == pos2 && pos1 == 1 || pos1 != pos2;
				}
				public bool IntersectsWith(ref C1TextBlockCoords tbc)
				{
					int pos1 = GetPointPositionCode(tbc.TL);
					int pos2 = GetPointPositionCode(tbc.TR);
					int pos3 = GetPointPositionCode(tbc.BR);
					int pos4 = GetPointPositionCode(tbc.BL);
					// A quadrilateral intersects if any corner's class differs from the top-left
					// corner's class, or if the top-left corner is in class 1.
					return pos1 != pos2 || pos1 != pos3 ||
						pos1 != pos4 || pos1 == 1;
				}
				public bool Contains(Rect rect)
				{
					return FC.GEQ(rect.Y, P1.Y) && FC.LEQ(rect.Bottom, P3.Y) && FC.GEQ(rect.Left, P1.X) ||
						FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X) ||
						FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, P3.Y);
				}

				public bool IntersectsWith(Rect rect)
				{
					return FC.LEQ(rect.Top, Y2) && FC.GEQ(rect.Bottom, P1.Y) && FC.G(rect.Right, P1.X) ||
						FC.LEQ(rect.Top, P3.Y) && FC.GEQ(rect.Bottom, Y2) ||
						FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y) && FC.L(rect.Left, P3.X);
				}
				/// <summary>
				/// Converts each coordinate in place; X values use ToPixelsX and Y values use
				/// ToPixelsY. It must follow Offset, because the offset is in document units.
				/// </summary>
				public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
				{
					P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
					P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
					Y2 = ctx.ToPixelsY(Y2, measurementUnits);
					P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
					P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
					Y4 = ctx.ToPixelsY(Y4, measurementUnits);
				}
				public void Offset(double x, double y)
				{
					P1.X += x;
					P3.X += x;
					P1.Y += y;
					Y2 += y;
					P3.Y += y;
					Y4 += y;
				}
			}

			/// <summary>
			/// Kept in page units. SelectionArea is a struct, so the per-fragment copy below can be
			/// shifted and converted without changing this field for the next fragment.
			/// </summary>
			public SelectionArea PageSelectionArea;
			public SelectionArea ParagraphSelectionAreaPx;

			public ComplexSelectionContext(
				C1FreeLayoutDocumentRange owner, 
				IC1TextMeasurementContext tmc,
				UnitTypeEnum documentUnits,
				SelectionArea pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				this.PageSelectionArea = pageSelectionArea;
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return this.PageSelectionArea.Contains(fragmentBounds);
			}

			/// <summary>
			/// Copies the page area, moves it into the fragment's frame, then converts it to pixels
			/// before the fragment tests its text against it.
			/// </summary>
			protected override void BuildPartialFragmentSelection()
			{
				this.ParagraphSelectionAreaPx = this.PageSelectionArea;
				this.ParagraphSelectionAreaPx.Offset(
					-this.FragmentOffs.X,
					-this.FragmentOffs.Y);
				this.ParagraphSelectionAreaPx.ToPixels(this.TextMeasurementContext, this.DocumentUnits);
				Fragment.SelectText(this);
			}

			public override bool ContainsChar(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.ContainsChar(rectPx);
			}

			public override bool Contains(ref C1TextBlockCoords tbcPx)
			{
				return this.ParagraphSelectionAreaPx.Contains(ref tbcPx);
			}

			public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
			{
				return this.ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
			}


			public override bool ContainsTextBlock(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.Contains(rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.IntersectsWith(rectPx);
			}
		}

		/// <summary>
		/// Selects everything. ContainsFragment returns true, so ProcessFragment always takes the
		/// select-all path, and the partial selection builder does nothing.
		/// </summary>
		private class WholePageSelectionContext : SelectionContext
		{
			public WholePageSelectionContext(
				C1FreeLayoutDocumentRange owner, 
				IC1TextMeasurementContext tmc,
				UnitTypeEnum documentUnits)
				: base(owner, tmc, documentUnits)
			{
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return true;
			}

			protected override void BuildPartialFragmentSelection()
			{
			}

			public override bool ContainsChar(Rect rectPx)
			{
				return true;
			}

			public override bool Contains(ref C1TextBlockCoords tbcPx)
			{
				return true;
			}

			public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
			{
				return true;
			}

			public override bool ContainsTextBlock(Rect rectPx)
			{
				return true;
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return true;
			}
		}

		/// <summary>
		/// Selection for the first page of a multi-page span: the start line from P1.X onward, plus
		/// everything below Y2.
		/// </summary>
		private class FirstPageSelectionContext : SelectionContext
		{
			public struct SelectionArea
			{
				public Point P1;
				public double Y2;

				/// <summary>
				/// Gives 0 for points caught by the tests against P1.Y, or against Y2 together with
				/// P1.X; every other point gives 1, meaning inside.
				/// </summary>
				private int GetPointPositionCode(Point p)
				{
					if (FC.L(p.Y, P1.Y))
					{
						return 0;
					}

					if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X))
					{
						return 0;
					}

					return 1;
				}

				public bool ContainsChar(Rect rect)
				{
					// A character qualifies on the start line when its left edge is compared
					// against P1.X, or when its top is compared against Y2.
					return FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom) && FC.GEQ(rect.Left, P1.X) ||
						FC.GEQ(rect.Y, Y2);
				}

				public bool Contains(Point p)
				{
					return FC.GEQ(p.Y, P1.Y) && FC.GEQ(p.X, P1.X) ||
						FC.GEQ(p.Y, Y2);
				}
				public bool Contains(ref C1TextBlockCoords tbc)
				{
					return Contains(tbc.TL) && Contains(tbc.TR) && Contains(tbc.BR) && Contains(tbc.BL);
				}
				public bool IntersectsWith(Point p1, Point p2)
				{
					int pos1 = GetPointPositionCode(p1);
					int pos2 = GetPointPositionCode(p2);
					return pos1 == pos2 && pos1 == 1 || pos1 != pos2;
				}
				public bool IntersectsWith(ref C1TextBlockCoords tbc)
				{
					int pos1 = GetPointPositionCode(tbc.TL);
					int pos2 = GetPointPositionCode(tbc.TR);
					int pos3 = GetPointPositionCode(tbc.BR);
					int pos4 = GetPointPositionCode(tbc.BL);
					// A quadrilateral intersects if its corners' classes are mixed or its top-left
					// corner is in class 1.
					return pos1 != pos2 || pos1 != pos3 ||
						pos1 != pos4 || pos1 == 1;
				}
				public bool Contains(Rect rect)
				{
					return FC.GEQ(rect.Y, P1.Y) && FC.GEQ(rect.Left, P1.X) ||
						FC.GEQ(rect.Y, Y2);
				}

				public bool IntersectsWith(Rect rect)
				{
					return FC.LEQ(rect.Top, Y2) && FC.GEQ(rect.Bottom, P1.Y) && FC.G(rect.Right, P1.X) ||
						FC.GEQ(rect.Bottom, Y2);
				}
				public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
				{
					P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
					P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
					Y2 = ctx.ToPixelsY(Y2, measurementUnits);
				}
				public void Offset(double x, double y)
				{
					P1.X += x;
					P1.Y += y;
					Y2 += y;
				}
			}

			public SelectionArea PageSelectionArea;
			public SelectionArea ParagraphSelectionAreaPx;

			public FirstPageSelectionContext(
				C1FreeLayoutDocumentRange owner,
				IC1TextMeasurementContext tmc,
				UnitTypeEnum documentUnits,
				SelectionArea pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				this.PageSelectionArea = pageSelectionArea;
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return this.PageSelectionArea.Contains(fragmentBounds);
			}

			/// <summary>
			/// Same order as the other partial contexts: copy the struct, offset it in document
			/// units, convert it to pixels, then let the fragment select.
			/// </summary>
			protected override void BuildPartialFragmentSelection()
			{
				this.ParagraphSelectionAreaPx = this.PageSelectionArea;
				this.ParagraphSelectionAreaPx.Offset(
					-this.FragmentOffs.X,
					-this.FragmentOffs.Y);
				this.ParagraphSelectionAreaPx.ToPixels(this.TextMeasurementContext, this.DocumentUnits);
				Fragment.SelectText(this);
			}

			public override bool ContainsChar(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.ContainsChar(rectPx);
			}

			public override bool Contains(ref C1TextBlockCoords tbcPx)
			{
				return this.ParagraphSelectionAreaPx.Contains(ref tbcPx);
			}

			public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
			{
				return this.ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
			}


			public override bool ContainsTextBlock(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.Contains(rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.IntersectsWith(rectPx);
			}
		}

		/// <summary>
		/// Selection for the last page of a multi-page span: everything above P3.Y, plus the end
		/// line up to P3.X.
		/// </summary>
		private class LastPageSelectionContext : SelectionContext
		{
			public struct SelectionArea
			{
				public Point P3;
				public double Y4;

				/// <summary>
				/// Gives 1, meaning inside, for points caught by the test against P3.Y, or against
				/// Y4 together with P3.X; every other point gives 2.
				/// </summary>
				private int GetPointPositionCode(Point p)
				{
					if (FC.LEQ(p.Y, P3.Y))
					{
						return 1;
					}

					if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X))
					{
						return 1;
					}

					return 2;
				}

				public bool ContainsChar(Rect rect)
				{
					// On the end line, a character's right edge is compared with P3.X, the left
					// edge of the end position. Anything else is judged by its bottom against
					// P3.Y.
					return FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom) && FC.LEQ(rect.Right, P3.X) ||
						FC.LEQ(rect.Bottom, P3.Y);
				}

				public bool Contains(Point p)
				{
					return FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X) ||
						FC.LEQ(p.Y, P3.Y);
				}
				public bool Contains(ref C1TextBlockCoords tbc)
				{
					return Contains(tbc.TL) && Contains(tbc.TR) && Contains(tbc.BR) && Contains(tbc.BL);
				}
				public bool IntersectsWith(Point p1, Point p2)
				{
					int pos1 = GetPointPositionCode(p1);
					int pos2 = GetPointPositionCode(p2);
					return pos1 == pos2 && pos1 == 1 || pos1 != pos2;
				}
				public bool IntersectsWith(ref C1TextBlockCoords tbc)
				{
					int pos1 = GetPointPositionCode(tbc.TL);
					int pos2 = GetPointPositionCode(tbc.TR);
					int pos3 = GetPointPositionCode(tbc.BR);
					int pos4 = GetPointPositionCode(tbc.BL);
					return pos1 != pos2 || pos1 != pos3 ||
						pos1 != pos4 || pos1 == 1;
				}
				public bool Contains(Rect rect)
				{
					return FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X) ||
						FC.LEQ(rect.Bottom, P3.Y);
				}

				public bool IntersectsWith(Rect rect)
				{
					return FC.LEQ(rect.Top, P3.Y) ||
						FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y) && FC.L(rect.Left, P3.X);
				}
				public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
				{
					P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
					P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
					Y4 = ctx.ToPixelsY(Y4, measurementUnits);
				}
				public void Offset(double x, double y)
				{
					P3.X += x;
					P3.Y += y;
					Y4 += y;
				}
			}

			public SelectionArea PageSelectionArea;
			public SelectionArea ParagraphSelectionAreaPx;

			public LastPageSelectionContext(
				C1FreeLayoutDocumentRange owner,
				IC1TextMeasurementContext tmc,
				UnitTypeEnum documentUnits,
				SelectionArea pageSelectionArea)
				: base(owner, tmc, documentUnits)
			{
				this.PageSelectionArea = pageSelectionArea;
			}

			protected override bool ContainsFragment(Rect fragmentBounds)
			{
				return this.PageSelectionArea.Contains(fragmentBounds);
			}

			/// <summary>
			/// Copies the page area, moves it into the fragment's frame, then converts it to
			/// pixels. The order matters because FragmentOffs is in document units.
			/// </summary>
			protected override void BuildPartialFragmentSelection()
			{
				this.ParagraphSelectionAreaPx = this.PageSelectionArea;
				this.ParagraphSelectionAreaPx.Offset(
					-this.FragmentOffs.X,
					-this.FragmentOffs.Y);
				this.ParagraphSelectionAreaPx.ToPixels(this.TextMeasurementContext, this.DocumentUnits);
				Fragment.SelectText(this);
			}

			public override bool ContainsChar(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.ContainsChar(rectPx);
			}

			public override bool Contains(ref C1TextBlockCoords tbcPx)
			{
				return this.ParagraphSelectionAreaPx.Contains(ref tbcPx);
			}

			public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
			{
				return this.ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
			}


			public override bool ContainsTextBlock(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.Contains(rectPx);
			}

			public override bool IntersectsWithTextBlock(Rect rectPx)
			{
				return this.ParagraphSelectionAreaPx.IntersectsWith(rectPx);
			}
		}
	}
}
