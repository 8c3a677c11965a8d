using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>An image drawn at a given size and colored by the element's fore color.</summary>
    public abstract partial class C1Icon
    {
        public Size Size { get; set; }

        /// <summary>Draws the icon into r with the given fore color.</summary>
        public abstract void Render(Graphics g, Rectangle r, Color color);
    }

    /// <summary>An icon from a bitmap, optionally taken from an image list.</summary>
    public partial class C1BitmapIcon : C1Icon
    {
        public Image Source { get; set; }
        /// <summary>The image list the icon is taken from, or the name of a preset list (part 120's preset images).</summary>
        public object ImageList { get; set; }
        public int ImageIndex { get; set; } = -1;
        public string ImageKey { get; set; }
        public ShowAsMonochrome ShowAsMonochrome { get; set; }
        public Stretch Stretch { get; set; }

        public C1BitmapIcon()
        {
        }

        /// <summary>An icon of the given size from an image list, by key or else by index.</summary>
        public C1BitmapIcon(string imageKey, Size size, Color transparentColor, ImageList imageList, int imageIndex)
        {
            ImageKey = imageKey;
            Size = size;
            TransparentColor = transparentColor;
            ImageList = imageList;
            ImageIndex = imageIndex;
        }

        /// <summary>A color drawn transparent (none when transparent or empty).</summary>
        public Color TransparentColor { get; set; }

        private Image Image => Source ?? (!(ImageList is System.Windows.Forms.ImageList list) ? null
            : !string.IsNullOrEmpty(ImageKey) && list.Images.ContainsKey(ImageKey) ? list.Images[ImageKey]
            : ImageIndex >= 0 && ImageIndex < list.Images.Count ? list.Images[ImageIndex] : null);

        public override void Render(Graphics g, Rectangle r, Color color)
        {
            var img = Image;
            if (img == null)
                return;
            r = Padding.Deflate(r);
            if (!Color.IsEmpty)
                color = Color;
            if (ShowAsMonochrome != ShowAsMonochrome.Always)
            {
                if (TransparentColor.A == 0)
                    g.DrawImage(img, r);
                else
                    using (var key = new ImageAttributes())
                    {
                        key.SetColorKey(TransparentColor, TransparentColor);
                        g.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, key);
                    }
                return;
            }
            // Monochrome: every pixel takes the fore color and keeps its alpha.
            var m = new ColorMatrix(new[]
            {
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, color.A / 255f, 0 },
                new float[] { color.R / 255f, color.G / 255f, color.B / 255f, 0, 1 },
            });
            using (var ia = new ImageAttributes())
            {
                ia.SetColorMatrix(m);
                g.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
            }
        }
    }

    /// <summary>
    /// A vector icon from path data in the SVG path syntax (M, L, H, V, C, Q, Z and their relative
    /// forms), filled with the fore color; ViewBox maps path coordinates to the icon size.
    /// </summary>
    public partial class C1PathIcon : C1Icon
    {
        public string Data { get; set; }
        public bool AllowSmoothing { get; set; } = true;
        public Rectangle ViewBox { get; set; }
        /// <summary>Space left free around the path inside the icon bounds.</summary>
        public Thickness Padding { get; set; }

        public override void Render(Graphics g, Rectangle r, Color color)
        {
            if (string.IsNullOrEmpty(Data))
                return;
            r = Padding.Deflate(r);
            if (r.Width <= 0 || r.Height <= 0)
                return;
            using (var path = ParsePath(Data))
            {
                Rectangle vb = ViewBox.IsEmpty ? new Rectangle(Point.Empty, Size.IsEmpty ? r.Size : Size) : ViewBox;
                var state = g.Save();
                g.SmoothingMode = AllowSmoothing ? SmoothingMode.AntiAlias : SmoothingMode.None;
                g.TranslateTransform(r.X, r.Y);
                g.ScaleTransform((float)r.Width / Math.Max(1, vb.Width), (float)r.Height / Math.Max(1, vb.Height));
                g.TranslateTransform(-vb.X, -vb.Y);
                using (var b = new SolidBrush(color))
                    g.FillPath(b, path);
                g.Restore(state);
            }
        }

        internal static GraphicsPath ParsePath(string data)
        {
            var path = new GraphicsPath(FillMode.Winding);
            var tokens = new List<string>();
            int i = 0;
            while (i < data.Length)
            {
                char c = data[i];
                if (char.IsLetter(c) && c != 'e' && c != 'E') { tokens.Add(c.ToString()); i++; }
                else if (char.IsDigit(c) || c == '-' || c == '.' || c == '+')
                {
                    int start = i++;
                    bool dot = c == '.';
                    while (i < data.Length && (char.IsDigit(data[i]) || (data[i] == '.' && !dot) || data[i] == 'e' || data[i] == 'E'
                        || ((data[i] == '-' || data[i] == '+') && (data[i - 1] == 'e' || data[i - 1] == 'E'))))
                    {
                        dot |= data[i] == '.';
                        i++;
                    }
                    tokens.Add(data.Substring(start, i - start));
                }
                else i++;
            }
            PointF cur = PointF.Empty, start0 = PointF.Empty;
            char cmd = 'M';
            int k = 0;
            float num() => float.Parse(tokens[k++], CultureInfo.InvariantCulture);
            while (k < tokens.Count)
            {
                if (char.IsLetter(tokens[k][0])) cmd = tokens[k++][0];
                bool rel = char.IsLower(cmd);
                PointF pt(float x, float y) => rel ? new PointF(cur.X + x, cur.Y + y) : new PointF(x, y);
                switch (char.ToUpperInvariant(cmd))
                {
                    case 'M':
                        path.StartFigure();
                        cur = start0 = pt(num(), num());
                        cmd = rel ? 'l' : 'L';
                        break;
                    case 'L': { var p = pt(num(), num()); path.AddLine(cur, p); cur = p; break; }
                    case 'H': { float x = num(); var p = new PointF(rel ? cur.X + x : x, cur.Y); path.AddLine(cur, p); cur = p; break; }
                    case 'V': { float y = num(); var p = new PointF(cur.X, rel ? cur.Y + y : y); path.AddLine(cur, p); cur = p; break; }
                    case 'C':
                        {
                            var p1 = pt(num(), num()); var p2 = pt(num(), num()); var p3 = pt(num(), num());
                            path.AddBezier(cur, p1, p2, p3); cur = p3; break;
                        }
                    case 'Q':
                        {
                            var q = pt(num(), num()); var p3 = pt(num(), num());
                            path.AddBezier(cur, new PointF(cur.X + 2f / 3 * (q.X - cur.X), cur.Y + 2f / 3 * (q.Y - cur.Y)),
                                new PointF(p3.X + 2f / 3 * (q.X - p3.X), p3.Y + 2f / 3 * (q.Y - p3.Y)), p3);
                            cur = p3; break;
                        }
                    case 'Z':
                        path.CloseFigure();
                        cur = start0;
                        if (k < tokens.Count && !char.IsLetter(tokens[k][0])) cmd = rel ? 'l' : 'L';
                        break;
                    default:
                        k++;
                        break;
                }
            }
            return path;
        }
    }

    /// <summary>Path data of the built-in glyphs, in a 16 by 16 box.</summary>
    public partial class C1IconTemplate
    {
        public const string ArrowLeft = "M10 3 L10 13 L4 8 Z";
        public const string ArrowRight = "M6 3 L6 13 L12 8 Z";
        public const string ArrowUp2 = "M3 10 L8 5 L13 10 L11.5 11.5 L8 8 L4.5 11.5 Z";
        public const string ArrowDown2 = "M3 6 L4.5 4.5 L8 8 L11.5 4.5 L13 6 L8 11 Z";
        public const string ColumnPickerClearIcon = "M4 3 L8 7 L12 3 L13 4 L9 8 L13 12 L12 13 L8 9 L4 13 L3 12 L7 8 L3 4 Z";
    }

    /// <summary>Draws a C1Icon in its content area, placed by the style's image alignment.</summary>
    public partial class IconElement : Element
    {
        public C1Icon Icon { get; set; }

        public static IconElement CreateElement(C1Icon icon)
        {
            if (icon == null)
                return null;
            // A composite icon gets one child element per layer, drawn over each other, so each
            // layer can take a style of its own (the input editors' check box glyphs).
            if (icon is C1CompositeIcon composite && composite.Icons.Count > 0)
            {
                var e = new IconElement();
                foreach (var layer in composite.Icons)
                    e.Children.Add(new IconElement { Icon = layer });
                return e;
            }
            var element = icon is C1BitmapIcon bitmap ? new BitmapIconElement { Icon = bitmap } : new IconElement { Icon = icon };
            // Before its first layout the element reports the icon's size (its sizing stays automatic),
            // as the rules manager (099) reads it to scale it.
            element.SetWidth(icon.Size.Width);
            element.SetHeight(icon.Size.Height);
            return element;
        }

        public static IconElement CreateElement(C1Icon icon, Style style)
        {
            var e = CreateElement(icon);
            if (e != null)
                e.Style = style;
            return e;
        }

        protected override Size MeasureContent(Graphics g) => Icon == null ? Size.Empty : ScaleToDeviceDPI(Icon.Size);

        public override void RenderContent(Graphics g, Rectangle r)
        {
            if (Icon == null || r.Width <= 0 || r.Height <= 0)
                return;
            Size sz = Icon.Size.IsEmpty ? r.Size : ScaleToDeviceDPI(Icon.Size);
            ImageAlignment align = Style == null ? ImageAlignment.MiddleCenter : RenderStyle.ImageAlignment;
            int i = (int)align;
            int x = Align(r.X, r.Width, sz.Width, (Alignment)(i % 3));
            int y = Align(r.Y, r.Height, sz.Height, (Alignment)(i / 3));
            Color color = _color.IsEmpty ? EffectiveForeColor : _color;
            if (!IsEnabled && color.A > 0)
                color = Color.FromArgb(color.A / 2, color);
            if (Style != null && RenderStyle.ImageAllowFlip && RightToLeft)
            {
                // Mirrored about the icon's vertical middle (arrows that point the reading way).
                var state = g.Save();
                g.TranslateTransform(2 * x + sz.Width, 0);
                g.ScaleTransform(-1, 1);
                Icon.Render(g, new Rectangle(x, y, sz.Width, sz.Height), color);
                g.Restore(state);
                return;
            }
            Icon.Render(g, new Rectangle(x, y, sz.Width, sz.Height), color);
        }
    }
}

namespace C1.Framework.Theming
{
    /// <summary>Theme helpers for framework elements.</summary>
    internal static class ThemingNamespace
    {
    }
}
