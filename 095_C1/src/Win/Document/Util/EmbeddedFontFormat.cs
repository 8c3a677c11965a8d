using System.ComponentModel;

namespace C1.Win.Document.Util
{
	/// <summary>
	/// Specifies the format of an embedded font.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum EmbeddedFontFormat
	{
		/// <summary>
		/// TrueType font.
		/// </summary>
		TrueType = 0,
		/// <summary>
		/// CFF font.
		/// </summary>
		CFF = 1,
	}
}
