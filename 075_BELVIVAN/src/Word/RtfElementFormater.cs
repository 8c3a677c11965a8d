/*
 * Holds the reading state used to turn RTF elements into calls on an ElbeLioDocument. This class
 * only reads _stack, and every accessor (Element, ElementType, Name, Value, Depth) looks at its
 * top, so derived classes must push the element being handled before these are queried. The font
 * and color stacks are created here but only derived classes use them. The character-set and
 * encoding lookups combine an explicit CharSet with the document's current font and culture, so
 * the document passed to the constructor must not be null.
 */
namespace BELVIVAN.Word
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Markup;
    using System.Windows.Media;
    using GrapeCity.Documents.Word;

    /// <summary>
    /// Rtf elements to ObjectModel translator.
    /// </summary>
    internal abstract class RtfElementFormater : IDisposable
    {
        #region Fields

        protected Stack<Font> _fontStack;
        protected Stack<Color> _foreStack;
        /// <summary>
        /// Top entry is the current element; when the stack is empty the accessors fall back to
        /// null, RtfElementType.Unknown or an empty string rather than throwing.
        /// </summary>
        protected Stack<RtfElement> _stack;
        protected ElbeLioDocument _document;
        /// <summary>
        /// Zero or negative means no explicit character set, which makes GetCharSet fall back to
        /// the current font.
        /// </summary>
        protected int _charSet = 0;
        #endregion

        #region ctor

        public RtfElementFormater(ElbeLioDocument document)
        {
            _document = document;
            _stack = new Stack<RtfElement>();
            _foreStack = new Stack<Color>();
            _fontStack = new Stack<Font>();
        }
        #endregion

        public abstract void Dispose();

        #region Object Model

        public int CharSet
        {
            get
            {
                // Negative values are reported as 0, so callers only need to test one sentinel for
                // "no explicit charset".
                if (_charSet <= 0)
                    return 0;

                return _charSet;
            }
            set
            {
                _charSet = value;
            }
        }

        public int Depth
        {
            get
            {
                // An element's own Depth wins unless it is -1; otherwise the stack height is used,
                // e.g. three pushed elements with -1 on top gives 3.
                if (Element != null && Element.Depth != -1)
                    return Element.Depth;

                return _stack.Count;
            }
        }

        public RtfElement Element
        {
            get
            {
                if (_stack.Count <= 0)
                    return null;

                return _stack.Peek();
            }
        }

        public RtfElementType ElementType
        {
            get
            {
                if (Element != null)
                    return Element.Type;

                return RtfElementType.Unknown;
            }
        }

        public string Name
        {
            get
            {
                if (!(Element is RtfNameElement))
                    return "";

                return ((RtfNameElement)Element).Name;
            }
        }

        public string Value
        {
            get
            {
                // Text elements give their text, number elements their number formatted as a
                // string, and any other element gives an empty string.
                if (Element is RtfTextElement)
                    return ((RtfTextElement)Element).Text;
                if (Element is RtfNumberElement)
                    return ((RtfNumberElement)Element).Number.ToString();
                return "";
            }
        }

        public ElbeLioDocument Document
        {
            get 
            { 
                return _document; 
            }
        }

        public bool IsDepthCompleted(int depth)
        { 
            return false; 
        }

        /// <summary>
        /// get character set from current font (note that this may add 
        /// the current font to our font collection).
        /// </summary>
        public int GetCharSet()
        {
            // Without an explicit charset the value comes from a font. When this instance is an
            // RtfReader, its Font replaces the document's current font, is set on the document and
            // the reader's attributes are saved before the font's GdiCharSet is read.
            var n = CharSet;
            if (n == 0)
            {
                var font = _document.CurrentFont;
                var writer = this as RtfReader;
                if (writer != null)
                {
                    font = writer.Font;
                    _document.SetFont(font, false);
                    writer.SaveAttributes();
                }

                n = font.GdiCharSet;
            }
            return n;
        }

        /// <summary>
        /// get encoding for current font
        /// </summary>
        public Encoding GetEncoding()
        {
            // Goes through GetCharSet, so this overload may also change the document's current
            // font.
            return GetEncoding(GetCharSet(), _document.CurrentCulture);
        }

        /// <summary>
        /// get encoding for font with a given charset.
        /// </summary>
        public Encoding GetEncoding(int charSet)
        {
            return GetEncoding(charSet, _document.CurrentCulture);
        }

        /// <summary>
        /// Static so it can be used without a formatter; the culture decides the fallback code
        /// page.
        /// </summary>
        public static Encoding GetEncoding(int charSet, System.Globalization.CultureInfo culture)
        {
            // The CJK character sets listed below map to their double-byte code pages and every
            // other value maps to the ANSI code page of the culture (UTF-8 when no culture is given).
            switch (charSet)
            {
                case 0x80:  // japanese
                    return Encoding.GetEncoding(932);
                case 0x81:  // korean
                    return Encoding.GetEncoding(949);
                case 0x82:  // korean (johab)
                    return Encoding.GetEncoding(1361);
                case 0x86:  // simplified chinese
                    return Encoding.GetEncoding(936);
                case 0x88:  // traditional chinese
                    return Encoding.GetEncoding(950);
            }
            if (culture != null)
                return Encoding.GetEncoding(culture.TextInfo.ANSICodePage);
            return Encoding.GetEncoding("utf-8");
        }
        #endregion
    }
}
