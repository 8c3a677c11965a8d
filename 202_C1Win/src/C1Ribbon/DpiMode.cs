namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents DPI mode. The greater value the higher normal element size.
    /// </summary>
    internal enum DpiMode
    {
        /// <summary>
        /// Normal DPI mode.
        /// </summary>
        Default,
        /// <summary>
        /// Spare, do not use.
        /// </summary>
        Dpi120,
        /// <summary>
        /// Spare, do not use.
        /// </summary>
        Dpi144,
        /// <summary>
        /// Spare, do not use.
        /// </summary>
        Dpi168,
        /// <summary>
        /// 200% DPI mode. It is supported starting 2010 Blue theme version. For themes of the previous version single High DPI mode is supported.
        /// </summary>
        Dpi192,
        /// <summary>
        /// Spare, do not use.
        /// </summary>
        Dpi240,
        /// <summary>
        /// Single high DPI mode.
        /// </summary>
        HighDpi
    }
}
