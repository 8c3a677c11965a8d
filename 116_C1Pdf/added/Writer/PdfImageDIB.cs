// Written for the build from PdfImage's call (src/_Image.cs): an image taken from a device-independent
// bitmap, which may be a 1-bit stencil mask. No part holds it.
using System.Drawing;

namespace C1.Pdf
{
    internal partial class PdfImageDIB : PdfImage
    {
        internal PdfImageDIB(Image image, bool isMask)
            : base(image)
        {
            IsMask = isMask;
        }

        /// <summary>
        /// Whether the bitmap is a stencil mask rather than a picture.
        /// </summary>
        internal bool IsMask { get; set; }
    }
}
