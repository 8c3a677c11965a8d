/*
 * Text direction choices (normal, up or down), hidden from editor member lists.
 */
using System.ComponentModel;

namespace BELVIVAN.Report
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum TextDirectionEnum
	{
		Normal,
		Up,
		Down
	}
}
