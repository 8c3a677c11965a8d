// The glyph-drawing font cache of the Direct2D back end (C1DXGraphics.FontCache), in no part: written from its
// callers in Util/C1DXGraphics.cs (GetFontFace(font).NativePointer for a glyph run, Dispose). It keeps one
// DirectWrite font face for each family name, found in the system font collection (the stand-in in
// stubs/C1.Util.DX); a name the collection does not hold gets the default family's face.
using System;
using System.Collections.Generic;
using C1.Util.DX.DirectWrite;

namespace GrapeCity.Documents.Imaging.Windows
{
    /// <summary>
    /// Caches the DirectWrite font faces of the fonts whose glyphs are drawn; the faces are disposed with the cache.
    /// </summary>
    public class FontCache : IDisposable
    {
        private const string c_DefaultFamilyName = "Arial";

        private readonly Dictionary<string, FontFace> _faces = new Dictionary<string, FontFace>(StringComparer.OrdinalIgnoreCase);
        private FontCollection _fontCollection = new FontCollection();

        /// <summary>
        /// Gets the font face of the font's family (regular weight, stretch and style), creating it on first use.
        /// </summary>
        public FontFace GetFontFace(GrapeCity.Documents.Text.Font font)
        {
            if (font == null)
                throw new ArgumentNullException("font");
            if (_fontCollection == null)
                throw new ObjectDisposedException("FontCache");
            string name = font.FamilyName ?? string.Empty;
            FontFace face;
            if (!_faces.TryGetValue(name, out face))
            {
                face = CreateFontFace(name);
                _faces.Add(name, face);
            }
            return face;
        }

        private FontFace CreateFontFace(string familyName)
        {
            int index = 0;
            if (!_fontCollection.FindFamilyName(familyName, ref index)
                && !_fontCollection.FindFamilyName(c_DefaultFamilyName, ref index))
            {
                if (_fontCollection.GetFontFamilyCount() == 0)
                    throw new InvalidOperationException("No font is installed.");
                index = 0;
            }
            using (var family = _fontCollection.GetFontFamily(index))
            using (var dwFont = family.GetFirstMatchingFont(FontWeight.Normal, FontStretch.Normal, FontStyle.Normal))
            {
                return dwFont.CreateFontFace();
            }
        }

        public void Dispose()
        {
            foreach (var face in _faces.Values)
                face.Dispose();
            _faces.Clear();
            if (_fontCollection != null)
            {
                _fontCollection.Dispose();
                _fontCollection = null;
            }
        }
    }
}
