using System.Globalization;
using System.Drawing;

namespace C1.ElbeLio
{
    /// <summary>
    /// The Word/RTF document of this (WinForms) edition: fonts are GDI+'s, colours GDI+'s.
    /// 075's ElbeLioDocument is the WPF edition's (it draws WPF elements, text blocks and
    /// bitmaps) and does not build here. This part holds what the RTF formatter, reader and
    /// writer call: the current and default font, fore colour and culture.
    /// </summary>
    internal partial class ElbeLioDocument
    {
        internal const string DefaultFontName = "Times New Roman";

        internal static ElbeLioDocument _defaultDocument;

        private Font _font;
        private Font _defaultFont;
        private Color _foreColor;
        private CultureInfo _culture;

        public ElbeLioDocument()
        {
            // The document made last is the default one (RtfObject.Document falls back to it).
            _defaultDocument = this;
            _foreColor = Color.FromArgb(255, 0, 0, 0);
            // init is false, so this font becomes both the current and the default font.
            SetFont(new Font(DefaultFontName, 12, RtfFontStyle.Regular), false);
        }

        /// <summary>The document made last, or a new one.</summary>
        internal static ElbeLioDocument DefaultDocument
        {
            get
            {
                if (_defaultDocument == null)
                    _defaultDocument = new ElbeLioDocument();
                return _defaultDocument;
            }
        }

        /// <summary>The font text is written with now.</summary>
        public Font CurrentFont
        {
            get { return _font; }
            set { SetFont(value, false); }
        }

        /// <summary>The first font set as current; runs that give no font use it.</summary>
        internal Font DefaultFont
        {
            get { return _defaultFont; }
            set { _defaultFont = value; }
        }

        /// <summary>The colour of text that gives no colour (black).</summary>
        internal Color DefaultForeColor
        {
            get { return _foreColor; }
        }

        /// <summary>The culture of the text read or written now (the UI culture until one is set).</summary>
        public CultureInfo CurrentCulture
        {
            get { return _culture ?? CultureInfo.InstalledUICulture; }
            set { _culture = value; }
        }

        /// <summary>
        /// Enters a font in the document's font table (an entry that matches it is taken again, else the font is
        /// added with its place as its number) and makes it the current one; the first font made current is the
        /// default font too. With <paramref name="init"/> only the table is updated (the font of an object about to
        /// be written).
        /// </summary>
        internal void SetFont(Font font, bool init = false)
        {
            if (font == null)
                return;
            var fonts = Inner.Fonts;
            int index = fonts.IndexOf(font);
            if (index < 0)
            {
                var rtfFont = new C1.ElbeLio.Objects.RtfFont(font);
                rtfFont.Number = fonts.Count;
                fonts.Add(rtfFont);
            }
            if (init)
                return;
            _font = font;
            if (_defaultFont == null)
                _defaultFont = font;
        }
    }
}
