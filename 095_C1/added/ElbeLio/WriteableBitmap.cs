// The bitmap classes the Word model's pictures take (RtfPicture, RtfPictureShape, Canvas/PictureShape): WPF's in 075's
// edition, here the WinForms edition's over a GDI+ bitmap, with the members the model calls (pixel and 96-DPI sizes,
// a bitmap written as PNG).
using System.Collections.Generic;
using System.IO;

namespace C1.ElbeLio
{
    /// <summary>A bitmap whose pixels can be read and written (a GDI+ bitmap).</summary>
    internal class WriteableBitmap
    {
        public WriteableBitmap(System.Drawing.Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public System.Drawing.Bitmap Bitmap { get; }

        public int PixelWidth
        {
            get { return Bitmap.Width; }
        }

        public int PixelHeight
        {
            get { return Bitmap.Height; }
        }

        /// <summary>The width in 1/96 inch.</summary>
        public double Width
        {
            get { return Bitmap.Width * 96.0 / (Bitmap.HorizontalResolution > 0 ? Bitmap.HorizontalResolution : 96.0); }
        }

        /// <summary>The height in 1/96 inch.</summary>
        public double Height
        {
            get { return Bitmap.Height * 96.0 / (Bitmap.VerticalResolution > 0 ? Bitmap.VerticalResolution : 96.0); }
        }
    }

    /// <summary>One image of an encoder.</summary>
    internal class BitmapFrame
    {
        private BitmapFrame(WriteableBitmap source)
        {
            Source = source;
        }

        public WriteableBitmap Source { get; }

        public static BitmapFrame Create(WriteableBitmap source)
        {
            return new BitmapFrame(source);
        }
    }

    /// <summary>Writes its first frame as PNG.</summary>
    internal class PngBitmapEncoder
    {
        public List<BitmapFrame> Frames { get; } = new List<BitmapFrame>();

        public void Save(Stream stream)
        {
            if (Frames.Count == 0)
                throw new System.InvalidOperationException("The encoder has no frame to save.");
            Frames[0].Source.Bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
        }
    }
}
