// Enumerations the files use and no file holds; members are the ones the code names. These stand in the
// style namespace only (the chart's RotationEnum, a type of its own, is in added/Win/C1Chart/Enums.cs).
namespace C1.Util.Styles
{
	public enum RotationEnum
	{
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270
	}

	public enum StyleAttributesEnum
	{
		Wrap,
		Border,
		AlignVert,
		AlignHorz,
		AlignImage,
		Rotation,
		BackColor,
		ForeColor,
		Font,
		Opaque,
		VerticalText,
		BackColor2,
		GradientStyle,
		HatchStyle,
		Trimming,
		Margins,
		Padding,
		Spacing
	}

}

namespace C1.Util.Styles.Borders
{
	public enum BorderStyleEnum
	{
		NotSet,
		None,
		Empty,
		Solid,
		Raised,
		Inset,
		RaisedBevel,
		InsetBevel,
		Groove,
		Fillet,
		Double,
		Dashed,
		Opaque,
		RoundedSolid
	}
}
