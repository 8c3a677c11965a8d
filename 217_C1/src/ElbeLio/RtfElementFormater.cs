/*
 * Base for RTF readers and writers: it keeps a stack of parsed RTF elements and exposes the top
 * one as the current element, its type, name, value and depth. Font and foreground-color stacks
 * sit beside it for derived classes to push and pop as groups open and close. It also turns an RTF
 * character set into a .NET Encoding, falling back to the current font's GDI charset when no
 * charset has been set.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

//----------------------------------------------------------------------------
namespace C1.ElbeLio {
    internal abstract class RtfElementFormater : IDisposable {
        #region --public interface
        // construction
        public RtfElementFormater(ElbeLioDocument document) {
            _document = document;
            _stack = new Stack<RtfElement>();
            _foreStack = new Stack<Color>();
            _fontStack = new Stack<Font>();
        }
        public int CharSet {
            // Zero and negative values both read as 0, which GetCharSet treats as not set.
            get { return _charSet <= 0 ? 0 : _charSet; }
            set { _charSet = value; }
        }

        public int Depth {
            // An element's own depth wins, while -1 means none was recorded and the stack height
            // is used instead.
            get { return Element != null && Element.Depth != -1 ? Element.Depth : _stack.Count; }
        }

        public RtfElement Element {
            // Null when the stack is empty, which makes ElementType Unknown and Name and Value
            // empty.
            get { return _stack.Count > 0 ? _stack.Peek() as RtfElement : null; }
        }

        public RtfElementType ElementType {
            get { return Element != null ? Element.Type : RtfElementType.Unknown; }
        }

        public string Name {
            get {
                return Element is RtfNameElement ? (Element as RtfNameElement).Name : "";
            }
        }

        public string Value {
            get {
                if (Element is RtfTextElement) { return (Element as RtfTextElement).Text; }
                // Numeric elements are turned into text with the current culture's formatting.
                if (Element is RtfNumberElement) { return (Element as RtfNumberElement).Number.ToString(); }
                return "";
            }
        }

        public ElbeLioDocument Document {
            get { return _document; }
        }

        public bool IsDepthCompleted(int depth) {
            return false;
        }
        #endregion

        #region --abstract interface
        public abstract void Dispose();
        #endregion
        
        #region --protected
        protected Stack<Font> _fontStack;
        protected Stack<Color> _foreStack;
        protected Stack<RtfElement> _stack;
        protected ElbeLioDocument _document;
        protected int _charSet;

        public int GetCharSet() {
            int charSet = CharSet;
            // With no explicit charset, the font decides; for an RtfReader the reader's font is
            // also written to the document and its attributes saved, so this call has side
            // effects.
            if (charSet == 0) {
                Font f = _document.CurrentFont;
                var reader = this as RtfReader;
                if (reader != null) {
                    f = reader.Font;
                    _document.SetFont(f, false);
                    reader.SaveAttributes();
                }
                charSet = f.GdiCharSet;
            }
            return charSet;
        }

        public Encoding GetEncoding() {
            return GetEncoding(GetCharSet(), _document.CurrentCulture);
        }

        public Encoding GetEncoding(int charSet) {
            return GetEncoding(charSet, _document.CurrentCulture);
        }

        public static Encoding GetEncoding(int charSet, System.Globalization.CultureInfo culture) {
			// Each known charset maps to its Windows code page, for example Japan to 932
			// (Shift-JIS) and Russian to 1251.
			switch (charSet) {
                case (int)C1FontCharSets.Japan: return Encoding.GetEncoding(932);
                case (int)C1FontCharSets.Korea: return Encoding.GetEncoding(949);
                case (int)C1FontCharSets.Jhng: return Encoding.GetEncoding(1361);
                case (int)C1FontCharSets.China: return Encoding.GetEncoding(936);
                case (int)C1FontCharSets.ChineseTw: return Encoding.GetEncoding(950);
                case (int)C1FontCharSets.Greek: return Encoding.GetEncoding(1253);
                case (int)C1FontCharSets.Turkish: return Encoding.GetEncoding(1254);
                case (int)C1FontCharSets.Vietnamese: return Encoding.GetEncoding(1258);
                case (int)C1FontCharSets.Hebrew: return Encoding.GetEncoding(1255);
                case (int)C1FontCharSets.Arabic: return Encoding.GetEncoding(1256);
                case (int)C1FontCharSets.Baltic: return Encoding.GetEncoding(1257);
                case (int)C1FontCharSets.Russian: return Encoding.GetEncoding(1251);
                case (int)C1FontCharSets.Thai: return Encoding.GetEncoding(874);
                case (int)C1FontCharSets.EastEurope: return Encoding.GetEncoding(1250);
            }
            // in ASIA small region at least, chinese or japanese document exported by word is read correctly by this way
			// however, there is a exception, traditional Chinese( default ), exported from simeplified Chinese word, is read woryly by this way
            return Encoding.Default;
        }
        #endregion
    }
}
