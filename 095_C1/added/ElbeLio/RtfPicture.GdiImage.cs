// The size of a GDI+ image (a page's metafile) in points, as 217's RTF exporter asks it of the model's picture:
// 075's RtfPicture measures its own bitmaps in the model's geometry; a GDI+ image is measured by its
// resolution, as the metafile converters measure it.
using System.Drawing;
using C1.Util;

namespace C1.ElbeLio.Objects
{
    internal partial class RtfPicture
    {
        internal static SizeF GetImageSizeInPoints(Image img)
        {
            return MetafileConverterBase.GetImageSizeInPoints(img);
        }
    }
}
