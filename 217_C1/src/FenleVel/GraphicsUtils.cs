/*
 * Static helpers for GDI and GDI+ work shared by the rest of the program. The static constructor
 * caches three pairs of screen DPI values and refreshes them whenever display settings change:
 * logical, physical (pixels over the reported size), and logical rescaled to the desktop
 * resolution. Metafile sizing, font conversion and window capture all read these cached values.
 * Metafiles and images are turned into bytes and back: EMF stays raw, WMF gets a checksummed
 * header, and other images go through an encoder with a PNG fallback. Other helpers wrap a
 * borrowed HDC (GdiDc), scope Graphics clipping (ClipRec), build rounded-rectangle paths and
 * regions, stretch, align and tile images, capture windows via WM_PRINT, convert RDL colour
 * strings, and compare images byte by byte.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Debug;
using C1.FenleVel.Scripting;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using C1.Util.Win;

namespace C1.FenleVel
{
    /// <summary>
    /// The class provides a set of static metods and constants for work with graphic.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static partial class GraphicsUtils
    {
        #region Fields

        /// <summary>
        /// Receives the physical-DPI outputs of GetScreenDpi (screen pixels divided by the reported
        /// size in inches). RealDpiX and RealDpiY therefore report physical density rather than the
        /// logical value kept in _screenDpiX and _screenDpiY.
        /// </summary>
        static private float _realDpiX;
        static private float _realDpiY;
        /// <summary>
        /// Logical DPI as reported by a Graphics created for the whole screen; these back
        /// ScreenDpiX and ScreenDpiY.
        /// </summary>
        static private float _screenDpiX;
        static private float _screenDpiY;
        /// <summary>
        /// Logical DPI multiplied by the ratio of the desktop resolution to the resolution the
        /// screen DC reports, and then rounded. For example, 96 logical DPI with a 2880-pixel
        /// desktop and 1920 reported pixels gives 144.
        /// </summary>
        static private float _realScreenDpiX;
        static private float _realScreenDpiY;

        /// <summary>
        /// Control.GetStyle and SetStyle are not public, so they are looked up once by reflection
        /// here; PrepareControlWmPrint and UnPrepareControlWmPrint invoke them on arbitrary
        /// controls.
        /// </summary>
        static private MethodInfo s_GetStyleMethodInfo;
        static private MethodInfo s_SetStyleMethodInfo;
        /// <summary>
        /// Non-public ImageFormat.FindEncoder. It returns null for a format with no encoder, which
        /// SaveImageToStream uses to pick PNG and FindImageCodecInfo passes on.
        /// </summary>
        static private MethodInfo s_FindEncoderMethodInfo;
        /// <summary>
        /// Private LinearGradientBrush flag read by IsLinearGradientBrushHasInterpolationColors. It
        /// lets RecreateLinearGradientBrush copy InterpolationColors only when the source brush
        /// actually had them set.
        /// </summary>
        static private FieldInfo s_InterpolationColorsWasSetInfo = null;

        /// <summary>
        /// Serializes every ConvertToEmf call across threads, so only one conversion records into a
        /// new metafile at a time.
        /// </summary>
        static private readonly object s_ConvertToEmfLock = new object();
        /// <summary>
        /// Each thread gets its own 1x1 bitmap and Graphics, created on first use by
        /// ToLogFont(Font, LOGFONT). A GDI+ Graphics must not be used by two threads at once, so
        /// one shared instance would not do.
        /// </summary>
        [ThreadStatic]
        static private Bitmap s_ToLogFontBitmap;
        [ThreadStatic]
        static private Graphics s_ToLogFontGraphics;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Runs once before first use of the class. The DPI cache is filled first, then the four
        /// reflection lookups run; each field stays null if its member is not found. Finally the
        /// display-change subscription keeps the DPI values current for the lifetime of the
        /// process.
        /// </summary>
        static GraphicsUtils()
        {
            GetScreenDpi(out _screenDpiX, out _screenDpiY, out _realDpiX, out _realDpiY, out _realScreenDpiX, out _realScreenDpiY);

            s_GetStyleMethodInfo = typeof(Control).GetMethod("GetStyle", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(ControlStyles) }, null);
            s_SetStyleMethodInfo = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(ControlStyles), typeof(bool) }, null);
            s_FindEncoderMethodInfo = typeof(ImageFormat).GetMethod("FindEncoder", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[0], null);
            s_InterpolationColorsWasSetInfo = typeof(LinearGradientBrush).GetField("interpolationColorsWasSet", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            // SystemEvents is static and the handler is a static method, so this subscription ties
            // no instance to the event and is never removed.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }

        static void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Recomputes all six cached DPI values in one call, exactly as RecalcScreenDpi does.
            // Readers simply see the new values on their next property access.
            GetScreenDpi(out _screenDpiX, out _screenDpiY, out _realDpiX, out _realDpiY, out _realScreenDpiX, out _realScreenDpiY);
        }
        #endregion Constructor

        #region Methods

        #region Internal methods

        /// <summary>
        /// Recovers a rotation angle in radians from matrix elements. acos(m22 / sqrt(m21² + m22²))
        /// lies in [0, π], and a negative m12 mirrors it to 2π minus that. For a 90° rotation (m12
        /// = 1, m21 = -1, m22 = 0) the result is π/2; for 270° (m12 = -1, m21 = 1, m22 = 0) it is
        /// 3π/2. If m21 and m22 are both zero the result is NaN.
        /// </summary>
        internal static double GetAngleFromTransformMatrix(double m12, double m21, double m22, double dx, double dy)
        {
            double angle = Math.Acos(m22 / Math.Sqrt(m21 * m21 + m22 * m22));
            if (m12 < 0)
                angle = (Math.PI * 2) - angle;
            return angle;
        }

        /// <summary>
        /// Implementation of ColorTrans method. Does nothing, backward compatibility.
        /// </summary>
        /// <param name="source">Source color</param>
        /// <returns>The same color</returns>
        internal static Color ConvertColor(Color source)
        {
            return source;
        }

        internal static bool IsLinearGradientBrushHasInterpolationColors(LinearGradientBrush brush)
        {
            // Reads the private flag through the FieldInfo cached by the static constructor and
            // unboxes it to bool.
            return (bool)s_InterpolationColorsWasSetInfo.GetValue(brush);
        }

        #endregion Internal methods

        #region Public methods

        /// <summary>
        /// Creates metafile from array of bytes.
        /// </summary>
        /// <param name="imageData">The data.</param>
        /// <returns>Delivered metafile or <b>null</b> if metafile cannot be created from the data or the data is broken .</returns>
        /// <remarks>The method does not output an exception at recovery of metafile from the broken data.</remarks>
        public static Metafile ReadMetafileFromMemory(byte[] imageData)
        {
            // First tries the bytes as raw enhanced-metafile bits, which is the form
            // WriteMetafileToMemory produces for EMF. A non-zero handle is wrapped with deleteEmf
            // set to true, so the returned Metafile owns and later deletes that handle. imageData
            // must not be null, since its Length is read here.
            IntPtr hemf = Win32.SetEnhMetaFileBits((uint)imageData.Length, imageData);
            if (hemf != IntPtr.Zero)
            {
                return new Metafile(hemf, true);
            }
            // Bytes that are not raw EMF bits go to GDI+ through a stream, which may recognize
            // other metafile layouts. The stream is not disposed on success, so it stays alive
            // with the returned metafile; any parse failure yields null.
            MemoryStream stream1 = new MemoryStream();
            stream1.Write(imageData, 0, imageData.Length);
            stream1.Seek(0, SeekOrigin.Begin);
            try
            {
                return new Metafile(stream1);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Converts a metafile in byte array. 
        /// </summary>
        /// <param name="metafile"><see cref="Metafile" /> to convert in byte array.</param>
        /// <returns>
        /// Byte array containing converted metafile. <b>Null</b> if it is impossible
        ///  to convert a metafile in a byte array.
        /// </returns>
        public static byte[] WriteMetafileToMemory(Metafile metafile)
        {
            // GetHenhmetafile leaves the Metafile it is called on unusable, so the work is done on
            // a clone. The caller's metafile stays valid, and the clone is disposed when the block
            // ends.
            using (Metafile metafile1 = (Metafile)metafile.Clone())
            {
                MetafileHeader header1 = metafile1.GetMetafileHeader();
                // WMF path. The output is a small custom header followed by the bits from
                // GetMetaFileBitsEx. Width, height and vertical resolution are read before
                // GetHenhmetafile, because the clone cannot be queried afterwards.
                if (header1.IsWmf())
                {
                    // stock Metafile.GetMetafileHeader() method doesn't return valid Width&Height data,
                    // so we'll save this info separately
                    int width = metafile1.Width;
                    int height = metafile1.Height;
                    float dpi = metafile1.VerticalResolution;
                    IntPtr hemf = metafile1.GetHenhmetafile();
                    // Calling with a zero size and no buffer only asks for the required byte
                    // count. A result of zero means nothing can be extracted, and the method
                    // returns null.
                    uint size = Win32.GetMetaFileBitsEx(hemf, 0, IntPtr.Zero);
                    if (size > 0)
                    {
                        // MSDN: If an enhanced-format metafile is played back by calling the DrawImage method, 
                        // the upper/left corner of the image is specified by the (x, y) coordinate and the 
                        // width and height come from the metafile itself.
                        Win32.WMF_SPECIAL_HEADER wmfHeader = new Win32.WMF_SPECIAL_HEADER();
                        // Key, then bounds in metafile pixels from (0,0) to (width, height), then
                        // the vertical resolution truncated to ushort (96.0 becomes 96). Right and
                        // Bottom are cast to short, so sizes above 32767 wrap.
                        wmfHeader.Key = 0x9AC6CDD7;
                        wmfHeader.Handle = 0;
                        wmfHeader.Left = 0;
                        wmfHeader.Top = 0;
                        wmfHeader.Right = (short)width;
                        wmfHeader.Bottom = (short)height;
                        wmfHeader.Inch = (ushort)dpi;
                        wmfHeader.Reserved = 0;
                        // set checksum to zero to calculate it from header itself
                        wmfHeader.Checksum = 0;
                        wmfHeader.Checksum ^= (ushort)(wmfHeader.Key & 0xFFFF);
                        wmfHeader.Checksum ^= (ushort)((wmfHeader.Key & 0xFFFF0000) >> 16);
                        wmfHeader.Checksum ^= wmfHeader.Handle;
                        wmfHeader.Checksum ^= (ushort)wmfHeader.Left;
                        wmfHeader.Checksum ^= (ushort)wmfHeader.Top;
                        wmfHeader.Checksum ^= (ushort)wmfHeader.Right;
                        wmfHeader.Checksum ^= (ushort)wmfHeader.Bottom;
                        wmfHeader.Checksum ^= wmfHeader.Inch;
                        wmfHeader.Checksum ^= (ushort)(wmfHeader.Reserved & 0xFFFF);
                        wmfHeader.Checksum ^= (ushort)((wmfHeader.Reserved & 0xFFFF0000) >> 16);

                        // The second call fills a buffer of the size reported by the first. The
                        // handle obtained from GetHenhmetafile belongs to this method, so it is
                        // deleted once its bits are copied.
                        byte[] b = new byte[size];
                        Win32.GetMetaFileBitsEx(hemf, size, b);
                        Win32.DeleteMetaFile(hemf);

                        using (MemoryStream stream = new MemoryStream())
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            // Fields are written in this fixed order, each at its own declared
                            // width and little-endian as BinaryWriter writes them, and the
                            // metafile bits follow directly. Any reader of this format must use
                            // the same order.
                            writer.Write(wmfHeader.Key);
                            writer.Write(wmfHeader.Handle);
                            writer.Write(wmfHeader.Left);
                            writer.Write(wmfHeader.Top);
                            writer.Write(wmfHeader.Right);
                            writer.Write(wmfHeader.Bottom);
                            writer.Write(wmfHeader.Inch);
                            writer.Write(wmfHeader.Reserved);
                            writer.Write(wmfHeader.Checksum);
                            writer.Write(b, 0, b.Length);
                            return stream.ToArray();
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else if (header1.IsEmfOrEmfPlus())
                {
                    // EMF and EMF+ are returned as the raw GetEnhMetaFileBits bytes with no extra
                    // header. ReadMetafileFromMemory can turn these straight back into a metafile
                    // through SetEnhMetaFileBits.
                    IntPtr hemf = metafile1.GetHenhmetafile();

                    uint size = Win32.GetEnhMetaFileBits(hemf, 0, IntPtr.Zero);
                    if (size > 0)
                    {
                        byte[] b = new byte[size];
                        Win32.GetEnhMetaFileBits(hemf, size, b);
                        Win32.DeleteEnhMetaFile(hemf);
                        return b;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // Metafiles that are neither WMF nor EMF produce no bytes, which callers such
                    // as WriteMetafileToStream treat as failure.
                    return null;
                }
            }
        }

        /// <summary>
        /// Writes metafile to stream. Metafile type is retained on write.
        /// </summary>
        /// <param name="metafile">The metafile.</param>
        /// <param name="stream">Stream</param>
        /// <returns><b>True</b> if metafile has been successfully written to the stream, otherwise <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="metafile"/> is equals to <b>null</b>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="stream"/> is equals to <b>null</b>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified <paramref name="metafile"/> type does not supported (not EMF or WMF).
        /// </exception>
        /// <exception cref="Win32Exception">On Win32 error during enhanced metafile creation.</exception>
        public static bool WriteMetafileToStream(Metafile metafile, Stream stream)
        {
            // Either all bytes are written or none, because the whole buffer is built before the
            // stream is touched. A false return therefore leaves the stream unchanged, and
            // SaveImageToStream relies on that.
            byte[] data = WriteMetafileToMemory(metafile);
            if (data == null)
            {
                return false;
            }
            stream.Write(data, 0, data.Length);
            return true;
        }

        /// <summary>
        /// Writes metafile to stream. Metafile type is retained on write.
        /// </summary>
        /// <param name="metafile">The metafile.</param>
        /// <param name="fileName">The path to the stream</param>
        /// <returns><b>True</b> if metafile has been successfully written to the stream, otherwise <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="metafile"/> is equals to <b>null</b>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="fileName"/> is equals to <b>null</b>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified <paramref name="metafile"/> type does not supported (not EMF or WMF).
        /// </exception>
        /// <exception cref="Win32Exception">On Win32 error during enhanced metafile creation.</exception>
        public static bool WriteMetafileToFile(Metafile metafile, string fileName)
        {
            // FileMode.Create creates or truncates the file before the metafile is converted. When
            // the conversion yields nothing, an empty file is left behind and false is returned.
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                return WriteMetafileToStream(metafile, stream);
            }
        }

        /// <summary>
        /// Saves image to stream.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="imageFormat">The image format.</param>
        /// <returns>Stream contained data <paramref name="image"/>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="image"/> is equals to <b>null</b>.</exception>
        public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat)
        {
            // Metafiles are kept in their own format by default (keepAsMetafile is true); other
            // images use the given encoder.
            return SaveImageToStream(image, imageFormat, true);
        }

        /// <summary>
        /// Saves image to stream.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="imageFormat">The image format.</param>
        /// <param name="keepAsMetafile">for metafiles only, determines format in which to save(EMF or WMF)</param>
        /// <returns>Stream contained data <paramref name="image"/>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="image"/> is equals to <b>null</b>.</exception>
        public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat, bool keepAsMetafile)
        {
            // Tries, in order: the metafile byte form when allowed, then the requested encoder,
            // then PNG. Any exception that escapes yields null. A non-null result is a
            // MemoryStream with at least one byte, positioned at its end, and the caller owns it.
            MemoryStream stream1 = new MemoryStream();
            try
            {
                // With keepAsMetafile false, a Metafile skips the metafile path and is rasterized
                // through the encoder like any other image. With it true, a failed metafile write
                // falls through to the encoder path with the stream still empty.
                bool flag1 = keepAsMetafile && (image is Metafile);
                if (flag1)
                {
                    flag1 = GraphicsUtils.WriteMetafileToStream((Metafile)image, stream1);
                }
                if (!flag1)
                {
                    // WinSE: MSDN says image.Save will raise exception "A generic error occurred in GDI+", but 
                    // in fact it throws Argument exception "Value does not fall within the expected range" for 
                    // non-supported image types. So we need to additionally catch exceptions at save process.
                    if (s_FindEncoderMethodInfo.Invoke(imageFormat, null) == null)
                    {
                        image.Save(stream1, ImageFormat.Png);
                    }
                    else
                    {
                        try
                        {
                            image.Save(stream1, imageFormat);
                        }
                        catch
                        {
                            // An encoder failure is retried once as PNG, unless PNG was already
                            // the format that failed; then null is returned. Formats are compared
                            // by Guid. This null return does not close the stream.
                            if (imageFormat.Guid != ImageFormat.Png.Guid)
                            {
                                image.Save(stream1, ImageFormat.Png);
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                }
                // An encoder can succeed yet write nothing, so an empty stream is closed and
                // reported as null, the same as a failure.
                if (stream1.Length > 0)
                {
                    return stream1;
                }
                else
                {
                    stream1.Close();
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Saves image to memory stream.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="imageFormat">The image format.</param>
        /// <param name="keepAsMetafile">for metafiles only, determines format in which to save(EMF or WMF)</param>
        /// <returns>Byte array containing data <paramref name="image"/>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="image"/> is equals to <b>null</b>.</exception>
        public static byte[] SaveImageToMemory(Image image, ImageFormat imageFormat, bool keepAsMetafile)
        {
            // Returns the stream's bytes as an array, or null when SaveImageToStream failed. The
            // intermediate stream is disposed in every case.
            MemoryStream stream = null;
            try
            {
                stream = SaveImageToStream(image, imageFormat, keepAsMetafile);
                if (stream == null)
                    return null;
                return stream.ToArray();
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// Loads image from data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Loaded metafile or <b>null</b> if metafile cannot be created from the data.</returns>
        /// <remarks>
        /// The method does not output an exception at recovery of metafile from the broken data.
        /// </remarks>
        /// <exception cref="ArgumentNullException">If <paramref name="data"/> is equals to <b>null</b>.</exception>
        public static Image LoadImageFromMemory(byte[] data)
        {
            // Null or empty data returns null at once, without throwing.
            if ((data == null) || (data.Length == 0))
            {
                return null;
            }
            // The stream is left open on success, because an image read by Image.FromStream needs
            // its source stream for as long as the image lives. It is disposed only when decoding
            // fails.
            MemoryStream stream1 = new MemoryStream();
            stream1.Write(data, 0, data.Length);
            stream1.Seek(0, SeekOrigin.Begin);
            try
            {
                return Image.FromStream(stream1);
            }
            catch
            {
                stream1.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Finds codec info from image format. Uses private method ImageFormat.FindEncoder().
        /// Throws no exceptions (return <b>null</b> instead)
        /// </summary>
        /// <param name="imageFormat">The image format.</param>
        /// <returns>The codec info or <b>null</b> if it is not found.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="imageFormat"/> is equals to <b>null</b>.</exception>
        public static ImageCodecInfo FindImageCodecInfo(ImageFormat imageFormat)
        {
            try
            {
                // Returns null when the reflected method was not found, and also when invoking it
                // throws, for example on a null imageFormat.
                if (s_FindEncoderMethodInfo == null)
                {
                    return null;
                }
                return s_FindEncoderMethodInfo.Invoke(imageFormat, null) as ImageCodecInfo;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the current resolution of main display.
        /// </summary>
        /// <param name="logicalDpiX">Current horizontal resolution of the screen.</param>
        /// <param name="logicalDpiY">Current vertical resolution of the screen.</param>
        /// <param name="physicalDpiX">Physical horizontal resolution of the screen</param>
        /// <param name="physicalDpiY">Physical vertical resolution of the screen.</param>
        /// <param name="realLogicalDpiX">Real horizontal resolution of the screen.</param>
        /// <param name="realLogicalDpiY">Real vertical resolution of the screen.</param>
        /// <remarks>
        /// Physical resolution may be useful for recalculation of sizes of page and margins from page borders
        /// to borders of area of the printer.</remarks>
        public static void GetScreenDpi(out float logicalDpiX, out float logicalDpiY,
            out float physicalDpiX, out float physicalDpiY, out float realLogicalDpiX, out float realLogicalDpiY)
        {
            try
            {
                // A Graphics for window handle zero describes the whole screen. Its DpiX and DpiY
                // are the logical values.
                using (Graphics screenGraphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    logicalDpiX = screenGraphics.DpiX;
                    logicalDpiY = screenGraphics.DpiY;

                    IntPtr screenDC = screenGraphics.GetHdc();
                    // HORZRES and VERTRES are the pixel counts the DC reports. DESKTOPHORZRES and
                    // DESKTOPVERTRES are the desktop's own; the two pairs differ only when the
                    // reported resolution is not the desktop's actual one.
                    int screenHorzRes = Win32.GetDeviceCaps(screenDC, (int)Win32.DeviceCaps.HORZRES);
                    int screenVertRes = Win32.GetDeviceCaps(screenDC, (int)Win32.DeviceCaps.VERTRES);
                    int screenDesktopHorzRes = Win32.GetDeviceCaps(screenDC, (int)Win32.DeviceCaps.DESKTOPHORZRES);
                    int screenDesktopVertRes = Win32.GetDeviceCaps(screenDC, (int)Win32.DeviceCaps.DESKTOPVERTRES);

                    // Pixels divided by the reported size in inches (millimetres / 25.4); for
                    // example, 1920 pixels over 508 mm gives 96. The arithmetic is done in double,
                    // so a reported size of zero gives an infinite value rather than an exception.
                    physicalDpiX = (float)(screenHorzRes * 25.4 / Win32.GetDeviceCaps(screenDC, (int)Win32.DeviceCaps.HORZSIZE));
                    physicalDpiY = (float)(screenVertRes * 25.4 / Win32.GetDeviceCaps(screenDC, (int)Win32.DeviceCaps.VERTSIZE));

                    // Logical DPI scaled by the desktop-to-reported ratio and rounded. 96 × 1920 /
                    // 1920 stays 96, and 96 × 2400 / 1920 becomes 120.
                    realLogicalDpiX = (float)Math.Round(logicalDpiX * screenDesktopHorzRes / screenHorzRes);
                    realLogicalDpiY = (float)Math.Round(logicalDpiY * screenDesktopVertRes / screenVertRes);

                    // The HDC must be released before the Graphics is disposed at the end of the
                    // using block.
                    screenGraphics.ReleaseHdc(screenDC);
                }
            }
            catch
            {
                // On any failure, the default resolution of a fresh bitmap stands in for all six
                // outputs, so every out parameter is still assigned.
                using (Bitmap bitmap1 = new Bitmap(1, 1))
                {
                    logicalDpiX = bitmap1.HorizontalResolution;
                    logicalDpiY = bitmap1.VerticalResolution;
                }
                physicalDpiX = logicalDpiX;
                physicalDpiY = logicalDpiY;
                realLogicalDpiX = logicalDpiX;
                realLogicalDpiY = logicalDpiY;
            }
        }

        /// <summary>
        /// Recalculates the screen DPI.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RecalcScreenDpi()
        {
            // Same computation as the static constructor and the display-change handler, for
            // callers that want a refresh on demand.
            GetScreenDpi(out _screenDpiX, out _screenDpiY, out _realDpiX, out _realDpiY, out _realScreenDpiX, out _realScreenDpiY);
        }

        /// <summary>
        /// Gets the handle of the specified font.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns>Handle of the specified font.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="font"/> is equals to <b>null</b>.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IntPtr CreateFontHandle(Font font)
        {
            // A throwaway 1x1 bitmap supplies a Graphics for the LOGFONT conversion. The returned
            // HFONT is a new GDI object that the caller must free with DeleteObject, as
            // GdiDc.DrawText does with the handles it creates.
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    return CreateFontHandle(font, g);
                }
            }
        }

        /// <summary>
        /// Gets the handle of the specified font.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <param name="graphics">Graphics object.</param>
        /// <returns>Handle of the specified font.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="font"/> is equals to <b>null</b>.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IntPtr CreateFontHandle(Font font, Graphics graphics)
        {
            // The conversion depends on the Graphics passed in, and CreateFontIndirect returns a
            // new handle on every call.
            Win32.LOGFONT logFont = new Win32.LOGFONT();
            font.ToLogFont(logFont, graphics);
            return Win32.CreateFontIndirect(logFont);
        }

        #endregion Public methods

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets real horizontal resolution of the screen.
        /// </summary>
        /// <remarks>
        /// Horizontal resolution by the nature which was earlier than vertical on series of plasma screens for
        /// the laptop became real, i.e. resolution 1600х1200 (4:3) became 1200х675 (16:9, wide screen). However
        /// system reports vertical resolution. It creates display mistakes at report viewing in a full-screen mode
        /// and also at print reports a widescreen printer. In this case it is recommended to use this property
        /// for horizontal resolution of the screen, instead of <see cref="ScreenDpiX"/>.
        /// </remarks>
        public static float RealDpiX
        {
            // Holds the physical DPI computed from HORZRES and HORZSIZE in GetScreenDpi.
            // GetMetafileInfo and IsScreenRealResolution compare metafile resolutions against it.
            get { return _realDpiX; }
        }

        /// <summary>
        /// Gets real vertical resolution of the screen.
        /// </summary>
        /// <remarks>
        /// Horizontal resolution by the nature which was earlier than vertical on series of plasma screens for
        /// the laptop became real, i.e. resolution 1600х1200 (4:3) became 1200х675 (16:9, wide screen). However
        /// system reports vertical resolution. It creates display mistakes at report viewing in a full-screen mode
        /// and also at print reports a widescreen printer. In this case it is recommended to use this property
        /// for vertical resolution of the screen, instead of <see cref="ScreenDpiY"/>.
        /// </remarks>
        public static float RealDpiY
        {
            get { return _realDpiY; }
        }

        /// <summary>
        /// Gets the horizontal resolution of the screen.
        /// </summary>
        public static float ScreenDpiX
        {
            get { return _screenDpiX; }
        }

        /// <summary>
        /// Gets the vertical resolution of the screen.
        /// </summary>
        public static float ScreenDpiY
        {
            get { return _screenDpiY; }
        }

        /// <summary>
        /// Gets the real resolution of the screen. Calls the function that has been introduced in Win 98.
        /// </summary>
        public static float RealScreenDpiX
        {
            // Holds the logical DPI scaled by the desktop-to-reported resolution ratio, rounded,
            // as computed in GetScreenDpi.
            get { return _realScreenDpiX; }
        }

        /// <summary>
        /// Gets the real resolution of the screen. Calls the function that has been introduced in Win 98.
        /// </summary>
        public static float RealScreenDpiY
        {
            get { return _realScreenDpiY; }
        }

        #endregion Properties

        #region Nested Types

        /// <summary>
        /// Result of AlignImage. ImageSize is the size after stretching. OffsetX and OffsetY place
        /// the first copy relative to the target rectangle's left and top. RepeatX and RepeatY
        /// count the copies per axis, and DrawImage puts copy (j, k) at left + OffsetX + j × width,
        /// top + OffsetY + k × height.
        /// </summary>
        internal class ImageAlignInfo
        {
            public SizeF ImageSize;
            public float OffsetX;
            public int RepeatX;
            public float OffsetY;
            public int RepeatY;

            public ImageAlignInfo(SizeF imageSize, float offsetX, int repeatX, float offsetY, int repeatY)
            {
                this.ImageSize = imageSize;
                this.OffsetX = offsetX;
                this.RepeatX = repeatX;
                this.OffsetY = offsetY;
                this.RepeatY = repeatY;
            }
        }

        /// <summary>
        /// Disposable scope for a temporary Graphics clip, meant for a using block. The constructor
        /// saves Graphics.Clip, which is a copy of the region, and intersects the clip with the
        /// path and then the rectangle. Dispose puts the saved region back and disposes it. A
        /// default-constructed ClipRec has _clip false, so its Dispose does nothing.
        /// </summary>
        internal struct ClipRec : IDisposable
        {
            #region Fields

            private Graphics _graphics;
            private Region _oldClipRegion;
            private Rectangle _clipRectangle;
            private GraphicsPath _clipGraphicsPath;
            private bool _clip;

            #endregion Fields

            #region Constructor

            public ClipRec(Graphics graphics, Rectangle clipRectangle, GraphicsPath clipGraphicsPath, bool clip)
            {
                _clip = clip;
                _oldClipRegion = null;
                _graphics = graphics;
                _clipRectangle = clipRectangle;
                _clipGraphicsPath = clipGraphicsPath;

                if (_clip)
                {
                    // Nothing is saved or changed when clipping is off or neither a path nor a
                    // non-empty rectangle is given. Dispose repeats this same test on the
                    // unchanged fields, so it restores only when something was saved here.
                    if ((_clipGraphicsPath != null) || !_clipRectangle.IsEmpty)
                    {
                        _oldClipRegion = _graphics.Clip;
                        if (_clipGraphicsPath != null)
                        {
                            // With both a path and a rectangle, the final clip is the intersection
                            // of the previous clip, the path and the rectangle.
                            _graphics.SetClip(_clipGraphicsPath, CombineMode.Intersect);
                        }
                        if (!_clipRectangle.IsEmpty)
                        {
                            _graphics.SetClip(_clipRectangle, CombineMode.Intersect);
                        }
                    }
                }
            }

            public ClipRec(Graphics graphics, Rectangle clipRectangle, GraphicsPath clipGraphicsPath)
                : this(graphics, clipRectangle, clipGraphicsPath, true)
            {
            }

            public ClipRec(Graphics graphics, Rectangle clipRectangle, bool clip)
                : this(graphics, clipRectangle, null, clip)
            {
            }

            public ClipRec(Graphics graphics, GraphicsPath clipGraphicsPath)
                : this(graphics, Rectangle.Empty, clipGraphicsPath, true)
            {
            }

            public ClipRec(Graphics graphics, Rectangle clipRectangle)
                : this(graphics, clipRectangle, null, true)
            {
            }

            #endregion Constructor

            #region IDisposable Members

            void IDisposable.Dispose()
            {
                if (_clip)
                {
                    // The saved region is assigned back first and disposed after. It can then be
                    // released, because the Clip setter does not keep the caller's Region object.
                    if ((_clipGraphicsPath != null) || !_clipRectangle.IsEmpty)
                    {
                        _graphics.Clip = _oldClipRegion;
                        if (_oldClipRegion != null)
                        {
                            _oldClipRegion.Dispose();
                            _oldClipRegion = null;
                        }
                    }
                }
            }

            #endregion IDisposable Members
        }

        /// <summary>
        /// Wrapper for native GDI functions.
        /// </summary>
        public class GdiDc : IDisposable
        {
            #region Constants and Fields

            /// <summary>
            /// Size of the check mark box that DrawCheck centres in its bounds.
            /// </summary>
            internal const int c_CheckWidth = 7;
            internal const int c_CheckHeight = 7;
            /// <summary>
            /// Bits stored in _flags: one records that a clip region was saved on construction, the
            /// other that Dispose has already run.
            /// </summary>
            internal const int c_flgSaveClipRegion = 0x01;
            internal const int c_flgDisposed = 0x02;

            private Graphics _graphics;
            private int _flags;
            private IntPtr _dc;
            /// <summary>
            /// Clip region captured by GetClipRegion when saving was requested. It is IntPtr.Zero
            /// when the DC had no clip region; Dispose restores it and then deletes it.
            /// </summary>
            private IntPtr _initialClipRegion;
            private float _dpiX;
            private float _dpiY;

            #endregion Constants and Fields

            #region Constructor

            /// <summary>
            /// Wraps a DC the caller already owns. Dispose only restores the saved clip and never
            /// releases this DC. DPI comes from the DC's LOGPIXELSX and LOGPIXELSY.
            /// </summary>
            public GdiDc(IntPtr dc, bool saveClipRegion)
            {
                _graphics = null;
                _dc = dc;
                _dpiX = GraphicsUtils.GetDcDpiX(_dc);
                _dpiY = GraphicsUtils.GetDcDpiY(_dc);
                if (saveClipRegion)
                {
                    _flags |= c_flgSaveClipRegion;
                    _initialClipRegion = GetClipRegion();
                }
            }

            /// <summary>
            /// Takes the HDC from the Graphics, which Dispose later releases. Until then the
            /// Graphics must not be drawn on. DPI is read before GetHdc, while the Graphics is
            /// still usable.
            /// </summary>
            public GdiDc(Graphics graphics, bool saveClipRegion)
            {
                _graphics = graphics;
                _dpiX = graphics.DpiX;
                _dpiY = graphics.DpiY;
                _dc = graphics.GetHdc();
                if (saveClipRegion)
                {
                    _flags |= c_flgSaveClipRegion;
                    _initialClipRegion = GetClipRegion();
                }
            }

            #endregion Constructor

            #region Properties

            internal bool Disposed
            {
                get { return ((_flags & c_flgDisposed) != 0); }
                // The setter only sets the bit, whatever value is assigned. Dispose checks it so
                // that later calls do nothing.
                set { _flags |= c_flgDisposed; }
            }

            internal bool SaveClipRegion
            {
                get { return ((_flags & c_flgSaveClipRegion) != 0); }
            }

            public IntPtr Dc
            {
                get { return _dc; }
            }

            public float DpiX
            {
                get { return _dpiX; }
            }

            public float DpiY
            {
                get { return _dpiY; }
            }

            #endregion Properties

            #region Internal mthods

            /// <summary>
            /// A solid brush fills the ellipse and a one-pixel pen draws its outline. The previous
            /// pen and brush are selected back before the new ones are deleted, because a GDI
            /// object must not be deleted while it is selected into a DC.
            /// </summary>
            internal void Ellipse(Win32.RECT rc, Color borderColor, Color fillColor)
            {
                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(fillColor));
                IntPtr pen = Win32.CreatePen(0, 1, ColorTranslator.ToWin32(borderColor));
                IntPtr oldBrush = Win32.SelectObject(_dc, brush);
                IntPtr oldPen = Win32.SelectObject(_dc, pen);
                Win32.Ellipse(_dc, rc.left, rc.top, rc.right, rc.bottom);
                Win32.SelectObject(_dc, oldPen);
                Win32.SelectObject(_dc, oldBrush);
                Win32.DeleteObject(pen);
                Win32.DeleteObject(brush);
            }

            internal void FrameRect(Win32.RECT rc, Color color)
            {
                // Draws a one-pixel border with a temporary solid brush, deleted right after.
                // FrameRect takes the brush directly, so nothing needs to be selected.
                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(color));
                Win32.FrameRect(_dc, ref rc, brush);
                Win32.DeleteObject(brush);
            }

            internal void Rectangle(Win32.RECT rc, Color borderColor, Color fillColor)
            {
                // Same select, draw, restore, delete sequence as Ellipse, with GDI Rectangle
                // drawing outline and fill in one call.
                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(fillColor));
                IntPtr pen = Win32.CreatePen(0, 1, ColorTranslator.ToWin32(borderColor));
                IntPtr oldBrush = Win32.SelectObject(_dc, brush);
                IntPtr oldPen = Win32.SelectObject(_dc, pen);
                Win32.Rectangle(_dc, rc.left, rc.top, rc.right, rc.bottom);
                Win32.SelectObject(_dc, oldPen);
                Win32.SelectObject(_dc, oldBrush);
                Win32.DeleteObject(pen);
                Win32.DeleteObject(brush);
            }

            internal void FillRect(Win32.RECT rc, IntPtr brush)
            {
                // Uses a brush the caller owns and does not delete it. The Color overloads and the
                // frame helpers create, use and then delete their own brushes.
                Win32.FillRect(_dc, ref rc, brush);
            }

            internal void FillRect(Win32.RECT rc, Color color)
            {
                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(color));
                Win32.FillRect(_dc, ref rc, brush);
                Win32.DeleteObject(brush);
            }

            internal void DrawFrameRectangle(Win32.RECT rc, Color color)
            {
                // Four one-pixel strips drawn inside the rectangle, whose right and bottom edges
                // are exclusive. For (10,10)-(20,15): left strip x = 10, 5 high; top strip y = 10,
                // 10 wide; right strip x = 19; bottom strip y = 14. One brush serves all four
                // strips.
                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(color));
                FillRect(Win32.RECT.FromXYWH(rc.left, rc.top, 1, rc.Height), brush);
                FillRect(Win32.RECT.FromXYWH(rc.left, rc.top, rc.Width, 1), brush);
                FillRect(Win32.RECT.FromXYWH(rc.right - 1, rc.top, 1, rc.Height), brush);
                FillRect(Win32.RECT.FromXYWH(rc.left, rc.bottom - 1, rc.Width, 1), brush);
                Win32.DeleteObject(brush);
            }

            internal void DrawComplexFrame(Win32.RECT rc, Color leftTopColor, Color rightBottomColor)
            {
                // Left and top edges take the first colour, and right and bottom the second, as a
                // bevel. The top-right and bottom-left corner pixels are painted twice, and the
                // later right and bottom strips win there.
                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(leftTopColor));
                FillRect(Win32.RECT.FromXYWH(rc.left, rc.top, 1, rc.Height), brush);
                FillRect(Win32.RECT.FromXYWH(rc.left, rc.top, rc.Width, 1), brush);
                Win32.DeleteObject(brush);

                brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(rightBottomColor));
                FillRect(Win32.RECT.FromXYWH(rc.right - 1, rc.top, 1, rc.Height), brush);
                FillRect(Win32.RECT.FromXYWH(rc.left, rc.bottom - 1, rc.Width, 1), brush);
                Win32.DeleteObject(brush);
            }

            internal static void AdjustTextRect(IntPtr dc, string s, ref Win32.RECT rc, uint formatFlags)
            {
                // Measures the text on a copy, because DT_CALCRECT only measures and changes the
                // rectangle it is given. Vertical placement is then done by hand on the real
                // rectangle.
                Win32.RECT rc1 = rc;
                Win32.DrawText(dc, s, s.Length, ref rc1, formatFlags | (uint)Win32.DrawTextFormat.DT_CALCRECT);
                // DT_BOTTOM is tested before DT_VCENTER, so it wins when both are set. Text as
                // tall as the box or taller keeps the original top. With a 100-high box and
                // 30-high text, VCENTER moves the top down by (100 - 30) / 2 = 35.
                if ((formatFlags & (uint)Win32.DrawTextFormat.DT_BOTTOM) != 0)
                {
                    if (rc1.Height < rc.Height)
                    {
                        rc.top = rc.bottom - rc1.Height;
                    }
                }
                else if ((formatFlags & (uint)Win32.DrawTextFormat.DT_VCENTER) != 0)
                {
                    if (rc1.Height < rc.Height)
                    {
                        rc.top += (rc.Height - rc1.Height) / 2;
                    }
                }
            }

            internal void DrawText(string s, Win32.RECT rc, Font font, Color color, uint formatFlags)
            {
                // Null or empty text draws nothing and creates no GDI objects.
                if (s == null || s.Length <= 0)
                {
                    return;
                }

                Win32.LOGFONT logFont = new Win32.LOGFONT();
                // The LOGFONT comes from the calling thread's cached Graphics, so font height
                // follows that Graphics rather than this DC's DPI.
                GraphicsUtils.ToLogFont(font, logFont);
                IntPtr hFont = Win32.CreateFontIndirect(logFont);
                IntPtr oldFont = Win32.SelectObject(Dc, hFont);
                // A transparent background leaves the pixels behind the glyphs untouched. The old
                // mode and colour are saved so they can be restored after drawing.
                int oldBkMode = Win32.SetBkMode(Dc, (int)Win32.BkMode.TRANSPARENT);
                int oldTextColor = Win32.SetTextColor(Dc, ColorTranslator.ToWin32(color));
                // rc is a copy received by value, so adjusting it for vertical alignment does not
                // affect the caller's rectangle.
                AdjustTextRect(Dc, s, ref rc, formatFlags);
                Win32.DrawText(Dc, s, s.Length, ref rc, formatFlags);
                // Restores state in the reverse order of setting it. The font is deselected before
                // it is deleted, since a selected GDI object must not be deleted.
                Win32.SetTextColor(Dc, oldTextColor);
                Win32.SetBkMode(Dc, oldBkMode);
                Win32.SelectObject(Dc, oldFont);
                Win32.DeleteObject(hFont);
            }

            internal void DrawDisabledText(string s, Win32.RECT rc, Font font, uint formatFlags)
            {
                if ((s == null) || (s.Length <= 0))
                {
                    return;
                }

                Win32.LOGFONT logFont = new Win32.LOGFONT();
                GraphicsUtils.ToLogFont(font, logFont);
                IntPtr hFont = Win32.CreateFontIndirect(logFont);
                IntPtr oldFont = Win32.SelectObject(Dc, hFont);
                int oldBkMode = Win32.SetBkMode(Dc, (int)Win32.BkMode.TRANSPARENT);

                // The alignment is computed once, and both passes below reuse the same rectangle.
                AdjustTextRect(Dc, s, ref rc, formatFlags);

                // The text is drawn twice for an embossed look. First comes the highlight colour
                // shifted one pixel right and down, then the shadow colour at the original place,
                // which lands on top.
                int oldTextColor = Win32.SetTextColor(Dc, ColorTranslator.ToWin32(SystemColors.ButtonHighlight));

                rc.Offset(1, 1);
                Win32.DrawText(Dc, s, s.Length, ref rc, formatFlags);

                Win32.SetTextColor(Dc, ColorTranslator.ToWin32(SystemColors.ButtonShadow));
                rc.Offset(-1, -1);
                Win32.DrawText(Dc, s, s.Length, ref rc, formatFlags);

                Win32.SetTextColor(Dc, oldTextColor);
                Win32.SetBkMode(Dc, oldBkMode);
                Win32.SelectObject(Dc, oldFont);
                Win32.DeleteObject(hFont);
            }

            internal void DrawFocusRect(Win32.RECT rc)
            {
                // DrawFocusRect XORs its pixels, so drawing the same rectangle twice erases it.
                Win32.DrawFocusRect(_dc, ref rc);
            }

            #endregion Internal mthods

            #region Public mthods

            #region IDispose members

            public void Dispose()
            {
                // A second call, or a call from the finalizer after an explicit Dispose, returns
                // here.
                if (Disposed)
                {
                    return;
                }

                if (SaveClipRegion)
                {
                    // Passes the saved handle back to ExtSelectClipRgn and then deletes it; that
                    // handle is IntPtr.Zero when the DC had no clip region. The DC copies the
                    // region when it is selected, so deleting afterwards is fine.
                    SetClipRegion(_initialClipRegion, Win32.RGN_AND | Win32.RGN_COPY);
                    if (_initialClipRegion != IntPtr.Zero)
                    {
                        Win32.DeleteObject(_initialClipRegion);
                        _initialClipRegion = IntPtr.Zero;
                    }
                }

                // Only a wrapper built from a Graphics gives the HDC back. One built from a raw DC
                // leaves that DC to its owner.
                if (_graphics != null)
                {
                    _graphics.ReleaseHdc(_dc);
                    _graphics = null;
                }

                _dc = IntPtr.Zero;
                Disposed = true;

                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The finalizer goes through the same Dispose. An undisposed wrapper created from a
            /// Graphics leaves its HDC to that Graphics, which may already be finalized.
            /// </summary>
            ~GdiDc()
            {
                _graphics = null;
                Dispose();
            }

            #endregion IDisposable members

            /// <summary>
            /// Gets the clipping region for the drawing surface of the System.Drawing.Graphics of this <see cref="GdiDc"/>.
            /// </summary>
            /// <returns>On success it returns AN <see cref="System.IntPtr"/> that contains handle of the clipping rigion;
            /// otherwise, it returns <b>IntPtr.Zero</b>.</returns>
            public IntPtr GetClipRegion()
            {
                // GetClipRgn copies into an existing region, so a 1x1 placeholder is created
                // first. A return of 0 means no clip region is set; the placeholder is then
                // deleted and IntPtr.Zero returned. Any other handle belongs to the caller.
                IntPtr hClip = Win32.CreateRectRgn(0, 0, 1, 1);
                if (Win32.GetClipRgn(_dc, hClip) == 0)
                {
                    Win32.DeleteObject(hClip);
                    return IntPtr.Zero;
                }
                return hClip;
            }

            /// <summary>
            /// Sets the clipping region for the drawing surface of the <see cref="GdiDc"/>.
            /// </summary>
            /// <param name="region">Identifier of the region.</param>
            /// <param name="mode">Clipping mode.</param>
            public void SetClipRegion(IntPtr region, int mode)
            {
                // The region and mode go straight to ExtSelectClipRgn. The region is copied into
                // the DC, and the caller keeps ownership of the handle.
                Win32.ExtSelectClipRgn(_dc, region, mode);
            }

            /// <summary>
            /// Sets the clipping region for the drawing surface of the <see cref="Graphics"/>.
            /// </summary>
            /// <param name="left">X-coordinate of the upper-left corner of the rectangle.</param>
            /// <param name="top">Y-coordinate of the upper-left corner of the rectangle.</param>
            /// <param name="width">The width of the rectangle.</param>
            /// <param name="height">The height of the rectangle.</param>
            public void SetClipRegion(int left, int top, int width, int height)
            {
                SetClipRegion(left, top, width, height, Win32.RGN_AND | Win32.RGN_COPY);
            }

            /// <summary>
            /// Sets the clipping region for the drawing surface of the System.Drawing.Graphics of this <see cref="GdiDc"/>.
            /// </summary>
            /// <param name="left">X-coordinate of the upper-left corner of the rectangle.</param>
            /// <param name="top">Y-coordinate of the upper-left corner of the rectangle.</param>
            /// <param name="width">The width of the rectangle.</param>
            /// <param name="height">The height of the rectangle.</param>
            /// <param name="mode">Clipping mode.</param>
            public void SetClipRegion(int left, int top, int width, int height, int mode)
            {
                // Converts width and height into the exclusive right and bottom edges
                // CreateRectRgn expects. The temporary region is deleted once the DC has copied
                // it.
                IntPtr hClip = Win32.CreateRectRgn(left, top, left + width, top + height);
                SetClipRegion(hClip, mode);
                Win32.DeleteObject(hClip);
            }

            /// <summary>
            /// Sets the clipping region for the drawing surface of the System.Drawing.Graphics of this <see cref="GdiDc"/>.
            /// </summary>
            /// <param name="left">X-coordinate of the upper-left corner of the rectangle.</param>
            /// <param name="top">Y-coordinate of the upper-left corner of the rectangle.</param>
            /// <param name="width">The width of the rectangle.</param>
            /// <param name="height">The height of the rectangle.</param>
            public void SetClipRegion(float left, float top, float width, float height)
            {
                // Each value is rounded on its own, so the right edge is Round(left) +
                // Round(width). That can be one pixel away from Round(left + width).
                SetClipRegion(Utils.Round(left), Utils.Round(top), Utils.Round(width), Utils.Round(height));
            }

            /// <summary>
            /// Sets the clipping region for the drawing surface of the System.Drawing.Graphics of this <see cref="GdiDc"/>.
            /// </summary>
            /// <param name="rect"><see cref="RectangleF"/> structure that specifies the rectangle.</param>
            public void SetClipRegion(RectangleF rect)
            {
                SetClipRegion(rect.Left, rect.Top, rect.Width, rect.Height);
            }

            /// <summary>
            /// Sets the clipping region for the drawing surface of the System.Drawing.Graphics of this <see cref="GdiDc"/>.
            /// </summary>
            /// <param name="rect"><see cref="Rectangle"/> structure that specifies the rectangle.</param>
            public void SetClipRegion(Rectangle rect)
            {
                SetClipRegion(rect.Left, rect.Top, rect.Width, rect.Height);
            }

            /// <summary>
            /// Sets the clipping region for the drawing surface of the System.Drawing.Graphics of this <see cref="GdiDc"/>.
            /// </summary>
            /// <param name="rect"><see cref="Rectangle"/> structure that specifies the rectangle.</param>
            /// <param name="mode">Clipping mode.</param>
            public void SetClipRegion(Rectangle rect, int mode)
            {
                SetClipRegion(rect.Left, rect.Top, rect.Width, rect.Height, mode);
            }

            public void DrawFrameRectangle(Rectangle rect, Color color)
            {
                DrawFrameRectangle(new Win32.RECT(rect), color);
            }

            public void FillRect(Rectangle rect, Color color)
            {
                Win32.RECT rc = new Win32.RECT();
                rc.CopyFrom(rect);
                FillRect(rc, color);
            }

            public void DrawFocusRect(Rectangle rect)
            {
                DrawFocusRect(new Win32.RECT(rect));
            }

            public void DrawText(string s, Rectangle bounds, Font font, Color color, int formatFlags)
            {
                DrawText(s, new Win32.RECT(bounds), font, color, (uint)formatFlags);
            }

            public void DrawDisabledText(string s, Rectangle bounds, Font font, int formatFlags)
            {
                DrawDisabledText(s, new Win32.RECT(bounds), font, (uint)formatFlags);
            }

            /// <summary>
            /// MoveToEx stores the previous current position in a local that is then ignored. GDI
            /// LineTo does not paint the end point, so the line stops one pixel short of (x2, y2).
            /// </summary>
            public void Line(int x1, int y1, int x2, int y2, Color color)
            {
                IntPtr pen = Win32.CreatePen(0, 1, ColorTranslator.ToWin32(color));
                IntPtr oldPen = Win32.SelectObject(Dc, pen);
                Win32.POINT poinrt1 = new Win32.POINT();
                Win32.MoveToEx(Dc, x1, y1, ref poinrt1);
                Win32.LineTo(Dc, x2, y2);
                Win32.SelectObject(Dc, oldPen);
                Win32.DeleteObject(pen);
            }

            public void Rectangle(Rectangle bounds, Color borderColor, Color fillColor)
            {
                Rectangle(new Win32.RECT(bounds), borderColor, fillColor);
            }

            public void FrameRect(Rectangle bounds, Color color)
            {
                FrameRect(new Win32.RECT(bounds), color);
            }

            public void FillRect(int x, int y, int width, int height, IntPtr brush)
            {
                FillRect(Win32.RECT.FromXYWH(x, y, width, height), brush);
            }

            public void DrawCheck(Rectangle bounds, Color color)
            {
                // The 7x7 box is centred in bounds: for bounds (0,0,17,17), _x and _y are both 5.
                // The short arm's three 3-pixel columns start at rows _y+4, _y+3, _y+2 in columns
                // _x+2 down to _x. The long arm's four columns start at rows _y+3 down to _y in
                // columns _x+3 to _x+6, making the tick's low point in the middle.
                const int w = c_CheckWidth, h = c_CheckHeight;

                int _x = bounds.X + (bounds.Width - w) / 2;
                int _y = bounds.Y + (bounds.Height - h) / 2;

                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(color));
                for (int i = 0; i < 3; i++)
                {
                    FillRect(_x + 2 - i, _y + 4 - i, 1, 3, brush);
                }
                for (int i = 0; i < 4; i++)
                {
                    FillRect(_x + 3 + i, _y + 3 - i, 1, 3, brush);
                }
                Win32.DeleteObject(brush);
            }

            public void Ellipse(Rectangle bounds, Color borderColor, Color fillColor)
            {
                Ellipse(new Win32.RECT(bounds), borderColor, fillColor);
            }

            #endregion Public mthods

            public enum TextAlign
            {
                Near,
                Center,
                Far
            }
        }

        #endregion Nested Types

        /// <summary>
        /// Eight points taken clockwise from the left edge: P1 and P8 are the top and bottom ends
        /// of the left edge, P2 and P3 the left and right ends of the top edge, P4 and P5 the top
        /// and bottom ends of the right edge, and P6 and P7 the right and left ends of the bottom
        /// edge. TLE, TRE, BRE and BLE bound the four corner ellipses.
        /// </summary>
        internal struct RoundRectangle
        {
            public Point P1, P2, P3, P4, P5, P6, P7, P8;
            public Rectangle TLE, TRE, BRE, BLE;
        }

        internal static void GetRoundRectanglePoints(Rectangle r, int lbw, int tbw, int rbw, int bbw, int radiusX, int radiusY, bool rtl, bool rtr, bool rbr, bool rbl, out GraphicsUtils.RoundRectangle rr)
        {
            rr = new GraphicsUtils.RoundRectangle();

            rr.P1.X = rr.P8.X = r.Left + lbw / 2;
            rr.P2.Y = rr.P3.Y = r.Top + tbw / 2;
            rr.P4.X = rr.P5.X = r.Right - (rbw / 2 + rbw % 2);
            rr.P6.Y = rr.P7.Y = r.Bottom - (bbw / 2 + bbw % 2);

            // A rounded corner sets its two points the radius away from the outer rectangle. A
            // square corner collapses both points onto the edge intersection, and the callers test
            // that equality to skip the arc. Example with r = (0,0,100,50), borders 2, radius 10:
            // P1 = (1,10), P2 = (10,1), P3 = (90,1), P4 = (99,10).
            if (rtl)
            {
                rr.P1.Y = r.Top + radiusY;
                rr.P2.X = r.Left + radiusX;
            }
            else
            {
                rr.P1.Y = rr.P2.Y;
                rr.P2.X = rr.P1.X;
            }

            if (rtr)
            {
                rr.P3.X = r.Right - radiusX;
                rr.P4.Y = r.Top + radiusY;
            }
            else
            {
                rr.P3.X = rr.P4.X;
                rr.P4.Y = rr.P3.Y;
            }

            if (rbr)
            {
                rr.P5.Y = r.Bottom - radiusY;
                rr.P6.X = r.Right - radiusX;
            }
            else
            {
                rr.P5.Y = rr.P6.Y;
                rr.P6.X = rr.P5.X;
            }

            if (rbl)
            {
                rr.P7.X = r.Left + radiusX;
                rr.P8.Y = r.Bottom - radiusY;
            }
            else
            {
                rr.P7.X = rr.P8.X;
                rr.P8.Y = rr.P7.Y;
            }

            // Each ellipse box is twice the corner's offset, anchored at the edge lines. In the
            // example, TLE = (1, 1, 18, 18). A square corner gives a zero-sized box.
            rr.TLE = new Rectangle(rr.P1.X, rr.P2.Y, (rr.P2.X - rr.P1.X) * 2, (rr.P1.Y - rr.P2.Y) * 2);
            rr.TRE = new Rectangle(rr.P3.X - (rr.P4.X - rr.P3.X), rr.P3.Y, (rr.P4.X - rr.P3.X) * 2, (rr.P4.Y - rr.P3.Y) * 2);
            rr.BRE = new Rectangle(rr.P6.X - (rr.P5.X - rr.P6.X), rr.P5.Y - (rr.P6.Y - rr.P5.Y), (rr.P5.X - rr.P6.X) * 2, (rr.P6.Y - rr.P5.Y) * 2);
            rr.BLE = new Rectangle(rr.P8.X, rr.P8.Y - (rr.P7.Y - rr.P8.Y), (rr.P7.X - rr.P8.X) * 2, (rr.P7.Y - rr.P8.Y) * 2);
        }

        /// <summary>
        /// Builds a closed clockwise GDI+ path: top-left arc (180° sweeping 90°), top edge,
        /// top-right arc from 270°, right edge, bottom-right arc from 0°, bottom edge, bottom-left
        /// arc from 90°, left edge. The caller owns and disposes the returned path.
        /// </summary>
        internal static System.Drawing.Drawing2D.GraphicsPath CreateRoundClipPath(Rectangle r, Size e, int lbw, int tbw, int rbw, int bbw, bool roundTopLeft, bool roundTopRight, bool roundBottomRight, bool roundBottomLeft)
        {
            GraphicsUtils.RoundRectangle rr;

            GetRoundRectanglePoints(r, lbw, tbw, rbw, bbw, e.Width, e.Height, roundTopLeft, roundTopRight, roundBottomRight, roundBottomLeft, out rr);

            GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

            // Arcs are added only for rounded corners. Square corners, where the two points
            // coincide and the ellipse box has zero size, get just the lines.
            if (rr.P1 != rr.P2)
                gp.AddArc(rr.TLE, 180, 90);
            gp.AddLine(rr.P2, rr.P3);

            if (rr.P3 != rr.P4)
                gp.AddArc(rr.TRE, 270, 90);
            gp.AddLine(rr.P4, rr.P5);

            if (rr.P5 != rr.P6)
                gp.AddArc(rr.BRE, 0, 90);
            gp.AddLine(rr.P6, rr.P7);

            if (rr.P7 != rr.P8)
                gp.AddArc(rr.BLE, 90, 90);
            gp.AddLine(rr.P8, rr.P1);

            gp.CloseFigure();

            return gp;
        }

        internal static IntPtr CreateRoundClipRegion(IntPtr dc, Rectangle r, Size e, int lbw, int tbw, int rbw, int bbw, bool roundTopLeft, bool roundTopRight, bool roundBottomRight, bool roundBottomLeft)
        {
            GraphicsUtils.RoundRectangle rr;
            GetRoundRectanglePoints(r, lbw, tbw, rbw, bbw, e.Width, e.Height, roundTopLeft, roundTopRight, roundBottomRight, roundBottomLeft, out rr);

            Win32.POINT pt = new Win32.POINT();
            // Records a GDI path in the DC, starting at P8 and going the opposite way round from
            // CreateRoundClipPath. Each ArcTo takes the same ellipse box as the matching
            // GraphicsPath arc, with the corner's two points as radial start and end.
            Win32.BeginPath(dc);

            Win32.MoveToEx(dc, rr.P8.X, rr.P8.Y, ref pt);
            if (rr.P7 != rr.P8)
            {
                Win32.ArcTo(dc, rr.P8.X, rr.P8.Y - (rr.P7.Y - rr.P8.Y), rr.P7.X + (rr.P7.X - rr.P8.X), rr.P7.Y, rr.P8.X, rr.P8.Y, rr.P7.X, rr.P7.Y);
            }
            Win32.LineTo(dc, rr.P6.X, rr.P6.Y);

            if (rr.P5 != rr.P6)
            {
                Win32.ArcTo(dc, rr.P6.X - (rr.P5.X - rr.P6.X), rr.P5.Y - (rr.P6.Y - rr.P5.Y), rr.P5.X, rr.P6.Y, rr.P6.X, rr.P6.Y, rr.P5.X, rr.P5.Y);
            }
            Win32.LineTo(dc, rr.P4.X, rr.P4.Y);

            if (rr.P3 != rr.P4)
            {
                Win32.ArcTo(dc, rr.P3.X - (rr.P4.X - rr.P3.X), rr.P3.Y, rr.P4.X, rr.P4.Y + (rr.P4.Y - rr.P3.Y), rr.P4.X, rr.P4.Y, rr.P3.X, rr.P3.Y);
            }
            Win32.LineTo(dc, rr.P2.X, rr.P2.Y);

            if (rr.P1 != rr.P2)
            {
                Win32.ArcTo(dc, rr.P1.X, rr.P2.Y, rr.P2.X + (rr.P2.X - rr.P1.X), rr.P1.Y + (rr.P1.Y - rr.P2.Y), rr.P2.X, rr.P2.Y, rr.P1.X, rr.P1.Y);
            }
            Win32.LineTo(dc, rr.P8.X, rr.P8.Y);
            Win32.CloseFigure(dc);

            Win32.EndPath(dc);

            // PathToRegion turns the recorded path into a new region and removes the path from the
            // DC. The caller owns the returned region handle.
            return Win32.PathToRegion(dc);
        }

        internal static void FillRect(Graphics graphics, Style style, IScriptContext context, int propBackColor, int propBrush, float left, float top, float width, float height)
        {
            // The back colour wins when it is not empty. Otherwise the brush property is used,
            // unless it is null or a SolidBrush with an empty colour, in which case nothing is
            // painted.
            Color c = (Color)style.GetPropValue(propBackColor, context);
            if (!Utils.IsColorEmpty(c))
            {
                using (SolidBrush brush = new SolidBrush(c))
                {
                    graphics.FillRectangle(brush, left, top, width, height);
                }
            }
            else
            {
                object value = style.GetPropValue(propBrush, context);
                if (value != null)
                {
                    Brush brush = (Brush)value;
                    SolidBrush solidBrush = brush as SolidBrush;
                    if (solidBrush == null || !Utils.IsColorEmpty(solidBrush.Color))
                    {
                        // A gradient brush carries its own rectangle, so it is rebuilt over the
                        // target rectangle with the same angle and colours, and the rebuilt copy
                        // is disposed after the fill. Other brushes are used as stored.
                        LinearGradientBrush linearGradientBrush = brush as LinearGradientBrush;
                        if (linearGradientBrush != null)
                        {
                            using (Brush b = GraphicsUtils.RecreateLinearGradientBrush(linearGradientBrush, new RectangleF(left, top, width, height)))
                            {
                                graphics.FillRectangle(b, left, top, width, height);
                            }
                        }
                        else
                        {
                            graphics.FillRectangle(brush, left, top, width, height);
                        }
                    }
                }
            }
        }

        internal static void FillRect(Graphics graphics, Style style, IScriptContext context, float left, float top, float width, float height)
        {
            // Passes fixed property identifiers to the overload above, the first read as back
            // colour and the second as brush. The background image, if any, is then drawn over the
            // fill.
            FillRect(graphics, style, context, 47, 28, left, top, width, height);

            if (style.HasActualBackgroundImage(context))
            {
                using (DictionaryImageLink.ImageInfo bi = style.GetBackgroundImage(context))
                {
                    if (bi.Image != null)
                    {
                        ImageAlign align = style.GetBackgroundImageAlign(context);
                        RectangleF rect = new RectangleF(left, top, width, height);
                        // The fill rectangle serves as both draw and clip rectangle, so a tiled or
                        // oversized background never paints outside it. No metafile painter is
                        // given, so metafiles are drawn by Graphics directly.
                        GraphicsUtils.DrawImage(graphics, bi.Image, rect, rect, align, null, false);
                    }
                }
            }
        }

        internal static double GetFontMetric(UnitTypeEnum destUnits, float destDpi, Font font, UnitTypeEnum metric)
        {
            // Font size is converted from the font's own unit to destUnits, with the screen's
            // logical vertical DPI as the source DPI.
            double size = Utils.ConvertUnits((double)font.Size, Utils.GraphicsUnitToUnitTypeEnum(font.Unit), destUnits, GraphicsUtils.ScreenDpiY, destDpi);
            // Em returns the size itself. LineSpacing scales it by line spacing over em height,
            // and Ex takes two thirds of cell ascent over em height. With size 12, em height 2048,
            // line spacing 2560 and ascent 1536: LineSpacing = 15 and Ex = 9 × 2 / 3 = 6. Any
            // other metric throws ArgumentException.
            switch (metric)
            {
                case UnitTypeEnum.Em:
                    return size;
                case UnitTypeEnum.LineSpacing:
                    FontFamily fontFamily = font.FontFamily;
                    return fontFamily.GetLineSpacing(font.Style) * size / fontFamily.GetEmHeight(font.Style);
                case UnitTypeEnum.Ex:
                    fontFamily = font.FontFamily;
                    return fontFamily.GetCellAscent(font.Style) * size / fontFamily.GetEmHeight(font.Style) * 2 / 3;
                default:
                    throw new ArgumentException();
            }
        }

        internal static double GetAngleFromLinearGradientBrush(LinearGradientBrush source)
        {
            // Matrix.Elements is ordered m11, m12, m21, m22, dx, dy, so indexes 1 to 5 feed the
            // angle helper. Only the rotation is recovered; scale and translation are dropped.
            return GetAngleFromTransformMatrix(source.Transform.Elements[1], source.Transform.Elements[2], source.Transform.Elements[3], source.Transform.Elements[4], source.Transform.Elements[5]);
        }
        internal static LinearGradientBrush RecreateLinearGradientBrush(LinearGradientBrush source, RectangleF newRectangle)
        {
            // Converts the angle from radians to the degrees the constructor expects. The colours
            // passed here are placeholders, overwritten by LinearColors below.
            double angle = GetAngleFromLinearGradientBrush(source) / Math.PI * 180d;

            LinearGradientBrush result = new LinearGradientBrush(newRectangle, Color.Empty, Color.Empty, (float)angle);
            if (source.Blend != null)
                result.Blend = source.Blend;
            result.GammaCorrection = source.GammaCorrection;
            // InterpolationColors is copied only when the source had them set, checked through the
            // private flag. Blend is copied only when non-null.
            if (GraphicsUtils.IsLinearGradientBrushHasInterpolationColors(source))
                result.InterpolationColors = source.InterpolationColors;
            result.LinearColors = source.LinearColors;
            result.WrapMode = source.WrapMode;
            return result;
        }

        internal static ArrayList GetChildHwnds(IntPtr parentHwnd)
        {
            ArrayList hwnds = new ArrayList();
            // Only direct children are collected: GW_CHILD gives the first child in z-order, then
            // GW_HWNDNEXT walks its siblings. The list holds boxed IntPtr values and is empty when
            // there are no children.
            IntPtr hwnd = Win32.GetWindow(parentHwnd, Win32.GW_CHILD);
            while (hwnd != IntPtr.Zero)
            {
                hwnds.Add(hwnd);
                hwnd = Win32.GetWindow(hwnd, Win32.GW_HWNDNEXT);
            }
            return hwnds;
        }

        internal static Rectangle GetClientRectOfWindow(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
            {
                return Rectangle.Empty;
            }

            Win32.RECT windowRect = new Win32.RECT();
            Win32.GetWindowRect(hWnd, ref windowRect);
            Win32.RECT clientRect = new Win32.RECT();
            Win32.GetClientRect(hWnd, ref clientRect);

            // The client rectangle starts at (0,0) in client coordinates and is shifted by the
            // distance from the window's outer corner to its client origin. A window at screen
            // (100,100) whose client origin maps to (108,131) yields a rectangle at (8,31)
            // relative to the whole window.
            Rectangle result = new Rectangle(clientRect.left, clientRect.top,
                clientRect.right - clientRect.left,
                clientRect.bottom - clientRect.top);

            Win32.POINT pt = new Win32.POINT();
            pt.x = pt.y = 0;
            Win32.ClientToScreen(hWnd, ref pt);

            int xDiff = pt.x - windowRect.left;
            int yDiff = pt.y - windowRect.top;

            result.Offset(xDiff, yDiff);

            return result;
        }

        internal static Rectangle GetClientRectOfControl(Control control)
        {
            if (control == null)
            {
                return Rectangle.Empty;
            }

            // The result is expressed in the control's whole-window coordinates, which is where
            // GetWindowImage needs it.
            Rectangle position = control.ClientRectangle;

            if (control.Parent != null)
            {
                // For a child control, Location mapped through the parent gives the outer corner
                // on screen, and PointToScreen(0,0) gives the client origin. The difference is the
                // border offset.
                Point pt = control.Parent.PointToScreen(control.Location);
                Point pt0 = control.PointToScreen(Point.Empty);

                position.Offset(pt0.X - pt.X, pt0.Y - pt.Y);
            }
            else
            {
                Point pt, pt0;
                if (control is Form)
                {
                    // For a top-level Form, Location is already its screen position.
                    pt = control.Location;
                    pt0 = control.PointToScreen(Point.Empty);
                }
                else
                {
                    // For another control without a parent, the client origin of a temporary
                    // borderless Panel serves as the outer corner. The temporary panel is disposed
                    // right away.
                    using (Panel panel = new Panel())
                    {
                        panel.BorderStyle = BorderStyle.None;
                        pt = panel.PointToScreen(Point.Empty);
                    }
                    pt0 = control.PointToScreen(Point.Empty);
                }
                position.Offset(pt0.X - pt.X, pt0.Y - pt.Y);
            }
            return position;
        }

        /// <summary>
        /// Reads and then clears OptimizedDoubleBuffer and AllPaintingInWmPaint through the
        /// reflected protected methods, so they are off while WM_PRINT is sent. The previous states
        /// come back as out parameters. Each call must be paired with UnPrepareControlWmPrint, as
        /// GetWindowImage does in a finally block.
        /// </summary>
        internal static void PrepareControlWmPrint(Control control, out bool isDoubleBuffer, out bool isAllPaintingInWmPaint)
        {
            isDoubleBuffer = (bool)s_GetStyleMethodInfo.Invoke(control, new object[] { ControlStyles.OptimizedDoubleBuffer });
            isAllPaintingInWmPaint = (bool)s_GetStyleMethodInfo.Invoke(control, new object[] { ControlStyles.AllPaintingInWmPaint });

            if (isDoubleBuffer)
            {
                s_SetStyleMethodInfo.Invoke(control, new object[] { ControlStyles.OptimizedDoubleBuffer, false });
            }
            if (isAllPaintingInWmPaint)
            {
                s_SetStyleMethodInfo.Invoke(control, new object[] { ControlStyles.AllPaintingInWmPaint, false });
            }
        }

        internal static void UnPrepareControlWmPrint(Control control, bool isDoubleBuffer, bool isAllPaintingInWmPaint)
        {
            // Turns back on only the styles that were on before. A style that was already off
            // stays off.
            if (isDoubleBuffer)
            {
                s_SetStyleMethodInfo.Invoke(control, new object[] { ControlStyles.OptimizedDoubleBuffer, true });
            }
            if (isAllPaintingInWmPaint)
            {
                s_SetStyleMethodInfo.Invoke(control, new object[] { ControlStyles.AllPaintingInWmPaint, true });
            }
        }

        internal static void ToLogFont(Font font, Win32.LOGFONT logFont, Graphics graphics)
        {
            // Uses GDI+'s own conversion. If it throws, a LOGFONT is filled in by hand instead.
            try
            {
                font.ToLogFont(logFont, graphics);
            }
            catch
            {
                logFont.lfCharSet = font.GdiCharSet;
                logFont.lfEscapement = 0;
                logFont.lfOrientation = 0;
                // The negative height asks GDI for a character height rather than a cell height.
                // Font.Size is treated as points at the screen's logical DPI: 9 pt at 96 DPI gives
                // -Round(12) = -12. Weight is 700 for bold and 400 otherwise. Fields not listed
                // keep whatever logFont already held.
                logFont.lfHeight = -Utils.Round(font.Size * GraphicsUtils.ScreenDpiY / 72.0f);
                logFont.lfWidth = 0;
                logFont.lfWeight = font.Bold ? 700 : 400;
                logFont.lfItalic = (byte)(font.Italic ? 1 : 0);
                logFont.lfUnderline = (byte)(font.Underline ? 1 : 0);
                logFont.lfStrikeOut = (byte)(font.Strikeout ? 1 : 0);
                logFont.lfOutPrecision = 0;
                logFont.lfClipPrecision = 0;
                logFont.lfPitchAndFamily = 0;
                logFont.lfFaceName = font.Name;
            }
        }

        internal static void ToLogFont(Font font, Win32.LOGFONT logFont)
        {
            // Lazily creates the calling thread's 1x1 bitmap and Graphics. They then serve every
            // later call on that thread.
            if (s_ToLogFontGraphics == null)
            {
                s_ToLogFontBitmap = new Bitmap(1, 1);
                s_ToLogFontGraphics = Graphics.FromImage(s_ToLogFontBitmap);
            }

            GraphicsUtils.ToLogFont(font, logFont, s_ToLogFontGraphics);
        }

        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static bool IsScreenRealResolution(float dpiX, float dpiY)
        {
            // True when both rounded values are within 1 of the rounded physical DPI from RealDpiX
            // and RealDpiY. For example, 95.6 rounds to 96, and against 97 the difference is 1, so
            // it matches.
            return (Math.Abs(Utils.Round(dpiX) - Utils.Round(RealDpiX)) <= 1 &&
                Math.Abs(Utils.Round(dpiY) - Utils.Round(RealDpiY)) <= 1);
        }

        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static bool IsScreenResolution(float dpiX, float dpiY)
        {
            // The same ±1 test, against the logical screen DPI.
            return (Math.Abs(Utils.Round(dpiX) - Utils.Round(ScreenDpiX)) <= 1 &&
                Math.Abs(Utils.Round(dpiY) - Utils.Round(ScreenDpiY)) <= 1);
        }

        /// <summary>
        /// Renders a Control, or a raw window handle, into a new bitmap the caller owns. WM_PRINT
        /// paints the window itself, then visible children are captured recursively and drawn over
        /// it from bottom to top of the z-order. The result is cropped to the client area on
        /// request. A raw handle of zero returns null, and clientAreaOnly with a raw handle throws
        /// NotSupportedException.
        /// </summary>
        internal static Bitmap GetWindowImage(Control control, IntPtr hWnd, bool clientAreaOnly, bool includeControls, bool includeWindows)
        {
            bool isControl = (control != null);

            if (!isControl && hWnd == IntPtr.Zero)
            {
                return null;
            }

            if (!isControl && clientAreaOnly == true)
            {
                throw new NotSupportedException();
            }

            if (isControl)
            {
                // Reading Handle creates the control's window if it does not exist yet, so
                // WM_PRINT has a target.
                hWnd = control.Handle;
            }

            int width, height;
            if (isControl)
            {
                width = control.Width;
                height = control.Height;
            }
            else
            {
                Win32.RECT outterRect = new Win32.RECT();
                Win32.GetWindowRect(hWnd, ref outterRect);
                width = outterRect.Width;
                height = outterRect.Height;
            }

            // A zero or negative size returns null before any bitmap is created, since a Bitmap
            // cannot have such a size.
            if (width <= 0 || height <= 0)
            {
                return null;
            }

            Rectangle clientRect = (isControl) ? GetClientRectOfControl(control) : GetClientRectOfWindow(hWnd);

            Bitmap result = new Bitmap(width, height);
            // The capture is tagged with the screen's logical DPI, and the cropped copy at the end
            // inherits it.
            result.SetResolution(ScreenDpiX, ScreenDpiY);
            using (Graphics g = Graphics.FromImage(result))
            {
                // The Graphics cannot be drawn on while its HDC is held. The HDC is therefore
                // released in the finally block before children are composited with g.
                IntPtr hDC = g.GetHdc();
                try
                {
                    bool isDoubleBuffer = false;
                    bool isAllPaintingInWmPaint = false;

                    if (isControl)
                    {
                        PrepareControlWmPrint(control, out isDoubleBuffer, out isAllPaintingInWmPaint);
                    }
                    try
                    {
                        // The flags ask for the non-client area, the client area, background
                        // erasing and owned windows in one WM_PRINT call. The control's
                        // double-buffer styles are restored even if the call throws.
                        Win32.SendMessage(hWnd, Win32.WM_PRINT, hDC, new IntPtr(Win32.PRF_NONCLIENT | Win32.PRF_CLIENT | Win32.PRF_ERASEBKGND | Win32.PRF_OWNED));
                    }
                    finally
                    {
                        if (isControl)
                        {
                            UnPrepareControlWmPrint(control, isDoubleBuffer, isAllPaintingInWmPaint);
                        }
                    }
                }
                finally
                {
                    g.ReleaseHdc(hDC);
                }

                if (isControl)
                {
                    for (int i = 0; i < control.Controls.Count; i++)
                    {
                        // Reading each child's Handle forces its window to exist, so GetChildHwnds
                        // below can find it.
                        IntPtr hWnd1 = control.Controls[i].Handle;
                    }
                }

                ArrayList hwnds = GraphicsUtils.GetChildHwnds(hWnd);

                // Native windows are walked when there is no Control, or when they outnumber the
                // Controls, meaning some windows have no Control. Otherwise the Controls
                // collection is used. Both lists put the topmost child first, so the reverse loop
                // paints the bottom child first and the topmost last.
                bool hwndRules = !isControl || control.Controls.Count < hwnds.Count;
                for (int i = (hwndRules ? hwnds.Count : control.Controls.Count) - 1; i >= 0; i--)
                {
                    Control child;
                    // Control.FromHandle returns null for windows no Control of this process owns.
                    // Those go through the raw-window branch below, which depends on
                    // includeWindows.
                    if (hwndRules)
                        child = Control.FromHandle((IntPtr)hwnds[i]);
                    else
                        child = control.Controls[i];

                    if (child != null)
                    {
                        if (!includeControls)
                        {
                            continue;
                        }

                        if (!child.Visible)
                        {
                            continue;
                        }

                        // Recursion captures the child with its own children. Child bitmaps are
                        // disposed right after being drawn.
                        Bitmap childImage = GetWindowImage(child, IntPtr.Zero, false, includeControls, includeWindows);
                        if (childImage != null)
                        {
                            // Left and Top are relative to the parent's client area. Adding the
                            // client offset moves them into the whole-window coordinates of this
                            // bitmap.
                            g.DrawImageUnscaled(childImage, clientRect.X + child.Left, clientRect.Y + child.Top);
                            childImage.Dispose();
                        }
                    }
                    else
                    {
                        if (!includeWindows)
                        {
                            continue;
                        }

                        IntPtr childHwnd = (IntPtr)hwnds[i];

                        if (!Win32.IsWindowVisible(childHwnd))
                        {
                            continue;
                        }

                        Bitmap childImage = GetWindowImage(null, childHwnd, false, includeControls, includeWindows);
                        if (childImage != null)
                        {
                            Win32.RECT rc = new Win32.RECT();
                            Win32.GetWindowRect(childHwnd, ref rc);

                            Win32.POINT pt2 = new Win32.POINT(rc.left, rc.top);
                            // The child's screen corner is mapped into the parent's client
                            // coordinates, then shifted by the client offset like managed
                            // children.
                            Win32.ScreenToClient(hWnd, ref pt2);

                            g.DrawImageUnscaled(childImage, pt2.x + clientRect.X, pt2.y + clientRect.Y);
                            childImage.Dispose();
                        }
                    }
                }
            }

            if (!clientAreaOnly)
            {
                return result;
            }

            // Copies only the client rectangle into a new bitmap at the same resolution. The full
            // capture is disposed, and the cropped one is returned.
            Bitmap bmTmp = new Bitmap(clientRect.Width, clientRect.Height);
            bmTmp.SetResolution(result.HorizontalResolution, result.VerticalResolution);
            using (Graphics g = Graphics.FromImage(bmTmp))
            {
                g.DrawImage(result, new Rectangle(0, 0, clientRect.Width, clientRect.Height), clientRect, GraphicsUnit.Pixel);
            }

            result.Dispose();

            return bmTmp;
        }

        public static int GetDcDpiX(IntPtr dc)
        {
            // Logical pixels per inch as the DC reports them. GdiDc uses this, and its Y twin,
            // when it wraps a raw DC.
            return Win32.GetDeviceCaps(dc, (int)Win32.DeviceCaps.LOGPIXELSX);
        }

        public static int GetDcDpiY(IntPtr dc)
        {
            return Win32.GetDeviceCaps(dc, (int)Win32.DeviceCaps.LOGPIXELSY);
        }

        public static void GetMetafileInfo(Metafile metafile, out MetafileInfo metafileInfo)
        {
            metafileInfo = new MetafileInfo();

            metafileInfo.MetafileDpi = new PointF(metafile.HorizontalResolution, metafile.VerticalResolution);
            // For a metafile, PhysicalDimension is in hundredths of a millimetre. Dividing by 100
            // and by 25.4 and multiplying by 72 gives points: 21000 becomes 210 mm, about 595.3
            // pt.
            metafileInfo.MetafileSizePoints = new SizeF(
                (float)(metafile.PhysicalDimension.Width / 100.0f / 25.4 * 72.0),
                (float)(metafile.PhysicalDimension.Height / 100.0f / 25.4 * 72.0));

            C1MetafileInfo c1metafileInfo = null;

            using (C1MetafileInfoReader metafileInfoReader = new C1MetafileInfoReader())
            {
                // The reader returns null when the metafile carries none of the information it
                // looks for. Otherwise its printer flag, DPI and size in points are taken as they
                // are.
                c1metafileInfo = metafileInfoReader.ReadMetafileInfo(metafile);
            }

            if (c1metafileInfo != null)
            {
                metafileInfo.IsPrinter = c1metafileInfo.IsPrinter;
                metafileInfo.Creator = C1MetafileCreator.C1PrintDocument;
                metafileInfo.ReferenceGraphicsDpi = new PointF(c1metafileInfo.DpiX, c1metafileInfo.DpiY);
                metafileInfo.ReferenceGraphicsSizePoints = new SizeF(c1metafileInfo.WidthPoints, c1metafileInfo.HeightPoints);
            }
            else
            {
                metafileInfo.Creator = C1MetafileCreator.Unknown;

                // Without embedded information the metafile's own DPI decides. When it matches the
                // physical screen DPI within 1, the metafile counts as screen-made and is sized
                // with the logical screen DPI; otherwise it is treated as printer output at its
                // own DPI.
                if (IsScreenRealResolution(metafileInfo.MetafileDpi.X, metafileInfo.MetafileDpi.Y))
                {
                    metafileInfo.IsPrinter = false;   // metafile is on screen
                    metafileInfo.ReferenceGraphicsDpi = new PointF(ScreenDpiX, ScreenDpiY);
                }
                else
                {
                    metafileInfo.IsPrinter = true;    // metafile is on printer
                    metafileInfo.ReferenceGraphicsDpi = metafileInfo.MetafileDpi;
                }

                // Size in points is pixels × 72 / reference DPI; for example, 800 pixels at 96 DPI
                // is 600 pt.
                metafileInfo.ReferenceGraphicsSizePoints = new SizeF(
                    (float)(metafile.Width * 72.0 / metafileInfo.ReferenceGraphicsDpi.X),
                    (float)(metafile.Height * 72.0 / metafileInfo.ReferenceGraphicsDpi.Y));
            }
        }

        public static SizeF GetMetafileSize(Metafile metafile, UnitTypeEnum destType, float destDpiX, float destDpiY)
        {
            MetafileInfo metafileInfo;

            GetMetafileInfo(metafile, out metafileInfo);

            // The reference size in points is converted to the destination unit. The destination
            // DPI is used for both the source and target sides of each axis.
            return new SizeF(
                (float)(Utils.ConvertUnits(metafileInfo.ReferenceGraphicsSizePoints.Width, UnitTypeEnum.Point, destType, destDpiX, destDpiX)),
                (float)(Utils.ConvertUnits(metafileInfo.ReferenceGraphicsSizePoints.Height, UnitTypeEnum.Point, destType, destDpiY, destDpiY)));
        }

        public static SizeF GetImageSize(Image image, UnitTypeEnum destType, float destDpiX, float destDpiY)
        {
            if (image is Metafile)
            {
                return GetMetafileSize((Metafile)image, destType, destDpiX, destDpiY);
            }
            else
            {
                // Raster images convert pixels at their own resolution, so 300 pixels at 300 DPI
                // become 1 inch whatever the destination DPI.
                return new SizeF(
                    (float)(Utils.ConvertUnits(image.Width, UnitTypeEnum.Pixel, destType, image.HorizontalResolution, destDpiX)),
                    (float)(Utils.ConvertUnits(image.Height, UnitTypeEnum.Pixel, destType, image.VerticalResolution, destDpiY)));
            }
        }

        public static PointF GetImageDpi(Image image)
        {
            if (image is Metafile)
            {
                MetafileInfo metafileInfo;

                GraphicsUtils.GetMetafileInfo((Metafile)image, out metafileInfo);

                // A metafile's DPI is the reference DPI worked out by GetMetafileInfo, not its raw
                // header resolution.
                return metafileInfo.ReferenceGraphicsDpi;
            }
            else
            {
                return new PointF(image.HorizontalResolution, image.VerticalResolution);
            }
        }

        #region Image align

        /// <summary>
        /// Values are cast by number from the align object's AlignHorz and AlignVert, so Min,
        /// Center and Max must stay in the order 0, 1, 2.
        /// </summary>
        private enum ImageAlignBaseEnum
        {
            Min,
            Center,
            Max
        }

        private static void AlignDir(float length, float space, GraphicsUtils.ImageAlignBaseEnum align, bool tile, out float offset, out int repeat)
        {
            if (tile)
            {
                offset = 0;
                // Tiling starts at offset 0 and counts whole copies, plus one partial copy when
                // there is a remainder. Space 100 with length 30 gives 3 + 1 = 4; space 90 gives
                // 3.
                repeat = (int)(space / length);
                repeat += ((Math.IEEERemainder(space, length) != 0) ? 1 : 0);
            }
            else
            {
                repeat = 1;
                // Without tiling there is one copy. Center puts it at (space - length) / 2, so
                // length 30 in space 100 lands at 35; Max puts it at 70; anything else at 0. An
                // image larger than the space gets a negative offset.
                switch (align)
                {
                    case GraphicsUtils.ImageAlignBaseEnum.Center:
                        offset = (space - length) / 2;
                        break;
                    case GraphicsUtils.ImageAlignBaseEnum.Max:
                        offset = space - length;
                        break;
                    default:
                        offset = 0;
                        break;
                }
            }
        }

        internal static GraphicsUtils.ImageAlignInfo AlignImage(SizeF imageSize, IImageAlign align, RectangleF alignRect)
        {
            if (align == null)
            {
                // A null align falls back to ImageAlign.Default.
                align = ImageAlign.Default;
            }

            if (align.StretchHorz && align.StretchVert)
            {
                if (align.KeepAspectRatio)
                {
                    // The smaller scale factor keeps the whole image inside the rectangle. A
                    // 200x100 image in a 100x100 rectangle scales by 0.5 to 100x50, and with
                    // centred vertical alignment OffsetY becomes 25.
                    float ratio = Math.Min(alignRect.Width / imageSize.Width, alignRect.Height / imageSize.Height);
                    imageSize.Width *= ratio;
                    imageSize.Height *= ratio;
                }
                else
                {
                    imageSize.Width = alignRect.Width;
                    imageSize.Height = alignRect.Height;
                }
            }
            else if (align.StretchVert)
            {
                imageSize.Height = alignRect.Height;
            }
            else if (align.StretchHorz)
            {
                imageSize.Width = alignRect.Width;
            }

            float offsetX, offsetY;
            int repeatX, repeatY;
            AlignDir(imageSize.Width, alignRect.Width, (GraphicsUtils.ImageAlignBaseEnum)align.AlignHorz, align.TileHorz, out offsetX, out repeatX);
            AlignDir(imageSize.Height, alignRect.Height, (GraphicsUtils.ImageAlignBaseEnum)align.AlignVert, align.TileVert, out offsetY, out repeatY);

            return new GraphicsUtils.ImageAlignInfo(imageSize, offsetX, repeatX, offsetY, repeatY);
        }

        public static void DrawImage(Graphics graphics, Image image, RectangleF drawRect, RectangleF clipRect, IImageAlign align, IMetafilePainter metafilePainter, bool useClassicDrawMethod)
        {
            if (image == null)
            {
                return;
            }

            // The image size is worked out in the Graphics page unit at the Graphics DPI, so every
            // offset below is in page units.
            SizeF imageSize = GetImageSize(image, Utils.GraphicsUnitToUnitTypeEnum(graphics.PageUnit), graphics.DpiX, graphics.DpiY);
            GraphicsUtils.ImageAlignInfo imageAlign = AlignImage(imageSize, align, drawRect);
            imageSize = imageAlign.ImageSize;

            SizeF additionalForPixelOffsetMode = SizeF.Empty;
            // When an axis is tiled, each copy is made 1.5 device pixels larger in that axis,
            // converted to page units, so neighbouring tiles overlap slightly.
            if (imageAlign.RepeatX > 1)
            {
                additionalForPixelOffsetMode.Width = (float)Utils.ConvertUnits(1, UnitTypeEnum.Pixel, Utils.GraphicsUnitToUnitTypeEnum(graphics.PageUnit), graphics.DpiX, graphics.DpiX);
                additionalForPixelOffsetMode.Width *= 1.5f;
            }
            if (imageAlign.RepeatY > 1)
            {
                additionalForPixelOffsetMode.Height = (float)Utils.ConvertUnits(1, UnitTypeEnum.Pixel, Utils.GraphicsUnitToUnitTypeEnum(graphics.PageUnit), graphics.DpiY, graphics.DpiY);
                additionalForPixelOffsetMode.Height *= 1.5f;
            }

            Region oldClip = null;
            // The clip is changed only if some tile, overlap included, extends outside clipRect.
            // The inner break ends only the current column scan, but the flag stays set.
            bool mustRestoreClip = !clipRect.IsEmpty;
            if (mustRestoreClip) // check: whether clipping will influence actually
            {
                mustRestoreClip = false;
                for (int j = 0; j < imageAlign.RepeatX; j++)
                {
                    for (int k = 0; k < imageAlign.RepeatY; k++)
                    {
                        RectangleF r = new RectangleF(drawRect.Left + imageAlign.OffsetX + j * imageSize.Width, drawRect.Top + imageAlign.OffsetY + k * imageSize.Height, imageSize.Width + additionalForPixelOffsetMode.Width, imageSize.Height + additionalForPixelOffsetMode.Height);
                        if (!clipRect.Contains(r))
                        {
                            mustRestoreClip = true;
                            break;
                        }
                    }
                }
                if (mustRestoreClip)
                {
                    // Graphics.Clip returns a copy of the region. That copy is restored and
                    // disposed at the end of this method.
                    oldClip = graphics.Clip;
                    graphics.IntersectClip(clipRect);
                }
            }

            bool isWmf = false;
            if (image is Metafile)
                isWmf = ((Metafile)image).GetMetafileHeader().IsWmf();

            // With a metafile painter, each tile is handed to it with the same position and size.
            // PixelOffsetMode is not changed on this path.
            if (image is Metafile && metafilePainter != null)
            {
                // repeat drawing for each metafile
                for (int j = 0; j < imageAlign.RepeatX; j++)
                {
                    for (int k = 0; k < imageAlign.RepeatY; k++)
                    {
                        metafilePainter.DrawMetafile(graphics, (Metafile)image, drawRect.Left + imageAlign.OffsetX + j * imageSize.Width, drawRect.Top + imageAlign.OffsetY + k * imageSize.Height,
                            imageSize.Width + additionalForPixelOffsetMode.Width, imageSize.Height + additionalForPixelOffsetMode.Height);
                    }
                }
            }
            else
            {
                // Half pixel offset is set only for the duration of these draws. It is restored in
                // the finally block even if a draw throws.
                System.Drawing.Drawing2D.PixelOffsetMode savedPixelOffsetMode = graphics.PixelOffsetMode;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                try
                {
                    // For the non-classic draw, the whole image in pixels is the source rectangle.
                    RectangleF imageRect = new RectangleF(0, 0, image.Width, image.Height);
                    for (int j = 0; j < imageAlign.RepeatX; j++)
                    {
                        for (int k = 0; k < imageAlign.RepeatY; k++)
                        {
                            RectangleF r = new RectangleF(
                                drawRect.Left + imageAlign.OffsetX + j * imageSize.Width,
                                drawRect.Top + imageAlign.OffsetY + k * imageSize.Height,
                                imageSize.Width + additionalForPixelOffsetMode.Width,
                                imageSize.Height + additionalForPixelOffsetMode.Height);

                            // Graphics.DrawImage(Image) methods draw WMF metafiles not reliably; e.g. on Windows 7 
                            // some pictures exported to RTF are not rendered at all; but Graphics.DrawImage(Image, RectangleF)
                            // works perfectly.
                            // This doesn't actually work for stretched images, so the classic method
                            // is always used for WMFs.

                            if (isWmf)
                            {
                                graphics.DrawImage(image, r);
                            }
                            else if (useClassicDrawMethod)
                            {
                                graphics.DrawImage(image, r);
                            }
                            else
                            {
                                graphics.DrawImage(image, r, imageRect, GraphicsUnit.Pixel);
                            }
                        }
                    }
                }
                finally
                {
                    graphics.PixelOffsetMode = savedPixelOffsetMode;
                }
            }

            if (mustRestoreClip)
            {
                // Puts back the saved clip and disposes the copy, only when this method changed
                // the clip.
                graphics.Clip = oldClip;
                if (oldClip != null)
                {
                    oldClip.Dispose();
                    oldClip = null;
                }
            }
        }

        #endregion Image align

        public static Metafile ConvertToEmf(Metafile metafile, Graphics referenceGraphics)
        {
            lock (s_ConvertToEmfLock)
            {
                // Only EMF+ metafiles, dual or plus-only, are converted. Anything else is returned
                // as the same object, so the caller must not dispose it as if it were a new one.
                MetafileType type = metafile.GetMetafileHeader().Type;
                if (type != MetafileType.EmfPlusDual && type != MetafileType.EmfPlusOnly)
                {
                    return (Metafile)metafile;
                }

                Metafile result;

                // A new EMF-only metafile is recorded against the reference Graphics' HDC, or a
                // bitmap's when no reference is given. Drawing the source into it at the origin
                // replays its content as plain EMF records. The caller owns the returned metafile,
                // and the source is left untouched.
                using (GraphicsHolder holder = (referenceGraphics == null) ? GraphicsHolder.FromBitmap() : GraphicsHolder.FromGraphics(referenceGraphics))
                {
                    IntPtr hdc = holder.Graphics.GetHdc();

                    try
                    {
                        result = new Metafile(hdc, EmfType.EmfOnly);
                        using (Graphics g1 = Graphics.FromImage(result))
                        {
                            g1.DrawImageUnscaled(metafile, 0, 0);
                        }
                    }
                    finally
                    {
                        // The reference HDC is released only after the recording Graphics is
                        // disposed and the metafile is complete.
                        holder.Graphics.ReleaseHdc(hdc);
                    }
                }
                return result;
            }
        }

        internal static Metafile ConvertToEmfDisposeOld(Metafile metafile, Graphics referenceGraphics)
        {
            // A metafile that needs no conversion is returned as it is and stays alive.
            MetafileType type = metafile.GetMetafileHeader().Type;
            if (type != MetafileType.EmfPlusDual && type != MetafileType.EmfPlusOnly)
            {
                return metafile;
            }

            try
            {
                // Conversion is made. Be sure that you dispose the new metafile.
                return ConvertToEmf(metafile, referenceGraphics);
            }
            finally
            {
                // Once a conversion was attempted, the source metafile is disposed even when
                // ConvertToEmf throws. The caller must use only the returned metafile.
                metafile.Dispose();
            }
        }

        #region Rdl colors

        internal static bool TryParseRdlColor(string s, out Color value)
        {
            value = Color.Empty;
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            // Accepts "#RRGGBB" and "#AARRGGBB" in invariant hex; any other length after '#' is
            // rejected. "#80FF0000" gives alpha 128 with red 255, green 0, blue 0.
            if (s[0] == '#')
            {
                if (s.Length == 7)
                {
                    byte r, g, b;
                    if (byte.TryParse(s.Substring(1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r) &&
                        byte.TryParse(s.Substring(3, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g) &&
                        byte.TryParse(s.Substring(5, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                    {
                        value = Color.FromArgb(r, g, b);
                        return true;
                    }
                }
                else if (s.Length == 9)
                {
                    byte alpha, r, g, b;
                    if (byte.TryParse(s.Substring(1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out alpha) &&
                        byte.TryParse(s.Substring(3, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r) &&
                        byte.TryParse(s.Substring(5, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g) &&
                        byte.TryParse(s.Substring(7, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                    {
                        value = Color.FromArgb(alpha, r, g, b);
                        return true;
                    }
                }
            }
            else
            {
                // Color has no LightGrey property, so that spelling is mapped to LightGray
                // explicitly. Other names resolve case-insensitively to a public static Color
                // property, so "red" gives Color.Red; unknown names return false.
                if (string.Compare(s, "LightGrey", true) == 0)
                {
                    value = Color.LightGray;
                    return true;
                }

                PropertyInfo colorProperty = typeof(Color).GetProperty(s, BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public);
                if (colorProperty != null)
                {
                    value = (Color)colorProperty.GetValue(null, null);
                    return true;
                }
            }
            return false;
        }

        internal static string ColorToRdlString(Color value)
        {
            // Only colours that carry a custom name, neither known nor system colours, are written
            // by name. Known colours such as Color.Red come out as hex, "#FF0000".
            if (value.IsNamedColor && !value.IsKnownColor && !value.IsSystemColor)
            {
                return value.Name;
            }

            // Opaque colours use six hex digits. Others put alpha first, so FromArgb(128, 255, 0,
            // 0) gives "#80FF0000", which TryParseRdlColor reads back.
            if (value.A == 255)
            {
                return string.Format("#{0:X2}{1:X2}{2:X2}", value.R, value.G, value.B);
            }
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", value.A, value.R, value.G, value.B);
        }

        #endregion Rdl colors

        #region Drawing

        public static GraphicsPath CreateRoundRectPath(RectangleF rectangle, SizeF ellipse)
        {
            // ellipse is the full size of each corner ellipse, not a radius. The path runs
            // clockwise from the top edge through the top-right, bottom-right, bottom-left and
            // top-left corners, and each segment joins the previous one in the same figure. The
            // caller owns the returned path.
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(rectangle.X + ellipse.Width / 2f, rectangle.Y, rectangle.Right - ellipse.Width / 2f, rectangle.Y);
            gp.AddArc(rectangle.Right - ellipse.Width, rectangle.Y, ellipse.Width, ellipse.Height, 270, 90);
            gp.AddLine(rectangle.Right, rectangle.Y + ellipse.Height / 2, rectangle.Right, rectangle.Bottom - ellipse.Height / 2);
            gp.AddArc(rectangle.Right - ellipse.Width, rectangle.Bottom - ellipse.Height, ellipse.Width, ellipse.Height, 0, 90);
            gp.AddLine(rectangle.Right - ellipse.Width / 2f, rectangle.Bottom, rectangle.X + ellipse.Width + 2, rectangle.Bottom);
            gp.AddArc(rectangle.X, rectangle.Bottom - ellipse.Height, ellipse.Width, ellipse.Height, 90, 90);
            gp.AddLine(rectangle.X, rectangle.Bottom - ellipse.Height / 2, rectangle.X, rectangle.Y + ellipse.Height / 2);
            gp.AddArc(rectangle.X, rectangle.Y, ellipse.Width, ellipse.Height, 180, 90);
            gp.CloseFigure();
            return gp;
        }

        public static GraphicsPath CreateRoundRectPath(Rectangle rectangle, Size ellipse)
        {
            // Widens the integer geometry to float and uses the same path builder.
            return CreateRoundRectPath((RectangleF)rectangle, (SizeF)ellipse);
        }

        public static void DrawRoundRect(Graphics graphics, Pen pen, RectangleF rectangle, SizeF ellipse)
        {
            // The path exists only for this draw or fill and is disposed right after.
            using (GraphicsPath gp = CreateRoundRectPath(rectangle, ellipse))
            {
                graphics.DrawPath(pen, gp);
            }
        }

        public static void FillRoundRect(Graphics graphics, Brush brush, RectangleF rectangle, SizeF ellipse)
        {
            using (GraphicsPath gp = CreateRoundRectPath(rectangle, ellipse))
            {
                graphics.FillPath(brush, gp);
            }
        }

        public static void DrawRoundRect(Graphics graphics, Pen pen, Rectangle rectangle, Size ellipse)
        {
            using (GraphicsPath gp = CreateRoundRectPath(rectangle, ellipse))
            {
                graphics.DrawPath(pen, gp);
            }
        }

        public static void FillRoundRect(Graphics graphics, Brush brush, Rectangle rectangle, Size ellipse)
        {
            using (GraphicsPath gp = CreateRoundRectPath(rectangle, ellipse))
            {
                graphics.FillPath(brush, gp);
            }
        }

        #endregion Drawing

        #region Compare

        public static bool IsImagesContentEqual(Image i1, Image i2)
        {
            return IsImagesContentEqual(i1, i2, false);
        }

        public static bool IsImagesContentEqual(Image i1, Image i2, bool useFuzzyComparison)
        {
            // Images of different runtime types, such as a Bitmap and a Metafile, never compare
            // equal, whatever they show.
            if (i1.GetType() != i2.GetType())
            {
                return false;
            }

            if (i1.Size != i2.Size)
            {
                return false;
            }

            int w1 = i1.Width;
            int h1 = i1.Height;
            int w2 = i2.Width;
            int h2 = i2.Height;

            try
            {
                // Both images are drawn onto white 32-bit RGB bitmaps of their own size.
                // Transparency is therefore compared as it looks over white, and the byte scan
                // always sees matching formats.
                using (Bitmap bmp1 = new Bitmap(i1.Width, i1.Height, PixelFormat.Format32bppRgb))
                using (Bitmap bmp2 = new Bitmap(i2.Width, i2.Height, PixelFormat.Format32bppRgb))
                {
                    using (Graphics g1 = Graphics.FromImage(bmp1))
                    using (Graphics g2 = Graphics.FromImage(bmp2))
                    {
                        g1.FillRectangle(Brushes.White, 0, 0, i1.Width, i1.Height);
                        g2.FillRectangle(Brushes.White, 0, 0, i2.Width, i2.Height);
                        g1.DrawImageUnscaled(i1, Point.Empty);
                        g2.DrawImageUnscaled(i2, Point.Empty);
                    }
                    return IsBitmapsContentEqual(bmp1, bmp2, useFuzzyComparison);
                }
            }
            catch (Exception e)
            {
                // Sizes and the message are logged before rethrowing, and the exception reaches
                // the caller unchanged.
                DebugUtils.WriteLine("Image1: {0}x{1}   Image2: {2}x{3}    Exception: {4}", w1, h1, w2, h2, e.Message);
                throw;
            }
        }

        public static bool IsImageEqualToolStripItemImage(Image image, ToolStripItem item)
        {
            // When the item declares a transparent colour, that colour is made transparent on a
            // disposable copy of the image before the comparison. The comparison is then fuzzy;
            // otherwise the two images are compared exactly.
            if (image is Bitmap && item.Image is Bitmap && item.ImageTransparentColor != Color.Empty)
            {
                using (Bitmap transImage = (Bitmap)(image.Clone()))
                {
                    transImage.MakeTransparent(item.ImageTransparentColor);
                    return IsImagesContentEqual(transImage, item.Image, true);
                }
            }
            else
            {
                return IsImagesContentEqual(image, item.Image);
            }
        }

        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static bool IsMetafilesContentEqual(Metafile m1, Metafile m2, float zoom, bool useFuzzyComparison)
        {
            // Size and both resolutions must match before any rendering.
            if (m1.Size != m2.Size)
            {
                return false;
            }

            if (m1.VerticalResolution != m2.VerticalResolution)
            {
                return false;
            }

            if (m1.HorizontalResolution != m2.HorizontalResolution)
            {
                return false;
            }

            // At zoom 1 the metafiles go through the general image comparison. Other zooms draw
            // both into white bitmaps scaled by the zoom, truncated to whole pixels, so 200x100 at
            // 1.5 becomes 300x150.
            if (zoom == 1)
            {
                return IsImagesContentEqual(m1, m2, useFuzzyComparison);
            }

            Size size = new Size((int)(m1.Width * zoom), (int)(m1.Height * zoom));

            using (Bitmap bmp1 = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppRgb))
            using (Bitmap bmp2 = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppRgb))
            {
                using (Graphics g1 = Graphics.FromImage(bmp1))
                using (Graphics g2 = Graphics.FromImage(bmp2))
                {
                    g1.FillRectangle(Brushes.White, 0, 0, size.Width, size.Height);
                    g2.FillRectangle(Brushes.White, 0, 0, size.Width, size.Height);
                    g1.DrawImage(m1, 0, 0, size.Width, size.Height);
                    g2.DrawImage(m2, 0, 0, size.Width, size.Height);
                }
                return IsBitmapsContentEqual(bmp1, bmp2, useFuzzyComparison);
            }
        }

        public static int PixelFormatToBytesPerPixel(PixelFormat pixelFormat)
        {
            // Returns the number of bits one pixel takes, for example 24 for Format24bppRgb and 1
            // for Format1bppIndexed. Flag values and unknown formats give -1, which
            // IsBitmapsContentEqual treats as "compare the whole stride".
            switch (pixelFormat)
            {
                case PixelFormat.Undefined:
                case PixelFormat.Max:
                case PixelFormat.Indexed:
                case PixelFormat.Gdi:
                case PixelFormat.Alpha:
                case PixelFormat.PAlpha:
                case PixelFormat.Extended:
                    return -1;
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Canonical:
                case PixelFormat.Format32bppArgb:
                    return 32;
                case PixelFormat.Format16bppRgb555:
                case PixelFormat.Format16bppRgb565:
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format16bppGrayScale:
                    return 16;
                case PixelFormat.Format1bppIndexed:
                    return 1;
                case PixelFormat.Format24bppRgb:
                    return 24;
                case PixelFormat.Format48bppRgb:
                    return 48;
                case PixelFormat.Format4bppIndexed:
                    return 4;
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    return 64;
                case PixelFormat.Format8bppIndexed:
                    return 8;
                default:
                    return -1;
            }
        }

        public static bool IsBitmapsContentEqual(Bitmap bmp1, Bitmap bmp2)
        {
            return IsBitmapsContentEqual(bmp1, bmp2, false);
        }

        public static unsafe bool IsBitmapsContentEqual(Bitmap bmp1, Bitmap bmp2, bool useFuzzyComparison)
        {
            // Different sizes or pixel formats count as different without reading any pixels.
            if (bmp1.Size != bmp2.Size)
            {
                return false;
            }

            if (bmp1.PixelFormat != bmp2.PixelFormat)
            {
                return false;
            }

            // lock bits into system memory with read access only
            BitmapData d1 = bmp1.LockBits(new Rectangle(0, 0, bmp1.Width, bmp1.Height), ImageLockMode.ReadOnly, bmp1.PixelFormat);
            BitmapData d2 = bmp2.LockBits(new Rectangle(0, 0, bmp2.Width, bmp2.Height), ImageLockMode.ReadOnly, bmp2.PixelFormat);

            try
            {
                byte* scan0p1 = (byte*)d1.Scan0.ToPointer();
                byte* scan0p2 = (byte*)d2.Scan0.ToPointer();

                int bpp = PixelFormatToBytesPerPixel(bmp1.PixelFormat);
                // A negative stride means a bottom-up layout, and step then walks each row's bytes
                // backwards.
                int step = d1.Stride < 0 ? -1 : 1;
                int lastMask;
                int wholeByteCount1;
                // Each row is compared as wholeByteCount1 full bytes plus one final byte under
                // lastMask. For 32-bit pixels and width 5, 160 bits give mask 0xFF and 19 whole
                // bytes, so bytes 0 to 18 and then byte 19 are compared. With an unknown bit count
                // the whole stride is compared, padding included.
                if (bpp == -1)
                {
                    wholeByteCount1 = d1.Stride - 1;
                    lastMask = 0xFF;
                }
                else
                {
                    int lastBits = d1.Width * bpp;
                    if (lastBits % 8 == 0)
                    {
                        lastMask = 0xFF;
                        wholeByteCount1 = (lastBits / 8) - 1;
                    }
                    else
                    {
                        // When the row does not end on a byte boundary, the mask keeps only the
                        // lastBits % 8 lowest bits of the final byte.
                        lastMask = (1 << (lastBits % 8)) - 1;
                        wholeByteCount1 = lastBits / 8;
                    }
                }
                if (useFuzzyComparison)
                {
                    // Fuzzy mode allows each byte to differ by up to 3, channel by channel, so
                    // small rounding or antialiasing differences still count as equal.
                    for (int k = 0; k < d1.Height; k++, scan0p1 += d1.Stride, scan0p2 += d2.Stride)
                    {
                        byte* p1 = scan0p1;
                        byte* p2 = scan0p2;

                        for (int i = 0; i < wholeByteCount1; i++, p1 += step, p2 += step)
                        {
                            if (Math.Abs(*p1 - *p2) > 3)
                            {
                                return false;
                            }
                        }
                        if (Math.Abs((*p1 & lastMask) - (*p2 & lastMask)) > 3)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Exact mode requires identical bytes. Both bitmaps advance row by row by
                    // their own strides.
                    for (int k = 0; k < d1.Height; k++, scan0p1 += d1.Stride, scan0p2 += d2.Stride)
                    {
                        byte* p1 = scan0p1;
                        byte* p2 = scan0p2;

                        for (int i = 0; i < wholeByteCount1; i++, p1 += step, p2 += step)
                        {
                            if (*p1 != *p2)
                            {
                                return false;
                            }
                        }
                        if ((*p1 & lastMask) != (*p2 & lastMask))
                        {
                            return false;
                        }
                    }
                }
            }
            finally
            {
                bmp1.UnlockBits(d1);
                bmp2.UnlockBits(d2);
            }

            return true;
        }

        #endregion Compare
    }
}
