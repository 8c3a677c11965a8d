// Engine members 217's own GraphicsUtils (src/FenleVel/GraphicsUtils.cs, the GDI layer) calls and the engine (204's,
// read under this namespace) lacks, written from those callers (with the flags FontProcessingOptions keeps in
// an int and the font handles' angle, FontHandleCache): whether a colour fills anything, the engine's unit of a GDI+
// graphics unit, a style's background image (this engine's styles hold none) and image alignment, the default image
// alignment, and a measuring graphics on a bitmap.
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
	public static partial class Utils
	{
		/// <summary>Whether <paramref name="color"/> fills nothing: the empty colour or a fully transparent one.</summary>
		public static bool IsColorEmpty(Color color)
		{
			return color.IsEmpty || color.A == 0;
		}

		/// <summary>Whether the bit <paramref name="flag"/> is set in <paramref name="flags"/> (FontProcessingOptions' flags).</summary>
		public static bool GetFlag(int flags, int flag)
		{
			return (flags & flag) != 0;
		}

		/// <summary>Sets or clears the bit <paramref name="flag"/> in <paramref name="flags"/>, leaving the other bits.</summary>
		public static void SetFlag(ref int flags, int flag, bool value)
		{
			if (value)
				flags |= flag;
			else
				flags &= ~flag;
		}

		/// <summary><paramref name="angle"/> (degrees) brought into [0, 360): the font handles' cache key and escapement.</summary>
		public static float NormalizeAngle(float angle)
		{
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}

		/// <summary>The engine's unit that measures as <paramref name="unit"/> does (world units are device units).</summary>
		public static UnitTypeEnum GraphicsUnitToUnitTypeEnum(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Display:
					return UnitTypeEnum.Display;
				case GraphicsUnit.Pixel:
					return UnitTypeEnum.Pixel;
				case GraphicsUnit.Point:
					return UnitTypeEnum.Point;
				case GraphicsUnit.Inch:
					return UnitTypeEnum.Inch;
				case GraphicsUnit.Document:
					return UnitTypeEnum.Document;
				case GraphicsUnit.Millimeter:
					return UnitTypeEnum.Mm;
				default:
					return UnitTypeEnum.Default;
			}
		}
	}

	public partial class ImageAlign : IImageAlign
	{
		/// <summary>The alignment of an image no style aligns: centred, not stretched or tiled, aspect kept.</summary>
		public static readonly ImageAlign Default = new ImageAlign();

		ImageAlignHorzEnum IImageAlign.AlignHorz { get { return AlignHorz; } }
		ImageAlignVertEnum IImageAlign.AlignVert { get { return AlignVert; } }
		bool IImageAlign.StretchHorz { get { return StretchHorz; } }
		bool IImageAlign.StretchVert { get { return StretchVert; } }
		bool IImageAlign.KeepAspectRatio { get { return KeepAspectRatio; } }
		bool IImageAlign.TileHorz { get { return TileHorz; } }
		bool IImageAlign.TileVert { get { return TileVert; } }
	}

	public partial class Style
	{
		/// <summary>Whether the style draws a background image: this engine's styles hold no background image.</summary>
		internal bool HasActualBackgroundImage(IScriptContext context)
		{
			return false;
		}

		/// <summary>The style's background image (empty: this engine's styles hold none).</summary>
		internal DictionaryImageLink.ImageInfo GetBackgroundImage(IScriptContext context)
		{
			return DictionaryImageLink.ImageInfo.Empty;
		}

		/// <summary>How the style's background image is placed: the style's image alignment.</summary>
		internal ImageAlign GetBackgroundImageAlign(IScriptContext context)
		{
			return ImageAlign;
		}
	}

	public sealed partial class GraphicsHolder
	{
		/// <summary>Measures on a bitmap of the screen's resolution (disposed with the holder).</summary>
		public static GraphicsHolder FromBitmap()
		{
			return FromScreen();
		}
	}
}
