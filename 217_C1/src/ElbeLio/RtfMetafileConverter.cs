/*
 * Turns metafile drawing records into calls on an ElbeLioDocument that build RTF shapes, text
 * shapes, pictures and hyperlinks. The class overrides the record handlers of
 * MetafileConverterBase, which supplies the current pen, brush, font, text alignment and clip
 * rectangle (the m_ fields). Each handler combines that state with the record's arguments and
 * calls the matching document method; fills are drawn only for solid brush colours. Some state
 * carries from one record to the next: _closeFigure between path records, _previousJustify between
 * text outputs, and the document's Hyperlink, which GDI comments set and later text output reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using C1.Util;
using C1.Util.Win;
using C1.ElbeLio.Objects;
using System.Drawing.Text;

namespace C1.ElbeLio
{
	internal class RtfMetafileConverter : MetafileConverterBase
	{
		private ElbeLioDocument _document;
		private bool _previousJustify;

		/// <summary>
		/// Local scale factors; the XFactor and YFactor getters multiply them by the document's own
		/// factors, so a local 2 with a document factor 0.5 reads as 1, while the setters store
		/// only the local part.
		/// </summary>
		private float _xFactor, _yFactor;

		public RtfMetafileConverter(ElbeLioDocument document)
		{
			_xFactor = _yFactor = 1;
			_document = document;
			m_refDC = null;
		}

		internal ElbeLioDocument Document
		{
			get { return _document; }
			set { _document = value; }
		}

		protected override float XFactor
		{
			get { return _xFactor * _document.XFactor; }
			set { _xFactor = value; }
		}
		protected override float YFactor
		{
			get { return _yFactor * _document.YFactor; }
			set { _yFactor = value; }
		}

		/// <summary>
		/// Returns false when the document has no custom callback. Otherwise it returns the
		/// callback's answer and rewinds the reader's stream to 0, so whatever the callback read
		/// does not change the position seen afterwards.
		/// </summary>
		protected override bool CustomCallback(BinaryReader br, EmfPlusRecordType recordType, int flags)
		{
			bool succeeded = false;
			if (_document._customCallback != null)
			{
				succeeded = _document._customCallback(_document, this, recordType, flags, br);
				if (br != null) br.BaseStream.Position = 0;
			}
			return succeeded;
		}

		protected override void EmfSetFillMode(System.Drawing.Drawing2D.FillMode mode)
		{
			_document.SetFillMode(mode);
		}

		/// <summary>
		/// Set by EmfCloseFigure and reset only by EmfBeginPath; every later end, fill or stroke
		/// record of the same path passes it on to the document.
		/// </summary>
		private bool _closeFigure = false;
		protected override void EmfPathCommand(EmfPlusRecordType recordType)
		{
			switch (recordType)
			{
				case EmfPlusRecordType.EmfBeginPath:
					_closeFigure = false;
					// Clearing the clip rectangle lets DrawLine pass lines drawn after the path
					// starts without clipping them.
					m_clipRect = RectangleF.Empty;
					// A non-solid brush at path start gives an empty colour.
					_document.BeginPath(m_pen, m_brush is SolidBrush ? ((SolidBrush)m_brush).Color : Color.Empty);
					break;
				case EmfPlusRecordType.EmfEndPath:
					_document.EndPath(_closeFigure);
					break;
				case EmfPlusRecordType.EmfCloseFigure:
					_closeFigure = true;
					break;
				case EmfPlusRecordType.EmfStrokePath:
					_document.FillStroke(_closeFigure, false, true);
					break;
				case EmfPlusRecordType.EmfFillPath:
					_document.FillStroke(_closeFigure, true, false);
					break;
				case EmfPlusRecordType.EmfStrokeAndFillPath:
					_document.FillStroke(_closeFigure, true, true);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Comments that start with neither a link prefix nor a name prefix are ignored.
		/// </summary>
		protected override void EmfGdiComment(RectangleF rc, string comment)
		{
			// process recording links and bookmarks
			if (comment.StartsWith("Link|") || comment.StartsWith("%PDFLink|"))
			{
				// Only the text between the first and second '|' is used, so "Link|a|b" sets the
				// hyperlink to "a" and "Link" alone sets it to an empty string.
				string[] fdi = comment.Split('|');
				_document.Hyperlink = fdi.Length > 1 ? fdi[1] : string.Empty;
			}
			else if (comment.StartsWith("Name|") || comment.StartsWith("%PDFName|"))
			{
				string[] fdi = comment.Split('|');
				string url = fdi.Length > 1 ? fdi[1] : string.Empty;
				this._document.AddBookmark(url);
				this._document.Hyperlink = null;
			}
		}

		protected override void EmfExtTextOut(PointF pt, RectangleF rc, RectangleF rcl, string text, int fOptions, int[] lpdx, PointF[] pscl)
		{
			StringAlignment sa = StringAlignment.Near;
			// Horizontal alignment comes from the text-align bits; the centre test comes first
			// because its mask includes the right bit.
			if ((m_textAlign & 6) == 6)		//TA_CENTER
				sa = StringAlignment.Center;
			else if ((m_textAlign & 2) == 2)	//TA_RIGHT)
				sa = StringAlignment.Far;

			bool clipped = (fOptions & 0x4) != 0; //ETO_CLIPPED
			bool updateCp = (m_textAlign & 24 /* TA_BASELINE */) != 0;
			StringFormat fmt = new StringFormat();
			fmt.Alignment = sa;

			// text and font sizes are different
			SizeF symbSize = ElbeLioDocument.MeasureString(text, m_metaFont);
			// Text counts as vertical only when the font angle lies within 10 degrees of 90 or
			// 270, so an angle of 85 sets vert90 and an angle of 0 sets neither flag.
			bool vert270 = m_metaFont.FontAngle != 0;
			bool vert90 = m_metaFont.FontAngle != 0;

			vert90 = vert90 && Math.Abs(m_metaFont.FontAngle - 90) < 10;
			vert270 = (vert270) && Math.Abs(m_metaFont.FontAngle - 270) < 10;
			
			RectangleF dest;

			// When the reference point lies inside rc grown by 1 on each side, rc is the text box.
			// Otherwise a box is built from the measured string size; for vertical text the width
			// and height are swapped and the box ends at the point.
			if (RectangleF.Inflate(rc, 1, 1).Contains(pt))
			{
				dest = rc;
				if (dest.Height > m_metaFont.Font.Size)
				{
					// try to center vertically in cell
					float cc = (updateCp) ? pt.Y : pt.Y - m_metaFont.Font.Size;
					// Example without updateCp: rc top 0, height 30, font size 10 and pt.Y 20 give
					// cc 10, which is above 10 from the top and 20 from the bottom, so Center. A
					// pt.Y of 31 gives cc 21, only 9 from the bottom, so Far.
					if (cc - dest.Top > dest.Height / 3f)
					{
						if (dest.Bottom - cc > dest.Height / 3f)
							fmt.LineAlignment = StringAlignment.Center;
						else
							fmt.LineAlignment = StringAlignment.Far;
					}
				}
			}
			else if ((vert270 || vert90))
				dest = new RectangleF(pt.X, pt.Y - symbSize.Width, symbSize.Height, symbSize.Width);
			else
				dest = new RectangleF(pt.X, pt.Y, symbSize.Width, symbSize.Height);

			// In Microsoft Word sometimes COMMENT_EMF_GROUP and COMMENT_EMF_GROUP_END are not 
			// sent to the clipping region. So need below logic to check if the character
			// exceeds the page boundaries.
			if (clipped)
			{
				// An empty clip, or a clip inside rc, is replaced by rc. If the box then lies
				// fully outside the clip, the method returns before any font, colour or shape is
				// set, and _previousJustify keeps its value.
				if (rcl.IsEmpty || rc.Contains(rcl))
					rcl = rc;
				if (!rcl.IsEmpty)
				{
					// Check if clip has been recorded (Standard Word documents)
					dest = RectangleF.Intersect(dest, rcl);
					if (dest == RectangleF.Empty)
						return;
				}
			}

			_document.SetFont(m_metaFont, false);
			_document.SetColor(m_textBrush.Color);
			// Handling Far East Alignment
			float csize = 0f;
			// For CJK text in this charset, csize is twice the width gap to SimSun spread per
			// character. For example, widths 40 and 30 over 4 characters give 5. The value is
			// passed to GetParagraph.
			if (m_metaFont.Font.GdiCharSet == 1 && RtfString.IsCJK(text))
			{
				SizeF fontSize = ElbeLioDocument.MeasureString(text, new System.Drawing.Font("SimSun", m_metaFont.Font.Size));
				csize = 2 * (symbSize.Width - fontSize.Width) / text.Length;
			}

			RtfParagraph par = _document.GetParagraph(text, fmt, csize);
			RtfObject obj = par;

			// A pending hyperlink from a GDI comment wraps the paragraph; bookmark comments reset
			// it to null, which leaves the text unlinked until a link is set again.
			if (!string.IsNullOrEmpty(_document.Hyperlink))
				obj = new RtfHyperlink(_document.Hyperlink) { par };
			// The shape property changes further down are made through _document.CurrentShape
			// after this call.
			_document.AddTextShape(dest, obj, false);

			float txtWidth = dest.Width;

			int spcCnt, partsCnt;
			spcCnt = partsCnt = 0;
			// txtWidth is rebuilt as the sum of the converted advances. lpdx is read by the same
			// index as text, so it must not be longer than text.
			if (lpdx != null)
			{
				int txtLogWidth = 0;
				int numLogSpcs = 0;

				// Check expansion
				int minWidth = Int32.MaxValue;
				char lastC = '\0';
				txtWidth = 0;
				for (int i = 0; i < lpdx.Length; i++)
				{
					int chWidth = lpdx[i];
					minWidth = Math.Min(chWidth, minWidth);

					txtWidth += ConvertSize(new SizeF(chWidth, 0)).Width;

					if (char.IsWhiteSpace(text, i))
					{
						float propCoeff = _previousJustify ? 0.9f : 1.0f;
						propCoeff *= char.IsWhiteSpace(lastC) ? 0.5f : 1.0f;

						// A space counts as wide when its advance beats the average of the
						// non-space advances seen so far plus the smallest advance, times
						// propCoeff. For "ab c" with advances 10,10,25,10: (20+10)/3 = 10, and 25
						// > 10, so spcCnt becomes 1. After a justified line, or after another
						// space, the threshold is lowered.
						if (chWidth > propCoeff * (txtLogWidth + minWidth) / (numLogSpcs + 1))
							spcCnt++;

						partsCnt++;
					}
					else
					{
						txtLogWidth += chWidth;
						numLogSpcs++;
					}
					lastC = text[i];
				}
			}
			// This is approximation of original width. Larger coefs. for writing larger symbols.
			float propWidth = 0.93f;
			if (m_metaFont.Font.Bold)
				propWidth += 0.07f;
			if (m_metaFont.Font.Italic)
				propWidth += 0.01f;

			int upperCharCnt, spcCharCnt;
			upperCharCnt = spcCharCnt = 0;
			for (int i = 0; i < text.Length; i++)
			{
				upperCharCnt += char.IsUpper(text, i) ? 1 : 0;
				spcCharCnt += char.IsWhiteSpace(text, i) ? 1 : 0;
			}
			propWidth += (float)upperCharCnt / text.Length * 0.1f;
			float diff2 = propWidth * symbSize.Width;

			// Wrapping is used only for clipped text when both the advance sum (by more than 0.3)
			// and the estimate exceed the box width.
			if (clipped && txtWidth > dest.Width + 0.3f
				&& diff2 > dest.Width)
			{
				_document.CurrentShape.IsWrapText = true;
				_previousJustify = false;
			}
			else
			{
				// Justify is chosen when the box is wider than the advance sum after rounding to 2
				// decimals, wider than 94% of the estimate, and holds at least one wide space. The
				// appended space and 32 dots have their fore colour set to their back colour.
				diff2 *= 0.94f;
				double w1 = Math.Round(dest.Width, 2, MidpointRounding.AwayFromZero);
				double w2 = Math.Round(txtWidth, 2, MidpointRounding.AwayFromZero);
				if (w1 > w2
					&& dest.Width > diff2
					&& spcCnt > 0)
				{
					par.Alignment = RtfHorizontalAlignment.Justify;
					RtfString str = new RtfString(" " + new string('.', 32));
					str.ForeColor = str.BackColor;
					par.Add(str);

					_document.CurrentShape.IsFitShapeToText = false;
					_document.CurrentShape.IsWrapText = true;
					_previousJustify = true;
				}
				else
				{
					// Neither wrap nor justify applies, so the shape follows the document's
					// fit-to-text setting.
					_document.CurrentShape.IsFitShapeToText = _document.FitShapesToText;
					_previousJustify = false;
				}
			}

			// MSWord is putting vertical rotated text in another way then Word's RTF shape.
			if (vert90)
			{
				_document.CurrentShape.TextFlow = RtfTextFlow.BottomToTop;
				_document.CurrentShape.IsFitShapeToText = false;
			}
			else if (vert270)
			{
				_document.CurrentShape.TextFlow = RtfTextFlow.TopToBottom;
				_document.CurrentShape.IsFitShapeToText = false;
			}
		}

		#region DIB in EMF Support
		protected override void EmfStretchDIBBits(BinaryReader br, IntPtr data, RectangleF rcImage, RectangleF rcClip, int dwRop,
			int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc)
		{
			bool flipVert = false, flipHorz = false;

			// The reader's stream must be a MemoryStream; the whole record is copied so that
			// offsets can index it.
			byte[] buffer = ((MemoryStream)br.BaseStream).ToArray();
			Bitmap image;

			RtfDib rtfDib = new RtfDib(br, buffer, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
			if (rtfDib.IsValid)
			{
				image = (Bitmap)rtfDib.GetImage();

				// try rotate image to esnure that it's in image physical rect
				if (rcImage.Height < 0)
				{
					// Negative extents are made positive and remembered as flips. For example, top
					// 100 with height -40 becomes top 60 with height 40 and flipVert.
					rcImage = new RectangleF(rcImage.Left, rcImage.Top + rcImage.Height, rcImage.Width, -rcImage.Height);
					flipVert = true;
				}

				if (rcImage.Width < 0)
				{
					rcImage = new RectangleF(rcImage.Left + rcImage.Width, rcImage.Top, -rcImage.Width, rcImage.Height);
					flipHorz = true;
				}

			}
			else
			{
				RtfDib.BitmapInfo bmi = rtfDib._bmi;
				int width = bmi.biWidth;
				int height = Math.Abs(bmi.biHeight);

				if (bmi.biBitCount == 1)
				{
					// Windows treat 1 bit color bitmaps as monochrome check this cases:
					// https://blogs.msdn.microsoft.com/oldnewthing/20090101-00/?p=19643
					// https://blogs.msdn.microsoft.com/oldnewthing/20090102-00/?p=19633
					if (dwRop == SRCAND || dwRop == SRCPAINT)	// No AND or OR operation for monochrome images
						return;
				}

				// Record offsets are 8 bytes ahead of buffer positions, which is why each index
				// into buffer and each pointer into data subtracts 8.
				if (!IsInBuffer(buffer, offBmiSrc, cbBmiSrc) || !IsInBuffer(buffer, offBitsSrc, cbBitsSrc))
					return;

				// RLE compression is only possible for 4 and 8 bit bitmaps, all others store full scan lines
				long stride = (((long)width * bmi.biBitCount + 31) / 32) * 4;
				long bitsSize = (bmi.biBitCount == 4 || bmi.biBitCount == 8) && bmi.biSizeImage != 0
					? (long)bmi.biSizeImage
					: stride * (long)height;
				if (stride < 0 || bitsSize > cbBitsSrc)
					return;

				int imgClipStartX = 0, imgClipStartY = 0, imgClipEndX = 0, imgClipEndY = 0;

				if (rcImage.Height < 0)
				{
					rcImage = new RectangleF(rcImage.Left, rcImage.Top + rcImage.Height, rcImage.Width, -rcImage.Height);
					flipVert = true;
				}

				if (rcImage.Width < 0)
				{
					rcImage = new RectangleF(rcImage.Left + rcImage.Width, rcImage.Top, -rcImage.Width, rcImage.Height);
					flipHorz = true;
				}

				// Source pixels are trimmed only when the clip does not already contain the image.
				// The overhang in device units is divided by the units per pixel: an image 200
				// units wide for 100 pixels, with a clip 20 units in from the left, trims 10
				// pixels. The right and bottom edges allow 0.5 unit of slack.
				if (!rcClip.IsEmpty && rcClip != rcImage && RectangleF.Union(rcClip, rcImage) != rcClip)
				{
					float horzCoef = (float)rcImage.Width / width;
					float vertCoef = (float)rcImage.Height / height;

					RectangleF rcIntersect = RectangleF.Intersect(rcClip, rcImage);

					if (rcIntersect.Left > rcImage.Left && rcImage.Left > 0)
						imgClipStartX = (int)((rcIntersect.Left - rcImage.Left) / horzCoef);
					if (rcIntersect.Right < rcImage.Right - 0.5f && rcImage.Right > 0)
						imgClipEndX = (int)((rcImage.Right - rcIntersect.Right - 0.5f) / horzCoef);

					if (rcIntersect.Top > rcImage.Top && rcImage.Top > 0)
						imgClipStartY = (int)((rcIntersect.Top - rcImage.Top) / vertCoef);
					if (rcIntersect.Bottom < rcImage.Bottom - 0.5f && rcImage.Bottom > 0)
						imgClipEndY = (int)((rcImage.Bottom - rcIntersect.Bottom - 0.5f) / vertCoef);
				}

				// The bitmap keeps the full source size; the trimmed area is drawn at its top-left
				// corner.
				image = new Bitmap(width, height);

				// check 32 bit transparency
				if (dwRop == SRCCOPY && bmi.biBitCount == 32)
				{
					// 32-bit sources under SRCCOPY are copied by RtfDib instead of going through
					// GDI with dwRop.
					rtfDib.SetBitmap(image);
				}
				else
				{
					using (Graphics gbmp = Graphics.FromImage(image))
					{
						// The HDC must be released before the Graphics object is disposed, and the
						// Graphics object cannot draw while the HDC is held.
						IntPtr hdc = gbmp.GetHdc();
						Win32.SetStretchBltMode(hdc, m_stretchBltMode);
						Win32.StretchDIBits(hdc, 0, 0,
							width - imgClipEndX - imgClipStartX, height - imgClipEndY - imgClipStartY,
							imgClipStartX, imgClipEndY,
							width - imgClipEndX - imgClipStartX, height - imgClipEndY - imgClipStartY,
							(IntPtr)(data.ToInt64() + offBitsSrc - 8), (IntPtr)(data.ToInt64() + offBmiSrc - 8),
							0, dwRop);
						gbmp.ReleaseHdc(hdc);
					}
				}

				// For 4-bit and 8-bit palette images, each pixel in the trimmed area is painted
				// again from the palette. Row h is read from row biHeight-1-h of the bits, since
				// the stored rows run bottom-up.
				if (bmi.bmiColors.Length > 0 && (bmi.biBitCount == 4 || bmi.biBitCount == 8))
				{
					// Metafile conversion gives wrong bitmaps for some Indexed colors. (not exactly :) )
					bool is4Bit = (bmi.biBitCount == 4);
					int biHeight = Math.Abs(bmi.biHeight);
					int bitsPerLine = (int)bmi.biSizeImage / biHeight;
					for (int h = imgClipStartY; h < biHeight - imgClipEndY; h++)
					{
						for (int w = imgClipStartX; w < bmi.biWidth - imgClipEndX; w++)
						{
							long ind = (long)(biHeight - 1 - h) * bitsPerLine + (is4Bit ? (w / 2) : w);
							if (ind < 0 || ind >= cbBitsSrc)
								continue;
							byte bit = buffer[offBitsSrc - 8 + ind];
							// Two pixels share a byte: the byte 0xA3 gives index 0xA for an even
							// column and 0x3 for an odd one.
							if (is4Bit)
							{
								if (w % 2 == 0)
									bit = (byte)((bit >> 4) & 0x0F);
								else
									bit &= 0x0F;
							}
							if (bit >= bmi.bmiColors.Length)
								continue;
							int colorInd = bmi.bmiColors[bit];

							// Palette entries equal to 0xFFFFFF are skipped, so those pixels keep
							// what StretchDIBits drew.
							if (colorInd != 0xFFFFFF)
							{
								Color color = Color.FromArgb(
									(byte)((colorInd >> 16) & 0xFF),
									(byte)((colorInd >> 8) & 0xFF),
									(byte)((colorInd >> 0) & 0xFF));
								image.SetPixel(w - imgClipStartX, h - imgClipStartY, color);
							}
						}
					}
				}
			}

			if (flipHorz)
				image.RotateFlip(RotateFlipType.RotateNoneFlipX);
			// Rotating 180 degrees and then flipping on X equals a vertical flip.
			if (flipVert)
				image.RotateFlip(RotateFlipType.Rotate180FlipX);

			_document.DrawImage(image, rcImage, rcClip);
		}

		/// <summary>
		/// The offset must be at least 8 because buffer positions are offset minus 8. Long
		/// arithmetic keeps a large count from overflowing; offset 8 with count 10 fits a buffer of
		/// 10 bytes.
		/// </summary>
		private static bool IsInBuffer(byte[] buffer, int offset, int count)
		{
			return offset >= 8 && count >= 0 && (long)offset - 8 + count <= buffer.Length;
		}
		#endregion DIB in EMF Support

		/// <summary>
		/// Only a solid brush produces a fill; for any other brush the rectangle is skipped, while
		/// the outline methods below still draw their pen stroke.
		/// </summary>
		protected override void EmfFillRectangle(RectangleF rc)
		{
			if (m_brush is SolidBrush)
				_document.FillRectangle(((SolidBrush)m_brush).Color, rc);
		}

		/// <summary>
		/// Lines go through the clipped DrawLine, not straight to the document.
		/// </summary>
		protected override void EmfDrawLine(PointF pt1, PointF pt2)
		{
			DrawLine(pt1, pt2);
		}

		protected override void EmfDrawRectangle(RectangleF rc)
		{
			if (m_brush is SolidBrush)
				_document.FillRectangle(((SolidBrush)m_brush).Color, rc);
			_document.DrawRectangle(m_pen, rc);
		}

		protected override void EmfDrawEllipse(RectangleF rc)
		{
			if (m_brush is SolidBrush)
				_document.FillEllipse(((SolidBrush)m_brush).Color, rc);
			_document.DrawEllipse(m_pen, rc);
		}
		
		protected override void EmfDrawRoundRectangle(RectangleF rc, SizeF corner)
		{
			if (m_brush is SolidBrush)
				_document.FillRectangle(((SolidBrush)m_brush).Color, rc, corner);
			_document.DrawRectangle(m_pen, rc, corner);
		}

		protected override void EmfPieArc(RectangleF rc, float startAngle, float sweepAngle, bool pie, bool fill)
		{
		}
		/// <summary>
		/// Angles come from the start and end points, with x scaled by ry/rx so the ellipse is
		/// treated as a circle. For rc (0,0,200,100), the start (200,50) gives 0 and the end
		/// (100,0) gives -90. Counter-clockwise drawing moves the end to 270, for a sweep of 270;
		/// clockwise drawing keeps -90, for a sweep of -90.
		/// </summary>
		protected override void EmfPieArc(RectangleF rc, PointF ptlStart, PointF ptlEnd, bool pie, bool fill)
		{
			float rx = rc.Width / 2;
			float ry = rc.Height / 2;
			float xc = rc.X + rx;
			float yc = rc.Y + ry;
			float coef = ry > 0 ? ry / rx : 1;
			float startAng = (float)Math.Atan2(ptlStart.Y - yc, coef * (ptlStart.X - xc));
			float endAng = (float)Math.Atan2(ptlEnd.Y - yc, coef * (ptlEnd.X - xc));

			// degrees often get a bit out of alignment with word's source file (degrees are off by 1)
			// rounding gives a clean angle
			startAng = (float)Math.Round(startAng * 180 / Math.PI, 2);
			endAng = (float)Math.Round(endAng * 180 / Math.PI, 2);

			// The loops keep the end angle at or below the start angle for clockwise arcs and at
			// or above it otherwise, which fixes the sign of the sweep.
			if (m_clockWiseArcs)
				for (; endAng > startAng; endAng -= 360) ;
			else
				while (endAng < startAng)
					endAng += 360;

			if (pie)
			{
				if (fill && m_brush is SolidBrush)
					_document.FillPie(((SolidBrush)m_brush).Color, rc, startAng, endAng - startAng);
				_document.DrawPie(m_pen, rc, startAng, endAng - startAng);
			}
			else
				_document.DrawArc(m_pen, rc, startAng, endAng - startAng);
		}

		protected override void EmfPolygon(PointF[] points, bool close)
		{
			// Closed four-point polygons that form an axis-aligned rectangle go to the rectangle
			// methods; open two-point polygons are clipped through DrawLine.
			if (close)
			{
				RectangleF rc;
				if (IsRectangle(points, out rc))
				{
					if (m_brush is SolidBrush)
						_document.FillRectangle(((SolidBrush)m_brush).Color, rc);
					_document.DrawRectangle(m_pen, rc);
				}
				else
				{
					if (m_brush is SolidBrush)
						_document.FillPolygon(((SolidBrush)m_brush).Color, points);
					_document.DrawPolygon(m_pen, points);
				}
			}
			else if (points.Length == 2)
				DrawLine(points[0], points[1]);
			else
				_document.DrawPolyline(m_pen, points);
		}
		
		/// <summary>
		/// The points form a rectangle when the bounding boxes of the diagonals 0–2 and 1–3 are
		/// equal and not empty. Take (0,0),(10,0),(10,5),(0,5): both diagonals give (0,0,10,5).
		/// </summary>
		private bool IsRectangle(PointF[] pts, out RectangleF rc)
		{
			rc = RectangleF.Empty;

			if (pts.Length != 4)
				return false;

			RectangleF r1 = new RectangleF(
				Math.Min(pts[0].X, pts[2].X), Math.Min(pts[0].Y, pts[2].Y),
				Math.Abs(pts[0].X - pts[2].X), Math.Abs(pts[0].Y - pts[2].Y));
			RectangleF r2 = new RectangleF(
				Math.Min(pts[1].X, pts[3].X), Math.Min(pts[1].Y, pts[3].Y),
				Math.Abs(pts[1].X - pts[3].X), Math.Abs(pts[1].Y - pts[3].Y));

			if (r1.IsEmpty || !r1.Equals(r2))
				return false;

			rc = r1;
			return true;
		}

		private RectangleF GetBounds(PointF[] pts)
		{
			float xmin, ymin, xmax, ymax;
			xmin = ymin = float.MaxValue; xmax = ymax = float.MinValue;
			for (int i = 0; i < pts.Length; i++)
			{
				if (xmin > pts[i].X) xmin = pts[i].X;
				if (xmax < pts[i].X) xmax = pts[i].X;
				if (ymin > pts[i].Y) ymin = pts[i].Y;
				if (ymax < pts[i].Y) ymax = pts[i].Y;
			}
			return new RectangleF(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		/// <summary>
		/// A closed polygon whose bounds lie inside another polygon's bounds is held back and
		/// painted after all the others in the background brush colour, so inner rings cover the
		/// outer fill. Two polygons with equal bounds each contain the other, so both are held
		/// back.
		/// </summary>
		protected override void EmfPolyPolygon(PointF[][] points, bool close)
		{
			RectangleF rc;

			List<PointF[]> overlay = new List<PointF[]>();

			for (int i = 0; i < points.GetLength(0); i++)
			{
				if (close)
				{
					bool overlaid = false;
					rc = GetBounds(points[i]);
					for (int j = 0; j < points.GetLength(0); j++)
					{
						if (j != i)
						{
							if (GetBounds(points[j]).Contains(rc))
							{
								overlay.Add(points[i]);
								overlaid = true;
								break;
							}
						}
					}

					if (!overlaid)
					{
						if (IsRectangle(points[i], out rc))
						{
							if (m_brush is SolidBrush)
								_document.FillPolygon(((SolidBrush)m_brush).Color, points[i]);
							_document.DrawRectangle(m_pen, rc);
						}
						else
						{
							if (m_brush is SolidBrush)
								_document.FillPolygon(((SolidBrush)m_brush).Color, points[i]);
							_document.DrawPolygon(m_pen, points[i]);
						}
					}
				}
				else if (points[i].Length == 2)
					DrawLine(points[i][0], points[i][1]);
				else
					_document.DrawPolyline(m_pen, points[i]);
			}

			for (int i = 0; i < overlay.Count; i++)
			{
				PointF[] pts = overlay[i];
				if (IsRectangle(pts, out rc))
				{
					_document.FillRectangle(m_bkBrush.Color, rc);
					_document.DrawRectangle(m_pen, rc);
				}
				else
				{
					_document.FillPolygon(m_bkBrush.Color, pts);
					_document.DrawPolygon(m_pen, pts);
				}
			}
		}

		protected override void EmfPolyBezier(PointF[] points)
		{
			// Needs at least one point; the curve counts as closed when its first and last points
			// are equal, and only then is it filled.
			PointF first = points[0];
			PointF last = points[points.Length - 1];
			bool closed = first.X == last.X && first.Y == last.Y;
			if (closed && m_brush is SolidBrush)
				_document.FillBeziers(((SolidBrush)m_brush).Color, points);
			_document.DrawBeziers(m_pen, points);
		}
		
		protected override void EmfPath(GraphicsPath path, bool close)
		{
			// The winding flag passed to the fill is true only when the path's fill mode is
			// Winding.
			if (m_brush is SolidBrush)
				_document.FillPath(((SolidBrush)m_brush).Color, path.PathPoints, path.PathTypes, path.FillMode == System.Drawing.Drawing2D.FillMode.Winding);
			_document.DrawPath(m_pen, path.PathPoints, path.PathTypes, close);
		}

		protected override void EmfDrawImage(RectangleF rc, Image img, GraphicsUnit unit)
		{
		}
		protected override void EmfDrawString(string text, System.Drawing.Font font, Brush brush, RectangleF rc, StringFormat sf, float widthCoeff)
		{
		}

		#region Draw Line

		private void DrawLine(PointF pt1, PointF pt2)
		{
			DrawLine(pt1.X, pt1.Y, pt2.X, pt2.Y);
		}
		/// <summary>
		/// Clips the segment against m_clipRect with the Liang–Barsky method; with no clip
		/// rectangle the line is drawn unchanged. For clip x from 0 to 10, a line from x=-5 to x=15
		/// at y=5 gets Factor1 0.25 and Factor2 0.75, so it is drawn from x=0 to x=10.
		/// </summary>
		private void DrawLine(float x1, float y1, float x2, float y2)
		{
			bool accept = true;
			if (!m_clipRect.IsEmpty)
			{
				accept = false;
				Factor1 = 0;
				Factor2 = 1;
				float dx = x2 - x1;
				if (IsLineAccept(-dx, x1 - m_clipRect.Left))
				{
					if (IsLineAccept(dx, m_clipRect.Right - x1))
					{
						float dy = y2 - y1;
						if (IsLineAccept(-dy, y1 - m_clipRect.Top))
						{
							if (IsLineAccept(dy, m_clipRect.Bottom - y1))
							{
								if (Factor2 < 1)
								{
									x2 = x1 + Factor2 * dx;
									y2 = y1 + Factor2 * dy;
								}
								if (Factor1 > 0)
								{
									x1 += Factor1 * dx;
									y1 += Factor1 * dy;
								}
								accept = true;
							}
						}
					}
				}
			}
			if (accept)
				_document.DrawLine(m_pen, x1, y1, x2, y2);
		}
		/// <summary>
		/// Entry and exit parameters along the line, from 0 to 1, shared by DrawLine and
		/// IsLineAccept; DrawLine resets them before each clip.
		/// </summary>
		private static float Factor1, Factor2;
		/// <summary>
		/// When p is 0 the line is parallel to this edge, and it is rejected only if q shows it
		/// lies outside. Otherwise q/p narrows the entry parameter when p &lt; 0 and the exit
		/// parameter when p &gt; 0, and the line is rejected once the entry parameter would pass
		/// the exit parameter.
		/// </summary>
		private static bool IsLineAccept(float p, float q)
		{
			bool result = true;
			if (p == 0)
			{
				if (q < 0)
					result = false;
			}
			else
			{
				float alpha = q / p;
				if (p < 0)
				{
					if (alpha > Factor2)
						result = false;
					else if (alpha > Factor1)
						Factor1 = alpha;
				}
				else
				{
					if (alpha < Factor1)
						result = false;
					else if (alpha < Factor2)
						Factor2 = alpha;
				}
			}
			return result;
		}
		#endregion Draw Line
	}
}
