// The glyphs' state flags and the owner of a glyph collection, in no part, written from their
// callers (GlyphBase, GlyphManager, GlyphBaseCollection and the glyphs' repaint masks).
namespace C1.Win.FenleVel.Design
{
    using System;

    /// <summary>The state of a designer glyph; a glyph repaints when a flag of its repaint mask changes.</summary>
    [Flags]
    internal enum GlyphStateEnum
    {
        None = 0,
        /// <summary>The glyph is shown.</summary>
        Visible = 1,
        /// <summary>The glyph or one of its children is under the mouse.</summary>
        Active = 2,
        /// <summary>The glyph itself is under the mouse.</summary>
        UnderMouse = 4,
        All = Visible | Active | UnderMouse,
    }

    /// <summary>What owns a glyph collection (the glyph manager or a parent glyph): the manager of its glyphs.</summary>
    internal interface IGlyphCollectionOwner
    {
        GlyphManager Manager { get; }
    }
}
