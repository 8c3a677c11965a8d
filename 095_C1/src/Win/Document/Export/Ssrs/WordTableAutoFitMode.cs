namespace C1.Win.Document.Export.Ssrs
{
	/// <summary>
	/// Specifies how tables are auto-fitted in Word output.
	/// </summary>
	public enum WordTableAutoFitMode
	{
		/// <summary>
		/// Auto-fit is off.
		/// </summary>
		False = 0,
		/// <summary>
		/// Auto-fit is on.
		/// </summary>
		True = 1,
		/// <summary>
		/// Never auto-fit.
		/// </summary>
		Never = 2,
		/// <summary>
		/// Default behavior.
		/// </summary>
		Default = 3,
	}
}
