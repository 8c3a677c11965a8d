// The colour helpers of the engine's Utils (204's, read under this namespace as partial) that the XLS export of the
// print documents calls (062's XlsMetaBook); 119's edition of Utils has the same two.
using System.Drawing;

namespace C1.FenleVel
{
	public static partial class Utils
	{
		/// <summary>Whether <paramref name="color"/> is opaque white.</summary>
		internal static bool IsColorWhite(Color color)
		{
			return color.A == 255 && color.R == 255 && color.G == 255 && color.B == 255;
		}

		/// <summary>Whether <paramref name="color"/> is fully transparent (or empty).</summary>
		internal static bool IsColorTransparent(Color color)
		{
			return color.A == 0;
		}
	}
}
