// For the document engine's raster, TIFF and HTML export and its Direct2D print manager (095: RasterImageFilter,
// TiffFilter, C1HtmlGraphics, C1DXPrintManager): the desktop resolution asked through the base factory interface, a
// frame's TIFF compression choice, writing a Direct2D bitmap into a frame with explicit image parameters (resolution
// and the area written), the matrix's skew, comparison, uniform scale and move, and plain stand-ins of the command
// list and print control (Direct2D printing is the host's: not here). As the rest of this stand-in, over GDI+: the
// TIFF compression is kept on the frame's options and the frame is written with GDI+'s TIFF codec.
using System;
using SD = System.Drawing;

namespace C1.Util.DX.Direct2D
{
    public partial class Factory
    {
        /// <summary>The desktop's resolution, through the factory this interface views.</summary>
        public void GetDesktopDpi(out float dpiX, out float dpiY)
        {
            _factory.GetDesktopDpi(out dpiX, out dpiY);
        }
    }
}

namespace C1.Util.DX.WIC
{
    /// <summary>The compression of a TIFF frame.</summary>
    public enum TiffCompressionOption
    {
        DontCare = 0,
        None = 1,
        Ccitt3 = 2,
        Ccitt4 = 3,
        Lzw = 4,
        Rle = 5,
        Zip = 6,
        LzwhDifferencing = 7,
    }

    /// <summary>How a Direct2D image is written into a frame: its pixel format, resolution and the area written.</summary>
    public class ImageParameters
    {
        public ImageParameters(Direct2D.PixelFormat pixelFormat, float dpiX, float dpiY, float pixelLeft, float pixelTop, int pixelWidth, int pixelHeight)
        {
            PixelFormat = pixelFormat;
            DpiX = dpiX;
            DpiY = dpiY;
            PixelLeft = pixelLeft;
            PixelTop = pixelTop;
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
        }

        public Direct2D.PixelFormat PixelFormat { get; private set; }
        public float DpiX { get; private set; }
        public float DpiY { get; private set; }
        public float PixelLeft { get; private set; }
        public float PixelTop { get; private set; }
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }
    }

    public partial class ImageEncoder
    {
        /// <summary>Gives the frame the parameters' area of the bitmap at the parameters' resolution and writes it into the encoder's stream.</summary>
        public void WriteFrame(Direct2D.Bitmap1 image, BitmapFrameEncode frame, ImageParameters parameters)
        {
            if (frame.Image != null)
                frame.Image.Dispose();
            var area = new SD.Rectangle((int)parameters.PixelLeft, (int)parameters.PixelTop, parameters.PixelWidth, parameters.PixelHeight);
            area.Intersect(new SD.Rectangle(0, 0, image.Image.Width, image.Image.Height));
            frame.Image = image.Image.Clone(area, image.Image.PixelFormat);
            frame.Image.SetResolution(parameters.DpiX, parameters.DpiY);
            frame.Write();
        }
    }
}

namespace C1.Util.DX
{
    public partial struct Matrix3x2
    {
        /// <summary>A skew by the angles (in radians) of the x and y axes, about a centre point (the HTML export's oblique text).</summary>
        public static Matrix3x2 Skew(float angleX, float angleY, Point2F center)
        {
            float tanX = (float)Math.Tan(angleX), tanY = (float)Math.Tan(angleY);
            // (x, y) -> (x + tanX * (y - cy), y + tanY * (x - cx))
            return new Matrix3x2(1, tanY, tanX, 1, -tanX * center.Y, -tanY * center.X);
        }

        /// <summary>A uniform scale (the print manager's fit of a page to the paper).</summary>
        public static Matrix3x2 Scale(float scale)
        {
            return Scale(scale, scale);
        }

        /// <summary>A move by x and y.</summary>
        public static Matrix3x2 Translation(float x, float y)
        {
            return new Matrix3x2(1, 0, 0, 1, x, y);
        }

        public static bool operator ==(Matrix3x2 a, Matrix3x2 b)
        {
            return a.M11 == b.M11 && a.M12 == b.M12 && a.M21 == b.M21 && a.M22 == b.M22 && a.M31 == b.M31 && a.M32 == b.M32;
        }

        public static bool operator !=(Matrix3x2 a, Matrix3x2 b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Matrix3x2 && this == (Matrix3x2)obj;
        }

        public override int GetHashCode()
        {
            return M11.GetHashCode() ^ M12.GetHashCode() * 3 ^ M21.GetHashCode() * 5 ^ M22.GetHashCode() * 7 ^ M31.GetHashCode() * 11 ^ M32.GetHashCode() * 13;
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    /// <summary>
    /// A Direct2D command list: what a context draws while the list is its target, kept for a print control. Plain
    /// stand-in: there is no Direct2D print path here (see <see cref="PrintControl"/>), so it records nothing.
    /// </summary>
    public class CommandList : Image
    {
        CommandList() : base(null) { }

        public static CommandList Create(DeviceContext context)
        {
            return new CommandList();
        }

        /// <summary>Ends the recording.</summary>
        public void Close()
        {
        }
    }

    /// <summary>
    /// A Direct2D print control: sends command lists, one a page, to a printer as one job. Plain stand-in for the host's
    /// print path (the Windows print spooler's document package target), which is not here: it can't be created.
    /// </summary>
    public partial class PrintControl : ComObject
    {
        PrintControl() { }

        public static PrintControl Create(Device device, WIC.ImagingFactory imagingFactory, string printerName, string jobName)
        {
            throw new NotSupportedException("Direct2D printing (a print control on the Windows print spooler) is not available here.");
        }

        public void AddPage(CommandList commandList, Size2F pageSize)
        {
            throw new NotSupportedException("Direct2D printing is not available here.");
        }

        public void Close()
        {
        }
    }
}
