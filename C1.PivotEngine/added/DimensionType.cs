namespace C1.PivotEngine.Internal
{
    /// <summary>
    /// The query builder treats Attribute and Hierarchy as axis fields and Measure and Kpi as
    /// measures. Other kinds are skipped on every shelf.
    /// </summary>
    internal enum DimensionType
	{
		/// <summary>
		/// Dimension.
		/// </summary>
		Dimension = 0,
		/// <summary>
		/// Measure.
		/// </summary>
		Measure = 1,
		/// <summary>
		/// Kpi.
		/// </summary>
		Kpi = 2,
 		/// <summary>
 		/// Named Set.
 		/// </summary>
 		NameSet = 3,
		/// <summary>
		/// Attribute.
		/// </summary>
		Attribute = 4,
		/// <summary>
		/// Folder.
		/// </summary>
		Folder = 5,
		/// <summary>
		/// Hierarchy.
		/// </summary>
		Hierarchy = 6,
		/// <summary>
		/// Date.
		/// </summary>
		Date = 7,
 		/// <summary>
		/// Currency.
		/// </summary>
		Currency = 8,
		/// <summary>
		/// A time dimension of a cube.
		/// </summary>
		Time = 9,
		/// <summary>
		/// A dimension of unknown type of a cube.
		/// </summary>
		Unknown = 10,
		/// <summary>
		/// An accounts dimension of a cube.
		/// </summary>
		Accounts = 11,
		/// <summary>
		/// A table of a data source (a node of the field tree).
		/// </summary>
		Table = 12,
		/// <summary>
		/// A value field (a leaf of the field tree).
		/// </summary>
		Value = 13
	}
}
