using System;
using C1.Framework;
using System.Drawing;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Represents an element with a glyph (different images for indenting element).
    /// </summary>
    internal class GlyphElement : ImageElement
    {
        /// <summary>
        /// Initializes a new instance of the GlyphElement class.
        /// </summary>
        public GlyphElement(Image image, C1TreeColumn column, GlyphType type)
            : base(image)
        {
            Initialize(column, type);
        }

        private void Initialize(C1TreeColumn column, GlyphType type)
        {
            Column = column;
            this.Type = type;

            // Hit testing is on so clicks on indent glyphs can be found and attributed to their
            // column and glyph type.
            HitTestable = true;

            Style = new Style();
            // Uniform padding of 3 px on each side, so a 9 px image takes 15 px.
            Style.Padding = new Thickness(3, 3, 3, 3);
        }

        /// <summary>
        /// Gets the grid column.
        /// </summary>
        public C1TreeColumn Column { get; private set; }

        public GlyphType Type { get; private set; }
    }
}
