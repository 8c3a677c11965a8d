// The helpers of the print document engine's Utils and GraphicsUtils that the report's fields and the designer call
// (Utils: colours and rounding; GraphicsUtils: screen resolution, metafile records). In this build the report's
// colours are GDI+ colours already (the document engine, part 217, is not built), so the conversion keeps the colour.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace C1.FenleVel
{
	internal static class Utils
	{
		/// <summary>The GDI+ colour of a report colour.</summary>
		public static Color FromWpfColor(Color color)
		{
			return color;
		}

		/// <summary>Whether <paramref name="color"/> is opaque white.</summary>
		public static bool IsColorWhite(Color color)
		{
			return color.A == 255 && color.R == 255 && color.G == 255 && color.B == 255;
		}

		/// <summary>Whether <paramref name="color"/> is fully transparent (or empty).</summary>
		public static bool IsColorTransparent(Color color)
		{
			return color.A == 0;
		}

		/// <summary><paramref name="value"/> rounded half away from zero.</summary>
		public static int Round(double value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}
	}

	// The graphics helpers of the document engine that the designer calls when it draws fields through metafiles.
	internal static class GraphicsUtils
	{
		const float c_ScreenDpi = 96f;

		/// <summary>Whether a device's resolution is the screen's (96 dots per inch).</summary>
		public static bool IsScreenResolution(float dpiX, float dpiY)
		{
			return Math.Abs(dpiX - c_ScreenDpi) < 0.5f && Math.Abs(dpiY - c_ScreenDpi) < 0.5f;
		}

		[DllImport("gdi32.dll")]
		static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, byte[] lpbBuffer);

		[DllImport("gdi32.dll")]
		static extern bool DeleteEnhMetaFile(IntPtr hemf);

		/// <summary>Writes <paramref name="mf"/>'s enhanced metafile records into <paramref name="stream"/> (Windows GDI).</summary>
		public static void WriteMetafileToStream(Metafile mf, Stream stream)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				throw new PlatformNotSupportedException("Metafile records are read through Windows GDI.");
			IntPtr h = mf.GetHenhmetafile();
			try
			{
				uint size = GetEnhMetaFileBits(h, 0, null);
				byte[] bits = new byte[size];
				GetEnhMetaFileBits(h, size, bits);
				stream.Write(bits, 0, bits.Length);
			}
			finally
			{
				DeleteEnhMetaFile(h);
			}
		}
	}
}
