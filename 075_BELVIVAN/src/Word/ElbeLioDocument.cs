/*
 * Builds a word-processing document in memory and reads or writes it as RTF, XML, Open XML
 * packages or plain text, with every load and save going through one root section that owns the
 * font, color, style and list tables. Callers add paragraphs, pictures, lists, bookmarks and links
 * through Add, which also settles pending page and section breaks. Drawing calls place line, fill,
 * text and image shapes on a current canvas, and that canvas is added to the current section when
 * a page breaks, a new canvas starts or the document is written. The current pen, font, color,
 * alignment and last drawn shape are kept as shared state, so later fills, images, rotation,
 * opacity and hyperlink calls act on what was just drawn. Static helpers convert pixels to points,
 * paper kinds to sizes, border words to styles and theme colors to tints, and text is measured and
 * wrapped here to size and place string shapes.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BELVIVAN.Word.Objects;
using BELVIVAN.Word.Canvas;
using System.Text;
using System.Xml;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Documents;
using GrapeCity.Documents.Imaging;
using C1.Zip;

namespace BELVIVAN.Word
{
    /// <summary>
    /// Enumerating the document walks the root section's top-level objects. The document is also
    /// the IRtfContent target of Add, so generated and merged objects pass through its page-break
    /// logic.
    /// </summary>
    internal class ElbeLioDocument : IRtfContent, IEnumerable
    {
        #region Static members

        /// <summary>
        /// Roman numeral pieces for IntToRoman. The row is a digit value minus one and the column
        /// is the decimal place, thousands first, so row 3, column 3 holds four ones. Only the
        /// thousands column reaches five, which is where the 5999 limit comes from. For values
        /// below 6000 a thousands digit is at most five, so the null cells are not read.
        /// </summary>
        private static string[,] _romanDigits = new string[,]
            {
                { "M", "C", "X", "I" },
                { "MM", "CC", "XX", "II" },
                { "MMM", "CCC", "XXX", "III" },
                { "MMMM", "CD", "XL", "IV" },
                { "MMMMM", "D", "L", "V" },
                { null, "DC", "LX", "VI" },
                { null, "DCC", "LXX", "VII" },
                { null, "DCCC", "LXXX", "VIII" },
                { null, "CM", "XC", "IX" }
            };

        /// <summary>
        /// The characters at which the static BreakLines may end a line: space, hyphen, tab and the
        /// two newline characters.
        /// </summary>
        private static string _breakChars = " -\t\n\r";

        #endregion //Static members

        #region Private fields

        /// <summary>
        /// Hyperlink target copied onto each line, polygon, rectangle, ellipse, pie, arc and image
        /// shape as it is drawn. Through the Hyperlink property a null value reads back as an empty
        /// string.
        /// </summary>
        private string _hyperlink;
        /// <summary>
        /// Root section. It owns the font, color, style and list tables and the page counter, and
        /// every load and save goes through it.
        /// </summary>
        private RtfInnerDocument _mainSection;
        /// <summary>
        /// Alignment given to paragraphs by the AddParagraph overloads that take no alignment.
        /// CurrentReset sets it back to Undefined.
        /// </summary>
        private RtfHorizontalAlignment _alignment = RtfHorizontalAlignment.Undefined;
        /// <summary>
        /// Canvas that drawing calls put shapes on. It enters the document only when
        /// AddReducedCurrentCanvas adds it to the current section.
        /// </summary>
        private RtfDrawingCanvas _canvas;
        /// <summary>
        /// Section that receives added content. It starts as the root section and moves on when a
        /// section object is added or SetPageSettings makes a new one.
        /// </summary>
        private RtfSection _section;
        /// <summary>
        /// Last pen set by SetPen. Drawing methods still take width and color from the pen they are
        /// given.
        /// </summary>
        private Pen _pen;
        /// <summary>
        /// Font for new strings and paragraphs. SetFont registers it in the root font table before
        /// making it current.
        /// </summary>
        private Font _font;
        /// <summary>
        /// Color for new paragraphs and strings. SetColor keeps it even when fully transparent, but
        /// only registers colors that are not fully transparent.
        /// </summary>
        private Color _color;
        /// <summary>
        /// Fill mode that FillStroke forwards; only SetFillMode changes it.
        /// </summary>
        private FillMode _fillMode;
        private bool _fullWrite = true;
        private bool _fullRead = true;
        private bool _newLine = false;
        /// <summary>
        /// True while a page break is pending: the next non-section object added first closes the
        /// page. It starts true so that the first added object raises RtfPageAdded for page one.
        /// </summary>
        private bool _newPage = true;
        private bool _newColumn = false;
        /// <summary>
        /// True until the first non-section object is added. That object opens page one without
        /// inserting a page break.
        /// </summary>
        private bool _newDocument = true;
        /// <summary>
        /// Set by SetPageSettings when it makes a new current section. At the next pending page
        /// after the first, Add appends that section to the root instead of adding a page break.
        /// </summary>
        private bool _sectionChanged = false;
        private bool _fitShapesToText = true;
        /// <summary>
        /// Last value given to Landscape. Changing orientation swaps the page size; this flag only
        /// records the request.
        /// </summary>
        private bool _landscape = false;
        /// <summary>
        /// Scale factors exposed as XFactor and YFactor; both start at 1.
        /// </summary>
        private float _xFactor = 1;
        private float _yFactor = 1;
        /// <summary>
        /// Last shape drawn. Fills, images, rotation, opacity and shape hyperlinks act on it, and
        /// the Shape* methods throw while it is null.
        /// </summary>
        private RtfShape _shape;
        /// <summary>
        /// Path being collected between BeginPath and EndPath. While it is set, line, polyline,
        /// polygon, fill polygon, Bézier and arc calls add points to it instead of making new
        /// shapes.
        /// </summary>
        private RtfPathShape _pathShape;
        private int _listLevel = 0;
        /// <summary>
        /// List id from GetListId that AddListTexts stamps on every list marker it creates.
        /// </summary>
        private int _listId = 0;
        /// <summary>
        /// Clip rectangle that DrawElementInternal sets around element rendering and then resets to
        /// Rect.Empty.
        /// </summary>
        private Rect _clipRect;
        private float _indentLeft;
        private float _indentRight;
        /// <summary>
        /// Indent in points per list level, 36 by default. With it, level 3 of a generated list
        /// template is indented 108 points with a 36 point hanging indent.
        /// </summary>
        private float _indentListLevel = 36;
        /// <summary>
        /// Starts as the installed UI culture. The CurrentCulture setter replaces it only while it
        /// is the invariant culture.
        /// </summary>
        private System.Globalization.CultureInfo _defaultCulture;
        /// <summary>
        /// First font made current through SetFont without init. Generated list templates use it
        /// for marker text.
        /// </summary>
        private Font _defaultFont;
        /// <summary>
        /// The default foreground is opaque black and the default background is fully transparent
        /// white. The background is copied onto each string that SetParagraph creates.
        /// </summary>
        private Color _foreColor;
        private Color _backColor;
        /// <summary>
        /// Theme color schemas by name. SetColorSchema stores each one padded to the length of
        /// DefaultColorSchema.
        /// </summary>
        private Dictionary<string, Color[]> _colorSchemas = new Dictionary<string, Color[]>();
        #endregion //Private fields

        #region Default document

        internal static ElbeLioDocument _defaultDocument;
        /// <summary>
        /// Every constructor overwrites the backing field, so this returns the most recently
        /// created document. The getter only creates a new one when none has ever been built.
        /// </summary>
        internal static ElbeLioDocument DefaultDocument
        {
            get
            {
                if (_defaultDocument == null)
                    _defaultDocument = new ElbeLioDocument();
                return _defaultDocument;
            }
        }

        #endregion //Default Document

        #region Constants

        internal const string XmlNameSpace = "http://schemas.microsoft.com/office/word/2003/wordml";
        internal const string XmlXNameSpace = "http://schemas.microsoft.com/office/word/2003/auxHint";
        /// <summary>
        /// Twelve default theme colors. The index of each entry is what GetColorIndex(string)
        /// returns for a theme name: 0 for window, lt1 or bg1, up to 10 for hyperlink and 11 for
        /// followed hyperlink. Schemas set through SetColorSchema fall back to these entries one by
        /// one.
        /// </summary>
        internal static Color[] DefaultColorSchema = new Color[]
            {
                Color.FromArgb(255, 255, 255, 255),
                Color.FromArgb(255, 0, 0, 0),
                Color.FromArgb(255, 239, 239, 231),
                Color.FromArgb(255, 24, 73, 123),
                Color.FromArgb(255, 74, 130, 189),
                Color.FromArgb(255, 198, 81, 74),
                Color.FromArgb(255, 156, 186, 90),
                Color.FromArgb(255, 132, 101, 165),
                Color.FromArgb(255, 74, 174, 198),
                Color.FromArgb(255, 247, 150, 66),
                Color.FromArgb(255, 24, 12, 189),
                Color.FromArgb(255, 99, 0, 156)
            };
        internal const string DefaultFontName = "Times New Roman";
        /// <summary>
        /// Ratio of control-point offset to radius that ArcToCurves uses when it builds an ellipse
        /// or arc from cubic curves.
        /// </summary>
        private const double QT_PATH_KAPPA = 0.5522847498;
        #endregion //Constants

        #region Ctor & Dtor

        /// <summary>
        /// A4 is the default paper.
        /// </summary>
        public ElbeLioDocument() : this(PaperKind.A4) { }
        public ElbeLioDocument(PaperKind paperKind)
        {
            // This document replaces the shared default document before anything else is set up.
            _defaultDocument = this;

            // No font exists yet, so here this call only clears the alignment.
            CurrentReset();

            // The section must exist before PageSize is assigned, because the setter reads and
            // writes the current section.
            _section = _mainSection = new RtfInnerDocument(this);

            // default page size
            PageSize = GetPaperSizeInPoints(paperKind);
            ShapesWord2007Compatible = true;

            // create default canvas (see DrawLine, DrawEllipse, etc.)
            _canvas = CreateCanvas();
            _defaultCulture = System.Globalization.CultureInfo.InstalledUICulture;

            _backColor = Color.FromArgb(0, 255, 255, 255);
            _foreColor = Color.FromArgb(255, 0, 0, 0);

            // Black and white are put into the color table before any other color the constructor
            // uses.
            GetColorIndex(Color.FromArgb(255, 0, 0, 0));
            GetColorIndex(Color.FromArgb(255, 255, 255, 255));

            // SetFont with init false makes the default font at 12 points current. Because it is
            // the first such call, that font also becomes the default font used for list markers.
            SetColor(Color.FromArgb(255, 0, 0, 0));
            SetPen(new Pen(Color.FromArgb(255, 0, 0, 0), 1));
            SetFont(new Font(DefaultFontName, 12, RtfFontStyle.Regular), false);

            // Built-in styles added to the root style table: the normal paragraph style, the
            // default character style, the normal table style with 5.4 point left and right cell
            // padding, and the no-list style.
            RtfParagraphStyle nps = new RtfParagraphStyle(Inner.Styles);
            nps.Name = "Normal";
            Inner.Styles.Add(nps);

            RtfCharacterStyle dps = new RtfCharacterStyle(Inner.Styles);
            dps.Name = "DefaultParagraphFont";
            dps.Title = "Default Paragraph Font";
            dps.Priority = 1;
            Inner.Styles.Add(dps);

            RtfTableStyle nts = new RtfTableStyle(Inner.Styles);
            nts.Name = "TableNormal";
            nts.Title = "Normal Table";
            nts.Priority = 99;
            nts.Cell.LeftPadding = 5.4f;
            nts.Cell.RightPadding = 5.4f;
            Inner.Styles.Add(nts);

            RtfListStyle nls = new RtfListStyle(Inner.Styles);
            nls.Name = "NoList";
            nls.Title = "No List";
            nls.Priority = 99;
            Inner.Styles.Add(nls);
        }

        #endregion //Ctor & Dtor

        #region Public properties

        [Browsable(false)]
        public Size PageSize
        {
            get
            {
                return _section.PageSize;
            }
            set
            {
                // The current section changes size in place when it is still empty, or when the
                // new size differs by less than half a point on both sides; for example 595 is
                // treated as the same as 595.3. Otherwise a new section is started, so earlier
                // content keeps its page size.
                Size oldSize = _section.PageSize;
                if (oldSize != value)
                {// there is some old section
                    // no old content OR new size looks "rounded" old size => set new size to same section
                    if (_section.Content.Count == 0 ||
                        Math.Abs(oldSize.Width - value.Width) < 0.5 && Math.Abs(oldSize.Height - value.Height) < 0.5)
                        _section.PageSize = value;
                    else// start new section
                    {
                        RtfSection newSection;
                        // If the root already holds objects, a child section is created. Otherwise
                        // the root itself takes the new size and margins.
                        if (_mainSection.Count > 0)
                            newSection = new RtfSection(_mainSection);
                        else
                            newSection = _mainSection;
                        newSection.PageSize = value;
                        // Margins carry over from the section being left.
                        newSection.LeftMargin = _section.LeftMargin;
                        newSection.TopMargin = _section.TopMargin;
                        newSection.RightMargin = _section.RightMargin;
                        newSection.BottomMargin = _section.BottomMargin;
                        if (! object.ReferenceEquals(newSection, _mainSection))
                        {
                            // Shapes drawn so far are added to the old section and a fresh canvas
                            // is created before the new section is added. Add then makes the new
                            // section current and, if its break is not None, counts a page.
                            AddReducedCurrentCanvas(true);
                            Add(newSection);
                        }
                    }
                }
            }
        }

        [Description("Specifies landscape (instead portrait) of the page for the document")]
        public bool Landscape
        {
            get
            {
                return _landscape;
            }
            set
            {
                // Width and height are swapped only when they disagree with the requested
                // orientation, so setting the same value twice does not swap back. For true, A4 at
                // 595.3 by 841.9 becomes 841.9 by 595.3.
                if (value && _section.PageSize.Width < _section.PageSize.Height ||
                    !value && _section.PageSize.Width > _section.PageSize.Height)
                {
                    _section.PageSize = new Size(_section.PageSize.Height, _section.PageSize.Width);
                }
                _landscape = value;
            }
        }

        /// <summary>
        /// Counted on the root section; Add increments it each time a page is opened.
        /// </summary>
        [Browsable(false)]
        public int CurrentPageIndex
        {
            get
            {
                return _mainSection.CurrentPageIndex;
            }
        }

        [Browsable(false)]
        public int Version
        {
            get
            {
                return _mainSection.Version;
            }
            set
            {
                _mainSection.Version = value;
            }
        }

        [Description("Gets the object that manages information for this document (title, author, etc).")]
        public IC1WordInfo Info
        {
            get { return _mainSection.Info; }
        }

        [Browsable(false)]
        public string Hyperlink
        {
            get
            {
                // Returns an empty string instead of null, so the value can be copied straight
                // onto shapes.
                if (_hyperlink != null)
                    return _hyperlink;
                else
                    return "";
            }
            set
            {
                _hyperlink = value;
            }
        }

        [Description("Specifies name of a creator (application/generator) of the document.")]
        public string Creator
        {
            get
            {
                return _mainSection.Generator;
            }
            set
            {
                _mainSection.Generator = value;
            }
        }

        [Description("Specifies whether the fit the shape by size for the text value on all drawing canvases.")]
        public bool FitShapesToText
        {
            get
            {
                return _fitShapesToText;
            }
            set
            {
                _fitShapesToText = value;
            }
        }

        [Description("Specifies whether shapes are rendered in a format backwards compatible with Word 2007 instead with Word 2010.")]
        public bool ShapesWord2007Compatible
        {
            get;
            set;
        }

        [Description("Specifies left indent of the document.")]
        public float LeftIndent
        {
            get
            {
                return _indentLeft;
            }
            set
            {
                _indentLeft = value;
            }
        }

        [Description("Specifies right indent of the document.")]
        public float RightIndent
        {
            get
            {
                return _indentRight;
            }
            set
            {
                _indentRight = value;
            }
        }
        [Description("Specifies indent for one level of a list of the document.")]
        public float ListLevelIndent
        {
            get
            {
                return _indentListLevel;
            }
            set
            {
                _indentListLevel = value;
            }
        }

        /// <summary>
        /// Margins read and write the current section, so after a section change they apply to the
        /// new section.
        /// </summary>
        [Description("Specifies left margin of the document.")]
        public float LeftMargin
        {
            get
            {
                return _section.LeftMargin;
            }
            set
            {
                _section.LeftMargin = value;
            }
        }

        [Description("Specifies right margin of the document.")]
        public float RightMargin
        {
            get
            {
                return _section.RightMargin;
            }
            set
            {
                _section.RightMargin = value;
            }
        }

        [Description("Specifies top margin of the document.")]
        public float TopMargin
        {
            get
            {
                return _section.TopMargin;
            }
            set
            {
                _section.TopMargin = value;
            }
        }

        [Description("Specifies bottom margin of the document.")]
        public float BottomMargin
        {
            get
            {
                return _section.BottomMargin;
            }
            set
            {
                _section.BottomMargin = value;
            }
        }

        [Browsable(false)]
        public Rect ClientRectangle
        {
            get
            {
                // Comes from the current section; CreateCanvas sizes new canvases from it.
                return _section.ClientRectangle;
            }
        }

        [Browsable(false)]
        public RtfObject Current
        {
            // Current object of the current section, not of the root.
            get { return _section.Current; }
        }

        [Browsable(false)]
        public int Count
        {
            // Counts only the top-level objects of the root section.
            get { return _mainSection.Count; }
        }

        [Browsable(false)]
        public RtfSection MainSection
        {
            get { return _mainSection; }
        }

        [Browsable(false)]
        public Pen CurrentPen
        {
            get { return _pen; }
        }

        [Browsable(false)]
        public Color CurrentColor
        {
            get { return _color; }
        }

        [Browsable(false)]
        public Font CurrentFont
        {
            get { return _font; }
        }

        [Browsable(false)]
        public RtfShape CurrentShape
        {
            get { return _shape; }
        }

        [Browsable(false)]
        public RtfDrawingCanvas CurrentCanvas
        {
            get { return _canvas; }
            // Setting this redirects the following drawing calls. The canvas it replaces is not
            // added to the document.
            set { _canvas = value; }
        }

        [Description("Specifies current culture (language) of the document.")]
        public System.Globalization.CultureInfo CurrentCulture
        {
            get { return _mainSection.Culture; }
            set
            {
                // The default culture follows the new value only while it is still the invariant
                // culture. The root section's culture is replaced every time.
                if (object.ReferenceEquals(_defaultCulture, System.Globalization.CultureInfo.InvariantCulture))
                    _defaultCulture = value;
                _mainSection.Culture = value;
            }
        }

        [Description("Specifies current horizontal alignment of the document.")]
        public RtfHorizontalAlignment CurrentAlignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        [Browsable(false)]
        public RtfSection CurrentSection
        {
            get { return _section; }
            internal set { _section = value; }
        }

        #endregion //Public properties

        #region Internal properties

        /// <summary>
        /// The same object as MainSection, typed as the inner document so callers can reach its
        /// font, color, style and list tables.
        /// </summary>
        internal RtfInnerDocument Inner
        {
            get { return _mainSection; }
        }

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

        internal bool IsFullRead
        {
            get { return _fullRead; }
            set { _fullRead = value; }
        }

        internal bool IsFullWrite
        {
            get { return _fullWrite; }
            set { _fullWrite = value; }
        }

        internal Color DefaultForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        internal Color DefaultBackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        internal Font DefaultFont
        {
            get { return _defaultFont; }
            set { _defaultFont = value; }
        }

        internal System.Globalization.CultureInfo DefaultCulture
        {
            get { return _defaultCulture; }
            set { _defaultCulture = value; }
        }
        internal bool SectionChanged
        {
            get { return _sectionChanged; }
            set { _sectionChanged = value; }
        }

        internal bool NewPage
        {
            get { return _newPage; }
            set { _newPage = value; }
        }

        internal bool NewLine
        {
            get { return _newLine; }
            set { _newLine = value; }
        }

        internal bool NewColumn
        {
            get { return _newColumn; }
            set { _newColumn = value; }
        }

        internal int ListLevel
        {
            get { return _listLevel; }
            set { _listLevel = value; }
        }
        internal int ListId
        {
            get { return _listId; }
            set { _listId = value; }
        }

        #endregion //Internal properties

        #region Public event

        /// <summary>
        /// Raised each time Add opens a page: for the first content object, at a pending page
        /// break, or when an added section has a break. The argument carries the content collection
        /// that receives that page's objects.
        /// </summary>
        public event RtfPageAddedHandler RtfPageAdded;

        internal virtual void OnRtfPageAdded(RtfPageAddedArgs e)
        {
            if (RtfPageAdded != null)
                RtfPageAdded(this, e);
        }

        #endregion //Public event

        #region Public methods

        public void SetClipRect(Rect rc)
        {
            _clipRect = rc;
        }

        public void ResetClipRect()
        {
            _clipRect = Rect.Empty;
        }

        public void ParseRtfText(string text)
        {
            // The text is encoded as ASCII, so every character above 127 becomes a question mark
            // before the reader sees it. Unlike LoadFromRtf, this method does not clear the root
            // section first.
            using (MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes(text), false))
            {
                RtfReader reader = new RtfReader(this, stream);

                if (reader != null)
                {
                    _mainSection.Read(reader);
                }
            }
        }

        public string ToRtfText()
        {
            // BeforeWrite adds the pending canvas and prepares the root section before it is
            // turned into RTF text.
            BeforeWrite();
            return _mainSection.ToString();
        }

        public void Load(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);

            // Dispatch is by extension, ignoring case. Any extension other than .docx, .xml and
            // .rtf, including none, is read as plain text.
            switch (fi.Extension.ToLower())
            {
                case ".docx":
                    LoadFromOpenXml(fileName);
                    break;

                case ".xml":
                    // The file is opened with FileShare.ReadWrite, so it can be read while another
                    // handle still has it open for writing.
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        LoadFromXml(stream);
                    break;

                case ".rtf":
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        LoadFromRtf(stream);
                    break;

                case ".txt":
                default:
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        LoadFromText(stream);
                    break;
            }
        }

        public void LoadFromOpenXml(string fileName)
        {
            // Existing content is cleared first, so the loaded file replaces it.
            _mainSection.Clear();
            OpenXmlReader reader = new OpenXmlReader(this);
            reader.Load(fileName);
        }

        internal void LoadFromXml(System.IO.Stream stream)
        {
            _mainSection.Clear();

            XmlTextReader reader = new XmlTextReader(stream);

            if (reader != null)
            {
                // With a null resolver the reader does not fetch external DTDs or entities while
                // parsing.
                reader.XmlResolver = null;
                _mainSection.Read(reader);
            }
        }

        public void LoadFromOpenXml(System.IO.Stream stream)
        {
            _mainSection.Clear();

            OpenXmlReader reader = new OpenXmlReader(this);
            // The zip package is disposed as soon as the reader has loaded from it.
            using (C1ZipFile zipFile = new C1ZipFile(stream))
            {
                reader.Load(zipFile);
            }
        }

        public void LoadFromRtf(System.IO.Stream stream)
        {
            _mainSection.Clear();

            RtfReader reader = new RtfReader(this, stream);

            if (reader != null)
            {
                _mainSection.Read(reader);
            }
        }

        public void LoadFromText(System.IO.Stream stream)
        {
            _mainSection.Clear();

            // The true argument lets a byte order mark choose the encoding.
            StreamReader reader = new System.IO.StreamReader(stream, true);

            if (reader != null)
            {
                _mainSection.Read(reader);
            }
        }

        public void Save(string fileName)
        {
            // Uses the same extension dispatch as Load. FileMode.Create truncates an existing
            // file, and RTF is written straight to the file stream with closable set to true.
            FileInfo fi = new FileInfo(fileName);
            switch (fi.Extension.ToLower())
            {
                case ".docx":
                    SaveToOpenXml(fileName);
                    break;

                case ".xml":
                    using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                        SaveToXml(stream);
                    break;

                case ".rtf":
                    using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                        SaveToRtf(stream, true);
                    break;

                case ".txt":
                default:
                    using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                        SaveToText(stream);
                    break;
            }
        }

        public void Save(Stream stream, FileFormat format)
        {
            // Any format value without its own case here is saved as RTF.
            switch (format)
            {
                case FileFormat.OpenXml:
                    SaveToOpenXml(stream);
                    break;
                case FileFormat.Rtf:
                    SaveToRtf(stream);
                    break;
                case FileFormat.Text:
                    SaveToText(stream);
                    break;
                default:
                    SaveToRtf(stream);
                    break;
            }
        }

        internal void SaveToOpenXml(string fileName)
        {
            BeforeWrite();
            OpenXmlWriter writer = new OpenXmlWriter(this);
            writer.Save(fileName);
        }

        internal void SaveToXml(Stream stream)
        {
            BeforeWrite();

            // The writer is flushed and closed in the finally block, so buffered XML is pushed out
            // even when Write throws.
            XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8);

            if (writer != null)
            {
                try
                {
                    _mainSection.Write(writer);
                }
                finally
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Saves the document in Open XML format into specified stream.
        /// </summary>
        internal void SaveToOpenXml(Stream stream)
        {
            BeforeWrite();
            OpenXmlWriter writer = new OpenXmlWriter(this);

            C1ZipFile package = new C1ZipFile(stream, true);
            writer.Save(package);
        }

        /// <summary>
        /// Saves the document in RTF format into specified stream.
        /// </summary>
        internal void SaveToRtf(Stream stream)
        {
            // A caller's MemoryStream is written directly. Any other stream gets the RTF in a
            // temporary MemoryStream first, which is then copied in one Write and disposed. In
            // both cases the writer is created with closable false.
            bool closable = false;
            MemoryStream ms = stream as MemoryStream;
            if (ms == null)
            {
                ms = new MemoryStream();
                closable = true;
            }
            SaveToRtf(ms, false);
            if (closable)
            {
                ms.Seek(0, SeekOrigin.Begin);
                byte[] buffer = ms.ToArray();
                stream.Write(buffer, 0, buffer.Length);
                ms.Dispose();
            }
        }
        internal void SaveToRtf(Stream stream, bool closable)
        {
            BeforeWrite();

            // The using block disposes the writer after the root section has written itself.
            using (RtfWriter writer = new RtfWriter(this, stream, closable))
            {
                _mainSection.Write(writer);
            }
        }

        public void SaveToText(Stream stream)
        {
            BeforeWrite();

            // Text is written in the platform default encoding. Disposing the StreamWriter also
            // disposes the stream passed in.
            using (StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.Default))
            {
                _mainSection.Write(writer);
            }
        }

        #endregion //Public methods

        #region Private methods
        private void BeforeWrite()
        {
            // Shapes still on the current canvas are added to the current section, without
            // creating a new canvas, before the root prepares for writing. Every save method and
            // ToRtfText start here.
            AddReducedCurrentCanvas(false);
            _mainSection.BeforeWrite(this);
        }
        #endregion Private methods

        #region Helper

        /// <summary>
        /// Removes all objects that are contained by the document.
        /// </summary>
        public void Clear()
        {
            // Only the root section is cleared. The current font, color, canvas and page flags
            // stay as they are.
            _mainSection.Clear();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _mainSection.GetEnumerator();
        }

        /// <summary>
        /// Copies all the items of the specified RTF document to this document.
        /// </summary>
        /// <param name="other">Source document.</param>
        public void Merging(ElbeLioDocument other)
        {
            Merging(other, null);
        }

        /// <summary>
        /// Copies all the items of the specified RTF document.
        /// </summary>
        /// <param name="other">Source document.</param>
        /// <param name="content">The destination RTF content (document, table, etc) that is a collection of RTF objects (paragraphs, table rows, etc).</param>
        public void Merging(ElbeLioDocument other, IRtfContent content)
        {
            // The other document's fonts and colors are registered in this document's tables,
            // reusing entries that match, so merged content can still resolve its references.
            // Styles are added as they are, and a non-null list table from the other document
            // replaces this one outright.
            foreach (RtfFont rtfFont in other.Inner.Fonts)
                SetFont(rtfFont.Font, false);
            foreach (RtfColor rtfColor in other.Inner.Colors)
                GetColorIndex(rtfColor.Color);
            foreach (RtfStyle rtfStyle in other.Inner.Styles)
                _mainSection.Styles.Add(rtfStyle);
            if (other.Inner.ListTable != null)
                _mainSection.ListTable = other.Inner.ListTable;

            // With a target content, each object is added to it directly. Without one, objects go
            // through Add, so pending page breaks and section changes apply.
            foreach (RtfObject rtfObject in other.Inner.Content)
            {
                if (content != null)
                    content.Add(rtfObject);
                else
                    Add(rtfObject);
            }
        }

        public void Add(RtfObject obj)
        {
            // A section object becomes the current section and is appended to the root. A section
            // with a break counts as a new page and raises RtfPageAdded, and it clears any pending
            // page or section change.
            if (obj is RtfSection)
            {
                _section = (RtfSection)obj;
                _mainSection.Add(_section);
                if (_section.SectionBreak != RtfSectionBreak.None)
                {
                    _mainSection.CurrentPageIndex++;
                    OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
                }
                _sectionChanged = false;
                _newPage = false;
            }
            else
            {
                // Any other object first settles a pending page.
                if (_newPage)
                {
                    // The very first content object opens page one without a page break.
                    if (_newDocument)
                    {
                        _sectionChanged = false;
                        _newDocument = false;
                        _newPage = false;
                        OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
                    }
                    else
                    {
                        _newPage = false;
                        // After SetPageSettings has made a new current section, and past the first
                        // page, that section is appended to the root in place of a page break.
                        if (CurrentPageIndex > 0 && _sectionChanged)
                        {
                            _mainSection.Add(_section);
                        }
                        else
                        {
                            // Otherwise a page break is added. When the object is a table, an
                            // empty paragraph is placed between the break and the table.
                            _section.Add(new RtfPageBreak());
                            if (obj is RtfTable)
                                _section.Add(new RtfParagraph());
                        }
                        OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
                        _sectionChanged = false;
                    }

                    // Incremented for every settled page, the first one included.
                    _mainSection.CurrentPageIndex++;
                }

                // RtfEmpty objects only trigger the page logic above; they are not stored.
                if (!(obj is RtfEmpty))
                    _section.Add(obj);
            }
        }

        public RtfShape AddShape(DrawingShape shape)
        {
            // The shape goes onto the current canvas, which enters the document only when that
            // canvas is added to a section.
            return _canvas.AddShape(shape);
        }

        #endregion //Helper

        #region List

        /// <summary>
        /// Turns 1 to 5999 into Roman numerals place by place using the table above; any other
        /// value is returned as a decimal string. For 1994 the digits 1, 9, 9 and 4 give M, CM, XC
        /// and IV, so the result is MCMXCIV.
        /// </summary>
        private static string IntToRoman(int value)
        {
            if (value < 1 || value >= 6000)
            {
                return value.ToString();
            }

            StringBuilder sb = new StringBuilder(15);
            for (int i = 0; i < 4; i++)
            {
                // currExp is 1000, 100, 10 and then 1. number is the digit at that place, and it
                // is subtracted out of value before the next place.
                int currExp = (int)Math.Pow(10.0, 3 - i);
                int number = value / currExp;
                value = value - number * currExp;
                if (number > 0)
                {
                    sb.Append(_romanDigits[number - 1, i]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The three bullet types share one marker character, and None gives empty text. Numbered
        /// levels get a pattern of %n placeholders for the last one to three levels, chosen by how
        /// many entries LevelNumbers has. With two entries, level 5 gives %4.%5.; with one entry it
        /// gives %5.; a level too low for the entry count falls back to the single form.
        /// </summary>
        private static string GetText(RtfListLevel listLevel)
        {
            switch (listLevel.ListType)
            {
                case RtfListType.Bullet:
                    return "\uF0B7";
                case RtfListType.EnclosedCircle:
                    return "\uF0B7";
                case RtfListType.FullWidthBullet:
                    return "\uF0B7";
                case RtfListType.None:
                    return string.Empty;
            }
            int[] levelNumbers = listLevel.LevelNumbers;
            if (levelNumbers.Length == 3 && listLevel.Level >= 3)
            {
                return string.Format("%{0}.%{1}.%{2}.", (listLevel.Level - 2), (listLevel.Level - 1), listLevel.Level);
            }
            else if (levelNumbers.Length == 2 && listLevel.Level >= 2)
            {
                return string.Format("%{0}.%{1}.", (listLevel.Level - 1), listLevel.Level);
            }
            return string.Format("%{0}.", listLevel.Level);
        }

        /// <summary>
        /// Returns the template's own list id when it is positive. Otherwise it looks in the
        /// template's owner table for the first template of the same list type and takes that
        /// template's list id, or its Id when that is not positive, and stores the result on both.
        /// With no owner table or no match the result is 0.
        /// </summary>
        internal int GetListId(RtfListTemplate template)
        {
            int listId = template.ListId;
            if (listId > 0)
                return listId;
            RtfListType listType = template.ListType;
            listId = 0;
            RtfListTable listTable = template.Owner as RtfListTable;
            if (listTable != null)
            {
                for (int i = 0; i < listTable.Count; i++)
                {
                    var tmpl = listTable[i] as RtfListTemplate;
                    if (tmpl != null && tmpl.ListType == listType)
                    {
                        listId = tmpl.ListId > 0 ? tmpl.ListId : tmpl.Id;
                        template.ListId = tmpl.ListId = listId;
                        return listId;
                    }
                }
            }
            return listId;
        }

        /// <summary>
        /// Returns the first template of the requested type in the root list table, creating the
        /// table if there is none. If no template matches, it builds a new nine-level one, adds it,
        /// and sets its list id to the new table count, so the first template added gets id 1.
        /// </summary>
        internal RtfListTemplate GetListTemplate(RtfListType listType)
        {
            RtfListTemplate template = null;
            RtfListTable listTable = _mainSection.ListTable;
            if (listTable == null)
            {
                listTable = new RtfListTable(_mainSection);
                listTable.IsHybrid = false;
                _mainSection.ListTable = listTable;
            }
            else
            {
                for (int i = 0; i < listTable.Count; i++)
                {
                    var tmpl = listTable[i] as RtfListTemplate;
                    if (tmpl != null && tmpl.ListType == listType)
                    {
                        template = tmpl;
                        break;
                    }
                }
            }
            if (template == null)
            {
                template = new RtfListTemplate(listTable);
                // TemplateId comes from the table object's hash code, so templates created in the
                // same table get the same value.
                template.TemplateId = listTable.GetHashCode();
                template.LevelCount = 9;
                template.ListType = listType;
                listTable.Add(template);
                template.ListId = listTable.Count;
                List<int> levelNumbers = new List<int>();
                for (int i = 0; i < template.LevelCount; i++)
                {
                    RtfListLevel level = new RtfListLevel(template);
                    int currLevel = i + 1;
                    if (listType == RtfListType.CardinalTextNumber)
                    {
                        levelNumbers.Add(i * 2 + 3);
                    }
                    else
                    {
                        int prevIndex = levelNumbers.Count;
                        if (prevIndex > 0)
                            levelNumbers[prevIndex - 1] = prevIndex;
                        else
                            levelNumbers.Add(1 + prevIndex);
                    }

                    level.StartAt = 1;
                    level.ListType = listType;
                    level.Level = currLevel;
                    level.LevelNumbers = levelNumbers.ToArray();
                    level.LevelText = GetText(level);
                    // Each level is indented by its 1-based number times ListLevelIndent, with a
                    // matching tab stop and a hanging indent of one step. With 36, level 2 sits at
                    // 72 points and its marker hangs back to 36.
                    float indent = currLevel * this.ListLevelIndent;
                    List<float> tabIndents = new List<float>();
                    tabIndents.Add(indent);
                    level.Paragraph.TabIndents = tabIndents.ToArray();
                    level.Paragraph.LeftIndent = indent;
                    level.Paragraph.Hanging = this.ListLevelIndent;
                    level.Paragraph.Font = this.CurrentFont;
                    // Marker text uses the default font. For the three bullet types it is swapped
                    // for the Symbol family at the same size and style.
                    Font f = this.DefaultFont;
                    switch (listType)
                    {
                        case RtfListType.Bullet:
                        case RtfListType.EnclosedCircle:
                        case RtfListType.FullWidthBullet:
                            f = new Font("Symbol", f.Size, f.Style);
                            break;
                        default:
                            break;
                    }
                    level.Text.Font = f;
                    template.Add(level);
                }
            }
            return template;
        }

        /// <summary>
        /// Each pair is a 1-based list level and its text; a key of 0 or less gives a plain
        /// paragraph with no marker. For (1, a), (2, b), (0, c) it adds three paragraphs, the first
        /// two with markers at levels 0 and 1 of the same list id, and returns only those two
        /// markers.
        /// </summary>
        public RtfListText[] AddListTexts(RtfListType listType, params KeyValuePair<int, string>[] pairs)
        {
            // Applying the current font and color again registers them in the tables before the
            // paragraphs use them.
            SetFont(_font);
            SetColor(_color);
            List<RtfListText> list = new List<RtfListText>();
            RtfListTemplate template = GetListTemplate(listType);
            StringFormat sf = new StringFormat();
            ListId = GetListId(template);
            for (int i = 0; i < pairs.Length; i++)
            {
                KeyValuePair<int, string> pair = pairs[i];
                RtfParagraph paragraph = new RtfParagraph(_section);
                if (pair.Key > 0)
                {
                    RtfListText list_text = new RtfListText(paragraph.Content);
                    list_text.ListLevel = pair.Key - 1;
                    list_text.ListId = ListId;
                    paragraph.Add(list_text);
                    list.Add(list_text);
                }
                // The text is appended after the marker, using the current font and a default
                // StringFormat.
                SetParagraph(paragraph, pair.Value, _font, sf, 0);
                // Each paragraph goes through Add, so a pending page break is settled first.
                Add(paragraph);
            }
            return list.ToArray();
        }
        #endregion //List

        #region Text

        #region Text at RtfParagraph

        /// <summary>
        /// Gets RtfParagraph with specified text and using the current color, font and alignment.
        /// </summary>
        /// <returns>RtfParagraph added.</returns>
        public RtfParagraph AddParagraph(string text)
        {
            return AddParagraph(text, _font, _color, _alignment);
        }

        /// <summary>
        /// Gets RtfParagraph with specified text and font and using the current color and alignment.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        /// <returns>RtfParagraph added.</returns>
        public RtfParagraph AddParagraph(string text, Font font)
        {
            return AddParagraph(text, font, _color, _alignment);
        }

        /// <summary>
        /// Gets RtfParagraph with specified text, font and color and using the current alignment.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="clr">Color to use.</param>
        /// <returns>RtfParagraph added.</returns>
        public RtfParagraph AddParagraph(string text, Font font, Color clr)
        {
            return AddParagraph(text, font, clr, _alignment);
        }

        /// <summary>
        /// Gets RtfParagraph with specified text, font, color and alignment.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="clr">Color to use.</param>
        /// <param name="align">RtfHorizontalAlignment enum values.</param>
        /// <returns>RtfParagraph added.</returns>
        public RtfParagraph AddParagraph(string text, Font font, Color clr, RtfHorizontalAlignment align)
        {
            // The font and color become current and are registered, so they stay in effect for
            // later calls that do not pass them.
            SetFont(font);
            SetColor(clr);
            // GetParagraph builds the paragraph in the current section with the now-current font
            // and color. Add then places it after settling any pending page.
            RtfParagraph p = GetParagraph(text);
            p.Alignment = align;
            Add(p);
            return p;
        }

        #endregion //Text at RtfParagraph

        #region Image at RtfPicture

        /// <summary>
        /// Adds RtfPicture at the document, using the current alignment.
        /// </summary>
        /// <param name="image">GcBitmap object.</param>
        /// <returns>RtfPicture added.</returns>
        public RtfPicture AddPicture(GcBitmap image)
        {
            return AddPicture(image, _alignment);
        }

        /// <summary>
        /// Adds picture at the shape.
        /// </summary>
        /// <param name="image">GcBitmap object.</param>
        /// <param name="align">RtfHorizontalAlignment enum.</param>
        /// <returns>RtfPicture.</returns>
        public RtfPicture AddPicture(GcBitmap image, RtfHorizontalAlignment align)
        {
            // The picture belongs to the current section and is placed inline through Add.
            RtfPicture pic = new RtfPicture(_section, image);
            pic.Alignment = align;
            Add(pic);
            return pic;
        }

        public RtfShape AddPicture(GcBitmap image, ShapeWrapType wrap, ZIndexType zIndex = ZIndexType.Default)
        {
            // A floating picture shape rather than an inline picture. Its z-index and wrap type
            // are set before it goes through Add, not onto the canvas.
            RtfPictureShape shape = new RtfPictureShape(image, -1, -1);
            shape.ZIndex = zIndex;
            shape.Wrap = wrap;
            Add(shape);
            return shape;
        }

        /// <summary>
        /// Adds picture at the shape.
        /// </summary>
        /// <param name="image">WriteableBitmap object.</param>
        /// <returns>RtfPicture.</returns>
        public RtfPicture AddPicture(WriteableBitmap image)
        {
            return AddPicture(image, _alignment);
        }

        /// <summary>
        /// Adds picture at the shape.
        /// </summary>
        /// <param name="image">WriteableBitmap object.</param>
        /// <param name="align">RtfHorizontalAlignment enum.</param>
        /// <returns>RtfPicture.</returns>
        public RtfPicture AddPicture(WriteableBitmap image, RtfHorizontalAlignment align)
        {
            // Writeable bitmaps are stored as PNG.
            RtfPicture pic = new RtfPicture(_section, image, ImageFormat.Png);
            pic.Alignment = align;
            Add(pic);
            return pic;
        }
        public RtfShape AddPicture(WriteableBitmap image, ShapeWrapType wrap, ZIndexType zIndex = ZIndexType.Default)
        {
            RtfPictureShape shape = new RtfPictureShape(image, 0, 0);
            shape.ZIndex = zIndex;
            shape.Wrap = wrap;
            Add(shape);
            return shape;
        }

        #endregion //Raster Image

        #region Bookmark

        public void AddBookmark(string name)
        {
            // Start and end are added back to back, so the bookmark marks a point rather than a
            // range of text.
            AddBookmarkStart(name);
            AddBookmarkEnd(name);
        }

        public RtfBookmarkStart AddBookmarkStart(string name)
        {
            RtfBookmarkStart bookmark = new RtfBookmarkStart(name);
            Add(bookmark);
            return bookmark;
        }

        public RtfBookmarkEnd AddBookmarkEnd(string name)
        {
            RtfBookmarkEnd bookmark = new RtfBookmarkEnd(name);
            Add(bookmark);
            return bookmark;
        }

        #endregion //Bookmark

        #region Field

        public RtfHyperlink AddLink(string target)
        {
            return AddLink(target, null);
        }

        public RtfHyperlink AddLink(string target, IRtfContent content)
        {
            // Without a target content, the link goes through Add and its page logic. With one, it
            // is placed in that content directly.
            RtfHyperlink field = new RtfHyperlink(target);
            if (content == null)
                Add(field);
            else
                content.Add(field);
            return field;
        }

        #endregion //Field

        #endregion //Text

        #region Shapes

        /// <summary>
        /// The current canvas is added to the section first. Then a new canvas covering rc becomes
        /// current and receives the following shapes.
        /// </summary>
        public RtfDrawingCanvas AddCanvas(Rect rc)
        {
            AddReducedCurrentCanvas(false);
            _canvas = CreateCanvas(_section, rc);
            return _canvas;
        }

        public void ShapeRotation(float rotation)
        {
            // Acts on the last drawn shape and throws when there is none.
            if (_shape == null)
                throw new System.InvalidOperationException(Strings.Errors.NoSelectedShape);

            // Degrees are converted to radians and scaled by 187746.8; 90 degrees gives about
            // 294,912.
            float radian = (float)(rotation * (Math.PI / 180));
            _shape.Rotation = 187746.8f * radian;
        }

        public void ShapeFillOpacity(int opacity)
        {
            if (_shape == null)
                throw new System.InvalidOperationException(Strings.Errors.NoSelectedShape);

            // Converts a percentage to the shape's 65536-based opacity using integer math: 50
            // gives 32768 and 100 gives 65536.
            _shape.FillOpacity = 65536 * opacity / 100;
        }

        public void ShapeHyperlink(string source)
        {
            if (_shape == null)
                throw new System.InvalidOperationException(Strings.Errors.NoSelectedShape);

            _shape.Hyperlink = source;
        }

        #endregion //Shapes

        #region Path

        /// <summary>
        /// Sets the pen and color and starts collecting a path on the current canvas. Until
        /// EndPath, line, polyline, polygon, fill polygon, Bézier and arc calls add points to that
        /// path.
        /// </summary>
        internal void BeginPath(Pen pen, System.Windows.Media.Color clr)
        {
            SetPen(pen);
            SetColor(clr);
            _pathShape = new RtfPathShape(_canvas);
        }

        /// <summary>
        /// Applies the collected points, open or closed, and makes the path the current shape, so a
        /// following fill or image can reuse it.
        /// </summary>
        internal void EndPath(bool closed)
        {
            _pathShape.ApplyPath(closed);
            _shape = _pathShape;
            _pathShape = null;
        }

        internal void FillStroke(bool close, bool fill, bool stroke)
        {
            FillStroke(close, fill, stroke, _fillMode);
        }

        internal void FillStroke(bool close, bool fill, bool stroke, FillMode mode)
        {
        }

        internal void SetFillMode(FillMode mode)
        {
            _fillMode = mode;
        }

        #endregion Path

        #region Lines

        public void DrawLine(Pen pen, Point pt1, Point pt2)
        {
            DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
        }

        /// <summary>
        /// A null or fully transparent pen draws nothing. Outside a path, a line shape is created
        /// and becomes current; inside a path, both end points are appended instead. Line width is
        /// the pen width times 9525, rounded, so a 1.5 pen gives 14288.
        /// </summary>
        public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                _pathShape.AddPolyLine(x1, y1);
                _pathShape.AddPolyLine(x2, y2);
                shape = _pathShape;
            }
            else
                shape = _shape = _canvas.GetLine((float)x1, (float)y1, (float)x2, (float)y2);

            shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            shape.Hyperlink = Hyperlink;
            shape.LineColor = pen.Color;
        }
        /// <summary>
        /// Follows the same rules as DrawLine, appending every point when a path is open.
        /// </summary>
        public void DrawPolyline(Pen pen, Point[] points)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                    _pathShape.AddPolyLine(points[i].X, points[i].Y);
                shape = _pathShape;
            }
            else
                shape = _shape = _canvas.GetPolyline(points);

            shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            shape.Hyperlink = Hyperlink;
            shape.LineColor = pen.Color;
        }

        /// <summary>
        /// Outside a path, the new polygon gets IsLine set to true; inside a path, the points are
        /// appended.
        /// </summary>
        public void DrawPolygon(Pen pen, Point[] points)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                    _pathShape.AddPolyLine(points[i].X, points[i].Y);
                shape = _pathShape;
            }
            else
            {
                shape = _shape = _canvas.GetPolygon(points);
                shape.IsLine = true;
            }

            shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            shape.Hyperlink = Hyperlink;
            shape.LineColor = pen.Color;
        }

        /// <summary>
        /// The fill target is chosen in this order: the open path; the last shape when it is a path
        /// whose Contains accepts all the points; otherwise a new polygon with IsLine false.
        /// Opacity is alpha scaled to 65536 with integer math, so alpha 128 gives 32896.
        /// </summary>
        public void FillPolygon(System.Windows.Media.Color clr, Point[] points)
        {
            if (clr.A == 0)
                return;
            SetColor(clr);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                    _pathShape.AddPolyLine(points[i].X, points[i].Y);
                shape = _pathShape;
            }
            else if (_shape is RtfPathShape && ((RtfPathShape)_shape).Contains(points))
            {
                shape = _shape;
            }
            else
            {
                shape = _shape = _canvas.GetPolygon(points);
                shape.IsLine = false;
            }

            shape.FillOpacity = 65536 * (int)clr.A / 255;
            shape.FillColor = clr;
            shape.IsFilled = true;
        }
        #endregion //Lines

        #region Bezier

        /// <summary>
        /// Bézier input is a start point plus three points per curve, so 4, 7 or 10 points are
        /// accepted and 5 or 6 throw. The count is checked before the pen, so a wrong count throws
        /// even for an invisible pen.
        /// </summary>
        public void DrawBeziers(Pen pen, Point[] points)
        {
            if (points.Length < 4 || points.Length % 3 != 1)
                throw new System.InvalidOperationException(Strings.Errors.BeziersRequires);
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                    _pathShape.AddPolyCurve(points[i].X, points[i].Y);
                shape = _pathShape;
            }
            else
                shape = _shape = _canvas.GetCurve(points);

            shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            shape.Hyperlink = Hyperlink;
            shape.LineColor = pen.Color;
            shape.IsLine = true;

            FillStroke(false, false, true);
        }

        /// <summary>
        /// Only closed curves, whose first and last points are equal, are filled; other curves
        /// return without drawing, as do transparent colors. The fill target is chosen as in
        /// FillPolygon.
        /// </summary>
        public void FillBeziers(System.Windows.Media.Color clr, Point[] points)
        {
            if (points.Length < 4 || points.Length % 3 != 1)
                throw new System.InvalidOperationException(Strings.Errors.BeziersRequires);
            if (points[0].X != points[points.Length - 1].X || points[0].Y != points[points.Length - 1].Y)
                return;
            if (clr.A == 0)
                return;
            SetColor(clr);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                    _pathShape.AddPolyCurve(points[i].X, points[i].Y);
                shape = _pathShape;
            }
            else if (_shape is RtfPathShape && ((RtfPathShape)_shape).Contains(points))
            {
                shape = _shape;
            }
            else
            {
                shape = _shape = _canvas.GetCurve(points);
                shape.IsLine = false;
            }

            shape.FillOpacity = 65536 * (int)clr.A / 255;
            shape.FillColor = clr;
            shape.IsFilled = true;
        }

        #endregion //Bezier

        #region Paths

        /// <summary>
        /// Always makes a new poly shape from the points and their type bytes, even while a path is
        /// being collected.
        /// </summary>
        public void DrawPath(Pen pen, Point[] points, byte[] types, bool close)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            RtfShape shape;
            shape = _shape = _canvas.GetPolyShape(points, types, close);

            shape.LineWidth = (int)Math.Round((9525 * pen.Width));
            shape.Hyperlink = Hyperlink;
            shape.LineColor = pen.Color;

        }

        /// <summary>
        /// Always builds a closed poly shape from the points and type bytes, and it becomes the
        /// current shape.
        /// </summary>
        public void FillPath(System.Windows.Media.Color clr, Point[] points, byte[] types, bool winding)
        {
            if (clr.A == 0)
                return;
            SetColor(clr);

            RtfShape shape;
            shape = _shape = _canvas.GetPolyShape(points, types, true);

            shape.FillOpacity = 65536 * (int)clr.A / 255;
            shape.FillColor = clr;
            shape.IsFilled = true;
        }

        #endregion //Paths

        #region Rectangles

        public void DrawRectangle(Pen pen, double x, double y, double width, double height)
        {
            DrawRectangle(pen, new Rect(x, y, width, height));
        }

        /// <summary>
        /// Outline rectangles become the current shape with IsLine true.
        /// </summary>
        public void DrawRectangle(Pen pen, Rect rc)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            _shape = _canvas.GetRectangle(rc);

            _shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            _shape.Hyperlink = Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillRectangle(System.Windows.Media.Color clr, double x, double y, double width, double height)
        {
            FillRectangle(clr, new Rect(x, y, width, height));
        }

        /// <summary>
        /// When the last shape is a path whose bounds lie inside rc, that path is filled instead of
        /// creating a new rectangle.
        /// </summary>
        public void FillRectangle(System.Windows.Media.Color clr, Rect rc)
        {
            if (clr.A == 0)
                return;
            SetColor(clr);

            if (_shape is RtfPathShape && rc.Contains(_shape.Rectangle))
                _shape.FillColor = clr;
            else
            {
                _shape = _canvas.GetRectangle(rc);
                _shape.IsLine = false;
            }

            _shape.FillOpacity = 65536 * (int)clr.A / 255;
            _shape.FillColor = clr;
            _shape.IsFilled = true;
        }

        public void DrawRectangle(Pen pen, Rect rc, Size corners)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            // The corner size becomes the canvas rounding value as ten times width plus height;
            // corners of 5 by 5 give 100.
            double angle = 10 * (corners.Width + corners.Height);
            _shape = _canvas.GetRoundRectangle(rc, angle);

            _shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            _shape.Hyperlink = Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillRectangle(System.Windows.Media.Color clr, Rect rc, Size corners)
        {
            if (clr.A == 0)
                return;
            SetColor(clr);

            double angle = 10 * (corners.Width + corners.Height);
            // A zero value falls back to a plain rectangle.
            if (angle > 0)
                _shape = _canvas.GetRoundRectangle(rc, angle);
            else
                _shape = _canvas.GetRectangle(rc);

            _shape.FillOpacity = 65536 * (int)clr.A / 255;
            _shape.FillColor = clr;
            _shape.IsFilled = true;
            _shape.IsLine = false;
        }
        #endregion //Rectangles

        #region Ellipses

        public void DrawEllipse(Pen pen, double x, double y, double width, double height)
        {
            DrawEllipse(pen, new Rect(x, y, width, height));
        }

        public void DrawEllipse(Pen pen, Rect rc)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            _shape = _canvas.GetEllipse(rc);

            _shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            _shape.Hyperlink = Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillEllipse(System.Windows.Media.Color clr, double x, double y, double width, double height)
        {
            FillEllipse(clr, new Rect(x, y, width, height));
        }

        public void FillEllipse(System.Windows.Media.Color clr, Rect rc)
        {
            if (clr.A == 0)
                return;
            SetColor(clr);

            _shape = _canvas.GetEllipse(rc);

            _shape.FillOpacity = 65536 * (int)clr.A / 255;
            _shape.FillColor = clr;
            _shape.IsFilled = true;
            _shape.IsLine = false;
        }

        #endregion //Ellipses

        #region Pies

        /// <summary>
        /// Outline and fill both create a new pie shape from the angles in degrees; neither reuses
        /// the last shape.
        /// </summary>
        public void DrawPie(Pen pen, Rect rc, float startAngle, float sweepAngle)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            _shape = _canvas.GetPie(rc, startAngle, sweepAngle, true);

            _shape.LineWidth = (int)Math.Round(9525 * pen.Width);
            _shape.Hyperlink = Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillPie(System.Windows.Media.Color clr, Rect rc, float startAngle, float sweepAngle)
        {
            if (clr.A == 0)
                return;
            SetColor(clr);

            _shape = _canvas.GetPie(rc, startAngle, sweepAngle, true);

            _shape.FillOpacity = 65536 * (int)clr.A / 255;
            _shape.FillColor = clr;
            _shape.IsFilled = true;
            _shape.IsLine = false;
        }

        #endregion //Pies

        #region Arcs

        /// <summary>
        /// Inside a path, the arc is turned into Bézier points by ArcToCurves and appended. Outside
        /// a path, it becomes its own arc shape.
        /// </summary>
        public void DrawArc(Pen pen, Rect rc, float startAngle, float sweepAngle)
        {
            if (pen == null || pen.Color.A == 0)
                return;
            SetPen(pen);

            if (_pathShape != null)
            {
                Point[] points = ArcToCurves(rc, startAngle, sweepAngle);
                for (int i = 0; i < points.Length; i++)
                    _pathShape.AddPolyCurve(points[i].X, points[i].Y);
            }
            else
            {
                _shape = _canvas.GetArc(rc, startAngle, sweepAngle, true);

                _shape.LineWidth = (int)Math.Round(9525 * pen.Width);
                _shape.Hyperlink = Hyperlink;
                _shape.LineColor = pen.Color;
                _shape.IsLine = true;
            }
        }

        /// <summary>
        /// Turns an elliptical arc in rc into cubic Bézier points: a start point followed by three
        /// points per curve. Angles are in degrees with y flipped, so 90 is the top of the ellipse,
        /// and sweeps beyond plus or minus 360 are clamped. An empty rc gives no points.
        /// </summary>
        private Point[] ArcToCurves(Rect rc, float startAngle, float sweepAngle)
        {
            if (rc.IsEmpty)
                return new Point[] { };

            List<Point> list = new List<Point>();

            if (sweepAngle > 360)
                sweepAngle = 360;
            else if (sweepAngle < -360)
                sweepAngle = -360;

            // A full ellipse starting at 0 is built from four fixed curves that start and end at
            // the right-middle point, 13 points in all. Here h2 is half the width and w2 is half
            // the height.
            if (startAngle == 0 && sweepAngle == 360)
            {
                double x = rc.X;
                double y = rc.Y;
                double w = rc.Width;
                double h2 = rc.Width / 2;
                float kappa1 = (float)(h2 * QT_PATH_KAPPA);
                double h = rc.Height;
                double w2 = rc.Height / 2;
                float kappa2 = (float)(w2 * QT_PATH_KAPPA);

                list.Add(new Point(x + w, y + w2));
                list.Add(new Point(x + w, y + w2 + kappa2));
                list.Add(new Point(x + h2 + kappa1, y + h));
                list.Add(new Point(x + h2, y + h));
                list.Add(new Point(x + h2 - kappa1, y + h));
                list.Add(new Point(x, y + w2 + kappa2));
                list.Add(new Point(x, y + w2));
                list.Add(new Point(x, y + w2 - kappa2));
                list.Add(new Point(x + h2 - kappa1, y));
                list.Add(new Point(x + h2, y));
                list.Add(new Point(x + h2 + kappa1, y));
                list.Add(new Point(x + w, y + w2 - kappa2));
                list.Add(new Point(x + w, y + w2));
            }
            else
            {
                double h2 = rc.Width / 2;
                double w2 = rc.Height / 2;
                // One curve per started 90 degrees: a 135 degree sweep gives two curves of 67.5
                // degrees and 7 points. A zero sweep gives just the start point.
                int arcSegments = (int)Math.Ceiling((double)(Math.Abs(sweepAngle) / 90));
                if (arcSegments == 0)
                {
                    float th1 = (float)(Math.PI * startAngle / 180);
                    list.Add(new Point(rc.X + h2 + h2 * (float)Math.Cos(th1), rc.Y + w2 - w2 * (float)Math.Sin(th1)));
                }
                else
                {
                    float th = (float)(Math.PI * sweepAngle / (180 * arcSegments));
                    for (int i = 0; i < arcSegments; ++i)
                    {
                        float th1 = (float)(Math.PI * startAngle / 180 + i * th);
                        float cath1 = (float)Math.Cos(th1);
                        float sinth1 = (float)Math.Sin(th1);
                        float cath2 = (float)Math.Cos(th1 + th);
                        float sinth2 = (float)Math.Sin(th1 + th);
                        Point pt1 = new Point(rc.X + h2 + h2 * cath1, rc.Y + w2 - w2 * sinth1);
                        Point pt5 = new Point(rc.X + h2 + h2 * cath2, rc.Y + w2 - w2 * sinth2);
                        // dx and dy are the ellipse's tangent at each end of the curve. The sign
                        // of the sweep points them along the direction of travel, and SetLength
                        // places the control points along them.
                        double dx1 = -h2 * sinth1;
                        double dy1 = -w2 * cath1;
                        double dx2 = -h2 * sinth2;
                        double dy2 = -w2 * cath2;
                        // kappa is the constant scaled by the curve's angle over 90 degrees, so a
                        // 67.5 degree curve uses three quarters of it.
                        float kappa = (float)(QT_PATH_KAPPA * Math.Abs(th) * 2 / Math.PI);
                        if (i == 0)
                        {
                            list.Add(pt1);
                        }
                        int sign = Math.Sign(sweepAngle);
                        list.Add(SetLength(pt1, new Point(pt1.X + sign * dx1, pt1.Y + sign * dy1), kappa));
                        list.Add(SetLength(pt5, new Point(pt5.X - sign * dx2, pt5.Y - sign * dy2), kappa));
                        list.Add(pt5);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the point at distance kappa from pt1 toward pt2: it first steps one unit along
        /// that direction, then scales the unit step by kappa. For pt1 (0,0), pt2 (3,4) and kappa
        /// 0.5 the result is (0.3, 0.4). Equal points give NaN coordinates.
        /// </summary>
        private Point SetLength(Point pt1, Point pt2, float kappa)
        {
            double x = pt2.X - pt1.X;
            double y = pt2.Y - pt1.Y;
            float s = (float)Math.Sqrt(x * x + y * y);
            Point pt = new Point(pt1.X + x / s, pt1.Y + y / s);
            x = pt.X - pt1.X;
            y = pt.Y - pt1.Y;
            s = (float)Math.Sqrt(x * x + y * y) * kappa;
            return new Point(pt1.X + x * s, pt1.Y + y * s);
        }

        #endregion //Arcs

        #region FrameworkElement drawing

        /// <summary>
        /// The element's render size in pixels is converted to points and fitted into rc by stretch
        /// and alignment. The element is drawn at the fitted rectangle and clipped to rc.
        /// </summary>
        public void DrawElement(FrameworkElement e, Rect rc, ContentAlignment align, Stretch stretch)
        {
            System.Windows.Size sz = ToPoints(e.RenderSize);
            Rect rcContent = GetContentRectangle(sz, rc, align, stretch);
            DrawElementInternal(e, rcContent, rc);
        }

        public void DrawElement(FrameworkElement e, Rect rc, Rect rcClip)
        {
            DrawElementInternal(e, rc, rcClip);
        }

        public void DrawElement(FrameworkElement e, Rect rc)
        {
            DrawElementInternal(e, rc, rc);
        }

        private void DrawElementInternal(FrameworkElement e, Rect rc, Rect rcClip)
        {
            System.Windows.Size sz = ToPoints(e.RenderSize);
            // An element with zero render width or height draws nothing.
            if (sz.Width == 0 || sz.Height == 0)
                return;

            // need clipping?
            bool needClip = false;
            // A clip is set only when rcClip does not already contain rc, tested by whether their
            // union grows beyond rcClip.
            if (rcClip != rc && RectUnion(rcClip, rc) != rcClip)
            {
                needClip = true;
                SetClipRect(rcClip);
            }

            // Scale from the element's size in points to the target rectangle. An element rendered
            // at 96 by 48 pixels is 72 by 36 points, so a 144 by 72 rectangle gives 2 and 2.
            double sx = rc.Width / sz.Width;
            double sy = rc.Height / sz.Height;

            // render it
            RtfElementRenderer renderer = new RtfElementRenderer(this, rc, sx, sy);
            renderer.Render(e);

            // clear clipping
            if (needClip)
                ResetClipRect();
        }

        public event EventHandler<DrawingElementEventArgs> DrawingElement;

        protected internal virtual void OnDrawingElement(DrawingElementEventArgs e)
        {
            if (DrawingElement != null)
                DrawingElement(this, e);
        }
        #endregion //FrameworkElement drawing

        #region String

        /// <summary>
        /// Splits text into lines returned as points, with X the start index and Y the length.
        /// Lines end at newlines and, when lines are measured, after the last break character that
        /// still fits. Lines are measured only when noWrap is true, which is when the NoWrap flag
        /// is absent.
        /// </summary>
        private static Point[] BreakLines(string text, Font font, Rect rc, StringFormat sf)
        {
            ArrayList points = new ArrayList();
            int nBreakPos = -1;
            int firstChar = 0;
            int n = text != null ? text.Length : 0;
            bool needBreak = false;
            bool noWrap = (sf.FormatFlags & StringFormatFlags.NoWrap) == 0;
            for (int i = 0; i < n; i++)
            {
                char ch = text[i];

                // Only break characters are examined; each time one is reached, the text up to and
                // including it is measured.
                if (_breakChars.IndexOf(ch) < 0)
                    continue;

                if (noWrap)
                {
                    string line = text.Substring(firstChar, i - firstChar + 1);
                    var size = MeasureText(line, font);
                    needBreak = size.Width > rc.Width;
                }
                if (!needBreak)
                    nBreakPos = i;

                // A newline ends the line without being included in it, and CR LF counts as a
                // single break.
                if (ch == '\r' || ch == '\n')
                {
                    if (needBreak && nBreakPos > -1)
                    {
                        points.Add(new Point(firstChar, nBreakPos - firstChar + 1));
                        firstChar = nBreakPos + 1;
                    }
                    points.Add(new Point(firstChar, i - firstChar));
                    if (ch == '\r' && i + 1 < n && text[i + 1] == '\n')
                        i++;
                    firstChar = i + 1;
                    needBreak = false;
                    nBreakPos = -1;
                }
                else
                {
                    // When the measured text overflows, the line ends after the last break
                    // character that fitted, or after this one if none did, and scanning continues
                    // after that point.
                    if (needBreak)
                    {
                        if (nBreakPos < 0)
                            nBreakPos = i;
                        points.Add(new Point(firstChar, nBreakPos - firstChar + 1));
                        firstChar = i = nBreakPos + 1;
                        needBreak = false;
                        nBreakPos = -1;
                    }                    
                }
            }

            // The text after the last break is measured too, and may be split once at the last
            // break that fitted.
            if (firstChar < n)
            {
                if (noWrap && !needBreak)
                {
                    string line = text.Substring(firstChar, n - firstChar);
                    var size = MeasureText(line, font);
                    needBreak = size.Width > rc.Width;
                }
                if (needBreak && nBreakPos > -1)
                {
                    points.Add(new Point(firstChar, nBreakPos - firstChar + 1));
                    firstChar = nBreakPos + 1;
                }
                points.Add(new Point(firstChar, n - firstChar));
            }
            return (Point[])points.ToArray(typeof(Point));
        }

        private Size MeasureText(string text)
        {
            return MeasureText(text, _font);
        }

        /// <summary>
        /// Subset metrics come in thousandths of an em and are scaled by the font size, so a width
        /// of 5500 at 12 points is 66 points. A null font gives an empty size, and null text is
        /// measured as empty.
        /// </summary>
        internal static Size MeasureText(string text, Font font)
        {
            if (font == null)
                return Size.Empty;

            if (text == null)
                text = string.Empty;

            // Measurement needs font subset data. The RTF font subset is tried first, then the
            // XAML one, and only then WPF's own text measure at the font's size in points.
            BELVIVAN.Document.Util.FontSubSet subSet = RtfFont.GetFontSubSet(font);
            if (subSet == null)
                subSet = XamlFontSubSet.GetFontSubSet(font);
            if (subSet == null)
            {
                var formatted = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface(font.FontFamily, font.Italic ? FontStyles.Italic : FontStyles.Normal, font.Bold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal), font.Size, Brushes.Black, 1.0);
                return new Size(formatted.WidthIncludingTrailingWhitespace, formatted.Height);
            }

            int width, height;

            subSet.MeasureText(text, font.GdiVerticalFont,
            out width, out height, 1000);

            double pointWidth = (double)width / 1000 * font.Size;
            double pointHeight = (double)height / 1000 * font.Size;

            return new Size(pointWidth, pointHeight);
        }

        /// <summary>
        /// A negative width measures a single unwrapped line. Otherwise rows come from BreakLines
        /// at that width, each font size times line spacing over baseline high. At 12 points with
        /// 1.15 and 0.9 a row is about 15.3, so three rows give about 46.5.
        /// </summary>
        public static Size MeasureString(string text, Font font, double width, StringFormat sf)
        {
            if (width < 0)
                return MeasureText(text, font);

            System.Windows.Media.FontFamily fm = font.FontFamily;
            double spacing = fm.LineSpacing;
            double ascent = fm.Baseline;
            double rowHeight = font.Size * spacing / ascent;

            Rect rc = new Rect(0, 0, width, int.MaxValue);
            Point[] points = BreakLines(text, font, rc, sf);

            double height = points.Length * rowHeight + 0.5;
            return new Size(width, height);
        }

        public static Size MeasureString(string text, Font font, double width)
        {
            return MeasureString(text, font, width, StringFormat.GenericDefault);
        }

        public static Size MeasureString(string text, Font font)
        {
            return MeasureString(text, font, -1, StringFormat.GenericDefault);
        }

        /// <summary>
        /// Extra spacing per character needed to stretch text to width: text measuring 90 points
        /// across 100 with 10 characters gives 1. Text already as wide or wider gives 0.
        /// </summary>
        public static float MeasureExpand(string text, Font font, double width)
        {
            Size sz = MeasureText(text, font);
            if (width > sz.Width)
                return (float)(width - sz.Width) / text.Length;

            return 0f;
        }

        /// <summary>
        /// Changes the font size until the text is within 0.1 points of width, moving each step by
        /// twice the gap per character; 10 characters measuring 80 against 100 raise the size by 4.
        /// It also stops once the text overflows by more than one point per character. Each step
        /// builds a new font that keeps the vertical flag and character set.
        /// </summary>
        public static Font MeasureFontSize(string text, Font font, double width)
        {
            Font aFont = font;

            while (true)
            {
                Size sz = MeasureText(text, aFont);
                double emptyWidth = width - sz.Width;

                if (Math.Abs(emptyWidth) < 0.1 ||
                    emptyWidth < -text.Length)
                    break;

                double size = aFont.Size + (float)(2 * emptyWidth / text.Length);

                byte gdiCharset = aFont.GdiCharSet;
                bool gdiVertical = aFont.GdiVerticalFont;
                aFont = new Font(aFont.Name, size, aFont.Style);
                aFont.GdiVerticalFont = gdiVertical;
                aFont.GdiCharSet = gdiCharset;
            }
            return aFont;
        }

        /// <summary>
        /// Gets an empty RtfParagraph object using the specified font and the current color and alignment.
        /// </summary>
        /// <param name="font">Font to use.</param>
        /// <returns>RtfParagraph.</returns>
        public RtfParagraph GetParagraph(Font font)
        {
            return GetParagraph(string.Empty, font);
        }

        /// <summary>
        /// Gets RtfParagraph object from specified string and using the current font, color and alignment.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <returns>RtfParagraph.</returns>
        public RtfParagraph GetParagraph(string text)
        {
            // Uses a default StringFormat and zero expand. The paragraph belongs to the current
            // section but is not added to the document; callers add or draw it.
            return GetParagraph(text, new StringFormat(), 0);
        }

        /// <summary>
        /// Gets RtfParagraph object from specified string and font and using the current color and alignment.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        /// <returns>RtfParagraph.</returns>
        public RtfParagraph GetParagraph(string text, Font font)
        {
            return GetParagraph(text, font, new StringFormat(), 0);
        }

        /// <summary>
        /// Gets RtfParagraph object from specified text string and painting rectangle and format.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="sf">An object used to represent text layout.</param>
        /// <returns>RtfParagraph.</returns>
        public RtfParagraph GetParagraph(string text, StringFormat sf)
        {
            return GetParagraph(text, sf, 0);
        }

        /// <summary>
        /// Gets RtfParagraph object from specified text string and painting rectangle and format.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="sf">An object used to represent text layout.</param>
        /// <returns>RtfParagraph.</returns>
        public RtfParagraph GetParagraph(string text, Font font, StringFormat sf)
        {
            return GetParagraph(text, font, sf, 0);
        }

        /// <summary>
        /// Specifies the text expand of the spacing between characters
        /// </summary>
        /// <param name="text"></param>
        /// <param name="sf"></param>
        /// <param name="expand"></param>
        /// <returns></returns>
        public RtfParagraph GetParagraph(string text, StringFormat sf, float expand)
        {
            return GetParagraph(text, _font, sf, expand);
        }

        /// <summary>
        /// Gets RtfParagraph object from specified text string and painting rectangle and format.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="sf">An object used to represent text layout.</param>
        /// <param name="expand">Specifies the text expand of the spacing between characters</param>
        /// <returns>RtfParagraph.</returns>
        public RtfParagraph GetParagraph(string text, Font font, StringFormat sf, float expand)
        {
            RtfParagraph paragraph = new RtfParagraph(_section);
            this.SetParagraph(paragraph, text, font, sf, expand);
            return paragraph;
        }

        /// <summary>
        /// Fills the paragraph from text. The font becomes current unless it is already the same
        /// object, and the colors come from the current state. StringFormat flags set clipping,
        /// wrapping and vertical flow: Clipped is on unless NoClip is set, and WordWrap takes the
        /// NoWrap flag as it is.
        /// </summary>
        internal void SetParagraph(RtfParagraph paragraph, string text, Font font, StringFormat sf, float expand)
        {
            if (text == null)
                text = string.Empty;

            if (!ReferenceEquals(_font, font))
                SetFont(font, false);

            bool clip = (sf.FormatFlags & StringFormatFlags.NoClip) == 0;
            bool noWrap = (sf.FormatFlags & StringFormatFlags.NoWrap) != 0;
            bool isVert = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;

            paragraph.ForeColor = _color;
            paragraph.Clipped = clip;
            paragraph.WordWrap = noWrap;
            // Vertical text flows bottom to top when DirectionRightToLeft is also set, and top to
            // bottom otherwise.
            if (isVert)
            {
                if ((sf.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0)
                    paragraph.TextFlow = RtfTextFlow.BottomToTop;
                else
                    paragraph.TextFlow = RtfTextFlow.TopToBottom;
            }

            // For vertical text the line alignment becomes the paragraph alignment: center gives
            // Center, bottom gives Right and stretch gives Justify. Top and left keep whatever
            // alignment the paragraph already had.
            if (isVert)
            {
                switch (sf.LineAlignment)
                {
                    case System.Windows.VerticalAlignment.Center:
                        paragraph.Alignment = RtfHorizontalAlignment.Center;
                        break;
                    case System.Windows.VerticalAlignment.Bottom:
                        paragraph.Alignment = RtfHorizontalAlignment.Right;
                        break;
                    case System.Windows.VerticalAlignment.Stretch:
                        paragraph.Alignment = RtfHorizontalAlignment.Justify;
                        break;
                }
            }
            else
            {
                switch (sf.Alignment)
                {
                    case System.Windows.HorizontalAlignment.Center:
                        paragraph.Alignment = RtfHorizontalAlignment.Center;
                        break;
                    case System.Windows.HorizontalAlignment.Right:
                        paragraph.Alignment = RtfHorizontalAlignment.Right;
                        break;
                    case System.Windows.HorizontalAlignment.Stretch:
                        paragraph.Alignment = RtfHorizontalAlignment.Justify;
                        break;
                }
            }

            RtfString str = null;
            // Splits only at Environment.NewLine. When that is CR LF, the text a CR LF b gives
            // string a, a line break, then string b, while a lone LF stays inside one string.
            string[] strs = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            for (int i = 0; i < strs.Length; i++)
            {
                if (str != null)
                    paragraph.Add(new RtfLineBreak());
                // Strings use the current font, which the check above has made the given one.
                str = new RtfString(strs[i], _font);
                str.ForeColor = _color;
                str.BackColor = _backColor;
                str.Expand = expand;
                paragraph.Add(str);
            }
        }

        /// <summary>
        /// Draws text at the given location.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        public void DrawString(string text, Rect rc)
        {
            DrawString(text, _font, _color, rc);
        }

        /// <summary>
        /// Draws text at the given location with specified brush.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        public void DrawString(string text, Font font, Color clr, Rect rc)
        {
            StringFormat sf = new StringFormat();
            DrawString(text, font, clr, rc, sf);
        }
        /// <summary>
        /// Draws text at the given location with specified brush and format.
        /// </summary>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="sf">An object used to represent text layout.</param>
        public void DrawString(string text, Font font, Color clr, Rect rc, StringFormat sf)
        {
            // Null or empty text draws nothing. Otherwise the font and color become current and
            // the paragraph goes into a text shape at rc.
            if (text == null || text.Length == 0)
                return;

            SetFont(font, false);
            SetColor(clr);

            RtfParagraph paragraph = GetParagraph(text, sf);
            DrawParagraph(rc, paragraph);
        }

        /// <summary>
        /// Draws RtfParagraph with specified as a shape at the specified location.
        /// </summary>
        /// <param name="rc">The rectangle to draw.</param>
        /// <param name="paragraph">RtfParagraph.</param>
        public void DrawParagraph(Rect rc, RtfParagraph paragraph, bool overlapping = false)
        {
            // The paragraph becomes the content of a new text shape on the canvas, which becomes
            // current. The shape fits itself to the text and takes the paragraph's flow direction.
            if (paragraph == null)
                return;

            AddTextShape(rc, paragraph, overlapping);
            _shape.TextFlow = paragraph.TextFlow;
            _shape.IsFitShapeToText = true;

            // Paragraphs with WordWrap false turn text wrapping off on the shape.
            if (!paragraph.WordWrap)
            {
                _shape.IsWrapText = false;
            }
        }

        /// <summary>
        /// All four text insets are zero, so the content starts at the rectangle edge.
        /// </summary>
        internal void AddTextShape(Rect rc, RtfObject content, bool overlapping = false)
        {
            if (content == null)
                return;

            _shape = _canvas.GetText(rc, overlapping);
            _shape.ResultContent.Add(content);
            _shape.IsLine = false;
            _shape.TextLeft = 0;
            _shape.TextTop = 0;
            _shape.TextRight = 0;
            _shape.TextBottom = 0;
        }

        /// <summary>
        /// Maps the TextBlock's layout to a StringFormat. Alignments are copied, a clip removes
        /// NoClip, any wrapping other than Wrap sets NoWrap, and a block line height in pixels
        /// becomes line spacing in points.
        /// </summary>
        public void DrawString(TextBlock tb, Rect rc, bool overlapping = false)
        {
            var fmt = new StringFormat
            {
                Alignment = tb.HorizontalAlignment,
                LineAlignment = tb.VerticalAlignment,
            };

            if (tb.Clip != null)
                fmt.FormatFlags &= ~StringFormatFlags.NoClip;

            if (tb.TextWrapping != TextWrapping.Wrap)
                fmt.FormatFlags |= StringFormatFlags.NoWrap;
            else
                fmt.FormatFlags &= ~StringFormatFlags.NoWrap;

            if (tb.LineStackingStrategy == LineStackingStrategy.BlockLineHeight)
                fmt.LineSpacing = ToPoints(tb.LineHeight);

            DrawString(tb, rc, fmt, overlapping);
        }

        /// <summary>
        /// Lays the TextBlock out line by line and adds each piece of a run as its own text shape.
        /// A rectangle with no width or height, or blank text with no runs, draws nothing. Sizes
        /// are in points, scaled by the element's vertical scale.
        /// </summary>
        private void DrawString(TextBlock tb, Rect rc, StringFormat fmt, bool overlapping = false)
        {
            if (rc.Width <= 0 || rc.Height <= 0)
                return;

            var runs = ConvertToRuns(tb);
            if (tb.Text.Trim().Length == 0 && runs.Count == 0)
                return;

            if (fmt == null)
                fmt = StringFormat.GenericDefault;

            var scale = RtfElementRenderer.GetScaleTransform(tb);
            var fontSize = ToPoints(tb.FontSize) * scale.Y;
            // A block line height gives every line the same fixed height. Otherwise each line uses
            // its largest font size.
            double? lineBreakHeight = tb.LineStackingStrategy != LineStackingStrategy.BlockLineHeight
                ? (double?)null
                : ToPoints(tb.LineHeight) * scale.Y;

            // fontSize also serves as the height of empty lines.
            var lines = BreakLines(runs, fontSize, rc, fmt);

            var pt = new Point(rc.X, rc.Top);
            switch (fmt.Alignment)
            {
                case HorizontalAlignment.Center:
                    pt.X += rc.Width / 2;
                    break;
                case HorizontalAlignment.Right:
                    pt.X += rc.Width;
                    break;
            }
            var height = 0.0;
            foreach (var line in lines)
                height += line.Height;
            // Leftover height centers or bottom-aligns the block; text taller than rc stays at the
            // top.
            var extra = rc.Height - height;
            if (extra > 0)
            {
                switch (fmt.LineAlignment)
                {
                    case VerticalAlignment.Center:
                        pt.Y += extra / 2;
                        break;
                    case VerticalAlignment.Bottom:
                        pt.Y += extra;
                        break;
                }
            }
            foreach (var line in lines)
            {
                pt.X = rc.X;
                var lineHeight = lineBreakHeight ?? line.Height;
                foreach (var chunk in line.Chunks)
                {
                    SetFont(chunk.Font);
                    SetColor(chunk.Color);
                    // Each chunk gets a rectangle as wide as its measured text and 0.775 times the
                    // line height; a 20 point line gives 15.5.
                    var rc2 = new Rect(pt.X, pt.Y, chunk.Width, lineHeight * 0.775);
                    var p = GetParagraph(chunk.Text);
                    DrawParagraph(rc2, p, overlapping);
                    // Chunks sit side by side, each moving x on by its width.
                    pt.X += chunk.Width;
                }
                pt.Y += lineHeight;
            }
        }

        /// <summary>
        /// Turns the TextBlock's inlines into runs. LineBreak inlines and newlines inside Run text
        /// become line-break runs, and other inline kinds are skipped. Text is normalized first: CR
        /// LF and CR become LF, tabs become spaces and U+200B characters are removed. Runs without
        /// a solid brush are black.
        /// </summary>
        private static List<RtfRun> ConvertToRuns(TextBlock tb)
        {
            var children = tb.Inlines;
            var runs = new List<RtfRun>();
            for (var i = 0; i < children.Count; i++)
            {
                var inline = ((IList)children)[i] as Inline;
                if (inline is System.Windows.Documents.LineBreak)
                {
                    runs.Add(new RtfRun { IsLineBreak = true });
                    continue;
                }
                if (!(inline is Run))
                    continue;
                var run = (Run)inline;
                var brush = inline.Foreground as SolidColorBrush;
                var color = brush == null ? Colors.Black : brush.Color;
                var font = new Font(tb, run);

                var text = run.Text;
                text = text.Replace("\r\n", "\n");
                text = text.Replace('\r', '\n');
                text = text.Replace('\t', ' ');
                text = text.Replace("\u200b", "");

                // Splits at each LF. Consecutive LFs add only breaks, so a, LF, LF, b gives a,
                // break, break, b.
                var index = 0;
                while (true)
                {
                    var next = text.IndexOf('\n', index);
                    if (next == -1)
                        break;
                    if (index != next)
                    {
                        runs.Add(new RtfRun
                        {
                            Text = text.Substring(index, next - index),
                            Font = font,
                            Color = color,
                        });
                    }
                    runs.Add(new RtfRun { IsLineBreak = true });
                    index = next + 1;
                }
                if (index != text.Length)
                {
                    runs.Add(new RtfRun
                    {
                        Text = text.Substring(index),
                        Font = font,
                        Color = color,
                    });
                }
            }
            return runs;
        }

        #endregion //String

        #region Images

        /// <summary>
        /// Draws specified image into specified location.
        /// </summary>
        /// <param name="image">GcBitmap object.</param>
        /// <param name="rc">Rectangle coordinates.</param>
        public void DrawImage(GcBitmap image, Rect rc)
        {
            DrawImage(image, rc, Rect.Empty);
        }

        /// <summary>
        /// Draws specified image into specified location with specified clipping.
        /// </summary>
        /// <param name="image">System.Windows.Media.Imaging.WritableBitmap object.</param>
        /// <param name="rcImage">Rectangle coordinates.</param>
        /// <param name="rcClip">Clipping rectangle coordinates.</param>
        public void DrawImage(WriteableBitmap image, Rect rcImage, Rect rcClip)
        {
            // Writeable bitmaps are converted with RtfPicture.GetBitmap and then drawn like the
            // GcBitmap overload.
            DrawImage(RtfPicture.GetBitmap(image), rcImage, rcClip);
        }

        /// <summary>
        /// Draws specified image into specified location.
        /// </summary>
        /// <param name="image">System.Windows.Media.Imaging.WritableBitmap object.</param>
        /// <param name="rc">Rectangle coordinates.</param>
        public void DrawImage(WriteableBitmap image, Rect rc)
        {
            DrawImage(image, rc, Rect.Empty);
        }

        /// <summary>
        /// Draws specified image into specified location with specified clipping.
        /// </summary>
        /// <param name="image">GcBitmap object.</param>
        /// <param name="rcImage">Rectangle coordinates.</param>
        /// <param name="rcClip">Clipping rectangle coordinates.</param>
        public void DrawImage(GcBitmap image, Rect rcImage, Rect rcClip)
        {
            // A null image or an empty rectangle draws nothing.
            if (image == null || rcImage == Rect.Empty)
                return;

            // If the last shape is filled and its bounds fit inside rcImage grown by delta, and it
            // is either a path or contains rcImage, the image becomes that shape's fill and no new
            // shape is made. delta is 1 plus the outline width in pen units, and seven times that
            // for curved paths: a 2 point outline gives 3, or 21 for a curve.
            if (_shape != null && _shape.DrawingShape is FilledShape)
            {
                Rect filledRect = rcImage;
                float delta = 1 + _shape.LineWidth / 9525f;
                if (_shape is RtfPathShape && ((RtfPathShape)_shape).IsCurve)
                    delta *= 7;
                filledRect.Inflate(delta, delta);
                if (filledRect.Contains(_shape.Rectangle))
                {
                    filledRect.Inflate(-delta, -delta);
                    if (_shape is RtfPathShape || _shape.Rectangle.Contains(filledRect))
                    {
                        _shape.FillImage = image;
                        return;
                    }
                }
            }
            // Otherwise a new image shape holds a picture sized to rcImage.
            _shape = _canvas.GetImage(rcImage);
            _shape.Picture = new RtfPicture(_section, image);
            _shape.Picture.Height = (float)rcImage.Height;
            _shape.Picture.Width = (float)rcImage.Width;
            _shape.Hyperlink = Hyperlink;
            // Cropping applies only when a clip is given and it does not contain the whole image.
            // Each side's crop is how far the intersection lies inside the image: an image at
            // (0,0,100,100) with clip (10,0,100,80) is cropped 10 on the left and 20 at the
            // bottom.
            if (!rcClip.IsEmpty && rcClip != rcImage && Rect.Union(rcClip, rcImage) != rcClip)
            {
                Rect rc = Rect.Intersect(rcClip, rcImage);
                if (rc.Left > rcImage.Left)
                    _shape.Picture.ClipLeft = (float)(rc.Left - rcImage.Left);
                if (rc.Right < rcImage.Right)
                    _shape.Picture.ClipRight = (float)(rcImage.Right - rc.Right);
                if (rc.Top > rcImage.Top)
                    _shape.Picture.ClipTop = (float)(rc.Top - rcImage.Top);
                if (rc.Bottom < rcImage.Bottom)
                    _shape.Picture.ClipBottom = (float)(rcImage.Bottom - rc.Bottom);
            }
        }

        #endregion //Images

        #region Canvas

        /// <summary>
        /// Creates a canvas the size of the current section's client area, with its group origin at
        /// zero.
        /// </summary>
        internal RtfDrawingCanvas CreateCanvas()
        {
            Rect rc = ClientRectangle;
            return CreateCanvas(_section, new Rect(0, 0, rc.Width, rc.Height));
        }

        /// <summary>
        /// Inner coordinates run from 0 to rc's width and height, while the group bounds are rc
        /// itself.
        /// </summary>
        internal static RtfDrawingCanvas CreateCanvas(RtfObject owner, Rect rc)
        {
            return new RtfDrawingCanvas(owner)
            {
                Left = 0,
                Top = 0,
                Right = (float)rc.Width,
                Bottom = (float)rc.Height,
                GroupLeft = (float)rc.Left,
                GroupTop = (float)rc.Top,
                GroupRight = (float)rc.Right,
                GroupBottom = (float)rc.Bottom,
            };
        }

        internal void ReduceBounds(RtfDrawingCanvas canvas)
        {
        }

        /// <summary>
        /// Adds the current canvas to the current section only if it holds shapes and is not
        /// already there. With create, a fresh full-page canvas replaces it in either case.
        /// </summary>
        internal void AddReducedCurrentCanvas(bool create)
        {
            if (_canvas != null && _canvas.Shapes.Count > 0 && !(_section.Contains(_canvas)))
            {
                ReduceBounds(_canvas);
                Add(_canvas);
            }

            if (create)
                _canvas = CreateCanvas();
        }

        #endregion //Canvas

        #region Break

        public void PageBreak(bool light = false)
        {
            // Adds the drawn shapes and starts a new canvas. Unless light is set, the next added
            // object begins a new page; a light break only starts the new canvas.
            AddReducedCurrentCanvas(true);
            if (!light)
                _newPage = true;
        }

        /// <summary>
        /// Only sets the flag here.
        /// </summary>
        public void LineBreak()
        {
            _newLine = true;
        }

        public void ColumnBreak()
        {
            _newColumn = true;
        }

        #endregion //Break

        #region Document

        /// <summary>
        /// Margins are symmetric: width gives left and right, height gives top and bottom. Any
        /// difference from the current section makes a new child section current and marks the
        /// section changed. It is not added to the root here; Add appends it at the next pending
        /// page after the first.
        /// </summary>
        public void SetPageSettings(Size pageSize, Size margins)
        {
            float k = 1;

            Size size = new Size(pageSize.Width * k, pageSize.Height * k);
            double left = margins.Width * k;
            double top = margins.Height * k;
            double right = margins.Width * k;
            double bottom = margins.Height * k;

            if (size != _section.PageSize ||
                left != _section.LeftMargin ||
                top != _section.TopMargin ||
                right != _section.RightMargin ||
                bottom != _section.BottomMargin)
            {
                _section = new RtfSection(_mainSection);
                _section.PageSize = size;
                _section.LeftMargin = (float)left;
                _section.TopMargin = (float)top;
                _section.RightMargin = (float)right;
                _section.BottomMargin = (float)bottom;
                _sectionChanged = true;
            }
        }

        /// <summary>
        /// Clears the alignment and replaces the current font with a regular font of the same name
        /// and size, dropping its style. The new font is not registered in the font table here.
        /// </summary>
        internal void CurrentReset()
        {
            _alignment = RtfHorizontalAlignment.Undefined;
            if (_font != null)
                _font = new Font(_font.Name, _font.Size, RtfFontStyle.Regular);
        }

        #endregion //Document

        #region Helper methods

        /// <summary>
        /// Gets count of pages and words in the document.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pages">Page count.</param>
        /// <param name="words">Word count.</param>
        /// <param name="chars">Character count.</param>
        /// <param name="spaces">Space (white) count.</param>
        /// <param name="lines">Line count.</param>
        /// <param name="paragraphs">Paragraph count.</param>
        internal void Statistics(IRtfContent content, out int pages, out int words,
            out int chars, out int spaces, out int lines, out int paragraphs)
        {
            // Counts over the content: page breaks, line breaks and paragraphs (each paragraph
            // also counts as a line), and inside strings, words, non-space characters and
            // white-space characters. A word starts at each non-space after white space or at the
            // start of a string, so a, two spaces, bc gives 2 words, 3 characters and 2 spaces.
            paragraphs = lines = spaces = chars = words = pages = 0;

            if (content == null)
                return;

            foreach (RtfObject obj in content)
            {
                if (obj is RtfPageBreak)
                    pages++;
                else if (obj is RtfLineBreak)
                    lines++;
                else if (obj is RtfParagraph)
                {
                    paragraphs++;
                    lines++;
                }
                else if (obj is RtfString)
                {
                    bool betweenSpaces = true;
                    string text = ((RtfString)obj).Text;
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (char.IsWhiteSpace(text[i]))
                        {
                            betweenSpaces = true;
                            spaces++;
                        }
                        else
                        {
                            if (betweenSpaces)
                            {
                                betweenSpaces = false;
                                words++;
                            }
                            chars++;
                        }
                    }
                }

                // Any object that is itself content is counted through as well, so nested objects
                // add to the totals.
                if (obj is IRtfContent)
                {
                    int ttPages, ttWords, ttChars, ttSpaces, ttLines, ttParagraphs;
                    Statistics(obj as IRtfContent,
                        out ttPages, out ttWords, out ttChars, out ttSpaces, out ttLines, out ttParagraphs);
                    pages += ttPages;
                    words += ttWords;
                    chars += ttChars;
                    spaces += ttSpaces;
                    lines += ttLines;
                    paragraphs += ttParagraphs;
                }
            }
        }

        /// <summary>
        /// Adds one for the last page, which has no page break after it.
        /// </summary>
        internal void Statistics(out int pages, out int words, out int chars, out int spaces, out int lines, out int paragraphs)
        {
            Statistics(_mainSection, out pages, out words, out chars, out spaces, out lines, out paragraphs);

            // last page
            pages++;
        }

        /// <summary>
        /// Breaks text for a text shape starting at firstChar; points hold a start and a length.
        /// Lines end at newlines and, when measured, at the last break point that fits. Break
        /// points are the break characters and any character at or above 256. Lines are measured
        /// only when noWrap is true, which is when the NoWrap flag is absent. A positive rc height
        /// stops scanning once lines pass it by more than one line: 100 high with spacing 14 stops
        /// after nine lines.
        /// </summary>
        internal Point[] BreakLines(string text, Font font, Rect rc, StringFormat fmt, int firstChar)
        {
            List<Point> points = new List<Point>();
            int breakPos = -1;
            int lastPos = 0;
            int n = text.Length;
            bool needBreak = false;
            bool noWrap = (fmt.FormatFlags & StringFormatFlags.NoWrap) == 0;

            double lineSpacing = fmt.GetLineSpacing(font.Size);

            for (int i = firstChar; i < n; i++)
            {
                if (rc.Height > 0)
                {
                    if (points.Count * lineSpacing > rc.Height + lineSpacing)
                    {
                        firstChar = n;
                        break;
                    }
                }
                if (noWrap)
                {
                    string line = text.Substring(firstChar, i - firstChar + 1);
                    needBreak = CheckNeedBreak(line, font, rc.Width);
                }
                // lastPos tracks the last character that still fits, and breakPos the last break
                // point that fits.
                if (!needBreak)
                {
                    lastPos = i;
                    if (IsBreakPoint(text, i))
                        breakPos = i;
                }

                char ch = text[i];
                if (ch == '\r' || ch == '\n')
                {
                    if (needBreak && breakPos > -1)
                    {
                        points.Add(new Point(firstChar, breakPos - firstChar + 1));
                        firstChar = breakPos + 1;
                    }
                    points.Add(new Point(firstChar, i - firstChar));
                    if (ch == '\r' && i + 1 < n && text[i + 1] == '\n')
                        i++;
                    firstChar = i + 1;
                    needBreak = false;
                    breakPos = -1;
                }
                else if (needBreak)
                {
                    // If no break point fitted, the line is cut after the last fitting character,
                    // or one earlier if that leaves 2 points of room or less, and every line keeps
                    // at least one character.
                    if (breakPos < 0)
                    {
                        int w = (int)(MeasureText(text.Substring(firstChar, lastPos - firstChar + 1), font).Width + 0.5);
                        if (lastPos > 0 && rc.Width - w <= 2)
                            lastPos--;
                        breakPos = lastPos;
                        if (breakPos <= firstChar)
                            breakPos = firstChar;
                    }
                    points.Add(new Point(firstChar, breakPos - firstChar + 1));
                    i = breakPos;
                    firstChar = i + 1;
                    lastPos = firstChar;
                    needBreak = false;
                    breakPos = -1;
                }
            }
            if (firstChar < n)
            {
                if (noWrap && !needBreak)
                {
                    string line = text.Substring(firstChar, n - firstChar);
                    needBreak = CheckNeedBreak(line, font, rc.Width);
                }
                if (needBreak && breakPos > -1)
                {
                    points.Add(new Point(firstChar, breakPos - firstChar + 1));
                    firstChar = breakPos + 1;
                }
                points.Add(new Point(firstChar, n - firstChar));
            }
            return points.ToArray();
        }

        /// <summary>
        /// The chunk's width is its measured text width in points.
        /// </summary>
        private RtfChunk MakeChunk(RtfRun run, string text)
        {
            return new RtfChunk
            {
                Color = run.Color,
                Font = run.Font,
                Text = text,
                Width = MeasureText(text, run.Font).Width
            };
        }
        /// <summary>
        /// Splits runs into lines of words. A word is non-space chunks followed by the space chunks
        /// after them, and a line-break run ends a line. A word can span runs: bold ab followed by
        /// plain cd with no space forms one word of two chunks. For Hi, two spaces, there, the
        /// words are Hi with a two-space chunk, and there.
        /// </summary>
        private List<RtfLineWords> BreakWords(List<RtfRun> runs)
        {
            var lines = new List<RtfLineWords>();
            var curLine = RtfLineWords.Make();
            var curWord = RtfWord.Make();
            foreach (var run in runs)
            {
                if (run.IsLineBreak)
                {
                    if (curWord.NonWhitespace.Count > 0)
                    {
                        curLine.Words.Add(curWord);
                        curWord = RtfWord.Make();
                    }
                    lines.Add(curLine);
                    curLine = RtfLineWords.Make();
                    continue;
                }
                var i = 0;
                string text;
                while (i < run.Text.Length)
                {
                    var sp = run.Text.IndexOf(' ', i);
                    if (sp == -1)
                        break;
                    if (sp != i)
                    {
                        // Non-space text that follows collected spaces starts a new word.
                        if (curWord.Whitespace.Count > 0)
                        {
                            curLine.Words.Add(curWord);
                            curWord = RtfWord.Make();
                        }
                        text = run.Text.Substring(i, sp - i);
                        curWord.NonWhitespace.Add(MakeChunk(run, text));
                    }
                    // A stretch of consecutive spaces becomes a single chunk.
                    var sp2 = sp;
                    do
                        sp2++;
                    while (sp2 < run.Text.Length && run.Text[sp2] == ' ');
                    text = run.Text.Substring(sp, sp2 - sp);
                    curWord.Whitespace.Add(MakeChunk(run, text));
                    i = sp2;
                }
                if (i < run.Text.Length)
                {
                    if (curWord.Whitespace.Count > 0)
                    {
                        curLine.Words.Add(curWord);
                        curWord = RtfWord.Make();
                    }
                    text = run.Text.Substring(i);
                    curWord.NonWhitespace.Add(MakeChunk(run, text));
                }
            }
            if (curWord.NonWhitespace.Count > 0)
                curLine.Words.Add(curWord);
            if (curLine.Words.Count > 0)
                lines.Add(curLine);
            return lines;
        }

        /// <summary>
        /// Wraps those words greedily in points, with rc widened by 1.01. When noWrap is true,
        /// which is when the NoWrap flag is absent, a word that would pass the width starts a new
        /// line, and trailing spaces that pass it end the line without being kept. Line height is
        /// the largest font size on the line; a line with no chunks takes lineBreakHeight. Each
        /// source line also ends an output line.
        /// </summary>
        private List<RtfLineChunks> BreakLines(List<RtfRun> runs, double lineBreakHeight, Rect rc, StringFormat fmt)
        {
            var noWrap = (fmt.FormatFlags & StringFormatFlags.NoWrap) == 0;
            rc.Width += 1.01; // else sometimes the text gets clipped
            var lineWords = BreakWords(runs);
            var lines = new List<RtfLineChunks>();
            RtfLineChunks curLine = RtfLineChunks.Make();
            var curX = 0.0;
            foreach (var words in lineWords)
            {
                foreach (var word in words.Words)
                {
                    var wordW = 0.0;
                    foreach (var chunk in word.NonWhitespace)
                        wordW += chunk.Width;
                    if (noWrap && curX + wordW > rc.Width && curLine.Chunks.Count > 0)
                    {
                        lines.Add(curLine);
                        curLine = RtfLineChunks.Make();
                        curX = 0.0;
                    }
                    if (noWrap && curX + wordW > rc.Width)
                        continue;
                    foreach (var chunk in word.NonWhitespace)
                    {
                        if (chunk.Font.Size > curLine.Height)
                            curLine.Height = chunk.Font.Size;
                        curLine.Chunks.Add(chunk);
                    }
                    curX += wordW;
                    foreach (var chunk in word.Whitespace)
                    {
                        curX += chunk.Width;
                    }
                    if (noWrap && curX > rc.Width)
                    {
                        lines.Add(curLine);
                        curLine = RtfLineChunks.Make();
                        curX = 0.0;
                        continue;
                    }
                    foreach (var chunk in word.Whitespace)
                    {
                        curLine.Chunks.Add(chunk);
                    }
                }
                if (curLine.Chunks.Count == 0)
                    curLine.Height = lineBreakHeight;
                lines.Add(curLine);
                curLine = RtfLineChunks.Make();
                curX = 0.0;
            }
            if (curLine.Chunks.Count > 0)
                lines.Add(curLine);
            return lines;
        }

        /// <summary>
        /// A break is needed when the width rounded up reaches width plus one: 100.2 against 100
        /// gives 101, so it breaks, while 99.8 gives 100 and does not.
        /// </summary>
        private bool CheckNeedBreak(string text, Font font, double width)
        {
            var w = MeasureText(text, font).Width;

            return (int)Math.Ceiling(w) >= width + 1.0;
        }

        /// <summary>
        /// Characters at or above 256 are break points too, besides the break characters.
        /// </summary>
        private static bool IsBreakPoint(string text, int index)
        {
            return text[index] >= 256 || " -\t\n\r".IndexOf(text[index]) >= 0;
        }

        /// <summary>
        /// Rect is a struct, so the union is built on a copy and rc1 is left unchanged.
        /// </summary>
        private static Rect RectUnion(Rect rc1, Rect rc2)
        {
            Rect rcU = rc1;
            rcU.Union(rc2);
            return rcU;
        }

        /// <summary>
        /// A word as BreakWords builds it: the text chunks first, then the space chunks that follow
        /// them.
        /// </summary>
        private struct RtfWord
        {
            public List<RtfChunk> NonWhitespace;
            public List<RtfChunk> Whitespace;
            public static RtfWord Make()
            {
                return new RtfWord
                {
                    NonWhitespace = new List<RtfChunk>(),
                    Whitespace = new List<RtfChunk>()
                };
            }
        }

        private struct RtfLineWords
        {
            public List<RtfWord> Words;
            public static RtfLineWords Make()
            {
                return new RtfLineWords
                {
                    Words = new List<RtfWord>()
                };
            }
        }
        /// <summary>
        /// An output line of chunks and its height, filled in by the run-based BreakLines.
        /// </summary>
        private struct RtfLineChunks
        {
            public double Height;
            public List<RtfChunk> Chunks;
            public static RtfLineChunks Make()
            {
                return new RtfLineChunks
                {
                    Chunks = new List<RtfChunk>()
                };
            }
        }

        private struct RtfChunk
        {
            public string Text;
            public Font Font;
            public Color Color;
            public double Width;
        }

        private struct RtfRun
        {
            public bool IsLineBreak;
            public string Text;
            public Font Font;
            public Color Color;
        }

        /// <summary>
        /// Fits a content size into rc. Fill takes rc's size, Uniform the smaller ratio and
        /// UniformToFill the larger; any other stretch keeps the size, and a zero size scales to
        /// zero. The result is then offset inside rc: 200 by 100 content in a 100 by 100 rc with
        /// Uniform and MiddleCenter gives k 0.5, and the 100 by 50 result moves down 25.
        /// </summary>
        private static Rect GetContentRectangle(System.Windows.Size sz, Rect rc, ContentAlignment align, Stretch stretch)
        {
            double k = 1;

            switch (stretch)
            {
                case Stretch.Fill:
                    sz.Width = rc.Width;
                    sz.Height = rc.Height;
                    break;
                case Stretch.Uniform:
                    k = sz.Width > 0 && sz.Height > 0 ? Math.Min(rc.Width / sz.Width, rc.Height / sz.Height) : 0;
                    sz.Width *= k;
                    sz.Height *= k;
                    break;
                case Stretch.UniformToFill:
                    k = sz.Width > 0 && sz.Height > 0 ? Math.Max(rc.Width / sz.Width, rc.Height / sz.Height) : 0;
                    sz.Width *= k;
                    sz.Height *= k;
                    break;
            }

            Rect rcImage = new Rect(rc.X, rc.Y, sz.Width, sz.Height);

            double x = rc.Height - rcImage.Height;
            switch (align)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    rcImage.Y += x / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    rcImage.Y += x;
                    break;
            }

            x = rc.Width - rcImage.Width;
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    rcImage.X += x / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    rcImage.X += x;
                    break;
            }

            return rcImage;
        }

        #endregion //Helper methods

        #region RTF parsing

        /// <summary>
        /// Reader checks: a false condition throws FormatException with the message for the format
        /// being read.
        /// </summary>
        static internal void RtfTest(bool condition)
        {
            if (!condition)
                throw new FormatException(Strings.Errors.IncorrectRtf);
        }

        static internal void XmlTest(bool condition)
        {
            if (!condition)
                throw new FormatException(Strings.Errors.IncorrectXml);
        }

        static internal void DocxTest(bool condition)
        {
            if (!condition)
                throw new FormatException(Strings.Errors.IncorrectDocx);
        }

        /// <summary>
        /// White space here includes NUL and form feed, besides tab, LF, CR and space.
        /// </summary>
        internal static bool IsWhiteSpace(char ch)
        {
            return ch == 0 || ch == '\t' || ch == '\n' || ch == 12 || ch == '\r' || ch == ' ';
        }

        /// <summary>
        /// Characters that end an RTF control word: braces, space and backslash.
        /// </summary>
        internal static bool IsDelimiter(char ch)
        {
            return ch == '{' || ch == '}' || ch == ' ' || ch == '\\';
        }

        /// <summary>
        /// Characters that end RTF string text: braces, backslash and semicolon.
        /// </summary>
        internal static bool IsStringDelimiter(char ch)
        {
            return ch == '{' || ch == '}' || ch == '\\' || ch == ';';
        }

        #endregion //RTF Parsing

        #region Borders

        /// <summary>
        /// Maps an RTF border control word, given without its backslash, to a style; unknown words
        /// give Undefined. GetBorderStyleText maps back but turns Undefined into brdrs, so an
        /// unknown word that is read and written again comes out as a single border.
        /// </summary>
        internal static RtfBorderStyle GetBorderStyle(string style)
        {
            switch (style)
            {
                case "brdrs": return RtfBorderStyle.Single;
                case "brdrdb": return RtfBorderStyle.Double;
                case "brdrth": return RtfBorderStyle.DoubleThick;
                case "brdrsh": return RtfBorderStyle.Shadowed;
                case "brdrdot": return RtfBorderStyle.Dotted;
                case "brdrdash": return RtfBorderStyle.Dashed;
                case "brdrdashsm": return RtfBorderStyle.DashSmall;
                case "brdrhair": return RtfBorderStyle.Hairline;
                case "brdrdashd": return RtfBorderStyle.DotDash;
                case "brdrdashdd": return RtfBorderStyle.DotDotDash;
                case "brdrtriple": return RtfBorderStyle.Triple;
                case "brdrtnthsg": return RtfBorderStyle.ThinThick;
                case "brdrthtnsg": return RtfBorderStyle.ThickThin;
                case "brdrtnthtnsg": return RtfBorderStyle.ThinThickThin;
                case "brdrtnthmg": return RtfBorderStyle.ThinThickMedium;
                case "brdrthtnmg": return RtfBorderStyle.ThickThinMedium;
                case "brdrtnthtnmg": return RtfBorderStyle.ThinThickThinMedium;
                case "brdrtnthlg": return RtfBorderStyle.ThinThickLarge;
                case "brdrthtnlg": return RtfBorderStyle.ThickThinLarge;
                case "brdrtnthtnlg": return RtfBorderStyle.ThinThickThinLarge;
                case "brdrwavy": return RtfBorderStyle.Wavy;
                case "brdrwavydb": return RtfBorderStyle.DoubleWavy;
                case "brdrdashdotstr": return RtfBorderStyle.DashDotStroked;
                case "brdremboss": return RtfBorderStyle.Emboss;
                case "brdrengrave": return RtfBorderStyle.Engrave;
                default: return RtfBorderStyle.Undefined;
            }
        }
        internal static string GetBorderStyleText(RtfBorderStyle style)
        {
            switch (style)
            {
                case RtfBorderStyle.Single: return "brdrs";
                case RtfBorderStyle.Double: return "brdrdb";
                case RtfBorderStyle.DoubleThick: return "brdrth";
                case RtfBorderStyle.Shadowed: return "brdrsh";
                case RtfBorderStyle.Dotted: return "brdrdot";
                case RtfBorderStyle.Dashed: return "brdrdash";
                case RtfBorderStyle.DashSmall: return "brdrdashsm";
                case RtfBorderStyle.Hairline: return "brdrhair";
                case RtfBorderStyle.DotDash: return "brdrdashd";
                case RtfBorderStyle.DotDotDash: return "brdrdashdd";
                case RtfBorderStyle.Triple: return "brdrtriple";
                case RtfBorderStyle.ThinThick: return "brdrtnthsg";
                case RtfBorderStyle.ThickThin: return "brdrthtnsg";
                case RtfBorderStyle.ThinThickThin: return "brdrtnthtnsg";
                case RtfBorderStyle.ThinThickMedium: return "brdrtnthmg";
                case RtfBorderStyle.ThickThinMedium: return "brdrthtnmg";
                case RtfBorderStyle.ThinThickThinMedium: return "brdrtnthtnmg";
                case RtfBorderStyle.ThinThickLarge: return "brdrtnthlg";
                case RtfBorderStyle.ThickThinLarge: return "brdrthtnlg";
                case RtfBorderStyle.ThinThickThinLarge: return "brdrtnthtnlg";
                case RtfBorderStyle.Wavy: return "brdrwavy";
                case RtfBorderStyle.DoubleWavy: return "brdrwavydb";
                case RtfBorderStyle.DashDotStroked: return "brdrdashdotstr";
                case RtfBorderStyle.Emboss: return "brdremboss";
                case RtfBorderStyle.Engrave: return "brdrengrave";
            }
            return "brdrs";
        }
        #endregion //Borders

        #region Resolution

        /// <summary>
        /// Page sizes in points, width then height. Paper kinds not listed fall back to Letter, 612
        /// by 792.
        /// </summary>
        internal static Size GetPaperSizeInPoints(PaperKind paperKind)
        {
            switch (paperKind)
            {
                case PaperKind.A2: return new Size(1190.6, 1683.8);
                case PaperKind.A3: return new Size(841.9, 1190.6);
                case PaperKind.A3Extra: return new Size(912.8, 1261.4);
                case PaperKind.A3ExtraTransverse: return new Size(912.8, 1261.4);
                case PaperKind.A3Rotated: return new Size(1190.6, 841.9);
                case PaperKind.A3Transverse: return new Size(841.9, 1190.6);
                case PaperKind.A4: return new Size(595.3, 841.9);
                case PaperKind.A4Extra: return new Size(669, 912.8);
                case PaperKind.A4Plus: return new Size(595.3, 935.4);
                case PaperKind.A4Rotated: return new Size(841.9, 595.3);
                case PaperKind.A4Small: return new Size(595.3, 841.9);
                case PaperKind.A4Transverse: return new Size(595.3, 841.9);
                case PaperKind.A5: return new Size(419.5, 595.3);
                case PaperKind.A5Extra: return new Size(493.2, 666.1);
                case PaperKind.A5Rotated: return new Size(595.3, 419.5);
                case PaperKind.A5Transverse: return new Size(419.5, 595.3);
                case PaperKind.A6: return new Size(297.6, 419.5);
                case PaperKind.A6Rotated: return new Size(419.5, 297.6);
                case PaperKind.APlus: return new Size(643.5, 1009.1);
                case PaperKind.B4: return new Size(708.7, 1000.6);
                case PaperKind.B4Envelope: return new Size(708.7, 1000.6);
                case PaperKind.B4JisRotated: return new Size(1031.8, 728.5);
                case PaperKind.B5: return new Size(498.9, 708.7);
                case PaperKind.B5Envelope: return new Size(498.9,708.7);
                case PaperKind.B5Extra: return new Size(569.8, 782.4);
                case PaperKind.B5JisRotated: return new Size(728.5, 515.9);
                case PaperKind.B5Transverse: return new Size(515.9, 728.5);
                case PaperKind.B6Envelope: return new Size(498.9, 354.3);
                case PaperKind.B6Jis: return new Size(362.8, 515.9);
                case PaperKind.B6JisRotated: return new Size(515.9, 362.8);
                case PaperKind.BPlus: return new Size(864.6, 1380.5);
                case PaperKind.C3Envelope: return new Size(918.4, 1298.3);
                case PaperKind.C4Envelope: return new Size(649.1, 918.4);
                case PaperKind.C5Envelope: return new Size(459.2, 649.1);
                case PaperKind.C65Envelope: return new Size(323.1, 649.1);
                case PaperKind.C6Envelope: return new Size(323.1, 459.2);
                case PaperKind.CSheet: return new Size(1224, 1584);
                case PaperKind.DLEnvelope: return new Size(311.8, 623.6);
                case PaperKind.DSheet: return new Size(1584, 2448);
                case PaperKind.ESheet: return new Size(2448, 3168);
                case PaperKind.Executive: return new Size(522, 756);
                case PaperKind.Folio: return new Size(612, 936);
                case PaperKind.GermanLegalFanfold: return new Size(612, 936);
                case PaperKind.GermanStandardFanfold: return new Size(612, 864);
                case PaperKind.InviteEnvelope: return new Size(623.6, 623.6);
                case PaperKind.IsoB4: return new Size(708.7, 1000.6);
                case PaperKind.ItalyEnvelope: return new Size(311.8, 652);
                case PaperKind.JapaneseDoublePostcard: return new Size(566.9, 419.5);
                case PaperKind.JapaneseDoublePostcardRotated: return new Size(419.5, 566.9);
                case PaperKind.JapanesePostcard: return new Size(283.5, 419.5);
                case PaperKind.JapanesePostcardRotated: return new Size(419.5, 283.5);
                case PaperKind.Ledger: return new Size(1224, 792);
                case PaperKind.Legal: return new Size(612, 1008);
                case PaperKind.LegalExtra: return new Size(667.8, 1080);
                case PaperKind.Letter: return new Size(612, 792);
                case PaperKind.LetterExtra: return new Size(667.8, 864);
                case PaperKind.LetterExtraTransverse: return new Size(667.8, 864);
                case PaperKind.LetterPlus: return new Size(612, 933.1);
                case PaperKind.LetterRotated: return new Size(792, 612);
                case PaperKind.LetterSmall: return new Size(612, 792);
                case PaperKind.LetterTransverse: return new Size(595.8, 792);
                case PaperKind.MonarchEnvelope: return new Size(279, 540);
                case PaperKind.Note: return new Size(612, 792);
                case PaperKind.Number10Envelope: return new Size(297, 684);
                case PaperKind.Number11Envelope: return new Size(324, 747);
                case PaperKind.Number12Envelope: return new Size(342, 792);
                case PaperKind.Number14Envelope: return new Size(360, 828);
                case PaperKind.Number9Envelope: return new Size(243.7, 639);
                case PaperKind.PersonalEnvelope: return new Size(261, 468);
                case PaperKind.Prc16K: return new Size(413.9, 609.4);
                case PaperKind.Prc16KRotated: return new Size(413.9, 609.4);
                case PaperKind.Prc32K: return new Size(275, 428);
                case PaperKind.Prc32KBig: return new Size(275, 428);
                case PaperKind.Prc32KBigRotated: return new Size(275, 428);
                case PaperKind.Prc32KRotated: return new Size(275, 428);
                case PaperKind.PrcEnvelopeNumber1: return new Size(289.1, 467.7);
                case PaperKind.PrcEnvelopeNumber10: return new Size(918.4, 1298.3);
                case PaperKind.PrcEnvelopeNumber10Rotated: return new Size(1298.3, 918.4);
                case PaperKind.PrcEnvelopeNumber1Rotated: return new Size(467.7, 289.1);
                case PaperKind.PrcEnvelopeNumber2: return new Size(289.1, 498.9);
                case PaperKind.PrcEnvelopeNumber2Rotated: return new Size(498.9, 289.1);
                case PaperKind.PrcEnvelopeNumber3: return new Size(354.3, 498.9);
                case PaperKind.PrcEnvelopeNumber3Rotated: return new Size(498.9, 354.3);
                case PaperKind.PrcEnvelopeNumber4: return new Size(311.8, 589.6);
                case PaperKind.PrcEnvelopeNumber4Rotated: return new Size(589.6, 311.8);
                case PaperKind.PrcEnvelopeNumber5: return new Size(311.8, 623.6);
                case PaperKind.PrcEnvelopeNumber5Rotated: return new Size(623.6, 311.8);
                case PaperKind.PrcEnvelopeNumber6: return new Size(340.2, 652);
                case PaperKind.PrcEnvelopeNumber6Rotated: return new Size(652, 340.2);
                case PaperKind.PrcEnvelopeNumber7: return new Size(453.5, 652);
                case PaperKind.PrcEnvelopeNumber7Rotated: return new Size(652, 453.5);
                case PaperKind.PrcEnvelopeNumber8: return new Size(340.2, 875.9);
                case PaperKind.PrcEnvelopeNumber8Rotated: return new Size(875.9, 340.2);
                case PaperKind.PrcEnvelopeNumber9: return new Size(649.1, 918.4);
                case PaperKind.PrcEnvelopeNumber9Rotated: return new Size(918.4, 649.1);
                case PaperKind.Quarto: return new Size(609.4, 779.5);
                case PaperKind.Standard10x11: return new Size(720, 792);
                case PaperKind.Standard10x14: return new Size(720, 1008);
                case PaperKind.Standard11x17: return new Size(792, 1224);
                case PaperKind.Standard12x11: return new Size(864, 792);
                case PaperKind.Standard15x11: return new Size(1080, 792);
                case PaperKind.Standard9x11: return new Size(648, 792);
                case PaperKind.Statement: return new Size(396, 612);
                case PaperKind.Tabloid: return new Size(792, 1224);
                case PaperKind.TabloidExtra: return new Size(841.7, 1296);
                case PaperKind.USStandardFanfold: return new Size(1071, 792);

                default:
                    return GetPaperSizeInPoints(PaperKind.Letter);
            }
        }

        /// <summary>
        /// Finds an installed Win32 culture whose LCID equals the language id, scanning the full
        /// list on every call. With no match it returns the current UI culture.
        /// </summary>
        internal static System.Globalization.CultureInfo GetCultureInfo(int langId)
        {
            System.Globalization.CultureInfo[] cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.InstalledWin32Cultures);
            for (int i = 0; i < cultures.Length; i++)
            {
                if (cultures[i].TextInfo.LCID == langId)
                    return cultures[i];
            }

            return System.Globalization.CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Converts at 96 pixels against 72 points per inch, so 100 pixels are 75 points.
        /// </summary>
        public static double ToPoints(double pixels)
        {
            return (double)pixels / 96 * 72;
        }

        internal static Thickness ToPoints(Thickness pixels)
        {
            return new Thickness()
            {
                Left = ToPoints(pixels.Left),
                Top = ToPoints(pixels.Top),
                Right = ToPoints(pixels.Right),
                Bottom = ToPoints(pixels.Bottom)
            };
        }

        public static Size ToPoints(Size szPixels)
        {
            return new Size(ToPoints(szPixels.Width), ToPoints(szPixels.Height));
        }

        public static Rect ToPoints(Rect rcPixels)
        {
            return new Rect(ToPoints(rcPixels.X), ToPoints(rcPixels.Y), ToPoints(rcPixels.Width), ToPoints(rcPixels.Height));
        }

        /// <summary>
        /// Inverse of ToPoints: 75 points are 100 pixels.
        /// </summary>
        public static double ToPixels(double points)
        {
            return (double)points / 72 * 96;
        }

        public static Size ToPixels(Size szPoints)
        {
            return new Size(ToPixels(szPoints.Width), ToPixels(szPoints.Height));
        }

        public static Rect ToPixels(Rect rcPoints)
        {
            return new Rect(ToPixels(rcPoints.X), ToPixels(rcPoints.Y), ToPixels(rcPoints.Width), ToPixels(rcPoints.Height));
        }

        #endregion //Resolution

        #region Colors
        /// <summary>
        /// Returns the index of clr in the root color table, matching all four ARGB channels; a new
        /// color is appended and gets the next index. This method does not store transparent colors
        /// and returns -1 for them.
        /// </summary>
        internal int GetColorIndex(Color clr)
        {
            if (RtfColor.IsTransparent(clr))
                return -1;
            int n = _mainSection.Colors.Count;
            for (int i = 0; i < n; i++)
            {
                RtfColor color = _mainSection.Colors[i];
                if (color.Color.A == clr.A &&
                    color.Color.R == clr.R &&
                    color.Color.G == clr.G &&
                    color.Color.B == clr.B)
                        return i;
            }
            _mainSection.Colors.Add(new RtfColor(clr));
            return n;
        }
        /// <summary>
        /// An index past the end of the table gives opaque black.
        /// </summary>
        internal Color GetColorByIndex(int index)
        {
            RtfColorCollection colors = _mainSection.Colors;
            if (index < colors.Count)
                return _mainSection.Colors[index].Color;
            return Color.FromArgb(255, 0, 0, 0);
        }

        /// <summary>
        /// A named schema overrides the default only when it exists and is not null; a null or
        /// empty name gets the default array itself.
        /// </summary>
        internal Color[] GetColorSchema(string schemaName)
        {
            if (!string.IsNullOrEmpty(schemaName) && _colorSchemas.ContainsKey(schemaName) && _colorSchemas[schemaName] != null)
                return _colorSchemas[schemaName];
            return DefaultColorSchema;
        }

        /// <summary>
        /// Stores a schema with exactly as many entries as the default. Each absent or empty entry
        /// takes the default color at that index, so a 4-color array gets entries 4 to 11 from
        /// DefaultColorSchema. A null array stores the default array itself.
        /// </summary>
        internal void SetColorSchema(string schemaName, Color[] colors)
        {
            Color[] defaultColors = DefaultColorSchema;
            if (colors == null)
                colors = defaultColors;
            else
            {
                List<Color> list = new List<Color>();
                for (int i = 0; i < defaultColors.Length; i++)
                {
                    if (i < colors.Length && !RtfColor.IsEmpty(colors[i]))
                        list.Add(colors[i]);
                    else
                        list.Add(defaultColors[i]);
                }
                colors = list.ToArray();
            }
            if (_colorSchemas.ContainsKey(schemaName))
            {
                _colorSchemas[schemaName] = colors;
            }
            else
            {
                _colorSchemas.Add(schemaName, colors);
            }
        }

        /// <summary>
        /// Unknown color names map to index 0.
        /// </summary>
        internal System.Windows.Media.Color GetColorByName(string colorName, string schemaName)
        {
            int index = GetColorIndex(colorName);
            return GetColorSchema(schemaName)[index];
        }

        internal void SetColorByName(string colorName, string schemaName, System.Windows.Media.Color clr)
        {
            int index = GetColorIndex(colorName);
            // The schema is cloned because GetColorSchema can return the shared static default
            // array, which would otherwise be changed in place.
            Color[] colors = (Color[])GetColorSchema(schemaName).Clone();
            if (colors[index] != clr)
            {
                colors[index] = clr;
                SetColorSchema(schemaName, colors);
            }
        }

        /// <summary>
        /// Theme colors come from the Office schema, which is the default schema until one is
        /// stored under that name.
        /// </summary>
        internal Color GetThemeColor(int theme)
        {
            Color[] colors = GetColorSchema("Office");
            return GetThemeColor(theme, colors);
        }
        /// <summary>
        /// Tries to express clr as an Office schema color plus a tint, checking entries in order;
        /// the first match wins. An exact match gives tint 0. A partly transparent color is tested
        /// as a darkening, because GetTintColor also scales alpha when darkening: alpha 191 gives a
        /// tint of about -0.25 and matches if darkening that entry by it reproduces clr exactly.
        /// </summary>
        internal bool IsThemeColor(Color clr, out int theme, out double tint)
        {
            tint = 0;
            theme = 0;
            Color[] colors = GetColorSchema("Office");
            for (int i = 0; i < colors.Length; i++)
            {
                if (clr.Equals(colors[i]))
                {
                    tint = 0;
                    theme = i;
                    return true;
                }
                if (clr.A < 0xFF)
                {
                    double t = clr.A / 255.0 - 1;
                    if (GetTintColor(colors[i], t).Equals(clr))
                    {
                        tint = t;
                        theme = i;
                        return !double.IsNaN(tint);
                    }
                }
                else
                {
                    // For opaque colors, each channel gives its own lightening factor, the inverse
                    // of GetTintColor's formula: a base of 0 and a channel of 128 give about
                    // 0.502. Using 255.1 keeps a base of 255 from dividing by zero.
                    double k1 = 1.0 - (255.0 - clr.R) / (255.1 - colors[i].R);
                    double k2 = 1.0 - (255.0 - clr.G) / (255.1 - colors[i].G);
                    double k3 = 1.0 - (255.0 - clr.B) / (255.1 - colors[i].B);
                    if (k1 >= 0 && k2 >= 0 && k3 >= 0)
                    {
                        // h is larger when a channel barely moved, which gives that channel more
                        // tolerance in the agreement test. A channel joins the average only when
                        // it moved by roughly five levels or more. When no channel qualifies, the
                        // average is NaN and the match is rejected.
                        double h1 = 0.5 / Math.Abs(1 + clr.R - colors[i].R);
                        double h2 = 0.5 / Math.Abs(1 + clr.G - colors[i].G);
                        double h3 = 0.5 / Math.Abs(1 + clr.B - colors[i].B);
                        if (Math.Abs(k1 - k2) < (3.0 * (h1 + h2) / 4) &&
                            Math.Abs(k2 - k3) < (3.0 * (h2 + h3) / 4) &&
                            Math.Abs(k1 - k3) < (3.0 * (h1 + h3) / 4))
                        {
                            int n = 0;
                            double sum = 0;
                            if (h1 < 0.1)
                            {
                                sum += k1;
                                n++;
                            }
                            if (h2 < 0.1)
                            {
                                sum += k2;
                                n++;
                            }
                            if (h3 < 0.1)
                            {
                                sum += k3;
                                n++;
                            }
                            tint = sum / n;
                            theme = i;
                            return !double.IsNaN(tint);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a plain name for a few exact RGB values, with both 008000 and 00FF00 giving
        /// green; any other color gives lower-case #rrggbb. Alpha is ignored.
        /// </summary>
        internal static string GetColorName(Color clr)
        {
            string text = GetColorText(clr);
            switch (text)
            {
                case "000000":
                    return "black";
                case "0000FF":
                    return "blue";
                case "008000":
                case "00FF00":
                    return "green";
                case "FF0000":
                    return "red";
                case "FFFF00":
                    return "yellow";
                case "FF00FF":
                    return "magenta";
                case "FFFFFF":
                    return "white";
            }
            return text.Insert(0, "#").ToLower();
        }

        /// <summary>
        /// Six upper-case hex digits in RGB order, with alpha dropped; 255, 165, 0 gives FFA500.
        /// </summary>
        internal static string GetColorText(Color clr)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0:X2}", clr.R);
            sb.AppendFormat("{0:X2}", clr.G);
            sb.AppendFormat("{0:X2}", clr.B);
            return sb.ToString();
        }

        /// <summary>
        /// Maps theme color names to schema indexes, ignoring case and surrounding spaces; unknown
        /// names give 0.
        /// </summary>
        internal static int GetColorIndex(string colorName)
        {
            switch (colorName.Trim().ToLower())
            {
                case "window":
                case "lt1":
                case "bg1":
                    return 0;
                case "windowtext":
                case "dk1":
                case "tx1":
                    return 1;
                case "lt2":
                case "bg2":
                    return 2;
                case "dk2":
                case "tx2":
                    return 3;
                case "accent1":
                    return 4;
                case "accent2":
                    return 5;
                case "accent3":
                    return 6;
                case "accent4":
                    return 7;
                case "accent5":
                    return 8;
                case "accent6":
                    return 9;
                case "hlink":
                case "hyperlink":
                    return 10;//hyperlink
                case "folhlink":
                case "folhyperlink":
                case "followedhlink":
                case "folowedhyperlink":
                    return 11;//followedHyperlink
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Theme indexes outside the array give opaque white.
        /// </summary>
        internal static Color GetThemeColor(int theme, Color[] colors)
        {
            Color color;
            if (theme >= 0 && theme < colors.Length)
            {
                color = colors[theme];
            }
            else
            {
                color = Color.FromArgb(255, 0xff, 0xff, 0xff);
            }
            return color;
        }

        /// <summary>
        /// A positive tint lightens toward white; a negative tint darkens toward black and also
        /// lowers alpha. The factor is rounded to two decimals. Tint 0.4 turns a channel of 100
        /// into 162, and tint -0.25 turns alpha 255 into 191 and a channel of 100 into 75. Zero or
        /// NaN returns the color unchanged.
        /// </summary>
        internal static Color GetTintColor(Color baseColor, double tint)
        {
            if (tint == 0 || double.IsNaN(tint))
                return baseColor;

            byte baseA = baseColor.A;
            byte baseR = baseColor.R;
            byte baseG = baseColor.G;
            byte baseB = baseColor.B;

            if (tint > 0)
            {// lighter 
                double k = Math.Round(1 - tint, 2);
                baseR = (byte)Math.Round(baseR * k + 0xff * (1 - k));
                baseG = (byte)Math.Round(baseG * k + 0xff * (1 - k));
                baseB = (byte)Math.Round(baseB * k + 0xff * (1 - k));
            }
            else
            {// darker 
                double k = Math.Round(1 + tint, 2);
                baseA = (byte)Math.Round(baseA * k);
                baseR = (byte)Math.Round(baseR * k);
                baseG = (byte)Math.Round(baseG * k);
                baseB = (byte)Math.Round(baseB * k);
            }
            return Color.FromArgb(baseA, baseR, baseG, baseB);
        }

        #endregion //Colors

        #region Font, Pen, Color

        /// <summary>
        /// Registers the font in the root font table, reusing and updating the first entry that
        /// Matches it, or appending it with its index as its number. Unless init is true, the font
        /// also becomes current, and the first font made current this way becomes the default font.
        /// A null font is ignored.
        /// </summary>
        internal void SetFont(Font font, bool init = false)
        {
            if (font == null)
                return;

            RtfFont rtfFont = null;
            int index = -1;
            foreach (RtfFont rf in _mainSection.Fonts)
                if (rf.Matches(font))
                {
                    rtfFont = rf;
                    index = _mainSection.Fonts.IndexOf((Font)rf);
                    break;
                }

            if (rtfFont == null)
            {
                rtfFont = new RtfFont(font);
                index = _mainSection.Fonts.Count;
                _mainSection.Fonts.Add(rtfFont);
                rtfFont.Number = index;
            }
            else
            {
                rtfFont.SetFont(font);
            }

            if (!init)
            {
                _font = font;
                if (_defaultFont == null)
                    _defaultFont = font;
            }
        }

        /// <summary>
        /// A null pen is ignored, so the previous pen stays current.
        /// </summary>
        internal void SetPen(Pen pen)
        {
            if (pen == null)
                return;

            _pen = pen;
        }

        /// <summary>
        /// The current color is replaced by any value, fully transparent ones included.
        /// </summary>
        internal void SetColor(Color clr)
        {
            _color = clr;
            // OBS: set alpha to 0 if you do not need to store transparent color in the palette
            if (_color.A == 0)
                return;
            GetColorIndex(_color);
        }

        #endregion //Font, Pen, Color
    }
}
