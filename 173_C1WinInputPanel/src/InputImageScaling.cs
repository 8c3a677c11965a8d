namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the image scaling method relatively to its frame.
    /// </summary>
    public enum InputImageScaling
    {
        /// <summary>
        /// No image scaling. According image region is clipped from image and drawn pasted 
		/// into image holder without changes. Rest of area inside the image holder is filled 
		/// with according opaque color.
        /// </summary>
        Clip = 0,
        /// <summary>
        /// Unproportional distorted scaling for exact fitting by given dimensions (concrete coordinates
		/// are simply multiplied or divided by scaling factor when calculating the map of actual distances for drawing).
		/// Margins of the image part are not scaled.
        /// </summary>
        Stretch = 1,
        /// <summary>
		/// Unproportional distorted scaling for exact fitting by given dimensions (concrete coordinates
		/// are simply multiplied or divided by scaling factor when calculating the map of actual distances for drawing).
		/// Margins of the image part are not scaled.
        /// </summary>
        Scale = 2,
        /// <summary>
		/// Tiling, i.e. rectangular pattern of repeating image.
        /// </summary>
        Tile = 3,
        /// <summary>
		/// Tiling, i.e. rectangular pattern of repeating image.
        /// </summary>
        TileStretch = 4,
        /// <summary>
        /// Horizontal tiling (only for horizontal elements).
        /// </summary>
        TileStretchHorizontal = 5,
        /// <summary>
        /// Vertical tiling (only for vertical elements).
        /// </summary>
        TileStretchVertical = 6
    }
}
