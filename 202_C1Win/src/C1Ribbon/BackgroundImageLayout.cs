namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents different layouts of a BackgroundImage and PassiveBackgroundImage.
    /// </summary>
    public enum BackgroundImageLayout
    {
        /// <summary>
        /// Draws an image in its original size in the middle of the control.
        /// </summary>
        None,
        /// <summary>
        /// Repeats an image to fill a control for both horizontal and vertical axes.
        /// </summary>
        Tile,
        /// <summary>
        /// Draws an image in its original size in the middle of the control.
        /// </summary>
        Center,
        /// <summary>
        /// Stretches image to fill a control. If control size changes, image will stretch too.
        /// </summary>
        Stretch,
        /// <summary>
        /// Draws an image expanded to fit control bounds.
        /// </summary>
        Zoom,
        /// <summary>
        /// Repeats an image only for horizontal axis. The image is stretched in order to fill the height of a control.
        /// </summary>
        TileStretch
    }
}
