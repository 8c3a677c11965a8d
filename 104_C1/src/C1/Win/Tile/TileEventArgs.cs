using System;

namespace C1.Win.Tile
{
	/// <summary>
	/// Provides data for event related to a <see cref="Tile"/>.
	/// </summary>
	public class TileEventArgs : EventArgs
	{
		private Tile _tile;


		/// <summary>
		/// Initializes a new instance of the <see cref="TileEventArgs"/> class.
		/// </summary>
		/// <param name="tile">The tile associated with the event.</param>
		public TileEventArgs(Tile tile)
		{
			// Stored without a null check and exposed read-only, so the tile cannot change during
			// the event.
			_tile = tile;
		}


		/// <summary>
		/// Gets the tile associated with the event.
		/// </summary>
		public Tile Tile
		{
			get
			{
				return _tile;
			}
		}
	}
}
