using System.ComponentModel;

namespace C1.Win.Document.Util
{
	/// <summary>
	/// Enumerates the styles of line caps.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum CapStyle
	{
		/// <summary>
		/// Flat cap.
		/// </summary>
		Flat = 0,
		/// <summary>
		/// Square cap.
		/// </summary>
		Square = 1,
		/// <summary>
		/// Round cap.
		/// </summary>
		Round = 2,
		/// <summary>
		/// Triangle cap.
		/// </summary>
		Triangle = 3,
	}
}
