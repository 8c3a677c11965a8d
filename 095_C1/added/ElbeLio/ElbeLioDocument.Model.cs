using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using C1.ElbeLio.Objects;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.ElbeLio
{
    /// <summary>
    /// The document's model: its main section (which holds the font, colour and style tables),
    /// the current section and the state the model objects read and write with (alignment, list
    /// level, indents, colour schemas); RTF text in and out.
    /// </summary>
    internal partial class ElbeLioDocument : IRtfContent, IEnumerable
    {
        /// <summary>The Office theme colours (background 1, text 1, background 2, text 2, accents 1-6, hyperlinks).</summary>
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

        private RtfInnerDocument _mainSection;
        private RtfSection _section;
        private RtfHorizontalAlignment _alignment = RtfHorizontalAlignment.Undefined;
        private int _listLevel;
        private int _listId;
        private float _indentLeft;
        private float _indentRight;
        private float _indentListLevel = 36;
        private CultureInfo _defaultCulture = CultureInfo.InstalledUICulture;
        private readonly Dictionary<string, Color[]> _colorSchemas = new Dictionary<string, Color[]>();
        private bool _shapesWord2007Compatible = true;

        #region sections

        /// <summary>The main section: the first section and the holder of the document's tables.</summary>
        internal RtfInnerDocument Inner
        {
            get
            {
                if (_mainSection == null)
                    InitMainSection();
                return _mainSection;
            }
        }

        public RtfSection MainSection
        {
            get { return Inner; }
        }

        /// <summary>The section objects are added to now.</summary>
        public RtfSection CurrentSection
        {
            get { return _section ?? Inner; }
            internal set { _section = value; }
        }

        private void InitMainSection()
        {
            _section = _mainSection = new RtfInnerDocument(this);
            // Black and white take the first two places of the colour table.
            GetColorIndex(Color.FromArgb(255, 0, 0, 0));
            GetColorIndex(Color.FromArgb(255, 255, 255, 255));
            // The styles every new document carries: normal paragraph, default paragraph font,
            // normal table and no list.
            var normal = new RtfParagraphStyle(_mainSection.Styles);
            normal.Name = "Normal";
            _mainSection.Styles.Add(normal);
            var defaultFont = new RtfCharacterStyle(_mainSection.Styles);
            defaultFont.Name = "DefaultParagraphFont";
            defaultFont.Title = "Default Paragraph Font";
            defaultFont.Priority = 1;
            _mainSection.Styles.Add(defaultFont);
            var normalTable = new RtfTableStyle(_mainSection.Styles);
            normalTable.Name = "TableNormal";
            normalTable.Title = "Normal Table";
            normalTable.Priority = 99;
            normalTable.Cell.LeftPadding = 5.4f;
            normalTable.Cell.RightPadding = 5.4f;
            _mainSection.Styles.Add(normalTable);
            var noList = new RtfListStyle(_mainSection.Styles);
            noList.Name = "NoList";
            noList.Title = "No List";
            noList.Priority = 99;
            _mainSection.Styles.Add(noList);
        }

        /// <summary>The page size of the current section, in points.</summary>
        public SizeF PageSize
        {
            get
            {
                var size = CurrentSection.PageSize;
                return new SizeF((float)size.Width, (float)size.Height);
            }
            set { CurrentSection.PageSize = new Size(value.Width, value.Height); }
        }

        /// <summary>The part of the current section's page inside its margins, in points.</summary>
        public RectangleF ClientRectangle
        {
            get
            {
                var rc = CurrentSection.ClientRectangle;
                return new RectangleF((float)rc.X, (float)rc.Y, (float)rc.Width, (float)rc.Height);
            }
        }

        /// <summary>The information of the document (title, author...).</summary>
        public IC1WordInfo Info
        {
            get { return Inner.Info; }
        }

        /// <summary>The application that made the document.</summary>
        public string Creator
        {
            get { return Inner.Generator; }
            set { Inner.Generator = value; }
        }

        /// <summary>Shapes are written in the Word 2007 form rather than Word 2010's.</summary>
        public bool ShapesWord2007Compatible
        {
            get { return _shapesWord2007Compatible; }
            set { _shapesWord2007Compatible = value; }
        }

        #endregion

        #region content (IRtfContent)

        public RtfObject Current
        {
            get { return CurrentSection.Current; }
        }

        public int Count
        {
            get { return Inner.Count; }
        }

        /// <summary>Adds an object to the current section (a section added becomes the current one).</summary>
        public void Add(RtfObject obj)
        {
            var section = obj as RtfSection;
            if (section != null)
            {
                Inner.Add(section);
                _section = section;
                return;
            }
            BeforeAdd(obj);
            CurrentSection.Add(obj);
        }

        public IEnumerator GetEnumerator()
        {
            return Inner.GetEnumerator();
        }

        public void Clear()
        {
            Inner.Clear();
            _section = _mainSection;
        }

        #endregion

        #region state

        /// <summary>The alignment of paragraphs added or read now.</summary>
        public RtfHorizontalAlignment CurrentAlignment
        {
            get { return _alignment; }
            set { _alignment = value; }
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

        public float LeftIndent
        {
            get { return _indentLeft; }
            set { _indentLeft = value; }
        }

        public float RightIndent
        {
            get { return _indentRight; }
            set { _indentRight = value; }
        }

        /// <summary>The indent of one list level, in points.</summary>
        public float ListLevelIndent
        {
            get { return _indentListLevel; }
            set { _indentListLevel = value; }
        }

        internal CultureInfo DefaultCulture
        {
            get { return _defaultCulture; }
            set { _defaultCulture = value; }
        }

        /// <summary>Ends the formatting of a paragraph: no alignment, the current font without its styles.</summary>
        internal void CurrentReset()
        {
            _alignment = RtfHorizontalAlignment.Undefined;
            if (_font != null)
                _font = new Font(_font, RtfFontStyle.Regular);
        }

        #endregion

        #region RTF text

        /// <summary>Reads RTF text (7-bit: other characters come as RTF escapes) into the main section.</summary>
        public void ParseRtfText(string text)
        {
            using (var stream = new MemoryStream(Encoding.ASCII.GetBytes(text), false))
            using (var reader = new RtfReader(this, stream))
                Inner.Read(reader);
        }

        /// <summary>The document as RTF text.</summary>
        public string ToRtfText()
        {
            Inner.BeforeWrite(this);
            return Inner.ToString();
        }

        /// <summary>Replaces the content by the RTF document read from a stream.</summary>
        public void LoadFromRtf(Stream stream)
        {
            Inner.Clear();
            using (var reader = new RtfReader(this, stream))
                Inner.Read(reader);
        }

        /// <summary>Writes the document as RTF to a stream, which stays open.</summary>
        internal void SaveToRtf(Stream stream)
        {
            Inner.BeforeWrite(this);
            using (var writer = new RtfWriter(this, stream, false))
                Inner.Write(writer);
        }

        /// <summary>Writes the document's text to a stream.</summary>
        public void SaveToText(Stream stream)
        {
            Inner.BeforeWrite(this);
            var writer = new StreamWriter(stream, Encoding.UTF8);
            Inner.Write(writer);
            writer.Flush();
        }

        /// <summary>Stops reading RTF that is not well formed.</summary>
        internal static void RtfTest(bool condition)
        {
            if (!condition)
                throw new FormatException(Strings.Errors.IncorrectRtf);
        }

        /// <summary>Stops reading XML that is not well formed.</summary>
        internal static void XmlTest(bool condition)
        {
            if (!condition)
                throw new FormatException(Strings.Errors.IncorrectXml);
        }

        /// <summary>Counts the pages (page breaks), words, characters, spaces, lines and paragraphs of some content.</summary>
        internal void Statistics(IRtfContent content, out int pages, out int words,
            out int chars, out int spaces, out int lines, out int paragraphs)
        {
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
                    string text = ((RtfString)obj).Text ?? string.Empty;
                    foreach (char c in text)
                    {
                        if (char.IsWhiteSpace(c))
                        {
                            betweenSpaces = true;
                            spaces++;
                        }
                        else
                        {
                            if (betweenSpaces)
                                words++;
                            betweenSpaces = false;
                            chars++;
                        }
                    }
                }
                var inner = obj as IRtfContent;
                if (inner != null)
                {
                    int p, w, c, s, l, g;
                    Statistics(inner, out p, out w, out c, out s, out l, out g);
                    pages += p;
                    words += w;
                    chars += c;
                    spaces += s;
                    lines += l;
                    paragraphs += g;
                }
            }
        }

        /// <summary>Counts the whole document; the last page counts too.</summary>
        internal void Statistics(out int pages, out int words, out int chars, out int spaces, out int lines, out int paragraphs)
        {
            Statistics(Inner, out pages, out words, out chars, out spaces, out lines, out paragraphs);
            pages++;
        }

        /// <summary>The size of a text in a font, in points.</summary>
        internal static Size MeasureText(string text, Font font)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.PageUnit = GraphicsUnit.Point;
                var size = g.MeasureString(text ?? string.Empty, font, PointF.Empty, StringFormat.GenericTypographic);
                return new Size(size.Width, size.Height);
            }
        }

        /// <summary>The installed culture of a Windows language number; the UI culture when none is.</summary>
        internal static CultureInfo GetCultureInfo(int langId)
        {
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
                if (culture.LCID == langId)
                    return culture;
            return CultureInfo.CurrentUICulture;
        }

        #endregion

        #region borders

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
            }
            return RtfBorderStyle.Undefined;
        }

        internal static string GetBorderStyleText(RtfBorderStyle style)
        {
            switch (style)
            {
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
            // Single, undefined and unknown styles are written as a single border.
            return "brdrs";
        }

        #endregion

        #region colours

        /// <summary>The place of a colour in the colour table, added when it is not there; -1 for a transparent colour.</summary>
        internal int GetColorIndex(Color clr)
        {
            if (RtfColor.IsTransparent(clr))
                return -1;
            var colors = Inner.Colors;
            int count = colors.Count;
            for (int i = 0; i < count; i++)
            {
                var color = colors[i].Color;
                if (color.A == clr.A && color.R == clr.R && color.G == clr.G && color.B == clr.B)
                    return i;
            }
            colors.Add(new RtfColor(clr));
            return count;
        }

        /// <summary>The colour at a place of the colour table; black for a place out of it.</summary>
        internal Color GetColorByIndex(int index)
        {
            var colors = Inner.Colors;
            if (index >= 0 && index < colors.Count)
                return colors[index].Color;
            return Color.FromArgb(255, 0, 0, 0);
        }

        /// <summary>The theme colours of a schema; the Office colours when the schema is not known.</summary>
        internal Color[] GetColorSchema(string schemaName)
        {
            Color[] colors;
            if (!string.IsNullOrEmpty(schemaName) && _colorSchemas.TryGetValue(schemaName, out colors) && colors != null)
                return colors;
            return DefaultColorSchema;
        }

        /// <summary>The place of a theme colour in a colour schema by its name (DrawingML's "accent1", "tx1"...); 0 for a name not known.</summary>
        internal static int GetColorIndex(string colorName)
        {
            switch (colorName.Trim().ToLowerInvariant())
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
                case "accent1": return 4;
                case "accent2": return 5;
                case "accent3": return 6;
                case "accent4": return 7;
                case "accent5": return 8;
                case "accent6": return 9;
                case "hlink":
                case "hyperlink":
                    return 10;
                case "folhlink":
                case "folhyperlink":
                case "followedhlink":
                case "folowedhyperlink":
                    return 11;
            }
            return 0;
        }

        /// <summary>A colour's name: a name for the common pure colours, else "#rrggbb".</summary>
        internal static string GetColorName(Color clr)
        {
            string text = GetColorText(clr);
            switch (text)
            {
                case "000000": return "black";
                case "0000FF": return "blue";
                case "008000":
                case "00FF00": return "green";
                case "FF0000": return "red";
                case "FFFF00": return "yellow";
                case "FF00FF": return "magenta";
                case "FFFFFF": return "white";
            }
            return "#" + text.ToLowerInvariant();
        }

        /// <summary>A colour as six hexadecimal digits (RRGGBB, without the alpha).</summary>
        internal static string GetColorText(Color clr)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", clr.R, clr.G, clr.B);
        }

        /// <summary>A colour made lighter (tint above 0: toward white) or darker (below 0: all channels scaled).</summary>
        internal static Color GetTintColor(Color baseColor, double tint)
        {
            if (tint == 0 || double.IsNaN(tint))
                return baseColor;
            int a = baseColor.A, r = baseColor.R, g = baseColor.G, b = baseColor.B;
            if (tint > 0)
            {
                double k = Math.Round(1 - tint, 2);
                r = (int)Math.Round(r * k + 0xff * (1 - k));
                g = (int)Math.Round(g * k + 0xff * (1 - k));
                b = (int)Math.Round(b * k + 0xff * (1 - k));
            }
            else
            {
                double k = Math.Round(1 + tint, 2);
                a = (int)Math.Round(a * k);
                r = (int)Math.Round(r * k);
                g = (int)Math.Round(g * k);
                b = (int)Math.Round(b * k);
            }
            return Color.FromArgb(a, r, g, b);
        }

        #endregion
    }
}
