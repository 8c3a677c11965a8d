using System;
using System.IO;
using System.Xml;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// A style of the document's style sheet (RTF {\stylesheet}): a number (\sN, \csN, \tsN,
    /// \lsN... by kind), a name, a title, a priority, the style it is based on (\sbasedonN) and the
    /// formatting it gives.
    /// </summary>
    internal abstract class RtfStyle : RtfObject
    {
        private string _name;
        private string _title;
        private int _priority;
        private int _id = -1;
        private int _baseId = -1;

        internal RtfStyle(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>The style's name (its identifier in the document).</summary>
        public string Name
        {
            get { return _name ?? string.Empty; }
            set { _name = value; }
        }

        /// <summary>The name shown to a user; the name when none was set.</summary>
        public string Title
        {
            get { return string.IsNullOrEmpty(_title) ? Name : _title; }
            set { _title = value; }
        }

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        /// <summary>The style's number in the style sheet; given when it is first asked for.</summary>
        public int Id
        {
            get
            {
                if (_id < 0)
                {
                    var styles = Owner as RtfStyleCollection;
                    _id = styles != null ? styles.GetFreeId() : 0;
                }
                return _id;
            }
            internal set { _id = value; }
        }

        /// <summary>The number given to the style, -1 while none is.</summary>
        internal int IdOrNone
        {
            get { return _id; }
        }

        /// <summary>The style this one is based on, found by its number in the same style sheet.</summary>
        public RtfStyle BaseStyle
        {
            get
            {
                var styles = Owner as RtfStyleCollection;
                return _baseId < 0 || styles == null ? null : styles.GetStyleById(_baseId);
            }
            set { _baseId = value == null ? -1 : value.Id; }
        }

        /// <summary>The word that numbers a style of this kind ("s", "cs", "ts", "ls").</summary>
        internal abstract string StyleWord { get; }

        /// <summary>True when the style sheet entry is in an ignorable group ("{\*\cs1 ...}").</summary>
        internal virtual bool IsSpecific
        {
            get { return true; }
        }

        /// <summary>Takes a formatting word of the style; false when the word is not one.</summary>
        internal virtual bool ReadFormat(RtfReader reader)
        {
            return false;
        }

        /// <summary>Writes the formatting the style gives.</summary>
        internal virtual void WriteFormat(RtfWriter writer)
        {
        }

        /// <summary>Reads a style sheet entry from its first word to the end of its group.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            var name = new System.Text.StringBuilder();
            do
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var group = (RtfGroupElement)reader.Element;
                        if (group.Closed && depth > reader.Depth)
                        {
                            _name = name.ToString().Trim().TrimEnd(';').Trim();
                            return;
                        }
                        break;
                    case RtfElementType.TextAttribute:
                        name.Append(reader.Value);
                        break;
                    case RtfElementType.NameAttribure:
                    case RtfElementType.NumberAttribure:
                        var num = reader.Element as RtfNumberElement;
                        string word = reader.Name;
                        if (word == StyleWord && num != null)
                            _id = num.Number;
                        else if (word == "sbasedon" && num != null)
                            _baseId = num.Number;
                        else if (word == "spriority" && num != null)
                            _priority = num.Number;
                        else if (word == "snext" || word == "slink" || word == "sqformat" || word == "ssemihidden" || word == "sunhideused" || word == "styrsid" || word == "additive")
                        {
                        }
                        else
                            ReadFormat(reader);
                        break;
                }
            }
            while (reader.Read(true, false));
        }

        /// <summary>Writes the style sheet entry: {\sN\sbasedonM formatting Name;}.</summary>
        internal override void Write(RtfWriter writer)
        {
            if (IsSpecific)
                writer.WriteStartSpecificGroup();
            else
                writer.WriteStartGroup();
            writer.WriteNumber(StyleWord, Id);
            var baseStyle = BaseStyle;
            if (baseStyle != null)
                writer.WriteNumber("sbasedon", baseStyle.Id);
            if (_priority > 0)
                writer.WriteNumber("spriority", _priority);
            WriteFormat(writer);
            writer.WriteText(Name);
            writer.WriteSemicolon();
            writer.WriteEndGroup();
        }

        /// <summary>Writes the use of the style in the content: its number and the formatting it gives.</summary>
        internal virtual void WriteToText(RtfWriter writer)
        {
            writer.WriteNumber(StyleWord, Id);
            WriteFormat(writer);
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
    }

    /// <summary>A paragraph style (\sN): the paragraph and text formatting it gives.</summary>
    internal class RtfParagraphStyle : RtfStyle
    {
        private readonly RtfParagraph _paragraph;
        private readonly RtfString _string;

        internal RtfParagraphStyle(RtfObject owner)
            : base(owner)
        {
            _paragraph = new RtfParagraph(this);
            _string = new RtfString(this);
        }

        /// <summary>The paragraph formatting of the style.</summary>
        public RtfParagraph Paragraph
        {
            get { return _paragraph; }
        }

        /// <summary>The text formatting of the style.</summary>
        public RtfString String
        {
            get { return _string; }
        }

        internal override string StyleWord
        {
            get { return "s"; }
        }

        internal override bool IsSpecific
        {
            get { return false; }
        }

        internal override bool ReadFormat(RtfReader reader)
        {
            return _paragraph.ReadAttribure(reader) || _string.ReadAttribure(reader);
        }

        internal override void WriteFormat(RtfWriter writer)
        {
            _paragraph.WriteFormat(writer);
        }
    }

    /// <summary>A character style (\csN): the text formatting it gives.</summary>
    internal class RtfCharacterStyle : RtfStyle
    {
        private readonly RtfString _string;

        internal RtfCharacterStyle(RtfObject owner)
            : base(owner)
        {
            _string = new RtfString(this);
        }

        public RtfString String
        {
            get { return _string; }
        }

        internal override string StyleWord
        {
            get { return "cs"; }
        }

        internal override bool ReadFormat(RtfReader reader)
        {
            return _string.ReadAttribure(reader);
        }
    }

    /// <summary>A table style (\tsN): the table, cell and paragraph formatting it gives.</summary>
    internal class RtfTableStyle : RtfStyle
    {
        private readonly RtfTable _table;
        private readonly RtfRow _row;
        private readonly RtfCell _cell;
        private readonly RtfParagraph _paragraph;
        private readonly RtfString _string;

        internal RtfTableStyle(RtfObject owner)
            : base(owner)
        {
            _table = new RtfTable(this);
            _row = new RtfRow(_table.Rows);
            _cell = new RtfCell(_row.Cells);
            _paragraph = new RtfParagraph(this);
            _string = new RtfString(this);
        }

        /// <summary>The table formatting (borders, shading) of the style.</summary>
        public RtfTable Table
        {
            get { return _table; }
        }

        /// <summary>The cell formatting (paddings, borders, shading) of the style.</summary>
        public RtfCell Cell
        {
            get { return _cell; }
        }

        public RtfParagraph Paragraph
        {
            get { return _paragraph; }
        }

        public RtfString String
        {
            get { return _string; }
        }

        internal override string StyleWord
        {
            get { return "ts"; }
        }

        internal override bool ReadFormat(RtfReader reader)
        {
            var num = reader.Element as RtfNumberElement;
            switch (reader.Name)
            {
                case "tsvertalt":
                case "tsvertalc":
                case "tsvertalb":
                    return true;
            }
            if (num != null)
            {
                switch (reader.Name)
                {
                    case "tscellpaddl":
                        _cell.LeftPadding = num.Number / 20f;
                        return true;
                    case "tscellpaddt":
                        _cell.TopPadding = num.Number / 20f;
                        return true;
                    case "tscellpaddr":
                        _cell.RightPadding = num.Number / 20f;
                        return true;
                    case "tscellpaddb":
                        _cell.BottomPadding = num.Number / 20f;
                        return true;
                }
            }
            return _paragraph.ReadAttribure(reader) || _string.ReadAttribure(reader);
        }

        internal override void WriteFormat(RtfWriter writer)
        {
            if (_cell.LeftPadding > 0)
            {
                writer.WriteNumber("tscellpaddl", _cell.LeftPadding);
                writer.WriteNumber("tscellpaddfl", 3);
            }
            if (_cell.TopPadding > 0)
            {
                writer.WriteNumber("tscellpaddt", _cell.TopPadding);
                writer.WriteNumber("tscellpaddft", 3);
            }
            if (_cell.RightPadding > 0)
            {
                writer.WriteNumber("tscellpaddr", _cell.RightPadding);
                writer.WriteNumber("tscellpaddfr", 3);
            }
            if (_cell.BottomPadding > 0)
            {
                writer.WriteNumber("tscellpaddb", _cell.BottomPadding);
                writer.WriteNumber("tscellpaddfb", 3);
            }
        }
    }

    /// <summary>A list style (the numbering of a list), read as \lsN from a style sheet.</summary>
    internal class RtfListStyle : RtfStyle
    {
        internal RtfListStyle(RtfObject owner)
            : base(owner)
        {
        }

        internal override string StyleWord
        {
            get { return "ls"; }
        }

        /// <summary>
        /// Writes nothing: RTF keeps list styles in the list table, and a style sheet entry {\lsN ...} reads as a
        /// paragraph style giving list override N (a word processor then loses the document's tables).
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
        }
    }

    /// <summary>The document's style sheet: the styles by number.</summary>
    internal class RtfStyleCollection : RtfCollection
    {
        internal RtfStyleCollection(RtfObject owner)
            : base(owner)
        {
        }

        public new RtfStyle this[int index]
        {
            get { return (RtfStyle)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>The style of the given name, null when there is none.</summary>
        public RtfStyle this[string name]
        {
            get { return GetStyleByName(name); }
        }

        /// <summary>The style of the given number, null when there is none.</summary>
        internal RtfStyle GetStyleById(int id)
        {
            foreach (RtfStyle style in this)
                if (style.Id == id)
                    return style;
            return null;
        }

        /// <summary>The style of the given name, null when there is none.</summary>
        internal RtfStyle GetStyleByName(string name)
        {
            foreach (RtfStyle style in this)
                if (style.Name == name)
                    return style;
            return null;
        }

        /// <summary>A number no style of the sheet has yet.</summary>
        internal int GetFreeId()
        {
            int id = 0;
            foreach (RtfStyle style in this)
            {
                // Only numbers given already count; asking a style's Id here would number it.
                int used = style.IdOrNone;
                if (used >= id)
                    id = used + 1;
            }
            return id;
        }

        /// <summary>Reads the style sheet's entries to the end of its group.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            while (reader.Read(true, false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var group = (RtfGroupElement)reader.Element;
                        if (group.Closed)
                        {
                            if (depth > reader.Depth)
                                return;
                            break;
                        }
                        if (!reader.Read(true, false))
                            return;
                        RtfStyle style;
                        switch (reader.Name)
                        {
                            case "cs":
                                style = new RtfCharacterStyle(this);
                                break;
                            case "ts":
                                style = new RtfTableStyle(this);
                                break;
                            case "ls":
                                style = new RtfListStyle(this);
                                break;
                            default:
                                // An entry without a number is style 0 (\s0 may be left out).
                                style = new RtfParagraphStyle(this);
                                break;
                        }
                        style.Read(reader);
                        Add(style);
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("stylesheet");
            foreach (RtfStyle style in this)
                style.Write(writer);
            writer.WriteEndGroup();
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

        public override RtfCollection Clone(RtfObject owner)
        {
            var clone = new RtfStyleCollection(owner);
            foreach (RtfStyle style in this)
                clone.Add(style.Clone());
            return clone;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfStyle))
                throw new ArgumentException("Need RTF style object.");
            return base.OnValidate(obj);
        }
    }
}
