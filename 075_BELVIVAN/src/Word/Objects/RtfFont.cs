/*
 * Models one entry of an RTF font table. Read parses a font group into a number, name, charset,
 * family keyword, PANOSE string and alternate name. One Write emits the same RTF group again, and
 * another writes a w:font XML element. SetFontMetrics derives the family, PANOSE and charset: it
 * uses a FontSubSet when one can be found, and otherwise picks one of the static PANOSE tables
 * through FontSubSet.GetBuiltInIndex. SetFontMetrics dereferences _font, so Init and Read assign
 * _font before calling it. The Font, RtfFamily and RtfPanose getters call it on demand when their
 * value is still missing.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// Rtf Font object.
    /// </summary>
    internal class RtfFont : RtfObject
    {
        /// <summary>
        /// Backing font. It stays null after the parameterless constructor until Read or the Font
        /// getter builds one, and while it is set, Name returns its name instead of _fontName.
        /// </summary>
        private Font _font;
        private int _number;
        /// <summary>
        /// Name as read from RTF or taken from the constructor's font. Matches and OriginalName use
        /// it even after _font exists.
        /// </summary>
        private string _fontName;
        /// <summary>
        /// Stored as a byte, so the CharSet setter casts its int. SetFontMetrics replaces the
        /// values 0 and 1 with the font's GdiCharSet.
        /// </summary>
        private byte _charSet;
        /// <summary>
        /// Uppercase hexadecimal PANOSE digits, two per byte, either read from a \panose group or
        /// built in SetFontMetrics. Write leaves out the panose group while this is null.
        /// </summary>
        private string _panose;
        /// <summary>
        /// Family keyword without its leading f, e.g. "roman" for \froman; Write puts the f back.
        /// Read starts it at "nil".
        /// </summary>
        private string _family;
        private bool _fixedPitch;
        private string _falt;
        /// <summary>
        /// Metrics source. A value passed to the constructor is used as is; otherwise
        /// SetFontMetrics looks one up once and caches it here.
        /// </summary>
        private FontSubSet _fss;

        /// <summary>
        /// Constructs with font object.
        /// </summary>
		/// <param name="font">Creates object by font.</param>
        public RtfFont(Font font)
        {
            Init(font);
        }

        /// <summary>
        /// Leaves every field empty for Read to fill from an RTF font group.
        /// </summary>
        internal RtfFont() { }
		
        internal RtfFont(Font font, FontSubSet fss)
		{
            // Set before Init so that SetFontMetrics uses the supplied subset instead of looking
            // one up.
            _fss = fss;
			Init(font);
		}

        private void Init(Font font)
        {
            _fontName = font.Name;
            _font = font;
            // _font must already be assigned here because SetFontMetrics reads it when no subset
            // is available and for the charset.
            SetFontMetrics(font.Style);
        }

        /// <summary>
        /// Rtf Font object index.
        /// </summary>
        public int Number
        {
            get { return _number; }
            internal set { _number = value; }
        }

        /// <summary>
        /// Rtf Font character set.
        /// </summary>
        public int CharSet
        {
            get { return _charSet; }
            internal set { _charSet = (byte)value; }
        }

        /// <summary>
        /// Rtf Font name.
        /// </summary>
        internal string Name
        {
            get 
            {
                // Before any font exists this is the parsed name; afterwards it is _font.Name,
                // which can differ from OriginalName.
                if (_font == null) return _fontName;
                return _font.Name;
            }
            set { _fontName = value; }
        }

        internal string OriginalName
        {
            get 
            {
                return _fontName;
            }
        }

        /// <summary>
        /// Font object.
        /// </summary>
        internal Font Font
        {
            get
            {
                if (_font == null)
                {
                    // The first access with no font builds a 12-point regular font from Name and
                    // computes metrics, so reading this property changes the object's state.
                    RtfFontStyle style = RtfFontStyle.Regular;
                    _font = GetAproximateFont(12, style);
                    SetFontMetrics(style);
                }
                return _font;
            }
            private set               
            {
                _font = value;
            }
        }

        /// <summary>
        /// Gets aproximate font from mapping table.
        /// </summary>
        /// <param name="fontSize">font size</param>
        /// <param name="style">Font style.</param>
        /// <returns>Aproximate Font object.</returns>
        public Font GetAproximateFont(float fontSize, RtfFontStyle style)
        {
            // Builds a new Font from Name on each call without storing it; the caller's size and
            // style are passed straight through.
            return new Font(Name, fontSize, style);
        }

        internal void SetFont(Font font)
        {
            // The font's name must equal _fontName exactly (an ordinal, case-sensitive
            // comparison), e.g. "Arial" against "arial" throws ArgumentException.
            bool same = this.Matches(font);
            if (!same) throw new ArgumentException();

            // reset forces the family, PANOSE and charset to be recomputed even if Read already
            // filled them.
            SetFontMetrics(font.Style, true);
            this.Font = font;
        }

        internal bool Matches(Font font)
        {
            string name = font.Name;
            return _fontName.Equals(name);
        }

        #region internal methods
        internal override void Read(RtfReader reader)
        {
            // The name starts empty so that the first plain text at the group's level is taken as
            // the font name. The family falls back to "nil" when no family keyword appears.
            _fontName = "";
            _family = "nil";
            // One level below the caller's depth, so control words directly inside this font group
            // compare equal to depth.
            int depth = reader.Depth + 1;

            while (reader.Read(true, false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        RtfNameElement ne = (RtfNameElement)reader.Element;
                        // At the group's own level only the family keywords are kept; the listed
                        // fbi, flo, fdb and fhi keywords are consumed without effect.
                        if (depth == reader.Depth)
                        {
                            string key = ne.Name;
                            switch (key)
                            {
                                case "fbidi":
                                case "fbimajor":
                                case "flomajor":
                                case "fdbmajor":
                                case "fhimajor":

                                case "fbiminor":
                                case "flominor":
                                case "fdbminor":
                                case "fhiminor":
                                    break;
                                //the primary font affiliation
                                case "fnil":
                                case "froman":
                                case "fswiss":
                                case "fmodern":
                                case "fdecor":
                                case "ftech":
                                    // Substring(1) drops the leading f, so "fswiss" gives "swiss".
                                    _family = ne.Name.Substring(1);
                                    break;
                            }
                        }
                        else
                        {
                            // In nested groups each of these keywords takes the value of the next
                            // element. If the reader runs out, Read returns without building a
                            // Font.
                            string key = ne.Name;
                            switch (key)
                            {
                                // the latin name of the current font
                                case "panose":
                                    if (!reader.Read(false, false)) return;
                                    _panose = reader.Value;
                                    continue;

                                case "falt":
                                    if (!reader.Read(false, false)) return;
                                    _falt = reader.Value;
                                    continue;

                                case "fname":
                                    if (!reader.Read(false, false)) return;
                                    // Assigned unconditionally, so a \fname value wins over the
                                    // plain text name whether it comes before or after it.
                                    _fontName = reader.Value;
                                    continue;
                            }
                        }
                        break;
                    case RtfElementType.TextAttribute:          // string
                        RtfTextElement ste = (RtfTextElement)reader.Element;
                        // Only the first text at the font's level is used. Trimming spaces and
                        // semicolons turns "Times New Roman;" into "Times New Roman".
                        if (depth == reader.Depth && _fontName == "")
                        {
                            _fontName = ste.Text.Trim(' ', ';');
                        }
                        break;
                    case RtfElementType.NumberAttribure:        // number
                        RtfNumberElement nue = (RtfNumberElement)reader.Element;
                        // \fprq is ignored. \fN sets the index, and \fcharsetN sets the charset on
                        // both the reader and this font, truncated to a byte.
                        switch (reader.Name)
                        {
                            case "fprq":
                                break;
                            case "f":
                                _number = nue.Number;
                                continue;
                            case "fcharset":
                                CharSet = (byte)(reader.CharSet = (byte)nue.Number);
                                continue;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:          // open group "{"
                        RtfGroupElement ge = (RtfGroupElement)reader.Element;
                        // A closed ordinary group at or above the enclosing level ends the entry.
                        // With no name, the family keyword becomes the font name, e.g. "swiss"
                        // from \fswiss, or "nil" if no keyword was seen. The size is fixed at 12
                        // points here.
                        if (depth - 1 >= reader.Depth && ge.Closed)
                        {
                            //Not Indicated font name, decide font name that similar family name.
                            string name = string.IsNullOrEmpty(_fontName) ? _family : _fontName;
                            Font = new Font(name, 12, RtfFontStyle.Regular);
                            SetFontMetrics(Font.Style);
                            return;
                        }
                        else
                        {
                            ElbeLioDocument.RtfTest(depth >= reader.Depth);
                        }
                        break;

                    case RtfElementType.SpecificGroup:
                        bool close = ((RtfGroupElement)reader.Element).Closed;
                        break;

                    case RtfElementType.NewLine:
                        // Ignore line feed
                        continue;

                    case RtfElementType.Semicolon:
                        continue;
                    default:
                        // Element kinds not handled above are passed to
                        // RtfInnerDocument.RtfFormat.
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes {\fN \ffamily \fcharsetN {\*\panose hex} name; {\*\falt alt}}.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();

            writer.WriteNumber("f", _number);
            // RtfFamily computes the family on demand; e.g. "roman" is written as \froman.
            writer.WriteName("f" + this.RtfFamily);
            // Writes the charset held in CharSet.
            writer.WriteNumber("fcharset", CharSet);
            // The panose group is written only once a PANOSE string has been read or derived.
            if (_panose != null)
            {
                writer.WriteStartSpecificGroup();
                writer.WriteName("panose");
                writer.WriteText(this.RtfPanose, true);
                writer.WriteEndGroup();
            }

            writer.WriteText(_fontName, true);

            if (_falt != null)
            {
                writer.WriteStartSpecificGroup();
                writer.WriteName("falt");
                writer.WriteText(_falt, true);
                writer.WriteEndGroup();
            }

            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            const string wordNS = "http://schemas.microsoft.com/office/word/2003/wordml";

            writer.WriteStartElement("w", "font", wordNS);
            writer.WriteAttributeString("w", "name", wordNS, Name);

            // Reading Font can build a default font when none exists yet.
            string alt = this.Font.Name;

            if (!alt.Equals(Name))
            {
                writer.WriteStartElement("w", "altNames", wordNS);
                {
                    writer.WriteAttributeString("w", "val", wordNS, alt);
                }
            }
            writer.WriteStartElement("w", "panose-1", wordNS);
            // RtfPanose derives the PANOSE string on demand when it is empty.
            writer.WriteAttributeString("w", "val", wordNS, RtfPanose);
            writer.WriteEndElement();

            writer.WriteStartElement("w", "family", wordNS);
            writer.WriteAttributeString("w", "val", wordNS, "Auto");
            writer.WriteEndElement();

            writer.WriteStartElement("w", "pitch", wordNS);
            writer.WriteAttributeString("w", "val", wordNS, "variable");
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        #endregion

        //My mapping table.
        private static readonly byte[] _pTimes = { 2, 2, 6, 3, 5, 4, 5, 2, 3, 4 };
        private static readonly byte[] _pSegoe = { 2, 11, 5, 2, 4, 2, 4, 2, 2, 3 };
        private static readonly byte[] _pArial = { 2, 11, 6, 4, 2, 2, 2, 2, 2, 4 };
        private static readonly byte[] _pDings = { 5, 3, 1, 2, 1, 5, 9, 6, 7, 3 };
        private static readonly byte[] _pSymbol = { 5, 5, 1, 2, 1, 7, 6, 2, 5, 7 };
        private static readonly byte[] _pCourier = { 2, 7, 3, 9, 2, 2, 5, 2, 4, 4 };

        /// <summary>
        /// Fills _fixedPitch, _family, _panose and _charSet. The family and PANOSE are overwritten
        /// only when reset is true or they are still empty, so values parsed from RTF survive. The
        /// charset is replaced when reset is true or when it is 0 or 1.
        /// </summary>
        private void SetFontMetrics(RtfFontStyle fontStyle, bool reset = false)
        {
            byte[] panose = null;
            bool symbol = false;
            int familyClass = 0;
            _fixedPitch = false;

            if (_fss == null)
            {
                // Looks up by name, bold and italic first, then tries the XAML subset. Any
                // exception is swallowed, which leaves _fss null so the built-in table below is
                // used.
                try
                {
                    _fss = GetFontSubSet(_font);
                    if (_fss == null) _fss = XamlFontSubSet.GetFontSubSet(_font);
                }
                catch (Exception) { }
            }

            if (_fss != null)
            {
                _fixedPitch = _fss.IsFixedPitch;
                familyClass = _fss.FamilyClass;
                symbol = _fss.IsFontSpecific;
                panose = _fss.Panose;
            }
            else
            {
                // Built-in index ranges: 0-3 select _pCourier and fixed pitch, 4-7 _pArial, 8-11
                // _pTimes, 12 _pSymbol with the symbol flag, and 13 _pDings. Any other index
                // leaves panose null.
                int index = FontSubSet.GetBuiltInIndex(
                    _font.Name,
                    _font.Bold,
                    _font.Italic,
                    false);

                if (index == 13)
                {
                    panose = _pDings;
                }
                else if (index == 12)
                {
                    panose = _pSymbol;
                    symbol = true;
                }
                else if (index >= 8 && index < 12)
                {
                    panose = _pTimes;
                }
                else if (index >= 4 && index < 8)
                {
                    panose = _pArial;
                }
                else if (index >= 0 && index < 4)
                {
                    panose = _pCourier;
                    _fixedPitch = true;
                }
            }

            if (reset || string.IsNullOrEmpty(_family))
            {
                // Without PANOSE bytes, the family comes from the subset's family class: class 0
                // gives "tech" for symbol fonts and "roman" otherwise, and any other class gives
                // "swiss".
                if (panose == null)
                {
                    if (_fixedPitch) _family = "modern";
                    if (familyClass == 0)
                    {
                        _family = symbol ? "tech" : "roman";
                    }
                    else
                    {
                        _family = "swiss";
                    }
                }
                else
                {
                    // Traced through the tables: _pArial starts 2, 11 and gives "swiss"; _pTimes
                    // starts 2, 2 and gives "roman"; _pCourier starts 2 but is fixed pitch and
                    // gives "modern"; _pSymbol and _pDings start 5 and give "decor".
                    switch (panose[0])
                    {
                        case 3:
                            _family = "script";
                            break;
                        case 4:
                        case 5:
                            _family = "decor";
                            break;
                        case 2:
                            if (_fixedPitch)
                            {
                                _family = "modern";
                            }
                            else
                            {
                                switch (panose[1])
                                {
                                    case 11:
                                    case 12:
                                    case 13:
                                        _family = "swiss";
                                        break;
                                    default:
                                        _family = symbol ? "tech" : "roman";
                                        break;
                                }
                            }
                            break;
                        default:
                            _family = "nil";
                            break;
                    }
                }
            }

            if (reset || string.IsNullOrEmpty(_panose))
            {
                StringBuilder sb = new StringBuilder();
                if (panose != null)
                {
                    for (int i = 0; i < panose.Length; ++i)
                    {
                        // Each byte becomes two uppercase hex digits, e.g. 2 and 11 give "020B".
                        // With no PANOSE bytes, _panose is left as it was.
                        sb.Append(panose[i].ToString("X2"));
                    }
                    _panose = sb.ToString();
                }
            }

            if (reset || _charSet <= 1)
            {
                CharSet = _font.GdiCharSet;
            }
        }

        internal bool IsFixedPitch
        {
            get { return _fixedPitch; }
        }

        internal string RtfFamily
        {
            get
            {
                // Computes the metrics on first use when Read or the constructor left the family
                // empty.
                if (string.IsNullOrEmpty(_family))
                {
                    SetFontMetrics(RtfFontStyle.Regular);
                }
                return _family;
            }
            set { _family = value; }
        }

        internal string RtfPanose
        {
            get
            {
                // Computes the metrics on first use when no PANOSE string has been read or derived
                // yet.
                if (string.IsNullOrEmpty(_panose))
                {
                    SetFontMetrics(RtfFontStyle.Regular);
                }
                return _panose;
            }
            set { _panose = value; }
        }

        internal static FontSubSet GetFontSubSet(Font font)
        {
            // Subsets are keyed by name, bold and italic, so the bold and regular faces of one
            // family are looked up separately.
            return FontSubSet.GetFontSubSet(
                new FontKey(font.Name, font.Bold, font.Italic));
        }

        internal static string GetFontName(Font font)
        {
            return font.Name;
        }

        #region implicit operator : OPERATION

        public static implicit operator Font(RtfFont rtfFont)
        {
            // Returns Font, which builds a default 12-point font if none exists. Converting a null
            // RtfFont throws NullReferenceException.
            return rtfFont.Font;
        }

        #endregion
    }
}
