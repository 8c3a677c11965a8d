// The metafile converter of the XLS export of the print documents (in no part), written from its caller, 062's
// XlsMetaBook (DrawMetafile), on 217's MetafileConverterBase, beside the RTF one (217's RtfMetafileConverter) and the
// PDF one (116's PdfMetafileConverter): the records of a page metafile, played by the base in points, go to the book as
// its fields (texts, pictures, filled areas) and lines. Text takes the cell alignment of the metafile's text alignment
// and the font's angle; links and bookmarks come from the GDI comments the pages carry ("Link|", "Name|" and their
// "%PDF" forms); a device-independent bitmap becomes a picture through its BMP file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using C1.Util;

namespace C1.FenleVel.Export.Xls
{
	internal class XlsMetafileConverter : MetafileConverterBase
	{
		private readonly XlsMetaBook _book;

		public XlsMetafileConverter(XlsMetaBook book)
		{
			_book = book;
			m_refDC = null;
		}

		protected override float XFactor
		{
			get { return _book.XFactor; }
			set { _book.XFactor = value; }
		}

		protected override float YFactor
		{
			get { return _book.YFactor; }
			set { _book.YFactor = value; }
		}

		protected override bool CustomCallback(BinaryReader br, EmfPlusRecordType recordType, int flags)
		{
			bool succeeded = false;
			if (_book._customCallback != null)
			{
				succeeded = _book._customCallback(_book, this, recordType, flags, br);
				// The record is read again from its start after the callback.
				if (br != null)
					br.BaseStream.Position = 0;
			}
			return succeeded;
		}

		protected override void EmfSetFillMode(FillMode mode)
		{
		}

		protected override void EmfPathCommand(EmfPlusRecordType recordType)
		{
			switch (recordType)
			{
				case EmfPlusRecordType.EmfBeginPath:
					_book.BeginPath(m_pen, m_brush);
					break;
				case EmfPlusRecordType.EmfEndPath:
					_book.EndPath();
					break;
				case EmfPlusRecordType.EmfStrokePath:
					_book.FillStroke(false, false, true);
					break;
				case EmfPlusRecordType.EmfFillPath:
					_book.FillStroke(false, true, false);
					break;
				case EmfPlusRecordType.EmfStrokeAndFillPath:
					_book.FillStroke(false, true, true);
					break;
			}
		}

		protected override void EmfGdiComment(RectangleF rc, string comment)
		{
			if (comment.StartsWith("Link|") || comment.StartsWith("%PDFLink|"))
			{
				string[] parts = comment.Split('|');
				_book.Hyperlink = parts.Length > 1 ? parts[1] : string.Empty;
			}
			else if (comment.StartsWith("Name|") || comment.StartsWith("%PDFName|"))
			{
				string[] parts = comment.Split('|');
				string name = parts.Length > 1 ? parts[1] : string.Empty;
				if (name.Length > 0)
					_book._bookmark = name;
				_book.Hyperlink = null;
			}
		}

		protected override void EmfExtTextOut(PointF pt, RectangleF rc, RectangleF rcl, string text, int fOptions, int[] lpdx, PointF[] pscl)
		{
			if (string.IsNullOrEmpty(text) || m_metaFont == null)
				return;
			Font font = m_metaFont.Font;
			float angle = m_metaFont.FontAngle;
			SizeF size = XlsMetaBook.MeasureString(text, font);
			bool vertical = Math.Abs(angle - 90) < 10 || Math.Abs(angle - 270) < 10;

			// Text drawn in its opaque or clip box is placed in that box; else in a box of its measured size at the
			// reference point (above it for text on the baseline or the bottom).
			RectangleF dest;
			if (!rc.IsEmpty && RectangleF.Inflate(rc, 1, 1).Contains(pt))
				dest = rc;
			else if (vertical)
				dest = new RectangleF(pt.X, pt.Y - size.Width, size.Height, size.Width);
			else
			{
				float top = (m_textAlign & TA_BASELINE) == TA_BASELINE ? pt.Y - font.SizeInPoints
					: (m_textAlign & TA_BOTTOM) != 0 ? pt.Y - size.Height : pt.Y;
				float left = (m_textAlign & TA_CENTER) == TA_CENTER ? pt.X - size.Width / 2
					: (m_textAlign & TA_RIGHT) != 0 ? pt.X - size.Width : pt.X;
				dest = new RectangleF(left, top, size.Width, size.Height);
			}
			// Clipped text keeps only what lies in its clip.
			if ((fOptions & ETO_CLIPPED) != 0 && !rcl.IsEmpty)
			{
				dest = RectangleF.Intersect(dest, rcl);
				if (dest.IsEmpty)
					return;
			}

			StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
			XlsField field = _book.DrawString(text, font, m_textBrush, dest, sf);
			if (field == null)
				return;
			field.Angle = angle;
			bool center = (m_textAlign & TA_CENTER) == TA_CENTER;
			bool right = !center && (m_textAlign & TA_RIGHT) != 0;
			bool bottom = (m_textAlign & TA_BASELINE) != TA_BASELINE && (m_textAlign & TA_BOTTOM) != 0;
			if (center)
				field.Align = bottom ? XlsFieldAlignEnum.CenterBottom : XlsFieldAlignEnum.CenterMiddle;
			else if (right)
				field.Align = bottom ? XlsFieldAlignEnum.RightBottom : XlsFieldAlignEnum.RightMiddle;
			else
				field.Align = bottom ? XlsFieldAlignEnum.LeftBottom : XlsFieldAlignEnum.LeftMiddle;
			// Text with a background (opaque) fills its box.
			if ((fOptions & ETO_OPAQUE) != 0 && m_bkBrush != null)
				field.BackColor = m_bkBrush.Color;
		}

		protected override void EmfStretchDIBBits(BinaryReader br, IntPtr data, RectangleF rcImage, RectangleF rcClip, int dwRop,
			int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc)
		{
			// Offsets count from the record's start, whose first 8 bytes (type and size) the reader does not hold.
			byte[] buffer = ((MemoryStream)br.BaseStream).ToArray();
			if (offBmiSrc < 8 || cbBmiSrc <= 0 || offBitsSrc < 8 || cbBitsSrc <= 0 ||
				(long)offBmiSrc - 8 + cbBmiSrc > buffer.Length || (long)offBitsSrc - 8 + cbBitsSrc > buffer.Length)
				return;

			bool flipVert = false, flipHorz = false;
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

			// A BMP file: its 14-byte header, then the record's bitmap information and bits.
			Bitmap image;
			using (MemoryStream bmp = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(bmp))
			{
				bw.Write((byte)'B');
				bw.Write((byte)'M');
				bw.Write(14 + cbBmiSrc + cbBitsSrc);
				bw.Write(0);
				bw.Write(14 + cbBmiSrc);
				bw.Write(buffer, offBmiSrc - 8, cbBmiSrc);
				bw.Write(buffer, offBitsSrc - 8, cbBitsSrc);
				bw.Flush();
				bmp.Position = 0;
				try
				{
					using (Bitmap read = new Bitmap(bmp))
						image = new Bitmap(read);
				}
				catch (ArgumentException)
				{
					return;
				}
			}
			if (flipHorz)
				image.RotateFlip(RotateFlipType.RotateNoneFlipX);
			if (flipVert)
				image.RotateFlip(RotateFlipType.RotateNoneFlipY);
			_book.DrawImage(image, rcImage, rcClip);
		}

		protected override void EmfFillRectangle(RectangleF rc)
		{
			_book.FillRectangle(m_brush, rc);
		}

		protected override void EmfDrawLine(PointF pt1, PointF pt2)
		{
			_book.DrawLine(m_pen, pt1, pt2);
		}

		protected override void EmfDrawRectangle(RectangleF rc)
		{
			_book.FillRectangle(m_brush, rc);
			_book.DrawRectangle(m_pen, rc);
		}

		protected override void EmfDrawEllipse(RectangleF rc)
		{
			_book.FillEllipse(m_brush, rc);
			_book.DrawEllipse(m_pen, rc);
		}

		protected override void EmfDrawRoundRectangle(RectangleF rc, SizeF corner)
		{
			_book.FillRectangle(m_brush, rc, corner);
			_book.DrawRectangle(m_pen, rc, corner);
		}

		protected override void EmfPieArc(RectangleF rc, float startAngle, float sweepAngle, bool pie, bool fill)
		{
			if (pie)
			{
				if (fill)
					_book.FillPie(m_brush, rc, startAngle, sweepAngle);
				_book.DrawPie(m_pen, rc, startAngle, sweepAngle);
			}
			else
				_book.DrawArc(m_pen, rc, startAngle, sweepAngle);
		}

		protected override void EmfPieArc(RectangleF rc, PointF ptlStart, PointF ptlEnd, bool pie, bool fill)
		{
			// The angles of the radials through the start and end points, on the ellipse's circle.
			float rx = rc.Width / 2;
			float ry = rc.Height / 2;
			float xc = rc.X + rx;
			float yc = rc.Y + ry;
			float coef = rx > 0 && ry > 0 ? ry / rx : 1;
			float start = (float)(Math.Atan2(ptlStart.Y - yc, coef * (ptlStart.X - xc)) * 180 / Math.PI);
			float end = (float)(Math.Atan2(ptlEnd.Y - yc, coef * (ptlEnd.X - xc)) * 180 / Math.PI);
			// The sweep goes the way the arcs are drawn: negative clockwise.
			if (m_clockWiseArcs)
				while (end > start) end -= 360;
			else
				while (end < start) end += 360;
			EmfPieArc(rc, start, end - start, pie, fill);
		}

		protected override void EmfPolygon(PointF[] points, bool close)
		{
			if (close)
			{
				_book.FillPolygon(m_brush, points);
				_book.DrawPolygon(m_pen, points);
			}
			else if (points.Length == 2)
				_book.DrawLine(m_pen, points[0], points[1]);
			else
				_book.DrawPolyline(m_pen, points);
		}

		protected override void EmfPolyPolygon(PointF[][] points, bool close)
		{
			foreach (PointF[] polygon in points)
				EmfPolygon(polygon, close);
		}

		protected override void EmfPolyBezier(PointF[] points)
		{
			PointF first = points[0];
			PointF last = points[points.Length - 1];
			if (first.X == last.X && first.Y == last.Y)
				_book.FillBeziers(m_brush, points);
			_book.DrawBeziers(m_pen, points);
		}

		protected override void EmfPath(GraphicsPath path, bool close)
		{
			// A path of straight segments is a polygon (its outline lines, its fill when a rectangle); curves are not
			// laid into cells.
			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			for (int i = 0; i < types.Length; i++)
				if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Bezier)
					return;
			if (points.Length > 1)
				EmfPolygon(points, close);
		}

		protected override void EmfDrawImage(RectangleF rc, Image img, GraphicsUnit unit)
		{
			Metafile mf = img as Metafile;
			if (mf != null)
				_book.DrawMetafile(mf, rc);
			else
				_book.DrawImage(img, rc);
		}

		protected override void EmfDrawString(string text, Font font, Brush brush, RectangleF rc, StringFormat sf, float widthCoeff)
		{
			if (rc.IsEmpty)
				rc = new RectangleF(rc.Location, XlsMetaBook.MeasureString(text, font));
			_book.DrawString(text, font, brush, rc, sf);
		}
	}
}
