// Icon pieces the grid (028) uses: icon templates that build an icon on demand, named path icons
// with their own color, composite icons, and the path data of the grid's glyphs.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Framework
{
    public partial class C1PathIcon
    {
        public C1PathIcon() { }
        public C1PathIcon(string key) { Key = key; }

        /// <summary>Own color; when empty the owner's fore color is used.</summary>
        public Color Color { get; set; }
    }

    /// <summary>Icons drawn one over the other, in list order.</summary>
    public class C1CompositeIcon : C1Icon
    {
        public List<C1Icon> Icons { get; } = new List<C1Icon>();

        public override void Render(Graphics g, Rectangle r, Color color)
        {
            foreach (var icon in Icons)
            {
                var c = (icon as C1PathIcon)?.Color ?? Color.Empty;
                icon.Render(g, r, c.IsEmpty ? color : c);
            }
        }
    }

    public partial class C1IconTemplate
    {
        private readonly Func<C1Icon> _create;

        public C1IconTemplate(Func<C1Icon> create) { _create = create; }

        /// <summary>Builds a new icon from the template.</summary>
        public C1Icon CreateIcon() => _create();

        /// <summary>Builds a new icon of the given size.</summary>
        public C1Icon CreateIcon(Size size)
        {
            var icon = _create();
            icon.Size = size;
            return icon;
        }

        public static C1IconTemplate TriangleNorth { get; } = new C1IconTemplate(() => new C1PathIcon { Data = "M0 5 L4.5 0 L9 5 Z", ViewBox = new Rectangle(0, 0, 9, 5) });
        public static C1IconTemplate TriangleSouth { get; } = new C1IconTemplate(() => new C1PathIcon { Data = "M0 0 L9 0 L4.5 5 Z", ViewBox = new Rectangle(0, 0, 9, 5) });

        // Check boxes, 13 by 13: a frame (outer square, inner square drawn the other way round) and the mark.
        public const string Unchecked = "M0 0 L13 0 L13 13 L0 13 Z M1 1 L1 12 L12 12 L12 1 Z";
        public const string Checked = Unchecked + " M3 6 L5 8 L10 3 L11 4 L5 10 L2 7 Z";
        public const string Grayed = Unchecked + " M3 3 L10 3 L10 10 L3 10 Z";
        // Tree and detail buttons, 9 by 9: a frame with a minus, or a plus.
        public const string Expanded = "M0 0 L9 0 L9 9 L0 9 Z M1 1 L1 8 L8 8 L8 1 Z M2 4 L7 4 L7 5 L2 5 Z";
        public const string Collapsed = Expanded + " M4 2 L5 2 L5 7 L4 7 Z";
        public const string DetailExpanded = Expanded;
        public const string DetailCollapsed = Collapsed;
        // Row header: current-row arrow (10 by 9) and new-row star (11 by 9).
        public const string DBCursor = "M2 0 L7 4.5 L2 9 Z";
        public const string DBAdd = "M5 0 L6 0 L6 4 L10 4 L10 5 L6 5 L6 9 L5 9 L5 5 L1 5 L1 4 L5 4 Z";
        // Error glyph: a circle with an exclamation mark.
        public const string ErrorInfoCircle = "M6 0 C9.3 0 12 2.7 12 6 C12 9.3 9.3 12 6 12 C2.7 12 0 9.3 0 6 C0 2.7 2.7 0 6 0 Z";
        public const string ErrorInfoMark = "M5 2 L7 2 L7 7 L5 7 Z M5 8 L7 8 L7 10 L5 10 Z";
        // Column header tools, 19 by 13: funnel, funnel with a mark, and "fx".
        public const string FilterEditor = "M3 1 L16 1 L11 7 L11 12 L8 12 L8 7 Z";
        public const string FilteredColumn = FilterEditor + " M15 8 L18 8 L18 11 L15 11 Z";
        public const string ExpressionEditor = "M4 1 L9 1 L9 2 L6 2 L6 5 L8 5 L8 6 L6 6 L6 11 L5 11 L5 6 L3 6 L3 5 L5 5 L5 2 Z M10 5 L11 5 L13 8 L15 5 L16 5 L13.5 8.5 L16 12 L15 12 L13 9 L11 12 L10 12 L12.5 8.5 Z";
        // Pinning, 17 by 14.
        public const string Pin = "M6 1 L11 1 L11 2 L10 2 L10 7 L12 9 L9 9 L9 13 L8 13 L8 9 L5 9 L7 7 L7 2 L6 2 Z";
        public const string Unpin = "M1 5 L1 10 L2 10 L2 9 L7 9 L9 11 L9 8 L13 8 L13 7 L9 7 L9 4 L7 6 L2 6 L2 5 Z";
        // Column picker: tool (three columns) and search (a magnifier), 16 by 16.
        public const string ColumnPickerToolIcon = "M1 2 L4 2 L4 14 L1 14 Z M6 2 L10 2 L10 14 L6 14 Z M12 2 L15 2 L15 14 L12 14 Z";
        public const string ColumnPickerSearchIcon = "M6 1 C8.8 1 11 3.2 11 6 C11 7.1 10.7 8 10.1 8.8 L15 13.7 L13.7 15 L8.8 10.1 C8 10.7 7.1 11 6 11 C3.2 11 1 8.8 1 6 C1 3.2 3.2 1 6 1 Z M6 2.5 C4.1 2.5 2.5 4.1 2.5 6 C2.5 7.9 4.1 9.5 6 9.5 C7.9 9.5 9.5 7.9 9.5 6 C9.5 4.1 7.9 2.5 6 2.5 Z";
    }
}

namespace C1.Framework
{
    using System.Windows.Forms;

    /// <summary>Draws an icon into a bitmap at a device DPI, in its own color.</summary>
    public class IconRenderer
    {
        public IconRenderer(C1Icon icon, int deviceDpi)
        {
            Icon = icon;
            DeviceDpi = deviceDpi;
        }

        public C1Icon Icon { get; }
        public int DeviceDpi { get; set; }
        public Color Color { get; set; }

        /// <summary>The icon size scaled from 96 DPI to the device DPI.</summary>
        public Size ScaledSize => new Size(Icon.Size.Width * DeviceDpi / 96, Icon.Size.Height * DeviceDpi / 96);

        /// <summary>Picks the renderer for the icon's kind.</summary>
        public static IconRenderer CreateRenderer(C1Icon icon, int deviceDpi)
        {
            if (icon == null)
                return null;
            if (icon is C1CompositeIcon ci)
            {
                var r = new CompositeIconRenderer(ci, deviceDpi);
                foreach (var part in ci.Icons)
                    r.IconRenderers.Add(CreateRenderer(part, deviceDpi));
                return r;
            }
            if (icon is C1PathIcon pi)
                return new PathIconRenderer(pi, deviceDpi);
            return new IconRenderer(icon, deviceDpi);
        }

        public virtual void Render(Graphics g, Rectangle r) => Icon.Render(g, r, Color);

        /// <summary>The icon drawn into a new bitmap of ScaledSize.</summary>
        public Image GetImage()
        {
            var sz = ScaledSize;
            if (sz.Width <= 0 || sz.Height <= 0)
                return null;
            var bmp = new Bitmap(sz.Width, sz.Height);
            using (var g = Graphics.FromImage(bmp))
                Render(g, new Rectangle(Point.Empty, sz));
            return bmp;
        }
    }

    /// <summary>Renders a path icon; an icon with its own color keeps it.</summary>
    public class PathIconRenderer : IconRenderer
    {
        public PathIconRenderer(C1PathIcon icon, int deviceDpi) : base(icon, deviceDpi) { }

        public override void Render(Graphics g, Rectangle r)
        {
            var own = ((C1PathIcon)Icon).Color;
            Icon.Render(g, r, own.IsEmpty ? Color : own);
        }
    }

    /// <summary>Renders icon text with a font.</summary>
    public class FontIconRenderer : IconRenderer
    {
        public FontIconRenderer(C1Icon icon, int deviceDpi) : base(icon, deviceDpi) { }

        public Font Font { get; set; }
        public string Text { get; set; }
        public TextFormatFlags TextFormatFlags { get; set; }

        public override void Render(Graphics g, Rectangle r)
        {
            if (Font != null && !string.IsNullOrEmpty(Text))
                TextRenderer.DrawText(g, Text, Font, r, Color, TextFormatFlags);
        }
    }

    /// <summary>Renders the parts of a composite icon one over the other.</summary>
    public class CompositeIconRenderer : IconRenderer
    {
        public CompositeIconRenderer(C1CompositeIcon icon, int deviceDpi) : base(icon, deviceDpi) { }

        public List<IconRenderer> IconRenderers { get; } = new List<IconRenderer>();

        public override void Render(Graphics g, Rectangle r)
        {
            foreach (var ir in IconRenderers)
                ir?.Render(g, r);
        }
    }
}
