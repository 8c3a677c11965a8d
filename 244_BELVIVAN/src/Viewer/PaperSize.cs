/*
 * Pairs a printing media size name with its width, height and caption as one paper choice.
 */
using System.Printing;

namespace BELVIVAN.Viewer
{
    internal class PaperSize
    {
        internal PageMediaSizeName MediaSize;
        internal double Width;
        internal double Height;
        internal string Caption;

        internal PaperSize(PageMediaSizeName mediaSize, double width, double height, string caption)
        {
            MediaSize = mediaSize;
            Width = width;
            Height = height;
            Caption = caption;
        }
    }
}
