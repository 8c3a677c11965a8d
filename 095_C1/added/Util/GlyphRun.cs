// Written for the build from its callers (C1DXExportGraphics.DrawGlyphs and its overrides), in no part: a run of
// glyphs of one face at one size, and the characters they stand for, as DirectWrite describes them.
namespace C1.Util.DX.DirectWrite
{
    /// <summary>
    /// A run of glyphs of one font face at one em size.
    /// </summary>
    public class GlyphRun
    {
        /// <summary>The font face of the glyphs.</summary>
        public FontFace FontFace { get; set; }

        /// <summary>The em size, in DIPs.</summary>
        public float FontSize { get; set; }

        /// <summary>The glyphs' indices in the font face.</summary>
        public short[] Indices { get; set; }

        /// <summary>The glyphs' advances.</summary>
        public float[] Advances { get; set; }

        /// <summary>The glyphs' offsets from their natural positions; null when none is offset.</summary>
        public GlyphOffset[] Offsets { get; set; }

        /// <summary>Whether the glyphs are rotated sideways (vertical text).</summary>
        public bool IsSideways { get; set; }

        /// <summary>The bidirectional level of the run (odd for right-to-left).</summary>
        public int BidiLevel { get; set; }
    }

    /// <summary>
    /// The characters a glyph run stands for.
    /// </summary>
    public class GlyphRunDescription
    {
        /// <summary>The text of the run.</summary>
        public string Text { get; set; }
    }
}
