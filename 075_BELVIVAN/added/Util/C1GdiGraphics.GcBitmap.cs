// The GDI+ back end's image from the drawing library's bitmap (C1Graphics.InternalCreateImage(GcBitmap), abstract in
// the base), in no part: the bitmap's pixels are written as PNG and taken as the back end's native image, as an image
// of the model is.
using System;
using System.IO;
using GrapeCity.Documents.Imaging;

namespace BELVIVAN.Document.Util
{
    public partial class C1GdiGraphics
    {
        internal override INativeImage InternalCreateImage(GcBitmap image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            using (var ms = new MemoryStream())
            {
                image.SaveAsPng(ms);
                ms.Position = 0;
                return new NativeImage(this, new C1Image(ms));
            }
        }
    }
}
