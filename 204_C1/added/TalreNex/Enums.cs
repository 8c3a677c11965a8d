// The print document engine's enums that no part holds, written from their callers (the styles of text and images,
// the binary writer's value codes in src/TalreNex/NativeSerialization/C1BinaryWriter.cs).
namespace C1.TalreNex
{
	/// <summary>The horizontal alignment of text.</summary>
	internal enum AlignHorzEnum
	{
		Left,
		Center,
		Right,
		Justify,
	}

	/// <summary>The vertical alignment of content.</summary>
	internal enum AlignVertEnum
	{
		Top,
		Center,
		Bottom,
		Justify,
	}

	/// <summary>The horizontal alignment of an image in its area.</summary>
	internal enum ImageAlignHorzEnum
	{
		Left,
		Center,
		Right,
	}

	/// <summary>The vertical alignment of an image in its area.</summary>
	internal enum ImageAlignVertEnum
	{
		Top,
		Center,
		Bottom,
	}

	/// <summary>How the objects of a flow are aligned across it.</summary>
	internal enum FlowAlignEnum
	{
		Default,
		Near,
		Center,
		Far,
		Justify,
	}
}

namespace C1.TalreNex.NativeSerialization
{
	/// <summary>The code written before a value of a known type (C1BinaryWriter.WriteObject).</summary>
	internal enum Codes
	{
		DBNull = 1,
		Byte,
		Int32,
		Int16,
		Int64,
		UInt32,
		UInt16,
		UInt64,
		Decimal,
		Single,
		Double,
		String,
		Boolean,
		Color,
		ImageAlignHorzEnum,
		ImageAlignVertEnum,
		AlignHorzEnum,
		AlignVertEnum,
		TextPositionEnum,
		FlowAlignEnum,
		WordWrapMode,
		DateTime,
		Type,
		Rectangle,
		Char,
		CharArray,
		IntArray,
		StringArray,
		FloatArray,
		DoubleArray,
		ColorArray,
		RectangleF,
		PointF,
		ByteArray,
		UnitArray,
		UnitPointArray,
		PaperKind,
		Length,
		Image,
		Icon,
	}

	/// <summary>How a non-null object is written: by itself, through an object serializer, or as a converter's string.
	/// Numbered past Codes, since the code after an object's null flag is either (C1BinaryReader tells them apart).</summary>
	internal enum AnyObjCode
	{
		SerializableObj = 101,
		SerializerObj,
		TypeConverterObj,
	}

	/// <summary>Marks in the property stream: ObjEnd (0) ends an object's properties.</summary>
	internal enum AnyCode
	{
		ObjEnd = 0,
	}

	/// <summary>The code of a stored length and of the parts of a length expression.</summary>
	internal enum LengthCode
	{
		EmptyLength = 1,
		AutoLength,
		AbsLength,
		RefLength,
		ExprLength,
		Add,
		Sub,
		Mul,
		Div,
		Percent,
		UnMinus,
		UnPlus,
		Bracket,
		EmptyArg,
		MinFunction,
		MaxFunction,
		UnitArg,
		LengthArg,
		ObjectArg,
	}
}
