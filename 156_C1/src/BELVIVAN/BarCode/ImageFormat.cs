namespace BELVIVAN.BarCode
{
	/// <summary>
	/// Specifies the file format of the System.Drawing.Image.
	/// </summary>
	public enum ImageFormat
	{
		/// <summary>
		/// Png format
		/// </summary>
		Png,
		
		/// <summary>
		/// Jpeg format
		/// </summary>
		Jpeg,

		/// <summary>
		/// Bmp format
		/// </summary>
		Bmp
	}
}
