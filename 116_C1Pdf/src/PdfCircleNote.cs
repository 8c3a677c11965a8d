using System.Drawing;

namespace C1.Pdf
{
	/// <summary>
	/// PdfAnnot: 원형(Circle) 주석 객체.	
	/// </summary>
	public class PdfCircleNote : PdfSquareNote
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCircleNote"/> class.
		/// </summary>
		public PdfCircleNote() { }

		internal override string TextType { get { return "Circle"; } }

		internal override string Subject { get { return TextType; } }

		/// <summary>Draws the note content.</summary>
		/// <param name="doc">동일한 루틴을 공유하는 중개 문서</param>
		/// <param name="acronote">주석 객체</param>
		internal override void DrawView(C1PdfDocumentBase doc, PdfAnnot acronote)
		{
			RectangleF rect = acronote._rc;
			// The same inset as PdfSquareNote, so the ellipse sits about 1 unit inside the
			// annotation bounds.
			rect.Inflate(-1.000306f, -1.000306f);
			doc.Write(_foreColor, true);
			if (this._fillColor.A != 0)
				doc.Write(_fillColor, false);

			if (this._thickness > 1)
				doc.Write("{0} w\r\n", _thickness);
			if (this._opacity != 100.0f)
				doc.Write("/R0 gs\r\n");

			// calculate bezier curve control points
			float cx = (rect.Left + rect.Right) / 2;
			// cx and cy are the centre, and mx and my are the half-width and half-height.
			float cy = (rect.Top + rect.Bottom) / 2;
			float mx = (rect.Right - rect.Left) / 2;
			float my = (rect.Bottom - rect.Top) / 2;
			// The path starts at the rightmost point. Each of the four curves draws one quarter of
			// the ellipse and ends where the next one starts. For a 0,0,100,50 rect, the start is
			// (100, 25).
			doc.Write("{0} {1} m\r\n", doc.FmtDouble(cx + mx), doc.FmtDouble(cy));
			// 0.5523 is the usual handle factor for drawing a quarter ellipse as one cubic Bezier
			// curve. In the 100 x 50 example, the first handle is at (100, about 38.8).
			CurveTo(doc, cx + mx, cy + my * 0.5523f, cx + mx * 0.5523f, cy + my, cx, cy + my);
			CurveTo(doc, cx - mx * 0.5523f, cy + my, cx - mx, cy + my * 0.5523f, cx - mx, cy);
			CurveTo(doc, cx - mx, cy - my * 0.5523f, cx - mx * 0.5523f, cy - my, cx, cy - my);
			CurveTo(doc, cx + mx * 0.5523f, cy - my, cx + mx, cy - my * 0.5523f, cx + mx, cy);
			// close path
			doc.Write("h\r\n");

			if (this._fillColor.A != 0)
				doc.Write("B\r\n\r\n");
			else
				doc.Write("S\r\n\r\n");
		}

		/// <summary>
		/// Writes one c operator: two control points followed by the end point.
		/// </summary>
		static void CurveTo(C1PdfDocumentBase doc, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			doc.Write("{0} {1} {2} {3} {4} {5} c\r\n", doc.FmtDouble(x1), doc.FmtDouble(y1), doc.FmtDouble(x2), doc.FmtDouble(y2), doc.FmtDouble(x3), doc.FmtDouble(y3));
		}
	}
}
