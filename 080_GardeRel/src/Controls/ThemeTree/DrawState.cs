/*
 * Drawing states, each apart from Normal (zero) held in a separate bit.
 */
namespace GardeRel.Controls.ThemeTree
{
	using DS = DrawState;

	public enum DrawState
	{
		Normal = 0x00,
		Disabled = 0x01,
		Selected = 0x02,
		Focused = 0x04,
		Cut = 0x08,
	}
}
