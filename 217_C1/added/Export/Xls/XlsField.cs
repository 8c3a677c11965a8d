// The fields of the XLS export of the print documents (in no part), written from their caller, 062's XlsMetaBook: a
// text, picture or filled area of a page, in points on the sheet, with how it looks, and the cell it is given; and the
// book's list of them. A field is placed where it is drawn, down by the book's DownPosition (the pages before it on
// the same sheet), and takes the book's current link and bookmark.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.C1Excel;

namespace C1.FenleVel.Export.Xls
{
	internal class XlsField
	{
		private object _value;
		private string _text = string.Empty;
		private string _format = string.Empty;
		private bool _empty;

		internal XlsField(object value, RectangleF bounds)
		{
			Value = value;
			Left = bounds.Left;
			Top = bounds.Top;
			Width = bounds.Width;
			Height = bounds.Height;
			BackColor = Color.Transparent;
			ForeColor = Color.Transparent;
			BackStyle = XlsBackStyleEnum.Opaque;
			Align = XlsFieldAlignEnum.General;
			AlignHorz = XLAlignHorzEnum.Undefined;
			AlignVert = XLAlignVertEnum.Undefined;
		}

		/// <summary>The content: a string, a picture, a number found in the text, or null for a filled area.</summary>
		internal object Value
		{
			get { return _value; }
			set
			{
				_value = value;
				// The text follows a string value; a number found in the text keeps the text it was read from.
				if (value is string)
					_text = (string)value;
				else if (value == null || value is Image)
					_text = string.Empty;
			}
		}

		/// <summary>The field's text (empty for a picture or a filled area).</summary>
		internal string Text
		{
			get { return _text; }
		}

		internal float Left;
		internal float Top;
		internal float Width;
		internal float Height;
		internal float Right { get { return Left + Width; } }
		internal float Bottom { get { return Top + Height; } }

		// The parts of a picture cut off on each side (points).
		internal float MarginLeft;
		internal float MarginTop;
		internal float MarginRight;
		internal float MarginBottom;

		internal Font Font;
		internal Color ForeColor;
		internal Color BackColor;
		internal XlsBackStyleEnum BackStyle;
		internal XlsFieldAlignEnum Align;
		internal XLAlignHorzEnum AlignHorz;
		internal XLAlignVertEnum AlignVert;
		internal bool WordWrap;
		/// <summary>The text's angle in degrees, counterclockwise.</summary>
		internal float Angle;
		internal string Hyperlink;
		internal string Bookmark;
		// The cell the field is given.
		internal int Row;
		internal int Column;

		/// <summary>The number or date format of the field ("" for none).</summary>
		internal string Format
		{
			get { return _format; }
			set { _format = value ?? string.Empty; }
		}

		/// <summary>The field was emptied (joined into another or made a line) and is dropped.</summary>
		internal bool IsEmpty
		{
			get { return _empty; }
		}

		internal void SetEmpty()
		{
			Value = null;
			_empty = true;
		}

		/// <summary>Whether the field looks as <paramref name="field"/> does (font, colours, background).</summary>
		internal bool StyleEqual(XlsField field)
		{
			bool sameFont = Font == null || field.Font == null ? Font == field.Font
				: Font.Name == field.Font.Name && Font.Size == field.Font.Size && Font.Style == field.Font.Style;
			return sameFont && ForeColor.ToArgb() == field.ForeColor.ToArgb() && BackColor.ToArgb() == field.BackColor.ToArgb()
				&& BackStyle == field.BackStyle;
		}
	}

	internal class XlsFieldCollection : IEnumerable
	{
		private readonly XlsMetaBook _book;
		private readonly List<XlsField> _list = new List<XlsField>();

		internal XlsFieldCollection(XlsMetaBook book)
		{
			_book = book;
		}

		internal int Count
		{
			get { return _list.Count; }
		}

		internal XlsField this[int index]
		{
			get { return _list[index]; }
		}

		private XlsField Add(XlsField field)
		{
			field.Top += _book.DownPosition;
			field.Hyperlink = _book.Hyperlink;
			// A bookmark marks the first field drawn after it.
			field.Bookmark = _book._bookmark;
			_book._bookmark = null;
			_list.Add(field);
			return field;
		}

		/// <summary>Adds a text (or, with null, a filled area) at <paramref name="bounds"/>.</summary>
		internal XlsField Add(string text, RectangleF bounds)
		{
			return Add(new XlsField(text, bounds));
		}

		/// <summary>Adds a picture drawn at <paramref name="bounds"/> and cut to <paramref name="clip"/> (none when empty).</summary>
		internal XlsField Add(Image image, RectangleF bounds, RectangleF clip)
		{
			XlsField field = new XlsField(image, bounds);
			if (!clip.IsEmpty)
			{
				RectangleF visible = RectangleF.Intersect(bounds, clip);
				field.MarginLeft = Math.Max(0f, visible.Left - bounds.Left);
				field.MarginTop = Math.Max(0f, visible.Top - bounds.Top);
				field.MarginRight = Math.Max(0f, bounds.Right - visible.Right);
				field.MarginBottom = Math.Max(0f, bounds.Bottom - visible.Bottom);
			}
			return Add(field);
		}

		internal void Remove(int index)
		{
			_list.RemoveAt(index);
		}

		internal void Clear()
		{
			_list.Clear();
		}

		/// <summary>The field given the cell (row, column) that has a format, or null.</summary>
		internal XlsField GetFieldWithFormat(int row, int column)
		{
			return _list.Find(f => f.Row == row && f.Column == column && f.Format.Length > 0);
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}
}
