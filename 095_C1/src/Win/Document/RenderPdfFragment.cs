/*
 * Draws one PDF page as a document fragment and exposes its text for hit testing, word and range
 * selection, and search. DrawContent picks one of three drawing paths from the graphics target,
 * then fills highlight ranges over the page's text quads. Text and link annotations are read on
 * first use into a text map and an annotations map, both in 96-DPI page pixels. ToMap/FromMap
 * convert between those maps and document units, and results are offset to the fragment's page
 * position. PdfPage must be set before drawing or any text access, because both maps read from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Document.Util;
using C1.Win.Interop;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.TextMap;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.DX.Direct2D;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Imaging.Windows;
using PdfPage = GrapeCity.Documents.Pdf.Page;
using Point = C1.Win.Interop.Point;


namespace C1.Win.Document
{
	/// <summary>
	/// Holds a single PDF page, set through PdfPage. The nested position and range types carry
	/// text-map positions and caret coordinates back to the document's selection and find code.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderPdfFragment : RenderFragment, IC1TextFragment
	{
		/// <summary>
		/// Read by drawing and by the lazy TextMap and AnnotationsMap getters, so it must be
		/// assigned before any of them run.
		/// </summary>
		private PdfPage _pdfPage;
		/// <summary>
		/// Built once by the TextMap getter, in 96-DPI page pixels.
		/// </summary>
		private ITextMap _textMap;
		/// <summary>
		/// Built once by the AnnotationsMap getter; holds only resolvable link annotations.
		/// </summary>
		private PdfPageAnnotationsMap _annotationsMap;
		/// <summary>
		/// Null until the first draw. After that the page's transparency scan result is reused, so
		/// the scan runs once per fragment.
		/// </summary>
		private TransparencyFeatures? _transparencyFeatures;

		public RenderPdfFragment(RenderPdf renderObject)
			: base(renderObject)
		{
		}

		#region Map RenderPdf page from 96DPI pixels to pixels of C1DocumentMeasurementUnits.

		/// <summary>
		/// Converts from the document's measurement units to the 96-DPI pixel space of the maps.
		/// For example, with units in inches, X = 2 becomes 192.
		/// </summary>
		private Rect ToMap(Rect r, UnitTypeEnum units)
		{
			return new Rect(
				Unit.Convert(r.X, units, 96), 
				Unit.Convert(r.Y, units, 96), 
				Unit.Convert(r.Width, units, 96), 
				Unit.Convert(r.Height, units, 96));
		}

		private Point ToMap(Point p, UnitTypeEnum units)
		{
			return new Point(Unit.Convert(p.X, units, 96), Unit.Convert(p.Y, units, 96));
		}

		/// <summary>
		/// Inverse of ToMap. It turns map pixels back into document units, so caret coordinates
		/// from the text map can be placed on the page.
		/// </summary>
		private Point FromMap(Point p, UnitTypeEnum units)
		{
			return new Point(Unit.Convert(p.X, 96, units), Unit.Convert(p.Y, 96, units));
		}

		private C1CaretCoords FromMap(C1CaretCoords c, UnitTypeEnum units)
		{
			return new C1CaretCoords(FromMap(c.Min, units), FromMap(c.Max, units));
		}

		private C1CaretCoords FromMap(Point min, Point max, UnitTypeEnum units)
		{
			return new C1CaretCoords(FromMap(min, units), FromMap(max, units));
		}

		#endregion

		/// <summary>
		/// Opaque colours are given alpha 128 so page text stays visible under the highlight.
		/// Opaque red (255,255,0,0) becomes (128,255,0,0). Colours that already have transparency
		/// are used unchanged.
		/// </summary>
		private Color GetHighlightColor(Color c)
		{
			if (C1Colors.IsOpaque(c))
			{
				return C1Colors.FromArgb(128, c.R, c.G, c.B);
			}
			else
			{
				return c;
			}
		}

		/// <summary>
		/// Returns the text position nearest the top-left corner of the page bounds, or null when
		/// the page has no text. The page origin is passed as the offsets, so caret coordinates
		/// come back in page space.
		/// </summary>
		private TextPosition GetTopLeftTextPosition()
		{
			Rect r = GetPageBounds();
			return ((IC1TextFragment)this).GetNearestTextPosition(null, new Point(r.X, r.Y), r.X, r.Y) as TextPosition;
		}

		/// <summary>
		/// Same as GetTopLeftTextPosition but nearest the bottom-right corner. DocumentRangeEx uses
		/// the pair to span a page's whole text.
		/// </summary>
		private TextPosition GetBottomRightTextPosition()
		{
			Rect r = GetPageBounds();
			return ((IC1TextFragment)this).GetNearestTextPosition(null, new Point(r.Right, r.Bottom), r.X, r.Y) as TextPosition;
		}

		/// <summary>
		/// Handles the hit only when the page has text and the point lies in the content bounds,
		/// shifted by the offsets and clipped by clipRectPage. Otherwise the base hit test runs. On
		/// a hit, the text position is set only when a text line is found, while Hyperlink and
		/// Fragment are always set and the base is skipped.
		/// </summary>
		protected internal override void CalcHitTest(
			IC1TextMeasurementContext tmc, HitTestInfo hti,
			Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
		{
			ITextMap map = TextMap;
			if (map.Count > 0)
			{
				Rect rectPage = GetContentBounds();
				rectPage.X += xOffs;
				rectPage.Y += yOffs;
				Rect clipRectPageParam = clipRectPage;
				clipRectPageParam.Intersect(rectPage);
				if (clipRectPageParam.Contains(ptPage))
				{
					UnitTypeEnum units = Document.MeasurementUnits;
					Rect rectMap = ToMap(rectPage, units);
					Point ptMap = ToMap(ptPage, units);

					hti.Hyperlink = null;

					// The text map expects coordinates relative to the page's top-left corner in
					// map pixels. Example in inches: a page at X = 1 and a point at X = 1.5 give
					// 96 and 144, so 48 is passed.
					GrapeCity.Documents.Pdf.TextMap.HitTestInfo hi = map.HitTest((float)(ptMap.X - rectMap.X), (float)(ptMap.Y - rectMap.Y));
					if (hi.Pos.LineIndex >= 0)
					{
						hti.IsInsideText = hi.IsInside;
						// Caret coordinates come back relative to the page's content. Offsetting
						// by rectPage moves them into page coordinates.
						C1CaretCoords coords = FromMap(hi.GetCaretCoords(), units);
						coords.Offset(rectPage.X, rectPage.Y);
						hti.TextPosition = new TextPosition
						{
							Fragment = this,
							Pos = hi.Pos,
							CaretCoords = coords
						};
					}

					// Yields null when the point is on no link, so a previous link never carries
					// over.
					hti.Hyperlink = AnnotationsMap.HitTest(new Point(ptMap.X - rectMap.X, ptMap.Y - rectMap.Y));
					hti.Fragment = this;

					return;
				}
			}
			base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
		}

		protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
		{
			RectangleF dstRect = new RectangleF((float)fdp.ContentBoundsPx.X,
				(float)fdp.ContentBoundsPx.Y,
				(float)fdp.ContentBoundsPx.Width,
				(float)fdp.ContentBoundsPx.Height);
			
			// Direct2D target. The wrappers below reuse the context and factory owned by
			// dxGraphics. The finally block zeroes their native pointers so the wrappers no longer
			// refer to those objects.
			if (graphics is C1DXGraphics dxGraphics)
			{
				// Paints a white background under the page before its content is drawn.
				graphics.FillRectangle(Color.White, fdp.ContentBoundsPx);
				
				DeviceContext deviceContext = new DeviceContext(dxGraphics.Context.NativePointer);
				Factory1 factory = new Factory1(dxGraphics.Factory.NativePointer);
				
				try
				{
					var transparencyFeatures = _transparencyFeatures ??= PdfPage.GetTransparencyFeatures(true, true);
					// Pages without transparency are drawn straight onto the device context
					// through a temporary graphics object.
					if (transparencyFeatures == TransparencyFeatures.None)
					{
						using SolidColorBrush brush = deviceContext.CreateSolidColorBrush(GrapeCity.Documents.DX.ColorF.Black);
						using GlyphPathCache glyphPathCache = new GlyphPathCache();
						using GcDXGraphics tmpGraphics = new GcDXGraphics(
							deviceContext,
							factory,
							null,
							dxGraphics.FontCache,
							brush,
							glyphPathCache);
						_pdfPage.Draw(tmpGraphics, dstRect, cachePageContent: true, allowTransparencyGroup: true, RenderObject.RenderingCache);
					}
					else
					{
						// Transparent pages are drawn into an offscreen bitmap first. The bitmap
						// covers the device-space bounds of dstRect under the current transform.
						var prevTransform = deviceContext.GetTransform();
						System.Numerics.Matrix3x2 transform = new(prevTransform.M11, prevTransform.M12, prevTransform.M21, prevTransform.M22, prevTransform.M31, prevTransform.M32);
						var transformedBounds = transform.Transform(dstRect).ToRect();
						
						Rectangle pixelBounds = new Rectangle();
						// Floor and ceiling enlarge the bounds to whole pixels. Transformed X from
						// 10.4 to 20.2 gives X = 10 and Width = 21 - 10 = 11.
						pixelBounds.X = (int)Math.Floor(transformedBounds.X);
						pixelBounds.Y = (int)Math.Floor(transformedBounds.Y);
						pixelBounds.Width = (int)Math.Ceiling(transformedBounds.Right) - pixelBounds.X;
						pixelBounds.Height = (int)Math.Ceiling(transformedBounds.Bottom) - pixelBounds.Y;

						var pixelFormat = deviceContext.GetPixelFormat();
						deviceContext.GetDpi(out var dpiX, out var dpiY);

						// The bitmap takes the context's pixel format and DPI so it can be copied
						// back without rescaling.
						BitmapProperties1 props = new BitmapProperties1(pixelFormat, dpiX, dpiY, BitmapOptions.Target);
						using Device device = deviceContext.GetDevice();
						using GcD2DBitmap bitmap = new GcD2DBitmap(device, factory);
						using GlyphPathCache cache = new GlyphPathCache();
						bitmap.SetFontCache(dxGraphics.FontCache);
						bitmap.GlyphPathCache = cache;
						bitmap.CreateImage(pixelBounds.Width, pixelBounds.Height, props);

						// Clears the bitmap to fully transparent, so only the page content is
						// composited.
						var bitmapGraphics = bitmap.CreateGraphics(Color.FromArgb(0));
						// Keeps the full transform but moves the translation so that pixelBounds'
						// top-left lands at bitmap origin (0,0). Example: M31 = 110 with
						// pixelBounds.X = 10 gives 100.
						var transformNorm = transform;
						transformNorm.M31 -= pixelBounds.X;
						transformNorm.M32 -= pixelBounds.Y;

						bitmapGraphics.Transform = transformNorm;
						_pdfPage.Draw(
							bitmapGraphics,
							dstRect,
							cachePageContent: true,
							allowTransparencyGroup: true,
							RenderObject.RenderingCache);
						
						// Drawing must be ended before the bitmap is copied onto the device
						// context.
						bitmapGraphics.EndDraw();

						// The bitmap already holds the transformed page. Only a translation to its
						// device origin is applied when it is copied, so scale and rotation are not
						// applied twice. The previous transform is restored afterwards.
						GrapeCity.Documents.DX.Matrix3x2 tr = GrapeCity.Documents.DX.Matrix3x2.Identity;
						tr.M31 = pixelBounds.X;
						tr.M32 = pixelBounds.Y;
						deviceContext.SetTransform(tr);
						deviceContext.DrawImage(bitmap.Bitmap, GrapeCity.Documents.DX.Direct2D.InterpolationMode.Linear);
						deviceContext.SetTransform(prevTransform);
					}
				}
				finally
				{
					deviceContext.NativePointer = IntPtr.Zero;
					factory.NativePointer = IntPtr.Zero;
				}
			}
			else if (graphics.NativeGraphics == null)
			{
				// The enlargement grows as the page gets smaller. A 300 x 200 page gives
				// round(2000/500) + 1 = 5, so the bitmap is 1500 x 1000. When width plus height
				// reaches 4000, round gives 0 and the scale is 1.
				int scale = (int)Math.Round(2000f / (dstRect.Width + dstRect.Height)) + 1;
				var bmpR = new RectangleF(0, 0, scale * dstRect.Width, scale * dstRect.Height);
				float dpiX, dpiY;
				using (var handle = GraphicsHolder.FromBitmap())
				{
					dpiX = handle.DpiX;
					dpiY = handle.DpiY;
				}
				using (GcBitmap bitmap = new GcBitmap((int)bmpR.Width, (int)bmpR.Height, false, dpiX, dpiY, false))
				{
					using (GcBitmapGraphics bitmapGraphics = bitmap.CreateGraphics())
					using (C1.Win.Document.Util.C1GcGraphics resultGraphics = new C1.Win.Document.Util.C1GcGraphics(bitmapGraphics))
					{
						_pdfPage.Draw(resultGraphics.NativeGraphics, bmpR, cachePageContent: true, allowTransparencyGroup: true);
					}
					
					// Stretching the bitmap back into dstRect keeps the on-page size. The scale
					// only raises the resolution.
					graphics.DrawImage(bitmap, dstRect, bmpR, ImageAlign.StretchImage, 1f);
				}
			}
			else
			{
				_pdfPage.Draw(graphics.NativeGraphics, dstRect, cachePageContent: true, allowTransparencyGroup: true,
					RenderObject.RenderingCache);
			}

			// Each highlight's range is a TextMapFragment. Every line piece becomes one closed
			// quad (corners B, C, D, A), and all quads of one highlight are filled as one path.
			if (fdp.HighlightingManager != null)
			{
				IList<C1FragmentHighlight> hs = fdp.HighlightingManager.GetFragmentHighlight(this);
				if (hs != null && hs.Count >= 0)
				{
					ITextMap tm = TextMap;
					foreach (C1FragmentHighlight h in hs)
					{
						TextMapFragment tf = (TextMapFragment)h.Range;
						using (var p = graphics.CreatePath())
						{
							using (var sink = p.Open())
							{
								foreach (TextLineFragment l in tf)
								{
									var b = tm.GetCoords(l);
									sink.BeginFigure(b.B.ToC1Point(), Util.FigureBegin.Filled);
									sink.AddLine(b.C.ToC1Point());
									sink.AddLine(b.D.ToC1Point());
									sink.AddLine(b.A.ToC1Point());
									sink.EndFigure(Util.FigureEnd.Closed);
								}
								sink.Close();
								graphics.FillPath(GetHighlightColor(h.Attrs.BackColor), p);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// One link on the page. Bounds are in 96-DPI page pixels, the same space HitTest receives.
		/// </summary>
		internal class PdfPageAnnotationMapItem
		{
			public AnnotationBase Annotation;
			public Rect Bounds;
			public C1Hyperlink Hyperlink;
		}

		internal class PdfPageAnnotationsMap : List<PdfPageAnnotationMapItem>
		{
			/// <summary>
			/// Renders the page size at 96 DPI and requests annotations for the whole page. Only
			/// link annotations whose action or destination resolves to a target are added, with
			/// the annotation contents as the hyperlink text.
			/// </summary>
			public void Build(PdfPage page)
			{
				SizeF size = page.GetRenderSize(96, 96);
				foreach (Tuple<AnnotationBase, RectangleF> a in page.GetAnnotations(new RectangleF(0, 0, size.Width, size.Height), 96, 96))
				{
					AnnotationBase ab = a.Item1;
					if (ab is LinkAnnotation la)
					{
						C1LinkTargetBase t = C1PdfDocumentSource.CreateLinkTarget(page.Doc, la.Action, la.Dest);
						if (t != null)
						{
							Add(new PdfPageAnnotationMapItem
							{
								Annotation = la,
								Bounds = a.Item2.ToC1Rect(),
								Hyperlink = new C1Hyperlink(t, ((AnnotationBase)la).Contents)
							});
						}
					}
				}
			}

			/// <summary>
			/// Returns the first item in list order whose bounds contain pt, so for overlapping
			/// links the earlier one wins. Returns null when no item matches.
			/// </summary>
			public C1Hyperlink HitTest(Point pt)
			{
				for (int i = 0; i < Count; i++)
				{
					PdfPageAnnotationMapItem mi = this[i];
					if (mi != null && FC.Contains(mi.Bounds, pt))
					{
						return mi.Hyperlink;
					}
				}
				return null;
			}
		}

		#region IC1TextFragment

		internal ITextMap TextMap
		{
			get
			{
				// A failure while building the map is caught and replaced by an empty map. The
				// page then reads as textless (Count 0), and because the empty map is cached,
				// building is not retried.
				if (_textMap == null)
				{
					try
					{
						_textMap = _pdfPage.GetTextMap(96, 96, true);
					}
					catch
					{
						_textMap = PdfPage.CreateEmptyTextMap();
					}
				}
				return _textMap;
			}
		}

		internal PdfPageAnnotationsMap AnnotationsMap
		{
			get
			{
				// Built on first access and reused afterwards. A fresh fragment needs PdfPage set
				// before this runs.
				if (_annotationsMap == null)
				{
					_annotationsMap = new PdfPageAnnotationsMap();
					_annotationsMap.Build(_pdfPage);
				}
				return _annotationsMap;
			}
		}

		internal PdfPage PdfPage
		{
			get { return _pdfPage; }
			set { _pdfPage = value; }
		}

		/// <summary>
		/// Shares the render object but not the page. The copy needs PdfPage set before use.
		/// </summary>
		public override RenderFragment CreateSame()
		{
			return new RenderPdfFragment(RenderObject);
		}

		public new RenderPdf RenderObject => (RenderPdf)base.RenderObject;

		RenderFragment IC1TextFragment.Fragment
		{
			get { return this; }
		}

		bool IC1TextFragment.HasText(IC1TextMeasurementContext tmc)
		{
			return TextMap.Count > 0;
		}

		/// <summary>
		/// Returns null in three cases: the page has no text, the content bounds are empty, or the
		/// hit test finds no line. Otherwise the caret coordinates are converted to document units
		/// and offset into page space.
		/// </summary>
		C1DocumentTextPosition IC1TextFragment.GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
		{
			ITextMap map = TextMap;
			if (map.Count <= 0)
			{
				return null;
			}

			Rect rectPage = GetContentBounds();
			if (rectPage.Width <= 0 || rectPage.Height <= 0)
			{
				return null;
			}
			rectPage.X += xOffs;
			rectPage.Y += yOffs;

			UnitTypeEnum units = Document.MeasurementUnits;
			Rect rectMap = ToMap(rectPage, units);
			Point ptMap = ToMap(ptPage, units);

			GrapeCity.Documents.Pdf.TextMap.HitTestInfo hi = map.HitTest((float)(ptMap.X - rectMap.X), (float)(ptMap.Y - rectMap.Y));
			if (hi.Pos.LineIndex < 0)
				return null;

			C1CaretCoords coords = FromMap(hi.GetCaretCoords(), units);
			coords.Offset(rectPage.X, rectPage.Y);

			var k = new TextPosition
			{
				Fragment = this,
				Pos = hi.Pos,
				CaretCoords = coords
			};
			return k;
		}

		/// <summary>
		/// Both positions must be text positions of one fragment. A single line yields a
		/// DocumentRange, which is null if the positions coincide. More than one line yields a
		/// DocumentRangeEx; with equal fragments it takes its single-fragment branch, which needs
		/// no document source.
		/// </summary>
		C1DocumentRange IC1TextFragment.GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, IC1TextMeasurementContext tmc)
		{
			TextPosition sp = start as TextPosition;
			TextPosition ep = end as TextPosition;
			if (sp == null || ep == null || sp.Fragment != ep.Fragment)
			{
				return null;
			}

			if (sp.Pos.LineIndex == ep.Pos.LineIndex)
			{
				return DocumentRange.Create(sp, ep);
			}
			else
			{
				return DocumentRangeEx.Create(sp, ep, null);
			}
		}

		C1DocumentRange IC1TextFragment.GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext tmc)
		{
			TextPosition p = position as TextPosition;
			if (p == null || p.Fragment != this)
			{
				return null;
			}

			// Gives the word's first character index, its length and its bounding quad on the
			// position's line.
			TextMap.GetWord(p.Pos, out int start, out int len, out var quad);

			UnitTypeEnum units = Document.MeasurementUnits;
			Point d = GetTopLeftChildrenOffsetRelativeToPage();

			var startPos = new TextPosition
			{
				Fragment = this,
				Pos = new MapPos { LineIndex = p.Pos.LineIndex, CharIndex = start, IsTrailing = false },
			};
			// The start caret runs along the quad's left edge (B to A) and the end caret along its
			// right edge (C to D). Both are offset by the fragment's position on the page.
			startPos.CaretCoords = FromMap(quad.B.ToC1Point(), quad.A.ToC1Point(), units);
			startPos.CaretCoords.Offset(d.X, d.Y);

			var endPos = new TextPosition
			{
				Fragment = this,
				Pos = new MapPos { LineIndex = p.Pos.LineIndex, CharIndex = start + len - 1, IsTrailing = true },
				CaretCoords = FromMap(quad.C.ToC1Point(), quad.D.ToC1Point(), units)
			};
			endPos.CaretCoords.Offset(d.X, d.Y);

			return DocumentRange.Create(startPos, endPos);
		}

		/// <summary>
		/// PDF pages do not take part in selection through a selection builder. Both selection
		/// methods throw NotSupportedException.
		/// </summary>
		void IC1TextFragment.SelectAllText(IC1TextSelectionBuilder selectionBuilder)
		{
			throw new NotSupportedException();
		}

		void IC1TextFragment.SelectText(IC1TextSelectionBuilder selectionBuilder)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Converts the request into the library's find parameters. For each match it builds start
		/// and end positions, reports them through callback and collects the match's first line
		/// piece. Returns null when nothing matched, otherwise the collected pieces.
		/// </summary>
		object IC1TextFragment.FindText(
			IC1TextMeasurementContext tmc,
			C1FindTextParams findTextParams,
			FindTextCallback callback)
		{
			TextMapFragment tf = new TextMapFragment();
			UnitTypeEnum units = Document.MeasurementUnits;
			Point d = GetTopLeftChildrenOffsetRelativeToPage();
			// The DPI passed here is 96, the same as the text map's.
			GrapeCity.Documents.Pdf.FindTextParams ftp = new GrapeCity.Documents.Pdf.FindTextParams
			(
				findTextParams.Text,
				findTextParams.WholeWord,
				findTextParams.MatchCase,
				96,
				96,
				true,
				false
			);

			TextMap.FindText(ftp, fp =>
			{
				// The start comes from the match's first line piece and the left edge of its first
				// quad. The end comes from the last piece and the right edge of its last quad.
				var startPos = new TextPosition
				{
					Fragment = this,
					Pos = new MapPos { LineIndex = fp.TextMapFragment[0].LineIndex, CharIndex = fp.TextMapFragment[0].StartIndex, IsTrailing = false },
					CaretCoords = FromMap(fp.Bounds[0].B.ToC1Point(), fp.Bounds[0].A.ToC1Point(), units)
				};
				startPos.CaretCoords.Offset(d.X, d.Y);

				var endPos = new TextPosition
				{
					Fragment = this,
					Pos = new MapPos { LineIndex = fp.TextMapFragment[fp.TextMapFragment.Count - 1].LineIndex, CharIndex = fp.TextMapFragment[fp.TextMapFragment.Count - 1].StartIndex + fp.TextMapFragment[fp.TextMapFragment.Count - 1].Length - 1, IsTrailing = true },
					CaretCoords = FromMap(fp.Bounds[fp.Bounds.Length - 1].C.ToC1Point(), fp.Bounds[fp.Bounds.Length - 1].D.ToC1Point(), units)
				};
				endPos.CaretCoords.Offset(d.X, d.Y);

				FoundPosition foundPosition = new FoundPosition(
					Page,
					startPos,
					endPos,
					fp.NearText,
					fp.PositionInNearText,
					fp.TextMapFragment);
				callback(foundPosition);
				tf.Add(foundPosition.Range[0]);
			});

			if (tf.Count <= 0)
			{
				return null;
			}
			return tf;
		}

		/// <summary>
		/// Two positions are equal only if fragment, map position and caret coordinates all match.
		/// The hash combines the same three values.
		/// </summary>
		internal class TextPosition : C1DocumentTextPosition
		{
			public RenderPdfFragment Fragment;
			public MapPos Pos;
			public C1CaretCoords CaretCoords;

			public override bool Equals(object obj)
			{
				TextPosition p = obj as TextPosition;
				if (p == null)
				{
					return false;
				}

				return Fragment == p.Fragment && Pos.Equals(p.Pos) && CaretCoords.Equals(p.CaretCoords);
			}

			public override int GetHashCode()
			{
				return Fragment.GetHashCode() ^ Pos.GetHashCode() ^ CaretCoords.GetHashCode();
			}

			public override RenderFragment RenderFragment
			{
				get
				{
					return Fragment;
				}
			}

			public override C1CaretCoords PageCoords
			{
				get
				{
					return CaretCoords;
				}
			}
		}

		/// <summary>
		/// A range within one text line. Range holds a single TextLineFragment, which GetText
		/// reads.
		/// </summary>
		internal class DocumentRange : C1DocumentRange
		{
			public TextPosition StartPosition;
			public TextPosition EndPosition;

			public TextMapFragment Range;

			private DocumentRange()
			{
			}

			public override object GetFragmentRange(RenderFragment fragment)
			{
				if (fragment != StartPosition.Fragment)
				{
					return null;
				}

				return Range;
			}

			public override string GetText()
			{
				return StartPosition.Fragment.TextMap.GetText(Range[0]);
			}

			public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
			{
				start = StartPosition;
				end = EndPosition;
			}

			/// <summary>
			/// Ordering uses PosInLine. Equal positions give null, meaning an empty range. A
			/// backwards pair is swapped so StartPosition is always the earlier one: spx 10 and epx
			/// 4 give StartIndex 4 and Length 6. Callers pass positions on one line, so sp's line
			/// is used in both branches.
			/// </summary>
			public static DocumentRange Create(TextPosition sp, TextPosition ep)
			{
				int spx = sp.Pos.PosInLine;
				int epx = ep.Pos.PosInLine;
				if (spx == epx)
				{
					return null;
				}
				DocumentRange dr = new DocumentRange();
				if (spx > epx)
				{
					dr.StartPosition = ep;
					dr.EndPosition = sp;

					dr.Range = new TextMapFragment(
						new TextLineFragment
						{
							LineIndex = sp.Pos.LineIndex,
							StartIndex = epx,
							Length = spx - epx
						});
				}
				else
				{
					dr.StartPosition = sp;
					dr.EndPosition = ep;

					dr.Range = new TextMapFragment(
						new TextLineFragment
						{
							LineIndex = sp.Pos.LineIndex,
							StartIndex = spx,
							Length = epx - spx
						});
				}
				return dr;
			}
		}

		/// <summary>
		/// One search match. GetFragmentRange returns its range only for the fragment holding the
		/// start position.
		/// </summary>
		internal class FoundPosition : C1FoundPosition
		{
			C1Page _page;
			TextPosition _start;
			TextPosition _end;
			TextMapFragment _range;
			string _nearText;
			int _positionInNearText;

			public FoundPosition(C1Page page,
				TextPosition start, TextPosition end,
				string nearText, int positionInNearText, TextMapFragment range)
			{
				_page = page;
				_start = start;
				_end = end;
				_nearText = nearText;
				_positionInNearText = positionInNearText;
				_range = range;
			}

			public override C1Page GetPage()
			{
				return _page;
			}

			public override C1DocumentTextPosition GetStart()
			{
				return _start;
			}

			public override C1DocumentTextPosition GetEnd()
			{
				return _end;
			}

			public override object GetFragmentRange(RenderFragment fragment)
			{
				if (_start.RenderFragment != fragment)
				{
					return null;
				}

				return _range;
			}

			public TextMapFragment Range
			{
				get
				{
					return _range;
				}
			}

			public override string NearText
			{
				get
				{
					return _nearText;
				}
			}

			public override int PositionInNearText
			{
				get
				{
					return _positionInNearText;
				}
			}
		}

		/// <summary>
		/// A range over several lines or pages. It stores one TextMapFragment per page fragment and
		/// the text concatenated in page order, both computed once at creation.
		/// </summary>
		internal class DocumentRangeEx : C1DocumentRange
		{
			private TextPosition _startPosition;
			private TextPosition _endPosition;

			private Dictionary<RenderPdfFragment, TextMapFragment> _fragments = new Dictionary<RenderPdfFragment, TextMapFragment>();
			private string _text;

			private DocumentRangeEx()
			{
			}

			/// <summary>
			/// Each page's first fragment must be a RenderPdfFragment; otherwise the cast throws.
			/// </summary>
			private static RenderPdfFragment GetPdfFragment(C1Page page)
			{
				return (RenderPdfFragment)page.Fragments[0];
			}

			/// <summary>
			/// The argument must be a RenderPdfFragment, since the cast throws for other fragment
			/// types. Pages outside the range give null.
			/// </summary>
			public override object GetFragmentRange(RenderFragment fragment)
			{
				if (_fragments.TryGetValue((RenderPdfFragment)fragment, out var tf))
				{
					return tf;
				}
				return null;
			}

			public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
			{
				start = _startPosition;
				end = _endPosition;
			}

			public override string GetText()
			{
				return _text;
			}

			/// <summary>
			/// Across pages, positions are first ordered by page index. Text then runs from the
			/// start position to the end of its page, through the whole text of each page in
			/// between, and from the top of the end page to the end position. For start page 2 and
			/// end page 5, pages 3 and 4 are taken whole. documentSource is used only in this
			/// cross-page branch.
			/// </summary>
			public static DocumentRangeEx Create(TextPosition startPosition, TextPosition endPosition, C1PdfDocumentSource documentSource)
			{
				DocumentRangeEx dr = new DocumentRangeEx();
				dr._startPosition = startPosition;
				dr._endPosition = endPosition;

				RenderPdfFragment rf;
				if (startPosition.Fragment != endPosition.Fragment)
				{
					if (startPosition.Fragment.Page.PageIndex > endPosition.Fragment.Page.PageIndex)
					{
						Utils.Swap(ref startPosition, ref endPosition);
					}

					TextMapFragment tf;
					string t;

					rf = startPosition.Fragment;
					rf.TextMap.GetFragmentFromPos(startPosition.Pos, out tf, out dr._text);
					dr._fragments.Add(rf, tf);

					for (int i = startPosition.Fragment.Page.PageIndex + 1, e = endPosition.Fragment.Page.PageIndex - 1; i <= e; ++i)
					{
						rf = GetPdfFragment(documentSource.GetPage(i));
						rf.TextMap.GetFragment(out tf, out t);
						dr._text += t;
						dr._fragments.Add(rf, tf);
					}

					rf = endPosition.Fragment;
					rf.TextMap.GetFragmentToPos(endPosition.Pos, out tf, out t);
					dr._text += t;
					dr._fragments.Add(rf, tf);
				}
				else
				{
					rf = startPosition.Fragment;
					rf.TextMap.GetFragment(startPosition.Pos, endPosition.Pos, out var tf, out dr._text);
					dr._fragments.Add(rf, tf);
				}
				return dr;
			}

			/// <summary>
			/// The whole text of one page. Returns null when no text position is found at either
			/// corner.
			/// </summary>
			public static DocumentRangeEx Create(C1Page page)
			{
				RenderPdfFragment rf = GetPdfFragment(page);
				TextPosition startPosition = rf.GetTopLeftTextPosition();
				if (startPosition == null)
				{
					return null;
				}

				TextPosition endPosition = rf.GetBottomRightTextPosition();
				if (endPosition == null)
				{
					return null;
				}

				DocumentRangeEx dr = new DocumentRangeEx();
				dr._startPosition = startPosition;
				dr._endPosition = endPosition;

				rf.TextMap.GetFragment(out var tf, out dr._text);
				dr._fragments.Add(rf, tf);

				return dr;
			}

			/// <summary>
			/// Scans forward for the first page with text and backward for the last. The range
			/// covers every page between them, inclusive, in full. In a five-page document where
			/// only pages 0 and 4 lack text, pages 1 to 3 are used. Returns null when no page has
			/// text.
			/// </summary>
			public static DocumentRangeEx Create(C1PdfDocumentSource documentSource)
			{
				int pc = documentSource.PageCount;
				TextPosition startPosition = null;
				int i;
				for (i = 0; i < pc && startPosition == null; ++i)
				{
					startPosition = GetPdfFragment(documentSource.GetPage(i)).GetTopLeftTextPosition();
				}
				if (startPosition == null)
				{
					return null;
				}

				TextPosition endPosition = null;
				for (i = pc - 1; i >= 0 && endPosition == null; --i)
				{
					endPosition = GetPdfFragment(documentSource.GetPage(i)).GetBottomRightTextPosition();
				}
				if (endPosition == null)
				{
					return null;
				}

				DocumentRangeEx dr = new DocumentRangeEx();
				dr._startPosition = startPosition;
				dr._endPosition = endPosition;

				for (i = startPosition.Fragment.Page.PageIndex; i <= endPosition.Fragment.Page.PageIndex; ++i)
				{
					RenderPdfFragment rf = GetPdfFragment(documentSource.GetPage(i));
					rf.TextMap.GetFragment(out var tf, out var t);
					dr._fragments.Add(rf, tf);
					dr._text += t;
				}

				return dr;
			}
		}

		#endregion
	}
}
