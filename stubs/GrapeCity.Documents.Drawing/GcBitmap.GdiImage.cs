// Stand-in of the maker's imaging library: what 095's RTF/DOCX filter (RtfFilter, written against an edition whose
// Word model kept GDI+ images) calls of the model's pictures, which keep a GcBitmap here: a GDI+ image taken as a
// GcBitmap, its size in pixels, the format it is written in and writing it in a format.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace GrapeCity.Documents.Imaging
{
    public partial class GcBitmap
    {
        /// <summary>The pixels of a GDI+ image (a metafile is drawn at its size) as a bitmap; null for no image.</summary>
        public static implicit operator GcBitmap(Image image)
        {
            if (image == null)
                return null;
            var result = new GcBitmap();
            using (var ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                result.Load(ms);
            }
            return result;
        }

        /// <summary>The width in pixels.</summary>
        public int Width
        {
            get { return PixelWidth; }
        }

        /// <summary>The height in pixels.</summary>
        public int Height
        {
            get { return PixelHeight; }
        }

        /// <summary>The format the bitmap is written in: PNG (the bitmap keeps pixels, not the file it was read from).</summary>
        public ImageFormat RawFormat
        {
            get { return ImageFormat.Png; }
        }
    }
}
