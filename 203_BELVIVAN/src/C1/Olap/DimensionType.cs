namespace C1.Olap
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
		Currency = 8
	}
}
