/*
 * Converts a stream of drawing calls into an Excel workbook built with C1.Excel. The calls are
 * lines, filled rectangles, strings, images and metafiles, all in page points. The drawing methods
 * only record geometry: strokes go into the line collection and text, images and fills go into the
 * field collection. Create then runs a fixed pipeline over the current page. Arrange cleans up the
 * fields, Calculate derives a row/column grid and merged cells in twips, Fill writes values and
 * styles, and SetBorders turns lines into cell borders. Fill queues bookmarks and hyperlinks,
 * which Save resolves into sheet!cell references before writing the file. PageBreak either opens a
 * new sheet or only advances DownPosition.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;

using C1.Excel;

namespace C1.FenleVel.Export.Xls
{
	#region XlsMetaBook internal class

	/// <summary>
	/// Works as a drawing surface and an Excel builder. Coordinates come in as page points, the
	/// sheet grid is sized in twips (20 per point), and Tolerance in points sets how close two
	/// edges must be to count as the same grid line.
	/// </summary>
	internal class XlsMetaBook
	{
		/// <summary>
		/// Multiplies PageSettings paper size and margins, which are in hundredths of an inch, when
		/// they become page units: a margin of 100 becomes 70. Fill also uses it as a fill ratio
		/// threshold when deciding whether short text may stop wrapping.
		/// </summary>
		internal const float PageFactor = 0.7f;
		/// <summary>
		/// Twips per point, used for every row height, column width and grid comparison. Calculate
		/// and Fill also multiply by a literal 20 with the same meaning.
		/// </summary>
		internal const int PointToTwips = 20;

		/// <summary>
		/// Raw enum value used for every Just* alignment. Fill later replaces it with General, Left
		/// or back with itself, depending on how much of the cell the measured text fills.
		/// </summary>
		private const XLAlignHorzEnum AlignHorzJustify = (XLAlignHorzEnum)7;

		// Excel book
		C1.Excel.C1XLBook _book;
		/// <summary>
		/// Sheet that receives the output. PageBreak replaces it when one page per sheet is on.
		/// </summary>
		private C1.Excel.XLSheet _sheet;

		// page properties
		private System.Drawing.Printing.PageSettings _ps;
		/// <summary>
		/// Page size in page units. SetPageSettings replaces it and PageBreak adds its height to
		/// DownPosition.
		/// </summary>
		private SizeF		_pageSize;
		/// <summary>
		/// Margins in page units. The Margin* properties return zero for them when UseMargins is
		/// off, but ClientRectangle and DrawMetafile use these raw values.
		/// </summary>
		internal	int		_marginLeft;
		internal	int		_marginTop;
		internal	int		_marginRight;
		internal	int		_marginBottom;

		// styles cache
		Hashtable _styles;

		// scale factors
		private float	_xFactor;
		/// <summary>
		/// Both factors are set by DrawMetafile as the ratio of the target rectangle plus margins
		/// to the metafile's size in points.
		/// </summary>
		private float	_yFactor;

		// output data
		private XlsFieldCollection _fields;
		private XlsLineCollection	_lines;

		// drawings
		private Pen		_pen;
		private Font		_font;
		private Brush	_brush;
		/// <summary>
		/// When true and a field has no format, TranslateFormat tries to recognise date, number and
		/// currency text and gives the cell a matching format.
		/// </summary>
		private bool _detectDataType;
		private bool _useMargins;
		/// <summary>
		/// Added to every field's font size in points before truncation, so the default of -1 turns
		/// a 10-point font into 9 points.
		/// </summary>
		private float _fontScale;
		private bool _pagePerSheet;
		/// <summary>
		/// Vertical offset that grows by one page height at each PageBreak when several pages share
		/// a sheet.
		/// </summary>
		private float _downPosition;

		// look and feel
		private int _tolerance;

		// The current bookmark.
		internal string _bookmark;
		// Mapping of the bookmarks for sheets (bookmark -> sheet name)
		private SortedList _bookmarks;
		// Mapping of the hyperlinks for sheets (sheet name -> [ref])
		private ArrayList _hyperlinks;
		
		/// <summary>
		/// Starts as Auto. The first read of IsTable replaces it with Table or Text, so the layout
		/// mode is decided once from whatever has been collected by then.
		/// </summary>
		private XlsBookContentEnum _bookContent;

		internal delegate bool MetafileCallback(XlsMetaBook book, XlsMetafileConverter meta, 
			EmfPlusRecordType recordType, int flags, BinaryReader br);
		internal MetafileCallback _customCallback;

		/// <summary>
		/// Accepts an optional sign, digits with at most one dot, and an optional trailing percent
		/// sign, as in "-12.5" or "40%". Because every part is optional it also matches "" and ".",
		/// which GetNumberValue rejects separately.
		/// </summary>
		static readonly Regex RegexNumber = new Regex(@"^((?'sign'\+|\-|)(?'num'\d*\.?\d*)(?'unit'%)?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Like RegexNumber, but allows a dollar sign before the sign or after the number, as in
		/// "$1.50" or "-3$".
		/// </summary>
		static readonly Regex RegexCurrency = new Regex(@"^((?'cur'\$|)(?'sign'\+|\-|)(?'num'\d*\.?\d*)(?'unit'\$|)?)()$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Month/day/year with one or two digits for month and day. The trailing group makes the
		/// year optional but not its slash, so "3/14/2021" and "3/14/" match.
		/// </summary>
		static readonly Regex RegexDate = new Regex(@"^((?'month'\d{1,2})/(?'day'\d{1,2})/(?'year'\d{2,4})?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Date followed by a space and h:m:s. The optional trailing group makes only the seconds
		/// digits optional, not the last colon.
		/// </summary>
		static readonly Regex RegexDateTime = new Regex(@"^((?'month'\d{1,2})/(?'day'\d{1,2})/(?'year'\d{2,4}) (?'hour'\d{1,2}):(?'minute'\d{1,2}):(?'second'\d{1,2})?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Characters after which BreakLines may end a line.
		/// </summary>
		static string _breakChars = " -\t\n\r";

		/// <summary>
		/// Create new instance with default settings.
		/// </summary>
		internal XlsMetaBook()
		{
			_ps = new PageSettings();
			// Default page size until SetPageSettings supplies a real one.
			_pageSize = new SizeF(595.35f,842);

			_xFactor = 1f;
			_yFactor = 1f;
			_bookContent = XlsBookContentEnum.Auto;
			_detectDataType = false;
			// Default font reduction of one point. The FontScale setter allows values from -3.5 to
			// 2.5.
			_fontScale = -1;
			_useMargins = true;
			_tolerance = 4;
			_pagePerSheet = true;
			_customCallback = null;

			// Margins from a default PageSettings, scaled the same way SetPageSettings scales
			// them, so ClientRectangle is usable before any page settings arrive.
			_marginLeft = (int)(_ps.Margins.Left * PageFactor);
			_marginTop = (int)(_ps.Margins.Top * PageFactor);
			_marginRight = (int)(_ps.Margins.Right * PageFactor);
			_marginBottom = (int)(_ps.Margins.Bottom * PageFactor);

			_font = new Font("Arial", 10);
			_brush = Brushes.Black;
			_pen = Pens.Black;

			_styles = new Hashtable();

			_fields = new XlsFieldCollection(this);
			_lines = new XlsLineCollection(this);

			_hyperlinks = new ArrayList();
			_bookmarks = new SortedList();

			// new Excel book
			_book = new C1XLBook();
			// A new C1XLBook already has one sheet, and output goes into it until the first
			// PageBreak.
			_sheet = _book.Sheets[0];
		}

		/// <summary>
		/// Runs in this order because each step feeds the next. Arrange removes and merges fields
		/// before Calculate builds the grid from their edges. Calculate stores each field's Row and
		/// Column, which Fill reads. SetBorders needs the final row heights and column widths.
		/// </summary>
		internal void Create()
		{
			Arrange();
			Calculate();
			Fill();
			SetBorders();
		}

		internal Pen Pen { get { return _pen; } }
		internal Font Font { get { return _font; } }
		internal Brush Brush { get { return _brush; } }
		
		internal XlsLineCollection Lines { get { return _lines; } }
		internal XlsFieldCollection Fields { get { return _fields; } }

		internal float XFactor
		{
			get { return _xFactor; }
			set { _xFactor = value; }
		}

		internal float YFactor
		{
			get { return _yFactor; }
			set { _yFactor = value; }
		}

		/// <summary>
		/// Table mode reports true when there are more than 0.3 lines per field and more than 0.3
		/// vertical lines per horizontal one. Both counters start at 1, so a page with no lines
		/// does not divide by zero. Example: 10 fields and 6 lines, 4 horizontal and 2 vertical,
		/// give 6/10 = 0.6 and 3/5 = 0.6, so the page is a table. The result is written back to
		/// _bookContent, so later reads return the same answer.
		/// </summary>
		internal bool IsTable
		{
			get 
			{
				switch (_bookContent)
				{
					case XlsBookContentEnum.Auto:
						int h = 1, v = 1;
						foreach (XlsLine line in _lines)
						{
							if (line.IsHorizontal) h++;
							if (line.IsVertical) v++;
						}
						// With no fields this is a float division by zero. It gives infinity or
						// NaN, and NaN fails the comparison, which selects Text.
						bool bRes = ((float)_lines.Count / (float)_fields.Count > 0.3f && (float)v / (float)h > 0.3f);
						if (bRes)
							_bookContent = XlsBookContentEnum.Table;
						else
							_bookContent = XlsBookContentEnum.Text;
						return bRes;
					case XlsBookContentEnum.Table:
						return true; 
					default:
						return false;
				}
			}
		}

		private string _hyperlink = null;
		/// <summary>
		/// Never returns null. DrawImage copies the current value onto each image field it creates.
		/// </summary>
		internal string Hyperlink
		{
			get
			{
				if (_hyperlink != null)
					return _hyperlink;
				return "";
			}
			set
			{
				_hyperlink = value;
			}
		}

		internal bool DetectDataType { get { return _detectDataType; } set { _detectDataType = value;} }

		internal string Author
		{
			get { return _book._author; }
			set { _book._author = value; }
		}

		internal bool UseMargins
		{
			get { return _useMargins; }
			set { _useMargins = value; }
		}

		/// <summary>
		/// All four margin getters return zero when UseMargins is off. Calculate, Fill and
		/// SetBorders subtract them so that the grid origin is the top-left margin corner.
		/// </summary>
		internal int MarginTop
		{ 
			get { return _useMargins ? _marginTop : 0;}
		}

		internal int MarginLeft
		{ 
			get { return _useMargins ? _marginLeft : 0;}
		}

		internal int MarginRight
		{ 
			get { return _useMargins ? _marginRight : 0;}
		}

		internal int MarginBottom
		{ 
			get { return _useMargins ? _marginBottom : 0;}
		}

		internal float FontScale
		{
			get { return _fontScale; }
			set 
			{ 
				// Throws for values outside -3.5 to 2.5 and keeps the previous value.
				if (value < -3.5 || value > 2.5)
					throw new ArgumentOutOfRangeException();
				_fontScale = value;
			}
		}

		internal XlsBookContentEnum BookContent
		{
			get { return _bookContent; }
			set { _bookContent = value; }
		}

		internal int Tolerance
		{
			get { return _tolerance; }
			set 
			{ 
				// Tolerance is in points and must be between 0 and 10. The grid code multiplies it
				// by PointToTwips: the default of 4 becomes 80 twips.
				if (value < 0 || value > 10)
					throw new ArgumentOutOfRangeException();
				_tolerance = value; 
			}
		}

		internal bool OnePagePerSheet
		{
			get { return _pagePerSheet; }
			set { _pagePerSheet = value; }
		}

		internal float DownPosition
		{
			get { return _downPosition; }
			set { _downPosition = value; }
		}

		internal SizeF PageSize
		{
			get { return _pageSize; }
			set { _pageSize = value; }
		}

		/// <summary>
		/// Printable area of the page. It uses the stored margins whether or not UseMargins is on.
		/// </summary>
		internal RectangleF ClientRectangle
		{
			get 
			{
				float width = _pageSize.Width - _marginLeft - _marginRight;
				float height = _pageSize.Height - _marginTop - _marginBottom;
				return new RectangleF((float)_marginLeft, (float)_marginTop, width, height);
			}
		}

		internal void SetPen(Pen pen)
		{
			// A null argument keeps the current pen. SetFont and SetBrush follow the same rule.
			if (pen != null)
				_pen = pen;
		}

		internal void SetFont(Font font)
		{
			if (font != null)
				_font = font;
		}

		internal void SetBrush(Brush brush)
		{
			if (brush != null)
				_brush = brush;
		}

		/// <summary>
		/// Save export book to specified path.
		/// </summary>
		/// <param name="path"></param>
		public void Save(string path)
		{
			// After a successful Save the book is set to null, so a second Save does nothing.
			if (_book == null) 
				return;

			// Correct the hyperlinks' references.
			foreach (object[] hyperlink in _hyperlinks)
			{
				// Each entry was queued by Fill as [target, sheet name, row, column].
				string func = hyperlink[0].ToString();
				// A target starting with '#' names a bookmark. It becomes "#Sheet!ColRow" from the
				// bookmark's [sheet, row, column], with a 1-based row: a bookmark at row 4, column
				// 2 of "Sheet1" gives "#Sheet1!C5". If no such bookmark was recorded, the
				// hyperlink is left out entirely.
				if (func.StartsWith("#"))
				{
					if (!_bookmarks.Contains(func.Substring(1)))
						continue;
					object[] pos = (object[])_bookmarks[func.Substring(1)];
					func = "#" + pos[0].ToString() + "!" + ColumnToString((int)pos[2]) + ((int)pos[1] + 1).ToString();
				}
				int row = (int)hyperlink[2];
				int col = (int)hyperlink[3];
                // The hyperlink goes on the cell where the linked field was written, on the sheet
                // that held it at that time.
                _book.Sheets[hyperlink[1].ToString()][row, col].Hyperlink = func;
			}
			
			_book.Save(path);

			// Cleanup.
			_book = null;
			_sheet = null;
			_styles = null;
		}

		/// <summary>
		/// ReArange bounding rects.
		/// </summary>
		private void Arrange()
		{
			bool bTable = IsTable;
			XlsField prev = null;
			XlsField prevPrev = null;
			Color clrBack = Color.White;
			XlsBackStyleEnum backStyle = XlsBackStyleEnum.Opaque;
			RectangleF backRect = RectangleF.Empty;

			for (int i = 0; i < _fields.Count; i++)
			{
				XlsField current = _fields[i];
				// A background fill thinner than Tolerance becomes a line through its centre, with
				// the thin side as the line width. With Tolerance 4, a fill at top 100 and 1.5
				// high becomes a horizontal line at y 100.75 and 1.5 wide. Any background also
				// breaks the prev chain, so text is never merged across it.
				if (current.Value == null && !Utils.IsColorTransparent(current.BackColor))
				{
					prevPrev = prev;
					prev = null;
					if (current.Height < Tolerance)
					{
						float position = current.Top + current.Height / 2;
						_lines.Add(
							new PointF(current.Left, position), 
							new PointF(current.Right, position), current.Height, current.BackColor);
						current.SetEmpty();
						continue;
					}
					if (current.Width < Tolerance)
					{
						float position = current.Left + current.Width / 2;
						_lines.Add(
							new PointF(position, current.Top), 
							new PointF(position, current.Bottom), current.Width, current.BackColor);
						current.SetEmpty();
						continue;
					}
				}
				// The steps below run only in text mode. Table mode keeps text fields as drawn.
				if (!bTable)	// in text mode
				{
					// Backgrounds and images open a region, grown by Tolerance on every side,
					// whose colour and style later text inside it inherits. Plain white opaque
					// fills clear the region instead.
					if (current.Value == null || current.Value is Image)
					{
						prevPrev = prev;
						prev = null;

						clrBack = current.BackColor;
						backStyle = current.BackStyle;
						if (!Utils.IsColorWhite(clrBack) || backStyle != XlsBackStyleEnum.Opaque)
							backRect = new RectangleF(
								current.Left - Tolerance, current.Top - Tolerance,
								current.Width + 2 * Tolerance, current.Height + 2 * Tolerance);
						else 
							backRect = RectangleF.Empty;
					}
					else
					{
						RectangleF rcCurrent = new RectangleF(current.Left, current.Top, current.Width, current.Height);
						if (!backRect.IsEmpty && backRect.Contains(rcCurrent))
						{
							current.BackColor = clrBack;
							current.BackStyle = backStyle;
						}

						// Joins a text piece into the one before it on the same line. Tops and
						// bottoms must agree within Tolerance, the gap must be under 3×Tolerance,
						// both must have text, and the styles must be equal. With Tolerance 4,
						// prev.Right 100 and current.Left 110 merge because 10 < 12. The result
						// widens prev and makes a middle alignment JustMiddle. Prev stays the
						// same, so a run of pieces collapses into one field.
						if (prev != null 
							&& Math.Abs(prev.Top - current.Top) < Tolerance 
							&& Math.Abs(prev.Bottom - current.Bottom) < Tolerance 
							&& Math.Abs(prev.Right - current.Left) < 3 * Tolerance 
							&& prev.Text.Length > 0 && current.Text.Length > 0 
							&& prev.StyleEqual(current))
						{
							string text = prev.Text + current.Text;
							prev.Width = current.Right - prev.Left;
							if (prev.Align == XlsFieldAlignEnum.LeftMiddle 
								|| prev.Align == XlsFieldAlignEnum.CenterMiddle 
								|| prev.Align == XlsFieldAlignEnum.RightMiddle)
								prev.Align = XlsFieldAlignEnum.JustMiddle;
							prev.Value = text;
							current.SetEmpty();
						}
						else
						{
							// Evens out stacked lines of a paragraph. When prev sits just under
							// prevPrev at the same left edge, the current field starts a later
							// line, and the next field also starts there (or prev is the last
							// field), prev takes prevPrev's width if it is under 1.2 times that
							// width. Example: prevPrev width 200 with prev 150 gives 200, but prev
							// 250 stays, since 250 is not under 240.
							if (prev != null && prevPrev != null 
								&& current.Top >= prev.Bottom
								&& Math.Abs(prev.Top - prevPrev.Bottom) < Tolerance 
								&& Math.Abs(prevPrev.Left - prev.Left) < Tolerance 
								&& (i+1 == _fields.Count || Math.Abs(prev.Left - _fields[i+1].Left) < Tolerance) 
								&& prev.Width < 1.2f * prevPrev.Width)
								prev.Width = prevPrev.Width;
	
							prevPrev = prev;
							prev = current;
						}
					}
				}
			}
			// The index advances only when nothing is removed, because removing a field shifts the
			// next one into position i.
			for (int i = 0; i < _fields.Count;)
			{
				if (_fields[i].IsEmpty)
				{
					_fields.Remove(i);
					continue;
				}
				i++;
			}
		}

		/// <summary>
		/// Get the default XLStyle.
		/// </summary>
		/// <returns></returns>
		private XLStyle GetStyle(int row, int col)
		{
			XLStyle style = _sheet[row, col].Style;
			if (style != null)
				style = style.Clone();
			else
				style = new XLStyle(_book);
			_sheet[row, col].Style = style;

			return style;
		}

		/// <summary>
		/// Translate LineWidth into Thin, Medium or Thick
		/// </summary>
		/// <param name="width"></param>
		/// <returns></returns>
		private XLLineStyleEnum GetLineStyle(float width)
		{
			// Widths above 2 are Thick, widths above 1 up to 2 are Medium, and the rest are Thin:
			// 2.5 gives Thick, 2 gives Medium and 1 gives Thin.
			if (width > 2)
				return XLLineStyleEnum.Thick;
			if (width > 1)
				return XLLineStyleEnum.Medium;
			
			return XLLineStyleEnum.Thin;
		}

		/// <summary>
		/// Combine XlsField style with an initial XLStyle.
		/// </summary>.
		/// <returns></returns>
		private XLStyle GetStyle(XlsField field, XLStyle style)
		{
			if (_styles.Contains(field))
				return (XLStyle)_styles[field];

			bool bInitial = (style != null);
			if (style != null)
				style = style.Clone();
			else
				style = new XLStyle(_book);

			// When an initial cell style is given and the field has no text, that cell's font is
			// kept.
			if (!bInitial || field.Text.Length > 0)
			{
				// Size is truncated after scaling and never drops below 1: 10.5 with scale -1
				// gives 9.
				int size = (int)(field.Font.Size + _fontScale);
				style.Font = new Font(field.Font.FontFamily, Math.Max(size, 1), 
					field.Font.Style, field.Font.Unit, field.Font.GdiCharSet, field.Font.GdiVerticalFont);
			}
			if (!Utils.IsColorTransparent(field.ForeColor) || field.Text.Length > 0)
				style.ForeColor = field.ForeColor;
			if (field.BackStyle == XlsBackStyleEnum.Opaque && 
				!Utils.IsColorTransparent(field.BackColor))
				style.BackColor = field.BackColor;

			// Alignment found by GetNearestRow and GetNearestColumn takes precedence. The field's
			// own Align enum is mapped only when neither direction was detected. If one direction
			// was detected, only that direction is applied.
			if (field.AlignHorz == XLAlignHorzEnum.Undefined && field.AlignVert == XLAlignVertEnum.Undefined)
				switch (field.Align)
				{
					case XlsFieldAlignEnum.LeftTop:
						style.AlignHorz = XLAlignHorzEnum.Left;
						style.AlignVert = XLAlignVertEnum.Top;
						break;
					case XlsFieldAlignEnum.LeftMiddle:
						style.AlignHorz = XLAlignHorzEnum.Left;
						style.AlignVert = XLAlignVertEnum.Center;
						break;
					case XlsFieldAlignEnum.LeftBottom:
						style.AlignHorz = XLAlignHorzEnum.Left;
						style.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case XlsFieldAlignEnum.RightTop:
						style.AlignHorz = XLAlignHorzEnum.Right;
						style.AlignVert = XLAlignVertEnum.Top;
						break;
					case XlsFieldAlignEnum.RightMiddle:
						style.AlignHorz = XLAlignHorzEnum.Right;
						style.AlignVert = XLAlignVertEnum.Center;
						break;
					case XlsFieldAlignEnum.RightBottom:
						style.AlignHorz = XLAlignHorzEnum.Right;
						style.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case XlsFieldAlignEnum.CenterTop:
						style.AlignHorz = XLAlignHorzEnum.Center;
						style.AlignVert = XLAlignVertEnum.Top;
						break;
					case XlsFieldAlignEnum.CenterMiddle:
						style.AlignHorz = XLAlignHorzEnum.Center;
						style.AlignVert = XLAlignVertEnum.Center;
						break;
					case XlsFieldAlignEnum.CenterBottom:
						style.AlignHorz = XLAlignHorzEnum.Center;
						style.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case XlsFieldAlignEnum.JustTop:
						style.AlignHorz = AlignHorzJustify;
						style.AlignVert = XLAlignVertEnum.Top;
						break;
					case XlsFieldAlignEnum.JustMiddle:
						style.AlignHorz = AlignHorzJustify;
						style.AlignVert = XLAlignVertEnum.Center;
						break;
					case XlsFieldAlignEnum.JustBottom:
						style.AlignHorz = AlignHorzJustify;
						style.AlignVert = XLAlignVertEnum.Bottom;
						break;
					case XlsFieldAlignEnum.General:
						style.AlignHorz = XLAlignHorzEnum.General;
						style.AlignVert = XLAlignVertEnum.Top;
						break;
				}
			else
			{
				if (field.AlignHorz != XLAlignHorzEnum.Undefined)
					style.AlignHorz = field.AlignHorz;
				if (field.AlignVert != XLAlignVertEnum.Undefined)
					style.AlignVert = field.AlignVert;
			}
			style.WordWrap = field.WordWrap;

			if (field.Value == null || field.Angle == 0)
				style.Rotation = 0;
			else
			{
				int angle = (int)Math.Round(field.Angle);
				// Table mode snaps the angle to 90 when it is within 45 of 90, to 180 when it is
				// within 45 of 270, and to 0 otherwise. Text mode maps 270–359 to 450−angle (300
				// gives 150), maps −90 to −1 to 90−angle (−30 gives 120), keeps 1–90, and sets
				// everything else to 0.
				if (IsTable)
				{
					if (Math.Abs(angle - 90) < 45)
						angle = 90;
					else if (Math.Abs(angle - 270) < 45)
						angle = 180;
					else angle = 0;
				}
				else
				{
					if (angle >= 270 && angle < 360)
						angle = 450 - angle;
					else if (angle < 0 && angle >= -90)
						angle = 90 - angle;
					else if (angle <= 0 || angle > 90)
						angle = 0;
				}
				style.Rotation = angle;
			}

			// A null or empty result leaves the style's format as it is.
			string c1Format = TranslateFormat(field);
			if (c1Format != null && c1Format.Length > 0)
				style.Format = c1Format;
			_styles.Add(field, style);

			return style;
		}

		/// <summary>
		/// Determine whether text Data is number.
		/// </summary>
		/// <param name="field">Output data for specified field.</param>
		/// <param name="value">Return value if a number.</param>
		/// <returns></returns>
		private bool GetNumberValue(XlsField field, out double value)
		{
			value = 0;

			string separator = NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
			string invariant = XlsExporter.ToText(field.Text, typeof(double));
			if (invariant.Length == 0)
				return false;
			try
			{
				// Example: "42" gets format "0" and the value 42. "3.14" gets "0.00", with its dot
				// replaced by the current culture's separator before parsing.
				if (RegexNumber.Match(invariant).Success && !invariant.Equals(separator))
				{
					bool hasDecimal = invariant.IndexOf(separator) > -1;
					bool hasPercent = (invariant.TrimEnd())[invariant.Length - 1] == '%';
					if (!hasDecimal)
					{
						if (hasPercent)
							field.Format = "0%";
						else field.Format = "0";
					}
					else
					{
						invariant = invariant.Replace(separator, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
						if (hasPercent)
							field.Format = "0.00%";
						else field.Format = "0.00";
					}
					value = Convert.ToDouble(invariant);
					return true;
				}
				
				// Replaces the current culture's currency symbol with the invariant one, so the
				// regex and the stripping below see one form. Then "$1.50" is stripped to "1.50"
				// and formatted as currency.
				string symbol = NumberFormatInfo.InvariantInfo.CurrencySymbol;
				invariant = invariant.Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, symbol);
				if (RegexCurrency.Match(invariant).Success && !invariant.Equals(separator) && !invariant.Equals(symbol + separator))
				{
					invariant = invariant.Replace(symbol, "").Replace("$", "");
					invariant = invariant.Replace(separator, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
					field.Format = "currency";
					value = Convert.ToDouble(invariant.Trim());
					return true;
				}
			}
			catch (FormatException)
			{
				field.Format = null;
			}
			return false;
		}

		/// <summary>
		/// Get date-time format.
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		private bool GetDateTimeFormat(XlsField field)
		{
			string invariant = XlsExporter.ToText(field.Text, typeof(DateTime));
			try
			{
				if (RegexDate.Match(invariant).Success)
				{
					field.Format = "date";
					return true;
				}
				if (RegexDateTime.Match(invariant).Success)
				{
					field.Format = "M/D/YY H:mm";
					return true;
				}
			}
			catch (FormatException)
			{
				field.Format = null;
			}
			return false;
		}

		/// <summary>
		/// use C1Excel conemplated allowed DateTime format parameters
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		private string TranslateFormat(XlsField field)
		{
			string format = field.Format;
			if (format.Length == 0 && DetectDataType && field.Text.Length > 0)
			{
				if (GetDateTimeFormat(field))
					format = field.Format;
				else
				{
					double v;
					if (GetNumberValue(field, out v))
					{
						format = field.Format;
						field.Value = v;
					}
				}
			}

			if (format != null && format.Length > 0)
			{
				// Keywords are checked in order. "long date" must come before "date" because it
				// contains "date". Text containing "#", "0" or "mm" is taken to be an Excel format
				// already and is returned unchanged, and anything else gives null.
				string text = format.ToLower();
				if (text.IndexOf("currency") > -1)
					return XlsExporter.GetCurrencyFormat(NumberFormatInfo.CurrentInfo);
				if (text.IndexOf("percent") > -1)
					return "0.00"  + NumberFormatInfo.CurrentInfo.PercentSymbol;
				if (text.IndexOf("long date") > -1)
					return XLStyle.FormatDotNetToXL(DateTimeFormatInfo.CurrentInfo.LongDatePattern, typeof(DateTime));
				if (text.IndexOf("date") > -1)
					return XLStyle.FormatDotNetToXL(DateTimeFormatInfo.CurrentInfo.ShortDatePattern, typeof(DateTime));
				if (text.IndexOf("#") > -1)
					return format;
				if (text.IndexOf("0") > -1)
					return format;
				if (text.IndexOf("mm") > -1)
					return format;
			}
			
			return null;
		}

		/// <summary>
		/// Keeps the list sorted with no two entries within Tolerance of each other, and ignores
		/// negative positions. With Tolerance 4 and [0, 50], adding 52 does nothing and adding 60
		/// gives [0, 50, 60]. Sorting after each add keeps the first and last entries at the
		/// minimum and maximum.
		/// </summary>
		private void Add(ArrayList al, double position)
		{
			// skip negative positions
			if (position < 0)
				return;

			foreach (double elem in al)
				if (Math.Abs(elem - position) < Tolerance)
					return;

			al.Add(position);
			al.Sort();
		}

		/// <summary>
		/// Calculate grid and new brushes.
		/// </summary>
		private void Calculate()
		{
			ArrayList hor = new ArrayList();
			// Both boundary lists start at 0, so the first row and column begin at the margin
			// corner.
			hor.Add(0.0);

			ArrayList ver = new ArrayList();
			ver.Add(0.0);

			bool table = IsTable;

			foreach (XlsLine line in _lines)
			{
				if (line.IsHorizontal)
				{
					double position = line.BeginPoint.Y - MarginTop;
                    Add(hor, position);
				}
				else if (line.IsVertical)
				{
					double position = line.BeginPoint.X - MarginLeft;
					Add(ver, position);
				}
			}
			foreach (XlsField field in _fields)
			{
				double top = field.Top - MarginTop;
				double left = field.Left - MarginLeft;
				
				// In table mode, a field with a value lying strictly inside the span of the
				// existing boundaries adds no boundaries of its own. Text inside a ruled table
				// therefore does not split its cells. Backgrounds and fields outside the span
				// still add all four edges.
				if (table 
					&& field.Value != null 
					&& top > (double)hor[0] 
					&& top < (double)hor[hor.Count - 1] 
					&& left > (double)ver[0] 
					&& left < (double)ver[ver.Count - 1])
					continue;

				Add(hor, top);
				Add(hor, top + field.Height);
				Add(ver, left);
				Add(ver, left + field.Width);
			}
			// Adjacent boundaries define each row height and column width in twips, at most 65535
			// rows and 255 columns. Boundaries at 0 and 14.5 points give a 290-twip row.
			for (int i = 0; i < Math.Min(hor.Count - 1, 65535); i++)
			{
				double height = (double)hor[i + 1] - (double)hor[i];
				_sheet.Rows[i].Height = (int)Math.Round(height * PointToTwips);
			}
			for (int i = 0; i < Math.Min(ver.Count - 1, 255); i++)
			{
				double width = (double)ver[i + 1] - (double)ver[i];
				_sheet.Columns[i].Width = (int)Math.Round(width * PointToTwips);
			}

			// fill with values and calculate the merged cells
			foreach (XlsField field in _fields)
			{
				// Field geometry in twips relative to the margin corner. rcField is grown by one
				// twip on each side so that line ends lying on the field's edge count as inside.
				int field_left = (int)Math.Round(field.Left * 20);
				int field_top = (int)Math.Round(field.Top * 20);
				int field_width = (int)Math.Round(field.Width * 20);
				int field_height = (int)Math.Round(field.Height * 20);
				field_left = field_left - MarginLeft * PointToTwips;
				field_top = field_top - MarginTop * PointToTwips;
				int toler = PointToTwips * Tolerance;
				Rectangle rcField = new Rectangle(
					field_left - 1, field_top - 1,
					field_width + 2, field_height + 2);

				XLAlignVertEnum eAlignVert;
				// The detected row, column and alignment are stored on the field for GetStyle and
				// Fill.
				int r = GetNearestRow(field, field_top, out eAlignVert);
				XLAlignHorzEnum eAlignHorz;
				int c = GetNearestColumn(field, field_left, out eAlignHorz);
				field.AlignHorz = eAlignHorz;
				field.AlignVert = eAlignVert;
				field.Column = c;
				field.Row = r;

				int rows = 0;
				int cols = 0;
				int remainer_height = field_height;
				// A background with no value paints the same style object into every cell it
				// covers.
				XLStyle styleBlank = (field.Value == null) ? GetStyle(field, null) : null;
				// Counts the rows and columns the field covers. Columns are measured on the first
				// row only and reused for the rows after it. A column is counted while at least
				// toler/3 of the width remains, and counting stops once less than 2×toler remains.
				// Example with toler 80: a 3000-twip field over 1500-twip columns takes two
				// columns, because 0 remains after the second.
				for (int i = r; i < _sheet.Rows.Count; i++)
				{
					if (remainer_height < (toler / 3))
						break;
					rows++;
					if (cols > 0)
					{
						if (styleBlank != null)
							for (int j = 0; j < cols; j++)
								_sheet[i, c + j].Style = styleBlank;
					}
					else
					{
						int remainer_width = field_width;
						for (int j = c; j < _sheet.Columns.Count; j++)
						{
							if (remainer_width < (toler / 3))
								break;
							cols++;
							if (styleBlank != null)
								_sheet[i, j].Style = styleBlank;
							remainer_width -= _sheet.Columns[j].Width;
							if (remainer_width < 2 * toler)
								break;
						}
					}
					remainer_height -= _sheet.Rows[i].Height;
					if (remainer_height <= toler)
						break;
				}

				// Only spans of more than one cell are merged. In text mode, fields without text
				// are never merged.
				if (rows > 1 || cols > 1)
				{
					bool empty = (field.Text.Length == 0);
					if (table || !empty)	// in Table Mode
					{
						// searching for lines that cross the cell...
						foreach (XlsLine line in _lines)
						{
							if (rows <= 1 && cols <= 1)
								break;
							int left = (int)Math.Round((line.BeginPoint.X - MarginLeft) * 20);
							int top = (int)Math.Round((line.BeginPoint.Y - MarginTop) * 20);
							int right = (int)Math.Round((line.EndPoint.X - MarginLeft) * 20);
							int bottom = (int)Math.Round((line.EndPoint.Y - MarginTop) * 20);

							if (line.IsHorizontal)
							{
								if (field_left > Math.Min(left, right) - toler && field_left + field_width < Math.Max(left, right) + toler)
								{
									if (rows > 1 && top > field_top + toler && top < field_top + field_height - toler)
										rows = 1;
								}
								else if (rows > 1 && rcField.Contains(left, top) && rcField.Contains(right, top))
									rows = 1;
							}
							else if (line.IsVertical)
							{
								if (field_top > Math.Min(top, bottom) - toler && field_top + field_height < Math.Max(top, bottom) + toler)
								{
									if (cols > 1 && left > field_left + toler && left < field_left + field_width - toler)
										cols = 1;
								}
								else if (cols > 1 && rcField.Contains(left, top) && rcField.Contains(left, bottom))
									cols = 1;
							}
						}

						// An existing merge that overlaps the new one is first shrunk in place by
						// one row or column along its longer side, or both if square. It is
						// removed if it then becomes a single cell or still overlaps. The loop
						// stops after a removal, so at most one range is removed per field.
						if (rows > 1 || cols > 1)
						{
							foreach (C1.Excel.XLCellRange range in _sheet.MergedCells)
							{
								C1.Excel.XLCellRange cand = new C1.Excel.XLCellRange(r, r + rows - 1, c, c + cols - 1);
								if (range.Intersects(cand))
								{
									if (range.RowCount > range.ColumnCount)
										range.RowTo--;
									else if (range.ColumnCount > range.RowCount)
										range.ColumnTo--;
									else 
									{
										range.RowTo--;
										range.ColumnTo--;
									}
									if ((range.RowCount <= 1 && range.ColumnCount <= 1) || range.Intersects(cand))
									{
										_sheet.MergedCells.Remove(range);
										break;
									}
								}
							}
							_sheet.MergedCells.Add(r, c, rows, cols);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fill cells with values.
		/// </summary>
		private void Fill()
		{
			XlsField prev = null;

			foreach (XlsField field in _fields)
			{
				if (field.Value != null)
				{
					int r = field.Row;
					int c = field.Column;
					XLAlignHorzEnum aligh = field.AlignHorz;
					XLAlignVertEnum alignv = field.AlignVert;
					// Column width in twips. It grows to the whole merged width when the field is
					// the merge's top-left cell, and Fill's post adjustments compare measured text
					// against it.
					float cellwidth = _sheet.Columns[c].Width;

					bool merged = true;
					// if mast merged cell then arrange:
					for (int i = 0; i < _sheet.MergedCells.Count; i++)
					{
						C1.Excel.XLCellRange range = _sheet.MergedCells[i];
						if (r == range.RowFrom && c == range.ColumnFrom)
						{
							for (int j = c + 1; j <= range.ColumnTo; j++)
								cellwidth += _sheet.Columns[j].Width;
							break;
						}
						else if (range.Contains(null, r, c))
						{
							merged = false;
							if (c != range.ColumnFrom)
							{
								if (c == (range.ColumnFrom + range.ColumnTo + 1) / 2)
									aligh = XLAlignHorzEnum.Center;
								else if (c > (range.ColumnFrom + range.ColumnTo + 1) / 2)
									aligh = XLAlignHorzEnum.Right;
							}
							if (r != range.RowFrom)
							{
								if (r == (range.RowFrom + range.RowTo + 1) / 2)
									alignv = XLAlignVertEnum.Center;
								else if (r > (range.RowFrom + range.RowTo + 1) / 2)
									alignv = XLAlignVertEnum.Bottom;
							}
							r = range.RowFrom;
							c = range.ColumnFrom;
							cellwidth = 0;
							for (int j = c; j <= range.ColumnTo; j++)
								cellwidth += _sheet.Columns[j].Width;
							break;
						}
					}
					// An existing value means a field has already been written to this cell, so
					// this field is appended rather than written fresh.
					object value = _sheet[r, c].Value;
					XLStyle cstyle = GetStyle(field, _sheet[r, c].Style);

					// An undefined horizontal alignment is inherited from the cell above when that
					// cell's alignment is defined and is not the enum's default value.
					if (r > 0 && aligh == XLAlignHorzEnum.Undefined)
					{
						XLStyle prev_style = _sheet[r - 1, c].Style;
						if (prev_style != null && 
							prev_style.AlignHorz != XLAlignHorzEnum.Undefined && 
							prev_style.AlignHorz != default(XLAlignHorzEnum))
							aligh = prev_style.AlignHorz;
					}

					if (value == null)	// empty cell
					{
						if (!merged && cstyle != null)
						{
							if (aligh != XLAlignHorzEnum.Undefined)
								cstyle.AlignHorz = aligh;
							if (alignv != XLAlignVertEnum.Undefined)
								cstyle.AlignVert = alignv;
						}
						// An image becomes a picture shape whose offset from the cell is the
						// field's twip position minus this column's width and row's height,
						// clamped at 0. Clip margins are converted to twips. prev is cleared so
						// that following text does not join the picture.
						if (field.Value is Image)
						{
							int left = (int)Math.Max(0, (Math.Round((field.Left - MarginLeft) * 20) 
								- _sheet.GetColumnWidth(c)));
							int top = (int)Math.Max(0, (Math.Round((field.Top - MarginTop) * 20) 
								- _sheet.GetRowHeight(r)));
							int width = (int)Math.Round(field.Width * 20);
							int height = (int)Math.Round(field.Height * 20);
							value = new XLPictureShape(field.Value as Image, left, top, width, height)
						    {
						        Hyperlink = field.Hyperlink, 
						        LeftClip = (int) Math.Round(field.MarginLeft*20), 
						        TopClip = (int) Math.Round(field.MarginTop*20),
						        RightClip = (int) Math.Round(field.MarginRight*20),
						        BottomClip = (int) Math.Round(field.MarginBottom*20)
						    };
                            prev = null;
						}
						else
						{
							value = field.Value;
							prev = field;
						}
					}
					else
					{
						// Appending to an occupied cell: the field's format is dropped and
						// alignment is taken from the cell above.
						aligh = XLAlignHorzEnum.Undefined;
						alignv = XLAlignVertEnum.Undefined;

						if (field.Format.Length > 0)
							field.Format = "";

						XLStyle prev_style = null;
						if (r > 0)
							prev_style = _sheet[r - 1, c].Style;
						if (prev_style != null)
						{
							aligh = prev_style.AlignHorz;
							alignv = prev_style.AlignVert;
						}

						string result = value as string;
						// When the occupied cell holds a picture shape, the shape is sized from
						// its own start and end points, anchored here and added to the sheet's
						// shapes. This field's value then takes its place in the cell.
						if (result == null && value is XLPictureShape)
						{
							XLPictureShape pic = value as XLPictureShape;
							pic.Rectangle = new Rectangle(0, 0, Math.Abs(pic.EndPoint.X - pic.StartPoint.X), 
								Math.Abs(pic.EndPoint.Y - pic.StartPoint.Y));
							pic._col = c;
							pic._row = r;
							pic.Hyperlink = field.Hyperlink;
							value = field.Value;
							prev = field;
							_sheet.Shapes.Add(pic);
						}
						// A formatted non-text value is turned back into the text of the field
						// that supplied the format, and that field's format is cleared. The joined
						// result then stays plain text.
						if (result == null && cstyle.Format.Length > 0)
						{
							result = value.ToString();
							XlsField owner = _fields.GetFieldWithFormat(r, c);
							if (owner != null)
							{
								owner.Format = null;
								result = owner.Text;
							}
						}
						// Joined text goes on the same line when the field top is within Tolerance
						// of prev's top and the text is not rotated, and on a new line otherwise.
						// Wrapping is switched on and the format cleared so the combined string is
						// not formatted as a number.
						if (result != null && field.Text.Length > 0)
						{
							if (prev != null && cstyle.Rotation == 0 && Math.Abs(field.Top - prev.Top) < Tolerance)
								value = result + field.Text;
							else
								value = result + '\n' + field.Text;
							cstyle.WordWrap = true;
							cstyle.Format = "";
							prev = field;
						}
					}
					// For fields written to their own cell, the computed style is assigned. For
					// fields redirected to a merge origin, the origin's style is adjusted only
					// where it is still unset. Alignment and font change only while the origin is
					// empty, and colours change only where the origin's are transparent.
					if (merged)
					{
						if (aligh != XLAlignHorzEnum.Undefined)
							cstyle.AlignHorz = aligh;
						if (alignv != XLAlignVertEnum.Undefined)
							cstyle.AlignVert = alignv;
						_sheet[r, c].Style = cstyle;
					}
					else if (value is string && _sheet[r, c].Style != null)
					{
						XLStyle styleCur = _sheet[r, c].Style;
						if (_sheet[r, c].Value == null)
						{
							if (aligh != XLAlignHorzEnum.Undefined)
								styleCur.AlignHorz = aligh;
							if (alignv != XLAlignVertEnum.Undefined)
								styleCur.AlignVert = alignv;
							if (field.Font != null)
								styleCur.Font = new Font(field.Font.FontFamily,
									(int)(field.Font.Size + _fontScale), field.Font.Style);
						}
						if (Utils.IsColorTransparent(styleCur.ForeColor) 
							&& !Utils.IsColorTransparent(field.ForeColor))
							styleCur.ForeColor = field.ForeColor;
						if (Utils.IsColorTransparent(styleCur.BackColor) 
							&& !Utils.IsColorTransparent(field.BackColor))
							styleCur.BackColor = field.BackColor;
					}

					_sheet[r, c].Value = value;

					// custom post adjustments
					if (_sheet[r, c].Style != null)
					{
						if (_sheet[r, c].Style.AlignHorz == XLAlignHorzEnum.Left)
						{
							if (!IsTable && value is string)
							{
								SizeF size = MeasureString(value as string, _font);
								if (size.Width * PointToTwips / cellwidth <= PageFactor)
									_sheet[r, c].Style.WordWrap = false;
							}
						}
						else if (_sheet[r, c].Style.AlignHorz == AlignHorzJustify)
						{
							_sheet[r, c].Style.AlignHorz = XLAlignHorzEnum.General;
							if (!IsTable && value is string)
							{
								SizeF size = MeasureString(value as string, _font);
								float ratio = size.Width * PointToTwips / cellwidth;
								if (ratio > PageFactor && ratio <= 1.0)
								{
									_sheet[r, c].Style.AlignHorz = AlignHorzJustify;
									_sheet[r, c].Style.WordWrap = false;
								}
								else if (ratio <= PageFactor)
								{
									_sheet[r, c].Style.AlignHorz = XLAlignHorzEnum.Left;
									_sheet[r, c].Style.WordWrap = false;
								}
							}
						}
					}

					// DateTime values without a format get the current culture's short date
					// pattern.
					if (value is DateTime)
						if (cstyle.Format == null || cstyle.Format.Length == 0)
							cstyle.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

					// Only the first cell for a bookmark name is kept, and Save uses it to resolve
					// links.
					if (field.Bookmark != null && field.Bookmark.Length > 0)
					{
						if (!_bookmarks.Contains(field.Bookmark))
							_bookmarks.Add(field.Bookmark, new object[] {_sheet.Name, r, c});
					}

					// Hyperlinks are queued rather than set here because bookmark targets on later
					// sheets are only known after every page has been filled.
					if (field.Hyperlink != null && field.Hyperlink.Length > 0)
					{
						object[] href = new object [] {field.Hyperlink, 
														   _sheet.Name,
														   r, c};
						_hyperlinks.Add(href);
					}
				}
			}
		}

		/// <summary>
		/// Set borders for the lines.
		/// </summary>
		private void SetBorders()
		{
			int toler = PointToTwips * Tolerance;
			foreach (XlsLine line in _lines)
			{
				bool processed = false;
				int left = (int)Math.Round((line.BeginPoint.X - MarginLeft) * PointToTwips);
				int top = (int)Math.Round((line.BeginPoint.Y - MarginTop) * PointToTwips);
				int right = (int)Math.Round((line.EndPoint.X - MarginLeft) * PointToTwips);
				int bottom = (int)Math.Round((line.EndPoint.Y - MarginTop) * PointToTwips);
				
				int y = 0;
				for (int i = 0; i < _sheet.Rows.Count; i++)
				{
					int x = 0;
					int height = _sheet.Rows[i].Height;
					for (int j = 0; j < _sheet.Columns.Count; j++)
					{
						int width = _sheet.Columns[j].Width;
						if (line.IsHorizontal)
						{
							if (x > Math.Min(left, right) - toler && x + width < Math.Max(left, right) + toler)
							{
								float d1 = y - top;
								if (Math.Abs(d1) < toler || d1 > 0) 
								{
									XLStyle style = GetStyle(i, j);
									style.BorderTop = GetLineStyle(line.Width);
									style.BorderColorTop = line.Color;
									processed = true;
								}
								else if (Math.Abs(y + height - top) < toler / 2)
								{
									XLStyle style = GetStyle(i, j);
									style.BorderBottom = GetLineStyle(line.Width);
									style.BorderColorBottom = line.Color;
									processed = true;
								}
								else
									break;
							}
						}
						else if (line.IsVertical)
						{
							// A vertical line marks the first cell in each row that its y extent
							// covers. That cell gets a left border when its left edge is at or
							// past the line, within toler, or a right border when its right edge
							// is within toler/2. This continues row by row until y passes the
							// line's end by more than 2×toler.
							if (y > Math.Min(top, bottom) - toler && y + height < Math.Max(top, bottom) + toler)
							{
								float d1 = x - left;
								if (Math.Abs(d1) < toler || d1 > 0) 
								{
									XLStyle style = GetStyle(i, j);
									style.BorderLeft = GetLineStyle(line.Width);
									style.BorderColorLeft = line.Color;
									break;
								}
								else if (Math.Abs(x + width - left) < toler / 2)
								{
									XLStyle style = GetStyle(i, j);
									style.BorderRight = GetLineStyle(line.Width);
									style.BorderColorRight = line.Color;
									break;
								}
							}
							else break;
						}
						x += width;
						if (x > Math.Max(left, right) + 2 * toler)
							break;
					}
					y += height;
					if (processed || y > Math.Max(top, bottom) + 2 * toler)
						break;
				}
			}
		}

		/// <summary>
		/// Return row with specified top.
		/// </summary>
		/// <param name="f"></param>
		/// <param name="y"></param>
		/// <param name="va"></param>
		private int GetNearestRow(XlsField f, int y, out XLAlignVertEnum va)
		{
			double res;
			int id = 0;
			int nearest = 0;
			double min = Double.MaxValue;
			va = XLAlignVertEnum.Undefined;
			int height = (int)Math.Round(f.Height * PointToTwips);
			int toler = PointToTwips * Tolerance;

			bool bFromTop = true;
			switch (f.Align)
			{
				case XlsFieldAlignEnum.LeftBottom:
				case XlsFieldAlignEnum.CenterBottom:
				case XlsFieldAlignEnum.RightBottom:
				case XlsFieldAlignEnum.JustBottom:
					bFromTop = false;
					break;
			}

			if (!bFromTop)
				y += height;

			for (int i = 0; i < _sheet.Rows.Count; i++)
			{
				int rheight = _sheet.Rows[i].Height;
				if (id <= y + toler && id + rheight >= y + height - toler)
				{
					// The expression is the gap above minus the gap below. Equal gaps within toler
					// give Center, and a larger gap above gives Bottom. Example with toler 80: a
					// 600-twip row at 0 and a field at 200 that is 200 high leave 200 above and
					// 200 below, so the result is Center.
					if (y - id > toler)
					{
						if (Math.Abs(y - id - id - rheight + y + height) < toler)
							va = XLAlignVertEnum.Center;
                        else if (y - id > id + rheight - y - height)
                            va = XLAlignVertEnum.Bottom;
                    }
					return i;
				}

				if (bFromTop)
					res = Math.Abs(id - y);
				else 
					res = Math.Abs(id + rheight - y);

				if (res < min)
				{
					min = res; 
					nearest = i;
				}
				else 
					if (id - toler > y + height)
					break;

				id += rheight;
			}
			return nearest;
		}

		/// <summary>
		/// Return column with specified left.
		/// </summary>
		/// <param name="f"></param>
		/// <param name="x"></param>
		/// <param name="ha"></param>
		private int GetNearestColumn(XlsField f, int x, out XLAlignHorzEnum ha)
		{
			double res;
			int id = 0;
			int nearest = 0;
			double min = Double.MaxValue;
			ha = XLAlignHorzEnum.Undefined;
			int width = (int)Math.Round(f.Width * PointToTwips);
			int toler = PointToTwips * Tolerance;

			bool bFromLeft = true;
			switch (f.Align)
			{
				case XlsFieldAlignEnum.RightTop:
				case XlsFieldAlignEnum.RightBottom:
				case XlsFieldAlignEnum.RightMiddle:
					bFromLeft = false;
					break;
			}

			if (!bFromLeft)
				x += width;

			for (int i = 0; i < _sheet.Columns.Count; i++)
			{
				int cwidth = _sheet.Columns[i].Width;
				if (id <= x + toler && id + cwidth >= x + width - toler)
				{
					float d1 = (x - id);
					float d2 = (id + cwidth - x - width);
					// Center needs the gaps within toler/2 of each other and each larger than
					// toler/2. Right needs d2 under toler, d1 over toler and d1 more than 3 times
					// d2, with Left the mirror case. Example with toler 80: a 0–2000 column and a
					// field at 1500–1950 give d1 1500 and d2 50, so the result is Right.
					if (d2 > 0 && d1 > 0)
						if (Math.Abs(d1 - d2) < toler / 2 && d2 > toler / 2 && d1 > toler / 2)
							ha = XLAlignHorzEnum.Center;
						else if (d2 < toler && d1 / d2 > 3 && d1 > toler)
							ha = XLAlignHorzEnum.Right;
						else if (d1 < toler && d2 / d1 > 3 && d2 > toler)
							ha = XLAlignHorzEnum.Left;
					return i;
				}

				if (bFromLeft)
					res = Math.Abs(id - x);
				else 
					res = Math.Abs(id + cwidth - x);

				if (res < min)
				{
					min = res; 
					nearest = i;
				}
				else 
					if (id - toler > x + width)
						break;

				id += cwidth;
			}
			return nearest;
		}

		#region internal methods
		/// <summary>
		/// Converts pixels to points at 72 per inch, treating a zero resolution as 96 dpi. 960
		/// pixels at 96 dpi give 720 points.
		/// </summary>
		internal static SizeF GetImageSizeInPoints(Image img)
		{
			float xDpi = img.HorizontalResolution;
			float yDpi = img.VerticalResolution;
			if (xDpi == 0) xDpi = 96;
			if (yDpi == 0) yDpi = 96;
			float width = (float)Math.Round(img.Width * 72 / xDpi, 4);
			float height = (float)Math.Round(img.Height * 72 / yDpi, 4);
			return new SizeF(width, height);
		}

		internal void BeginPath(Pen pen, Brush brush)
		{
			SetPen(pen);
			SetBrush(brush);
		}

		internal void EndPath()
		{
		}
		/// <summary>
		/// Insert a page-break.
		/// </summary>
		internal void PageBreak()
		{
			// When each page gets its own sheet, the collected lines and fields are cleared.
			// Create must therefore have run for the finished page, or its content is lost. A new
			// sheet is appended and becomes the output target.
			if (OnePagePerSheet)
			{
				_lines.Clear();
				_fields.Clear();

				_sheet = new C1.Excel.XLSheet(_book);
				_book.Sheets.Add(_sheet);
			}
			else
				_downPosition += _pageSize.Height;
		}

		internal void FillStroke(bool close, bool fill, bool stroke)
		{
		}
		#endregion
		#region IXlsOutput methods

		public void DrawLine(Pen pen, System.Drawing.PointF pt1, System.Drawing.PointF pt2)
		{
			DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
		}

		/// <summary>
		/// Transparent or missing pens add nothing. Otherwise the segment is stored with the pen's
		/// width and colour.
		/// </summary>
		public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;
			
			SetPen(pen);
			_lines.Add(new PointF(x1, y1), new PointF(x2, y2), pen.Width, pen.Color);
		}

		public void DrawPolyline(Pen pen, PointF[] points)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

			SetPen(pen);
			// n points give n−1 segments. DrawPolygon below adds a closing segment back to the
			// first point.
			for (int i = 0; i < points.Length - 1; i++)
				_lines.Add(points[i], points[i + 1], pen.Width, pen.Color);
		}

		public void DrawPolygon(Pen pen, PointF[] points)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

			SetPen(pen);
			for (int i = 0; i < points.Length; i++)
			{
				PointF pt = (i == points.Length - 1) ? points[0] : points[i + 1];
				_lines.Add(points[i], pt, pen.Width, pen.Color);
			}
		}

		/// <summary>
		/// Only solid brushes are recorded. An axis-aligned four-point polygon also becomes a
		/// background field, and every polygon is outlined in the brush colour with the current
		/// pen's width.
		/// </summary>
		public void FillPolygon(Brush brush, PointF[] points)
		{
			SolidBrush sbr = brush as SolidBrush;
			if (sbr == null || Utils.IsColorTransparent(sbr.Color))
				return;

			SetBrush(brush);

			RectangleF rect;
			if (IsRectangle(points, out rect))
				_fields.Add(null, rect).BackColor = sbr.Color;

			Pen pen = new Pen(brush, _pen.Width);
			for (int i = 0; i < points.Length; i++)
			{
				PointF pt = (i == points.Length - 1) ? points[0] : points[i + 1];
				_lines.Add(points[i], pt, pen.Width, pen.Color);
			}
		}

		/// <summary>
		/// Compares the bounding boxes of the two diagonals, 0–2 and 1–3. For (0,0), (10,0),
		/// (10,5), (0,5) both give (0,0,10,5). A rotated quadrilateral gives different boxes, and a
		/// zero-area box is rejected by IsEmpty.
		/// </summary>
		private bool IsRectangle(PointF[] pts, out RectangleF rc)
		{
			rc = RectangleF.Empty;
			if (pts.Length != 4)
				return false;
			RectangleF rc1 = new RectangleF(Math.Min(pts[0].X, pts[2].X), Math.Min(pts[0].Y, pts[2].Y),
				Math.Abs(pts[0].X - pts[2].X),Math.Abs(pts[0].Y - pts[2].Y));
			RectangleF rc2 = new RectangleF(Math.Min(pts[1].X, pts[3].X), Math.Min(pts[1].Y, pts[3].Y),
				Math.Abs(pts[1].X - pts[3].X), Math.Abs(pts[1].Y - pts[3].Y));
			if (rc1.IsEmpty || rc1 != rc2)
				return false;
			rc = rc1;
			return true;
		}

		public void DrawBeziers(Pen pen, PointF[] points)
		{
			// Valid counts are 3n+1 with n at least 1, such as 4 or 7. Any other count throws
			// before the pen is examined.
			if (points.Length < 4 || points.Length % 3 != 1)
				throw new InvalidOperationException("DrawBeziers requires a vector with 3n+1 points (n>=1).");

			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

		    SetPen(pen);
		}

		public void FillBeziers(Brush brush, PointF[] points)
		{
			if (points.Length < 4 || points.Length % 3 != 1)
				throw new InvalidOperationException("DrawBeziers requires a vector with 3n+1 points (n>=1).");

			if (points[0].X == points[points.Length - 1].X && points[0].Y == points[points.Length - 1].Y)
			{
				SolidBrush sbr = brush as SolidBrush;
				if (sbr == null || Utils.IsColorTransparent(sbr.Color))
					return;

				SetBrush(brush);
			}
		}

		public void DrawRectangle(Pen pen, float x, float y, float width, float height)
		{
			DrawRectangle(pen, new RectangleF(x, y, width, height));
		}

		/// <summary>
		/// Stored as four separate edge lines, so Calculate and SetBorders treat each side on its
		/// own.
		/// </summary>
		public void DrawRectangle(Pen pen, RectangleF rc)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

		    SetPen(pen);

		    _lines.Add(new PointF(rc.Left, rc.Top), new PointF(rc.Right, rc.Top), pen.Width, pen.Color);
		    _lines.Add(new PointF(rc.Right, rc.Top), new PointF(rc.Right, rc.Bottom), pen.Width, pen.Color);
		    _lines.Add(new PointF(rc.Right, rc.Bottom), new PointF(rc.Left, rc.Bottom), pen.Width, pen.Color);
		    _lines.Add(new PointF(rc.Left, rc.Bottom), new PointF(rc.Left, rc.Top), pen.Width, pen.Color);
		}

		public void FillRectangle(Brush brush, float x, float y, float width, float height)
		{
			FillRectangle(brush, new RectangleF(x, y, width, height));
		}

		/// <summary>
		/// The fill becomes a value-less field with the brush colour. Arrange later turns it into a
		/// line if it is thinner than Tolerance.
		/// </summary>
		public void FillRectangle(Brush brush, RectangleF rc)
		{
			SolidBrush sbr = brush as SolidBrush;
			if (sbr == null || Utils.IsColorTransparent(sbr.Color))
				return;

			SetBrush(sbr);
			_fields.Add(null, rc).BackColor = sbr.Color;
		}

		public void DrawRectangle(Pen pen, RectangleF rc, SizeF corners)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

			SetPen(pen);
		}

		public void FillRectangle(Brush brush, RectangleF rc, SizeF corners)
		{
			SolidBrush sbr = brush as SolidBrush;
			if (sbr == null || Utils.IsColorTransparent(sbr.Color))
				return;
			
			SetBrush(brush);
		}

		public void DrawEllipse(Pen pen, float x, float y, float width, float height)
		{
			DrawEllipse(pen, new RectangleF(x, y, width, height));
		}

		public void DrawEllipse(Pen pen, RectangleF rc)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

			SetPen(pen);
		}

		public void FillEllipse(Brush brush, float x, float y, float width, float height)
		{
			FillEllipse(brush, new RectangleF(x, y, width, height));
		}

		public void FillEllipse(Brush brush, RectangleF rc)
		{
			SolidBrush sbr = brush as SolidBrush;
			if (sbr == null || Utils.IsColorTransparent(sbr.Color))
				return;

			SetBrush(brush);
		}

		public void DrawPie(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

			SetPen(pen);
		}

		public void FillPie(Brush brush, RectangleF rc, float startAngle, float sweepAngle)
		{
			SolidBrush sbr = brush as SolidBrush;
			if (sbr == null || Utils.IsColorTransparent(sbr.Color))
				return;

			SetBrush(brush);
		}

		public void DrawArc(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
		{
			if (pen == null || Utils.IsColorTransparent(pen.Color))
				return;

			SetPen(pen);
		}

		public void FillArc(Brush brush, RectangleF rc, float startAngle, float sweepAngle)
		{
			SolidBrush sbr = brush as SolidBrush;
			if (sbr == null || Utils.IsColorTransparent(sbr.Color))
				return;

			SetBrush(brush);
		}

		/// <summary>
		/// Returns one Point per output line, holding (start index, length). At each break
		/// character the text from the line start through that character is measured against
		/// rc.Width, and wordLast remembers the last break that still fit. On overflow the line
		/// ends at wordLast and scanning resumes after it. CR, LF and CRLF always end a line, with
		/// CRLF consumed as one break. Example: if "aa bb " fits but "aa bb cc" does not, the
		/// result is (0,6) and (6,2).
		/// </summary>
		private static Point[] BreakLines(string text, Font font, RectangleF rc, StringFormat sf)
		{
			ArrayList lines = new ArrayList();

			int wordLast = -1;
			int lineBegin = 0;
			int length = text.Length;
			bool breakLine = false;
			bool multiline = (sf.FormatFlags & StringFormatFlags.NoWrap) == 0;
			for (int charId = 0; charId < length; charId++)
			{
				char ch = text[charId];
				int word = _breakChars.IndexOf(ch);
				if (word >= 0)
				{
					if (multiline)
						breakLine = MeasureText(text.Substring(lineBegin, charId - lineBegin + 1), font).Width > rc.Width;

					if (!breakLine)
						wordLast = charId;

					if (ch == '\r' || ch == '\n')
					{
						if (breakLine && wordLast > -1)
						{
							lines.Add(new Point(lineBegin, wordLast - lineBegin + 1));
							lineBegin = wordLast + 1;
						}
						lines.Add(new Point(lineBegin, charId - lineBegin));
						if (ch == '\r' && charId + 1 < length && text[charId + 1] == '\n')
							charId++;
						lineBegin = charId + 1;

						breakLine = false; wordLast = -1;
					}
					else if (breakLine)
					{
						if (wordLast < 0)
							wordLast = charId;
						lines.Add(new Point(lineBegin, wordLast - lineBegin + 1));

						charId = lineBegin = wordLast + 1;

						breakLine = false; wordLast = -1;
					}
				}
			}
			if (lineBegin < length)
			{
				if (multiline && !breakLine)
					breakLine = MeasureText(text.Substring(lineBegin, length - lineBegin), font).Width > rc.Width;

				if (breakLine && wordLast > -1)
				{
					lines.Add(new Point(lineBegin, wordLast - lineBegin + 1));
					lineBegin = wordLast + 1;
				}
				lines.Add(new Point(lineBegin, length - lineBegin));
			}

			return (Point[])lines.ToArray(typeof(Point));
		}

		private SizeF MeasureText(string text)
		{
			return MeasureText(text, _font);
		}

		/// <summary>
		/// Measures in points on a throwaway 1×1 bitmap, so no screen or printer device is needed.
		/// A null font gives SizeF.Empty.
		/// </summary>
		private static SizeF MeasureText(string text, Font font)
		{
			SizeF sz = SizeF.Empty;
			if (font != null)
			{
				using (Bitmap bmp = new Bitmap(1, 1))
				{
					using (Graphics grfx = Graphics.FromImage(bmp))
					{
						grfx.PageUnit = GraphicsUnit.Point;
						sz = grfx.MeasureString(text, font);
					}
				}
			}
			return sz;
		}

		/// <summary>
		/// A negative width returns the single-line natural size. Otherwise the width comes back
		/// unchanged and the height is the wrapped line count × font size × line spacing / em
		/// height + 0.5. With a spacing ratio of 1.15, a 10-point font and three lines, that is 35
		/// points.
		/// </summary>
		public static SizeF MeasureString(string text, Font font, float width, StringFormat sf)
		{
			if (width < 0)
				return MeasureText(text, font);

			FontFamily family = font.FontFamily;
			int fa = family.GetLineSpacing(font.Style);
			int fd = family.GetEmHeight(font.Style);
			float lineSpacing = font.Size * fa / fd;

			lineSpacing = font.Size * font.FontFamily.GetLineSpacing(font.Style) / font.FontFamily.GetEmHeight(font.Style);
			RectangleF rc = new RectangleF(0f, 0f, width, Int32.MaxValue);
			Point[] lines = BreakLines(text, font, rc, sf);
			float height = lines.Length * lineSpacing + 0.5f;

			return new SizeF(width, height);
		}

		public static SizeF MeasureString(string text, Font font, float width)
		{
			return MeasureString(text, font, width, StringFormat.GenericDefault);
		}

		public static SizeF MeasureString(string text, Font font)
		{
			return MeasureString(text, font, -1, StringFormat.GenericDefault);
		}
		
		public XlsField DrawString(string text, RectangleF rc)
		{
			return DrawString(text, _font, _brush, rc);
		}

		public XlsField DrawString(string text, Font font, Brush brush, RectangleF rc)
		{
			StringFormat sf = new StringFormat();
			return DrawString(text, font, brush, rc, sf);
		}

		/// <summary>
		/// Null or empty text adds no field and returns null. Text without NoWrap wraps, and
		/// vertical direction is stored as angle 180. The field takes the book's current font and
		/// brush after the setters, so null arguments reuse the previous ones.
		/// </summary>
		public XlsField DrawString(string text, Font font, Brush brush, RectangleF rc, StringFormat sf)
		{
			if (text == null || text.Length == 0)
				return null;

			SetFont(font);
			SetBrush(brush);

			bool breakLines = ((sf.FormatFlags & StringFormatFlags.NoWrap) == 0);
			bool directionVertical = ((sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0);

			XlsField retVal;
			retVal = _fields.Add(text, rc);
			retVal.Angle = (directionVertical) ? 180 : 0;
			retVal.WordWrap = breakLines;
			retVal.ForeColor = ((SolidBrush)_brush).Color;
			retVal.Font = _font;
			return retVal;
		}

		public XlsField DrawImage(Image image, RectangleF rc)
		{
			return DrawImage(image, rc, RectangleF.Empty);
		}

		/// <summary>
		/// Images with an empty target rectangle are skipped. The field records the clip rectangle
		/// and the book's current Hyperlink.
		/// </summary>
		public XlsField DrawImage(Image image, RectangleF rcImage, RectangleF rcClip)
		{
			if (image == null || rcImage == RectangleF.Empty)
				return null;

			XlsField retVal;
			retVal = _fields.Add(image, rcImage, rcClip);
		    retVal.Hyperlink = Hyperlink;
			
            return retVal;
		}

		/// <summary>
		/// Places the metafile at the client area's top-left and shrinks it, keeping its aspect
		/// ratio, when it is larger than the client area. Example: a client area of 500×700 and a
		/// metafile of 1000×800 exceed on both sides. The width ratio 2 beats the height ratio
		/// 1.14, so the result is 500×400.
		/// </summary>
		public void DrawMetafile(Metafile image)
		{
			float left = ClientRectangle.Left;
			float top = ClientRectangle.Top;

			SizeF sz = GetImageSizeInPoints(image);
			float width = sz.Width;
			float height = sz.Height;

			float maxWidth = ClientRectangle.Width;
			float maxHeight = ClientRectangle.Height;
			if (width > maxWidth && height > maxHeight)
			{
				if (width/maxWidth > height/maxHeight)
				{
					height = maxWidth/width*height;
					width = maxWidth;
				}
				else
				{
					width = maxHeight/height*width;
					height = maxHeight;
				}
			}
			else if (width > maxWidth)
			{
				height = maxWidth / width * height;
				width = maxWidth;
			}
			else if (height > maxHeight)
			{
				width = maxHeight / height * width;
				height = maxHeight;
			}

			DrawMetafile(image, new RectangleF(left, top, width, height));
		}

		public void DrawMetafile(Metafile image, RectangleF rc, bool parseEmfPlus = false)
		{
			if (image == null || rc == RectangleF.Empty)
				return;

			SizeF sz = GetImageSizeInPoints(image);
			// The factors map metafile points onto the target including margins. A 500-wide target
			// with margins 50 and 50 and a 1200-point metafile gives 0.5.
			_xFactor = (rc.Width + _marginLeft + _marginRight) / sz.Width;
			_yFactor = (rc.Height + _marginTop + _marginBottom) / sz.Height;

			XlsMetafileConverter metaConverter = new XlsMetafileConverter(this);
			metaConverter.Render(image, parseEmfPlus);
		}
		#endregion

		internal void SetPageSettings(PageSettings ps)
		{
			// change page size and margins
			SizeF pageSize = new SizeF(ps.PaperSize.Width * PageFactor, ps.PaperSize.Height * PageFactor + _tolerance);
			int marginLeft = (int)(ps.Margins.Left * PageFactor);
			int marginTop = (int)(ps.Margins.Top * PageFactor);
			int marginRight = (int)(ps.Margins.Right * PageFactor);
			int marginBottom = (int)(ps.Margins.Bottom * PageFactor);

			_ps = ps;

			// update
			if (pageSize != _pageSize || 
				marginLeft != _marginLeft || marginTop != _marginTop || 
				marginRight != _marginRight || marginBottom != _marginBottom)
			{
				_pageSize = pageSize;
				_marginLeft = marginLeft;
				_marginTop = marginTop;
				_marginRight = marginRight;
				_marginBottom = marginBottom;
			}
		}

		/// <summary>
		/// Turns a zero-based column index into letters: 0 gives A, 25 gives Z, 26 gives AA and 52
		/// gives BA. From 26 through 701 the name has two letters, the first taken from '@' plus
		/// col/26.
		/// </summary>
		internal static string ColumnToString(int col)
		{
			char char1 = (char)((int)(col%26) + (int)'A');
			int col1 = col/26;
			if (col1 == 0)
				return char1.ToString();
			string name = ((char)((int)col1 + (int)'@')).ToString();
			return name + char1.ToString();
		}

		/// <summary>
		/// Reverses ColumnToString for uppercase names of one or two letters and returns a
		/// zero-based index. "AB" is B = 2 plus A × 26 = 26, so 28 − 1 = 27.
		/// </summary>
		internal static int ColumnToInteger(string colRef)
		{
			int len = colRef.Length;
			int val = 0;
			int n = 0;
			for (int i = len - 1; i > -1; i--)
			{
				int c = Convert.ToInt32(colRef[i]);
				if (n == 0)
					val += c - 64;
				else
					val += ((c - 64) * n * 26);
				n++;
			}
			return val - 1;
		}
	}
	#endregion
	
}
