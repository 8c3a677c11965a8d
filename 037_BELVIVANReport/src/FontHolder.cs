using System;
using BELVIVAN.Document.Util;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document;
using System.ComponentModel;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents an object that holds the font stored in the document.
    /// </summary>
    public partial class FontHolder : IC1Serializable, INotifyPropertyChanged
    {
        const string c_DefName = "Arial";
        const float c_DefSize = 9.0f;
        /// <summary>
        /// Shared fallback font, used when neither this holder nor any parent holds a font.
        /// </summary>
        static readonly Font s_DefFont = new Font(c_DefName, c_DefSize);

        private FontHolder _parent;
        /// <summary>
        /// Null means the font is inherited from the parent chain; only a holder with its own font
        /// is serialized.
        /// </summary>
        internal Font _font;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BELVIVAN.Report.FontHolder"/> class.
        /// </summary>
        /// <param name="parent">FontHolder parent</param>
        internal FontHolder(FontHolder parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BELVIVAN.Report.FontHolder"/> class.
        /// </summary>
        /// <param name="parent">FontHolder parent</param>
        /// <param name="font">Font</param>
        internal FontHolder(FontHolder parent, Font font)
        {
            _parent = parent;
            _font = font;
        }

        #region Methods

        /// <summary>
        /// Determines whether the font should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialize it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return _font != null;
        }

        /// <summary>
        /// Resets the font
        /// </summary>
        [DoNotObfuscate]
        internal void Reset() {
            _font = null;
        }

        /// <summary>
        /// Determines whether the Name should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialized it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        private bool ShouldSerializeName() {
            return ShouldSerialize();
        }

        /// <summary>
        /// Determines whether the Size should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialize it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        private bool ShouldSerializeSize() {
            return ShouldSerialize();
        }

        /// <summary>
        /// Determines whether the Bold should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialize it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        private bool ShouldSerializeBold() {
            return ShouldSerialize();
        }

        /// <summary>
        /// Determines whether the Italic should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialize it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        private bool ShouldSerializeItalic() {
            return ShouldSerialize();
        }

        /// <summary>
        /// Determines whether the Underline should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialize it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        private bool ShouldSerializeUnderline() {
            return ShouldSerialize();
        }

        /// <summary>
        /// Determines whether the Strikethrough should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialize it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        private bool ShouldSerializeStrikethrough() {
            return ShouldSerialize();
        }

        /// <summary>
        /// Determines whether the GdiCharSet should be serialized.
        /// </summary>
        /// <returns>
        /// True if you want to serialize it, and false otherwise.
        /// </returns>
        [DoNotObfuscate]
        private bool ShouldSerializeGdiCharSet() {
            return ShouldSerialize();
        }

        #endregion

        /// <summary>
        /// An event raised when a property of the class is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void SetFont(Font value, string changedPropertyName)
        {
            _font = value;
            OnPropertyChanged(changedPropertyName);
        }

        /// <summary>
        /// Returns the style of the given font with the flag s added or removed, e.g. Bold|Italic
        /// with Bold off gives Italic.
        /// </summary>
        private FontStyle GetStyle(Font font, FontStyle s, bool on)
        {
            if (on)
                return (font.Style | s);
            else
                return (font.Style & ~s);
        }

        private void SetStyle(ref FontStyle style, FontStyle mask, bool value)
        {
            if (value)
                style |= mask;
            else
                style &= ~mask;
        }

        internal virtual Font GetDefaultFont()
        {
            return s_DefFont;
        }

        /// <summary>
        /// Copies the parameters of the font holder to the current font holder.
        /// </summary>
        /// <param name="source">FontHolder to copy from.</param>
        /// <returns>true if the font has changed; otherwise, false.</returns>
        internal bool AssignFrom(FontHolder source)
        {
            // Returns false without assigning when the fonts are equal, so callers can skip change
            // handling.
            if (Utils.AreObjectsEqual(_font, source._font))
                return false;
            _font = source._font;
            return true;
        }

        /// <summary>
        /// Gets or sets the parent font holder.
        /// </summary>
        internal FontHolder Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Raise the PropertyChanged event for this class.
        /// </summary>
        /// <param name="propertyName">string containing the name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Creates a copy of the font holder.
        /// </summary>
        /// <returns>Copy of the FontHolder.</returns>
        public FontHolder Clone()
        {
            // Shares the parent and the font reference; the Font object itself is not copied.
            return new FontHolder(_parent, _font);
        }


        /// <summary>
        /// Generates a string describing the font parameters.
        /// </summary>
        /// <returns>A String representing the font holder object.</returns>
        public override string ToString()
        {
            Font f = Font;
            string s = String.Format("{0}, {1}pt, {2}",
                f.Name,
                f.Size,
                f.Style
            );
            return s;
        }

        #region Properties

        /// <summary>
        /// Resolves the effective font by walking up the parents to the first one with its own
        /// font, so reading a value never returns null.
        /// </summary>
        internal Font Font
        {
            get
            {

                FontHolder fh = this;
                while (fh != null && fh._font == null)
                    fh = fh._parent;

                if (fh != null)
                    return fh._font;

                return GetDefaultFont();
            }
            set
            {
                SetFont(value, "Font");
            }
        }

        /// <summary>
        /// Gets or sets the font name.
        /// </summary>
        public string Name {
            get {
                // Each setter builds a new font from the effective one and stores it locally, so
                // changing one attribute on an inheriting holder freezes all the other inherited
                // attributes into this holder.
                return Font.Name;
            }
            set {
                Font f = Font;

                SetFont(new Font(value, f.Size, f.Style, f.GdiCharSet), "Name");
            }
        }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public float Size {
            get {
                return Font.Size;
            }
            set {
                // Zero and negative sizes are ignored silently, and no change is raised.
                if (value <= 0)
                    return;

                Font f = Font;

                SetFont(new Font(f.Name, value, f.Style, f.GdiCharSet), "Size");
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the font is bold.
        /// </summary>
        public bool Bold {
            get {
                return Font.Bold;
            }
            set {
                Font f = Font;

                SetFont(new Font(f, GetStyle(f, FontStyle.Bold, value)), "Bold");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is italic.
        /// </summary>
        public bool Italic {
            get {
                return Font.Italic;
            }
            set {
                Font f = Font;

                SetFont(new Font(f, GetStyle(f, FontStyle.Italic, value)), "Italic");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is underlined.
        /// </summary>
        public bool Underline {
            get {
                return Font.Underline;
            }
            set {
                Font f = Font;

                SetFont(new Font(f, GetStyle(f, FontStyle.Underline, value)), "Underline");
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the font is strikethrough.
        /// </summary>
        public bool Strikethrough {
            get {
                return Font.Strikeout;
            }
            set {
                Font f = Font;

                SetFont(new Font(f, GetStyle(f, FontStyle.Strikeout, value)), "Strikethrough");
            }
        }

        /// <summary>
        /// Gets or sets the GDI character set for this font holder.
        /// </summary>
        public byte GdiCharSet {
            get {
                return Font.GdiCharSet;
            }
            set {
                Font f = Font;

                SetFont(new Font(f.Name, f.Size, f.Style, value), "GdiCharSet");
            }
        }

        #endregion

        #region Serialization
        private const string c_propName = "Name";
        private const string c_propSize = "Size";
        private const string c_propBold = "Bold";
        private const string c_propItalic = "Italic";
        private const string c_propUnderline = "Underline";
        private const string c_propStrikethrough = "Strikethrough";
        private const string c_propGdiCharSet = "GdiCharSet";

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            // Nothing is written for an inherited font; on load, such a holder keeps _font null,
            // so it inherits again.
            if (_font == null)
                return;
            writer.WriteString(c_propName, _font.Name);
            writer.WriteFloat(c_propSize, _font.Size);
            writer.WriteBool(c_propBold, ((_font.Style & FontStyle.Bold) != 0), false);
            writer.WriteBool(c_propItalic, ((_font.Style & FontStyle.Italic) != 0), false);
            writer.WriteBool(c_propUnderline, ((_font.Style & FontStyle.Underline) != 0), false);
            writer.WriteBool(c_propStrikethrough, ((_font.Style & FontStyle.Strikeout) != 0), false);
            // Booleans are written only when true and the character set only when it is not 1;
            // Deserialize starts from these same defaults.
            writer.WriteByte(c_propGdiCharSet, _font.GdiCharSet, 1);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // Missing properties fall back to Arial 9pt, regular style, character set 1, matching
            // what Serialize omits. Unknown property names are skipped.
            string name = c_DefName;
            float size = c_DefSize;
            FontStyle style = 0;
            byte gdiCharSet = 1;
            while (reader.ReadProp())
            {
                switch (reader.PropName)
                {
                    case c_propName:
                        name = reader.ReadString();
                        break;

                    case c_propSize:
                        size = reader.ReadFloat();
                        break;

                    case c_propBold:
                        if (reader.ReadBool())
                            style |= FontStyle.Bold;
                        break;

                    case c_propItalic:
                        if (reader.ReadBool())
                            style |= FontStyle.Italic;
                        break;

                    case c_propUnderline:
                        if (reader.ReadBool())
                            style |= FontStyle.Underline;
                        break;

                    case c_propStrikethrough:
                        if (reader.ReadBool())
                            style |= FontStyle.Strikeout;
                        break;

                    case c_propGdiCharSet:
                        gdiCharSet = reader.ReadByte();
                        break;
                }
            }
            // After loading, the holder always owns a font, even if no properties were read.
            _font = new Font(name, size, style, gdiCharSet);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
        #endregion
    }
}
