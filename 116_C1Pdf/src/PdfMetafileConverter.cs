/*
 * Translates the records of a metafile into PDF content on one C1PdfDocument. Render stores the
 * string-clipping flag and the optional transform, then hands the metafile to the base Render, and
 * the overridden Emf* hooks receive its records. Each hook either writes PDF operators directly or
 * calls the document's drawing methods with the current pen, brush and font. Most drawing hooks
 * run inside a Clipper, which brackets their output in q/Q and applies the active clip. State
 * carried between records includes a pending close-figure flag for paths, a stack that pairs
 * SaveDC with RestoreDC, a monochrome mask held for the next bitmap, and a one-shot rectangle of
 * image to skip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using C1.Util;
using C1.Util.Win;

namespace C1.Pdf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	class PdfMetafileConverter : MetafileConverterBase
	{
		/// <summary>
		/// Target of all output; the constructor also shares its reference device context with the
		/// base class.
		/// </summary>
		private C1PdfDocument _doc;
		/// <summary>
		/// Optional transform set by Render; ApplyTransform reads [0] and [1] as X and Y scale and
		/// [2] and [3] as X and Y offset, and null means no transform.
		/// </summary>
		private float[] _xform;
		/// <summary>
		/// When not empty, the first DIB whose destination intersects it is dropped and the
		/// rectangle is cleared, so it suppresses only one image.
		/// </summary>
		private RectangleF _rcSkipImage = RectangleF.Empty;
		/// <summary>
		/// Scale factors exposed to the base class through XFactor and YFactor; both start at 1.
		/// </summary>
		internal float _xFactor = 1;
		internal float _yFactor = 1;
		/// <summary>
		/// Set by SetFillMode and CloseFigure records, cleared at BeginPath and after a MoveTo
		/// closes the figure; passed to FillStroke so the figure is closed before painting.
		/// </summary>
		bool _closeFigure;
		/// <summary>
		/// Monochrome bitmap drawn with SRCAND or SRCPAINT, held until the next DIB record can use
		/// it; cleared after every drawn image.
		/// </summary>
		PdfImageDIB _mask;

		/// <summary>
		/// Only its depth matters. The outermost SaveDC writes no q and the RestoreDC back to depth
		/// zero writes no Q, so the q/Q pairs stay balanced; a RestoreDC on an empty stack is
		/// ignored.
		/// </summary>
		Stack<EmfPlusRecordType> _savedDC = new Stack<EmfPlusRecordType>();

		#region object model

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMetafileConverter(C1PdfDocument doc)
		{
			_doc = doc;
			m_refDC = doc._refDC;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RectangleF SkipImageRect
		{
			get { return _rcSkipImage; }
			set { _rcSkipImage = value; }
		}

		/// <summary>
		/// EMF+ records are parsed by default.
		/// </summary>
		internal void Render(Metafile meta, bool clipAllStrings, float[] xform)
		{
			Render(meta, clipAllStrings, xform, true);
		}
		internal void Render(Metafile meta, bool clipAllStrings, float[] xform, bool parseEmfPlus)
		{
			m_clipAllStrings = clipAllStrings;
			_xform = xform;
			// The flag and transform are stored first because the hooks and ApplyTransform read
			// them while the base Render runs.
			base.Render(meta, parseEmfPlus);
		}

		protected override float XFactor { get { return _xFactor; } set { _xFactor = value;	} }

		protected override float YFactor { get { return _yFactor; } set { _yFactor = value; } }

		#endregion
		/// <summary>
		/// Gives the document's CustomCallback the first look at a record and returns false when
		/// none is set. The reader is rewound to position 0 afterwards, so later reading starts at
		/// the record's beginning even if the callback consumed bytes.
		/// </summary>
		protected override bool CustomCallback(BinaryReader br, EmfPlusRecordType recordType, int flags)
		{
			bool result = false;
			if (_doc.CustomCallback != null)
			{
				result = _doc.CustomCallback(_doc, this, recordType, flags, br);
				if (br != null)
					br.BaseStream.Position = 0;
			}

			return result;
		}
		/// <summary>
		/// Inside a path under construction, a pending close is applied to the previous figure
		/// before RestartPathInternal starts the next one.
		/// </summary>
		protected override void EmfMoveTo(PointF pt)
		{
			if (_closeFigure && _doc.PathState == PdfPathState.Constructing)
			{
				_doc.CloseFigure();
				_closeFigure = false;
			}
			_doc.RestartPathInternal();
		}
		/// <summary>
		/// Besides setting the fill rule, marks the current figure to be closed when the path is
		/// next painted or a MoveTo arrives.
		/// </summary>
		protected override void EmfSetFillMode(System.Drawing.Drawing2D.FillMode mode)
		{
			_doc.SetFillMode(mode);
			_closeFigure = true;
		}
		protected override void EmfPathCommand(EmfPlusRecordType recordType)
		{
			switch (recordType)
			{
				// A new path drops any leftover rectangular clip and any pending close flag.
				case EmfPlusRecordType.EmfBeginPath:
					if (m_clipRect != RectangleF.Empty)
						m_clipRect = RectangleF.Empty;
					_closeFigure = false;
					_doc.BeginPath();
					break;
				case EmfPlusRecordType.EmfEndPath:
					// A rectangle recorded by the document for the path becomes the rectangular
					// clip, which Clipper then prefers over the region points.
					if (_doc._clipRectPath != RectangleF.Empty)
						m_clipRect = _doc._clipRectPath;
					_doc.EndPath();
					break;
				case EmfPlusRecordType.EmfAbortPath:
					// Ends the path with neither the fill nor the stroke flag set.
					_doc.FillStroke(_closeFigure, false, false, false);
					break;
				case EmfPlusRecordType.EmfCloseFigure:
					_closeFigure = true;
					break;
				case EmfPlusRecordType.EmfStrokePath:
					// The pen must be selected into the page resources before the stroke is
					// emitted.
					_doc.SetResources(m_pen);
					_doc.FillStroke(_closeFigure, false, true);
					break;
				case EmfPlusRecordType.EmfFillPath:
					_doc.SetResources(m_brush);
					_doc.FillStroke(_closeFigure, true, false);
					break;
				case EmfPlusRecordType.EmfStrokeAndFillPath:
					_doc.SetResources(m_pen, m_brush);
					_doc.FillStroke(_closeFigure, true, true);
					break;
				case EmfPlusRecordType.EmfSelectClipPath:
					// Like an abort, but with the last flag set, which distinguishes selecting the
					// path as a clip.
					_doc.FillStroke(_closeFigure, false, false, true);
					break;
			}
		}
		protected override void EmfPlusSaveRestoreDC(EmfPlusRecordType recordType, BinaryReader br)
		{
			// Base processing runs before any PDF q or Q is written.
			base.EmfPlusSaveRestoreDC(recordType, br);

			switch (recordType)
			{
				case EmfPlusRecordType.EmfSaveDC:
					if (_savedDC.Count > 0)
						_doc.Write("q\r\n");
					_savedDC.Push(recordType);
					break;
				case EmfPlusRecordType.EmfRestoreDC:
					if (_savedDC.Count > 0)
					{
						// A pending path clip is closed with Q and EMC before the level is popped,
						// and the flag is reset so it is ended only once.
						if (_doc._stopPathClip)
						{
							_doc.Write("Q EMC\r\n");
							_doc._stopPathClip = false;
						}

						_savedDC.Pop();

						if (_savedDC.Count > 0)
						{
							_doc.Write("Q ");
							_doc.Write("\r\n");
						}
					}
					break;
			}
		}
		/// <summary>
		/// Only comments starting with the three PDF markers are handled; the rectangle is passed
		/// through ApplyTransform first, so bookmarks, links and targets follow the transform.
		/// </summary>
		protected override void EmfGdiComment(RectangleF rc, string comment)
		{
			rc = ApplyTransform(rc);
			if (comment.StartsWith("%PDFHdr|"))
			{
				// A missing or non-numeric level, or a missing title, throws, and the empty catch
				// drops the comment.
				try
				{
					// extract bookmark information: level + '|' + title
					string[] ss = comment.Split('|');
					// For example, %PDFHdr|2|A|B gives level 2 and title A|B, because the pieces
					// after the level are joined back with |.
					int level = int.Parse(ss[1]);
					string title = ss[2];
					for (int i = 3; i < ss.Length; i++)
						title += "|" + ss[i];

					// Only headings at or below MaxHeaderBookmarkLevel become bookmarks,
					// positioned at the rectangle's top.
					if (level <= _doc.MaxHeaderBookmarkLevel)
						_doc.AddBookmark(title, level, rc.Y);
				}
				catch
				{ }
			}
			else if (comment.StartsWith("%PDFLink|"))
			{
				// extract link information:	destination
				string[] ss = comment.Split('|');
				string dest = ss.Length > 1 ? ss[1] : string.Empty;
				// An empty destination or a bare # creates no link.
				if (dest.Length > 0 && dest != "#")
					_doc.AddLink(dest, rc);
			}
			else if (comment.StartsWith("%PDFName|"))
			{
				string[] ss = comment.Split('|');
				// %PDFName| with nothing after it adds no target.
				string name = ss.Length > 1 ? ss[1] : string.Empty;
				if (name.Length > 0)
					_doc.AddTarget(name, rc);
			}
		}
		/// <summary>
		/// Flushes pending drawing, works out clipping and rotation, normalizes the string, splits
		/// it into font blocks and hands them to TextOut. The whole output is bracketed by q/Q when
		/// clipping or rotation changes the graphics state.
		/// </summary>
		protected override void EmfExtTextOut(PointF pt, RectangleF rc, RectangleF rcl, string text, int fOptions, int[] lpdx, PointF[] pscl)
		{
			if (_doc.PathState != PdfPathState.Constructing)
				_doc.FillStrokeInternal(false, false, false, System.Drawing.Drawing2D.FillMode.Alternate, false);

			float angle = m_metaFont.FontAngle;
			Font font = m_metaFont.Font;

			_doc._oldTextMeasure = true;
			// Bit 0x4 is ETO_CLIPPED. It takes effect only when a clip polygon or rectangle was
			// supplied, and a polygon of two points or fewer cancels it; for example, pscl of
			// length 2 with a non-empty rcl gives no clip.
			bool fClipped = (fOptions & 0x4) != 0 && ((pscl != null && pscl.Length != 0) || !rcl.IsEmpty);
			if (fClipped)
				if (pscl != null && pscl.Length != 0)
					fClipped = pscl.Length > 2;

			// The closing Q at the end is written under the same condition, so the pair stays
			// balanced.
			if (fClipped || angle != 0)
				_doc.Write("q\r\n");

			// Bit 0x10 is ETO_GLYPH_INDEX: the record holds glyph indices, which the document
			// turns back into characters before anything is measured.
			if ((fOptions & 0x10) != 0)
				text = _doc.GetTextForGlyphs(text, (Font)m_metaFont, lpdx);

			// Kept to detect whether SetFont below switched to a different font entry.
			int savedFont = _doc._currentFont;

			// for vertical fonts check the case when text block doesn't belong font group
			if (text.Length > 0 && text[0] >= 0xf000 && text[0] <= 0xf0ff)
			{
				// Runs only when the first character lies in U+F000–U+F0FF. Every character in
				// that range is reduced to its low byte, so U+F041 becomes 'A'; other characters
				// are kept.
				StringBuilder sb = new StringBuilder();
				foreach (char ch in text)
				{
					if (ch >= 0xf000 && ch <= 0xf0ff)
						sb.Append((char)(ch & 0x00ff));
					else
						sb.Append(ch);
				}
				text = sb.ToString();
			}

			// clip the text to the given region
			if (fClipped && angle == 0)
			{
				// Clip polygon points are written as an m/l path and made the clip with W n.
				// Rotated text is never clipped here.
				if (pscl != null && pscl.Length != 0)
				{
					for (int i = 0; i < pscl.Length; i++)
					{
						PointF p = _doc.ConvertCoordinates(pscl[i]);
						_doc.Write("{0} {1} {2}\r\n", _doc.FmtDouble(p.X), _doc.FmtDouble(p.Y), i == 0 ? 'm' : 'l');
					}
					_doc.Write("W\r\nn\r\n");
				}
				else
				{
					RectangleF rcLimit = _doc.ConvertCoordinates(rcl);
					_doc.Write("{0} {1} {2} {3} re\r\nW\r\nn\r\n",
						_doc.FmtDouble(rcLimit.Left), _doc.FmtDouble(rcLimit.Top),
						_doc.FmtDouble(rcLimit.Width), _doc.FmtDouble(rcLimit.Height));
				}
			}

			_doc.SetFont(font, text);

			int currentFont = _doc._currentFont;

			// vertical text
			bool fVertical = _doc.PdfFont._vertical && ((Math.Abs(angle - 90) < 45) || (Math.Abs(angle - 270) < 45));
			List<PdfTextBlock> blocks = _doc.GetFontBlocks(text, fVertical);

			if (angle != 0)
			{
				// custom rotation is applying
				if (fVertical)
				{
					// rotation has been already rotated vertical font
					// there is only one block that belongs to vertical font
					if (blocks.Count == 1)
					{
						// At exactly 90 or 270, vertical CJK text is shifted by a third of the
						// visible width (rc, intersected with rcl when that is set): right for 270
						// and left for 90.
						if ((angle == 90 || angle == 270) &&
							C1PdfDocumentBase.IsVerticalCJK(blocks[0].Text))
						{
							// rotated vertical text should be shifted
							RectangleF rcShift = rcl.IsEmpty ? rc : RectangleF.Intersect(rc, rcl);
							if (rcShift.IsEmpty)
								rcShift = rc;
							if (angle == 270)
								pt = new System.Drawing.PointF(pt.X + rcShift.Width / 3, pt.Y);
							else
								pt = new System.Drawing.PointF(pt.X - rcShift.Width / 3, pt.Y);
						}
						// The angle is rebased for the vertical font: near 270 it loses 270,
						// otherwise it gains 90, so 265 becomes -5 and 90 becomes 180.
						if (Math.Abs(angle - 270) < 45)
							angle = angle - 270;
						else
							angle = angle + 90;
					}
					else
					{
						// CJK is combined with non-CJK (numbers, indexes, symbols etc)
						// not vertical font '_doc._currentFont' should be added
						if (currentFont != savedFont)
							_doc._fonts[currentFont]._vertical = false;
						else
							_doc.PdfFont._used = true; // font should be written into FONT DICTIONARY
						
						// set font again because we have changed _doc.PdfFont._vertical
						font = new Font(font.Name, font.Size, font.Style, font.Unit);
						_doc.SetFont(font, text);

						// changing and setting prepared PdfFonts - create blocks again
						blocks = _doc.GetFontBlocks(text, false);
					}
				}
			}

			if (text.Length > 0)
			{
				// The TextAlign mode defines how the text string is aligned in relationship to the alignment point

				StringAlignment textAlign = StringAlignment.Near;
				// Both bits of 6 give Center, bit 2 alone gives Far, and anything else gives Near;
				// for example, 6 gives Center, 2 gives Far and 0 gives Near.
				if ((m_textAlign & 6) == 6)
					textAlign = StringAlignment.Center;
				else if ((m_textAlign & 2) == 2)
					textAlign = StringAlignment.Far;

				bool fRT = (m_textAlign & 24) != 0;

				float[] glyphs = null;
				if (lpdx != null)
				{
					// If lpdx is not set to NULL, lpdx parameter specifies the logical distance between origins of
					// adjacent character cells. For example, lpDx[i] logical units separate the origins of
					// character cell i and character cell (i + 1).
					int before = 0;
					float w = 0;
					// Each advance is converted through ConvertSize. A zero or negative advance is
					// accepted only for U+200E, or when it is 0 and the smallest advance so far is
					// 1, since before never drops below 1. Any other makes glyphs null, and
					// TextOut then gets no explicit advances; for example, {1,0} is kept but
					// {10,0} is dropped.
					glyphs = new float[lpdx.Length];
					for (int i = 0; i < lpdx.Length; i++)
					{
						// it seems that negative and zero cannot exist equially
						if (before == 0)
							before = lpdx[i];
						if (lpdx[i] <= 0 && lpdx[i] != before - 1 && text[i] != 0x200E)
						{
							glyphs = null;
							w = 0;
							break;
						}

						before = Math.Max(1, Math.Min(before, lpdx[i]));

						w += glyphs[i] = (float)ConvertSize(new SizeF(lpdx[i], 0)).Width;
					}
				}

				// Unaligned, unrotated text whose origin lies between rc.X minus half the size and
				// rc.X plus the size, and whose size fits rc.Height, is centered vertically;
				// rc.Top 100, height 20 and size 10 give y = 105.
				if (!fRT && angle == 0 && m_textAlign == 0 &&
					pt.X > (rc.X - font.Size / 2) &&
					pt.X < (rc.X + font.Size) &&
					font.Size <= rc.Height)
				{
					pt = new PointF(pt.X, rc.Top + (rc.Height - (float)font.Size) / 2);
				}

				_doc.TextOut(blocks, m_textBrush, pt, textAlign, fClipped, fRT, angle, glyphs, m_metaFont.WidthCoeff);
			}

			// The measuring mode was switched on for the whole call and is restored here.
			_doc._oldTextMeasure = false;

			// cleanup
			// The Q command is added unconditionally as we have left q command even font isn't located in inverted zone
			if (fClipped || angle != 0)
				_doc.Write("Q\r\n");
		}
		/// <summary>
		/// A DIB that fails PdfImageDIB validation is rendered through GDI into a Bitmap, or copied
		/// directly for 32-bit SRCCOPY. A valid DIB goes through the mask pairing below.
		/// </summary>
		protected override void EmfStretchDIBBits(BinaryReader br, IntPtr data, RectangleF rcImage, RectangleF rcClip, int dwRop, int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc)
		{
			if (!_rcSkipImage.IsEmpty && _rcSkipImage.IntersectsWith(rcImage))
			{
				_rcSkipImage = RectangleF.Empty;
				return;
			}

			// The cast needs the reader to be backed by a MemoryStream; the whole buffer goes to
			// PdfImageDIB with the header and bits offsets.
			byte[] data2 = ((MemoryStream)br.BaseStream).ToArray();
			PdfImageDIB img = new PdfImageDIB(br, data2, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
			if (!img.IsValid)
			{
				PdfImageDIB.BitmapInfo bmi = img._bmi;
				int width = bmi.biWidth;
				int height = bmi.biHeight;

				if (bmi.biBitCount == 1)
				{
					// It seems that we should avoid drawing of 1bpp images that are created in accordance with SRCPAINT or SRCAND
					if (dwRop == 0x008800c6 ||
						dwRop == 0x00ee0086)
					{
						return;
					}
				}
				Bitmap bmp = new Bitmap(width, height);
				// 32-bit SRCCOPY pixels are copied into the bitmap by SetBitmap instead of being
				// blitted, and are drawn with the clip rectangle.
				if (dwRop == 0x00cc0020 && bmi.biBitCount == 32)
				{
					img.SetBitmap(bmp);
					_doc.DrawImage(bmp, rcImage, rcClip);
					return;
				}
				Graphics gr = Graphics.FromImage(bmp);
				try
				{
					IntPtr hdc = gr.GetHdc();
					// The stretch mode recorded in the metafile is applied before the blit.
					Win32.SetStretchBltMode(hdc, m_stretchBltMode);
					Win32.StretchDIBits(
						hdc,
						0, 0,
						width, height,
						0, 0,
						width, height,
						data + offBitsSrc - 8, data + offBmiSrc - 8,
						0, dwRop);
					gr.ReleaseHdc(hdc);
				}
				finally
				{
					gr.Dispose();
				}
				// The blitted fallback is drawn without rcClip.
				_doc.DrawImage(bmp, rcImage);
				return;
			}

			// Do nothing here
			// 008800C6	SRCAND
			// destination pixel = source AND destination
			// 00EE0086	SRCPAINT
			// destination pixel = source OR destination

			if (_mask == null && img.IsMonochrome)
			{
				// It seems that we should avoid drawing of 1bpp images that are created in accordance with SRCPAINT or SRCAND
				if (dwRop == 0x008800c6 ||
					dwRop == 0x00ee0086)
				{
					//transparent images and masks are separated here
					_mask = img;
					// The image is not drawn now; the next DIB record decides how the held mask is
					// used.
					return;
				}
			}
			// With no mask pending, an image one pixel wide or high drawn with SRCAND or SRCPAINT
			// is dropped.
			if (_mask == null)
			{
				if (img._bmi.biWidth == 1 || img._bmi.biHeight == 1)
				{
					// It seems that we should avoid drawing of 1bpp images that are created in accordance with SRCPAINT or SRCAND
					if (dwRop == 0x008800c6 || dwRop == 0x00ee0086)
					{
						return;
					}
				}
			}

			// A held mask applies only to an image of the same size. SRCCOPY and SRCAND add the
			// mask to the document and attach it, flagged as a mask only for SRCAND, while a
			// monochrome SRCPAINT image is replaced by the mask itself. A size mismatch leaves the
			// image unmasked, and the mask is discarded after drawing.
			if (_mask != null)
			{
				//It seems that we should avoid drawing of transparent objects 

				if (img.Size == _mask.Size)
				{
					// SRCCOPY
					if (dwRop == 0x00cc0020 || dwRop == 0x008800c6)
					{
						_mask.IsMask = dwRop == 0x008800c6;
						int maskIndex = _doc.AddImage(_mask);
						img.SetMask((PdfImageDIB)_doc._images[maskIndex], dwRop == 0x008800c6);
					}
					if (dwRop == 0x00ee0086 && img.IsMonochrome)
						img = _mask;
				}
			}

			// A negative destination height or width flips the image. An attached mask is cloned
			// so the flip is set on a copy rather than on the instance already added to the
			// document.
			if (rcImage.Height < 0)
				img._vertRotate = true;
			if (rcImage.Width < 0)
				img._horzRotate = true;
			if (img._mask != null)
			{
				if (img._horzRotate || img._vertRotate)
				{
					PdfImageDIB dib = img._mask.Clone();
					dib._vertRotate = img._vertRotate;
					dib._horzRotate = img._horzRotate;
					img._mask = dib;
				}
			}

			_doc.DrawImage(img, rcImage, rcClip);
			_mask = null;
		}
		protected override void EmfFillRectangle(RectangleF rc)
		{
			// Clipper writes q and the active clip before the drawing and Q when the using block
			// ends.
			using (Clipper c = new Clipper(this))
				_doc.FillRectangle(m_brush, rc);
		}
		protected override void EmfDrawLine(PointF pt1, PointF pt2)
		{
			using (Clipper c = new Clipper(this))
				_doc.DrawLine(m_pen, pt1, pt2);
		}
		protected override void EmfDrawRectangle(RectangleF rc)
		{
			using (Clipper c = new Clipper(this))
			{
				// The fill comes before the outline so the stroke stays on top.
				_doc.FillRectangle(m_brush, rc);
				_doc.DrawRectangle(m_pen, rc);
			}
		}
		protected override void EmfDrawEllipse(RectangleF rc)
		{
			using (Clipper c = new Clipper(this))
			{
				_doc.FillEllipse(m_brush, rc);
				_doc.DrawEllipse(m_pen, rc);
			}
		}
		protected override void EmfDrawRoundRectangle(RectangleF rc, SizeF corner)
		{
			using (Clipper c = new Clipper(this))
			{
				_doc.FillRectangle(m_brush, rc, corner);
				_doc.DrawRectangle(m_pen, rc, corner);
			}
		}
		protected override void EmfPieArc(RectangleF rc, float startAngle, float sweepAngle, bool pie, bool fill)
		{
			using (Clipper c = new Clipper(this))
			{
				// Pies and arcs are always outlined; the fill depends on the flag.
				if (pie)
				{
					if (fill)
						_doc.FillPie(m_brush, rc, startAngle, sweepAngle);
					_doc.DrawPie(m_pen, rc, startAngle, sweepAngle);
				}
				else
				{
					if (fill)
						_doc.FillArc(m_brush, rc, startAngle, sweepAngle);
					_doc.DrawArc(m_pen, rc, startAngle, sweepAngle);
				}
			}
		}
		protected override void EmfPieArc(RectangleF rc, PointF ptlStart, PointF ptlEnd, bool pie, bool fill)
		{
			// Turns the radial start and end points into angles in degrees around the rectangle's
			// centre, then calls the angle-based overload with the sweep.
			float rx = rc.Width / 2f;
			float ry = rc.Height / 2f;
			float x = rc.X + rx;
			float y = rc.Y + ry;
			// Scaling the x offset by ry/rx gives the ellipse's parametric angle; for rc
			// 0,0,200,100 and point (200,100), factor 0.5 gives atan2(50,50) = 45 degrees. A
			// non-positive height leaves the factor at 1.
			float factor = ry > 0 ? ry / rx : 1f;

			float startAngle = (float)Math.Atan2(ptlStart.Y - y, factor * (ptlStart.X - x));
			float sweepAngle = (float)Math.Atan2(ptlEnd.Y - y, factor * (ptlEnd.X - x));

			startAngle = (float)Math.Round(startAngle * 180 / Math.PI, 4);
			sweepAngle = (float)Math.Round(sweepAngle * 180 / Math.PI, 4);

			// The end angle is unwound so the sweep follows the arc direction: the end is at or
			// below the start when m_clockWiseArcs is set, otherwise at or above it. For example,
			// start 90 and end 0 give end 360 and sweep 270.
			if (m_clockWiseArcs)
			{
				while (sweepAngle > startAngle)
					sweepAngle -= 360;
			}
			else
			{
				while (sweepAngle < startAngle)
					sweepAngle += 360;
			}

			// Identical start and end points give a full 360-degree ellipse.
			if (ptlStart.X == ptlEnd.X && ptlStart.Y == ptlEnd.Y)
				sweepAngle = startAngle + 360;

			EmfPieArc(rc, startAngle, sweepAngle - startAngle, pie, fill);
		}
		protected override void EmfPolygon(PointF[] points, bool close)
		{
			using (Clipper c = new Clipper(this))
			{
				if (close)
				{
					_doc.FillPolygon(m_brush, points, System.Drawing.Drawing2D.FillMode.Alternate);
					_doc.DrawPolygon(m_pen, points);
				}
				else
					_doc.DrawLines(m_pen, points);
			}
		}
		/// <summary>
		/// For closed input, each ring is tested against the others with ClipRegion.IsInside and
		/// bounding boxes to decide whether it is painted, skipped, or painted with the following
		/// ring cut out.
		/// </summary>
		protected override void EmfPolyPolygon(PointF[][] points, bool close)
		{
			using (Clipper c = new Clipper(this))
			{
				// Point count of the last ring that collected its successor; a later ring with the
				// same count that passes the inside test against its predecessor is marked empty.
				int before = -1;
				int count = points.GetLength(0);
				for (int i = 0; i < count; i++)
				{
					PointF[] pp = points[i];
					if (close)
					{
						bool empty = false;
						List<PointF> _stop = new List<PointF>();

						RectangleF cl = ClipRegion.GetBounds(pp);
						for (int j = 0; j < count; j++)
						{
							if (i == j)
								continue;

							if (ClipRegion.IsInside(points[j], pp))
							{
								empty = (i == j + 1 && pp.Length == before);
							}
							else
							{
								if ((i == j - 1 && ClipRegion.IsInside(pp, points[j])))
								{
									_stop.AddRange(points[j]);
									before = pp.Length;
								}

								RectangleF cl2 = ClipRegion.GetBounds(points[j]);
								if (!cl.Equals(cl2))
								{
									// When this test matches, the ring's points are written as an
									// m/l path without painting, and the ring is marked empty.
									if ((i == 0 && _stop.Count == 0 && cl.Contains(cl2)) ||
										(i != j + 1 && cl2.Contains(cl)))
									{
										for (int k = 0; k < pp.Length; k++)
										{
											PointF p = _doc.ConvertCoordinates(pp[k]);
											_doc.Write("{0} {1} {2}\r\n", _doc.FmtDouble(p.X), _doc.FmtDouble(p.Y), k == 0 ? 'm' : 'l');
										}

										empty = true;
										break;
									}
								}
							}
						}
						if (!empty)
						{
							// The ring and the collected ring are written as one path and clipped
							// with the even-odd rule (W*), so the fill and outline leave out the
							// enclosed area; the q is closed by the Q after painting.
							if (_stop.Count > 0)
							{
								_doc.Write("q\r\n");
								for (int k = 0; k < pp.Length; k++)
								{
									PointF p = _doc.ConvertCoordinates(pp[k]);
									_doc.Write("{0} {1} {2}\r\n", _doc.FmtDouble(p.X), _doc.FmtDouble(p.Y), k == 0 ? 'm' : 'l');
								}

								for (int j = 0; j < _stop.Count; j++)
								{
									PointF p = _doc.ConvertCoordinates(_stop[j]);
									_doc.Write("{0} {1} {2}\r\n", _doc.FmtDouble(p.X), _doc.FmtDouble(p.Y), j == 0 ? 'm' : 'l');
								}
								_doc.Write("W* n\r\n");
							}
							_doc.FillPolygon(m_brush, pp, System.Drawing.Drawing2D.FillMode.Alternate);
							_doc.DrawPolygon(m_pen, pp);
							if (_stop.Count > 0)
								_doc.Write("Q\r\n");
						}
					}
					else
						_doc.DrawLines(m_pen, pp);
				}
			}
		}
		protected override void EmfPolyBezier(PointF[] points)
		{
			using (Clipper c = new Clipper(this))
				_doc.DrawBeziers(m_pen, points);
		}
		protected override void EmfPath(System.Drawing.Drawing2D.GraphicsPath path, bool close)
		{
			using (Clipper c = new Clipper(this))
			{
				if (close)
				{
					_doc.FillPath(m_brush, path);
					_doc.DrawPath(m_pen, path, true);
				}
				else
					_doc.DrawPath(m_pen, path);
			}
		}

		protected override void EmfDrawImage(RectangleF rc, Image img, GraphicsUnit unit)
		{
			using (Clipper c = new Clipper(this))
			{
				Metafile mf = img as Metafile;
				if (mf != null)
				{
					// A nested metafile is passed to DrawMetafile, with the flag set for any type
					// other than plain EMF. Other images are wrapped in PdfImage.
					_doc.DrawMetafile(mf, rc, rc, mf.GetMetafileHeader().Type != MetafileType.Emf, unit);
					return;
				}

				_doc.DrawImage(new PdfImage(img), rc, rc);
			}
		}
		protected override void EmfDrawString(string text, Font font, Brush brush, RectangleF rc, StringFormat sf, float widthCoeff)
		{
			using (Clipper c = new Clipper(this))
			{
				// An empty rectangle is used only for its location, which also passes the width
				// coefficient; otherwise the string is laid out in the rectangle.
				if (rc.IsEmpty)
					_doc.DrawString(text, font, brush, rc.Location, sf, widthCoeff);
				else
					_doc.DrawString(text, font, brush, rc, sf);
			}
		}

		#region utility

		/// <summary>
		/// Converts the rectangle, scales and offsets it, then converts it back. With _xform
		/// {2,2,10,0}, a converted X of 5 becomes 20 and a width of 30 becomes 60. Without a
		/// transform the input is returned unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RectangleF ApplyTransform(RectangleF rc)
		{
			if (_xform != null)
			{
				rc = _doc.ConvertCoordinates(rc);
				rc.X = rc.X * _xform[0] + _xform[2];
				rc.Y = rc.Y * _xform[1] + _xform[3];
				rc.Width *= _xform[0];
				rc.Height *= _xform[1];
				rc = _doc.ConvertCoordinates(rc);
			}
			return rc;
		}
		#endregion

		/// <summary>
		/// Wraps a drawing call in "q"/clip/"Q" when a clip region is active. The "Q" is
		/// written whenever the "q" was written.
		/// </summary>
		internal class Clipper : IDisposable
		{
			C1PdfDocument _doc;

			/// <summary>
			/// _doc is set right after q, so Dispose writes Q even when an out-of-range point or
			/// rectangle returns before the clip is written.
			/// </summary>
			internal Clipper(PdfMetafileConverter owner)
			{
				_doc = null;

				// With an empty clip region nothing is written and _doc stays null, so Dispose
				// writes nothing.
				if (owner.m_clipRegion.IsEmpty)
					return;

				RectangleF rcClip = owner.m_clipRect;

				C1PdfDocument doc = owner._doc;

				doc.Write("q\r\n");
				_doc = doc;

				// With no clip rectangle, the region's points are written as a polygon and made
				// the clip with W n.
				if (rcClip == RectangleF.Empty)
				{
					PointF[] points = owner.m_clipRegion.GetPoints();
					for (int i = 0; i < points.Length; i++)
					{
						// A point beyond 14400 in either coordinate abandons the polygon. If
						// points were already written, n discards the partial path, leaving the q
						// without a clip.
						PointF p = doc.ConvertCoordinates(points[i]);
						//ignore wrong values
						if (Math.Abs(p.X) > 14400 || Math.Abs(p.Y) > 14400)
						{
							if (i > 0)
								doc.Write("n\r\n");
							return;
						}

						doc.Write("{0} {1} {2}\r\n", doc.FmtDouble(p.X), doc.FmtDouble(p.Y), i == 0 ? 'm' : 'l');
					}
					doc.Write("W\r\nn\r\n");
				}
				else
				{
					RectangleF rc = doc.ConvertCoordinates(rcClip);
					//ignore wrong values
					if (Math.Abs(rc.Left) > 14400 || Math.Abs(rc.Top) > 14400 ||
						Math.Abs(rc.Width) > 14400 || Math.Abs(rc.Height) > 14400)
						return;

					// A rectangle starting left of or above -1 is also skipped.
					if (rc.Left < -1 || rc.Top < -1)
						return;

					doc.Write("{0} {1} {2} {3} re\r\nW\r\nn\r\n",
						doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top),
						doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
				}
				_doc = doc;
			}

			#region IDisposable Members

			/// <summary>
			/// Clearing _doc makes any second Dispose write nothing.
			/// </summary>
			void IDisposable.Dispose()
			{
				if (_doc != null)
				{
					_doc.Write("Q\r\n");
					_doc = null;
				}
			}

			#endregion
		}
	}
}
