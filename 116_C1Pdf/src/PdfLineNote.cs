using System.Drawing;

namespace C1.Pdf
{
	/// <summary>
	/// PdfAnnot: line (=LinePoint) note.
	/// </summary>
	public class PdfLineNote : PdfNoteBase
	{
		PointF _begin, _end;

		///<overloads>Constructor.</overloads>
		///<summary>Initializes a new instance of the <see cref="PdfLineNote"/> class.</summary>
		///<param name="pt1">Line launching point.</param>
		///<param name="pt2">Line's end point.</param>
		public PdfLineNote(PointF pt1, PointF pt2)
		{
			// _opacity starts at 100.5 rather than 100, so a new line note always passes the "!=
			// 100" check in DrawView and writes the /R0 gs line.
			this._opacity = 100.5f;
			this._begin = pt1;
			this._end = pt2;
		}

		/// <summary>
		/// Gets a line launching point.
		/// </summary>
		public PointF Begin { get { return _begin; } internal set { _begin = value; } }
		/// <summary>
		/// Gets a line destination point.
		/// </summary>
		public PointF End { get { return _end; } internal set { _end = value; } }

		/// <summary>
		/// Gets a rectangle that is circumscribed around the note.
		/// </summary>
		public RectangleF Rectangle { get { return PdfAnnot.GetRectangle(_begin, _end); } }

		internal override string TextType { get { return "Line"; } }

		/// <summary>
		/// Gets or sets the opacy of note.
		/// </summary>
		public override float Opacity
		{
			get { return base.Opacity; }
			set
			{
				base.Opacity = value;
				// If _opacity ends up at exactly 100, it is moved to 100.5. This keeps the /R0 gs
				// line in DrawView for a line note.
				if (this._opacity == 100.0f)
				{
					this._opacity = 100.5f;
				}
			}
		}

		/// <summary>Prepares the graphics state of the note.</summary>
		/// <param name="doc">동일한 루틴을 공유하는 중개 문서</param>
		internal override void Prepare(C1PdfDocumentBase doc)
		{
			doc.SetGraphicsState(_foreColor);
		}

		/// <summary>Draws the note content.</summary>
		/// <param name="doc">동일한 루틴을 공유하는 중개 문서</param>
		/// <param name="acronote">annotation 객체</param>
		internal override void DrawView(C1PdfDocumentBase doc, PdfAnnot acronote)
		{
			doc.Write(_foreColor, true);
			// A width of 1 or less writes no w operator, so the current line width stays in force.
			if (this._thickness > 1)
				doc.Write("{0} w\r\n", _thickness);
			if (this._opacity != 100.0f)
				doc.Write("/R0 gs\r\n");
			// line note
			PointF begin = this.Begin;
			PointF end = this.End;
			// Only a C1PdfDocument converts the points. Other document types get Begin and End
			// unchanged.
			if (doc as C1PdfDocument != null)
			{
				begin = ((C1PdfDocument)doc).ConvertCoordinates(begin);
				end = ((C1PdfDocument)doc).ConvertCoordinates(end);
			}
			// m starts the path at begin, l adds a segment to end, and S strokes it without
			// filling.
			doc.Write("{0} {1} m\r\n", doc.FmtDouble(begin.X), doc.FmtDouble(begin.Y));
			doc.Write("{0} {1} l\r\n", doc.FmtDouble(end.X), doc.FmtDouble(end.Y));
			doc.Write("S\r\n");
		}
	}
}
