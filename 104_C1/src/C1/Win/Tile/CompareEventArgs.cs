using System;

namespace C1.Win.Tile
{
	/// <summary>
	/// Provides data for the event which allows to perform a custom comparison of two groups 
	/// when sorting groups.
	/// </summary>
	public class CompareGroupsEventArgs : EventArgs
	{
		private Group _group1;
		private Group _group2;
		/// <summary>
		/// Result starts at 0 for every new instance; only a handler changes it.
		/// </summary>
		private int _result;


		/// <summary>
		/// Initializes a new instance of the <see cref="CompareGroupsEventArgs"/> class.
		/// </summary>
		public CompareGroupsEventArgs()
		{
		}


		/// <summary>
		/// Gets the first group involved in the comparison.
		/// </summary>
		public Group Group1
		{
			get
			{
				return _group1;
			}
			// Internal setter: only the library assigns the pair being compared. Handlers read it
			// and answer through Result.
			internal set
			{
				_group1 = value;
			}
		}

		/// <summary>
		/// Gets the second group involved in the comparison.
		/// </summary>
		public Group Group2
		{
			get
			{
				return _group2;
			}
			internal set
			{
				_group2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the integer which specifies the relationship between the two groups' values.
		/// </summary>
		public int Result
		{
			get
			{
				return _result;
			}
			set
			{
				_result = value;
			}
		}
	}


	/// <summary>
	/// Provides data for the event which allows to perform a custom comparison of two tiles 
	/// when sorting tiles.
	/// </summary>
	public class CompareTilesEventArgs : EventArgs
	{
		private Tile _tile1;
		private Tile _tile2;
		/// <summary>
		/// Starts at 0 for each new instance.
		/// </summary>
		private int _result;


		/// <summary>
		/// Initializes a new instance of the <see cref="CompareTilesEventArgs"/> class.
		/// </summary>
		public CompareTilesEventArgs()
		{
		}


		/// <summary>
		/// Gets the first tile involved in the comparison.
		/// </summary>
		public Tile Tile1
		{
			get
			{
				return _tile1;
			}
			// As with the groups, only code inside the library can set the tiles; handlers answer
			// through Result.
			internal set
			{
				_tile1 = value;
			}
		}

		/// <summary>
		/// Gets the second tile involved in the comparison.
		/// </summary>
		public Tile Tile2
		{
			get
			{
				return _tile2;
			}
			internal set
			{
				_tile2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the integer which specifies the relationship between the two tiles' values.
		/// </summary>
		public int Result
		{
			get
			{
				return _result;
			}
			set
			{
				_result = value;
			}
		}
	}
}
