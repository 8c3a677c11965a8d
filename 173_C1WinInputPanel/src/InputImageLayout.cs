namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the layout of the image within the image holder. The result is
    /// based on the actual size of the image and holder specified as two parameters
    /// for the built-in methods.
    /// </summary>
    public enum InputImageLayout
    {
        /// <summary>
        /// No image scaling.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Frame removal (size is not changed, all that won't fit into the holder, is just clipped) with tiling. The image is centered on the tiles. 
        /// If actual image is less than of bounding rectangle either of dimensions, tiling is performed in according direction, so that image is 
        /// truncated on the exterior and removed from the edge of the box interior in the direction of the tiling. The only way to remove a margin 
        /// on the truncated side of the image is to set up ImageLayout to TileStretch. If bounding rectangle is exactly divided by a whole amount of icons, 
        /// there aren't removed interfering margins.
        /// </summary>
        Tile = 0x01,
        /// <summary>
        /// Frame removal (also known as clipping, size is not changed, all that won't 
        /// fit into the holder, is just clipped) with center image alignment. 
        /// If actual image is smaller than bounding rectangle, it is performed inside the bounding rectangle according to the specified alignment. 
        /// The external area of image exceeding outside of bounding rectangle bounds is truncated.
        /// </summary>
        Center = 0x02,
        /// <summary>
        /// Unproportional distorted scaling for exact fitting by given dimensions (concrete coordinates
        /// are simply divided by scaling factor when calculating the map of actual distances for drawing).
        /// </summary>
        Stretch = 0x03,
        /// <summary>
        /// Aspect-preserving scaling for approximate fitting of one of image dimensions
        /// in bounding rectangle (concrete coordinates are scaled up or down by the same factor
        /// when calculating the map of actual distances for drawing).
        /// If actual image is not the same size as bounding rectangle, it is performed inside the bounding rectangle according to the specified alignment
        /// and then is simply downscaled or upscaled proportionally, until its any of dimensions fits into the bounding rectangle dimensions precisely.
        /// </summary>
        Zoom = 0x04,
        /// <summary>
        /// Unproportional distorted scaling for exact fitting by given dimensions (concrete coordinates
        /// are multiplied by scaling factor when calculating the map of actual distances for drawing).
        /// Moreover, enables to disable margins and leave just the graphical image contents of the icon.
        /// We believe that even with simple background textures the edges will actually blend properly.
        /// <para>NOTE: This layout is specific to Input Panel scaling, doesn't exist in the Image scaling methods. It's analog of Stretch if ImageScaling is Tile.</para>
        /// </summary>
        TileStretch = 0x05
    }
}
