/*
 * Lists RTF section break kinds; None is -1, below Default's zero.
 */
namespace C1.ElbeLio.Objects
{
	enum RtfSectionBreak
	{
		Default = 0,
		Odd = 1,
		Even = 2,
		None = -1
	}
}
