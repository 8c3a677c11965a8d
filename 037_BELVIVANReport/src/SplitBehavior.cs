namespace BELVIVAN.Report
{
	public enum SplitBehavior
	{
		/// <summary>
		/// Never is value 0 and is the default.
		/// </summary>
		Never,
		SplitIfNeeded,
		KeepTogether,
		// The name the bricks (ReportBrickBase.cs) write for Never: the object stays whole, it is never split.
		AlwaysRemain = Never,
	}
}
