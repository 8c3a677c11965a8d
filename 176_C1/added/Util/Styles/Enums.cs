// Enumerations the files use and no file holds; members are the ones the code names. The chart (C1.Win.C1Chart) and
// the 3D chart (C1.Win.C1Chart3D) have these enums as types of their own, which their Style casts into these: their
// projects compile this file again in their namespace (EnumCopy, 176_C1/EnumCopies.targets).
using System;

namespace C1.Util.Styles
{
	public enum AlignHorzEnum
	{
		Near,
		Center,
		Far,
		General,
		Justify
	}

	public enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}

	public enum AlignImageEnum
	{
		Center,
		Scale,
		Stretch,
		Tile,
		Hide,
		Left,
		Right,
		Top,
		Bottom
	}

	public enum GradientStyleEnum
	{
		None,
		Horizontal,
		Vertical,
		Diagonal,
		DiagonalBack,
		Radial,
		FromCenter,
		VerticalCenter,
		HorizontalCenter,
		DiagonalCenter,
		DiagonalBackCenter
	}

	public enum HatchStyleEnum
	{
		None = -1,
		Horizontal = 0,
		Vertical = 1,
		ForwardDiagonal = 2,
		BackwardDiagonal = 3,
		Cross = 4,
		DiagonalCross = 5,
		Percent05 = 6,
		Percent10 = 7,
		Percent20 = 8,
		Percent25 = 9,
		Percent30 = 10,
		Percent40 = 11,
		Percent50 = 12,
		Percent60 = 13,
		Percent70 = 14,
		Percent75 = 15,
		Percent80 = 16,
		Percent90 = 17,
		LightDownwardDiagonal = 18,
		LightUpwardDiagonal = 19,
		DarkDownwardDiagonal = 20,
		DarkUpwardDiagonal = 21,
		WideDownwardDiagonal = 22,
		WideUpwardDiagonal = 23,
		LightVertical = 24,
		LightHorizontal = 25,
		NarrowVertical = 26,
		NarrowHorizontal = 27,
		DarkVertical = 28,
		DarkHorizontal = 29,
		DashedDownwardDiagonal = 30,
		DashedUpwardDiagonal = 31,
		DashedHorizontal = 32,
		DashedVertical = 33,
		SmallConfetti = 34,
		LargeConfetti = 35,
		ZigZag = 36,
		Wave = 37,
		DiagonalBrick = 38,
		HorizontalBrick = 39,
		Weave = 40,
		Plaid = 41,
		Divot = 42,
		DottedGrid = 43,
		DottedDiamond = 44,
		Shingle = 45,
		Trellis = 46,
		Sphere = 47,
		SmallGrid = 48,
		SmallCheckerBoard = 49,
		LargeCheckerBoard = 50,
		OutlinedDiamond = 51,
		SolidDiamond = 52
	}
}
