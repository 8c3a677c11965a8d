namespace C1.Win.Map
{
    /// <summary>
    /// Specifies the type of element at the specified coordinates returned by hit test.
    /// </summary>
    public enum HitTestType
    {
        /// <summary>
        /// There is no item in the specified area.
        /// </summary>
        None,
        /// <summary>
        /// A <see cref="MapItem"/> is returned by hit test.
        /// </summary>
        MapItem,
        /// <summary>
        /// A <see cref="VectorItem"/> is returned by hit test.
        /// </summary>
        VectorItem,
    }
}
