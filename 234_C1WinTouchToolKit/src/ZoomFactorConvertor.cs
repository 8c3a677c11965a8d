namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Map zoomfactor
	/// </summary>
	internal class ZoomFactorConvertor : PercentageConvertor
	{
		#region Construct
		public ZoomFactorConvertor ()
		{ }
		#endregion
	}
}
