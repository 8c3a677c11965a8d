// Plain stand-in of the maker's Word library (GrapeCity.Documents.Word, GcWord), which is not used here: the names
// and members that 095's Word filters (GsWordFilter, RtfFilter) and the Word model files call. The object model
// holds its data (a tree of content objects under the body: paragraphs, runs, fields, shapes, pictures, tables,
// hyperlinks, bookmarks; formats, borders, shading, page setup); saving a .docx needs the whole engine and throws
// NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace GrapeCity.Documents.Word
{
    #region enums

    /// <summary>The file types a document can be saved as.</summary>
    public enum DocumentType { Document, Template, MacroEnabledDocument, MacroEnabledTemplate }

    /// <summary>The Word versions whose layout a document keeps compatible with.</summary>
    public enum WordVersion { Word2003, Word2007, Word2010, Word2013 }

    public enum ParagraphAlignment { Left, Center, Right, Both, Justified, Distribute }

    public enum BaseLineAlignment { Auto, Baseline, Top, Center, Bottom }

    public enum LineSpacingRule { Auto, AtLeast, Exact, Exactly }

    public enum TextFlowDirection { LeftToRightTopToBottom, TopToBottomRightToLeft, BottomToTopLeftToRight, LeftToRightTopToBottomRotated, TopToBottomRightToLeftRotated, TopToBottomLeftToRightRotated }

    public enum VerticalTextPosition { Baseline, Superscript, Subscript }

    public enum Underline { None, Single, Words, Double, Thick, Dotted, DottedHeavy, Dash, DashedHeavy, DashLong, DashLongHeavy, DotDash, DashDotHeavy, DotDotDash, DashDotDotHeavy, Wave, WavyHeavy, WavyDouble }

    public enum LineStyle
    {
        None, Single, Thick, Double, Dotted, Dashed, DotDash, DotDotDash, Triple, ThinThickSmallGap, ThickThinSmallGap,
        ThinThickThinSmallGap, ThinThickMediumGap, ThickThinMediumGap, ThinThickThinMediumGap, ThinThickLargeGap,
        ThickThinLargeGap, ThinThickThinLargeGap, Wave, DoubleWave, DashSmallGap, DashDotStroked, ThreeDEmboss,
        ThreeDEngrave, Outset, Inset, DoubleD, BasicThinLines
    }

    public enum TexturePattern
    {
        Clear, Solid, SolidForeground, Percent5, Percent10, Percent12, Percent15, Percent20, Percent25, Percent30,
        Percent35, Percent37, Percent40, Percent45, Percent50, Percent55, Percent60, Percent62, Percent65, Percent70,
        Percent75, Percent80, Percent85, Percent87, Percent90, Percent95, HorizontalStripe, VerticalStripe,
        ReverseDiagonalStripe, DiagonalStripe, HorizontalCross, DiagonalCross, ThinHorizontalStripe,
        ThinVerticalStripe, ThinReverseDiagonalStripe, ThinDiagonalStripe, ThinHorizontalCross, ThinDiagonalCross,
        DarkHorizontal
    }

    public enum LineDashType { Solid, Dot, Dash, LongDash, DashDot, LongDashDot, LongDashDotDot, SystemDash, SystemDot, SystemDashDot, SystemDashDotDot }

    public enum FillType { NoFill, FillSolid, FillGradient, FillPattern, FillImage }

    public enum WrapType { Inline, Square, Tight, Through, TopAndBottom, None }

    public enum ShapeHorizontalRelativePosition { Column, Character, Page, Margin, LeftMargin, RightMargin, InsideMargin, OutsideMargin }

    public enum ShapeVerticalRelativePosition { Paragraph, Line, Page, Margin, TopMarginArea, BottomMarginArea, InsideMargin, OutsideMargin }

    public enum TextVerticalAnchor { Top, Middle, Bottom }

    public enum CellVerticalAlignment { Top, Center, Bottom }

    public enum PreferredWidthType { Auto, None, Percent, Points }

    public enum HeaderFooterType { Primary, FirstPage, EvenPages }

    public enum BreakType { Line, Page, Column }

    /// <summary>Where new content goes relative to a range.</summary>
    public enum RangeLocation { IncludeInEditingRange, AppendToContent, Before, After }

    /// <summary>Where an inserted object goes relative to the content it is inserted at.</summary>
    public enum InsertLocation { Start, End, Before, After, AfterContent }

    #endregion

    #region document

    /// <summary>A Word document: its body (sections and content) and its settings.</summary>
    public class GcWordDocument
    {
        /// <summary>The licence key is kept as given; nothing is checked with it.</summary>
        public GcWordDocument(string licenseKey = null)
        {
            LicenseKey = licenseKey;
            Body = new Body(this);
        }

        internal string LicenseKey { get; }

        public Body Body { get; }

        public Settings Settings { get; } = new Settings();

        /// <summary>Writes the document as a .docx package, which takes the whole engine.</summary>
        public void Save(Stream stream, DocumentType documentType = DocumentType.Document)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            throw new NotSupportedException("Saving a Word document needs the GcWord engine; this is a plain stand-in.");
        }
    }

    public class Settings
    {
        public BuiltInDocumentProperties BuiltinProperties { get; } = new BuiltInDocumentProperties();

        public CompatibilityOptions CompatibilityOptions { get; } = new CompatibilityOptions();
    }

    public class BuiltInDocumentProperties
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Manager { get; set; }
        public string Company { get; set; }
        public string Comments { get; set; }
        public DateTime? CreatedTime { get; set; }
    }

    public class CompatibilityOptions
    {
        public WordVersion CompatibiltyMode { get; set; } = WordVersion.Word2013;
    }

    #endregion

    #region content tree

    /// <summary>An object of the document's content: it has a parent and may hold child objects.</summary>
    public abstract class ContentObject
    {
        internal readonly List<ContentObject> _children = new List<ContentObject>();

        internal ContentObject(ContentObject parent)
        {
            ParentObject = parent;
        }

        /// <summary>The object that holds this one; null for the body's content.</summary>
        public ContentObject ParentObject { get; internal set; }

        public IEnumerable<ContentObject> Children
        {
            get { return _children; }
        }

        /// <summary>The range of this object's content.</summary>
        public Range GetRange()
        {
            return new Range(this);
        }

        internal T Append<T>(T obj) where T : ContentObject
        {
            obj.ParentObject = this;
            _children.Add(obj);
            return obj;
        }

        internal T Insert<T>(int index, T obj) where T : ContentObject
        {
            obj.ParentObject = this;
            _children.Insert(index, obj);
            return obj;
        }

        internal T FindAncestor<T>() where T : ContentObject
        {
            for (ContentObject o = this; o != null; o = o.ParentObject)
            {
                if (o is T)
                    return (T)o;
            }
            return null;
        }
    }

    /// <summary>The content that the body and the header/footer bodies hold.</summary>
    internal sealed class BodyContent : ContentObject
    {
        internal BodyContent() : base(null)
        {
        }
    }

    /// <summary>A position in a range: the content object there (null in an empty range).</summary>
    public class ContentPosition
    {
        internal ContentPosition(ContentObject content)
        {
            Content = content;
        }

        public ContentObject Content { get; }
    }

    /// <summary>
    /// The content of one object (the body, a section, a paragraph, a run, a cell, a shape...) with the collections
    /// that add the objects it holds.
    /// </summary>
    public abstract class RangeBase
    {
        internal RangeBase(ContentObject owner)
        {
            Owner = owner;
        }

        internal ContentObject Owner { get; }

        /// <summary>The number of objects this range holds directly.</summary>
        public int Count
        {
            get { return Owner._children.Count; }
        }

        public IEnumerable<ContentObject> Children
        {
            get { return Owner._children; }
        }

        public ContentObject First
        {
            get { return Owner._children.Count > 0 ? Owner._children[0] : null; }
        }

        public ContentObject Last
        {
            get { return Owner._children.Count > 0 ? Owner._children[Owner._children.Count - 1] : null; }
        }

        public ContentPosition Start
        {
            get { return new ContentPosition(First); }
        }

        public ParagraphCollection Paragraphs { get { return new ParagraphCollection(Owner); } }
        public RunCollection Runs { get { return new RunCollection(Owner); } }
        public SimpleFieldCollection SimpleFields { get { return new SimpleFieldCollection(Owner); } }
        public TextCollection Texts { get { return new TextCollection(Owner); } }
        public ShapeCollection Shapes { get { return new ShapeCollection(Owner); } }
        public GroupShapeCollection GroupShapes { get { return new GroupShapeCollection(Owner); } }
        public PictureCollection Pictures { get { return new PictureCollection(Owner); } }
        public TextFrameCollection TextFrames { get { return new TextFrameCollection(Owner); } }
        public TableCollection Tables { get { return new TableCollection(Owner); } }
        public HyperlinkCollection Hyperlinks { get { return new HyperlinkCollection(Owner); } }
        public BookmarkCollection Bookmarks { get { return new BookmarkCollection(Owner); } }
    }

    /// <summary>The range of one content object.</summary>
    public class Range : RangeBase
    {
        internal Range(ContentObject owner) : base(owner)
        {
        }

        /// <summary>The object whose content this is (the shape for a text frame's); null for the body's content.</summary>
        public ContentObject ParentObject
        {
            get
            {
                if (Owner is BodyContent)
                    return null;
                return Owner is TextFrameContent ? Owner.ParentObject : Owner;
            }
        }

        /// <summary>The table cell this range lies in, if any.</summary>
        public Cell ParentCell
        {
            get { return Owner.FindAncestor<Cell>(); }
        }

        /// <summary>The run this range lies in, if any.</summary>
        public Run ParentRun
        {
            get { return Owner.FindAncestor<Run>(); }
        }
    }

    /// <summary>The document's body: its sections and, through them, all of its content.</summary>
    public class Body : RangeBase
    {
        private readonly SectionCollection _sections;

        internal Body(GcWordDocument doc) : base(new BodyContent())
        {
            Doc = doc;
            _sections = new SectionCollection(this, true);
        }

        /// <summary>The body of a header or footer, which has no sections.</summary>
        internal Body() : base(new BodyContent())
        {
            _sections = new SectionCollection(this, false);
        }

        public GcWordDocument Doc { get; }

        public SectionCollection Sections
        {
            get { return _sections; }
        }
    }

    /// <summary>The sections of the body. This stand-in keeps one section that holds the whole body.</summary>
    public class SectionCollection : IEnumerable<Section>
    {
        private readonly List<Section> _sections = new List<Section>();

        internal SectionCollection(Body body, bool withSection)
        {
            if (withSection)
                _sections.Add(new Section(body));
        }

        public int Count { get { return _sections.Count; } }
        public Section First { get { return _sections.FirstOrDefault(); } }
        public Section Last { get { return _sections.LastOrDefault(); } }
        public Section this[int index] { get { return _sections[index]; } }

        public IEnumerator<Section> GetEnumerator() { return _sections.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A section: its page setup, headers and footers, and its content.</summary>
    public class Section
    {
        private readonly Body _body;

        internal Section(Body body)
        {
            _body = body;
        }

        public PageSetup PageSetup { get; } = new PageSetup();

        public HeaderFooterCollection Headers { get; } = new HeaderFooterCollection();

        public HeaderFooterCollection Footers { get; } = new HeaderFooterCollection();

        public Range GetRange()
        {
            return new Range(_body.Owner);
        }
    }

    /// <summary>A section's headers (or footers), one per kind, each created when first asked for.</summary>
    public class HeaderFooterCollection
    {
        private readonly Dictionary<HeaderFooterType, HeaderFooter> _items = new Dictionary<HeaderFooterType, HeaderFooter>();

        public HeaderFooter this[HeaderFooterType type]
        {
            get
            {
                HeaderFooter hf;
                if (!_items.TryGetValue(type, out hf))
                {
                    hf = new HeaderFooter(type);
                    _items.Add(type, hf);
                }
                return hf;
            }
        }
    }

    public class HeaderFooter
    {
        internal HeaderFooter(HeaderFooterType type)
        {
            Type = type;
        }

        public HeaderFooterType Type { get; }

        public Body Body { get; } = new Body();
    }

    /// <summary>The page size and margins of a section, in points; Letter with one-inch margins by default.</summary>
    public class PageSetup
    {
        public PageSize Size { get; } = new PageSize();

        public PageMargin Margin { get; } = new PageMargin();
    }

    public class PageSize
    {
        public float Width { get; set; } = 612f;
        public float Height { get; set; } = 792f;
    }

    public class PageMargin
    {
        public float Left { get; set; } = 72f;
        public float Top { get; set; } = 72f;
        public float Right { get; set; } = 72f;
        public float Bottom { get; set; } = 72f;
    }

    #endregion

    #region collections

    /// <summary>The objects of one type that a content object holds directly.</summary>
    public abstract class ContentCollection<T> : IEnumerable<T> where T : ContentObject
    {
        internal ContentCollection(ContentObject owner)
        {
            Owner = owner;
        }

        internal ContentObject Owner { get; }

        private List<T> Items
        {
            get { return Owner._children.OfType<T>().ToList(); }
        }

        public int Count { get { return Items.Count; } }

        public T First { get { return Items.FirstOrDefault(); } }

        public T Last { get { return Items.LastOrDefault(); } }

        public T this[int index] { get { return Items[index]; } }

        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ParagraphCollection : ContentCollection<Paragraph>
    {
        internal ParagraphCollection(ContentObject owner) : base(owner) { }

        public Paragraph Add()
        {
            return Owner.Append(new Paragraph(Owner));
        }

        /// <summary>Adds a paragraph holding one run of the text.</summary>
        public Paragraph Add(string text)
        {
            var paragraph = Add();
            paragraph.GetRange().Runs.Add(text);
            return paragraph;
        }

        /// <summary>Inserts an empty paragraph at the start or the end of the content.</summary>
        public Paragraph Insert(InsertLocation location)
        {
            if (location == InsertLocation.Start || location == InsertLocation.Before)
                return Owner.Insert(0, new Paragraph(Owner));
            return Add();
        }
    }

    public class RunCollection : ContentCollection<Run>
    {
        internal RunCollection(ContentObject owner) : base(owner) { }

        public Run Add()
        {
            return Owner.Append(new Run(Owner, string.Empty));
        }

        public Run Add(string text)
        {
            return Owner.Append(new Run(Owner, text ?? string.Empty));
        }
    }

    public class SimpleFieldCollection : ContentCollection<SimpleField>
    {
        internal SimpleFieldCollection(ContentObject owner) : base(owner) { }

        /// <summary>Adds a field of the instruction (PAGE, NUMPAGES, DATE...) with its current result text.</summary>
        public SimpleField Add(string instruction, string result)
        {
            return Owner.Append(new SimpleField(Owner, instruction, result));
        }
    }

    public class TextCollection : ContentCollection<Text>
    {
        internal TextCollection(ContentObject owner) : base(owner) { }

        public Text AddBreak(BreakType breakType)
        {
            return Owner.Append(new Text(Owner, breakType));
        }
    }

    public class ShapeCollection : ContentCollection<Shape>
    {
        internal ShapeCollection(ContentObject owner) : base(owner) { }

        public Shape Add()
        {
            return Owner.Append(new Shape(Owner));
        }

        /// <summary>Adds a shape of the size in points.</summary>
        public Shape Add(float width, float height)
        {
            var shape = Add();
            shape.Size.Width.Value = width;
            shape.Size.Height.Value = height;
            return shape;
        }
    }

    public class GroupShapeCollection : ContentCollection<GroupShape>
    {
        internal GroupShapeCollection(ContentObject owner) : base(owner) { }

        /// <summary>Adds a group shape of the size in points.</summary>
        public GroupShape Add(float width, float height)
        {
            var shape = Owner.Append(new GroupShape(Owner));
            shape.Size.Width.Value = width;
            shape.Size.Height.Value = height;
            return shape;
        }
    }

    public class PictureCollection : ContentCollection<Picture>
    {
        internal PictureCollection(ContentObject owner) : base(owner) { }

        /// <summary>Adds a picture of the image data of the content type ("image/png"...).</summary>
        public Picture Add(byte[] imageData, string contentType)
        {
            return Owner.Append(new Picture(Owner, imageData, contentType));
        }

        /// <summary>Adds a picture of the image data with the size given.</summary>
        public Picture Add(byte[] imageData, string contentType, float width, float height)
        {
            var picture = Add(imageData, contentType);
            picture.Size.Width.Value = width;
            picture.Size.Height.Value = height;
            return picture;
        }
    }

    /// <summary>The text frames of the shapes this content holds.</summary>
    public class TextFrameCollection : IEnumerable<TextFrame>
    {
        private readonly ContentObject _owner;

        internal TextFrameCollection(ContentObject owner)
        {
            _owner = owner;
        }

        private List<TextFrame> Items
        {
            get { return _owner._children.OfType<Shape>().Where(s => s.TextFrame != null).Select(s => s.TextFrame).ToList(); }
        }

        public int Count { get { return Items.Count; } }

        public IEnumerator<TextFrame> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class TableCollection : ContentCollection<Table>
    {
        internal TableCollection(ContentObject owner) : base(owner) { }

        /// <summary>Adds a table of the number of columns and rows, each cell with one empty paragraph.</summary>
        public Table Add(int columns, int rows)
        {
            if (columns < 0)
                throw new ArgumentOutOfRangeException(nameof(columns));
            if (rows < 0)
                throw new ArgumentOutOfRangeException(nameof(rows));
            return Owner.Append(new Table(Owner, columns, rows));
        }
    }

    public class HyperlinkCollection : ContentCollection<Hyperlink>
    {
        internal HyperlinkCollection(ContentObject owner) : base(owner) { }

        /// <summary>Adds a hyperlink to the address, with a run of the text when there is one.</summary>
        public Hyperlink Add(string text, string address)
        {
            var link = Owner.Append(new Hyperlink(Owner, address));
            if (!string.IsNullOrEmpty(text))
                link.GetRange().Runs.Add(text);
            return link;
        }
    }

    public class BookmarkCollection : ContentCollection<Bookmark>
    {
        internal BookmarkCollection(ContentObject owner) : base(owner) { }

        public Bookmark Add(string name)
        {
            return Owner.Append(new Bookmark(Owner, name));
        }

        /// <summary>Adds a bookmark at the start of the content, or after it.</summary>
        public Bookmark Insert(string name, RangeLocation location)
        {
            if (location == RangeLocation.IncludeInEditingRange || location == RangeLocation.Before)
                return Owner.Insert(0, new Bookmark(Owner, name));
            return Add(name);
        }
    }

    #endregion

    #region content objects

    public class Paragraph : ContentObject
    {
        internal Paragraph(ContentObject parent) : base(parent) { }

        public ParagraphFormat Format { get; } = new ParagraphFormat();
    }

    public class Run : ContentObject
    {
        internal Run(ContentObject parent, string text) : base(parent)
        {
            Text = text;
        }

        public string Text { get; set; }

        public Font Font { get; } = new Font();
    }

    /// <summary>A field given by its instruction, with the result it shows.</summary>
    public class SimpleField : ContentObject
    {
        internal SimpleField(ContentObject parent, string instruction, string result) : base(parent)
        {
            Instruction = instruction;
            Result = result;
        }

        public string Instruction { get; }

        public string Result { get; set; }
    }

    /// <summary>A break in the text.</summary>
    public class Text : ContentObject
    {
        internal Text(ContentObject parent, BreakType breakType) : base(parent)
        {
            BreakType = breakType;
        }

        public BreakType BreakType { get; }
    }

    public class Hyperlink : ContentObject
    {
        internal Hyperlink(ContentObject parent, string address) : base(parent)
        {
            Address = address;
        }

        public string Address { get; set; }
    }

    public class Bookmark : ContentObject
    {
        internal Bookmark(ContentObject parent, string name) : base(parent)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>What shapes, group shapes and pictures share: placement, size, outline, fill, rotation.</summary>
    public abstract class ShapeBase : ContentObject
    {
        internal ShapeBase(ContentObject parent) : base(parent) { }

        public string Title { get; set; }
        public ShapePosition Position { get; } = new ShapePosition();
        public ShapeSize Size { get; } = new ShapeSize();
        public ShapeLine Line { get; } = new ShapeLine();
        public FillFormat Fill { get; } = new FillFormat();
        public ShapeRotation Rotation { get; } = new ShapeRotation();
        public WrapFormat WrapFormat { get; } = new WrapFormat();
    }

    public class Shape : ShapeBase
    {
        internal Shape(ContentObject parent) : base(parent) { }

        public TextFrame TextFrame { get; private set; }

        /// <summary>Gives the shape a text frame holding one paragraph of the text (empty when none).</summary>
        public TextFrame AddTextFrame(string text, ParagraphFormat format)
        {
            TextFrame = new TextFrame(this);
            var paragraph = TextFrame.Content.Append(new Paragraph(TextFrame.Content));
            if (!string.IsNullOrEmpty(text))
                paragraph.GetRange().Runs.Add(text);
            return TextFrame;
        }
    }

    public class GroupShape : ShapeBase
    {
        internal GroupShape(ContentObject parent) : base(parent) { }
    }

    public class Picture : ShapeBase
    {
        internal Picture(ContentObject parent, byte[] imageData, string contentType) : base(parent)
        {
            ImageData = imageData;
            ContentType = contentType;
            Append(new Paragraph(this));
        }

        public byte[] ImageData { get; }

        public string ContentType { get; }
    }

    /// <summary>The text box of a shape: its content and format.</summary>
    public class TextFrame
    {
        internal TextFrame(Shape shape)
        {
            Shape = shape;
            Content = new TextFrameContent(shape);
        }

        public Shape Shape { get; }

        internal ContentObject Content { get; }

        public TextFrameFormat Format { get; } = new TextFrameFormat();

        public Range GetRange()
        {
            return Content.GetRange();
        }
    }

    internal sealed class TextFrameContent : ContentObject
    {
        internal TextFrameContent(Shape shape) : base(shape) { }
    }

    public class TextFrameFormat
    {
        public TextFrameMargin Margin { get; } = new TextFrameMargin();
        public TextVerticalAnchor VerticalAnchor { get; set; }
    }

    public class TextFrameMargin
    {
        public float LeftEdge { get; set; } = 7.2f;
        public float TopEdge { get; set; } = 3.6f;
        public float RightEdge { get; set; } = 7.2f;
        public float BottomEdge { get; set; } = 3.6f;
    }

    public class ShapePosition
    {
        public bool AllowOverlap { get; set; }
        public ShapeHorizontalPosition Horizontal { get; } = new ShapeHorizontalPosition();
        public ShapeVerticalPosition Vertical { get; } = new ShapeVerticalPosition();
    }

    public class ShapeHorizontalPosition
    {
        public float Offset { get; set; }
        public ShapeHorizontalRelativePosition RelativeTo { get; set; } = ShapeHorizontalRelativePosition.Column;
    }

    public class ShapeVerticalPosition
    {
        public float Offset { get; set; }
        public ShapeVerticalRelativePosition RelativeTo { get; set; } = ShapeVerticalRelativePosition.Paragraph;
    }

    public class ShapeSize
    {
        public ShapeDimension Width { get; } = new ShapeDimension();
        public ShapeDimension Height { get; } = new ShapeDimension();
    }

    /// <summary>A width or height of a shape, in points.</summary>
    public class ShapeDimension
    {
        public float Value { get; set; }
    }

    public class ShapeLine
    {
        public FillFormat Fill { get; } = new FillFormat();
        public LineDashType DashType { get; set; }
        public float Width { get; set; }
    }

    public class ShapeRotation
    {
        public float Angle { get; set; }
    }

    public class WrapFormat
    {
        public WrapType Type { get; set; } = WrapType.Inline;
        public bool BehindText { get; set; }
    }

    public class FillFormat
    {
        public FillType Type { get; set; } = FillType.NoFill;
        public SolidFill SolidFill { get; } = new SolidFill();
        public ImageFill ImageFill { get; } = new ImageFill();
    }

    public class SolidFill
    {
        public Color RGB { get; set; }

        /// <summary>The transparency, 16.16 fixed point (65536 is fully transparent).</summary>
        public int Transparency { get; set; }
    }

    public class ImageFill
    {
        public byte[] ImageData { get; private set; }

        public string ContentType { get; private set; }

        public void SetImage(byte[] imageData, string contentType)
        {
            ImageData = imageData;
            ContentType = contentType;
        }
    }

    #endregion

    #region tables

    public class Table : ContentObject
    {
        internal Table(ContentObject parent, int columns, int rows) : base(parent)
        {
            for (int i = 0; i < rows; i++)
            {
                var row = Append(new Row(this));
                for (int j = 0; j < columns; j++)
                {
                    var cell = row.Append(new Cell(row));
                    cell.Append(new Paragraph(cell));
                }
            }
        }

        /// <summary>The content object the table stands in; null for a table at the top of the body.</summary>
        public ContentObject ParentContent
        {
            get { return ParentObject is BodyContent ? null : ParentObject; }
        }

        public TableFormat Format { get; } = new TableFormat();

        public RowCollection Rows { get { return new RowCollection(this); } }

        public Cell this[int row, int column]
        {
            get { return Rows[row].Cells[column]; }
        }
    }

    public class RowCollection : ContentCollection<Row>
    {
        internal RowCollection(ContentObject owner) : base(owner) { }
    }

    public class Row : ContentObject
    {
        internal Row(ContentObject parent) : base(parent) { }

        public RowFormat Format { get; } = new RowFormat();

        public CellCollection Cells { get { return new CellCollection(this); } }
    }

    public class RowFormat
    {
        /// <summary>The row height in points; 0 means automatic.</summary>
        public float Height { get; set; }
    }

    public class CellCollection : ContentCollection<Cell>
    {
        internal CellCollection(ContentObject owner) : base(owner) { }
    }

    public class Cell : ContentObject
    {
        internal Cell(ContentObject parent) : base(parent) { }

        public CellFormat Format { get; } = new CellFormat();
    }

    public class TableFormat
    {
        public TableBorderCollection Borders { get; } = new TableBorderCollection();
    }

    public class CellFormat
    {
        public Shading Shading { get; } = new Shading();
        public CellBorderCollection Borders { get; } = new CellBorderCollection();
        public CellVerticalAlignment VerticalAlignment { get; set; }
        public PreferredWidth PreferredWidth { get; } = new PreferredWidth();
        public Padding Padding { get; } = new Padding();
        public uint GridSpan { get; set; } = 1;
    }

    public class PreferredWidth
    {
        public PreferredWidthType Type { get; set; } = PreferredWidthType.Auto;
        public float Value { get; set; }
    }

    public class Padding
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }

    #endregion

    #region formats

    public class ParagraphFormat
    {
        public ParagraphAlignment Alignment { get; set; }
        public BaseLineAlignment BaseLineAlignment { get; set; }
        public TextFlowDirection TextFlowDirection { get; set; }
        public bool WordWrap { get; set; } = true;
        public Indentation Indentation { get; } = new Indentation();
        public Spacing Spacing { get; } = new Spacing();
        public Shading Shading { get; } = new Shading();
        public BorderCollection Borders { get; } = new BorderCollection();
    }

    public class Indentation
    {
        public float FirstLineIndent { get; set; }
        public float LeftIndent { get; set; }
        public float RightIndent { get; set; }
        public bool AutoAdjustRightIndent { get; set; } = true;
    }

    public class Spacing
    {
        public float LineSpacing { get; set; } = 12f;
        public LineSpacingRule LineSpacingRule { get; set; }
        public float SpaceBefore { get; set; }
        public bool SpaceBeforeAuto { get; set; }
        public float SpaceAfter { get; set; }
        public bool SpaceAfterAuto { get; set; }
    }

    /// <summary>A colour of the document: here an RGB colour (empty when not set).</summary>
    public class WordColor
    {
        public Color RGB { get; set; }
    }

    public class Shading
    {
        public WordColor BackgroundPatternColor { get; } = new WordColor();
        public WordColor ForegroundPatternColor { get; } = new WordColor();
        public TexturePattern Texture { get; set; }
    }

    public class Border
    {
        public WordColor Color { get; } = new WordColor();
        public LineStyle LineStyle { get; set; }
        public float LineWidth { get; set; }
    }

    public class BorderCollection
    {
        public Border Left { get; } = new Border();
        public Border Top { get; } = new Border();
        public Border Right { get; } = new Border();
        public Border Bottom { get; } = new Border();
    }

    public class TableBorderCollection : BorderCollection
    {
        public Border InsideHorizontal { get; } = new Border();
        public Border InsideVertical { get; } = new Border();
    }

    public class CellBorderCollection : BorderCollection
    {
        public Border TopLeftToBottomRight { get; } = new Border();
        public Border TopRightToBottomLeft { get; } = new Border();
    }

    public class Font
    {
        public string Name { get; set; } = "Calibri";
        public float Size { get; set; } = 11f;
        public bool Bold { get; set; }
        public bool BoldBi { get; set; }
        public bool Italic { get; set; }
        public bool ItalicBi { get; set; }
        public Underline Underline { get; set; }
        public bool StrikeThrough { get; set; }
        public bool RightToLeft { get; set; }
        public VerticalTextPosition VerticalPosition { get; set; }
        public WordColor Color { get; } = new WordColor();
    }

    #endregion
}

namespace GrapeCity.Documents.Word.DrawingML
{
    /// <summary>The DrawingML part of the object model that the Word model's writer names (no members called).</summary>
    internal static class DrawingMLNamespace
    {
    }
}
