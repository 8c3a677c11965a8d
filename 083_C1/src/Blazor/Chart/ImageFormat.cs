namespace C1.Blazor.Chart
{
    /// <summary>
    /// Specifies the format of an image.
    /// </summary>
    public enum ImageFormat
    {
        /// <summary>
        /// The image is exported in the Portable Network Graphics (PNG) format.
        /// </summary>
        Png = 0,

        /// <summary>
        /// The image is exported in the Joint Photographic Expert Group(JPEG) format.
        /// </summary>
        Jpeg = 1,

        /// <summary>
        /// The image is exported in the Scalable Vectors Graphics (SVG) format.
        /// </summary>
        Svg = 2
    }
}
