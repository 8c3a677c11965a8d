namespace C1.Win.Map
{
    /// <summary>
    /// Specifies the map style.
    /// </summary>
    /// <remarks>"MapStyle" property is obsolete, and will be deleted .
    /// Make sure Bing Map API Token key is set to value.
    /// </remarks>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] // hide it from intellisense and browser
    public enum MapStyle
    {
        /// <summary>
        /// Display aerial map
        /// </summary>
        Aerial,
        /// <summary>
        /// Display aerial map with labels on it
        /// </summary>
        AerialWithLabels,
        /// <summary>
        /// Display road map
        /// </summary>
        Road
    }
}
