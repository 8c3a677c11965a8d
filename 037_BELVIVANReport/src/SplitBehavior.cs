namespace BELVIVAN.Report
{
	public enum SplitBehavior
	{
		/// <summary>
		/// Never is value 0 and is the default.
		/// </summary>
		Never,
		SplitIfNeeded,
		KeepTogether
	}
}
