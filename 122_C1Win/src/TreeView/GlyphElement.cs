/*
 * An image element that records which column and which kind of glyph it shows. It is hit-testable,
 * so pointer hits can reach it, and it has a padding of three on every side.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.TreeView
{
    class GlyphElement : ImageElement
    {
        public GlyphElement(Image image, C1TreeColumn column, GlyphType type)
            :base(image)
        {
            this.Column = column;
            this.Type = type;
            this.HitTestable = true;
            this.Style = new Style();
            this.Style.Padding = new Thickness(3);
        }
        public C1TreeColumn Column { get; private set; }
        public GlyphType Type { get; private set; }
    }
}
