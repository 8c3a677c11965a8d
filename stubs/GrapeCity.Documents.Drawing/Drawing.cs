// Stand-in for the maker's drawing library: pens, graphics, glyph drawing and transparency names the
// document engine calls, done with System.Drawing (GDI+).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Drawing
{
    public enum PenLineCap { Flat, Round, Square }

    public enum PenLineJoin { Miter, Bevel, Round }

    public enum DashStyle { Solid, Dash, Dot, DashDot, DashDotDot, None }

    public enum BlendMode { Normal, Multiply, Screen, Overlay, Darken, Lighten }

    public enum TransparencyMaskType { Alpha, Luminosity }

    [Flags]
    public enum GcGraphicsFeatures { None = 0, TransparencyGroups = 1, BlendModes = 2 }

    /// <summary>A pen: colour, width, caps, joins and dashes.</summary>
    public partial class Pen
    {
        public Pen(Color color, float width = 1f)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; set; }
        public float Width { get; set; }
        public PenLineCap LineCap { get; set; }
        public PenLineJoin LineJoin { get; set; }
        public DashStyle DashStyle { get; set; }
        public float DashOffset { get; set; }
        public float[] DashPattern { get; set; }
        public float MiterLimit { get; set; } = 10f;
    }

    /// <summary>An image with its size in pixels and its resolution.</summary>
    public interface IImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
        float HorizontalResolution { get; }
        float VerticalResolution { get; }
    }

    /// <summary>A layer that transparency groups draw into.</summary>
    public interface IGcTransparencyGroup : IDisposable
    {
    }

    /// <summary>A graphics surface: here a System.Drawing.Graphics.</summary>
    public partial class GcGraphics
    {
        public GcGraphics(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }
    }

    /// <summary>A cache of glyph outlines shared by one graphics.</summary>
    public interface IGlyphPathCache : IDisposable
    {
    }

    /// <summary>Keeps the font of each family and size used to draw glyphs.</summary>
    public class GlyphPathCache : IGlyphPathCache
    {
        private readonly Dictionary<string, System.Drawing.Font> _fonts = new Dictionary<string, System.Drawing.Font>();

        internal System.Drawing.Font GetFont(string familyName, float size)
        {
            string key = familyName + "|" + size.ToString(System.Globalization.CultureInfo.InvariantCulture);
            System.Drawing.Font font;
            if (!_fonts.TryGetValue(key, out font))
            {
                font = new System.Drawing.Font(familyName, size, GraphicsUnit.Pixel);
                _fonts.Add(key, font);
            }
            return font;
        }

        public void Dispose()
        {
            foreach (var font in _fonts.Values)
                font.Dispose();
            _fonts.Clear();
        }
    }

    /// <summary>
    /// Draws runs of glyphs. GDI+ cannot draw glyph indices, so each glyph is drawn from its UTF-16 text
    /// at its advance, in the font's family, one em tall in the space of the matrix.
    /// </summary>
    public static class GlyphsRenderer
    {
        public static void DrawGlyphs(GcGraphics graphics, Text.Font font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            Draw(graphics, font.FamilyName, glyphAdvances, null, null, glyphUtf16, length, color, matrix);
        }

        public static void DrawGlyphs(GcGraphics graphics, Text.CffTable font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            Draw(graphics, font.FamilyName, glyphAdvances, null, null, glyphUtf16, length, color, matrix);
        }

        public static void DrawVertGlyphs(GcGraphics graphics, Text.Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            Draw(graphics, font.FamilyName, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
        }

        public static void DrawVertGlyphs(GcGraphics graphics, Text.CffTable font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            Draw(graphics, font.FamilyName, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
        }

        private static void Draw(GcGraphics graphics, string familyName, float[] advances, float[] vx, float[] vy, string[] utf16, int length, Color color, Matrix3x2 matrix)
        {
            if (graphics == null || graphics.Graphics == null || utf16 == null)
                return;
            var g = graphics.Graphics;
            var saved = g.Transform;
            try
            {
                using (var m = new System.Drawing.Drawing2D.Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32))
                {
                    g.MultiplyTransform(m);
                }
                using (var font = new System.Drawing.Font(familyName ?? FontFamily.GenericSansSerif.Name, 1f, GraphicsUnit.Pixel))
                using (var brush = new System.Drawing.SolidBrush(color))
                using (var format = (StringFormat)StringFormat.GenericTypographic.Clone())
                {
                    format.LineAlignment = StringAlignment.Far;
                    float x = 0, y = 0;
                    for (int i = 0; i < length && i < utf16.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(utf16[i]))
                            g.DrawString(utf16[i], font, brush, x + (vx != null ? vx[i] : 0), y + (vy != null ? vy[i] : 0), format);
                        if (vy != null)
                            y += advances[i];
                        else
                            x += advances[i];
                    }
                }
            }
            finally
            {
                g.Transform = saved;
            }
        }
    }
}

namespace GrapeCity.Documents.Text
{
    /// <summary>A font, known here by its family name.</summary>
    public partial class Font
    {
        public Font(string familyName)
        {
            FamilyName = familyName;
        }

        public string FamilyName { get; }
    }

    /// <summary>A CFF font table, known here by the family name of its font.</summary>
    public partial class CffTable
    {
        public CffTable(string familyName)
        {
            FamilyName = familyName;
        }

        public string FamilyName { get; }
    }
}

namespace GrapeCity.Documents.Common
{
    /// <summary>Four corner points, A to D clockwise from the top left.</summary>
    public struct Quadrilateral
    {
        public Quadrilateral(PointF a, PointF b, PointF c, PointF d)
        {
            A = a; B = b; C = c; D = d;
        }

        public PointF A;
        public PointF B;
        public PointF C;
        public PointF D;
    }
}
