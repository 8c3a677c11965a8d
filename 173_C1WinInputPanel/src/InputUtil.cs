/*
 * Static helpers for the input panel that scale sizes and images to the screen DPI, shape popup
 * windows from a corner mask, draw images stretched with fixed borders, handle '&' mnemonics and
 * accelerator keys, load embedded resources, and build argument exceptions. The static constructor
 * measures the display DPI once and builds four corner regions from an embedded mask strip; every
 * Scale overload and CreatePopupRegion then reads that shared state. The accelerator helpers all
 * read text the same way: '&' marks the following character and '&&' stands for a literal
 * ampersand. GetFormAccelerators walks the control tree to fill an AcceleratorTable, which
 * AddAccelerator then checks to pick a free key. Resource lookups find the manifest namespace
 * prefix on the first successful call and reuse it afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.InputPanel.Localization;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing.Drawing2D;
using C1.Framework;

namespace C1.Win.InputPanel
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class InputUtil
    {
        /// <summary>
        /// Ratio of the display DPI to 96, averaged over the X and Y axes. It is set once in the
        /// static constructor and used by every Scale call that takes no factor.
        /// </summary>
        private static float _dpiK;
        internal static object InputLock = new object();
        /// <summary>
        /// Size with both dimensions at -1, kept apart from any real size.
        /// </summary>
        internal static Size NotSetSize = new Size(-1, -1);
        /// <summary>
        /// One shared ElementList built with a null argument.
        /// </summary>
        internal static ElementList EmptyElementList = new ElementList(null);

        private static Version _version;
        /// <summary>
        /// Color converter, cached so FormatColor and ParseColor do not look it up on each call.
        /// </summary>
        private static TypeConverter _tc;
        /// <summary>
        /// Font converter, cached for FormatFont and ParseFont.
        /// </summary>
        private static TypeConverter _tf;

        static InputUtil()
        {
            // An information context on the display is enough to query device caps. It is deleted
            // right after the two reads.
            IntPtr dc = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            int dpiX = Win32.GetDeviceCaps(dc, Win32.LOGPIXELSX);
            int dpiY = Win32.GetDeviceCaps(dc, Win32.LOGPIXELSY);
            Win32.DeleteDC(dc);
            // Example: 120 DPI on both axes gives (120 + 120) / 192 = 1.25. 96 DPI on both gives
            // 1.0.
            _dpiK = (float)(dpiX + dpiY) / (float)(96 + 96);
            _version = Assembly.GetExecutingAssembly().GetName().Version;
            _tc = TypeDescriptor.GetConverter(typeof(Color));
            _tf = TypeDescriptor.GetConverter(typeof(Font));

            // The mask image holds four equal cells side by side: top-left, top-right, bottom-left
            // and bottom-right corners in that order. Each cell is cut out, turned into a region
            // and disposed. The regions are kept for CreatePopupRegion.
            Image popup = GetImageFromResource("PopupCornerMask.png");
            Bitmap bitmap = (Bitmap)InputUtil.ExtractImageH(popup, 0, 4);
            _rgPopupTopLeft = CreateRegionFromMask(bitmap);
            bitmap.Dispose();
            bitmap = (Bitmap)InputUtil.ExtractImageH(popup, 1, 4);
            _rgPopupTopRight = CreateRegionFromMask(bitmap);
            bitmap.Dispose();
            bitmap = (Bitmap)InputUtil.ExtractImageH(popup, 2, 4);
            _rgPopupBottomLeft = CreateRegionFromMask(bitmap);
            bitmap.Dispose();
            bitmap = (Bitmap)InputUtil.ExtractImageH(popup, 3, 4);
            _rgPopupBottomRight = CreateRegionFromMask(bitmap);
            bitmap.Dispose();
            popup.Dispose();
        }


        /// <summary>
        /// Builds a region from the pixels whose 32-bit ARGB value is exactly zero. Each horizontal
        /// run of such pixels becomes a one-pixel-high rectangle, and the rectangles are joined by
        /// union. All other pixels stay outside the region.
        /// </summary>
        private static Region CreateRegionFromMask(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            Rectangle r = new Rectangle(0, 0, width, height);
            const PixelFormat pf = PixelFormat.Format32bppArgb;
            const ImageLockMode lm = ImageLockMode.ReadOnly;
            BitmapData bd = bitmap.LockBits(r, lm, pf);
            IntPtr b = bd.Scan0;
            // Stride is in bytes, so shifting right by 2 turns it into a count of 32-bit pixels
            // per row. The row offset advances by this amount.
            int sl = bd.Stride >> 2;
            int l = width * height;
            int[] pixels = new int[l];
            // Copies width*height ints from the locked bits. The bits are unlocked before
            // scanning, so the loop reads only the managed copy.
            Marshal.Copy(b, pixels, 0, l);
            bitmap.UnlockBits(bd);
            Region region = new Region();
            region.MakeEmpty();
            int off = 0;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (pixels[off + x] == 0)
                    {
                        int start = x;
                        // Extends the run until a non-zero pixel or the row end. The outer for
                        // loop then resumes just past the run.
                        do
                        {
                            x++;
                        }
                        while (x < width && (pixels[off + x] == 0));
                        region.Union(new Rectangle(start, y, x - start, 1));
                    }
                }
                off += sl;
            }
            return region;
        }

        private static readonly Region _rgPopupTopLeft;
        private static readonly Region _rgPopupTopRight;
        private static readonly Region _rgPopupBottomLeft;
        private static readonly Region _rgPopupBottomRight;
        private const int _popupMaskWidth  = 2;
        private const int _popupMaskHeight = 2;

        /// <summary>
        /// Starts from a full width-by-height rectangle and removes the four corner masks, each
        /// moved to its corner. The corner regions are shared statics, so each one is moved,
        /// excluded, and moved back by the same amount. This leaves them at the origin for the next
        /// call.
        /// </summary>
        internal static Region CreatePopupRegion(int width, int height)
        {
            Region region = new Region(new Rectangle(0, 0, width, height));
            region.Exclude(_rgPopupTopLeft);

            // Offsets the right and bottom masks by the size minus 2. Example: for a 100x50 popup,
            // the top-right mask moves to x = 98 and the bottom-right mask to (98, 48).
            int w = width  - _popupMaskWidth;
            int h = height - _popupMaskHeight;
            _rgPopupTopRight.Translate(w, 0);
            region.Exclude(_rgPopupTopRight);
            _rgPopupTopRight.Translate(-w, 0);

            _rgPopupBottomLeft.Translate(0, h);
            region.Exclude(_rgPopupBottomLeft);
            _rgPopupBottomLeft.Translate(0, -h);

            _rgPopupBottomRight.Translate(w, h);
            region.Exclude(_rgPopupBottomRight);
            _rgPopupBottomRight.Translate(-w, -h);

            return region;
        }

        internal static bool IsWinXPOrBetter
        {
            get
            {
                Version ver = System.Environment.OSVersion.Version;
                // True for any major version above 5. For major version 5, the minor version must
                // be at least 1 and MajorRevision (the upper 16 bits of Revision) at least 1.
                return (ver.Major > 5 || (ver.Major == 5 && ver.Minor >= 1 && ver.MajorRevision >= 1));
            }
        }

        internal static bool IsVistaOrBetter
        {
            get
            {
                return (System.Environment.OSVersion.Version.Major >= 6);
            }
        }

        internal static float DpiK
        {
            get
            {
                return _dpiK;
            }
        }

        /// <summary>
        /// Multiplies by DpiK and rounds away from zero by adding or subtracting 0.4995 before the
        /// cast truncates. Example at 1.25: 3 gives 3.75 + 0.4995, which truncates to 4. Exact
        /// halves round toward zero: 10 gives 12.5 + 0.4995, which truncates to 12. Zero stays 0.
        /// </summary>
        internal static int Scale(int n)
        {
            return (int)(_dpiK * n + (n > 0 ? 0.4995f : -0.4995f));
        }

        internal static Size Scale(int width, int height)
        {
            return new Size(Scale(width), Scale(height));
        }

        internal static Size ScaleSize(Size size)
        {
            return new Size(Scale(size.Width), Scale(size.Height));
        }

        /// <summary>
        /// Scales each of the four sides on its own with the same rounding.
        /// </summary>
        internal static Thickness ScaleThick(Thickness thickness)
        {
            return new Thickness(Scale(thickness.Left), Scale(thickness.Top),
                Scale(thickness.Right), Scale(thickness.Bottom));
        }

        /// <summary>
        /// Returns true only if three checks all pass. The calling assembly's version must equal
        /// this assembly's version. Among its custom attributes it must carry one whose type name
        /// matches the literal below. Its full public key must be byte-for-byte equal to the stored
        /// key. A version mismatch returns false before any attribute is read.
        /// </summary>
        internal static bool CheckKnownSignatures(Assembly callingAsm)
        {
            // check version match
            AssemblyName asmName = callingAsm.GetName(false);
            if (!asmName.Version.Equals(InputUtil._version))
            {
                return false;
            }

            // find and check product info attribute
            bool hasInfo = false;
            // Compares by type name only, so any attribute type with that simple name counts,
            // whatever its namespace.
            foreach (object attr in callingAsm.GetCustomAttributes(true))
            {
                if (attr.GetType().Name == "C1ProductInfoAttribute")
                {
                    hasInfo = true;
                    break;
                }
            }

            // check signature
            if (hasInfo && CheckSignature(asmName.GetPublicKey(),
                InputUtil._c1DocumentSignature))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reference public key bytes that CheckKnownSignatures compares against the caller's full
        /// public key.
        /// </summary>
        private static readonly byte[] _c1DocumentSignature = Convert.FromBase64String(
            "ACQAAASAAACUAAAABgIAAAAkAABSU0ExAAQAAAEAAQAZBAEO4X2DkDa7N1a8" +
            "ea4AT/hms5J2zMwJq73NOOMuG6F34SZRt907w69oV/wp334dNEJFb0mH+2+3" +
            "FmQYJgBA94MbwWLcu0zu5UI24Dka1+UQFJ5an3R1QJjKL9uKKL3wvsO2MUcN" +
            "Mx3h2gWvilXBZVc0F270qVHVKK6ZnRa/nA==");

        /// <summary>
        /// Returns false on a length mismatch. Otherwise it compares eight bytes per step and
        /// returns false at the first differing byte.
        /// </summary>
        private static bool CheckSignature(byte[] arr, byte[] src)
        {
            if (arr.Length != src.Length)
            {
                return false;
            }
            for (int i = 0; i < arr.Length; i += 8)
            {
                if (arr[i + 0] != src[i + 0] || arr[i + 1] != src[i + 1] ||
                    arr[i + 2] != src[i + 2] || arr[i + 3] != src[i + 3] ||
                    arr[i + 4] != src[i + 4] || arr[i + 5] != src[i + 5] ||
                    arr[i + 6] != src[i + 6] || arr[i + 7] != src[i + 7])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Current local time of day placed on 1 January of year 1, with milliseconds dropped. Only
        /// the hour, minute and second carry information.
        /// </summary>
        internal static DateTime TimeAsDateTime
        {
            get
            {
                TimeSpan ts = DateTime.Now.TimeOfDay;
                return new DateTime(1, 1, 1, ts.Hours, ts.Minutes, ts.Seconds, 0);
            }
        }

        /// <summary>
        /// Uses the invariant culture so the text can be read back by ParseColor whatever the
        /// current culture is.
        /// </summary>
        internal static string FormatColor(Color color)
        {
            return _tc.ConvertToString(null, CultureInfo.InvariantCulture, color);
        }

        internal static Color ParseColor(string s)
        {
            return (Color)_tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }

        /// <summary>
        /// Keeps the RGB channels and forces alpha to 255. A color that is already opaque is
        /// returned unchanged.
        /// </summary>
        internal static Color MakeOpaque(Color color)
        {
            if (color.A < 255)
            {
                color = Color.FromArgb(255, color);
            }
            return color;
        }

        /// <summary>
        /// Uses the invariant culture so the text can be read back by ParseFont.
        /// </summary>
        internal static string FormatFont(Font font)
        {
            return _tf.ConvertToString(null, CultureInfo.InvariantCulture, font);
        }

        internal static Font ParseFont(string s)
        {
            return (Font)_tf.ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }

        /// <summary>
        /// True if at least one property has a value worth serializing and its serialization
        /// visibility is not Hidden. An object with no such property returns false.
        /// </summary>
        internal static bool ShouldSerializeObject(object obj)
        {
            System.ComponentModel.PropertyDescriptorCollection pds =
                System.ComponentModel.TypeDescriptor.GetProperties(obj);
            foreach (System.ComponentModel.PropertyDescriptor pd in pds)
            {
                if (pd.SerializationVisibility !=
                    System.ComponentModel.DesignerSerializationVisibility.Hidden &&
                    pd.ShouldSerializeValue(obj))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The element is hot only in these conditions: its host is an XView that is not disposed,
        /// the element is visible and enabled, and the host's form is missing or visible. The
        /// cursor must also lie inside the element's bounds after shrinking them by the element's
        /// margins. Any other host control type gives false.
        /// </summary>
        internal static bool IsElementHot(Element e)
        {
            bool hot = false;
            if (e.HostControl is XView)
            {
                XView hc = (XView)e.HostControl;
                if (!hc.IsDisposed && e.IsVisible && e.IsEnabled)
                {
                    Form form = hc.FindForm();
                    if (form == null || form.Visible)
                    {
                        Point pt = System.Windows.Forms.Cursor.Position;
                        pt = hc.PointToClient(pt);
                        // The host's bounds for the element are in client coordinates, which is
                        // why the cursor position was converted with PointToClient first.
                        Rectangle r = hc.GetBounds(e);
                        r = e.RenderStyle.Margins.Deflate(r);
                        hot = r.Contains(pt);
                    }
                }
            }
            return hot;
        }

        /// <summary>
        /// Marks the element, every descendant and the drop-down pane of an XInputDropDown as
        /// dirty. It also marks ancestors upward, stopping at the first ancestor that is already
        /// dirty.
        /// </summary>
        internal static void SetElementDirty(Element element)
        {
            Element parent = element.Parent;
            while (parent != null && !parent.IsDirty)
            {
                parent.SetFlags(Element.ElementFlags.Dirty, true);
                parent = parent.Parent;
            }
            element.SetFlags(Element.ElementFlags.Dirty, true);
            // Recursion sets the Dirty flag on every descendant, skipping null entries in the
            // child list.
            if (element.HasChildren)
            {
                foreach (Element child in (ArrayList)element.Children)
                {
                    if (child != null)
                    {
                        SetElementDirty(child);
                    }
                }
            }
            // The drop-down pane is handled separately from Children, so it is dirtied through
            // this extra recursive call.
            if (element is XInputDropDown)
            {
                SetElementDirty(((XInputDropDown)element).DropDownPane);
            }
        }

        /// <summary>
        /// Same rounding as Scale(int) but with a caller-supplied factor instead of DpiK. Example:
        /// n = 7, k = 1.5 gives 10.5 + 0.4995, which truncates to 10.
        /// </summary>
        internal static int Scale(int n, float k)
        {
            return (int)(k * n + (n > 0 ? 0.4995f : -0.4995f));
        }

        /// <summary>
        /// Clickable only when all of these hold: the component's element is enabled and visible,
        /// it has a host control, the component has an InputPanel, and the host control itself is
        /// enabled and visible.
        /// </summary>
        internal static bool CanClick(InputComponent ic)
        {
            bool clickable = false;
            XInputElement xie = ic.XInputElement;
            if (xie.IsEnabled && xie.IsVisible)
            {
                Control ctl = xie.HostControl;
                if (ctl != null && ic.InputPanel != null)
                {
                    clickable = true;
                    if (!ctl.Enabled || !ctl.Visible)
                    {
                        clickable = false;
                    }
                }
            }
            return clickable;
        }

        /// <summary>
        /// Returns a new 16x16 bitmap when the image has any other size. A null image, or one that
        /// is already 16x16, is returned as the same instance, so the caller cannot assume it owns
        /// the result.
        /// </summary>
        internal static Image ScaleImageToSmall(Image image)
        {
            int sz2 = 16;
            if (image != null)
            {
                if (image.Width != sz2 || image.Height != sz2)
                {
                    image = new Bitmap(image, new Size(sz2, sz2));
                }
            }
            return image;
        }


        /// <summary>
        /// Replaces the bitmap through the ref parameter with a copy whose size is multiplied by
        /// scaleFactor, keeping the pixel format, and disposes the original. Example: a 32x32
        /// bitmap at 1.5 becomes 48x48. A null bitmap is left as is.
        /// </summary>
        internal static void ScaleBitmapLogicalToDevice(ref Bitmap logicalBitmap, float scaleFactor)
        {
            if (logicalBitmap == null)
                return;

            Size sourceSize = new SizeF(logicalBitmap.Width * scaleFactor, logicalBitmap.Height * scaleFactor).ToSize();

            Bitmap deviceBitmap = new Bitmap(sourceSize.Width, sourceSize.Height, logicalBitmap.PixelFormat);

            using (Graphics g = Graphics.FromImage(deviceBitmap))
            {
                InterpolationMode mode = InterpolationMode.Invalid;

                // The factor as a whole percentage decides the filter. 1.0 or 2.0 (100, 200) uses
                // nearest neighbor, which keeps pixels crisp at whole multiples. 0.75 (75) uses
                // high-quality bilinear. 1.5 (150) uses high-quality bicubic.
                int roundedScaleFactor = (int)Math.Round(scaleFactor * 100);

                //100; 200; 300; ...
                if (roundedScaleFactor % 100 == 0)
                {
                    mode = InterpolationMode.NearestNeighbor;
                }
                else if (roundedScaleFactor < 100)
                {
                    mode = InterpolationMode.HighQualityBilinear;
                }
                else
                {
                    mode = InterpolationMode.HighQualityBicubic;
                }

                g.InterpolationMode = mode;

                RectangleF sourceRect = new RectangleF(0, 0, logicalBitmap.Size.Width, logicalBitmap.Size.Height);
                RectangleF destRect = new RectangleF(0, 0, sourceSize.Width, sourceSize.Height);
                // Moving the source rectangle by half a pixel lines up source and destination
                // pixel centers. Without it, the interpolated copy is offset and its edges blur.
                sourceRect.Offset(-0.5f, -0.5f);

                g.DrawImage(logicalBitmap, destRect, sourceRect, GraphicsUnit.Pixel);
            }
            if (deviceBitmap != null)
            {
                logicalBitmap.Dispose();
                logicalBitmap = deviceBitmap;
            }
        }


        /// <summary>
        /// Returns a new bitmap that the caller owns. It starts as a copy of the image, and the
        /// disabled rendering of the image is then painted over it.
        /// </summary>
        internal static Image GetDisabledImage(Image image)
        {
            Bitmap disabled = new Bitmap(image);
            using (Graphics g = Graphics.FromImage(disabled))
            {
                System.Windows.Forms.ControlPaint.DrawImageDisabled(g,
                    image, 0, 0, Color.Transparent);
            }
            return disabled;
        }

        /// <summary>
        /// Draws the image stretched horizontally while keeping its left and right caps at native
        /// width. The cap width dx is a third of the smaller of the image width and the target
        /// width. Example: a 30-wide image into a 100-wide area gives dx = 10. Source columns 10 to
        /// 19 stretch across 80 pixels, and each 10-pixel cap is copied at its edge.
        /// </summary>
        internal static void TileStretchImageH(Graphics g, Image image,
            int left, int top, int width, int height)
        {
            int imgWidth = image.Width;
            int imgHeight = image.Height;
            Rectangle rc;
            // With a narrow target the caps shrink. Example: a 12-wide target with a 30-wide image
            // gives dx = 4, so only 4 source columns form each cap.
            int dx = Math.Min(imgWidth / 3, width / 3);
            rc = new Rectangle(left + dx, top, width - dx - dx, height);
            g.DrawImage(image, rc, dx, 0,
                imgWidth - dx - dx, imgHeight, GraphicsUnit.Pixel);
            // When dx is 0, the center draw above already covered the whole area from the whole
            // image, so there are no caps to draw.
            if (dx > 0)
            {
                rc.X = left;
                rc.Width = dx;
                g.DrawImage(image, rc, 0, 0, dx, imgHeight, GraphicsUnit.Pixel);
                rc.X = left + width - dx;
                g.DrawImage(image, rc, imgWidth - dx, 0, dx, imgHeight,
                    GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Vertical counterpart of TileStretchImageH. Top and bottom caps of height dy keep their
        /// size, and the middle band stretches to fill the rest.
        /// </summary>
        internal static void TileStretchImageV(Graphics g, Image image,
            int left, int top, int width, int height)
        {
            int imgWidth = image.Width;
            int imgHeight = image.Height;
            Rectangle rc;
            int dy = Math.Min(imgHeight / 3, height / 3);
            rc = new Rectangle(left, top + dy, width, height - dy - dy);
            g.DrawImage(image, rc, 0, dy,
                imgWidth, imgHeight - dy - dy, GraphicsUnit.Pixel);
            if (dy > 0)
            {
                rc.Y = top;
                rc.Height = dy;
                g.DrawImage(image, rc, 0, 0, imgWidth, dy, GraphicsUnit.Pixel);
                rc.Y = top + height - dy;
                g.DrawImage(image, rc, 0, imgHeight - dy, imgWidth, dy,
                    GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Chooses the cheapest drawing for the target size. With equal sizes the image is drawn as
        /// is. If only the width differs, it stretches horizontally; if only the height differs,
        /// vertically. If both differ, it uses a nine-part layout: corners keep their size, edges
        /// stretch along one axis, and the center stretches along both.
        /// </summary>
        internal static void TileStretchImage(Graphics g, Image image,
            int left, int top, int width, int height)
        {
            int imgWidth = image.Width;
            int imgHeight = image.Height;
            if (imgHeight == height)
            {
                if (imgWidth != width)
                {
                    TileStretchImageH(g, image, left, top, width, height);
                }
                else
                {
                    g.DrawImage(image, left, top);
                }
            }
            else
            {
                if (imgWidth == width)
                {
                    TileStretchImageV(g, image, left, top, width, height);
                }
                else
                {
                    Rectangle rc;
                    // Caps and corners are sized as in the one-axis versions. Example: a 30x30
                    // image into 90x60 gives dx = dy = 10, so the center is 70x40.
                    int dx = Math.Min(imgWidth / 3, width / 3);
                    int dy = Math.Min(imgHeight / 3, height / 3);
                    int dx2 = dx + dx;
                    int dy2 = dy + dy;
                    rc = new Rectangle(left + dx, top + dy, width - dx2, height - dy2);
                    g.DrawImage(image, rc, dx, dy,
                        imgWidth - dx2, imgHeight - dy2, GraphicsUnit.Pixel);
                    // With both margins present, the image is drawn as eight border pieces around
                    // the center: left and right edges, top and bottom edges, and four corners. If
                    // only one margin is non-zero, just that axis's caps are drawn at full image
                    // height or width.
                    if (dx > 0 && dy > 0)
                    {
                        rc.X = left;
                        rc.Width = dx;
                        g.DrawImage(image, rc, 0, dy, dx, imgHeight - dy2,
                            GraphicsUnit.Pixel);
                        rc.X = left + width - dx;
                        g.DrawImage(image, rc, imgWidth - dx, dy, dx, imgHeight - dy2,
                            GraphicsUnit.Pixel);
                        rc.X = left + dx;
                        rc.Width = width - dx2;
                        rc.Y = top;
                        rc.Height = dy;
                        g.DrawImage(image, rc, dx, 0, imgWidth - dx2, dy,
                            GraphicsUnit.Pixel);
                        rc.Y = top + height - dy;
                        g.DrawImage(image, rc, dx, imgHeight - dy, imgWidth - dx2, dy,
                            GraphicsUnit.Pixel);
                        rc.X = left;
                        rc.Width = dx;
                        g.DrawImage(image, rc, 0, imgHeight - dy, dx, dy,
                            GraphicsUnit.Pixel);
                        rc.X = left + width - dx;
                        g.DrawImage(image, rc, imgWidth - dx, imgHeight - dy, dx, dy,
                            GraphicsUnit.Pixel);
                        rc.Y = top;
                        g.DrawImage(image, rc, imgWidth - dx, 0, dx, dy,
                            GraphicsUnit.Pixel);
                        rc.X = left;
                        g.DrawImage(image, rc, 0, 0, dx, dy, GraphicsUnit.Pixel);
                    }
                    else if (dx > 0)
                    {
                        rc.X = left;
                        rc.Width = dx;
                        g.DrawImage(image, rc, 0, 0, dx, imgHeight,
                            GraphicsUnit.Pixel);
                        rc.X = left + width - dx;
                        g.DrawImage(image, rc, imgWidth - dx, 0, dx, imgHeight,
                            GraphicsUnit.Pixel);
                    }
                    else if (dy > 0)
                    {
                        rc.Y = top;
                        rc.Height = dy;
                        g.DrawImage(image, rc, 0, 0, imgWidth, dy, GraphicsUnit.Pixel);
                        rc.Y = top + height - dy;
                        g.DrawImage(image, rc, 0, imgHeight - dy, imgWidth, dy,
                            GraphicsUnit.Pixel);
                    }
                }
            }
        }

        /// <summary>
        /// Removes each '&amp;' and underlines the character that followed the last single '&amp;'
        /// using &lt;u&gt; tags. A doubled '&amp;&amp;' leaves one literal '&amp;'. Example:
        /// "&amp;File" becomes "&lt;u&gt;F&lt;/u&gt;ile", and "A&amp;&amp;B" becomes "A&amp;B".
        /// </summary>
        internal static string StringToToolTip(string s)
        {
            int mnemonic = -1;
            for (int i = -1; ; )
            {
                i = s.IndexOf('&', i + 1);
                if (i < 0) break;
                // After removal, s[i] is the character that followed the '&'. The next search
                // starts at i + 1, so the second '&' of a pair is kept as text.
                s = s.Remove(i, 1);
                // A trailing '&' has nothing after it, so it is dropped without marking a
                // mnemonic.
                if (i == s.Length) break;
                if (s[i] != '&') mnemonic = i;
            }
            if (mnemonic >= 0)
            {
                s = s.Substring(0, mnemonic) + "<u>" +
                    s.Substring(mnemonic, 1) + "</u>" +
                    s.Substring(mnemonic + 1);
            }
            return s;
        }

        /// <summary>
        /// Builds an identifier from the proposed name and adds a number until it does not clash
        /// with any component site name in the container. Returns null for null or empty input, or
        /// when no valid leading character survives.
        /// </summary>
        internal static string CreateUniqueName(IContainer container,
            string proposedName)
        {
            if (string.IsNullOrEmpty(proposedName))
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(proposedName.Length);
            // Skips whitespace. The first kept character must be a letter or '_', and later ones
            // letters, digits or '_'. The first other character ends the scan. Example: "My Button
            // 1!" gives "MyButton1", and "1abc" gives null.
            foreach (char c in proposedName)
            {
                if (sb.Length > 0)
                {
                    if (char.IsLetterOrDigit(c) || c == '_') sb.Append(c);
                    else if (char.IsWhiteSpace(c)) continue;
                    else break;
                }
                else
                {
                    if (char.IsLetter(c) || c == '_') sb.Append(c);
                    else if (char.IsWhiteSpace(c)) continue;
                    else break;
                }
            }
            if (sb.Length == 0)
            {
                return null;
            }
            proposedName = sb.ToString();
            string name = proposedName;
            int index = 0;
            // Each clash bumps the suffix and restarts the scan over all components, comparing
            // case-insensitively. Example: with "label" and "Label1" taken, the result is
            // "label2".
            do
            {
                bool found = false;
                foreach (object obj in container.Components)
                {
                    if (string.Compare(((IComponent)obj).Site.Name, name,
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ++index;
                        name = proposedName + index;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    break;
                }
            }
            while (true);

            return name;
        }

        /// <summary>
        /// True only when the left button alone is down and the cursor lies within the visible
        /// control. Client coordinates from 0 through Width and Height inclusive count as inside.
        /// </summary>
        internal static bool IsMouseDownInControl(Control control)
        {
            bool click = false;
            if (Control.MouseButtons == MouseButtons.Left && control.Visible)
            {
                Point pt = control.PointToClient(Control.MousePosition);
                if (pt.X >= 0 && pt.Y >= 0 &&
                    pt.X <= control.Width && pt.Y <= control.Height)
                {
                    click = true;
                }
            }
            return click;
        }

        /// <summary>
        /// Returns the index of the character after the first single '&amp;', skipping '&amp;&amp;'
        /// pairs, or -1 when none exists. Example: "Save &amp;&amp; &amp;Exit" skips the pair at 5
        /// and returns 9, the index of 'E'. A trailing '&amp;' gives -1.
        /// </summary>
        internal static int GetAcceleratorIndex(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return -1;
            }
            int index = -1;
            while (true)
            {
                index = text.IndexOf('&', index + 1);
                if (index < 0 || index >= text.Length - 1)
                {
                    return -1;
                }
                if (text[index + 1] != '&')
                {
                    break;
                }
                index++;
            }
            return index + 1;
        }

        /// <summary>
        /// Returns the mnemonic character in upper case, or '\0' when the text has none. The keys
        /// of an AcceleratorTable are therefore upper case.
        /// </summary>
        internal static char GetAccelerator(string text)
        {
            int index = InputUtil.GetAcceleratorIndex(text);
            if (index <= -1)
            {
                return '\0';
            }
            return char.ToUpper(text[index]);
        }

        /// <summary>
        /// Removes only the '&amp;' just before the mnemonic character. Any '&amp;&amp;' pairs
        /// remain unchanged.
        /// </summary>
        internal static string RemoveAccelerator(string text)
        {
            int index = InputUtil.GetAcceleratorIndex(text);
            if (index > -1)
            {
                text = text.Substring(0, index - 1) + text.Substring(index);
            }
            return text;
        }

        /// <summary>
        /// Maps an upper-case accelerator character to the component, control or tool strip item
        /// that uses it. Adding an entry for an existing key replaces the earlier owner.
        /// </summary>
        internal class AcceleratorTable : Dictionary<char, Component>
        {
            public AcceleratorTable() : base() { }
        }

        /// <summary>
        /// Inserts '&amp;' before a character whose upper-case form is not yet a key in used, and
        /// returns the new text. It tries four passes in order: the first character, then any
        /// upper-case letter or digit, then the first character of a word, then any letter. It does
        /// not add the chosen key to used. If every candidate is taken, the text comes back
        /// unchanged.
        /// </summary>
        internal static string AddAccelerator(string text, bool html, AcceleratorTable used)
        {
            // if first char is free, use it
            char ch = char.ToUpper(text[0]);
            if (char.IsLetterOrDigit(ch) && !used.ContainsKey(ch))
            {
                return "&" + text;
            }

            // look for upper case char
            for (int i = 0; i < text.Length; i++)
            {
                ch = text[i];
                // In HTML mode the index jumps to the tag's closing '>', and the loop increment
                // then steps past it, so tag names are never chosen. An unclosed tag ends the
                // pass.
                if (html && ch == '<')
                {
                    i = text.IndexOf('>', i);
                    if (i < 0) break;
                }
                else if (char.IsLetterOrDigit(ch) && char.IsUpper(ch) && !used.ContainsKey(ch))
                {
                    // Example: with 'F' already used, "File Open" fails the first pass and then
                    // picks 'O', returning "File &Open".
                    return string.Format("{0}&{1}", text.Substring(0, i), text.Substring(i));
                }
            }

            // look for first char of a word
            for (int i = 0; i < text.Length; i++)
            {
                ch = char.ToUpper(text[i]);
                if (html && ch == '<')
                {
                    i = text.IndexOf('>', i);
                    if (i < 0) break;
                }
                else if (char.IsLetterOrDigit(ch))
                {
                    // A word start is index 0, or a letter or digit whose previous character is
                    // not a letter. A digit right after a letter therefore counts.
                    if ((i == 0 || !char.IsLetter(text[i - 1])) && !used.ContainsKey(ch))
                    {
                        return string.Format("{0}&{1}", text.Substring(0, i), text.Substring(i));
                    }
                }
            }

            // look for any letter
            for (int i = 0; i < text.Length; i++)
            {
                ch = char.ToUpper(text[i]);
                if (html && ch == '<')
                {
                    i = text.IndexOf('>', i);
                    if (i < 0) break;
                }
                else if (char.IsLetter(ch) && !used.ContainsKey(ch))
                {
                    return string.Format("{0}&{1}", text.Substring(0, i), text.Substring(i));
                }
            }

            // unable to generate an accelerator
            return text;
        }

        /// <summary>
        /// Recursively collects accelerators from ctl and its children into the table. The own text
        /// of text boxes and list boxes is ignored. For a GaldaZoPanel, its items that implement
        /// ISupportAccelerator are added, and for tool strips their items are added. Later finds
        /// replace earlier ones with the same key.
        /// </summary>
        internal static void GetAccelerators(Control ctl, Control exclude, bool inheritMode, AcceleratorTable accelerators)
        {
            if (ctl == null || ctl == exclude)
            {
                // The excluded control's subtree is skipped. In inherit mode, an excluded
                // GaldaZoPanel still adds its accelerator items that have no Site.
                if (ctl == exclude && inheritMode && ctl is GaldaZoPanel)
                {
                    foreach (InputComponent ic in ((GaldaZoPanel)ctl).Items)
                    {
                        if (ic is ISupportAccelerator && ic.Site == null)
                        {
                            char key = GetAccelerator(ic.Text);
                            if (key != 0)
                            {
                                accelerators[key] = ic;
                            }
                        }
                    }
                }
                return;
            }

            if (!(ctl is TextBoxBase || ctl is ListBox))
            {
                char key = GetAccelerator(ctl.Text);
                if (key != 0)
                {
                    accelerators[key] = ctl;
                }
            }

            if (ctl is GaldaZoPanel)
            {
                foreach (InputComponent ic in ((GaldaZoPanel)ctl).Items)
                {
                    if (ic is ISupportAccelerator)
                    {
                        char key = GetAccelerator(ic.Text);
                        if (key != 0)
                        {
                            accelerators[key] = ic;
                        }
                    }
                }
            }
            if (ctl is ToolStrip)
            {
                foreach (ToolStripItem item in ((ToolStrip)ctl).Items)
                {
                    char key = GetAccelerator(item.Text);
                    if (key != 0)
                    {
                        accelerators[key] = item;
                    }
                }
            }
            // A MenuStrip is also a ToolStrip, so its items pass through both blocks. The second
            // pass stores the same item under the same key again.
            if (ctl is MenuStrip)
            {
                foreach (ToolStripItem item in ((MenuStrip)ctl).Items)
                {
                    char key = GetAccelerator(item.Text);
                    if (key != 0)
                    {
                        accelerators[key] = item;
                    }
                }
            }

            foreach (Control child in ctl.Controls)
            {
                GetAccelerators(child, exclude, inheritMode, accelerators);
            }
        }

        /// <summary>
        /// Climbs to the topmost parent of ctl, which may not be a Form. It then gathers every
        /// accelerator in that tree except those in ctl's own subtree.
        /// </summary>
        internal static AcceleratorTable GetFormAccelerators(Control ctl, bool inheritMode)
        {
            Control form = ctl;
            for (; form != null && form.Parent != null; form = form.Parent) ;
            AcceleratorTable accelerators = new AcceleratorTable();
            GetAccelerators(form, ctl, inheritMode, accelerators);
            return accelerators;
        }

        /// <summary>
        /// Finds the first manifest resource whose name ends with "." plus resourceName, ignoring
        /// case, and caches everything before the name as the prefix. Example: "A.B.Res.X.png"
        /// matched with ".X.png" gives the prefix "A.B.Res.", keeping the dot. If nothing matches
        /// it returns null and the prefix stays unset.
        /// </summary>
        private static Stream GetStreamFirstTime(Assembly asm, string resourceName)
        {
            resourceName = "." + resourceName;
            string[] manifestResources = asm.GetManifestResourceNames();
            Stream str = null;
            for (int i = 0; i < manifestResources.Length; i++)
            {
                string name = manifestResources[i];
                if (name.EndsWith(resourceName,
                    StringComparison.OrdinalIgnoreCase))
                {
                    _resourcePrefix =
                        name.Substring(0, name.Length - resourceName.Length + 1);
                    str = asm.GetManifestResourceStream(name);
                    break;
                }
            }
            return str;
        }
        private static string _resourcePrefix;

        private static Stream GetStream(string resourceName)
        {
            return GetStream(resourceName, Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Once the prefix is known, later lookups form the full name directly for whatever
        /// assembly is passed, instead of scanning the resource list.
        /// </summary>
        private static Stream GetStream(string resourceName, Assembly asm)
        {
            if (_resourcePrefix == null)
            {
                return GetStreamFirstTime(asm, resourceName);
            }
            else
            {
                return asm.GetManifestResourceStream(
                    _resourcePrefix + resourceName);
            }
        }

        internal static Image GetImageFromResource(string resourceName)
        {
            return Image.FromStream(
                GetStream(resourceName));
        }

        internal static Image GetImageFromResource(string resourceName, Assembly asm)
        {
            return Image.FromStream(
                GetStream(resourceName, asm));
        }

        /// <summary>
        /// Loads the default image once and returns the same shared instance on later calls.
        /// </summary>
        internal static Image GetDefaultImage()
        {
            if (_defaultImage == null)
            {
                _defaultImage = GetImageFromResource("DefaultImage.png");
            }
            return _defaultImage;
        }
        private static Image _defaultImage;

        /// <summary>
        /// Cuts cell index from an image made of count equal cells stacked vertically, into a new
        /// premultiplied ARGB bitmap the caller owns. Example: a 16x64 strip with count 4 gives
        /// 16x16 cells, with cell 2 starting at y = 32. A null strip or an index of count or more
        /// gives null.
        /// </summary>
        internal static Image ExtractImageV(Image batchImage, int index, int count)
        {
            Bitmap image = null;
            if (batchImage != null && index < count)
            {
                int height = batchImage.Height / count;
                int width = batchImage.Width;
                image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(image);
                g.DrawImage(batchImage, new Rectangle(0, 0, width, height),
                    0, index * height, width, height, GraphicsUnit.Pixel);
                g.Dispose();
            }
            return image;
        }

        /// <summary>
        /// Like ExtractImageV, but draws the cell into a bitmap scaled by DpiK. Example: a 16x16
        /// cell at 1.25 becomes 20x20.
        /// </summary>
        internal static Image ExtractAndZoomImageV(Image batchImage, int index, int count)
        {
            Bitmap image = null;
            if (batchImage != null && index < count)
            {
                int height = batchImage.Height / count;
                int width = batchImage.Width;
                int heightz = InputUtil.Scale(height);
                int widthz = InputUtil.Scale(width);
                image = new Bitmap(widthz, heightz, PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(image);
                g.DrawImage(batchImage, new Rectangle(0, 0, widthz, heightz),
                    0, index * height, width, height, GraphicsUnit.Pixel);
                g.Dispose();
            }
            return image;
        }

        /// <summary>
        /// Horizontal counterpart of ExtractImageV. Cells sit side by side, and cell index starts
        /// at x = index * (width / count). Any leftover columns from the integer division are never
        /// used.
        /// </summary>
        internal static Image ExtractImageH(Image batchImage, int index, int count)
        {
            Bitmap image = null;
            if (batchImage != null && index < count)
            {
                int height = batchImage.Height;
                int width = batchImage.Width / count;
                image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(image);
                g.DrawImage(batchImage, new Rectangle(0, 0, width, height),
                    index * width, 0, width, height, GraphicsUnit.Pixel);
                g.Dispose();
            }
            return image;
        }

        /// <summary>
        /// Like ExtractImageH, but the cell is drawn into a bitmap scaled by DpiK with the same
        /// rounding as Scale.
        /// </summary>
        internal static Image ExtractAndZoomImageH(Image batchImage, int index, int count)
        {
            Bitmap image = null;
            if (batchImage != null && index < count)
            {

                int height = batchImage.Height;
                int width = batchImage.Width / count;
                int heightz = InputUtil.Scale(height);
                int widthz = InputUtil.Scale(width);
                image = new Bitmap(widthz, heightz, PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(image);
                g.DrawImage(batchImage, new Rectangle(0, 0, widthz, heightz),
                    index * width, 0, width, height, GraphicsUnit.Pixel);
                g.Dispose();
            }
            return image;
        }

        /// <summary>
        /// Compares nothing and always throws. The message is built from
        /// Strings.MustBeGreaterOrEqual with the value, property name and minimum as arguments 0, 1
        /// and 2, and the property name becomes the exception's ParamName.
        /// </summary>
        internal static void ConstraintGE(int value, int minValue, string propertyName)
        {
            throw new ArgumentException(
                string.Format(Strings.MustBeGreaterOrEqual,
                    value, propertyName, minValue), propertyName);
        }

        internal static void ConstraintGE(decimal value, decimal minValue, string propertyName)
        {
            throw new ArgumentException(
                string.Format(Strings.MustBeGreaterOrEqual,
                    value, propertyName, minValue), propertyName);
        }

        /// <summary>
        /// Always throws, formatting Strings.MustBeLessOrEqual with the value, property name and
        /// maximum in that order.
        /// </summary>
        internal static void ConstraintLE(int value, int maxValue, string propertyName)
        {
            throw new ArgumentException(
                string.Format(Strings.MustBeLessOrEqual,
                    value, propertyName, maxValue), propertyName);
        }

        internal static void ConstraintLE(decimal value, decimal maxValue, string propertyName)
        {
            throw new ArgumentException(
                string.Format(Strings.MustBeLessOrEqual,
                    value, propertyName, maxValue), propertyName);
        }

        /// <summary>
        /// Always throws, with Strings.MustBePositive formatted with the property name alone.
        /// </summary>
        internal static void ConstraintPositive(string propertyName)
        {
            throw new ArgumentException(
                string.Format(Strings.MustBePositive,
                    propertyName), propertyName);
        }
    }
}
