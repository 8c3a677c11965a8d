// An image alignment by its two alignments alone, as the report engine (090) makes one for a barcode field:
// neither stretched, kept to aspect ratio nor tiled.
namespace C1.Win.Document
{
    public partial class ImageAlign
    {
        public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert)
            : this(alignHorz, alignVert, false, false, false, false, false)
        {
        }
    }
}
