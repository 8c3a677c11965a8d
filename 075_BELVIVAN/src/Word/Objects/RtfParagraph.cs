/*
 * Models one paragraph of a rich-text document: formatting values (indents, spacing, tab stops,
 * alignment, font, colour, list and table nesting) plus an ordered content list of text runs and
 * other objects. Read consumes RTF keywords from an RtfReader until the paragraph ends, routing
 * paragraph keywords to ReadAttribure and run text to the content. The same object is written back
 * as RTF, as a WordprocessingML w:p element or as plain text, and font, colour and alignment fall
 * back to the paragraph style and then the document defaults. RtfParamCollection keeps named
 * property values for RTF \sp/\sn/\sv groups and converts them to and from their text form.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Media;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELVIVAN.Word.Objects;
using C1.BaseLib;
using BELVIVAN.Word.Base;
using GcPdf = GrapeCity.Documents.Pdf;

namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// 段落 
    /// </summary>
    internal class RtfParagraph : RtfFilledObject, IRtfContent
    {
        #region Public Field

        /// <summary>
        /// Line spacing given to every paragraph by Init; WriteFormat emits \sl only when the
        /// spacing differs from this value.
        /// </summary>
        public const float DefaultSpaceBetweenLines = 12;

        #endregion Public Field

        #region Private Variable

        /// <summary>
        /// 区域格式化信息
        /// </summary>
        private RtfParagraphContent _content;

        private RtfParagraphStyle _style;

        private RtfHorizontalAlignment _align;

        /// <summary>
        /// 字体
        /// </summary>
        private Font _font;
        private Color _foreColor;

        private float _firstIndent;
        private float _leftIndent;
        private float _rightIndent;
        private float _spacesBefore;
        private float _spacesAfter;
        private float _spaceBetweenLines;

        /// <summary>
        /// -1 means no character count has been set; nothing in this class reads the value back.
        /// </summary>
        private int _leftChars = -1;

        private float _leading;
        private float _height;
        /// <summary>
        /// Nesting depth from the RTF \itap keyword; TableLevel uses it only when it is above 1 and
        /// otherwise counts enclosing cells.
        /// </summary>
        private int _tableLevel;
        /// <summary>
        /// Raw \ilvl and \ls values, -1 when absent; Read resets both to -1 before parsing so
        /// values from an earlier read do not carry over.
        /// </summary>
        private int _listLevel;
        private int _listId;
        private bool _clip;
        private bool _wrap;
        private bool _pageBreakBefore;
        private RtfTextFlow _textFlow;

        /// <summary>
        /// Tab stop positions in points, kept in ascending order by the TabIndents setter; null and
        /// empty are both treated as no tab stops.
        /// </summary>
        private List<float> _tabIndents;

        #endregion Variable

        #region Constructors

        /// <summary>
        /// Init is not run here, so fields keep their C# defaults until set: for example
        /// SpaceBetweenLines is 0, WordWrap is false and the list values are 0 rather than -1.
        /// </summary>
        public RtfParagraph()
        {
            _content = new RtfParagraphContent(this);
            _tabIndents = new List<float>();
        }

        /// <summary>
        /// Content and tab list must exist before Init, because Init and later Reset calls work on
        /// these objects.
        /// </summary>
        public RtfParagraph(RtfObject owner)
            : base(owner)
        {
            _content = new RtfParagraphContent(this);
            _tabIndents = new List<float>();
            Init();
        }

        /// <summary>
        /// 确定字段初始值
        /// </summary>
        private void Init()
        {
            // Read calls Init again on \plain and Reset calls it too, so every field assigned here
            // returns to these values at those points.
            _spaceBetweenLines = DefaultSpaceBetweenLines;
            _textFlow = RtfTextFlow.LeftToRight;
            _align = RtfHorizontalAlignment.Undefined;
            _foreColor = Color.FromArgb(0, 0, 0, 0);
            _clip = _wrap = true;
            // -1 marks the paragraph as not being in a list; PreListId and PreListLevel return
            // these values directly.
            _listId = _listLevel = -1;
            _tableLevel = 0;
            _font = null;
        }
        #endregion Constructors

        #region Public Property

        public float FirstLineIndent
        {
            get { return _firstIndent; }
            set { _firstIndent = value; }
        }

        public int LeftChars
        {
            get { return _leftChars; }
            set { _leftChars = value; }
        }

        public float LeftIndent
        {
            get { return _leftIndent; }
            set { _leftIndent = value; }
        }

        public float RightIndent
        {
            get { return _rightIndent; }
            set { _rightIndent = value; }
        }

        public float SpacesBefore
        {
            get { return _spacesBefore; }
            // A zero or negative value is stored as 0.0001, so after any set through the property
            // WriteFormat's "> 0" test passes and \sb is written. ReadAttribure assigns the field
            // directly, so values read from RTF can still be zero.
            set { _spacesBefore = value > 0 ? value : 0.0001f; }
        }

        public float SpacesAfter
        {
            get { return _spacesAfter; }
            set { _spacesAfter = value > 0 ? value : 0.0001f; }
        }

        public float SpaceBetweenLines
        {
            get { return _spaceBetweenLines; }
            set { _spaceBetweenLines = value; }
        }

        public float[] TabIndents
        {
            get
            {
                // Returns a copy, so changing the array does not change the paragraph; a null list
                // gives an empty array.
                if (_tabIndents == null)
                {
                    return new float[0];
                }
                return _tabIndents.ToArray();
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    // No tab stops are kept as null until stops are set again; the getter and
                    // Reset allow for it.
                    _tabIndents = null;
                    return;
                }
                if (_tabIndents == null)
                {
                    _tabIndents = new List<float>();
                }
                // Positions are overwritten by index and any extras are appended, then the whole
                // list is sorted ascending.
                for (int i = 0; i < value.Length; i++)
                {
                    if (i < _tabIndents.Count)
                    {
                        _tabIndents[i] = value[i];
                    }
                    else
                    {
                        _tabIndents.Add(value[i]);
                    }
                }
                _tabIndents.Sort();
            }
        }

        #endregion Public Property

        #region Internal Property

        public RtfParagraphContent Content
        {
            get { return _content; }
        }

        public RtfParagraphStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public Font Font
        {
            get
            {
                // Resolution order is the paragraph's own font, then the style's paragraph font,
                // then the document default font.
                if (_font == null)
                {
                    if (_style == null)
                    {
                        return Document.DefaultFont;
                    }
                    return _style.Paragraph.Font;
                }
                return _font;
            }
            set { _font = value; }
        }

        public Color ForeColor
        {
            get
            {
                // An unset colour reads as opaque black, so callers never get the empty value that
                // Init stores.
                if (RtfColor.IsEmpty(_foreColor))
                {
                    return Color.FromArgb(255, 0, 0, 0);
                }
                return _foreColor;
            }
            set
            {
                // The new colour is pushed into each RtfString run first, so run colours follow
                // the paragraph. Assigning the current value again leaves the runs untouched.
                if (_foreColor != value)
                {
                    foreach (RtfObject obj in _content)
                    {
                        RtfString str = obj as RtfString;
                        if (str != null)
                        {
                            str.ForeColor = value;
                        }
                    }
                    _foreColor = value;
                }
            }
        }

        public RtfHorizontalAlignment Alignment
        {
            get
            {
                // A style alignment other than Undefined always wins over the paragraph's own
                // value, so setting Alignment has no visible effect while such a style is
                // attached.
                if (_style != null && _style.Paragraph.Alignment != RtfHorizontalAlignment.Undefined)
                {
                    return _style.Paragraph.Alignment;
                }
                return _align;
            }
            // Setting alignment also updates the document's CurrentAlignment, which later
            // paragraphs read from.
            set { Document.CurrentAlignment = _align = value; }
        }

        public float Leading
        {
            get { return _leading; }
            set { _leading = value; }
        }

        public bool Clipped
        {
            get { return _clip; }
            set { _clip = value; }
        }

        public bool WordWrap
        {
            get { return _wrap; }
            set { _wrap = value; }
        }

        public bool PageBreakBefore
        {
            get { return _pageBreakBefore; }
            set { _pageBreakBefore = value; }
        }

        public RtfTextFlow TextFlow
        {
            get { return _textFlow; }
            set { _textFlow = value; }

        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        internal string Text
        {
            get
            {
                StringBuilder buf = new StringBuilder();
                // Each non-text item, such as a line break or an embedded object, contributes
                // Environment.NewLine, so the result has one line per break between runs.
                foreach (object obj2 in Content)
                {
                    if (obj2 is RtfString)
                    {
                        buf.Append(((RtfString)obj2).Text);
                    }
                    else
                    {
                        buf.Append(Environment.NewLine);
                    }
                }
                return buf.ToString();
            }
        }

        internal int TableLevel
        {
            get
            {
                // An explicit \itap depth of 2 or more is trusted; 0 or 1 falls back to counting
                // RtfCell objects above the owner, so a paragraph in a top-level cell reports 1.
                if (_tableLevel > 1)
                {
                    return _tableLevel;
                }
                return Owner.GetCountOwners(typeof(RtfCell));
            }
        }

        internal int PreListId
        {
            get { return _listId; }
        }

        internal int PreListLevel
        {
            get { return _listLevel; }
        }

        internal float Hanging
        {
            get;
            set;
        }

        internal bool IsContentEmpty
        {
            get
            {
                // True only when every item is an RtfString with empty text; any other object or
                // any character makes it false, and a paragraph with no content counts as empty.
                foreach (object obj2 in _content)
                {
                    RtfString text = obj2 as RtfString;
                    if (text == null || text.Text != "")
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal System.Globalization.CultureInfo Culture
        {
            get
            {
                // Walks the runs and keeps the first culture that differs from the document
                // default; a later run with a different culture makes the whole paragraph report
                // the default.
                var defCultureInfo = Document.DefaultCulture;
                var firstCultureInfo = defCultureInfo;
                foreach (object obj2 in _content)
                {
                    RtfString text = obj2 as RtfString;
                    if (text != null)
                    {
                        // Example: runs with cultures A, A, B (A not the default) give A after the
                        // second run, and the third run returns the default. A run using the
                        // default culture does not fix the choice, so default then B yields B.
                        if (firstCultureInfo != defCultureInfo && firstCultureInfo != text.Culture)
                        {
                            return defCultureInfo;
                        }
                        firstCultureInfo = text.Culture;
                    }
                }
                return firstCultureInfo;
            }
        }

        #endregion Internal Property

        #region IEnumerable Members

        public RtfObject Current
        {
            get { return _content.Current; }
        }

        public int Count
        {
            get { return _content.Count; }
        }

        /// <summary>
        /// 添加格式化信息
        /// </summary>
        public void Add(RtfObject obj)
        {
            _content.Add(obj);
        }

        public IEnumerator GetEnumerator()
        {
            return _content.GetEnumerator();
        }
        #endregion IEnumerable Members

        #region List
        /// <summary>
        /// Reports whether the paragraph belongs to a single list entry and gives its list id and
        /// level. The owning paragraph's content is checked first; if that finds nothing unique,
        /// the paragraph's own list-text items are reconciled with each other.
        /// </summary>
        internal bool IsListText(out int id, out int level)
        {
            id = -1;
            level = -1;
            RtfListType lastType = RtfListType.None;
            bool ok;
            if (ParagraphOwner != null)
            {
                // Exactly one list text recorded for this paragraph in the owner settles the
                // answer straight away; none or several fall through to the paragraph's own
                // content.
                List<RtfListText> texts = ParagraphOwner.Content.GetListTexts(this, true);
                if (texts.Count == 1)
                {
                    level = texts[0].ListLevel;
                    id = texts[0].ListId;
                    return true;
                }
            }
            ok = false;
            RtfParagraphContent content = this.Content;
            if (content != null)
            {
                foreach (RtfListText text in content.GetListTexts(false))
                {
                    // The first list text sets the reference id, level and type. A later entry
                    // with no id and no level then has the reference values written into it, which
                    // changes the item itself.
                    if (id < 0 && level < 0)
                    {
                        id = text.ListId;
                        lastType = text.ListType;
                        level = text.ListLevel;
                        ok = true;
                    }
                    else if (id > 0 && text.ListId <= 0 && text.ListLevel <= 0)
                    {
                        text.ListId = id;
                        text.ListLevel = level;
                    }
                    else
                    {
                        // An entry whose list type ranks after the first one's at the same level
                        // is moved one level deeper, and this is written into the item. Any
                        // remaining id or level difference makes the result false, while the loop
                        // still runs to the end.
                        if (lastType < text.ListType && level == text.ListLevel)
                        {
                            text.ListLevel = level + 1;
                        }
                        if (id != text.ListId || level != text.ListLevel)
                        {
                            ok = false;
                        }
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Returns true when the current keyword was taken as a paragraph property, so Read can
        /// hand it to content parsing or RtfFormat only if nothing here used it. Filling and
        /// pattern keywords from the base class are tried before the paragraph's own.
        /// </summary>
        internal bool ReadAttribure(RtfReader reader)
        {
            if (ReadFilling(reader))
            {
                return true;
            }
            if (ReadPattern(reader))
            {
                return true;
            }
            RtfNumberElement num = reader.Element as RtfNumberElement;
            if (num != null)
            {
                switch (reader.Name)
                {
                    case "fi":
                        // RTF measures these values in twips, so dividing by 20 stores points:
                        // \fi-360 becomes a first-line indent of -18.
                        _firstIndent = num.Number / 20.0f;
                        return true;
                    case "li":
                        _leftIndent = num.Number / 20.0f;
                        return true;
                    case "ri":
                        _rightIndent = num.Number / 20.0f;
                        return true;
                    case "sb":
                        _spacesBefore = num.Number / 20.0f;
                        return true;
                    case "sa":
                        _spacesAfter = num.Number / 20.0f;
                        return true;
                    case "sl":
                        _spaceBetweenLines = num.Number / 20.0f;
                        return true;
                    case "tx":
                        if (_tabIndents == null)
                        {
                            _tabIndents = new List<float>();
                        }
                        // Each \tx appends one stop without sorting, so stops read from RTF keep
                        // the order in which they appear.
                        _tabIndents.Add(num.Number / 20.0f);
                        return true;
                    case "slmult": //即扩大系数
                        return true;
                    // These keywords are recognised and consumed, but nothing is stored for them.
                    case "rin":
                    case "lin": //缩进 indenting
                        return true;
                    case "itap":
                        _tableLevel = num.Number;
                        return true;
                    case "insrsid":
                        return true;
                    case "ls":
                        _listId = num.Number;
                        break;
                    case "ilvl":
                        _listLevel = num.Number;
                        break;
                }

            }
            else if (reader.Element is RtfNameElement)
            {
                switch (reader.Name)
                {
                    case "ql":
                        // Both the paragraph and the document's CurrentAlignment are set; the
                        // Alignment setter already updates the document value, so the second
                        // assignment gives the same result.
                        Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Left;
                        return true;
                    case "qc":
                        Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Center;
                        return true;
                    case "qr":
                        Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Right;
                        return true;
                    case "qj":
                        Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Justify;
                        return true;
                    case "brdrt":
                    case "brdrl":
                    case "brdrb":
                    case "brdrr":
                        // The border side is given by the keyword name, and ReadBorder reads the
                        // border properties that follow it.
                        ReadBorder(reader, reader.Name);
                        return true;
                    case "aspalpha":
                    case "aspnum":
                    case "adjustright":
                    case "faauto":
                    case "cgrid":
                    case "widctlpar":
                    case "nowidctlpar":
                    case "loch":
                    case "hich":
                        return true;

                }
            }
            return false;
        }

        #endregion List

        #region RTF

        /// <summary>
        /// 读取RTF文档
        /// </summary>
        /// <param name="reader"></param>
        internal override void Read(RtfReader reader)
        {
            RtfString str = null;
            // Group depth when reading starts; a group closing below it marks the end of the
            // paragraph's scope, and the font is taken from this depth when reading stops.
            var oldDepth = reader.Depth;
            // List markers are cleared so only \ls and \ilvl read during this call count.
            _listLevel = _listId = -1;
            try
            {
                while (reader.Read())
                {
                    if (reader.IsTextContent)
                    {
                        // ReadText returns the run that received the text and it is passed back
                        // in, so consecutive text pieces with the same formatting can go into one
                        // run.
                        str = _content.ReadText(reader, str);
                    }
                    else
                    {
                        switch (reader.ElementType)
                        {
                            case RtfElementType.TextAttribute:
                            case RtfElementType.NewLine:
                                break;
                            case RtfElementType.NameAttribure:
                                switch (reader.Name)
                                {
                                    case "intbl":
                                        break;
                                    case "plain":
                                        // \plain resets paragraph fields and also the reader's
                                        // current font and colour to the document defaults, so
                                        // text after it is not carried in the earlier formatting.
                                        Init();
                                        reader.Font = Document.DefaultFont;
                                        reader.ForeColor = Document.DefaultForeColor;
                                        break;
                                    case "pard":
                                        // \pard with content already read means a new paragraph
                                        // starts, so the keyword is pushed back for the caller to
                                        // begin it; at the very start it only confirms the reset.
                                        if (_content.Count > 0)
                                        {
                                            reader.Repeat();
                                            return;
                                        }
                                        break;
                                    case "tqr":
                                        // Right-aligned tab stops are not handled here; the
                                        // keyword is pushed back and the paragraph ends so the
                                        // caller can deal with it.
                                        reader.Repeat();
                                        return;
                                    case "listtext":
                                    case "nesttableprops":
                                    case "trowd":
                                    case "nestcell":
                                    case "cell":
                                    case "field":
                                    case "page":
                                    case "column":
                                        // These keywords start structures that belong to the
                                        // enclosing container (list text, table rows and cells,
                                        // fields, page or column breaks); pushing them back ends
                                        // this paragraph without losing them.
                                        reader.Repeat();
                                        return;
                                    case "par":
                                        // The run in progress, or a new empty run when there is
                                        // none, closes the paragraph's content. Outside a table
                                        // cell \par ends the read; inside a cell reading carries
                                        // on, so one paragraph object can span several \par marks.
                                        Add(str ?? new RtfString(_content));
                                        if (CellOwner != null)
                                        {
                                        }
                                        else
                                        {
                                            return;
                                        }
                                        break;
                                    default:
                                        // Paragraph properties are tried first, then content
                                        // objects such as pictures or fields; anything unknown
                                        // goes to RtfFormat so it is consumed in one place.
                                        if (ReadAttribure(reader) || RtfContent.Read(reader, this, ref _content))
                                        {
                                            break;
                                        }
                                        RtfInnerDocument.RtfFormat(reader);
                                        break;
                                }
                                break;
                            case RtfElementType.NumberAttribure:
                                if (ReadAttribure(reader))
                                {
                                    break;
                                }
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                            case RtfElementType.OrdinaryGroup:
                            case RtfElementType.SpecificGroup:
                                {
                                    var group = (RtfGroupElement)reader.Element;
                                    // Only a closed group that takes the reader above the starting
                                    // depth ends the paragraph; nested groups such as font changes
                                    // are read through.
                                    if (oldDepth > reader.Depth && group.Closed)
                                    {
                                        return;
                                    }

                                    break;
                                }
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Runs even on early return or exception, so the paragraph font always reflects
                // the reader's font at the starting depth.
                _font = reader.GetFont(oldDepth);
            }
        }

        /// <summary>
        /// 写出 RTF文档
        /// </summary>
        /// <param name="writer"></param>
        internal override void Write(RtfWriter writer)
        {
            // \pard resets paragraph formatting first, so every property below is written in full
            // rather than inherited from the previous paragraph.
            writer.WriteName("pard");

            var cell = CellOwner;
            if (cell != null)
            {
                writer.WriteName("intbl");
                // \itap is written only for nesting deeper than one cell, matching Read's
                // TableLevel rule where depth 1 is implied by \intbl.
                int count = GetCountOwners(typeof(RtfCell));
                if (count > 1)
                {
                    writer.WriteNumber("itap", count);
                }
            }
            else
            {
                writer.WriteName("plain");
            }

            if (string.IsNullOrEmpty(Style?.Name))
            {
                writer.WriteName("nowidctlpar");
                int oid, olv;
                // A paragraph that resolves to a single list entry takes its format from that
                // level of the first list template in the list table instead of its own values; a
                // level outside the template writes no format.
                if (IsListText(out oid, out olv))
                {
                    var lists = Document.Inner.ListTable;
                    var list = lists != null && lists.Count > 0 ? lists[0] as RtfListTemplate : null;
                    if (list != null && olv >= 0 && olv < list.Count)
                    {
                        list[olv].Paragraph.WriteFormat(writer);
                    }
                }
                else
                {
                    WriteFormat(writer);
                }
                if (_pageBreakBefore)
                {
                    writer.WriteName("pagebb");
                }
                // The base class output follows the paragraph format, and only for paragraphs
                // without a named style.
                base.Write(writer);
            }
            else
            {
                // A named style writes its own reference and formatting, so the paragraph's direct
                // indents and list format are not written on this path.
                Style.WriteToText(writer);
            }

            if (_font != null)
            {
                // A font equal to the style's paragraph font is not repeated; with no style, any
                // explicit font is written.
                if (Style == null || !_font.Equals(Style?.Paragraph.Font))
                {
                    RtfString.WriteFont(writer, Document, _font);
                }
            }


            var clr = ForeColor;
            // Black and empty colours are left out; otherwise \cf is written with 1 added to the
            // document colour index, unless the style already uses the same colour.
            if (!RtfColor.IsEmpty(clr) && !RtfColor.IsBlack(clr))
            {
                if (Style == null || clr != Style?.Paragraph.ForeColor)
                {
                    writer.WriteNumber("cf", (1 + Document.GetColorIndex(clr)));
                }
            }

            // Undefined alignment writes nothing here, unlike WriteFormat, which falls back to
            // \ql.
            switch (Alignment)
            {
                case RtfHorizontalAlignment.Center:
                    writer.WriteName("qc");
                    break;
                case RtfHorizontalAlignment.Justify:
                    writer.WriteName("qj");
                    break;
                case RtfHorizontalAlignment.Left:
                    writer.WriteName("ql");
                    break;
                case RtfHorizontalAlignment.Right:
                    writer.WriteName("qr");
                    break;
            }
            writer.WriteSpace();

            // Runs are written after all paragraph keywords, so their own formatting overrides the
            // paragraph's for the run only.
            _content.Write(writer);

            // List text objects never end with \par. Other paragraphs write \par unless the
            // content's Current item is an empty RtfString, and inside a cell the cell's last
            // paragraph also gets none.
            if (!(this is RtfListText))
            {
                if (cell != null)
                {
                    int count = cell.Content.Count;
                    // Example: a cell holding paragraphs P1 and P2 writes \par after P1 only; P2,
                    // being last in the cell's content, is left for whatever follows the cell.
                    if ((count <= 0 || !ReferenceEquals(cell.Content[(count - 1)], this)) && (!(_content.Current is RtfString) || ((RtfString)_content.Current).Text != ""))
                    {
                        writer.WriteName("par");
                    }
                }
                else
                {
                    if (!(_content.Current is RtfString) || ((RtfString)_content.Current).Text != "")
                    {
                        writer.WriteName("par");
                    }
                }
            }
        }

        /// <summary>
        /// Writes the full paragraph format (alignment, indents, spacing, tab stops, character
        /// defaults, language and font slots); Write calls it for paragraphs without a named style,
        /// and list templates call it on their level paragraphs.
        /// </summary>
        internal void WriteFormat(RtfWriter writer)
        {
            switch (Alignment)
            {
                default:
                case RtfHorizontalAlignment.Left:
                    writer.WriteName("ql");
                    break;
                case RtfHorizontalAlignment.Center:
                    writer.WriteName("qc");
                    break;
                case RtfHorizontalAlignment.Right:
                    writer.WriteName("qr");
                    break;
                case RtfHorizontalAlignment.Justify:
                    writer.WriteName("qj");
                    break;
            }
            writer.WriteSpace();

            // \fi is left out when the first-line indent equals the left indent; \li and \ri are
            // always written, even when zero.
            if (_firstIndent != _leftIndent)
            {
                writer.WriteNumber("fi", _firstIndent);
            }
            writer.WriteNumber("li", _leftIndent);
            writer.WriteNumber("ri", _rightIndent);

            // Spacing before and after is written only when positive; the property setters keep
            // stored values positive.
            if (_spacesBefore > 0)
            {
                writer.WriteNumber("sb", _spacesBefore);
            }
            if (_spacesAfter > 0)
            {
                writer.WriteNumber("sa", _spacesAfter);
            }
            // Line spacing is left out when it still equals the default 12 that Init assigns.
            if (_spaceBetweenLines != DefaultSpaceBetweenLines)
            {
                writer.WriteNumber("sl", _spaceBetweenLines);
            }
            if (_tabIndents != null && _tabIndents.Count > 0)
            {
                // \slmult 1 is written together with the tab stops, so it appears only when the
                // paragraph has at least one tab stop.
                writer.WriteNumber("slmult", 1);
                foreach (float indent in this._tabIndents)
                {
                    writer.WriteNumber("tx", indent);
                }
            }
            writer.WriteName("aspalpha");
            writer.WriteName("faauto");
            writer.WriteSpace();
            if (_font != null)
            {
                // RTF font sizes are in half-points, so the point size is doubled and truncated:
                // 10.5 becomes \fs21 and 10.3 becomes \fs20.
                writer.WriteNumber("fs", (int)(_font.Size * 2));
            }

            var clr = ForeColor;
            if (!RtfColor.IsBlack(clr))
            {
                writer.WriteNumber("cf", (1 + Document.GetColorIndex(clr)));
            }

            var culture = Culture;

            // The same LCID goes into both the western and East Asian language keywords, taken
            // from Culture, so mixed-culture paragraphs use the document default.
            writer.WriteNumber("lang", culture.TextInfo.LCID);
            writer.WriteNumber("langfe", culture.TextInfo.LCID);
            if (_font != null)
            {
                // The font's position in the document font list is written as the associated font
                // for both low and high character ranges; BeforeWrite hands the font to
                // document.SetFont before writing starts.
                int findex = Document.Inner.Fonts.IndexOf(_font);
                writer.WriteName("loch");
                writer.WriteNumber("af", findex);
                writer.WriteName("hich");
                writer.WriteNumber("af", findex);
            }

        }
        #endregion

        #region Xml
        internal override void Read(XmlReader reader)
        {

        }

        internal override void Write(XmlWriter writer)
        {
            // WordprocessingML 2003 namespace; the paragraph becomes a single w:p element
            // containing its properties and runs.
            string ns = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "p", ns);
            var content = _content;
            int count = content.Count;
            if (count > 0)
            {
                // The shared run properties are taken from the runs; other content has none.
                var runs = content.List.OfType<RtfString>().ToArray();
                if (runs.Length > 0)
                {
                    writer.WriteStartElement("w", "pPr", ns);
                    // Paragraph properties are built from all text runs together; a paragraph
                    // whose content has no text runs gets no w:pPr element.
                    RtfString.XmlProperty(writer, Document, runs);
                    writer.WriteEndElement();
                }
                // An empty paragraph still writes an empty w:p element, so blank lines are kept.
                content.Write(writer);
            }
            writer.WriteEndElement();
        }

        #endregion

        #region Text
        internal override void Read(TextReader reader)
        {

        }

        internal override void Write(TextWriter writer)
        {
            // Plain-text output is the content followed by one line terminator, so each paragraph
            // ends up on its own line.
            _content.Write(writer);
            writer.WriteLine();
        }
        #endregion

        #region Reload

        public override bool IsEmpty
        {
            get
            {
                // Reports non-empty even when it has no content, so containers do not drop a blank
                // paragraph.
                return false;
            }
        }

        public override RtfObject Clone()
        {
            // The base clone would share the content object with the original; a fresh empty
            // content owned by the clone gives it its own list, so the clone starts with no runs.
            var obj = base.Clone();
            ((RtfParagraph)obj)._content = new RtfParagraphContent(obj);
            return obj;
        }

        internal override void Reset()
        {
            // Content and tab stops are cleared in place rather than replaced, then Init restores
            // the field defaults.
            base.Reset();
            _content.Clear();
            _tabIndents?.Clear();
            Init();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // Content is prepared before the base class, so fonts and colours used by the runs are
            // known before the paragraph's own values are registered.
            _content.BeforeWrite(document);
            base.BeforeWrite(document);
            // A named style is registered with the document only once; the Contains check keeps a
            // style shared by many paragraphs from being added again.
            if (_style != null && !string.IsNullOrEmpty(_style.Name) && !document.Inner.Styles.Contains(_style))
            {
                _style.BeforeWrite(document);
                document.Inner.Styles.Add(_style);
            }
            if (_font != null)
            {
                document.SetFont(_font);
            }
        }

        #endregion

        #region private
        /// <summary>
        /// Returns the font shared by the runs. Fonts are compared between neighbouring runs only:
        /// [F1, F1] yields F1, [F1, F2] yields the paragraph Font, and no runs, or a last run
        /// without a font, also yield the paragraph Font.
        /// </summary>
        internal Font GetFont()
        {
            Font strFont = null;
            foreach (object obj in _content)
            {
                RtfString str = obj as RtfString;
                if (str != null)
                {
                    if (strFont != null && str._font != null && strFont != str._font)
                    {
                        return this.Font;
                    }
                    else
                    {
                        strFont = str._font;
                    }
                }
            }
            if (strFont == null)
            {
                return this.Font;
            }
            return strFont;
        }

        internal Color GetForeColor()
        {
            // Starts from the paragraph colour; while the current colour is black a run takes
            // over, so a black paragraph with red runs yields red. Two neighbouring runs that
            // differ return the paragraph colour instead.
            Color forecolor = this.ForeColor;
            foreach (object obj in _content)
            {
                RtfString str = obj as RtfString;
                if (str != null)
                {
                    // Example: paragraph black, runs red then blue. After the first run the colour
                    // is red, the second run differs, so the paragraph's black is returned.
                    if (!RtfColor.IsBlack(forecolor) && forecolor != str.ForeColor)
                    {
                        return this.ForeColor;
                    }
                    forecolor = str.ForeColor;
                }
            }
            return forecolor;
        }

        internal Color GetBackColor()
        {
            // Starts from zero-alpha white, which also serves as the "no common colour" result.
            // Runs replace it while it passes RtfColor.IsTransparent, and the first mismatch after
            // that returns it.
            Color backcolor = Color.FromArgb(0, 255, 255, 255);
            foreach (object obj in _content)
            {
                RtfString str = obj as RtfString;
                if (str != null)
                {
                    if (!RtfColor.IsTransparent(backcolor) && backcolor != str.BackColor)
                    {
                        return Color.FromArgb(0, 255, 255, 255);
                    }
                    backcolor = str.BackColor;
                }
            }
            return backcolor;
        }
        #endregion
    }
    #region Param
    /// <summary>
    /// Ordered collection of named values: the list keeps insertion order for writing and the
    /// dictionary maps each name to its list index. It reads and writes RTF property groups of the
    /// form {\sp{\sn name}{\sv value}}.
    /// </summary>
    internal class RtfParamCollection : RtfObject, IEnumerable
    {
        private List<object> _list;
        /// <summary>
        /// Name to position in _list; Remove must shift these indices whenever an entry is removed
        /// from the list.
        /// </summary>
        private Dictionary<string, int> _hash;

        internal RtfParamCollection(RtfObject owner)
            : base(owner)
        {
            _hash = new Dictionary<string, int>();
            _list = new List<object>();
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        public int Count
        {
            get { return _list.Count; }
        }

        public virtual string this[int index]
        {
            get
            {
                // Reverse lookup by scanning the name map, linear in the number of entries; an
                // index with no name yields an empty string, which Write treats as nothing to
                // write.
                foreach (string str in _hash.Keys)
                {
                    if (_hash[str] == index)
                    {
                        return str;
                    }
                }
                return string.Empty;
            }
        }

        public virtual object this[string name]
        {
            get
            {
                if (_hash.ContainsKey(name))
                {
                    int num = _hash[name];
                    if (num >= 0 && num < _list.Count)
                    {
                        return _list[num];
                    }
                }
                return null;
            }
            // An existing name keeps its position and only its value changes; a new name is
            // appended and mapped to the new last index.
            set
            {
                if (_hash.ContainsKey(name))
                {
                    int num = _hash[name];
                    if (num >= 0 && num < _list.Count)
                    {
                        _list[num] = value;
                    }
                }
                else
                {
                    int count = _list.Count;
                    _list.Add(value);
                    _hash.Add(name, count);
                }
            }
        }

        public virtual void Clear()
        {
            _list.Clear();
            _hash.Clear();
        }

        public bool Contains(string name)
        {
            return _hash.ContainsKey(name);
        }

        public int IndexOf(string name)
        {
            if (_hash.ContainsKey(name))
            {
                return _hash[name];
            }
            return -1;
        }

        /// <summary>
        /// RemoveAt shifts the later list entries down, and the indices stored for the other names
        /// are shifted to match.
        /// </summary>
        public void Remove(string name)
        {
            if (_hash.ContainsKey(name))
            {
                int index = _hash[name];
                if (index >= 0 && index < _list.Count)
                {
                    // Example: a→0, b→1, c→2. Removing b drops list slot 1 and moves c to index 1,
                    // so lookups by name and by index stay aligned.
                    _list.RemoveAt(index);
                    foreach (string key in new List<string>(_hash.Keys))
                    {
                        if (_hash[key] > index)
                        {
                            _hash[key] = _hash[key] - 1;
                        }
                    }
                }
                // The name is removed from the map even when its stored index is out of range.
                _hash.Remove(name);
            }
        }

        #region read & write

        internal override void Read(RtfReader reader)
        {
            // Small state machine: \sn makes the next text the property name and \sv makes the
            // next text its value. Every text element clears the name flag, so only the first text
            // after \sn is taken as the name.
            string strAttriName = null;
            var oldDepth = reader.Depth;
            bool name = false;
            bool value = false;
            while (reader.Read())
            {
                string str;
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        if (reader.Value != string.Empty)
                        {
                            if (name)
                            {
                                strAttriName = reader.Value;
                            }
                            else if (value)
                            {
                                //[测试代码]
                                ElbeLioDocument.RtfTest(strAttriName != null && strAttriName.Length > 0);
                                // The value text is converted by Parse using the name, so the same
                                // text can become a bool, colour, int or array depending on the
                                // name.
                                this[strAttriName] = Parse(strAttriName, reader.Value);
                                value = false;
                            }
                            else
                            {
                                RtfInnerDocument.RtfFormat(reader);
                            }
                        }
                        name = false;
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.NameAttribure:
                        str = reader.Name;
                        switch (str)
                        {
                            case "sp":
                                break;
                            case "sn":
                                name = true;
                                break;
                            case "sv":
                                value = true;
                                // A "pib" property holds a picture, so the value group is read as
                                // an RtfPicture owned by this collection's owner and stored as an
                                // object instead of text.
                                if (!string.IsNullOrEmpty(strAttriName) && strAttriName == "pib")
                                {
                                    RtfPicture pic = new RtfPicture(this.Owner);
                                    pic.Read(reader);
                                    this[strAttriName] = pic;
                                }
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        // Numeric keywords inside property groups carry nothing this collection
                        // stores, so they go to RtfFormat.
                        RtfNumberElement numElement = (RtfNumberElement)reader.Element;
                        str = reader.Name;
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement element = (RtfGroupElement)reader.Element;
                        // Reading ends when a closed group takes the reader above the starting
                        // depth, that is when the enclosing property block closes.
                        if (oldDepth > reader.Depth && element.Closed)
                        {
                            return;
                        }
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            // Values are written in insertion order; entries with an empty name or a null value
            // are skipped.
            for (int i = 0; i < Count; i++)
            {
                var name = this[i];
                var value = this[name];
                if (!string.IsNullOrEmpty(name) && value != null)
                {
                    writer.WriteStartGroup();
                    writer.WriteName("sp");
                    {
                        writer.WriteStartGroup();
                        writer.WriteName("sn");
                        writer.WriteText(name);
                        writer.WriteEndGroup();
                        writer.WriteStartGroup();
                        writer.WriteName("sv");
                        // RtfObject values such as pictures write themselves, byte arrays are
                        // passed through as raw RTF code, and anything else goes through ToString.
                        if (value as RtfObject != null)
                        {
                            ((RtfObject)value).Write(writer);
                        }
                        else if (value as byte[] != null)
                        {
                            writer.WriteRtfCode((byte[])value);
                        }
                        else
                        {
                            writer.WriteText(ToString(value));
                        }
                        writer.WriteEndGroup();
                    }
                    writer.WriteEndGroup();
                }
            }
        }

        internal override void Read(XmlReader reader)
        {

        }

        internal override void Write(XmlWriter writer)
        {

        }

        internal override void Read(TextReader reader)
        {

        }

        internal override void Write(TextWriter writer)
        {

        }

        internal override void Reset()
        {
            base.Reset();
            Clear();
        }

        #endregion

        #region static method
        /// <summary>
        /// Converts a value to its RTF property text; Parse performs the reverse conversion, guided
        /// by the property name.
        /// </summary>
        internal static string ToString(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            if (obj is bool)
            {
                return ((bool)obj) ? "1" : "0";
            }
            if (obj is BELVIVAN.Word.Canvas.ShapeType)
            {
                return ((int)obj).ToString();
            }
            if (obj is RtfCanvasFlowEnum)
            {
                return ((int)obj).ToString();
            }
            if (obj is RtfCanvasRelationEnum)
            {
                return ((int)obj).ToString();
            }
            if (obj is Color)
            {
                // Colours are packed as B·65536 + G·256 + R, with R in the low byte; pure red
                // (255, 0, 0) becomes "255". Parse unpacks the same layout.
                return (((Color)obj).B * 65536 + ((Color)obj).G * 256 + ((Color)obj).R).ToString();
            }
            if (obj is float)
            {
                // Floating values are points and are written as rounded twips: 1.5 becomes "30"
                // and 0.26 becomes "5".
                return ((int)Math.Round(20.0F * (float)obj)).ToString();
            }
            if (obj is double)
            {
                return ((int)Math.Round(20.0 * (double)obj)).ToString();
            }
            if (obj is int[])
            {
                var str = new StringBuilder();
                int num = ((int[])obj).Length;
                // Arrays are written as the tag, the element count and the elements, separated by
                // semicolons: {4, 5} becomes "2;2;4;5".
                str.Append("2;").Append(num);
                for (int i = 0; i < num; i++)
                {
                    str.Append(';').Append(((int[])obj)[i].ToString());
                }
                return str.ToString();
            }
            if (obj is int[,])
            {
                var str = new StringBuilder();
                int num = ((int[,])obj).GetLength(0);
                // Pair arrays use the "8;" tag, the pair count and one "(a,b)" item per row: a
                // single row (3, 4) becomes "8;1;(3,4)".
                str.Append("8;").Append(num);
                for (int i = 0; i < num; i++)
                {
                    str.Append(';').Append('(');
                    str.Append(((int[,])obj)[i, 0].ToString());
                    str.Append(',');
                    str.Append(((int[,])obj)[i, 1].ToString());
                    str.Append(')');
                }
                return str.ToString();
            }
            return obj.ToString();
        }

        internal static object Parse(string name, string value)
        {
            // Only an all-digit value counts as numeric, so "-5" fails the test and, unless a
            // later rule takes it, is returned as a string.
            bool isnumber = true;
            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsDigit(value, i))
                {
                    isnumber = false;
                    break;
                }
            }
            // For "2;2;4;5" the second field has no comma, so it is the count and reading starts
            // at index 2, giving {4, 5}. Without a count field the elements start at index 1.
            if (!isnumber && value.StartsWith("2;"))
            {
                int first = 1;
                string[] strs = value.Split(';');
                int count = strs.Length - 1;
                if (!strs[1].Contains(","))
                {
                    count = Convert.ToInt32(strs[1]);
                    first++;
                }
                // The declared count is clamped to the fields actually present, so a count larger
                // than the data cannot read past the end of the split array.
                count = Math.Max(0, Math.Min(count, strs.Length - first));
                int[] array = new int[count];
                for (int i = 0; i < count; i++)
                {
                    array[i] = Convert.ToInt32(strs[i + first], 10);
                }
                return array;
            }
            if (!isnumber && value.StartsWith("8;"))
            {
                int first = 1;
                string[] strs = value.Split(';');
                int count = strs.Length - 1;
                if (!strs[1].Contains(","))
                {
                    count = Convert.ToInt32(strs[1]);
                    first++;
                }
                count = Math.Max(0, Math.Min(count, strs.Length - first));
                int[,] array = new int[count, 2];
                for (int i = 0; i < count; i++)
                {
                    // Each item such as "(3,4)" is split at the comma and the brackets are trimmed
                    // from its ends before conversion.
                    string[] num = strs[i + first].Split(',');
                    array[i, 0] = Convert.ToInt32(num[0].TrimStart('('));
                    array[i, 1] = Convert.ToInt32(num[1].TrimEnd(')'));
                }
                return array;
            }
            // A name starting with "f" followed by a character that is not lower case is a flag,
            // so "0" or "1" becomes a bool: fFilled with "1" becomes true. Other values fall
            // through to the numeric rules.
            if (name.Length > 1 && name.StartsWith("f") && !Char.IsLower(name, 1))
            {
                if (value == "0" || value == "1")
                {
                    return Convert.ToInt32(value) == 1;
                }
            }
            // A numeric value for a name ending in "Color" is unpacked from R in the low byte, G,
            // then B, into an opaque colour: "255" becomes red.
            if (isnumber && name.EndsWith("Color"))
            {
                int num = Convert.ToInt32(value, 10);
                byte r = (byte)(num & 0xFF), g = (byte)((num >> 8) & 0xFF), b = (byte)((num >> 16) & 0xFF);
                return Color.FromArgb(255, r, g, b);
            }
            else if (isnumber)
            {
                // All other numeric values become ints; non-numeric text that matches none of the
                // rules is returned unchanged.
                return Convert.ToInt32(value, 10);
            }
            return value;
        }
        #endregion
    }
    #endregion
}
