using System.Drawing;

namespace C1.Pdf
{
	/// <summary>
	/// PdfAnnot: 사각형 (Square) 주석 객체.	
	/// </summary>
	public class PdfSquareNote : PdfRectNote
	{
		internal const float Edge = 0.500153f;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSquareNote"/> class.
		/// </summary>
		public PdfSquareNote() { }

		internal override string TextType { get { return "Square"; } }

		internal override string Subject { get { return "Rectangle"; } }

		/// <summary>Prepares the graphics state of the note.</summary>
		/// <param name="doc">동일한 루틴을 공유하는 중개 문서</param>
		internal override void Prepare(C1PdfDocumentBase doc)
		{
			doc.SetGraphicsState(_foreColor);
			doc.SetGraphicsState(_fillColor);
		}

		/// <summary>Draws the note content.</summary>
		/// <param name="doc">동일한 루틴을 공유하는 중개 문서</param>
		/// <param name="acronote">주석 객체</param>
		internal override void DrawView(C1PdfDocumentBase doc, PdfAnnot acronote)
		{
			RectangleF rect = acronote._rc;
			// Pulls each side in by about 1 unit, so the border is drawn inside the annotation
			// bounds. For example, a 100 x 50 rect becomes about 98 x 48.
			rect.Inflate(-1.000306f, -1.000306f);
			doc.Write(_foreColor, true);
			// A fully transparent fill colour is never written. The paint operator below then
			// strokes only.
			if (this._fillColor.A != 0)
				doc.Write(_fillColor, false);

			if (this._thickness > 1)
				doc.Write("{0} w\r\n", _thickness);
			if (this._opacity != 100.0f)
				doc.Write("/R0 gs\r\n");
			// The re operator takes x, y, width and height, not two corners.
			doc.Write("{0} {1} {2} {3} re\r\n",
				doc.FmtDouble(rect.Left),
				doc.FmtDouble(rect.Top),
				doc.FmtDouble(rect.Width),
				doc.FmtDouble(rect.Height));			
			// B fills and strokes, and S only strokes. This matches whether a fill colour was
			// written above.
			if (this._fillColor.A != 0)
				doc.Write("B\r\n\r\n");
			else
				doc.Write("S\r\n\r\n");
		}
	}
}
