using System;
using System.Drawing;

namespace C1.Pdf
{
	/// <summary>
	/// Common state for annotation notes. Thickness is clamped to 1..12 and opacity to 0..100.
	/// </summary>
	public abstract class PdfNoteBase
	{
		internal string _contents;
		internal int _thickness;
		internal Color _foreColor;
		internal float _opacity;
		internal bool _popupOpen;

		internal abstract string TextType { get; }
		internal abstract void Prepare(C1PdfDocumentBase doc);
		internal abstract void DrawView(C1PdfDocumentBase doc, PdfAnnot acronote);

		#region object model
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfNoteBase"/> class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected PdfNoteBase()
		{
			// Default fore colour is opaque red, and the default thickness is 1.
			_foreColor = Color.FromArgb(0xff, 0xff, 0, 0);
			_thickness = 1;
		}

		/// <summary>
		/// Gets or sets the Thickness of a note line.
		/// </summary>
		public int Thickness
		{
			get { return _thickness; }
			set { _thickness = Math.Max(1, Math.Min(value, 12)); }
		}

		/// <summary>
		/// Gets or sets the ForeColor of a note.
		/// </summary>
		public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}

		/// <summary>
		/// Gets or sets the Opacity of a note.
		/// </summary>
		public virtual float Opacity
		{
			get { return Math.Max(0, Math.Min(_opacity, 100)); }
			set { _opacity = Math.Max(0, Math.Min(value, 100)); }
		}

		/// <summary>
		/// Gets or sets the contents of a note.
		/// </summary>
		public virtual string Contents
		{
			get
			{
				if (_contents == null)
					return string.Empty;
				return _contents;
			}
			set { _contents = value; }
		}

		/// <summary>
		/// Gets or sets the flag showing that the note popup window should be open by default.
		/// </summary>
		public virtual bool PopupOpen
		{
			get { return _popupOpen; }
			set { _popupOpen = value; }
		}

		internal virtual string Subject
		{
			get { return TextType; }
		}
		#endregion
	}

	public abstract class PdfRectNote : PdfNoteBase
	{
		internal Color _fillColor;

		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref=" PdfRectNote"/> class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected PdfRectNote()
		{
			// The default fill is fully transparent white, and the default opacity is 100.
			_fillColor = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
			_opacity = 100;
		}

		/// <summary>
		/// Gets or sets a value indicating the FillColor of a note.
		/// </summary>
		public Color FillColor
		{
			get { return _fillColor; }
			set { _fillColor = value; }
		}
		#endregion
	}

	public class PdfTextNote : PdfRectNote
	{
		internal Font _font;
		internal Color _borderColor;
		internal StringAlignment _align;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextNote"/> class.
		/// </summary>
		public PdfTextNote()
		{
			// Text notes default to black text and border on an opaque yellow fill.
			_foreColor = Color.FromArgb(0xFF, 0, 0, 0);
			_borderColor = Color.FromArgb(0xFF, 0, 0, 0);
			_fillColor = Color.FromArgb(0xFF, 0xff, 0xff, 0x00);
			_align = StringAlignment.Near;
		}

		#region object model

		/// <summary>
		/// Gets or sets the <see cref="T:System.Drawing.Font"/> used to draw a text.
		/// </summary>
		public Font Font
		{
			get { return _font; }
			set { _font = value; }
		}

		/// <summary>
		/// Gets or sets the border color of a rectangle.
		/// </summary>
		public Color BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal alignment for the text in a note.
		/// </summary>
		public StringAlignment Alignment
		{
			get { return _align; }
			set { _align = value; }
		}

		/// <summary>
		/// Gets the text type.
		/// </summary>
		internal override string TextType
		{
			get { return "FreeText"; }
		}

		internal override string Subject
		{
			get { return "Text Box"; }
		}
		#endregion

		internal override void Prepare(C1PdfDocumentBase doc)
		{
			doc.SetGraphicsState(_borderColor);
			doc.SetGraphicsState(_fillColor);
		}

		/// <summary>
		/// Draws the border and fill rectangle, then clips to it and writes the contents inside a
		/// BT/ET text block. The rectangle is inset by about 1 unit on each side.
		/// </summary>
		internal override void DrawView(C1PdfDocumentBase doc, PdfAnnot acronote)
		{
			RectangleF rc = acronote._rc;
			rc.Inflate(-1.000306f, -1.000306f);

			doc.Write(_borderColor, true, "0");
			doc.Write(_fillColor, false);
			// A width is written only above 1, so thickness 1 uses the PDF default line width.
			if (_thickness > 1)
				doc.Write("{0} w\r\n", _thickness);

			doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top),
				doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
			doc.Write("B\r\n");

			doc.Write("q\r\n");
			// The identity matrix leaves the coordinate system unchanged inside the saved state.
			doc.Write("1 0 0 1 0 0 cm\r\n");

			doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top),
				doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
			doc.Write("W\r\n");
			doc.Write("n\r\n");

			doc.Write(_foreColor, false, "0");
			// write text
			if (!string.IsNullOrEmpty(_contents))
			{
				doc.Write("BT\r\n");
				acronote.DrawText(doc as C1PdfDocument, rc, _contents, true);
				doc.Write("ET\r\n");
			}
			doc.Write("Q\r\n");
		}
	}
}
