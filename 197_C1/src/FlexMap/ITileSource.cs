namespace C1.FlexMap
{
    /// <summary>
    /// Provides method to discover the location and size of map tiles.
    /// </summary>
    /// <remarks>Interface to work with aerial maps.</remarks>
    public interface ITileSource
    {
        /// <summary>
        /// Queries tile URI and byte stream.
        /// </summary>
        /// <param name="level">Tile level.</param>
        /// <param name="x">Column.</param>
        /// <param name="y">Row.</param>
        /// <param name="uri">Tile URI, or null if this tile is not available.</param>
        /// <param name="image">Tile byte stream, or null to query URI instead.</param>
        void GetTile(int level, int x, int y, out string uri, out object image);

        /// <summary>
        /// Gets the width of a tile image in units (not in dips).
        /// </summary>
        int TileWidth { get; }

        /// <summary>
        /// Gets the height of a tile image in units (not in dips).
        /// </summary>
        int TileHeight { get; }
    }
}
