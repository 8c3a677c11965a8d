// The engine members 217's PDF exporter (src/FenleVel/Export/PDF.cs) calls and no part holds, written from its
// calls; compiled with it: a page image's size in a unit (pixels at the image's own
// resolution), a length from one unit to another at one resolution, a document's length between units (pixels at its
// creation resolution), the smallest page number of the pages, and the full document's compatibility options (their
// field and class are in added/FenleVel/DocumentOptions.cs).
using System.Drawing;

namespace C1.FenleVel
{
	public static partial class GraphicsUtils
	{
		/// <summary>The size of an image in <paramref name="destType"/>; pixels are the image's own.</summary>
		public static SizeF GetImageSize(Image image, UnitTypeEnum destType)
		{
			PointF dpi = GetImageDpi(image);
			return GetImageSize(image, destType, dpi.X, dpi.Y);
		}
	}

	public static partial class Utils
	{
		/// <summary>A length from one unit to another, pixels on both sides at <paramref name="dpi"/>.</summary>
		public static double ConvertUnits(double value, UnitTypeEnum fromUnits, UnitTypeEnum toUnits, float dpi)
		{
			return ConvertUnits(value, fromUnits, toUnits, dpi, dpi);
		}
	}

	public partial class C1PrintDocument
	{
		/// <summary>The options that keep the document's output as older versions made it (GDI lines in PDF export, kept images).</summary>
		public CompatibilityOptions CompatibilityOptions
		{
			get { return _compatibilityOptions; }
		}

		/// <summary>A length from one unit to another, pixels at the document's creation resolution.</summary>
		public double ConvertUnit(double value, UnitTypeEnum fromUnits, UnitTypeEnum toUnits)
		{
			return Utils.ConvertUnits(value, fromUnits, toUnits, CreationDpi);
		}
	}

	public sealed partial class PageCollection
	{
		/// <summary>The smallest number printed on the pages (1 when there are none).</summary>
		public int MinPageNo
		{
			get
			{
				int result = int.MaxValue;
				foreach (Page page in this)
					result = System.Math.Min(result, page.PageNo);
				return result == int.MaxValue ? 1 : result;
			}
		}
	}
}
