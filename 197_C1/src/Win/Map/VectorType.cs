namespace C1.Win.Map
{
    /// <summary>
    /// Specifies the type of the vector item.
    /// </summary>
    public enum VectorType
    {
        /// <summary>
        /// Placemark
        /// </summary>
        Placemark,
        /// <summary>
        /// Polyline
        /// </summary>
        Polyline,
        /// <summary>
        /// Polygon
        /// </summary>
        Polygon
    }
}
