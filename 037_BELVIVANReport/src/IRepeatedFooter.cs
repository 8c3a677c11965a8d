namespace BELVIVAN.Report
{
	/// <summary>
	/// Allows a group label to be repeated in the column header.
	/// </summary>
	internal interface IRepeatedFooter
	{
		/// <summary>
		/// The section whose content is repeated, together with the data scope it is evaluated in.
		/// </summary>
		Section Section { get; }
		DataScope DataScope { get; }
	}
}
