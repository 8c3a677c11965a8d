namespace BELVIVAN.Document.Util {
    /// <summary>
    /// The vertical orientation value of a character.
    /// </summary>
    /// <remarks>
    /// Vertical Orientation values are used when performing vertical text layout.
    /// In vertical text layout Characters are rotated either clockwise (R)
    /// or counterclockwise (Tr). Alternatively, some characters remain upright (U),
    /// or are transformed into alternate upright forms (Tu).
    /// </remarks>
    public enum VerticalOrientation : byte { 
        /// <summary>
        /// Upright.
        /// </summary>
        U, 
        /// <summary>
        /// Rotated.
        /// </summary>
        R, 
        /// <summary>
        /// Transformed Upright.
        /// </summary>
        Tu, 
        /// <summary>
        /// Transformed Rotated.
        /// </summary>
        Tr,
    }
}
