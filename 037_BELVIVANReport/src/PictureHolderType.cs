/*
 * Kinds of picture source a holder may keep, hidden from editor member lists.
 */
using System.ComponentModel;
using BELVIVAN.Util;

namespace BELVIVAN.Report
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PictureHolderType
	{
		Empty,
		Image,
		Expression,
		File,
		Url,
		UnparsedString
	}
}
