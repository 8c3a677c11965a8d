namespace BELVIVAN.Report
{
	/// <summary>
	/// Enumerates ways parameter may be passed back into the expresion.
	/// </summary>
	public enum ParameterPassingMode
	{
		/// <summary>
		/// Default is value 0; Literal is the only alternative.
		/// </summary>
		Default,
		Literal
	}
}
