// The grid control's border style, which no part holds (written from its callers).
namespace C1.Win.FlexGrid.Util.BaseControls
{
	/// <summary>Border around the grid control.</summary>
	public enum BorderStyleEnum
	{
		None, FixedSingle, Fixed3D, Light3D, XpThemes,
	}
}
