namespace C1.FlexMap
{
    /// <summary>
    /// Specifies the shape of marker, the graphical symbol used for the placemark marker on the map.
    /// </summary>
    public enum MarkerShape
    {
        /// <summary>
        /// There is no specific shape. It can be valuable to use Image instead of specific shape.
        /// </summary>
        None = 0x00000000,
        /// <summary>
        /// The markers are displayed as circle.
        /// </summary>
        Circle = 0x00000001,
        /// <summary>
        /// The markers are displayed as triangle.
        /// </summary>
        Triangle = 0x00000002,
        /// <summary>
        /// The markers are displayed as square.
        /// </summary>
        Square = 0x00000003,
        /// <summary>
        /// The markers are displayed as diamond.
        /// </summary>
        Diamond = 0x00000004,
        /// <summary>
        /// The markers are displayed as star.
        /// </summary>
        Star = 0x00000005,
        /// <summary>
        /// The markers are displayed as custom shape.
        /// </summary>
        Custom = -1,
    }
}
