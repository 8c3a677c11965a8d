/*
 * Declares the image placement options: a horizontal and a vertical alignment enum, and an
 * interface that combines them with stretch, aspect-ratio, tiling and best-fit switches. The
 * horizontal and vertical switches are separate, so each axis can be set on its own.
 */
using System.ComponentModel;

namespace BELVIVAN.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ImageAlignHorzEnum
    {
        Left,
        Center,
        Right,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ImageAlignVertEnum
    {
        Top,
        Center,
        Bottom,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IImageAlign
    {
        ImageAlignHorzEnum AlignHorz { get; set; }
        ImageAlignVertEnum AlignVert { get; set; }
        bool StretchHorz { get; set; }
        bool StretchVert { get; set; }
        bool KeepAspectRatio { get; set; }
        bool TileHorz { get; set; }
        bool TileVert { get; set; }
        bool BestFit { get; set; }
    }
}
