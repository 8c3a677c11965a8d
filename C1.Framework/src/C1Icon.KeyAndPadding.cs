// Icon members the newer ribbon's (120) icon-by-state element reads: the name an icon is known by
// (for every icon kind), whether an icon draws at any size, and a bitmap icon's own color and padding;
// the stretch of the element a bitmap icon is drawn in.
using System.Drawing;

namespace C1.Framework
{
    public abstract partial class C1Icon
    {
        /// <summary>Name the icon is known by to its owner.</summary>
        public string Key { get; set; }

        /// <summary>True when the icon draws equally well at any size (vector icons); bitmaps have a size of their own.</summary>
        public virtual bool IsFreeScale => false;
    }

    public partial class C1PathIcon
    {
        public override bool IsFreeScale => true;
    }

    public partial class C1BitmapIcon
    {
        /// <summary>Own color of the monochrome drawing; when empty the owner's fore color is used.</summary>
        public Color Color { get; set; }

        /// <summary>Space left around the image inside the drawing rectangle.</summary>
        public Thickness Padding { get; set; }
    }

    public partial class BitmapIconElement
    {
        /// <summary>How the image fills the element.</summary>
        public Stretch Stretch
        {
            get => BitmapIcon.Stretch;
            set { BitmapIcon.Stretch = value; SetDirty(); }
        }
    }
}
