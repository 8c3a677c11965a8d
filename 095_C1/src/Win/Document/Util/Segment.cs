using System.ComponentModel;

namespace C1.Win.Document.Util
{
	/// <summary>
	/// Specifies whether a figure is filled or hollow.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum FigureBegin
	{
		/// <summary>
		/// Filled figure.
		/// </summary>
		Filled = 0,
		/// <summary>
		/// Hollow figure.
		/// </summary>
		Hollow = 1,
	}

	/// <summary>
	/// Specifies whether a figure is open or closed.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum FigureEnd
	{
		/// <summary>
		/// Open figure.
		/// </summary>
		Open = 0,
		/// <summary>
		/// Closed figure.
		/// </summary>
		Closed = 1,
	}

	/// <summary>
	/// Specifies how the interior of a geometry is filled.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum FillMode
	{
		/// <summary>
		/// Alternate fill mode.
		/// </summary>
		Alternate = 0,
		/// <summary>
		/// Winding fill mode.
		/// </summary>
		Winding = 1,
	}
}
