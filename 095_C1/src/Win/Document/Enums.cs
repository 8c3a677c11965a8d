using System;
using System.ComponentModel;

namespace C1.Win.Document
{
	/// <summary>
	/// Specifies the horizontal alignment.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum AlignHorzEnum
	{
		/// <summary>
		/// Near alignment.
		/// </summary>
		Near = 0,
		/// <summary>
		/// Center alignment.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Far alignment.
		/// </summary>
		Far = 2,
		/// <summary>
		/// Justified alignment.
		/// </summary>
		Justify = 3,
		/// <summary>
		/// Justified alignment by characters.
		/// </summary>
		JustifyChars = 4,
		// The names the report engine (090) writes for these values.
		Left = Near,
		Right = Far,
		Justified = Justify,
	}

	/// <summary>
	/// Specifies the vertical alignment.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum AlignVertEnum
	{
		/// <summary>
		/// Top alignment.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Center alignment.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Bottom alignment.
		/// </summary>
		Bottom = 2,
		/// <summary>
		/// Justified alignment.
		/// </summary>
		Justify = 3,
		// The names the report engine (090) writes for these values.
		Middle = Center,
	}

	/// <summary>
	/// Specifies the barcode size mode.
	/// </summary>
	public enum BarcodeSizeMode
	{
		/// <summary>
		/// Normal size.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Scaled size.
		/// </summary>
		Scale = 1,
	}

	/// <summary>
	/// Specifies the borders mode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum BordersModeEnum
	{
		/// <summary>
		/// Default mode.
		/// </summary>
		Default = 0,
		/// <summary>
		/// C1Report mode.
		/// </summary>
		C1Report = 1,
		/// <summary>
		/// RDL mode.
		/// </summary>
		Rdl = 2,
		// The report engine's (090) name: its borders are centred on the box edges as in C1Report mode.
		ClipPageMargins = C1Report,
	}

	/// <summary>
	/// Specifies how borders are split.
	/// </summary>
	public enum BordersSplitMode
	{
		/// <summary>
		/// No split.
		/// </summary>
		None = 0,
		NoSplit = None, // the name the fragments use
		/// <summary>
		/// Square split.
		/// </summary>
		Square = 1,
		/// <summary>
		/// Round split.
		/// </summary>
		Round = 2,
		// The names the report engine (090) writes for these values.
		Off = None,
		Disabled = None,
		// Also the report's: each of its callers reads these as the mode where a split edge carries no border
		// (no room is kept for it, only the outer edges of the whole object are drawn), which is None here.
		Rollback = None,
		Alternate = None,
		AllowForAll = None,
	}

	/// <summary>
	/// Specifies the busy state of a document source.
	/// </summary>
	public enum C1DocumentSourceBusyState
	{
		/// <summary>
		/// Ready.
		/// </summary>
		Ready = 0,
		/// <summary>
		/// Generating.
		/// </summary>
		Generating = 1,
		/// <summary>
		/// Exporting.
		/// </summary>
		Exporting = 2,
		/// <summary>
		/// Printing.
		/// </summary>
		Printing = 3,
		// The names the report engine (090) writes for these values.
		Rendering = Generating,
		BusyRendering = Generating,
		BusyFormatting = Generating,
		Completed = Ready,
	}

	/// <summary>
	/// Specifies the find text action.
	/// </summary>
	public enum C1FindTextAction
	{
		/// <summary>
		/// Start the search.
		/// </summary>
		Start = 0,
		/// <summary>
		/// Find the next occurrence.
		/// </summary>
		Next = 1,
		/// <summary>
		/// Find the previous occurrence.
		/// </summary>
		Previous = 2,
	}

	/// <summary>
	/// Specifies the font style.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum C1FontStyle
	{
		/// <summary>
		/// Normal style.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Oblique style.
		/// </summary>
		Oblique = 1,
		/// <summary>
		/// Italic style.
		/// </summary>
		Italic = 2,
	}

	/// <summary>
	/// The values are powers of two apart from Normal, so they can be combined. Visited, Hover and
	/// Active can hold at the same time; Visited or Hover, for example, gives 3.
	/// </summary>
	internal enum C1HyperlinkStateEnum
	{
		/// <summary>
		/// Zero means that no state bit is set, so testing for Normal with a bitwise AND always
		/// fails. Compare the whole value against Normal instead.
		/// </summary>
		Normal = 0,
		Visited = 1,
		Hover = 2,
		/// <summary>
		/// The value 4 leaves bit 3 for Active, so it never overlaps Visited (1) or Hover (2).
		/// </summary>
		Active = 4,
	}

	/// <summary>
	/// Specifies the image format.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum C1ImageFormat
	{
		/// <summary>
		/// Unknown format.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// BMP format.
		/// </summary>
		Bmp = 1,
		/// <summary>
		/// GIF format.
		/// </summary>
		Gif = 2,
		/// <summary>
		/// Icon format.
		/// </summary>
		Icon = 3,
		/// <summary>
		/// JPEG format.
		/// </summary>
		Jpeg = 4,
		/// <summary>
		/// PNG format.
		/// </summary>
		Png = 5,
		/// <summary>
		/// TIFF format.
		/// </summary>
		Tiff = 6,
		/// <summary>
		/// EMF format.
		/// </summary>
		Emf = 7,
		/// <summary>
		/// WMP format.
		/// </summary>
		Wmp = 8,
	}

	/// <summary>
	/// Specifies the text decoration.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Flags]
	public enum C1TextDecoration
	{
		/// <summary>
		/// No decoration.
		/// </summary>
		None = 0,
		/// <summary>
		/// Underlined text.
		/// </summary>
		Underline = 1,
		/// <summary>
		/// Struck out text.
		/// </summary>
		Strikeout = 2,
		// The names the report engine (090) writes for these values.
		LineThrough = Strikeout,
	}

	/// <summary>
	/// Specifies the dashing style of a line.
	/// </summary>
	public enum DashStyle
	{
		/// <summary>
		/// No line.
		/// </summary>
		None = 0,
		/// <summary>
		/// Solid line.
		/// </summary>
		Solid = 1,
		/// <summary>
		/// Dashed line.
		/// </summary>
		Dash = 2,
		/// <summary>
		/// Dotted line.
		/// </summary>
		Dot = 3,
		/// <summary>
		/// Dash-dot line.
		/// </summary>
		DashDot = 4,
		/// <summary>
		/// Dash-dot-dot line.
		/// </summary>
		DashDotDot = 5,
		// The report engine's (090) legacy border style: a double line marks a rounded border, which the report reads
		// back as a solid line with corner radii (TextField); the document draws no style of its own for it.
		Double = 6,
	}

	/// <summary>
	/// Specifies the fields of the document information.
	/// </summary>
	[Flags]
	public enum DocumentInfoFields
	{
		/// <summary>
		/// No fields.
		/// </summary>
		None = 0,
		/// <summary>
		/// Title.
		/// </summary>
		Title = 1,
		/// <summary>
		/// Author.
		/// </summary>
		Author = 2,
		/// <summary>
		/// Operator.
		/// </summary>
		Operator = 4,
		/// <summary>
		/// Manager.
		/// </summary>
		Manager = 8,
		/// <summary>
		/// Company.
		/// </summary>
		Company = 16,
		/// <summary>
		/// Subject.
		/// </summary>
		Subject = 32,
		/// <summary>
		/// Comment.
		/// </summary>
		Comment = 64,
		/// <summary>
		/// Creation time.
		/// </summary>
		CreationTime = 128,
		/// <summary>
		/// Revision time.
		/// </summary>
		RevisionTime = 256,
		/// <summary>
		/// Creator.
		/// </summary>
		Creator = 512,
		/// <summary>
		/// Keywords.
		/// </summary>
		Keywords = 1024,
		/// <summary>
		/// Producer.
		/// </summary>
		Producer = 2048,
		/// <summary>
		/// All fields.
		/// </summary>
		All = 4095,
	}

	/// <summary>
	/// Specifies the horizontal alignment of an image.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ImageAlignHorzEnum
	{
		/// <summary>
		/// Left alignment.
		/// </summary>
		Left = 0,
		/// <summary>
		/// Center alignment.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Right alignment.
		/// </summary>
		Right = 2,
	}

	/// <summary>
	/// Specifies the vertical alignment of an image.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ImageAlignVertEnum
	{
		/// <summary>
		/// Top alignment.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Center alignment.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Bottom alignment.
		/// </summary>
		Bottom = 2,
		// The names the report engine (090) writes for these values.
		Middle = Center,
	}

	/// <summary>
	/// Specifies the layout breaks.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum LayoutBreak
	{
		/// <summary>
		/// No break.
		/// </summary>
		None = 0,
		/// <summary>
		/// Break before.
		/// </summary>
		Before = 1,
		/// <summary>
		/// Break after.
		/// </summary>
		After = 2,
		/// <summary>
		/// Break before and after.
		/// </summary>
		BeforeAndAfter = 3,
		/// <summary>
		/// Page break before.
		/// </summary>
		PageBefore = 257,
		/// <summary>
		/// Page break after.
		/// </summary>
		PageAfter = 258,
		/// <summary>
		/// Page break before and after.
		/// </summary>
		PageBeforeAndAfter = 259,
	}

	/// <summary>
	/// Specifies the slant of a line.
	/// </summary>
	public enum LineSlantEnum
	{
		/// <summary>
		/// No line.
		/// </summary>
		NoLine = 0,
		/// <summary>
		/// No slant.
		/// </summary>
		NoSlant = 1,
		/// <summary>
		/// Slant down.
		/// </summary>
		Down = 2,
		/// <summary>
		/// Slant up.
		/// </summary>
		Up = 3,
		// The name the report engine (090) writes for this value.
		None = NoLine,
	}

	/// <summary>
	/// Specifies the severity of a log entry.
	/// </summary>
	public enum LogEntrySeverity
	{
		/// <summary>
		/// Information.
		/// </summary>
		Info = 0,
		/// <summary>
		/// Warning.
		/// </summary>
		Warning = 1,
		/// <summary>
		/// Error.
		/// </summary>
		Error = 2,
		/// <summary>
		/// Critical error.
		/// </summary>
		Critical = 3,
		/// <summary>
		/// Cancelled.
		/// </summary>
		Cancelled = 4,
	}

	/// <summary>
	/// Specifies the measurement device.
	/// </summary>
	public enum MeasurementDevice
	{
		/// <summary>
		/// Printer.
		/// </summary>
		Printer = 0,
		/// <summary>
		/// Screen.
		/// </summary>
		Screen = 1,
		// The names the report engine (090) writes for these values.
		ReferencePrinter = Printer,
	}

	/// <summary>
	/// Specifies the type of an output range.
	/// </summary>
	public enum OutputRangeType
	{
		/// <summary>
		/// All pages.
		/// </summary>
		All = 0,
		/// <summary>
		/// List of pages.
		/// </summary>
		PageList = 1,
		/// <summary>
		/// Range of pages.
		/// </summary>
		PageRange = 2,
	}

	/// <summary>
	/// Specifies an area of a page.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PageArea
	{
		/// <summary>
		/// No area.
		/// </summary>
		None = 0,
		/// <summary>
		/// Left top margin.
		/// </summary>
		MarginLeftTop = 1,
		/// <summary>
		/// Top margin.
		/// </summary>
		MarginTop = 2,
		/// <summary>
		/// Right top margin.
		/// </summary>
		MarginRightTop = 3,
		/// <summary>
		/// Right margin.
		/// </summary>
		MarginRight = 4,
		/// <summary>
		/// Right bottom margin.
		/// </summary>
		MarginRightBottom = 5,
		/// <summary>
		/// Bottom margin.
		/// </summary>
		MarginBottom = 6,
		/// <summary>
		/// Left bottom margin.
		/// </summary>
		MarginLeftBottom = 7,
		/// <summary>
		/// Left margin.
		/// </summary>
		MarginLeft = 8,
		/// <summary>
		/// Page body.
		/// </summary>
		PageBody = 9,
	}

	/// <summary>
	/// Specifies the kind of a page layout.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PageLayoutKindEnum
	{
		/// <summary>
		/// Default layout.
		/// </summary>
		Default = 0,
		/// <summary>
		/// First page layout.
		/// </summary>
		FirstPage = 1,
		/// <summary>
		/// Last page layout.
		/// </summary>
		LastPage = 2,
		/// <summary>
		/// Even pages layout.
		/// </summary>
		EvenPages = 3,
		/// <summary>
		/// Odd pages layout.
		/// </summary>
		OddPages = 4,
	}

	/// <summary>
	/// Specifies the page scaling.
	/// </summary>
	public enum PageScaling
	{
		/// <summary>
		/// Fit to paper.
		/// </summary>
		FitToPaper = 0,
		/// <summary>
		/// Fit to printable area.
		/// </summary>
		FitToPrintableArea = 1,
	}

	/// <summary>
	/// Specifies the type of a parameter.
	/// </summary>
	public enum ParameterType
	{
		/// <summary>
		/// Boolean.
		/// </summary>
		Boolean = 0,
		/// <summary>
		/// Date and time.
		/// </summary>
		DateTime = 1,
		/// <summary>
		/// Time.
		/// </summary>
		Time = 2,
		/// <summary>
		/// Date.
		/// </summary>
		Date = 3,
		/// <summary>
		/// Integer.
		/// </summary>
		Integer = 4,
		/// <summary>
		/// Float.
		/// </summary>
		Float = 5,
		/// <summary>
		/// String.
		/// </summary>
		String = 6,
		// The names the report engine (090) writes for these values.
		TimeOfDay = Time,
		StringValue = String,
		Double = Float,
	}

	/// <summary>
	/// Specifies the search scope.
	/// </summary>
	public enum SearchScope
	{
		/// <summary>
		/// Whole document.
		/// </summary>
		WholeDocument = 0,
		/// <summary>
		/// First occurrence.
		/// </summary>
		FirstOccurrence = 1,
		/// <summary>
		/// Single page.
		/// </summary>
		SinglePage = 2,
	}

	/// <summary>
	/// Specifies the type of a shape.
	/// </summary>
	public enum ShapeType
	{
		/// <summary>
		/// No shape.
		/// </summary>
		None = 0,
		/// <summary>
		/// Line.
		/// </summary>
		Line = 1,
		/// <summary>
		/// Isosceles triangle.
		/// </summary>
		IsoscelesTriangle = 2,
		/// <summary>
		/// Right triangle.
		/// </summary>
		RightTriangle = 3,
		/// <summary>
		/// Rectangle.
		/// </summary>
		Rectangle = 4,
		/// <summary>
		/// Ellipse.
		/// </summary>
		Ellipse = 5,
		/// <summary>
		/// Arc.
		/// </summary>
		Arc = 6,
		/// <summary>
		/// Pie.
		/// </summary>
		Pie = 7,
		/// <summary>
		/// Polygon.
		/// </summary>
		Polygon = 8,
		// Added: the export filters' name for a frame drawn around an object's bounds (an unfilled rectangle).
		Border = 9,
		// The report engine's (090) legacy shape kind, a rectangle with rounded corners; no shape of this model has it.
		RoundRect = 10,
	}

	/// <summary>
	/// Specifies the split behavior.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum SplitBehaviorEnum
	{
		/// <summary>
		/// Never split.
		/// </summary>
		Never = 0,
		/// <summary>
		/// Split if needed.
		/// </summary>
		SplitIfNeeded = 1,
		/// <summary>
		/// Keep together.
		/// </summary>
		KeepTogether = 2,
	}

	/// <summary>
	/// Specifies the stretch mode.
	/// </summary>
	public enum StretchEnum
	{
		/// <summary>
		/// No stretch.
		/// </summary>
		None = 0,
		/// <summary>
		/// Uniform stretch.
		/// </summary>
		Uniform = 1,
		/// <summary>
		/// Stretch.
		/// </summary>
		Stretch = 2,
	}

	/// <summary>
	/// Specifies how text is fitted.
	/// </summary>
	public enum TextFitMode
	{
		/// <summary>
		/// No fitting.
		/// </summary>
		None = 0,
		/// <summary>
		/// Automatic font size.
		/// </summary>
		AutoFontSize = 1,
		/// <summary>
		/// Automatic character spacing.
		/// </summary>
		AutoCharSpacing = 2,
		/// <summary>
		/// Automatic font growing only.
		/// </summary>
		AutoFontGrowOnly = 3,
		/// <summary>
		/// Automatic font shrinking only.
		/// </summary>
		AutoFontShrinkOnly = 4,
		/// <summary>
		/// Automatic ellipsis.
		/// </summary>
		AutoEllipsis = 5,
	}

	/// <summary>
	/// TextPositionEnum
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum TextPositionEnum
	{ 
		/// <summary>
		/// Normal
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Subscript
		/// </summary>
		Subscript = 1,
		/// <summary>
		/// Superscript
		/// </summary>
		Superscript = 2
	}

	/// <summary>
	/// Specifies the unit type.
	/// </summary>
	public enum UnitTypeEnum
	{
		/// <summary>
		/// Document units.
		/// </summary>
		Document = 0,
		/// <summary>
		/// Inches.
		/// </summary>
		Inch = 1,
		/// <summary>
		/// Millimeters.
		/// </summary>
		Mm = 2,
		/// <summary>
		/// Picas.
		/// </summary>
		Pica = 3,
		/// <summary>
		/// Points.
		/// </summary>
		Point = 4,
		/// <summary>
		/// Twips.
		/// </summary>
		Twip = 5,
		/// <summary>
		/// Hundredths of an inch.
		/// </summary>
		InHs = 6,
		/// <summary>
		/// Display units.
		/// </summary>
		Display = 7,
		/// <summary>
		/// Centimeters.
		/// </summary>
		Cm = 8,
		/// <summary>
		/// Device-independent pixels.
		/// </summary>
		Dip = 9,
		// A ninetieth of an inch, the WPF report engine's (037) coordinate unit (Unit.Convert, shared with 075, converts it).
		NinetiethsInch = 10,
		// The names the report engine (090) writes for these values.
		Millimeter = Mm,
		Pixel = Dip,
		// The report's world unit is its twip (a legacy 3-pixel module becomes the 45-twip default module size).
		World = Twip,
	}

	/// <summary>
	/// Specifies the word wrap mode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum WordWrapMode
	{
		/// <summary>
		/// Normal wrapping.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Words may be broken.
		/// </summary>
		BreakWord = 1,
	}

	/// <summary>
	/// Specifies the writing mode.
	/// </summary>
	public enum WritingMode
	{
		/// <summary>
		/// Horizontal.
		/// </summary>
		Horizontal = 0,
		/// <summary>
		/// Vertical, right to left.
		/// </summary>
		VerticalRightToLeft = 1,
		/// <summary>
		/// Vertical, left to right.
		/// </summary>
		VerticalLeftToRight = 2,
		// The names the report engine (090) writes: the default and normal mode is horizontal; top to bottom is the vertical mode of East Asian text (columns right to left).
		Default = Horizontal,
		Normal = Horizontal,
		TopToBottom = VerticalRightToLeft,
	}
}
