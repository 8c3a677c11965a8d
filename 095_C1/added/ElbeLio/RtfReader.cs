using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using C1.ElbeLio.Objects;
using Color = System.Drawing.Color;

namespace C1.ElbeLio
{
    /// <summary>
    /// Reads an RTF stream as a sequence of elements (RtfElements): groups ("{", "{\*" and their
    /// closing "}"), control words with or without a number, text and semicolons. The model
    /// objects read themselves from it (RtfObject.Read(RtfReader)).
    /// Depth: a group's opening and closing elements stand at the depth outside the group,
    /// the elements inside it one deeper. The current font, fore colour and culture are kept
    /// per group and come back when the group closes.
    /// Text: the space that ends a control word is kept at the head of the text that follows it
    /// (the model drops it); \'hh bytes are decoded with the current font's character set, \uN
    /// gives its character (and skips the \ucN fallback characters), and the symbol words
    /// (\tab, \emdash, \bullet, quotes...) and escaped characters are read as text. Line ends of
    /// the stream are not part of the document and are skipped.
    /// </summary>
    internal class RtfReader : RtfElementFormater
    {
        private struct GroupState
        {
            public Font Font;
            public Color ForeColor;
            public CultureInfo Culture;
            public int UnicodeSkip;
        }

        private class ReaderState
        {
            public int Position;
            public int Level;
            public RtfElement Element;
            public bool Repeated;
            public GroupState Current;
            public GroupState[] Groups;
            public RtfGroupElement[] OpenGroups;
        }

        private byte[] _data;
        private int _pos;
        private int _level;
        private bool _repeat;
        private bool _end;
        private RtfElement _pending;
        private GroupState _current;
        private readonly Stack<GroupState> _groups = new Stack<GroupState>();
        private readonly Stack<RtfGroupElement> _openGroups = new Stack<RtfGroupElement>();
        private readonly Dictionary<long, ReaderState> _positions = new Dictionary<long, ReaderState>();

        public RtfReader(ElbeLioDocument document, Stream stream)
            : base(document)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                _data = ms.ToArray();
            }
            _current.Font = document.DefaultFont;
            _current.ForeColor = document.DefaultForeColor;
            _current.Culture = document.CurrentCulture;
            _current.UnicodeSkip = 1;
        }

        public override void Dispose()
        {
            _data = null;
            _stack.Clear();
        }

        #region state

        /// <summary>The font in effect at the current element.</summary>
        public Font Font
        {
            get { return _current.Font; }
            set { _current.Font = value; }
        }

        /// <summary>The fore colour in effect at the current element.</summary>
        public Color ForeColor
        {
            get { return _current.ForeColor; }
            set { _current.ForeColor = value; }
        }

        /// <summary>True when the stream has been read to its end.</summary>
        public bool IsEnd
        {
            get { return _end; }
        }

        /// <summary>
        /// The current element begins a text run: text (not only white space), or a character formatting word, which
        /// the run it begins takes (RtfString.Read).
        /// </summary>
        public bool IsTextContent
        {
            get
            {
                if (ElementType == RtfElementType.TextAttribute)
                    return !IsSpace;
                return (ElementType == RtfElementType.NameAttribure || ElementType == RtfElementType.NumberAttribure)
                    && CharacterWords.Contains(Name);
            }
        }

        // The character formatting words a run reads (RtfString.ReadAttribure), less those a paragraph reads too.
        private static readonly HashSet<string> CharacterWords = new HashSet<string>
        {
            "f", "fs", "b", "i", "strike", "up", "dn", "cf", "highlight", "expnd", "expndtw", "outl", "super", "sub", "v",
            "ul", "ulw", "ulth", "uld", "ulthd", "uldb", "uldash", "ulthdash", "ulldash", "ulthldash", "uldashd",
            "ulthdashd", "uldashdd", "ulthdashdd", "ulwave", "ulhwave", "ululdbwave", "ulnone"
        };

        /// <summary>The current element is text of white space only.</summary>
        public bool IsSpace
        {
            get
            {
                var text = Element as RtfTextElement;
                if (text == null)
                    return false;
                foreach (char c in text.Text)
                    if (!char.IsWhiteSpace(c))
                        return false;
                return true;
            }
        }

        /// <summary>The current element closes a group.</summary>
        public bool IsClosedGroup
        {
            get
            {
                var group = Element as RtfGroupElement;
                return group != null && group.Closed;
            }
        }

        /// <summary>The current element opens or closes a group, or is white space.</summary>
        public bool IsGroupOrSpace
        {
            get { return Element is RtfGroupElement || IsSpace; }
        }

        /// <summary>
        /// The place of the current element, to come back to it with SetPosition (the element
        /// is read again by the next Read).
        /// </summary>
        public long Position
        {
            get
            {
                long key = _pos;
                _positions[key] = new ReaderState
                {
                    Position = _pos,
                    Level = _level,
                    Element = Element,
                    Repeated = _repeat,
                    Current = _current,
                    Groups = _groups.ToArray(),
                    OpenGroups = _openGroups.ToArray(),
                };
                return key;
            }
        }

        /// <summary>Comes back to a place taken from Position.</summary>
        public void SetPosition(long position)
        {
            ReaderState state;
            if (!_positions.TryGetValue(position, out state))
                throw new ArgumentOutOfRangeException("position");
            _pos = state.Position;
            _level = state.Level;
            _current = state.Current;
            _groups.Clear();
            for (int i = state.Groups.Length - 1; i >= 0; i--)
                _groups.Push(state.Groups[i]);
            _openGroups.Clear();
            for (int i = state.OpenGroups.Length - 1; i >= 0; i--)
                _openGroups.Push(state.OpenGroups[i]);
            _stack.Clear();
            if (state.Element != null)
                _stack.Push(state.Element);
            _pending = null;
            _end = false;
            // The element taken at that place is given again by the next Read.
            _repeat = true;
        }

        /// <summary>The font in effect at the given depth (an enclosing group's font when it is outer).</summary>
        public Font GetFont(int depth)
        {
            if (depth >= _level)
                return _current.Font;
            // The saved states are the ones of the outer depths: depth 0 is the oldest.
            var saved = _groups.ToArray();
            int index = saved.Length - 1 - depth;
            if (index < 0 || index >= saved.Length)
                return _current.Font;
            return saved[index].Font;
        }

        /// <summary>
        /// Takes the document's current font and culture as the reader's state for the current
        /// group, so that the elements read next go on with them.
        /// </summary>
        public void SaveAttributes()
        {
            if (_document.CurrentFont != null)
                _current.Font = _document.CurrentFont;
            _current.Culture = _document.CurrentCulture;
        }

        /// <summary>The next Read gives the current element again.</summary>
        public void Repeat()
        {
            if (Element != null)
                _repeat = true;
        }

        #endregion

        #region reading

        /// <summary>Reads the next element; white space text is given, semicolons end text.</summary>
        public bool Read()
        {
            return Read(false, true);
        }

        /// <summary>Reads the next element; white space text is given, semicolons end text
        /// unless <paramref name="tableText"/>.</summary>
        public bool Read(bool tableText)
        {
            return Read(tableText, true);
        }

        /// <summary>
        /// Reads the next element. With <paramref name="tableText"/> a semicolon stays in the
        /// text it ends (a font table's "Arial;"), otherwise it is an element of its own; a lone
        /// semicolon is always one. Text of white space only is skipped unless
        /// <paramref name="keepSpaces"/>. False at the end of the stream.
        /// </summary>
        public bool Read(bool tableText, bool keepSpaces)
        {
            if (_repeat)
            {
                _repeat = false;
                if (Element != null)
                    return true;
            }
            while (true)
            {
                var element = NextElement(tableText);
                if (element == null)
                {
                    _end = true;
                    return false;
                }
                var text = element as RtfTextElement;
                if (text != null && !keepSpaces && text.Text.Trim().Length == 0)
                    continue;
                _stack.Clear();
                _stack.Push(element);
                return true;
            }
        }

        private RtfElement NextElement(bool tableText)
        {
            if (_pending != null)
            {
                var pending = _pending;
                _pending = null;
                return pending;
            }
            SkipLineEnds();
            if (_data == null || _pos >= _data.Length)
                return null;
            byte b = _data[_pos];
            if (b == '{')
            {
                long position = _pos++;
                RtfGroupElement group;
                if (_pos + 1 < _data.Length && _data[_pos] == '\\' && _data[_pos + 1] == '*')
                {
                    _pos += 2;
                    group = new RtfSpecificGroupElement(position);
                }
                else
                    group = new RtfGroupElement(position);
                group.Depth = _level;
                _groups.Push(_current);
                _openGroups.Push(group);
                _level++;
                return group;
            }
            if (b == '}')
            {
                _pos++;
                if (_openGroups.Count == 0)
                    // An unbalanced brace closes nothing; the stream goes on.
                    return NextElement(tableText);
                var group = _openGroups.Pop();
                _level--;
                group.Closed = true;
                group.Depth = _level;
                _current = _groups.Pop();
                if (_current.Culture != null)
                    _document.CurrentCulture = _current.Culture;
                return group;
            }
            if (b == '\\')
            {
                var element = ReadControl(tableText);
                if (element != null)
                    return element;
                return NextElement(tableText);
            }
            if (b == ';' && !tableText)
            {
                _pos++;
                return Stamp(new RtfSemicolonElement());
            }
            var textElement = ReadText(new StringBuilder(), tableText);
            if (textElement.Text == ";")
                return Stamp(new RtfSemicolonElement());
            return textElement;
        }

        private RtfElement Stamp(RtfElement element)
        {
            element.Depth = _level;
            return element;
        }

        private void SkipLineEnds()
        {
            while (_data != null && _pos < _data.Length && (_data[_pos] == '\r' || _data[_pos] == '\n'))
                _pos++;
        }

        /// <summary>Reads a control word or symbol at a backslash; null when it only adds nothing (\*, \-).</summary>
        private RtfElement ReadControl(bool tableText)
        {
            int start = _pos;
            _pos++;
            if (_pos >= _data.Length)
                return null;
            char c = (char)_data[_pos];
            if (IsLetter(c))
            {
                int nameStart = _pos;
                while (_pos < _data.Length && IsLetter((char)_data[_pos]))
                    _pos++;
                string name = Encoding.ASCII.GetString(_data, nameStart, _pos - nameStart);
                bool hasNumber = false;
                int number = 0;
                if (_pos < _data.Length && (_data[_pos] == '-' || char.IsDigit((char)_data[_pos])))
                {
                    int numStart = _pos;
                    if (_data[_pos] == '-')
                        _pos++;
                    while (_pos < _data.Length && char.IsDigit((char)_data[_pos]))
                        _pos++;
                    string digits = Encoding.ASCII.GetString(_data, numStart, _pos - numStart);
                    long value;
                    hasNumber = long.TryParse(digits, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
                    number = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, value));
                }
                switch (name)
                {
                    case "u":
                        if (hasNumber)
                        {
                            // The delimiter space belongs to the word; then the fallback characters are skipped.
                            if (_pos < _data.Length && _data[_pos] == ' ')
                                _pos++;
                            SkipFallback(_current.UnicodeSkip);
                            var sb = new StringBuilder();
                            sb.Append((char)(number < 0 ? number + 65536 : number));
                            return ReadText(sb, tableText);
                        }
                        break;
                    case "uc":
                        if (hasNumber)
                            _current.UnicodeSkip = Math.Max(0, number);
                        break;
                    case "bin":
                        if (hasNumber)
                        {
                            if (_pos < _data.Length && _data[_pos] == ' ')
                                _pos++;
                            var bytes = new StringBuilder();
                            for (int i = 0; i < number && _pos < _data.Length; i++)
                                bytes.Append(_data[_pos++].ToString("x2"));
                            return Stamp(new RtfTextElement(bytes.ToString()));
                        }
                        break;
                }
                string symbol = GetSymbol(name);
                if (symbol != null && !hasNumber)
                {
                    if (_pos < _data.Length && _data[_pos] == ' ')
                        _pos++;
                    return ReadText(new StringBuilder(symbol), tableText);
                }
                RtfElement element = hasNumber ? new RtfNumberElement(name, number) : new RtfNameElement(name);
                return Stamp(element);
            }
            switch (c)
            {
                case '\\':
                case '{':
                case '}':
                    _pos = start;
                    return ReadText(new StringBuilder(), tableText);
                case '\'':
                    _pos = start;
                    return ReadText(new StringBuilder(), tableText);
                case '~':
                    _pos++;
                    return ReadText(new StringBuilder("\u00a0"), tableText);
                case '_':
                    _pos++;
                    return ReadText(new StringBuilder("\u2011"), tableText);
                case '-':
                    // An optional hyphen is not shown.
                    _pos++;
                    return null;
                case '*':
                    _pos++;
                    return null;
                case '\r':
                case '\n':
                    // A backslash before a line end is a paragraph end.
                    _pos++;
                    return Stamp(new RtfNameElement("par"));
                default:
                    _pos++;
                    return Stamp(new RtfNameElement(c.ToString()));
            }
        }

        private static bool IsLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        private static string GetSymbol(string name)
        {
            switch (name)
            {
                case "tab": return "\t";
                case "emdash": return "\u2014";
                case "endash": return "\u2013";
                case "emspace": return "\u2003";
                case "enspace": return "\u2002";
                case "qmspace": return "\u2005";
                case "bullet": return "\u2022";
                case "lquote": return "\u2018";
                case "rquote": return "\u2019";
                case "ldblquote": return "\u201c";
                case "rdblquote": return "\u201d";
                case "zwj": return "\u200d";
                case "zwnj": return "\u200c";
            }
            return null;
        }

        /// <summary>Skips the characters that stand for a \uN character in readers without Unicode.</summary>
        private void SkipFallback(int count)
        {
            while (count > 0 && _pos < _data.Length)
            {
                byte b = _data[_pos];
                if (b == '\r' || b == '\n')
                {
                    _pos++;
                    continue;
                }
                if (b == '{' || b == '}')
                    return;
                if (b == '\\')
                {
                    if (_pos + 1 < _data.Length && _data[_pos + 1] == '\'')
                        _pos = Math.Min(_data.Length, _pos + 4);
                    else if (_pos + 1 < _data.Length && IsLetter((char)_data[_pos + 1]))
                        // A control word is not a fallback character.
                        return;
                    else
                        _pos = Math.Min(_data.Length, _pos + 2);
                }
                else
                    _pos++;
                count--;
            }
        }

        /// <summary>
        /// Reads text up to the next group, control word or (unless tableText) semicolon; escaped
        /// characters, \'hh bytes and \uN characters are taken into it.
        /// </summary>
        private RtfTextElement ReadText(StringBuilder sb, bool tableText)
        {
            var bytes = new List<byte>();
            while (_pos < _data.Length)
            {
                byte b = _data[_pos];
                if (b == '\r' || b == '\n')
                {
                    _pos++;
                    continue;
                }
                if (b == '{' || b == '}')
                    break;
                if (b == ';' && !tableText)
                {
                    if (sb.Length == 0 && bytes.Count == 0)
                    {
                        _pos++;
                        sb.Append(';');
                    }
                    break;
                }
                if (b == ';')
                {
                    // In a table a semicolon ends the entry's text and stays in it.
                    FlushBytes(sb, bytes);
                    sb.Append(';');
                    _pos++;
                    break;
                }
                if (b == '\\')
                {
                    if (_pos + 1 >= _data.Length)
                    {
                        _pos++;
                        break;
                    }
                    char next = (char)_data[_pos + 1];
                    if (next == '\\' || next == '{' || next == '}')
                    {
                        FlushBytes(sb, bytes);
                        sb.Append(next);
                        _pos += 2;
                        continue;
                    }
                    if (next == '\'' && _pos + 3 < _data.Length + 0)
                    {
                        int value;
                        string hex = Encoding.ASCII.GetString(_data, _pos + 2, Math.Min(2, _data.Length - _pos - 2));
                        if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                        {
                            bytes.Add((byte)value);
                            _pos += 4;
                            continue;
                        }
                    }
                    if (IsLetter(next) && IsTextWord())
                    {
                        FlushBytes(sb, bytes);
                        int save = _pos;
                        var element = ReadControl(tableText);
                        var text = element as RtfTextElement;
                        if (text != null)
                        {
                            sb.Append(text.Text);
                            // The text read after the symbol is in it already.
                            break;
                        }
                        _pos = save;
                    }
                    break;
                }
                FlushBytes(sb, bytes);
                sb.Append((char)b);
                _pos++;
            }
            FlushBytes(sb, bytes);
            return (RtfTextElement)Stamp(new RtfTextElement(sb.ToString()));
        }

        /// <summary>The control word at the current backslash reads as text (\uN or a symbol).</summary>
        private bool IsTextWord()
        {
            int p = _pos + 1;
            int nameStart = p;
            while (p < _data.Length && IsLetter((char)_data[p]))
                p++;
            string name = Encoding.ASCII.GetString(_data, nameStart, p - nameStart);
            bool hasNumber = p < _data.Length && (_data[p] == '-' || char.IsDigit((char)_data[p]));
            if (name == "u")
                return hasNumber;
            return !hasNumber && GetSymbol(name) != null;
        }

        /// <summary>Decodes the \'hh bytes read so far with the current font's character set.</summary>
        private void FlushBytes(StringBuilder sb, List<byte> bytes)
        {
            if (bytes.Count == 0)
                return;
            int charSet = CharSet != 0 ? CharSet : (_current.Font != null ? _current.Font.GdiCharSet : 0);
            if (charSet > 1)
                sb.Append(GetEncoding(charSet).GetString(bytes.ToArray()));
            else
            {
                // The ANSI and default sets are Latin-1 bytes, as the writer writes them.
                foreach (byte b in bytes)
                    sb.Append((char)b);
            }
            bytes.Clear();
        }

        #endregion
    }
}
