// The image scalings of this edition's shared theme drawing (080's DrawHelper.RenderImage, which the tree's
// ImageEditor calls), in no built project under this namespace; written from the callers.
namespace C1.Win.C1Themes.Shared
{
    internal enum ImageScaling
    {
        /// <summary>The image at its own size, aligned.</summary>
        None,
        /// <summary>The caller draws the image; RenderImage draws nothing.</summary>
        UserDefined,
        /// <summary>Stretched over the whole area.</summary>
        StretchImage,
        /// <summary>Scaled to the area's width, tiled down.</summary>
        ScaleFixedWidth,
        /// <summary>Scaled to the area's height, tiled across.</summary>
        ScaleFixedHeight,
        /// <summary>Scaled to the area both ways.</summary>
        ScaleImage,
        /// <summary>Tiled over the area.</summary>
        TileX,
        /// <summary>Scaled to fit the area, keeping its aspect, aligned.</summary>
        SizeToFit,
        /// <summary>Stretched as far as the area lets it keep its aspect: SizeToFit.</summary>
        AspectStretched = SizeToFit
    }
}
