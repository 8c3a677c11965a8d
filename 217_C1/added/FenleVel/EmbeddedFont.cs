// A font embedded in a document, in no part: written from its callers (EmbeddedFontCollection,
// FontInstalling, NativeSerializer): the face's name, character set and style, the font file's data, and the family
// made from that data for drawing. With the texts the collection and the installing show.
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace C1.FenleVel
{
    /// <summary>
    /// A font embedded in a document: a face (name, character set, bold and italic) with its font file's data.
    /// </summary>
    public class EmbeddedFont : IDisposable
    {
        private PrivateFontCollection _fontCollection;
        private IntPtr _fontMemory;

        /// <summary>An embedded font with no face or data yet.</summary>
        public EmbeddedFont()
        {
            FontName = string.Empty;
        }

        /// <summary>
        /// The embedded font of a font: its name, character set and style, with the font file's data where GDI gives
        /// it (null otherwise: the collection drops such fonts before a document is built).
        /// </summary>
        public EmbeddedFont(Font font)
        {
            if (font == null)
                throw new ArgumentNullException("font");
            FontName = font.Name;
            CharSet = font.GdiCharSet;
            C1.Util.FontSubSet fss = C1.Util.FontSubSet.GetFontSubSet(font);
            Bold = fss != null ? fss.CoreFontBold : font.Bold;
            Italic = fss != null ? fss.CoreFontItalic : font.Italic;
            FontData = C1.Util.FontSubSet.GetFontData(font);
        }

        /// <summary>The face name.</summary>
        public string FontName { get; set; }

        /// <summary>The GDI character set.</summary>
        public byte CharSet { get; set; }

        /// <summary>Whether the face is bold.</summary>
        public bool Bold { get; set; }

        /// <summary>Whether the face is italic.</summary>
        public bool Italic { get; set; }

        /// <summary>The style of the face (bold, italic).</summary>
        public FontStyle Style
        {
            get { return (Bold ? FontStyle.Bold : FontStyle.Regular) | (Italic ? FontStyle.Italic : FontStyle.Regular); }
        }

        /// <summary>The font file's data (TrueType or OpenType), or null when it is not had.</summary>
        public byte[] FontData
        {
            get { return _fontData; }
            set
            {
                _fontData = value;
                ReleaseFontFamily();
            }
        }
        private byte[] _fontData;

        /// <summary>
        /// The family made from the font data (the one of the font's name, else the first the data holds); null when
        /// there is no data or it holds no family.
        /// </summary>
        public FontFamily GetFontFamily()
        {
            if (_fontData == null || _fontData.Length == 0)
                return null;
            if (_fontCollection == null)
            {
                // The collection reads the font from this memory for as long as it lives.
                _fontMemory = Marshal.AllocCoTaskMem(_fontData.Length);
                Marshal.Copy(_fontData, 0, _fontMemory, _fontData.Length);
                _fontCollection = new PrivateFontCollection();
                try
                {
                    _fontCollection.AddMemoryFont(_fontMemory, _fontData.Length);
                }
                catch (Exception)
                {
                    ReleaseFontFamily();
                    return null;
                }
            }
            FontFamily[] families = _fontCollection.Families;
            foreach (FontFamily family in families)
            {
                if (family.Name == FontName)
                    return family;
            }
            return families.Length > 0 ? families[0] : null;
        }

        private void ReleaseFontFamily()
        {
            if (_fontCollection != null)
            {
                _fontCollection.Dispose();
                _fontCollection = null;
            }
            if (_fontMemory != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(_fontMemory);
                _fontMemory = IntPtr.Zero;
            }
        }

        /// <summary>Releases the family made from the font data.</summary>
        public void Dispose()
        {
            ReleaseFontFamily();
        }
    }
}

namespace C1.FenleVel.Localization
{
    public partial class Strings
    {
        /// <summary>Texts of the embedded fonts' collection (the engine's).</summary>
        public class EmbeddedFontCollection
        {
            public class Errors
            {
                public const string FontAlreadyExists = C1.FenleVel.Strings.EmbeddedFontCollection.Errors.FontAlreadyExists;
            }
        }
    }
}

namespace C1.FenleVel
{
    public sealed partial class Strings
    {
        /// <summary>Texts of the embedded fonts' installing.</summary>
        public sealed class EmbeddedFont
        {
            public sealed class Errors
            {
                /// <summary>Another font of this name ({0}) and style is installed already; it stays in use.</summary>
                public const string DuplicateFontNameWarning = @"A different font named [{0}] is already installed; the document will use that font.";
            }
        }
    }
}
