/*
 * Declares an attribute with no members and a set of internal enums for alignment, border styles,
 * gradients, rotation, image placement, check box looks, backgrounds, docking size and dash
 * styles. The enums hold plain value lists with no logic. That attribute and a System.Reflection
 * attribute are placed on each enum, with settings that also reach its members.
 */
using System;
using System.Windows.Forms;
using C1.Win.Themes.Shared;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// Marker attribute: it stores no data and its constructor does nothing, so only its presence
	/// on a type carries meaning.
	/// </summary>
	internal class DoNotObfuscateTypeAttribute : Attribute
	{
		public DoNotObfuscateTypeAttribute(){}
	}
}

namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignHorzEnum
	{
		/// <summary>
		/// General comes first, so it is value 0 and the default.
		/// </summary>
		General,
		Near,
		Center,
		Far,
		Justify
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BorderType
	{
		/// <summary>
		/// Only None is set explicitly; the rest count up from it, so Flat is 1 and InsetBevel is
		/// 7.
		/// </summary>
		None        = 0,
		Flat,
		Raised,
		Inset,
		Groove,
		Fillet,
		RaisedBevel,
		InsetBevel
	}

	/// <summary>
	/// Same names and values, 0 to 5, as the public C1GaugeBorderStyle in C1.Win.Gauge. It is a
	/// separate type, so converting between the two needs an explicit cast.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1GaugeBorderStyle
	{
		None        = 0,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_BorderStyleEnum
	{
		NotSet		= 0,	// use parent border style

		/// <summary>
		/// Every value here is explicit, so reordering members does not change the stored numbers.
		/// </summary>
		None		= 1,
		Empty		= 2,
		Solid		= 3,
		Raised		= 4,
		Inset		= 5,
		RaisedBevel = 6,
		InsetBevel  = 7,
		Groove		= 8,
		Fillet		= 9,

		Double		= 10,
		Dashed      = 11,
		Opaque		= 12
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_RotationEnum
	{
		/// <summary>
		/// Implicit values 0 to 3 follow the quarter-turn order of the names.
		/// </summary>
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_AlignImageEnum
	{
		Hide,
		Left,
		Right,
		Top,
		Bottom,
		Center,
		Scale,
		Stretch,
		Tile
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum CheckBoxStyleEnum
	{
		/// <summary>
		/// System is value 0 and therefore the default.
		/// </summary>
		System,
		Office2007Black,
		Office2007Blue,
		Office2007Silver,
		Office2010Black,
		Office2010Blue,
		Office2010Silver,
		Office2013,
		Windows10
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1MapGradientStyle
	{
		None,
		Horizontal,
		HorizontalCenter,
		Vertical,
		VerticalCenter,
		Diagonal,
		DiagonalCenter,
		DiagonalBack,
		DiagonalBackCenter,
		Radial,
		FromCenter
	}

	/// <summary>
	/// Member names and order match C1MapGradientStyle, so each name has the same value in both
	/// enums, from None 0 to FromCenter 10.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_GradientStyleEnum
	{
		None,
		Horizontal,
		HorizontalCenter,
		Vertical,
		VerticalCenter,
		Diagonal,
		DiagonalCenter,
		DiagonalBack,
		DiagonalBackCenter,
		Radial,
		FromCenter
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundGradient
	{
		/// <summary>
		/// Automatic is 1, so default(BackgroundGradient) is None.
		/// </summary>
		None        = 0,
		Automatic   = 1,
		Silver      = 2,
		Blue        = 3,
		Gold        = 4,
		Olive       = 5,   
		Vista       = 6
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundPictureDrawModeEnum
	{
		/// <summary>
		/// All values are explicit, with Center as the zero default.
		/// </summary>
		Center		= 0,
		Stretch		= 1,
		Tile		= 2,
		Fill		= 3
	}

	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Dock_SizeMode
	{
		Normal   = 0,
		Fit      = 1,
		FillToEnd= 2
	}

	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1MapDashStyle
	{
		Solid       = 0,
		Dash        = 1,
		Dot         = 2,
		DashDot     = 3,
		DashDotDot  = 4
	}

	/// <summary>
	/// Stored in a byte. NotSet is 0 and therefore the default.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Alignment : byte
	{
		NotSet,
		Near,
		Far,
		Center,
		Spread
	}

	/// <summary>
	/// Byte-backed, with Both as the zero default.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_BorderDirEnum : byte
	{
		/// <summary>Border style will drawn every where.</summary>
		Both		= 0,

		/// <summary>Only top and bottom border style will drawn.</summary>
		Horizontal	= 1,

		/// <summary>Only left and right border style will drawn.</summary>
		Vertical	= 2
	}
}
