namespace BELVIVAN.Report
{
	public enum WatermarkVisibility
	{
		/// <summary>
		/// Hidden is pinned to 0, so an unset watermark is not shown.
		/// </summary>
		Hidden = 0,
		AllPages,
		FirstPage,
		AllButFirstPage,
		// The name Watermark.wpf.cs writes for Hidden.
		NoWatermarks = Hidden,
	}
}
