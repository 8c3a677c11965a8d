// Enumerations the files use and no file holds; members are the ones the code names. The chart (C1.Win.C1Chart) has
// these enums as types of its own, which it casts into these: its project compiles this file again in its namespace
// (EnumCopy, 176_C1/EnumCopies.targets).
using System;

namespace C1.Win.C1ChartBase
{
	public enum CompassEnum
	{
		North,
		South,
		East,
		West
	}

	public enum SymbolShapeEnum
	{
		None,
		Box,
		Dot,
		Tri,
		Diamond,
		InvertedTri,
		Star,
		VerticalLine,
		HorizontalLine,
		Cross,
		DiagCross,
		Circle,
		Square,
		OpenTri,
		OpenDiamond,
		OpenInvertedTri
	}

	public enum LegendOrientationEnum
	{
		Auto,
		Vertical,
		Horizontal,
		HorizontalVariableItemWidth,
		VerticalVariableItemHeight
	}

	public enum PrintScaleEnum
	{
		None,
		Stretch,
		Zoom
	}

	public enum AutoLabelArrangementMethodEnum
	{
		Decimation,
		FindingOptimum
	}

	[Flags]
	public enum AutoLabelArrangementOptions
	{
		Default = 0,
		StraightToReal = 1
	}
}
