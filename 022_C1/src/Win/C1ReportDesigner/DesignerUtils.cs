/*
 * Static painting and resource helpers for the report designer. Border drawing treats the border
 * color as a mode switch: Color.Empty gives a system 3D border, Color.Transparent gives no border,
 * and any other color gives a one-pixel line. DrawArea draws that border and then fills the
 * returned inner rectangle with a theme brush or a solid fallback color. GetResourceStream finds
 * an embedded resource by name suffix, and GetImage uses it to load a two-tone bitmap and recolor
 * it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing.Imaging;
using C1.Util.Win;
using C1.Win.C1ReportDesigner;

namespace C1.Win.C1ReportDesigner
{
    internal static class DesignerUtils
    {
        /// <summary>
        /// Disposes the object and nulls the caller's variable through ref, so a second call on the
        /// same variable does nothing.
        /// </summary>
        public static void Dispose<T>(ref T obj) where T : class, System.IDisposable
        {
            if ((object)obj != null)
            {
                obj.Dispose();
                obj = default(T);
            }
        }

        /// <summary>
        /// Returns the area left inside the border without drawing anything. For example, a custom
        /// color on (0,0,100,50) yields (1,1,98,48).
        /// </summary>
        public static Rectangle GetBorder3DInnerRect(Rectangle rc, Border3DStyle borderStyle, Color borderColor)
        {
            if (borderColor == Color.Empty) 
            {
                return Win32.GetBorder3DInnerRect(rc, borderStyle);
            }
            else if (borderColor == Color.Transparent) {
                return rc;
            }
            else 
            {
                return Rectangle.Inflate(rc, -1, -1);
            }
        }

        public static Rectangle DrawBorder(Graphics g, Rectangle rc, Border3DStyle borderStyle, Color borderColor)
        {
            Rectangle inner;
            if (borderColor == Color.Empty)
            {
                Win32.DrawBorder3D(g, rc, borderStyle);
                inner = Win32.GetBorder3DInnerRect(rc, borderStyle);
            }
            else if (borderColor == Color.Transparent)
            {
                inner = rc;
            }
            else
            {
                using (var p = new Pen(borderColor))
                {
                    // Width and height are reduced by one because DrawRectangle covers one pixel
                    // more than the given size on each axis.
                    g.DrawRectangle(p, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
                }
                inner = Rectangle.Inflate(rc, -1, -1);
            }
            return inner;
        }

        public static Rectangle DrawArea(Graphics g, C1.Win.Themes.Shared.ThemeBrushBase brush, Rectangle rc, Border3DStyle borderStyle, Color borderColor, Color fallbackColor)
        {
            var rcInner = DrawBorder(g, rc, borderStyle, borderColor);

            // The theme brush is created for the inner rectangle, so any gradient matches the
            // filled area. This overload owns that brush and disposes it right after filling.
            var br = brush.GetBrush(rcInner);
            if (br != null)
            {
                g.FillRectangle(br, rcInner);
                br.Dispose();
                br = null;
            }
            else
            {
                using (var b = new SolidBrush(fallbackColor))
                {
                    g.FillRectangle(b, rcInner);
                }
            }
            return rcInner;
        }

        public static Rectangle DrawArea(Graphics g, C1.Win.Themes.Shared.ThemeBrushHelper brushHelper, Rectangle rc, Border3DStyle borderStyle, Color borderColor, Color fallbackColors)
        {
            var rcInner = DrawBorder(g, rc, borderStyle, borderColor);

            // Same flow as the other overload, but this method does not dispose the brush the
            // helper returns.
            var br = brushHelper.GetBrush(rcInner);
            if (br != null)
            {
                g.FillRectangle(br, rcInner);
            }
            else
            {
                using (var b = new SolidBrush(fallbackColors))
                {
                    g.FillRectangle(b, rcInner);
                }
            }
            return rcInner;
        }

        /// <summary>
        /// Matches by suffix, so callers can pass a bare file name without the namespace prefix.
        /// The first match in manifest order wins, and null is returned when nothing matches.
        /// </summary>
        public static Stream GetResourceStream(string name)
        {
            Assembly asm = typeof(C1ReportDesigner).Assembly;
            string[] arrRes = asm.GetManifestResourceNames();
            foreach (string s in arrRes)
            {
                if (s.EndsWith(name))
                {
                    return asm.GetManifestResourceStream(s);
                }
            }
            return null;
        }

        public static System.Drawing.Bitmap GetImage(string resourceName, Color blackColor, Color whiteColor)
        {
            var bcImage = (Bitmap)Image.FromStream(GetResourceStream(resourceName));
            for (int y = 0; y < bcImage.Size.Height; y++)
            {
                for (int x = 0; x < bcImage.Size.Width; x++)
                {
                    var p = bcImage.GetPixel(x, y);
                    // The test compares full ARGB values, so only opaque pure black maps to
                    // blackColor. Every other pixel, including transparent ones, becomes
                    // whiteColor.
                    if (p.ToArgb() == Color.Black.ToArgb())
                    {
                        bcImage.SetPixel(x, y, blackColor);
                    }
                    else
                    {
                        bcImage.SetPixel(x, y, whiteColor);
                    }
                }
            }
            return bcImage;
        }
    }
}
