namespace C1.Win.Document.Export.Ssrs
{
	/// <summary>
	/// Specifies the encoding of the CSV output.
	/// </summary>
	public enum CsvExporterEncoding
	{
		/// <summary>
		/// UTF-8 encoding.
		/// </summary>
		UTF8 = 0,
		/// <summary>
		/// UTF-7 encoding.
		/// </summary>
		UTF7 = 1,
		/// <summary>
		/// ASCII encoding.
		/// </summary>
		ASCII = 2,
		/// <summary>
		/// Unicode encoding.
		/// </summary>
		Unicode = 3,
	}
}
